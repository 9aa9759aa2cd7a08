/*
 * Drives the shop window. Once the view is ready it looks up the labels and tab buttons, builds a
 * vertical grid, and opens a starting tab chosen from flags in the shared GameStatusVO. selectTab
 * restyles the tab buttons and queries the equipment XML for one shelf, and addItems rebuilds the
 * grid rows from that query. Clicking a row's buy button stores the item id in gameStatus and
 * opens BuyItemMediator2, unless the player's level is too low. A BUYITEM notification carrying a
 * byte quantity then sends the purchase request. The server's reply is read through dis in
 * processShop, which records analytics and shows a tip dialog.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Umeng;
using PureMVC.Interfaces;
using UnityEngine;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.Model;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.View;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.Net;
using Assets.valdaren.The3rdSide.AppStore.AppStore;

namespace Assets.valdaren.Spartacus.View
{
	/// <summary>
	/// PureMVC mediator for the shop. Its state (buyIndex, buynum, dis) is shared between the click
	/// handler, the notification handler and processShop.
	/// </summary>
	class ShopMediator : ValdarenMediator
	{
		/// <summary>
		/// 商店
		/// </summary>
		public const string MEDIATOR_NAME = "MEDIATOR_ShopMediator";
		private GameStatusVO gameStatus;
		/// <summary>
		/// One reader is reused for every reply. HandleNotification resets its buffer and position
		/// before each processShop call, so no state carries over between replies.
		/// </summary>
		private DataInputStream dis = new DataInputStream();
		/// <summary>
		/// After any tab click this is 0, or 1 for tab 1. It is sent as the last byte of each
		/// purchase request. Tab 1 is the tab whose rows show vip_gold_price.
		/// </summary>
		private int buyIndex;

		//按钮分页
		private UIImageButton[] butTab = new UIImageButton[4];

		//开始购买
		public const string BUYITEM = "shop_buyitem";
		/// <summary>
		/// Quantity from the most recent BUYITEM request, read back by processShop to compute the
		/// amount spent. The byte type limits it to 0 to 255.
		/// </summary>
		private byte buynum;

		public const string SHOW_OFFLINEVALUE = "SHOW_OFFLINEVALUE";

		// 商店UI
		private ShopView shopView;

		/// <summary>
		/// 角色信息
		/// </summary>
		private MyInfoVo myInfo;

		private UIScrollView shopDragPanel;
		private UIImageButton butIcon;
		private UIImageButton butIcon2;
		private UILabel labMoney;
		private UILabel labGold;
		private UILabel labofflinevalue;
		private UIGrid shopGrid;
		private GameObject shopg;
		private GameObject allshopg;
		private UIScrollBar shopBar;

		/// <summary>
		/// Optional guide objects. Any tab or buy click destroys them when present and resets
		/// ringtype to 0.
		/// </summary>
		private FSpriteAnimation arrowFsa;
		private GameObject ringg;
		private byte ringtype;
		private static Dictionary<string, int> mx;
		private static Dictionary<string, int> my;

		public ShopMediator()
			: base(MEDIATOR_NAME, new GameObject().AddComponent<ShopView>(), false)
		{

		}

		/// <summary>
		/// Shows the loading overlay, which OnInitializeViewCompleted hides at its end. gameStatus
		/// is fetched here because the init callback reads its flags and OfflineValue.
		/// </summary>
		public override void OnRegister()
		{
			SendNotification("MEDIATOR_NAME_SHOW_LOADING");
			// 游戏状态
			gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
			base.OnRegister();
		}

		/// <summary>
		/// Dispatches on the clicked GameObject's name. Rows and tabs are matched by prefix in the
		/// default case.
		/// </summary>
		public override void OnClick(GameObject sender)
		{
			base.OnClick(sender);

			// Every click first removes any open tip dialog, so a tip from an earlier action does
			// not stay on screen.
			Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");

			switch (sender.name)
			{
				case "closeButton":
					// Clearing both entry flags makes the next opening of the shop start on tab 0
					// (see OnInitializeViewCompleted).
					gameStatus.Toofflineshop = false;
					gameStatus.Toequipshop = false;
					Facade.RemoveMediator(MEDIATOR_NAME);

					//杀掉限时活动界面
					if (Facade.HasMediator("MEDIATOR_TimeActivityMediator"))
			  {
						Facade.RemoveMediator("MEDIATOR_TimeActivityMediator");
					}
					// Outside the explore screen, the game hall is either told the soldier menu is
					// closing (when it is registered) or requested through CMD_PopupMenuCommand
					// (when it is not).
					if (Facade.HasMediator("MEDIATOR_ExploreMediator"))
					{
					}
					else
					{
						if (Facade.HasMediator("MEDIATOR_GameHallMediator"))
						{
						}
						// 否则打开副本界面
						else
						{
							SendNotification("CMD_PopupMenuCommand", typeof(GameHallMediator));
						}

						if (Facade.HasMediator("MEDIATOR_GameHallMediator"))
						{
							SendNotification("NOTIFICATION_SOLDIERMENU_CLOSING");
						}
						else
						{
							SendNotification("CMD_PopupMenuCommand", typeof(GameHallMediator));
						}
					}

					if (Facade.HasMediator("MEDIATOR_SmithMediator"))
					{
						SendNotification("SHOW_ICON");
					}
					break;
				case "addmoney":
					// Works only while the game hall is registered. The shop is closed first, then
					// players below level 7 get a localized tip, and everyone else gets
					// MysteryShopMediator.
					if (Facade.HasMediator("MEDIATOR_GameHallMediator"))
					{
						gameStatus.Toofflineshop = false;
						gameStatus.Toequipshop = false;
						Facade.RemoveMediator(MEDIATOR_NAME);

						if (myInfo.Level < 7)
						{
							gameStatus.TipsType = 2;
							gameStatus.dialogTips = Common.getLocaleString("cs_GameHallMediator_788_0");
							// Recurring tip pattern: an already-registered tip dialog is removed
							// and told to refresh with SHOW_TIPS, otherwise a new one is popped
							// up. It reads gameStatus.TipsType and dialogTips, so those are set
							// first.
							if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
							{
								Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
								SendNotification("SHOW_TIPS");
							}
							else
							{
								SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
							}
						}
						else
						{
							SendNotification("CMD_PopupMenuCommand", typeof(MysteryShopMediator));
						}

					}
					break;
				case "addgold":
					if (Facade.HasMediator("MEDIATOR_GameHallMediator"))
					{
						gameStatus.Toofflineshop = false;
						gameStatus.Toequipshop = false;
						Facade.RemoveMediator(MEDIATOR_NAME);

						// IsVip is reset before VipViewMediator opens, which closes the shop in
						// the same way as addmoney.
						gameStatus.IsVip = false;
						SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator));
					}
					break;
				case "buticon": 
					// Both icon buttons are deactivated during view init. These cases only forward
					// the click to the AppStore helpers.
					AppStore.DuoMen();
					break;
				case "buticon2":	
						AppStore.DuoMenT();
					break;

				default:
					//分页
					if (sender.name.StartsWith("butTab_"))
					{
						if (arrowFsa != null)
							UnityEngine.Object.Destroy(arrowFsa.gameObject);
						
						if(ringg != null)
						{
							ringtype = 0;
							UnityEngine.Object.Destroy(ringg);
						}

						// The text after the 7-character "butTab_" prefix is the tab number, so
						// "butTab_2" gives 2. A non-numeric suffix throws FormatException.
						int tb = int.Parse(sender.name.Substring(7));
						buyIndex = tb;
						// Only tab 1 keeps its number as buyIndex. Tab 3, for example, gives
						// buyIndex 0 and then selectTab(3).
						if (buyIndex != 1)
						{
							buyIndex = 0;
						}
						gameStatus.BuyIndex = buyIndex;
						selectTab(tb);
					}
					else if (sender.name.StartsWith("butBuy_"))
					{
						if (arrowFsa != null)
							UnityEngine.Object.Destroy(arrowFsa.gameObject);
						
						if(ringg != null)
						{
							ringtype = 0;
							UnityEngine.Object.Destroy(ringg);
						}
						// "butBuy_" is also 7 characters. The row name made in addItems ends with
						// the item id, so "butBuy_305" stores 305. Ids above 32767 overflow
						// short.Parse.
						gameStatus.buyitemID = short.Parse(sender.name.Substring(7));
						
						XmlElement equipElement = Configration.equipmentAllInfo[gameStatus.buyitemID];
						
						int reqlv = int.Parse(equipElement.GetAttribute("require_level"));
						// The item's require_level attribute gates the purchase. A player below it
						// gets a tip that includes the required level, and BuyItemMediator2 is not
						// opened.
						if (myInfo.Level < reqlv)
						{
							gameStatus.TipsType = 2;
							gameStatus.dialogTips = Common.getLocaleString("cs_ShopMediator_92_0") + reqlv
								+ Common.getLocaleString("cs_ShopMediator_92_1");
							if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
							{
								Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
								SendNotification("SHOW_TIPS");
							}
							else
							{
								SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
							}
						}
						else
						{
							// BuyItemMediator2 opens with gameStatus.buyitemID already set for the
							// item that was clicked.
							SendNotification("CMD_PopupMenuCommand", typeof(BuyItemMediator2));
						}
					}
					break;
			}
		}

		/// <summary>
		/// 关注的事件列表
		/// </summary>
		public override IList<string> ListNotificationInterests()
		{
			List<string> list = new List<string>();

			list.Add("NOTIFICATION_MYINFO_CHANGED");

			// Besides named notifications, entries 3 and 16 of MSG_Define.MSG_HEADER_NAME are
			// subscribed.
			list.Add(MSG_Define.MSG_HEADER_NAME[3]);
			//传图
			list.Add("NOTIFICATION_CHANGE_SMITH");

			list.Add(MSG_Define.MSG_HEADER_NAME[16]);
			list.Add(BUYITEM);
			list.Add(SHOW_OFFLINEVALUE);

			return list;
		}

		/// <summary>
		/// Reads a shop reply from dis, which is positioned just after the header byte. The first
		/// byte is a subtype, and only 5 is handled. A bool follows: true means success, false
		/// means a server-supplied message string follows. Other subtypes are ignored.
		/// </summary>
		public void processShop()
		{
			byte type = dis.readByte();
			if (type == 5)
			{
				if (dis.readBool())
				{
					XmlElement eqitem = Configration.equipmentAllInfo[gameStatus.buyitemID];

					// The spend is the unit gold price times buynum, so a price of 50 with buynum
					// 3 gives 150. That value goes to both Umeng calls. It assumes the reply
					// belongs to the latest BUYITEM request.
					int gold = int.Parse(eqitem.GetAttribute("gold")) * buynum;
                    Dictionary<string, string> dict = new Dictionary<string, string>();  
                    // The Umeng event carries the spend as a string and the account's username.
                    dict["每日消费金额"] = int.Parse(eqitem.GetAttribute("gold")) * buynum + "";
                    dict["每日消费账号"] = gameStatus.Username;
					Umeng.Analytics.Event("ConsumeMoney", dict, int.Parse(eqitem.GetAttribute("gold")) * buynum);  
					Umeng.GA.Buy(gameStatus.buyitemID.ToString(), buynum, gold);

                    Dictionary<string, string> dictbuyMonthCard = new Dictionary<string, string>();  
                    dictbuyMonthCard["每日消费金额"] = int.Parse(eqitem.GetAttribute("gold")) * buynum + "";
                    dictbuyMonthCard["每日消费账号"] = gameStatus.Username;

					// Item 274 gets its own tip, built from gameStatus.buynum times 5. That is the
					// gameStatus field, not this class's buynum.
					if(gameStatus.buyitemID == 274)
					{
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = Common.getLocaleString("cs_ShopMediator_65_0") + gameStatus.buynum * 5 + Common.getLocaleString("cs_ShopMediator_65_1");
						
						if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
						{
							Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
							SendNotification("SHOW_TIPS");
						}
						else
						{
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					}else
					{
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = Common.getLocaleString("cs_ShopMediator_64_1");
						
						if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
						{
							Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
							SendNotification("SHOW_TIPS");
						}
						else
						{
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					}
					

					// 增加新手任务：购买装备
					if (gameStatus.Newbiebuyequip && gameStatus.NewbieTask[3] == 0)
					{
						gameStatus.NewBieTaskIndex = 3;
						Message message = new Message(16, 8);
						message.writeByte(gameStatus.NewBieTaskIndex);
						Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
					}
				}
				else
				{		
					gameStatus.TipsType = 2;
					// On failure the server's reason string becomes the tip text unchanged.
					gameStatus.dialogTips = dis.readString();

					if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification("SHOW_TIPS");
					}
					else
					{
						SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
					}
				}
			}
		}

		public override void HandleNotification(INotification notification)
		{
			// 个人信息发生变化，更新UI
			switch (notification.Name)
			{
				case "NOTIFICATION_MYINFO_CHANGED":
					// myInfo must already be set. OnInitializeViewCompleted fetches it and the
					// labels before sending this notification itself.
					labMoney.text = myInfo.Money.ToString();
					labGold.text = myInfo.Gold.ToString();
					break;

				// 商店消息类型
				case "MSG_SHOP":
					dis.setBuffer(notification.Body as byte[]);
					// Position 1 skips the header byte, so processShop starts at the subtype byte.
					dis.setPosition(1);
					processShop();
					break;
				//开始购买
				case BUYITEM:
					// Request layout: short item id, byte quantity, byte buyIndex. The body must
					// be a boxed byte, or the unboxing cast throws InvalidCastException.
					Message message = new Message(3, 5);

					message.writeShort(gameStatus.buyitemID);
					message.writeByte((byte)notification.Body);

					message.writeByte(buyIndex);
					// The quantity is kept so processShop can price the confirmed purchase.
					buynum = (byte)notification.Body;
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
					break;
				//传图
				case "NOTIFICATION_CHANGE_SMITH":
					break;
				case SHOW_OFFLINEVALUE:
					// Refreshes the offline-value balance, which the init step also writes once.
					labofflinevalue.text = "" + gameStatus.OfflineValue;
					break;
				default:
					break;
			}
		}

		public override void OnRemove()
		{
			base.OnRemove();
		}

		public override void OnInitializeViewCompleted(ValdarenView valdarenView)
		{
			// Runs once the ShopView exists. The order below matters because later steps read
			// fields set by earlier ones.
			base.OnInitializeViewCompleted(valdarenView);
			// 获取代理层数据 
			myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
			shopView = ViewComponent as ShopView;
			// 初始化UI
			allshopg = shopView.getSprite("allshopg");
			
			labMoney = shopView.getLabel("labMoney");
			labGold = shopView.getLabel("labGold");
			labofflinevalue = shopView.getLabel("labofflinevalue");
			labofflinevalue.text = "" + gameStatus.OfflineValue;
			butIcon = shopView.getImageButton("buticon");
			butIcon2 = shopView.getImageButton("buticon2");
			butIcon.gameObject.SetActive(false);
			butIcon2.gameObject.SetActive(false);
			// Sent after the labels and myInfo are assigned, so HandleNotification can fill in
			// money and gold without null references.
			SendNotification("NOTIFICATION_MYINFO_CHANGED");
			
			shopg = shopView.getPane("panGoods").gameObject;
			shopBar = shopView.getScrollBar("scrollbar");
			// 初始化列表
			shopDragPanel = shopg.GetComponent<UIScrollView>();
			shopDragPanel.disableDragIfFits = true;
			// The grid is added at runtime with 700×100 vertical cells. Rows built in addItems are
			// 690 wide, with a 680×102 collider.
			shopGrid = shopg.AddComponent<UIGrid>();
			shopGrid.cellWidth = 700;
			shopGrid.cellHeight = 100;
			shopGrid.arrangement = UIGrid.Arrangement.Vertical;

			shopDragPanel.showScrollBars = UIScrollView.ShowCondition.WhenDragging;

			//获取标签按钮
			for (int i = 0; i < butTab.Length; i++)
			{
				// The four tab buttons are found by name, butTab_0 to butTab_3. OnClick parses
				// these same names.
				butTab[i] = shopView.getImageButton("butTab_" + i);
			}

			//默认界面
			if (gameStatus.Toofflineshop)
			{
				selectTab(3);
				buyIndex = 0;
				gameStatus.BuyIndex = 0;
			}
			else if (gameStatus.Toequipshop)
			{
				selectTab(2);
				buyIndex = 0;
				gameStatus.BuyIndex = 0;
			}
			else
			{
				selectTab(0);
				buyIndex = 0;
				gameStatus.BuyIndex = 0;
			}

			// Pairs with the loading overlay shown in OnRegister.
			SendNotification("MEDIATOR_NAME_HIDE_LOADING");

			
		}


		/// <param name="type">0:钻石1:金币2:离线值</param>
		private void addItems(XmlNodeList itemsConfig, int type, int index)
		{
			// 清除BoxCollider
			BoxCollider[] boxs = shopg.GetComponentsInChildren<BoxCollider>();
			// Each old row has a BoxCollider (added below), so collecting the colliders finds the
			// previous rows. Detaching them first takes them out of the grid at once, because
			// Unity's Destroy only runs at the end of the frame.
			foreach (BoxCollider bc in boxs)
			{
				bc.transform.parent = null;
				UnityEngine.Object.Destroy(bc.gameObject);
			}
			
			for (int i = 0; i < itemsConfig.Count; i++)
			{
				XmlElement itemConfig = (XmlElement)itemsConfig[i];
				// Rows are named with i+1 as two hex digits: i=0 gives "goods_01", and i=15 gives
				// "goods_10".
				GameObject goodsItem = shopView.AddSprite(shopg, "goods_" + (i + 1).ToString("x2"), Vector3.zero, Vector3.one);

				string atlasStr = string.Empty;
				Debug.Log("type= " + itemConfig.GetAttribute("type") + " id = " + itemConfig.GetAttribute("id"));
				if (int.Parse(itemConfig.GetAttribute("id")) == 324)
				{
					goodsItem.name = "goods_0";
				}
				//atlas
				switch (int.Parse(itemConfig.GetAttribute("type")))
				{
					// The item type picks the icon atlas. Unlisted types leave atlasStr empty.
					case 0:
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
						atlasStr = "equipAtlas";
						break;
					case 6:
					case 7:
					case 10:
					case 18:
					case 20:
					case 22:
						atlasStr = "materialAtlas";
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
					case 23:
						atlasStr = "mallAtlas";
						break;
					default:
						break;
				}

				shopView.AddImage(goodsItem, "imgBg", "newgeneralAtlas", "voltagerect", Vector3.zero, new Vector3(690, 100, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				UISprite equipbg = shopView.AddImage(goodsItem, "imgEquipbg", "newgeneralAtlas", "box", new Vector3(-282, 0, 0), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

				// Looks up the item's base Equipment record by id to choose the frame sprite.
				XmlNodeList baseitmes = Configration.EquipmentXmlConfig.SelectNodes("Equipment[@id=" + int.Parse(itemConfig.GetAttribute("id")) + "]");
				XmlElement baseitem = (XmlElement)baseitmes[0];

				// Type 5 always gets box_3. Otherwise a nonzero minpropertylv n selects box_(n-1),
				// so 3 gives box_2. With 0, the default "box" sprite stays.
				if(int.Parse(itemConfig.GetAttribute("type")) == 5)
				{
					equipbg.spriteName = "box_" + 3;
					equipbg.MakePixelPerfect();
				}else
				{
					if(int.Parse(baseitem.GetAttribute("minpropertylv")) != 0)
					{
						equipbg.spriteName = "box_" + (int.Parse(baseitem.GetAttribute("minpropertylv")) - 1);
						equipbg.MakePixelPerfect();
					}
				}

				// Types 10, 20 and 22 show the equipment icon plus overlays driven by extendvalue0
				// (job) and extendvalue1 (stars).
				if(int.Parse(itemConfig.GetAttribute("type")) == 22 ||int.Parse(itemConfig.GetAttribute("type")) == 20 || int.Parse(itemConfig.GetAttribute("type")) == 10)
				{
					UISprite ComeEquipimg = shopView.AddImage(goodsItem, "equipimg", atlasStr, "equip_" + Configration.getEquipmentIcon(int.Parse(itemConfig.GetAttribute("id"))), new Vector3(-282, 2, goodsItem.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);				
					XmlElement equipConfig = Configration.getEquipmentConfig(int.Parse(itemConfig.GetAttribute("id")));
					if (equipConfig != null)
					{
						//判断图纸是否可用
						if (int.Parse(equipConfig.GetAttribute("extendvalue0")) > 0)
						{
							//兵器职业专用
							if(Configration.equiptype[int.Parse(itemConfig.GetAttribute("id"))] == 10)
							{
								UISprite equipType = shopView.AddImage(goodsItem, "jobimg", atlasStr, "equip_" + int.Parse(equipConfig.GetAttribute("extendvalue0")), new Vector3(-282, 0, goodsItem.transform.position.z - 1), new Vector3(33, 32, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							}else{
								UISprite equipType = shopView.AddImage(goodsItem, "jobimg", atlasStr, "blueprintjob_" + int.Parse(equipConfig.GetAttribute("extendvalue0")), new Vector3(-282, 0, goodsItem.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							}
						}
						// Star values 1 to 4 are pivoted left and anchored to the icon's left
						// part. Any other value uses a right pivot anchored to the icon's right
						// edge.
						if (int.Parse(equipConfig.GetAttribute("extendvalue1")) > 0 && int.Parse(equipConfig.GetAttribute("extendvalue1")) < 5)
						{
							UISprite stateShow = shopView.AddImage(goodsItem, "starimg", atlasStr, "blueprintstar_" + int.Parse(equipConfig.GetAttribute("extendvalue1")), new Vector3(-30, 1, goodsItem.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal);
							Configration.setAnchor(stateShow,ComeEquipimg, 0, stateShow.width, 3, 3 + stateShow.height,0,0,0,0);
						}else
						{
							UISprite stateShow = shopView.AddImage(goodsItem, "starimg", atlasStr, "blueprintstar_" + int.Parse(equipConfig.GetAttribute("extendvalue1")), new Vector3(29, 1, goodsItem.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right, UISprite.FillDirection.Horizontal);
							Configration.setAnchor(stateShow,ComeEquipimg, -stateShow.width, 0, 3, 3 + stateShow.height,1,1,0,0);
						}
					}
				}else if (int.Parse(itemConfig.GetAttribute("type")) == 18)
				{ 
					XmlElement equipConfig = Configration.getEquipmentConfig(int.Parse(itemConfig.GetAttribute("id")));
					if (equipConfig != null)
					{ 
						// Type 18 looks up heroes whose id equals extendvalue0. Each match adds a
						// 0.6-scaled container with the hero head, plus a patch icon when
						// extendvalue1 is 1.
						var heroConfigs= Configration.configXML.SelectNodes("Heros/Hero[@id=" + (int.Parse(equipConfig.GetAttribute("extendvalue0"))) + "]");
						for (int k = 0; k < heroConfigs.Count; k++)
						{
							XmlElement heroItem = (XmlElement)heroConfigs[k];
							GameObject imgEquipment = shopView.AddSprite(goodsItem, "imgEquip", Vector3.zero, Vector3.one * 0.6f);
							
							// 绘制英雄图标
							shopView.AddImage(imgEquipment, "heroicon", "soldierAtlas", "herohead_" + heroItem.GetAttribute("icon"), new Vector3(-460, -48, imgEquipment.transform.position.z - 1), Vector3.one, UISprite.Type.Sliced, UIWidget.Pivot.Bottom, UISprite.FillDirection.Horizontal);
							if(int.Parse(equipConfig.GetAttribute("extendvalue1")) == 1)
							{
								UISprite bujicon = shopView.AddImage(goodsItem, "patchicon", "soldierAtlas", "patchicon", new Vector3(-290, 20, goodsItem.transform.position.z - 5), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);				
							}
						}
					  }		
				}else
				{
					// All other types take the icon straight from the row's own icon attribute.
					shopView.AddImage(goodsItem, "imgEquip", atlasStr, "equip_" + itemConfig.GetAttribute("icon"), new Vector3(-282, 0, -2), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				}
					
				UILabel labGoodsName = shopView.AddLabel(goodsItem, "labGoodName", string.Empty, itemConfig.GetAttribute("name"), Color.white, new Vector3(-178, 18, 0), new Vector3(17, 17, 1), UILabel.Effect.Shadow, UIWidget.Pivot.Center);
				// A fixed width with ResizeHeight makes long names wrap downward instead of
				// widening the row.
				labGoodsName.width = 136;
				NGUIFix26To35.SetUILabelOverflow(labGoodsName, "ResizeHeight");	
				int vipPrice = int.Parse(itemConfig.GetAttribute("vip_gold_price"));	
				// The type argument picks the currency icon and price attribute: 0 gold, 1 money,
				// 2 offlinevalue. In type 0, a positive vip_gold_price replaces gold only when
				// index is 1, so a row with 80 and 100 shows 80 on the VIP tab.
				if (type == 0)
				{
					shopView.AddImage(goodsItem, "imgDiamond", "newgeneralAtlas", "equip_321", new Vector3(-215, -14, -1), new Vector3(25, 25, 1), UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					if (vipPrice > 0 && index == 1) 
					{
						shopView.AddLabel(goodsItem, "vip_gold_price", string.Empty, itemConfig.GetAttribute("vip_gold_price"), new Color32(255, 209, 0, 255), new Vector3(-165, -13, 0), new Vector3(17, 17, 1), UILabel.Effect.Shadow, UIWidget.Pivot.Center);
					}else
					{
						shopView.AddLabel(goodsItem, "labPrice", string.Empty, itemConfig.GetAttribute("gold"), new Color32(255, 209, 0, 255), new Vector3(-165, -13, 0), new Vector3(17, 17, 1), UILabel.Effect.Shadow, UIWidget.Pivot.Center);
					}			
				}
				else if (type == 1)
				{
					shopView.AddImage(goodsItem, "imgDiamond", "newgeneralAtlas", "equip_159", new Vector3(-215, -14, -1), new Vector3(25, 25, 1), UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					shopView.AddLabel(goodsItem, "labPrice", string.Empty, itemConfig.GetAttribute("money"), new Color32(255, 209, 0, 255), new Vector3(-165, -13, 0), new Vector3(17, 17, 1), UILabel.Effect.Shadow, UIWidget.Pivot.Center);
				}
				else if (type == 2)
				{
					shopView.AddImage(goodsItem, "imgDiamond", "newgeneralAtlas", "offlineicon", new Vector3(-215, -14, -1), new Vector3(25, 25, 1), UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					shopView.AddLabel(goodsItem, "labPrice", string.Empty, itemConfig.GetAttribute("offlinevalue"), new Color32(255, 209, 0, 255), new Vector3(-165, -13, 0), new Vector3(17, 17, 1), UILabel.Effect.Shadow, UIWidget.Pivot.Center);
				}

				UILabel labInfo = shopView.AddLabel(goodsItem, "labInfo", string.Empty, itemConfig.GetAttribute("info"), new Color32(104, 209, 249, 255), new Vector3(-107, 25, 0), new Vector3(16, 16, 1), UILabel.Effect.None, UIWidget.Pivot.TopLeft);
				labInfo.width = 320;
				NGUIFix26To35.SetUILabelOverflow(labInfo, "ResizeHeight");	
				
				// The drag component lets a swipe on a row scroll the panel. The collider below is
				// needed for that and for the clearing step in the next rebuild.
				goodsItem.AddComponent<UIDragScrollView>();
				
				goodsItem.AddComponent<BoxCollider>().size = new Vector3(680, 102, 1);
				
				// The buy button is named butBuy_ plus the item id, which is the name OnClick
				// parses.
				UIImageButton buyButton = shopView.AddColorButton(goodsItem, "butBuy_" + itemConfig.GetAttribute("id"), "newgeneralAtlas", Common.getLocaleString("cs_ShopMediator_211_0"), new Color32(106, 57, 6, 255), "button_1", "button_1", "pressbutton_1", "button_1", new Vector3(280, 0, -2), Vector3.one, new Vector3(0, -3, -5), Vector3.one * 17);
			}
			
			// Scrolls back to the top, then repositions the grid with the new rows.
			shopBar.scrollValue = 0;
			NGUIFix26To35.SetGridPositon(shopDragPanel, shopGrid, new Vector3(-6, 40, -5));
		}

		/// <summary>
		/// Highlights the chosen tab and rebuilds the list for it. The chosen tab's collider is
		/// disabled, so clicking it again does not trigger a rebuild. All other tabs are
		/// re-enabled.
		/// </summary>
		private void selectTab(int index)
		{
			for (int i = 0; i < butTab.Length; i++)
			{
				if (i == index)
				{
					butTab[i].normalSprite = "voltagepressbutton";
					butTab[i].pressedSprite = "voltagepressbutton";
					butTab[i].hoverSprite = "voltagepressbutton";
					butTab[i].disabledSprite = "voltagepressbutton";

					UISprite buttonSprite = butTab[i].gameObject.GetComponentInChildren<UISprite>();
					buttonSprite.spriteName = "voltagepressbutton";
					UILabel buttonLabel = butTab[i].gameObject.GetComponentInChildren<UILabel>();
					buttonLabel.color = new Color32(255, 255, 255, 255);
					butTab[i].gameObject.GetComponent<BoxCollider>().enabled = false;
				}
				else
				{
					butTab[i].normalSprite = "voltagebutton";
					butTab[i].pressedSprite = "voltagebutton";
					butTab[i].hoverSprite = "voltagebutton";
					butTab[i].disabledSprite = "voltagebutton";

					UISprite buttonSprite = butTab[i].gameObject.GetComponentInChildren<UISprite>();
					buttonSprite.spriteName = "voltagebutton";
					UILabel buttonLabel = butTab[i].gameObject.GetComponentInChildren<UILabel>();
					buttonLabel.color = new Color32(170, 170, 170, 255);
					butTab[i].gameObject.GetComponent<BoxCollider>().enabled = true;
				}
			}
			switch (index)
			{
				case 0:
					// Tab 0 shows shelf 2 items with putable 2 or 3, priced in gold without VIP
					// prices.
					XmlNodeList list0 = Configration.EquipmentXmlConfig.SelectNodes("Equipment[@shelfIndex=" + 2 + "and(@putable=2 or @putable=3)]");
					addItems(list0, 0, 0);
					break;
				case 2:
					// Tab 2 shows shelf 3 items with putable 2 or 3, priced in money.
					XmlNodeList list2 = Configration.EquipmentXmlConfig.SelectNodes("Equipment[@shelfIndex=" + 3 + "  and (@putable=2 or @putable=3 )]");
					addItems(list2, 1, 2);
					break;
				case 3:
					// Tab 3 shows every shelf 10 item, priced in offline value.
					XmlNodeList list3 = Configration.EquipmentXmlConfig.SelectNodes("Equipment[@shelfIndex=" + 10 + "]");
					addItems(list3, 2, 3);
					break;
					
				default:
					// Tab 1, and any index not listed above, shows the in_vip_shop items. Index 1
					// enables VIP prices.
					XmlNodeList list = Configration.EquipmentXmlConfig.SelectNodes("Equipment[@in_vip_shop=1]");
					addItems(list, 0, 1);
					break;
			}
		}
	}
}
