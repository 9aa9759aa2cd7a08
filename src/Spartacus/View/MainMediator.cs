/*
 * Runs the login and title screen as a PureMVC mediator. It builds the server picker from the
 * configuration XML, plays the title animations, and moves the player through three connections:
 * the login gate, account login or registration, then the group service and the game server.
 * Server replies of the login sort come in under the "MSG_LOGIN" notification, and processLogin
 * parses each payload with one shared DataInputStream. Requests go out by assigning a Message to
 * the socket proxy's Data. Build flags on Configration choose between the typed username and
 * password path and an SDK auto-login path. initUI reads severgroupmsg and defaultServerID, which
 * OnRegister fills, so OnRegister must run first.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using PureMVC.Interfaces;
using PureMVC.Patterns;

using System.Xml;
using System.Text;

using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.util;

using Assets.valdaren.framework.impl;

using Assets.valdaren.Spartacus.impl;

using Assets.valdaren.The3rdSide.Kakao.Common;

using Hashtable = System.Collections.Generic.Dictionary<string, int>;

namespace Assets.valdaren.Spartacus.View
{
	/// <summary>
	/// Keeps the login flow's state in private fields that the notification handlers, the click
	/// handler and the coroutines all share. Tween-completion callbacks chain the title animations
	/// through the rateType step counter.
	/// </summary>
	internal class MainMediator : ValdarenMediator
	{
		/// <summary>
		/// Declared with new so that this name hides the base constant; the constructor passes it
		/// to the base class, and the facade registers the mediator under it.
		/// </summary>
		public new const string MEDIATOR_NAME="MEDIATOR_MainMediator"; 

		// CommandName--控制器上菜单栏
		public const string SHOW_CONTROLLER_BAR="SHOW_CONTROLLER_BAR";
		
		/// <summary>
		/// SHOW_REGISTER and HIDE_REGISTER toggle the registration panel; HIDE_REGISTER also
		/// empties all three registration inputs, so reopening the panel always starts blank.
		/// </summary>
		public const string SHOW_REGISTER ="SHOW_REGISTER";
		
		public const string HIDE_REGISTER = "HIDE_REGISTER";
		
		/// <summary>
		/// The body of this notification must be a bool, which becomes the active state of the
		/// title group that holds the server picker.
		/// </summary>
		public const string SHOW_SELECT_SERVER="SHOW_SELECT_SERVER";
		
		/// <summary>
		/// SHOW_LOGIN fills the fields with the saved credentials unless isFirstPlayGame is set;
		/// HIDE_LOGIN clears both fields.
		/// </summary>
		public const string SHOW_LOGIN = "SHOW_LOGIN";
		
		public const string HIDE_LOGIN = "HIDE_LOGIN";
		
		/// <summary>
		/// SHOW_START_GAME hides the loading overlay and shows the start-game panel;
		/// HIDE_START_GAME is received but its case does nothing.
		/// </summary>
		public const string SHOW_START_GAME = "SHOW_START_GAME";
		
		public const string HIDE_START_GAME = "HIDE_START_GAME";
		
		/// <summary>
		/// Subscribed in ListNotificationInterests, but its case in HandleNotification returns
		/// without doing anything.
		/// </summary>
		public const string CMCC_LOGIN_SUCCESS = "CMCC_LOGIN_SUCCESS";
		
		/// <summary>
		/// Handled like a tap on the touch label: it destroys that label, connects to the login
		/// gate and shows the server picker.
		/// </summary>
		public const string NOTIFICATION_LOG_IN = "NOTIFICATION_LOG_IN";
		
		/// <summary>
		/// Keeps the last values that passed the register-form check. processLogin falls back to
		/// them when the login username field is empty, and the CMCC touch path copies them into
		/// gameStatus.
		/// </summary>
		private string regUserName=string.Empty; //注册界面用户名
		
		private string regPassword=string.Empty; //注册界面密码
		
		/// <summary>
		/// Starts as gameStatus.LastSelectedServerId after getServerList has checked that value. A
		/// click on a list entry replaces it, and waittime sends it as the chosen server.
		/// </summary>
		private int defaultServerID;
		
		
		/// <summary>
		/// Assigned in OnInitializeViewCompleted; every widget lookup goes through it, and the
		/// coroutines run on it because they need a MonoBehaviour host.
		/// </summary>
		private MainView mainView;
		
		/// <summary>
		/// Shared status object fetched in OnRegister. It holds the credentials, hosts, ports and
		/// session keys that persist across screens.
		/// </summary>
		private GameStatusVO gameStatus;
		
		/// <summary>
		/// One reader reused for every reply; processLogin resets its buffer and position on each
		/// call, so nothing carries over from one packet to the next.
		/// </summary>
		DataInputStream dis=new DataInputStream();
		
		private bool isFirstPlayGame=false; //是否第一次游戏,用于显示登录框时,帐号和密码框值是否赋值
		
		private MyInfoVo myInfo;
		
		ResourceCache resourceCache = ResourceCache.Instance;
		
		/// <summary>
		/// Set when the SDK auto-login request is sent; doLoginToServer clears it and sets
		/// isInLoginServerState instead.
		/// </summary>
		private bool isInLoginUserState=false;
		
		private bool isInLoginServerState = false;
		
		/// <summary>
		/// Polled every half second by waittime; set when the SOCK_GROUPCONNECTED notification
		/// arrives.
		/// </summary>
		private bool isGroupServerConnected=false;
		
		private bool isLogined = false;
		
		/// <summary>
		/// Guards the bulletin case so that a reconnect to the login gate that resends the bulletin
		/// does not rebuild or reanimate the panel.
		/// </summary>
		private bool isGetedBulletin = false;
		
		private GameObject panbulletin;
		
		/// <summary>
		/// Both buttons are slid apart by the SHOW_CONTROLLER_BAR case.
		/// </summary>
		private UIImageButton butLogin;
		
		private UIImageButton butAccount;
		
		private UIPopupList popUpList;
		
		List<string> severs=new List<string>();
		
		private UILabel selectServerLabel;
		
		/// <summary>
		/// Re-tweened alongside ratespriteg; its tween completion, not the sprite's, advances the
		/// bobbing steps in OnObjectTweenOver.
		/// </summary>
		private UILabel tweenLabel;
		
		/// <summary>
		/// The login, register and start-game panels are looked up and hidden in
		/// OnInitializeViewCompleted and later toggled by notifications.
		/// </summary>
		private GameObject showLoging;
		
		private GameObject showRegisterg;
		
		private GameObject startgameGO;
		
		private GameObject kakaoSpriteg;
		
		private GameObject ratespriteg;
		
		private UIInput txtReUserName;
		
		private UIInput txtRePassword;
		
		private UIInput txtReRePassword;
		
		private UIInput txtPassword;
		
		private UIInput txtUserName;
		
		/// <summary>
		/// uprate and downrate are radial-fill rings that rateUpdate grows from 0 to 1.
		/// </summary>
		private UISprite uprate;
		
		private UISprite downrate;
		
		/// <summary>
		/// Backdrop behind the expanded server list; it is shown and hidden together with
		/// serverListPanel.
		/// </summary>
		private UISprite serveralphabg;
		
		/// <summary>
		/// Effect object instantiated from the Login bundle and parented under ratespriteg.
		/// </summary>
		private GameObject fbxBottomGO;
		
		/// <summary>
		/// Keeps the rateUpdate loop alive; cleared on the first tweenLabel completion.
		/// </summary>
		private bool isRunning = false;
		
		/// <summary>
		/// Animation step counter. 1 means the first scale-in is running, 2 means the rings are
		/// filling, 3 means the first move is running, and after that it alternates between 4 and 5
		/// so the sprite bobs between y=150 and y=160.
		/// </summary>
		private byte rateType = 0;

		/// <summary>
		/// Height-tweened between 45 (collapsed) and 165 (expanded) to open and close the server
		/// list.
		/// </summary>
		private UISprite serverSelectRect = null;
		
		private UISprite startGameRect = null;
		
		private UIPanel panServerSelect = null;
		
		private UILabel selectServerLab = null;
		
		/// <summary>
		/// Pulses between alpha 255 and 0 through OnObjectTweenOver until a tap destroys it.
		/// </summary>
		private UILabel touchScreenLab = null;
		
		private UILabel KakaoTouchLab = null;

		private Groupmsg[] groupmsg=null;
		
		/// <summary>
		/// Filled by getServerList with one entry per Server node, each entry holding exactly one
		/// Servermsg.
		/// </summary>
		private Groupmsg[] severgroupmsg=null;
		
		/// <summary>
		/// Indexed by a server's type byte in initUI, so only types 0, 1 and 2 are accepted; any
		/// other type throws IndexOutOfRangeException. The [rrggbb]...[-] wrappers are NGUI color
		/// tags: yellow, red and green.
		/// </summary>
		string[] serverType=new string[]{"[ffff00]"+Common.getLocaleString("cs_MainMediator_270_0")+"[-]","[ff0000]"+Common.getLocaleString("cs_MainMediator_271_0")+"[-]","[38e81b]"+Common.getLocaleString("cs_MainMediator_272_0")+"[-]"};
		
		private int serverNumber=0;
		
		/// <summary>
		/// Label text of the current server, in the form "name    typeLabel" with four spaces.
		/// waittime splits it on spaces to get myInfo.ServerName.
		/// </summary>
		private string defaultServerName = string.Empty;
		
		private UILabel defaultServerLab = null;
		
		private GameObject titleGroupGO = null;

		private UIPanel serverListPanel = null;
		
		private UIScrollView serverListDragPanel = null;
		
		private UIScrollView newserverListDragPanel = null;
		
		private UIGrid serverListGrid = null;

		/// <summary>
		/// Records which way the last touch-label fade went, so the next completion reverses it.
		/// </summary>
		private bool isTouchScreenLab2AlphaZero=false;
		
		/// <summary>
		/// Empty sprite added by initUI; its two-second position tween is started there.
		/// </summary>
		private GameObject nullOB=null;
		private FSpriteAnimation _aniTitle = null;
		
		/// <summary>
		/// True while the server list is open; it decides which branch of OnObjectTweenOver runs
		/// when the height tween on serverSelectRect finishes.
		/// </summary>
		private bool isExpandServerList = false;
		
		private static Hashtable kh = null;
		
		private static Hashtable ki;
		
		
		private static Hashtable kj;
		/// <summary>
		/// Creates a fresh GameObject named "mainView" with a MainView component and hands it to
		/// the base class as the view component.
		/// </summary>
		public MainMediator():base(MEDIATOR_NAME, new GameObject("mainView").AddComponent<MainView>())
		{
		
		}
		/// <summary>
		/// Only the notification names listed here reach HandleNotification; SHOW_CONTROLLER_BAR
		/// has a case there but is not listed.
		/// </summary>
		public override IList<string> ListNotificationInterests ()
		{
			List<string> mList = new List<string>();
			mList.Add ("SOCK_LOGINGATECONNECTED");
			mList.Add ("SOCK_GROUPCONNECTED");
			mList.Add ("SOCK_GAMECONNECTED");
			mList.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSGSORT_LOGIN]);
			mList.Add(SHOW_LOGIN);
			mList.Add(HIDE_LOGIN);
			mList.Add(SHOW_REGISTER);
			mList.Add(HIDE_REGISTER);
			mList.Add(SHOW_START_GAME);
			mList.Add(HIDE_START_GAME);
			mList.Add(SHOW_SELECT_SERVER);
			mList.Add(CMCC_LOGIN_SUCCESS);
			mList.Add("NOTIFICATION_KAKAOFIRSTORNOT");
			mList.Add(NOTIFICATION_LOG_IN);
			return mList;
		}
		/// <summary>
		/// Resets per-session state on UserInfo and gameStatus so that returning to the login
		/// screen starts a new session. When NpcType is 6 it becomes 7, and the NewBuildOpen,
		/// Firstarenafight and NewBuildOpenStep fields are reset with it.
		/// </summary>
		private void clearData(){
			UserInfo.cleanAll();
			Facade.RemoveProxy("PROXY_ChatSocketProxy");
			// Emptied here and refilled from the account-login reply in processLogin.
			gameStatus.RKey = "";
			gameStatus.SetFormation=false;
			gameStatus.IsFormation=false;
			gameStatus.IsSetFormation=false;
			gameStatus.IsLearnUp=false;
			gameStatus.IsBreakthrough=false;
			gameStatus.BreakthroughSoldierid=0;
			gameStatus.BreakthroughSoldierTempID=0;
			gameStatus.SoldierToBreakthrough=false;;
			gameStatus.IsInherit=false;
			gameStatus.IsBreakthrough=false;
			gameStatus.IsInheritSoldier=false;
			gameStatus.IsInheritSoldierNext=false;
			gameStatus.IsInheritNext=false;
			gameStatus.InheritSoldierid=0;
			gameStatus.InheritAfterSoldierid=0;
			gameStatus.IsJumpSmith = false;
			gameStatus.IsTskJump = false;
			gameStatus.RefreshConstell = true;
			gameStatus.RefreshSkill= true;
			if(gameStatus.NpcType==6){
				gameStatus.NpcType=7;
				gameStatus.NewBuildOpen=false;
				gameStatus.Firstarenafight=false;
				gameStatus.NewBuildOpenStep=0;
			}
			gameStatus.TodayFirstGame=true;
			gameStatus.Offlinemins = 0;
			gameStatus.FirstLoading = true;
			gameStatus.TaskFinishCount = 0;
		}
		
		/// <summary>
		/// Both proxies must already be registered with the facade; otherwise the Data lookups fail
		/// before clearData runs.
		/// </summary>
		public override void OnRegister ()
		{
			base.OnRegister ();
			UnityEngine.Debug.LogError(">>>>>>>>>>>>>>>>>>>>qudao id = "+ Configration.QUDAOID);
			myInfo=Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
			gameStatus=Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
			clearData();
			//判定是否第一次游戏，判定依据：保存的username是否为空
			if(gameStatus.Username==null||string.Empty.Equals(gameStatus.Username.Trim())){
				isFirstPlayGame=true;
			}
			
			// Must run before defaultServerID is read, because it replaces LastSelectedServerId
			// with the highest listed id when the saved id no longer appears in the configuration.
			getServerList();
			//默认服务器ID
			defaultServerID = gameStatus.LastSelectedServerId;
			//初始化游戏内地图
			gameStatus.initMapPlaceInfo();
		}
		//清除一部分内存,不为游戏服务的对象,为登录,更新服务
		public override void OnRemove()
		{
			// Releases the login atlas from the resource cache once the mediator leaves the
			// facade.
			base.OnRemove();
			ResourceCache.Instance.RemoveResource("loginMenuAtlas");
			
		}
		
		/// <summary>
		/// Coroutine started by doLoginToServer. It checks every 0.5 s until the group service
		/// reports that it is connected, then sends the server-selection request (login sort,
		/// subtype 52) with the chosen server id and the client version, and records the choice in
		/// myInfo.
		/// </summary>
		IEnumerator waittime()
		{
			while (!isGroupServerConnected)
			{
				yield return new WaitForSeconds(0.5f);
			}
			Message msg=new Message(MSG_Define.MSGSORT_LOGIN,52);
			gameStatus.LastSelectedServerId=defaultServerID;
			msg.writeByte(gameStatus.LastSelectedServerId);
			msg.writeInt(Configration.version);
			
			Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
			
			myInfo.ServerID=gameStatus.LastSelectedServerId;
			// Keeps the first two space-separated pieces. "Zone 3    [ffff00]x[-]" gives "Zone 3".
			// "S1    [ffff00]x[-]" splits into "S1", "" and so on, and gives "S1 ". The four-space
			// separator ensures at least two pieces.
			string[] splitServerName = defaultServerName.Split(new char[]{' '});
			
			myInfo.ServerName=splitServerName[0]+" "+splitServerName[1];
		}
		
		
		/// <summary>
		/// Switches from the login gate to the group service. It drops the current socket proxy,
		/// flips the state flags, requests a group-service connection, and starts waittime to send
		/// the server choice once that connection reports in.
		/// </summary>
		private void doLoginToServer()
		{
			Facade.RemoveProxy("PROXY_SocketProxy");
			
			isInLoginUserState = false;
			
			isInLoginServerState=true;
			
			SendNotification ("CMD_ConnectToServer",Assets.valdaren.Spartacus.Model.SocketProxy.ServerType.GroupService);//连接群组服务器
			mainView.StartCoroutine(waittime());
	
		}
		
		/// <summary>
		/// "reconnect" is the tag that processLogin attaches to the game-login failure dialog;
		/// confirming it switches to the update-resource screen.
		/// </summary>
		public override void OnDialogResult (string result)
		{
			base.OnDialogResult (result);
			switch(result)
			{
				case "reconnect":	//重试连接
					SendNotification("CMD_ChangeScreenCommand", "MEDIATOR_UpdateResourceMediator");
					
					break;
			}
		}
		
		/// <summary>
		/// Parses one login-sort reply. Reading starts at offset 1, so byte 0 is skipped, and the
		/// byte at offset 1 selects the case. The fields after it must be read in exactly the order
		/// the server writes them, because each read advances the shared stream.
		/// </summary>
		public void processLogin(byte[] data)
		{
			dis.setBuffer(data);
			dis.setPosition(1);
			byte result=dis.readByte();
	
			switch(result)
			{
				case MSG_Define.MSGSORT_GETBULLETIN:
				// The bulletin is built once: its text goes into the label, a collider and a drag
				// component make it scrollable, the waiting spinner is destroyed, and the panel
				// bounces in.
				if(!isGetedBulletin)//以防公告重连时重新显示公告
				{
					//隐藏等待界面
					SendNotification("MEDIATOR_NAME_HIDE_LOADING");
					isGetedBulletin = true;
					UILabel labBulletin = mainView.getLabel("labBulletin");
					labBulletin.text = dis.readString();
					NGUIFix26To35.SetBulletinLabel(labBulletin);
					mainView.getLabel("labBulletin").gameObject.AddComponent<UIDragScrollView>();
					
					mainView.AddBoxCollider(mainView.getLabel("labBulletin").gameObject, new Vector3(9f,0f,-1f),new Vector3(20f,1000f,1f));
					
					UnityEngine.Debug.Log("bulletin:"+mainView.getLabel("labBulletin").text);
					
					GameObject.Destroy(mainView.getImage("imgWaiting").gameObject);
					
					panbulletin = mainView.getSprite("panBulletin");
					// The panel starts at 1% scale so that the tween toward Vector3.one can grow
					// it into view while it moves.
					panbulletin.transform.localScale = new Vector3(0.01f,0.01f,0.01f);
					
					addPositionAndScaleTween(panbulletin,UITweener.Method.BounceIn,1f,new Vector3(177,0,0),Vector3.one);
					startTween(true);
				}
				break;
				case MSG_Define.MSGSORT_LOGIN:
					if(dis.readBool()){//登录成功
						// IsGetJumpID becomes true when the logging-in account differs from the
						// saved one, or when no jump id has been stored yet (LastJumpID is 0). The
						// comparison has to happen before Username is overwritten just below.
						if(Configration.isCMCCBuilding){
							if(!gameStatus.CmccID.Equals(gameStatus.Username)){
								gameStatus.IsGetJumpID = true;
							}else{
								gameStatus.IsGetJumpID = false;
							}
						}else{
							// Outside the CMCC build, an empty username field counts as a
							// different account. For example, an SDK auto-login leaves the field
							// empty, so IsGetJumpID becomes true.
							if(!string.IsNullOrEmpty(txtUserName.text)){
								if(!txtUserName.text.Equals(gameStatus.Username)){
									gameStatus.IsGetJumpID = true;
								}else{
									gameStatus.IsGetJumpID = false;
								}
							}else{
								gameStatus.IsGetJumpID = true;
							}
						}
						if(gameStatus.LastJumpID==0){
							gameStatus.IsGetJumpID = true;
						}
						
						// The typed login fields take priority; otherwise the register form's
						// values are saved. SDK builds leave gameStatus as OnClick filled it, and
						// saveUserProfile then persists the values.
						if (!string.IsNullOrEmpty(txtUserName.value))
						{
							gameStatus.Username=txtUserName.value;
							gameStatus.Password=txtPassword.value;
						}
						else if (!string.IsNullOrEmpty(regUserName))
						{
							gameStatus.Username=regUserName;
							gameStatus.Password=regPassword;					
							
							UnityEngine.Debug.Log("txtReUserName.value = " + regUserName + " txtRePassword.value = "+ regUserName);

						}
						
						gameStatus.saveUserProfile();
						// The session fields follow in a fixed order: group host, group port,
						// passport id, RKey and Uuid.
						gameStatus.GroupServiceHost=dis.readShortString();
						gameStatus.GroupServicePort=dis.readShort();
						gameStatus.PassportId=dis.readInt();
						gameStatus.RKey=dis.readShortString();
						gameStatus.Uuid = dis.readShortString();
					
						// isReg is set by a successful registration reply in this session, so a
						// register-then-login sequence is counted as a registration event rather
						// than a daily login.
						if(gameStatus.isReg){
							Dictionary<string,string> temp=new Dictionary<string, string>();
							temp.Add("每日新注册登陆账号",gameStatus.Username);
							Umeng.Analytics.Event("RegAndLogin",temp, 1);
						}else{
							Dictionary<string,string> temp=new Dictionary<string, string>();
							temp.Add("每日登陆账号",gameStatus.Username);
							Umeng.Analytics.Event("LoginEveryDay",temp);
							//统计在线时间
							Dictionary<string,string>linedic=new Dictionary<string, string>();
							linedic.Add("个人登陆账号",gameStatus.Username);
							Umeng.Analytics.EventBeginWithPrimarykeyAndAttributes("OnLineCensus", "OnLineTime", linedic);
						}
						isLogined = true;
						UnityEngine.Debug.LogWarning("loginResult "+gameStatus.GroupServiceHost+":"+gameStatus.GroupServicePort+" "+gameStatus.PassportId+" "
						+ gameStatus.Username);
						//kakao 登录成功 autologin success
						if(Configration.isKaKaoBuilding||Configration.isCMCCBuilding
							||Configration.isIOSBuilding
							||Configration.is91IOSBuilding
							||Configration.isKyIOSBuilding
							||Configration.isHMIOSBuilding
							||Configration.isIYYIOSBuilding
							||Configration.isI4IOSBuilding
							||Configration.isPPIOSBuilding
							||Configration.isTBTIOSBuilding
							||Configration.isDLIOSBuilding
							||Configration.isSDKIOSBuilding
							||Configration.isSDKAndroidBuilding)
						{
							//连接游戏服务器
							doLoginToServer();	
						}else{
							SendNotification(SHOW_SELECT_SERVER ,true);
							SendNotification(HIDE_LOGIN);
						}
					}
					else{//帐号或密码错误或其他原因,转到登录UI
						
						//隐藏等待界面
						SendNotification("MEDIATOR_NAME_HIDE_LOADING");
						// On failure the reply carries an error string, which is shown in an
						// information dialog.
						string errorMsg=dis.readString();
						SendNotification ("command_ShowInformationCommand",new InformationVO(eventDispatcher,Common.getLocaleString("cs_MainMediator_124_0"),errorMsg));
						
					}
					//隐藏等待界面
					SendNotification("MEDIATOR_NAME_HIDE_LOADING");
					break;
				
				// On success the server returns generated credentials; they are saved, and a login
				// request carrying the username, password and device description is sent at once.
				case MSG_Define.MSGSORT_QUICKREG:
				UnityEngine.Debug.Log("%%%%%%%%%in MSG_Define.MSGSORT_QUICKREG:%%%%%%%%%%%:");
					bool isSuccess=dis.readBool();
					if(isSuccess)
					{
						string username=dis.readShortString();
						string password=dis.readShortString();
						gameStatus.Username=username;
						gameStatus.Password=password;
						gameStatus.saveUserProfile();
						UnityEngine.Debug.Log("reg success "+username);
						Message registerMessage = new Message(MSG_Define.MSGSORT_LOGIN, MSG_Define.MSGSORT_LOGIN);
         				registerMessage.writeShortString(username);
						registerMessage.writeShortString(password);
						registerMessage.writeShortString(SystemInfo.deviceModel+" "+SystemInfo.operatingSystem);
						Facade.RetrieveProxy("PROXY_SocketProxy").Data = registerMessage;
					}else{
						//隐藏等待界面
						SendNotification("MEDIATOR_NAME_HIDE_LOADING");
						SendNotification("command_ShowInformationCommand",new InformationVO(eventDispatcher,Common.getLocaleString("cs_MainMediator_124_0"),dis.readString()));
					}
					break;
					
				// A successful registration saves the returned credentials, marks isReg for
				// analytics, hides the form and shows the title group. Only builds with none of
				// the listed flags send a login request automatically; the information dialog is
				// shown for every build.
				case MSG_Define.MSGSORT_REG://每日新增注册账号
				UnityEngine.Debug.Log("%%%%%%%%%in MSG_Define.MSGSORT_REG::%%%%%%%%%%%:");
					bool isSuccess3=dis.readBool();
					if(isSuccess3)
					{
						
						gameStatus.Username=dis.readShortString();
						gameStatus.Password=dis.readShortString();
						
						UnityEngine.Debug.Log(gameStatus.Username);
						gameStatus.saveUserProfile();
						
						gameStatus.isReg=true;//判断是否新注册，用于友盟分析
						Dictionary<string,string> temp=new Dictionary<string, string>();
						temp.Add("每日新建账号",gameStatus.Username);
						Umeng.Analytics.Event("newUserEveryDay",temp);
						
						SendNotification(HIDE_REGISTER);
						
						titleGroupGO.SetActive(true);
						
						if(!Configration.isCMCCBuilding && !Configration.isKaKaoBuilding
						&& !Configration.isIOSBuilding
						&& !Configration.is91IOSBuilding
						&& !Configration.isKyIOSBuilding
							&& !Configration.isI4IOSBuilding
							&& !Configration.isHMIOSBuilding
							&& !Configration.isIYYIOSBuilding
							&& !Configration.isXYIOSBuilding
						&& !Configration.isPPIOSBuilding
						&& !Configration.isTBTIOSBuilding
						&& !Configration.isDLIOSBuilding
						&& !Configration.isSDKIOSBuilding
						&& !Configration.isSDKAndroidBuilding){
							Message registerMessage = new Message(MSG_Define.MSGSORT_LOGIN, MSG_Define.MSGSORT_LOGIN);
         					registerMessage.writeShortString(gameStatus.Username);
							registerMessage.writeShortString(gameStatus.Password);
							registerMessage.writeShortString(SystemInfo.deviceModel+" "+SystemInfo.operatingSystem);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = registerMessage;
						}
						
						SendNotification("command_ShowInformationCommand",new InformationVO(eventDispatcher,Common.getLocaleString("cs_MainMediator_124_0"),Common.getLocaleString("cs_MainMediator_237_0")));
						
					}else{
						SendNotification("command_ShowInformationCommand",new InformationVO(eventDispatcher,Common.getLocaleString("cs_MainMediator_124_0"),dis.readString()));
					}
					break;
					
				
				// Reply to the server choice. On success it stores the game host, the game port
				// and the chat port, then swaps the socket proxy for a game-server connection.
				case MSG_Define.MSGSORT_LOGIN_GAME:
					bool loginResult=dis.readBool();
				UnityEngine.Debug.Log("loginresult ------------------------------:" + loginResult);
					if(loginResult)//连接服务器成功
					{
						gameStatus.GameServerHost=dis.readShortString();
						gameStatus.GameServerPort=dis.readShort();
						// Reinterprets the signed 16-bit value as unsigned, so a port above 32767
						// keeps its value. For example, a read of -25536 becomes 40000.
						gameStatus.ChatPort = (int)dis.readShort() & 0xffff;
					
						UnityEngine.Debug.LogError("@@@@@@@@@@@@@@@");
						UnityEngine.Debug.Log(" gameStatus.ChatPort =" + gameStatus.ChatPort);
						// The group-service proxy is removed before the game-server connection is
						// requested.
						Facade.RemoveProxy("PROXY_SocketProxy");
					
						SendNotification("CMD_ConnectToServer",Assets.valdaren.Spartacus.Model.SocketProxy.ServerType.GameServer);
						//连接GameServer
					}
					else//连接服务器失败
					{
						//隐藏等待界面
						SendNotification("MEDIATOR_NAME_HIDE_LOADING");
						// The dialog carries the "reconnect" tag that OnDialogResult reacts to.
						SendNotification ("command_ShowInformationCommand",new InformationVO(eventDispatcher,Common.getLocaleString("cs_MainMediator_124_0"),
							dis.readString(),"reconnect"));
					}
					break;
			}
		}
		public override void HandleNotification (INotification notification)
		{
			switch(notification.Name)
			{
				case CMCC_LOGIN_SUCCESS:
				break;
				
				case "MSG_LOGIN":
					processLogin(notification.Body as byte[]);
				break;
				// Once the login gate connects, the bulletin request is sent with the fixed string
				// "spartacus" and a channel tag. The first build flag that matches picks the tag;
				// SDK builds send Configration.sdkName, and a build with no flag sends "normal".
				case "SOCK_LOGINGATECONNECTED":
					Message registerMessage = new Message();
			         registerMessage.newMessage(MSG_Define.MSGSORT_LOGIN, MSG_Define.MSGSORT_GETBULLETIN);
				
			        registerMessage.writeShortString("spartacus");
					if(Configration.isKaKaoBuilding){
						registerMessage.writeShortString("kakao");
					}else if(Configration.isCMCCBuilding){
						registerMessage.writeShortString("cmcc");
					}else if(Configration.isIOSBuilding){
						registerMessage.writeShortString("itools");
					}else if(Configration.is91IOSBuilding){
						registerMessage.writeShortString("91");
					}else if(Configration.isKyIOSBuilding){
						registerMessage.writeShortString("ky");
					}else if(Configration.isPPIOSBuilding){
						registerMessage.writeShortString("pp");
					}else if(Configration.isI4IOSBuilding){
						registerMessage.writeShortString("i4");
					}else if(Configration.isHMIOSBuilding){
						registerMessage.writeShortString("hm");
					}else if(Configration.isIYYIOSBuilding){
						registerMessage.writeShortString("iyingyong");
					}else if(Configration.isXYIOSBuilding){
						registerMessage.writeShortString("xy");
					}else if(Configration.isTBTIOSBuilding){
						registerMessage.writeShortString("tongbu");
					}else if(Configration.isDLIOSBuilding){
						registerMessage.writeShortString("dj");
					}else if(Configration.isSDKIOSBuilding){
						registerMessage.writeShortString(Configration.sdkName);
					}else if(Configration.isSDKAndroidBuilding){
						registerMessage.writeShortString(Configration.sdkName);
					}else
				        	registerMessage.writeShortString("normal");
				        
				        Facade.RetrieveProxy("PROXY_SocketProxy").Data = registerMessage;			
				break;
						
				case "SOCK_GROUPCONNECTED":
					// Releases the wait loop in waittime.
					isGroupServerConnected = true;
				break;
				
				#region 标题菜单
				/** 显示账户选项 */
				case SHOW_CONTROLLER_BAR:
					
					// The login and account buttons slide to (-300,-160) and (300,-160) over half
					// a second.
					addTween(
						TweenType.Position,
						butLogin.gameObject
						,UITweener.Method.Linear
						,0.5f
						,new Vector3(-300f,-160f,0f) 
						);
					addTween(
						TweenType.Position,
						butAccount.gameObject
						,UITweener.Method.Linear
						,0.5f
						,new Vector3(300f,-160f,0f) 
						);
					startTween(true);

				break;
				#endregion
			
				case SHOW_REGISTER:
					showRegisterg.SetActive(true);
				break;
				
				case HIDE_REGISTER:
					txtReUserName.text="";
					txtRePassword.text="";
					txtReRePassword.text="";
					showRegisterg.SetActive(false);
				break;
				
				case SHOW_LOGIN:
					showLoging.SetActive(true);
					UnityEngine.Debug.LogWarning(isFirstPlayGame+"********************"+gameStatus.Username+gameStatus.PassportId);
					if(!isFirstPlayGame)

					{
						txtUserName.text=gameStatus.Username;
						txtPassword.text=gameStatus.Password;
					}
				break;
				
				case HIDE_LOGIN:
					txtUserName.text="";
					txtPassword.text="";
					showLoging.SetActive(false);
				break;
				
				case SHOW_SELECT_SERVER:
					// Throws if the body is not a bool.
					titleGroupGO.SetActive((bool)notification.Body);
				break;			
					
				case SHOW_START_GAME:
					SendNotification("MEDIATOR_NAME_HIDE_LOADING");
					startgameGO.SetActive(true);
				break;		
					
				case HIDE_START_GAME:
				break;	
				//kakao第一次登录或者不是第一次登录
				case "NOTIFICATION_KAKAOFIRSTORNOT":
					// Object.Destroy is carried out at the end of the frame, so the label is also
					// disabled to hide it immediately.
					UnityEngine.Object.Destroy(KakaoTouchLab);
					KakaoTouchLab.enabled = false;
					SendNotification ("CMD_ConnectToServer",Assets.valdaren.Spartacus.Model.SocketProxy.ServerType.LoginGate);//连接登录服务器
					titleGroupGO.SetActive(true);
				break;
				case NOTIFICATION_LOG_IN:
					// Removes the touch label's whole GameObject, which also stops its alpha pulse
					// chain in OnObjectTweenOver.
					UnityEngine.Object.Destroy(touchScreenLab.gameObject);
					touchScreenLab.enabled = false;
					SendNotification ("CMD_ConnectToServer",Assets.valdaren.Spartacus.Model.SocketProxy.ServerType.LoginGate);//连接登录服务器
					
				
					
					SendNotification(SHOW_SELECT_SERVER ,true);
				break;
			}	
		
		}
		
		/// <summary>
		/// Runs once the view's widgets exist. It caches the widgets, builds the server picker
		/// through initUI, prepares the rings and inputs, hides the panels, starts any platform
		/// SDK, and launches the sprite scale-in whose completion begins the ring animation.
		/// </summary>
		public override void OnInitializeViewCompleted (ValdarenView view)
		{
			base.OnInitializeViewCompleted (view);
			mainView=ViewComponent as MainView;
			
			// Fetched before initUI, which hides this backdrop.
			serveralphabg = mainView.getImage("serveralphabg");
			
			initUI();
			
			// Fills severs with the strings "0" through "7".
			for(int i=0;i<8;i++)
			{
				severs.Add(""+i);
			}
			mainView.getPane("pBulletin").clipSoftness=new Vector2(1,5);
			
			FCTRotation rotation = mainView.getImage("imgWaiting").gameObject.AddComponent<FCTRotation>();
			rotation.RotateTo(360f, FCTRotation.CTRotationAxis.Rotate_Z_Axis, 3, true);
			
			////隐藏等待界面
			SendNotification("MEDIATOR_NAME_HIDE_LOADING");
			
			//播放登录音乐
			if(gameStatus.IsMusic)
			{
				AudioController.PlayMusic("bg_login");
			}
			
			uprate = mainView.getImage("uprate");
			// Both rings start empty; rateUpdate fills them once the scale-in has finished.
			uprate.fillDirection = UISprite.FillDirection.Radial90;
			uprate.fillAmount = 0;

			downrate = mainView.getImage("downrate");
			downrate.fillDirection = UISprite.FillDirection.Radial90;
			downrate.fillAmount = 0;
			
			ratespriteg = mainView.getSprite("ratesprite");
			
			tweenLabel = mainView.getLabel("tweenLabel");
			
			mainView.getLabel("clientVersion").text="V1.4.1";
			
			txtReUserName = mainView.getText("txtReUserName");
			// Each input's child label is limited to one line.
			txtReUserName.gameObject.GetComponentInChildren<UILabel>().maxLineCount = 1;

			txtRePassword = mainView.getText("txtRePassword");
			txtRePassword.gameObject.GetComponentInChildren<UILabel>().maxLineCount = 1;
			NGUIFix26To35.SetInputIsPassword(txtRePassword);
			
			txtReRePassword = mainView.getText("txtReRePassword");
			txtReRePassword.gameObject.GetComponentInChildren<UILabel>().maxLineCount = 1;
			NGUIFix26To35.SetInputIsPassword(txtReRePassword);

			txtUserName = mainView.getText("txtUserName");
			txtUserName.gameObject.GetComponentInChildren<UILabel>().maxLineCount = 1;
			txtPassword = mainView.getText("txtPassword");
			txtPassword.gameObject.GetComponentInChildren<UILabel>().maxLineCount = 1;
			NGUIFix26To35.SetInputIsPassword(txtPassword);

			showLoging = mainView.getSprite("showLogin");
			showLoging.SetActive(false);

			showRegisterg = mainView.getSprite("showRegister");
			showRegisterg.SetActive(false);

			startgameGO = mainView.getSprite("startGame");
			startgameGO.SetActive(false);

			if(Configration.isCMCCBuilding){
				// CMCC builds create a 16-character key with getrKey, keep it in gameStatus, and
				// pass it to the billing initialization.
				gameStatus.CmBillingAndroidDemoExtraArguments=Common.getrKey(16);
				gameStatus.CmBillingAndroidDemo.initCmBillingAndroid(gameStatus.CmBillingAndroidDemoExtraArguments);
			}
			if(Configration.isKaKaoBuilding){
				      // PlayerPrefs.GetString returns an empty string for a missing key, so a
				      // first Kakao launch starts with empty tokens.
				      string access_token = PlayerPrefs.GetString(KakaoStringKey.access_token);
				      string refresh_token = PlayerPrefs.GetString(KakaoStringKey.refresh_token);
				      
				      KakaoNativeExtension.Instance.Init(access_token, 
									 refresh_token, 
									 KakaoUtil.onInitComplete, 
									 KakaoUtil.onTokens);	
			}
			
			// Must be set before the scale tween starts, because OnObjectTweenOver starts the
			// effect and the ring fill only when the tween finishes in step 1.
			rateType = 1;
			
			// The sprite starts at 2.5 times its size and bounces down to 0.9 times over one
			// second.
			ratespriteg.transform.localScale = Vector3.one * 2.5f;
			addTween(TweenType.Scale,ratespriteg,UITweener.Method.BounceIn,1f,Vector3.one * 0.9f);
			startTween(true);
			if(!string.IsNullOrEmpty(PlayerPrefs.GetString("AppLong"))){
				PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_APP_STORE");
			}
			
			// Error code -500 shows a network-error dialog once; resetting it to 0 stops the
			// dialog from appearing again on the next visit.
			if(gameStatus.ErrorCode == -500)//error code=-500 断线超时
			{
				SendNotification("command_ShowInformationCommand",new InformationVO(eventDispatcher,Common.getLocaleString("cs_ArenaMediator_156_0"),Common.getLocaleString("cs_MainMediator_341_0"),"network_err"));
				gameStatus.ErrorCode = 0;//清空error code
			}
		}
		
		/// <summary>
		/// Every finished tween reports its object here. The mediator answers by starting the next
		/// tween in a chain or by changing the UI state that the finished tween prepared.
		/// </summary>
		public override void OnObjectTweenOver (GameObject obj)
		{
			base.OnObjectTweenOver (obj);
			// The label fades to alpha 0 and back to 255 over one second each, alternating
			// forever; the flag tracks which direction just finished.
			if(touchScreenLab != null && obj == touchScreenLab.gameObject) 
			{
				if (isTouchScreenLab2AlphaZero)
				{
					addTween(TweenType.Color,touchScreenLab.gameObject,UITweener.Method.EaseInOut,1f,new Color32(255,200,0,255));				
					startTween(true);
					isTouchScreenLab2AlphaZero = false;
				}
				else
				{
					addTween(TweenType.Color,touchScreenLab.gameObject,UITweener.Method.EaseInOut,1f,new Color32(255,200,0,0));			
					startTween(true);
					isTouchScreenLab2AlphaZero = true;
				}
			}
			else if(serverSelectRect != null && obj == serverSelectRect.gameObject && isExpandServerList)
			{		
				panServerSelect.clipRange = new Vector4(0, 70, 290, 150);
				selectServerLab.enabled = false;
				serverListPanel.gameObject.SetActive(true);
				serveralphabg.gameObject.SetActive(true);
			}
			else if(serverSelectRect != null && obj == serverSelectRect.gameObject && !isExpandServerList)
			{	
				selectServerLab.enabled = true;
			}	

			// Each tweenLabel completion starts the next bob. Step 3 moves to y=150 and sets 4,
			// step 4 moves to y=160 and sets 5, and step 5 moves back to y=150 and sets 4.
			// tweenLabel is re-tweened to its origin alongside, so its completion triggers the
			// following step.
			if(obj == tweenLabel.gameObject)
			{
				if(rateType == 3)
				{
					addTween(TweenType.Position,ratespriteg,UITweener.Method.EaseInOut,2,new Vector3(-220,150,0));	
					startTween(true);
					
					addTween(TweenType.Position,tweenLabel.gameObject,UITweener.Method.EaseInOut,2,Vector3.zero);	
					startTween(true);
					rateType = 4;
				}
				else if (rateType == 4)
				{
					addTween(TweenType.Position,ratespriteg,UITweener.Method.EaseInOut,2,new Vector3(-220,160,0));	
					startTween(true);
					
					addTween(TweenType.Position,tweenLabel.gameObject,UITweener.Method.EaseInOut,2,Vector3.zero);	
					startTween(true);
					rateType = 5;
				}
				else if (rateType == 5)
				{
					addTween(TweenType.Position,ratespriteg,UITweener.Method.EaseInOut,2,new Vector3(-220,150,0));	
					startTween(true);
					
					addTween(TweenType.Position,tweenLabel.gameObject,UITweener.Method.EaseInOut,2,Vector3.zero);	
					startTween(true);
					rateType = 4;
				}
				
				// Clearing this flag stops the rateUpdate loop after the first tweenLabel
				// completion.
				isRunning = false;
			}
			
			// The scale-in finishing in step 1 starts both the effect download and the ring fill.
			if(obj == ratespriteg)
			{
				if(rateType == 1)
				{
					isRunning = true;
					rateType = 2;
				
					mainView.StartCoroutine(initLoginEffect());
					mainView.StartCoroutine(rateUpdate());
				}
			}
		}
		
		/// <summary>
		/// Coroutine that loads the Login effect bundle. It reuses a cached WWW when there is one;
		/// otherwise it downloads the bundle and caches it, then instantiates the bundle's main
		/// asset on the GUI layer under ratespriteg.
		/// </summary>
		private IEnumerator initLoginEffect()
		{
			string url="effects/Login.unity3d";
			WWW www=null;
			
			if(ResourceCache.Instance.HasResource(url)){
				www=ResourceCache.Instance.GetResource(url) as WWW;
			}else{
				www=new WWW(Configration.getUrl(url));
				yield return www;
				// On a download error the coroutine ends before caching, so a later call downloads
				// the bundle again.
				if (!string.IsNullOrEmpty(www.error)) yield break;
				ResourceCache.Instance.AddResource(url,www);	
			} 
			fbxBottomGO = (GameObject)UnityEngine.Object.Instantiate(www.assetBundle.mainAsset);
			Common.setLayer(fbxBottomGO,Configration.Layer_GUI);
			Unity_Ex.GameObjectToParent(fbxBottomGO,ratespriteg);
			fbxBottomGO.transform.localPosition = Vector3.zero;
			fbxBottomGO.transform.localScale = new Vector3(2500,2500,200);
			fbxBottomGO.SetActive(true);
		}
		
		/// <summary>
		/// Every 0.03 s in step 2, both rings grow by 0.025; 40 increments take them from 0 to 1.
		/// When downrate reads 1, the state moves to 3 and the sprite and label start their first
		/// one-second move.
		/// </summary>
		private IEnumerator rateUpdate()
		{
			while(isRunning)
			{
				if(rateType == 2)
				{
					uprate.fillAmount += 0.025f;
					downrate.fillAmount += 0.025f;
					if(downrate.fillAmount == 1)
					{
						rateType = 3;
						addTween(TweenType.Position,ratespriteg,UITweener.Method.EaseInOut,1,new Vector3(-220,150,0));	
						startTween(true);
						
						addTween(TweenType.Position,tweenLabel.gameObject,UITweener.Method.EaseInOut,1,Vector3.zero);	
						startTween(true);
					}
				}
				yield return new WaitForSeconds(0.03f);
			}
		}
		
		/// <summary>
		/// Reads every Groups/Group/Server element from the configuration XML into its own
		/// single-server Groupmsg. The numeric attributes are read with int.Parse and byte.Parse,
		/// so a missing or non-numeric attribute throws FormatException.
		/// </summary>
		private void getServerList()
		{
			XmlNodeList chatservermsgnodelist=Configration.configXML.SelectNodes("Groups/Group/Server");
			severgroupmsg=new Groupmsg[chatservermsgnodelist.Count];
			for(int i=0;i<severgroupmsg.Length;i++)
			{
				severgroupmsg[i]=new Groupmsg();
				severgroupmsg[i].servermsg=new Servermsg[1];
			}
			int num=0;
			foreach(XmlNode chatservermsgnode in chatservermsgnodelist)
			{
				XmlElement chatservermsgxml=(XmlElement)chatservermsgnode;
				severgroupmsg[num].servermsg[0]=new Servermsg();
				severgroupmsg[num].servermsg[0].id=int.Parse(chatservermsgxml.GetAttribute("id"));
				severgroupmsg[num].servermsg[0].name=chatservermsgxml.GetAttribute("name");
				severgroupmsg[num].servermsg[0].host=chatservermsgxml.GetAttribute("host");
				severgroupmsg[num].servermsg[0].type=byte.Parse(chatservermsgxml.GetAttribute("type"));
				severgroupmsg[num].servermsg[0].gameport=int.Parse(chatservermsgxml.GetAttribute("gameport"));
				severgroupmsg[num].servermsg[0].chatport=int.Parse(chatservermsgxml.GetAttribute("chatport"));
				num++;
			}
			// If the saved server id is not listed, the highest listed id replaces it. For
			// example, ids 1, 2 and 5 with a saved id of 9 give 5; with no Server nodes at all the
			// value becomes -1.
			bool isLastSelectedServerExists=false;
			int maxserverid=-1;
			for(int i=0;i<severgroupmsg.Length;i++)
			{
				for(int j=0;j<severgroupmsg[i].servermsg.Length;j++)
				{
					if(severgroupmsg[i].servermsg[j].id==gameStatus.LastSelectedServerId)
					{
						isLastSelectedServerExists=true;
					}
					if(maxserverid<severgroupmsg[i].servermsg[j].id)
					{
						maxserverid=severgroupmsg[i].servermsg[j].id;
					}
				}
			}
			if(!isLastSelectedServerExists)
			{
				gameStatus.LastSelectedServerId=maxserverid;
			}
		}
		private void initUI()
		{
			nullOB = mainView.AddSprite(mainView.gameObject,"nullOB",Vector3.zero,Vector3.one);
			

			touchScreenLab = mainView.getLabel("labTouchScreen");
			// Moves the collider center to (220,130,0).
			touchScreenLab.GetComponent<BoxCollider>().center = new Vector3(220f,130f,0f);
			
			KakaoTouchLab = mainView.getLabel("KakaoTouchLab");
			// Only one of the two touch labels stays active for a given build.
			if(Configration.isKaKaoBuilding){
				touchScreenLab.gameObject.SetActive(false);
			}else{
				KakaoTouchLab.gameObject.SetActive(false);
			}
			titleGroupGO = mainView.getSprite("titleGroup");	

			panServerSelect = mainView.getPane("panServerSelect");
			serverSelectRect = mainView.getImage("server_rect");
			
			serverListPanel = mainView.getPane("serverListPanel");
			serverListPanel.clipSoftness = new Vector2(1f,5f);
			
			// Reuses the scroll view already on the panel; dragging is disabled when all entries
			// fit.
			newserverListDragPanel = serverListPanel.gameObject.GetComponent<UIScrollView>();
			newserverListDragPanel.disableDragIfFits = true;
			
			// Stacks the server labels vertically in cells 30 high.
			serverListGrid = serverListPanel.gameObject.AddComponent<UIGrid>();
			serverListGrid.cellWidth = 200f;
			serverListGrid.cellHeight = 30f;
			serverListGrid.arrangement = UIGrid.Arrangement.Vertical;
			
			newserverListDragPanel.showScrollBars = UIScrollView.ShowCondition.WhenDragging;
			
			#region 服务器面板
			int aCount=0;
			UILabel serverName_Lab=null;
			int defaultServerNum=0;
			
			// The server matching defaultServerID becomes the current-server label text; every
			// other server gets a clickable entry in the list. aCount counts all servers either
			// way.
			for(int i=0;i<severgroupmsg.Length;i++)
			{
				string servername=severgroupmsg[i].servermsg[0].name;
				string serverAndType =servername + "    "+ serverType[(int)severgroupmsg[i].servermsg[0].type];
			
				if(severgroupmsg[i].servermsg[0].id==defaultServerID)
				{
					defaultServerNum = i;
					defaultServerName = serverAndType;
					aCount++;
				}
				else
				{
					// The name encodes (999 - id) as three hex digits and then the id as two hex
					// digits. For example, id 20 gives "server_name_3d3_14". For ids 0 to 999 the
					// first part sorts by descending id when compared as text.
					serverName_Lab = mainView.AddLabelEx(serverListPanel.gameObject,
					"server_name_"+
					((999-severgroupmsg[i].servermsg[0].id).ToString("x3")+"_"+severgroupmsg[i].servermsg[0].id.ToString("x2")),
					"MSYH",serverAndType,Color.white,Vector3.zero,new Vector3(18,18,1),UILabel.Effect.Shadow, false);
					mainView.AddBoxCollider(serverName_Lab.gameObject,new Vector3(1f,0f,0f),new Vector3(15f,1.3f,mainView.getBoxColliderZValue()));
					NGUIFix26To35.AutoBoxCollider(serverName_Lab.gameObject);
					serverName_Lab.gameObject.AddComponent<UIButtonScale>().pressed = new Vector3(1.1f,1.1f,1);
					serverName_Lab.gameObject.GetComponent<UIButtonScale>().hover = new Vector3(1,1,1);
					serverName_Lab.gameObject.AddComponent<UIDragScrollView>();
					aCount++;
				}
			}
			NGUIFix26To35.SetGridPositon(newserverListDragPanel, serverListGrid, new Vector3(-225f,8f,0f));
			
			#endregion
			
			#region 当前服务器
			//当前服务器列表
			defaultServerLab = mainView.AddLabel(panServerSelect.gameObject,  "myServer_name_"+((999-severgroupmsg[defaultServerNum].servermsg[0].id).ToString("x3")+"_"+severgroupmsg[defaultServerNum].servermsg[0].id),
				"MSYH",defaultServerName,Color.white,new Vector3(-16f,10f,-5f),new Vector3(18,18,1),UILabel.Effect.Shadow);
			// The hint label and the clickable collider are added only when at least one server
			// was listed.
			if(aCount > 0)
			{
				selectServerLab = mainView.AddLabel(panServerSelect.gameObject,"select_server",
					"MSYH",Common.getLocaleString("cs_MainMediator_286_0"),Color.yellow,new Vector3(135f, 12f, -5f),
					new Vector3(12, 12,1),UILabel.Effect.Shadow,UIWidget.Pivot.Right);
				
				mainView.AddBoxCollider(defaultServerLab.gameObject,new Vector3(10f,2f,0f),new Vector3(300f,30f,mainView.getBoxColliderZValue()));
				NGUIFix26To35.SetServerLabelColider(defaultServerLab.gameObject);
				defaultServerLab.gameObject.AddComponent<UIButtonScale>().pressed = new Vector3(1.1f,1.1f,1);
				defaultServerLab.gameObject.GetComponent<UIButtonScale>().hover = new Vector3(1,1,1);
			}
			#endregion
			
			// The list, backdrop and title group start hidden; SHOW_SELECT_SERVER or the Kakao
			// paths show the title group later.
			serverListPanel.gameObject.SetActive(false);
			serveralphabg.gameObject.SetActive(false);	
			titleGroupGO.SetActive(false);
			
			addTween(TweenType.Position,nullOB,UITweener.Method.EaseInOut,2f,Vector3.one);
			startTween(true);
			
			// The first fade to alpha 0 starts the pulse loop, and the flag is set to match the
			// fade now running.
			addTween(TweenType.Color,touchScreenLab.gameObject,UITweener.Method.EaseInOut,1f,new Color32(255,200,0,0));
			startTween(true);
			isTouchScreenLab2AlphaZero = true;

		}
		
		/// <summary>
		/// Routes clicks by the sender GameObject's name; server entries, which have generated
		/// names, fall through to the prefix checks in the default case.
		/// </summary>
		public override void OnClick (GameObject sender)
		{
			base.OnClick (sender);
			
			switch(sender.name)
			{
				// Only the CMCC build responds to this button.
				case "moregameButton":
					if(Configration.isCMCCBuilding)
					{
						CmBillingAndroid.Instance.ShowMoreGames();
					}
					
					break;
				case "helpButton":
					// HelpType is reset to 0 before the help popup opens.
					gameStatus.HelpType=0;
					SendNotification ("CMD_PopupMenuCommand", typeof(HelpMediator));
				break;
				
				case "aboutButton":
					SendNotification ("CMD_PopupMenuCommand", typeof(AboutMediator));
				break;
				#region set dialog
				case "setButton":
					SendNotification ("CMD_PopupMenuCommand", typeof(GameSettingMediator));
				break;
				#endregion		
				case "quitButton":
					// Quitting is forwarded as an Escape key event.
					SendNotification ("KEY_EVENT",KeyCode.Escape);
				break;		
				case "startgameButton":
				case "Buttonstartgame":
					// Before the loading overlay appears, each SDK build copies its user id and
					// password from that SDK's static fields into gameStatus. A Kakao build whose
					// local state is not ready returns at once, without showing the overlay or
					// sending anything.
					if(Configration.isKaKaoBuilding){
						if(KakaoUtil.localIsOk){
							if(KakaoUtil.ZyId!=string.Empty){
								gameStatus.Username=KakaoUtil.ZyId;
								KakaoNativeExtension.Instance.ShowAlertMessage("Username："+gameStatus.Username);
							}else{
								UnityEngine.Debug.Log("KAKAO-ID为空！！！！！！！");
								KakaoNativeExtension.Instance.ShowAlertMessage("KAKAO-ID为空！！！！！！！");
							}
							if(KakaoUtil.ZyHash!=string.Empty){
								gameStatus.Password=KakaoUtil.ZyId;
								KakaoNativeExtension.Instance.ShowAlertMessage("Password："+gameStatus.Password);
							}else{
								UnityEngine.Debug.Log("KAKAO-哈希为空！！！！！！！");
								KakaoNativeExtension.Instance.ShowAlertMessage("KAKAO-哈希为空为空！！！！！！！");
							}
						}else{
							return;
						}
					}else if(Configration.isIOSBuilding){
						gameStatus.Username = Assets.valdaren.The3rdSide.ITools.SdkiTools.SdkiTools.ITOOLS_UID;
						gameStatus.Password = Assets.valdaren.The3rdSide.ITools.SdkiTools.SdkiTools.ITOOLS_PWD;
						UnityEngine.Debug.Log("-->>>@ItoolsUserName:"+gameStatus.Username);
					}else if(Configration.is91IOSBuilding){
						gameStatus.Username = Assets.valdaren.The3rdSide.ZW_91SDK.ZW_91SDKutils.ZW_91SDKutils.SDK91_UID;
						gameStatus.Password = Assets.valdaren.The3rdSide.ZW_91SDK.ZW_91SDKutils.ZW_91SDKutils.SDK91_PWD;
						UnityEngine.Debug.Log("-->>>@91IosUserName:"+gameStatus.Username);
					}else if(Configration.isKyIOSBuilding){
						gameStatus.Username = Assets.valdaren.The3rdSide.KUAIYONG.KUAIYONGutils.KUAIYONGutils.KUAIYONG_UserId;
						gameStatus.Password=Assets.valdaren.The3rdSide.KUAIYONG.KUAIYONGutils.KUAIYONGutils.KUAIYONG_UserId;
						UnityEngine.Debug.Log("-->>>@KUAIYONGIosUserName:"+gameStatus.Username);
					}else if(Configration.isPPIOSBuilding){
						gameStatus.Username = Assets.valdaren.The3rdSide.PP.PP_ios.PP_ios.SdkPPUserId;
						gameStatus.Password=Assets.valdaren.The3rdSide.PP.PP_ios.PP_ios.SdkPPUserId;
						UnityEngine.Debug.Log("-->>>@PP_iosUserName:"+gameStatus.Username);
					}else if(Configration.isI4IOSBuilding){
						gameStatus.Username = Assets.valdaren.The3rdSide.I4.Sdki4.Sdki4.i4UserId;
						gameStatus.Password=Assets.valdaren.The3rdSide.I4.Sdki4.Sdki4.i4UserId;
						UnityEngine.Debug.Log("-->>>@PP_iosUserName:"+gameStatus.Username);
					}else if(Configration.isHMIOSBuilding){
						gameStatus.Username = Assets.valdaren.The3rdSide.HM.Sdkhm.Sdkhm.hmUserId;//hm
						gameStatus.Password=Assets.valdaren.The3rdSide.HM.Sdkhm.Sdkhm.hmUserId;
						UnityEngine.Debug.Log("-->>>@PP_iosUserName:"+gameStatus.Username);
					}else if(Configration.isIYYIOSBuilding){
						gameStatus.Username = Assets.valdaren.The3rdSide.IYY.Sdkiyy.Sdkiyy.iyyUserId;//iyy
						gameStatus.Password=Assets.valdaren.The3rdSide.IYY.Sdkiyy.Sdkiyy.iyyUserId;
						UnityEngine.Debug.Log("-->>>@PP_iosUserName:"+gameStatus.Username);
					}else if(Configration.isXYIOSBuilding){
						gameStatus.Username = Assets.valdaren.The3rdSide.XY.Sdkxy.Sdkxy.xyUserId;//xy
						gameStatus.Password=Assets.valdaren.The3rdSide.XY.Sdkxy.Sdkxy.xyUserId;
						UnityEngine.Debug.Log("-->>>@PP_iosUserName:"+gameStatus.Username);
					}else if(Configration.isTBTIOSBuilding){
						gameStatus.Username = Assets.valdaren.The3rdSide.TBT.TBT_IOS.TBT_IOS.SDKTBT_UID;//TBT
						gameStatus.Password=Assets.valdaren.The3rdSide.TBT.TBT_IOS.TBT_IOS.SDKTBT_PWD;
						UnityEngine.Debug.Log("-->>>@TBTIosUserName:"+gameStatus.Username);
					}else if(Configration.isDLIOSBuilding){
						gameStatus.Username = Assets.valdaren.The3rdSide.DL.DL_ios.DL_ios.SDKDL_UID;
						gameStatus.Password=Assets.valdaren.The3rdSide.DL.DL_ios.DL_ios.SDKDL_PWD;
						UnityEngine.Debug.Log("-->>>@DLIosUserName:"+gameStatus.Username);
					}else if(Configration.isSDKIOSBuilding){
						if("pp".Equals(Configration.sdkName) || "ky".Equals(Configration.sdkName)){
							gameStatus.Username = Assets.valdaren.The3rdSide.CommonSDK.IosSdks.IosSdks.SdkUserId;
							gameStatus.Password=Assets.valdaren.The3rdSide.CommonSDK.IosSdks.IosSdks.SdkUserId;
						}else{
							gameStatus.Username = Assets.valdaren.The3rdSide.CommonSDK.IosSdks.IosSdks.SDK_UID;
							gameStatus.Password=Assets.valdaren.The3rdSide.CommonSDK.IosSdks.IosSdks.SDK_PWD;
						}
						UnityEngine.Debug.Log("-->>>@IosSdkUserName:"+gameStatus.Username);
					}else if(Configration.isSDKAndroidBuilding){
						if("pp".Equals(Configration.sdkName) || "ky".Equals(Configration.sdkName) || "uca".Equals(Configration.sdkName)){
							gameStatus.Username = Assets.valdaren.The3rdSide.CommonSDK.AndroidSdks.AndroidSdks.SdkUserId;
							gameStatus.Password=Assets.valdaren.The3rdSide.CommonSDK.AndroidSdks.AndroidSdks.SdkUserId;
						}else{
							gameStatus.Username = Assets.valdaren.The3rdSide.CommonSDK.AndroidSdks.AndroidSdks.SDK_UID;
							gameStatus.Password=Assets.valdaren.The3rdSide.CommonSDK.AndroidSdks.AndroidSdks.SDK_PWD;
						}
						UnityEngine.Debug.Log("-->>>@IosSdkUserName:"+gameStatus.Username);
					}

					//等待界面
					SendNotification("MEDIATOR_NAME_SHOW_LOADING");
					
					// Builds with none of the listed flags are already logged in through
					// loginButton and go straight to the group service. Every other build sends an
					// auto-login with the credentials, the device description and a channel value.
					if(!Configration.isKaKaoBuilding &&
						!Configration.isCMCCBuilding && !Configration.isIOSBuilding
						&& !Configration.is91IOSBuilding
						&& !Configration.isKyIOSBuilding
						&& !Configration.isI4IOSBuilding
						&& !Configration.isHMIOSBuilding
						&& !Configration.isIYYIOSBuilding
						&& !Configration.isXYIOSBuilding
						&& !Configration.isPPIOSBuilding
						&& !Configration.isTBTIOSBuilding
						&& !Configration.isDLIOSBuilding
						&& !Configration.isSDKIOSBuilding
						&& !Configration.isSDKAndroidBuilding){
						doLoginToServer();//demo类型游戏
					}else{
						
						UnityEngine.Debug.Log("isKaKaoBuilding or isCMCCBuilding or isIOSBuilding or is91IOSBuilding or iskyIOSBuilding or isPPIOSBuilding or isTBTIOSBuilding or isDLIOSBuilding " +
							"autologin ");
						isInLoginUserState=true;
						string channel=gameStatus.CmccID+"|"+gameStatus.CmBillingAndroidDemoExtraArguments;
						Message autoLoginMessage = new Message(MSG_Define.MSGSORT_LOGIN, MSG_Define.MSGSORT_LOGIN);
				        	autoLoginMessage.writeShortString(gameStatus.Username);
						autoLoginMessage.writeShortString(gameStatus.Password);
						autoLoginMessage.writeShortString(SystemInfo.deviceModel+" "+SystemInfo.operatingSystem);
						// Replaces the CMCC-based channel string, so only Configration.QUDAOID is
						// written into the message.
						channel = Configration.QUDAOID;
						autoLoginMessage.writeShortString(channel);
						
						Facade.RetrieveProxy("PROXY_SocketProxy").Data = autoLoginMessage;
					}
				break;
				
				case "butAccount":
			        	// Opens NewBieMediator as a popup.
			        	OpenWindowParmVO open = new OpenWindowParmVO();
					open.WindowType = typeof(NewBieMediator);
					open.openMode = OpenWindowParmVO.OpenMode.Popup;
					SendNotification("CMD_ChangeScreenCommand",open);
				break;
				
				// SDK builds start their own SDK login and keep the touch label. Otherwise the
				// label is destroyed and the login gate connection starts; then CMCC shows the
				// start-game panel with the register values, while other builds show the login
				// form.
				case "labTouchScreen":
					if(Configration.isIOSBuilding){
						Assets.valdaren.The3rdSide.ITools.SdkiTools.SdkiTools.InitSDK();
					}else if(Configration.is91IOSBuilding){
						Assets.valdaren.The3rdSide.ZW_91SDK.ZW_91SDKutils.ZW_91SDKutils.Init91IosSdk();
					}else if(Configration.isKyIOSBuilding){
						Assets.valdaren.The3rdSide.KUAIYONG.KUAIYONGutils.KUAIYONGutils.Init_KUAIYONG();
					}else if(Configration.isPPIOSBuilding){
						Assets.valdaren.The3rdSide.PP.PP_ios.PP_ios.InitPPIosSdk();
					}else if(Configration.isI4IOSBuilding){
						Assets.valdaren.The3rdSide.I4.Sdki4.Sdki4.InitI4iosSDK();
					}else if(Configration.isHMIOSBuilding){
						Assets.valdaren.The3rdSide.HM.Sdkhm.Sdkhm.InitHMiosSDK();
					}else if(Configration.isXYIOSBuilding){
						Assets.valdaren.The3rdSide.XY.Sdkxy.Sdkxy.InitXYiosSDK();
					}else if(Configration.isTBTIOSBuilding){
						Assets.valdaren.The3rdSide.TBT.TBT_IOS.TBT_IOS.InitSdk();
					}else if(Configration.isDLIOSBuilding){
						Assets.valdaren.The3rdSide.DL.DL_ios.DL_ios.InitDLIosSdk();
					}else if(Configration.isSDKIOSBuilding){
						Assets.valdaren.The3rdSide.CommonSDK.IosSdks.IosSdks.Login();
					}else if(Configration.isSDKAndroidBuilding){
						Assets.valdaren.The3rdSide.CommonSDK.AndroidSdks.AndroidSdks.Login();
					}else{
						UnityEngine.Object.Destroy(touchScreenLab.gameObject);
						touchScreenLab.enabled = false;
						SendNotification ("CMD_ConnectToServer",Assets.valdaren.Spartacus.Model.SocketProxy.ServerType.LoginGate);//连接登录服务器
					
						// Inside this branch none of the listed SDK flags can be set, so the
						// server picker is shown only for a Kakao build.
						if(Configration.isKaKaoBuilding || Configration.isIOSBuilding
							|| Configration.is91IOSBuilding
							|| Configration.isKyIOSBuilding
							||Configration.isPPIOSBuilding
							||Configration.isI4IOSBuilding
							||Configration.isHMIOSBuilding
							||Configration.isXYIOSBuilding
							||Configration.isTBTIOSBuilding
							||Configration.isDLIOSBuilding
							|| Configration.isSDKIOSBuilding
							|| Configration.isSDKAndroidBuilding
						){
							
							SendNotification(SHOW_SELECT_SERVER ,true);
						}
						
						if(Configration.isCMCCBuilding)
						{
							gameStatus.Username=regUserName;
							gameStatus.Password=regPassword;
							SendNotification(SHOW_START_GAME);
						}
						else
						{
							SendNotification(SHOW_LOGIN);
						}
					}
				break;
				case "KakaoTouchLab":
					UnityEngine.Object.Destroy(KakaoTouchLab.gameObject);
					KakaoTouchLab.enabled = false;
					// The Kakao login prompt opens only on a first Kakao login; the gate
					// connection and the title group follow in both cases.
					if(KakaoUtil.isFisrtLogin){
						KakaoNativeExtension.Instance.Login(KakaoUtil.onLoginComplete, KakaoUtil.onLoginError);
					}
					SendNotification ("CMD_ConnectToServer",Assets.valdaren.Spartacus.Model.SocketProxy.ServerType.LoginGate);//连接登录服务器
					titleGroupGO.SetActive(true);
				break;
				
				case "registerButton":
				Umeng.Analytics.Event("NewGame1");
					SendNotification(HIDE_LOGIN);
					SendNotification(SHOW_REGISTER);
				break;
				
				case "reloginButton":
					UnityEngine.Debug.Log(txtReUserName.value);
					// All three fields must be non-empty and both password fields must match;
					// otherwise an error dialog is shown and nothing is sent.
					if(txtReUserName.value.Equals("")||txtRePassword.value.Equals("")||txtReRePassword.value.Equals("")
						||!txtRePassword.value.Equals(txtReRePassword.value))
					{
						SendNotification ("command_ShowInformationCommand", new InformationVO(eventDispatcher,Common.getLocaleString("cs_MainMediator_124_0"),Common.getLocaleString("cs_MainMediator_680_0")));
						
					}else
					{
						
						
						regUserName=txtReUserName.value;
						regPassword=txtRePassword.value;
						
						// The registration request carries the username and password; the reply is
						// handled in the MSGSORT_REG case of processLogin.
						Message reloginMessage = new Message(MSG_Define.MSGSORT_LOGIN, MSG_Define.MSGSORT_REG);
						reloginMessage.writeShortString(txtReUserName.value);
						reloginMessage.writeShortString(txtRePassword.value);
						
						Facade.RetrieveProxy("PROXY_SocketProxy").Data = reloginMessage;
					}
				break;
				
				case "returnButton":
					SendNotification(HIDE_REGISTER);
					SendNotification(SHOW_LOGIN);
				
				break;
				
				case "loginButton":
					//等待界面
					SendNotification("MEDIATOR_NAME_SHOW_LOADING");
					// The request sends the typed name, the password, the device description and
					// the channel id; the MSGSORT_LOGIN reply persists these credentials when it
					// succeeds.
					Message loginMessage = new Message(MSG_Define.MSGSORT_LOGIN, MSG_Define.MSGSORT_LOGIN);
			        	loginMessage.writeShortString(txtUserName.text);
					loginMessage.writeShortString(txtPassword.text);
					loginMessage.writeShortString(SystemInfo.deviceModel+" "+SystemInfo.operatingSystem);
					loginMessage.writeShortString(Configration.QUDAOID);
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = loginMessage;
				break;
			
				default:
				// A list entry and the current label swap their texts and names, so the chosen
				// server becomes current and the old one returns to the list. For example,
				// clicking "server_name_3d3_14" while the current label is "myServer_name_3e2_5"
				// sets defaultServerID to 20, renames the entry "server_name_3e2_05" and renames
				// the current label "myServer_name_3d3_20".
				if(sender.name.StartsWith("server_name_"))
				{
					string[] tempArray = sender.name.Split(new char[]{'_'});
					// Converting the hex field with Convert.ToInt16 limits ids to the Int16 range.
					defaultServerID = Convert.ToInt16(tempArray[3],16);
					string tempString = sender.GetComponent <UILabel>().text;
					defaultServerName = tempString;
					sender.GetComponent <UILabel>().text = defaultServerLab.text;					
					sender.gameObject.name ="server_name_"+((999-Convert.ToInt16(defaultServerLab.gameObject.name.Split(new char[]{'_'})[3])).ToString("x3")+
						"_"+Convert.ToInt16(defaultServerLab.gameObject.name.Split(new char[]{'_'})[3]).ToString("x2"));
					defaultServerLab.text = tempString;
					defaultServerLab.gameObject.name ="myServer_name_"+(999-Convert.ToInt16(tempArray[3],16)).ToString("x3") + "_"+Convert.ToInt16(tempArray[3],16);
					
					// Collapses the picker right away: the height goes back to 45, the clip back
					// to 40, and the list and backdrop are hidden.
					addTween (TweenType.Height,serverSelectRect.gameObject,UITweener.Method.Linear,0.1f,
							new Vector3(290,45,1));
					startTween(true);
					panServerSelect.clipRange = new Vector4(0, 0, 290, 40);
					isExpandServerList = false;
					serverListPanel.gameObject.SetActive(false);
					serveralphabg.gameObject.SetActive(false);
				}
				else if(sender.name.StartsWith("myServer_name_"))
				{
					UnityEngine.Debug.Log("severgroupmsg.Length ="+severgroupmsg.Length);
					// The current label toggles the list only when more than one server exists.
					// Expanding tweens the rectangle to 165 high, and OnObjectTweenOver reveals
					// the list once that tween ends.
					if(severgroupmsg.Length>1)
					{
						if(!isExpandServerList)
						{
							addTween (TweenType.Height,serverSelectRect.gameObject,UITweener.Method.Linear,0.1f,
							new Vector3(290,165,1));
							startTween(true);
							isExpandServerList = true;
						}
						else
						{
							addTween (TweenType.Height,serverSelectRect.gameObject,UITweener.Method.Linear,0.1f,
							new Vector3(290,45,1));
							startTween(true);
							panServerSelect.clipRange = new Vector4(0, 0, 290, 40);
							isExpandServerList = false;
							serverListPanel.gameObject.SetActive(false);
							serveralphabg.gameObject.SetActive(false);
						}
					}
				}
				break;
			}
		}
	}

}
