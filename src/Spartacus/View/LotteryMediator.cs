/*
 * Builds a lottery panel with two draw modes. It fills four horizontal item rows from
 * comma-separated id lists in Configration, shows counters and costs, and exchanges shop and
 * user-info messages through the socket proxy. Mode A (chickType 1) and mode B (chickType 2) share
 * the same rows, labels and handlers, and switching mode rebuilds the rows and asks for that
 * mode's counters. A draw runs as a chain: OnClick calls showAnim, which disables input; StopAnim
 * sends the draw request at the last animation frame; processLottery case 9 shows the result tip
 * and asks for counters; case 8 stores num and re-enables input.
 */
using UnityEngine;
using PureMVC.Interfaces;
using System.Collections;
using System.Collections.Generic;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.util;
using System.Xml;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.ui;

namespace Assets.valdaren.Spartacus.View {
	/// <summary>
	/// Mediator for the lottery view. OnInitializeViewCompleted and all handlers dereference myInfo
	/// and gameStatus, which are only assigned in OnRegister, so the mediator has to be registered
	/// before its view finishes initialising.
	/// </summary>
	class LotteryMediator : ValdarenMediator {
		
		/// <summary>
		/// Key under which this mediator is removed in OnDialogResult and in the close branch of
		/// OnClick. The new modifier hides the base class's constant of the same name, so code that
		/// reaches it through the base type gets the base value instead.
		/// </summary>
		public new const string MEDIATOR_NAME = "MEDIATOR_FenrolinRankMediator";
		public const string SHOW_FENROLINRANKMEDIATOR = "SHOW_FENROLINRANKMEDIATOR";
		public const string HIDE_FENROLINRANKMEDIATOR = "HIDE_FENROLINRANKMEDIATOR";
		/// <summary>
		/// Game status object shared through PROXY_GAMESTATUS. Its LotteryACount picks the mode A
		/// cost text and decides whether the gold check in OnClick applies. Its TipsType and
		/// dialogTips carry the text for the tips dialog.
		/// </summary>
		private GameStatusVO gameStatus;
		/// <summary>
		/// Player data from Proxy_MyInfoProxy. It is read for the gold label, for the player level
		/// sent with analytics events and for the count of equipment id 418 shown in mode B.
		/// </summary>
		private MyInfoVo myInfo;
		
		private LotteryView lotteryView;
		private UILabel labGold;
		private UILabel lotterytitleLabA;
		private UILabel lotterytitleLabB;
		private UILabel lotterytitleLabB1;

		private UILabel lotterycountLabA;
		private UILabel lotterycountLabB;
		private UILabel lotterycashLab;

		private UILabel oneInfoLab;
		private UILabel twoInfoLab;
		private UILabel threeInfoLab;
		private UILabel fourInfoLab;
		/// <summary>
		/// Containers for the four item rows. Each showItemList call empties all four and refills
		/// them for the selected mode.
		/// </summary>
		private GameObject itemList_0g, itemList_1g, itemList_2g, itemList_3g;
		private UIScrollView aitemDragPanel, bitemDragPanel, citemDragPanel, ditemDragPanel;
		private UIGrid aitemGrid, bitemGrid, citemGrid, ditemGrid;
		private UIScrollBar ascrollBar, bscrollBar, cscrollBar, dscrollBar;

		/// <summary>
		/// Mode tabs and the close button. The selected tab is tinted white with its UIImageButton
		/// disabled, and the other tab is tinted grey and left enabled.
		/// </summary>
		private UIImageButton but_A, but_B, closeButton;

		/// <summary>
		/// Number of ids in each of the four comma-separated entries of Configration.equipmentAId
		/// and equipmentBId. They are filled once during view setup and used as loop bounds in
		/// showItemList.
		/// </summary>
		private int[] lengthA;
		private int[] lengthB;
		private UISprite goldicon, icon418;
		private UILabel goldtitle;
		/// <summary>
		/// Counter and maximum for each mode. The initial values are only placeholders: the counter
		/// labels show --/-- until processLottery case 8 overwrites these fields and writes them
		/// into the label.
		/// </summary>
		private short lotteryCountA = 100;
		private short lotteryCountB = 200;
		private short lotteryCountAMAX = 300;
		private short lotteryCountBMAX = 300;
		/// <summary>
		/// Price appended to the mode A cost text whenever LotteryACount is non-zero. Nothing in
		/// this class assigns it after construction, so the label always shows 100.
		/// </summary>
		private short lotteryCash = 100;
		/// <summary>
		/// A single reader shared by processUserinfo and processLottery. Each call replaces the
		/// buffer and moves to position 1, so no read state carries over from one message to the
		/// next.
		/// </summary>
		DataInputStream dis = new DataInputStream();
		private FSpriteAnimation pushAnim;
		/// <summary>
		/// Parent object of the draw button. showAnim and StopAnim swap its child between the
		/// static image lotteryUI and the animation lotteryAnim.
		/// </summary>
		private GameObject lotteryButtong;
		/// <summary>
		/// Holds the draw animation from the moment showAnim creates it. StopAnim polls its current
		/// sprite name and destroys it at the last frame.
		/// </summary>
		private FSpriteAnimation lotteryAnim;
		private UISprite lotteryUI;
		/// <summary>
		/// Selected draw mode: 1 for A, 2 for B. It picks the mode byte sent with shop requests (0
		/// for 1, 1 for 2) and which fields and labels processLottery updates.
		/// </summary>
		private byte chickType = 1;
		/// <summary>
		/// Int read from the latest shop case 8 data. It is written back into the draw request in
		/// StopAnim, and stays at 1 until the first case 8 arrives.
		/// </summary>
		private int num = 1;
		private GameObject[] bitem3g;
		private GameObject item4g, item3g;
		/// <summary>
		/// Set when a draw is started from the LotteryButton branch. On close, OnClick then also
		/// sends a user-info message with sub-command 1.
		/// </summary>
		private bool haveLotteryed = false;
		
		/// <summary>
		/// Creates a new GameObject carrying a LotteryView component and passes it to the base
		/// mediator as this mediator's view component.
		/// </summary>
		public LotteryMediator(): base(MEDIATOR_NAME, new GameObject("fenrolinRankView").AddComponent<LotteryView>(), false){}
		
