/*
 * Drives the arena lobby screen: it shows the player's arena tier, match stars, lobby reports and
 * both line-ups, and sends arena requests over the socket. OnRegister gets the shared game-status
 * and player-info objects, and OnInitializeViewCompleted binds widgets and asks the server for
 * arena info and lobby reports. Server replies come back as byte notifications that processFight
 * routes by sub-command. A match reply raises CHANGEROOMMSG, which builds the player's line-up and
 * starts a label tween. When that tween ends, OnObjectTweenOver shows the opponent and the fight
 * buttons. Button clicks and dialog results send further requests or switch to other screens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using System.Xml;
using UnityEngine;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.Net;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.ui;

namespace Assets.valdaren.Spartacus.View
{
	
	/// <summary>
	/// NewFightRoomMediator 竞技场开始界面的中介类
	/// </summary>
	internal class NewFightRoomMediator : ValdarenMediator
	{
		/// <summary>
		/// MEDIATOR_NAME 提供给发送类进行通知的关键字，当一个发送类的实例changepane时，进行该常量做参数
		/// </summary>
		public const string MEDIATOR_NAME = "MEDIATOR_NewFightRoomMediator";
		/// <summary>
		/// CHANGEROOMMSG 收到对手数据后切换界面的通知名
		/// </summary>
		public const string CHANGEROOMMSG = "CHANGEROOMMSG";
		
		// gamestatus和myinfo是从这层框架里得到的数据
		private GameStatusVO gamestatus;
		/// <summary>
		/// Both objects come from proxies in OnRegister and are read by nearly every method, so
		/// nothing here works before registration.
		/// </summary>
		private MyInfoVo myInfo;
		
		// 所需要的页面
		private NewFightRoomView newFightRoomView;
		
		
		// newFightRoomView本身的游戏对象
		private GameObject newFightRoom;
		
		
		/// <summary>
		/// 双方英雄列表
		/// </summary>
		private GameObject myFightList, otherFightList;	
		
		/// <summary>
		/// 竞技赛族竞赛的提示
		/// </summary>
		private GameObject roomInfog, otherInfog, numMsgg, starMsgg,allMsgg,msgListg;
		
		/// <summary>
		/// maxFightLabel shows the remaining challenge count; fightNumLabel shows tier progress as
		/// "score/100".
		/// </summary>
		private UILabel maxFightLabel, fightNumLabel;
		
		// 五个竞技赛的显示label
		private UILabel[] showLabel=new UILabel[5];
		
		/// <summary>
		/// fightIcon's sprite comes from FightLevel/5 and fightNumIcon's from FightLevel%5, both
		/// set in setFightMenu.
		/// </summary>
		private UISprite fightIcon, fightNumIcon;			//级别图标
		
		// 五个竞技赛的状态图
		private UISprite[] starUI=new UISprite[5];

		// 返回竞技场主界面
		private UIImageButton closeButton;
		// 竞技赛前往战斗按钮
		private UIImageButton toFighting,toHoly;
		
		/// <summary>
		/// Only labMoney, labGold and levelLabel are bound in OnInitializeViewCompleted.
		/// </summary>
		private UILabel labMoney, labGold, labSoul, levelLabel;		// 钞票，元宝，魂晶，等级


		/// <summary>
		/// 用于误点阻止
		/// </summary>
		private GameObject NewFightRoom;
		/// <summary>
		/// 开始战斗按钮
		/// </summary>
		private UIImageButton ok_fightbut,refresh_fightbut;
		/// <summary>
		/// 黄光扩散背景
		/// </summary>
		private UISprite fightbutbg;
		/// <summary>
		/// 黄光扩散背景中
		/// </summary>
		private bool tweenfightbutbg = true;
		
		private static Dictionary<String, int> lc = null;
		private static Dictionary<String, int> ld = null;
		private static Dictionary<String, int> le = null;
		
		/// <summary>
		/// Scroll view and grid for the lobby report rows that showMsg adds under msgListg.
		/// </summary>
		private UIScrollView msgDragPanel;
		private UIGrid msgGrid;
		
		// 消息读取流
		private DataInputStream dis = new DataInputStream();
		
		// 五场竞技赛的结果    0负   1胜   2未打
		private int[] fightdatanum = new int[5];
		
		// 前往圣石界面时选中的士兵
		private int selectedsid;
		
		// 竞技场各阶段的名称
		private string[] fightlevel = new string[]{
			Common.getLocaleString("cs_NewArenaRankMediator_64_0"), Common.getLocaleString("cs_NewArenaRankMediator_64_0"), Common.getLocaleString("cs_NewArenaRankMediator_64_0"), Common.getLocaleString("cs_NewArenaRankMediator_64_0"), Common.getLocaleString("cs_NewArenaRankMediator_64_0"),
			Common.getLocaleString("cs_NewArenaRankMediator_64_1"), Common.getLocaleString("cs_NewArenaRankMediator_64_1"), Common.getLocaleString("cs_NewArenaRankMediator_64_1"), Common.getLocaleString("cs_NewArenaRankMediator_64_1"), Common.getLocaleString("cs_NewArenaRankMediator_64_1"),
			Common.getLocaleString("cs_NewArenaRankMediator_64_2"), Common.getLocaleString("cs_NewArenaRankMediator_64_2"), Common.getLocaleString("cs_NewArenaRankMediator_64_2"), Common.getLocaleString("cs_NewArenaRankMediator_64_2"), Common.getLocaleString("cs_NewArenaRankMediator_64_2"),
			Common.getLocaleString("cs_NewArenaRankMediator_64_3"), Common.getLocaleString("cs_NewArenaRankMediator_64_3"), Common.getLocaleString("cs_NewArenaRankMediator_64_3"), Common.getLocaleString("cs_NewArenaRankMediator_64_3"), Common.getLocaleString("cs_NewArenaRankMediator_64_3"),
			Common.getLocaleString("cs_NewArenaRankMediator_64_4"), Common.getLocaleString("cs_NewArenaRankMediator_64_4"), Common.getLocaleString("cs_NewArenaRankMediator_64_4"), Common.getLocaleString("cs_NewArenaRankMediator_64_4"), Common.getLocaleString("cs_NewArenaRankMediator_64_4"),
			Common.getLocaleString("cs_NewArenaRankMediator_64_5")};
		
	
		
		#region 为界面赋值的参数

		/// <summary>
		/// roomtype 房间类型
		/// </summary>
		private byte roomtype;
		/// <summary>
		/// myinitobj 我的界面初始化对象，用作删除初始化
		/// </summary>
		private GameObject myinitobj;
		/// <summary>
		/// combatnum 敌方战斗力
		/// </summary>
		private Int32 combatnum;
		/// <summary>
		/// otherinitobj 他人界面初始化对象，用作删除初始化
		/// </summary>
		private GameObject otherinitobj;
		/// <summary>
		/// showTips 显示的战报提示语
		/// </summary>
		private string[] showTips;
		/// <summary>
		/// 提示类型Id
		/// </summary>
		private Byte[] tipsType;
		/// <summary>
		/// tipsNum 输出tips类型对应的数量
		/// </summary>
		private int[] tipsNum;
		
		/// <summary>
		/// name  战报提示语的第二字段值
		/// </summary>
		private string[] tipsName;
		
		/// <summary>
		/// 新手引导的导航箭头动画
		/// </summary>
		private FSpriteAnimation arrowFsa;
		
		/// <summary>
		/// Guide highlight ring: ringtype says which way its pulse goes, and the "ringg" branch of
		/// OnObjectTweenOver flips it after each tween.
		/// </summary>
		private GameObject ringg;
		/// <summary>
		/// 环状图的类型    0无   1放大中   2缩小中
		/// </summary>
		private byte ringtype=0;
		
		// 竞技场排名
		private Int32 enemyRank;
		// 竞技场积分
		private Int32 enemyScore;
		// 敌方玩家角色名字
		private String enemyName;
		// 敌方等级
		private Byte enemyLevel;
		// 敌方角色头像
		private Byte enemyHead;
		// 对战人员列表 
		private List<SoldierData> enemys=new List<SoldierData>();
		
		// 是否有可以领取的竞技赛奖励 
		private bool isGetReward=false;
		#endregion
		
		/// <summary>
		/// 对战人员列表
		/// </summary>
		public List<SoldierData> Players
		{
			// This is the same list that readEnemyInfo clears and refills, so a list assigned here
			// is changed by the next match or fight reply.
			get { return enemys; }
			set { enemys = value; }
		}

		#region 初始化界面
		/// <summary>
		/// Builds a new GameObject that holds the NewFightRoomView component and passes it to the
		/// base mediator under the same name as MEDIATOR_NAME.
		/// </summary>
		public NewFightRoomMediator () : base("MEDIATOR_NewFightRoomMediator", new GameObject("NewFightRoomView").AddComponent<NewFightRoomView>(), false)
		{
			
		}

		/// <summary>
		/// Shows the loading screen first; OnInitializeViewCompleted hides it again as its last
		/// step.
		/// </summary>
		public override void OnRegister ()
		{
			SendNotification("MEDIATOR_NAME_SHOW_LOADING");
			base.OnRegister ();
			// gamestatus and myInfo must be set here, before view init, because
			// OnInitializeViewCompleted reads gamestatus.NpcType and the MYINFO_CHANGED handler
			// reads myInfo.
			gamestatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;			
			myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;					
		}
		
		public override void OnRemove ()
		{
			base.OnRemove ();
		}

		/// <summary>
		/// The arena socket header, player-info changes, guide changes and this mediator's own
		/// CHANGEROOMMSG are all routed to HandleNotification.
		/// </summary>
		public override IList<string> ListNotificationInterests ()
		{
			IList<string> _NotificationInterests = new List<string>();
			_NotificationInterests.Add(Assets.valdaren.Spartacus.impl.MSG_Define.MSG_HEADER_NAME[10]);
			_NotificationInterests.Add("NOTIFICATION_MYINFO_CHANGED");
			_NotificationInterests.Add("NOTIFICATION_GUIDE_CHANGED");
			_NotificationInterests.Add(CHANGEROOMMSG);
			return _NotificationInterests;
		}
		
		public override void OnInitializeViewCompleted (ValdarenView valdarenView)
		{
			base.OnInitializeViewCompleted (valdarenView);
			newFightRoomView = ViewComponent as NewFightRoomView;
			
			// NewFightRoom and newFightRoom point to the same pane; the guide code uses
			// NewFightRoom as the parent for rings, arrows and the collider search.
			NewFightRoom = newFightRoomView.getPane("NewFightRoomView").gameObject;
			/***用于显示钞票*/			
			labMoney = newFightRoomView.getLabel("labMoney");
			labGold = newFightRoomView.getLabel("labGold");
			
			/***返回竞技场主界面*/
			closeButton = newFightRoomView.getImageButton("closeButton");
			/***开始战斗按钮*/
			toFighting = newFightRoomView.getImageButton("toFighting");
			ok_fightbut=newFightRoomView.getImageButton("ok_fightbut");
			refresh_fightbut=newFightRoomView.getImageButton("refresh_fightbut");
			fightbutbg = newFightRoomView.getImage("fightbutbg");
			toHoly =newFightRoomView.getImageButton("toHoly");
			levelLabel = newFightRoomView.getLabel("levelLabel");
			
			
			
			newFightRoom= newFightRoomView.getPane("NewFightRoomView").gameObject;
			myFightList=newFightRoomView.getSprite("myFightList");
			otherFightList=newFightRoomView.getSprite("otherFightList");
			roomInfog=newFightRoomView.getSprite("roomInfo");
			otherInfog=newFightRoomView.getSprite("otherInfo");
			numMsgg=newFightRoomView.getSprite("numMsg");
			starMsgg=newFightRoomView.getSprite("starMsg");
			allMsgg=newFightRoomView.getSprite("allMsg");
			maxFightLabel=newFightRoomView.getLabel("maxFightLabel");
			fightNumLabel=newFightRoomView.getLabel("fightNumLabel");
			// Five labels and five stars, named with suffixes 0 to 4, match the five entries of
			// fightdatanum.
			for(int i=0;i<5;i++)
			{
				showLabel[i]=newFightRoomView.getLabel("showLabel_"+i);
			}
			fightIcon = newFightRoomView.getImage("icon");              //级别图标
			fightNumIcon = newFightRoomView.getImage("iconnum");        //级别数量图标
			for(int i=0;i<5;i++)
			{
				starUI[i]=newFightRoomView.getImage("star_"+i);
			}
			
			msgListg=newFightRoomView.getPane("msgList").gameObject;
			// Report rows stack vertically in 700 by 25 cells, and dragging is switched off while
			// every row fits in the clip area.
			msgDragPanel = msgListg.GetComponent<UIScrollView>();
			newFightRoomView.getPane("msgList").clipSoftness=new Vector2(1f,5f);
			msgDragPanel.disableDragIfFits = true;
			msgGrid=msgListg.AddComponent<UIGrid>();
			msgGrid.cellWidth=700;
			msgGrid.cellHeight=25;
			msgGrid.arrangement=UIGrid.Arrangement.Vertical;
			
			//刷新钞票和元宝的显示
			SendNotification("NOTIFICATION_MYINFO_CHANGED");
		
			// Asks for arena info (sub-command 1) and then lobby reports (sub-command 8); each
			// request goes out when it is assigned to the socket proxy's Data. The replies reach
			// processFight cases 1 and 8.
			Message socketMessage = new Message(10, 1);
			Facade.RetrieveProxy("PROXY_SocketProxy").Data = socketMessage;
			
			Message getMsg = new Message(10, 8);		//获取大厅消息
			Facade.RetrieveProxy("PROXY_SocketProxy").Data = getMsg;
			
			// For guide step 6, the NPC guide window opens on top of this screen.
			if(gamestatus.NpcType == 6)
			{
				SendNotification("CMD_PopupMenuCommand",typeof(NpcGuideMediator));
			}
			SendNotification("MEDIATOR_NAME_HIDE_LOADING");
		}
		
		
		/// <summary>
		/// setFightMenu 中部左侧关卡设置
		/// </summary>
		private void setFightMenu()
		{
			maxFightLabel.text = Common.getLocaleString("cs_NewFightRoomMediator_110_0")+gamestatus.FightNum;
			
#region 名次显示
			// FightLevel runs 0 to 25: tier is level/5 and sub-rank is level%5. For level 12, the
			// icon is "fighticon_2" and the digit is "fightnum_0_2", white because the tier is 2.
			// Level 25 has only the tier icon.
			if(gamestatus.FightLevel != 25)
			{
				fightIcon.spriteName = "fighticon_"+gamestatus.FightLevel/5;
				fightIcon.MakePixelPerfect();

				if(gamestatus.FightLevel/5 == 0 || gamestatus.FightLevel/5 == 2){				//平民和骑士用白色数字
					fightNumIcon.spriteName = "fightnum_"+0+"_"+gamestatus.FightLevel%5;
				}else{																			//士兵和领主用金色数字
					fightNumIcon.spriteName = "fightnum_"+1+"_"+gamestatus.FightLevel%5;
				}
				fightNumIcon.MakePixelPerfect();
			}else{
				fightIcon.spriteName = "fighticon_"+gamestatus.FightLevel/5;
				fightIcon.MakePixelPerfect();
			}
#endregion
			
			Debug.LogWarning("gamestatus.Matchresult="+gamestatus.Matchresult);
			// With Matchtimes above zero, the five-star result row shows: entry 2 hides the star,
			// 0 shows "losestar" and 1 shows "winstar".
			if(gamestatus.Matchtimes > 0)
			{
				Debug.LogWarning("starmsgg=@@");
				numMsgg.SetActive(false);
				starMsgg.SetActive(true);
				for(Int32 i=0;i<fightdatanum.Length;i++)				//战斗结果标识
				{
					if(fightdatanum[i]==2){
						starUI[i].enabled=false;
					}else if(fightdatanum[i]==0){
						starUI[i].spriteName="losestar";
					}else if(fightdatanum[i]==1){
						starUI[i].spriteName="winstar";
					}
						
				}

			}else if(gamestatus.Matchtimes == 0){            //打竞技赛，但还没有开始竞技
				numMsgg.SetActive(true);
				starMsgg.SetActive(false);
				// At the top level the bar is full and shows a fixed yellow text. Otherwise
				// progress is score minus level*100; for example, score 1250 at level 12 gives
				// "50/100" and a fill of 0.5.
				if(gamestatus.FightLevel == 25){
					fightNumLabel.text=Common.getLocaleString("cs_NewFightRoomMediator_175_0");
					fightNumLabel.color=Color.yellow;
					newFightRoomView.getImage("rate").fillAmount = 1f;
				}else{
					fightNumLabel.text=gamestatus.FightScore - gamestatus.FightLevel*100 +"/100";
					newFightRoomView.getImage("rate").fillAmount = (gamestatus.FightScore - gamestatus.FightLevel*100)/100f;
				}
			}
		}
		#endregion
		
		#region 消息写入界面函数
		
		//我方阵容的界面布局
		private void MyInit()
		{
			if(myinitobj!=null)
			{
				GameObject.Destroy(myinitobj);
			}
			myFightList.SetActive(true);
			myinitobj=newFightRoomView.AddSprite(myFightList,"allhero",Vector3.zero,Vector3.one);
			Int32 i=0;
			
			GameObject heroobj=newFightRoomView.AddSprite(myinitobj,"hero",new Vector3(-270,7,-1),Vector3.one);
			newFightRoomView.AddImage(heroobj,"headicon","mystatusAtlas","headicon_"+myInfo.Head,new Vector3(0,0,-1), new Vector3(90,90,1), 
				UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
			newFightRoomView.AddImage(heroobj,"levelrect","mystatusAtlas","levelrect",new Vector3(40,40,-1), Vector3.one, 
				UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
			
			newFightRoomView.AddLabel(heroobj,"level",string.Empty,myInfo.Level+string.Empty,Color.white,new Vector3(40, 37, -5),
				Vector3.one*16,UILabel.Effect.Outline, UIWidget.Pivot.Center);
			newFightRoomView.AddLabel(heroobj,"name", string.Empty,myInfo.Nickname, Color.white,new  Vector3(0,-63,-1),
				Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
			
			int n=0;
			// Only soldiers flagged isFighting are drawn, at x = -120 + n*120 (-120, 0, 120 for
			// three). Their combat values add up in i, which the "combat" label shows. starLV must
			// be at least 1 because it indexes soldierNameColor and names the background sprite.
			foreach(KeyValuePair<int,SoldierData> mysolObj in myInfo.Soldiers)
			{
				SoldierData soldierdata = (SoldierData)myInfo.Soldiers[mysolObj.Key];
				Debug.Log("soldier.Key ="+mysolObj.Key);	
				if(soldierdata.isFighting)
				{
					i+=Configration.getCombatNum(soldierdata);				//累计出战士兵的战斗力
					GameObject soldetlsitobj=newFightRoomView.AddSprite(myinitobj,"soldierList",new Vector3(-120+n*120,0,-1),Vector3.one);
					newFightRoomView.AddImage(soldetlsitobj,"soldierbg","soldierAtlas","soldierbg_"+ (soldierdata.starLV - 1), 
						new Vector3(0,-4,-1), new Vector3(89, 88, 1), UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					UISprite s = newFightRoomView.AddImage(soldetlsitobj,"soldiericon","soldierAtlas","herohead_"+soldierdata.heroface,new 
							Vector3(0,-35,-1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Bottom, UISprite.FillDirection.Horizontal);
					s.transform.localScale *= 0.8f;
					newFightRoomView.AddLabel(soldetlsitobj,"soldierLevel",string.Empty,"Lv "+soldierdata.level,Color.white,new Vector3(0,-57,-1),
						Vector3.one*16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
					newFightRoomView.AddLabel(soldetlsitobj,"soldierName",string.Empty,soldierdata.name,Configration.soldierNameColor[soldierdata.starLV - 1],
						new Vector3(0,52,-1),Vector3.one*16,UILabel.Effect.Outline, UIWidget.Pivot.Center);
					n++;
				}
				
			}
			newFightRoomView.AddLabel(myinitobj,"combat",string.Empty,Common.getLocaleString("cs_NewFightRoomMediator_188_0")+i,Color.white,
				new  Vector3(-270,-95,-1),	Vector3.one*17, UILabel.Effect.Outline, UIWidget.Pivot.Center);
		}
		
		//对手阵容的界面布局
		private void OtherInit()
		{
			if(otherinitobj!=null)		//清除原来的布局
			{
				GameObject.Destroy(otherinitobj);
			}
			
			otherFightList.SetActive(true);
			otherinitobj=newFightRoomView.AddSprite(otherFightList,"allhero",Vector3.zero,Vector3.one);
			GameObject heroobj=newFightRoomView.AddSprite(otherinitobj,"hero",new Vector3(270,7,0),Vector3.one);
			newFightRoomView.AddImage(heroobj,"headicon","mystatusAtlas","headicon_"+enemyHead,new Vector3(0,0,-1),
				new Vector3(90,90,1),UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
			newFightRoomView.AddImage(heroobj,"levelrect","mystatusAtlas","levelrect",new Vector3(40,40,-1),
				Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
			
			newFightRoomView.AddLabel(heroobj,"level",string.Empty,enemyLevel+string.Empty,Color.white,new Vector3(40, 37, -5),
				Vector3.one*16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
			newFightRoomView.AddLabel(heroobj,"name",string.Empty,enemyName,Color.white,new Vector3(0,-63,-1),Vector3.one*16,
				UILabel.Effect.Outline, UIWidget.Pivot.Center);
			
			int n=0;
			// Each enemy only has hero id, level and breakthrough from the server. The hero config
			// fills in face, star and name when a matching Hero node exists, and slots mirror the
			// player's at x = 120 - n*120.
			foreach(SoldierData enemysoldierObj in enemys)
			{
				SoldierData soldierdata=(SoldierData) enemysoldierObj; 
				XmlElement heroElement = (XmlElement)Configration.heroConfig.SelectSingleNode("Hero[@id='"+soldierdata.hero+"']");
				if(heroElement != null)
				{				
					soldierdata.heroface = Int16.Parse(heroElement.GetAttribute("face"));
					Debug.Log("face ="+soldierdata.heroface);
					soldierdata.starLV = Byte.Parse(heroElement.GetAttribute("star"));
					Debug.Log("face ="+soldierdata.starLV);
					soldierdata.name = heroElement.GetAttribute("name");
					Debug.Log("face ="+soldierdata.name);
				}
				GameObject soldetlsitobj=newFightRoomView.AddSprite(otherinitobj,"soldierList",new Vector3(120-n*120,0,-1),Vector3.one);
				newFightRoomView.AddImage(soldetlsitobj,"soldierbg","soldierAtlas","soldierbg_"+ (soldierdata.starLV - 1), 
					new Vector3(0,-4,-1),new Vector3(89, 88, 1),UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				UISprite ss = newFightRoomView.AddImage(soldetlsitobj,"soldiericon","soldierAtlas","herohead_"+soldierdata.heroface, 
					new Vector3(0,-35,-1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Bottom, UISprite.FillDirection.Horizontal);
				ss.transform.localScale *= 0.8f;
				newFightRoomView.AddLabel(soldetlsitobj,"soldierLevel", string.Empty,"Lv "+soldierdata.level,Color.white,new Vector3(0,-57,-1),
					Vector3.one*16,UILabel.Effect.Outline, UIWidget.Pivot.Center);
				newFightRoomView.AddLabel(soldetlsitobj,"soldierName",string.Empty, soldierdata.name,Configration.soldierNameColor[soldierdata.starLV - 1],
					new Vector3(0,52,-1),Vector3.one*16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
				n++;
			}
			// combatnum is the power value the server sent at the end of the enemy block, not a
			// sum worked out here.
			newFightRoomView.AddLabel(otherinitobj,"combat",string.Empty,Common.getLocaleString("cs_NewFightRoomMediator_230_0")+combatnum,Color.white, 
				new Vector3(270,90,-1),Vector3.one*17, UILabel.Effect.Outline, UIWidget.Pivot.Center);
		}
		#endregion
		#region 探测消息出现时的处理

		/// <summary>
		/// The buffer is set to the body at offset 1 for every notification; processFight sets the
		/// same again before reading the sub-command.
		/// </summary>
		public override void HandleNotification (INotification notification)
		{	
			
			dis.setBuffer(notification.Body as byte[]);  
			dis.setPosition(1);
			base.HandleNotification (notification);	
			switch(notification.Name)    
			{
				case "MSG_FIGHTFIELD":         
					processFight(notification.Body as byte[]);
					break;
				case "NOTIFICATION_MYINFO_CHANGED":     
		  			labMoney.text = string.Empty + myInfo.Money;
					labGold.text = string.Empty + myInfo.Gold;
					break;
			
				// Sent by processFight after a successful match. It hides the info panels, builds
				// the player's line-up and tweens showLabel_3. That tween's end in
				// OnObjectTweenOver shows the fight buttons and the opponent, so this order sets
				// the reveal.
				case CHANGEROOMMSG:
					roomInfog.SetActive(false);
					otherInfog.SetActive(false);
		   			MyInit();
	      			showLabel[0].gameObject.SetActive(true);
	      			showLabel[1].gameObject.SetActive(true);
		   			addTween(ValdarenMediator.TweenType.Position,showLabel[3].gameObject,UITweener.Method.EaseInOut,2f,Vector3.zero);
					startTween(true);
					break;
				// Guide mode: every BoxCollider under the screen is switched off, and the old ring
				// and arrow are removed. Then one button (toHoly on the first arena fight,
				// otherwise toFighting) gets isEnabled again, and a new pulsing ring and arrow are
				// placed. NewBuildOpenStep is set to 3 or 2 to match.
				case "NOTIFICATION_GUIDE_CHANGED":
				{
					BoxCollider[] bc = NewFightRoom.GetComponentsInChildren<BoxCollider>();
					for(int i=0;i<bc.Length;i++){
						bc[i].enabled = false;
					}
					if(arrowFsa!=null)
					{
						GameObject.Destroy(arrowFsa.gameObject);
					}
					if(ringg!=null)
					{
						this.ringtype=0;
						GameObject.Destroy(ringg);
					}
					
					closeButton.isEnabled = false;					
					
					if(this.gamestatus.Firstarenafight)
					{
						this.gamestatus.NewBuildOpenStep = 3;
						toHoly.isEnabled = true;
						//镂空出次数
						ringg = newFightRoomView.AddSprite(NewFightRoom,"ringg",new Vector3(270,150,-29),Vector3.one);
						newFightRoomView.AddImage(ringg,"ringui","npcAtlas","ringrect",Vector3.zero,Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						// Starting the ring at 0.6 scale with ringtype 1 lets the "ringg"
						// tween-end branch keep it pulsing between 0.6 and 1.2.
						addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*0.6f,new Color32(255, 255, 255, 150));
						startTween(true);
						ringtype=1;
						arrowFsa = newFightRoomView.AddAnimation(NewFightRoom,"arrowAnim",new Vector3(310, 200, -30),Vector3.one,"npcAtlas","arrowgogo",true);
						arrowFsa.SetFps(5.0f);
						arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;	
					}
					else
					{
						this.gamestatus.NewBuildOpenStep = 2;
						toFighting.isEnabled = true;
						//镂空开始战
						ringg = newFightRoomView.AddSprite(NewFightRoom,"ringg",new Vector3(120,-130,-29),Vector3.one);
						newFightRoomView.AddImage(ringg,"ringui","npcAtlas","ringrect",Vector3.zero,Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*0.6f,new Color32(255, 255, 255, 150));
						startTween(true);
						ringtype=1;
						arrowFsa = newFightRoomView.AddAnimation(NewFightRoom,"arrowAnim",new Vector3(160, -50, -30),Vector3.one,"npcAtlas","arrowgogo",true);
						arrowFsa.SetFps(5.0f);
						arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;	
					}
					break;
				}
			}
			
		}

		/// <summary>
		/// OnObjectTweenOver   开始战斗页面
		/// </summary>
		/// <param name="obj">Object.</param>
		public override void OnObjectTweenOver (GameObject obj)
		{
			base.OnObjectTweenOver(obj);
			switch(obj.name)
			{
				case "showLabel_3":
					//"开始战斗"图片
					showLabel[0].gameObject.SetActive(false);
					showLabel[1].gameObject.SetActive(false);
					fightbutbg.gameObject.SetActive(true);
					fightbutbg.color = new Color(255,255,0);
					addColorTween(fightbutbg.gameObject,UITweener.Method.EaseInOut,0.6f,new Color32(255, 255, 0, 100));
					startTween(true);
					tweenfightbutbg = true;
					//开始战斗
					
					ok_fightbut.gameObject.SetActive(true);
				    refresh_fightbut.gameObject.SetActive(true);
					// In guide step 6 the refresh button is disabled, and the ring and arrow move
					// to the start-fight button. The old ones are destroyed first so only one ring
					// is ever tweened.
					if(gamestatus.NpcType == 6)
					{

						if(arrowFsa!=null)
						{
							GameObject.Destroy(arrowFsa.gameObject);
						}
						
						if(ringg!=null)
						{
							this.ringtype = 0;
							GameObject.Destroy(ringg);
						}
						
						refresh_fightbut.isEnabled = false;
						ringg = newFightRoomView.AddSprite(NewFightRoom,"ringg",new Vector3(-90,10,-29),Vector3.one);
						newFightRoomView.AddImage(ringg,"ringui","npcAtlas","ringrect",Vector3.zero,Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*0.6f,new Color32(255, 255, 255, 150));
						startTween(true);
						ringtype=1;
						arrowFsa = newFightRoomView.AddAnimation(NewFightRoom,"arrowAnim",new Vector3(-30, 75, -30),Vector3.one,"npcAtlas","arrowgogo",true);
						arrowFsa.SetFps(5.0f);
						arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
					}
					OtherInit();
					break;
				// Alpha swings between 100 and 255 every 0.6 seconds, because each end starts the
				// opposite tween and flips the flag.
				case "fightbutbg":
					if(tweenfightbutbg)
					{
						tweenfightbutbg = false;
						addColorTween(fightbutbg.gameObject,UITweener.Method.EaseInOut,0.6f,new Color32(255, 255, 0, 255));
						startTween(true);
					}
					else
					{
						tweenfightbutbg = true;
						addColorTween(fightbutbg.gameObject,UITweener.Method.EaseInOut,0.6f,new Color32(255, 255, 0, 100));
						startTween(true);
					}
					break;
				case "ringg":
					// ringtype 0 (set whenever the ring is destroyed) stops the loop; 1 grows the
					// ring to 1.2 at full alpha, and 2 shrinks it back to 0.6 at alpha 150.
					if(ringg!=null)
					{
						if(ringtype==1)
						{
							addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*1.2f,new Color32(255, 255, 255, 255));
							startTween(true);
							ringtype=2;
						}
						else if(ringtype==2)
						{
							addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*0.6f,new Color32(255, 255, 255, 150));
							startTween(true);
							ringtype=1;
						}
					}
					break;
			}
		}
		
		/// <summary>
		/// showMsg 把战报信息写入界面
		/// </summary>
		private void showMsg()
		{
			for(int i = 0;i<tipsName.Length;i++)
			{	
				GameObject fig=newFightRoomView.AddSprite(msgListg,"tips_"+i,Vector3.zero,Vector3.one);
				// Types 62 and 63 fill both the {1} name and the {2} count placeholders, type 61
				// fills only {1}, and other types show the config text as it is.
				string tips = Configration.getString(tipsType[i]);
				if(tipsType[i] == 62 || tipsType[i] == 63){
					tips = tips.Replace("{1}",tipsName[i]);
					tips = tips.Replace("{2}",tipsNum[i]+"");
				}else if(tipsType[i]==61){
					tips = tips.Replace("{1}",tipsName[i]);
				}
				newFightRoomView.AddLabel(fig,"tipsLabel",string.Empty,tips,Color.white,new Vector3(0,0,-1),Vector3.one*16,UILabel.Effect.Shadow, UIWidget.Pivot.Left);
				newFightRoomView.AddBoxCollider(fig,new Vector3(170,0,-1),new Vector3(380, 25, 1));
				fig.AddComponent<UIDragScrollView>();
			}

			NGUIFix26To35.SetGridPositon(msgDragPanel,msgGrid,new Vector3(-210f,77f,-1f));
		}
		
		/// <summary>
		/// OnDialogResult 对话框的选择结果
		/// </summary>
		public override void OnDialogResult (string result)
		{
			base.OnDialogResult(result);
			// The result strings are the okResult values given to showOptionDialog ("addok",
			// "fight", "tovip") and its fixed "cancel" button.
			if(result.Equals("addok"))
			{
				Message addMsg = new Message(10, 6);		//购买挑战次数
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = addMsg;
			}
			else if(result.Equals("fight"))
			{
				// A paid refresh hides the opponent and the fight buttons right away; a successful
				// reply 9 raises CHANGEROOMMSG again and rebuilds them. The true flag marks the
				// paid match, where toFighting sends false.
				otherFightList.SetActive(false);
				fightbutbg.gameObject.SetActive(false);
				ok_fightbut.gameObject.SetActive(false);
				refresh_fightbut.gameObject.SetActive(false);
				sendStatistical("addstatistical80");
				Message refreshMsg = new Message(10, 9);		//花元宝刷新对手
				refreshMsg.writeBool(true);
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = refreshMsg;
			}
			else if(result.Equals("tovip"))
			{
				Facade.RemoveMediator(MEDIATOR_NAME);
				gamestatus.IsVip = false;
				SendNotification("CMD_PopupMenuCommand",typeof(VipViewMediator));
			}
			else if(result.Equals("cancel"))
			{
				// Clears the flag the "addpower" click set, the same as the reply to sub-command 6
				// does.
				gamestatus.IsAddFightNum = false;
				sendStatistical("addstatistical69");
			}
		}
		
		/// <summary>
		/// processFight 处理竞技场的服务器消息
		/// </summary>
		private void processFight(byte[] data)
		{
			dis.setBuffer(data);
			dis.setPosition(1);
			switch(dis.readByte())
			{
				case 1:			//竞技场信息
				{
					gamestatus.FightRank = dis.readInt();
					gamestatus.FightNum = dis.readByte();
					gamestatus.FightScore = dis.readInt();
					gamestatus.FightLevel = dis.readByte();
					gamestatus.Matchtimes = dis.readByte();
					gamestatus.Matchresult = dis.readByte();
					Debug.Log("matchtimes ="+gamestatus.Matchtimes);
					// Only the first Matchtimes-1 stars take a win or loss from bit i of
					// Matchresult; the rest get 2 (not played). For example, Matchtimes 3 with
					// Matchresult 0b01 gives win, loss, then 2, 2, 2.
					for(int i=0;i<5;i++)
					{
						if(i < gamestatus.Matchtimes - 1)
						{
							fightdatanum[i] = (gamestatus.Matchresult & (1 << i)) != 0 ? 1 : 0;
						}
						else
						{
							fightdatanum[i] = 2;
						}
						Debug.LogWarning("fightdatanum["+i+"]="+fightdatanum[i]);
					}
					// This int is read and dropped so that the reward flag after it is read at the
					// right offset.
					dis.readInt();
					isGetReward = dis.readBool();
					// fightlevel holds 26 names, five per tier plus one for level 25. Below the
					// top a sub-rank 1 to 5 is added, so level 12 shows fightlevel[12] followed by
					// 3.
					if(gamestatus.FightLevel == 25)
					{
						levelLabel.text = fightlevel[gamestatus.FightLevel];
					}
					else
					{
						levelLabel.text = fightlevel[gamestatus.FightLevel] + (gamestatus.FightLevel%5+1);
					}
					Debug.Log("是否可以领取奖励 = "+isGetReward);
					Debug.Log("排名 ="+gamestatus.FightRank);
					Debug.Log("挑战次数 ="+gamestatus.FightNum);
					Debug.Log("积分 ="+gamestatus.FightScore);
					Debug.Log("竞技场阶段等级 ="+gamestatus.FightLevel);
					Debug.Log("是否竞技赛 ="+gamestatus.Matchtimes);
					setFightMenu();
					break;
				}
				case 6:			//购买挑战次数
				{
					// Only result 0 carries the new challenge count after the analytics events;
					// any other code shows an error tip. IsAddFightNum is cleared in both cases.
					int result = dis.readShort();
					if(result == 0)
					{
						sendStatistical("addstatistical68");
						Dictionary<string,string> consumeMoney = new Dictionary<string,string>();
						consumeMoney["每日消费金额"] = "50";
						consumeMoney["每日消费账号"] = gamestatus.Username;
						Umeng.Analytics.Event("ConsumeMoney", consumeMoney, 50);
						Umeng.GA.Buy("5005", 1, 50d);
						Dictionary<string,string> consumeUser = new Dictionary<string,string>();
						consumeUser["每日消费金额"] = "50";
						consumeUser["每日消费账号"] = gamestatus.Username;
						Umeng.Analytics.Event("ConsumeUser", consumeUser, 1);
						gamestatus.FightNum = dis.readByte();
						maxFightLabel.text = Common.getLocaleString("cs_NewFightRoomMediator_110_0")+gamestatus.FightNum;
					}
					else
					{
						showErrorTips(result);
					}
					gamestatus.IsAddFightNum = false;
					break;
				}
				case 9:			//匹配对手
				{
					// A successful match reply is followed by the enemy block that readEnemyInfo
					// parses. Raising CHANGEROOMMSG afterwards makes sure the line-up builders see
					// the new data.
					short result = dis.readShort();
					Debug.Log("result ="+result);
					if(result == 0)
					{
						readEnemyInfo();
						SendNotification(CHANGEROOMMSG);
					}
					else
					{
						showErrorTips(result);
					}
					break;
				}
				case 8:			//大厅战报
				{
					// The count is a single byte, so at most 255 report entries come in one reply.
					// The three arrays share indexes and are replaced on each reply.
					byte length = dis.readByte();
					Debug.Log("length ="+length);
					tipsName = new string[length];
					tipsType = new byte[length];
					tipsNum = new int[length];
					showTips = new string[length];
					for(int i=0;i<length;i++)
					{
						tipsName[i] = dis.readString();
						tipsType[i] = dis.readByte();
						tipsNum[i] = dis.readNumber();
						Debug.Log("tipsName["+i+"] ="+tipsName[i]);
						Debug.Log("tipsType["+i+"] ="+tipsType[i]);
						Debug.Log("tipsNum["+i+"] ="+tipsNum[i]);
					}
					showMsg();
					break;
				}
				case 4:			//领取竞技赛奖励
				{
					short result = dis.readShort();
					if(result == 0)
					{
						// The reward dialog names the tier the reward is for; level 25 gets no
						// sub-rank, the same as levelLabel. A non-zero result shows nothing.
						int level = dis.readByte();
						int count = dis.readByte();
						Debug.LogWarning("count="+count);
						List<ItemInfoVo> items = new List<ItemInfoVo>();
						for(int i=0;i<count;i++)
						{
							ItemInfoVo item = new ItemInfoVo();
							item.configId = dis.readShort();
							item.count = dis.readNumber();
							items.Add(item);
						}
						sendStatistical("addstatistical73");
						string content;
						if(level == 25)
						{
							content = Common.getLocaleString("cs_NewFightRoomMediator_492_1") + fightlevel[level] + Common.getLocaleString("cs_NewFightRoomMediator_492_2");
						}
						else
						{
							content = Common.getLocaleString("cs_NewFightRoomMediator_492_1") + fightlevel[level] + (level%5+1) + "\n" + Common.getLocaleString("cs_NewFightRoomMediator_492_2");
						}
						SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(ItemDialogMediator),
							new object[]{ItemDialogMediator.ItemDialog.MyItem, Common.getLocaleString("cs_NewFightRoomMediator_492_0"), content, items}));
					}
					break;
				}
				case 0:			//开始战斗
				{
					short result = dis.readShort();
					Debug.Log("result ="+result);
					// Same enemy block as the match reply. The block must be parsed before the
					// battle command runs so the enemy fields hold the opponent being fought.
					if(result == 0)
					{
						readEnemyInfo();
						SendNotification("Command_StartBattleCommand");
					}
					else
					{
						showErrorTips(result);
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// readEnemyInfo 读取对手的信息与阵容
		/// </summary>
		private void readEnemyInfo()
		{
			enemyRank = dis.readInt();
			enemyScore = dis.readInt();
			enemyName = dis.readString();
			enemyLevel = dis.readByte();
			enemyHead = dis.readByte();
			gamestatus.FightStone = dis.readByte();
			enemys.Clear();
			byte count = dis.readByte();
			for(int i=0;i<count;i++)
			{
				SoldierData soldierdata = new SoldierData();
				soldierdata.hero = dis.readShort();
				soldierdata.level = dis.readByte();
				soldierdata.breakthrough = dis.readByte();
				enemys.Add(soldierdata);
			}
			Debug.Log("enemyRank ="+enemyRank);
			Debug.Log("enemyScore ="+enemyScore);
			Debug.Log("enemyName ="+enemyName);
			Debug.Log("enemyLevel ="+enemyLevel);
			Debug.Log("enemyHead ="+enemyHead);
			combatnum = dis.readInt();
		}
		
		/// <summary>
		/// showErrorTips 显示服务器返回的错误提示
		/// </summary>
		private void showErrorTips(int code)
		{
			// TipsType and dialogTips are set first because the tips window reads them from
			// gamestatus. An open tips mediator is removed and SHOW_TIPS sent instead of opening a
			// second window.
			gamestatus.TipsType = 2;
			gamestatus.dialogTips = Configration.getString(code);
			if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
			{
				Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
				SendNotification("SHOW_TIPS");
			}
			else
			{
				SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
			}
		}
		
		/// <summary>
		/// sendStatistical 上报统计事件
		/// </summary>
		private void sendStatistical(string eventId)
		{
			// Each event carries the account name and player level, with a count of 1.
			Dictionary<string,string> stat = new Dictionary<string,string>();
			stat["游戏账号"] = gamestatus.Username;
			stat["玩家等级"] = string.Empty + myInfo.Level;
			Umeng.Analytics.Event(eventId, stat, 1);
		}
		
		/// <summary>
		/// showOptionDialog 弹出确认对话框
		/// </summary>
		private void showOptionDialog(string title, string content, string okResult)
		{
			// A Yes/No dialog whose choice comes back through OnDialogResult: okResult for the
			// first button and "cancel" for the second.
			SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
				new object[]{OptionDialogMediator.DialogType.YesNo, eventDispatcher, title, content, new string[]{okResult, "cancel"}}));
		}
		
		/// <summary>
		/// showGoldNotEnough 元宝不足，提示前往充值
		/// </summary>
		private void showGoldNotEnough()
		{
			showOptionDialog(Common.getLocaleString("cs_SoldierMenuMediator_1344_0"), Common.getLocaleString("cs_MysteryShopMediator_540_0"), "tovip");
		}
		
		public override void OnClick (GameObject sender)
		{
			base.OnClick(sender);
			switch(sender.name)
			{
				// Leaving removes this mediator first, then opens the lobby only if its mediator
				// is not already registered.
				case "closeButton":
					sendStatistical("addstatistical78");
					Facade.RemoveMediator(MEDIATOR_NAME);
					if(!Facade.HasMediator("MEDIATOR_GameHallMediator"))
					{
						SendNotification("CMD_PopupMenuCommand",typeof(GameHallMediator));
					}
					break;
				case "addmoney":
					Facade.RemoveMediator(MEDIATOR_NAME);
					SendNotification("CMD_PopupMenuCommand",typeof(MysteryShopMediator));
					break;
				case "addgold":
					Facade.RemoveMediator(MEDIATOR_NAME);
					gamestatus.IsVip = false;
					SendNotification("CMD_PopupMenuCommand",typeof(VipViewMediator));
					break;
				case "toRank":
					sendStatistical("addstatistical70");
					SendNotification("CMD_PopupMenuCommand",typeof(NewArenaRankMediator));
					break;
				// Free match request (flag false). The guide ring and arrow go first, and
				// SkipValue is reset before the request goes out.
				case "toFighting":
				{
					if(arrowFsa!=null)
					{
						GameObject.Destroy(arrowFsa.gameObject);
					}
					if(ringg!=null)
					{
						this.ringtype = 0;
						GameObject.Destroy(ringg);
					}
					gamestatus.SkipValue = 0;
					Message matchMsg = new Message(10, 9);		//免费匹配对手
					matchMsg.writeBool(false);
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = matchMsg;
					Debug.Log("sendMsg");
					break;
				}
				case "refresh_fightbut":
					// A paid opponent refresh needs at least 50 gold before the confirm dialog;
					// below that the player is pointed to the top-up screen.
					if(myInfo.Gold < 50)
					{
						showGoldNotEnough();
					}
					else
					{
						showOptionDialog(Common.getLocaleString("cs_BagItemMSGMediator_349_0"), Common.getLocaleString("cs_NewFightRoomMediator_749_0"), "fight");
					}
					break;
				case "ok_fightbut":
				{
					Debug.LogWarning("ok_fightbut");
					sendStatistical("addstatistical79");
					Message fightMsg = new Message(10, 0);		//开始战斗
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = fightMsg;
					break;
				}
				case "toIncentive":
				{
					Message rewardMsg = new Message(10, 4);		//领取奖励
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = rewardMsg;
					break;
				}
				// Picks the smallest sid among fighting soldiers for the stone screen; 0 means
				// none found yet. For fighting sids 7, 3 and 5 the result is 3, and with no
				// fighting soldier soldierId stays 0.
				case "toHoly":
					sendStatistical("addstatistical74");
					Facade.RemoveMediator(MEDIATOR_NAME);
					selectedsid = 0;
					foreach(KeyValuePair<int,SoldierData> soldierObj in myInfo.Soldiers)
					{
						SoldierData soldierdata = myInfo.Soldiers[soldierObj.Key];
						if(soldierdata != null && soldierdata.isFighting)
						{
							if(selectedsid == 0 || selectedsid > soldierdata.sid)
							{
								selectedsid = soldierdata.sid;
							}
						}
					}
					gamestatus.soldierId = selectedsid;
					SendNotification("CMD_PopupMenuCommand",typeof(HolyStoneMediator));
					break;
				case "addpower":
					// The price comes from costValue[29][1]. IsAddFightNum is set before the
					// dialog, and a cancel or the reply to sub-command 6 clears it.
					if(myInfo.Gold < Configration.costValue[29][1])
					{
						showGoldNotEnough();
					}
					else
					{
						gamestatus.IsAddFightNum = true;
						sendStatistical("addstatistical67");
						showOptionDialog(Common.getLocaleString("cs_BagItemMSGMediator_349_0"),
							Common.getLocaleString("cs_NewFightRoomMediator_555_0") + Configration.costValue[29][1] + Common.getLocaleString("cs_NewFightRoomMediator_555_1"), "addok");
					}
					break;
				default:
					break;
			}
		}
		#endregion
	}
		
}
