/*
 * Shows a short tip that slides in, holds, fades out and then removes itself. OnRegister fetches
 * the shared GameStatusVO. OnInitializeViewCompleted picks the text from its TipsType and sends
 * SHOW_TIPS, which this mediator handles itself. From there the tween-end callbacks in
 * OnObjectTweenOver drive each step, and tweenType tells the two tipsSprite tweens apart.
 */
namespace Assets.valdaren.Spartacus.View
{
	using Assets.valdaren.framework.impl;
	using Assets.valdaren.framework.IO;
	using Assets.valdaren.framework.Net;
	using Assets.valdaren.framework.ui;
	using Assets.valdaren.framework.util;
	using Assets.valdaren.Spartacus.impl;
	using Assets.valdaren.Spartacus.Model.vo;
	using Assets.valdaren.Spartacus.View.Component;
	using PureMVC.Interfaces;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	internal class DialogTipsMediator : ValdarenMediator
	{
		public const string HIDE_TIPS = "HIDE_TIPS";
		public const string MEDIATOR_NAME = "MEDIATOR_DialogTipsMediator";

		private DialogTipsView dialogTipsView = null;

		/// <summary>
		/// Set in OnRegister, which must run before OnInitializeViewCompleted reads TipsType from
		/// it.
		/// </summary>
		private GameStatusVO gameStatus = null;
		public const string SHOW_TIPS = "SHOW_TIPS";

		#region Transform
		private UILabel dialogTips = null;
		private UILabel tempLabel = null;
		private GameObject tipsSpriteg = null; 
		private GameObject tipsDialogg = null;
		private UISprite dialogtipsbg = null;
		/// <summary>
		/// 0 before anything runs, 1 once the slide-in starts and 2 once the hide starts. It
		/// decides what follows a finished tipsSprite tween.
		/// </summary>
		private byte tweenType = 0;
		#endregion

		public DialogTipsMediator() : base(MEDIATOR_NAME, new GameObject().AddComponent<DialogTipsView>(), false)
		{
		}

		public override IList<string> ListNotificationInterests()
		{
			IList<string> list = new List<string>();
			list.Add(SHOW_TIPS);
			list.Add(HIDE_TIPS);
			return list;
		}

		public override void OnInitializeViewCompleted(ValdarenView view)
		{
			base.OnInitializeViewCompleted(view);
			this.dialogTipsView = base.ViewComponent as DialogTipsView;
			this.tipsSpriteg = this.dialogTipsView.getPane("tipsSprite").gameObject;
			this.dialogTips = this.dialogTipsView.getLabel("dialogTips");
			this.tempLabel = this.dialogTipsView.getLabel("tempLabel");
			this.dialogtipsbg = this.dialogTipsView.getImage("dialogtipsbg");
			this.tipsDialogg = this.dialogTipsView.getPane("TipsDialog").gameObject;
			// A TipsType not listed here, such as the 2 that EquipImproveMediator sets, leaves
			// gameStatus.dialogTips as the caller wrote it.
			switch (gameStatus.TipsType)
			{
				case 0: //"前方战斗"
                    gameStatus.dialogTips = Common.getLocaleString("cs_DialogTipsMediator_54_0");
					break;
				case 7: //"派系已满"
                    gameStatus.dialogTips = Common.getLocaleString("cs_DialogTipsMediator_58_0");
					break;
				case 8: //"打造加成中"
                    gameStatus.dialogTips = Common.getLocaleString("cs_DialogTipsMediator_60_0");
					break;
				case 3: //"补给完成"
                    gameStatus.dialogTips = Common.getLocaleString("cs_DialogTipsMediator_62_0");
					break;
				case 4: //"研习开始"
					this.tipsDialogg.transform.localPosition = new Vector3(0, 0, -650);
                    gameStatus.dialogTips = Common.getLocaleString("cs_DialogTipsMediator_72_0");
					break;
				case 5: //"升级成功"
					this.tipsDialogg.transform.localPosition = new Vector3(0, 0, -650);
                    gameStatus.dialogTips = Common.getLocaleString("cs_DialogTipsMediator_78_0");
					break;
				case 6: //"研习成功"
					this.tipsDialogg.transform.localPosition = new Vector3(0, 0, -650);
                    gameStatus.dialogTips = Common.getLocaleString("cs_DialogTipsMediator_79_0");
					break;
			}
			Debug.Log("inininini");
			this.dialogTips.text = gameStatus.dialogTips;
			// SHOW_TIPS is one of this mediator's own interests, so it comes back to
			// HandleNotification and starts the slide-in.
			base.SendNotification("SHOW_TIPS");
		}

		public override void OnObjectTweenOver(GameObject obj)
		{
			base.OnObjectTweenOver(obj);
			switch (obj.name)
			{
				case "tipsSprite":
				{
					// With tweenType 1 this is the end of the slide-in. The 0.8 s tempLabel tween
					// only times the hold, because its end is what sends HIDE_TIPS.
					if (this.tweenType == 1)
					{
						this.addTween(TweenType.Position, this.tempLabel.gameObject, UITweener.Method.EaseInOut, 0.8f, Vector3.zero);
                        this.startTween(true);						
					}
					else if (this.tweenType == 2)
					{
						// With tweenType 2 the slide-out is over, so other listeners are notified
						// before the mediator unregisters itself.
						base.SendNotification("REPLAYMEDIATOR");
						base.SendNotification("NOTIFICATION_CHANGE_SMITH");
						Facade.RemoveMediator(base.MediatorName);
					}
				}
				break;
					
				case "tempLabel":
					base.SendNotification("HIDE_TIPS");
					break;
			}
		}

		public override void OnRegister()
		{
			base.OnRegister();
			this.gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
		}

		public override void HandleNotification(INotification notification)
		{
			base.HandleNotification(notification);
			switch (notification.Name)
			{
				case "SHOW_TIPS":
					// Vector3.down * 100 is (0, -100, 0), so the sprite starts 100 units below its
					// rest point and eases up to zero in 0.5 s.
					this.tipsSpriteg.transform.localPosition = Vector3.down * 100;
                    this.addTween(TweenType.Position, this.tipsSpriteg, UITweener.Method.EaseInOut, 0.5f, Vector3.zero);
					this.startTween(true);
					this.tweenType = 1;
					break;
				case "HIDE_TIPS":
					// Label and background fade to white with alpha 0 while the sprite rises 100
					// units. Only the end of the sprite's tween finishes the tip.
					this.addTween(TweenType.Color, this.dialogTips.gameObject, UITweener.Method.EaseInOut, 0.5f, new Color32(0xff, 0xff, 0xff, 0));
					this.startTween(true);
					this.addTween(TweenType.Color, this.dialogtipsbg.gameObject, UITweener.Method.EaseInOut, 0.5f, new Color32(0xff, 0xff, 0xff, 0));
					this.startTween(true);
					this.addTween(TweenType.Position, this.tipsSpriteg, UITweener.Method.EaseInOut, 0.5f, Vector3.up * 100);
					this.startTween(true);
					this.tweenType = 2;
					break;
			}
		}

		#region TIPS_TYPE enum
		/// <summary>
		/// Members count from 0, so ReadString is 2, the one value up to 8 that the TipsType switch
		/// leaves to the caller's text.
		/// </summary>
		public enum TIPS_TYPE
		{
			Smith,
			GreatEquip,
			ReadString,
			Replenishok,
			FormationStudy,
			FormationLevelUp,
			StudyOk,
			NoJump,
			WhiteNoJump,
			ShowEquipment
		}
		#endregion
	}
}
