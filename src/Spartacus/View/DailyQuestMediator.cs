/*
 * Runs two panels: a daily quest panel and a reward list panel. When each view finishes loading,
 * it sends a request through the socket proxy. Server replies are read from byte buffers into
 * mission, box and reward arrays, and those arrays are then built into NGUI widgets. Clicks are
 * routed by splitting the clicked object's name on underscores, so the names given while building
 * rows carry the reward id, box index or mission index that a click needs. Claim requests keep the
 * clicked object in a field so the reply handler can update or remove it, and isquest and isReword
 * count claimable items for the red-dot markers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using PureMVC.Interfaces;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.Model.vo;

namespace Assets.valdaren.Spartacus.View
{
	internal class DailyQuestMediator : ValdarenMediator
	{
		public const string MEDIATOR_NAME = "MEDIATOR_DailyQuestMediator";
		public const string SHOW_DAILYQUESTMEDIATOR = "SHOW_DAILYQUESTMEDIATOR";
		public const string HIDE_DAILYQUESTMEDIATOR = "HIDE_DAILYQUESTMEDIATOR";
		public const string INIT_DAILYQUESTMEDIATOR = "INIT_DAILYQUESTMEDIATOR";
		public const string SHOW_INCENTIVEMEDIATOR = "SHOW_INCENTIVEMEDIATOR";
		public const string HIDE_INCENTIVEMEDIATOR = "HIDE_INCENTIVEMEDIATOR";
		
		/// <summary>
		/// Three tab buttons restyled by selectTab, which indexes them 0 to 2.
		/// </summary>
		private UIImageButton[] butTab = new UIImageButton[3];
		private MyInfoVo myInfo;
		private GameStatusVO gameStatus;
		private DailyQuestView dailyQuestView;
		private IncentiveView incentiveView;
		
		private UIGrid questGrid;
		private UIGrid grdIncentive;
		private UIScrollView questListDragPanel;
		private UIScrollView incentiveListDraggablePanel;
		private UIPanel panDailyQuest;
		private UIScrollBar incentiveListScrollBar;
		private FSpriteAnimation arrowFsa;
		
		/// <summary>
		/// Reward button clicked last, held until processReward's flag-4 reply so its row can be
		/// removed.
		/// </summary>
		private GameObject temppdelg;
		/// <summary>
		/// Panel currently at the front; when another panel is shown, this one is pushed 960 units
		/// left.
		/// </summary>
		private GameObject tweenoverg;
		/// <summary>
		/// Box sprite clicked last, changed to its claimed look by the flag-2 daily reply.
		/// </summary>
		private GameObject getboxg;
		private GameObject dailyQuestListg;
		
		/// <summary>
		/// Status of each reward, indexed by reward position: 0 gets a disabled button, 1 gets a
		/// claim button, 2 gets no row at all.
		/// </summary>
		public int[] reward;
		/// <summary>
		/// Status of each mission; 2 draws a check mark, turns the labels green and makes clicks on
		/// the row do nothing.
		/// </summary>
		private byte[] missionStatus;
		private byte[] missionNumber;
		/// <summary>
		/// Exactly four box states: 0 shown as not reached, 1 shown clickable, 2 shown raised as
		/// claimed; any other value draws no box.
		/// </summary>
		private byte[] missionBox;
		/// <summary>
		/// Jump code of each mission, read from the daily request XML and dispatched in OnClick; it
		/// stays 0 when no Mission node matches.
		/// </summary>
		private int[] mission_jump_params;
		
		/// <summary>
		/// One past the reward count, so Init's loop from 1 runs rewardCount times; the value is
		/// read once, when the mediator is built.
		/// </summary>
		public int count = Configration.rewardCount + 1;
		
		/// <summary>
		/// Progress points; each point fills 0.5% of the progress bar.
		/// </summary>
		private int everyNumber;
		private UISprite isquestobj;
		private UISprite isRewordobj;
		/// <summary>
		/// Number of claimable boxes; when a claim brings it to zero, isquestobj is destroyed.
		/// </summary>
		private int isquest;
		private GameObject itemListg;
		/// <summary>
		/// Number of claimable rewards; when a claim brings it to zero, isRewordobj is destroyed.
		/// </summary>
		private int isReword;
		private string[] missonLabel;
		private string getString;
		/// <summary>
		/// Mission count from the last full daily reply; it sizes the mission arrays and the row
		/// loop in initUI.
		/// </summary>
		private byte len;
		private byte getboxid;
		/// <summary>
		/// The first reply of each kind only tallies the red-dot counts; later replies also fill
		/// the arrays and build the UI.
		/// </summary>
		private bool isFirstDailyrequestView = true;
		private bool isFirstRewordView = true;
		private UISprite ui;
		/// <summary>
		/// One reader shared by both parsers; each parser resets its buffer and position before
		/// reading.
		/// </summary>
		private DataInputStream dis = new DataInputStream();

		/// <summary>
		/// The daily quest view is created here as a new GameObject; the incentive view arrives
		/// later through OnInitializeViewCompleted.
		/// </summary>
		public DailyQuestMediator() : base(MEDIATOR_NAME, new GameObject("DailyQuestView").AddComponent<DailyQuestView>(), false)
		{
		}
		
		/// <summary>
		/// Only names listed here reach HandleNotification.
		/// </summary>
		public override IList<string> ListNotificationInterests()
		{
			IList<string> retVal = new List<string>();
			retVal.Add(SHOW_DAILYQUESTMEDIATOR);
			retVal.Add(HIDE_DAILYQUESTMEDIATOR);
			retVal.Add(INIT_DAILYQUESTMEDIATOR);
			retVal.Add(MSG_Define.MSG_HEADER_NAME[20]);
			retVal.Add(SHOW_INCENTIVEMEDIATOR);
			retVal.Add(HIDE_INCENTIVEMEDIATOR);
			retVal.Add(MSG_Define.MSG_HEADER_NAME[17]);
			retVal.Add("NOTIFICATION_MYINFO_CHANGED");
			return retVal;
		}
		
		/// <summary>
		/// The loading indicator shown here is hidden at the end of OnInitializeViewCompleted. The
		/// two proxies are read after base registration and are used by the click and reply
		/// handlers.
		/// </summary>
		public override void OnRegister()
		{
			SendNotification("MEDIATOR_NAME_SHOW_LOADING");
			
			base.OnRegister();
			
			this.myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
			this.gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
		}
		
		/// <summary>
		/// Called once for each view that finishes loading; valdarenView.name picks which panel to
		/// set up and which request to send.
		/// </summary>
		public override void OnInitializeViewCompleted(ValdarenView valdarenView)
		{
			base.OnInitializeViewCompleted(valdarenView);
			
			dailyQuestView = ViewComponent as DailyQuestView;
			
			switch (valdarenView.name)
			{
			case "DailyQuestView":
				dailyQuestListg = dailyQuestView.getPane("DailyQuestList").gameObject;
				questGrid = dailyQuestListg.AddComponent<UIGrid>();
				// With two cells per line laid out horizontally, mission i sits in column i % 2
				// and row i / 2; for example mission 3 sits in column 1, row 1.
				questGrid.cellWidth = 360;
				questGrid.cellHeight = 41;
				questGrid.arrangement = UIGrid.Arrangement.Horizontal;
				questGrid.maxPerLine = 2;
				
				panDailyQuest = dailyQuestView.getPane("panDailyQuest");
				
				// Requests go out by assigning a Message to the socket proxy's Data; this one asks
				// for the daily quest list.
				Message msg = new Message(20, 1);
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
				break;
				
			case "IncentiveView":
				incentiveView = valdarenView as IncentiveView;
				// Asks for the reward list, whose rows are built by initIncentive.
				Message msg1 = new Message(17, 2);
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg1;
				break;
				
			}
			SendNotification("MEDIATOR_NAME_HIDE_LOADING");
		}
		/// <summary>
		/// The selected tab gets the pressed sprite in every state and is disabled so clicking it
		/// again does nothing. The other tabs get the normal sprite, a grey label and are
		/// re-enabled.
		/// </summary>
		private void selectTab(int index)
		{
			for (int i = 0; i < 3; i++)
			{
				if (i == index)
				{
					butTab[i].normalSprite = "voltagepressbutton";
					butTab[i].pressedSprite = "voltagepressbutton";
					butTab[i].hoverSprite = "voltagepressbutton";
					butTab[i].disabledSprite = "voltagepressbutton";
					
					UISprite sp = butTab[i].gameObject.GetComponentInChildren<UISprite>();
					sp.spriteName = "voltagepressbutton";
					UILabel lab = butTab[i].gameObject.GetComponentInChildren<UILabel>();
					lab.color = new Color32(255,255,255,255);
					
					butTab[i].isEnabled = false;
				}
				else
				{
					butTab[i].normalSprite = "voltagebutton";
					butTab[i].pressedSprite = "voltagebutton";
					butTab[i].hoverSprite = "voltagebutton";
					butTab[i].disabledSprite = "voltagebutton";
					
					UISprite sp = butTab[i].gameObject.GetComponentInChildren<UISprite>();
					sp.spriteName = "voltagebutton";
					UILabel lab = butTab[i].gameObject.GetComponentInChildren<UILabel>();
					lab.color = new Color32(170,170,170,255);
					
					butTab[i].isEnabled = true;
					
				}
			}
		}
		
		/**
	 * 初始化每日任务按钮
	 */
		private void InitQuestButton(GameObject g, int i)
		{
			// Builds one mission row inside g from the arrays filled by processDailyRequest; i
			// must be below len.
			dailyQuestView.AddImage(g, "bg", 
				"newgeneralAtlas", 
				"voltagerect", new Vector3(0f, 0f, -1f), new Vector3(280f, 44f, 1), 
				UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
			UILabel questLab = dailyQuestView.AddLabel(g, "everyedit", string.Empty, 
				missonLabel[i], new Color32(23,214,255,255), 
				new Vector3(-120f,-4f,-5f), Vector3.one * 17, 
				UILabel.Effect.Shadow, UIWidget.Pivot.Left);
			// Shows the mission count followed by a localized suffix; for example a count of 3
			// shows "3" plus that text.
			UILabel questCompleteLab = dailyQuestView.AddLabel(g, "everynum", string.Empty, 
				string.Concat(missionNumber[i], Common.getLocaleString("cs_TaskMediator_415_0")), new Color32(23,214,255,255), 
				new Vector3(115f,-4f,-10f), new Vector3(19f,19f,1f), 
				UILabel.Effect.Shadow, UIWidget.Pivot.Right);
			// A finished mission gets a check mark, and both labels are recoloured from cyan to
			// green.
			if(missionStatus[i] == 2)
			{
				dailyQuestView.AddImage(g, "everyok", 
																"missionAtlas", 
																"everyok", new Vector3(136f, 0f, -5f), new Vector3(35f, 35f, 1), 
																UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				
				questLab.color = Color.green;
				questCompleteLab.color = Color.green;
			}
		}
		
		/// <summary>
		/// Rebuilds the whole daily panel from the parsed arrays; INIT_DAILYQUESTMEDIATOR triggers
		/// it after each full reply.
		/// </summary>
		private void initUI()
		{
			// Old mission rows are found by their colliders and removed before the new rows are
			// built.
			BoxCollider[] bc = dailyQuestListg.GetComponentsInChildren<BoxCollider>();
			foreach(BoxCollider b in bc)
			{
				// Each row is detached first because Destroy only takes effect at the end of the
				// frame, so the grid layout below no longer counts it.
				b.transform.parent = null;
				UnityEngine.Object.Destroy(b.gameObject);
			}
				
			//初始化每日任务按钮
			for(int i=0;i < len; i++)
			{
				// The hex index in the name is what OnClick reads back as the mission index; for
				// example mission 3 becomes "QuestButton_03".
				GameObject g = dailyQuestView.AddSprite(dailyQuestListg, "QuestButton_"+i.ToString("x2"), 
					Vector3.zero, Vector3.one);
				
				dailyQuestView.AddBoxCollider(g, new Vector3(0f, 0f, 0f), 
					new Vector3(300f, 40f, dailyQuestView.getBoxColliderZValue()));
				
				InitQuestButton(g, i);
			}
			// Lays out the new rows in the grid, starting from the given position.
			NGUIFix26To35.SetGridPositon(questListDragPanel, questGrid, new Vector3(-180f, 133f, -2f));
			
			//初始化箱子
			for(int i = 0; i < 4 ; i++)
			{
				// The sprite name joins box index and state; for example box 2 in state 0 draws
				// "box_2_0" at (130, -150).
				if(missionBox[i] == 0)//未达成
				{
					if(i == 0)
					{
														dailyQuestView.AddImage(panDailyQuest.gameObject, "missionBox_" + i, 
																		"missionAtlas", 
																		"box_" + i + "_" + missionBox[i], new Vector3(-155f, -154f, 0f), Vector3.one,
																		UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if(i == 1)
					{
														dailyQuestView.AddImage(panDailyQuest.gameObject, "missionBox_" + i, 
																		"missionAtlas", 
																		"box_" + i + "_" + missionBox[i], new Vector3(-10f, -150f, 0f), Vector3.one,
																		UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if(i == 2)
					{
														dailyQuestView.AddImage(panDailyQuest.gameObject, "missionBox_" + i, 
																		"missionAtlas", 
																		"box_" + i + "_" + missionBox[i], new Vector3(130f, -150f, 0f), Vector3.one,
																		UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else
					{
														dailyQuestView.AddImage(panDailyQuest.gameObject, "missionBox_" + i, 
																		"missionAtlas", 
																		"box_" + i + "_" + missionBox[i], new Vector3(270f, -140f, 0f), Vector3.one,
																		UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
				}
				else if(missionBox[i] == 2)//已领取
				{
					// A claimed box sits 10 units higher than in the other states, matching the
					// upward shift a successful claim applies in processDailyRequest.
					if(i == 0)
					{
														dailyQuestView.AddImage(panDailyQuest.gameObject, "missionBox_" + i, 
																		"missionAtlas", 
																		"box_" + i + "_" + missionBox[i], new Vector3(-155f, -144f, 0f), Vector3.one,
																		UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if(i == 1)
					{
														dailyQuestView.AddImage(panDailyQuest.gameObject, "missionBox_" + i, 
																		"missionAtlas", 
																		"box_" + i + "_" + missionBox[i], new Vector3(-10f, -140f, 0f), Vector3.one,
																		UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if(i == 2)
					{
														dailyQuestView.AddImage(panDailyQuest.gameObject, "missionBox_" + i, 
																		"missionAtlas", 
																		"box_" + i + "_" + missionBox[i], new Vector3(130f, -140f, 0f), Vector3.one,
																		UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else
					{
														dailyQuestView.AddImage(panDailyQuest.gameObject, "missionBox_" + i, 
																		"missionAtlas", 
																		"box_" + i + "_" + missionBox[i], new Vector3(270f, -130f, 0f), Vector3.one,
																		UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);	
					}
				}
				else if(missionBox[i] == 1) //可领
				{
					// A claimable box is drawn at z -1 and is the only kind made clickable.
					UISprite boxImage;
					if(i == 0)
					{
														boxImage = dailyQuestView.AddImage(panDailyQuest.gameObject, "missionBox_" + i, 
																		"missionAtlas", 
																		"box_" + i + "_" + missionBox[i],new Vector3(-155f, -154f, -1f), Vector3.one,
																		UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if(i == 1)
					{
														boxImage = dailyQuestView.AddImage(panDailyQuest.gameObject, "missionBox_" + i, 
																		"missionAtlas", 
																		"box_" + i + "_" + missionBox[i], new Vector3(-10f, -150f, -1f), Vector3.one,
																		UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if(i == 2)
					{
														boxImage = dailyQuestView.AddImage(panDailyQuest.gameObject, "missionBox_" + i, 
																		"missionAtlas", 
																		"box_" + i + "_" + missionBox[i], new Vector3(130f, -150f, -1f), Vector3.one,
																		UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else
					{
														boxImage = dailyQuestView.AddImage(panDailyQuest.gameObject, "missionBox_" + i, 
																		"missionAtlas", 
																		"box_" + i + "_" + missionBox[i], new Vector3(270f, -140f, -1f), Vector3.one,
																		UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);	
					}
					boxImage.gameObject.AddComponent<BoxCollider>().size
						= Vector3.one;
					boxImage.gameObject.AddComponent<UIButtonScale>();
					// Hooks the box into the mediator's event dispatcher, so a click reaches
					// OnClick under the name "missionBox_i".
					boxImage.gameObject.AddComponent<Assets.valdaren.framework.impl.EventHandler>().EventDispatcher = 
						eventDispatcher;
				}
			}
			
			// For example 100 points fill half the bar and 200 fill all of it.
			UISprite everyNumberSprite = dailyQuestView.getImage("everyrate_1");
			everyNumberSprite.fillAmount = 0.005f * everyNumber;
			
		}
		
		//初始化任务奖励
		public void initIncentive()
		{
			
			// Needs incentiveView, so it can run only after the IncentiveView has finished
			// loading.
			incentiveListDraggablePanel = incentiveView.getPane("panIncentiveList").GetComponent<UIScrollView>();
			// The list can't be dragged while all rows fit on screen.
			incentiveListDraggablePanel.disableDragIfFits = true;
			grdIncentive = incentiveListDraggablePanel.gameObject.AddComponent<UIGrid>();
			grdIncentive.cellWidth = 520;
			grdIncentive.cellHeight = 105;
			grdIncentive.arrangement = UIGrid.Arrangement.Vertical;
			
			incentiveListScrollBar = incentiveView.getScrollBar("scrollbar");
			incentiveListDraggablePanel.showScrollBars = UIScrollView.ShowCondition.WhenDragging;
			
			Init();
			
			// This notification brings the reward view to the front in HandleNotification.
			SendNotification(SHOW_INCENTIVEMEDIATOR);
		}
		/// <summary>
		/// Adds one row for each reward that is not yet claimed, then resets the grid and the
		/// scroll bar.
		/// </summary>
		public void Init()
		{
			
			for(int i = 1; i < count; i++)
			{
				// Claimed rewards (status 2) get no row.
				if(reward[i-1] != 2){
					GameObject incentiveItem = incentiveView.AddSprite(grdIncentive.gameObject, 
															"IncentiveButton_"+1+"_"+i.ToString("x2"), 
															Vector3.zero, Vector3.one);
					incentiveView.AddBoxCollider(incentiveItem, Vector3.zero,
															new Vector3(720f, 100f, incentiveView.getBoxColliderZValue()));
					incentiveItem.AddComponent<UIDragScrollView>();
					//设置名字
					if(reward[i-1] == 1)
					{
						// A claimable row is named with 0 in place of 1; for example reward 5
						// becomes "IncentiveButton_0_05".
						incentiveItem.name = "IncentiveButton_"+0+"_"+i.ToString("x2");
					}
					
					initIncentiveButton(incentiveItem, i);
				}
			}
			// The scroll bar is set to 0 after the grid is positioned, so the list starts from its
			// first row.
			NGUIFix26To35.SetGridPositon(incentiveListDraggablePanel, grdIncentive, new Vector3(0f, 90f, 0f));
			incentiveListScrollBar.scrollValue = 0f;
		}
		
		/// <summary>
		/// i is 1-based, so each Configration table and reward are read at i-1.
		/// </summary>
		private void initIncentiveButton(GameObject container, int i)
		{
			
			GameObject incentiveItem = incentiveView.AddSprite(container, "incentiveList_" + i + "_data_id", 
				new Vector3(0, 0f, -1f), Vector3.one);
			
			incentiveView.AddImage(incentiveItem, "incentivebg_" + i, 
				"newgeneralAtlas", 
				"voltagerect", new Vector3(0,0,0), new Vector3(689, 100, 1), 
				UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
			
			incentiveView.AddImage(incentiveItem, "incentiveIcon_" +i, "missionAtlas", 
				"rewarditem_" + Configration.rewardIcon[i-1], 
				new Vector3(-260f, 0, -2f), Vector3.one, 
				UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
			
			incentiveView.AddImage(incentiveItem, "img_" +i, 
				"newgeneralAtlas", 
				"generalline_1", new Vector3(0, 0, 0), new Vector3(400, 3, 1), 
				UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
			
			incentiveView.AddLabel(incentiveItem, "labtitle_" +i, "MSYH", 
				Configration.rewardItem[i-1], Color.yellow, 
				new Vector3(-200f, 15f, 0), Vector3.one * 18, 
				UILabel.Effect.Outline, UIWidget.Pivot.Left);
			
			incentiveView.AddLabel(incentiveItem, "lab_" +i, "MSYH", 
				Configration.rewardName[i-1], Color.white, 
				new Vector3(-200f, -25f, 0), Vector3.one * 18f, 
				UILabel.Effect.Outline, UIWidget.Pivot.Left);
			
			// A reward not yet earned gets a greyed, disabled button that can't be clicked.
			if(reward[i-1] == 0)
			{
				UIImageButton getitembutton = incentiveView.AddColorButton(incentiveItem, "noget_" + i, 
				"newgeneralAtlas", Common.getLocaleString("cs_TaskMediator_529_0"), new Color32(106,57,6,255),
				"button_1", "button_1","pressbutton_1","button_1",new Vector3(250, 0, -1), Vector3.one,
				new Vector3(0, -3, -5), Vector3.one * 16f);
				getitembutton.isEnabled = false;
				getitembutton.GetComponentInChildren<UISprite>().color = new Color32(170, 170, 170, 255);
			}
			else if(reward[i-1] == 1)
			{
				// The claim button's name carries the reward id, which OnClick parses and sends
				// back in the claim request.
				incentiveView.AddColorButton(incentiveItem, "get_"+Configration.rewardId[i - 1], 
				"newgeneralAtlas", Common.getLocaleString("cs_TaskMediator_533_0"), new Color32(106,57,6,255),
				"button_1", "button_1","pressbutton_1","button_1",new Vector3(250, 0, -1), Vector3.one,
				new Vector3(0, -3, -5), Vector3.one * 16f);
			}	
			
			
		}
		/// <summary>
		/// Handles a reward reply. Byte 0 is skipped and byte 1 selects the branch: 2 is a status
		/// list and 4 is the result of a claim.
		/// </summary>
		public void processReward(Byte[] data)
		{
			dis.setBuffer(data);
			dis.setPosition(1);
			byte flag = dis.readByte();
			switch(flag)
			{
				case 2:
					// On the first list, statuses are only counted for the red dot; the reward
					// array stays unset and no rows are built.
					if(isFirstRewordView)
					{
						isFirstRewordView = false;
						Debug.Log(" Configration.rewardCount =" + Configration.rewardCount);
						for (int i = 0; i < Configration.rewardCount; i++)
						{
							byte status = dis.readByte();
							//赋值红点数量
							if (status == 1)
							{
								isReword = isReword+1;
							}
						}
					}
					else
					{
						// Later lists reset the count, keep every status and rebuild the reward
						// rows.
						isReword = 0;
						
						reward = new int[Configration.rewardCount];
						for (int i = 0; i < Configration.rewardCount; i++)
						{
							reward[i] = dis.readByte();
							//赋值红点数量
							if (reward[i] == 1)
							{
								isReword = isReword+1;
							}
						}
						initIncentive();
					}
					
				break;
			case 4:
				// 0 means the claim succeeded; any other value is an id passed to
				// Configration.getString for the error text.
				short word = dis.readShort();
				if (word == 0)
				{
					//红点数量
					isReword--;
					if (isReword == 0 && isRewordobj != null)
					{
						GameObject.Destroy(isRewordobj.gameObject);
					}
					// If a tips dialog is already registered, it is removed and SHOW_TIPS is sent;
					// otherwise the popup command opens one. The dialog shows
					// gameStatus.dialogTips, set just above.
					gameStatus.TipsType = 2;
					gameStatus.dialogTips = Common.getLocaleString("cs_TaskMediator_559_0");
					if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification("SHOW_TIPS");
					}
					else
					{
						SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
					}

					// temppdelg's grandparent is the reward row. It is hidden first because
					// Destroy is deferred, then the grid is laid out again in place.
					temppdelg.transform.parent.parent.gameObject.SetActive(false);
					GameObject.Destroy(temppdelg.transform.parent.parent.gameObject);
					NGUIFix26To35.SetGridPositon(null, grdIncentive, grdIncentive.transform.localPosition);
				}
				else
				{	
					gameStatus.TipsType = 2;
					gameStatus.dialogTips = Configration.getString(word);
					if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification("SHOW_TIPS");
					}
					else
					{
						SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
					}
				}
				break;
			}
		}
		/// <summary>
		/// Handles a daily quest reply. Byte 1 selects the branch: 1 is the mission list and 2 is
		/// the result of a box claim.
		/// </summary>
		private void processDailyRequest(Byte[] data)
		{
				dis.setBuffer(data);
				
				dis.setPosition(1);
				byte flag = dis.readByte();
				
				switch (flag)
				{
				case 1:
					if(isFirstDailyrequestView)
					{
						isFirstDailyrequestView = false;
						// The first reply starts with a level-up reward list and a mission count.
						// They are read only to move past them, and then four status bytes are
						// counted.
						byte leveupReward_Len = dis.readByte();
						
						for (int i = 0; i < leveupReward_Len; i++)
						{
							string leveupReward_Name = dis.readString();
							byte leveupReward_ReceieveType = dis.readByte();
							byte leveupReward_Type = dis.readByte();
							short leveupReward_id = dis.readShort();
						}
						
						byte temp_MissionLen = dis.readByte();
						
						for (int i = 0; i < 4; i++)
						{
							byte temp_MissionStatus = dis.readByte();
							
							if(temp_MissionStatus == 1)
							{
								isquest = isquest+1;
							}
							
						}
						
					}
					else
					{
						// A full reply gives len missions, each as label, status, count and
						// mission id. Then come the progress points and four box states.
						isquest = 0;
						len = dis.readByte();
						
						missonLabel = new string[len];
						missionStatus = new byte[len];
						missionNumber = new byte[len];
						mission_jump_params = new int[len];
						
						for (int i = 0; i < len; i++)
						{
							missonLabel[i] = dis.readString();
							missionStatus[i] = dis.readByte();
							missionNumber[i] = dis.readByte();
							short tempDailyID = dis.readShort();
							
							// The mission id selects Mission nodes in the daily request XML. If
							// several nodes match, the last one wins; a non-integer jump_params
							// makes int.Parse throw.
							XmlNodeList dailyNodeList = Configration.dailyrequestXml.SelectNodes("Mission[@id=" + tempDailyID + "]");
							for(int j = 0 ; j < dailyNodeList.Count ;j++)
							{
								XmlElement dailyElement = (XmlElement)dailyNodeList[j];
								mission_jump_params[i] = int.Parse(dailyElement.GetAttribute("jump_params"));
							}
						}
						everyNumber = dis.readByte();
						missionBox = new byte[4];
						for (int i = 0; i < 4; i++)
						{
							missionBox[i] = dis.readByte();
							if (missionBox[i] == 1)
							{
								isquest = isquest+1;
							}
						}
						
						// Building the UI is left to HandleNotification, which runs initUI and
						// then shows the panel.
						SendNotification(INIT_DAILYQUESTMEDIATOR);
					}
					break;
				
				case 2: //领取每日任务宝箱返回
						bool ok = dis.readBool();
						
						if (ok == true)
						{
							//红点数量
							isquest = isquest - 1;
							
							if (isquest == 0 && isquestobj != null)
							{
								GameObject.Destroy(isquestobj.gameObject);
							}
							byte itemCount = dis.readByte();
							string[] itemIdString = new string[itemCount];
							// Each item adds a line such as "name * 3" for item index 5 with
							// number 3. Starting from null is fine because C# concatenation treats
							// null as empty, but with zero items the tip text stays null.
							getString = null;
							for (int j = 0; j < itemCount; j++)
							{
								short itemNumber = dis.readShort();
								int id = dis.readNumber();
								itemIdString[j] = Configration.allequipmentName[itemNumber] + " * " + id;
								getString += itemIdString[j]+"\n";
							}
							// The claimed box can't be clicked again and moves up 10 units, the
							// same offset initUI uses for claimed boxes.
							getboxg.GetComponent<BoxCollider>().enabled = false;
							ui = getboxg.GetComponent<UISprite>();
							ui.gameObject.transform.localPosition += Vector3.up * 10;

							gameStatus.TipsType = 2;
							gameStatus.dialogTips = getString;
							if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
							{
								Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
								SendNotification("SHOW_TIPS");
							}
							else
							{
								SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
							}
							
							// getboxid is the index saved in OnClick, so box 1 becomes "box_1_2";
							// MakePixelPerfect resizes the sprite to the new image.
							ui.spriteName = "box_"+getboxid+"_2";
							ui.MakePixelPerfect();
						}
						else
						{
							
							gameStatus.TipsType = 2;
							// On failure, the server sends the message text itself.
							gameStatus.dialogTips = dis.readString();
							if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
							{
								Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
								SendNotification("SHOW_TIPS");
							}
							else
							{
								SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
							}
							
						}
					
			break;
				}

			
		}

		public override void HandleNotification(INotification notification)
		{
			base.HandleNotification(notification);
			switch (notification.Name)
			{
			case INIT_DAILYQUESTMEDIATOR:
				initUI();
				SendNotification(SHOW_DAILYQUESTMEDIATOR);
				break;
			case SHOW_INCENTIVEMEDIATOR:
				// The panel shown before is moved 960 units left, and the reward view is placed at
				// the front at z -6.
				if (tweenoverg != null)
					tweenoverg.transform.localPosition = Vector3.left * 960;
				tweenoverg = incentiveView.gameObject;
				tweenoverg.transform.localPosition = new Vector3(0,0,-6);
				break;
			case "MSG_DAILYREQUEST":
				processDailyRequest(notification.Body as Byte[]);
				break;
			default:
				break;
			}
		}
		
		/// <summary>
		/// Every click first removes any open tips dialog; the object's name then decides the
		/// action.
		/// </summary>
		public override void OnClick(GameObject sender)
		{
			base.OnClick(sender);
			
			// The name is split once, and the parts give the prefix and the index or id; for
			// example "get_7" gives "get" and "7".
			string[] s = sender.name.Split('_');
			Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
			switch (sender.name)
			{
				case "closeButton":
					Facade.RemoveMediator(MEDIATOR_NAME);
					break;
				case "butTab_1": //悬赏任务
					break;
				case "butTab_2":
					break;
				case "butTab_0":
					break;
				default:
					if(s[0].Equals("get"))
					{
						// The button is kept so that a successful reply can remove its row.
						temppdelg = sender;
						int getint = System.Convert.ToInt32(s[1]);
						Message msg = new Message(17, 4);
						// The reward id parsed from the button name is sent as a single byte.
						msg.writeByte(getint);
						Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
					}
					else if (s[0].Equals("missionBox"))
					{
						// Both the box and its index are kept for the flag-2 reply, which disables
						// and restyles this box.
						getboxg = sender;
						getboxid = System.Convert.ToByte(s[1]);
						Message msg = new Message(20, 2);
						msg.writeByte(getboxid);
						Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
					}
					else if(s[0].Equals("QuestButton"))
					{
						int jump_index = System.Convert.ToInt32(s[1]);
						Debug.LogWarning("jump_index="+jump_index);
						// Finished missions don't jump anywhere.
						if (missionStatus[jump_index] == 2)
						{
							break;
						}

						// Each negative code opens another screen. Codes -3, -4 and -11 first
						// check the player's level (20, 15 and 11) and show a tip if it is lower.
						// Codes -5, -8, -9 and -10 leave this panel open. Any other code does
						// nothing.
						switch(mission_jump_params[jump_index])
						{
							case -3://试炼任务
							if (myInfo.Level < 20)
							{
								gameStatus.TipsType = 2;
								gameStatus.dialogTips = Common.getLocaleString("cs_GameHallMediator_666_0");
								if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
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
								Facade.RemoveMediator(MEDIATOR_NAME);	
								//打开单人PVE界面(试炼)
								SendNotification("CMD_PopupMenuCommand", typeof(BabelMediator));
							}
							break;
							
							case -4://竞技
							if (this.myInfo.Level < 15)
							{
								gameStatus.TipsType = 2;
								gameStatus.dialogTips = Common.getLocaleString("cs_GameHallMediator_683_0");
								if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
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
								Facade.RemoveMediator(MEDIATOR_NAME);
								//打开竞技场界面
								SendNotification("CMD_PopupMenuCommand", typeof(NewFightRoomMediator));
							}
						
							break;
							
							case -5://装备
								// Sets a flag on the shared game status before the bag opens; this
								// panel stays open.
								gameStatus.IsTskJump = true;
								SendNotification("CMD_PopupMenuCommand", typeof(BagMediator));
								break;
							
							case -6://好友
								Facade.RemoveMediator(MEDIATOR_NAME);
								SendNotification("CMD_PopupMenuCommand", typeof(FriendMediator));
							break;
							
							case -7://公会
								Facade.RemoveMediator(MEDIATOR_NAME);
								SendNotification("CMD_PopupMenuCommand", typeof(ChurchMediator));
								break;
							
							case -8:
								SendNotification("CMD_PopupMenuCommand", typeof(TrainMediator));
								break;
							case -9:
								SendNotification("CMD_PopupMenuCommand", typeof(LotteryMediator));
							break;
							
							case -10://合成
								SendNotification("CMD_PopupMenuCommand", typeof(ComposeMediator));
							break;
							
							case -11:
								if (myInfo.Level < 11)
								{
									gameStatus.TipsType = 2;
									gameStatus.dialogTips = Common.getLocaleString("cs_GameHallMediator_701_0");
									if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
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
									Facade.RemoveMediator(MEDIATOR_NAME);
									SendNotification("CMD_PopupMenuCommand", typeof(ExploreDialogMediator));
								}
								break;
							case -12:
								// Finds the last map place whose first PlaceInfo value is above 0
								// and stores its 1-based position in searchtempid.
								int PhaseID = 0;
								for(int i = 0;i < gameStatus.MapPlaceInfoList.Count;i ++)
								{
									if(gameStatus.MapPlaceInfoList[i].PlaceInfo[0] > 0)
									{
										gameStatus.searchtempid = i + 1;
									}
									Debug.Log("gameStatus.MapPlaceInfoList["+i+"] ="+gameStatus.MapPlaceInfoList[i].PlaceInfo[0]);
								}
								// PhaseID becomes the first stage with EasyStar 0, or the last
								// stage if none is 0; for example {3, 2, 0, 0} gives 2.
								for(int i = 0;i < gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyStar.Length;i ++)
								{
									if(gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyStar[i] == 0)
									{
										PhaseID = i;
										break;
									}
									else
									{
										PhaseID = i;
									}
								}
								gameStatus.searchlevelID = (byte)PhaseID;
								gameStatus.searchlevel = 0;
													
								// The search level type comes from that place's first PlaceInfo
								// value: 3 or more gives 2, 1 or 2 gives 1, and 0 gives 0.
								if(gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] >= 3)
								{
									gameStatus.searchLevelType = 2;
								}
								else if(gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] < 3 
									&& gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] > 0)
								{
									gameStatus.searchLevelType = 1;
								}
								else if(gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] == 0)
								{
									gameStatus.searchLevelType = 0;
								}
								// The search dialog is opened before this mediator removes itself,
								// unlike the other jumps.
								gameStatus.IsReturnSearch = true;
								SendNotification("CMD_PopupMenuCommand", typeof(SearchDialogMediator));
								Facade.RemoveMediator(MediatorName);
							break;
						}
					}
					break;
			}
			
		}

	}
		
	
}
