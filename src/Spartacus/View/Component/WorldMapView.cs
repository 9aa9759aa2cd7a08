/*
 * Builds this view's UI from the XML layout in the Resources text asset View/WorldMap.
 */
using Assets.valdaren.framework.impl;

using UnityEngine;

namespace Assets.valdaren.Spartacus.View.Component
{
	class WorldMapView : ValdarenView
	{
		
		public override void InitializeView (EventDispatcher eventDispatcher)
		{
			base.InitializeView(eventDispatcher);
			
			// The asset name here is WorldMap, not WorldMapView.
			TextAsset asset = (TextAsset)Resources.Load ("View/WorldMap", typeof(TextAsset));
			
			MakeUIWithXML(asset.text);
			
		}
		
	
	}
	
}
