/*
 * Builds the view's UI from the XML layout in the Resources text asset View/VipView.
 */
using Assets.valdaren.framework.impl;

using UnityEngine;

namespace Assets.valdaren.Spartacus.View.Component
{
	class VipView : ValdarenView
	{
		
		public override void InitializeView (EventDispatcher eventDispatcher)
		{
			// Base initialization runs first.
			base.InitializeView(eventDispatcher);
			
			TextAsset asset = (TextAsset)Resources.Load ("View/VipView", typeof(TextAsset));
			
			MakeUIWithXML(asset.text);
			
		}
		
	
	}
	
}
