/*
 * Drives the VIP window. It builds two panels, a recharge button grid and a per-tier VIP gift-bag
 * viewer, sends shop requests through the socket proxy, and turns the shop replies into UI changes
 * and payment SDK calls. OnRegister caches the player and game-status data.
 * OnInitializeViewCompleted builds both panels and picks the visible one from gameStatus.IsVip,
 * while HandleNotification routes every shop reply to processShop. A recharge click stores its
 * button index in rechargeBut_num and sends a trade request chosen by build flags; the reply maps
 * that index to an amount and passes it, with the server's transaction string, to the Pay call of
 * the current build. Tier paging, the gift-bag status array and purchase replies all share
 * vipcount as the index of the tier on screen.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.The3rdSide.AppStore.AppStore;
using Assets.valdaren.The3rdSide.CommonSDK.AndroidSdks;
using Assets.valdaren.The3rdSide.CommonSDK.IosSdks;
using Assets.valdaren.The3rdSide.DL.DL_ios;
using Assets.valdaren.The3rdSide.HM.Sdkhm;
using Assets.valdaren.The3rdSide.I4.Sdki4;
using Assets.valdaren.The3rdSide.ITools.SdkiTools;
using Assets.valdaren.The3rdSide.IYY.Sdkiyy;
using Assets.valdaren.The3rdSide.KUAIYONG.KUAIYONGutils;
using Assets.valdaren.The3rdSide.PP.PP_ios;
using Assets.valdaren.The3rdSide.TBT.TBT_IOS;
using Assets.valdaren.The3rdSide.XY.Sdkxy;
using Assets.valdaren.The3rdSide.ZW_91SDK.ZW_91SDKutils;
using PureMVC.Interfaces;

using UnityEngine;
namespace Assets.valdaren.Spartacus.View {
	/// <summary>
	/// PureMVC mediator for the VIP window. All state below lives for one registration: closing the
	/// window removes this mediator by MEDIATOR_NAME, and each new instance builds its own VipView
	/// GameObject in the constructor.
	/// </summary>
	class VipViewMediator : ValdarenMediator {
		public const string MEDIATOR_NAME = "MEDIATOR_VipViewMediator";
		public const string SHOW_VIPVIEWMEDIATOR = "SHOW_VIPVIEWMEDIATOR";
		public const string HIDE_VIPVIEWMEDIATOR = "HIDE_VIPVIEWMEDIATOR";
		/// <summary>
		/// Shared game status from PROXY_GAMESTATUS. The code reads IsVip, Username and the CMCC
		/// billing arguments from it, and writes TipsType and dialogTips before each tip dialog is
		/// raised so that DialogTipsMediator can pick them up.
		/// </summary>
		private GameStatusVO gameStatus;
		/// <summary>
		/// Player data from Proxy_MyInfoProxy. Vip is the reached tier, with 0 meaning none, and
		/// VipPercent is the recharge progress that is compared against
		/// Configration.vipinfo[Vip].require to fill the progress bar.
		/// </summary>
		private MyInfoVo myInfo;
		private VipView vipView;
		/// <summary>
		/// Parent of the per-tier gift-bag cards. It is active only while the VIP panel is shown,
		/// always the opposite of rechargelistg in the view switches below.
		/// </summary>
		private GameObject vipalllistg;
		private GameObject rechargelistg;
		/// <summary>
		/// vipfristicon holds the four-cell reward preview built while VipPercent is 0.
		/// vipothericon replaces it once progress is above 0, and the swap only ever runs in that
		/// direction.
		/// </summary>
		private GameObject vipfristicon;
		private GameObject vipothericon;
		private GameObject vipDialogGO;
		/// <summary>
		/// vipButton_0 opens the VIP panel and vipButton_1 returns to the recharge list. Each view
		/// switch shows one of them, hides the other and changes the title sprite with them.
		/// </summary>
		private UIImageButton vipButton_0;
		private UIImageButton vipButton_1;
		/// <summary>
		/// Gift-bag price per tier, indexed by vipcount. It is printed on each card and checked
		/// against myInfo.Gold when Buy is pressed; for example, tier index 4 (the VIP 5 card)
		/// costs 550, and a player with 500 gets the recharge prompt instead of a purchase.
		/// </summary>
		private int[] vipGold = new int[] {18, 68, 98, 128, 550, 600, 3000, 3500, 3800, 6000};
		/// <summary>
		/// Equipment ids of the gift bags, parallel to vipGold. A card's description text comes
		/// from the config of its id, and the id is reported to Umeng.GA.Buy after a purchase. The
		/// card icon is looked up with 531 + i, which gives the same ids.
		/// </summary>
		private int[] vipBag = new int[] {531, 532, 533, 534, 535, 536, 537, 538, 539, 540};
		/// <summary>
		/// One pair per entry of Configration.vipinfo: viplistg holds the perk-text page in the
		/// scroll grid and viplistlabg holds the gift-bag card. The paging and view-switch code
		/// keeps only the pair at vipcount active.
		/// </summary>
		private GameObject[] viplistg;
		private GameObject[] viplistlabg;
		private UISprite titleImg;
		private UIGrid grdviplist;
		/// <summary>
		/// Scroll view that hosts grdviplist. disableDragIfFits stops dragging when the page
		/// content fits inside the panel.
		/// </summary>
		private UIScrollView vipListDraggablePanel;
		/// <summary>
		/// Ten slots, one Buy button per tier card, all named "Buy". The status and purchase
		/// replies and the paging handlers update only the slot at vipcount.
		/// </summary>
		private UIImageButton[] buybut = new UIImageButton[10];
		/// <summary>
		/// Zero-based index of the tier card on screen, so index 0 is VIP 1. It also selects the
		/// gift bag that Buy purchases and that the purchase reply marks as claimed.
		/// </summary>
		private byte vipcount;
		/// <summary>
		/// Tier count, taken from Configration.vipinfo.Length. Right paging stops at viplistnum -
		/// 1.
		/// </summary>
		private byte viplistnum;
		/// <summary>
		/// Items of the first-recharge reward preview. Slot 0 stays 321 with count 1 and is drawn
		/// as a fixed icon; slots 1 to 3 are overwritten from package 265 when the preview is
		/// built.
		/// </summary>
		private int[] equipmentId = new int[] {321, 620, 159, 475};
		private int[] count = new int[] {1, 1, 1, 1};
		/// <summary>
		/// Colliders of the recharge buttons. The CMCC layout fills slots 0 to 9, and the other
		/// layout fills slots 1 up to the payment row count minus one, leaving slot 0 empty.
		/// </summary>
		private BoxCollider[] billButtonCollider = new BoxCollider[10];
		/// <summary>
		/// Button index taken from the "rechargebut_N" name. It is stored before a trade request is
		/// sent, and each trade reply switches on it ("0" to "6") to choose the amount passed to
		/// Pay.
		/// </summary>
		public string rechargeBut_num = string.Empty;
		/// <summary>
		/// CMCC flow state: a click stores billingID from the button suffix, and the charge reply
		/// fills cmccChargeFlag and cpParams before the matching CMBillingArguments entry is handed
		/// on for billing.
		/// </summary>
		private string cpParams;
		private bool cmccChargeFlag;
		private int billingID;
		/// <summary>
		/// Amounts for the ten CMCC buttons. Each one is shown after a locale prefix, and the
		/// second label shows it times 100; for example, slot 9 shows 20 and 2000.
		/// </summary>
		private int[] cmccMoneyNum = new int[] {1, 2, 3, 4, 5, 6, 8, 9, 10, 20};
		/// <summary>
		/// App Store label values indexed by payment row. Index 0 is 0 because the layout loop
		/// starts at row 1; for example, row 3 shows 98 and 990.
		/// </summary>
		private int[] AppStoreBuildingmoney = new int[] {0, 6, 30, 98, 198, 298, 488};
		private int[] AppStoreBuildinggold = new int[] {0, 60, 300, 990, 1990, 2990, 4990};
		/// <summary>
		/// One reader shared by every reply. processShop calls setBuffer on each message, so no
		/// state carries over between replies.
		/// </summary>
		private DataInputStream dis = new DataInputStream();
		/// <summary>
		/// Per-tier flag from the server, with true meaning the gift bag can still be bought. It
		/// stays null until the all-goods reply arrives, and until then the arrow handlers leave the
		/// buy button as it is.
		/// </summary>
		private bool[] statusVip;
		/// <summary>
		/// Set from the clicked button index only in the fallback recharge branch of OnClick.
		/// </summary>
		private byte UmengIndex;
		/// <summary>
		/// Creates a fresh GameObject named VipView with a VipView component and passes it to the
		/// base mediator under MEDIATOR_NAME.
		/// </summary>
		public VipViewMediator() : base(MEDIATOR_NAME, new GameObject("VipView").AddComponent<VipView>(), false) {
		}
		/// <summary>
		/// Player-info changes refresh the progress labels, shop replies arrive under the MSG_SHOP
		/// header name, and APP_HIDE_LOADING is forwarded as a hide-loading notification. Shop
		/// replies reach processShop only through the "MSG_SHOP" case in HandleNotification, so
		/// that literal has to match this header name.
		/// </summary>
		public override IList<string> ListNotificationInterests() {
			var list = new List<string>();
			list.Add(NotificationDefine.NOTIFICATION_MYINFO_CHANGED);
			list.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_SHOP]);
			list.Add(NotificationDefine.APP_HIDE_LOADING);
			return list;
		}
		/// <summary>
		/// Loading is shown before base registration. It is hidden again at the end of
		/// OnInitializeViewCompleted once both panels are built.
		/// </summary>
		public override void OnRegister() {
			SendNotification(LoadingMediator.SHOW_LOADING);
			base.OnRegister();
			// Both values must be in place before OnInitializeViewCompleted runs, because it reads
			// myInfo.Vip and gameStatus.IsVip straight away.
			myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
			gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
		}
		public override void OnRemove() {
			base.OnRemove();
		}
		/// <summary>
		/// Looks up the named widgets of the view, turns the list pane into a horizontal grid, sets
		/// the starting tier and builds both panels. The panel that stays visible depends on
		/// gameStatus.IsVip, which showRechargeList and showVipList each check.
		/// </summary>
		public override void OnInitializeViewCompleted(ValdarenView view) {
			base.OnInitializeViewCompleted(view);
			vipView = ViewComponent as VipView;
			vipDialogGO = vipView.getSprite("Vipdialog");
			vipalllistg = vipView.getSprite("vipalllist");
			vipListDraggablePanel = vipView.getPane("panviplist").GetComponent<UIScrollView>();
			vipListDraggablePanel.disableDragIfFits = true;
			// A clip softness of (0, 10) fades only the vertical edge. Cells are 340 by 230 and
			// arranged horizontally, so tier pages sit side by side in one row.
			vipListDraggablePanel.panel.clipSoftness = new Vector2(0, 10);
			grdviplist = vipListDraggablePanel.gameObject.AddComponent<UIGrid>();
			grdviplist.cellWidth = 340;
			grdviplist.cellHeight = 230;
			grdviplist.arrangement = UIGrid.Arrangement.Horizontal;
			rechargelistg = vipView.getSprite("rechargelist");
			vipfristicon = vipView.getSprite("vipfristicon");
			vipothericon = vipView.getSprite("vipothericon");
			vipButton_1 = vipView.getImageButton("vipbutton_1");
			vipButton_0 = vipView.getImageButton("vipbutton_0");
			titleImg = vipView.getImage("viptitle");
			// The card on screen starts at the player's own tier. For example, Vip 3 gives
			// vipcount 2, the VIP 3 card; with Vip 0, vipcount keeps its default of 0, the VIP 1
			// card.
			if (myInfo.Vip != 0) {
				vipcount = (byte)(myInfo.Vip - 1);
			}
			// The recharge panel is built first so that its IsVip branch hides or shows
			// rechargelistg before showVipList sets vipalllistg to the opposite state.
			showRechargeList();
			showVipList();
			// This mediator listens for this notification, so sending it here runs the
			// HandleNotification branch that fills the progress bar and the level labels for the
			// first time.
			SendNotification(NotificationDefine.NOTIFICATION_MYINFO_CHANGED);
			SendNotification("MEDIATOR_NAME_HIDE_LOADING");
		}
		/// <summary>
		/// 显示VIP列表
		/// </summary>
		private void showVipList() {
			// The tier count is cast to byte, so it holds at most 255 entries. The two GameObject
			// arrays are sized to match it.
			viplistnum = (byte)Configration.vipinfo.Length;
			viplistg = new GameObject[viplistnum];
			viplistlabg = new GameObject[viplistnum];
			// Vip 10 is treated as the top tier, with a full bar. Otherwise vipinfo[Vip] holds the
			// requirement of the next tier, because entry i describes VIP i+1; for example,
			// VipPercent 50 against a requirement of 200 gives a fill of 0.25.
			if (myInfo.Vip == 10) {
				vipView.getImage("rechargerate").fillAmount = 1;
			} else {
				vipView.getImage("rechargerate").fillAmount = (float)myInfo.VipPercent / (float)Configration.vipinfo[myInfo.Vip].require;
			}
			for (int i = 0; i < viplistnum; i++) {
				// Builds one gift-bag card per tier under vipalllistg. Its labels show the tier
				// name, the requirement from vipinfo[i].require and the bag text, with the icon
				// taken from equipment 531 + i.
				viplistlabg[i] = vipView.AddSprite(vipalllistg, "viplv_" + (i + 1), new Vector3(0, 25, 0));
				vipView.AddImage(viplistlabg[i], "VIPIMG", "newgeneralAtlas", "box", new Vector3(130, -10, 0));
				vipView.AddImage(viplistlabg[i], "vipicon", "mallAtlas", "equip_" + Configration.getEquipmentIcon(531 + i), new Vector3(130, -10, -1));
				vipView.AddLabel(viplistlabg[i], "VIPLAB", string.Empty, "VIP " + (i + 1) + " - " + Common.getLocaleString("cs_VipViewMediator_79_0"), Color.white, new Vector3(-250, 45, 0), Vector3.one * 18, UILabel.Effect.Outline);
				vipView.AddLabel(viplistlabg[i], "VIPLAB", string.Empty, Common.getLocaleString("cs_VipViewMediator_80_0") + Configration.vipinfo[i].require, Color.white, new Vector3(-70, 45, 0), Vector3.one * 16, UILabel.Effect.Outline);
				vipView.AddLabel(viplistlabg[i], "VIPLAB", string.Empty, Common.getLocaleString("cs_VipViewMediator_81_0"), Color.white, new Vector3(210, 45, 0), Vector3.one * 18, UILabel.Effect.Outline);
				vipView.AddLabel(viplistlabg[i], "VIPLAB", string.Empty, "VIP " + (i + 1) + " - " + Common.getLocaleString("cs_VipViewMediator_82_0"), Color.white, new Vector3(260, -10, 0), Vector3.one * 18, UILabel.Effect.Outline);
				// The bag description comes from the "info" attribute of the bag's equipment
				// config. It is pinned top-left with a fixed width of 260, and ResizeHeight lets
				// long text grow downward instead of being cut.
				XmlElement e1 = Configration.getEquipmentConfig(vipBag[i]);
				var label = vipView.AddLabel(viplistlabg[i], "infolab", string.Empty, e1.GetAttribute("info"), Color.white, new Vector3(90, -60, 0), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.TopLeft);
				label.width = 260;
				NGUIFix26To35.SetUILabelOverflow(label, "ResizeHeight");
				// Price line: locale prefix, vipGold[i], locale suffix, drawn in yellow above the
				// Buy button.
				vipView.AddLabel(viplistlabg[i], "moneylab", string.Empty, Common.getLocaleString("cs_VipViewMediator_92_2") + //购买需要： 
							vipGold[i] + Common.getLocaleString("cs_VipViewMediator_92_1"),//元宝
					 Color.yellow, new Vector3(212, -160, 0), Vector3.one * 16, UILabel.Effect.Outline);
				// Every card's button is named "Buy". OnClick cannot tell them apart by name and
				// uses vipcount to know which tier is being bought.
				buybut[i] = vipView.AddColorButton(viplistlabg[i], "Buy", "newgeneralAtlas", Common.getLocaleString("cs_VipViewMediator_94_0"), Color.white, "button_1", "button_1", "pressbutton_1", "greybutton_1", new Vector3(220, -195, 0), new Vector3(70, 30, 1), new Vector3(0, -1, -1), Vector3.one * 16);
				// Perk page for the scroll grid. It carries the same "viplv_" name as the card,
				// but sits under the grid GameObject instead of vipalllistg.
				viplistg[i] = vipView.AddSprite(grdviplist.gameObject, "viplv_" + (i + 1), Vector3.zero);
				// The perk text is split on '|' into one label per line, stepping down 25 units;
				// for example, line k = 2 sits at y = 105 - 50 = 55. The collider and
				// UIDragScrollView let the page be dragged inside the scroll view.
				for (int k = 0; k < Configration.vipinfo[i].info.Split('|').Length; k++) {
					vipView.AddLabel(viplistg[i], "lab", string.Empty, Configration.vipinfo[i].info.Split('|')[k], Color.white, new Vector3(-260, 105 - k * 25, -1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.TopLeft);
					vipView.AddBoxCollider(viplistg[i], new Vector3(-100, -0.35f, -1), new Vector3(360, 240, vipView.getBoxColliderZValue()));
					viplistg[i].AddComponent<UIDragScrollView>();
				}
				NGUIFix26To35.SetGridPositon(vipListDraggablePanel, grdviplist, new Vector3(-70, -60, 0));
				// Only the player's tier pair (or tier 0 when Vip is 0) stays active, which
				// matches the vipcount chosen in OnInitializeViewCompleted.
				if (myInfo.Vip != 0) {
					if (i != (myInfo.Vip - 1)) {
						viplistg[i].SetActive(false);
						viplistlabg[i].SetActive(false);
					}
				} else {
					if (i != 0) {
						viplistg[i].SetActive(false);
						viplistlabg[i].SetActive(false);
					}
				}
			}
			// VIP players open on the gift-bag panel. The bag-status request is sent so that the
			// MSG_SHOP_BUY_VIP_BAG_STATUS reply can fill statusVip and set up the Buy button of
			// the shown tier.
			if (gameStatus.IsVip) {
				Message msg = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_BUY_VIP_BAG_STATUS);
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
				titleImg.spriteName = "title_1";
				titleImg.MakePixelPerfect();
				vipButton_0.gameObject.SetActive(false);
				vipButton_1.gameObject.SetActive(true);
				vipalllistg.SetActive(true);
			} else {
				vipalllistg.SetActive(false);
			}
		}
		/// <summary>
		/// 显示充值面板
		/// </summary>
		private void showRechargeList() {
			// CMCC builds get ten fixed buttons named rechargebut_0 to rechargebut_9. The suffix
			// later becomes billingID and indexes gameStatus.CMBillingArguments.
			if (Configration.isCMCCBuilding) {
				for (int i = 0; i < 10; i++) {
					// Two rows, five columns, filled column by column: x = -195 + (i / 2) * 92 and
					// y = 90 - (i % 2) * 110. For example, i = 5 gives (-11, -20), the lower
					// button of the third column.
					GameObject rechargebutg = vipView.AddSprite(rechargelistg, "rechargebut_" + i, new Vector3(-195 + (i / 2) * 92, 90 - (i % 2) * 110, 0));
					// Pairs of buttons share art: (i + 1) / 2 maps 0 to 0, 1 and 2 to 1, 3 and 4
					// to 2, and so on.
					vipView.AddImage(rechargebutg, "recharge_" + i, "vipmenuAtlas", "recharge_" + ((i + 1) / 2), Vector3.zero, new Vector3(85, 80, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					vipView.AddLabel(rechargebutg, "rechargemoney", string.Empty, Common.getLocaleString("cs_VipViewMediator_93_0") + cmccMoneyNum[i], Color.white, new Vector3(0, -30, -2), Vector3.one * 14, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
					// The second label shows the amount times 100, so the button with 6 shows 600.
					vipView.AddLabel(rechargebutg, "rechargenum", string.Empty, string.Empty + cmccMoneyNum[i] * 100, Color.white, new Vector3(0, 24, -2), Vector3.one * 12, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
					billButtonCollider[i] = vipView.AddBoxCollider(rechargebutg, new Vector3(0, 0, -1), new Vector3(84, 70, vipView.getBoxColliderZValue()));
					rechargebutg.AddComponent<UIButtonScale>();
				}
			} else {
				// Row 0 of Configration.payments is skipped. Rows 1 and up each get a button in a
				// three-column grid.
				for (int i = 1; i < Configration.payments.GetLength(0); i++) {
					// The button name ends with column 3 of the payment row, not with the loop
					// index. That suffix is what OnClick parses and sends and what rechargeBut_num
					// stores. Positions follow x = -170 + ((i - 1) % 3) * 160 and y = 95 - ((i -
					// 1) / 3) * 140; for example, i = 4 starts the second row at (-170, -45).
					GameObject rechargebutg = vipView.AddSprite(rechargelistg, "rechargebut_" + Configration.payments[i][3], new Vector3(-170 + ((i - 1) % 3) * 160, 95 - ((i - 1) / 3) * 140, 0));
					vipView.AddImage(rechargebutg, "recharge_" + i, "vipmenuAtlas", "recharge_" + (i - 1), Vector3.zero, Vector3.one);
					// A badge appears only when column 2 exceeds column 0, and it shows the
					// difference; for example, columns 0 and 2 of 300 and 330 give a badge of 30.
					if (Configration.payments[i][2] - Configration.payments[i][0] > 0) {
						vipView.AddImage(rechargebutg, "vipImg_" + i, "vipmenuAtlas", "viplabel", new Vector3(-50, 10, -1));
						vipView.AddLabel(rechargebutg, "vipImaglab", string.Empty, string.Empty + (Configration.payments[i][2] - Configration.payments[i][0]) + Common.getLocaleString("cs_VipViewMediator_165_0"), Color.white, new Vector3(-35, 8, -1), Vector3.one * 18, UILabel.Effect.Outline, UIWidget.Pivot.Left);
					}
					// App Store builds take both labels from the local AppStoreBuilding arrays at
					// the same row index. Other builds use column 1 of the payment row for the
					// first label and column 0 for the second.
					if (Configration.isAppStoreBuilding) {
						vipView.AddLabel(rechargebutg, "rechargemoney", string.Empty, Common.getLocaleString("cs_VipViewMediator_93_0") + AppStoreBuildingmoney[i], Color.white, new Vector3(0, -40, -2), Vector3.one * 18, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
						vipView.AddLabel(rechargebutg, "rechargenum", string.Empty, string.Empty + AppStoreBuildinggold[i], Color.white, new Vector3(0, 35, -2), Vector3.one * 17, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
					} else {
						vipView.AddLabel(rechargebutg, "rechargemoney", string.Empty, Common.getLocaleString("cs_VipViewMediator_93_0") + Configration.payments[i][1], Color.white, new Vector3(0, -40, -2), Vector3.one * 18, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
						vipView.AddLabel(rechargebutg, "rechargenum", string.Empty, string.Empty + Configration.payments[i][0], Color.white, new Vector3(0, 35, -2), Vector3.one * 17, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
					}
					// The collider is 150 by 110, larger than the CMCC buttons, matching the wider
					// 160 by 140 spacing. UIButtonScale gives press feedback.
					billButtonCollider[i] = vipView.AddBoxCollider(rechargebutg, new Vector3(0, 0, -1), new Vector3(150, 110, vipView.getBoxColliderZValue()));
					rechargebutg.AddComponent<UIButtonScale>();
				}
			}
			// A player with no recharge progress yet sees the reward preview, and vipothericon
			// stays hidden until HandleNotification sees VipPercent above 0.
			if (myInfo.VipPercent == 0) {
				vipothericon.SetActive(false);
				// Items of package 265 fill slots 1 onward of equipmentId and count. With slot 0
				// reserved and arrays of length 4, at most three package items fit.
				XmlNodeList nodeList = Configration.configXML.SelectNodes("Packages/Package[@id=" + 265 + "]/PackageItem");
				for (int i = 0; i < nodeList.Count; i++) {
					XmlElement item = (XmlElement)nodeList[i];
					equipmentId[i + 1] = int.Parse(item.GetAttribute("item_id"));
					count[i + 1] = int.Parse(item.GetAttribute("count"));
				}
				// Four cells in two columns: x = -450 + (i % 2) * 100 and y = 80 - (i / 2) * 110.
				// For example, i = 3 lands at (-350, -30).
				for (int i = 0; i < 4; i++) {
					var viewItemlist = vipView.AddPane(vipfristicon, "allitemList");
					viewItemlist.clipRange = new Vector4(0, 0, 1000, 1000);
					GameObject itemlistg = vipView.AddSprite(viewItemlist.gameObject, "Itemlist_" + i, new Vector3(-450 + (i % 2) * 100, 80 - (i / 2) * 110, -1));
					vipView.AddImage(itemlistg, "box", "newgeneralAtlas", "box_3", Vector3.zero);
					// Cell 0 does not read equipmentId; it always shows the fixed equip_321 icon
					// and a locale label.
					if (i == 0) {
						vipView.AddImage(itemlistg, "moneyicon_" + i, "newgeneralAtlas", "equip_321", Vector3.zero);
						vipView.AddLabel(itemlistg, "meneylab", string.Empty, //绑定元宝：600 
							Common.getLocaleString("cs_VipViewMediator_132_0")
							, Color.white, new Vector3(0, -55, -1), Vector3.one * 18, UILabel.Effect.Outline);
					} else {
						string atlasnmae = string.Empty;
						// The atlas is chosen from the item's equipment type. Types outside the
						// listed cases leave the atlas name empty.
						int equiptype = Configration.equiptype[equipmentId[i]];
						switch (equiptype) {
							case 0:
							case 1:
							case 2:
							case 3:
							case 4:
							case 5:
								atlasnmae = "equipAtlas";
								break;
							case 6:
							case 7:
							case 10:
							case 18:
							case 20:
							case 22:
								atlasnmae = "materialAtlas";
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
								atlasnmae = "mallAtlas";
								break;
						}
						// Ids 159 and 321 always use newgeneralAtlas, whatever their type.
						if (equipmentId[i] == 159 || equipmentId[i] == 321)
							atlasnmae = "newgeneralAtlas";
						// Type 22 items get extra overlays: a job image when extendvalue0 is
						// positive, and a star sprite anchored to the icon. The star is
						// left-pivoted when extendvalue1 is 1 to 4 and right-pivoted otherwise.
						if (equiptype == 22) {
							UISprite sp = vipView.AddImage(itemlistg, "equipimg", atlasnmae, "equip_" + Configration.getEquipmentIcon(equipmentId[i]), new Vector3(0, 2, itemlistg.transform.position.z - 2));
							XmlElement e = Configration.getEquipmentConfig(equipmentId[i]);
							if (int.Parse(e.GetAttribute("extendvalue0")) > 0) {
								vipView.AddImage(itemlistg, "jobimg", atlasnmae, "blueprintjob_" + int.Parse(e.GetAttribute("extendvalue0")), new Vector3(0, 0, itemlistg.transform.position.z - 2));
							}
							if (int.Parse(e.GetAttribute("extendvalue1")) > 0 && int.Parse(e.GetAttribute("extendvalue1")) < 5) {
								UISprite sp1 = vipView.AddImage(itemlistg, "starimg", atlasnmae,
									"blueprintstar_" + int.Parse(e.GetAttribute("extendvalue1")), new Vector3(-30, 1, itemlistg.transform.position.z - 2),
									Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal);
								Configration.setAnchor(sp1, sp, 0, sp1.width, 3, 3 + sp1.height);
							} else {
								UISprite sp1 = vipView.AddImage(itemlistg, "starimg", atlasnmae,
									"blueprintstar_" + int.Parse(e.GetAttribute("extendvalue1")), new Vector3(32, 1, itemlistg.transform.position.z - 2),
									Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right, UISprite.FillDirection.Horizontal);
								Configration.setAnchor(sp1, sp, -sp1.width, 0, 3, 3 + sp1.height, 1, 1);
							}
						} else if (equiptype == 18) {
							XmlElement e = Configration.getEquipmentConfig(equipmentId[i]);
							if (e != null) {
								XmlNodeList nodeList2 = Configration.configXML.SelectNodes("Heros/Hero[@id=" + int.Parse(e.GetAttribute("extendvalue0")) + "]");
								for (int j = 0; j < nodeList2.Count; j++) {
									XmlElement item = (XmlElement)nodeList2[j];
									GameObject heroinfor = vipView.AddSprite(itemlistg, "equipimg", Vector3.zero, Vector3.one * 0.6f);
									vipView.AddImage(heroinfor, "heroicon", "soldierAtlas", "herohead_" + item.GetAttribute("icon"), new Vector3(0, -48, heroinfor.transform.position.z - 1), Vector3.one, UISprite.Type.Sliced, UIWidget.Pivot.Bottom, UISprite.FillDirection.Horizontal);
									if (int.Parse(e.GetAttribute("extendvalue1")) == 1) {
										vipView.AddImage(itemlistg, "patchicon", "soldierAtlas", "patchicon", new Vector3(-15, 20, itemlistg.transform.position.z - 5));
									}
								}
							}
						} else {
							vipView.AddImage(itemlistg, "itemicon_" + i, atlasnmae, "equip_" + Configration.getEquipmentIcon(equipmentId[i]), new Vector3(0, 0, -1));
						}
						// English builds wrap the item name at width 106 and let the label grow in
						// height. Other builds use a single line placed 3 units lower.
						if (Configration.isEngVerBuilding) {
							var englabel = vipView.AddLabel(itemlistg, "lab", string.Empty, Configration.allequipmentName[(short)equipmentId[i]], Color.white, new Vector3(0, -52, 0), Vector3.one * 16, UILabel.Effect.Outline);
							englabel.width = 106;
							NGUIFix26To35.SetUILabelOverflow(englabel, "ResizeHeight");
						} else {
							vipView.AddLabel(itemlistg, "lab", string.Empty, Configration.allequipmentName[(short)equipmentId[i]], Color.white, new Vector3(0, -55, 0), Vector3.one * 16, UILabel.Effect.Outline);
						}
						// A count label is shown only for stacks above one.
						if (count[i] > 1) {
							vipView.AddLabel(itemlistg, "lab1", string.Empty, count[i] + string.Empty, Color.white, new Vector3(30, -22, 0), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Right);
						}
					}
				}
			} else {
				vipfristicon.SetActive(false);
			}
			// The recharge list is hidden for VIP players. For everyone else, the gold-card
			// deadline request is sent so that the reply can turn rechargebut_0 into the gold-card
			// claim button.
			if (gameStatus.IsVip) {
				rechargelistg.SetActive(false);
			} else {
				rechargelistg.SetActive(true);
				Message msg = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_GOLDCARD_DEADLINE);
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
			}
		}
		/// <summary>
		/// Runs for the three names registered in ListNotificationInterests. Only shop replies
		/// carry a body, which is passed to processShop as a byte array.
		/// </summary>
		public override void HandleNotification(INotification notification) {
			switch (notification.Name) {
				case NotificationDefine.APP_HIDE_LOADING:
					SendNotification("MEDIATOR_NAME_HIDE_LOADING");
					break;
				case NotificationDefine.NOTIFICATION_MYINFO_CHANGED:
					Debug.LogWarning("myinfo.vip=" + myInfo.Vip);
					Debug.LogWarning("myinfo.vippercent=" + myInfo.VipPercent);
					// Once progress is above 0 the reward preview is replaced by vipothericon.
					// Nothing here switches it back.
					if (myInfo.VipPercent > 0) {
						vipfristicon.SetActive(false);
						vipothericon.SetActive(true);
					}
					// At Vip 10 the bar is full and the next-level labels are cleared, since there
					// is no vipinfo entry to compare against.
					if (myInfo.Vip == 10) {
						vipView.getImage("rechargerate").fillAmount = 1;
						vipView.getLabel("vipPercentlab").text = string.Empty + myInfo.VipPercent;
						vipView.getLabel("viplevellab1").text = string.Empty;
						vipView.getLabel("vipLab1").text = string.Empty;
					} else {
						// Below the top tier, the bar and labels use the next tier's requirement.
						// For example, Vip 2 with VipPercent 50 and a requirement of 200 shows
						// "50/200", "VIP 3" and 150 still needed.
						vipView.getImage("rechargerate").fillAmount = (float)myInfo.VipPercent / (float)Configration.vipinfo[myInfo.Vip].require;
						vipView.getLabel("vipPercentlab").text = myInfo.VipPercent + "/" + Configration.vipinfo[myInfo.Vip].require;
						vipView.getLabel("viplevellab1").text = "VIP " + (myInfo.Vip + 1);
						vipView.getLabel("vipLab1").text = Common.getLocaleString("cs_VipViewMediator_155_0") + //再充值： 
										 (Configration.vipinfo[myInfo.Vip].require - myInfo.VipPercent) + Common.getLocaleString("cs_VipViewMediator_155_1");//元宝可升级
					}
					vipView.getLabel("viplevellab").text = "VIP " + myInfo.Vip;
					break;
				case "MSG_SHOP":
					processShop(notification.Body as byte[]);
					break;
			}
		}
		/// <summary>
		/// Reads a shop reply and branches on its subtype. Trade-create replies start with a
		/// success flag: on success they read a transaction string and call the build's Pay, and on
		/// failure they read an error string and show it as a tip.
		/// </summary>
		private void processShop(byte[] data) {
			dis.setBuffer(data);
			// Reading starts at offset 1, so byte 0 is skipped and byte 1 is the subtype. The
			// order of every read after it must follow the layout of that subtype's reply.
			dis.setPosition(1);
			byte subtype = dis.readByte();
			switch(subtype) {
				// CMCC charge reply. On success the parameter string is stored in gameStatus, and
				// the argument at billingID, set by the click that sent the request, is sent with
				// CMCC_DO_BILLING.
				case MSG_Define.MSG_SHOP_CHINAMOBILE_CHARGE:
					cmccChargeFlag = dis.readBool();
					if (cmccChargeFlag) {
						cpParams = dis.readShortString();
						gameStatus.CmBillingCPParams = cpParams;
						string argument = gameStatus.CMBillingArguments[billingID];
						SendNotification(ApplicationMediator.CMCC_DO_BILLING, argument);
					} else {
						string msg = dis.readString();
					}
					break;
				// Charge-complete reply carrying a number. The number is mapped to a gold value
				// for Umeng events and is also shown in the purchase tip.
				case MSG_Define.MSG_SHOP_CHARGE:
					int num = dis.readNumber();
					bool vipfristpay = false;
					int rechargeGoldNum = 0;
					Dictionary<string, string> rechargeevent = new Dictionary<string, string> ();
					rechargeevent ["游戏账号"] = gameStatus.Username;
					rechargeevent ["玩家等级"] = string.Empty + myInfo.Level;
					// The first set of values maps straight to a gold value and event; for
					// example, 1040 logs 99 under addstatistical103.
					if (num == 5490) {
						rechargeGoldNum = 499;
						Umeng.Analytics.Event ("addstatistical106", rechargeevent, 1);
					} else if (num == 3240) {
						rechargeGoldNum = 299;
						Umeng.Analytics.Event ("addstatistical105", rechargeevent, 1);
					} else if (num == 2140) {
						rechargeGoldNum = 199;
						Umeng.Analytics.Event ("addstatistical104", rechargeevent, 1);
					} else if (num == 1040) {
						rechargeGoldNum = 99;
						Umeng.Analytics.Event ("addstatistical103", rechargeevent, 1);
					} else if (num == 300) {
						rechargeGoldNum = 30;
						Umeng.Analytics.Event ("addstatistical102", rechargeevent, 1);
					} else if (num == 60) {
						rechargeGoldNum = 6;
						Umeng.Analytics.Event ("addstatistical101", rechargeevent, 1);
					} else {
						vipfristpay = true;
						if (num == 16470) {
							rechargeGoldNum = 499;
							Umeng.Analytics.Event ("addstatistical106", rechargeevent, 1);
						} else if(num == 9720) {
							rechargeGoldNum = 299;
							Umeng.Analytics.Event ("addstatistical105", rechargeevent, 1);
						} else if(num == 6420) {
							rechargeGoldNum = 199;
							Umeng.Analytics.Event ("addstatistical104", rechargeevent, 1);
						} else if(num == 3120) {
							rechargeGoldNum = 99;
							Umeng.Analytics.Event ("addstatistical103", rechargeevent, 1);
						} else if(num == 900) {
							rechargeGoldNum = 30;
							Umeng.Analytics.Event ("addstatistical102", rechargeevent, 1);
						} else if(num == 180) {
							rechargeGoldNum = 6;
							Umeng.Analytics.Event ("addstatistical101", rechargeevent, 1);
						}
					}
					Debug.LogWarning ("umgoldnum=" + rechargeGoldNum);
					// The first-pay path logs NewRechargeUser and RechargeMoney, and the other
					// path logs RechargeMoney and RechargeUser. Both report the payment to
					// Umeng.GA.Pay with the original number.
					if (vipfristpay) {
						Dictionary<string, string> newuserRechargeevent = new Dictionary<string, string> ();
						newuserRechargeevent ["每日新增充值"] = gameStatus.Username;
						newuserRechargeevent ["每日新增充值玩家等级"] = myInfo.Level.ToString ();
						newuserRechargeevent ["每日新增充值金额"] = string.Empty + rechargeGoldNum;
						Umeng.Analytics.Event ("NewRechargeUser", newuserRechargeevent, 1);
						Dictionary<string, string> rechargemoneyevent = new Dictionary<string, string> ();
						rechargemoneyevent ["每日充值金额"] = string.Empty + rechargeGoldNum;
						rechargemoneyevent ["每日充值玩家等级"] = myInfo.Level.ToString ();
						rechargemoneyevent ["每日充值账号"] = gameStatus.Username;
						Umeng.Analytics.Event ("RechargeMoney", rechargemoneyevent, rechargeGoldNum);
						Umeng.GA.Pay (rechargeGoldNum, Umeng.GA.PaySource.AppStore, num);
					} else {
						Dictionary<string, string> rechargemoneyevent = new Dictionary<string, string> ();
						rechargemoneyevent ["每日充值金额"] = string.Empty + rechargeGoldNum;
						rechargemoneyevent ["每日充值玩家等级"] = myInfo.Level.ToString ();
						rechargemoneyevent ["每日充值账号"] = gameStatus.Username;
						Umeng.Analytics.Event ("RechargeMoney", rechargemoneyevent, rechargeGoldNum);
						Dictionary<string, string> rechargeuserevent = new Dictionary<string, string> ();
						rechargeuserevent ["每日充值金额"] = string.Empty + rechargeGoldNum;
						rechargeuserevent ["每日充值玩家等级"] = myInfo.Level.ToString ();
						rechargeuserevent ["每日充值账号"] = gameStatus.Username;
						Umeng.Analytics.Event ("RechargeUser", rechargeuserevent, 1);
						Umeng.GA.Pay (rechargeGoldNum, Umeng.GA.PaySource.AppStore, num);
					}
					// Tip pattern used throughout: set TipsType and dialogTips, then either remove
					// a registered DialogTipsMediator and send SHOW_TIPS, or open one with the
					// popup command.
					gameStatus.TipsType = 2;
					gameStatus.dialogTips = Common.getLocaleString("cs_VipViewMediator_260_0") + num + //您已购买
						Common.getLocaleString("cs_VipViewMediator_260_1");//金币
					if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME)) {
						Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
						SendNotification(DialogTipsMediator.SHOW_TIPS);
					} else {
						SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
					}
					break;
				// Gift-bag purchase reply. A short of 0 means success; any other value is turned
				// into the tip text with Configration.getString.
				case MSG_Define.MSG_SHOP_BUY_VIP_BAG:
					short result = dis.readShort();
					if (result == 0) {
						Dictionary<string, string> d = new Dictionary<string, string> ();
						d["游戏账号"] = gameStatus.Username;
						d["角色等级"] = myInfo.Level.ToString();
						// The event id follows the tier index: vipcount 0 logs addstatistical88,
						// and vipcount 9 logs addstatistical97.
						switch (vipcount) {
						case 0:
							Umeng.Analytics.Event ("addstatistical88", d, 1);
							break;
						case 1:
							Umeng.Analytics.Event ("addstatistical89", d, 1);
							break;
						case 2:
							Umeng.Analytics.Event ("addstatistical90", d, 1);
							break;
						case 3:
							Umeng.Analytics.Event ("addstatistical91", d, 1);
							break;
						case 4:
							Umeng.Analytics.Event ("addstatistical92", d, 1);
							break;
						case 5:
							Umeng.Analytics.Event ("addstatistical93", d, 1);
							break;
						case 6:
							Umeng.Analytics.Event ("addstatistical94", d, 1);
							break;
						case 7:
							Umeng.Analytics.Event ("addstatistical95", d, 1);
							break;
						case 8:
							Umeng.Analytics.Event ("addstatistical96", d, 1);
							break;
						case 9:
							Umeng.Analytics.Event ("addstatistical97", d, 1);
							break;
						}
						Dictionary<string, string> consumemoneyevent = new Dictionary<string, string> ();
						consumemoneyevent ["每日消费金额"] = string.Empty + vipGold[vipcount];
						consumemoneyevent ["每日消费账号"] = gameStatus.Username;
						Umeng.Analytics.Event ("ConsumeMoney", consumemoneyevent, vipGold[vipcount]);
						Umeng.GA.Buy (vipBag[vipcount].ToString (), 1, vipGold[vipcount]);
						Dictionary<string, string> consumeuserevent = new Dictionary<string, string> ();
						consumeuserevent ["每日消费金额"] = string.Empty + vipGold[vipcount];
						consumeuserevent ["每日消费账号"] = gameStatus.Username;
						Umeng.Analytics.Event ("ConsumeUser", consumeuserevent, 1);
						// Marks the shown tier as bought and locks its button with the claimed
						// label. This writes into statusVip, so it expects the status reply to
						// have filled that array first.
						statusVip[vipcount] = false;
						Debug.LogWarning("buybut[vipcount]=" + statusVip[vipcount]);
						buybut[vipcount].GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_VipViewMediator_324_0");//已领取
						buybut[vipcount].isEnabled = false;
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = Common.getLocaleString("cs_VipViewMediator_284_0");//购买成功
						if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME)) {
							Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
							SendNotification(DialogTipsMediator.SHOW_TIPS);
						} else {
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					} else {
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = Configration.getString(result);
						if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME)) {
							Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
							SendNotification(DialogTipsMediator.SHOW_TIPS);
						} else {
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					}
					break;
				// Bag-status reply: ten flags, where true means the bag can still be bought. This
				// reply is the only place statusVip is created, which enables the button handling
				// in the paging code.
				case MSG_Define.MSG_SHOP_BUY_VIP_BAG_STATUS:
					statusVip = new bool[10];
					for (int i = 0; i < 10; i++) {
						statusVip[i] = dis.readBool();
					}
					// Tiers from Vip upward are forced to true whatever the server sent. For
					// example, Vip 3 sets indexes 3 to 9, leaving only the server flags for tiers
					// 1 to 3.
					for (int i = 0; i < (10 - myInfo.Vip); i++) {
						statusVip[myInfo.Vip + i] = true;
					}
					// An available bag shows its button, greyed and disabled when the tier is not
					// reached: with Vip 3, vipcount 3 (the VIP 4 card) is disabled, while vipcount
					// 2 stays usable. A bag already bought shows the claimed label and stays
					// disabled.
					if (statusVip[vipcount]) {
						buybut[vipcount].gameObject.SetActive(true);
						if (myInfo.Vip <= vipcount) {
							buybut[vipcount].isEnabled = false;
							buybut[vipcount].GetComponentInChildren<UISprite>().color = new Color32(0xaa, 0xaa, 0xaa, 0xff);
						}
					} else {
						buybut[vipcount].GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_VipViewMediator_324_0");
						buybut[vipcount].isEnabled = false;
					}
					break;
				// SdkiTools trade reply. Button indexes "0" to "6" map to 18, 6, 30, 99, 199, 299
				// and 499, and any other index only logs without calling Pay.
				case MSG_Define.MSG_SHOP_NEWITOOLSTRADE:
					bool isresult = dis.readBool();
					Debug.LogWarning("result=" + isresult);
					if (isresult) {
						String transactionData = dis.readString();
						Debug.Log("$$$$$$$TEST$$$$$$$$$" + transactionData);
						// The build's own SDK is checked first and the generic IosSdks second.
						// When neither flag is set, the transaction string is read but nothing is
						// paid.
						if (Configration.isIOSBuilding) {
							int m = 0;
							switch (rechargeBut_num) {
								case "0":
									m = 18;
									SdkiTools.Pay1(m, transactionData);
									break;
								case "1":
									m = 6;
									SdkiTools.Pay1(m, transactionData);
									break;
								case "2":
									m = 30;
									SdkiTools.Pay1(m, transactionData);
									break;
								case "3":
									m = 99;
									SdkiTools.Pay1(m, transactionData);
									break;
								case "4":
									m = 199;
									SdkiTools.Pay1(m, transactionData);
									break;
								case "5":
									m = 299;
									SdkiTools.Pay1(m, transactionData);
									break;
								case "6":
									m = 499;
									SdkiTools.Pay1(m, transactionData);
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							Debug.Log("$$$$$$--->Num:" + transactionData);
						} else if (Configration.isSDKIOSBuilding) {
							int qian = 0;
							switch (rechargeBut_num) {
								case "0":
									qian = 18;
									IosSdks.Pay(qian, transactionData);
									break;
								case "1":
									qian = 6;
									IosSdks.Pay(qian, transactionData);
									break;
								case "2":
									qian = 30;
									IosSdks.Pay(qian, transactionData);
									break;
								case "3":
									qian = 99;
									IosSdks.Pay(qian, transactionData);
									break;
								case "4":
									qian = 199;
									IosSdks.Pay(qian, transactionData);
									break;
								case "5":
									qian = 299;
									IosSdks.Pay(qian, transactionData);
									break;
								case "6":
									qian = 499;
									IosSdks.Pay(qian, transactionData);
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							Debug.Log("$$$$$$--->Num:" + transactionData);
						} 
					} else {
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = dis.readString();
						if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME)) {
							Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
							SendNotification(DialogTipsMediator.SHOW_TIPS);
						} else {
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					}
					break;
				// ZW_91SDKutils trade reply. It also serves the "91a" Android build, which sends
				// this subtype. In that case the Android branch maps the index with the same table
				// and calls AndroidSdks.Pay after the switch.
				case MSG_Define.MSG_SHOP_NEW91IOSSTRADE: 
					bool is_91result = dis.readBool();
					Debug.LogWarning("result=" + is_91result);
					if (is_91result) {
						String transactionData = dis.readString();
						Debug.Log("$$$$$$$TEST$$$$$$$$$" + transactionData);
						if (Configration.is91IOSBuilding) {
							int m = 0;
							switch (rechargeBut_num) {
								case "0":
									m = 18;
									ZW_91SDKutils.Pay(m, transactionData);
									break;
								case "1":
									m = 6;
									ZW_91SDKutils.Pay(m, transactionData);
									break;
								case "2":
									m = 30;
									ZW_91SDKutils.Pay(m, transactionData);
									break;
								case "3":
									m = 99;
									ZW_91SDKutils.Pay(m, transactionData);
									break;
								case "4":
									m = 199;
									ZW_91SDKutils.Pay(m, transactionData);
									break;
								case "5":
									m = 299;
									ZW_91SDKutils.Pay(m, transactionData);
									break;
								case "6":
									m = 499;
									ZW_91SDKutils.Pay(m, transactionData);
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							Debug.Log("$$$$$$--->Num:" + transactionData);
						} else if (Configration.isSDKIOSBuilding) {
							int qian = 0;
							switch (rechargeBut_num) {
								case "0":
									qian = 18;
									IosSdks.Pay(qian, transactionData);
									break;
								case "1":
									qian = 6;
									IosSdks.Pay(qian, transactionData);
									break;
								case "2":
									qian = 30;
									IosSdks.Pay(qian, transactionData);
									break;
								case "3":
									qian = 99;
									IosSdks.Pay(qian, transactionData);
									break;
								case "4":
									qian = 199;
									IosSdks.Pay(qian, transactionData);
									break;
								case "5":
									qian = 299;
									IosSdks.Pay(qian, transactionData);
									break;
								case "6":
									qian = 499;
									IosSdks.Pay(qian, transactionData);
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							Debug.Log("$$$$$$--->Num:" + transactionData);
						} else if (Configration.isSDKAndroidBuilding) {
							Debug.Log("$$$$$$$$in isSDKAndroidBuilding$$$$$$$$$$!!!");
							int rmb = 0;
							switch (rechargeBut_num) {
								case "0":
									rmb = 18;
									break;
								case "1":
									rmb = 6;
									break;
								case "2":
									rmb = 30;
									break;
								case "3":
									rmb = 99;
									break;
								case "4":
									rmb = 199;
									break;
								case "5":
									rmb = 299;
									break;
								case "6":
									rmb = 499;
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							AndroidSdks.Pay(rmb, transactionData);
							Debug.Log("$$$$$$--->Num:" + transactionData);
						}
					} else {
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = dis.readString();
						if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME)) {
							Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
							SendNotification(DialogTipsMediator.SHOW_TIPS);
						} else {
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					}
					break;
				// KUAIYONGutils trade reply, with the same index-to-amount table and IosSdks
				// fallback as the handlers above.
				case MSG_Define.MSG_SHOP_KYIOSSTRADE:
					bool is_kyresult = dis.readBool();
					Debug.LogWarning("result=" + is_kyresult);
					if (is_kyresult) {
						String transactionData = dis.readString();
						Debug.Log("$$$$$$$TEST$$$$$$$$$" + transactionData);
						if (Configration.isKyIOSBuilding) {
							int m = 0;
							switch (rechargeBut_num) {
								case "0":
									m = 18;
									KUAIYONGutils.Pay(m, transactionData);
									break;
								case "1":
									m = 6;
									KUAIYONGutils.Pay(m, transactionData);
									break;
								case "2":
									m = 30;
									KUAIYONGutils.Pay(m, transactionData);
									break;
								case "3":
									m = 99;
									KUAIYONGutils.Pay(m, transactionData);
									break;
								case "4":
									m = 199;
									KUAIYONGutils.Pay(m, transactionData);
									break;
								case "5":
									m = 299;
									KUAIYONGutils.Pay(m, transactionData);
									break;
								case "6":
									m = 499;
									KUAIYONGutils.Pay(m, transactionData);
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							Debug.Log("$$$$$$--->Num:" + transactionData);
						} else if (Configration.isSDKIOSBuilding) {
							int qian = 0;
							switch (rechargeBut_num) {
								case "0":
									qian = 18;
									IosSdks.Pay(qian, transactionData);
									break;
								case "1":
									qian = 6;
									IosSdks.Pay(qian, transactionData);
									break;
								case "2":
									qian = 30;
									IosSdks.Pay(qian, transactionData);
									break;
								case "3":
									qian = 99;
									IosSdks.Pay(qian, transactionData);
									break;
								case "4":
									qian = 199;
									IosSdks.Pay(qian, transactionData);
									break;
								case "5":
									qian = 299;
									IosSdks.Pay(qian, transactionData);
									break;
								case "6":
									qian = 499;
									IosSdks.Pay(qian, transactionData);
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							Debug.Log("$$$$$$--->Num:" + transactionData);
						} 
					} else {
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = dis.readString();
						if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME)) {
							Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
							SendNotification(DialogTipsMediator.SHOW_TIPS);
						} else {
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					}
					break;
				// PP_ios trade reply, with the same index-to-amount table and IosSdks fallback.
				case MSG_Define.MSG_SHOP_PPIOSSTRADE:
					bool is_ppresult = dis.readBool();
					Debug.LogWarning("result=" + is_ppresult);
					if (is_ppresult) {
						String transactionData = dis.readString();
						Debug.Log("$$$$$$$PP$$$$$$$$$" + transactionData);
						if (Configration.isPPIOSBuilding) {
							int m = 0;
							switch (rechargeBut_num) {
								case "0":
									m = 18;
									PP_ios.Pay(m, transactionData);
									break;
								case "1":
									m = 6;
									PP_ios.Pay(m, transactionData);
									break;
								case "2":
									m = 30;
									PP_ios.Pay(m, transactionData);
									break;
								case "3":
									m = 99;
									PP_ios.Pay(m, transactionData);
									break;
								case "4":
									m = 199;
									PP_ios.Pay(m, transactionData);
									break;
								case "5":
									m = 299;
									PP_ios.Pay(m, transactionData);
									break;
								case "6":
									m = 499;
									PP_ios.Pay(m, transactionData);
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							Debug.Log("$$$$$$--->Num:" + transactionData);
						} else if (Configration.isSDKIOSBuilding) {
							int qian = 0;
							switch (rechargeBut_num) {
								case "0":
									qian = 18;
									IosSdks.Pay(qian, transactionData);
									break;
								case "1":
									qian = 6;
									IosSdks.Pay(qian, transactionData);
									break;
								case "2":
									qian = 30;
									IosSdks.Pay(qian, transactionData);
									break;
								case "3":
									qian = 99;
									IosSdks.Pay(qian, transactionData);
									break;
								case "4":
									qian = 199;
									IosSdks.Pay(qian, transactionData);
									break;
								case "5":
									qian = 299;
									IosSdks.Pay(qian, transactionData);
									break;
								case "6":
									qian = 499;
									IosSdks.Pay(qian, transactionData);
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							Debug.Log("$$$$$$--->Num:" + transactionData);
						} 
					} else {
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = dis.readString();
						if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME)) {
							Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
							SendNotification(DialogTipsMediator.SHOW_TIPS);
						} else {
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					}
					break;
				// Sdki4 trade reply, with the same index-to-amount table and IosSdks fallback.
				case MSG_Define.MSG_SHOP_I4TRADECREATE:
					bool is_i4result = dis.readBool();
					Debug.LogWarning("result=" + is_i4result);
					if (is_i4result) {
						String transactionData = dis.readString();
						Debug.Log("$$$$$$$PP$$$$$$$$$" + transactionData);
						if (Configration.isI4IOSBuilding) {
							int m = 0;
							switch (rechargeBut_num) {
								case "0":
									m = 18;
									Sdki4.Pay(m, transactionData);
									break;
								case "1":
									m = 6;
									Sdki4.Pay(m, transactionData);
									break;
								case "2":
									m = 30;
									Sdki4.Pay(m, transactionData);
									break;
								case "3":
									m = 99;
									Sdki4.Pay(m, transactionData);
									break;
								case "4":
									m = 199;
									Sdki4.Pay(m, transactionData);
									break;
								case "5":
									m = 299;
									Sdki4.Pay(m, transactionData);
									break;
								case "6":
									m = 499;
									Sdki4.Pay(m, transactionData);
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							Debug.Log("$$$$$$--->Num:" + transactionData);
						} else if (Configration.isSDKIOSBuilding) {
							int qian = 0;
							switch (rechargeBut_num) {
								case "0":
									qian = 18;
									IosSdks.Pay(qian, transactionData);
									break;
								case "1":
									qian = 6;
									IosSdks.Pay(qian, transactionData);
									break;
								case "2":
									qian = 30;
									IosSdks.Pay(qian, transactionData);
									break;
								case "3":
									qian = 99;
									IosSdks.Pay(qian, transactionData);
									break;
								case "4":
									qian = 199;
									IosSdks.Pay(qian, transactionData);
									break;
								case "5":
									qian = 299;
									IosSdks.Pay(qian, transactionData);
									break;
								case "6":
									qian = 499;
									IosSdks.Pay(qian, transactionData);
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							Debug.Log("$$$$$$--->Num:" + transactionData);
						} 
					} else {
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = dis.readString();
						if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME)) {
							Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
							SendNotification(DialogTipsMediator.SHOW_TIPS);
						} else {
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					}
					break;
				// Sdkhm trade reply, with the same index-to-amount table and IosSdks fallback.
				case MSG_Define.MSG_SHOP_HMTRADECREATE:
					bool is_hmresult = dis.readBool();
					Debug.LogWarning("result=" + is_hmresult);
					if (is_hmresult) {
						String transactionData = dis.readString();
						Debug.Log("$$$$$$$PP$$$$$$$$$" + transactionData);
						if (Configration.isHMIOSBuilding) {
							int m = 0;
							switch (rechargeBut_num) {
								case "0":
									m = 18;
									Sdkhm.Pay(m, transactionData);
									break;
								case "1":
									m = 6;
									Sdkhm.Pay(m, transactionData);
									break;
								case "2":
									m = 30;
									Sdkhm.Pay(m, transactionData);
									break;
								case "3":
									m = 99;
									Sdkhm.Pay(m, transactionData);
									break;
								case "4":
									m = 199;
									Sdkhm.Pay(m, transactionData);
									break;
								case "5":
									m = 299;
									Sdkhm.Pay(m, transactionData);
									break;
								case "6":
									m = 499;
									Sdkhm.Pay(m, transactionData);
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							Debug.Log("$$$$$$--->Num:" + transactionData);
						} else if (Configration.isSDKIOSBuilding) {
							int qian = 0;
							switch (rechargeBut_num) {
								case "0":
									qian = 18;
									IosSdks.Pay(qian, transactionData);
									break;
								case "1":
									qian = 6;
									IosSdks.Pay(qian, transactionData);
									break;
								case "2":
									qian = 30;
									IosSdks.Pay(qian, transactionData);
									break;
								case "3":
									qian = 99;
									IosSdks.Pay(qian, transactionData);
									break;
								case "4":
									qian = 199;
									IosSdks.Pay(qian, transactionData);
									break;
								case "5":
									qian = 299;
									IosSdks.Pay(qian, transactionData);
									break;
								case "6":
									qian = 499;
									IosSdks.Pay(qian, transactionData);
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							Debug.Log("$$$$$$--->Num:" + transactionData);
						} 
					} else {
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = dis.readString();
						if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME)) {
							Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
							SendNotification(DialogTipsMediator.SHOW_TIPS);
						} else {
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					}
					break;
				// Sdkiyy trade reply, with the same index-to-amount table and IosSdks fallback.
				case MSG_Define.MSG_SHOP_IYYTRADECREATE:
					bool is_iyyresult = dis.readBool();
					Debug.LogWarning("result=" + is_iyyresult);
					if (is_iyyresult) {
						String transactionData = dis.readString();
						Debug.Log("$$$$$$$PP$$$$$$$$$" + transactionData);
						if (Configration.isIYYIOSBuilding) {
							int m = 0;
							switch (rechargeBut_num) {
								case "0":
									m = 18;
									Sdkiyy.Pay(m, transactionData);
									break;
								case "1":
									m = 6;
									Sdkiyy.Pay(m, transactionData);
									break;
								case "2":
									m = 30;
									Sdkiyy.Pay(m, transactionData);
									break;
								case "3":
									m = 99;
									Sdkiyy.Pay(m, transactionData);
									break;
								case "4":
									m = 199;
									Sdkiyy.Pay(m, transactionData);
									break;
								case "5":
									m = 299;
									Sdkiyy.Pay(m, transactionData);
									break;
								case "6":
									m = 499;
									Sdkiyy.Pay(m, transactionData);
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							Debug.Log("$$$$$$--->Num:" + transactionData);
						} else if (Configration.isSDKIOSBuilding) {
							int qian = 0;
							switch (rechargeBut_num) {
								case "0":
									qian = 18;
									IosSdks.Pay(qian, transactionData);
									break;
								case "1":
									qian = 6;
									IosSdks.Pay(qian, transactionData);
									break;
								case "2":
									qian = 30;
									IosSdks.Pay(qian, transactionData);
									break;
								case "3":
									qian = 99;
									IosSdks.Pay(qian, transactionData);
									break;
								case "4":
									qian = 199;
									IosSdks.Pay(qian, transactionData);
									break;
								case "5":
									qian = 299;
									IosSdks.Pay(qian, transactionData);
									break;
								case "6":
									qian = 499;
									IosSdks.Pay(qian, transactionData);
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							Debug.Log("$$$$$$--->Num:" + transactionData);
						} 
					} else {
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = dis.readString();
						if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME)) {
							Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
							SendNotification(DialogTipsMediator.SHOW_TIPS);
						} else {
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					}
					break;
				// Sdkxy trade reply, with the same index-to-amount table and IosSdks fallback.
				case MSG_Define.MSG_SHOP_XYTRADECREATE:
					bool is_xyresult = dis.readBool();
					Debug.LogWarning("result=" + is_xyresult);
					if (is_xyresult) {
						String transactionData = dis.readString();
						Debug.Log("$$$$$$$PP$$$$$$$$$" + transactionData);
						if (Configration.isXYIOSBuilding) {
							int m = 0;
							switch (rechargeBut_num) {
								case "0":
									m = 18;
									Sdkxy.Pay(m, transactionData);
									break;
								case "1":
									m = 6;
									Sdkxy.Pay(m, transactionData);
									break;
								case "2":
									m = 30;
									Sdkxy.Pay(m, transactionData);
									break;
								case "3":
									m = 99;
									Sdkxy.Pay(m, transactionData);
									break;
								case "4":
									m = 199;
									Sdkxy.Pay(m, transactionData);
									break;
								case "5":
									m = 299;
									Sdkxy.Pay(m, transactionData);
									break;
								case "6":
									m = 499;
									Sdkxy.Pay(m, transactionData);
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							Debug.Log("$$$$$$--->Num:" + transactionData);
						} else if (Configration.isSDKIOSBuilding) {
							int qian = 0;
							switch (rechargeBut_num) {
								case "0":
									qian = 18;
									IosSdks.Pay(qian, transactionData);
									break;
								case "1":
									qian = 6;
									IosSdks.Pay(qian, transactionData);
									break;
								case "2":
									qian = 30;
									IosSdks.Pay(qian, transactionData);
									break;
								case "3":
									qian = 99;
									IosSdks.Pay(qian, transactionData);
									break;
								case "4":
									qian = 199;
									IosSdks.Pay(qian, transactionData);
									break;
								case "5":
									qian = 299;
									IosSdks.Pay(qian, transactionData);
									break;
								case "6":
									qian = 499;
									IosSdks.Pay(qian, transactionData);
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							Debug.Log("$$$$$$--->Num:" + transactionData);
						} 
					} else {
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = dis.readString();
						if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME)) {
							Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
							SendNotification(DialogTipsMediator.SHOW_TIPS);
						} else {
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					}
					break;
				// TBT_IOS trade reply, with the same index-to-amount table and IosSdks fallback.
				case MSG_Define.MSG_SHOP_TBTIOSSTRADE: 
					bool tbtresult = dis.readBool();
					Debug.LogWarning("result=" + tbtresult);
					if (tbtresult) {
						String transactionData = dis.readString();
						Debug.Log("$$$$$$$TBT$$$$$$$$$" + transactionData);
						if (Configration.isTBTIOSBuilding) {
							int m = 0;
							switch (rechargeBut_num) {
								case "0":
									m = 18;
									TBT_IOS.Pay(m, transactionData);
									break;
								case "1":
									m = 6;
									TBT_IOS.Pay(m, transactionData);
									break;
								case "2":
									m = 30;
									TBT_IOS.Pay(m, transactionData);
									break;
								case "3":
									m = 99;
									TBT_IOS.Pay(m, transactionData);
									break;
								case "4":
									m = 199;
									TBT_IOS.Pay(m, transactionData);
									break;
								case "5":
									m = 299;
									TBT_IOS.Pay(m, transactionData);
									break;
								case "6":
									m = 499;
									TBT_IOS.Pay(m, transactionData);
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							Debug.Log("$$$$$$--->Num:" + transactionData);
						} else if (Configration.isSDKIOSBuilding) {
							int qian = 0;
							switch (rechargeBut_num) {
								case "0":
									qian = 18;
									IosSdks.Pay(qian, transactionData);
									break;
								case "1":
									qian = 6;
									IosSdks.Pay(qian, transactionData);
									break;
								case "2":
									qian = 30;
									IosSdks.Pay(qian, transactionData);
									break;
								case "3":
									qian = 99;
									IosSdks.Pay(qian, transactionData);
									break;
								case "4":
									qian = 199;
									IosSdks.Pay(qian, transactionData);
									break;
								case "5":
									qian = 299;
									IosSdks.Pay(qian, transactionData);
									break;
								case "6":
									qian = 499;
									IosSdks.Pay(qian, transactionData);
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							Debug.Log("$$$$$$--->Num:" + transactionData);
						} 
					} else {
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = dis.readString();
						if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME)) {
							Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
							SendNotification(DialogTipsMediator.SHOW_TIPS);
						} else {
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					}
					break;
				// DL_ios trade reply, with the same index-to-amount table and IosSdks fallback.
				// The "dj" iOS SDK name also sends this subtype.
				case MSG_Define.MSG_SHOP_DLIOSSTRADE: 
					bool dlresult = dis.readBool();
					Debug.LogWarning("result=" + dlresult);
					if (dlresult) {
						String transactionData = dis.readString();
						Debug.Log("$$$$$$$TEST$$$$$$$$$" + transactionData);
						if (Configration.isDLIOSBuilding) {
							int m = 0;
							switch (rechargeBut_num) {
								case "0":
									m = 18;
									DL_ios.Pay(m, transactionData);
									break;
								case "1":
									m = 6;
									DL_ios.Pay(m, transactionData);
									break;
								case "2":
									m = 30;
									DL_ios.Pay(m, transactionData);
									break;
								case "3":
									m = 99;
									DL_ios.Pay(m, transactionData);
									break;
								case "4":
									m = 199;
									DL_ios.Pay(m, transactionData);
									break;
								case "5":
									m = 299;
									DL_ios.Pay(m, transactionData);
									break;
								case "6":
									m = 499;
									DL_ios.Pay(m, transactionData);
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							Debug.Log("$$$$$$--->Num:" + transactionData);
						} else if (Configration.isSDKIOSBuilding) {
							int qian = 0;
							switch (rechargeBut_num) {
								case "0":
									qian = 18;
									IosSdks.Pay(qian, transactionData);
									break;
								case "1":
									qian = 6;
									IosSdks.Pay(qian, transactionData);
									break;
								case "2":
									qian = 30;
									IosSdks.Pay(qian, transactionData);
									break;
								case "3":
									qian = 99;
									IosSdks.Pay(qian, transactionData);
									break;
								case "4":
									qian = 199;
									IosSdks.Pay(qian, transactionData);
									break;
								case "5":
									qian = 299;
									IosSdks.Pay(qian, transactionData);
									break;
								case "6":
									qian = 499;
									IosSdks.Pay(qian, transactionData);
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							Debug.Log("$$$$$$--->Num:" + transactionData);
						} 
					} else {
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = dis.readString();
						if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME)) {
							Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
							SendNotification(DialogTipsMediator.SHOW_TIPS);
						} else {
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					}
					break;
				// Three subtypes share one handler that pays only through IosSdks. They are sent
				// by the isSDKIOSBuilding branch of OnClick for the "uc" and "meishi" SDK names
				// and by no other branch shown.
				case MSG_Define.MSG_SHOP_IOSSTRADE:
				case MSG_Define.MSG_SHOP_UCIOSSTRADE:
				case MSG_Define.MSG_SHOP_MEISHIIOSTRADECREATE:
					bool issdkiosresult = dis.readBool();
					Debug.LogWarning("result=" + issdkiosresult);
					if (issdkiosresult) {
						String transactionData = dis.readString();
						Debug.Log("$$$$$$$TEST$$$$$$$$$" + transactionData);
						if (Configration.isSDKIOSBuilding) {
							int m = 0;
							switch (rechargeBut_num) {
								case "0":
									m = 18;
									IosSdks.Pay(m, transactionData);
									break;
								case "1":
									m = 6;
									IosSdks.Pay(m, transactionData);
									break;
								case "2":
									m = 30;
									IosSdks.Pay(m, transactionData);
									break;
								case "3":
									m = 99;
									IosSdks.Pay(m, transactionData);
									break;
								case "4":
									m = 199;
									IosSdks.Pay(m, transactionData);
									break;
								case "5":
									m = 299;
									IosSdks.Pay(m, transactionData);
									break;
								case "6":
									m = 499;
									IosSdks.Pay(m, transactionData);
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							Debug.Log("$$$$$$--->Num:" + transactionData);
						} 
					} else {
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = dis.readString();
						if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME)) {
							Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
							SendNotification(DialogTipsMediator.SHOW_TIPS);
						} else {
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					}
					break;
				// Every Android trade subtype except the 360 one shares this handler. The amount
				// comes from the same index table, and AndroidSdks.Pay is called after the switch.
				case MSG_Define.MSG_SHOP_DJANDROIDSTRADE:
				case MSG_Define.MSG_SHOP_UCANDROIDSTRADE:
				case MSG_Define.MSG_SHOP_APPCHINACREATE:
				case MSG_Define.MSG_SHOP_GFTRADECREATE:
				case MSG_Define.MSG_SHOP_ANZHITRADECREATE:
				case MSG_Define.MSG_SHOP_WANDOUJIATRADECREATE:
				case MSG_Define.MSG_SHOP_OPPOTRADECREATE:
				case MSG_Define.MSG_SHOP_XIAOMITRADECREAT:
				case MSG_Define.MSG_SHOP_MEISHIANDROIDSTRADECREATE:
				case MSG_Define.MSG_SHOP_HUAWEITRADECREATE:
				case MSG_Define.MSG_SHOP_DCTRADECREATE:
				case MSG_Define.MSG_SHOP_49TRADECREATE:
				case MSG_Define.MSG_SHOP_SYTRADECREATE:
				case MSG_Define.MSG_SHOP_37WANTRADECREATE:
				case MSG_Define.MSG_SHOP_MUMAYITRADECREATE:
				case MSG_Define.MSG_SHOP_BAORUANTRADECREATE:
				case MSG_Define.MSG_SHOP_ANFANTRADECREATE:
				case MSG_Define.MSG_SHOP_LEWANDOUTRADECREATE:
				case MSG_Define.MSG_SHOP_MUZHIWANTRADECREATE:
				case MSG_Define.MSG_SHOP_QIXIAZITRADECREATE:
				case MSG_Define.MSG_SHOP_PKPKTRADECREATE:
				case MSG_Define.MSG_SHOP_MPKTRADECREATE:
				case MSG_Define.MSG_SHOP_KNBYTRADECREATE:
				case MSG_Define.MSG_SHOP_TCLTRADECREATE:
				case MSG_Define.MSG_SHOP_SKMPTRADECREATE:
				case MSG_Define.MSG_SHOP_YYBTRADECREATE:
				case MSG_Define.MSG_SHOP_ANDROIDSTRADE:
					bool issdkandroidresult = dis.readBool();
					Debug.LogWarning("result=" + issdkandroidresult);
					if (issdkandroidresult) {
						String transactionData = dis.readString();
						Debug.Log("$$$$$$$TEST A$$$$$$$$$" + transactionData);
						if (Configration.isSDKAndroidBuilding) {
							int m = 0;
							switch (rechargeBut_num) {
								case "0":
									m = 18;
									break;
								case "1":
									m = 6;
									break;
								case "2":
									m = 30;
									break;
								case "3":
									m = 99;
									break;
								case "4":
									m = 199;
									break;
								case "5":
									m = 299;
									break;
								case "6":
									m = 499;
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							AndroidSdks.Pay(m, transactionData);
						}
					} else {
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = dis.readString();
						if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME)) {
							Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
							SendNotification(DialogTipsMediator.SHOW_TIPS);
						} else {
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					}
					break;
				// 360 trade reply. It uses the same amount table as the other Android handlers,
				// but passes an extra string to Pay.
				case MSG_Define.MSG_SHOP_360TRADECREATE:
					bool is360androidresult = dis.readBool();
					Debug.LogWarning("result=" + is360androidresult);
					if (is360androidresult) {
						String transactionData = dis.readString();
						Debug.Log("$$$$$$$TEST A$$$$$$$$$" + transactionData);
						if (Configration.isSDKAndroidBuilding) {
							int rmb = 0;
							switch (rechargeBut_num) {
								case "0":
									rmb = 18;
									break;
								case "1":
									rmb = 6;
									break;
								case "2":
									rmb = 30;
									break;
								case "3":
									rmb = 99;
									break;
								case "4":
									rmb = 199;
									break;
								case "5":
									rmb = 299;
									break;
								case "6":
									rmb = 499;
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
							Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>360 payN = " + rmb);
							Debug.LogError("Userid = " + myInfo.Userid);
							Debug.LogError("Uuid = " + gameStatus.Uuid);
							Debug.LogError("Username = " + gameStatus.Username);
							// The extra argument joins the user id, UUID and username with '&'.
							AndroidSdks.Pay(rmb, transactionData, myInfo.Userid + "&" + gameStatus.Uuid + "&" + gameStatus.Username);
						}
					} else {
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = dis.readString();
						if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME)) {
							Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
							SendNotification(DialogTipsMediator.SHOW_TIPS);
						} else {
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					}
					break;
				// App Store trade reply. It differs from the other tables for indexes 3 to 6,
				// which use 98, 198, 298 and 488, the values of AppStoreBuildingmoney at the same
				// rows.
				case MSG_Define.MSG_SHOP_APPSTORESTRADE_CREATE:
					Debug.Log("$$$$$$$$MSG_Define.MSG_SHOP_APPSTORESTRADE_CREATE:$$$$$$$$$$!!!");
					bool isappstoreresult = dis.readBool();
					Debug.LogWarning("result=" + isappstoreresult);
					if (isappstoreresult) {
						String transactionData = dis.readString();
						if (Configration.isAppStoreBuilding) {
							int m = 0;
							switch (rechargeBut_num) {
								case "0":
									m = 18;
									AppStore.Pay(m, transactionData);
									break;
								case "1":
									m = 6;
									AppStore.Pay(m, transactionData);
									break;
								case "2":
									m = 30;
									AppStore.Pay(m, transactionData);
									break;
								case "3":
									m = 98;
									AppStore.Pay(m, transactionData);
									break;
								case "4":
									m = 198;
									AppStore.Pay(m, transactionData);
									break;
								case "5":
									m = 298;
									AppStore.Pay(m, transactionData);
									break;
								case "6":
									m = 488;
									AppStore.Pay(m, transactionData);
									break;
								default:
									Debug.Log("$$$$$$$$ERROR$$$$$$$$$$!!!");
									break;
							}
						} 
					} else {
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = dis.readString();
						if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME)) {
							Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
							SendNotification(DialogTipsMediator.SHOW_TIPS);
						} else {
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					}
					break;
				// Verification replies are only logged.
				case MSG_Define.MSG_SHOP_APPSTORESTRADE_VERIFY:
					Debug.Log("^^^^^^^^^^^^in MSG_SHOP_APPSTORESTRADE_VERIFY^^^^^^^^^^!!");
					break;
				// Gold-card status reply. A deadline of 0 leaves the recharge buttons as they are,
				// and so does a deadline that is not later than today.
				case MSG_Define.MSG_SHOP_GOLDCARD_DEADLINE:
					int datanum = dis.readInt();
					Debug.LogWarning("datanum=" + datanum);
					if (datanum != 0) {
						Debug.LogWarning("日期:" + ((System.DateTime.Now.Year % 2000) * 10000 + System.DateTime.Now.Month * 100 + System.DateTime.Now.Day));
						// Today is encoded as two-digit year * 10000 + month * 100 + day, so month
						// 3 and day 7 add 307. The status byte is read only while this value is
						// below the deadline.
						if ((System.DateTime.Now.Year % 2000) * 10000 + System.DateTime.Now.Month * 100 + System.DateTime.Now.Day < datanum) {
							byte status = dis.readByte();
							Debug.LogWarning("status=" + status);
							// Status 0 changes nothing. Statuses 1 to 3 rename rechargebut_0 to
							// "vip_goldcard", so later clicks reach the gold-card case in OnClick
							// instead of starting a trade; status 1 keeps it usable, and 2 and 3
							// disable it with different labels.
							if (status == 0) {
								
							} else if (status == 1) {
								vipView.getImageButton("rechargebut_0").name = "vip_goldcard";
								vipView.getImageButton("rechargebut_0").GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_VipViewMediator_1177_0");//领取周卡
							} else if (status == 2) {
								vipView.getImageButton("rechargebut_0").name = "vip_goldcard";
								vipView.getImageButton("rechargebut_0").isEnabled = false;
								vipView.getImageButton("rechargebut_0").GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_VipViewMediator_1183_0");//已领取
							} else if (status == 3) {
								vipView.getImageButton("rechargebut_0").name = "vip_goldcard";
								vipView.getImageButton("rechargebut_0").isEnabled = false;
								vipView.getImageButton("rechargebut_0").GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_VipViewMediator_1695_0");
							}
						}
					}
					break;
				// Gold-card claim reply. A short of 0 means success: the button is locked as
				// claimed and the granted amount follows in the same reply.
				case MSG_Define.MSG_SHOP_GOLDCARD_GETGOLD:
					short isReceive = dis.readShort();
					if (isReceive == 0) {
						vipView.getImageButton("rechargebut_0").name = "vip_goldcard";
						vipView.getImageButton("rechargebut_0").isEnabled = false;
						vipView.getImageButton("rechargebut_0").GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_VipViewMediator_1183_0");//已领取
						// This read must come after the status short; a failure reply carries an
						// error string here instead.
						int gold = dis.readNumber();
						Debug.LogWarning("钻石数" + gold);
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = Common.getLocaleString("cs_VipViewMediator_1202_0") + gold + Common.getLocaleString("cs_VipViewMediator_1202_1");//领取成功 赠送钻石
						if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME)) {
							Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
							SendNotification(DialogTipsMediator.SHOW_TIPS);
						} else {
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					} else {
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = dis.readString();
						if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME)) {
							Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
							SendNotification(DialogTipsMediator.SHOW_TIPS);
						} else {
							SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
					}
					break;
			}
		}
		/// <summary>
		/// Handles the insufficient-gold dialog opened by Buy. "tovip" switches back to the
		/// recharge list and asks for the gold-card deadline again, the same as the vipbutton_1
		/// click without its event.
		/// </summary>
		public override void OnDialogResult(string result) {
			string[] param = result.Split('_');
			base.OnDialogResult(result);
			if (result.Equals("tovip")) {
				Message msg = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_GOLDCARD_DEADLINE);
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
				titleImg.spriteName = "title_0";
				titleImg.MakePixelPerfect();
				vipButton_0.gameObject.SetActive(true);
				vipButton_1.gameObject.SetActive(false);
				rechargelistg.SetActive(true);
				vipalllistg.SetActive(false);
			}
		}
		/// <summary>
		/// Routes clicks by the sender's GameObject name. Names that have no case of their own are
		/// split on '_' so that recharge buttons can be recognised by the "rechargebut" prefix.
		/// </summary>
		public override void OnClick(GameObject sender) {
			base.OnClick(sender);
			string[] param = sender.name.Split('_');
			switch (sender.name) {
				// Next tier: hides the current pair and shows the next one, stopping at the last
				// tier. With ten tiers, vipcount 9 does nothing.
				case "right_vip":
					if (vipcount < viplistnum - 1) {
						viplistg[vipcount].SetActive(false);
						viplistlabg[vipcount].SetActive(false);
						vipcount += 1;
						viplistg[vipcount].SetActive(true);
						viplistlabg[vipcount].SetActive(true);
						// Before the status reply has arrived, paging only swaps the pages and
						// leaves the Buy button as built.
						if (statusVip == null) {
							break;
						}
						Debug.LogWarning("status=" + statusVip[vipcount]);
						// Same button rules as the status reply: available bags show a button that
						// is greyed while the tier is not reached, and bought bags show the
						// claimed label.
						if (statusVip[vipcount]) {
							buybut[vipcount].gameObject.SetActive(true);
							if (myInfo.Vip <= vipcount) {
								buybut[vipcount].isEnabled = false;
								buybut[vipcount].GetComponentInChildren<UISprite>().color = new Color32(0xaa, 0xaa, 0xaa, 0xff);
							}
						} else {
							buybut[vipcount].GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_VipViewMediator_324_0");
							buybut[vipcount].isEnabled = false;
						}
					}
					break;
				// Previous tier: mirrors right_vip and stops at index 0.
				case "left_vip":
					if (vipcount > 0) {
						viplistg[vipcount].SetActive(false);
						viplistlabg[vipcount].SetActive(false);
						vipcount -= 1;
						viplistg[vipcount].SetActive(true);
						viplistlabg[vipcount].SetActive(true);
						if (statusVip == null) {
							break;
						}
						Debug.LogWarning("status=" + statusVip[vipcount]);
						if (statusVip[vipcount]) {
							buybut[vipcount].gameObject.SetActive(true);
							if (myInfo.Vip <= vipcount) {
								buybut[vipcount].isEnabled = false;
								buybut[vipcount].GetComponentInChildren<UISprite>().color = new Color32(0xaa, 0xaa, 0xaa, 0xff);
							}
						} else {
							buybut[vipcount].GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_VipViewMediator_324_0");
							buybut[vipcount].isEnabled = false;
						}
					}
					break;
				// Opens the gift-bag panel. It logs two Umeng events, asks for fresh bag status
				// and resets the shown pair and vipcount to the player's own tier, as in the
				// initial build.
				case "vipbutton_0":
					Dictionary<string, string> d = new Dictionary<string, string> ();
					d["游戏账号"] = gameStatus.Username;
					d["玩家等级"] = string.Empty + myInfo.Level;
					Umeng.Analytics.Event ("addstatistical87", d, 1);
					Dictionary<string, string> d1 = new Dictionary<string, string> ();
					d1 ["点击VIP"] = "查看VIP";
					d1 ["点击VIP帐号"] = gameStatus.Username;
					Umeng.Analytics.Event ("ChickVIPLook", d1, 1);
					Message msg = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_BUY_VIP_BAG_STATUS);
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
					titleImg.spriteName = "title_1";
					titleImg.MakePixelPerfect();
					vipButton_0.gameObject.SetActive(false);
					vipButton_1.gameObject.SetActive(true);
					rechargelistg.SetActive(false);
					vipalllistg.SetActive(true);
					for (int i = 0; i < viplistnum; i++) {
						if (myInfo.Vip != 0) {
							if (i == (myInfo.Vip - 1)) {
								viplistg[i].SetActive(true);
								viplistlabg[i].SetActive(true);
							} else {
								viplistg[i].SetActive(false);
								viplistlabg[i].SetActive(false);
							}
						} else {
							if (i == 0) {
								viplistg[i].SetActive(true);
								viplistlabg[i].SetActive(true);
							} else {
								viplistg[i].SetActive(false);
								viplistlabg[i].SetActive(false);
							}
						}
					}
					if (myInfo.Vip != 0) {
						vipcount = (byte)(myInfo.Vip - 1);
					} else {
						vipcount = (byte)0;
					}
					break;
				// Returns to the recharge list and asks again for the gold-card deadline, whose
				// reply may turn rechargebut_0 into the claim button.
				case "vipbutton_1":
					Dictionary<string, string> d2 = new Dictionary<string, string> ();
					d2["游戏账号"] = gameStatus.Username;
					d2["玩家等级"] = string.Empty + myInfo.Level;
					Umeng.Analytics.Event ("addstatistical98", d2, 1);
					Message msg1 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_GOLDCARD_DEADLINE);
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg1;
					titleImg.spriteName = "title_0";
					titleImg.MakePixelPerfect();
					vipButton_0.gameObject.SetActive(true);
					vipButton_1.gameObject.SetActive(false);
					rechargelistg.SetActive(true);
					vipalllistg.SetActive(false);
					break;
				// Buys the bag of the tier on screen. The price check uses vipGold[vipcount]
				// against the player's gold.
				case "Buy":
					if (myInfo.Gold < vipGold[vipcount]) {
						// Too little gold opens a Yes/No dialog whose results are "tovip" and
						// "cancel", delivered back through eventDispatcher to OnDialogResult.
						SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_SoldierMenuMediator_1344_0"), Common.getLocaleString("cs_VipViewMediator_1892_0"), new string[] {"tovip", "cancel"}));
					} else {
						// The request carries only the tier index as one byte, and the reply is
						// handled in the MSG_SHOP_BUY_VIP_BAG case.
						Message msg2 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_BUY_VIP_BAG);
						msg2.writeByte(vipcount);
						Debug.LogWarning("vipcount=" + vipcount);
						Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg2;
					}
					break;
				// Reached only after the deadline reply has renamed rechargebut_0. It sends the
				// claim request handled by the MSG_SHOP_GOLDCARD_GETGOLD case.
				case "vip_goldcard":
					Debug.LogWarning("周卡领取");
					Message msg3 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_GOLDCARD_GETGOLD);
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg3;
					break;
				// Closing logs an event, removes this mediator, and shows the hall VIP button once
				// the player has recharge progress.
				case "closeDialog":
					Dictionary<string, string> d4 = new Dictionary<string, string> ();
					d4["游戏账号"] = gameStatus.Username;
					d4["玩家等级"] = string.Empty + myInfo.Level;
					Umeng.Analytics.Event ("addstatistical100", d4, 1);
					Facade.RemoveMediator(VipViewMediator.MEDIATOR_NAME);
					if (myInfo.VipPercent > 0) {
						SendNotification(GameHallButtonMediator.SHOW_VIPBUTTON);
					}
					if (Facade.HasMediator(MyStatusMediator.MEDIATOR_NAME)) {
						SendNotification(MyStatusMediator.SHOW_MYCOMBAT);
					}
					if (!Facade.HasMediator(SearchDialogMediator.MEDIATOR_NAME) && !Facade.HasMediator(GameHallMediator.MEDIATOR_NAME)) {
						SendNotification("CMD_PopupMenuCommand", typeof(GameHallMediator));
					}
					// If the game hall is not registered, it is opened through the popup command;
					// otherwise the soldier-menu closing notification is sent.
					if (!Facade.HasMediator(GameHallMediator.MEDIATOR_NAME)) {
						SendNotification("CMD_PopupMenuCommand", typeof(GameHallMediator));
					} else {
						SendNotification(NotificationDefine.NOTIFICATION_SOLDIERMENU_CLOSING);
					}
					break;
				default:
					if (param[0].Equals("rechargebut")) {
						// Build flags are tested in a fixed order and the first true one decides
						// the request. Every branch except CMCC stores the button suffix in
						// rechargeBut_num first, since the reply handlers read it to choose the
						// amount.
						if (Configration.isAppStoreBuilding) {
							// The suffix after "rechargebut_" must parse as a byte. For non-CMCC
							// layouts it is column 3 of the payment row, sent as the single
							// payload byte.
							byte j = byte.Parse(param[1]);
							rechargeBut_num = param[1];
							Message msg4_1 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_APPSTORESTRADE_CREATE);
							msg4_1.writeByte(j);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg4_1;
							SendNotification(LoadingMediator.SHOW_LOADING);
							Debug.Log("%%%%%%%%%%%%%%%%%%%%IN isAppStoreBuilding!!!!!!!!!!");
						} else if (Configration.isCMCCBuilding) {
							billingID = int.Parse(param[1]);
							Message msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_CHINAMOBILE_CHARGE);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg4;
		
						} else if (Configration.isIOSBuilding) {
							byte j = byte.Parse(param[1]);
							rechargeBut_num = param[1];
							Message msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_NEWITOOLSTRADE);
							msg4.writeByte(j);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg4;
							Debug.Log("%%%%%%%%%%%%%%%%%%%%IN IOS!!!!!!!!!!");
						} else if (Configration.is91IOSBuilding) {
							byte j = byte.Parse(param[1]);
							rechargeBut_num = param[1];
							Message msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_NEW91IOSSTRADE);
							msg4.writeByte(j);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg4;
							Debug.Log("%%%%%%%%%%%%%%%%%%%%IN 91IOS!!!!!!!!!!");
						} else if (Configration.isKyIOSBuilding) {
							byte j = byte.Parse(param[1]);
							rechargeBut_num = param[1];
							Message msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_KYIOSSTRADE);
							msg4.writeByte(j);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg4;
							Debug.Log("%%%%%%%%%%%%%%%%%%%%IN KYIOS!!!!!!!!!!");
						} else if (Configration.isPPIOSBuilding) {
							byte j = byte.Parse(param[1]);
							rechargeBut_num = param[1];
							Message msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_PPIOSSTRADE);
							msg4.writeByte(j);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg4;
							Debug.Log("%%%%%%%%%%%%%%%%%%%%IN PPIOS!!!!!!!!!!");
						} else if (Configration.isI4IOSBuilding) {
							byte j = byte.Parse(param[1]);
							rechargeBut_num = param[1];
							Message msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_I4TRADECREATE);
							msg4.writeByte(j);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg4;
							Debug.Log("%%%%%%%%%%%%%%%%%%%%IN PPIOS!!!!!!!!!!");
						} else if (Configration.isHMIOSBuilding) {
							byte j = byte.Parse(param[1]);
							rechargeBut_num = param[1];
							Message msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_HMTRADECREATE);
							msg4.writeByte(j);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg4;
							Debug.Log("%%%%%%%%%%%%%%%%%%%%IN PPIOS!!!!!!!!!!");
						} else if (Configration.isIYYIOSBuilding) {
							byte j = byte.Parse(param[1]);
							rechargeBut_num = param[1];
							Message msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_IYYTRADECREATE);
							msg4.writeByte(j);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg4;
							Debug.Log("%%%%%%%%%%%%%%%%%%%%IN PPIOS!!!!!!!!!!");
						} else if (Configration.isXYIOSBuilding) {
							byte j = byte.Parse(param[1]);
							rechargeBut_num = param[1];
							Message msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_XYTRADECREATE);
							msg4.writeByte(j);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg4;
							Debug.Log("%%%%%%%%%%%%%%%%%%%%IN PPIOS!!!!!!!!!!");
						} else if (Configration.isTBTIOSBuilding) {
							byte j = byte.Parse(param[1]);
							rechargeBut_num = param[1];
							Message msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_TBTIOSSTRADE);
							msg4.writeByte(j);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg4;
							Debug.Log("%%%%%%%%%%%%%%%%%%%%IN TBTIOS!!!!!!!!!!");
						} else if (Configration.isDLIOSBuilding) {
							byte j = byte.Parse(param[1]);
							rechargeBut_num = param[1];
							Message msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_DLIOSSTRADE);
							msg4.writeByte(j);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg4;
							Debug.Log("%%%%%%%%%%%%%%%%%%%%IN DLIOS!!!!!!!!!!");
						} else if (Configration.isSDKIOSBuilding) {
							byte j = byte.Parse(param[1]);
							rechargeBut_num = param[1];
							Message msg4;
							switch(Configration.sdkName) {
								case "itools":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_NEWITOOLSTRADE);
									break;
								case "91":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_NEW91IOSSTRADE);
									break;
								case "ky":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_KYIOSSTRADE);
									break;
								case "pp":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_PPIOSSTRADE);
									break;
								case "i4":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_I4TRADECREATE);
									break;
								case "hm":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_HMTRADECREATE);
									break;
								case "iyingyong":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_IYYTRADECREATE);
									break;
								case "xy":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_XYTRADECREATE);
									break;
								case "dj":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_DLIOSSTRADE);
									break;
								case "tongbu":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_TBTIOSSTRADE);
									break;
								case "uc":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_UCIOSSTRADE);
									break;
								case "meishi":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_MEISHIIOSTRADECREATE);
									break;
								default:
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_NEWITOOLSTRADE);
									break;
							}
							msg4.writeByte(j);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg4;
							Debug.Log("%%%%%%%%%%%%%%%%%%%%IN IOS!!!!!!!!!!");
						} else if (Configration.isSDKAndroidBuilding) {
							byte j = byte.Parse(param[1]);
							rechargeBut_num = param[1];
							Message msg4;
							switch(Configration.sdkName) {
								case "91a":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_NEW91IOSSTRADE);
									Debug.Log("%%%%%%%%%%%%%%%%%%%%IN ANDROID!!!!!!!!!!@@@@in 91a@@");
									break;
								case "uca":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_UCANDROIDSTRADE);
									Debug.Log("%%%%%%%%%%%%%%%%%%%%IN ANDROID!!!!!!!!!!@@@@in uca@@");
									break;
								case "gfa":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_GFTRADECREATE);
									Debug.Log("%%%%%%%%%%%%%%%%%%%%IN ANDROID!!!!!!!!!!@@@@in gfa@@");
									break;
								case "dja":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_DJANDROIDSTRADE);
									Debug.Log("%%%%%%%%%%%%%%%%%%%%IN ANDROID!!!!!!!!!!@@@@in dja@@");
									break;
								case "yyha":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_APPCHINACREATE);
									Debug.Log("%%%%%%%%%%%%%%%%%%%%IN ANDROID!!!!!!!!!!@@@@in yyha@@");
									break;
								case "anzhia":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_ANZHITRADECREATE);
									Debug.Log("%%%%%%%%%%%%%%%%%%%%IN ANDROID!!!!!!!!!!@@@@in anzhia@@");
									break;
								case "meishi":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_MEISHIANDROIDSTRADECREATE);
									Debug.Log("%%%%%%%%%%%%%%%%%%%%IN ANDROID!!!!!!!!!!@@@@in meishia@@");
									break;
								case "360a":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_360TRADECREATE);
									Debug.Log("%%%%%%%%%%%%%%%%%%%%IN ANDROID!!!!!!!!!!@@@@in 360a@@");
									break;
								case "xiaomia":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_XIAOMITRADECREAT);
									Debug.Log("%%%%%%%%%%%%%%%%%%%%IN ANDROID!!!!!!!!!!@@@@in xiaomia@@");
									break;
								case "oppoa":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_OPPOTRADECREATE);
									Debug.Log("%%%%%%%%%%%%%%%%%%%%IN ANDROID!!!!!!!!!!@@@@in oppoa@@");
									break;
								case "huawei":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_HUAWEITRADECREATE);
									break;
								case "wdja":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_WANDOUJIATRADECREATE);
									break;
								case "dc":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_DCTRADECREATE);
									break;
								case "49":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_49TRADECREATE);
									break;
								case "sy":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_SYTRADECREATE);
									break;
								case "37w":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_37WANTRADECREATE);
									break;
								case "mmy":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_MUMAYITRADECREATE);
									break;
								case "br":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_BAORUANTRADECREATE);
									break;
								case "af":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_ANFANTRADECREATE);
									break;
								case "lwd":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_LEWANDOUTRADECREATE);
									break;
								case "mzw":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_MUZHIWANTRADECREATE);
									break;
								case "qxz":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_QIXIAZITRADECREATE);
									break;
								case "pkpk":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_PKPKTRADECREATE);
									break;
								case "mpk":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_MPKTRADECREATE);
									break;
								case "knby":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_KNBYTRADECREATE);
									break;
								case "tcl":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_TCLTRADECREATE);
									break;
								case "skmp":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_SKMPTRADECREATE);
									break;
								case "yyb":
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_YYBTRADECREATE);
									break;
								default:
									msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_NEWITOOLSTRADE);
									break;
							}
							msg4.writeByte(j);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg4;
							Debug.Log("%%%%%%%%%%%%%%%%%%%%IN ANDROID!!!!!!!!!!");
						} else {
							UmengIndex = byte.Parse (param [1]);
							byte j = byte.Parse(param[1]);
							Message msg4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_NEWITOOLSTRADE);
							msg4.writeByte(j);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg4;
						}
					}
					break;
			}
		}
	}
}
