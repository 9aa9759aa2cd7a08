/*
 * After base initialization, builds the yes/no dialog's UI from the XML layout in the Resources
 * text asset View/YesNoDialog.
 */
using Assets.valdaren.framework.impl;

using UnityEngine;

namespace Assets.valdaren.Spartacus.View.Component
{
	/**
	 * 是否框
	 **/
	class YesNoDialogView : ValdarenView
	{
		
		public override void InitializeView (EventDispatcher eventDispatcher)
		{
			base.InitializeView(eventDispatcher);
			
			// The asset name drops the View suffix.
			TextAsset asset = (TextAsset)Resources.Load ("View/YesNoDialog", typeof(TextAsset));
			
			MakeUIWithXML(asset.text);
			
		}
		
	
	}
	
}
