/*
 * Shows a one-off message dialog. The constructor creates a "dialogView" GameObject with a
 * DialogView and keeps the caption. OnInitializeViewCompleted writes the caption into the
 * "labDialog" label and bounce-scales the "panDialog" sprite to full size. OnClick unregisters the
 * mediator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.valdaren.Spartacus.Model.vo;

using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.View.Component;

namespace Assets.valdaren.Spartacus.View
{
	internal class DialogMediator : ValdarenMediator
	{
		new  public const string MEDIATOR_NAME	= "MEDIATOR_DialogMediator";
		private string caption;
		
		/// <summary>
		/// The fighting types whose results SocketProxy reads differently (GameStatusVO.FightingType): 3 is a search
		/// fight and 5 a babel tower fight, as BattleFieldMediator shows them.
		/// </summary>
		public enum FIGHTINGTYPE
		{
			PVE = 0,
			SEARCH = 3,
			BABAL = 5,
			SOLDIERTRAIN = 6
		}
		
		public enum DIALOG_TYPE 
		{
			Information,
			Warning,
			Error,
			Question
		}
		
		public DialogMediator(DIALOG_TYPE dialogType, string caption):
			base(MEDIATOR_NAME, (new GameObject("dialogView")).AddComponent< DialogView>(),true)
		{
			
			this.caption=caption;
			
		}
		
		/// <summary>
		/// An empty interest list means PureMVC routes no notifications here, so the dialog reacts
		/// only to view callbacks.
		/// </summary>
		public override IList<string> ListNotificationInterests()
		{
			IList<string> returnList=new List<string>();
			return returnList;			
		}
		
		public override void HandleNotification(PureMVC.Interfaces.INotification notification)
		{
			base.HandleNotification(notification);
		}
		
		
		public override void OnInitializeViewCompleted (ValdarenView view)
		{
			base.OnInitializeViewCompleted (view);
			(ViewComponent as DialogView).getLabel("labDialog").text = caption.Replace("\\n","\n");;	
			addTween(TweenType.Scale,(ViewComponent as DialogView).getSprite("panDialog").gameObject, UITweener.Method.BounceIn,0.5f, new Vector3(1,1,1));
			startTween(true);
		}
		
		public override void OnClick(GameObject sender)
		{
			base.OnClick(sender);
			// Any click the view reports closes the dialog, whichever control it came from.
			Facade.RemoveMediator(MEDIATOR_NAME);
		}
	}
}
