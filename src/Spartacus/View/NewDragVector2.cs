/*
 * Carries one mouse position, set once by the constructor and left public so callers can update
 * it.
 */
using Assets.valdaren.Spartacus.View;
using UnityEngine;

namespace Assets.valdaren.Spartacus.View{
	/// <summary>
	/// 备战阵容 拖拽
	/// </summary>
	internal class NewDragVector2
	{
		public Vector2 mousePositon;
        public NewDragVector2(Vector2 mp)
        {
            mousePositon = mp;
        }
		
	}
}
