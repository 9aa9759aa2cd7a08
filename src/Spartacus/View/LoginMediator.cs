/*
 * Slides a login pane in from below, collects a username and password, and slides the pane out
 * again. The login button sends a message carrying the username, the password and a device
 * description; the return button leaves without sending. isLeaving is set only by these buttons,
 * so the first slide-in finishing does nothing. Only after a leaving slide finishes does
 * OnAllTweenOver remove the mediator and show the controller bar.
 */
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.Net;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.valdaren.Spartacus.View
{
	internal class LoginMediator : ValdarenMediator
	{
		public new const string MEDIATOR_NAME = "MEDIATOR_LoginMediator";
		private LoginView loginView;
		private GameObject loginPane;
		private UIInput txtUser;
		private UIInput txtPwd;
		/// <summary>
		/// Set by either button before the exit slide starts, so OnAllTweenOver can tell the exit
		/// from the entry animation.
		/// </summary>
		private bool isLeaving;
		public LoginMediator() : base("MEDIATOR_LoginMediator", new GameObject("LoginView").AddComponent<LoginView>(), false)
		{
		}
		public override IList<string> ListNotificationInterests()
		{
			return base.ListNotificationInterests();
		}
		public override void HandleNotification(INotification notification)
		{
			base.HandleNotification(notification);
		}
		public override void OnInitializeViewCompleted(ValdarenView view)
		{
			base.OnInitializeViewCompleted(view);
			this.loginView = (this.ViewComponent as LoginView);
			this.loginPane = this.loginView.getSprite("loginPane");
			this.txtUser = this.loginView.getText("txtUser");
			// Both input labels are limited to one line.
			this.txtUser.gameObject.GetComponentInChildren<UILabel>().maxLineCount = 1;
			this.txtPwd = this.loginView.getText("txtPwd");
			this.txtPwd.gameObject.GetComponentInChildren<UILabel>().maxLineCount = 1;
			// Entry animation: the pane eases to y = -140.
			base.addTween(ValdarenMediator.TweenType.Position, this.loginPane.gameObject, UITweener.Method.EaseIn, 0.5f, new Vector3(0f, -140f, 0f));
			base.startTween(true);
		}
		public override void OnAllTweenOver()
		{
			base.OnAllTweenOver();
			if (this.isLeaving)
			{
				base.Facade.RemoveMediator("MEDIATOR_LoginMediator");
				base.SendNotification("SHOW_CONTROLLER_BAR");
			}
		}
		public override void OnClick(GameObject sender)
		{
			string name = sender.name;
			if (name != null)
			{
				if (!(name == "butReturn"))
				{
					if (name == "butLogin")
					{
						GameStatusVO gameStatusVO = base.Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
						Message data = new Message(1, 1);
						// Fields are written in the order username, password, then device model
						// and OS joined by a space, each as a short string.
						data.writeShortString(this.txtUser.text);
						data.writeShortString(this.txtPwd.text);
						data.writeShortString(SystemInfo.deviceModel + " " + SystemInfo.operatingSystem);
						base.Facade.RetrieveProxy("PROXY_SocketProxy").Data = data;
						// The pane eases down to y = -440; once all tweens finish, OnAllTweenOver
						// removes this mediator.
						this.isLeaving = true;
						base.addTween(ValdarenMediator.TweenType.Position, this.loginPane.gameObject, UITweener.Method.EaseIn, 0.5f, new Vector3(0f, -440f, 0f));
						base.startTween(true);
					}
				}
				else
				{
					this.isLeaving = true;
					base.addTween(ValdarenMediator.TweenType.Position, this.loginPane.gameObject, UITweener.Method.EaseIn, 0.5f, new Vector3(0f, -440f, 0f));
					base.startTween(true);
				}
			}
		}
	}
}
