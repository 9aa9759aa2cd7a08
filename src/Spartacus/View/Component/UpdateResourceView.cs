/*
 * After base initialization, builds the resource-loading page from the XML layout in the Resources
 * text asset View/UpdateResourceView.
 */
using Assets.valdaren.framework.impl;

using UnityEngine;

namespace Assets.valdaren.Spartacus.View.Component
{
	/**
	 * 加载资源页面
	 **/
	public class UpdateResourceView : ValdarenView
	{
		
		public override void InitializeView (EventDispatcher eventDispatcher)
		{
			base.InitializeView(eventDispatcher);
			
			// The path is relative to a Resources folder.
			TextAsset asset = (TextAsset)Resources.Load ("View/UpdateResourceView", typeof(TextAsset));
			
			MakeUIWithXML(asset.text);
			
		}
		
	
	}
	
}
