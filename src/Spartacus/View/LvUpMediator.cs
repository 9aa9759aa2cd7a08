/*
 * A PureMVC mediator that shows a level-up dialog comparing the player's previous and current
 * level, retinue level and power. OnRegister caches the player and game-status data from their
 * proxies. When the view finishes initializing, it looks up panes, labels and buttons, adds
 * animated sprites, chooses which buttons to show, then sends SHOW_LVUP to itself, which fills the
 * labels and description text. Clicking any button removes this mediator; GoTo also closes one
 * open screen and, at certain levels, opens another through the popup menu command.
 */
namespace Assets.valdaren.Spartacus.View
{
	using Assets.valdaren.framework.impl;
	using Assets.valdaren.framework.ui;
	using Assets.valdaren.framework.util;
	using Assets.valdaren.Spartacus.Model.vo;
	using Assets.valdaren.Spartacus.View.Component;
	using PureMVC.Interfaces;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	internal class LvUpMediator : ValdarenMediator
	{
		private GameStatusVO gameStatus;
		private MyInfoVo myInfo;
		public const string MEDIATOR_NAME = "MEDIATOR_LvUpMediator";
		private LvUPView lvupView;
		private GameObject LcUp;
		private GameObject LvUpDialog;
		private UILabel beforeLvlab;
		private UILabel beforeRetinuelvlab;
		private UILabel beforePowerlab;
		private UILabel currentLvlab;
		private UILabel currentRetinuelvlab;
		private UILabel currentPowerlab;
		private UIImageButton OK_BUT;
		private UIImageButton Goto_BUT;
		private UIImageButton Cancel_BUT;
		private UILabel desclab;

		public const string SHOW_LVUP = "SHOW_LVUP";
		public const string HIDE_LVUP = "HIDE_LVUP";

		/// <summary>
		/// Levels with a localized description; JudgeDesc appends the matching entry to a key
		/// prefix, so level 12 reads "cs_LvUpMediator_174_12".
		/// </summary>
		private int[] temp = new int[] { 7, 8, 9, 10, 11, 12, 14, 15, 19, 20, 21, 25 };

		public LvUpMediator()
			: base(MEDIATOR_NAME, new GameObject().AddComponent<LvUPView>(), false)
		{

		}

		/// <summary>
		/// HandleNotification has a case only for SHOW_LVUP, so HIDE_LVUP arrives but changes
		/// nothing.
		/// </summary>
		public override IList<String> ListNotificationInterests()
		{
			List<string> list = new List<string>();
			list.Add(SHOW_LVUP);
			list.Add(HIDE_LVUP);
			return list;
		}

		public override void OnRegister()
		{
			base.OnRegister();

			// Later methods read myInfo without checking it, so these proxies must be registered
			// before this mediator.
			myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
			gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;


		}

		public override void OnInitializeViewCompleted(ValdarenView valdarenView)
		{
			base.OnInitializeViewCompleted(valdarenView);
			lvupView = ViewComponent as LvUPView;
			LcUp = lvupView.getPane("LcUp").gameObject;
			LvUpDialog = lvupView.getPane("LvUpDialog").gameObject;

			beforeLvlab = lvupView.getLabel("beforeLvlab");
			beforeRetinuelvlab = lvupView.getLabel("beforeRetinuelvlab");
			beforePowerlab = lvupView.getLabel("beforePowerlab");

			OK_BUT = lvupView.getImageButton("but_LvUp_ok");
			Goto_BUT = lvupView.getImageButton("but_LvUp_GoTo");
			Cancel_BUT = lvupView.getImageButton("but_LvUp_Cancel");

			currentLvlab = lvupView.getLabel("currentLvlab");
			currentRetinuelvlab = lvupView.getLabel("currentRetinuelvlab");
			currentPowerlab = lvupView.getLabel("currentPowerlab");

			desclab = lvupView.getLabel("desclab");
			// With the width fixed at 328 and height resizing, long descriptions wrap onto more
			// lines instead of widening the label.
			desclab.width = 328;
			NGUIFix26To35.SetUILabelOverflow(desclab, "ResizeHeight");

			OnInitLvUp();
			// Levels 7, 14 and 22 offer GoTo and Cancel, matching the targets in OnClick; level 22
			// is not in temp, so its description stays empty.
			switch (myInfo.Level)
			{
				case 7:
				case 14:
				case 22:
					OK_BUT.gameObject.SetActive(false);
					Goto_BUT.gameObject.SetActive(true);
					Cancel_BUT.gameObject.SetActive(true);
					break;
				default:
					OK_BUT.gameObject.SetActive(true);
					Goto_BUT.gameObject.SetActive(false);
					Cancel_BUT.gameObject.SetActive(false);
					break;
			}
			// SHOW_LVUP is in this mediator's interests, so it comes back to HandleNotification;
			// the labels are filled only once the view is ready.
			SendNotification(SHOW_LVUP);
		}

		public void OnInitLvUp()
		{
			for (int i = 0; i < 3; i++)
			{
				// Three sprites stacked in LcUp at y = 74, 37 and 0.
				GameObject talentS = lvupView.AddSprite(LcUp, "aa", new Vector3(50, 74 - i * 37, -3), Vector3.one * 0.4f);
				FSpriteAnimation talent = lvupView.AddAnimation(talentS, "itemanim", Vector3.zero, Vector3.one, "newgeneralAtlas", "downicon", true);

				talent.SetFps(4f);
				// Rotated 90 degrees about z and played at 4 fps, going forward then back.
				talent.transform.Rotate(new Vector3(0, 0, 90));
				talent.type = FSpriteAnimation.LoopType.GoAndBack;
			}
		}

		public override void HandleNotification(INotification notification)
		{
			base.HandleNotification(notification);
			switch (notification.Name)
			{
				case SHOW_LVUP:
					// Previous values assume one level gained and 10 power gained: Level 8 with
					// Power 50 shows 7 → 8 and 40 → 50.
					beforeLvlab.text = (myInfo.Level - 1).ToString();
					currentLvlab.text = myInfo.Level.ToString();
					beforeRetinuelvlab.text = (myInfo.Level - 1).ToString();
					currentRetinuelvlab.text = myInfo.Level.ToString();
					beforePowerlab.text = (myInfo.Power - 10).ToString();
					currentPowerlab.text = myInfo.Power.ToString();
					JudgeDesc();
					break;
			}
		}

		public void JudgeDesc()
		{
			// Counts matching levels; temp holds distinct values, so at most one match sets the
			// text, and none clears it.
			int count = 0;
			for (int i = 0; i < temp.Length; i++)
			{
				if (myInfo.Level == temp[i])
				{
					count++;
					desclab.color = Color.green;
					desclab.text = Common.getLocaleString("cs_LvUpMediator_174_0") + Common.getLocaleString("cs_LvUpMediator_174_" + temp[i]);
				}				
			}
			if (count == 0)
			{
				desclab.text = string.Empty;
			}
		}

		public override void OnClick(GameObject sender)
		{
			base.OnClick(sender);
			switch (sender.name)
			{
				case "but_LvUp_ok":
				case "but_LvUp_Cancel":
					Facade.RemoveMediator(MEDIATOR_NAME);
					break;
				case "but_LvUp_GoTo":
					Facade.RemoveMediator(MEDIATOR_NAME);
					// Only the first open screen found in this order is closed; the battlefield is
					// closed by sending "REMOVE" rather than removing its mediator here.
					if (Facade.HasMediator("MEDIATOR_ExploreMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_ExploreMediator");
						SendNotification("SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR");
					}
					else if (Facade.HasMediator("MEDIATOR_BattleFieldMediator"))
					{
						Debug.LogError("##############");
						SendNotification("REMOVE");
					}
					else if (Facade.HasMediator("MEDIATOR_TaskMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_TaskMediator");
					}
					else if (Facade.HasMediator("MEDIATOR_NewbieTaskMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_NewbieTaskMediator");
					}
					// At other levels GoTo only closes the screens above.
					switch (myInfo.Level)
					{
						case 7:
							SendNotification("CMD_PopupMenuCommand", typeof(MysteryShopMediator));
							break;
						case 14:
							SendNotification("CMD_PopupMenuCommand", typeof(TaskMediator));
							break;
						case 22:
							SendNotification("CMD_PopupMenuCommand", typeof(SmithMediator));
							break;
					}
					break;
			}
		}


	}
}
