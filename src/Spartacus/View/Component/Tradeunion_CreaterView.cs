/*
 * After base initialization, builds the view's UI from the XML text asset at Resources path
 * View/Tradeunion_CreaterView.
 */
using Assets.valdaren.framework.impl;

using UnityEngine;

namespace Assets.valdaren.Spartacus.View.Component
{
	class Tradeunion_CreaterView : ValdarenView
	{
		
		public override void InitializeView (EventDispatcher eventDispatcher)
		{
			base.InitializeView(eventDispatcher);
			
			// The load returns null when no asset is found here.
			TextAsset asset = (TextAsset)Resources.Load ("View/Tradeunion_CreaterView", typeof(TextAsset));
			
			MakeUIWithXML(asset.text);
			
		}
		
	
	}
	
}
