/*
 * Loads the XML layout View/WorldBossView from Resources and builds this view's UI from its text.
 */
using Assets.valdaren.framework.impl;

using UnityEngine;

namespace Assets.valdaren.Spartacus.View.Component
{
	class WorldBossView : ValdarenView
	{
		
		public override void InitializeView (EventDispatcher eventDispatcher)
		{
			// Base setup runs before the layout is built.
			base.InitializeView(eventDispatcher);
			
			TextAsset asset = (TextAsset)Resources.Load ("View/WorldBossView", typeof(TextAsset));
			
			MakeUIWithXML(asset.text);
			
		}
		
	
	}
	
}
