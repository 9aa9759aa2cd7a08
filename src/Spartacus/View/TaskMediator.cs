/*
 * Runs a task window with three tabs: regular main and side tasks, daily quests, and incentive
 * entries split over four sub-tabs. Each tab has its own view object that this mediator builds,
 * fills and moves to the front. Requests go out by assigning Message objects to the socket proxy's
 * Data. Replies come back as MSG_TASK and MSG_REWARD notifications, which processTask and
 * processReward decode through one shared DataInputStream. The click handler, the reply decoders
 * and the list builders all read the same fields (tasks, selectedTask, reward, temp, type,
 * butchildType), so a list can only be built after a reward status reply has filled reward. Clicks
 * are routed by the sender's name, and many row and button names carry ids that OnClick parses
 * back out.
 */
using System;
using System.Collections;
using UnityEngine;
using PureMVC.Interfaces;
using System.Collections.Generic;using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.Model;
using System.Xml;
using Assets.valdaren.Spartacus.impl;

namespace Assets.valdaren.Spartacus.View
{
	/// <summary>
	/// Mediator for the task window. Its view component is the TaskView made in the constructor.
	/// The daily quest and incentive views are created later by tab clicks, kept in their own
	/// fields, and report back through OnInitializeViewCompleted and OnClick like the main view.
	/// </summary>
	internal class TaskMediator : ValdarenMediator
	{
		#region 【常量】
		public const string MEDIATOR_NAME = "MEDIATOR_TaskMediator";
		/// <summary>
		/// Both of these notifications are sent and handled by this mediator itself: the list
		/// builders send them once their rows exist, and HandleNotification then moves the matching
		/// view to the front.
		/// </summary>
		public const string SHOW_INCENTIVEVIEW = "SHOW_INCENTIVEVIEW";
		public const string SHOW_DAILYQUESTVIEW = "SHOW_DAILYQUESTVIEW";
		#endregion
		
		#region 【属性】
		/// <summary>游戏状态</summary>
		private GameStatusVO gameStatus;
		/// <summary>我的信息</summary>
		private MyInfoVo myInfo;
		#endregion
		
		#region 【字段】
		//任务界面
		private TaskView taskView;
		/// <summary>任务列表_</summary>
		private UIGrid taskGrid_minor;
		/// <summary>任务列表拖动面板</summary>
		private UIScrollView taskListDragPanel;
		/// <summary>成就任务界面</summary>
		private UnityEngine.GameObject taskMenu;
		/// <summary>任务信息框</summary>
		private UnityEngine.GameObject panMissionInfo;
		/// <summary>任务界面</summary>
		private UIPanel Missondialogg;
		/// <summary>任务列表_main</summary>
		private UIPanel taskListPanel_main;
		/// <summary>任务列表_minor</summary>
		private UIPanel taskListPanel_minor;
		/// <summary>导航的箭头</summary>
		private FSpriteAnimation arrowFsa;
		/// <summary>
		/// Tasks from the latest task list reply, in the order the server sent them. The whole
		/// array is rebuilt on each reply, and a clicked row is matched against it by task id.
		/// </summary>
		private Task[] tasks;
		private Task task;
		/// <summary>
		/// Task whose details are shown. It is set to the last main-line entry after a list reply,
		/// or to a clicked row. butFinish, butGoto and the subtype 2 detail reply all read it.
		/// </summary>
		private Task selectedTask;
		/// <summary>
		/// Config element of the task looked up most recently; processTask and the row click both
		/// overwrite it as scratch.
		/// </summary>
		private XmlElement mission;
		private UILabel tab;
		private UIImageButton[] butTab = new UIImageButton[3];
		private UIImageButton butGotoButton;
		private UIImageButton butFinishButton;
		/// <summary>
		/// One more than the configured reward count, read when the mediator is constructed. The
		/// list loops run i from 1 to count - 1 and index reward and the Configration arrays with i
		/// - 1. With 5 rewards, i runs 1..5 over indices 0..4.
		/// </summary>
		public int count = Configration.rewardCount + 1;
		/// <summary>2级分页型</summary>
		private UIImageButton[] butchildTab = new UIImageButton[4];
		/// <summary>
		/// True while the regular task panel (Allmenu) is the one at the front. butTab_0 checks it
		/// to decide whether Allmenu has to be moved back.
		/// </summary>
		private bool istaskview = true;
		/// <summary>
		/// Map id from the last four-part jump sent by butGoto. The subtype 7 reply and the
		/// toSearchDialog dialog result copy it, searchLevelID and searchLevel into gameStatus.
		/// </summary>
		private int searchTempID;
		private int searchWorldID;
		/// <summary>
		/// Index of the last task in the latest list whose config type is 1. It starts at 0 and
		/// picks which task is selected after a list reply.
		/// </summary>
		private int selectCount;
		private int taskNum;
		private int everyNumber;
		/// <summary>
		/// Pulse phase of each incentive sub-tab badge: 1 while shrinking toward 0.6 scale, 2 while
		/// growing back to 1, 0 for no pulse. OnObjectTweenOver flips it each time a badge tween
		/// ends.
		/// </summary>
		private int[] uitemp = new int[4];
		/// <summary>
		/// Entries counted per incentive sub-tab by processReward, indexed by config subtype minus
		/// 1, so subtype 3 counts in temp[2]. IncenMissonShow puts a badge on each sub-tab whose
		/// count is nonzero.
		/// </summary>
		private int[] temp = new int[4];
		/// <summary>
		/// Config type of the task row last clicked, parsed from its name. butFinish picks one
		/// analytics event name for 1 and another for any other value.
		/// </summary>
		private int missonType = 1;
		/// <summary>
		/// Place ordinal within the map. butGoto replaces 0 with 1 so it is 1-based, and the
		/// subtype 7 reply stores it back 0-based.
		/// </summary>
		private byte searchLevelID;
		private byte searchLevel;
		private byte len;
		private byte getboxid;
		/// <summary>
		/// Badge sprite on each of the four incentive sub-tabs; IncenMissonShow destroys and
		/// recreates these.
		/// </summary>
		private UISprite[] uibutIncen = new UISprite[4];
		/// <summary>
		/// Holder for the job and star marks of a reward slot. Any earlier holder is destroyed
		/// before a new one is built, so at most one exists at a time.
		/// </summary>
		private UnityEngine.GameObject itemListg;
		/// <summary>
		/// Reader shared by both reply decoders. Each decode resets its buffer and moves to
		/// position 1 before reading the subtype byte.
		/// </summary>
		private DataInputStream dis = new DataInputStream();
		/// <summary>
		/// Per-entry reward state from the latest status reply, one byte per configured entry. The
		/// list builders skip state 2, give state 1 a get_ button and give state 0 a disabled or
		/// jump button.
		/// </summary>
		public int[] reward;
		//激活提示
		private UILabel tempNewLabel;
		//成就界面
		private IncentiveView incentiveView;
		//日常任务界面
		private DailyQuestView dailyquestView;
		/// <summary>
		/// Grids added to the daily and incentive scroll panels at runtime; every list row is
		/// parented under them.
		/// </summary>
		private UIGrid griddailyquest;
		private UIGrid gridincentive;
		private UIScrollView dailyquestListDraggablePanel;
		private UIScrollView incentiveListDraggablePanel;
		/// <summary>
		/// Which view reward replies refer to: -1 for the regular task view, 0 for daily quests, 1
		/// for incentives. processReward rebuilds only the matching list, and a successful claim
		/// lowers only the matching counter.
		/// </summary>
		private int type;
		/// <summary>
		/// Selected incentive sub-tab, 0 to 3. Init lists the entries whose config subtype equals
		/// butchildType + 1.
		/// </summary>
		private int butchildType;
		/// <summary>
		/// Panel currently at the front. Swapping moves it 960 units out of view and puts the new
		/// panel at the origin.
		/// </summary>
		private UnityEngine.GameObject tweenoverg;
		private UnityEngine.GameObject Allmenu;
		/// <summary>
		/// The get_ button clicked last. It is kept until the claim reply so that its row can be
		/// removed on success.
		/// </summary>
		private UnityEngine.GameObject temppdelg;
		/// <summary>
		/// Reward id parsed from that button. It is written into the claim request and into the
		/// success analytics text.
		/// </summary>
		private int getid;
		private int selectedsid;
		private bool isFirstTask = true;
		/// <summary>
		/// Set when a sub-tab click causes the status request, so that the InitIncentive rebuild
		/// that follows does not send SHOW_INCENTIVEVIEW again. Every click clears it before
		/// routing.
		/// </summary>
		private bool ischildpress = false;
		private UnityEngine.GameObject levelchangeg;
		/// <summary>
		/// Guide ring and arrow shown at newbie guide steps 6 and 8; they are removed when that
		/// step's button is used.
		/// </summary>
		private UnityEngine.GameObject ringg;
		/// <summary>
		/// Pulse phase of the guide ring: 1 shrinking and fading, 2 growing back. Setting it to 0
		/// stops the pulse at the next tween end.
		/// </summary>
		private byte ringtype = 0;
		/// <summary>
		/// Set after a finish request. The next task detail reply (subtype 2) clears it and asks
		/// for a fresh task list.
		/// </summary>
		private bool tempb = false;
		#endregion
		
		#region 【构造方法】
		/// <summary>
		/// The view object is named TaskView, which is the name OnInitializeViewCompleted checks
		/// before running the regular task setup.
		/// </summary>
		public TaskMediator()
			: base(MEDIATOR_NAME, new GameObject("TaskView").AddComponent<TaskView>(), false)
		{
		}
		#endregion
		
		#region 【方法】
		
		/// <summary>业务关心的消息列表</summary>
		public override IList<string> ListNotificationInterests()
		{
			// The header names at indices 17 and 16 are the reply channels. The same numbers are
			// the first argument of every reward and task request Message built in this class.
			var returnValue = new List<string>();
			returnValue.Add(SHOW_INCENTIVEVIEW);
			returnValue.Add(SHOW_DAILYQUESTVIEW);
			//返回消息
			returnValue.Add(impl.MSG_Define.MSG_HEADER_NAME[17]);
			returnValue.Add(impl.MSG_Define.MSG_HEADER_NAME[16]);
			/** 新手引导相关*/
			returnValue.Add("NOTIFICATION_GUIDE_CHANGED");
			returnValue.Add("NOTIFICATION_MYINFO_CHANGED");
			return returnValue;
		}


