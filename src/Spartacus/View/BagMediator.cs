/*
 * Runs the inventory screen as a PureMVC mediator. It builds a paged NGUI grid of bag slots from
 * the player's equipment map, switches between four main tabs and their sub-tabs, and opens
 * detail, shop, smithy or world-map screens when the player clicks. Server replies arrive as
 * MSG_HALL and MSG_SOLDIER byte buffers, read through the shared DataInputStream. Equipment
 * notifications either rebuild a category grid or patch a single slot, depending on childType.
 * Slot GameObject names carry the item type, id and position in hex, and OnClick parses them back;
 * swipes are detected between OnDrag and the OnPress release, tween the grid by one page, and
 * OnObjectTweenOver finishes the page change.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.ui;
using System.Xml;
using Assets.valdaren.framework.Net;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.View.Component;

namespace Assets.valdaren.Spartacus.View
{
	/// <summary>
	/// All view state lives in fields, so every handler reads and updates the same childType,
	/// jumpType, page counters and grid; every widget comes from the BagView built in the
	/// constructor.
	/// </summary>
	class BagMediator :ValdarenMediator
	{
		/// <summary>
		/// Hides the base constant with new, so Facade.RemoveMediator(MEDIATOR_NAME) inside OnClick
		/// closes this screen.
		/// </summary>
		public new const string MEDIATOR_NAME = "MEDIATOR_BagMediator";
		public const string BUT_SELL = "BUT_SELL";
		public const string BUT_USER = "BUT_USER";
		public const string USE_EXP = "USE_EXP";
		
		/// <summary>
		/// Filled by showCategoryEquip and showCategoryItem with the entries of the current
		/// category, and set to null at the start of each rebuild; its length drives the page
		/// count.
		/// </summary>
		public  Equipment[] categoryEquip;   //用于类别显示是当前类别的所有装备
		private MyInfoVo myInfo;
		private GameStatusVO gamestatus;
		public  BagView bagView;
		private GameObject bagDialogg;
		private GameObject allbagListg;
		private FGrid bagGrid;
		private UISprite leftarrowUI;
		private UISprite rightarrowUI;
		private UILabel pagelabel;
		/// <summary>
		/// Record for the All tab, one entry per slot index 0 to 74, written by addItemAt and
		/// cleared by removeItemAt; the category methods never touch it, which is why handlers
		/// search it only when childType is 3.
		/// </summary>
		private Item[] items = new Item[75];
		private UILabel labMoney;
		private UILabel labGold;
		private UILabel labSoul;
		private UILabel jumpSmithLabel;
		private UILabel jumpShopLabel;
		private UILabel jumpWorldLabel;
		
		//排序数据
		private string sname = "zzzzzzzzzzzzzzzzzzzzzzzzzz";
		
		//拖动滑动数据
		private Vector2 dragMoveV1 = new Vector2 ();
		/// <summary>
		/// dragMoveV1 holds the pointer position captured on the first OnDrag event of a gesture
		/// and dragMoveV2 the position at release; only their x difference is compared.
		/// </summary>
		private Vector2 dragMoveV2 = new Vector2 ();
		/// <summary>
		/// isDrag and dragCount make OnDrag record the start point once per gesture;
		/// onBagBoxDragMove resets both on release.
		/// </summary>
		private bool isDrag = false;
		private int dragCount = 0;
		/// <summary>
		/// Set only when a drag has started, so a plain tap never turns a page; cleared after each
		/// release is evaluated.
		/// </summary>
		private bool isDragMove = false;
		/// <summary>
		/// True while a page tween runs; OnPress ignores input until OnObjectTweenOver clears it,
		/// so a second swipe cannot start mid-animation.
		/// </summary>
		private bool isOnDrag = false;
		/// <summary>
		/// Direction of the page tween in progress; OnObjectTweenOver finishes the page change for
		/// LEFT, RIGHT or NONE and then resets it to NONE.
		/// </summary>
		private DragVO.DragDirection dragDirection = DragVO.DragDirection.NONE;
		
		
		//当前选择装备得属性
		private GameObject selectItemObj;
		
		
		//bag背包界面页签按钮
		private UIImageButton[] butTab = new UIImageButton[4];
		
		/// <summary>
		/// One reader shared by processHall and processSoldier; HandleNotification points it at
		/// each incoming buffer before dispatching, so all reads for a message happen within that
		/// one handler call.
		/// </summary>
		private DataInputStream dis = new DataInputStream();
		
		/// <summary>
		/// Values 0 to 3 decide how notifications refresh the grid: 0 and 2 rebuild through
		/// showCategoryItem(0) and showCategoryItem(1), 1 rebuilds through
		/// showCategoryEquip(bagchildType), and 3 patches the fixed 75-slot items array in place.
		/// </summary>
		private byte childType = 2; //当前主活动的页签编号
		/// <summary>
		/// Job sub-tab last chosen on the equipment tab; refresh handlers pass it back to
		/// showCategoryEquip so the same job stays on screen.
		/// </summary>
		private byte bagchildType = 0;
		/// <summary>
		/// When true, showPage ignores its count and always shows 5 pages, which is 75 slots at 15
		/// per page.
		/// </summary>
		private bool isAllButton=false;//判断当前界面控件显示
		private bool isNoItem=false;
		private bool isNoEquip=false;
		
		//动态更改bag页面的页签按钮
		private UIImageButton[] butChildTab;
		
		//跳转其他界面
		private UIImageButton jumpOtherButton;	
		
		/// <summary>
		/// Page bounds for swiping: showPage resets nowpage to 1, and onBagBoxDragMove moves it
		/// only within 1 to maxpage.
		/// </summary>
		private byte maxpage;
		private byte nowpage;
		/// <summary>
		/// Chooses which jump link showPage shows on an empty page. OnClick maps 0 to the shop, 1
		/// to the smithy and 2 to the world map.
		/// </summary>
		private byte jumpType;//用于跳转类型标记0物品，1装备等0-4，3全装备
		
		/// <summary>
		/// Destroyed on any slot click in OnClick before the detail popup opens.
		/// </summary>
		private FSpriteAnimation arrowFsa;//箭头动画
		private GameObject ringg; //光环
		/// <summary>
		/// Drives the ring pulse in OnObjectTweenOver: 1 starts the grow tween, 2 the shrink tween;
		/// OnClick sets it to 0 when it destroys the ring.
		/// </summary>
		private byte ringtype;

		/// <summary>
		/// Experience amounts shown after a soldier consumes an item; processSoldier picks the
		/// table from Eatid/10 and the entry by subtracting a base id, so each table's length must
		/// match the ids it serves.
		/// </summary>
		private int[] eatexp =new int[]{30000, 70000, 100000};
		private int[] eatexp1 = new int[]{500, 2500, 9000};
		private int[] eatexp2 = new int[]{3000, 15000, 40000};
		private int[] Needgold = new int[]{50, 100, 200, 500, 800, 1000};
		/// <summary>
		/// Set to the slot or tile of any entry whose configId is 373, by both addItemAt and
		/// showCategoryItem.
		/// </summary>
		private GameObject tempchickg;//碧血鉴定
		/// <summary>
		/// Holds the category tile last clicked before the item popup opens.
		/// </summary>
		private GameObject tempDelectItemg;

		/// <summary>
		/// bagView is assigned only in OnInitializeViewCompleted, so no widget lookup can run
		/// before that call.
		/// </summary>
		public BagMediator()
		: base(MEDIATOR_NAME, new GameObject("BagView").AddComponent<BagView>(), false)
		{

		}

		
		/// <summary>
		/// HandleNotification switches on these names; the two MSG_HEADER_NAME entries arrive as
		/// the strings MSG_HALL and MSG_SOLDIER that its first two cases match.
		/// </summary>
		public override IList<string> ListNotificationInterests()
		{	
			IList<string> result = new List<string> ();
			result.Add (MSG_Define.MSG_HEADER_NAME[2]);//MSG_HALL
			result.Add (MSG_Define.MSG_HEADER_NAME[4]);//MSG_SOLDIER

			result.Add("NOTIFICATION_MYINFO_CHANGED");//背包界面信息更改
			result.Add("NOTIFICATION_EQUIPMENT_NEW");//背包有新物品
			result.Add("NOTIFICATION_EQUIPMENT_DELETED");//背包物品被删除
			result.Add("NOTIFICATION_EQUIPMENT_CHANGE");   //背包物品名称属性改变
			result.Add("NOTIFICATION_EQUIPMENT_COUNTCHANGE"); //背包物品数目改变
			
			result.Add("NOTIFICATION_GUIDE_CHANGED");
			result.Add("BUT_SELL");
			result.Add("BUT_USER");
			result.Add("USE_EXP");
			return result;
		}

		/**
	 * @override
	 */
		public override void OnRegister()
		{	
			// Shows the loading overlay; OnInitializeViewCompleted hides it once the first grid is
			// built.
			SendNotification ("MEDIATOR_NAME_SHOW_LOADING");
			base.OnRegister ();
			
			// Both references are kept for the mediator's lifetime, and every later handler reads
			// myInfo and gamestatus without a null check.
			myInfo = Facade.RetrieveProxy ("Proxy_MyInfoProxy").Data as MyInfoVo;
			gamestatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
			
			
		}

		
		/**
	 * @override
	 */
		public override void OnRemove()
		{
			base.OnRemove ();
			// Sends SHOW_BOSSF only while the search dialog mediator is still registered.
			if (Facade.HasMediator("MEDIATOR_SearchDialogMediator"))
			{
				SendNotification("SHOW_BOSSF");
			}
		}
		/**
		*@override
		*/
		public override void OnInitializeViewCompleted(ValdarenView view)
		{
			base.OnInitializeViewCompleted(view);
			
			// All widget lookups below must finish before initUI, because showPage and the
			// category builders use the jump labels, page label and arrows directly.
			bagView = ViewComponent as BagView;
		
			// dialog
			bagDialogg = (bagView.getPane("Bagdialog")).gameObject;

			jumpSmithLabel=bagView.getLabel("jumpSmithLabel");
			jumpShopLabel=bagView.getLabel("jumpShopLabel");
			jumpWorldLabel=bagView.getLabel("jumpWorldLabel");
			jumpOtherButton=bagView.getImageButton("jumpOther");
			
			labMoney = bagView.getLabel("labMoney");
			labGold = bagView.getLabel("labGold");
			
			// 背包大物品列表显示
			allbagListg = (bagView.getPane("allbag")).gameObject;
			// 页数
			pagelabel = bagView.getLabel("pagelabel");
			//左右箭头
			leftarrowUI = bagView.getImage("leftarrow");
			rightarrowUI = bagView.getImage("rightarrow");
			
			// initUI builds a first category grid; the branch below then highlights the matching
			// tab and either keeps that grid or replaces it with the All grid.
			childType = 2;	
			initUI();	
			// Runs before showBagButton creates any sub-tab, so on first open butChildTab is null
			// and this call does nothing; the first sub-tab button is instead created with its
			// pressed sprite already set.
			selectChildTab(0);
			// A task jump opens on the equipment tab with its four job sub-tabs, matching the
			// childType 1 grid that initUI built. The flag is then cleared, so later openings
			// start on the All tab.
			if (gamestatus.IsTskJump) {
				
				selectTab(1);
				showBagButton(1);
				gamestatus.IsTskJump = false;
			}
			else {
				// Default opening is the All tab. showPage(0) with isAllButton true gives 5 pages
				// but also reveals the shop jump link, so initBagDetailsUI must follow to hide it
				// again and build the 75 slots.
				selectTab(3);
				showBagButton(3);
				isAllButton=true;
				showPage(0);
				initBagDetailsUI();
				// Set last, so that notifications patch the items array from here on.
				childType = 3;
			}

			SendNotification ("MEDIATOR_NAME_HIDE_LOADING");
		}
		
		private void processHall()
		{	
			// Reads the command byte that follows the skipped first byte. Only command 14 is
			// handled; OnDialogResult sends the same command under header 2 when the player
			// confirms opening more slots.
			byte command = dis.readByte();
			switch (command) {
			
			case 14:
				//背包扩容
				if (dis.readBool()) {
					int prveSize = myInfo.BagSize;
					myInfo.BagSize +=5;
					for (int i = prveSize; (i < 75) && (i < myInfo.BagSize); i++) {
						removeItemAt(i);
						addItemAt(i, null,false);
					}
					// Sort runs once after all replaced slots are added, not once per slot.
					bagGrid.Sort();
				} else {
					// On failure the buffer carries a message string. TipsType 2 with dialogTips
					// feeds the tips dialog: an open one is removed and SHOW_TIPS is sent,
					// otherwise the popup command creates it. The same pattern recurs in
					// processSoldier and OnClick.
					gamestatus.TipsType=2;
					gamestatus.dialogTips=dis.readString();
					if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification("SHOW_TIPS");
					}
					else
					{
						SendNotification ("CMD_PopupMenuCommand",typeof (DialogTipsMediator));
					}
				}
				break;
			
			default:
				break;
			}
		}

		private void processSoldier()
		{
			// Handles the reply to the USE_EXP request, which HandleNotification sends as header
			// 4, command 7; this matches the MSG_SOLDIER header index and case 7 here.
			byte command = dis.readByte();
			switch (command) {
			case 7://soldierXPlevelUp
				Debug.Log("吃！！！！！！！@@@@@@@@@@@@@@@@@@");
				Debug.LogWarning("eatid="+gamestatus.Soldiereatid);
				// The next byte selects the outcome: 0 carries an error string, 1 means the item
				// was consumed, and 2 carries a number before the same experience tip.
				byte usetype=dis.readByte();
				Debug.Log("usetype ="+usetype);
				if(usetype==0)
				{
					gamestatus.TipsType=2;
					gamestatus.dialogTips=dis.readString();
					if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification("SHOW_TIPS");
					}
					else
					{
						SendNotification ("CMD_PopupMenuCommand",typeof (DialogTipsMediator));
					}
				}
				else if(usetype==1)
				{
					// Removes the consumed entry, keyed by Soldiereatid, from the local map;
					// usetype 2 leaves the map unchanged.
					myInfo.Equipments.Remove(gamestatus.Soldiereatid);
					gamestatus.TipsType=2;
					// The tip's amount comes from Eatid: Eatid/10 picks the table and the id minus
					// the base picks the entry. Example: Eatid 691 gives 69 and eatexp[1] = 70000;
					// 822 gives eatexp1[2] = 9000; 738 gives eatexp2[0] = 3000. An Eatid outside
					// these ranges leaves dialogTips at its previous value.
					if(gamestatus.Eatid/10==69)
					{
						gamestatus.dialogTips=Common.getLocaleString("cs_BagMediator_202_0")+eatexp[gamestatus.Eatid-690]+Common.getLocaleString("cs_BagMediator_202_1");
					}
					else if(gamestatus.Eatid/10 ==82)
					{
						gamestatus.dialogTips=Common.getLocaleString("cs_BagMediator_202_0")+eatexp1[gamestatus.Eatid-820]+Common.getLocaleString("cs_BagMediator_202_1");
					}
					else if(gamestatus.Eatid/10==73)
					{
						gamestatus.dialogTips=Common.getLocaleString("cs_BagMediator_202_0")+eatexp2[gamestatus.Eatid-738]+Common.getLocaleString("cs_BagMediator_202_1");
					}
					if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification("SHOW_TIPS");
					}
					else
					{
						SendNotification ("CMD_PopupMenuCommand",typeof (DialogTipsMediator));	
					}
				}
				else if(usetype==2)
				{
					// The count is read from the buffer. The tip below is built from Eatid alone
					// and covers only the 69 and 82 ranges.
					int count=dis.readNumber();
					gamestatus.TipsType=2;
					if(gamestatus.Eatid/10==69)
					{
						gamestatus.dialogTips=Common.getLocaleString("cs_BagMediator_202_0")+eatexp[gamestatus.Eatid-690]+Common.getLocaleString("cs_BagMediator_202_1");
					}
					else if(gamestatus.Eatid/10 ==82)
					{
						gamestatus.dialogTips=Common.getLocaleString("cs_BagMediator_202_0")+eatexp1[gamestatus.Eatid-820]+Common.getLocaleString("cs_BagMediator_202_1");
					}
					if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification("SHOW_TIPS");
					}
					else
					{
						SendNotification ("CMD_PopupMenuCommand",typeof (DialogTipsMediator));	
					}
				}
				break;
			default:
				break;
			}
		}

		/**
		*把关注的通知进行处理的地方
		*/
		public override void HandleNotification(INotification notification)
		{
			base.HandleNotification (notification);
			switch (notification.Name) {
			case "MSG_HALL":
				// Message bodies are raw byte arrays; position 1 skips the leading byte so the
				// command byte is read next.
				dis.setBuffer(notification.Body as byte[]);
				dis.setPosition(1);
				processHall();
				break;
			case "MSG_SOLDIER":
				dis.setBuffer(notification.Body as byte[]);
				dis.setPosition(1);
				processSoldier();
				break;
			case "NOTIFICATION_MYINFO_CHANGED":
				// Refreshes only the two currency labels; the grid is left as it is.
				labGold.text = ""+myInfo.Gold;
				
				labMoney.text=""+myInfo.Money;
				break;
			case "NOTIFICATION_EQUIPMENT_CHANGE":

				Equipment change = notification.Body as Equipment;
				Debug.Log("inchange");
				// In the All tab only the slot holding this id is replaced. If the entry is still
				// unequipped (soldier_id 0) it is redrawn with the new data; if it is now equipped
				// to a soldier, the slot becomes empty. Other tabs rebuild their whole category
				// grid instead.
				if(childType==3)
				{

					for(int j=0;j<75;j++)
					{
						if(items[j]!=null && items[j].id==change.id)
						{
							removeItemAt(j);
							if(change.soldier_id==0)
							{

								if(childType==3)
								{
									// j >= BagSize is passed as the lock flag, but addItemAt reads
									// that flag only when no equipment is given.
									addItemAt(j,change,(j>=myInfo.BagSize));
								}
							}
							else
							{
								addItemAt(j, null,(j>=myInfo.BagSize));
						
							}
						
							bagGrid.Sort();
							// Only the first slot with this id is handled.
							break;
						}
					}
				}
				else if(childType==1)
				{
					showCategoryEquip(bagchildType);
				}
				else if(childType==0)
				{
					showCategoryItem(0);
				}
				else if(childType==2)
				{
					showCategoryItem(1);
				}
				
				break;
			case "NOTIFICATION_EQUIPMENT_COUNTCHANGE":
				Equipment countchange = notification.Body as Equipment;
				// Category tabs rebuild. The All tab edits the slot's label in place and creates
				// one only when the new count exceeds 1, so single items stay unlabelled; an
				// existing label is overwritten even when the count drops to 1.
				if (childType==0)
				{
					//在背包界面，改变的装备如果和当前选中的类型一致则重载此类型，否则不重载
					showCategoryItem(0);
				}
				else if(childType==1)
				{
					//在背包界面，改变的装备如果和当前选中的类型一致则重载此类型，否则不重载
					showCategoryEquip(bagchildType);
				}
				else if(childType==2)
				{
					//在背包界面，改变的装备如果和当前选中的类型一致则重载此类型，否则不重载
					showCategoryItem(1);
				}
				else if(childType==3)
				{
					for (int i = 0; i < 75; i++) {
						if (items[i] != null && items[i].id == countchange.id) {
							if(items[i].label!=null)
							{
								items[i].label.text = "" +countchange.count;
							}
							else
							{
								if(countchange.count>1)
								{
									items[i].label = bagView.AddLabel(items[i].obj, "equiplab", "MSYH", "" + countchange.count, Color.white, new Vector3(24f,- 35f, -5f), new Vector3(18f,18f,1), UILabel.Effect.Outline, UIWidget.Pivot.BottomRight);
								}
							}
							break;
						}
					}
				}
				break;
			case "NOTIFICATION_EQUIPMENT_NEW":
				Debug.Log("innew");
				
				if(childType==0)
				{
					showCategoryItem(0);
				}
				else if(childType==1)
				{
					showCategoryEquip(bagchildType);
				}
				else if(childType==2)
				{
					showCategoryItem(1);
				}
				else if(childType==3)
				{
				// The new item goes into the first slot that is null or has id 0. Empty and locked
				// slots both keep Item.id at 0, so the first of either kind in index order
				// receives it.
				for (int i = 0; i < 75; i++) {
					if (items[i]==null || items[i].id == 0) {
						removeItemAt(i);
						addItemAt(i, notification.Body as Equipment,(i>=myInfo.BagSize));
						bagGrid.Sort();
						break;
					}
				}
				}
				
				break;
			case "NOTIFICATION_EQUIPMENT_DELETED":
				// The body is the removed equipment's id as a boxed int. In the All tab that slot
				// turns back into an empty or locked slot according to BagSize.
				int deleted = (int)notification.Body;
				Debug.Log("in");
				if(childType==0)
				{
					showCategoryItem(0);
				}
				else if(childType==1)
				{
					showCategoryEquip(bagchildType);
				}
				else if(childType==2)
				{
					showCategoryItem(1);
				}
				else if(childType==3)
				{
					for (int i = 0; i < 75; i++) {
						if (items[i] != null && items[i].id == deleted) {
							removeItemAt(i);
							addItemAt(i, null,(i>=myInfo.BagSize));
							bagGrid.Sort();
							break;
						}
					}
				}
				break;
			case "BUT_USER":
                break;
			case "USE_EXP":
				Debug.Log("008989y2ryweurwior");
				// Builds header 4, command 7 with the consumed equipment id, then the soldier id.
				// Assigning a message to the socket proxy's Data is the send path used throughout
				// this class, and processSoldier handles the reply.
				Message usemsg = new Message (4, 7);
				usemsg.writeInt(gamestatus.Soldiereatid);
				usemsg.writeInt(gamestatus.soldierId);
				Facade.RetrieveProxy ("PROXY_SocketProxy").Data = usemsg;
				break;
			default:
				break;
			}
		}
		
		
		
		
		/// <summary>
		/// Per-slot record for the All grid: the slot GameObject, its count or level label for
		/// in-place updates, and the equipment id, which stays 0 for empty and locked slots.
		/// </summary>
		class Item {
			public GameObject obj;
			public UISprite imgBox;
			public UILabel label;
			public int id;
		};
		
		private void initUI()
		{
			// Sets the first grid and the currency labels before any tab is highlighted. A task
			// jump starts with job 0 equipment (childType 1, jumpType 1); otherwise it starts with
			// the items category (childType 0, jumpType 0).
			if (gamestatus.IsTskJump){
				isAllButton=false;
			}
			else
			{
				isAllButton=true;
			}
			// Resets the pager early; the category call below recomputes it from the real count.
			showPage (0);
			
			// 背包大框
			showBGBOX ();
			if (gamestatus.IsTskJump) {
				
				childType = 1;
				jumpType = 1;
				showCategoryEquip(0);
				labMoney.text = "" + myInfo.Money;
				labGold.text = "" + myInfo.Gold;
			}
			else {
				
				// isAllButton is forced false here, even though it was set true above, so
				// showCategoryItem pages by the actual item count.
				isAllButton=false;
				childType = 0;
				jumpType = 0;
				showCategoryItem(0);
				labMoney.text = "" + myInfo.Money;
				labGold.text = "" + myInfo.Gold;
				
			}
			// Only the array's length is used: it fills butTab with the four buttons butTab_0 to
			// butTab_3 looked up from the view, which selectTab dereferences.
			string[] titlestr = new string[]{Common.getLocaleString("cs_BagMediator_243_2"),Common.getLocaleString("cs_BagMediator_243_1"),Common.getLocaleString("cs_BagMediator_281_1"),Common.getLocaleString("cs_BagMediator_243_0")};
			for (int i = 0; i < titlestr.Length; i++) {
				butTab[i] = bagView.getImageButton("butTab_" + i);
			}
		}
		
		/**
		 * 按主页签重建子页签按钮
		 */
		private void showBagButton(byte index)
		{
			// Destroys the previous sub-tab buttons first, so switching main tabs never stacks
			// duplicates.
			if(butChildTab!=null)
			{
				for(int i=0; i<butChildTab.Length; i++)
				{
					UnityEngine.Object.Destroy(butChildTab[i].gameObject);
				}
			}
			butChildTab=null;
			// The equipment tab gets four job buttons stacked 50 units apart from y 140 (140, 90,
			// 40, -10). The first uses the pressed sprite, so it looks selected without a call to
			// selectChildTab.
			if(index==1)
			{
				string[] childNames = new string[]{Common.getLocaleString("cs_BagMediator_269_0"),Common.getLocaleString("cs_BagMediator_269_1"),Common.getLocaleString("cs_BagMediator_269_2"),Common.getLocaleString("cs_BagMediator_269_3")};
				butChildTab = new UIImageButton[childNames.Length];
				for(int i=0; i<childNames.Length; i++)
				{
					string sprite = (i==0) ? "voltagerectpress" : "voltagerect";
					butChildTab[i] = bagView.AddColorButton(bagDialogg, "butChildTab_" + i, "newgeneralAtlas", childNames[i], Color.white,
						sprite, sprite, sprite, sprite, new Vector3(-292f, 140f - i*50, -5f), new Vector3(160f, 40f, 1f), new Vector3(0f, -2f, -5f), Vector3.one * 18f);
				}
			}
			else if(index==0 || index==2 || index==3)
			{
				// Every other tab gets a single pressed button; clicking it only re-highlights,
				// because OnClick rebuilds from sub-tabs only when childType is 1.
				string allName = Common.getLocaleString("cs_BagMediator_263_0");
				butChildTab = new UIImageButton[1];
				butChildTab[0] = bagView.AddColorButton(bagDialogg, "butChildTab_0", "newgeneralAtlas", allName, Color.white,
					"voltagerectpress", "voltagerectpress", "voltagerectpress", "voltagerectpress", new Vector3(-292f, 140f, -5f), new Vector3(160f, 40f, 1f), new Vector3(0f, -2f, -5f), Vector3.one * 18f);
			}
		}
		
		/*page,左右箭头控制图片初始化*/
		private void showPage(int num)
		{
			// Shows the pager and computes maxpage at 15 entries per page, the same pagenum
			// GreatGrid sets. Example: num 16 gives 16 % 15 = 1, so 16 / 15 + 1 = 2 pages; num 30
			// gives exactly 2; num 0 gives 0, which is raised to 1 below.
			pagelabel.gameObject.SetActive(true);
			leftarrowUI.gameObject.SetActive(true);
			rightarrowUI.gameObject.SetActive(true);
			maxpage = 0;
			if (isAllButton) {
				
				maxpage = 5;
				
			}
			else {
				if (num % 15 == 0) {
					
					maxpage = (byte)(num / 15);
				}
				else {
					
					maxpage = (byte)(num / 15 + 1);
				}
			}
			Debug.Log("num ="+num);
			Debug.Log("maxpage ="+maxpage);
			// The view always returns to page 1 with the left arrow disabled; the right arrow is
			// enabled only when a second page exists.
			if (maxpage <= 1) {
				nowpage = 1;
				maxpage = 1;
				pagelabel.text = nowpage + " / " + maxpage;
				
				leftarrowUI.spriteName ="unleftarrow";
				rightarrowUI.spriteName = "unrightarrow";
				
			}else{
				
				nowpage = 1;
				pagelabel.text = nowpage + " / " + maxpage;
				
				leftarrowUI.spriteName = "unleftarrow";
				rightarrowUI.spriteName = "rightarrow";				
			}

			//num==0 跳转
			if(num==0)
			{
				// An empty category reveals one jump link, chosen by jumpType, together with the
				// jumpOther button that OnClick routes. Non-empty lists keep the links hidden, as
				// the category builders left them.
				if(jumpType==0)
				{
					jumpSmithLabel.gameObject.SetActive(false);
					jumpShopLabel.gameObject.SetActive(true);
					jumpWorldLabel.gameObject.SetActive(false);
					jumpOtherButton.gameObject.SetActive(true);
				}
				else if(jumpType==1)
				{
					jumpSmithLabel.gameObject.SetActive(true);
					jumpShopLabel.gameObject.SetActive(false);
					jumpWorldLabel.gameObject.SetActive(false);
					jumpOtherButton.gameObject.SetActive(true);
				}
				else if(jumpType==2)
				{
					jumpSmithLabel.gameObject.SetActive(false);
					jumpShopLabel.gameObject.SetActive(false);
					jumpWorldLabel.gameObject.SetActive(true);
					jumpOtherButton.gameObject.SetActive(true);
				}
			}
		}

		
		/**
		 * 按钮高亮
		 */
		private void selectTab(int index)
		{
			// The selected tab gets the pressed sprite for every state, white text and a disabled
			// collider, so it cannot be clicked again. The rest revert to grey (170) text and
			// clickable colliders. butTab must already be filled by initUI.
			for(int i=0; i<butTab.Length; i++)
			{
				if(i == index) {
					butTab[i].normalSprite="voltagepressbutton";
					butTab[i].pressedSprite="voltagepressbutton";
					butTab[i].hoverSprite="voltagepressbutton";
					butTab[i].disabledSprite="voltagepressbutton";
					
					UISprite sp=butTab[i].gameObject.GetComponentInChildren<UISprite>();
					sp.spriteName="voltagepressbutton";
					
					UILabel lab=butTab[i].gameObject.GetComponentInChildren<UILabel>();
					lab.color=new Color32(255,255,255,255);
					butTab[i].gameObject.GetComponent<BoxCollider>().enabled=false;
				} else {
					butTab[i].normalSprite="voltagebutton";
					butTab[i].pressedSprite="voltagebutton";
					butTab[i].hoverSprite="voltagebutton";
					butTab[i].disabledSprite="voltagebutton";
					
					UISprite sp=butTab[i].gameObject.GetComponentInChildren<UISprite>();
					sp.spriteName="voltagebutton";
					
					UILabel lab=butTab[i].gameObject.GetComponentInChildren<UILabel>();
					lab.color=new Color32(170,170,170,255);
					butTab[i].gameObject.GetComponent<BoxCollider>().enabled=true;
				}
			}
		}
		
		private void selectChildTab(int index)
		{
			// Applies the same styling to sub-tabs. A null butChildTab makes this a no-op, and an
			// index past the array highlights nothing.
			if(butChildTab!=null)
			{
				for(int i=0; i<butChildTab.Length; i++)
				{
					if(i == index) {
						butChildTab[i].normalSprite="voltagerectpress";
						butChildTab[i].pressedSprite="voltagerectpress";
						butChildTab[i].hoverSprite="voltagerectpress";
						butChildTab[i].disabledSprite="voltagerectpress";
						
						UISprite sp=butChildTab[i].gameObject.GetComponentInChildren<UISprite>();
						sp.spriteName="voltagerectpress";
						
						UILabel lab=butChildTab[i].gameObject.GetComponentInChildren<UILabel>();
						lab.color=new Color32(255,255,255,255);
						butChildTab[i].gameObject.GetComponent<BoxCollider>().enabled=false;
					} else {
						butChildTab[i].normalSprite="voltagerect";
						butChildTab[i].pressedSprite="voltagerect";
						butChildTab[i].hoverSprite="voltagerect";
						butChildTab[i].disabledSprite="voltagerect";
						
						UISprite sp=butChildTab[i].gameObject.GetComponentInChildren<UISprite>();
						sp.spriteName="voltagerect";
						
						UILabel lab=butChildTab[i].gameObject.GetComponentInChildren<UILabel>();
						lab.color=new Color32(170,170,170,255);
						butChildTab[i].gameObject.GetComponent<BoxCollider>().enabled=true;
					}
				}
				
			}
			
		}
		
		
		/*
		 * 添加未知物体
		 */
		private void addItemAt(int index, Equipment equip,bool islocked) {
			// Indexes of 75 or more are dropped, matching the size of items.
			if (index >= 75) return;
			
			// Placeholder name. Each branch below renames the slot so OnClick can parse it:
			// zlockbox_<type x2>_<id x10>_<index x2> for items, and type fffffff with zzzz for
			// locked or ffff for empty slots.
			GameObject obj = new GameObject("zlockbox_zzzzzzz_ffff_"+index.ToString("x2"));
			
			//grid
			Item item = new Item();
			// Parented under the current grid and placed on the grid's layer.
			obj.transform.parent = bagGrid.gameObject.transform;
			obj.layer = bagGrid.gameObject.layer;
			obj.transform.localScale = Vector3.one;
			

			// Default frame, which the branch below may swap for a quality frame. Equipment types
			// up to 5 use box_3 for type 5, or box_<property_lv>. Other types use
			// box_<minpropertylv - 1> from the config, so minpropertylv 3 gives box_2 and 0 keeps
			// the plain frame.
			UISprite img=bagView.AddImage(obj, "zlockImg_"+index, "newgeneralAtlas", "box",
			                              new Vector3(0, 0,0), new Vector3(1,1,1), UISprite.Type.Simple, UIWidget.Pivot.Center);
			
			item.obj = obj;
		
			items[index] = item;

			if (equip != null) {
				if(equip.type<=5)
				{
					if(equip.type==5)
					{
						img.spriteName="box_3";///////////////////////////品质修改
						img.MakePixelPerfect();
					}
					else if(equip.property_lv>0)
					{
						img.spriteName="box_"+equip.property_lv;
						img.MakePixelPerfect();
					}
				}
				else
				{
					// xmlNodeList[0] is read without a count check, so the config must contain
					// this configId.
					XmlNodeList xmlNodeList=Configration.EquipmentXmlConfig.SelectNodes("Equipment[@id="+equip.configId+"]");
					XmlElement element = (XmlElement)xmlNodeList[0];
					if(int.Parse(element.GetAttribute("minpropertylv"))!=0)
					{
						img.spriteName="box_"+(int.Parse(element.GetAttribute("minpropertylv"))-1);
						img.MakePixelPerfect();
					}
				}
				item.id = equip.id;
				
				obj.name = "zlockbox_" + equip.type.ToString("x2") + "_" + equip.id.ToString("x10") + "_" + index.ToString("x2");
				
				// sname keeps the lexicographically smallest item name seen. It starts as a run of
				// z characters, which sorts after any zlockbox name.
				if (sname.CompareTo(obj.name) > 0) {
					sname = obj.name;
				}
				// Entries with id 0 get only the frame and the name; icons and labels need a real
				// id.
				if (equip.id != 0) {
					
					// Atlas by type: 0 to 5 use equipAtlas; 6, 7, 10, 18, 20 and 22 use
					// materialAtlas; 8, 9, 11, 14 to 17, 19 and 21 use mallAtlas. Any other type
					// leaves Atlas null.
					String Atlas=null;
					switch(equip.type)
					{
					case 0://武器
					case 1://护甲
					case 2://鞋
					case 3://饰品
					case 4://坐骑
					case 5://碎片
						Atlas="equipAtlas";
						break;
					case 6://加经验卷
					case 7://其他材料
					case 10://图纸
					case 18://武魂
					case 20://铸造材料
					case 22://英雄碎片
						Atlas="materialAtlas";
						break;
					case 8://ben
					case 9://礼包
					case 11://打造图纸
					case 14://兑换
					case 15://炸弹
					case 16://玩法加成
					case 17://体力卷
					case 19://扫荡券
					case 21://洗练材料
						Atlas="mallAtlas";
						break;	
					}
					// Types 10, 20 and 22 layer extra art over the icon. extendvalue0 above 0 adds
					// a job image (equip_<n> at 33×32 for type 10, blueprintjob_<n> otherwise).
					// extendvalue1 adds a star image anchored left for values 1 to 4, and right
					// for any other value.
					if(equip.type==22||equip.type==20||equip.type==10)//铸造材料
					{
						UISprite itemicon=bagView.AddImage(obj, "equipimg", Atlas, "equip_"+Configration.getEquipmentIcon(equip.configId),
                            new Vector3(0, 2,obj.transform.position.z-1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center);
						XmlElement element = Configration.getEquipmentConfig(equip.configId);
						if (element != null) {
							if(int.Parse(element.GetAttribute("extendvalue0"))>0)
							{
								if(equip.type==10)
								{
									bagView.AddImage(obj, "jobimg", Atlas, "equip_"+int.Parse(element.GetAttribute("extendvalue0")), 
									                 new Vector3(0, 0,obj.transform.position.z-1), new Vector3(33,32,1), UISprite.Type.Sliced, UIWidget.Pivot.Center);

								}
								else
								{
									bagView.AddImage(obj, "jobimg", Atlas, "blueprintjob_"+int.Parse(element.GetAttribute("extendvalue0")), 
									                 new Vector3(0, 0,obj.transform.position.z-1), new Vector3(1,1,1), UISprite.Type.Simple, UIWidget.Pivot.Center);
								}
							}
							if(int.Parse(element.GetAttribute("extendvalue1"))>0 && int.Parse(element.GetAttribute("extendvalue1"))<5)
							{
								UISprite starimage=bagView.AddImage(obj, "starimg", Atlas, "blueprintstar_"+int.Parse(element.GetAttribute("extendvalue1")), 
								                                    new Vector3(-30, 1,obj.transform.position.z-1),Vector3.one, UISprite.Type.Simple,UIWidget.Pivot.Left);
								Configration.setAnchor(starimage,itemicon,0,starimage.width,3,3+starimage.height,0,0,0,0);
							}
							else
							{
								UISprite starimage=bagView.AddImage(obj, "starimg", Atlas, "blueprintstar_"+int.Parse(element.GetAttribute("extendvalue1")), 
								                                    new Vector3(29, 1,obj.transform.position.z-1),Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right);
								Configration.setAnchor(starimage,itemicon,-starimage.width,0,3,3+starimage.height,1,1,0,0);
							}
						}
						
						
		
						
						
					}
					else if(equip.type==18)
					{
						// Type 18 shows one hero head at 0.6 scale for each Heros/Hero node whose
						// id equals extendvalue0, plus a patchicon when extendvalue1 is 1.
						XmlElement element = Configration.getEquipmentConfig(equip.configId);
						if (element != null) {
							XmlNodeList xmlNodeList=Configration.configXML.SelectNodes("Heros/Hero[@id="+int.Parse(element.GetAttribute("extendvalue0"))+"]");
							for(int k=0;k<xmlNodeList.Count;k++)
							{	
								XmlElement xmlelement = (XmlElement)xmlNodeList[k];
								GameObject heroicon=bagView.AddSprite(obj, "equipimg", Vector3.zero, Vector3.one * 0.6f);
								bagView.AddImage(heroicon,"heroicon","soldierAtlas","herohead_"+xmlelement.GetAttribute("icon"),
								                 new Vector3(0,-48,heroicon.transform.position.z-1), Vector3.one,
								                 UISprite.Type.Sliced, UIWidget.Pivot.Bottom);
								if(int.Parse(element.GetAttribute("extendvalue1"))==1)
								{

									bagView.AddImage(obj, "patchicon", "soldierAtlas", "patchicon",
									                 new Vector3(-15,20,obj.transform.position.z-5), new Vector3(1,1,1), UISprite.Type.Simple, UIWidget.Pivot.Center);
								}
								
							}
							
						}
					}
					else
					{
						bagView.AddImage(obj, "equipimg", Atlas, "equip_"+Configration.getEquipmentIcon(equip.configId),
						                 new Vector3(0, 0,obj.transform.position.z-1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center);
					}
					// A count above 1 becomes the slot label; otherwise a positive equiplv is
					// shown as +level in yellow. Either label is stored in item.label, which the
					// count-change handler later edits.
					if (equip.count > 1) {
						item.label = bagView.AddLabel(obj, "equiplab", "MSYH", "" + equip.count, Color.white, new Vector3(32f,- 38f, -5f)
						                              , Vector3.one*16, UILabel.Effect.Outline, UIWidget.Pivot.BottomRight);
					}
					else
					{
						if(equip.equiplv>0)
						{
							item.label = bagView.AddLabel(obj, "equiplab", "MSYH", "+"+equip.equiplv,  new Color32(255,254,27,255), new Vector3(30f,- 30f, -5f), Vector3.one*16, UILabel.Effect.Outline, UIWidget.Pivot.BottomRight);
						}
					}
					// English builds cap the name at 110 wide and let it grow in height. Both
					// paths colour the name by property_lv and close the colour with NGUI's [-]
					// tag.
					if(Configration.isEngVerBuilding)
					{
						UILabel lab=bagView.AddLabel(obj, "equipLabel", "", Configration.equipnameColor[equip.property_lv] + equip.name + "[-]",
                            Color.white, new Vector3(0, -50f, 0), Vector3.one * 15, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
						lab.width=110;
						lab.SetUILabelOverflow("ResizeHeight");
					}
					else
					{
						bagView.AddLabel(obj, "equipLabel", "", Configration.equipnameColor[equip.property_lv] + equip.name + "[-]",
							Color.white, new Vector3(0, -50f, 0), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
					}
					
					if (equip.configId == 373)
					{
						tempchickg = obj;
					}
					
				}
			} else if (islocked) {
			   // Locked slots get a blank overlay and the zzzz marker, which OnClick turns into
			   // the dialog for opening more slots.
			   bagView.AddImage(obj, "blank"+index, "newgeneralAtlas", "blank",
				new Vector3(10, -10,0), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center);

				obj.name = "zlockbox_fffffff_zzzz_"+index.ToString("x2");
				
			} else {
				
				// Open empty slots get type fffffff; parsed as hex that is 268435455, which
				// OnClick ignores.
				obj.name = "zlockbox_fffffff_ffff_"+index.ToString("x2");
			}
			
			// Every slot, whatever it holds, gets a 70×70 collider, an EventHandler bound to
			// eventDispatcher, and MyButtonSet with moveType 2, which onBagBoxDragMove requires
			// before it turns a page.
			obj.gameObject.AddComponent<BoxCollider>().size =new Vector3(70f,70f,bagView.getBoxColliderZValue());
			obj.gameObject.AddComponent<Assets.valdaren.framework.impl.EventHandler> ().EventDispatcher = eventDispatcher; 

			obj.gameObject.AddComponent<UIButtonScale>();
			obj.gameObject.AddComponent<MyButtonSet>().moveType = 2;

		}
		
		
		
		/*
		 * 删除
		 */
		private void removeItemAt(int index) {
			// Detaches the slot before Destroy because Unity destroys objects only at the end of
			// the frame. Unparenting removes it from the grid at once, so a following Sort or a
			// new slot at the same index does not meet it. A null slot is only logged.
			if (items[index] != null) {
				items[index].obj.transform.parent = null;
				GameObject.Destroy(items[index].obj);
				items[index] = null;
			}
			else
			{
				UnityEngine.Debug.Log("Item["+index+"] is not exist!");
			}
		}
		
		
		/**
		 * 添加所有背包背景框
		 */
		private void showBGBOX()
		{
		// BGBOX 
			GameObject bgbox =new GameObject("BGBOX");
			// A 580×300 collider behind the slots, offset 95 to the right, with moveType 2 and the
			// event handler, so a swipe released over empty space still turns the page. It hangs
			// under the dialog, not the grid, so GreatGrid leaves it in place.
			bgbox.transform.parent=bagDialogg.transform;
			bgbox.layer = bagDialogg.layer;
			bgbox.transform.localPosition =Vector3.right*95;
			bgbox.transform.localScale = Vector3.one;
			bgbox.AddComponent<BoxCollider>().size =new Vector3(580f,300f,bagView.getBoxColliderZValue());
			bgbox.AddComponent<MyButtonSet>().moveType = 2;
			bgbox.AddComponent<Assets.valdaren.framework.impl.EventHandler>().EventDispatcher=eventDispatcher;
			if(bgbox.AddComponent<UIWidget>()!=null)
			{
				bgbox.AddComponent<UIWidget>().depth =0;
			}
		}
		
		/*装备类型以类别显示*/
		private void showCategoryEquip(byte type)
		{
			// Hides all jump links and rebuilds an empty grid. It then counts in one pass and
			// fills categoryEquip in a second pass over the same dictionary, so both passes must
			// apply the same filter: unequipped (soldier_id 0), type below 5, and config job equal
			// to type.
			jumpSmithLabel.gameObject.SetActive(false);
			jumpShopLabel.gameObject.SetActive(false);
			jumpWorldLabel.gameObject.SetActive(false);
			jumpOtherButton.gameObject.SetActive(false);
			GreatGrid();//生产网格
			int equipNum=0;
			categoryEquip=null;
			foreach (Equipment equip in this.myInfo.Equipments.Values) {
				if(equip.soldier_id == 0 && equip.type<5)
				{
					XmlElement ele=Configration.getEquipmentConfig(equip.configId);
					
					if(int.Parse(ele.GetAttribute("job"))==type)
					{
						equipNum++;
					}
				}
			}
			// No match sets isNoEquip and lets showPage(0) show a single page and the jump link
			// for the current jumpType.
			if(equipNum==0)
			{
				isNoEquip=true;
				Debug.Log("没有装备");
				showPage(0);
				return;
			}
			else
			{
				isNoEquip=false;
				categoryEquip=new Equipment[equipNum];
				equipNum=0;
				
				foreach (Equipment equip in this.myInfo.Equipments.Values) {
					
					if(equip.soldier_id == 0 && equip.type<5)
					{
						
						XmlElement ele=Configration.getEquipmentConfig(equip.configId);
						
						if(int.Parse(ele.GetAttribute("job"))==type)
						{
							categoryEquip[equipNum]=equip;
							equipNum++;
						}
					}
				}
				for (int i = 0; i < categoryEquip.Length; i++) {
					// Tiles are named childEquip_<id as 10 hex digits>; OnClick parses that id
					// back to look up the equipment. They share the slots' 70×70 collider and
					// moveType 2.
					GameObject childObj_a = bagView.AddSprite(bagGrid.gameObject, "childEquip_"+categoryEquip[i].id.ToString("x10"), Vector3.zero, Vector3.one);

					childObj_a.AddComponent<UIButtonScale>();
					childObj_a.AddComponent<MyButtonSet>().moveType = 2;// 判断是否开启面板
					
					bagView.AddBoxCollider(childObj_a, new Vector3(0, 0, -1), new Vector3(70f, 70f ,bagView.getBoxColliderZValue()));
					
					// Unlike in addItemAt, the frame here is always box_<property_lv>, and the
					// +level text is a separate yellow label that is not stored anywhere.
					bagView.AddImage(childObj_a, "box", "newgeneralAtlas", "box_"+categoryEquip[i].property_lv.ToString(),
                        Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center);
					
					bagView.AddImage(childObj_a, "itembg_"+categoryEquip[i].configId, "equipAtlas", "equip_" + Configration.getEquipmentIcon(categoryEquip[i].configId),
                        new Vector3(0, 0, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center);
					
					if(Configration.isEngVerBuilding)
					{
						UILabel lab=bagView.AddLabel(childObj_a, "equipLabel", "", Configration.equipnameColor[categoryEquip[i].property_lv] + categoryEquip[i].name + "[-]",
							Color.white, new Vector3(0, -50f, 0), Vector3.one * 14, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
						lab.width=110;
						lab.SetUILabelOverflow("ResizeHeight");
					}
					else
					{
						bagView.AddLabel(childObj_a, "equipLabel", "", Configration.equipnameColor[categoryEquip[i].property_lv] + categoryEquip[i].name + "[-]",
                            Color.white, new Vector3(0, -50f, 0), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
					}
					
					
					if(categoryEquip[i].equiplv>0)
					{
						
						bagView.AddLabel(childObj_a, "equipIncreaseLevel", "", "+"+categoryEquip[i].equiplv,Color.yellow,
                            new Vector3 (29f,-23f, -3), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Right);
						
					}
				}
				bagGrid.Sort();
				// The page count comes from the number of matching entries.
				showPage(categoryEquip.Length);
			}
		}

		/*道具类型以类别显示*/
		private void showCategoryItem(byte type)
		{
			// Same two-pass build as showCategoryEquip, but for non-equipment. Type 0 takes item
			// types above 5 except 6, 9 and 22; type 1 takes exactly 6, 9 and 22. Equipment types
			// 0 to 5 appear in neither.
			jumpSmithLabel.gameObject.SetActive(false);
			jumpShopLabel.gameObject.SetActive(false);
			jumpWorldLabel.gameObject.SetActive(false);
			jumpOtherButton.gameObject.SetActive(false);
			GreatGrid();//生产网格
			int itemNum=0;
			categoryEquip=null;
			if(type==0)//游戏物品
			{
				foreach (Equipment equip in this.myInfo.Equipments.Values) {
					if(equip.type>5 && equip.type!=6&& equip.type!=9 && equip.type!=22)
					{
						itemNum++;
					}
				}
			}
			else if(type==1)//材料物品
			{
				foreach (Equipment equip in this.myInfo.Equipments.Values) {
					if(equip.type==6 || equip.type==9 ||equip.type==22)
					{
						itemNum++;
					}
				}
			}
			// No match sets isNoItem and shows a single page with the jump link for the current
			// jumpType.
			if(itemNum==0)
			{
				isNoItem=true;
				Debug.Log("没有道具");
				showPage(0);
				return;
			}
			else
			{
				isNoItem=false;
				categoryEquip=new Equipment[itemNum];
				itemNum=0;
				if(type==0)//遊戏物品
				{
					foreach (Equipment equip in this.myInfo.Equipments.Values) {
						if(equip.type>5&&equip.type!=6&&equip.type!=9 && equip.type!=22)
						{
							categoryEquip[itemNum]=equip;
							itemNum++;
							
						}
					}
				}
				else if(type==1)//材料物品
				{
					foreach (Equipment equip in this.myInfo.Equipments.Values) {
						
						if(equip.type==6 ||equip.type==9 || equip.type==22)
						{
							categoryEquip[itemNum]=equip;
							itemNum++;
						}
					}
					
				}
				UnityEngine.Debug.Log("categoryEquip.Length ="+categoryEquip.Length);
				for (int i = 0; i < categoryEquip.Length; i++) {
					
					// Entries with id 0 are counted in categoryEquip and in the page count but get
					// no tile.
					if(categoryEquip[i].id!=0)
					{
						String Atlas=null;
						switch(categoryEquip[i].type)
						{
						case 0://武器
						case 1://护甲
						case 2://鞋
						case 3://饰品
						case 4://坐骑
						case 5://碎片
							Atlas="equipAtlas";
							break;
						case 6://加经验卷
						case 7://其他材料
						case 10://图纸
						case 18://武魂
						case 20://铸造材料
						case 22://英雄碎片
							Atlas="materialAtlas";
							break;
						case 8://ben
						case 9://礼包
						case 11://打造图纸
						case 14://兑换
						case 15://炸弹
						case 16://玩法加成
						case 17://体力卷
						case 19://扫荡券
						case 21://洗练材料
							Atlas="mallAtlas";
							break;	
						}
						// Uses the same childEquip_<hex id> naming that OnClick parses.
						GameObject childObj = bagView.AddSprite(bagGrid.gameObject, "childEquip_" +categoryEquip[i].id.ToString("x10"), Vector3.zero, Vector3.one);
						
						
						
						
						if (categoryEquip[i].configId == 373) {
							tempchickg = childObj;
						}

						childObj.AddComponent<UIButtonScale> ();
						childObj.AddComponent<MyButtonSet> ().moveType = 2;
						bagView.AddBoxCollider(childObj, new Vector3(0, 0, -1), new Vector3(70f, 70f, bagView.getBoxColliderZValue()));
						
						// The frame follows the same quality rule as addItemAt: box_3 or
						// box_<property_lv> for types up to 5, otherwise box_<minpropertylv - 1>.
						UISprite star = bagView.AddImage(childObj, "box", "newgeneralAtlas", "box",
						                                 Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center);
						
						if(categoryEquip[i].type<=5)
						{
							if(categoryEquip[i].type==5)
							{
								star.spriteName="box_3";///////////////////////////品质修改
								star.MakePixelPerfect();
							}
							else if(categoryEquip[i].property_lv>0)
							{
								star.spriteName="box_"+categoryEquip[i].property_lv;
								star.MakePixelPerfect();
							}
						}
						else
						{
							XmlNodeList xmlNodeList=Configration.EquipmentXmlConfig.SelectNodes("Equipment[@id="+categoryEquip[i].configId+"]");
							XmlElement element = (XmlElement)xmlNodeList[0];
							if(int.Parse(element.GetAttribute("minpropertylv"))!=0)
							{
								star.spriteName="box_"+(int.Parse(element.GetAttribute("minpropertylv")) - 1);
								star.MakePixelPerfect();
							}
						}
						
						
						
						if(categoryEquip[i].type==22||categoryEquip[i].type==20||categoryEquip[i].type==10)//铸造材料
						{
							UISprite itemicon=bagView.AddImage(childObj, "equipimg", Atlas, "equip_"+Configration.getEquipmentIcon(categoryEquip[i].configId),
                                new Vector3(0, 2,childObj.transform.position.z-1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center);
							XmlElement element = Configration.getEquipmentConfig(categoryEquip[i].configId);
							if (element != null) {
								if(int.Parse(element.GetAttribute("extendvalue0"))>0)
								{
									if(categoryEquip[i].type==10)
									{
										bagView.AddImage(childObj, "jobimg", Atlas, "equip_"+int.Parse(element.GetAttribute("extendvalue0")), 
										                 new Vector3(0, 0,childObj.transform.position.z-1), new Vector3(33,32,1), UISprite.Type.Sliced, UIWidget.Pivot.Center);
									}
									else
									{
										bagView.AddImage(childObj, "jobimg", Atlas, "blueprintjob_"+int.Parse(element.GetAttribute("extendvalue0")), 
										                 new Vector3(0, 0,childObj.transform.position.z-1), new Vector3(1,1,1), UISprite.Type.Simple, UIWidget.Pivot.Center);
									}
									
									
								}
								if(int.Parse(element.GetAttribute("extendvalue1"))>0 && int.Parse(element.GetAttribute("extendvalue1"))<5)
								{
									UISprite starimage=bagView.AddImage(childObj, "starimg", Atlas, "blueprintstar_"+int.Parse(element.GetAttribute("extendvalue1")), 
									                                    new Vector3(-30, 1,childObj.transform.position.z-1),Vector3.one, UISprite.Type.Simple,UIWidget.Pivot.Left);
									
									Configration.setAnchor(starimage,itemicon,0,starimage.width,3,3+starimage.height,0,0,0,0);
								}
								else
								{
									UISprite starimage=bagView.AddImage(childObj, "starimg", Atlas, "blueprintstar_"+int.Parse(element.GetAttribute("extendvalue1")), 
									                                    new Vector3(29, 1,childObj.transform.position.z-1),Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right);
									Configration.setAnchor(starimage,itemicon,-starimage.width,0,3,3+starimage.height,1,1,0,0);
								}
							}
							
							
							
							
							
						}
						else if(categoryEquip[i].type==18)
						{
							XmlElement element = Configration.getEquipmentConfig(categoryEquip[i].configId);
							if (element != null) {
								XmlNodeList xmlNodeList=Configration.configXML.SelectNodes("Heros/Hero[@id="+int.Parse(element.GetAttribute("extendvalue0"))+"]");
								for(int k=0;k<xmlNodeList.Count;k++)
								{	
									XmlElement xmlelement = (XmlElement)xmlNodeList[k];
									GameObject heroicon=bagView.AddSprite(childObj, "equipimg", Vector3.zero, Vector3.one * 0.6f);
									bagView.AddImage(heroicon, "heroicon", "soldierAtlas", "herohead_"+xmlelement.GetAttribute("icon"),
									                 new Vector3(0,-48,heroicon.transform.position.z-1), Vector3.one,
									                 UISprite.Type.Sliced, UIWidget.Pivot.Bottom);
									
									if(int.Parse(element.GetAttribute("extendvalue1"))==1)
									{
										bagView.AddImage(childObj, "patchicon", "soldierAtlas", "patchicon",
										                 new Vector3(-15,20,childObj.transform.position.z-5), new Vector3(1,1,1), UISprite.Type.Simple, UIWidget.Pivot.Center);
									}
									
								}
								
							}
						}else{
							bagView.AddImage(childObj, "equipimg", Atlas, "equip_"+Configration.getEquipmentIcon(categoryEquip[i].configId),
                                new Vector3(0, 0,childObj.transform.position.z-1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center);
						}
						
						// Item names here are not coloured by property_lv, unlike equipment names.
						if(Configration.isEngVerBuilding)
						{
							UILabel lab=bagView.AddLabel(childObj, "equipLabel", "", categoryEquip[i].name,
								Color.white, new Vector3(0, -50f, 0), Vector3.one * 15, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
							lab.width=110;
							lab.SetUILabelOverflow("ResizeHeight");
						}
						else
						{
							
							bagView.AddLabel(childObj, "equipLabel", "",
							                 categoryEquip[i].name,
                                Color.white, new Vector3(0, -50f, 0), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
						}
						
						
						// The count label is not kept, so count changes on these tabs appear only
						// by rebuilding the whole category.
						if(categoryEquip[i].count>1)
						{
							
							bagView.AddLabel(childObj, "equipCountLab", "","" +categoryEquip[i].count, Color.white,
							                      new Vector3(29f,-23f, -5), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Right);
						}
					}
					
				}
				bagGrid.Sort();
				// The page count uses the full array length, including entries that got no tile.
				showPage(categoryEquip.Length);
			}
			
		}
		
		/*全部裝備列表*/
		private void initBagDetailsUI()
		{
			// Builds the All tab. Unequipped entries fill slots from 0 in dictionary order, then
			// every remaining index up to 74 becomes empty or locked according to BagSize.
			// Example: BagSize 50 with 12 unequipped items gives items at 0–11, empty slots 12–49
			// and locked slots 50–74.
			jumpSmithLabel.gameObject.SetActive(false);
			jumpShopLabel.gameObject.SetActive(false);
			jumpWorldLabel.gameObject.SetActive(false);
			jumpOtherButton.gameObject.SetActive(false);
			GreatGrid();//生产网格
			
			int index = 0;
			// count tallies entries worn by soldiers, which get no slot.
			int count = 0;
			foreach (Equipment equip in myInfo.Equipments.Values) {
				if (equip.soldier_id == 0) {
					// Unequipped entries past index 74 are dropped by the bound in addItemAt.
					addItemAt(index++, equip,false);
				} else count++;
			}
			for (; index < 75; index++) {
				addItemAt(index, null, (index >= myInfo.BagSize));
			}
			bagGrid.Sort();
			labMoney.text = "" + myInfo.Money;
			labGold.text = "" + myInfo.Gold;
		}
		
		/**
		 * 生产网格
		 */
		private void GreatGrid()
		{
			// Tears down the current grid: every child carrying a BoxCollider is detached and
			// destroyed, then the grid object is found by its name allbaggrid and destroyed. A
			// fresh grid is made on every call, so slot objects never survive a tab switch.
			if (bagGrid != null) {
				BoxCollider[] collider = bagGrid.GetComponentsInChildren<BoxCollider> ();
				foreach (BoxCollider coll in collider) {
					coll.transform.parent=null;
					UnityEngine.Object.Destroy(coll.gameObject);
					
				}
				Debug.LogWarning("allbaggrid");
				UnityEngine.Object.Destroy(GameObject.Find("allbaggrid"));
			}
			
			bagGrid = bagView.AddFGrid(allbagListg, "allbaggrid",114f, 100f, 70f, 70f, 5, FGrid.Arrange.Horizontal);
			bagGrid.repositiontype = 1;
			// 15 entries per page, the same page size that showPage divides by.
			bagGrid.pagenum=15;
			bagGrid.repv=new Vector3(-230f, 115f, 0f);
		}
		
		public override void OnClick(GameObject sender)
		{

			Debug.Log(sender.name);
			base.OnClick (sender);
			// Any click first removes the tips dialog mediator.
			Facade.RemoveMediator( "MEDIATOR_DialogTipsMediator" );
			// strArr serves the sub-tab and childEquip branches; slot names are split again
			// further down.
			string[] strArr = sender.name.Split(new char[] {'_'});
			switch (sender.name) {
			// Clears the task-jump flag, removes this mediator and sends header 20, command 1. It
			// then returns to the search dialog's view if that dialog is registered, or opens the
			// game hall when neither the explore screen nor the hall is registered.
			case "closeButton":
				gamestatus.IsTskJump = false;
				Facade.RemoveMediator(MEDIATOR_NAME);
				Message msg = new Message (20, 1);
				Facade.RetrieveProxy ("PROXY_SocketProxy").Data = msg;
				
				if (Facade.HasMediator ("MEDIATOR_SearchDialogMediator")) {
					SendNotification ("SHOW_ALLBOX");
				} else if(!Facade.HasMediator ("MEDIATOR_ExploreMediator"))
				{
					if(!Facade.HasMediator("MEDIATOR_GameHallMediator"))
					{
						SendNotification ("CMD_PopupMenuCommand", typeof(GameHallMediator));
					}
				}
				break;
			case "addmoney":
				// Acts only while the game hall is registered. The bag closes, and players below
				// level 7 get a tip instead of the mystery shop.
				if (Facade.HasMediator ("MEDIATOR_GameHallMediator")) {
					gamestatus.IsTskJump = false;
					Facade.RemoveMediator(MEDIATOR_NAME);
					if (myInfo.Level < 7) {
						gamestatus.TipsType=2;
						gamestatus.dialogTips = Common.getLocaleString("cs_GameHallMediator_788_0");
						if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
						{
							Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
							SendNotification("SHOW_TIPS");
						}
						else
						{
							SendNotification ("CMD_PopupMenuCommand",typeof (DialogTipsMediator));
						}
					}
					else {
                           
						SendNotification ("CMD_PopupMenuCommand", typeof(MysteryShopMediator));
					}
				}
				break;
			case "addgold":
				// Also requires the game hall; the bag closes and the VIP view opens with IsVip
				// cleared.
				if (Facade.HasMediator ("MEDIATOR_GameHallMediator")) {
					gamestatus.IsTskJump = false;
					Facade.RemoveMediator(MEDIATOR_NAME);
					
					gamestatus.IsVip = false;
					SendNotification ("CMD_PopupMenuCommand", typeof(VipViewMediator));
				}
				break;
			case "jumpOther":
				// Follows the link that showPage revealed for the current jumpType: 1 sets the
				// smithy jump flags with SmithJumpType 0, 0 opens the shop and 2 the world map.
				// The bag is removed first in each case.
				if(jumpType==1){
					gamestatus.IsJumpSmith=true;
					gamestatus.SmithJumpType=0;
					Facade.RemoveMediator(MEDIATOR_NAME);
					
					
					
					
					SendNotification ("CMD_PopupMenuCommand",typeof(SmithMediator));
					
					
				}else if(jumpType==0){
					Facade.RemoveMediator(MEDIATOR_NAME);
					SendNotification ("CMD_PopupMenuCommand",typeof(ShopMediator));
					
					
				}else if(jumpType==2){
					
					Facade.RemoveMediator(MEDIATOR_NAME);
					SendNotification ("CMD_PopupMenuCommand",typeof(WorldMapMediator));
				}
				break;
			default:
				// A slot click first clears the arrow animation and the ring.
				if(sender.name.StartsWith("zlockbox_"))
				{
					
					
					if(arrowFsa!=null)
					{
						UnityEngine.GameObject.Destroy(arrowFsa.gameObject);
						
					}
					
					if(ringg!=null)//光环
					{
						ringtype=0;
						UnityEngine.GameObject.Destroy(ringg);
					}
					
					
					MyInfoVo mc =Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
					
					String[] strArr1 = sender.name.Split(new char[] {'_'});
					
					// zz is the type field parsed as hex; for open empty slots it is fffffff
					// (268435455), and the click is ignored below.
					int zz=System.Convert.ToInt32(strArr1[1],16);

					// A locked slot offers to open more. The cost row is 9 + (BagSize - 45) / 5,
					// so BagSize 45 uses row 9 and 50 uses row 10. Column 1 is the amount shown,
					// and column 0 picks which closing string follows it. Confirming sends openbag
					// to OnDialogResult.
					if(strArr1[2].Equals("zzzz"))
					{
						
						UnityEngine.Debug.LogWarning("size="+mc.BagSize);
						//开启背包栏的费用
						if(Configration.costValue[9+(mc.BagSize-45)/5][0]==0)
						{
							SendNotification ("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup,
                                typeof(OptionDialogMediator), new object[]{OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_BagMediator_98_0"),Common.getLocaleString("cs_BagMediator_98_1")+Configration.costValue[9+(mc.BagSize-45)/5][1]+Common.getLocaleString("cs_BagMediator_98_3"), new string[] { "openbag",
								"cancel" }
							}));
						}
						else if(Configration.costValue[9+(mc.BagSize-45)/5][0]==1)
						{
							SendNotification ("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup,
                                                                                           typeof(OptionDialogMediator), new object[]{OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_BagMediator_98_0"),Common.getLocaleString("cs_BagMediator_98_1")+Configration.costValue[9+(mc.BagSize-45)/5][1]+Common.getLocaleString("cs_BagMediator_98_2"), new string[] { "openbag",
								"cancel" }
							}));
						}
						
						
						return;
						
					}
					
					
					
					if(zz==268435455)return;
					
					
					int position=System.Convert.ToInt32(strArr1[3],16);
					
					int eid=System.Convert.ToInt32(strArr1[2],16);
					
					// The id field is kept as hex text in EquipIndex and parsed into EquipId for
					// the detail popup. The equipment must still be in the map, because the
					// indexer is used directly.
					gamestatus.EquipIndex=strArr1[2];
					gamestatus.EquipId=System.Convert.ToInt32(strArr1[2],16);
					UnityEngine.Debug.Log("gamestatus.EquipId ="+gamestatus.EquipId);
					Equipment item =mc.Equipments[eid];
					UnityEngine.Debug.LogWarning("type="+item.type);
					
					// BagItemType groups types for the popup: 0 for equipment types 0–5; 1 for 10,
					// 11, 14 and 17–21; 2 for 6–9, 15, 16 and 22. Any other type keeps the
					// previous value.
					switch (item.type) {
					case 0:
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
						gamestatus.BagItemType=0;
						break;
					case 10:
					case 11:
					case 14:
					case 17:
					case 18:
					case 19:
					case 20:
					case 21:
						gamestatus.BagItemType=1;
						break;
					case 6:
					case 7:
					case 8:
					case 9:
					case 15:
					case 16:
					case 22:
						gamestatus.BagItemType=2;
						break;
					}

					// Reuses the popup if it is already registered, otherwise creates it.
					if(Facade.HasMediator("Mediator_BagItemMSGMediator"))
					{
						SendNotification("SHOW_BAGITEMMSGMEDIATOR");
					}
					else
					{
						SendNotification ("CMD_PopupMenuCommand",typeof (BagItemMSGMediator));
						
					}
				}else if(sender.name.StartsWith("butTab_"))
				{
					// butTab_ is 7 characters long, so Substring(7) yields the tab digit. Each tab
					// sets childType and jumpType, which later refreshes and showPage's empty-list
					// link depend on.
					byte index = byte.Parse(sender.name.Substring(7));
					selectTab(index);
					showBagButton(index);
					selectChildTab(0);
					if(index==0)
					{
						isAllButton=false;
						showCategoryItem(0);
						childType = index;
						jumpType=0;
					}
					else if(index==1)
					{
						isAllButton=false;
						showCategoryEquip(0);
						childType = index;
						jumpType=1;
						
						gamestatus.SmithJumpJob=0;
						
					}
					else if(index==2)
					{
						isAllButton=false;
						jumpType=2;
						showCategoryItem(1);
						
						childType=index;
						
						
					}
					else if(index==3)
					{
						// The All tab sets isAllButton for 5 fixed pages; initBagDetailsUI then
						// hides the jump link that showPage(0) revealed.
						isAllButton=true;
						showPage(0);
						initBagDetailsUI();
						childType = index;
					}
					
				}else if(strArr [0].Equals ("butChildTab")){
					// Sub-tab clicks rebuild only on the equipment tab. There the index is the job
					// passed to showCategoryEquip and remembered in bagchildType and SmithJumpJob.
					byte index = System.Convert.ToByte(strArr[1]);
					
					selectChildTab(index);
					isAllButton=false;
					
					if(childType==1)
					{
						jumpType=1;
						showCategoryEquip(index);
						bagchildType=index;
						gamestatus.SmithJumpJob=index;
					}
					
					
				}else if(strArr [0].Equals ("childEquip")){
					
					
					// Category tiles carry only the id, which is parsed from hex to find the
					// equipment; the tile is kept in tempDelectItemg before the popup opens.
					gamestatus.EquipIndex=strArr[1];
					gamestatus.EquipId=System.Convert.ToInt32(strArr[1],16);
					Equipment item=myInfo.Equipments[gamestatus.EquipId];
					UnityEngine.Debug.LogWarning("type="+item.type);
					
					switch (item.type) {
					case 0:
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
						gamestatus.BagItemType=0;
						break;
					case 10:
					case 11:
					case 14:
					case 17:
					case 18:
					case 19:
					case 20:
					case 21:
						gamestatus.BagItemType=1;
						break;
					case 6:
					case 7:
					case 8:
					case 9:
					case 15:
					case 16:
					case 22:
						gamestatus.BagItemType=2;
						break;
					}
					tempDelectItemg=sender;
					
					if(Facade.HasMediator("Mediator_BagItemMSGMediator"))
					{
						SendNotification("SHOW_BAGITEMMSGMEDIATOR");
					}
					else
					{
						SendNotification ("CMD_PopupMenuCommand",typeof (BagItemMSGMediator));
					}
					
				}
				break;
			}
			
		}
		
		
		//开启背包栏处理
		public override void OnDialogResult(string result)
		{
			base.OnDialogResult (result);
			
			// Only openbag is handled: it sends header 2, command 14, whose result processHall
			// reads.
			if(result.Equals ("openbag")){
				Message msg = new Message (2, 14);
				
				Facade.RetrieveProxy ("PROXY_SocketProxy").Data = msg;
			}
		}
		
		//拖动滑动：按下和拖动
		public override void OnPress(GameObject sender,bool isDown)
		{
			base.OnPress (sender,isDown);
			
			// Ignored while a page tween runs. A release over a slot, a tile or the background
			// ends a possible swipe; the press itself does nothing here.
			if(isOnDrag)
			{
				return;
			}
			
			string name = sender.name;
			if (name.StartsWith("zlockbox") || name.Equals("BGBOX")
			    || name.StartsWith("childEquip"))
			{
				if (!isDown)
				{
					onBagBoxDragMove (sender);
				}
			}
		}
		
		public override void OnDrag(GameObject sender, Vector2 delta)
		{
			base.OnDrag (sender, delta);
			string name = sender.name;
			if (name.StartsWith("zlockbox") || name.Equals("BGBOX")
			    || name.StartsWith("childEquip"))
			{
				// On the first drag event of a gesture, the current mouse position, not delta, is
				// stored as the start point. Later events only raise dragCount until the release
				// resets it.
				if (!isDrag)
				{
					if(dragCount==0)
					{
						isDrag=true;
						delta = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
						dragMoveV1 = delta;
						isDragMove = true;
					}
					dragCount++;
				}
			}
		}
		
		
		//触摸滑动
		private void onBagBoxDragMove(GameObject o)
		{
			// Compares the release x with the start x. More than 40 pixels to the right goes back
			// a page and more than 40 to the left goes forward, always within 1 to maxpage and
			// only when the released object has moveType 2. Example: start 500, release 430 is a
			// 70-pixel left swipe, so page 1 of 3 becomes 2.
			dragCount=0;
			isDrag=false;
			
			dragMoveV2 = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			if (isDragMove) //判断是否是滑动界面
			{
				if (dragMoveV2.x - dragMoveV1.x > 40f)//区域滑动
				{
					if(o.GetComponent<MyButtonSet>() !=null && o.GetComponent<MyButtonSet>().moveType==2)
					{
						
						if(nowpage>1)
						{
							// A rightward swipe is recorded as RIGHT, which shifts the grid +800
							// and shows the previous page.
							dragDirection = DragVO.DragDirection.RIGHT;
							nowpage=(byte)(nowpage-1);
							DragMove(dragDirection);
						}
					}
				}
				else if (dragMoveV1.x - dragMoveV2.x > 40f)
				{
					
					
					if(o.GetComponent<MyButtonSet>() !=null && o.GetComponent<MyButtonSet>().moveType==2)
					{
						if(nowpage<maxpage)
						{
							dragDirection = DragVO.DragDirection.LEFT; 
							nowpage=(byte)(nowpage+1);
							DragMove(dragDirection);
						}
						
					}
				}
				
				
				// Cleared whether or not a page changed, so the next gesture needs a new OnDrag.
				isDragMove = false;
			}
			
		}
		
		private void DragMove(DragVO.DragDirection dragDirection)//滑动处理
		{
			// Each page is 800 units wide in the grid's local space, and the tween moves from the
			// current position; isOnDrag keeps a second swipe from starting before this one ends.
			switch (dragDirection) {
			case DragVO.DragDirection.LEFT:
				addTween(TweenType.Position, bagGrid.gameObject, UITweener.Method.EaseInOut, 0.3f,
				         new Vector3(bagGrid.gameObject.transform.localPosition.x-800f, bagGrid.gameObject.transform.localPosition.y,
				                     bagGrid.gameObject.transform.localPosition.z));
				
				break;
			case DragVO.DragDirection.RIGHT:
				addTween(TweenType.Position, bagGrid.gameObject, UITweener.Method.EaseInOut, 0.3f,
				         new Vector3(bagGrid.gameObject.transform.localPosition.x+800f, bagGrid.gameObject.transform.localPosition.y,
				                     bagGrid.gameObject.transform.localPosition.z));
				
				break;
				
			case DragVO.DragDirection.UP:
				break;
			case DragVO.DragDirection.DOWN:
				break;
			}
			// Set before the tween starts; OnObjectTweenOver clears it when the grid tween ends.
			isOnDrag = true;
			startTween(false); //执行滑动动画
			
		}
		
		public override void OnObjectTweenOver(GameObject obj)
		{
			base.OnObjectTweenOver (obj);
			// At the end of a grid tween, re-enables every collider under the grid, sets the
			// arrows for the new page and updates the label. Example: with maxpage 3, nowpage 2
			// enables both arrows, while nowpage 3 disables only the right one.
			if (obj == bagGrid.gameObject) {
				if(dragDirection==DragVO.DragDirection.RIGHT || dragDirection==DragVO.DragDirection.LEFT || dragDirection==DragVO.DragDirection.NONE)
				{
					Collider[] cc=bagGrid.gameObject.GetComponentsInChildren<Collider>();
					foreach(Collider cs in cc)
					{
						cs.enabled=true;
					}
					if(nowpage==1)
					{
						leftarrowUI.spriteName = "unleftarrow";
						rightarrowUI.spriteName = "rightarrow";
					}
					else if(nowpage==maxpage)
					{
						leftarrowUI.spriteName = "leftarrow";
						rightarrowUI.spriteName = "unrightarrow";
					}
					else
					{
						leftarrowUI.spriteName = "leftarrow";
						rightarrowUI.spriteName = "rightarrow";
					}
					
					pagelabel.text=""+nowpage+" / "+maxpage;
					dragDirection=DragVO.DragDirection.NONE;
					isOnDrag = false;
				}
				
				
			}
			else if (obj == ringg && ringg != null) {
				// Each ring tween's end starts the next one. ringtype 1 grows the ring to 1.1 at
				// full opacity and 2 shrinks it to 0.6 at alpha 150, alternating every 0.8 seconds
				// until OnClick sets ringtype 0 and destroys the ring.
				if(ringtype==1)
				{
					addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*1.1f,new Color32(255,255,255,255));
					startTween(true);
					ringtype=2;
				}
				else if(ringtype==2)
				{
					
					addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*0.6f,new Color32(255,255,255,150));
					startTween(true);
					ringtype=1;
				}
				
				
			}
		}
	}
}
