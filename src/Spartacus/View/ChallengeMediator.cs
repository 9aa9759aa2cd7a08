/*
 * Shows a challenge menu with the player's money and gold, and opens the arena for the chosen
 * challenge type. OnRegister shows a loading indicator and reads the proxies. The indicator is
 * hidden once the view is built. View setup sends NOTIFICATION_MYINFO_CHANGED itself, so the new
 * labels are filled by the same handler that later keeps them current.
 */
using System;
using System.Collections.Generic;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.Controller;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using PureMVC.Interfaces;
using UnityEngine;

namespace Assets.valdaren.Spartacus.View
{
	internal class ChallengeMediator : ValdarenMediator
	{
		public ChallengeMediator() : base("MEDIATOR_ChallengeMediator", new GameObject("ChallengeView").AddComponent<ChallengeView>(), false)
		{
		}

		public override IList<string> ListNotificationInterests()
		{
			return new List<string>
			{
				"SHOW_CHALLENGEMEDIATOR",
				"HIDE_CHALLENGEMEDIATOR",
				"NOTIFICATION_MYINFO_CHANGED"
			};
		}

		public override void OnRegister()
		{
			// The loading indicator is shown before base registration and hidden only at the end
			// of OnInitializeViewCompleted.
			this.SendNotification("MEDIATOR_NAME_SHOW_LOADING", null, null);
			base.OnRegister();
			this.myInfo = (this.Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo);
			this.gameStatus = (this.Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO);
		}

		public override void OnInitializeViewCompleted(ValdarenView valdarenView)
		{
			base.OnInitializeViewCompleted(valdarenView);
			this.challengeView = (this.ViewComponent as ChallengeView);
			this.challenge = this.challengeView.getPane("ChallengeView").gameObject;
			this.labMoney = this.challengeView.getLabel("labMoney");
			this.labGold = this.challengeView.getLabel("labGold");
			// Must come after labMoney and labGold are assigned, because the handler writes to
			// them.
			this.SendNotification("NOTIFICATION_MYINFO_CHANGED");
			this.SendNotification("MEDIATOR_NAME_HIDE_LOADING", null, null);
		}

		public override void HandleNotification(INotification notification)
		{
			base.HandleNotification(notification);
			string name = notification.Name;
			if (name != null)
			{
				// The show and hide names are listed as interests, but this override acts only on
				// the info-changed notification.
				if (!(name == "NOTIFICATION_MYINFO_CHANGED"))
				{
					return;
				}
				this.labMoney.text = string.Empty + this.myInfo.Money;
				this.labGold.text = string.Empty + this.myInfo.Gold;
			}
		}

		public override void OnClick(GameObject sender)
		{
			base.OnClick(sender);
			string[] array = sender.name.Split(new char[]
			{
				'_'
			});
			string name = sender.name;
			if (name != null)
			{
				if (!(name == "closeButton"))
				{
					// Buttons named like challengeButton_2 carry their challenge type after the
					// underscore. Convert.ToByte turns "2" into 2, which is stored in
					// gameStatus.ChallengeType before the arena view pops up.
					if (array[0].Equals("challengeButton"))
					{
						this.gameStatus.ChallengeType = Convert.ToByte(array[1]);
						this.SendNotification("CMD_PopupMenuCommand", typeof(ArenaMediator));
					}
				}
				else
				{
					this.Facade.RemoveMediator("MEDIATOR_ChallengeMediator");
				}
			}
		}

		public const string MEDIATOR_NAME = "MEDIATOR_ChallengeMediator";

		public const string SHOW_CHALLENGEMEDIATOR = "SHOW_CHALLENGEMEDIATOR";

		public const string HIDE_CHALLENGEMEDIATOR = "HIDE_CHALLENGEMEDIATOR";

		private GameStatusVO gameStatus;

		private DataInputStream dis = new DataInputStream();

		private MyInfoVo myInfo;

		private ChallengeView challengeView;

		private GameObject challenge;

		private UILabel labMoney;

		private UILabel labGold;

		private UILabel labSoul;

		private UILabel labCombat;

		private GameObject challengeList;

		private GameObject challengeFight;

		private UITimerLabel labTime;
	}
}