		/// <summary>
		/// Shows the loading indicator, which each OnInitializeViewCompleted branch hides again. It
		/// then caches the game status and player info objects that most handlers read;
		/// base.OnRegister runs only after both are set.
		/// </summary>
		public override void OnRegister()
		{
			SendNotification("MEDIATOR_NAME_SHOW_LOADING");
			gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
			myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
			base.OnRegister();
		}


		/// <summary>
		/// Runs once per view as it finishes building and branches on the view's name. Each branch
		/// records type, caches widgets and grids, and asks for reward states with Message(17, 2).
		/// The TaskView branch also asks for the task list with Message(16, 1). Replies arrive
		/// later through HandleNotification, so no list is filled here.
		/// </summary>
		public override void OnInitializeViewCompleted(ValdarenView view)
		{
			base.OnInitializeViewCompleted(view);
			// Recast on every call, since the incentive and daily views also report through this
			// method.
			this.taskView = this.ViewComponent as TaskView;
			if (view.name.Equals("TaskView"))
			{
				type = -1;
				for (int i = 0; i < 3; i++)
				{
					butTab[i] = taskView.getImageButton("butTab_" + i);
				}
				Allmenu=taskView.getSprite("Allmenu");
				// The regular task panel starts out as the front panel.
				tweenoverg=Allmenu;
				Missondialogg = taskView.getPane("Missondialog");
				taskMenu = taskView.getPane("TaskMenu").gameObject;
				tab = taskView.getLabel("missonNameLabel");
				taskListPanel_main = taskView.getPane("list_mian");
				taskListPanel_minor = taskView.getPane("list_minor");
				tempNewLabel = taskView.getLabel("tempNewLabel");

				taskListDragPanel = taskListPanel_minor.GetComponent<UIScrollView>();
				butGotoButton = taskView.getImageButton("butGoto");
				butFinishButton = taskView.getImageButton("butFinish");
				// The side-task grid is added at runtime as one column of 150 by 100 cells.
				taskGrid_minor = taskListPanel_minor.gameObject.AddComponent<UIGrid>();
				taskGrid_minor.cellWidth = 150f;
				taskGrid_minor.cellHeight = 100f;
				taskGrid_minor.arrangement = UIGrid.Arrangement.Vertical;

				panMissionInfo = taskView.getObject("missionInfo");

				// Task list request (16, 1); processTask subtype 1 handles the reply.
				Message taskMes = new Message(16, 1);
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = taskMes;

				// Reward status request (17, 2); processReward subtype 2 handles the reply. With
				// type -1 it only refreshes counters and tab markers.
				Message rewardMes = new Message(17, 2);
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = rewardMes;
				SendNotification("MEDIATOR_NAME_HIDE_LOADING");
			}
			else if (view.name.Equals("DailyQuestView"))
			{
				type = 0;
				// Reads the dailyquestView field, not the view parameter. butTab_1 assigns that
				// field before calling InitializeView.
				dailyquestListDraggablePanel = this.dailyquestView.getPane("panDailyQuestList").GetComponent<UIScrollView>();
				dailyquestListDraggablePanel.disableDragIfFits = true;
				// Daily rows are 520 by 105 cells in one column; the panel stops dragging when
				// they all fit.
				griddailyquest = dailyquestListDraggablePanel.gameObject.AddComponent<UIGrid>();
				griddailyquest.cellWidth = 520f;
				griddailyquest.cellHeight = 105f;
				griddailyquest.arrangement = UIGrid.Arrangement.Vertical;
				Message rewardMes = new Message(17, 2);
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = rewardMes;
				SendNotification("MEDIATOR_NAME_HIDE_LOADING");
			}
			else if (view.name.Equals("IncentiveView"))
			{
				type = 1;
				for (int i = 0; i < 4; i++)
				{
					// The four sub-tab buttons must be cached before selectchildTab runs just
					// below.
					butchildTab[i] = incentiveView.getImageButton("butchildTab_" + i);
				}
				incentiveListDraggablePanel = this.incentiveView.getPane("panIncentiveList").GetComponent<UIScrollView>();
				incentiveListDraggablePanel.disableDragIfFits = true;
				gridincentive = incentiveListDraggablePanel.gameObject.AddComponent<UIGrid>();
				gridincentive.cellWidth = 520f;
				gridincentive.cellHeight = 105f;
				gridincentive.arrangement = UIGrid.Arrangement.Vertical;
				/*成就界面*/
				butchildType = 0;
				// butchildType goes back to the first sub-tab and is highlighted before the status
				// request, so the rebuild the reply causes lists sub-tab 0's entries.
				selectchildTab(butchildType);
				Message rewardMes = new Message(17, 2);
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = rewardMes;
				SendNotification("MEDIATOR_NAME_HIDE_LOADING");
			}
				
		}
		
		
		/// <summary>
		/// Marks one of the four incentive sub-tabs as current. That tab gets the pressed sprite
		/// for every button state and a white label, and is disabled so it cannot be clicked again.
		/// The others get the normal sprite, grey labels and are enabled. An index outside 0..3
		/// leaves all four unselected.
		/// </summary>
		private void selectchildTab(int subtype)
		{
			for (int i = 0; i < 4; i++)
			{
				if (i == subtype)
				{
					butchildTab[i].normalSprite = "voltagerectpress";
					butchildTab[i].pressedSprite = "voltagerectpress";
					butchildTab[i].hoverSprite = "voltagerectpress";
					butchildTab[i].disabledSprite = "voltagerectpress";

					UISprite ss = butchildTab[i].gameObject.GetComponentInChildren<UISprite>();
					ss.spriteName = "voltagerectpress";
					UILabel l = butchildTab[i].gameObject.GetComponentInChildren<UILabel>();
					l.color = new Color32(255, 255, 255, 255);
					butchildTab[i].isEnabled = false;

				}
				else
				{
					butchildTab[i].normalSprite = "voltagerect";
					butchildTab[i].pressedSprite = "voltagerect";
					butchildTab[i].hoverSprite = "voltagerect";
					butchildTab[i].disabledSprite = "voltagerect";

					UISprite ss = butchildTab[i].gameObject.GetComponentInChildren<UISprite>();
					ss.spriteName = "voltagerect";
					UILabel l = butchildTab[i].gameObject.GetComponentInChildren<UILabel>();
					l.color = new Color32(170, 170, 170, 255);
					butchildTab[i].isEnabled = true;

				}
			}
		}


		/// <summary>
		/// Colours yellow the name label of the task whose row object has the same name as g, and
		/// all the others white. Row names carry the task id in hex, so the match finds the clicked
		/// task's row.
		/// </summary>
		private void selectMisson(GameObject g)
		{
			for (int i = 0; i < tasks.Length; i++)
			{
				if ((tasks[i].taskObj.name.Equals(g.name)))
				{
					tasks[i].nameLabel.color = Color.yellow;
				}
				else
				{
					tasks[i].nameLabel.color = Color.white;
				}
				
			}
		}

        /// <summary>
        /// Same scheme as selectchildTab, for the three top tabs with the voltagebutton sprites;
        /// the current tab is disabled so it cannot be clicked again.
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

