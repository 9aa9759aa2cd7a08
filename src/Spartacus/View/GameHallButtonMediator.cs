/*
 * Runs the main game-hall button bar. It takes the bar's buttons and badges from
 * GameHallButtonView, shows or hides them from the shared GameStatusVO and MyInfoVo, and turns
 * clicks into popup commands, Umeng analytics events and socket messages. OnRegister must run
 * before OnInitializeViewCompleted, because the latter reads the gameStatus and myInfo that
 * OnRegister fetches. Notifications and raw server payloads arrive through HandleNotification,
 * which updates badges, the online-reward timer and the monster-fight popup. Tween completions
 * return through OnObjectTweenOver, which unlocks the expandable menu and keeps rings and badges
 * pulsing. Together with changeGuideStep, hallGuideStep and GuideRetuen, it leaves clickable only
 * the colliders that the current newbie guide step allows.
 */
using System;
using UnityEngine;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.impl;
using System.Collections;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.View.Component;
using PureMVC.Interfaces;
using Assets.valdaren.Spartacus.Model;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.The3rdSide.AppStore.AppStore;
using Assets.valdaren.Spartacus.Model.vo;
using System.Collections.Generic;
using Assets.valdaren.framework.IO;
using Umeng;

namespace Assets.valdaren.Spartacus.View
{
	/// <summary>
	/// Holds references to the bar's GameObjects in fields that are filled once in
	/// OnInitializeViewCompleted. Several places toggle the optional feature buttons, and only the
	/// SHOW_BUTTON handler null-checks them first. Everything else assumes initialization has
	/// already happened.
	/// </summary>
	internal class GameHallButtonMediator : ValdarenMediator
	{
		#region Instance variables
		
		/// <summary>
		/// Declared with new so it hides the base constant. The constructor passes this value to
		/// the base class as the name the mediator registers under.
		/// </summary>
		public new const string MEDIATOR_NAME = "MEDIATOR_GameHallButtonMediator";

		// 显示操作控制的按键菜单栏相关信息
	    public const string SHOW_MAINBUTTON = "SHOW_MAINBUTTON";
	    public const string HIDE_MAINBUTTON = "HIDE_MAINBUTTON";
	    public const string SHOW_TASKFINISHICON = "SHOW_TASKFINISHICON";
	    public const string SHOW_TARINPOS = "SHOW_TARINPOS";
	    public const string SHOW_LOGINBONUS = "SHOW_LOGINBONUS";
	    public const string SHOW_VIPBUTTON = "SHOW_VIPBUTTON";
	    public const string HIDE_TASKFINISHICON = "HIDE_TASKFINISHICON";
	    public const string HIDE_TARINPOS = "HIDE_TARINPOS";
	    public const string HIDE_LOGINBONUS = "HIDE_LOGINBONUS";
	    public const string HIDE_BUTTONDIALOG = "HIDE_BUTTONDIALOG";
	    public const string SHOW_BUTTON = "SHOW_BUTTON";
	    public const string SHOW_BOX = "SHOW_BOX";
		public const string SHOW_TARGET = "SHOW_TARGET";
		public const string HIDE_TARGET = "HIDE_TARGET";
	    public const string SHOW_ONLINEREWARD = "SHOW_ONLINEREWARD";
	    //不切换场景隐藏任务完成icon
	    public const string HIDE_NEWBIETASKICON = "HIDE_NEWBIETASKICON";
	    /// <summary>
	    /// The view component cast from ViewComponent once initialization completes. Every sprite,
	    /// label and animation in this class is looked up or created through it.
	    /// </summary>
	    private GameHallButtonView gameHallButtonView;
		private UIPanel mainButtonPanel;
		/// <summary>
		/// isMainButtonSpread records whether the icon row is expanded. isMainButtonTweenOver gates
		/// changeMainButtonStatus, so a new expand or collapse can start only after a tweenlabel or
		/// panExpAllMenu tween has reported completion.
		/// </summary>
		private bool isMainButtonSpread = false;
		private bool isMainButtonTweenOver = true;
		/// <summary>
		/// Filled from the sprites named mainicon_0 to mainicon_4. Slot 2 and slot 4 are the ones
		/// the newbie guide leaves clickable at its menu steps.
		/// </summary>
		private GameObject[] mainicong = new GameObject[5];
		private GameObject gameHallButtong;

		
		private UILabel mailNumLab;
	    private UILabel tweenlabel;
		private UILabel talkLab;
		/// <summary>
		/// Holds the last chat line to display. It is kept in a field so showTalkMessage can apply
		/// it whenever talkLab exists.
		/// </summary>
		private string talkString = string.Empty;
		private GameObject toTaskg, toVideo;
		private GameObject mainmenubutg,loginBonusbut, KakaoFriendsbut;
		//合击相关
		//小怪物攻城
		private GameObject mainicon_Train;
		private GameObject LoginBonse;

		//任务完成相关
		private UISprite taskfinish;
		private UISprite trainPos;
		/// <summary>
		/// Replaced in OnInitializeViewCompleted by the looping animation attached to the
		/// online-reward button. Its visibility is switched in opposition to the onlinetime
		/// countdown.
		/// </summary>
		private FSpriteAnimation fanim = new FSpriteAnimation();

		private UISprite loginBonseg;
		//目标
		private UISprite targetCount;

		private GameObject toRecharge;

		private GameObject toTimeActivity;

		/// <summary>
		/// Shared game state, fetched in OnRegister. This class both reads and writes it: guide
		/// step, popup flags, soldier ids and tip text.
		/// </summary>
		private GameStatusVO gameStatus;
		private Assets.valdaren.Spartacus.Model.ChatSocketProxy chatSock;
		private Assets.valdaren.Spartacus.Model.vo.ChatMessageVO chatMessage;

		/// <summary>
		/// The guide's pointing arrow. Every guide-step branch destroys the previous arrow before
		/// creating a new one, so at most one is referenced at a time.
		/// </summary>
		private FSpriteAnimation arrowFsa;

		private MyInfoVo myInfo;
	    /// <summary>
	    /// Kept as a field, so the lowest fighting sid found by the mainicon_4 click carries over
	    /// between clicks. Later clicks can only move it to a smaller sid.
	    /// </summary>
	    private int selectedsid = 0;
		private UISprite toLoginPresentImg;
		private UISprite toTimeActivityImg;
		private UISprite toRechargeImg;
		private UISprite toMonsterFightImg;
		private GameObject gotoworldg;
		private GameObject toShopg;
		private GameObject toTarget;
		private UIPanel panGameHallButton;
		/// <summary>
		/// The online-reward countdown label. It is created either in OnInitializeViewCompleted or
		/// lazily by ensureOnlineTime, and SHOW_ONLINEREWARD sets its remaining seconds.
		/// </summary>
		private UITimerLabel onlinetime;

		//怪物攻城相关
		private int[] wingoldnum = new int[] {10,15,20,25,30,35,40,45,50,60,60,60};//怪物攻城获得元宝
		/// <summary>
		/// winmoneynum is indexed by myInfo.Level / 10 in ShowMonsterFightMenu. For example, level
		/// 37 gives index 3, which shows 20000.
		/// </summary>
		private int[] winmoneynum = new int[]{10000,10000,15000,20000,30000,40000,55000,70000,90000,90000};//怪物攻城获得银币
	    private GameObject toMonsterFight;
		private GameObject toGodTop100g,toLotteryg;
		private GameObject onlineg;
		private GameObject toWorldboss;
		/// <summary>
		/// Blocks repeated fight requests. A Fightbut click sets it to false, and in the shown code
		/// only an error reply in processdaymonster sets it back to true.
		/// </summary>
		private bool isFightbut = true;
		/// <summary>
		/// Chooses which branch of the toMonsterFightImg color tween runs next in
		/// OnObjectTweenOver. Each finished tween flips it.
		/// </summary>
		private bool toMonFight = true;//震动
		/// <summary>
		/// Root of the monster-fight popup. It is rebuilt on every type-1 reply and destroyed by
		/// any click except Fightbut and by HIDE_BUTTONDIALOG.
		/// </summary>
		private GameObject monsterfightmenuobj;
		/// <summary>
		/// seconds, daymonsterfightnum, daymonsterwinnum and daymonsterfightsorce come from the
		/// type-1 monster-fight reply and feed the popup built by ShowMonsterFightMenu.
		/// </summary>
		private int seconds;
		private byte daymonsterfightnum;
		private byte daymonsterwinnum;
		private int daymonsterfightsorce;
		/// <summary>
		/// A single reader shared by the three process methods. Each method resets the buffer and
		/// the position before reading, so no read position carries over from one payload to the
		/// next.
		/// </summary>
		private DataInputStream dis = new DataInputStream();

		private GameObject ringg;
		/// <summary>
		/// Phase of the guide ring's pulse. The value 0 stops it, 1 and 2 alternate between scales
		/// 0.6 and 1.1, and 3 and 4 alternate between 0.5 and 0.9. OnObjectTweenOver advances it
		/// each time a tween finishes.
		/// </summary>
		private byte ringtype;
		private bool isTask = true;
		private bool isTrain = true;
		/// <summary>
		/// isNewbe, isTask and isActivity each flip when the matching width or color tween
		/// finishes, so the next tween goes back the other way.
		/// </summary>
		private bool isNewbe = true;
		private bool isActivity = true;
		private bool isRecharge = true;
		private bool isLoginPresent = true;

		#endregion

		#region Constructor

		/// <summary>
		/// Builds a fresh GameObject carrying a GameHallButtonView and passes it to the base class
		/// as this mediator's view.
		/// </summary>
		public GameHallButtonMediator()
			:
			base(MEDIATOR_NAME, new GameObject("GameHallButtonView").AddComponent<GameHallButtonView>(), false)
		{}

		#endregion

		#region PureMVC.Patterns.Mediator Overrides

