/*
 * Runs the world boss screen. Once the view is built it sends a status request (header 33,
 * subcommand 1) through the socket proxy, and processWorldBoss decodes replies by their subcommand
 * byte. A status reply fills the boss HP bar, the player's own attack, the revive countdown and
 * the damage ranking. Button clicks send fight requests. Paid actions (revive, boosted fight)
 * first open a yes/no dialog, and OnDialogResult sends the request once it is confirmed. Non-zero
 * result codes are shown through the shared tips dialog. The nickname and atkmax arrays must be
 * filled before ShowNameList reads them.
 */
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.impl;
using PureMVC.Interfaces;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Assets.valdaren.Spartacus.View
{
	internal class WorldBossMediator : ValdarenMediator
	{
		public const string MEDIATOR_NAME = "MEDIATOR_WorldBossMediator";
		private GameStatusVO gameStatus;
		private MyInfoVo myInfo;
		/// <summary>
		/// One reader is reused for every packet; setBuffer swaps in the new bytes, so nothing is
		/// kept between packets.
		/// </summary>
		private DataInputStream dis = new DataInputStream();
		private WorldBossView worldbossView;
		private UIPanel worldboss;
		private UITimerLabel relifetime;
		private UIGrid gridworldboss;
		private UIScrollView worldbossListDraggablePanel;
		private UILabel namelab;
		private UIImageButton relifebut;
		private UIImageButton fight;
		/// <summary>
		/// Parallel to nickname: entry i of both describes the same ranked player, and both are
		/// reallocated on each status reply.
		/// </summary>
		private int[] atkmax;
		string[] nickname;
		private int myatk;
		/// <summary>
		/// Stays null until the reward menu is first opened; it is destroyed and rebuilt on every
		/// open.
		/// </summary>
		private GameObject bossrewardmenu;
		public WorldBossMediator()
			: base("MEDIATOR_WorldBossMediator", new GameObject("WorldBossView").AddComponent<WorldBossView>(), false)
		{
		}

		/// <summary>
		/// Shows the loading overlay, which is hidden only when a status reply (subcommand 1) has
		/// been processed. The `as` casts leave the fields null if a proxy holds another type.
		/// </summary>
		public override void OnRegister()
		{
			base.OnRegister();
			this.SendNotification("MEDIATOR_NAME_SHOW_LOADING");
			this.gameStatus = (base.Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO);
			this.myInfo = (base.Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo);
		}

		public override IList<string> ListNotificationInterests()
		{
			List<string> list = new List<string>();
			list.Add("NOTIFICATION_MYINFO_CHANGED");
			list.Add(MSG_Define.MSG_HEADER_NAME[33]);
			list.Add("boss_timeover");
			return list;
		}

		/// <summary>
		/// Widgets are looked up and the ranking grid is created before the status request goes
		/// out, so the reply handler finds every label and button it writes to.
		/// </summary>
		public override void OnInitializeViewCompleted(ValdarenView valdarenView)
		{
			base.OnInitializeViewCompleted(valdarenView);
			this.worldbossView = (base.ViewComponent as WorldBossView);
			this.worldboss = this.worldbossView.getPane("WorldBossView");
			this.namelab = this.worldbossView.getLabel("namelab");
			this.relifebut = this.worldbossView.getImageButton("relifebut");
			this.fight = this.worldbossView.getImageButton("fight");
			this.relifetime = this.worldbossView.AddCountDown(this.worldboss.gameObject, "boss", string.Empty, 0, Color.red, new Vector3(-170f, -135f, -1f), Vector3.one * 30f, UILabel.Effect.Outline, UIWidget.Pivot.Center);
			// Shows the revive countdown as minutes and seconds.
			this.relifetime.Pattern = "%m:%s";
			this.relifetime.color = Color.yellow;
			this.worldbossListDraggablePanel = this.worldbossView.getPane("namelist").GetComponent<UIScrollView>();
			// A ranking list short enough to fit the panel cannot be dragged.
			this.worldbossListDraggablePanel.disableDragIfFits = true;
			// The grid is added at runtime: one 300 by 30 cell per row, stacked vertically.
			this.gridworldboss = this.worldbossListDraggablePanel.gameObject.AddComponent<UIGrid>();
			this.gridworldboss.cellWidth = 300f;
			this.gridworldboss.cellHeight = 30f;
			this.gridworldboss.arrangement = UIGrid.Arrangement.Vertical;
			IProxy socketProxy = base.Facade.RetrieveProxy("PROXY_SocketProxy");
			// Requests are handed to the socket proxy by assigning a Message to its Data. This one
			// is header 33, subcommand 1 with no body.
			Message request = new Message(33, 1);
			socketProxy.Data = request;
		}

		/// <summary>
		/// Builds count ranking rows from nickname and atkmax, so count must not exceed their
		/// length. Row i is named with i as two hex digits, e.g. i=10 gives "namelist_0a".
		/// </summary>
		private void ShowNameList(int count)
		{
			for (int i = 0; i < count; i++)
			{
				var item = this.worldbossView.AddSprite(this.gridworldboss.gameObject, "namelist_" + i.ToString("x2"), Vector3.zero, Vector3.one);
				this.worldbossView.AddBoxCollider(item, new Vector3(160, 0, 0), new Vector3(300, 30, this.worldbossView.getBoxColliderZValue()));
				// Only the first three places get a medal image (noicon_0 to noicon_2); other rows
				// show just text.
				if (i == 0)
				{
					this.worldbossView.AddImage(item, "one", "newgeneralAtlas", "noicon_0", new Vector3(30, 5, -1), new Vector3(40, 30, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				}
				else if (i == 1)
				{
					this.worldbossView.AddImage(item, "two", "newgeneralAtlas", "noicon_1", new Vector3(30, 5, -1), new Vector3(40, 30, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				}
				else if (i == 2)
				{
					this.worldbossView.AddImage(item, "three", "newgeneralAtlas", "noicon_2", new Vector3(30, 5, -1), new Vector3(40, 30, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				}
				// Rank is 1-based: with nickname[0]="A" and atkmax[0]=500, row 0 reads "1.A 500".
				this.worldbossView.AddLabel(item, "atkrank_" + i, "MSYH", (i + 1) + "." + nickname[i] + " " + atkmax[i], Color.white, new Vector3(55, 0, -1), Vector3.one * 18, UILabel.Effect.Outline, UIWidget.Pivot.Left);
				this.worldbossView.AddImage(item, "imgline", "newgeneralAtlas", "generalline_1", new Vector3(185, -12, -1), new Vector3(260, 3, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				// Lets dragging on a row scroll the panel instead of being swallowed by the row's
				// collider.
				item.AddComponent<UIDragScrollView>();
			}
			NGUIFix26To35.SetGridPositon(this.worldbossListDraggablePanel, this.gridworldboss, new Vector3(60, 140, -1));
		}

		/// <summary>
		/// Builds the reward table from the config XML, one row per WorldBossReward element. Any
		/// previous menu is destroyed first, so repeated clicks never stack copies.
		/// </summary>
		private void ShowBossRewardMenu()
		{
			if (this.bossrewardmenu != null)
			{
				GameObject.Destroy(this.bossrewardmenu);
			}
			this.bossrewardmenu = this.worldbossView.AddPane(this.worldboss.gameObject, "ShowBossRewardMenu", new Vector3(-200, 0, 0), Vector3.one, UIDrawCall.Clipping.None, new Vector4(0, 0, 450, 380)).gameObject;
			this.worldbossView.AddImage(this.bossrewardmenu, "bg", "newgeneralAtlas", "rect_8", new Vector3(200, 0, -1), new Vector3(450, 380, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
			this.worldbossView.AddImage(this.bossrewardmenu, "bg1", "newgeneralAtlas", "rect_2", new Vector3(200, -20, -1), new Vector3(420, 300, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
			this.worldbossView.AddLabel(this.bossrewardmenu, "labtitle", string.Empty, Common.getLocaleString("cs_WorldBossMediator_109_0"), Color.yellow, new Vector3(200, 155, -2), Vector3.one * 20, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
			this.worldbossView.AddLabel(this.bossrewardmenu, "ranktitle", string.Empty, Common.getLocaleString("cs_WorldBossMediator_110_0"), Color.yellow, new Vector3(120, 100, -2), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
			this.worldbossView.AddLabel(this.bossrewardmenu, "rewardtitle", string.Empty, Common.getLocaleString("cs_WorldBossMediator_111_0"), Color.yellow, new Vector3(260, 100, -2), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
			XmlNodeList worldbossreward = Configration.configXML.SelectNodes("WorldBossRewards/WorldBossReward");
			for (int i = 0; i < worldbossreward.Count; i++)
			{
				XmlElement bossreward = (XmlElement)worldbossreward[i];
				if (i == 0)
				{
					// Row i sits 35 units lower than row i-1. Labels start at y=60, so i=2 lands
					// at -10; medal images start at y=65.
					this.worldbossView.AddImage(this.bossrewardmenu, "one", "newgeneralAtlas", "noicon_0", new Vector3(20, 65 - (i * 35), -1), new Vector3(40, 30, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				}
				else if (i == 1)
				{
					this.worldbossView.AddImage(this.bossrewardmenu, "two", "newgeneralAtlas", "noicon_1", new Vector3(20, 65 - (i * 35), -1), new Vector3(40, 30, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				}
				else if (i == 2)
				{
					this.worldbossView.AddImage(this.bossrewardmenu, "three", "newgeneralAtlas", "noicon_2", new Vector3(20, 65 - (i * 35), -1), new Vector3(40, 30, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				}

				string rank = null;
				// A range shows as "start-end" (start 4, end 10 gives "4-10"); equal bounds show
				// one number. int.Parse throws if either attribute is missing or not numeric.
				if (int.Parse(bossreward.GetAttribute("start_rank")) != int.Parse(bossreward.GetAttribute("end_rank")))
				{
					rank = bossreward.GetAttribute("start_rank") + "-" + bossreward.GetAttribute("end_rank");
				}
				else
				{
					rank = bossreward.GetAttribute("start_rank");
				}
				this.worldbossView.AddLabel(this.bossrewardmenu, "rank", string.Empty, Common.getLocaleString("cs_WorldBossMediator_121_0") + rank + Common.getLocaleString("cs_WorldBossMediator_121_1"), Color.white, new Vector3(50, 60 - (i * 35), -2), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Left);
				// The predicate applies to the bossReward elements themselves. This picks every
				// bossReward under any WorldBossReward whose own start_rank matches this row.
				XmlNodeList bossRewards = Configration.configXML.SelectNodes("WorldBossRewards/WorldBossReward/bossReward[@start_rank=" + bossreward.GetAttribute("start_rank") + "]");
				UILabel reward = this.worldbossView.AddLabel(this.bossrewardmenu, "reward", string.Empty, string.Empty, Color.white, new Vector3(400, 60 - (i * 35), -2), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Right);
				for (int j = 0; j < bossRewards.Count; j++)
				{
					XmlElement rankreward = (XmlElement)bossRewards[j];
					// The j-th reward item uses the locale key ending in j as its prefix, followed
					// by its count, all appended into one right-aligned label.
					reward.text = reward.text + Common.getLocaleString("cs_WorldBossMediator_122_" + j) + rankreward.GetAttribute("count");
				}
			}
			this.worldbossView.AddLabel(this.bossrewardmenu, "rewardtitle", string.Empty, Common.getLocaleString("cs_WorldBossMediator_138_0"), Color.yellow, new Vector3(200, -150, -2), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
			// This button's name "colse" is the name OnClick matches to close the menu.
			this.worldbossView.AddImageButton(this.bossrewardmenu, "colse", "newgeneralAtlas", "xbutton", "xbutton", "xpressbutton", "xbutton", new Vector3(415, 180, 0), Vector3.one);
			// A collider of 800 by 480 covers more than the 450 by 380 background, so clicks
			// around the menu do not reach the widgets behind it.
			this.worldbossView.AddBoxCollider(this.bossrewardmenu, new Vector3(200, 0, 0), new Vector3(800, 480, 1));
		}

		/// <summary>
		/// Byte 0 of the packet is skipped and byte 1 selects the handler. Each case must read
		/// fields in exactly the sent order, because the reader only moves forward. Unknown
		/// subcommands are ignored.
		/// </summary>
		private void processWorldBoss(byte[] data)
		{
			this.dis.setBuffer(data);
			this.dis.setPosition(1);

			switch (this.dis.readByte())
			{
				case 0x01:
					// Both flags are read only to advance past them; nothing below uses them.
					bool isopen = this.dis.readBool();
					bool isstart = this.dis.readBool();
					int bosshp = this.dis.readInt();
					int bossmaxhp = this.dis.readInt();
					this.namelab.text = bosshp + "/" + bossmaxhp;
					// The fill is the HP fraction computed in float, e.g. 250 of 1000 gives 0.25.
					this.worldbossView.getImage("hp_rect").fillAmount = (float)((float)bosshp / (float)bossmaxhp);
					this.myatk = this.dis.readInt();
					this.worldbossView.getLabel("myatk").text = Common.getLocaleString("cs_WorldBossMediator_157_0") + this.myatk;
					int relifecd = this.dis.readInt();
					// A positive revive cooldown swaps the fight button for the revive button.
					// When the countdown ends, the boss_timeover notification swaps them back.
					if (relifecd > 0)
					{
						this.relifebut.gameObject.SetActive(true);
						this.fight.gameObject.SetActive(false);
					}
					else
					{
						this.fight.gameObject.SetActive(true);
						this.relifebut.gameObject.SetActive(false);
					}
					this.relifetime.Second = relifecd;
					// A single byte, so the ranking holds at most 255 entries.
					byte atksnum = this.dis.readByte();
					this.nickname = new string[atksnum];
					this.atkmax = new int[atksnum];
					for (int i = 0; i < atksnum; i++)
					{
						this.nickname[i] = this.dis.readString();
						this.atkmax[i] = this.dis.readInt();
					}
					this.ShowNameList(atksnum);


					base.SendNotification("MEDIATOR_NAME_HIDE_LOADING");

					break;

				case 0x02:
					short flag1 = this.dis.readShort();
					// A zero result sends a header 5, subcommand 0 request. Any other value is an
					// error code, turned into tip text by Configration.getString.
					if (flag1 == 0)
					{
						IProxy socketProxy = this.Facade.RetrieveProxy("PROXY_SocketProxy");
						Message request = new Message(5, 0);
						socketProxy.Data = request;
					}
					else
					{
						this.gameStatus.TipsType = 2;
						this.gameStatus.dialogTips = Configration.getString(flag1);
						// If a tips dialog is already registered, it is removed and SHOW_TIPS is
						// sent. Otherwise the dialog is opened through the popup command. Either
						// way it displays the text just stored in gameStatus.
						if (base.Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
						{
							base.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
							base.SendNotification("SHOW_TIPS");
						}
						else
						{
							base.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					}
					break;

				case 0x03:
					short flag2 = this.dis.readShort();
					// A successful revive clears the countdown at once and restores the fight
					// button without waiting for a new status reply.
					if (flag2 == 0)
					{
						this.relifetime.Second = 0;
						this.relifebut.gameObject.SetActive(false);
						this.fight.gameObject.SetActive(true);
					}
					else
					{
						this.gameStatus.TipsType = 2;
						this.gameStatus.dialogTips = Configration.getString(flag2);
						if (base.Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
						{
							base.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
							base.SendNotification("SHOW_TIPS");
						}
						else
						{
							base.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					}
					break;
			}
		}
		/// <summary>
		/// Packets arrive under "MSG_WORLD_BOSS". "boss_timeover" only resets the buttons, matching
		/// what a successful revive does.
		/// </summary>
		public override void HandleNotification(INotification notification)
		{
			base.HandleNotification(notification);
			switch (notification.Name)
			{
				case "MSG_WORLD_BOSS":
					this.processWorldBoss(notification.Body as byte[]);
					break;
				case "boss_timeover":
					this.relifebut.gameObject.SetActive(false);
					this.fight.gameObject.SetActive(true);
					break;

			}
		}


		/// <summary>
		/// Receives the option string chosen in the confirmation dialogs opened from OnClick.
		/// "cancel" matches neither branch, so it does nothing.
		/// </summary>
		public override void OnDialogResult(string result)
		{
			string[] param = result.Split(new char[]
			{
				'_'
			});
			base.OnDialogResult(result);
			if (result.Equals("relife"))
			{
				IProxy socketProxy = this.Facade.RetrieveProxy("PROXY_SocketProxy");
				Message request = new Message(33, 3);
				socketProxy.Data = request;
			}
			else if (result.Equals("addatkfight"))
			{
				IProxy socketProxy = this.Facade.RetrieveProxy("PROXY_SocketProxy");
				Message request = new Message(33, 2);
				// The byte after subcommand 2 tells the two fight kinds apart: 1 here for the paid
				// boosted fight, 0 for the plain fight button.
				request.writeByte(1);
				socketProxy.Data = request;
			}
		}

		public override void OnClick(GameObject sender)
		{
			base.OnClick(sender);
			string[] param = sender.name.Split(new char[]
			{
				'_'
			});

			// Dispatch is on the whole object name, so the split above does not affect which case
			// runs.
			switch (sender.name)
			{
				case "closeButton":
					// Removing the mediator by its own registered name closes the whole screen.
					base.Facade.RemoveMediator(MEDIATOR_NAME);
					break;

				case "fight":
					IProxy socketProxy = this.Facade.RetrieveProxy("PROXY_SocketProxy");
					Message request = new Message(33, 2);
					request.writeByte(0);
					socketProxy.Data = request;
					break;

				case "relifebut":
					// Gold is checked against the second value of cost entry 22 before the dialog
					// opens; the same value is shown in the prompt. The request itself goes out
					// only when OnDialogResult receives "relife".
					if (this.myInfo.Gold >= Configration.costValue[22][1])
					{
						this.SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[]
						{
							OptionDialogMediator.DialogType.YesNo,
							this.eventDispatcher,
							Common.getLocaleString("cs_ChurchMediator_710_0"),
							Common.getLocaleString("cs_WorldBossMediator_161_0") + Configration.costValue[22][1] + Common.getLocaleString("cs_WorldBossMediator_161_1"),
							new string[]
							{
							"relife", 
							"cancel"
							}
						}));
					}
					else
					{
						this.gameStatus.TipsType = 2;
						this.gameStatus.dialogTips = Common.getLocaleString("cs_WorldBossMediator_166_0");
						if (base.Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
						{
							base.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
							base.SendNotification("SHOW_TIPS");
						}
						else
						{
							base.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					}
					break;

				case "addatkbut":
					// Same flow as revive, but priced by cost entry 21 and confirmed with
					// "addatkfight", which sends the boosted fight.
					if (this.myInfo.Gold >= Configration.costValue[21][1])
					{
						this.SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[]
						{
							OptionDialogMediator.DialogType.YesNo,
							this.eventDispatcher,
							Common.getLocaleString("cs_ChurchMediator_710_0"),
							Common.getLocaleString("cs_WorldBossMediator_184_0") + Configration.costValue[21][1] + Common.getLocaleString("cs_WorldBossMediator_184_1"),
							new string[]
							{
							"addatkfight", 
							"cancel"
							}
						}));
					}
					else
					{
						// Both paid actions show the same locale tip when gold is short.
						this.gameStatus.TipsType = 2;
						this.gameStatus.dialogTips = Common.getLocaleString("cs_WorldBossMediator_166_0");
						if (base.Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
						{
							base.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
							base.SendNotification("SHOW_TIPS");
						}
						else
						{
							base.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					}
					break;

				case "intenctivebut":
					this.ShowBossRewardMenu();
					break;

				case "colse":
					// Only the reward menu is destroyed; the main view stays open.
					if (this.bossrewardmenu != null)
					{
						GameObject.Destroy(this.bossrewardmenu);
					}
					break;
				default:
					break;
			}
		}
	}
}
