/*
 * Runs the training-room screen: it draws up to five room slots through a TrainView, sends
 * requests by assigning Message objects to the socket proxy's Data, and redraws the slots as
 * replies arrive. processTrain parses training replies into per-room arrays (roomId, soldierId,
 * tempsoldierId, roomTrainExp, num, traintype), all sized by the room count the server sends.
 * processSoldier refreshes one soldier per reply, but the shown parsing reads no soldier id, so
 * mode flags and cursors pick which room's soldier each reply belongs to. Clicks encode a room
 * index in widget names such as "trainOk_3", and that index is kept in curroomId for the dialog
 * results and replies that follow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.ui;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.Net;
using Assets.valdaren.Spartacus.impl;

namespace Assets.valdaren.Spartacus.View
{
	/// <summary>
	/// PureMVC-style mediator for the training screen. Only the rooms below length are live, and
	/// every per-room array is indexed by the same room index that widget names carry after the
	/// underscore.
	/// </summary>
	internal class TrainMediator : ValdarenMediator
	{
		/// <summary>
		/// Hides the base constant with the same name. It is passed to the base constructor and is
		/// the key that Facade.RemoveMediator uses whenever this screen closes itself.
		/// </summary>
		public new const string MEDIATOR_NAME = "MEDIATOR_TrainMediator";
		
		/// <summary>
		/// HandleNotification reacts to this name and the next by activating or deactivating the
		/// view's GameObject. Neither destroys any state.
		/// </summary>
		public const string SHOW_TRAINMEDIATOR = "SHOW_TRAINMEDIATOR";

		public const string HIDE_TRAINMEDIATOR = "HIDE_TRAINMEDIATOR";
		
		/// <summary>
		/// Sent once a soldier has been chosen in the soldier list. The handler stores
		/// gameStatus.soldierId as the pending soldier of curroomId and then refreshes every room.
		/// </summary>
		public const string SHOW_SOLDIERHEAD = "SHOW_SOLDIERHEAD";

		private TrainView trainView;
		private GameObject trainMenu;
		private GameObject trainInfo;
		private GameObject selectSoldierObj;
		private UIGrid grdTrain ;
		private UIPanel soldierPanel ;
		private UIGrid soldierGrid ;
		private GameStatusVO gameStatus;
		private MyInfoVo myInfo;
		private UILabel labMoney;
		private UILabel labGold;
		private UILabel labSoul;
		/// <summary>
		/// labtime, tempExp and tempMoney hold per-room labels that are set only for rooms holding
		/// a chosen soldier who has not started yet. For other rooms they stay null, and the +/-
		/// and start clicks read and write through them.
		/// </summary>
		private UILabel[] labtime;
		private UILabel[] tempExp;
		private UILabel[] tempMoney;
		private UIScrollView trainListDraggablePanel;
		private UIScrollBar listBar;
		private UIPanel trainPanel;
		private GameObject trainListg;
		private bool isFirstGame = true;
		private bool isFirstStarTrain = true;
		private bool isFirstOpenTrain = true;
		/// <summary>
		/// One countdown label per slot, matching the five slots drawn by showTrainList.
		/// updataTimelab reuses these entries to resync the remaining seconds.
		/// </summary>
		private UITimerLabel[] trainTime=new UITimerLabel[5];
		private bool isfirst =true;
		/// <summary>
		/// Counts the soldier refreshes still outstanding during the first load. When it returns to
		/// zero in processSoldier, the room list is drawn for the first time.
		/// </summary>
		private byte traincount;
		private bool isOpenTrain = false;
		/// <summary>
		/// Same role as traincount, but for the refreshes requested while isOpenTrain is set.
		/// </summary>
		private byte opentrainpos = 0;
		/// <summary>
		/// Training hours chosen per room: 1, 3, 6 or 9. It starts at 1 for every room on each
		/// room-list reply.
		/// </summary>
		private byte[] num ;
		private UISprite sprite;
		private sbyte status;
		/// <summary>
		/// Soldier currently in training in each room, where 0 means the room has no trainee.
		/// Values are keys into myInfo.Soldiers.
		/// </summary>
		private int[] soldierId ;
		/// <summary>
		/// Server-side room id for each room index. This is the value written into cancel, finish
		/// and quick-finish requests.
		/// </summary>
		private int[] roomId ;
		/// <summary>
		/// Experience value sent by the server for a training room. A value of 0 makes
		/// showTrainList compute the figure from the tables instead.
		/// </summary>
		private int[] roomTrainExp ;
		
		private UIImageButton trainSoldierBut;
		
		/// <summary>
		/// Soldier picked for a room but not yet sent to train, where 0 means none is picked. It is
		/// kept separate from soldierId so that a room can show its pending pick.
		/// </summary>
		private int[] tempsoldierId ;
		
		private UIImageButton trainOkButton;

		/// <summary>
		/// Number of open rooms given by the server. Slots at index length and above are drawn
		/// locked, and the loops over live rooms stop here.
		/// </summary>
		public byte length = 0;
		
		private int temptraintime ;
		
		/// <summary>
		/// indextimeover, indexStar, indexOtherTrain, isFirst, indexHead and openPosCount are
		/// walking cursors, one per processSoldier mode. Each one is advanced past the room whose
		/// soldier the last reply was applied to.
		/// </summary>
		private int indextimeover = 0;
		private int indexStar = 0;
		private int indexOtherTrain = 0;
		private int isFirst = 0;
		private int indexHead = 0;
		private int trainnum ;
		private int starTrainnum;
		private int openPosCount = 0;

		/// <summary>
		/// VIP experience multiplier indexed by myInfo.Vip, so it covers Vip 0 to 10. Example: a
		/// table value of 200 at Vip 2 displays (int)(200 * 1.1) = 220.
		/// </summary>
		private float[] vipTrainExp = new float[]{1f,1.05f,1.1f,1.1f,1.15f,1.2f,1.25f,1.25f,1.3f,1.35f,1.4f}; 
		private bool isTimeover = false;
		private bool isHead = false;

		FSpriteAnimation arrowFsa;
		
		/// <summary>
		/// Training type per room, kept in step with num: 1h→0, 3h→1, 6h→2, 9h→3. It selects the
		/// column inside the tables, which hold four entries per level at index (level-1)*4 + type.
		/// </summary>
		private byte[] traintype;

		private bool isStar = false;
		private bool isTrainOtherstate = false;
		
		private int tempOpenID = 0;
		
		/// <summary>
		/// Amounts reported to analytics when opening a room succeeds, indexed by tempOpenID - 1.
		/// Example: clicking "trainOpen_2" reports goldOpen[1] = 300.
		/// </summary>
		private int[] goldOpen = new int[]{30,300,500,1000};
		
		/// <summary>
		/// Total number of slots drawn, whether open or locked.
		/// </summary>
		private int trainlen = 5;

		/// <summary>
		/// Computed when the quick-finish buttons are clicked. quicktrainGold is read again when
		/// the success reply arrives, to report the spend.
		/// </summary>
		private int quicktrainGold;
		private int quicktrainMoney;
		
		/// <summary>
		/// One shared reader. Every packet handler calls setBuffer first, so no position carries
		/// over from one packet to the next.
		/// </summary>
		private DataInputStream dis = new DataInputStream();
		
		/// <summary>
		/// Room index of the most recent room click. It stays -1 until a room button is pressed, so
		/// the handlers that index arrays with it depend on a click having happened first.
		/// </summary>
		int curroomId = -1;
		
		/// <summary>
		/// Creates a fresh "TrainView" GameObject with a TrainView component and hands it to the
		/// base mediator as the view component.
		/// </summary>
		public TrainMediator()
			: base(MEDIATOR_NAME, new GameObject("TrainView").AddComponent<TrainView>(), false)
		{
		}

        /// <summary>
        /// HandleNotification only reacts to the names it switches on. The names listed here decide
        /// which notifications reach it.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            var list = new List<string>();
            list.Add(SHOW_TRAINMEDIATOR);
			list.Add(HIDE_TRAINMEDIATOR);
			list.Add(SHOW_SOLDIERHEAD);
			list.Add("NOTIFICATION_SOLDIERINFO_CHANGED");
			list.Add(NotificationDefine.NOTIFICATION_MYINFO_CHANGED);
			list.Add(NotificationDefine.NOTIFICATION_GUIDE_CHANGED);
			list.Add(MSG_Define.MSG_HEADER_NAME[4]);
			list.Add(MSG_Define.MSG_HEADER_NAME[9]);
			list.Add("traintime_timeover");
            return list;
        }

		/// <summary>
		/// Caches the player and game-status value objects. Every handler below dereferences myInfo
		/// and gameStatus, so these must be set before any notification arrives.
		/// </summary>
		public override void OnRegister()
		{
			base.OnRegister();
			
			this.SendNotification("MEDIATOR_NAME_SHOW_LOADING");
			myInfo = this.Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
			gameStatus = this.Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
		}
		public override void OnRemove()
		{
			base.OnRemove();
		}
		/// <summary>
		/// Finds the money and gold labels and then sends MYINFO_CHANGED, so that
		/// HandleNotification fills them straight away. It resets the first-load flags and sends
		/// the opening request; its room-list reply is parsed by processTrain's case 0.
		/// </summary>
		public override void OnInitializeViewCompleted(ValdarenView view)
		{
			base.OnInitializeViewCompleted(view);
			
			trainView = ViewComponent as TrainView;
			trainMenu = trainView.getPane("TrainView").gameObject;
			
			labMoney = trainView.getLabel("labMoney");
			labGold = trainView.getLabel("labGold");
			
			this.SendNotification(NotificationDefine.NOTIFICATION_MYINFO_CHANGED);
			
			isFirstGame = true;
			isfirst = true;
			Message msg = new Message(9,0);
			// Assigning Data on the socket proxy is how every request in this mediator is sent.
			this.Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
			this.SendNotification("MEDIATOR_NAME_HIDE_LOADING");
		}
		
		/// <summary>
		/// Rebuilds a detail panel for the soldier in gameStatus.soldierId. Any previous panel is
		/// destroyed first, so only one panel exists at a time.
		/// </summary>
		private void showTrainInfo()
		{
			SoldierData sdata = myInfo.Soldiers[gameStatus.soldierId];
			
			if (trainInfo != null) 
			{
				UnityEngine.Object.Destroy(trainInfo);
			}
			trainInfo = trainView.AddSprite(trainPanel.gameObject,"trainInfo",Vector3.zero,Vector3.one);
			trainView.AddImage(trainInfo,"bg","soldierAtlas","soldierbg_" + (sdata.starLV-1),new Vector3(-260f,-20f,0),Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
			trainView.AddImage(trainInfo,"head","soldierAtlas","herohead_" + (sdata.heroface),new Vector3(-257f,-60f,0),Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Bottom, UISprite.FillDirection.Horizontal);
			trainView.AddLabel(trainInfo,"name","",sdata.name, Configration.soldierNameColor[sdata.starLV-1], new Vector3(-260f, -90f, -1f),Vector3.one * 20,UILabel.Effect.Outline,UIWidget.Pivot.Center);
			
			trainView.AddLabel(trainInfo,"level","","Lv"+sdata.level,new Color32(255,150,0,255), new Vector3(-355f,-130,0),Vector3.one * 20,UILabel.Effect.Outline,UIWidget.Pivot.Left);
			
			
			trainView.AddImage(trainInfo,"soldierMxpExp","soldierAtlas","soldierexpbar",new Vector3(-265,-145,0),new Vector3(180,20,1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
			sprite = 	trainView.AddImage(trainInfo,"soldierExp","soldierAtlas","soldierexp",new Vector3(-265,-145,0),new Vector3(175,15,1), UISprite.Type.Filled, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
			
			
			// Fill ratio of the experience bar. The float cast keeps the division from truncating
			// to 0. Example: exp 150 against a level requirement of 300 gives 0.5.
			sprite.fillAmount = sdata.exp/((float)Configration.SoldierExp[sdata.level]);
			trainView.AddLabel(trainInfo,"soldierexplab","",(sdata.exp)+"/"+Configration.SoldierExp[sdata.level],Color.white,new Vector3(-265f, -148f, 0f),Vector3.one * 16,UILabel.Effect.None,UIWidget.Pivot.Center);
			
		}

		/// <summary>
		/// Destroys and recreates every slot from the current arrays, so any state change only
		/// shows after this is called. Widget names end in "_i" so that OnClick can split on '_'
		/// and recover the room index.
		/// </summary>
		private void showTrainList()
		{
			if (trainListg != null) 
			{
				// DestroyImmediate removes the old children at once, before new objects with the
				// same names are created in the same frame.
				GameObject.DestroyImmediate(trainListg);
			}
			trainListg = trainView.AddSprite(trainMenu,"TrainItemList",Vector3.zero,Vector3.one);
			
			for(int i = 0;i<trainlen;i++)
			{
				// Slots are spaced 150 apart starting at -300, so the five slots sit at x = -300,
				// -150, 0, 150 and 300.
				GameObject obj = trainView.AddSprite(trainListg,"trainList_" + (i.ToString("x2")),new Vector3(-300+(i)*150,-3,0),Vector3.one);
				UIPanel menuPanel = trainView.AddPane(obj,"MenuPanel",Vector3.zero,Vector3.one,UIDrawCall.Clipping.None,Vector4.one);
				UIPanel pane = trainView.AddPane(obj,"TrainPanel",Vector3.zero,Vector3.one,UIDrawCall.Clipping.None,Vector4.one);
				
				if(i%2==0)
				{
					trainView.AddImage(menuPanel.gameObject,"trainbg_" + i,"trainMenuAtlas","rect_1",Vector3.zero,Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				}
				else
				{
					trainView.AddImage(menuPanel.gameObject,"trainbg_" + i,"trainMenuAtlas","rect_2",Vector3.zero,Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				}
				// Locked slots. Only the first locked slot (i == length) gets a clickable
				// "trainOpen_i" button; the slots after it get a plain image, so rooms can only be
				// opened in order.
				if(i>=(length))
				{
					
					if(i>length)
					{
						trainView.AddImage(menuPanel.gameObject,"trainOpen_"+i,"trainMenuAtlas","blank", new Vector3(0,0,0),Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else
					{
						trainView.AddImageButton(menuPanel.gameObject,"trainOpen_"+i,"trainMenuAtlas","blank","blank","blank","blank", new Vector3(0,0,0),Vector3.one).gameObject.AddComponent<UIButtonScale>();
						
					}
					// Opening-cost captions come from costValue[16 + i][1]. This is the same row
					// that OnClick reads for "trainOpen_i"; for example, slot 2 uses
					// costValue[18].
					if(i==1)
					{
						UILabel openLab=trainView.AddLabel(pane.gameObject,"trainlab_"+i,"",Common.getLocaleString("cs_TrainMediator_132_0")+Configration.costValue[17][1]+Common.getLocaleString("cs_TrainMediator_132_1"),Color.white,new Vector3(0f, -100f, -1f),Vector3.one * 16,UILabel.Effect.None,UIWidget.Pivot.Center);
						openLab.width=130;
						NGUIFix26To35.SetUILabelOverflow(openLab, "ResizeHeight");
					}
					else if(i==2)
					{
						UILabel openLab=trainView.AddLabel(pane.gameObject,"trainlab_"+i,"",Configration.costValue[18][1]+Common.getLocaleString("cs_TrainMediator_134_0"),Color.white,new Vector3(0f, -100f, -1f),Vector3.one * 16,UILabel.Effect.None,UIWidget.Pivot.Center);
						openLab.width=130;
						NGUIFix26To35.SetUILabelOverflow(openLab, "ResizeHeight");
					}
					else if(i==3)
					{
						UILabel openLab=trainView.AddLabel(pane.gameObject,"trainlab_"+i,"",Configration.costValue[19][1]+Common.getLocaleString("cs_TrainMediator_134_0"),Color.white,new Vector3(0f, -100f, -1f),Vector3.one * 16,UILabel.Effect.None,UIWidget.Pivot.Center);
						openLab.width=130;
						NGUIFix26To35.SetUILabelOverflow(openLab, "ResizeHeight");
					}
					else if(i==4)
					{
						UILabel openLab=trainView.AddLabel(pane.gameObject,"trainlab_"+i,"",Configration.costValue[20][1]+Common.getLocaleString("cs_TrainMediator_134_0"),Color.white,new Vector3(0f, -100f, -1f),Vector3.one * 16,UILabel.Effect.None,UIWidget.Pivot.Center);
						openLab.width=130;
						NGUIFix26To35.SetUILabelOverflow(openLab, "ResizeHeight");
					}
					
					
				}
				else
				{
					// An open room has three states: empty (no trainee and no pick), picked but
					// not started, and training.
					if(soldierId[i]==0)
					{
						if(tempsoldierId[i]==0)
						{
							// In the empty state only the soldier-pick button is clickable. The
							// start and +/- widgets are plain images, so nothing can start without
							// a soldier.
							trainView.AddImageButton(menuPanel.gameObject,"TrainSoldierBut_" + i,"trainMenuAtlas","rect_0","rect_0","rect_0","rect_0",new Vector3(0f,120f,0),Vector3.one).gameObject.AddComponent<UIButtonScale>();
						
							trainView.AddLabel(pane.gameObject,"lab","",Common.getLocaleString("cs_TrainMediator_142_0"),Color.yellow,new Vector3(0f, 50f, -1f),Vector3.one * 16,UILabel.Effect.None,UIWidget.Pivot.Center);
					
						
							trainView.AddImage(pane.gameObject,"trainOk_"+i,"newgeneralAtlas","button_0",new Vector3(0f,-150f,-1f),Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							trainView.AddImage(pane.gameObject,"start","newgeneralAtlas","buttonlab_2", new Vector3(0f,-150f,-1f),Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							
							
							trainView.AddImage(pane.gameObject,"expicon","newgeneralAtlas","expicon",new Vector3(-45f,-115f,-1f),new Vector3(30f,28f,1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							trainView.AddImage(pane.gameObject,"moneyicon","newgeneralAtlas","equip_159",new Vector3(-45f,-60f,-1f),new Vector3(30f,28f,1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

							trainView.AddLabel(pane.gameObject,"trainExpLab","",Common.getLocaleString("cs_TrainMediator_156_0"),Color.yellow,new Vector3(-60f, -90f, -1f),Vector3.one * 16,UILabel.Effect.None,UIWidget.Pivot.Left);
							trainView.AddLabel(pane.gameObject,"trainMoneyLab","",Common.getLocaleString("cs_TrainMediator_157_0"),Color.yellow,new Vector3(-60f, -30f, -1f),Vector3.one * 16,UILabel.Effect.None,UIWidget.Pivot.Left);

							trainView.AddImage(pane.gameObject,"imgrect","newgeneralAtlas","voltagerect",new Vector3(0f,10f,-1f),new Vector3(100f,30f,1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							// The default caption shows 1 hour, which matches num being reset to 1
							// on every room-list reply.
							trainView.AddLabel(pane.gameObject,"trainTime","","1"+Common.getLocaleString("cs_TrainMediator_155_0"),Color.white,new Vector3(-20f,9,-2f),Vector3.one * 16,UILabel.Effect.None,UIWidget.Pivot.Left);

							trainView.AddImage(pane.gameObject,"trainTime+_" + i,"newgeneralAtlas","+",new Vector3(50f,10f,-1f),new Vector3(30f,30f,1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							trainView.AddImage(pane.gameObject,"trainTime-_" + i,"newgeneralAtlas","-",new Vector3(-50f,10f,-1f),new Vector3(30f,30f,1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							
						}
						else
						{
							// Picked state: the soldier in tempsoldierId[i] is shown with its cost
							// and experience for the currently chosen hours.
							SoldierData sdata = myInfo.Soldiers[tempsoldierId[i]];

							GameObject soldierhead = trainView.AddSprite(pane.gameObject,"soldierHead_" + i,Vector3.zero,new Vector3(0.9f,0.9f,0.9f));
							
							trainView.AddImage(soldierhead,"bg","soldierAtlas","soldierbg_" + (sdata.starLV-1),new Vector3(0f,130f,-1f),Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							trainView.AddImage(soldierhead,"head","soldierAtlas","herohead_" + (sdata.heroface),new Vector3(0f,90f,-1f),Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Bottom, UISprite.FillDirection.Horizontal);
							trainView.AddLabel(soldierhead,"name","",sdata.name, Configration.soldierNameColor[sdata.starLV-1], new Vector3(0f, 70f, -1f),Vector3.one * 16,UILabel.Effect.None,UIWidget.Pivot.Center);
					
							trainView.AddLabel(soldierhead,"level","","Lv "+sdata.level,Color.white,new Vector3(0f, 45f, -1f),Vector3.one * 16,UILabel.Effect.None,UIWidget.Pivot.Center);
							
							// The collider makes the head clickable. Clicks arrive as
							// "soldierHead_i" and reopen the soldier list for this room.
							trainView.AddBoxCollider(soldierhead,new Vector3(0,130f,-2f),new Vector3(90,90,1f));
							
							
							
							trainView.AddImageButton(pane.gameObject,"trainOk_"+i,"newgeneralAtlas","button_0","button_0","pressbutton_0","button_0",new Vector3(0f,-150f,-1f),Vector3.one);		
							trainView.AddImage(pane.gameObject,"start","newgeneralAtlas","buttonlab_2", new Vector3(0f,-150f,-1f),Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							
							
							trainView.AddImage(pane.gameObject,"expicon","newgeneralAtlas","expicon",new Vector3(-45f,-115f,-1f),new Vector3(30f,28f,1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							trainView.AddImage(pane.gameObject,"moneyicon","newgeneralAtlas","equip_159",new Vector3(-45f,-60f,-1f),new Vector3(30f,28f,1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							
							
							// Experience comes from trainexp[(level-1)*4 + traintype] times the
							// VIP multiplier. Example: a level-10 soldier with traintype 2 reads
							// index 38.
							tempExp[i] = trainView.AddLabel(pane.gameObject,"trainExp","",""+(int)(Configration.trainexp[(sdata.level-1)*4+traintype[i]] * vipTrainExp[myInfo.Vip])+"",Color.white,new Vector3(-30f,-115f,-1f),Vector3.one * 16,UILabel.Effect.None,UIWidget.Pivot.Left);
							Debug.LogError("EXP="+(int)(Configration.trainexp[(sdata.level-1)*4+traintype[i]] * vipTrainExp[myInfo.Vip]));
							tempMoney[i] = trainView.AddLabel(pane.gameObject,"trainMoney","",""+Configration.trainmoney[(sdata.level-1)*4+traintype[i]],Color.white,new Vector3(-30f,-60f,-1f),Vector3.one * 16,UILabel.Effect.None,UIWidget.Pivot.Left);
							
							trainView.AddLabel(pane.gameObject,"trainExpLab","",Common.getLocaleString("cs_TrainMediator_156_0"),Color.yellow,new Vector3(-60f, -90f, -1f),Vector3.one * 16,UILabel.Effect.None,UIWidget.Pivot.Left);
							trainView.AddLabel(pane.gameObject,"trainMoneyLab","",Common.getLocaleString("cs_TrainMediator_157_0"),Color.yellow,new Vector3(-60f, -30f, -1f),Vector3.one * 16,UILabel.Effect.None,UIWidget.Pivot.Left);
							
							trainView.AddImage(pane.gameObject,"imgrect","newgeneralAtlas","voltagerect",new Vector3(0f,10f,-1f),new Vector3(100f,30f,1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							// The label is kept in labtime[i] so that the +/- handlers can rewrite
							// the hours without a full rebuild.
							labtime[i] = trainView.AddLabel(pane.gameObject,"trainTime","",""+num[i]+Common.getLocaleString("cs_TrainMediator_155_0"),Color.white,new Vector3(-20f,9,-2f),Vector3.one * 16,UILabel.Effect.None,UIWidget.Pivot.Left);

							trainView.AddImageButton(pane.gameObject,"trainTime+_" + i,"newgeneralAtlas","+","+","+","+",new Vector3(50f,10f,-1f),new Vector3(30f,30f,1f)).gameObject.AddComponent<UIButtonScale>();
							trainView.AddImageButton(pane.gameObject,"trainTime-_" + i,"newgeneralAtlas","-","-","-","-",new Vector3(-50f,10f,-1f),new Vector3(30f,30f,1f)).gameObject.AddComponent<UIButtonScale>();
						}
					}
					else
					{
						// Training state: the soldier in soldierId[i] is shown with a countdown,
						// or with a finish button once no time is left.
						SoldierData sdata = myInfo.Soldiers[soldierId[i]];

						GameObject soldierhead = trainView.AddSprite(pane.gameObject,"soldierTrain_" + i,Vector3.zero,new Vector3(0.9f,0.9f,0.9f));
						
						trainView.AddImage(soldierhead,"bg","soldierAtlas","soldierbg_" + (sdata.starLV-1),new Vector3(0f,130f,-1f),Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						trainView.AddImage(soldierhead,"head","soldierAtlas","herohead_" + (sdata.heroface),new Vector3(0f,90f,-1f),Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Bottom, UISprite.FillDirection.Horizontal);
						trainView.AddLabel(soldierhead,"name","",sdata.name, Configration.soldierNameColor[sdata.starLV-1], new Vector3(0f, 70f, -1f),Vector3.one * 16,UILabel.Effect.None,UIWidget.Pivot.Center);
				
						trainView.AddLabel(soldierhead,"level","","Lv "+sdata.level,Color.white,new Vector3(0f, 45f, -1f),Vector3.one * 16,UILabel.Effect.None,UIWidget.Pivot.Center);
						
						
						trainView.AddImage(pane.gameObject,"expicon","newgeneralAtlas","expicon",new Vector3(-45f,-115f,-1f),new Vector3(30f,28f,1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						// 0 means the server gave no value, so the figure is derived from the
						// table using the soldier's own stored traintype.
						if(roomTrainExp[i]==0)
						{
							trainView.AddLabel(pane.gameObject,"trainExp","",""+(int)(Configration.trainexp[(sdata.level-1)*4+sdata.traintype] * vipTrainExp[myInfo.Vip])+"",Color.white,new Vector3(-30f,-115f,-1f),Vector3.one * 16,UILabel.Effect.None,UIWidget.Pivot.Left);
						}
						else
						{
							trainView.AddLabel(pane.gameObject,"trainExp","",""+roomTrainExp[i]+"",Color.white,new Vector3(-30f,-115f,-1f),Vector3.one * 16,UILabel.Effect.None,UIWidget.Pivot.Left);
						}
						
						trainView.AddLabel(pane.gameObject,"trainExpLab","",Common.getLocaleString("cs_TrainMediator_156_0"),Color.white,new Vector3(-60f, -90f, -1f),Vector3.one * 16,UILabel.Effect.None,UIWidget.Pivot.Left);
						
							
						// While time remains, the slot shows the countdown plus cancel and the two
						// quick-finish buttons. At zero it shows only the finish button, whose
						// name is spelled "trainFininsh" to match the OnClick branch.
						if(sdata.traintime>0)
						{
							trainTime[i] = trainView.AddCountDown(pane.gameObject,"traintime","",sdata.traintime,Color.red,new Vector3(15f,10f,0),Vector3.one * 16,UILabel.Effect.None,UIWidget.Pivot.Left);
							trainTime[i].Pattern="%h:%m:%s";
							trainTime[i].Second=sdata.traintime;
							trainTime[i].color=Color.red;
							
							trainView.AddImageButton(pane.gameObject,"trainEnd_"+i,"newgeneralAtlas","button_0","button_0","pressbutton_0","button_0",new Vector3(0f,-150f,-1f),Vector3.one);	
							trainView.AddImage(pane.gameObject,"end","newgeneralAtlas","buttonlab_12", new Vector3(0,-150f,-1f),Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							
							
							trainView.AddColorButton(pane.gameObject,"trainQuick_"+i,"newgeneralAtlas",Common.getLocaleString("cs_TrainMediator_231_0"),Color.white,"button_2","button_2","pressbutton_2","button_2",new Vector3(0f,-15,-1f),new Vector3(100,31,1),new Vector3(0,-2,-2f),new Vector3(16,16,1));
							
							trainView.AddColorButton(pane.gameObject,"trainQuickGold_"+i,"newgeneralAtlas",Common.getLocaleString("cs_TrainMediator_232_0"),Color.white,"button_2","button_2","pressbutton_2","button_2",
							                         new Vector3(0f,-55,-1f),new Vector3(100,31,1),new Vector3(0,-2,-2f),new Vector3(16,16,1));
						}
						else
						{
							trainView.AddColorButton(pane.gameObject,"trainFininsh_"+i,"newgeneralAtlas",Common.getLocaleString("cs_TrainMediator_194_0"),Color.white,"button_2","button_2","pressbutton_2","button_2",new Vector3(0f,-30,-1f),new Vector3(100,31,1),new Vector3(0,-2,-2f),new Vector3(16,16,1));
						}
					}
				}

			}

		}
		
		/// <summary>
		/// Finds the live room whose trainee is sdata and resets that room's countdown to the
		/// soldier's refreshed traintime. Rooms without a countdown label, or with no time left,
		/// are left alone.
		/// </summary>
		private void updataTimelab(SoldierData sdata)
		{
			for(int i=0;i<trainlen;i++)
			{
				if(i<length)
				{
					if(soldierId[i] != 0)
					{
						if(soldierId[i] == sdata.sid)
						{
							if(sdata.traintime>0&&trainTime[i]!=null)
							{
								trainTime[i].Second=sdata.traintime;
							}
						}
					}
				}
				
			}
		}


		/// <summary>
		/// Parses a training reply. Byte 0 is skipped, byte 1 is the sub-header, and the rest
		/// depends on it. The sub-header values handled here (2, 3, 8, 12, 13) are the same numbers
		/// passed as the second Message argument in the requests built by OnClick and
		/// OnDialogResult.
		/// </summary>
		public void processTrain(byte[] data)
		{
			dis.setBuffer(data);
			dis.setPosition(1);
			byte subHeader = dis.readByte();
			switch (subHeader)
			{
			// Room list. Each room has an int room id and an int soldier id, then, only when the
			// soldier id is above 0, an int experience value and an sbyte status that is just
			// logged. All per-room arrays are reallocated, which drops any pending picks and hour
			// choices.
			case 0:
				bool iscomplete = true;
				length = dis.readByte();

				soldierId = new int[length];
				tempsoldierId = new int[length];
				roomId = new int[length];
				roomTrainExp=new int[length];
				num = new byte[length];
				labtime = new UILabel[length];
				tempMoney = new UILabel[length];
				tempExp = new UILabel[length];
				traintype = new byte[length];
				int i1=0;
				for(int i=0;i<length;i++)
				{
					// Every room restarts at 1 hour, and the freshly allocated traintype entries
					// are 0, which is the matching type.
					num[i] = 1;
					int rid = dis.readInt();
					int sid = dis.readInt();
					int temptrainexp=0;
					if(sid>0)
					{
						temptrainexp=dis.readInt();
					}
					if(sid>0)
					{
						sbyte stus = dis.readSByte();
						Debug.LogWarning("status=" + stus);
					}
					roomId[i1] = rid;
					soldierId[i1] = sid;
					roomTrainExp[i1]=temptrainexp;
					i1++;

				}
				// Each occupied room triggers one soldier refresh. The refresh is counted in
				// traincount during the first load, or in opentrainpos after a room was opened,
				// and processSoldier draws the list when that count drops back to zero.
				for(int i = 0;i<length;i++)
				{
					if(soldierId[i]>0)
					{
						iscomplete = false;
						if(isfirst)
						{
							traincount++;
						}
						if(isOpenTrain)
						{
							opentrainpos++;
						}
						Message msg = new Message(4,2);
						msg.writeInt(soldierId[i]);
						Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
						
					}
				}
				// With no occupied room no refresh replies will come, so the list is drawn and
				// loading is hidden here instead.
				if(iscomplete)
				{
					this.SendNotification("MEDIATOR_NAME_HIDE_LOADING");
					showTrainList();
					iscomplete = false;
				}

				break;
			// Room-opening result, where a short of 0 means success. On success the spend is
			// reported to analytics using goldOpen[tempOpenID - 1], and isOpenTrain is set so that
			// later room-list and refresh handling uses the opentrainpos counter and the
			// openPosCount cursor.
			case 13:
				short opstate=dis.readShort();
				if(opstate==0)
				{

					Dictionary<string,string> dic = new Dictionary<string, string>();
					dic["每日消费金额"] = "" + goldOpen[tempOpenID -1 ];
					dic["每日消费账号"] = gameStatus.Username;
					Umeng.Analytics.Event("ConsumeMoney", dic,goldOpen[tempOpenID -1 ]);
					Umeng.GA.Buy("5008",1,goldOpen[tempOpenID -1 ]);

					Dictionary<string,string> dic1 = new Dictionary<string, string>();
					dic1["每日消费金额"] = "" + goldOpen[tempOpenID -1 ];
					dic1["每日消费账号"] = gameStatus.Username;
					Umeng.Analytics.Event("ConsumeUser", dic1,1);

					isOpenTrain = true;
					gameStatus.TipsType = 2;
					gameStatus.dialogTips = Common.getLocaleString("cs_TrainMediator_334_0");
					// Tip-dialog pattern used throughout: if a tips dialog mediator is already
					// registered it is removed and SHOW_TIPS is sent, otherwise the dialog is
					// opened through the popup command. gameStatus.dialogTips must be set before
					// either path.
					if (Facade.HasMediator("MEDIATOR_DialogTipsMediator")) 
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification("SHOW_TIPS");
					}
					else 
					{
						SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
					}
					
				}
				else
				{
					// On failure the loading shown by the "openTrain" dialog result is hidden
					// here, and the message text comes from Configration.getString(opstate).
					this.SendNotification("MEDIATOR_NAME_HIDE_LOADING");
					gameStatus.TipsType = 2;
					gameStatus.dialogTips = Configration.getString(opstate);
					if (Facade.HasMediator("MEDIATOR_DialogTipsMediator")) 
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification("SHOW_TIPS");
					}
					else 
					{
						SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
					}
				}
				break;
			// Start-training result. On success it reads a source id, the new trainee id and the
			// remaining time. It writes the new trainee into curroomId, so it relies on the room
			// index set by the "trainOk" click that sent the request.
			case 2:
				bool success = dis.readBool();
				if(success)
				{
					isStar = true;
					indexStar =0;
					bool trainBoo = true;
					int srcId = dis.readInt();
					int desId = dis.readInt();
					soldierId[curroomId] = desId;
					temptraintime= dis.readNumber();
					// Copies the chosen type, training flag and remaining time into the soldier's
					// record, so the training layout in showTrainList has data before any refresh
					// arrives.
					myInfo.Soldiers[soldierId[curroomId]].traintype = traintype[curroomId];
					
					myInfo.Soldiers[soldierId[curroomId]].istrain = true;
					myInfo.Soldiers[soldierId[curroomId]].traintime =temptraintime;
					
					// Requests a refresh for every room still counting down. The isStar mode set
					// above routes these replies in processSoldier.
					for(int i = 0;i<length;i++)
					{
						if(soldierId[i] != 0 && myInfo.Soldiers[soldierId[i]].traintime>0)
						{
							trainBoo = false;
							Message msg = new Message(4,2);
							msg.writeInt(soldierId[i]);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
						}
					}
				
					showTrainList();
				
				}
				else
				{
					// Failure replies carry their own message string right after the flag.
					gameStatus.TipsType = 2;
					gameStatus.dialogTips = dis.readString();
					if (Facade.HasMediator("MEDIATOR_DialogTipsMediator")) 
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification("SHOW_TIPS");
					}
					else 
					{
						SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
					}
				}
				
				break;
				
			// Quick-finish result. On success the spend is reported using quicktrainGold from the
			// click, the room is cleared in all three places (soldier record flag, soldierId and
			// tempsoldierId), and the remaining trainees are refreshed in isTrainOtherstate mode.
			case 12:
				bool isSuccess = dis.readBool();
				if(isSuccess)
				{
					Dictionary<string,string> dic = new Dictionary<string, string>();
					dic["每日消费金额"] = "" + quicktrainGold;
					dic["每日消费账号"] = gameStatus.Username;
					Umeng.Analytics.Event("ConsumeMoney", dic,quicktrainGold);
					Umeng.GA.Buy("5008",1,quicktrainGold);

					Dictionary<string,string> dic1 = new Dictionary<string, string>();
					dic1["每日消费金额"] = "" + quicktrainGold;
					dic1["每日消费账号"] = gameStatus.Username;
					Umeng.Analytics.Event("ConsumeUser", dic1,1);

					bool trainBoo = true;
					isTrainOtherstate = true;
					indexOtherTrain = 0;
					
					isStar = false;
					isTimeover = false;
					isHead = false;
					isFirstGame = false;
					int srcId = dis.readInt();
					int gold = dis.readInt();
					myInfo.Soldiers[soldierId[curroomId]].istrain=false;
					soldierId[curroomId] = 0;
					tempsoldierId[curroomId] = 0;
					for(int i = 0;i<length;i++)
					{
						if(soldierId[i] != 0)
						{
							trainBoo = false;
							Message msg = new Message(4,2);
							msg.writeInt(soldierId[i]);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
						}
					}
					
					gameStatus.TipsType = 2;
					gameStatus.dialogTips = Common.getLocaleString("cs_TrainMediator_379_0")+gold;
					if (Facade.HasMediator("MEDIATOR_DialogTipsMediator")) 
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification("SHOW_TIPS");
					}
					else 
					{
						SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
					}
					// Resetting the stored experience makes the slot compute its experience from
					// the table the next time it is trained.
					roomTrainExp[curroomId] = 0;
					showTrainList();
				}
				else
				{
					gameStatus.TipsType = 2;
					gameStatus.dialogTips = dis.readString();
					if (Facade.HasMediator("MEDIATOR_DialogTipsMediator")) 
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification("SHOW_TIPS");
					}
					else 
					{
						SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
					}
				}
				break;

			// Cancel result. It clears the room the same way as quick finish but shows no tip.
			// Here roomTrainExp is reset after the redraw, which the empty-room layout does not
			// read anyway.
			case 3:
				bool success3 = dis.readBool();
				if(success3)
				{
					bool trainBoo = true;
					isTrainOtherstate = true;
					indexOtherTrain = 0;
					
					isStar = false;
					isTimeover = false;
					isHead = false;
					isFirstGame = false;
					int srcId = dis.readInt();
					myInfo.Soldiers[soldierId[curroomId]].istrain=false;
					soldierId[curroomId] = 0;
					tempsoldierId[curroomId] = 0;
					for(int i = 0;i<length;i++)
					{
						if(soldierId[i] != 0)
						{
							trainBoo = false;
							Message msg = new Message(4,2);
							msg.writeInt(soldierId[i]);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
						}
					}
					showTrainList();
					roomTrainExp[curroomId] = 0;
				}
				else
				{
					gameStatus.TipsType = 2;
					gameStatus.dialogTips = dis.readString();
					if (Facade.HasMediator("MEDIATOR_DialogTipsMediator")) 
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification("SHOW_TIPS");
					}
					else 
					{
						SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
					}
				}
				break;
			// Finish result. It reads an extra int, which is shown to the player after a localized
			// prefix, then clears the room and refreshes the others in isTrainOtherstate mode.
			case 8:
				bool success1=dis.readBool();
				if(success1)
				{
					bool trainBoo = true;
					isTrainOtherstate = true;
					indexOtherTrain = 0;
					
					isStar = false;
					isTimeover = false;
					isHead = false;
					isFirstGame = false;
					int srcId = dis.readInt();
					int renown = dis.readInt();
					myInfo.Soldiers[soldierId[curroomId]].istrain=false;
					soldierId[curroomId] = 0;
					tempsoldierId[curroomId] = 0;
					for(int i = 0;i<length;i++)
					{
						if(soldierId[i] != 0)
						{
							trainBoo = false;
							Message msg = new Message(4,2);
							msg.writeInt(soldierId[i]);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
						}
					}
					
					gameStatus.TipsType = 2;
					gameStatus.dialogTips = Common.getLocaleString("cs_TrainMediator_748_0")+renown;
					if (Facade.HasMediator("MEDIATOR_DialogTipsMediator")) 
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification("SHOW_TIPS");
					}
					else 
					{
						SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
					}
					roomTrainExp[curroomId] = 0;
					showTrainList();
					
				}
				else
				{
					gameStatus.TipsType = 2;
					gameStatus.dialogTips = dis.readString();
					if (Facade.HasMediator("MEDIATOR_DialogTipsMediator")) 
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification("SHOW_TIPS");
					}
					else 
					{
						SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
					}
				}
				break;
			}
		}
		
		/// <summary>
		/// Applies a soldier refresh reply. Only sub-header 2 is handled, and its next byte is 1
		/// for success. Because the shown parsing reads no soldier id, the target soldier is picked
		/// by the first mode flag that is set, checked in this order: isTimeover, isHead, isStar,
		/// isTrainOtherstate, isFirstGame, isOpenTrain.
		/// </summary>
		public void processSoldier(byte[] data)
		{
			dis.setBuffer(data);
			
			dis.setPosition(1);
			byte subHeader = dis.readByte();
			if(subHeader!=2)
			{
				return;
			}
			byte b = dis.readByte();
			
			if(b == 1) // succeed
			{
				Debug.Log("//刷新后变化属性");
				
				SoldierData sdata;
				
				if(isTimeover)
				{
					// Advances to the next occupied room. Reaching the last index ends the mode
					// and uses that last room. Example: soldierId {5,0,9} gives room 0 on the
					// first reply; on the second, index 1 is empty and is skipped, then index 2 is
					// the last, so isTimeover clears and soldier 9 is used.
					while(indextimeover<length)
					{
						if(indextimeover+1 == length)
						{
							isTimeover = false;
							break;
						}
						if(soldierId[indextimeover] !=0)
						{
							break;
						}
						indextimeover++;
					}
					sdata = myInfo.Soldiers[soldierId[indextimeover]];
					indextimeover++;
				}
				else if(isHead)
				{
					// If any room is training, the cursor walks the trainees; if none is, it walks
					// the pending picks instead. In both cases reaching the last index ends the
					// mode.
					bool isBlank = true;
					for(int i = 0;i<length;i++)
					{
						if(soldierId[i] != 0)
						{
							isBlank = false;
						}
					}
					if(!isBlank)
					{
						while(indexHead<length)
						{
							if(indexHead+1 == length)
							{
								isHead = false;
								break;
							}
							if(soldierId[indexHead] !=0)
							{
								break;
							}
							indexHead++;
						}
						sdata = myInfo.Soldiers[soldierId[indexHead]];
						indexHead++;
					}
					else
					{
						while(indexHead<length)
						{
							if(indexHead+1 == length)
							{
								isHead = false;
								break;
							}
							if(tempsoldierId[indexHead] !=0)
							{
								break;
							}
							indexHead++;
						}
						sdata = myInfo.Soldiers[tempsoldierId[indexHead]];
						indexHead++;
					}
				}
				else if(isStar)
				{
					// The first reply after a "trainOk" click belongs to the soldier just picked
					// for curroomId. OnClick sets isFirstStarTrain to true before sending the
					// start request.
					if(isFirstStarTrain)
					{
						isFirstStarTrain = false;
						sdata = myInfo.Soldiers[tempsoldierId[curroomId]];
					}
					else
					{
						bool isBlank = true;
						int starnums = 0;
						// Counts the rooms still counting down. The cursor then visits only those
						// rooms, and the mode resets once it has matched that many replies.
						for(int i = 0;i<length;i++)
						{
							if(soldierId[i] != 0 && myInfo.Soldiers[soldierId[i]].traintime>0)
							{
								isBlank = false;
								starnums++;
							}
						}
						if(!isBlank)
						{
							while(indexStar<length)
							{
								if(soldierId[indexStar] !=0 && myInfo.Soldiers[soldierId[indexStar]].traintime>0)
								{
									starTrainnum++;
									break;
								}
								indexStar++;
							}
							sdata = myInfo.Soldiers[soldierId[indexStar]];
							indexStar++;
							if(starTrainnum>=starnums)
							{
								indexStar = 0;
								isStar = false;
								starTrainnum = 0;
							}
						}
						else
						{
							while(indexStar<length)
							{
								if(indexStar+1 == length)
								{
									isStar = false;
									break;
								}
								if(tempsoldierId[indexStar] !=0)
								{
									break;
								}
								indexStar++;
							}
							sdata = myInfo.Soldiers[tempsoldierId[indexStar]];
							indexStar++;
						}
					}
				}
				else if(isTrainOtherstate)
				{
					// Used after finish, cancel or quick finish. It walks the remaining trainees
					// with the same last-index rule as the time-over mode.
					while(indexOtherTrain<length)
					{
						if(indexOtherTrain+1 == length)
						{
							isTrainOtherstate = false;
							break;
						}
						if(soldierId[indexOtherTrain] != 0)
						{
							break;
						}
						indexOtherTrain++;
					}
					sdata = myInfo.Soldiers[soldierId[indexOtherTrain]];
					indexOtherTrain++;
				}
				else if(isFirstGame)
				{
					// Initial load: it counts the occupied rooms, walks the cursor to each one in
					// turn, and turns the mode off after the last of them.
					int len = 0;
					for(int i=0;i<length;i++)
					{
						if(soldierId[i] != 0)
						{
							len++;
						}
					}
					while(isFirst<length)
					{
						if(soldierId[isFirst] !=0)
						{
							trainnum++;
							break;
						}
						isFirst++;
					}
					sdata = myInfo.Soldiers[soldierId[isFirst]];
					isFirst++;
					if(trainnum>=len)
					{
						isFirst = 0;
						trainnum = 0;
						isFirstGame = false;
					}
				}
				else if(isOpenTrain)
				{
					// Walks to the next occupied room. The cursor is reset to 0 only when
					// opentrainpos reaches zero at the end of this method.
					while(openPosCount<length)
					{
						if(soldierId[openPosCount] !=0 )
						{
							break;
						}
						openPosCount++;
					}
					sdata = myInfo.Soldiers[soldierId[openPosCount]];
					openPosCount++;
				}
				else{sdata = null;}

				if(sdata!=null)
				{
					Debug.LogWarning("sdata.id=" +sdata.sid);
				}
				// Reads the payload in a fixed order that must match the sender: 10 ints of
				// properties, then grownum, buff round, level increase, breakthrough, buff
				// property and value, and the training flag. When no soldier was chosen, the
				// payload is left unread, because the next packet resets the reader.
				if(sdata!=null)
				{
					sdata.property = new int[10];
					for(int i=0;i<10;i++)
					{
						sdata.property[i] = dis.readInt();
					}

				sdata.grownum = dis.readShort();
				
				Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!sdata.changeskillid ="+sdata.changeskillid);
				
				sdata.buffround = dis.readByte();
				sdata.IncreaseLevel = dis.readByte();
				sdata.breakthrough = dis.readByte();
				sdata.buffProperty = dis.readSByte();
				sdata.buffValue = dis.readShort();
				sdata.istrain = dis.readBool();
				Debug.Log("sdata.buffProperty ="+sdata.buffProperty);
				Debug.Log("sdata.buffValue ="+sdata.buffValue);
				
				
				Debug.Log("istrain ="+myInfo.Soldiers[sdata.sid].istrain);
				// Time and type are present only when the training flag just read is true.
				if(sdata.istrain)
				{
					sdata.traintime = dis.readNumber();
					sdata.traintype = dis.readByte();
					Debug.Log("traintime = "+sdata.traintime);
					Debug.Log("traintype ="+sdata.traintype);
				}
				
				
				// All 7 constellation slots start at {0,0,1}. The count that follows then
				// overwrites the first entries, so a count above 7 would run past the array.
				sdata.constellation = new byte[7][];
				for(int i=0;i<7;i++)
				{
					sdata.constellation[i] = new byte[3];
					sdata.constellation[i][0] = 0;
					sdata.constellation[i][1] = 0;
					sdata.constellation[i][2] = 1;
						
				}
				byte constellCount = dis.readByte();
				Debug.Log("constellCount ="+constellCount);
				for(int i=0;i<constellCount;i++)
				{
					sdata.constellation[i][0] = dis.readByte();
					sdata.constellation[i][1] = dis.readByte();
					sdata.constellation[i][2] = dis.readByte();
					Debug.Log(" sdata.constellation[i][0] ="+sdata.constellation[i][0]);
					Debug.Log(" sdata.constellation[i][1] ="+sdata.constellation[i][1]);
					Debug.Log(" sdata.constellation[i][2] ="+sdata.constellation[i][2]);
				}
				
				sdata.accompany = dis.readByte();



				// During the first load the countdown resync is skipped; the full list build that
				// follows reads traintime directly.
				if(!isFirstGame)
				{
					updataTimelab(sdata);
				}
				}
				
			}
			else
			{
				gameStatus.TipsType = 2;
				gameStatus.dialogTips = Common.getLocaleString("cs_TrainMediator_758_0");
				if (Facade.HasMediator("MEDIATOR_DialogTipsMediator")) 
				{
					Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
					SendNotification("SHOW_TIPS");
				}
				else 
				{
					SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
				}
			}
			// The counters go down on every sub-header 2 reply, success or failure, so a failed
			// refresh still lets loading finish. Example: two occupied rooms set traincount to 2,
			// and the second reply brings it to 0, which draws the list and clears isfirst.
			if(isfirst)
			{
				traincount--;
				
			}
			
			if(isOpenTrain)
			{
				opentrainpos--;
			}
			
			
			if(traincount==0&&isfirst)
			{
				isfirst=false;
				showTrainList();
				
			}
			
			// After a room is opened, the last counted refresh hides loading, ends the mode,
			// redraws, and rewinds the openPosCount cursor.
			if(opentrainpos==0&&isOpenTrain)
			{
				this.SendNotification("MEDIATOR_NAME_HIDE_LOADING");
				isOpenTrain=false;
				showTrainList();
				openPosCount = 0;
			}
		}

		/// <summary>
		/// Routes notifications. The money labels are updated from myInfo, raw packets go to the
		/// two parsers, and the time-over and soldier-picked events refresh every trainee before
		/// redrawing.
		/// </summary>
		public override void HandleNotification(PureMVC.Interfaces.INotification notification)
		{
			switch (notification.Name)
			{
			case NotificationDefine.NOTIFICATION_MYINFO_CHANGED:
				labMoney.text = "" + myInfo.Money;
				labGold.text = "" + myInfo.Gold;
				break;
			case "MSG_TRAINING":
				processTrain(notification.Body as byte[]);
				break;
			case "MSG_SOLDIER":
				processSoldier(notification.Body as byte[]);
				break;
			case SHOW_TRAINMEDIATOR:
				trainView.gameObject.SetActive(true);
				break;
			case HIDE_TRAINMEDIATOR:
				trainView.gameObject.SetActive(false);
				break;
			case "traintime_timeover":
				
				// A countdown reached zero. The time-over mode is entered with its cursor rewound
				// and every other mode is cleared, so the refresh replies requested below are
				// routed by the time-over walk.
				isTimeover = true;
				indextimeover = 0;
				isTrainOtherstate = false;
				isStar = false;
				isHead = false;
				isFirstGame = false;
				bool trainBoo = true;
				for(int i = 0;i<length;i++)
				{
					if(soldierId[i] != 0)
					{
						trainBoo = false;
						Message msg = new Message(4,2);
						msg.writeInt(soldierId[i]);
						Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
					}
				}
				showTrainList();
				
				break;
			case SHOW_SOLDIERHEAD:
				// Enters the head mode and clears the other modes, so the refresh replies
				// requested below are routed through indexHead.
				isHead = true;
				indexHead = 0;
				isTimeover = false;
				isTrainOtherstate = false;
				isStar = false;
				isFirstGame = false;
				bool isNonStar = true;
				bool trainBoo1 = true;
				// If the chosen soldier is already pending in another room, it is moved: the old
				// slot is cleared and the soldier is placed in curroomId, so one soldier is never
				// pending in two rooms. This needs curroomId to have been set by a pick click.
				for(int i=0;i<length;i++)
				{
					if(tempsoldierId[i]!=0 && tempsoldierId[i] == gameStatus.soldierId)
					{
						tempsoldierId[i] = 0;
						tempsoldierId[curroomId] = gameStatus.soldierId;
						isNonStar = false;
						break;
					}
				}
				if(isNonStar)
				{
					tempsoldierId[curroomId] = gameStatus.soldierId;
				}
				for(int i = 0;i<length;i++)
				{
					if(soldierId[i] != 0)
					{
						trainBoo1 = false;
						Message msg1 = new Message(4,2);
						msg1.writeInt(soldierId[i]);
						Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg1;
					}
				}
				showTrainList();
				break;
			}
		}
		/// <summary>
		/// Handles the key of the dialog button that was pressed. The keys come from the string
		/// arrays passed when OnClick opened the dialog, and each request targets the room in
		/// curroomId from that same click.
		/// </summary>
		public override void OnDialogResult(string result)
		{
			string[] keys = result.Split('_');
			base.OnDialogResult(result);
			if (result.Equals("quicktrain"))
			{
				// The same request is used for both quick-finish options. The bool is true for the
				// "quicktrain" confirmation and false for "quicktraingold"; the reply is
				// processTrain's case 12.
				Message msg = new Message(9,12);
				msg.writeInt(roomId[curroomId]);
				msg.writeBool(true);
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
			}
			else if (result.Equals("quicktraingold"))
			{
				Message msg = new Message(9,12);
				msg.writeInt(roomId[curroomId]);
				msg.writeBool(false);
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
			}
			else if (result.Equals("canceltrain"))
			{
				Message msg = new Message(9,3);
				msg.writeInt(roomId[curroomId]);
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
			}
			else if (result.Equals("train"))
			{
				Message msg = new Message(9,2);
				msg.writeInt(tempsoldierId[curroomId]);
				msg.writeInt(roomId[curroomId]);
				msg.writeByte(traintype[curroomId]);
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
			}
			else if(result.Equals("openTrain"))
			{
				// This loading indicator is hidden either by the failure branch of case 13 or
				// after the counted refreshes finish while isOpenTrain is set.
				this.SendNotification("MEDIATOR_NAME_SHOW_LOADING");
				Message msg = new Message(9,13);
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
			}
			else if(result.Equals("tovip"))
			{
				// The screen removes itself before opening the VIP window, so the next visit
				// rebuilds it from a new room-list request.
				Facade.RemoveMediator(MEDIATOR_NAME);
				gameStatus.IsVip = false;
				SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator));
			}	
		}
		
		/// <summary>
		/// Fixed widget names are matched first. Everything else is split on '_', so name[0] is the
		/// action and name[1] is the room or slot index parsed from the same widget name.
		/// </summary>
		public override void OnClick(GameObject sender)
		{
			base.OnClick(sender);
			string[] name = sender.name.Split('_');
			switch (sender.name)
			{
			case "closeButton":
				// IsTrainbutpress gates the soldier-pick and open-room buttons. It is set back to
				// true here, and in the shop and VIP branches, as the screen closes.
				gameStatus.IsTrainbutpress=true;
				if (gameStatus.isJumpMenu) 
				{
					gameStatus.isJumpMenu = false;
					SendNotification("JUMP_SHOW_SOLDIER_INFO");
				}
				
				Facade.RemoveMediator(MEDIATOR_NAME);
				int trainingCount = 0;
			
				foreach (var item in myInfo.Soldiers.Values) 
				{
					if (item.istrain) 
					{
						trainingCount++;
					}
				}
				
				if (Facade.HasMediator("MEDIATOR_MyStatusMediator")) 
				{
					SendNotification("SHOW_MYCOMBAT");
				}
				if (!Facade.HasMediator("MEDIATOR_GameHallMediator")) 
				{
					SendNotification("CMD_PopupMenuCommand",typeof(GameHallMediator));
				}

				break;
			case "addmoney":
				gameStatus.IsTrainbutpress = true;
				Facade.RemoveMediator(MEDIATOR_NAME);
				SendNotification("CMD_PopupMenuCommand",typeof(MysteryShopMediator));
				break;
			case "addgold":
				gameStatus.IsTrainbutpress = true;
				Facade.RemoveMediator(MEDIATOR_NAME);
				gameStatus.IsVip = false;
                SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator));
				break;
			default:
				// Raises the hours through 1→3→6→9 and stops at 9, keeping traintype in step. It
				// then rewrites the hours, experience and cost labels. These labels exist only in
				// the picked state, which is the only state where +/- are buttons. Example: a
				// level-5 soldier moved to 6 hours reads table index (5-1)*4 + 2 = 18.
				if (name[0].Equals("trainTime+")) 
				{
					curroomId = Convert.ToInt32(name[1]);
					Debug.LogWarning("curroomId=" +curroomId);
					if(num[curroomId] == 1)
					{
						num[curroomId] = 3;
						traintype[curroomId] =1;
					}
					else if(num[curroomId] == 3)
					{
						num[curroomId] = 6;
						traintype[curroomId] =2;
					}
					else if(num[curroomId] == 6)
					{
						num[curroomId] = 9;
						traintype[curroomId] = 3;
					}
					labtime[curroomId].text = num[curroomId]+Common.getLocaleString("cs_TrainMediator_823_0");
					tempExp[curroomId].text = ""+(int)(Configration.trainexp[(myInfo.Soldiers[tempsoldierId[curroomId]].level-1)*4+traintype[curroomId]] * vipTrainExp[myInfo.Vip]);
					tempMoney[curroomId].text = ""+Configration.trainmoney[(myInfo.Soldiers[tempsoldierId[curroomId]].level-1)*4+traintype[curroomId]];
				}
				else if(name[0].Equals("trainTime-"))
				{
					// Mirror of the increase: 9→6→3→1, stopping at 1, with traintype following 2,
					// 1, 0.
					curroomId = Convert.ToInt32(name[1]);
					Debug.LogWarning("curroomId=" +curroomId);
					if(num[curroomId] == 9)
					{
						num[curroomId] = 6;
						traintype[curroomId] =2;
					}
					else if(num[curroomId] == 6)
					{
						num[curroomId] = 3;
						traintype[curroomId] =1;
					}
					else if(num[curroomId] == 3)
					{
						num[curroomId] = 1;
						traintype[curroomId] =0;
					}
					labtime[curroomId].text = num[curroomId]+Common.getLocaleString("cs_TrainMediator_823_0");
					tempExp[curroomId].text = ""+(int)(Configration.trainexp[(myInfo.Soldiers[tempsoldierId[curroomId]].level-1)*4+traintype[curroomId]] * vipTrainExp[myInfo.Vip]);
					tempMoney[curroomId].text = ""+Configration.trainmoney[(myInfo.Soldiers[tempsoldierId[curroomId]].level-1)*4+traintype[curroomId]];
				}
				else if(name[0].Equals("trainOk"))
				{
					// Soldiers at level 90 or above are refused with a tip. Otherwise the cost
					// shown in tempMoney is parsed back from the label text and compared with
					// myInfo.Money.
					curroomId = Convert.ToInt32(name[1]);
					bool istrainboo = true;
					if(myInfo.Soldiers[tempsoldierId[curroomId]].level >= 90)
					{
						istrainboo = false;
					}
					if(istrainboo)
					{
						if(int.Parse(tempMoney[curroomId].text)>myInfo.Money)
						{
							SendNotification("CMD_PopupMenuCommand",typeof(GetMoneyMediator));
						}
						else
						{
							// Sets up the start mode before sending, so that the first refresh
							// reply goes to the picked soldier (isFirstStarTrain) and later
							// replies go to the rooms that are counting down.
							isStar = true;
							indexStar =0;
							
							isTrainOtherstate = false;
							isTimeover = false;
							isHead = false;
							isFirstGame = false;
							isFirstStarTrain = true;
							if (arrowFsa != null) 
							{
								UnityEngine.Object.Destroy(arrowFsa.gameObject);
							}
							Message msg = new Message(9,2);
							msg.writeInt(tempsoldierId[curroomId]);
							msg.writeInt(roomId[curroomId]);
							msg.writeByte(traintype[curroomId]);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
	
							// While newbie task 8 is still 0, its index is also reported to the
							// server.
							if (gameStatus.NewbieTask[8] == 0)
							{
								gameStatus.NewBieTaskIndex = 8;
								Message sendMsg = new Message(16,8);
								sendMsg.writeByte(gameStatus.NewBieTaskIndex);
								Facade.RetrieveProxy("PROXY_SocketProxy").Data = sendMsg;
								
							}
							
						}
					}
					else
					{
						gameStatus.TipsType = 2;
						gameStatus.dialogTips = Common.getLocaleString("cs_TrainMediator_1031_0");
						if (Facade.HasMediator("MEDIATOR_DialogTipsMediator")) 
						{
							Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
							SendNotification("SHOW_TIPS");
						}
						else 
						{
							SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
						}
					}
					
					
				}
				else if(name[0].Equals("trainQuick"))
				{
					// Cost is traingold[(level-1)*4 + type] times the remaining seconds rounded up
					// to whole hours. Example: 5400 s gives (5400 + 3599) / 3600 = 2, so a table
					// value of 20 costs 40; 3600 s and 1 s both count as 1 hour.
					curroomId = Convert.ToInt32(name[1]);

					int tran_lv = myInfo.Soldiers[soldierId[curroomId]].level;
					int tran_type = myInfo.Soldiers[soldierId[curroomId]].traintype;
					int tran_time = myInfo.Soldiers[soldierId[curroomId]].traintime;
					
					quicktrainGold = Configration.traingold[(tran_lv-1)*4 + tran_type]*((tran_time+3599)/3600);
					
					// When gold is short, the dialog offers "tovip" instead of the confirmation;
					// otherwise the "quicktrain" confirmation shows the computed cost.
					if(myInfo.Gold < quicktrainGold)
					{
						SendNotification("CMD_PopupMenuCommand",new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup,typeof(OptionDialogMediator),new object[]{OptionDialogMediator.DialogType.YesNo,MEDIATOR_NAME,
						                                                                                                                        Common.getLocaleString("cs_SoldierMenuMediator_1344_0"),
						                                                                                                                       	"您的钻石不足，点击获取更多钻石",
						                                                                                                                       	new string[]{"tovip","cancel"}}));
							                                                                                                                       	
					}
					else
					{
						SendNotification("CMD_PopupMenuCommand",new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup,typeof(OptionDialogMediator),new object[]{OptionDialogMediator.DialogType.YesNo,MEDIATOR_NAME,
						                                                                                        Common.getLocaleString("cs_TrainMediator_1048_0"),
						                                                                                        Common.getLocaleString("cs_TrainMediator_1048_1")+quicktrainGold+Common.getLocaleString("cs_TrainMediator_1048_2"),
						                                                                                        new string[]{"quicktrain","cancel"}}));
					}
				}
				else if(name[0].Equals("trainQuickGold"))
				{
					// Same rounding as quick finish, but using the quicktrainmoney table. No
					// balance check is done before the confirmation.
					curroomId = Convert.ToInt32(name[1]);
					
					int tran_lv = myInfo.Soldiers[soldierId[curroomId]].level;
					int tran_type = myInfo.Soldiers[soldierId[curroomId]].traintype;
					int tran_time = myInfo.Soldiers[soldierId[curroomId]].traintime;
					
					quicktrainMoney = Configration.quicktrainmoney[(tran_lv-1)*4 + tran_type]*((tran_time+3599)/3600);
					
					SendNotification("CMD_PopupMenuCommand",new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup,typeof(OptionDialogMediator),new object[]{OptionDialogMediator.DialogType.YesNo,MEDIATOR_NAME,
					                                                                                        Common.getLocaleString("cs_TrainMediator_1048_0"),
					                                                                                        Common.getLocaleString("cs_TrainMediator_1060_1")+quicktrainMoney+Common.getLocaleString("cs_TrainMediator_1060_2"),
					                                                                                        new string[]{"quicktraingold","cancel"}}));
				}
				else if(name[0].Equals("trainEnd"))
				{
					// Cancelling asks for confirmation first. The "canceltrain" result sends the
					// request for this room.
					curroomId = Convert.ToInt32(name[1]);
					SendNotification("CMD_PopupMenuCommand",new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup,typeof(OptionDialogMediator),new object[]{OptionDialogMediator.DialogType.YesNo,MEDIATOR_NAME,
					                                                                                        Common.getLocaleString("cs_TrainMediator_1048_0"),
					                                                                                        Common.getLocaleString("cs_TrainMediator_1054_0"),
					                                                                                        new string[]{"canceltrain","cancel"}}));
					
				}
				else if(name[0].Equals("trainFininsh"))
				{
					// Finishing needs no dialog and sends the request for this room straight away.
					curroomId = Convert.ToInt32(name[1]);
					Message msg = new Message(9,8);
					msg.writeInt(roomId[curroomId]);
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
				}
				else if(name[0].Equals("TrainSoldierBut"))
				{
					// The gate is cleared so that repeated clicks are ignored while the soldier
					// list is open. The list is opened in train mode, and the chosen soldier comes
					// back through SHOW_SOLDIERHEAD.
					if(gameStatus.IsTrainbutpress)
					{
						gameStatus.IsTrainbutpress = false;
						if (arrowFsa != null) 
							{
								UnityEngine.Object.Destroy(arrowFsa.gameObject);
							}
						curroomId = Convert.ToInt32(name[1]);
						gameStatus.ShowSoldierType = AllSoldierListMediator.SHOW_TYPE.Train;

						OpenWindowParmVO open = new OpenWindowParmVO();
						open.openMode = OpenWindowParmVO.OpenMode.Popup;
						open.WindowType = typeof(AllSoldierListMediator);
						open.Paramers = new object[]{(sbyte)3};
						SendNotification("CMD_PopupMenuCommand", open);
					}

				}
				else if(name[0].Equals("soldierHead"))
				{
					if(gameStatus.IsTrainbutpress)
					{
						gameStatus.IsTrainbutpress = false;
						curroomId = Convert.ToInt32(name[1]);
						gameStatus.ShowSoldierType = AllSoldierListMediator.SHOW_TYPE.Train;
						OpenWindowParmVO open = new OpenWindowParmVO();
						open.openMode = OpenWindowParmVO.OpenMode.Popup;
						open.WindowType = typeof(AllSoldierListMediator);
						open.Paramers = new object[]{(sbyte)3};
						SendNotification("CMD_PopupMenuCommand",open );
					}

				}
				else if(name[0].Equals("trainOpen") && gameStatus.IsTrainbutpress)
				{
					// The slot index selects costValue row 16 + index: column 0 chooses between
					// the two message wordings and column 1 gives the amount. Example:
					// "trainOpen_3" reads costValue[19]. Any other column-0 value opens no dialog.
					tempOpenID = int.Parse(name[1]);
					if(Configration.costValue[16+tempOpenID][0] == 0)
					{
						SendNotification("CMD_PopupMenuCommand",new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup,typeof(OptionDialogMediator),new object[]{OptionDialogMediator.DialogType.YesNo,MEDIATOR_NAME,
				                                                                                      Common.getLocaleString("cs_BagMediator_98_0"),Common.getLocaleString("cs_TrainMediator_1207_0")+Configration.costValue[16+tempOpenID][1]+Common.getLocaleString("cs_TrainMediator_1207_2"),
					                                                                                  new string[]{"openTrain","cancel"}}));
					}
					else if(Configration.costValue[16+tempOpenID][0] == 1)
					{
						SendNotification("CMD_PopupMenuCommand",new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup,typeof(OptionDialogMediator),new object[]{OptionDialogMediator.DialogType.YesNo,MEDIATOR_NAME,
				                                                                                      Common.getLocaleString("cs_BagMediator_98_0"),Common.getLocaleString("cs_TrainMediator_1207_0")+Configration.costValue[16+tempOpenID][1]+Common.getLocaleString("cs_TrainMediator_1207_1"),
					                                                                                  new string[]{"openTrain","cancel"}}));
					}
					
				}
				break;
			}
		}
	}
}