		/// <summary>
		/// Only names returned here are delivered to HandleNotification. A case added to the switch
		/// there also needs its name added to this list.
		/// </summary>
		public override IList<string> ListNotificationInterests()
		{
			var notificationList = new List<string>();
			
			notificationList.Add(SHOW_MAINBUTTON);
			notificationList.Add(HIDE_MAINBUTTON);
			notificationList.Add(SHOW_TASKFINISHICON);
			notificationList.Add(SHOW_TARINPOS);
			notificationList.Add(SHOW_LOGINBONUS);
			notificationList.Add(HIDE_TASKFINISHICON);
			notificationList.Add(HIDE_TARINPOS);
			notificationList.Add(HIDE_LOGINBONUS);
			notificationList.Add(HIDE_BUTTONDIALOG);
			notificationList.Add(SHOW_BUTTON);
			notificationList.Add(SHOW_VIPBUTTON);
			notificationList.Add(SHOW_BOX);
			notificationList.Add(SHOW_TARGET);
			notificationList.Add(HIDE_TARGET);
			notificationList.Add(HIDE_NEWBIETASKICON);
			
			notificationList.Add("NOTIFICATION_MAIL_HASNEWMAIL");
			// Server message names are taken from MSG_Define by index rather than written out, so
			// these entries depend on that table's order.
			notificationList.Add(MSG_Define.MSG_HEADER_NAME[31]);
			notificationList.Add(MSG_Define.MSG_HEADER_NAME[20]);
			notificationList.Add(MSG_Define.MSG_HEADER_NAME[17]);
			
			notificationList.Add("NOTIFICATION_GUIDE_CHANGED");
			notificationList.Add("NOTIFICATION_GUIDE_RETURN");
			notificationList.Add("NOTIFICATION_DELETE_ARROW");
			
			notificationList.Add("NOTIFICATION_HALL_RETURN");

			notificationList.Add("chatproxy_newmessage");
			notificationList.Add(SHOW_ONLINEREWARD);

			return notificationList;
		}