                    UISprite ss = butTab[i].gameObject.GetComponentInChildren<UISprite>();
                    ss.spriteName = "voltagepressbutton";
                    UILabel l = butTab[i].gameObject.GetComponentInChildren<UILabel>();
                    l.color = new Color32(255, 255, 255, 255);
                    butTab[i].isEnabled = false;

                }
                else
                {
                    butTab[i].normalSprite = "voltagebutton";
                    butTab[i].pressedSprite = "voltagebutton";
                    butTab[i].hoverSprite = "voltagebutton";
                    butTab[i].disabledSprite = "voltagebutton";

                    UISprite ss = butTab[i].gameObject.GetComponentInChildren<UISprite>();
                    ss.spriteName = "voltagebutton";
                    UILabel l = butTab[i].gameObject.GetComponentInChildren<UILabel>();
                    l.color = new Color32(170, 170, 170, 255);
                    butTab[i].isEnabled = true;

                }
            }
        }
		
		
		
		public override void OnRemove()
		{
			base.OnRemove();
		}

		/// <summary>
		/// Fills the detail panel for one task from its mission config and condition string, shows
		/// up to three reward slots, and chooses between the goto and finish buttons. It runs only
		/// from the subtype 2 reply, after conditionString has been read into the task.
		/// </summary>
		private void ShowTaskInfo(Task task)
		{
            MyInfoVo myInfoVo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
			// The mission config is found by the task's config id. The money, exp, detail and
			// reward data all come from this element.
			XmlElement xe = (XmlElement)Configration.missionConfigXML.SelectSingleNode("Mission[@id=" + task.configId + "]");
			panMissionInfo.SetActive(true);
            taskView.getLabel("labMissionInfo").text = task.info;
			taskView.getLabel("labConditionString").text = task.conditionString;
			// A status of 2 shows the condition text in green and, further down, an active finish
			// button.
			if (task.status == 2)
			{
				taskView.getLabel("labConditionString").color = Color.green;
			}
			else
			{
				taskView.getLabel("labConditionString").color = Color.white;
			}
			taskView.getLabel("labMissionMoney").text = xe.GetAttribute("money");
			taskView.getLabel("labMissionExp").text = xe.GetAttribute("exp");
			// labMissionInfo is written twice; the config detail written here is the text that
			// stays.
			taskView.getLabel("labMissionInfo").text = xe.GetAttribute("detail");
			NGUIFix26To35.SetUIlabelLine(taskView.getLabel("labMissionInfo"));
			taskView.getLabel("labMissionInfo").spacingY = 3;
			// Only rewardtype "1" lists item rewards. Any other value, an empty attribute
			// included, hides all three slots and shows labNoItem instead.
			string rewardType = xe.GetAttribute("rewardtype");
			switch (rewardType)
			{
				case "1":
					XmlNodeList nodeList = xe.SelectNodes("FixedReward");
					// Always three slots: slot i is shown only when an i-th FixedReward node
					// exists, so with two nodes item0 and item1 show and item2 is hidden.
					for (int i = 0; i < 3; i++)
					{
                        GameObject rewardObj = taskView.getObject("item" + i);
						if (i < nodeList.Count)
						{
							rewardObj.SetActive(true);
							XmlElement x = (XmlElement)nodeList[i];
							Debug.LogWarning("id="+short.Parse(x.GetAttribute("id")));
							// The reward's id is parsed as a short and used as the key into the
							// equipment table for its type, icon and name.
							XmlElement x1 = Configration.equipmentAllInfo[short.Parse(x.GetAttribute("id"))];
							UISprite uis = taskView.getImage("imgEquip_" + i);
							string s=null;
							// The item type picks the atlas, and s keeps that atlas's name for the
							// overlay images below. A type not listed leaves the sprite's atlas as
							// it was and s null.
							switch(int.Parse(x1.GetAttribute("type"))){
							case 0:
							case 1:
							case 2:
							case 3:
							case 4:
							case 5:
								uis.atlas=ResourceCache.Instance.GetResource("equipAtlas") as UIAtlas;
								s="equipAtlas";
								break;
							case 6:
							case 7:
							case 10:
							case 18:
							case 20:
							case 22:
								uis.atlas=ResourceCache.Instance.GetResource("materialAtlas") as UIAtlas;
								s="materialAtlas";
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
								uis.atlas=ResourceCache.Instance.GetResource("mallAtlas") as UIAtlas;	
								s="mallAtlas";
								break;
							}
							
							// Types 22, 20 and 10 get an overlay holder with a job mark and a star
							// mark, both taken from the equipment config's extendvalue0 and
							// extendvalue1. Other types use the plain icon only.
							if(int.Parse(x1.GetAttribute("type"))==22||int.Parse(x1.GetAttribute("type"))==20||int.Parse(x1.GetAttribute("type"))==10){
								uis.spriteName="equip_"+x1.GetAttribute("icon");
								uis.MakePixelPerfect();
							  if (itemListg != null)
								{
									GameObject.Destroy(itemListg);
								}
			     			itemListg = taskView.AddSprite(rewardObj, "itemListg", Vector3.zero, Vector3.one);
							
							XmlElement equipment = Configration.getEquipmentConfig(int.Parse( x1.GetAttribute("id")));
							if(equipment!=null){
								// A positive extendvalue0 adds a job mark: type 10 uses an equip_
								// sprite sliced to 33 by 32, and the other two types use a
								// blueprintjob_ sprite at native scale.
								if(int.Parse(equipment.GetAttribute("extendvalue0"))>0){
										if(int.Parse(x1.GetAttribute("type"))==10){
									taskView.AddImage(itemListg, "jobimg",s, "equip_"+int.Parse(equipment.GetAttribute("extendvalue0")),new Vector3(0f,0f,-2), new Vector3(33f,32f,1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
										}
										else{
									taskView.AddImage(itemListg, "jobimg",s, "blueprintjob_"+int.Parse(equipment.GetAttribute("extendvalue0")),new Vector3(0f,0f,-2), new Vector3(1,1,1), UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
										}
								}
								// An extendvalue1 from 1 to 4 puts the star on the left, anchored
								// to the icon's left edge. Any other value, 0 included, puts it on
								// the right, anchored to the right edge.
								if(int.Parse(equipment.GetAttribute("extendvalue1"))>0&&int.Parse(equipment.GetAttribute("extendvalue1"))<5){
									UISprite suisSuisA= taskView.AddImage(itemListg, "starimg",s, "blueprintstar_"+int.Parse(equipment.GetAttribute("extendvalue1")), new Vector3(-30f, 0f, -2), new Vector3(1,1,1), UISprite.Type.Simple, UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal);
									Configration.setAnchor(suisSuisA,uis,0,suisSuisA.width,3,3+suisSuisA.height,0,0,0,0);
								}
								else{
									UISprite suisSuisA=taskView.AddImage(itemListg, "starimg",s, "blueprintstar_"+int.Parse(equipment.GetAttribute("extendvalue1")),new Vector3(28f,0f,-2), new Vector3(1,1,1), UISprite.Type.Simple, UIWidget.Pivot.Right, UISprite.FillDirection.Horizontal);
									Configration.setAnchor(suisSuisA,uis,-suisSuisA.width,0,3,3+suisSuisA.height,1,1,0,0);
								}
								}
							}else{
								// Plain items drop any overlay holder left from an earlier slot or
								// task before showing their own icon.
								if (itemListg != null)
								{
									GameObject.Destroy(itemListg);
								}
								uis.spriteName="equip_"+x1.GetAttribute("icon");
								Debug.Log("name ="+x1.GetAttribute("name"));
							uis.MakePixelPerfect();
							}
							Debug.Log("name ="+x1.GetAttribute("name"));
							// Count comes from the FixedReward node and name from the equipment
							// config.
							taskView.getLabel("labItemCount_" + i).text =x.GetAttribute("count");
							taskView.getLabel("labItemName_" + i).text = x1.GetAttribute("name");

                            Debug.Log("gameStatus.NewbieGuideStep ="+gameStatus.NewbieGuideStep);
							// Below guide step 12, tempNewLabel is shown when a second reward slot
							// exists.
							if (gameStatus.NewbieGuideStep < 12)
							{
                                Debug.Log("ininininini");
								if (i == 1)
								{
									tempNewLabel.gameObject.SetActive(true);
								}
							}
						}
						else
						{
							rewardObj.SetActive(false);
						}
					}
					taskView.getLabel("labNoItem").gameObject.SetActive(false);
					break;
				default:
					for (int i = 0; i < 3; i++)
					{
                        GameObject rewardObj = taskView.getObject("item" + i);
						rewardObj.SetActive(false);
					}
					taskView.getLabel("labNoItem").gameObject.SetActive(true);
					break;
			}
			Debug.Log("task.status ="+task.status);
			// A finished task gets an active, yellow-labelled finish button and no goto button.
			if (task.status == 2)//任务完成直接显示完成
			{
                butFinishButton.gameObject.SetActive(true);
				butFinishButton.gameObject.GetComponentInChildren<UISprite>().color = new Color32(255, 255, 255, 255);
				butFinishButton.gameObject.GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_TaskMediator_335_0");
				butFinishButton.gameObject.GetComponentInChildren<UILabel>().color = Color.yellow;
				butFinishButton.GetComponent<BoxCollider>().enabled=true;
				butGotoButton.gameObject.SetActive(false);
			}
			else
			{
				// For unfinished tasks, jump_params decides the buttons. A single value of -1 or
				// -2 shows goto. A single 0 shows a grey finish button with its collider off. Any
				// other single value shows neither. Four values show goto once the player level
				// reaches requireplayerLv and the locked finish button before that. Any other
				// count shows neither.
				string[] paramArr = task.jumpParams.Split(',');
				Debug.Log("jumpParams.Length ="+paramArr.Length);
				if (paramArr.Length == 1)
				{
					switch (paramArr[0])
					{
						case "-1":
						case "-2":
							butGotoButton.gameObject.SetActive(true);
							butFinishButton.gameObject.SetActive(false);
							break;
						case "0":
							butGotoButton.gameObject.SetActive(false);
							butFinishButton.gameObject.SetActive(true);
							butFinishButton.gameObject.GetComponentInChildren<UISprite>().color = new Color32(150, 150, 150, 255);
							butFinishButton.gameObject.GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_TaskMediator_529_0");
							butFinishButton.gameObject.GetComponentInChildren<UILabel>().color = new Color32(150, 150, 150, 255);
							butFinishButton.GetComponent<BoxCollider>().enabled=false;
							break;
						default:
							butGotoButton.gameObject.SetActive(false);
							butFinishButton.gameObject.SetActive(false);
							break;
					}
				}
				else if (paramArr.Length == 4)
				{

                    // With requireplayerLv 10, a level 9 player sees the locked finish button and
                    // a level 10 player sees goto.
                    if (myInfoVo.Level<int.Parse(task.requiredLevel))
					{
						butGotoButton.gameObject.SetActive(false);
						butFinishButton.gameObject.SetActive(true);
						butFinishButton.gameObject.GetComponentInChildren<UISprite>().color = new Color32(150, 150, 150, 255);
						butFinishButton.gameObject.GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_TaskMediator_529_0");
						butFinishButton.gameObject.GetComponentInChildren<UILabel>().color = new Color32(150, 150, 150, 255);
						butFinishButton.GetComponent<BoxCollider>().enabled = false;
					}
					else
					{
						butGotoButton.gameObject.SetActive(true);
						butFinishButton.gameObject.SetActive(false);
					}
				}
				else
				{
					butGotoButton.gameObject.SetActive(false);
					butFinishButton.gameObject.SetActive(false);
				}
			}
		}



		/// <summary>
		/// 日常任务列表
		/// </summary>
		public void DailyquestList()
		{
			// Adds a row to the daily grid for each entry whose config rewardType is 0 and whose
			// state is not 2. It then positions the grid and sends SHOW_DAILYQUESTVIEW so the
			// daily panel comes to the front. processReward calls it on every status reply while
			// type is 0.
			for (int i = 1; i < count; i++)
			{
				if (Configration.rewardType[i - 1] == 0)
				{
					if (reward[i - 1] != 2)
					{
						// Row names end in i as two hex digits, so i = 10 gives
						// DailyQuestList_2_0a. Rows in state 1 are renamed with _1_ just below.
						GameObject panDailyQuestList = taskView.AddSprite(griddailyquest.gameObject, "DailyQuestList_" + 2 + "_" + i.ToString("x2"), Vector3.zero, Vector3.one);
						// A 720 by 100 collider makes the row hit-testable, and UIDragScrollView
						// lets drags on it scroll the panel.
						taskView.AddBoxCollider(panDailyQuestList, Vector3.zero, new Vector3(720, 100, taskView.getBoxColliderZValue()));
						panDailyQuestList.AddComponent<UIDragScrollView>();
						if (reward[i - 1] == 1)
						{
							panDailyQuestList.name = "DailyQuestList_" + 1 + "_" + i.ToString("x2");
						}
						DailyquestListButton(panDailyQuestList, i);
					}
				}
			}
			NGUIFix26To35.SetGridPositon(dailyquestListDraggablePanel, griddailyquest, new Vector3(0, 80, 0));
			SendNotification(SHOW_DAILYQUESTVIEW);
		}
		/// <summary>
		/// Builds one daily row: background, config icon, divider, title and name label, all from
		/// the Configration arrays at i - 1. It then adds one button chosen by the entry's state.
		/// </summary>
		private void DailyquestListButton(GameObject container, int i)
		{
			GameObject uiructure = taskView.AddSprite(container, "incentiveList_" + i, new Vector3(0, 0, -1), Vector3.one);
			taskView.AddImage(uiructure, "incentivebg_" + i, "newgeneralAtlas", "voltagerect", new Vector3(0, 0, 0), new Vector3(689, 100, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            taskView.AddImage(uiructure, "incentiveIcon_" + i, "missionAtlas", "rewarditem_" + Configration.rewardIcon[i-1], new Vector3(-260, 0, -2), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            taskView.AddImage(uiructure, "img_" + i, "newgeneralAtlas", "generalline_1", new Vector3(0, 0, 0), new Vector3(400, 3, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
           
			taskView.AddLabel(uiructure, "labtitle_" + i, "MSYH", Configration.rewardItem[i-1], Color.yellow, new Vector3(-200, 15, 0), Vector3.one * 18, UILabel.Effect.Outline, UIWidget.Pivot.Left);
            taskView.AddLabel(uiructure, "lab_" + i, "MSYH", Configration.rewardName[i-1], Color.white, new Vector3(-200, -25, 0), Vector3.one * 18, UILabel.Effect.Outline, UIWidget.Pivot.Left);
            
			if (reward[i - 1] == 0)
			{
				// State 0 with a nonzero rewardjump gets a toget_ button carrying that jump code,
				// which OnClick turns into a window jump. With rewardjump 0 the button is greyed
				// and disabled.
				if (Configration.rewardjump[i - 1] != 0)
				{
					UIImageButton uib = taskView.AddColorButton(uiructure, "toget_"+Configration.rewardjump[i - 1], "newgeneralAtlas", Common.getLocaleString("cs_TargetMediator_493_0"), new Color32(106, 57, 6, 255), "button_1", "button_1", "pressbutton_1", "button_1", new Vector3(250, 0, -1), Vector3.one, new Vector3(0, -3, -5), Vector3.one * 16);
				}
				else
				{
					UIImageButton uib = taskView.AddColorButton(uiructure, "noget_" + i, "newgeneralAtlas", Common.getLocaleString("cs_TargetMediator_498_0"), new Color32(106, 57, 6, 255), "button_1", "button_1", "pressbutton_1", "button_1", new Vector3(250, 0, -1), Vector3.one, new Vector3(0, -3, -5), Vector3.one * 16);
					uib.GetComponentInChildren<UISprite>().color = new Color32(170, 170, 170, 255);
					uib.isEnabled=false;
				}
			}
			else if (reward[i - 1] == 1)
			{
				// State 1 gets a get_ button named with the reward id; OnClick reads the id after
				// the first underscore and sends the claim request.
				UIImageButton uib = taskView.AddColorButton(uiructure, "get_" + Configration.rewardId[i - 1], "newgeneralAtlas", Common.getLocaleString("cs_TaskMediator_533_0"), new Color32(106, 57, 6, 255), "button_1", "button_1", "pressbutton_1", "button_1", new Vector3(250, 0, -1), Vector3.one, new Vector3(0, -3, -5), Vector3.one * 16);
			}
		}


		/// <summary>
		/// 奖励列表
		/// </summary>
		public void IncenMissonShow()
		{
			// Rebuilds the badges on the four incentive sub-tabs from temp and starts their pulse.
			// The first loop destroys each old badge and creates BUTTAB2_i wherever temp[i] is
			// nonzero. The second loop starts a scale tween toward 0.6 on each slot holding a
			// badge reference and sets uitemp to 1, so OnObjectTweenOver keeps it going.
			for (int i = 0; i < 4; i++)
			{
				if (uibutIncen[i] != null)
				{
					GameObject.Destroy(uibutIncen[i].gameObject);
				}
				if (temp[i] != 0)
				{
					uibutIncen[i] = incentiveView.AddImage(butchildTab[i].gameObject, "BUTTAB2_" + i, "hallbuttonAtlas", "missontips", new Vector3(49f, 10, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				}
			}
			for (int i = 0; i < 4; i++)
			{
				if (uibutIncen[i] != null)
				{
					addTween(ValdarenMediator.TweenType.Scale, uibutIncen[i].gameObject, UITweener.Method.EaseInOut, 1F, Vector3.one * 0.6f);
					startTween(true);
					uitemp[i] = 1;
				}
				else
				{
					uitemp[i] = 0;
				}
			}
		}

		/// <summary>
		/// Refreshes the badges and the list for one sub-tab. The panel is brought to the front
		/// only when the rebuild did not come from a sub-tab click.
		/// </summary>
		private void InitIncentive(int butchildtype)
		{
			IncenMissonShow();
			Init(butchildtype);
			if (!ischildpress)
			{
				SendNotification(SHOW_INCENTIVEVIEW);
			}
		}



		/// <summary>
		/// Clears the incentive grid and lists the entries for one sub-tab: rewardType 1,
		/// rewardsubtype equal to butchildtype + 1 (so sub-tab 0 shows subtype 1), and state not 2.
		/// </summary>
		private void Init(int butchildtype)
		{
			// Rows are found through their box colliders. Each is detached from the grid before
			// Destroy, which only completes at the end of the frame, so the grid reposition below
			// counts only the new rows.
			BoxCollider[] bc = gridincentive.gameObject.GetComponentsInChildren<BoxCollider>();
			foreach (BoxCollider b in bc)
			{
				b.transform.parent = null;
				GameObject.Destroy(b.gameObject);
			}
			for (int i = 1; i < count; i++)
			{

				if (Configration.rewardType[i - 1] != 1)
				{
					continue;
				}
				if (Configration.rewardsubtype[i - 1] != butchildtype + 1)
				{
					continue;
				}
				if (reward[i - 1] != 2)
				{
					// Incentive rows use _1_ by default and _0_ for state 1, the reverse of the
					// daily list's digits. Ids are two hex digits as there.
					GameObject panIncentiveList = incentiveView.AddSprite(gridincentive.gameObject, "IncentiveButton_" + 1 + "_" + i.ToString("x2"), Vector3.zero, Vector3.one);
					incentiveView.AddBoxCollider(panIncentiveList, Vector3.zero, new Vector3(720, 100, incentiveView.getBoxColliderZValue()));
					if (panIncentiveList != null)
					{
						panIncentiveList.AddComponent<UIDragScrollView>();
						if (reward[i - 1] == 1)
						{
							panIncentiveList.name = "IncentiveButton_" + 0 + "_" + i.ToString("x2");
						}
						initIncentiveButton(panIncentiveList, i);
					}
				}
			}
			NGUIFix26To35.SetGridPositon(incentiveListDraggablePanel, gridincentive, new Vector3(60, 90, -1));
		}
		/// <summary>
		/// Same layout as a daily row but narrower. State 0 always gets a disabled button, and the
		/// state 1 button name carries the config type and subtype after the reward id, as
		/// get_id_type_subtype.
		/// </summary>
		private void initIncentiveButton(GameObject container, int i)
		{
			GameObject uiructure = incentiveView.AddSprite(container, "incentiveList_" + i + "_data_id", new Vector3(0, 0, -1), Vector3.one);
			incentiveView.AddImage(uiructure, "incentivebg_" + i, "newgeneralAtlas", "voltagerect", new Vector3(0, 0, 0), new Vector3(600, 100, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            incentiveView.AddImage(uiructure, "incentiveIcon_" + i, "missionAtlas", "rewarditem_" + Configration.rewardIcon[i-1], new Vector3(-240, 0, -2), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            incentiveView.AddImage(uiructure, "img_" + i, "newgeneralAtlas", "generalline_1", new Vector3(20, 0, 0), new Vector3(400, 3, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);         
			incentiveView.AddLabel(uiructure, "labtitle_" + i, "MSYH", Configration.rewardItem[i - 1], Color.yellow, new Vector3(-160, 15, 0), Vector3.one * 18, UILabel.Effect.Outline, UIWidget.Pivot.Left);
            incentiveView.AddLabel(uiructure, "lab_" + i, "MSYH", Configration.rewardName[i-1], Color.white, new Vector3(-160, -25, 0), Vector3.one * 18, UILabel.Effect.Outline, UIWidget.Pivot.Left);
			if (reward[i - 1] == 0)
			{
				UIImageButton uib = incentiveView.AddColorButton(uiructure, "noget_" + i, "newgeneralAtlas", Common.getLocaleString("cs_TaskMediator_529_0"), new Color32(106, 57, 6, 255), "button_1", "button_1", "pressbutton_1", "button_1", new Vector3(230, 0, -1), Vector3.one, new Vector3(0, -3, -5), Vector3.one * 16);
				uib.isEnabled=false;
				uib.GetComponentInChildren<UISprite>().color = new Color32(170, 170, 170, 255);
			}
			else if (reward[i - 1] == 1)
			{
				UIImageButton uib = incentiveView.AddColorButton(uiructure, "get_" + Configration.rewardId[i - 1]+"_"+Configration.rewardType[i - 1]+"_"+Configration.rewardsubtype[i - 1], "newgeneralAtlas", Common.getLocaleString("cs_TaskMediator_533_0"), new Color32(106, 57, 6, 255), "button_1", "button_1", "pressbutton_1", "button_1", new Vector3(230, 0, -1), Vector3.one, new Vector3(0, -3, -5), Vector3.one * 16);
			}
		}

		/// <summary>
		/// Decodes reward replies. Subtype 2 carries one state byte per configured entry; subtype 4
		/// carries a short result code for a claim sent from a get_ button.
		/// </summary>
		public void processReward(byte[] data)
		{
			dis.setBuffer(data);
			dis.setPosition(1);
			byte subtype = dis.readByte();
			switch (subtype)
			{
				case 2:
					// The status reply is a full snapshot, so both counters and all four sub-tab
					// counts go back to 0 before recounting.
					gameStatus.incentivecount = 0;
					gameStatus.Dailyquestcount = 0;
					for(int i=0;i<4;i++){
						temp[i]=0;
					}
					Debug.Log(" Configration.rewardCount ="+Configration.rewardCount);
					reward = new int[Configration.rewardCount];
					for (int i = 0; i < Configration.rewardCount; i++)
					{
						reward[i] = dis.readByte();//任务激励状态
						// Incentive entries in state 1 add to incentivecount and to their
						// sub-tab's temp slot unless their subtype is 0. Daily entries in state 1
						// add to Dailyquestcount. Example: type 1, subtype 2, state 1 raises
						// incentivecount by 1 and temp[1] by 1.
						if (Configration.rewardType[i] == 1)
						{
							if (reward[i] == 1)
							{
								if (Configration.rewardsubtype[i] != 0)
								{
									gameStatus.incentivecount++;
									temp[Configration.rewardsubtype[i]-1]++;
								}
							}
						}
						if (Configration.rewardType[i] == 0)
						{
							if (reward[i] == 1)
							{
								gameStatus.Dailyquestcount++;
							}
						}
					}
					// Each top tab has a BUTTAB1 marker, and this code only ever hides it: for a
					// counter at 0 or below, and for the incentive tab also below level 14, the
					// same level butTab_2 requires. TaskFinishCount is read here but never
					// changed.
					if (gameStatus.TaskFinishCount <= 0)
					{
						UISprite[] uis = butTab[0].gameObject.GetComponentsInChildren<UISprite>();
						foreach (UISprite u in uis)
						{
							if (u.name.Equals("BUTTAB1"))
							{
								u.gameObject.SetActive(false);
							}
						}
					}

					if (gameStatus.Dailyquestcount <= 0)
					{
						UISprite[] uis = butTab[1].gameObject.GetComponentsInChildren<UISprite>();
						foreach (UISprite u in uis)
						{
							if (u.name.Equals("BUTTAB1"))
							{
								u.gameObject.SetActive(false);
							}
						}
					}

					if (gameStatus.incentivecount <= 0 || myInfo.Level < 14)
					{
						UISprite[] uis = butTab[2].gameObject.GetComponentsInChildren<UISprite>();
						foreach (UISprite u in uis)
						{
							if (u.name.Equals("BUTTAB1"))
							{
								u.gameObject.SetActive(false);
							}
						}
					}
					// Only the list of the current view is rebuilt; with type -1 the reply updates
					// counters and markers and nothing else.
					if (type == 0)//日常
					{
						DailyquestList();
					}
					else if (type == 1)//成就
					{
						InitIncentive(butchildType);
					}
					break;
				case 4:
					// A code of 0 means the claim succeeded; any other code is looked up as a
					// message string and shown as a tip.
					short code = dis.readShort();
                    if (code == 0)
                    {
                        // The claimed entry is taken to belong to the view and sub-tab shown now,
                        // so the matching counter and temp[butchildType] drop by one. The sub-tab
                        // badge is hidden once that count reaches 0.
                        if (type == 1)
                        {
                            gameStatus.incentivecount--;
                            temp[butchildType]--;
                            if (temp[butchildType] <= 0)
                            {
                                uibutIncen[butchildType].gameObject.SetActive(false);
                            }
                        }
                        else if (type == 0)
                        {
                            gameStatus.Dailyquestcount--;
                        }

                        if (gameStatus.incentivecount <= 0 || myInfo.Level < 14)
                        {
                            UISprite[] uis = butTab[2].gameObject.GetComponentsInChildren<UISprite>();
                            foreach (UISprite u in uis)
                            {
                                if (u.name.Equals("BUTTAB1"))
                                {
                                    u.gameObject.SetActive(false);
                                }
                            }
                        }
                        if (gameStatus.Dailyquestcount <= 0)
                        {
                            UISprite[] uis = butTab[1].gameObject.GetComponentsInChildren<UISprite>();
                            foreach (UISprite u in uis)
                            {
                                if (u.name.Equals("BUTTAB1"))
                                {
                                    u.gameObject.SetActive(false);
                                }
                            }
                        }
                        // Two Umeng events record the account and the claimed reward id.
                        var data1 = new Dictionary<string, string>();
                        data1["游戏账号"] = gameStatus.Username;
                        data1["点击事件"] = "完成成就" + getid;
                        Umeng.Analytics.Event("AllAchievement", data1, 1);
                        var data2 = new Dictionary<string, string>();
                        data2["游戏账号"] = gameStatus.Username;
                        data2["点击事件"] = "个人完成成就" + getid;
                        Umeng.Analytics.Event("OneAchievement", data2, 1);
                        // TipsType 2 plus dialogTips is the tip popup pattern used throughout this
                        // class. If a tips mediator is already registered it is removed and
                        // SHOW_TIPS is sent; otherwise the popup command creates one.
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Assets.valdaren.framework.util.Common.getLocaleString("cs_TaskMediator_559_0");
                        if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                        {
                            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                        // Removes the row holding the clicked get_ button, two levels above it.
                        // The row is deactivated first because Destroy only completes at the end
                        // of the frame. The grid is then repositioned from where it is now.
                        temppdelg.transform.parent.transform.parent.gameObject.SetActive(false);
                        GameObject.Destroy(temppdelg.transform.parent.transform.parent.gameObject);
                        if (type == 0)
                        {
                            NGUIFix26To35.SetGridPositon(null, griddailyquest, griddailyquest.transform.localPosition);
                        }
                        else if (type == 1)
                        {
                            NGUIFix26To35.SetGridPositon(null, gridincentive, gridincentive.transform.localPosition);
                        }
                    }
                    else
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Configration.getString(code);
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
					break;
			}
		}
		
		/// <summary>
		/// Handles the Yes of the dialog opened when the subtype 7 reply refuses a search jump. It
		/// opens the search dialog at the stored map and level with the place index reset to 0, and
		/// removes this mediator.
		/// </summary>
		public override void OnDialogResult(string result)
		{
            string[] paramArr = result.Split('_');
			base.OnDialogResult(result);
			if (result.Equals("toSearchDialog"))
			{
                gameStatus.searchtempid = searchTempID;
                gameStatus.searchlevel = searchLevel;
                gameStatus.searchlevelID = 0;
                // The level type comes from the map's PlaceInfo[0]: 3 or more gives 2, 1 or 2
                // gives 1, 0 gives 0. A negative value leaves it unchanged.
                if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] >= 3)
                {
                    gameStatus.searchLevelType = 2;
                }
                else if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] < 3 && gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] > 0)
                {
                    gameStatus.searchLevelType = 1;
                }
                else if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] == 0)
                {
                    gameStatus.searchLevelType = 0;
                }
                gameStatus.IsReturnSearch = true;
                SendNotification("CMD_PopupMenuCommand", typeof(SearchDialogMediator));
                Facade.RemoveMediator(MediatorName);
		
			}
		}
		/// <summary>
		/// Routes every click in the three views by the sender's name. Fixed names handle close,
		/// tabs, sub-tabs, goto and finish. The prefixed names mission_, get_ and toget_ carry ids
		/// that are parsed back out. Before routing, ischildpress is cleared and any tip popup is
		/// removed.
		/// </summary>
		public override void OnClick(GameObject sender)
		{
			base.OnClick(sender);
            string[] paramArr = sender.name.Split('_');
            ischildpress = false;
            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
			switch (sender.name)
			{
				case "closeButton":
					Facade.RemoveMediator(MEDIATOR_NAME);
					// The finish icon elsewhere is shown while any of the three counters is above
					// zero, and hidden when their sum is zero or less.
					if (gameStatus.TaskFinishCount + gameStatus.Dailyquestcount + gameStatus.incentivecount <= 0)
					{
						SendNotification("HIDE_TASKFINISHICON");
					}
					else
					{
						SendNotification("SHOW_TASKFINISHICON");
					}
					break;
				case "butTab_2":

                    // Incentives need level 14; below that only a tip appears and no view is
                    // created.
                    if (myInfo.Level < 14)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_TaskMediator_797_0");
                        if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                        {
                            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                        break;
                    }
                    
					SendNotification("MEDIATOR_NAME_SHOW_LOADING");
					var data4 = new Dictionary<string, string>();
					data4["游戏账号"] = gameStatus.Username;
					data4["点击事件"] = "查看成就";
					Umeng.Analytics.Event("ChickMisson3", data4, 1);
					var data5 = new Dictionary<string, string>();
					data5["游戏账号"] = gameStatus.Username;
					data5["点击事件"] = "查看成就";
					Umeng.Analytics.Event("OneChickMisson3", data5, 1);
					istaskview = false;
					selectTab(2);
					if (incentiveView != null)
					{
						GameObject.Destroy(incentiveView.gameObject);
					}
					// A fresh IncentiveView replaces any earlier one and is assigned before
					// InitializeView, because the IncentiveView branch of
					// OnInitializeViewCompleted reads this field.
					incentiveView = new GameObject().AddComponent<IncentiveView>();
					impl.Unity_Ex.GameObjectToParent(incentiveView.gameObject, Missondialogg.gameObject);
					incentiveView.InitializeView(eventDispatcher);
					// Drawn 5 depth levels above the task view so it covers it.
					incentiveView.Depth = (this.ViewComponent as ValdarenView).getDepth() + 5;


					break;
				case "butTab_1":
					// Same pattern as the incentive tab, without the level gate or analytics; the
					// DailyQuestView branch of OnInitializeViewCompleted then asks for reward
					// states.
					SendNotification("MEDIATOR_NAME_SHOW_LOADING");
					istaskview = false;
					selectTab(1);
					if (dailyquestView != null)
					{
						GameObject.Destroy(dailyquestView.gameObject);
					}
					dailyquestView = new GameObject().AddComponent<DailyQuestView>();
					impl.Unity_Ex.GameObjectToParent(dailyquestView.gameObject, Missondialogg.gameObject);
					dailyquestView.InitializeView(eventDispatcher);
					dailyquestView.Depth = (this.ViewComponent as ValdarenView).getDepth() + 5;
					break;
				case "butTab_0":
					// Going back to regular tasks moves the current front panel 960 units left and
					// returns Allmenu to the origin at z -6. If Allmenu is already in front,
					// nothing moves.
					type = -1;
                    selectTab(0);
					if (!istaskview)
					{
						tweenoverg.transform.localPosition = Vector3.left * 960;
						tweenoverg = Allmenu.gameObject;
						tweenoverg.transform.localPosition = new Vector3(0, 0, -6);
						istaskview = true;
					}
					var data22 = new Dictionary<string, string>();
					data22["游戏账号"] = gameStatus.Username;
					data22["点击事件"] = "查看常规任务";
					Umeng.Analytics.Event("ChickMisson1", data22, 1);
					var data23 = new Dictionary<string, string>();
					data23["游戏账号"] = gameStatus.Username;
					data23["点击事件"] = "查看常规任务";
					Umeng.Analytics.Event("OneChickMisson1", data23, 1);
					break;

                case "butchildTab_0":
                    // A sub-tab click only highlights the tab and asks for fresh reward states.
                    // The list for butchildType is rebuilt when the reply reaches InitIncentive,
                    // and ischildpress keeps the panel from being shown again.
                    ischildpress = true;
                    butchildType = 0;
                    selectchildTab(butchildType);
                    Message rewardMes0 = new Message(17, 2);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = rewardMes0;
                    break;
                case "butchildTab_1":
                    ischildpress = true;
                    butchildType = 1;
                    selectchildTab(butchildType);
                    Message rewardMes1 = new Message(17, 2);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = rewardMes1;
                    break;
                case "butchildTab_2":
                    ischildpress = true;
                    butchildType = 2;
                    selectchildTab(butchildType);
                    Message rewardMes2 = new Message(17, 2);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = rewardMes2;
                    break;
                case "butchildTab_3":
                    ischildpress = true;
                    butchildType = 3;
                    selectchildTab(butchildType);
                    Message rewardMes3 = new Message(17, 2);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = rewardMes3;
                    break;
				case "butFinish":
					// Sends the finish request (16, 3) with the selected task id and sets tempb so
					// that the next detail reply asks for a new list. The analytics event name
					// depends on whether the task's type is 1.
					if (selectedTask != null)
					{
						if (missonType == 1)
						{
							var data = new Dictionary<string, string>();
							data["游戏账号"] = gameStatus.Username;
							data["任务ID"] = "" + selectedTask.id;
							Umeng.Analytics.Event("MissonComplete1", data, 1);
							var data1 = new Dictionary<string, string>();
							data1["游戏账号"] = gameStatus.Username;
							data1["任务ID"] = "" + selectedTask.id;
							Umeng.Analytics.Event("OneMissonComplete1", data1, 1);
						}
						else
						{
							var data2 = new Dictionary<string, string>();
							data2["游戏账号"] = gameStatus.Username;
							data2["任务ID"] = "" + selectedTask.id;
							Umeng.Analytics.Event("MissonComplete2", data2, 1);
							var data3 = new Dictionary<string, string>();
							data3["游戏账号"] = gameStatus.Username;
							data3["任务ID"] = "" + selectedTask.id;
							Umeng.Analytics.Event("OneMissonComplete2", data3, 1);
						}

						Debug.Log("selectedTask.id = "+selectedTask.id);
						Message taskMes = new Message(16, 3);
						taskMes.writeInt(selectedTask.id);
						Facade.RetrieveProxy("PROXY_SocketProxy").Data = taskMes;
						tempb = true;
                        // At guide step 8 the guide marks are removed, the step is advanced and
                        // saved, the new step is sent with Message(1, 17), and the window closes
                        // with NOTIFICATION_GUIDE_RETURN.
                        if (gameStatus.NewbieGuideStep == 8)
                        {
                            if (arrowFsa != null)
                            {
                                GameObject.Destroy(arrowFsa.gameObject);
                            }
                            if (ringg != null)
                            {
                                ringtype = 0;
                                GameObject.Destroy(ringg);
                            }
                            gameStatus.NewbieGuideStep++;
                            gameStatus.saveUserProfile();
                            Message m = new Message(1, 17);
                            m.writeByte(gameStatus.NewbieGuideStep);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = m;
                            Facade.RemoveMediator(MEDIATOR_NAME);
                            SendNotification("NOTIFICATION_GUIDE_RETURN");
                        }
					}
					break;
				case "butGoto":
					string[] jumpArr = selectedTask.jumpParams.Split(',');
                    // At guide step 6, goto ignores the task's jump params. It advances and sends
                    // the guide step, then opens the search dialog directly at map 1, level 0,
                    // place 1 without asking the server, and leaves this mediator registered.
                    if (gameStatus.NewbieGuideStep == 6)
                    {
                        if (arrowFsa != null)
                        {
                            GameObject.Destroy(arrowFsa.gameObject);
                        }
                        if (ringg != null)
                        {
                            ringtype = 0;
                            GameObject.Destroy(ringg);
                        }
                        
                        if (arrowFsa != null)
                        {
                            GameObject.Destroy(arrowFsa.gameObject);
                        }
                        gameStatus.NewbieGuideStep++;
                        gameStatus.saveUserProfile();
                        Message m = new Message(1, 17);
                        m.writeByte(gameStatus.NewbieGuideStep);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = m;
                        gameStatus.searchtempid = 1;
                        gameStatus.searchlevel = 0;
                        gameStatus.searchlevelID =1;
                        gameStatus.IsReturnSearch = true;
                        SendNotification("CMD_PopupMenuCommand", typeof(SearchDialogMediator));
                        break;
                    }
					// A single -1 opens the smith window and closes this one; other single values
					// do nothing here. Four values are world, map id, place ordinal and level.
					if (jumpArr.Length == 1)
					{
						switch (jumpArr[0])
						{
							case "-1":
								SendNotification("CMD_PopupMenuCommand", typeof(SmithMediator));
                                Facade.RemoveMediator(MediatorName);
								break;
						}
					}
					else if (jumpArr.Length == 4)
					{
						searchWorldID = int.Parse(jumpArr[0]);
						searchTempID = int.Parse(jumpArr[1]);
						searchLevelID = byte.Parse(jumpArr[2]);
						if(searchLevelID==0){
							searchLevelID=1;
						}
						searchLevel = byte.Parse(jumpArr[3]);
						// The place id is the id attribute of the searchLevelID-th place of that
						// map in the explore config. With params 2,5,3,1 that is the third place
						// of map 5. The request (16, 7) carries that id and level 1, and
						// processTask subtype 7 answers it.
						XmlNodeList xnl = Configration.exploreConfigXml.SelectNodes("map[@id=" + searchTempID + "]/place");
						XmlElement places = (XmlElement)xnl[searchLevelID - 1];
						short placeId = short.Parse(places.GetAttribute("id"));
						Message mes = new Message(16, 7);
						mes.writeShort(placeId);
						mes.writeByte(searchLevel);
						Facade.RetrieveProxy("PROXY_SocketProxy").Data = mes;
					}
					break;
				default:
					// Task rows are named mission_<0 or 1>_<type as 2 hex>_<id as 8 hex>; for
					// mission_1_01_0000002a the type is 1 and the id 42. The matching task becomes
					// selectedTask, its config name goes to the title, and its details are asked
					// for with (16, 2).
					if (sender.name.StartsWith("mission_"))
					{
						string[] mdata = sender.name.Split('_');
						missonType = Convert.ToInt32(mdata[2], 16);
						int id = Convert.ToInt32(mdata[3], 16);
						// If no task matches, no detail request is sent, but the row highlight
						// below still runs.
						selectedTask = null;
						for (int i = 0; i < tasks.Length; i++)
						{
							if (tasks[i].id == id)
							{
								selectedTask = tasks[i];
								Debug.Log("selectedTask.id = "+selectedTask.id);
								Debug.Log("selectedTask.configId = " + selectedTask.configId);
								mission = (XmlElement)Configration.missionConfigXML.SelectSingleNode("Mission[@id=" + selectedTask.configId + "]");
								tab.text = mission.GetAttribute("name");
							}
						}
						if (selectedTask != null)
						{
							Message taskMes = new Message(16, 2);
							taskMes.writeInt(selectedTask.id);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = taskMes;
						}
						selectMisson(sender);
					}
					else if (sender.name.StartsWith("get_"))
					{
						// get_ names carry the reward id as the decimal second part; the incentive
						// form's type and subtype parts are not read.
						string[] ndata = sender.name.Split('_');
						temppdelg = sender;
						getid = Convert.ToInt32(ndata[1]);
						Message taskMes = new Message(17, 4);
						taskMes.writeByte(getid);
						Facade.RetrieveProxy("PROXY_SocketProxy").Data = taskMes;
					}
					else if (sender.name.StartsWith("toget_"))
					{
						// The jump code comes from the button name, so toget_-8 gives -8. This
						// window is removed before the target window is opened.
						int emjump = int.Parse(paramArr[1]);
                        Debug.LogWarning("jump_id="+emjump);
						Facade.RemoveMediator(MEDIATOR_NAME);
						switch (emjump)
						{
							
							case -5:
								gameStatus.Toequipshop = true;
								SendNotification("CMD_PopupMenuCommand", typeof(ShopMediator));
								break;
							case -6:
							case -7:
								// Picks the lowest sid among soldiers whose isFighting is set,
								// with 0 meaning none found yet. With fighting sids 7, 3 and 9 it
								// picks 3; with none it stays 0.
								int sid = 0;
								foreach (int key in myInfo.Soldiers.Keys)
								{
									SoldierData soldierdata = myInfo.Soldiers[key];
									if (soldierdata == null)
									{
										continue;
									}
									if (soldierdata.isFighting)
									{
										if (sid == 0)
										{
											sid = soldierdata.sid;
										}
										if (sid > soldierdata.sid)
										{
											sid = soldierdata.sid;
										}
									}
								}
								gameStatus.soldierId = sid;
								SendNotification("CMD_PopupMenuCommand", typeof(SoldierMenuMediator));
								break;
							case -8:
								gameStatus.IsTskJump = true;
								SendNotification("CMD_PopupMenuCommand", typeof(BagMediator));
								break;
							case -10:
                                if (!Facade.HasMediator("MEDIATOR_GameHallMediator"))
                                {
                                    SendNotification("CMD_PopupMenuCommand", typeof(GameHallMediator));
                                }
								break;
							case -11:
								SendNotification("CMD_PopupMenuCommand", typeof(FriendMediator));
								break;
							case -12:
								SendNotification("CMD_PopupMenuCommand", typeof(NewFormationMediator));
								break;
							// Codes -13, -15, -18 and -19 require player levels 15, 10, 20 and 11.
							// Below that only a tip is shown, and this window stays closed.
							case -13:
                                if (myInfo.Level < 15)
                                {
                                    gameStatus.TipsType = 2;
                                    gameStatus.dialogTips = Common.getLocaleString("cs_GameHallMediator_683_0");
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
                                    SendNotification("CMD_PopupMenuCommand", typeof(NewFightRoomMediator));
                                }
								break;
							case -14://训练
								SendNotification("CMD_PopupMenuCommand", typeof(TrainMediator));
								break;
                            case -15:
                                if (myInfo.Level < 10)
                                {
                                    gameStatus.TipsType = 2;
                                    gameStatus.dialogTips = Common.getLocaleString("cs_NewbieTaskMediator_327_0");
                                    if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                                    {
                                        Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                                        SendNotification("SHOW_TIPS");
                                    }
                                    else
                                    {
                                        SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                                    }
                                    break;
                                }
                                SendNotification("CMD_PopupMenuCommand", typeof(ComposeMediator));
                                break;
                            case -16:
                                SendNotification("CMD_PopupMenuCommand", typeof(FightChatMediator));
                                break;
                            case -17://教堂
                                SendNotification("CMD_PopupMenuCommand", typeof(ChurchMediator));
                                break;
                            case -18:
                                if (myInfo.Level < 20)
                                {
                                    gameStatus.TipsType = 2;
                                    gameStatus.dialogTips = Common.getLocaleString("cs_GameHallMediator_666_0");
                                    if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                                    {
                                        Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                                        SendNotification("SHOW_TIPS");
                                    }
                                    else
                                    {
                                        SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                                    }
                                    break;
                                }
                                SendNotification("CMD_PopupMenuCommand", typeof(BabelMediator));
                                break;
                            case -19:
                                if (myInfo.Level < 11)
                                {
                                    gameStatus.TipsType = 2;
                                    gameStatus.dialogTips = Common.getLocaleString("cs_GameHallMediator_701_0");
                                    if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                                    {
                                        Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                                        SendNotification("SHOW_TIPS");
                                    }
                                    else
                                    {
                                        SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                                    }
                                    break;
                                }
                                SendNotification("CMD_PopupMenuCommand", typeof(ExploreMenuMediator));
                                break;
                            case -20:
                                // Chooses the last map whose PlaceInfo[0] is above 0, stored
                                // 1-based in searchtempid. If no map qualifies, searchtempid keeps
                                // its earlier value.
                                for(int i=0;i<gameStatus.MapPlaceInfoList.Count;i++)
                                {
                                    if (gameStatus.MapPlaceInfoList[i].PlaceInfo[0] > 0)
                                    {
                                        gameStatus.searchtempid = i + 1;
                                    }
                                     Debug.Log("gameStatus.MapPlaceInfoList["+i+"] =" +gameStatus.MapPlaceInfoList[i].PlaceInfo[0]);
                                }
                                int currentcount = 0;
                                // currentcount is the first HardStar index that holds 0, or the
                                // last index when none does: {3, 2, 0} gives 2 and {3, 3} gives 1.
                                for (int i = 0; i < gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].HardStar.Length; i++)
                                {
                                    if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].HardStar[i] == 0)
                                    {
                                        currentcount = i;
                                        break;
                                    }
                                    currentcount = i;
                                }
                                gameStatus.searchlevelID = (byte)currentcount;
                                gameStatus.searchlevel = 1;
                                Debug.LogWarning("ID=" + (gameStatus.searchtempid - 1));
                                Debug.LogWarning("id=" + gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0]);
                                // A map with PlaceInfo[0] of 3 or more opens directly as level
                                // type 2. Otherwise the previous map is tried with the same
                                // HardStar scan. If that map is also below 3, or there is no
                                // previous map, a tip is shown instead.
                                if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] >= 3)
                                {
                                    gameStatus.searchLevelType = 2;
                                    gameStatus.IsReturnSearch = true;
                                    SendNotification("CMD_PopupMenuCommand", typeof(SearchDialogMediator));
                                }
                                else if (gameStatus.searchtempid-1>0)
                                {
                                    if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 2].PlaceInfo[0] >= 3)
                                    {
                                        gameStatus.searchtempid--;
                                        for (int i = 0; i < gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].HardStar.Length; i++)
                                        {
                                            if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].HardStar[i] == 0)
                                            {
                                                currentcount = i;
                                                break;
                                            }
                                            currentcount = i;
                                        }
                                        gameStatus.searchlevelID = (byte)currentcount;
                                        gameStatus.searchLevelType = 2;
                                        gameStatus.IsReturnSearch = true;
                                        SendNotification("CMD_PopupMenuCommand", typeof(SearchDialogMediator));
                                    }
                                    else
                                    {
                                        gameStatus.TipsType = 2;
                                        gameStatus.dialogTips = Common.getLocaleString("cs_TargetMediator_1399_0");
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
                                else
                                {
                                    gameStatus.TipsType = 2;
                                    gameStatus.dialogTips = Common.getLocaleString("cs_TargetMediator_1399_0");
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
                                break;
                            case -21:
                                // Same map choice as -20, but it scans EasyStar, sets searchlevel
                                // 0 and takes the level type from the PlaceInfo[0] thresholds used
                                // in OnDialogResult. It then opens the search dialog with no
                                // fallback or tip.
                                int currentcount1 = 0;
                                for (int i = 0; i < gameStatus.MapPlaceInfoList.Count; i++)
                                {
                                    if (gameStatus.MapPlaceInfoList[i].PlaceInfo[0] > 0)
                                    {
                                        gameStatus.searchtempid = i + 1;
                                    }
                                    Debug.Log("gameStatus.MapPlaceInfoList[" + i + "] =" + gameStatus.MapPlaceInfoList[i].PlaceInfo[0]);
                                }
                                for (int i = 0; i < gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyStar.Length; i++)
                                {
                                    if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyStar[i] == 0)
                                    {
                                        currentcount1 = i;
                                        break;
                                    }
                                    currentcount1 = i;
                                }
                                gameStatus.searchlevelID = (byte)currentcount1;
                                gameStatus.searchlevel = 0;
                                if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] >= 3)
                                {
                                    gameStatus.searchLevelType = 2;
                                }
                                else if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] < 3 && gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] > 0)
                                {
                                    gameStatus.searchLevelType = 1;
                                }
                                else if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] == 0)
                                {
                                    gameStatus.searchLevelType = 0;
                                }
                                gameStatus.IsReturnSearch = true;
                                SendNotification("CMD_PopupMenuCommand", typeof(SearchDialogMediator));
								break;
							default:
								break;
						}
					}
					break;
			}

		}


        /// <summary>消息处理</summary>
		public override void HandleNotification(INotification notification)
		{
			// MSG_TASK and MSG_REWARD carry raw reply bytes that go straight to the decoders.
			base.HandleNotification(notification);
			switch (notification.Name)
			{
				case "MSG_TASK":
					processTask(notification.Body as byte[]);
					break;
				case "MSG_REWARD":
					processReward(notification.Body as byte[]);
					break;
				case "NOTIFICATION_MYINFO_CHANGED":
					Debug.LogWarning("notification_myinfo_changed");
					break;
				case "NOTIFICATION_GUIDE_CHANGED":
					changeGuideStep(gameStatus.NewbieGuideStep);
					break;
				// The previous front panel moves 960 units down and the incentive view takes the
				// origin; the daily case below does the same with the daily view.
				case SHOW_INCENTIVEVIEW:
					tweenoverg.transform.localPosition = Vector3.down * 960;
					tweenoverg = incentiveView.gameObject;
					tweenoverg.transform.localPosition = Vector3.zero;
					break;
				case SHOW_DAILYQUESTVIEW:
					tweenoverg.transform.localPosition = Vector3.down * 960;
					tweenoverg = dailyquestView.gameObject;
					tweenoverg.transform.localPosition = Vector3.zero;
					break;

			}
		}


        /// <summary>
        /// Keeps two kinds of pulse running by starting the opposite tween each time one ends. The
        /// guide ring alternates between full size and opacity and half size at alpha 150. Each
        /// BUTTAB2_i badge alternates between scale 1 and 0.6.
        /// </summary>
        public override void OnObjectTweenOver(GameObject obj)
        {
            base.OnObjectTweenOver(obj);
            string[] paramArr = obj.name.Split('_');
            switch (obj.name)
            {
                case "ringg":
                     if (ringg != null)
                     {
                         if (ringtype == 1)
                         {
                             addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, .8F, Vector3.one, new Color32(255, 255, 255, 255));
                             startTween(true);
                             ringtype = 2;
                         }
                         else if (ringtype == 2)
                         {
                             addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, .8F, Vector3.one * .5f, new Color32(255, 255, 255, 150));
                             startTween(true);
                             ringtype = 1;
                         }
                     }
                    break;
                default:
                    // Badge names are BUTTAB2_<sub-tab index>, so the second part indexes
                    // uibutIncen and uitemp.
                    if (paramArr[0].Equals("BUTTAB2") && uibutIncen[Convert.ToInt32(paramArr[1])] != null)
                    {
                        if (uitemp[Convert.ToInt32(paramArr[1])] == 1)
                        {
                            addTween(ValdarenMediator.TweenType.Scale, uibutIncen[Convert.ToInt32(paramArr[1])].gameObject, UITweener.Method.EaseInOut, 1F, Vector3.one);
                            startTween(true);
                            uitemp[Convert.ToInt32(paramArr[1])] = 2;
                        }
                        else if (uitemp[Convert.ToInt32(paramArr[1])] == 2)
                        {
                            addTween(ValdarenMediator.TweenType.Scale, uibutIncen[Convert.ToInt32(paramArr[1])].gameObject, UITweener.Method.EaseInOut, 1F, Vector3.one * 0.6f);
                            startTween(true);
                            uitemp[Convert.ToInt32(paramArr[1])] = 1;
                        }
                    }
                    break;
            }            
        }
		/// <summary>
		/// Only step 6 does anything here. Any earlier ring and arrow are replaced by a new ring at
		/// (298, -136) that pulses from 0.6 scale at alpha 150, and a looping back-and-forth arrow
		/// at (310, -105) running at 5 frames per second.
		/// </summary>
		public void changeGuideStep(int stepCount)
		{
			int setp = stepCount;
            switch (setp)
            {
                case 6:
                    if (arrowFsa != null)
                    {
                        GameObject.Destroy(arrowFsa.gameObject);
                    }
                    if (ringg != null)
                    {
                        ringtype = 0;
                        GameObject.Destroy(ringg);
                    }
                    ringg = taskView.AddSprite(Missondialogg.gameObject, "ringg", new Vector3(298, -136, -9), Vector3.one);
                    taskView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, .8F, Vector3.one * .6f, new Color32(255, 255, 255, 150));
                    startTween(true);
                    ringtype = 1;
                    arrowFsa = taskView.AddAnimation(Missondialogg.gameObject, "arrowAnim", new Vector3(310, -105F, -20), Vector3.one, "npcAtlas", "arrowgogo", true);
                    arrowFsa.SetFps(5f);
                    arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
                    break;

            }
			
		}
		/// <summary>
		/// Decodes task replies: subtype 1 rebuilds the task list, subtype 2 carries the selected
		/// task's condition text, and subtype 7 answers a search jump request.
		/// </summary>
		private void processTask(byte[] data)
		{
			dis.setBuffer(data);
			dis.setPosition(1);
			byte subtype = dis.readByte();
            Debug.Log("subtype ="+subtype);
			switch (subtype)
			{
                case 7:
                    bool canSearch = dis.readBool();
                    if (canSearch)
                    {
                        gameStatus.searchtempid = searchTempID;
                        // The reply stores the place index 0-based: a place ordinal of 3 becomes
                        // 2, and 0 stays 0.
                        gameStatus.searchlevelID = searchLevelID > 0 ? (byte)(searchLevelID - 1) : (byte)0;
                        gameStatus.searchlevel = searchLevel;
                        if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] >= 3)
                        {
                            gameStatus.searchLevelType = 2;
                        }
                        else if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] < 3 && gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] > 0)
                        {
                            gameStatus.searchLevelType = 1;
                        }
                        else if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] == 0)
                        {
                            gameStatus.searchLevelType = 0;
                        }
                        gameStatus.IsReturnSearch = true;
                        SendNotification("CMD_PopupMenuCommand", typeof(SearchDialogMediator));
                        gameStatus.isJumpFromTask = true;
                        Facade.RemoveMediator(MediatorName);
                    }
                    else
                    {
                        // A refusal opens a Yes/No dialog whose results are toSearchDialog and
                        // cancel; only toSearchDialog is acted on in OnDialogResult.
                        SendNotification("CMD_PopupMenuCommand" , new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
						OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_SoldierMenuMediator_1344_0"),Common.getLocaleString("cs_TaskMediator_1541_0"), new[] { "toSearchDialog", "cancel" }));   
                    }
                    break;
				case 1:
					// The detail panel stays hidden until the detail reply for the newly selected
					// task arrives.
					panMissionInfo.SetActive(false);
					taskNum = dis.readByte();
					// Rows from the previous list are detached and destroyed before the array is
					// replaced, so the grid reposition below counts only the new rows.
					if (tasks != null)
					{
						for (int i = 0; i < tasks.Length; i++)
						{
							tasks[i].taskObj.transform.parent = null;
							UnityEngine.Object.Destroy(tasks[i].taskObj);
						}
					}
					tasks = new Task[taskNum];
					
					for (int i = 0; i < taskNum; i++)
					{
						task = tasks[i] = new Task();
						// Each entry is an int id, a short config id and a status byte, read in
						// that order. The mission config for that config id supplies the type,
						// jump params, required level and icon, with icon 0 turned into 1.
						task.id = dis.readInt();
						task.configId = dis.readShort();
						task.status = dis.readByte();
						mission = (XmlElement)Configration.missionConfigXML.SelectSingleNode("Mission[@id=" + task.configId + "]");
						int missonId = int.Parse(mission.GetAttribute("type"));
						if (missonId == 1)
						{
							selectCount = i;
						}
						task.jumpParams = mission.GetAttribute("jump_params");
						task.requiredLevel = mission.GetAttribute("requireplayerLv");
						task.iconId = int.Parse(mission.GetAttribute("icon"));
                        if (task.iconId == 0)
                        {
                            task.iconId = 1;
                        }
                        // Type 1 tasks go into the main panel. Each row name starts mission_0_
                        // when status is 2 and mission_1_ otherwise, then carries the type and id
                        // in hex for OnClick to parse. The title label ends up showing the last
                        // main task's name.
                        if (mission.GetAttribute("type").Equals("1"))//主线任务
                        {
                            GameObject missonObj;
                            if (task.status == 2)
                            {
                                missonObj = taskView.AddSprite(taskListPanel_main.gameObject, "mission_0_" + missonId.ToString("x2") + "_" + task.id.ToString("x8"), Vector3.zero, Vector3.one);
                            }
                            else
                            {
                                missonObj = taskView.AddSprite(taskListPanel_main.gameObject, "mission_1_" + missonId.ToString("x2") + "_" + task.id.ToString("x8"), Vector3.zero, Vector3.one);
                            }
                            taskView.AddImage(missonObj, "missionicon", "missionAtlas", "missonicon_" + task.iconId, Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							// English builds use a 15-point label fixed at width 144 that grows in
							// height. Other builds use 16 points here and 15 for side tasks.
							if(Configration.isEngVerBuilding){
								
							UILabel label=taskView.AddLabel(missonObj, "missionname", string.Empty, mission.GetAttribute("name"), Color.white, new Vector3(0, -50, -1), Vector3.one * 15f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
							label.width=144;
                            NGUIFix26To35.SetUILabelOverflow(label, "ResizeHeight");
								task.nameLabel=label;
							}
							else{
							task.nameLabel=taskView.AddLabel(missonObj, "missionname", string.Empty, mission.GetAttribute("name"), Color.white, new Vector3(0, -50, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
							}
                            impl.Unity_Ex.AddBoxCollider(missonObj, Vector3.zero, new Vector3(70f, 70f, 1), eventDispatcher);
                            tab.text = mission.GetAttribute("name");
                            task.taskObj = missonObj;
                        }
                        else//支线任务
                        {
                            GameObject minormissonObj;
                            if (task.status == 2)
                            {
                                minormissonObj = taskView.AddSprite(taskListPanel_minor.gameObject, "mission_0_" + missonId.ToString("x2") + "_" + task.id.ToString("x8"), Vector3.zero, Vector3.one);
                            }
                            else
                            {
                                minormissonObj = taskView.AddSprite(taskListPanel_minor.gameObject, "mission_1_" + missonId.ToString("x2") + "_" + task.id.ToString("x8"), Vector3.zero, Vector3.one);
                            }
                            taskView.AddImage(minormissonObj, "missionicon", "missionAtlas", "missonicon_" + task.iconId, Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							if(Configration.isEngVerBuilding){
							
							UILabel label=taskView.AddLabel(minormissonObj, "missionname", string.Empty, mission.GetAttribute("name"), Color.white, new Vector3(0, -50, -1), Vector3.one * 15f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
							label.width=144;
                            NGUIFix26To35.SetUILabelOverflow(label, "ResizeHeight");
								task.nameLabel=label;
							}
							else{
							task.nameLabel=taskView.AddLabel(minormissonObj, "missionname", string.Empty, mission.GetAttribute("name"), Color.white, new Vector3(0, -50, -1), Vector3.one * 15f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
							}
                            impl.Unity_Ex.AddBoxCollider(minormissonObj, Vector3.zero, new Vector3(70f, 70f, 1), eventDispatcher);
                            // Only side-task rows get UIDragScrollView, since only the side list
                            // sits in a scroll panel.
                            minormissonObj.AddComponent<UIDragScrollView>();
                            task.taskObj = minormissonObj;
                        }
					}
                    // Both lists are repositioned after all rows exist, the side grid at a 70-unit
                    // offset.
                    NGUIFix26To35.SetGridPositon(taskListDragPanel, taskGrid_minor, new Vector3(0, 70, 0));
                    NGUIFix26To35.SetRepositionClipping(taskListPanel_main.GetComponent<UIScrollView>());
					// The last main-line task is selected and its details are asked for, so the
					// panel fills once subtype 2 arrives.
					selectedTask = tasks[selectCount];
                    Message taskMes1 = new Message(16, 2);
                    taskMes1.writeInt(selectedTask.id);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = taskMes1;
                    selectMisson(selectedTask.taskObj);
					// At guide step 6, only the dialog's own collider and the goto button stay
					// clickable, and the guide mediator opens. At step 8, only the dialog and the
					// finish button stay clickable, and the ring and arrow are rebuilt as in
					// changeGuideStep.
					if (gameStatus.NewbieGuideStep == 6)
					{
						BoxCollider[] collider = Missondialogg.gameObject.GetComponentsInChildren<BoxCollider>();
						foreach (BoxCollider e in collider)
						{
							e.enabled = false;
						}
						Missondialogg.gameObject.GetComponent<BoxCollider>().enabled = true;
						butGotoButton.GetComponent<BoxCollider>().enabled = true;
						SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
					}
                    else if (gameStatus.NewbieGuideStep == 8)
                    {
                        BoxCollider[] collider2 = Missondialogg.gameObject.GetComponentsInChildren<BoxCollider>();
                        foreach (BoxCollider e in collider2)
                        {
                            e.enabled = false;
                        }
                        Missondialogg.gameObject.GetComponent<BoxCollider>().enabled = true;
                        butFinishButton.GetComponent<BoxCollider>().enabled = true;
                        if (arrowFsa != null)
                        {
                            GameObject.Destroy(arrowFsa.gameObject);
                        }
                        if (ringg != null)
                        {
                            ringtype = 0;
                            GameObject.Destroy(ringg);
                        }
                        ringg = taskView.AddSprite(Missondialogg.gameObject, "ringg", new Vector3(298, -136, -9), Vector3.one);
                        taskView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                        addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, .8F, Vector3.one * .6f, new Color32(255, 255, 255, 150));
                        startTween(true);
                        ringtype = 1;
                        arrowFsa = taskView.AddAnimation(Missondialogg.gameObject, "arrowAnim", new Vector3(310, -105F, -20), Vector3.one, "npcAtlas", "arrowgogo", true);
                        arrowFsa.SetFps(5f);
                        arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
                    }

					break;
				case 2:
					// Condition text is read only when a task is selected. A pending tempb from a
					// finish request turns this reply into a request for a fresh list before the
					// details are shown.
					if (selectedTask != null)
					{
						selectedTask.conditionString = dis.readString();
						if (tempb)
						{
							Message taskMes3 = new Message(16, 1);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = taskMes3;
							tempb = false;
						}
						ShowTaskInfo(selectedTask);
									
					}
					break;
			}
		}
		/// <summary>
		/// One task as read from a list reply, plus its config data and the row objects built for
		/// it. Throughout this class a status of 2 marks a finished task.
		/// </summary>
		private class Task
		{
			public int id;
			public int configId;
			public int iconId;
			public byte status;
			public string name;
			public string conditionString;
			public string info;
			public string jumpParams;
			public string requiredLevel;
			public UILabel nameLabel;
			public GameObject taskObj;
			public GameObject selectObj;
		}
		#endregion
	}
}