		/// <summary>
		/// Subscribes to player-info changes and to the shop and user-info message headers.
		/// HandleNotification dispatches on these three names.
		/// </summary>
		public override IList<string> ListNotificationInterests() {
			List<string> list = new List<string>();
			list.Add(NotificationDefine.NOTIFICATION_MYINFO_CHANGED);
			list.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_SHOP]);
			list.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_USERINFO]);
			return list;
		}
		    

		/// <summary>
		/// Raises the loading indicator, which OnInitializeViewCompleted lowers as its last step.
		/// It also caches the two proxy data objects that every later method reads.
		/// </summary>
		public override void OnRegister() {	
			base.OnRegister();
			SendNotification("MEDIATOR_NAME_SHOW_LOADING");
			myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
			gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;

			
		}

		public override void OnRemove()
		{
			base.OnRemove();
			// On machines flagged as low-memory, the lottery atlas is evicted from the shared
			// resource cache when this mediator is removed.
			if (Assets.valdaren.Spartacus.Configration.isLowMemoryMachine)
			{
				Assets.valdaren.Spartacus.Model.vo.ResourceCache.Instance.RemoveResource("lotteryAtlas");
			}
		}
		
		/// <summary>
		/// Binds widgets by name, sets up the rows and tabs, builds the mode A lists and sends the
		/// opening requests. The order matters: the grids must exist and lengthA and lengthB must
		/// be filled before showItemList(1) runs, because showItemList reads them.
		/// </summary>
		public override void OnInitializeViewCompleted(ValdarenView view) {
			base.OnInitializeViewCompleted(view);
			lotteryView=ViewComponent as LotteryView;
			
			labGold = lotteryView.getLabel("labGold");
			lotterytitleLabA = lotteryView.getLabel("lotterytitleA");
			lotterytitleLabB = lotteryView.getLabel("lotterytitleB");
			lotterytitleLabB1 = lotteryView.getLabel("lotterytitleB1");
			
			lotterycountLabA = lotteryView.getLabel("lotterycountA");
			lotterycountLabB = lotteryView.getLabel("lotterycountB");
			lotterycashLab = lotteryView.getLabel("lotterycash");

			pushAnim = lotteryView.getSprite("pushAnim").GetComponent<FSpriteAnimation>();
			pushAnim.type = FSpriteAnimation.LoopType.GoAndBack;

			ascrollBar = lotteryView.getScrollBar("scrollbar_0");
			bscrollBar = lotteryView.getScrollBar("scrollbar_1");
			cscrollBar = lotteryView.getScrollBar("scrollbar_2");
			dscrollBar = lotteryView.getScrollBar("scrollbar_3");
			itemList_0g = lotteryView.getPane("itemList_0").gameObject;
			// Each row keeps the pane's existing UIScrollView and adds a new UIGrid with
			// horizontal 80 by 100 cells. showItemList later passes the scroll view and grid
			// together to NGUIFix26To35.SetGridPositon.
			aitemDragPanel = itemList_0g.GetComponent<UIScrollView>();
			aitemGrid = itemList_0g.AddComponent<UIGrid>();
			aitemGrid.cellWidth = 80;
			aitemGrid.cellHeight = 100;
			aitemGrid.arrangement = UIGrid.Arrangement.Horizontal;
		

			// Row 1 is set up exactly like row 0.
			itemList_1g =lotteryView.getPane("itemList_1").gameObject;
			bitemDragPanel = itemList_1g.GetComponent<UIScrollView>();
			bitemGrid = itemList_1g.AddComponent<UIGrid>();
			bitemGrid.cellWidth = 80;
			bitemGrid.cellHeight = 100;
			bitemGrid.arrangement = UIGrid.Arrangement.Horizontal;

			// Row 2 is set up exactly like row 0; its scroll bar and grid are reset inside each
			// mode branch of showItemList.
			itemList_2g = lotteryView.getPane("itemList_2").gameObject;
			citemDragPanel = itemList_2g.GetComponent<UIScrollView>();
			citemGrid = itemList_2g.AddComponent<UIGrid>();
			citemGrid.cellWidth = 80;
			citemGrid.cellHeight = 100;
			citemGrid.arrangement = UIGrid.Arrangement.Horizontal;
		

			// Row 3 is set up exactly like row 0.
			itemList_3g = lotteryView.getPane("itemList_3").gameObject;
			ditemDragPanel = itemList_3g.GetComponent<UIScrollView>();
			ditemGrid = itemList_3g.AddComponent<UIGrid>();
			ditemGrid.cellWidth = 80;
			ditemGrid.cellHeight = 100;
			ditemGrid.arrangement = UIGrid.Arrangement.Horizontal;


			
			closeButton = lotteryView.getImageButton("closeButton");
			#region A抽奖按钮
			// Mode A starts selected, so its tab is tinted white and made unclickable. This
			// matches chickType = 1 below and the ALotteryButton branch of OnClick.
			but_A = lotteryView.getImageButton("ALotteryButton");
			UISprite aSprite = but_A.gameObject.GetComponentInChildren<UISprite>();
			aSprite.color = new Color32(255, 255, 255, 255);
			but_A.enabled = false;
			#endregion
			#region B抽奖按钮
			// Mode B's tab starts tinted grey, 170 on each colour channel, and stays clickable.
			but_B = lotteryView.getImageButton("BLotteryButton");
			UISprite bSprite = but_B.gameObject.GetComponentInChildren<UISprite>();
			bSprite.color = new Color32(170, 170, 170, 255);
			but_B.enabled = true;
			#endregion


		
			lengthA = new int[4];
			lengthB = new int[4];
			// Counts the ids in each row, for example "12,34,56" gives 3. Both config arrays need
			// at least four entries. An empty entry still counts as 1, because Split returns one
			// empty element, and Convert.ToInt32 then rejects that element in showItemList.
			for (int j = 0; j < 4; j++)
			{
				lengthA[j] = Configration.equipmentAId[j].Split(',').Length;
				lengthB[j] = Configration.equipmentBId[j].Split(',').Length;
			}
			icon418 = lotteryView.getImage("icon418");
			goldicon = lotteryView.getImage("cashicon");
			goldtitle = lotteryView.getLabel("goldtitle");
			// Starts in mode A and builds its lists before any counters have been received, which
			// is why the counter label shows --/--.
			chickType = 1;
			showItemList(chickType);
			// User-info request with sub-command 27 and payload byte 41. processUserinfo case 27
			// is where a LotteryACount byte from user-info data gets stored.
			Message msg = new Message(MSG_Define.MSG_USERINFO, 27);
			msg.writeByte(41);
			// Assigning a Message to the socket proxy's Data is how this class hands over every
			// outgoing request.
			Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;


			lotterycountLabA.text = Common.getLocaleString("cs_LotteryMediator_68_0") + "--/--";

			// Cost text rule repeated throughout the class. With LotteryACount 0, the label shows
			// the text for cs_LotteryMediator_176_0 alone. Otherwise it shows
			// cs_LotteryMediator_69_0 followed by lotteryCash; for example a count of 3 gives that
			// text plus 100.
			if (gameStatus.LotteryACount == 0)
			{
				lotterycashLab.text = Common.getLocaleString("cs_LotteryMediator_176_0");
				
			}
			else { lotterycashLab.text = Common.getLocaleString("cs_LotteryMediator_69_0") + lotteryCash; }
			labGold.text = "" + myInfo.Gold;
			// lotteryUI starts as the image already placed in the view. showAnim destroys it, and
			// StopAnim creates a replacement with the same name under lotteryButtong.
			lotteryButtong = lotteryView.getSprite("LotteryButton");
			lotteryUI = lotteryView.getImage("lotterybuttonImg");
			// The coroutine runs on the view's MonoBehaviour, so it stops when that component is
			// disabled or destroyed, not when this mediator is removed.
			lotteryView.StartCoroutine(StopAnim());

			// Two shop requests are sent: sub-command 10 with no payload, then sub-command 8 with
			// byte 0 for mode A. Shop data with sub-command 8 is what fills the counters and
			// enables the buttons in processLottery.
			Message msgLottery = new Message(MSG_Define.MSG_SHOP, 10);
			Facade.RetrieveProxy("PROXY_SocketProxy").Data = msgLottery;
			Message _msg = new Message(MSG_Define.MSG_SHOP, 8);
			_msg.writeByte(0);
			Facade.RetrieveProxy("PROXY_SocketProxy").Data = _msg;
			SendNotification("MEDIATOR_NAME_HIDE_LOADING");
			Debug.LogWarning("加载界面");
		}

		/// <summary>
		/// Turns off the colliders of the draw button, both tabs and the close button, so no click
		/// reaches OnClick while a draw is in progress.
		/// </summary>
		public void buttonFalse()
		{
			lotteryButtong.GetComponent<BoxCollider>().enabled = false;
			but_A.GetComponent<BoxCollider>().enabled = false;
			but_B.GetComponent<BoxCollider>().enabled = false;
            closeButton.GetComponent<BoxCollider>().enabled = false;
		}
		/// <summary>
		/// Undoes buttonFalse. It is called only from processLottery case 8, so input stays off
		/// from showAnim until shop data with sub-command 8 is handled.
		/// </summary>
		public void buttonTrue()
		{
			lotteryButtong.GetComponent<BoxCollider>().enabled = true;
			but_A.GetComponent<BoxCollider>().enabled = true;
			but_B.GetComponent<BoxCollider>().enabled = true;
            closeButton.GetComponent<BoxCollider>().enabled = true;
		}

		/// <summary>
		/// Polls the draw animation every 0.03 seconds. When its sprite reaches lotteryanim_13, it
		/// sends shop sub-command 9 with the mode byte and num, puts a new static image under
		/// lotteryButtong and destroys the animation. isStop stays true, so polling continues for
		/// as long as the coroutine runs.
		/// </summary>
		IEnumerator StopAnim() {
			bool isStop = true;
			while (isStop)
			{
				// Unity reports a destroyed object as null, so once the Destroy below takes effect
				// this branch is skipped until showAnim creates the next animation.
				if (lotteryAnim != null)
				{
					// The request is tied to this exact frame name. Renaming the atlas frames, or
					// shortening the sequence so it never reaches 13, would stop any draw request
					// from being sent.
					if (lotteryAnim.gameObject.GetComponent<UISprite>().spriteName.Equals("lotteryanim_13"))
					{
						// If chickType is neither 1 nor 2, nothing is sent, but the image is still
						// restored and the animation destroyed.
						if (chickType == 1)
						{
							Message _msg = new Message(MSG_Define.MSG_SHOP, 9);
							_msg.writeByte(0);
							_msg.writeInt(num);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = _msg;
						}
						else if (chickType == 2)
						{
							Message _msg = new Message(MSG_Define.MSG_SHOP, 9);
							_msg.writeByte(1);
							_msg.writeInt(num);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = _msg;
						}
						lotteryUI=lotteryView.AddImage(lotteryButtong, "lotterybuttonImg", "lotteryAtlas", "lotterybutton", Vector3.zero, Vector3.one, UISprite.Type.Simple);
						Object.Destroy(lotteryAnim.gameObject);
					}
				}
				yield return new WaitForSeconds(0.03f);
			}
		}
		/// <summary>
		/// Starts a draw. It plays the sound, removes the static image, disables input and creates
		/// the animation under lotteryButtong. Because a destroyed lotteryUI compares equal to
		/// null, a second call before StopAnim restores the image does nothing.
		/// </summary>
		public void showAnim() {
			if (lotteryUI!= null)
			{
				AudioController.Play("gashapon");
				Object.Destroy(lotteryUI.gameObject);
				buttonFalse();
				lotteryAnim = lotteryView.AddAnimation(lotteryButtong, "lotteryAnim", Vector3.zero, Vector3.one, "lotteryAtlas", "lotteryanim", true);
				lotteryAnim.type = FSpriteAnimation.LoopType.ToFirst;
			}
		}
		
		/// <summary>
		/// Player-info changes refresh the gold label, and shop and user-info messages hand their
		/// raw bytes to processLottery and processUserinfo. The case labels are literal strings, so
		/// they must equal the MSG_HEADER_NAME entries subscribed in ListNotificationInterests or
		/// the handlers never run.
		/// </summary>
		public override void HandleNotification(INotification notification) {
			base.HandleNotification(notification);
			switch(notification.Name) {           
				case NotificationDefine.NOTIFICATION_MYINFO_CHANGED:
					labGold.text = ""+myInfo.Gold;
					break;
				case "MSG_SHOP":
					processLottery(notification.Body as byte[]);
					break;
				case "MSG_USERINFO":
					processUserinfo(notification.Body as byte[]);
					break;
			}
		}

		/// <summary>
		/// Reads user-info data. Byte 0 is skipped and byte 1 is the sub-command. Only 27 is
		/// handled: it stores the next byte as LotteryACount and reapplies the cost text rule to
		/// lotterycashLab.
		/// </summary>
		public void processUserinfo(byte[] data)
		{

			dis.setBuffer(data);
			dis.setPosition(1);
			byte cmd = dis.readByte();
			switch (cmd)
			{
				case 27:
					gameStatus.LotteryACount = dis.readByte();
					Debug.LogWarning("lotterycount="+ gameStatus.LotteryACount);
					if (gameStatus.LotteryACount == 0)
					{
						lotterycashLab.text = Common.getLocaleString("cs_LotteryMediator_176_0");
					Debug.LogWarning("lotterycashLab.text=" + lotterycashLab.text);
					}
					else { lotterycashLab.text = Common.getLocaleString("cs_LotteryMediator_69_0") + lotteryCash; }
					break;
			}
		}
		
		/// <summary>
		/// Reads shop data with the same layout, where byte 1 is the sub-command. Case 8 carries
		/// two shorts (count and maximum) followed by an int stored in num. Case 9 carries the
		/// short id of the drawn item.
		/// </summary>
		public void processLottery(byte[] data){
			dis.setBuffer(data);
			dis.setPosition(1);
			byte cmd = dis.readByte();
			switch(cmd){
				case 8:
					// The current chickType, not anything in the message, decides whether the two
					// shorts go into the A fields or the B fields.
					if(chickType==1){
						lotteryCountA=dis.readShort();
						lotteryCountAMAX = dis.readShort();
						if (gameStatus.LotteryACount == 0)
						{
							lotterycashLab.text = Common.getLocaleString("cs_LotteryMediator_176_0");
						}
						else { lotterycashLab.text = Common.getLocaleString("cs_LotteryMediator_69_0") + lotteryCash; }
						// Counter text is the locale prefix followed by count/max; for example 12
						// and 300 give the prefix plus "12/300".
						lotterycountLabA.text = Common.getLocaleString("cs_LotteryMediator_68_0") + lotteryCountA + "/" + lotteryCountAMAX;

                    }else if(chickType==2){
						lotteryCountB=dis.readShort();
						lotteryCountBMAX = dis.readShort();
						lotterycountLabB.text = Common.getLocaleString("cs_LotteryMediator_68_0") + lotteryCountB + "/" + lotteryCountBMAX;
						
						// Mode B also refreshes the header with the player's current count of
						// equipment id 418, placed after a fixed run of spaces.
						goldtitle.text = Common.getLocaleString("cs_LotteryMediator_69_2") + "               * " + myInfo.countEquipmentById(418);
					}
					// num is read after the mode's shorts and is echoed back in the next draw
					// request. This case is the only place input is re-enabled.
					num = dis.readInt();
					buttonTrue();
					break;
				case 9:
					short itemId = dis.readShort();

					//更新记录抽奖数量
					if (itemId != 41 && itemId != 42)
					{
						if (chickType == 1)
						{	//记录抽奖次序
							gameStatus.LotteryACount+=1;
							// Each counted draw sends two analytics events, each carrying the
							// account name and player level with a count of 1. Mode B sends its
							// own pair of event names.
							Dictionary<string, string> dc = new Dictionary<string, string>();
							dc["游戏账号"] = gameStatus.Username;
							dc["玩家等级"] = myInfo.Level.ToString();
							Umeng.Analytics.Event("ChickLottery1", dc, 1);
							Dictionary<string, string> d = new Dictionary<string, string>();
							d["游戏账号"] = gameStatus.Username;
							d["玩家等级"] = myInfo.Level.ToString();
							Umeng.Analytics.Event("OneChickLottery1", d, 1);
						}
						else if (chickType == 2)
						{
							Dictionary<string, string> c = new Dictionary<string, string>();
							c["游戏账号"] = gameStatus.Username;
							c["玩家等级"] = myInfo.Level.ToString();
							Umeng.Analytics.Event("ChickLottery2", c, 1);
							Dictionary<string, string> d = new Dictionary<string, string>();
							d["游戏账号"] = gameStatus.Username;
							d["玩家等级"] = myInfo.Level.ToString();
							Umeng.Analytics.Event("OneChickLottery2", d, 1);
						}
                    }
					#region 抽奖费用刷新
					// Mode A reapplies the cost text rule with the updated count. Mode B always
					// shows cs_LotteryMediator_69_1.
					if(chickType==1)
					{
						if (gameStatus.LotteryACount == 0)
						{
							lotterycashLab.text = Common.getLocaleString("cs_LotteryMediator_176_0");
						}
						else { lotterycashLab.text = Common.getLocaleString("cs_LotteryMediator_69_0") + lotteryCash; }
					} else {
						lotterycashLab.text = Common.getLocaleString("cs_LotteryMediator_69_1");
					}
					#endregion
                    #region 抽奖提示
                    // The tips dialog takes its type and text from gameStatus, so both are set
                    // before it is shown. The text is Configration.getString for the drawn item
                    // id.
                    gameStatus.TipsType = (int)DialogTipsMediator.TIPS_TYPE.ReadString;
					gameStatus.dialogTips = Configration.getString(itemId);

					// 显示提示

					if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						// If a tips mediator is already registered, it is removed and SHOW_TIPS is
						// sent. Otherwise the popup command creates DialogTipsMediator.
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification("SHOW_TIPS");
					}
					else
					{
						SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
					}
					#endregion
					//刷新抽取到的翻牌机数量

					Message _msgs = new Message(MSG_Define.MSG_SHOP, 8);
					// Asks again for the current mode's counters. Handling the resulting case 8
					// data is what re-enables the input that showAnim turned off.
					if (chickType == 1)
					{
						_msgs.writeByte(0);
					}
					else if (chickType == 2)
					{
						_msgs.writeByte(1);
					}
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = _msgs;

					break;
				case 12:
					int iCount = dis.readNumber();
					for (int j = 0; j < iCount; j++)
					{
						// 是否高级翻牌
						bool isAdv = dis.readByte() == 1;
						// 道具Id
						int itemId1 = dis.readInt();
						// 道具数量
						string cnt = dis.readString();
					}
					break;
			}
		}


		/// <summary>
		/// 显示装备道具列表
		/// </summary>
		/// <param name="type"></param>
		public void showItemList(byte type)
		{
			// Every item built below gets a BoxCollider, so collecting colliders finds the old
			// items. Each one is detached before Destroy because Destroy only takes effect at the
			// end of the frame, and the grids are repositioned later in this same call.
			BoxCollider[] boxCollidersA = itemList_0g.GetComponentsInChildren<BoxCollider>();
			foreach (var item in boxCollidersA)
			{
				item.transform.parent = null;
				Object.Destroy(item.gameObject);
			}

			BoxCollider[] boxCollidersB = itemList_1g.GetComponentsInChildren<BoxCollider>();
			foreach (var item in boxCollidersB)
			{
				item.transform.parent = null;
				Object.Destroy(item.gameObject);
			}

			BoxCollider[] boxCollidersC = itemList_2g.GetComponentsInChildren<BoxCollider>();
			foreach (var item in boxCollidersC)
			{
				item.transform.parent = null;
				Object.Destroy(item.gameObject);
			}

			BoxCollider[] boxCollidersD = itemList_3g.GetComponentsInChildren<BoxCollider>();
			foreach (var item in boxCollidersD)
			{
				item.transform.parent = null;
				Object.Destroy(item.gameObject);
			}


			// Mode A shows the gold icon and label, hides the equipment-418 icon, fills the A
			// title and clears the B titles.
			if (type == 1)
			{
				goldtitle.text = Common.getLocaleString("cs_LotteryMediator_80_0");
				icon418.gameObject.SetActive(false);
				goldicon.gameObject.SetActive(true);
				labGold.gameObject.SetActive(true);
				if (gameStatus.LotteryACount == 0)
				{
					lotterycashLab.text = Common.getLocaleString("cs_LotteryMediator_176_0");
				}
				else { lotterycashLab.text = Common.getLocaleString("cs_LotteryMediator_69_0") + lotteryCash; }

				lotterycountLabA.text = Common.getLocaleString("cs_LotteryMediator_68_0") + "--/--";
				lotterycountLabB.text = "";
				lotterytitleLabA.text = Common.getLocaleString("cs_LotteryMediator_62_0");
				lotterytitleLabB.text = "";
				lotterytitleLabB1.text = "";
				#region 0项目搜索装备
				// Row 0 of mode A. Each id becomes a sprite named item_<j in two hex digits>_<id>;
				// for example j = 10 and id 34 give item_0a_34. OnClick splits that name on '_'
				// and parses its third part, so an id must not contain '_'.
				for (int j = 0; j < lengthA[0]; j++)
				{
					GameObject itemg=lotteryView.AddSprite(itemList_0g, "item_" + j.ToString("x2") + "_" + Configration.equipmentAId[0].Split(',')[j], Vector3.zero, Vector3.one);
					// The 80 by 70 collider makes the item clickable, and it is also what the next
					// showItemList call uses to find and remove the item.
					lotteryView.AddBoxCollider(itemg,new Vector3(0,0,-1),new Vector3(80f,70f, lotteryView.getBoxColliderZValue()));

					// Configration.equiptype is indexed by the numeric id, so every listed id must
					// fall inside that array. The type value then chooses the icon atlas.
					int equiptype = Assets.valdaren.Spartacus.Configration.equiptype[System.Convert.ToInt32(Configration.equipmentAId[0].Split(',')[j])];

					string atlasName = null;
					// Types not listed below, such as 12 or 13, leave atlasName null.
					switch (equiptype)
					{
						case 0:
						case 1:
						case 2:
						case 3:
						case 4:
						case 5:
							atlasName = "equipAtlas";
							break;
						case 6:
						case 7:
						case 10:
						case 20:
						case 22:
							atlasName = "materialAtlas";
							break;
						case 8:
						case 9:
						case 11:
						case 14:
						case 15:
						case 16:
						case 17:
						case 18:
						case 19:
						case 21:
							atlasName = "mallAtlas";
							break;


					}
					// Id 159 is drawn from newgeneralAtlas whatever its type, and OnClick shows no
					// tip for it.
					if (System.Convert.ToInt32(Configration.equipmentAId[0].Split(',')[j]) == 159) {
						atlasName = "newgeneralAtlas";
					}
					// Type 10 items get a frame, an icon and overlays read from their XML config.
					// Other types get a frame, an icon placed one step forward in z and, in this
					// row, a +10 label.
					if (equiptype == 10)
					{
						lotteryView.AddImage(itemg, "box", "newgeneralAtlas", "box_3",Vector3.zero,Vector3.one,UISprite.Type.Simple);
						lotteryView.AddImage(itemg, "equipicon", atlasName, "equip_" + Configration.getEquipmentIcon(System.Convert.ToInt32(Configration.equipmentAId[0].Split(',')[j])),Vector3.zero,Vector3.one,UISprite.Type.Simple);
						XmlElement tempEquipXml = Configration.getEquipmentConfig(System.Convert.ToInt32(Configration.equipmentAId[0].Split(',')[j]));
						if (tempEquipXml != null)
						{
							// An extendvalue0 above 0 adds the icon equip_<value>, sized 33 by 32,
							// on its own clipped panel. GetAttribute returns an empty string for a
							// missing attribute, and Int32.Parse throws a FormatException on it.
							if (System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue0")) > 0)
							{
								UIPanel jobPanel;
								jobPanel = lotteryView.AddPane(itemg, "jobimg", new Vector3(0, 0, -2), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								// The overlay's z offset is taken from the item's world position
								// minus 1.
								lotteryView.AddImage(jobPanel.gameObject, "jobimg", atlasName, "equip_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue0")), new Vector3(0, 0, itemg.transform.position.z - 1), new Vector3(33, 32, 1), UISprite.Type.Sliced);
							}
							// An extendvalue1 from 1 to 4 places blueprintstar_<value> at (25, 5)
							// with a left pivot; for example 3 gives blueprintstar_3 anchored
							// left. Any other value, including 0, still adds a star image but with
							// a right pivot.
							if (System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")) > 0 && System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")) < 5)
							{
								UIPanel starPanel;
								starPanel = lotteryView.AddPane(itemg, "starimg", new Vector3(0, 0, -3), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(starPanel.gameObject, "starimg", atlasName, "blueprintstar_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")), new Vector3(25, 5, itemg.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left);
							}
							else
							{
								UIPanel starPanel;
								starPanel = lotteryView.AddPane(itemg, "starimg", new Vector3(0, 0, -3), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(starPanel.gameObject, "starimg", atlasName, "blueprintstar_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")), new Vector3(25, 5, itemg.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right);
							}
						}
					}
					else {
						lotteryView.AddImage(itemg, "box", "newgeneralAtlas", "box_3", Vector3.zero, Vector3.one, UISprite.Type.Simple);
						lotteryView.AddImage(itemg, "equipImg", atlasName, "equip_" + Configration.getEquipmentIcon(System.Convert.ToInt32(Configration.equipmentAId[0].Split(',')[j])), new Vector3(0, 0, -1), Vector3.one, UISprite.Type.Simple);
						lotteryView.AddLabel(itemg, "lab", "", "+10", Color.white, new Vector3(15, -25, -2), Vector3.one * 16, UILabel.Effect.Outline);
					}
				}
				#endregion

				#region 1项目搜索装备
				// Row 1 of mode A is built like row 0, with frame box_2 for type 10, frame box
				// otherwise and no +10 label.
				for (int j = 0; j < lengthA[1]; j++)
				{
					GameObject itemg = lotteryView.AddSprite(itemList_1g, "item_" + j.ToString("x2") + "_" + Configration.equipmentAId[1].Split(',')[j], Vector3.zero, Vector3.one);
					lotteryView.AddBoxCollider(itemg, new Vector3(0, 0, -1), new Vector3(80, 70, lotteryView.getBoxColliderZValue()));
					int equiptype = Assets.valdaren.Spartacus.Configration.equiptype[System.Convert.ToInt32(Configration.equipmentAId[1].Split(',')[j])];
					string atlasName = null;
					switch (equiptype)
					{
						case 0:
						case 1:
						case 2:
						case 3:
						case 4:
						case 5:
							atlasName = "equipAtlas";
							break;
						case 6:
						case 7:
						case 10:
						case 20:
						case 22:
							atlasName = "materialAtlas";
							break;
						case 8:
						case 9:
						case 11:
						case 14:
						case 15:
						case 16:
						case 17:
						case 18:
						case 19:
						case 21:
							atlasName = "mallAtlas";
							break;


					}
					if (System.Convert.ToInt32(Configration.equipmentAId[1].Split(',')[j]) == 159)
					{
						atlasName = "newgeneralAtlas";
					}
					if (equiptype == 10)
					{
						lotteryView.AddImage(itemg, "box", "newgeneralAtlas", "box_2", Vector3.zero, Vector3.one, UISprite.Type.Simple);
						lotteryView.AddImage(itemg, "equipicon", atlasName, "equip_" + Configration.getEquipmentIcon(System.Convert.ToInt32(Configration.equipmentAId[1].Split(',')[j])), Vector3.zero, Vector3.one, UISprite.Type.Simple);
						XmlElement tempEquipXml = Configration.getEquipmentConfig(System.Convert.ToInt32(Configration.equipmentAId[1].Split(',')[j]));
						if (tempEquipXml != null)
						{
							if (System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue0")) > 0)
							{
								UIPanel jobPanel;
								jobPanel = lotteryView.AddPane(itemg, "jobimg", new Vector3(0, 0, -2), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(jobPanel.gameObject, "jobimg", atlasName, "equip_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue0")), new Vector3(0, 0, itemg.transform.position.z - 1), new Vector3(33, 32, 1), UISprite.Type.Sliced);
							}
							if (System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")) > 0 && System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")) < 5)
							{
								UIPanel starPanel;
								starPanel = lotteryView.AddPane(itemg, "starimg", new Vector3(0, 0, -3), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(starPanel.gameObject, "starimg", atlasName, "blueprintstar_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")), new Vector3(25, 5, itemg.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left);
							}
							else
							{
								UIPanel starPanel;
								starPanel = lotteryView.AddPane(itemg, "starimg", new Vector3(0, 0, -3), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(starPanel.gameObject, "starimg", atlasName, "blueprintstar_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")), new Vector3(25, 5, itemg.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right);
							}
						}
					}
					else {
						lotteryView.AddImage(itemg, "box", "newgeneralAtlas", "box", Vector3.zero, Vector3.one, UISprite.Type.Simple);
						lotteryView.AddImage(itemg, "equipImg", atlasName, "equip_" + Configration.getEquipmentIcon(System.Convert.ToInt32(Configration.equipmentAId[1].Split(',')[j])), new Vector3(0, 0, -1), Vector3.one, UISprite.Type.Simple);
					}
				}
				#endregion
				
				#region 2项目搜索装备
				// Row 2 of mode A uses frame box_1 for type 10 and box_3 otherwise.
				for (int j = 0; j < lengthA[2]; j++)
				{
					GameObject itemg = lotteryView.AddSprite(itemList_2g, "item_" + j.ToString("x2") + "_" + Configration.equipmentAId[2].Split(',')[j], Vector3.zero, Vector3.one);
					lotteryView.AddBoxCollider(itemg, new Vector3(0, 0, -1), new Vector3(80, 70, lotteryView.getBoxColliderZValue()));
					int equiptype = Assets.valdaren.Spartacus.Configration.equiptype[System.Convert.ToInt32(Configration.equipmentAId[2].Split(',')[j])];
					string atlasName = null;
					switch (equiptype)
					{
						case 0:
						case 1:
						case 2:
						case 3:
						case 4:
						case 5:
							atlasName = "equipAtlas";
							break;
						case 6:
						case 7:
						case 10:
						case 20:
						case 22:
							atlasName = "materialAtlas";
							break;
						case 8:
						case 9:
						case 11:
						case 14:
						case 15:
						case 16:
						case 17:
						case 18:
						case 19:
						case 21:
							atlasName = "mallAtlas";
							break;


					}
					if (System.Convert.ToInt32(Configration.equipmentAId[2].Split(',')[j]) == 159)
					{
						atlasName = "newgeneralAtlas";
					}
					if (equiptype == 10)
					{
						lotteryView.AddImage(itemg, "box", "newgeneralAtlas", "box_1", Vector3.zero, Vector3.one, UISprite.Type.Simple);
						lotteryView.AddImage(itemg, "equipicon", atlasName, "equip_" + Configration.getEquipmentIcon(System.Convert.ToInt32(Configration.equipmentAId[2].Split(',')[j])), Vector3.zero, Vector3.one, UISprite.Type.Simple);
						XmlElement tempEquipXml = Configration.getEquipmentConfig(System.Convert.ToInt32(Configration.equipmentAId[2].Split(',')[j]));
						if (tempEquipXml != null)
						{
							if (System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue0")) > 0)
							{
								UIPanel jobPanel;
								jobPanel = lotteryView.AddPane(itemg, "jobimg", new Vector3(0, 0, -2), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(jobPanel.gameObject, "jobimg", atlasName, "equip_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue0")), new Vector3(0, 0, itemg.transform.position.z - 1), new Vector3(33, 32, 1), UISprite.Type.Sliced);
							}
							if (System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")) > 0 && System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")) < 5)
							{
								UIPanel starPanel;
								starPanel = lotteryView.AddPane(itemg, "starimg", new Vector3(0, 0, -3), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(starPanel.gameObject, "starimg", atlasName, "blueprintstar_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")), new Vector3(25, 5, itemg.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left);
							}
							else
							{
								UIPanel starPanel;
								starPanel = lotteryView.AddPane(itemg, "starimg", new Vector3(0, 0, -3), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(starPanel.gameObject, "starimg", atlasName, "blueprintstar_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")), new Vector3(25, 5, itemg.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right);
							}
						}
					}
					else {
						lotteryView.AddImage(itemg, "box", "newgeneralAtlas", "box_3", Vector3.zero, Vector3.one, UISprite.Type.Simple);
						lotteryView.AddImage(itemg, "equipImg", atlasName, "equip_" + Configration.getEquipmentIcon(System.Convert.ToInt32(Configration.equipmentAId[2].Split(',')[j])), new Vector3(0, 0, -1), Vector3.one, UISprite.Type.Simple);
					}

				}
				#endregion
			
				
				#region 3项目搜索装备
				// Row 3 of mode A uses frame box for both cases.
				for (int j = 0; j < lengthA[3]; j++)
				{
					GameObject itemg = lotteryView.AddSprite(itemList_3g, "item_" + j.ToString("x2") + "_" + Configration.equipmentAId[3].Split(',')[j], Vector3.zero, Vector3.one);
                    lotteryView.AddBoxCollider(itemg, new Vector3(0, 0, -1), new Vector3(80, 70, lotteryView.getBoxColliderZValue()));
                    int equiptype = Assets.valdaren.Spartacus.Configration.equiptype[System.Convert.ToInt32(Configration.equipmentAId[3].Split(',')[j])];
					string atlasName = null;
					switch (equiptype)
					{
						case 0:
						case 1:
						case 2:
						case 3:
						case 4:
						case 5:
							atlasName = "equipAtlas";
							break;
						case 6:
						case 7:
						case 10:
						case 20:
						case 22:
							atlasName = "materialAtlas";
							break;
						case 8:
						case 9:
						case 11:
						case 14:
						case 15:
						case 16:
						case 17:
						case 18:
						case 19:
						case 21:
							atlasName = "mallAtlas";
							break;


					}
					if (System.Convert.ToInt32(Configration.equipmentAId[3].Split(',')[j]) == 159)
					{
						atlasName = "newgeneralAtlas";
					}
					if (equiptype == 10)
					{
						lotteryView.AddImage(itemg, "box", "newgeneralAtlas", "box", Vector3.zero, Vector3.one, UISprite.Type.Simple);
						lotteryView.AddImage(itemg, "equipicon", atlasName, "equip_" + Configration.getEquipmentIcon(System.Convert.ToInt32(Configration.equipmentAId[3].Split(',')[j])), Vector3.zero, Vector3.one, UISprite.Type.Simple);
						XmlElement tempEquipXml = Configration.getEquipmentConfig(System.Convert.ToInt32(Configration.equipmentAId[3].Split(',')[j]));
						if (tempEquipXml != null)
						{
							if (System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue0")) > 0)
							{
								UIPanel jobPanel;
								jobPanel = lotteryView.AddPane(itemg, "jobimg", new Vector3(0, 0, -2), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(jobPanel.gameObject, "jobimg", atlasName, "equip_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue0")), new Vector3(0, 0, itemg.transform.position.z - 1), new Vector3(33, 32, 1), UISprite.Type.Sliced);
							}
							if (System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")) > 0 && System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")) < 5)
							{
								UIPanel starPanel;
								starPanel = lotteryView.AddPane(itemg, "starimg", new Vector3(0, 0, -3), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(starPanel.gameObject, "starimg", atlasName, "blueprintstar_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")), new Vector3(25, 5, itemg.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left);
							}
							else
							{
								UIPanel starPanel;
								starPanel = lotteryView.AddPane(itemg, "starimg", new Vector3(0, 0, -3), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(starPanel.gameObject, "starimg", atlasName, "blueprintstar_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")), new Vector3(25, 5, itemg.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right);
							}
						}
					}
					else {
						lotteryView.AddImage(itemg, "box", "newgeneralAtlas", "box", Vector3.zero, Vector3.one, UISprite.Type.Simple);
						lotteryView.AddImage(itemg, "equipImg", atlasName, "equip_" + Configration.getEquipmentIcon(System.Convert.ToInt32(Configration.equipmentAId[3].Split(',')[j])), new Vector3(0, 0, -1), Vector3.one, UISprite.Type.Simple);
					}

				}
				// Row 2's scroll bar and grid are reset here inside the branch, with the grid
				// placed at (-170, 0, -1). The other three rows are reset at the end of the
				// method.
				cscrollBar.scrollValue = 0;
				NGUIFix26To35.SetGridPositon(citemDragPanel, citemGrid, new Vector3(-170f,0,-1));
				#endregion

			}
			else if (type == 2)
			{
				// Mode B shows the count of equipment id 418 in place of gold, shows the 418 icon
				// and hides the gold widgets. The cost label gets fixed text, and the B titles are
				// filled while the A title is cleared.
				goldtitle.text = Common.getLocaleString("cs_LotteryMediator_69_2") + "               * " + myInfo.countEquipmentById(418);
				icon418.gameObject.SetActive(true);
				goldicon.gameObject.SetActive(false);
				labGold.gameObject.SetActive(false);
				lotterycashLab.text = Common.getLocaleString("cs_LotteryMediator_69_1");
				lotterycountLabA.text = "";
				lotterycountLabB.text = Common.getLocaleString("cs_LotteryMediator_68_0") + "--/--";
				lotterytitleLabA.text = "";
				lotterytitleLabB.text =Common.getLocaleString("cs_LotteryMediator_62_1");
				lotterytitleLabB1.text = Common.getLocaleString("cs_LotteryMediator_62_2"); 
				#region 0项目搜索装备
				// Row 0 of mode B mirrors mode A's row 0, reading ids from equipmentBId[0] and
				// keeping the +10 label.
				for (int j = 0; j < lengthB[0]; j++)
				{
					GameObject itemg = lotteryView.AddSprite(itemList_0g, "item_" + j.ToString("x2") + "_" + Configration.equipmentBId[0].Split(',')[j], Vector3.zero, Vector3.one);
					lotteryView.AddBoxCollider(itemg, new Vector3(0, 0, -1), new Vector3(80, 70, lotteryView.getBoxColliderZValue()));
					int equiptype = Assets.valdaren.Spartacus.Configration.equiptype[System.Convert.ToInt32(Configration.equipmentBId[0].Split(',')[j])];
					string atlasName = null;
					switch (equiptype)
					{
						case 0:
						case 1:
						case 2:
						case 3:
						case 4:
						case 5:
							atlasName = "equipAtlas";
							break;
						case 6:
						case 7:
						case 10:
						case 20:
						case 22:
							atlasName = "materialAtlas";
							break;
						case 8:
						case 9:
						case 11:
						case 14:
						case 15:
						case 16:
						case 17:
						case 18:
						case 19:
						case 21:
							atlasName = "mallAtlas";
							break;


					}
					if (System.Convert.ToInt32(Configration.equipmentBId[0].Split(',')[j]) == 159)
					{
						atlasName = "newgeneralAtlas";
					}
					if (equiptype == 10)
					{
						lotteryView.AddImage(itemg, "box", "newgeneralAtlas", "box_3", Vector3.zero, Vector3.one, UISprite.Type.Simple);
						lotteryView.AddImage(itemg, "equipicon", atlasName, "equip_" + Configration.getEquipmentIcon(System.Convert.ToInt32(Configration.equipmentBId[0].Split(',')[j])), Vector3.zero, Vector3.one, UISprite.Type.Simple);
						XmlElement tempEquipXml = Configration.getEquipmentConfig(System.Convert.ToInt32(Configration.equipmentBId[0].Split(',')[j]));
						if (tempEquipXml != null)
						{
							if (System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue0")) > 0)
							{
								UIPanel jobPanel;
								jobPanel = lotteryView.AddPane(itemg, "jobimg", new Vector3(0, 0, -2), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(jobPanel.gameObject, "jobimg", atlasName, "equip_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue0")), new Vector3(0, 0, itemg.transform.position.z - 1), new Vector3(33, 32, 1), UISprite.Type.Sliced);
							}
							if (System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")) > 0 && System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")) < 5)
							{
								UIPanel starPanel;
								starPanel = lotteryView.AddPane(itemg, "starimg", new Vector3(0, 0, -3), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(starPanel.gameObject, "starimg", atlasName, "blueprintstar_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")), new Vector3(25, 5, itemg.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left);
							}
							else
							{
								UIPanel starPanel;
								starPanel = lotteryView.AddPane(itemg, "starimg", new Vector3(0, 0, -3), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(starPanel.gameObject, "starimg", atlasName, "blueprintstar_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")), new Vector3(25, 5, itemg.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right);
							}
						}
					}
					else {
						lotteryView.AddImage(itemg, "box", "newgeneralAtlas", "box_3", Vector3.zero, Vector3.one, UISprite.Type.Simple);
						lotteryView.AddImage(itemg, "equipImg", atlasName, "equip_" + Configration.getEquipmentIcon(System.Convert.ToInt32(Configration.equipmentBId[0].Split(',')[j])), new Vector3(0, 0, -1), Vector3.one, UISprite.Type.Simple);
						lotteryView.AddLabel(itemg, "lab", "", "+10", Color.white, new Vector3(15, -25, -2), Vector3.one * 16, UILabel.Effect.Outline);
					}

				}
				#endregion

				#region 1项目搜索装备
				for (int j = 0; j < lengthB[1]; j++)
				{
					GameObject itemg = lotteryView.AddSprite(itemList_1g, "item_" + j.ToString("x2") + "_" + Configration.equipmentBId[1].Split(',')[j], Vector3.zero, Vector3.one);
					lotteryView.AddBoxCollider(itemg, new Vector3(0, 0, -1), new Vector3(80, 70, lotteryView.getBoxColliderZValue()));
					int equiptype = Assets.valdaren.Spartacus.Configration.equiptype[System.Convert.ToInt32(Configration.equipmentBId[1].Split(',')[j])];
					string atlasName = null;
					switch (equiptype)
					{
						case 0:
						case 1:
						case 2:
						case 3:
						case 4:
						case 5:
							atlasName = "equipAtlas";
							break;
						case 6:
						case 7:
						case 10:
						case 20:
						case 22:
							atlasName = "materialAtlas";
							break;
						case 8:
						case 9:
						case 11:
						case 14:
						case 15:
						case 16:
						case 17:
						case 18:
						case 19:
						case 21:
							atlasName = "mallAtlas";
							break;


					}
					if (System.Convert.ToInt32(Configration.equipmentBId[1].Split(',')[j]) == 159)
					{
						atlasName = "newgeneralAtlas";
					}
					if (equiptype == 10)
					{
						// In mode B's row 1, only the first type 10 item (j = 0) gets frame box_2
						// and later ones get box_3. Other types carry a +5 label instead of +10.
						if (j == 0)
						{
							lotteryView.AddImage(itemg, "box", "newgeneralAtlas", "box_2", Vector3.zero, Vector3.one, UISprite.Type.Simple);
						}
						else
						{
							lotteryView.AddImage(itemg, "box", "newgeneralAtlas", "box_3", Vector3.zero, Vector3.one, UISprite.Type.Simple);
						}
						lotteryView.AddImage(itemg, "equipicon", atlasName, "equip_" + Configration.getEquipmentIcon(System.Convert.ToInt32(Configration.equipmentBId[1].Split(',')[j])), Vector3.zero, Vector3.one, UISprite.Type.Simple);
						XmlElement tempEquipXml = Configration.getEquipmentConfig(System.Convert.ToInt32(Configration.equipmentBId[1].Split(',')[j]));
						if (tempEquipXml != null)
						{
							if (System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue0")) > 0)
							{
								UIPanel jobPanel;
								jobPanel = lotteryView.AddPane(itemg, "jobimg", new Vector3(0, 0, -2), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(jobPanel.gameObject, "jobimg", atlasName, "equip_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue0")), new Vector3(0, 0, itemg.transform.position.z - 1), new Vector3(33, 32, 1), UISprite.Type.Sliced);
							}
							if (System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")) > 0 && System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")) < 5)
							{
								UIPanel starPanel;
								starPanel = lotteryView.AddPane(itemg, "starimg", new Vector3(0, 0, -3), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(starPanel.gameObject, "starimg", atlasName, "blueprintstar_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")), new Vector3(25, 5, itemg.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left);
							}
							else
							{
								UIPanel starPanel;
								starPanel = lotteryView.AddPane(itemg, "starimg", new Vector3(0, 0, -3), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(starPanel.gameObject, "starimg", atlasName, "blueprintstar_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")), new Vector3(25, 5, itemg.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right);
							}
						}
					}
					else {
						lotteryView.AddImage(itemg, "box", "newgeneralAtlas", "box_3", Vector3.zero, Vector3.one, UISprite.Type.Simple);
						lotteryView.AddImage(itemg, "equipImg", atlasName, "equip_" + Configration.getEquipmentIcon(System.Convert.ToInt32(Configration.equipmentBId[1].Split(',')[j])), new Vector3(0, 0, -1), Vector3.one, UISprite.Type.Simple);
						lotteryView.AddLabel(itemg, "lab", "", "+5", Color.white, new Vector3(15, -25, -2), Vector3.one * 16, UILabel.Effect.Outline);
					}

				}
				#endregion

				#region 2项目搜索装备
				// Row 2 of mode B uses frame box_1 for type 10 and box_3 otherwise.
				for (int j = 0; j < lengthB[2]; j++)
				{
					GameObject itemg = lotteryView.AddSprite(itemList_2g, "item_" + j.ToString("x2") + "_" + Configration.equipmentBId[2].Split(',')[j], Vector3.zero, Vector3.one);
					lotteryView.AddBoxCollider(itemg, new Vector3(0, 0, -1), new Vector3(80, 70, lotteryView.getBoxColliderZValue()));
					int equiptype = Assets.valdaren.Spartacus.Configration.equiptype[System.Convert.ToInt32(Configration.equipmentBId[2].Split(',')[j])];
					string atlasName = null;
					switch (equiptype)
					{
						case 0:
						case 1:
						case 2:
						case 3:
						case 4:
						case 5:
							atlasName = "equipAtlas";
							break;
						case 6:
						case 7:
						case 10:
						case 20:
						case 22:
							atlasName = "materialAtlas";
							break;
						case 8:
						case 9:
						case 11:
						case 14:
						case 15:
						case 16:
						case 17:
						case 18:
						case 19:
						case 21:
							atlasName = "mallAtlas";
							break;


					}
					if (System.Convert.ToInt32(Configration.equipmentBId[2].Split(',')[j]) == 159)
					{
						atlasName = "newgeneralAtlas";
					}
					if (equiptype == 10)
					{
						lotteryView.AddImage(itemg, "box", "newgeneralAtlas", "box_1", Vector3.zero, Vector3.one, UISprite.Type.Simple);
						lotteryView.AddImage(itemg, "equipicon", atlasName, "equip_" + Configration.getEquipmentIcon(System.Convert.ToInt32(Configration.equipmentBId[2].Split(',')[j])), Vector3.zero, Vector3.one, UISprite.Type.Simple);
						XmlElement tempEquipXml = Configration.getEquipmentConfig(System.Convert.ToInt32(Configration.equipmentBId[2].Split(',')[j]));
						if (tempEquipXml != null)
						{
							if (System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue0")) > 0)
							{
								UIPanel jobPanel;
								jobPanel = lotteryView.AddPane(itemg, "jobimg", new Vector3(0, 0, -2), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(jobPanel.gameObject, "jobimg", atlasName, "equip_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue0")), new Vector3(0, 0, itemg.transform.position.z - 1), new Vector3(33, 32, 1), UISprite.Type.Sliced);
							}
							if (System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")) > 0 && System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")) < 5)
							{
								UIPanel starPanel;
								starPanel = lotteryView.AddPane(itemg, "starimg", new Vector3(0, 0, -3), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(starPanel.gameObject, "starimg", atlasName, "blueprintstar_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")), new Vector3(25, 5, itemg.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left);
							}
							else
							{
								UIPanel starPanel;
								starPanel = lotteryView.AddPane(itemg, "starimg", new Vector3(0, 0, -3), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(starPanel.gameObject, "starimg", atlasName, "blueprintstar_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")), new Vector3(25, 5, itemg.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right);
							}
						}
					}
					else {
						lotteryView.AddImage(itemg, "box", "newgeneralAtlas", "box_3", Vector3.zero, Vector3.one, UISprite.Type.Simple);
						lotteryView.AddImage(itemg, "equipImg", atlasName, "equip_" + Configration.getEquipmentIcon(System.Convert.ToInt32(Configration.equipmentBId[2].Split(',')[j])), new Vector3(0, 0, -1), Vector3.one, UISprite.Type.Simple);
					}

				}
				#endregion

				#region 3项目搜索装备
				// Row 3 of mode B uses frame box for both cases.
				for (int j = 0; j < lengthB[3]; j++)
				{
					GameObject itemg = lotteryView.AddSprite(itemList_3g, "item_" + j.ToString("x2") + "_" + Configration.equipmentBId[3].Split(',')[j], Vector3.zero, Vector3.one);
					lotteryView.AddBoxCollider(itemg, new Vector3(0, 0, -1), new Vector3(80, 70, lotteryView.getBoxColliderZValue()));
					int equiptype = Assets.valdaren.Spartacus.Configration.equiptype[System.Convert.ToInt32(Configration.equipmentBId[3].Split(',')[j])];
					string atlasName = null;
					switch (equiptype)
					{
						case 0:
						case 1:
						case 2:
						case 3:
						case 4:
						case 5:
							atlasName = "equipAtlas";
							break;
						case 6:
						case 7:
						case 10:
						case 20:
						case 22:
							atlasName = "materialAtlas";
							break;
						case 8:
						case 9:
						case 11:
						case 14:
						case 15:
						case 16:
						case 17:
						case 18:
						case 19:
						case 21:
							atlasName = "mallAtlas";
							break;


					}
					if (System.Convert.ToInt32(Configration.equipmentBId[3].Split(',')[j]) == 159)
					{
						atlasName = "newgeneralAtlas";
					}
					if (equiptype == 10)
					{
						lotteryView.AddImage(itemg, "box", "newgeneralAtlas", "box", Vector3.zero, Vector3.one, UISprite.Type.Simple);
						lotteryView.AddImage(itemg, "equipicon", atlasName, "equip_" + Configration.getEquipmentIcon(System.Convert.ToInt32(Configration.equipmentBId[3].Split(',')[j])), Vector3.zero, Vector3.one, UISprite.Type.Simple);
						XmlElement tempEquipXml = Configration.getEquipmentConfig(System.Convert.ToInt32(Configration.equipmentBId[3].Split(',')[j]));
						if (tempEquipXml != null)
						{
							if (System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue0")) > 0)
							{
								UIPanel jobPanel;
								jobPanel = lotteryView.AddPane(itemg, "jobimg", new Vector3(0, 0, -2), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(jobPanel.gameObject, "jobimg", atlasName, "equip_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue0")), new Vector3(0, 0, itemg.transform.position.z - 1), new Vector3(33, 32, 1), UISprite.Type.Sliced);
							}
							if (System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")) > 0 && System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")) < 5)
							{
								UIPanel starPanel;
								starPanel = lotteryView.AddPane(itemg, "starimg", new Vector3(0, 0, -3), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(starPanel.gameObject, "starimg", atlasName, "blueprintstar_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")), new Vector3(25, 5, itemg.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left);
							}
							else
							{
								UIPanel starPanel;
								starPanel = lotteryView.AddPane(itemg, "starimg", new Vector3(0, 0, -3), Vector3.one, UIDrawCall.Clipping.AlphaClip, Vector3.zero);
								lotteryView.AddImage(starPanel.gameObject, "starimg", atlasName, "blueprintstar_" + System.Int32.Parse(tempEquipXml.GetAttribute("extendvalue1")), new Vector3(25, 5, itemg.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right);
							}
						}
					}
					else {
						lotteryView.AddImage(itemg, "box", "newgeneralAtlas", "box", Vector3.zero, Vector3.one, UISprite.Type.Simple);
						lotteryView.AddImage(itemg, "equipImg", atlasName, "equip_" + Configration.getEquipmentIcon(System.Convert.ToInt32(Configration.equipmentBId[3].Split(',')[j])), new Vector3(0, 0, -1), Vector3.one, UISprite.Type.Simple);
					}

				}
				// Same reset of row 2 as in the mode A branch.
				cscrollBar.scrollValue = 0;
				NGUIFix26To35.SetGridPositon(citemDragPanel, citemGrid, new Vector3(-170f, 0, -1));
				#endregion
			}
			// Rows 0, 1 and 3 are scrolled back to the start and their grids placed at fixed
			// offsets. Row 1 sits at x -10 and the others at x -170; rows 0 and 1 are at y 95 and
			// row 3 at y -95.
			ascrollBar.scrollValue=0;
			NGUIFix26To35.SetGridPositon(aitemDragPanel, aitemGrid, new Vector3(-170f, 95f, -1f));
			bscrollBar.scrollValue = 0;
			NGUIFix26To35.SetGridPositon(bitemDragPanel, bitemGrid, new Vector3(-10f, 95f, -1f));
			dscrollBar.scrollValue = 0;
			NGUIFix26To35.SetGridPositon(ditemDragPanel, ditemGrid, new Vector3(-170f, -95f, -1f));
		}


		/// <summary>
		/// The dialog opened from the draw button offers tovip and cancel. tovip removes this
		/// panel, sets gameStatus.IsVip to false and opens the VIP view; any other result only
		/// reaches the base class.
		/// </summary>
		public override void OnDialogResult(string result) {
			string[] data=result.Split('_');
			base.OnDialogResult(result);
			if (result.Equals("tovip"))
			{
				Facade.RemoveMediator(LotteryMediator.MEDIATOR_NAME);
				gameStatus.IsVip = false;
				SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator));

			}

		}
		     
		/// <summary>
		/// Dispatches on the sender's name. Named buttons match exactly. Any other name is split on
		/// '_' and treated as an item when its first part is item, so item_0a_34 opens the tip for
		/// id 34.
		/// </summary>
		public override void OnClick(GameObject sender) {
			base.OnClick(sender);
			Debug.LogWarning("sender.name="+sender.name);
			string[] data= sender.name.Split('_');
			switch (sender.name)
			{
				case "closeButton":
					// Closing removes this mediator and sends shop sub-command 11. If a draw was
					// started, it also sends a user-info request with sub-command 1.
					Facade.RemoveMediator(LotteryMediator.MEDIATOR_NAME);
					Message _msg = new Message(MSG_Define.MSG_SHOP, 11);
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = _msg;
					if (haveLotteryed)
					{
						Message _msgUser = new Message(MSG_Define.MSG_USERINFO, 1);
						Facade.RetrieveProxy("PROXY_SocketProxy").Data = _msgUser;
					}
					break;
				case "ALotteryButton":
					// Tapping the mode A tab always restyles both tabs. The lists are rebuilt and
					// mode A counters requested (byte 0) only when the mode actually changes.
					UISprite aSprite = but_A.gameObject.GetComponentInChildren<UISprite>();
					aSprite.color = new Color32(255, 255, 255, 255);
					but_A.enabled = false;
					UISprite bSprite = but_B.gameObject.GetComponentInChildren<UISprite>();
					bSprite.color = new Color32(170, 170, 170, 255);
					but_B.enabled = true;
					if (chickType != 1)
					{
						chickType = 1;
						showItemList(chickType);
						Message msgA = new Message(MSG_Define.MSG_SHOP, 8);
						msgA.writeByte(0);
						Facade.RetrieveProxy("PROXY_SocketProxy").Data = msgA;
					}
					break;
				case "BLotteryButton":
					// Mirror of the mode A tab: it selects mode B and requests its counters with
					// byte 1.
					UISprite cSprite = but_B.gameObject.GetComponentInChildren<UISprite>();
					cSprite.color = new Color32(255, 255, 255, 255);
					but_B.enabled = false;
					UISprite dSprite = but_A.gameObject.GetComponentInChildren<UISprite>();
					dSprite.color = new Color32(170, 170, 170, 255);
					but_A.enabled = true;
					if (chickType != 2)
					{
						chickType = 2;
						showItemList(chickType);
						Message msgB = new Message(MSG_Define.MSG_SHOP, 8);
						msgB.writeByte(1);
						Facade.RetrieveProxy("PROXY_SocketProxy").Data = msgB;
					}
					break;
				case "LotteryButton":
					// The gold check applies only in mode A after a first draw. With LotteryACount
					// 0 and 50 gold a draw still starts, while a count of 2 with 50 gold opens a
					// yes/no dialog offering tovip and cancel. Mode B is not checked here.
					if (gameStatus.LotteryACount > 0 && chickType==1 && myInfo.Gold < 100)
					{
						SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_SoldierMenuMediator_1344_0"), "您的钻石不足，点击获取更多钻石",new string[]{"tovip","cancel"} }));
					}
					else {
						// haveLotteryed is set even when showAnim returns early because the static
						// image is already gone.
						haveLotteryed = true;
						showAnim();
					}
					break;
				default:
					if (data[0].Equals("item"))
					{
						// The id comes from the third part of the name. A name whose first part is
						// item but which has fewer than three parts, or a non-numeric third part,
						// makes this throw.
						int id = int.Parse(data[2]);
						if (id != 159)
						{
							// For type 0 equipment, the tip joins a job word (for job 0 to 3) with
							// the level, for example job 1 and level 30 give prefix, job word, 30
							// and suffix. Any other job leaves equipJob null, which concatenation
							// treats as empty. Other types show the info attribute, and an id
							// without config gets a fallback text.
							gameStatus.TipsType = (int)DialogTipsMediator.TIPS_TYPE.ShowEquipment;
							XmlElement element = Configration.getEquipmentConfig(id);
							if (element != null)
							{
								if (int.Parse(element.GetAttribute("type")) == 0)
								{
									int job = int.Parse(element.GetAttribute("job"));
									int level = int.Parse(element.GetAttribute("level"));
									string equipJob = null;
									switch (job)
									{
										case 0:
											equipJob = Common.getLocaleString("cs_LotteryMediator_1278_0");
											break;
										case 1:
											equipJob = Common.getLocaleString("cs_LotteryMediator_1281_0");
											break;
										case 2:
											equipJob = Common.getLocaleString("cs_LotteryMediator_1284_0");
											break;
										case 3:
											equipJob = Common.getLocaleString("cs_LotteryMediator_1287_0");
											break;
									}
									gameStatus.dialogTips = Common.getLocaleString("cs_LotteryMediator_1190_0") + equipJob + level + Common.getLocaleString("cs_LotteryMediator_1290_0");
								}
								else
								{
									gameStatus.dialogTips = Common.getLocaleString("cs_LotteryMediator_1190_0") + element.GetAttribute("info");
								}
							}
							else
							{
								gameStatus.dialogTips = Common.getLocaleString("cs_LotteryMediator_1192_0");
							}
							// The tip is shown the same way as after a draw: an existing tips
							// mediator is replaced through SHOW_TIPS, otherwise a new one is
							// opened.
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
					break;
			}
            
		}
	}
}