		/// <summary>
		/// Looks up every button once, sets its starting visibility from gameStatus, and then
		/// splits on the guide step. Below step 25 it locks the bar for the tutorial. From step 25
		/// on it shows the feature buttons, the login badge and the daily popups. It reads myInfo
		/// and gameStatus, so OnRegister must already have run.
		/// </summary>
		public override void OnInitializeViewCompleted(ValdarenView view)
		{
			base.OnInitializeViewCompleted(view);
			gameHallButtonView = ViewComponent as GameHallButtonView;

			toMonsterFight = gameHallButtonView.getSprite("toMonsterFight");
			// The monster-fight, GodTop100, lottery and video buttons start hidden. Only the
			// step-25-or-later branch below can switch them back on.
			toMonsterFight.SetActive(false);
			toGodTop100g = gameHallButtonView.getSprite("toGodTop100");
			toGodTop100g.SetActive(false);
			toLotteryg = gameHallButtonView.getSprite("toLottery");
			toLotteryg.SetActive(false);
			panGameHallButton = gameHallButtonView.getPane("panGameHallButton");
			gameHallButtong = gameHallButtonView.getSprite("GameHallButton");
			mainButtonPanel = gameHallButtonView.getPane("panExpAllMenu");
			tweenlabel = gameHallButtonView.getLabel("tweenlabel");
			mainmenubutg = gameHallButtonView.getSprite("mainmenubut");
			gotoworldg = gameHallButtonView.getSprite("gotoworld");
			toTarget = gameHallButtonView.getSprite("toTarget");
			onlineg = gameHallButtonView.getSprite("toOnlineReward");
			toMonsterFightImg = gameHallButtonView.getImage("toMonsterFightImg");
			toWorldboss = gameHallButtonView.getSprite("toWorldBoss");
			toTaskg = gameHallButtonView.getSprite("toTask");

			toVideo = gameHallButtonView.getSprite("toVideo");
			toVideo.SetActive(false);

			KakaoFriendsbut = gameHallButtonView.getSprite("KakaoFriends");

			loginBonusbut = gameHallButtonView.getSprite("toLoginPresent");
			toShopg = gameHallButtonView.getSprite("toShop");
			// Looked up by the same name as loginBonusbut, so LoginBonse and loginBonusbut refer
			// to the same object.
			LoginBonse = gameHallButtonView.getSprite("toLoginPresent");
			toRecharge = gameHallButtonView.getSprite("toRecharge");
			toTimeActivity = gameHallButtonView.getSprite("toTimeActivity");
			toLoginPresentImg = gameHallButtonView.getImage("toLoginPresentImg");
			toTimeActivityImg = gameHallButtonView.getImage("toTimeActivityImg");
			toRechargeImg = gameHallButtonView.getImage("toRechargeImg");

			//设置充值美化
			if(Configration.isEngVerBuilding)
			{
				toTimeActivity.SetActive(false);
			}
	
			// VIP players get the alternate recharge sprite, and the recharge button's child
			// animations are switched off. SHOW_VIPBUTTON repeats this exact step later.
			if(myInfo.VipPercent > 0) 
			{
				toRechargeImg.spriteName = "hallbutton_6";
				FSpriteAnimation[] fsa = toRecharge.GetComponentsInChildren<FSpriteAnimation>();
				foreach(FSpriteAnimation fa in fsa) {
					fa.gameObject.SetActive(false);
				}
			}

			// Starts the first color tween on the monster-fight image. Its completion in
			// OnObjectTweenOver starts the next one, which keeps a chain of 0.1-second tweens
			// running.
			addTween(TweenType.Color,toMonsterFightImg.gameObject,UITweener.Method.EaseInOut,0.8f,new Color32(255,255,255,255));
			startTween();
			toMonFight = true;

			// Attaches a 16 fps back-and-forth animation to the online-reward button. The branches
			// below then show either this animation or the countdown label, never both.
			fanim = gameHallButtonView.AddAnimation(onlineg,"itemanim",Vector3.zero,Vector3.one,"hallbuttonAtlas","buttonanim",true);
			fanim.SetFps(16);
			fanim.type = FSpriteAnimation.LoopType.GoAndBack;

			if (!Configration.isKaKaoBuilding) {
				KakaoFriendsbut.SetActive (false);
			}

			// When Onlinetype is -1, the online-reward button is hidden. When it is 0, the
			// animation is shown and a zero countdown is hidden. For any other value, the button
			// shows the time left until gameStatus.Onlinetime.
			if(gameStatus.Onlinetype == -1)//替换公告维护
			{
				onlineg.SetActive(false);
			}else if(gameStatus.Onlinetype == 0){
				Debug.LogWarning("22222222222222222222222");
				onlineg.SetActive(true);	
				
				onlinetime = gameHallButtonView.AddCountDown(onlineg,"onlinerewardtime",string.Empty,0,Color.red,new Vector3(0,45,-1),Vector3.one*16,UILabel.Effect.Outline,UIWidget.Pivot.Center);
				onlinetime.Pattern = "%h:%m:%s";
				onlinetime.Second = 0;
				onlinetime.color = Color.yellow;

				fanim.gameObject.SetActive(true);
				onlinetime.gameObject.SetActive(false);
				
			}else{
				onlineg.SetActive(true);
				
				onlinetime = gameHallButtonView.AddCountDown(onlineg,"onlinerewardtime",string.Empty,0,Color.red,new Vector3(0,45,-1),Vector3.one*16,UILabel.Effect.Outline,UIWidget.Pivot.Center);
				// The remaining time is truncated to whole seconds. For example, 90.6 seconds left
				// sets Second to 90 and shows the countdown. With no time left, it falls back to
				// the animation.
				if((gameStatus.Onlinetime-System.DateTime.Now).TotalSeconds > 0)
				{
					onlinetime.Pattern = "%h:%m:%s";
					onlinetime.Second = (int)((gameStatus.Onlinetime-System.DateTime.Now).TotalSeconds);
					onlinetime.color = Color.yellow;
					
					fanim.gameObject.SetActive(false);
					onlinetime.gameObject.SetActive(true);
				}else if((gameStatus.Onlinetime-System.DateTime.Now).TotalSeconds <= 0)
				{
					onlinetime.Pattern = "%h:%m:%s";
					onlinetime.Second = 0;
					onlinetime.color = Color.yellow;
					
					fanim.gameObject.SetActive(true);
					onlinetime.gameObject.SetActive(false);
				}
			}
			
			mailNumLab = gameHallButtonView.getLabel("mailnum");
		    talkLab = gameHallButtonView.getLabel("talkLab");
			
			isMainButtonSpread = false;

			// The mail count label and tip sprite appear only when MailCount is above zero. The
			// NOTIFICATION_MAIL_HASNEWMAIL handler repeats the same three steps.
			mailNumLab.text = gameStatus.MailCount+string.Empty;
			gameHallButtonView.getSprite("mailtips").SetActive(gameStatus.MailCount>0);
			gameHallButtonView.getSprite("mailnum").SetActive(gameStatus.MailCount>0);

			for(int i = 0;i<mainicong.Length;i++){
				mainicong[i] = gameHallButtonView.getSprite("mainicon_"+i);
			}
			
			// During the newbie guide (step below 25), every collider under the bar is disabled.
			// changeGuideStep later re-enables only the one button the current step points at.
			if(gameStatus.NewbieGuideStep < 25)
			{
				//禁用点击
				BoxCollider[] boxs = gameHallButtong.GetComponentsInChildren<BoxCollider>();
				foreach(BoxCollider box in boxs)
				{
					box.enabled = false;
				}
				
				if(gameStatus.NewbieGuideStep == 12)
				{
					// Finds the lowest sid among fighting soldiers. tempid 0 means none has been
					// found yet. For fighting sids 7, 3 and 5, tempid becomes 7, then 3, and stays
					// 3.
					int tempid = 0;
					foreach (KeyValuePair<int,SoldierData> pair in myInfo.Soldiers) 
					{
						SoldierData soldierData = myInfo.Soldiers[pair.Key];
						if (soldierData == null)continue;
						if (soldierData.isFighting)
						{
							if(tempid == 0)
							{
								tempid = soldierData.sid;
							}
							
							if(tempid > soldierData.sid)
							{
								tempid = soldierData.sid;
							}
						}
					}
					// The chosen soldier is stored for later use. If its first equipment slot is
					// already filled, the guide jumps straight to step 15, saves the profile, and
					// reports the new step to the server.
					gameStatus.soldierId = tempid;
					
					
					//是否已得到装备
					if(myInfo.Soldiers[gameStatus.soldierId].equipments[0] != 0)
					{
						gameStatus.NewbieGuideStep = 15;
						gameStatus.saveUserProfile();
						
						//通知服务器
						Message teachMessage = new Message(1,17);
						teachMessage.writeByte(gameStatus.NewbieGuideStep);
						
						Facade.RetrieveProxy("PROXY_SocketProxy").Data = teachMessage;
					}
				}
			}else{
				// Each feature slot k is touched only when GameButtonID[k] equals k+1, and
				// IsShowButton[k] then decides whether the button shows. Monster fight accepts
				// slot 0 or slot 1 and also needs level 13. When the id does not match, the button
				// keeps its hidden default.
				if(gameStatus.GameButtonID[0] == 1 || gameStatus.GameButtonID[1] == 2)
				{
					if(gameStatus.IsShowButton[0] || gameStatus.IsShowButton[1])
					{
						if(myInfo.Level >= 13)
						{
							toMonsterFight.SetActive(true);//小怪物攻城
						}else{
							toMonsterFight.SetActive(false);
						}
					}else{
						toMonsterFight.SetActive(false);
					}
				}

				if(gameStatus.GameButtonID[2] == 3)
				{
					if(gameStatus.IsShowButton[2])
					{
						toGodTop100g.SetActive(true);
					}else{
						toGodTop100g.SetActive(false);
					}
				}
				if(gameStatus.GameButtonID[3] == 4)
				{
					if(gameStatus.IsShowButton[3])
					{
						toLotteryg.SetActive(true);
					}else{
						toLotteryg.SetActive(false);
					}
				}

				if(gameStatus.GameButtonID[6] == 7)
				{
					if(gameStatus.IsShowButton[6])
					{
						toWorldboss.SetActive(true);
					}else{
						toWorldboss.SetActive(false);
					}
				}

				if(gameStatus.GameButtonID[7] == 8)
				{
					if(gameStatus.IsShowButton[7])
					{
						toVideo.SetActive(true);
					}else{
						toVideo.SetActive(false);
					}
				}

				// With no login bonus, the button is hidden. If one can be claimed, a badge
				// showing 1 is added; otherwise the button's child animations are switched off.
				if(gameStatus.LoginBonseNum == 0){
					loginBonusbut.SetActive(false);
				}else {
					if(gameStatus.IsLoginBonse){//每日登陆领奖

						loginBonseg = gameHallButtonView.AddImage(LoginBonse,"LoginBonse","hallbuttonAtlas","tipsrect",new Vector3(30f,25f,0),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
						gameHallButtonView.AddLabel(loginBonseg.gameObject,"loginbonseCount",string.Empty,"1",UnityEngine.Color.white,new Vector3(0,-2,-1),Vector3.one*16,UILabel.Effect.Shadow,UIWidget.Pivot.Center);
					}else{
						FSpriteAnimation[] fsa = LoginBonse.GetComponentsInChildren<FSpriteAnimation>();
						foreach(FSpriteAnimation fa in fsa) {
							fa.gameObject.SetActive(false);
						}
					}

				}
				
				// Sent on every hall initialization once the guide is finished.
				Message msg2= new Message(17, 2);
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg2;
				// IstodayFirstGame opens the time-activity popup. TodayFirstGame opens the offline
				// popup (if offline 5 minutes or more) and the notice popup. Each flag is cleared
				// once it has fired, so the popups do not reopen on the next initialization.
				if(gameStatus.IstodayFirstGame)
				{
					SendNotification("CMD_PopupMenuCommand",typeof(TimeActivityMediator));
					gameStatus.IstodayFirstGame = false;
				}
				
				if(gameStatus.TodayFirstGame)
				{
					gameStatus.TodayFirstGame = false;
					if(gameStatus.Offlinemins >= 5)
					{
						SendNotification("CMD_PopupMenuCommand",typeof(OfflineminsMediator));
					}
					
					SendNotification("CMD_PopupMenuCommand",typeof(NewNoticeMediator));
				}
				
				if(gameStatus.IsWorldBossfight)
				{
					SendNotification("CMD_PopupMenuCommand",typeof(WorldBossMediator));
					gameStatus.IsWorldBossfight = false;
				}
			}
			
			showTalkMessage();
		}
		
		/// <summary>
		/// Applies talkString to the chat label and widens the label to 240. It does nothing while
		/// talkLab is not yet looked up or no chat line has arrived.
		/// </summary>
		private void showTalkMessage()
		{
			if(null != talkLab)
			{
				if(!talkString.Equals(string.Empty))
				{
					talkLab.width = 240;
					talkLab.text = talkString;
				}
			}
		}

		/// <summary>
		/// Creates the online-reward countdown only if none exists, with the same layout as in
		/// initialization. This lets SHOW_ONLINEREWARD run even when initialization took the
		/// Onlinetype -1 branch and created none.
		/// </summary>
		private void ensureOnlineTime()
		{
			if(onlinetime != null) return;
			onlinetime = gameHallButtonView.AddCountDown(onlineg,"onlinerewardtime",string.Empty,0,Color.red,new Vector3(0,45,-1),Vector3.one*16,UILabel.Effect.Outline,UIWidget.Pivot.Center);
			onlinetime.Pattern = "%h:%m:%s";
			onlinetime.color = Color.yellow;
		}

		/// <summary>
		/// Caches the player info, game status and chat socket proxies. Everything else in this
		/// class reads them through these fields.
		/// </summary>
		public override void OnRegister()
		{
			base.OnRegister();
			myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
			gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
			chatSock = Facade.RetrieveProxy("PROXY_ChatSocketProxy") as ChatSocketProxy;
		}

		//怪物攻城
		private void ShowMonsterFightMenu()
		{
			// Rebuilds the monster-fight popup from the latest type-1 reply. Any previous popup is
			// destroyed first, so repeated replies never stack copies.
			if(monsterfightmenuobj != null)
			{
				GameObject.Destroy(monsterfightmenuobj);
			}
			
			monsterfightmenuobj = gameHallButtonView.AddSprite(panGameHallButton.gameObject,"ShowMonsterFightMenu",Vector3.zero,Vector3.one);
			
			gameHallButtonView.AddImage(monsterfightmenuobj,"bg","newgeneralAtlas","scrollback_1",new Vector3(200,0,-1),new Vector3(220,150,1),UISprite.Type.Sliced,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
			
			gameHallButtonView.AddLabel(monsterfightmenuobj,"labtitle",string.Empty,Common.getLocaleString("cs_GameHallButtonMediator_295_0"),UnityEngine.Color.white,
			                      new Vector3(105,50,-2),Vector3.one*16,UILabel.Effect.Outline, UIWidget.Pivot.Left);
			
			UITimerLabel timeLab = gameHallButtonView.AddCountDown(monsterfightmenuobj,"timelab",string.Empty,seconds,Color.red,
			                       new Vector3(260,50,-1),Vector3.one*16,UILabel.Effect.Outline,UIWidget.Pivot.Left);
			
			timeLab.Pattern = "%h:%m:%s";
			timeLab.color = Color.yellow;
			
			// Remaining fights are shown as 11 minus daymonsterfightnum. For example, 3 fights
			// taken shows 8, followed by the day's score.
			gameHallButtonView.AddLabel(monsterfightmenuobj,"fightnum",string.Empty,Common.getLocaleString("cs_GameHallButtonMediator_375_0") + (11-daymonsterfightnum)+Common.getLocaleString("cs_GameHallButtonMediator_375_1")+daymonsterfightsorce,
			                            UnityEngine.Color.white,new Vector3(200,20,-2),Vector3.one*16,UILabel.Effect.Outline,UIWidget.Pivot.Center);

			gameHallButtonView.AddColorButton(monsterfightmenuobj,"Fightbut","newgeneralAtlas", Common.getLocaleString("cs_GameHallButtonMediator_300_0"), UnityEngine.Color.white,
			                                  "button_2", "button_2", "pressbutton_2", "button_2",
			                                  new Vector3(150, -10, -2), Vector3.one, new Vector3(0, -1, -1), Vector3.one * 16);
			
			gameHallButtonView.AddLabel(monsterfightmenuobj,"powernum",string.Empty,Common.getLocaleString("cs_GameHallButtonMediator_301_0"),Color.white,new Vector3(240,-13,-2),Vector3.one*16,UILabel.Effect.Outline,UIWidget.Pivot.Center);
			
			// The reward line appears only when slot 0 or slot 1 is enabled. Both branches build
			// the same label, widened to 200 and set to grow in height so long text wraps.
			if(gameStatus.GameButtonID[0] == 1)
			{
				UILabel monsterfightlab1 = gameHallButtonView.AddLabel(monsterfightmenuobj,"getmoneynum",string.Empty,Common.getLocaleString("cs_GameHallButtonMediator_303_0") + winmoneynum[myInfo.Level / 10] + Common.getLocaleString("cs_GameHallButtonMediator_303_1"),
				                                                       UnityEngine.Color.white,new Vector3(200,-50,-2),Vector3.one*16,UILabel.Effect.Outline,UIWidget.Pivot.Center);

				monsterfightlab1.width = 200;
				NGUIFix26To35.SetUILabelOverflow(monsterfightlab1,"ResizeHeight");
			}else if(gameStatus.GameButtonID[1] == 2)
			{
				UILabel monsterfightlab2 = gameHallButtonView.AddLabel(monsterfightmenuobj,"getmoneynum",string.Empty,Common.getLocaleString("cs_GameHallButtonMediator_303_0") + winmoneynum[myInfo.Level / 10] + Common.getLocaleString("cs_GameHallButtonMediator_303_1"),
				                                                       UnityEngine.Color.white,new Vector3(200,-50,-2),Vector3.one*16,UILabel.Effect.Outline,UIWidget.Pivot.Center);
				monsterfightlab2.width = 200;
				NGUIFix26To35.SetUILabelOverflow(monsterfightlab2,"ResizeHeight");
			}
        }
		
		//怪物攻城数据
		private void processdaymonster(byte[] data)
		{
			// Position 1 skips the payload's first byte. The next byte selects the reply: 1
			// carries the day's monster-fight counters, and 2 carries the result of a fight
			// request.
			dis.setBuffer(data);
			dis.setPosition(1);
			byte type = dis.readByte();
			switch(type)
			{
			case 1:
				// Fields are read in a fixed order: int seconds, byte fight count, byte win count,
				// int score. Changing the order would misread every later field.
				seconds = dis.readInt();
				daymonsterfightnum = dis.readByte();
				daymonsterwinnum = dis.readByte();
				daymonsterfightsorce = dis.readInt();
				Debug.LogWarning("winnum="+daymonsterwinnum);
				ShowMonsterFightMenu();
				break;
			case 2:
				// An errCode of 0 logs an analytics event and sends the follow-up Message(5,0).
				// Any other code is shown as a dialog tip.
				short errCode = dis.readShort();
				if(0 == errCode)
				{
					Dictionary<string,string> sia1 = new Dictionary<string, string>();
					sia1["游戏账号"] = gameStatus.Username;
					sia1["角色等级"] = ""+myInfo.Level;
					sia1["点击事件"] = "怪物攻城攻打次数";
					Umeng.Analytics.Event("addstatistical12",sia1,1);


					Message msg = new Message(5,0);
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
				}else{
					gameStatus.TipsType = 2;
					gameStatus.dialogTips = Configration.getString(errCode);
					// If a tips dialog is already registered, it is removed and SHOW_TIPS is sent;
					// otherwise the dialog is opened as a popup. Several handlers here use this
					// same pattern.
					if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification("SHOW_TIPS");
					}else{
						SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
					}
					// Only a failed fight request re-arms Fightbut. After a success, isFightbut
					// stays false.
					isFightbut = true;
				}
				break;
			}
		}

		//任务相关数据
		private void processReward(byte[] data)
		{
			// Handles only reply type 2. It then reads one status byte per configured reward and
			// counts the entries whose status is 1, grouped by Configration.rewardType: 10 counts
			// as newbie, 0 as daily and 1 as incentive.
			dis.setBuffer(data);
			dis.setPosition(1);
			
			byte reportType = dis.readByte();
			if(reportType != 2)
			{
				return;
			}
			newbieTask = 0;
			dailyquestcount = 0;
			incentivecount = 0;
			var isShow = true;
			// Worked example: rewardCount 3, types {10,0,1}, bytes {1,1,2}. This gives newbieTask
			// 1, dailyquestcount 1 and incentivecount 0. isShow becomes false because the newbie
			// entry's byte is not 2.
			for(int i = 0;i<Configration.rewardCount;i++)
			{
				var isOk = dis.readByte();
				//新手任务没有完成
				if(Configration.rewardType[i] == 10 && isOk != 2)
				{
					isShow = false;
				}
				if(isOk == 1)
				{
					if(Configration.rewardType[i] == 10)
					{
						newbieTask++;
					}else if(Configration.rewardType[i] == 0)
					{
						dailyquestcount++;
					}else if(Configration.rewardType[i] == 1)
					{
						incentivecount++;
					}
				}
			}

			// Incentive tasks are not counted below level 14, matching the SHOW_TASKFINISHICON
			// handler.
			if(myInfo.Level < 14){
				incentivecount = 0;
			}

			// The badge total adds the stored TaskFinishCount to the counts just read. For
			// example, 2 + 1 + 0 shows 3. The old badge is destroyed first so only one exists.
			if(gameStatus.TaskFinishCount+dailyquestcount+incentivecount>0)
			{
				if(taskfinish != null)
				{
					GameObject.Destroy(taskfinish.gameObject);
				}

				taskfinish = gameHallButtonView.AddImage(toTaskg,"toTaskimg","hallbuttonAtlas","tipsrect",new Vector3(25f,20f,0),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
				gameHallButtonView.AddLabel(taskfinish.gameObject,	"taskfinishCount",string.Empty,string.Empty + (gameStatus.TaskFinishCount+dailyquestcount+incentivecount),UnityEngine.Color.white,new Vector3(0,-2,-1),Vector3.one*16,UILabel.Effect.Shadow,UIWidget.Pivot.Center);
			} 
			
			//新手任务完成
			if(newbieTask > 0)
			{
				// Any claimable newbie task puts a marker on the target button. If none is
				// claimable and every newbie entry reported status 2, the target button is swapped
				// for the help button.
				if(targetCount != null)
				{
					GameObject.Destroy(targetCount.gameObject);
				}
				targetCount = gameHallButtonView.AddImage(toTarget,"toNewbieTask","hallbuttonAtlas","missontips",new Vector3(20f,20f,0),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
				
			}else if(isShow)
			{
				toTarget.SetActive(false);
				gameHallButtonView.getSprite("toHelp").SetActive(true);
			}
		}
		
		/// <summary>
		/// Reset at the start of every processReward call, so they describe only the latest reply.
		/// </summary>
		int newbieTask = 0;
		int dailyquestcount = 0;
		int incentivecount = 0;
		
		//日常任务数据
		private void processDaymission(byte[] data)
		{
			// Handles only reply type 3. On success it hides fanim, the same animation that marks
			// the online-reward button; on failure it shows the error as a dialog tip.
			dis.setBuffer(data);
			dis.setPosition(1);
			
			byte type = dis.readByte();
			if(type != 3)
				return;
			
			short errCode = dis.readShort();
			if(0 == errCode)
			{
				fanim.gameObject.SetActive(false);
			}else{
				gameStatus.TipsType = 2;
				gameStatus.dialogTips = Configration.getString(errCode);
				if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
				{
					Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
					SendNotification("SHOW_TIPS");
				}else{
					SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
				}
			}
		}


		#endregion


		/// <summary>
		/// Routes every listed notification by name. Raw byte payloads go to the process methods,
		/// and the rest toggle badges, menu icons, guide arrows and the online-reward display.
		/// </summary>
		public override void HandleNotification(INotification notification) 
		{
			base.HandleNotification(notification);
			
			switch(notification.Name)
			{
			case "MSG_DAYMONSTER":
				processdaymonster(notification.Body as byte[]);
				break;
				
			case "MSG_DAILYREQUEST":
				processDaymission(notification.Body as byte[]);
				break;
			case "MSG_REWARD":
				processReward(notification.Body as byte[]);
				break;	
			case "chatproxy_newmessage":
				// Reads the chat message while holding the lock on the chat proxy's RecivedMsgs
				// collection. Only message types 7 and 8 replace the shown chat line.
				lock(chatSock.RecivedMsgs)
				{
					chatMessage = notification.Body as ChatMessageVO;
					if(chatMessage.type == 7 || chatMessage.type == 8)
					{
						talkString = chatMessage.nickname + Common.getLocaleString("cs_GameHallButtonMediator_145_0") + chatMessage.msgBody;
						showTalkMessage();
					}
				}
				break;
			case SHOW_VIPBUTTON:
				if(myInfo.VipPercent > 0) 
				{
					toRechargeImg.spriteName = "hallbutton_6";
					FSpriteAnimation[] fsa = toRecharge.GetComponentsInChildren<FSpriteAnimation>();
					foreach(FSpriteAnimation fa in fsa) {
						fa.gameObject.SetActive(false);
					}
				}
				break;
			case SHOW_MAINBUTTON:
				// Expands the row: icon i slides to x = -80 - 80i, so icon 0 goes to -80 and icon
				// 4 to -400, while keeping its y and z.
				for(int i = 0; i < mainicong.Length; i++)
				{
					mainicong[i].SetActive(true);
					mainicong[i].GetComponentInChildren<UISprite>().color = new Color32(255,255,255,255);
					addPositionAndColorTween(mainicong[i],UITweener.Method.EaseInOut,0.4f,new Vector3(-80+i*-80,mainicong[i].transform.localPosition.y,mainicong[i].transform.localPosition.z),new Color32(255,255,255,255));
					startTween();
					// Icon colliders stay off while the icons move. The tweenlabel completion in
					// OnObjectTweenOver switches them back on.
					mainicong[i].GetComponent<BoxCollider>().enabled = false;

				}
					// tweenlabel runs for the same 0.4 seconds as the icons. Its completion, not
					// the icons', is what marks the expand or collapse as finished.
					addTween(TweenType.Position,tweenlabel.gameObject,UITweener.Method.EaseInOut,0.4f,Vector3.zero);
					startTween();
				break;
            case HIDE_MAINBUTTON:
				// Collapses the row by sliding every icon back to x = 0 and fading it to
				// transparent. The icons are deactivated only when the tweenlabel tween, moving to
				// (50,50,1), finishes.
				for(int i = 0; i < mainicong.Length; i++)
				{
					addPositionAndColorTween(mainicong[i],UITweener.Method.EaseInOut,0.4f,new Vector3(0,mainicong[i].transform.localPosition.y,mainicong[i].transform.localPosition.z),new Color32(255,255,255,0));
					startTween();
					mainicong[i].GetComponent<BoxCollider>().enabled = false;

				}
					addTween(TweenType.Position,tweenlabel.gameObject,UITweener.Method.EaseInOut,0.4f,new Vector3(50f,50f,1));
					startTween();
				break;
			// Rebuilds the task badge from the counters stored in gameStatus rather than from
			// processReward's fields. It runs only after the guide, and hides incentive tasks
			// below level 14.
			case SHOW_TASKFINISHICON:
				
				//新手任务完成&&
				if(gameStatus.NewbieGuideStep >= 25){
					if(taskfinish != null)
					{
						GameObject.Destroy(taskfinish.gameObject);
					}
					
					var tempcount = 0;
					if(myInfo.Level < 14){
						tempcount = 0;
					}else{
						tempcount = gameStatus.incentivecount;			
					}
					if(gameStatus.TaskFinishCount + gameStatus.Dailyquestcount + tempcount>0)
					{
						taskfinish = gameHallButtonView.AddImage(toTaskg,"toTaskimg","hallbuttonAtlas","tipsrect",new Vector3(25f,20f,0),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
						gameHallButtonView.AddLabel(taskfinish.gameObject,	"taskfinishCount",string.Empty,string.Empty + (gameStatus.TaskFinishCount+gameStatus.Dailyquestcount+tempcount),UnityEngine.Color.white,new Vector3(0,-2,-1),Vector3.one*16,UILabel.Effect.Shadow,UIWidget.Pivot.Center);
					}
				}
				
				break;

			case HIDE_TASKFINISHICON:
				if(taskfinish != null) {
					taskfinish.gameObject.SetActive(false);
				}
				break;
			// Reuses the existing login badge if one exists; otherwise it creates one showing 1 on
			// the login-present button.
			case SHOW_LOGINBONUS:
				if(loginBonseg != null) {
					loginBonseg.gameObject.SetActive(true);
				}else{
					loginBonseg = gameHallButtonView.AddImage(LoginBonse,"LoginBonse","hallbuttonAtlas","tipsrect",new Vector3(30f,25f,0),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
					gameHallButtonView.AddLabel(loginBonseg.gameObject,"trainCount",string.Empty,"1",UnityEngine.Color.white,new Vector3(0,-2,-1),Vector3.one*16,UILabel.Effect.Shadow,UIWidget.Pivot.Center);
				}
				break;
			// Hides the badge and also switches off the button's own child animations.
			case HIDE_LOGINBONUS:
				if(loginBonseg != null)
				{
					loginBonseg.gameObject.SetActive(false);
				}
				FSpriteAnimation[] loginFsa = LoginBonse.GetComponentsInChildren<FSpriteAnimation>();
				foreach(FSpriteAnimation fa in loginFsa) {
					fa.gameObject.SetActive(false);
				}
				break;
				//新手目标
			case SHOW_TARGET:
				// Redraws the newbie-target marker only when gameStatus reports finished newbie
				// tasks.
				if(gameStatus.NewBietaskFinishCount>0)
				{
					if(targetCount != null)
					{
						GameObject.Destroy(targetCount.gameObject);
					}
					targetCount = gameHallButtonView.AddImage(toTarget,"NewbieTask","hallbuttonAtlas","missontips",new Vector3(20f,20f,0),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
				}
				
				break;
			case HIDE_TARGET:
				if(targetCount != null)
				{
					targetCount.gameObject.SetActive(false);
				}
				break;
			case HIDE_BUTTONDIALOG:
				if(monsterfightmenuobj != null)
				{
					GameObject.Destroy(monsterfightmenuobj);
				}
				break;

			// Re-applies the same slot-based visibility rules as initialization, after the guide
			// ends. Each button is null-checked, so this is harmless if sent before
			// initialization.
			case SHOW_BUTTON:
			    if (gameStatus.NewbieGuideStep >= 25)
			    {
					if(gameStatus.GameButtonID[0] == 1 || gameStatus.GameButtonID[1] == 2)
					{
						if(gameStatus.IsShowButton[0] || gameStatus.IsShowButton[1])
						{
							if(myInfo.Level >= 13)
							{
								if(toMonsterFight != null)
								{
									toMonsterFight.SetActive(true);//小怪物攻城
								}
							}else{
								if(toMonsterFight != null)
								{
									toMonsterFight.SetActive(false);
								}
							}
						}else{
							if(toMonsterFight != null)
							{
								toMonsterFight.SetActive(false);
							}
						}
					}
					if(gameStatus.GameButtonID[2] == 3)
					{
						if(gameStatus.IsShowButton[2])
						{
							if(toGodTop100g != null)
							{
								toGodTop100g.SetActive(true);
							}
						}else{
							if(toGodTop100g != null)
							{
								toGodTop100g.SetActive(false);
							}
						}
					}
			        if (gameStatus.GameButtonID[3] == 4)
			        {
			            if (gameStatus.IsShowButton[3])
			            {
							if(toLotteryg != null)
							{
								toLotteryg.SetActive(true);
							}
			            }else{
							if(toLotteryg != null)
							{
								toLotteryg.SetActive(false);
							}
						}
			        }
					if(gameStatus.GameButtonID[6] == 7)
					{
						if(gameStatus.IsShowButton[6])
						{
							if(toWorldboss != null)
							{
								toWorldboss.SetActive(true);
							}
						}else{
							if(toWorldboss != null)
							{
								toWorldboss.SetActive(false);
							}
						}
					}
					if(gameStatus.GameButtonID[7] == 8)
					{
						if(gameStatus.IsShowButton[7])
						{
							if(toVideo != null)
							{
								toVideo.SetActive(true);
							}
						}else{
							if(toVideo != null)
							{
								toVideo.SetActive(false);
							}
						}
					}
				}
				break;
				// Unlocks every collider under the bar. The newbie-guide branches lock them again
				// step by step.
				case SHOW_BOX:
					BoxCollider[] boxs = gameHallButtong.GetComponentsInChildren<BoxCollider>();
					foreach(BoxCollider box in boxs)
					{
						 box.enabled = true;
					}
					break;
			case "NOTIFICATION_MAIL_HASNEWMAIL":
				mailNumLab.text = gameStatus.MailCount+string.Empty;
				gameHallButtonView.getSprite("mailtips").SetActive(gameStatus.MailCount>0);
				gameHallButtonView.getSprite("mailnum").SetActive(gameStatus.MailCount>0);
				break;
				
			//真人操作
			//主界面提示箭头
			case "NOTIFICATION_GUIDE_CHANGED":
				// An NpcType of 6 maps to pseudo-step 80, which locks the whole bar. Otherwise the
				// guide's current step chooses the arrow and ring.
				if(gameStatus.NpcType == 6)
				{
					changeGuideStep(80);
				}else{
					changeGuideStep(gameStatus.NewbieGuideStep);
				}
				break;
				
			case "NOTIFICATION_GUIDE_RETURN":
				GuideRetuen(gameStatus.NewbieGuideStep);
				break;
				
			case "NOTIFICATION_HALL_RETURN":
				hallGuideStep(gameStatus.NewbieGuideStep);
				break;
				
			// Removes the arrow only. The ring is destroyed separately by whichever click ended
			// the step.
			case "NOTIFICATION_DELETE_ARROW":
				if(arrowFsa != null)
				{
					GameObject.Destroy(arrowFsa.gameObject);
				}
				break;

			// Repeats initialization's three Onlinetype cases, and creates the countdown first if
			// it is missing. In the last case the remaining seconds are recomputed from Onlinetime
			// at the moment the notification arrives.
			case SHOW_ONLINEREWARD:
				
				if(gameStatus.Onlinetype == -1)//替换公告维护
				{
					onlineg.SetActive(false);
				}else if(gameStatus.Onlinetype == 0){
					onlineg.SetActive(true);
					ensureOnlineTime();
					
					fanim.gameObject.SetActive(true);
					onlinetime.gameObject.SetActive(false);
					
				}else{
					onlineg.SetActive(true);
					
					fanim.gameObject.SetActive(false);
					ensureOnlineTime();
					onlinetime.gameObject.SetActive(true);
					if(onlinetime != null)
					{
						onlinetime.Second = (int)((gameStatus.Onlinetime-System.DateTime.Now).TotalSeconds);
					}
					
				}
				

				
				break;
				//隐藏任务及引导icon
			case HIDE_NEWBIETASKICON:
				toTarget.SetActive(false);
				gameHallButtonView.getSprite("toHelp").SetActive(true);
				break;
				
			}
		}

		/// <summary>
		/// For steps 4, 12, 14, 19, 20 and 21 it locks the main menu button. Any other step leaves
		/// the colliders as they are.
		/// </summary>
		public void hallGuideStep(int stepCount)
		{
			switch(stepCount)
			{
			case 12:
				mainmenubutg.GetComponent<BoxCollider>().enabled = false;
				break;
				
			case 14:
				mainmenubutg.GetComponent<BoxCollider>().enabled = false;
				break;
				
			case 19:
				mainmenubutg.GetComponent<BoxCollider>().enabled = false;
				break;
			case 20:
				mainmenubutg.GetComponent<BoxCollider>().enabled = false;
				break;
			case 21:
				mainmenubutg.GetComponent<BoxCollider>().enabled = false;
				break;
				//新手目标
			case 4:
				mainmenubutg.GetComponent<BoxCollider>().enabled = false;
				break;
				
			}
		}

		//真人操作
		//主界面提示箭头
		public void changeGuideStep(int stepCount)
		{
			// For each step it clears the old arrow and ring and places new ones. It then enables
			// only the collider of the button that step points at. Setting ringtype to 0 before
			// destroying the ring means a late tween callback starts no new pulse.
			switch(stepCount)
			{
			case 15://武器
			case 22://衣服
			case 2://世界树
				//禁用点击
				BoxCollider[] boxs = gameHallButtong.GetComponentsInChildren<BoxCollider>();
				foreach(BoxCollider box in boxs)
				{
					box.enabled = false;
				}

				if(arrowFsa != null)
				{
					GameObject.Destroy(arrowFsa.gameObject);
				}
				
				if(ringg != null)
				{
					ringtype = 0;
					GameObject.Destroy(ringg);
				}
				
				// Each ring starts with a shrink-and-fade tween at ringtype 1. OnObjectTweenOver
				// then alternates it between scales 0.6 and 1.1 for as long as the ring exists.
				ringg = gameHallButtonView.AddSprite(gameHallButtong,"ringg",new Vector3(360f,-97,-1),Vector3.one);
				gameHallButtonView.AddImage(ringg,"ringui","npcAtlas","ringrect",Vector3.zero,Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
				
				addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*0.6f,new Color32(255,255,255,150));
				startTween();
				ringtype = 1;
				
				arrowFsa = gameHallButtonView.AddAnimation(gameHallButtong,"arrowAnim",new Vector3(370,-50,-30),Vector3.one,"npcAtlas","arrowgogo",true);
				arrowFsa.SetFps(5);
				arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
				
				gotoworldg.GetComponent<BoxCollider>().enabled = true;
				
				break;
			//新手目标
			case 23:
				// Step 23 enables the target button without first locking the rest, unlike steps
				// 2, 15 and 22.
				toTarget.GetComponent<BoxCollider>().enabled = true;
				
				if(arrowFsa != null)
				{
					GameObject.Destroy(arrowFsa.gameObject);
				}
				
				if(ringg != null)
				{
					ringtype = 0;
					GameObject.Destroy(ringg);
				}
				
				ringg = gameHallButtonView.AddSprite(gameHallButtong,"ringg",new Vector3(-360f,-55,-29),Vector3.one);
				gameHallButtonView.AddImage(ringg,"ringui","npcAtlas","ringrect",Vector3.zero,Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
				
				addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*0.6f,new Color32(255,255,255,150));
				startTween();
				ringtype = 1;
				
				arrowFsa = gameHallButtonView.AddAnimation(gameHallButtong,"arrowAnim",new Vector3(-280,-70,-30),Vector3.one,"npcAtlas","arrowgogo",true);
				arrowFsa.transform.localRotation = Quaternion.Euler(new Vector3(0,0,270f));
				arrowFsa.SetFps(5);
				arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;

				break;

			case 12://武器合成
			case 14://衣服合成
			case 19://穿装备
			#region
				// Steps 12, 14 and 19 point at the main menu button. Once that menu opens,
				// OnObjectTweenOver moves the ring and arrow onto the icon to press.
				if(arrowFsa != null)
				{
					GameObject.Destroy(arrowFsa.gameObject);
				}
				
				if(ringg != null)
				{
					ringtype = 0;
					GameObject.Destroy(ringg);
				}
				
				ringg = gameHallButtonView.AddSprite(gameHallButtong,"ringg",new Vector3(360f,-192,-29),Vector3.one);
				gameHallButtonView.AddImage(ringg,"ringui","npcAtlas","ringrect",Vector3.zero,Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
				
				addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*0.6f,new Color32(255,255,255,150));
				startTween();
				ringtype = 1;
				
				arrowFsa = gameHallButtonView.AddAnimation(gameHallButtong,"arrowAnim",new Vector3(370,-150,-30),Vector3.one,"npcAtlas","arrowgogo",true);
				arrowFsa.SetFps(5);
				arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
				mainmenubutg.GetComponent<BoxCollider>().enabled = true;
				break;
			#endregion
			case 5://主界面任务武器
			case 8://衣服
			#region
				if(arrowFsa != null)
				{
					GameObject.Destroy(arrowFsa.gameObject);
				}
				
				if(ringg != null)
				{
					ringtype = 0;
					GameObject.Destroy(ringg);
				}
				
				// Steps 5 and 8 point at the task button with a smaller ring. Starting at ringtype
				// 3 makes the pulse alternate between 0.5 and 0.9 instead of 0.6 and 1.1.
				ringg = gameHallButtonView.AddSprite(gameHallButtong,"ringg",new Vector3(-360f,85,-1),Vector3.one);
				gameHallButtonView.AddImage(ringg,"ringui","npcAtlas","ringrect",Vector3.zero,Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
				
				addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*0.5f,new Color32(255,255,255,150));
				startTween();
				ringtype = 3;
				
				arrowFsa = gameHallButtonView.AddAnimation(gameHallButtong,"arrowAnim",new Vector3(-320,65f,-30),Vector3.one,"npcAtlas","arrowgogo",true);
				arrowFsa.SetFps(5);
				arrowFsa.transform.localRotation = Quaternion.Euler(new Vector3(0,0,270f));
				arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
				
				toTaskg.GetComponent<BoxCollider>().enabled = true;

				break;
			#endregion
			// Pseudo-step 80, sent by the guide-changed handler for NpcType 6, only locks every
			// collider under the bar.
			case 80://npc动画界面消失
				BoxCollider[] ncpboxs = gameHallButtong.GetComponentsInChildren<BoxCollider>();
				foreach(BoxCollider box in ncpboxs)
				{
					box.enabled = false;
				}
				break;
			default:
				// Step 25 locks the bar only at level 10 or above. Step 27 at level 12 or above
				// repeats the main-menu pointing setup used for steps 12, 14 and 19.
				if(stepCount == 25)
				{
					if(myInfo.Level >= 10){
						BoxCollider[] boxs2 = gameHallButtong.GetComponentsInChildren<BoxCollider>();
						foreach(BoxCollider box in boxs2)
						{
							box.enabled = false;
						}

					}
				}
				if(stepCount == 27)
				{
					if(myInfo.Level >= 12){
						BoxCollider[] boxs2 = gameHallButtong.GetComponentsInChildren<BoxCollider>();
						foreach(BoxCollider box in boxs2)
						{
							box.enabled = false;
						}
						
						
						if(arrowFsa != null)
						{
							GameObject.Destroy(arrowFsa.gameObject);
						}
						
						if(ringg != null)
						{
							ringtype = 0;
							GameObject.Destroy(ringg);
						}
						
						ringg = gameHallButtonView.AddSprite(gameHallButtong,"ringg",new Vector3(360f,-192,-29),Vector3.one);
						gameHallButtonView.AddImage(ringg,"ringui","npcAtlas","ringrect",Vector3.zero,Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
						
						addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*0.6f,new Color32(255,255,255,150));
						startTween();
						ringtype = 1;
						
						arrowFsa = gameHallButtonView.AddAnimation(gameHallButtong,"arrowAnim",new Vector3(370,-150,-30),Vector3.one,"npcAtlas","arrowgogo",true);
						arrowFsa.SetFps(5);
						arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
						mainmenubutg.GetComponent<BoxCollider>().enabled = true;
						
					}

				}
				break;

			}
		}
		
		/// <summary>
		/// Restores the bar after a guide sequence returns. For any step of 25 or more, both switch
		/// branches do the same work: unlock the colliders, re-apply slot visibility, and re-send
		/// badge and daily-popup notifications. Steps below 25 change nothing.
		/// </summary>
		public void GuideRetuen(int returnCount)
		{

			int i = returnCount;
			switch(i)
			{
			case 25:
				Debug.LogWarning("retrun");
				if(returnCount >= 25)
				{

				
				BoxCollider[] boxs = gameHallButtong.GetComponentsInChildren<BoxCollider>();
				foreach(BoxCollider box in boxs)
				{
					box.enabled = true;
				}
				
				if(gameStatus.GameButtonID[0] == 1 || gameStatus.GameButtonID[1] == 2)
				{
					if(gameStatus.IsShowButton[0] || gameStatus.IsShowButton[1])
					{
						if(myInfo.Level >= 13)
						{
							toMonsterFight.SetActive(true);//小怪物攻城
						}else{
							toMonsterFight.SetActive(false);
						}
					}else{
						toMonsterFight.SetActive(false);
					}
				}
				if(gameStatus.GameButtonID[2] == 3)
				{
					if(gameStatus.IsShowButton[2])
					{
						
						toGodTop100g.SetActive(true);
					}else{
						
						toGodTop100g.SetActive(false);
					}
				}
				if(gameStatus.GameButtonID[3] == 4)
				{
					if(gameStatus.IsShowButton[3])
					{
							toLotteryg.SetActive(true);
						
					}else{
						
						toLotteryg.SetActive(false);
					}
				}
				if(gameStatus.GameButtonID[6] == 7)
				{
					if(gameStatus.IsShowButton[6])
					{
						
						toWorldboss.SetActive(true);
					}else{
						
						toWorldboss.SetActive(false);
					}
				}
				if(gameStatus.GameButtonID[7] == 8)
				{
					if(gameStatus.IsShowButton[7])
					{
						
						toVideo.SetActive(true);
					}else{
						
						toVideo.SetActive(false);
					}
				}
				                                                                                                
				// These sends loop back into this mediator's own handlers, or into the church-time
				// listener, to redraw badges that were skipped during the guide.
				if(gameStatus.TaskFinishCount>0)
				{
					SendNotification(SHOW_TASKFINISHICON);
				}

				if(gameStatus.ChurchRefreshTime0 <= 0)
				{
					SendNotification("SHOW_CHURCH_TIME");
				}
                                
				if(gameStatus.IsLoginBonse)
				{
					SendNotification(SHOW_LOGINBONUS);
				}

				// Unlike initialization, all three daily popups hang off IstodayFirstGame, and
				// both daily flags are cleared together.
				if(gameStatus.IstodayFirstGame)
				{
					SendNotification("CMD_PopupMenuCommand",typeof(TimeActivityMediator));

					if(gameStatus.Offlinemins >= 5)
					{
						SendNotification("CMD_PopupMenuCommand",typeof(OfflineminsMediator));
					}
					
					SendNotification("CMD_PopupMenuCommand",typeof(NewNoticeMediator));
					gameStatus.IstodayFirstGame = false;
					gameStatus.TodayFirstGame = false;
				}

				}
				break;
			default:
				if(returnCount >= 25)
				{
					BoxCollider[] boxs = gameHallButtong.GetComponentsInChildren<BoxCollider>();
					foreach(BoxCollider box in boxs)
					{
						box.enabled = true;
					}
					
					if(gameStatus.GameButtonID[0] == 1 || gameStatus.GameButtonID[1] == 2)
					{
						if(gameStatus.IsShowButton[0] || gameStatus.IsShowButton[1])
						{
							if(myInfo.Level >= 13)
							{
								toMonsterFight.SetActive(true);//小怪物攻城
							}else{
								toMonsterFight.SetActive(false);
							}
						}else{
							toMonsterFight.SetActive(false);
						}
					}
					if(gameStatus.GameButtonID[2] == 3)
					{
						if(gameStatus.IsShowButton[2])
						{
							
							toGodTop100g.SetActive(true);
						}else{
							
							toGodTop100g.SetActive(false);
						}
					}
					if(gameStatus.GameButtonID[3] == 4)
					{
						if(gameStatus.IsShowButton[3])
						{
								toLotteryg.SetActive(true);
							
						}else{
							
							toLotteryg.SetActive(false);
						}
					}
					if(gameStatus.GameButtonID[6] == 7)
					{
						if(gameStatus.IsShowButton[6])
						{
							
							toWorldboss.SetActive(true);
						}else{
							
							toWorldboss.SetActive(false);
						}
					}
					if(gameStatus.GameButtonID[7] == 8)
					{
						if(gameStatus.IsShowButton[7])
						{
							
							toVideo.SetActive(true);
						}else{
							
							toVideo.SetActive(false);
						}
					}


					if(gameStatus.TaskFinishCount>0)
					{
						SendNotification(SHOW_TASKFINISHICON);
					}
					
					if(gameStatus.ChurchRefreshTime0 <= 0)
					{
						SendNotification("SHOW_CHURCH_TIME");
					}
					
					if(gameStatus.IsLoginBonse)
					{
						SendNotification(SHOW_LOGINBONUS);
					}
					
					if(gameStatus.IstodayFirstGame)
					{
						SendNotification("CMD_PopupMenuCommand",typeof(TimeActivityMediator));
						
						if(gameStatus.Offlinemins >= 5)
						{
							SendNotification("CMD_PopupMenuCommand",typeof(OfflineminsMediator));
						}
						
						SendNotification("CMD_PopupMenuCommand",typeof(NewNoticeMediator));
						gameStatus.IstodayFirstGame = false;
						gameStatus.TodayFirstGame = false;
					}
					
				}
				break;
				
			}
			
		}
		
		/// <summary>
		/// Toggles the icon row, but only when no transition is in progress. At guide step 27 and
		/// level 12 or above, a press on an already open row does not collapse it. It instead
		/// leaves only mainicon_2 clickable and moves the ring and arrow onto it.
		/// </summary>
		private void changeMainButtonStatus() {
			if (gameStatus.NewbieGuideStep == 27 && myInfo.Level >= 12)
			{
					if (isMainButtonTweenOver) {
						isMainButtonTweenOver = false;			
						
						if (!isMainButtonSpread) {
							SendNotification(SHOW_MAINBUTTON);
							isMainButtonSpread = !isMainButtonSpread;
						} else {
							// No tween starts on this path, so isMainButtonTweenOver stays false
							// until a later tweenlabel or panExpAllMenu tween finishes.
							for(int i = 0; i < mainicong.Length; i++)
							{
								mainicong[i].GetComponent<BoxCollider>().enabled = false;
							}
							//主城镇
							mainicong[2].GetComponent<BoxCollider>().enabled = true;
							
							if(ringg != null)
							{
								ringg.transform.localPosition = new Vector3(118f,-196,-29f);
							}
							
							if(arrowFsa != null)
							{
								arrowFsa.gameObject.transform.localPosition = new Vector3(132f,-150,-30f);
							}
						}
						
					}
			}else{
				// The normal toggle: it sends SHOW_MAINBUTTON or HIDE_MAINBUTTON and flips the
				// flag straight away. The tweenlabel completion then reads the flag to decide
				// between enabling the icons and deactivating them.
				if(isMainButtonTweenOver) {
					isMainButtonTweenOver = false;			
					
					if (!isMainButtonSpread) {
						SendNotification(SHOW_MAINBUTTON);
					} else {
						SendNotification(HIDE_MAINBUTTON);
					}
					isMainButtonSpread = !isMainButtonSpread;
					
				}
			}
		}
		
		/// <summary>
		/// Dispatches on the name of the object whose tween finished. Most cases start the next
		/// tween, which keeps the ring, badges and images animating in a loop.
		/// </summary>
		public override void OnObjectTweenOver(GameObject obj) {
			base.OnObjectTweenOver(obj);
			switch(obj.name) {
				//防止动画乱套
			case "panExpAllMenu":
				isMainButtonTweenOver = true;
				break;
			// Advances the ring pulse: phase 1 grows it to 1.1 at full alpha, phase 2 shrinks it
			// back to 0.6 at alpha 150, and phases 3 and 4 do the same between 0.9 and 0.5. A
			// ringtype of 0 stops the loop.
			case "ringg":
				if(ringg != null)
				{
						if(ringtype == 1)
						{
							addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*1.1f,new Color32(255,255,255,255));
							startTween();
							ringtype = 2;
						}else if(ringtype == 2)
						{
							addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*0.6f,new Color32(255,255,255,150));
							startTween();
							ringtype = 1;
						}else if(ringtype == 3)
						{
							addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*0.9f,new Color32(255,255,255,255));
							startTween();
							ringtype = 4;
						}else if(ringtype == 4)
						{
							addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*0.5f,new Color32(255,255,255,150));
							startTween();
							ringtype = 3;
						}
				}
				break;
			// Ends an expand or collapse. Expanded icons become clickable, while collapsed ones
			// are deactivated. The guide steps below then narrow the clickable set again.
			case "tweenlabel":
					if(isMainButtonSpread)
					{
						for(int i = 0;i<mainicong.Length;i++){
							mainicong[i].GetComponent<BoxCollider>().enabled = true;
						}

					}else{
						for(int i = 0;i<mainicong.Length;i++){
							mainicong[i].SetActive(false);
						}
						
					}
					isMainButtonTweenOver = true;
					// At step 12 only the equipment icon, mainicon_4, stays clickable, and the
					// ring and arrow move over it. The main menu button stays locked so the row
					// cannot be collapsed mid-step.
					if (gameStatus.NewbieGuideStep == 12)
					{

						for(int i = 0; i < mainicong.Length; i++)
						{
							mainicong[i].GetComponent<BoxCollider>().enabled = false;
						}
						//装备
						mainicong[4].GetComponent<BoxCollider>().enabled = true;
						
						if(ringg != null)
						{
							ringg.transform.localPosition = new Vector3(-40f,-196,-29f);
						}
						
						if(arrowFsa != null)
						{
							arrowFsa.gameObject.transform.localPosition = new Vector3(-28f,-150,-30f);
						}
						
						mainmenubutg.GetComponent<BoxCollider>().enabled = false;

					}else if(gameStatus.NewbieGuideStep == 19 || (gameStatus.NewbieGuideStep == 27&&myInfo.Level >= 12))
					{
						// At step 19, or at step 27 with level 12 or above, only mainicon_2 stays
						// clickable, with the ring and arrow moved over it.
						for(int i = 0; i < mainicong.Length; i++)
						{
							mainicong[i].GetComponent<BoxCollider>().enabled = false;
						}
						//主城镇
						mainicong[2].GetComponent<BoxCollider>().enabled = true;
						
						if(ringg != null)
						{
							ringg.transform.localPosition = new Vector3(118f,-196,-29f);
						}
						
						if(arrowFsa != null)
						{
							arrowFsa.gameObject.transform.localPosition = new Vector3(132f,-150,-30f);
						}
						
						mainmenubutg.GetComponent<BoxCollider>().enabled = false;
					}else{
						// Outside those steps the main menu button is unlocked again, after its
						// own click disabled it to block double presses during the tween.
						mainmenubutg.GetComponent<BoxCollider>().enabled = true;
					}
					break;
					
			// Pulses the login-bonus badge by alternating its width tween between (22,37) and
			// (33,55). The badge object is the one named LoginBonse, not the button.
			case "LoginBonse":
				if(isNewbe)
				{
					addTween(TweenType.Width ,loginBonseg.gameObject,UITweener.Method.EaseInOut,0.8f,new Vector3(22,37,1));
					startTween();
					isNewbe = false;
				}else{
					addTween(TweenType.Width ,loginBonseg.gameObject,UITweener.Method.EaseInOut,0.8f,new Vector3(33,55,1));
					startTween();
					isNewbe = true;
				}
				
				break;
				
			case "toTaskimg":
				
					if(isTask)
					{
						addTween(TweenType.Width ,taskfinish.gameObject,UITweener.Method.EaseInOut,0.8f,new Vector3(22,37,1));
						startTween();
						isTask = false;
					}else{
						addTween(TweenType.Width ,taskfinish.gameObject,UITweener.Method.EaseInOut,0.8f,new Vector3(33,55,1));
						startTween();
						isTask = true;
					}
					
				break;

			// Alternates the time-activity image between full white and gray (130), so it blinks
			// as long as the chain keeps running.
			case "toTimeActivityImg":
				if(isActivity)
				{
					addTween(TweenType.Color ,toTimeActivityImg.gameObject,UITweener.Method.EaseInOut,0.8f,new Color32(255,255,255,255));
					startTween();
					isActivity = false;
				}else{
					addTween(TweenType.Color ,toTimeActivityImg.gameObject,UITweener.Method.EaseInOut,0.8f,new Color32(130,130,130,255));
					startTween();
					isActivity = true;
				}
				break;

            case "toMonsterFightImg":
                byte opcity = 255;
				// Each completion of this fast chain also re-checks Onlinetime. When the reward
				// time has passed, the reward animation is shown again without any notification
				// arriving.
				if((gameStatus.Onlinetime-System.DateTime.Now).TotalSeconds <= 0)
				{
                    fanim.gameObject.SetActive(true);
                }
				
				// opcity stays at 255, so both branches tween to opaque white. The alternation
				// keeps a 0.1-second tween running continuously.
				if(toMonFight)
				{
					addTween(TweenType.Color ,toMonsterFightImg.gameObject,UITweener.Method.EaseInOut,0.1f,new Color32(255,255,255,255));
					startTween();
					toMonFight = false;
				}else{
					addTween(TweenType.Color ,toMonsterFightImg.gameObject,UITweener.Method.EaseInOut,0.1f,new Color32(255,255,255,opcity));
					startTween();
					toMonFight = true;
				}
				
				break;
			}
		}

		/// <summary>
		/// Dispatches on the clicked object's name. Every click first closes the monster-fight
		/// popup, unless the click is that popup's own Fightbut, and hides the status info.
		/// </summary>
		public override void OnClick(GameObject sender) {
			base.OnClick(sender);

			// GameObject.Destroy takes effect at the end of the frame, so later code in this call
			// still sees monsterfightmenuobj as non-null.
			if(!sender.name.Equals("Fightbut")){
			     if (monsterfightmenuobj != null)
			     {
			         GameObject.Destroy(monsterfightmenuobj);
			     }
			} 

            SendNotification("HIDE_MYSTATUS_INFO");
			switch(sender.name) {
			//第一级菜单 开始相关
			case "mainmenubut":
				// Locked until the tweenlabel completion re-enables it, so a second press cannot
				// start another transition mid-tween.
				mainmenubutg.GetComponent<BoxCollider>().enabled = false;
				changeMainButtonStatus();
				break;
			case "mainicon_4":
				// Clears the selected soldier. During the guide it also records the lowest
				// fighting sid as soldierFirstId, using the same search as initialization.
				gameStatus.soldierId = 0;

				if(gameStatus.NewbieGuideStep < 25)
				{
					foreach (KeyValuePair<int,SoldierData> pair in myInfo.Soldiers) 
					{
						SoldierData soldierData = myInfo.Soldiers[pair.Key];
						if (soldierData == null)continue;
						if (soldierData.isFighting)
						{
							if(selectedsid == 0)
							{
								selectedsid = soldierData.sid;
							}
							
							if(selectedsid > soldierData.sid)
							{
								selectedsid = soldierData.sid;
							}
						}
					}
					gameStatus.soldierFirstId = selectedsid;
				}
					
					// At step 12 the click also removes the arrow and ring and calls
					// changeMainButtonStatus. The soldier list opens as a popup with one sbyte
					// parameter of 2.
					if(gameStatus.NewbieGuideStep == 12)//新手引导第12步
					{
						//通知隐藏箭头
						SendNotification("NOTIFICATION_DELETE_ARROW");
						
						if(ringg != null)
						{
							ringtype = 0;
							GameObject.Destroy(ringg);
						}
						
						changeMainButtonStatus();
					}

					gameStatus.ShowSoldierType = AllSoldierListMediator.SHOW_TYPE.AllSoldier;
					OpenWindowParmVO parmWeapon = new OpenWindowParmVO();
					parmWeapon.openMode =  OpenWindowParmVO.OpenMode.Popup;
					parmWeapon.WindowType = typeof(AllSoldierListMediator);
					parmWeapon.Paramers = new object[1];	
					parmWeapon.Paramers[0] = (sbyte)2;
					SendNotification("CMD_PopupMenuCommand",parmWeapon);
				break;
			// Clearing IsButBuy before opening the bag.
			case "mainicon_3":
				gameStatus.IsButBuy = false;
				SendNotification("CMD_PopupMenuCommand",typeof(BagMediator));
				break;
			case "mainicon_0":
				SendNotification("CMD_PopupMenuCommand",typeof(GameSettingMediator));
				break;
			//布阵跳转按键合成
			case "mainicon_2":
				//新手引导第19步走这里
				if(gameStatus.NewbieGuideStep == 19){
					//通知隐藏箭头
					if(ringg != null)
					{
						ringtype = 0;
						GameObject.Destroy(ringg);
					}
					SendNotification("NOTIFICATION_DELETE_ARROW");
					changeMainButtonStatus();
					//通知服务器
					gameStatus.NewbieGuideStep++;
					gameStatus.saveUserProfile();
					
					// The guide-step report used throughout: increment the step, save the profile,
					// and hand Message(1,17) carrying the new step as one byte to the socket
					// proxy's Data.
					Message msg2 = new Message(1,17);
					msg2.writeByte(gameStatus.NewbieGuideStep);
					
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg2;
					
					sender.GetComponent<BoxCollider>().enabled = false;
				}
				//Form31 合成 场景
				else if(gameStatus.NewbieGuideStep == 27 && myInfo.Level >= 12)
				{
					if(ringg != null)
					{
						ringtype = 0;
						GameObject.Destroy(ringg);
					}
					//通知服务器
					gameStatus.NewbieGuideStep++;
					gameStatus.saveUserProfile();
					
					Message msg2 = new Message(1,17);
					msg2.writeByte(gameStatus.NewbieGuideStep);
					
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg2;
					//通知隐藏箭头
					SendNotification("NOTIFICATION_DELETE_ARROW");
					changeMainButtonStatus();
					sender.GetComponent<BoxCollider>().enabled = false;
				}
				

				// The formation popup opens on every mainicon_2 click, whether or not a guide step
				// was advanced above.
				SendNotification("CMD_PopupMenuCommand", typeof(NewFormationMediator));
				break;
			// Kakao builds open ZyTestAddMediator instead. Otherwise an already registered friend
			// mediator is re-shown rather than opened a second time.
			case "mainicon_1": //好友界面 点击
				Dictionary<string,string> sia = new Dictionary<string, string>();
				sia["游戏账号"] = gameStatus.Username;
				sia["点击事件"] = "点击好友事件";
				Umeng.Analytics.Event("ChickFriend",sia,1);
				gameStatus.musicType = 0;

                if (Configration.isKaKaoBuilding)
                {
				    SendNotification("CMD_PopupMenuCommand",typeof(ZyTestAddMediator));
                }
                else
                    if (Facade.HasMediator("MEDIATOR_FriendMediator"))
                    {
                        SendNotification("SHOW_FRIENDMEDIATOR");
                    }
                    else
                    {
                        SendNotification("CMD_PopupMenuCommand", typeof(FriendMediator));
                    }
				break;


			//主城镇 场景
			case "gotoworld":
				//合击场景
				if(gameStatus.NewbieGuideStep == 2)
				{
					//通知服务器第3步
					gameStatus.NewbieGuideStep++;
					gameStatus.saveUserProfile();

					Message msg2 = new Message(1,17);
					msg2.writeByte(gameStatus.NewbieGuideStep);

					Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg2;
				}

				// The world map opens only if at least one soldier is fighting. Null entries are
				// skipped, and otherwise a tip dialog is shown.
				bool hasM = false;
				foreach (KeyValuePair<int,SoldierData> pair in myInfo.Soldiers) 
				{
					SoldierData soldierData = myInfo.Soldiers[pair.Key];
					if (soldierData == null)continue;
					if (soldierData.isFighting) 
					{
						hasM = true;
						break;
					}
				}
				if(hasM) 
				{
					SendNotification("CMD_PopupMenuCommand",typeof(WorldMapMediator));
				} 
				else 
				{
					gameStatus.TipsType = 2;
					gameStatus.dialogTips = Common.getLocaleString("cs_FightChatMediator_851_0");
					if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification("SHOW_TIPS");
					}else{
						SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
					}
				}

				break;

				//vip领取
			case "toRecharge": //VIP
				// Logs the recharge click with account and level, clears IsVip, and opens the VIP
				// view.
				Dictionary<string,string> sita = new Dictionary<string, string>();
				sita["游戏账号"] = gameStatus.Username;
				sita["角色等级"] = ""+myInfo.Level;
				sita["点击事件"] = "点击充值按键次数";
				Umeng.Analytics.Event("addstatistical13",sita,1);

				gameStatus.IsVip = false;
				SendNotification("CMD_PopupMenuCommand",typeof(VipViewMediator));
				break;
				//小怪物攻城

			case "toMonsterFight":
                // A click while the popup is open only closes it. Otherwise the click logs an
                // analytics event and sends Message(31,1). A type-1 monster-fight reply is what
                // rebuilds the popup in processdaymonster.
                if (monsterfightmenuobj != null)
                {
                    GameObject.Destroy(monsterfightmenuobj);
                }
                else
                {
					Dictionary<string,string> sib = new Dictionary<string, string>();
					sib["游戏账号"] = gameStatus.Username;
					sib["角色等级"] = ""+myInfo.Level;
					sib["点击事件"] = "怪物攻城点击次数";
					Umeng.Analytics.Event("addstatistical11",sib,1);

                    Message msg2 = new Message(31, 1);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg2;
                }
				break;

				//新手任务
			case "toTask":
				//通知向导删掉箭头
				if(arrowFsa != null)
				{
					GameObject.Destroy(arrowFsa.gameObject);
				}
				
				if(ringg != null)
				{
					ringtype = 0;
					GameObject.Destroy(ringg);
				}
				
				// Step 5 advances the guide to 6 and reports it. Step 8 only removes the arrow.
				// Both lock the button so it cannot be pressed twice. Outside those steps the
				// click logs two analytics events.
				if(gameStatus.NewbieGuideStep == 5)
				{
					gameStatus.NewbieGuideStep++;
					gameStatus.saveUserProfile();
					
					Message msg2 = new Message(1,17);
					msg2.writeByte(gameStatus.NewbieGuideStep);
					
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg2;
					
					SendNotification("NOTIFICATION_DELETE_ARROW");
					sender.GetComponent<BoxCollider>().enabled = false;
				}else if(gameStatus.NewbieGuideStep == 8)
				{
					SendNotification("NOTIFICATION_DELETE_ARROW");
					sender.GetComponent<BoxCollider>().enabled = false;
				}else{
					Dictionary<string,string> sic = new Dictionary<string, string>();
					sic["游戏账号"] = gameStatus.Username;
					sic["点击事件"] = "点击主界面任务";
					Umeng.Analytics.Event("OneChickAllMisson",sic,1);
				    //玩家每次点击主界面任务按钮  发送数据到友盟统计
					Dictionary<string,string> sid = new Dictionary<string, string>();
					sid["游戏账号"] = gameStatus.Username;
					sid["点击事件"] = "点击主界面任务";
					Umeng.Analytics.Event("ChickAllMisson",sid,1);
				}

				// MissonType 1 is set before the task window opens, whichever branch ran.
				gameStatus.MissonType = 1;
				SendNotification("CMD_PopupMenuCommand",typeof(TaskMediator));
				break;

			case "toVideo":
				// Hands straight off to the AppStore helper's OnVideo, with no state change here.
				Assets.valdaren.The3rdSide.AppStore.AppStore.AppStore.OnVideo();
				break;

			//邮件
			case "toMail": 
				Dictionary<string,string> si = new Dictionary<string, string>();
				si["游戏账号"] = gameStatus.Username;
				si["玩家等级"] = myInfo.Level.ToString();
				Umeng.Analytics.Event("ChickMail",si,1);

				SendNotification("CMD_PopupMenuCommand",typeof(MailMediator));
				break;
				
				//签到领取
			case "toLoginPresent": 
				SendNotification("CMD_PopupMenuCommand",typeof(LoginBonusMediator));
				break;
				//新手目标 场景
			case "toTarget":
				
				// Step 23 removes the ring, advances the guide to 24 and reports it. Every click
				// then logs an analytics event and opens the newbie task window.
				if(gameStatus.NewbieGuideStep == 23)
				{
					//通知向导删掉箭头2
					if(ringg != null)
					{
						ringtype = 0;
						GameObject.Destroy(ringg);
					}
					gameStatus.NewbieGuideStep++;
					gameStatus.saveUserProfile();
					
					Message msg2 = new Message(1,17);
					msg2.writeByte(gameStatus.NewbieGuideStep);
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg2;
					
					SendNotification("NOTIFICATION_DELETE_ARROW");
				}

				Dictionary<string,string> sif = new Dictionary<string, string>();
				sif["游戏账号"] = gameStatus.Username;
				sif["角色等级"] = ""+myInfo.Level;
				sif["点击事件"] = "目标点击次数";
				Umeng.Analytics.Event("addstatistical0",sif,1);

				SendNotification("CMD_PopupMenuCommand",typeof(NewbieTaskMediator));
				break;
				
			case "toGodTop100": //封测活动
				SendNotification("CMD_PopupMenuCommand",typeof(NewActivityMediator));
				break;
			//时间活动
			case "toTimeActivity": 
				Dictionary<string,string> sig = new Dictionary<string, string>();
				sig["游戏账号"] = gameStatus.Username;
				sig["玩家等级"] = myInfo.Level.ToString();
				Umeng.Analytics.Event("ChickActivity",sig,1);

				SendNotification("CMD_PopupMenuCommand",typeof(ActivityMediator));
				break;
			//对话
			case "toTalk":
				Dictionary<string,string> sih = new Dictionary<string, string>();
				sih["游戏账号"] = gameStatus.Username;
				sih["玩家等级"] = myInfo.Level.ToString();
				Umeng.Analytics.Event("ChickTalk",sih,1);

				SendNotification("CMD_PopupMenuCommand",typeof(FightChatMediator));
				break;

			case "toShop":
				Dictionary<string,string> sii = new Dictionary<string, string>();
				sii["游戏账号"] = gameStatus.Username;
				sii["玩家等级"] = myInfo.Level.ToString();
				Umeng.Analytics.Event("ChickShop",sii,1);
				SendNotification("CMD_PopupMenuCommand",typeof(ShopMediator));
				break;
				
			case "toLottery":
				Dictionary<string,string> sij = new Dictionary<string, string>();
				sij["游戏账号"] = gameStatus.Username;
				sij["玩家等级"] = myInfo.Level.ToString();
				Umeng.Analytics.Event("ChickActivity2",sij,1);

				SendNotification("CMD_PopupMenuCommand",typeof(NewRouletteMediator));
				break;
            case "KakaoFriends":
                SendNotification("CMD_PopupMenuCommand",typeof(ZyTestAddMediator));
                break;
			case "Fightbut":
				// Sends one fight request per arming. The flag stays false until an error reply
				// re-arms it, so repeat presses before then send nothing.
				if(isFightbut)
				{
					isFightbut = false;
					Message msg2 = new Message(31, 2);
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg2;
				}
				break;
				//世界老板
			case "toWorldBoss":
				SendNotification("CMD_PopupMenuCommand",typeof(WorldBossMediator));
				break;
			case "toOnlineReward":
					// Requests the online reward with Message(20,3). processDaymission's type-3
					// reply hides the same reward animation on success.
					Message msg1 = new Message(20, 3);
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg1;
				break;
			// Shown in place of the target button once every newbie task is reported done, or on
			// HIDE_NEWBIETASKICON.
			case "toHelp":
				SendNotification("CMD_PopupMenuCommand",typeof(TargetMediator));
				break;
			}
		}
	}
}
