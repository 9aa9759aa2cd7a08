/*
 * Static lookup data for eight buildings. The buildLabels array and the Name enum each have eight
 * entries, so any Name value cast to int (0 to 7) is a valid index into buildLabels. The
 * constructor and lastFrame both have empty bodies.
 */
using Assets.valdaren.framework.interfaces;
using Assets.valdaren.framework.ui;
using UnityEngine;

namespace Assets.valdaren.Spartacus.View
{
	class Buildings : AnimationHandler
	{
		public static string[] buildLabels = {
			"halliconlab_1",
			"halliconlab_2",
			"halliconlab_3",
			"halliconlab_4",
			"halliconlab_5",
			"halliconlab_6",
			"halliconlab_7",
			"halliconlab_8"
		};
		public enum Name
		{
			TrainingRoom,
			TriedField,
			Arena,
			Circus,
			Church,
			Ship,
			cybreicon,
			desireicon
		}

		private int depth;
		private class SpriteInfo
		{
			public string spriteName;
			public FSpriteAnimation.LoopType loopType;
			public Vector2 v2;
			public SpriteInfo(string name, FSpriteAnimation.LoopType loopType, Vector2 v2)
			{
				spriteName = name;
				this.loopType = loopType;
				this.v2 = v2;
			}
		}

		public Buildings()
		{

		}

		public void lastFrame(GameObject o)
		{

		}
	}
}
