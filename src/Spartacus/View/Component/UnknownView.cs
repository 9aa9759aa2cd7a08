/*
 * Builds this view's UI from the XML layout in the Resources text asset View/Unknown.
 */
using Assets.valdaren.framework.impl;

using UnityEngine;

namespace Assets.valdaren.Spartacus.View.Component
{
	class UnknownView : ValdarenView
	{
		
		public override void InitializeView (EventDispatcher eventDispatcher)
		{
			base.InitializeView(eventDispatcher);
			
			// The asset name here is Unknown, not UnknownView.
			TextAsset asset = (TextAsset)Resources.Load ("View/Unknown", typeof(TextAsset));
			
			MakeUIWithXML(asset.text);
			
		}
		
	
	}
	
}
