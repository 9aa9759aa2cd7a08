/*
 * Builds this view's UI from the XML layout stored in the Resources text asset View/TargetView.
 */
using Assets.valdaren.framework.impl;

using UnityEngine;

namespace Assets.valdaren.Spartacus.View.Component
{
	class TargetView : ValdarenView
	{
		
		public override void InitializeView (EventDispatcher eventDispatcher)
		{
			// Base setup runs before the layout is built.
			base.InitializeView(eventDispatcher);
			
			TextAsset asset = (TextAsset)Resources.Load ("View/TargetView", typeof(TextAsset));
			
			MakeUIWithXML(asset.text);
			
		}
		
	
	}
	
}
