/*
 * Shows a horizontally scrolling list of 30 daily login rewards and lets the player claim them. On
 * registration it shows a loading indicator and fetches the player and game-status data. Once the
 * view is built, it sends a request for the reward states. The binary reply is read in
 * processLoginBonus, which fills the status array and rebuilds the cells in ShowLoginBouns. Claim
 * buttons send a claim message for the chosen day. Paid claims go through a yes/no dialog first.
 * The claim result writes back into the same status array and triggers a rebuild.
 */
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View;
using Assets.valdaren.Spartacus.View.Component;
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
namespace Assets.valdaren.Spartacus.View
{
	internal class LoginBonusMediator : ValdarenMediator
	{
		public new const string MEDIATOR_NAME = "MEDIATOR_LoginBonusMediator";
		/// <summary>
		/// One reader shared by every incoming packet; HandleNotification reloads its buffer before
		/// each parse.
		/// </summary>
		private DataInputStream dis = new DataInputStream();
		private GameStatusVO gameStatus;
		/// <summary>
		/// Pulse direction flags for the two arrow sprites: true means the next tween goes to full
		/// alpha 255, false means back to alpha 100.
		/// </summary>
		private bool left = true;
		private bool right = true;
		private UIPanel loginBonus;
		private LoginBonusView loginBonusView;
		private UIScrollView bonusListDragPanel;
		private UIGrid bonusGuid;
		private UIScrollBar scrollbar;
		private UISprite leftimg;
		private UISprite rightimg;
		/// <summary>
		/// Per-day state for the 30 days: 0 not yet available, 1 claimable, 2 already claimed, any
		/// other value paid claim. Stays null until the first full list arrives.
		/// </summary>
		private byte[] status;
		private MyInfoVo myInfo;
		/// <summary>
		/// Day last chosen by a get_/toget_ button. processLoginBonus and OnDialogResult read it
		/// later, so it must be set before a claim reply or a "tochick" result arrives.
		/// </summary>
		private byte index;
		public LoginBonusMediator() : base("MEDIATOR_LoginBonusMediator", new GameObject("LoginBonusView").AddComponent<LoginBonusView>(), false)
		{
		}
		public override IList<string> ListNotificationInterests()
		{
			return new List<string>
			{
				MSG_Define.MSG_HEADER_NAME[29]
			};
		}
		public override void OnRegister()
		{
			// The loading indicator stays up until processLoginBonus receives the full status
			// list.
			base.OnRegister();
			base.SendNotification("MEDIATOR_NAME_SHOW_LOADING");
			// Both VOs are read in later callbacks without null checks, so the proxies must
			// already hold data of these types.
			this.myInfo = (base.Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo);
			this.gameStatus = (base.Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO);
		}
		public override void OnInitializeViewCompleted(ValdarenView valdarenView)
		{
			base.OnInitializeViewCompleted(valdarenView);
			this.loginBonusView = (this.ViewComponent as LoginBonusView);
			this.loginBonus = this.loginBonusView.getPane("panLoginBonus");
			this.leftimg = this.loginBonusView.getImage("leftimg");
			// Both arrows start by fading to alpha 100; OnObjectTweenOver then keeps toggling
			// them, which makes them pulse.
			base.addColorTween(this.leftimg.gameObject, UITweener.Method.EaseInOut, 1f, new Color32(255, 255, 255, 100));
			base.startTween(true);
			this.rightimg = this.loginBonusView.getImage("rightimg");
			base.addColorTween(this.rightimg.gameObject, UITweener.Method.EaseInOut, 1f, new Color32(255, 255, 255, 100));
			base.startTween(true);
			this.scrollbar = this.loginBonusView.getScrollBar("scrollbar");
			this.bonusListDragPanel = this.loginBonus.gameObject.GetComponent<UIScrollView>();
			this.bonusGuid = this.loginBonus.gameObject.AddComponent<UIGrid>();
			// Cell size 120 by 320 matches the box collider added to each day cell in
			// ShowLoginBouns, so each cell fills exactly one grid slot.
			this.bonusGuid.cellWidth = 120f;
			this.bonusGuid.cellHeight = 320f;
			this.bonusGuid.arrangement = UIGrid.Arrangement.Horizontal;
			this.bonusListDragPanel.showScrollBars = UIScrollView.ShowCondition.Always;
			this.bonusListDragPanel.horizontalScrollBar = this.scrollbar;
			// Assigning the message to the socket proxy's Data hands it off for sending. The reply
			// is handled in processLoginBonus in the branch that reads a 4.
			Message data = new Message(29, 4);
			base.Facade.RetrieveProxy("PROXY_SocketProxy").Data = data;
		}
		/// <summary>
		/// Records an analytics event for a claimed day, tagged with the account name and the
		/// character level. The event suffix is the index plus 20, so index 7 logs
		/// "addstatistical27". Indices outside 0 to 29 log nothing.
		/// </summary>
		private void saveIndex(byte index)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary["游戏账号"] = this.gameStatus.Username;
			dictionary["角色等级"] = string.Empty + this.myInfo.Level;
			switch (index)
			{
			case 0:
				Umeng.Analytics.Event("addstatistical20", dictionary, 1);
				break;
			case 1:
				Umeng.Analytics.Event("addstatistical21", dictionary, 1);
				break;
			case 2:
				Umeng.Analytics.Event("addstatistical22", dictionary, 1);
				break;
			case 3:
				Umeng.Analytics.Event("addstatistical23", dictionary, 1);
				break;
			case 4:
				Umeng.Analytics.Event("addstatistical24", dictionary, 1);
				break;
			case 5:
				Umeng.Analytics.Event("addstatistical25", dictionary, 1);
				break;
			case 6:
				Umeng.Analytics.Event("addstatistical26", dictionary, 1);
				break;
			case 7:
				Umeng.Analytics.Event("addstatistical27", dictionary, 1);
				break;
			case 8:
				Umeng.Analytics.Event("addstatistical28", dictionary, 1);
				break;
			case 9:
				Umeng.Analytics.Event("addstatistical29", dictionary, 1);
				break;
			case 10:
				Umeng.Analytics.Event("addstatistical30", dictionary, 1);
				break;
			case 11:
				Umeng.Analytics.Event("addstatistical31", dictionary, 1);
				break;
			case 12:
				Umeng.Analytics.Event("addstatistical32", dictionary, 1);
				break;
			case 13:
				Umeng.Analytics.Event("addstatistical33", dictionary, 1);
				break;
			case 14:
				Umeng.Analytics.Event("addstatistical34", dictionary, 1);
				break;
			case 15:
				Umeng.Analytics.Event("addstatistical35", dictionary, 1);
				break;
			case 16:
				Umeng.Analytics.Event("addstatistical36", dictionary, 1);
				break;
			case 17:
				Umeng.Analytics.Event("addstatistical37", dictionary, 1);
				break;
			case 18:
				Umeng.Analytics.Event("addstatistical38", dictionary, 1);
				break;
			case 19:
				Umeng.Analytics.Event("addstatistical39", dictionary, 1);
				break;
			case 20:
				Umeng.Analytics.Event("addstatistical40", dictionary, 1);
				break;
			case 21:
				Umeng.Analytics.Event("addstatistical41", dictionary, 1);
				break;
			case 22:
				Umeng.Analytics.Event("addstatistical42", dictionary, 1);
				break;
			case 23:
				Umeng.Analytics.Event("addstatistical43", dictionary, 1);
				break;
			case 24:
				Umeng.Analytics.Event("addstatistical44", dictionary, 1);
				break;
			case 25:
				Umeng.Analytics.Event("addstatistical45", dictionary, 1);
				break;
			case 26:
				Umeng.Analytics.Event("addstatistical46", dictionary, 1);
				break;
			case 27:
				Umeng.Analytics.Event("addstatistical47", dictionary, 1);
				break;
			case 28:
				Umeng.Analytics.Event("addstatistical48", dictionary, 1);
				break;
			case 29:
				Umeng.Analytics.Event("addstatistical49", dictionary, 1);
				break;
			}
		}
		/// <summary>
		/// Parses a reply whose reader is already positioned after the first byte. A leading 4
		/// carries the full 30-byte status list. A leading 5 carries one claim result for the
		/// stored index. Any other value is ignored.
		/// </summary>
		private void processLoginBonus()
		{
			byte b = this.dis.readByte();
			if (b != 4)
			{
				if (b == 5)
				{
					byte b2 = this.dis.readByte();
					Debug.LogWarning("result" + b2);
					// This branch requires status to have been allocated by an earlier full list;
					// otherwise indexing it fails.
					this.status[(int)this.index] = b2;
					if (b2 == 2)
					{
						// A result of 2 means the day is now claimed. The event is logged, the
						// cells are rebuilt, and the login-bonus flag is cleared so the close
						// button later sends HIDE_LOGINBONUS.
						this.saveIndex(this.index);
						this.ShowLoginBouns();
						this.gameStatus.IsLoginBonse = false;
						this.gameStatus.TipsType = 2;
						this.gameStatus.dialogTips = Common.getLocaleString("cs_LoginBonusMediator_104_0");
						// If a tips dialog already exists, it is removed and a SHOW_TIPS
						// notification is sent; otherwise a new one is opened through the popup
						// command.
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
				}
			}
			else
			{
				this.status = new byte[30];
				for (int i = 0; i < 30; i++)
				{
					this.status[i] = this.dis.readByte();
				}
				// Earlier days still unclaimed become paid claims. With LoginBonseNum = 5, indices
				// 0 to 3 that are not 2 become 3, while index 4 keeps the server's value.
				for (int i = 0; i < 30; i++)
				{
					if (i < this.gameStatus.LoginBonseNum - 1 && this.status[i] != 2)
					{
						this.status[i] = 3;
					}
				}
				this.ShowLoginBouns();
				base.SendNotification("MEDIATOR_NAME_HIDE_LOADING");
			}
		}
		public override void HandleNotification(PureMVC.Interfaces.INotification notification)
		{
			base.HandleNotification(notification);
			string name = notification.Name;
			if (name == "MSG_ACTIVITY")
			{
				this.dis.setBuffer(notification.Body as byte[]);
				// Parsing starts at offset 1, so the first byte of the body is always skipped.
				this.dis.setPosition(1);
				this.processLoginBonus();
			}
		}
		/// <summary>
		/// Each finished arrow tween starts the opposite one (alpha 100 to 255, or back), so the
		/// pulse runs for as long as the view exists.
		/// </summary>
		public override void OnObjectTweenOver(GameObject obj)
		{
			base.OnObjectTweenOver(obj);
			string name = obj.name;
			if (name != null)
			{
				if (!(name == "leftimg"))
				{
					if (name == "rightimg")
					{
						if (this.right)
						{
							base.addColorTween(this.rightimg.gameObject, UITweener.Method.EaseInOut, 1f, new Color32(255, 255, 255, 255));
							base.startTween(true);
							this.right = false;
						}
						else
						{
							base.addColorTween(this.rightimg.gameObject, UITweener.Method.EaseInOut, 1f, new Color32(255, 255, 255, 100));
							base.startTween(true);
							this.right = true;
						}
					}
				}
				else if (this.left)
				{
					base.addColorTween(this.leftimg.gameObject, UITweener.Method.EaseInOut, 1f, new Color32(255, 255, 255, 255));
					base.startTween(true);
					this.left = false;
				}
				else
				{
					base.addColorTween(this.leftimg.gameObject, UITweener.Method.EaseInOut, 1f, new Color32(255, 255, 255, 100));
					base.startTween(true);
					this.left = true;
				}
			}
		}
		/// <summary>
		/// "tochick" is the confirm key of the yes/no dialog opened for a toget_ button. It sends
		/// the same claim message as a get_ button, using the index stored when that button was
		/// clicked.
		/// </summary>
		public override void OnDialogResult(string result)
		{
			string[] array = result.Split(new char[]
			{
				'_'
			});
			base.OnDialogResult(result);
			if (result.Equals("tochick"))
			{
				Message data = new Message(29, 5);
				data.writeByte(this.index);
				base.Facade.RetrieveProxy("PROXY_SocketProxy").Data = data;
			}
		}
		/// <summary>
		/// Button names encode their action and day as prefix_day, for example "get_3" or
		/// "toget_12". The day text comes from ShowLoginBouns as a decimal number from 0 to 29, so
		/// the byte conversions succeed for these names.
		/// </summary>
		public override void OnClick(GameObject sender)
		{
			base.OnClick(sender);
			Debug.LogWarning(sender.name);
			string[] array = sender.name.Split(new char[]
			{
				'_'
			});
			string name = sender.name;
			if (name != null)
			{
				if (!(name == "closeButton"))
				{
					if (array[0].Equals("get"))
					{
						this.index = Convert.ToByte(array[1]);
						Message data = new Message(29, 5);
						data.writeByte(this.index);
						base.Facade.RetrieveProxy("PROXY_SocketProxy").Data = data;
					}
					else if (array[0].Equals("toget"))
					{
						this.index = byte.Parse(array[1]);
						// Paid claims first check gold against the configured cost. If the player
						// has too little, a tips message is shown instead of the confirmation
						// dialog.
						if (this.myInfo.Gold < Configration.costValue[36][1])
						{
							base.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
							this.gameStatus.TipsType = 2;
							this.gameStatus.dialogTips = Common.getLocaleString("cs_LoginBonusMediator_393_0");
							if (base.Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
							{
								base.SendNotification("SHOW_TIPS");
							}
							else
							{
								base.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
							}
						}
						else
						{
							// The yes/no dialog reports back through eventDispatcher. Its
							// "tochick" key reaches OnDialogResult, which sends the claim.
							base.SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[]
							{
								OptionDialogMediator.DialogType.YesNo,
								this.eventDispatcher,
								Common.getLocaleString("cs_ChurchMediator_710_0"),
								Common.getLocaleString("cs_LoginBonusMediator_399_0") + Configration.costValue[36][1] + Common.getLocaleString("cs_LoginBonusMediator_399_1"),
								new string[]
								{
									"tochick",
									"cancel"
								}
							}));
						}
					}
				}
				else
				{
					// Closing tells other parts of the game whether the login bonus entry should
					// stay visible, based on IsLoginBonse, which is cleared after a successful
					// claim.
					base.Facade.RemoveMediator("MEDIATOR_LoginBonusMediator");
					if (!this.gameStatus.IsLoginBonse)
					{
						base.SendNotification("HIDE_LOGINBONUS");
					}
					else
					{
						base.SendNotification("SHOW_LOGINBONUS");
					}
				}
			}
		}
		/// <summary>
		/// Rebuilds all 30 day cells from status and the login-bonus configuration tables, then
		/// scrolls toward the current day. It needs status to be filled, so it runs only after a
		/// full list or a claim result.
		/// </summary>
		private void ShowLoginBouns()
		{
			// Every cell gets a BoxCollider at the end of its build, so collecting colliders finds
			// each old cell for removal.
			BoxCollider[] componentsInChildren = this.loginBonus.gameObject.GetComponentsInChildren<BoxCollider>();
			BoxCollider[] array = componentsInChildren;
			for (int i = 0; i < array.Length; i++)
			{
				BoxCollider boxCollider = array[i];
				// Destroy only takes effect later in the frame, so detaching first keeps old cells
				// out of the grid layout done at the end of this method.
				boxCollider.transform.parent = null;
				UnityEngine.Object.Destroy(boxCollider.gameObject);
			}
			for (int j = 0; j < 30; j++)
			{
				// Cell names use two-digit hex, so j = 10 becomes "bonus_0a" and j = 16 becomes
				// "bonus_10".
				GameObject gameObject = this.loginBonusView.AddSprite(this.loginBonus.gameObject, "bonus_" + j.ToString("x2"), Vector3.zero, Vector3.one);
				this.loginBonusView.AddImage(gameObject, "bonusbg", "newgeneralAtlas", "voltagerect", new Vector3(-310f, -55f, 0f), new Vector3(105f, 310f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				this.loginBonusView.AddLabel(gameObject, "bonusLabel", string.Empty, Common.getLocaleString("cs_LoginBonusMediator_256_0") + (j + 1) + Common.getLocaleString("cs_LoginBonusMediator_256_1"), Color.white, new Vector3(-310f, 75f, -1f), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
				// Each day shows two reward slots, at y = 30 for k = 0 and y = -80 for k = 1.
				for (int k = 0; k < 2; k++)
				{
					GameObject gameObject2 = this.loginBonusView.AddSprite(gameObject, "boxg_" + k, new Vector3(-310f, (float)(30 - k * 110), 0f), Vector3.one);
					this.loginBonusView.AddImage(gameObject2, "box", "newgeneralAtlas", "box_" + (Configration.loginBonusitemprproperty_lv[j][k] - 1), Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					string text = string.Empty;
					int num = (int)Configration.equiptype[Configration.loginBonusitemid[j][k]];
					// The atlas is chosen from the item's equipment type. Types not listed here
					// leave text empty, so the icon is looked up with an empty atlas name.
					switch (num)
					{
					case 0:
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
						text = "equipAtlas";
						break;
					case 6:
					case 7:
					case 10:
					case 18:
					case 20:
					case 22:
						text = "materialAtlas";
						break;
					case 8:
					case 9:
					case 11:
					case 14:
					case 15:
					case 16:
					case 17:
					case 19:
					case 21:
						text = "mallAtlas";
						break;
					}
					if (Configration.loginBonusitemid[j][k] == 159 || Configration.loginBonusitemid[j][k] == 395 || Configration.loginBonusitemid[j][k] == 321)
					{
						text = "newgeneralAtlas";
					}
					// Type 22 adds an icon plus job and star overlays taken from the item's XML
					// attributes. The star is anchored to the left edge of the icon when
					// extendvalue1 is from 1 to 4, and to the right edge otherwise.
					if (num == 22)
					{
						UISprite uISprite = this.loginBonusView.AddImage(gameObject2, "equipimg", text, "equip_" + Configration.getEquipmentIcon(Configration.loginBonusitemid[j][k]), new Vector3(0f, 2f, gameObject2.transform.position.z - 1f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						XmlElement equipmentConfig = Configration.getEquipmentConfig(Configration.loginBonusitemid[j][k]);
						if (equipmentConfig != null)
						{
							if (int.Parse(equipmentConfig.GetAttribute("extendvalue0")) > 0)
							{
								this.loginBonusView.AddImage(gameObject2, "jobimg", text, "blueprintjob_" + int.Parse(equipmentConfig.GetAttribute("extendvalue0")), new Vector3(0f, 0f, gameObject2.transform.position.z - 1f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							}
							if (int.Parse(equipmentConfig.GetAttribute("extendvalue1")) > 0 && int.Parse(equipmentConfig.GetAttribute("extendvalue1")) < 5)
							{
								UISprite uISprite2 = this.loginBonusView.AddImage(gameObject2, "starimg", text, "blueprintstar_" + int.Parse(equipmentConfig.GetAttribute("extendvalue1")), new Vector3(-30f, 1f, gameObject2.transform.position.z - 1f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal);
								// Anchored to the icon so the star keeps its offset to the icon's
								// edge rather than a fixed position.
								Configration.setAnchor(uISprite2, uISprite, 0, uISprite2.width, 3, 3 + uISprite2.height, 0f, 0f, 0f, 0f);
							}
							else
							{
								UISprite uISprite3 = this.loginBonusView.AddImage(gameObject2, "starimg", text, "blueprintstar_" + int.Parse(equipmentConfig.GetAttribute("extendvalue1")), new Vector3(32f, 1f, gameObject2.transform.position.z - 1f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right, UISprite.FillDirection.Horizontal);
								Configration.setAnchor(uISprite3, uISprite, -uISprite3.width, 0, 3, 3 + uISprite3.height, 1f, 1f, 0f, 0f);
							}
						}
					}
					else if (num == 18)
					{
						XmlElement equipmentConfig = Configration.getEquipmentConfig(Configration.loginBonusitemid[j][k]);
						if (equipmentConfig != null)
						{
							XmlNodeList xmlNodeList = Configration.configXML.SelectNodes("Heros/Hero[@id=" + int.Parse(equipmentConfig.GetAttribute("extendvalue0")) + "]");
							for (int l = 0; l < xmlNodeList.Count; l++)
							{
								XmlElement xmlElement = (XmlElement)xmlNodeList[l];
								GameObject gameObject3 = this.loginBonusView.AddSprite(gameObject2, "equipimg", Vector3.zero, Vector3.one * 0.6f);
								this.loginBonusView.AddImage(gameObject3, "heroicon", "soldierAtlas", "herohead_" + xmlElement.GetAttribute("icon"), new Vector3(0f, -48f, gameObject3.transform.position.z - 1f), Vector3.one, UISprite.Type.Sliced, UIWidget.Pivot.Bottom, UISprite.FillDirection.Horizontal);
								if (int.Parse(equipmentConfig.GetAttribute("extendvalue1")) == 1)
								{
									this.loginBonusView.AddImage(gameObject2, "patchicon", "soldierAtlas", "patchicon", new Vector3(-15f, 20f, gameObject2.transform.position.z - 5f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
								}
							}
						}
					}
					else
					{
						this.loginBonusView.AddImage(gameObject2, "itemImg", text, "equip_" + Configration.getEquipmentIcon(Configration.loginBonusitemid[j][k]), new Vector3(0f, 0f, -2f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					// The flashing animation appears only for quality levels 3 and above, since
					// level minus 1 must exceed 1.
					if (Configration.loginBonusitemprproperty_lv[j][k] - 1 > 1)
					{
						FSpriteAnimation fSpriteAnimation = this.loginBonusView.AddAnimation(gameObject2, "itemanim", new Vector3(0f, 0f, -3f), Vector3.one, "newgeneralAtlas", "flashanim", true);
						fSpriteAnimation.type = FSpriteAnimation.LoopType.ToFirst;
						fSpriteAnimation.SetFps(4f);
					}
					UILabel uILabel = new UILabel();
					// Only items whose icon number is 456 get their name tinted with the quality
					// colour; all others use white.
					if (Configration.getEquipmentIcon(Configration.loginBonusitemid[j][k]) == 456)
					{
						uILabel = this.loginBonusView.AddLabel(gameObject2, "equipLabel", string.Empty, Configration.allequipmentName[(short)Configration.loginBonusitemid[j][k]], Configration.soldierNameColor[Configration.loginBonusitemprproperty_lv[j][k] - 1], new Vector3(0f, -50f, 0f), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
					}
					else
					{
						uILabel = this.loginBonusView.AddLabel(gameObject2, "equipLabel", string.Empty, Configration.allequipmentName[(short)Configration.loginBonusitemid[j][k]], Color.white, new Vector3(0f, -50f, 0f), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
					}
					// In the English build the name label is fixed to 105 wide and grows in
					// height, so longer names wrap instead of overflowing.
					if (Configration.isEngVerBuilding)
					{
						uILabel.width = 105;
						NGUIFix26To35.SetUILabelOverflow(uILabel, "ResizeHeight");
					}
					// The count is shown only for stacks larger than one.
					if (Configration.loginBonusitemcount[j][k] > 1)
					{
						this.loginBonusView.AddLabel(gameObject2, "equipCount", string.Empty, string.Empty + Configration.loginBonusitemcount[j][k], Color.white, new Vector3(30f, -25f, -3f), Vector3.one * 15f, UILabel.Effect.Outline, UIWidget.Pivot.Right);
					}
				}
				// The control under each day follows its status. Status 0 gets a greyed, disabled
				// noget_ button. Status 1 gets a get_ button, and status 2 gets a plain label. Any
				// other value gets a toget_ paid-claim button that OnClick decodes.
				if (this.status[j] == 0)
				{
					UIImageButton uIImageButton = this.loginBonusView.AddColorButton(gameObject, "noget_" + j, "newgeneralAtlas", Common.getLocaleString("cs_LoginBonusMediator_190_0"), new Color32(106, 57, 6, 255), "button_1", "button_1", "pressbutton_1", "button_1", new Vector3(-310f, -170f, -2f), Vector3.one, new Vector3(0f, -3f, -5f), Vector3.one * 16f);
					uIImageButton.isEnabled = false;
					uIImageButton.GetComponentInChildren<UISprite>().color = new Color32(170, 170, 170, 255);
				}
				else if (this.status[j] == 1)
				{
					this.loginBonusView.AddColorButton(gameObject, "get_" + j, "newgeneralAtlas", Common.getLocaleString("cs_LoginBonusMediator_193_0"), new Color32(106, 57, 6, 255), "button_1", "button_1", "pressbutton_1", "button_1", new Vector3(-310f, -170f, -2f), Vector3.one, new Vector3(0f, -3f, -5f), Vector3.one * 16f);
				}
				else if (this.status[j] == 2)
				{
					this.loginBonusView.AddLabel(gameObject, "lab", string.Empty, Common.getLocaleString("cs_LoginBonusMediator_197_0"), Color.yellow, new Vector3(-310f, -170f, -2f), Vector3.one * 16f, UILabel.Effect.Outline, UIWidget.Pivot.Center);
				}
				else
				{
					this.loginBonusView.AddColorButton(gameObject, "toget_" + j, "newgeneralAtlas", Common.getLocaleString("cs_LoginBonusMediator_514_0"), new Color32(106, 57, 6, 255), "button_1", "button_1", "pressbutton_1", "button_1", new Vector3(-310f, -170f, -2f), Vector3.one, new Vector3(0f, -3f, -5f), Vector3.one * 16f);
				}
				this.loginBonusView.AddBoxCollider(gameObject, new Vector3(-310f, -60f, 0f), new Vector3(120f, 320f, this.loginBonusView.getBoxColliderZValue()));
				gameObject.AddComponent<UIDragScrollView>();
			}
			// The scroll position is derived from LoginBonseNum. At 26 or more it scrolls to the
			// end. Above 2 it uses (n - 2) / 24, so n = 14 gives 0.5. Otherwise it stays at the
			// start.
			if (this.gameStatus.LoginBonseNum >= 26)
			{
				UIScrollBarDelaySetting.SetValue(this.scrollbar, 1f, 0);
			}
			else if (this.gameStatus.LoginBonseNum > 2)
			{
				UIScrollBarDelaySetting.SetValue(this.scrollbar, (float)(this.gameStatus.LoginBonseNum - 2) / 24f, 0);
			}
			else
			{
				UIScrollBarDelaySetting.SetValue(this.scrollbar, 0f, 0);
			}
			NGUIFix26To35.SetGridPositon(this.bonusListDragPanel, this.bonusGuid, new Vector3(0f, 60f, -1f));
		}
	}
}
