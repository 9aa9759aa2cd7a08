/*
 * Keeps one TCP link to a login gate, group service or game server, chosen at construction, and
 * turns received packets into updates of shared game state and framework notifications. OnRegister
 * resolves the endpoint and opens the connection. onConnected then sends a registration message
 * and, for the game server, starts a heartbeat. processMessage parses one message: it reads a
 * module byte and calls a handler, which reads a command byte and its payload from the shared
 * stream. Outgoing messages are sent by assigning a Message to Data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using PureMVC.Interfaces;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.IO;
using System.Threading;
using PureMVC.Patterns;
using UnityEngine;
using Assets.valdaren.Spartacus.View;
using System.Xml;
namespace Assets.valdaren.Spartacus.Model
{
	/// <summary>
	/// Serves both as the registered proxy and as the handler the connection calls back on connect,
	/// connect error, error, disconnect and data.
	/// </summary>
	class SocketProxy : Proxy, TcpClientHandler
	{
		/// <summary>
		/// Picks the endpoint OnRegister connects to, and the notification and registration message
		/// onConnected sends.
		/// </summary>
		public enum ServerType
		{
			LoginGate,
			GroupService,
			GameServer
		}
		/// <summary>
		/// Several handlers send through Facade.RetrieveProxy(PROXY_NAME).Data, so those messages
		/// go out through whichever proxy is registered under this name at that moment.
		/// </summary>
		public const string PROXY_NAME = "PROXY_SocketProxy";
		public const string SOCK_LOGINGATECONNECTED = "SOCK_LOGINGATECONNECTED";
		public const string SOCK_GROUPCONNECTED = "SOCK_GROUPCONNECTED";
		public const string SOCK_GAMECONNECTED = "SOCK_GAMECONNECTED";
		public const string SOCK_NETERR = "SOCK_NETERR";
		public const string SOCK_CONNECTERR = "SOCK_CONNNECTERR";
		
		MyInfoVo myInfo;
		GameStatusVO gameStatus;
		WindowEventVO windowEventVO;
		ServerType curServer;
		/// <summary>
		/// Null while no heartbeat runs; startTimer replaces it and stopTimer sets it back to null.
		/// </summary>
		System.Timers.Timer heartBeatTimer;

		TcpClientConnection connection;
		/// <summary>
		/// Single read cursor shared by processMessage and every process method. Each handler
		/// continues from where the previous read stopped, so the number, order and width of reads
		/// in every branch must match the server layout exactly, or every later field of that
		/// message shifts.
		/// </summary>
		DataInputStream dis = new DataInputStream ();

		public SocketProxy (ServerType serverType) : base(PROXY_NAME)
		{
			curServer = serverType;
		}

		public override void OnRegister ()
		{
			base.OnRegister ();
			// Both objects come from the Data of other proxies, so those proxies must already be
			// registered under these names before this one.
			gameStatus = Facade.RetrieveProxy ("PROXY_GAMESTATUS").Data as GameStatusVO;
			myInfo = Facade.RetrieveProxy ("Proxy_MyInfoProxy") .Data as MyInfoVo;
			Debug.LogWarning("New PROXY:"+Facade.RetrieveProxy(PROXY_NAME));
			// The connection may report itself connected before it is stored here, so its callbacks wait for this.
			lock (this) {
			switch (curServer) {
			case ServerType.LoginGate:
				// RKey is cleared only when connecting to the login gate; the group and game
				// server registrations later send whatever value it holds by then.
				gameStatus.RKey = string.Empty;
				// The joined "host:port" string goes through getProxy, and the result is split on
				// ':' into host and port, so it must keep that form; a port that is not numeric
				// makes Convert.ToInt32 throw.
				string proxy=gameStatus.getProxy(Configration.loginGateHost+":"+Configration.loginGatePort);
				string[] spl0=proxy.Split(':');
				// This instance is passed as the callback handler, and the last argument labels
				// the connection.
				connection = new TcpClientConnection (spl0[0], Convert.ToInt32 (spl0[1]), this, "logingateSock");
				break;
			case ServerType.GroupService:
				string proxy1=gameStatus.getProxy(gameStatus.GroupServiceHost+":"+gameStatus.GroupServicePort);
				string[] spl1=proxy1.Split(':');
				connection = new TcpClientConnection (spl1[0], Convert.ToInt32 (spl1[1]), this, "groupServiceSock");
				break;
			case ServerType.GameServer:
				string proxy2=gameStatus.getProxy(gameStatus.GameServerHost+":"+gameStatus.GameServerPort);
				string[] spl2=proxy2.Split(':');
				connection = new TcpClientConnection (spl2[0], Convert.ToInt32 (spl2[1]), this, "gameSock");
				break;
			}
			// Also fetched inside the lock, because onConnected writes to windowEventVO and cannot
			// get past its own lock until this block ends.
			windowEventVO=Facade.RetrieveProxy("PROXY_WinEventProxy").Data as WindowEventVO;
			}
		}
		public override void OnRemove ()
		{
			base.OnRemove ();
			// Both steps are needed: the timer keeps firing heartBeat, which writes to the
			// connection, until stopTimer stops it.
			if (connection != null) {
				connection.DisConnect();
			}
			
			stopTimer ();
		}

		public void onConnected()
		{
			// Blocks only until OnRegister releases the lock, so connection, curServer and
			// windowEventVO are set before they are used below.
			lock (this) { }
			Debug.Log (connection.Host + ":" + connection.Port + " connected!!!!!!!!!!!");
			
			switch (curServer) {
			case ServerType.LoginGate:
				// The login gate gets only the notification; it receives no registration message
				// and no heartbeat.
				SendNotification (SOCK_LOGINGATECONNECTED);
				break;
			case ServerType.GroupService:
				SendNotification(SOCK_GROUPCONNECTED);
				// Group registration is module 1 command 20, carrying the passport id and then
				// RKey as a short string, and it is sent through the proxy registered under
				// PROXY_NAME.
				Message message = new Message (1, 20);//register groupservice
				message.writeInt (gameStatus.PassportId);
				message.writeShortString (gameStatus.RKey);
				Facade.RetrieveProxy (PROXY_NAME).Data =message;
				break;
			case ServerType.GameServer:
				Debug.LogError("DDDDDDDDDDDDDDDDDDDDDDDD");
				SendNotification(SOCK_GAMECONNECTED);
				// Game registration is module 1 command 53, with the same payload. Its reply comes
				// back under module 1 and byte 53 in processLogin, where the connection's key is
				// set. Only this server type starts the heartbeat.
				Message gameMessage = new Message (1, 53);//register 
				gameMessage.writeInt (gameStatus.PassportId);
				gameMessage.writeShortString (gameStatus.RKey);
				Data = gameMessage;
				startTimer();
				break;
			}
			
			// Runs for every server type, after the notification and any registration have been
			// sent.
			windowEventVO.SockProxy=this;		
		}
		public void onConnectError()
		{
			Debug.Log ("Network Error!");
			// A connect failure always reports -404, unlike onError, which can report -500.
			SendNotification("APPLICATION_NEWWORKERROR",(object)(int)(-404));
		}
		private void heartBeat(object source,ElapsedEventArgs e )
		{
			// The two heartbeat bytes are written straight to the connection, without being
			// wrapped in a Message.
			byte[] data = new byte[]{1,(byte)0xff};
			connection.writeMessage(data);
		}
		private void startTimer()
		{
			// Stops any earlier timer before replacing it, so a repeated onConnected does not
			// leave two heartbeats writing.
			if (heartBeatTimer != null) {
				heartBeatTimer.Stop ();
			}
			// 20000 ms gives one beat every 20 seconds. System.Timers.Timer raises Elapsed on a
			// thread-pool thread, so heartBeat runs off the thread that parses messages.
			heartBeatTimer = new System.Timers.Timer (20000);
			heartBeatTimer.Elapsed += new ElapsedEventHandler (heartBeat);
			heartBeatTimer.Start ();
		}
		private void stopTimer()
		{
			if (heartBeatTimer != null) {
				heartBeatTimer.Stop();
				heartBeatTimer = null;
			}
		}
		public void onError (string reason)
		{
			Debug.Log ("Network Error!");
			stopTimer ();
			// -500 is sent only when ErrorCode already holds -500, which processHall command 18
			// sets; any other error code is reported as -404.
			SendNotification ("APPLICATION_NEWWORKERROR",(object)(gameStatus.ErrorCode != -500 ?(int)(-404):(int)(-500)));
		}
		public void onDisconnected()
		{
			// A disconnect only stops the heartbeat and sends no notification.
			stopTimer ();			
		}

		/// <summary>
		/// Reading returns the base proxy data. Writing does not store the value: it treats it as a
		/// Message, serialises it with getBytes and writes the bytes to the connection. A value
		/// that is not a Message becomes null, and getBytes then throws a NullReferenceException.
		/// </summary>
		public override object Data {
			get {
				return base.Data;
			}
			set {
				Message message = value as Message;
				byte[] data = message.getBytes ();
				connection.writeMessage (data);
			}
		}
		public void onData(byte[] data)
		{
			// Received bytes are handed to the window event object and not parsed here;
			// processMessage is the method that parses one message's bytes.
			windowEventVO.addSocketData (data);
		}

		public void processMessage (byte[] data)
		{
			// The first byte is the module id and is used twice: once to pick the notification
			// name from MSG_Define.MSG_HEADER_NAME, and once by readByte to pick the handler. The
			// notification, carrying the raw bytes, goes out before any state below changes.
			dis.setBuffer (data);
			SendNotification (MSG_Define.MSG_HEADER_NAME [data [0]], data);
			
			// A module byte without a case is dropped after the notification. Example: the bytes
			// 22, 4, then a number go to processUserInfo, which reads command 4 and updates Gold.
			switch (dis.readByte ()) {
			case 1:
				processLogin ();
				break;
			case 2:
				processHall ();
				break;
			case 22:
				processUserInfo ();
				break;
			case 18:
				processEquipment ();
				break;
			case 14:
				processResourceLoading ();
				break;
			case 15:
				processScript ();
				break;
			case 5:
				processFight ();
				break;
			case 6:
				processWorldMap ();
				break;
			case 8:
				processFriend ();
				break;
			case 12:
				processMail ();
				break;
			case 16:
				processTask ();
				break;
			case 23:
				procedssNewBie ();
				break;
			}
		}

		private  void procedssNewBie ()
		{
			// Command 3 replaces NewbieTask with a new array of the byte count sent, so its length
			// is whatever the server sends. processUserInfo reads index 18 of it, and processTask
			// writes at NewBieTaskIndex.
			byte cmd = dis.readByte ();
			switch (cmd) {
			case 3:
				byte num = dis.readByte ();
				gameStatus.NewbieTask=new byte[num];
				for (int i=0; i<num; i++)
				{
					gameStatus.NewbieTask[i]=dis.readByte();

				}
				break;
			}
			
		}

		private void processTask ()
		{
			byte cmd = dis.readByte ();
			switch (cmd) {
			case 5:
                // Command 5 stores how many tasks can be finished. The icon notification goes out
                // only while the game hall mediator is registered, but the count is stored either
                // way.
                gameStatus.TaskFinishCount=dis.readByte();
                Debug.LogWarning("有新任务可以完成"+gameStatus.TaskFinishCount);
                if (Facade.HasMediator("MEDIATOR_GameHallMediator"))
                {
                    SendNotification("SHOW_TASKFINISHICON");
                }
				break;
			case 8:
                Debug.LogWarning("index=" + gameStatus.NewBieTaskIndex);
                // Command 8 has no payload. It marks the entry chosen earlier in NewBieTaskIndex
                // as 2, for example index 18, set by processUserInfo's level check before it sent
                // message 16/8.
                gameStatus.NewbieTask[gameStatus.NewBieTaskIndex] = 2;
                gameStatus.NewBietaskFinishCount++;
                if (Facade.HasMediator("MEDIATOR_GameHallMediator"))
                {
                    SendNotification("SHOW_TARGET");
                }
				break;
			}
	
		}

		private void processMail ()
		{
			byte cmd = dis.readByte ();
			switch (cmd) {
			case 0:
				// Command 0 carries the mail count as a short; every other mail command is
				// ignored.
				gameStatus.MailCount = dis.readShort();
				SendNotification("NOTIFICATION_MAIL_HASNEWMAIL",gameStatus.MailCount);

                
				break;
			default:
				break;
			}
		}
		
		
		public 	void processWorldMap() {

			// Command 9 has two sections. The first is a short count of map entries, each made of
			// a short, three bytes and six reward bytes. These are written by position into
			// MapPlaceInfoList items that already exist, so the list must hold at least that many
			// items.
			byte cmd =  dis.readByte();
			switch(cmd){
			case 9:
				short[] sIds;
				byte[]  mapTypes;
				int i,j,k,num;

				num=dis.readShort();
				sIds=new short[num];
				mapTypes=new byte[num];				
				for(i=0;i<num;i++){
					
					 // The leading short of each entry is read and discarded only to keep the
					 // stream aligned.
					 dis.readShort();
					gameStatus.MapPlaceInfoList[i].MapType = dis.readByte();
					gameStatus.MapPlaceInfoList[i].EasyReward=dis.readByte();
					gameStatus.MapPlaceInfoList[i].HardReward=dis.readByte();
					for (j=0;j<6 ;j++) {
						gameStatus.MapPlaceInfoList[i].RewardType[j]=dis.readByte();
					}

				}

				short totalInfo;

				// The second section starts with totalInfo, the limit for the place records that
				// follow.
				totalInfo=dis.readShort();
				
			    // k starts at 0 and then takes each record's leading short. Another record is read
			    // only while the last short is below totalInfo. Example: with totalInfo 3 and
			    // shorts 1, 2, 3, three records fill place slots in list order, moving to the next
			    // map when one map's slots are full, and then both loops stop.
			    k=0;
			    foreach (MapPlaceInfoVO info in gameStatus.MapPlaceInfoList){
				
			    	if (k >= totalInfo)
			    		break;
			

			    	for(i=0;i<info.PlaceInfo.Length;i++)
			    	{
						
				   		if (k >= totalInfo)
				    		break;
			
				
				    	k = dis.readShort();
				
				    	info.PlaceInfo[i]=dis.readByte();
						info.EasyStar[i]=dis.readByte();
						info.HardStar[i]=dis.readByte();
			    	}
			    }
				break;				
			}
		}
		private void processFriend ()
		{
			byte cmd = dis.readByte ();
			switch (cmd) {
			case 0:
				int i;
				// Command 0 reads a byte count of friend ids and then a byte count of neighbour
				// ids, each added through static UserInfo methods, followed by the friend limit
				// and the friend box limit.
				int num = dis.readByte ();
				for (i = 0; i<num; i++) {
					UserInfo.addFriendId(dis.readInt());
				}
				num = dis.readByte();
				for (i=0; i<num; i++) {
					UserInfo.addNeighborId(dis.readInt());
				}
				myInfo.MaxFriend = dis.readByte();
				myInfo.MaxFriendBoxNum = dis.readByte();
				break;
			case 8:
				// Command 8 updates one user. A bool says whether the user exists: if true, name,
				// icon, level and a flag follow, and the user is marked ready and no longer
				// loading before the change notification; if false, only isExists is cleared and
				// nothing more is read.
				int  userid = dis.readInt();
				UserInfo user = UserInfo.getUserInfo(userid);
				if (dis.readBool()) {
					user.Name = dis.readString ();
					user.HeadIcon = dis.readByte ();
					user.Level = dis.readNumber ();
					user.Isget = dis.readBool ();
					
					user.isReady = true;
					user.isLoading = false;
					SendNotification ("NOTIFICATION_FRIEND_CHANGED");
				} else {
					user.isExists = false;
					
				}
                 user = UserInfo.getUserInfo(userid);
                 Debug.Log(user.Name);
				break;

			default:
				break;
			}
		}

		private void processFight ()
		{
			byte cmd = dis.readByte ();
			switch (cmd) {
			case 0:
				// Command 0 rebuilds the battle roster. Players and Configs are cleared and then
				// grow together by one entry per soldier, so Configs[n] belongs to Players[n].
				gameStatus.Players.Clear ();
				gameStatus.Configs.Clear ();
				gameStatus.FightingType = dis.readByte ();
				gameStatus.SceneType = dis.readByte ();
				// Side 0 comes first, then side 1, each preceded by its team size byte.
				// fight_index counts across both sides: team sizes 3 and 2 give indices 0 to 2 for
				// side 0 and 3 to 4 for side 1.
				for (int side=0; side<2; side++) {
					int teamSize = dis.readByte ();
					for (int j=0; j<teamSize; j++) {
						SoldierData soldier = new SoldierData ();
						soldier.side = (byte)side;
						soldier.teamIndex = (byte)j;
						soldier.fight_index = (byte)gameStatus.Players.Count;
						soldier.position = dis.readSByte ();
						soldier.sid = dis.readInt ();
						soldier.name = dis.readString ();
						soldier.job = dis.readByte ();
						if (soldier.job < 2) {
							soldier.actdistance = 1;
						} else {
							soldier.actdistance = 3;
						}
						soldier.hero = dis.readShort ();
						Debug.Log("soldier.hero =" + soldier.hero);
						// The hero face comes from the hero XML config by id; a hero not found
						// there keeps its default heroface.
						XmlElement xml = (XmlElement)Configration.heroConfig.SelectSingleNode("Hero[@id='" + soldier.hero + "']");
						if (xml != null)
							soldier.heroface = short.Parse(xml.GetAttribute("face"));
						soldier.starLV = dis.readByte ();
						soldier.level = dis.readByte ();
						Debug.Log("//英灵等级 =" + soldier.level);
						soldier.skillcount = dis.readByte ();
						soldier.acttype = dis.readByte ();
						soldier.actdistance = dis.readByte ();
						soldier.skills = new SoldierData.Skill[soldier.skillcount];
						for (int k=0; k<soldier.skillcount; k++) {
							SoldierData.Skill skill = new SoldierData.Skill ();
							skill.id = dis.readShort ();
							skill.level = dis.readByte ();
							skill.type = dis.readByte ();
							// Skills with a negative id skip the config lookup and keep their
							// default delay.
							if (skill.id >= 0) {
								SoldierSkill skillConfig = Configration.skillDict[skill.id];
								skill.delay = skillConfig.must_delay_round;
							}
							soldier.skills [k] = skill;
						}
						soldier.checkAvailibleSkills ();
						byte equipCount = dis.readByte ();
						int[] equipIds = new int[equipCount];
						soldier.equipments = new int[equipCount];
						for (int k=0; k<equipCount; k++) {
							equipIds [k] = dis.readShort ();
							soldier.equipments [k] = equipIds [k];
						}
						// A negative sid marks a monster, whose model is looked up in the monster
						// config under -sid, so sid -12 uses Monster id 12. Other soldiers get a
						// config built from job, equipment ids and hero.
						if (soldier.sid < 0) {
							XmlElement monster = (XmlElement)Configration.monsterConfig.SelectSingleNode("Monster[@id=" + -soldier.sid + "]");
							gameStatus.Configs.Add(monster.GetAttribute("model"));
						} else {
							gameStatus.Configs.Add(Configration.getConfig(soldier.job, equipIds, soldier.hero));
						}
						for (int k=0; k<10; k++) {
							// Ten property ints follow; property[0] is also used as both current
							// life and maximum HP.
							soldier.property [k] = dis.readInt ();
						}
						soldier.life = soldier.maxHp = soldier.property [0];
						soldier.grownum = dis.readShort ();
						soldier.buffround = dis.readByte ();
						soldier.IncreaseLevel = dis.readByte ();
						soldier.breakthrough = dis.readByte ();
						Debug.Log("buffround =" + soldier.buffround);
						byte propertyCount = dis.readByte ();
						for (int k=0; k<propertyCount; k++) {
							// Each extra property is a byte index followed by a short value. C#
							// evaluates the index expression before the right-hand side, so the
							// reads happen in that order.
							soldier.equipment_property [dis.readByte ()] = dis.readShort ();
						}
						gameStatus.Players.Add (soldier);
					}
				}
				// Two formation bytes per side, side 0 first.
				gameStatus.formationInfo [0, 0] = dis.readByte ();
				gameStatus.formationInfo [0, 1] = dis.readByte ();
				gameStatus.formationInfo [1, 0] = dis.readByte ();
				gameStatus.formationInfo [1, 1] = dis.readByte ();
				// A battle at guide step 3, 7, 15 or 22 advances the step by one (3 becomes 4),
				// saves the profile and reports the new step to the server as module 1 command 17.
				if (gameStatus.NewbieGuideStep == 3 || gameStatus.NewbieGuideStep == 7 || gameStatus.NewbieGuideStep == 15 || gameStatus.NewbieGuideStep == 22) {
					gameStatus.NewbieGuideStep++;
					gameStatus.saveUserProfile ();
					Message stepMessage = new Message (1, 17);
					stepMessage.writeByte (gameStatus.NewbieGuideStep);
					Facade.RetrieveProxy (PROXY_NAME).Data = stepMessage;
				}
				break;
			case 1:
				// Command 1 is the result. Seed, winner, evaluation, two scores and a damage
				// multiplier come first for every fight type; the rest depends on the FightingType
				// stored by command 0.
				gameStatus.Seed = dis.readLong ();
				gameStatus.WinSide = dis.readByte ();
				gameStatus.Evaluation = dis.readByte ();
				gameStatus.Score = new int[2];
				gameStatus.Score [0] = dis.readInt ();
				gameStatus.Score [1] = dis.readInt ();
				gameStatus.MultipleDmg = dis.readByte ();
				switch (gameStatus.FightingType) {
				case (byte)DialogMediator.FIGHTINGTYPE.PVE:
					// WinSide 1 counts as a win. Each win entry holds a soldier id, player exp,
					// new level and new exp, and it updates that soldier in myInfo.Soldiers.
					// PlayerExp ends as the last entry's player exp. On a loss Evaluation and
					// PlayerExp are zeroed and nothing more is read for this type.
					if (gameStatus.WinSide == 1) {
						gameStatus.PlayerExp = 0;
						gameStatus.WinExp = new int[dis.readByte()][];
						for (int i=0; i<gameStatus.WinExp.Length; i++) {
							gameStatus.WinExp [i] = new int[4];
							gameStatus.WinExp [i] [0] = dis.readInt ();
							gameStatus.WinExp [i] [1] = dis.readInt ();
							gameStatus.WinExp [i] [2] = dis.readByte ();
							gameStatus.WinExp [i] [3] = dis.readInt ();
							gameStatus.PlayerExp = gameStatus.WinExp [i] [1];
							SoldierData sdata2 = myInfo.Soldiers [gameStatus.WinExp [i] [0]];
							sdata2.level = (byte)gameStatus.WinExp [i] [2];
							sdata2.exp = gameStatus.WinExp [i] [3];
						}
					}
					else
					{
						gameStatus.Evaluation =0;
						gameStatus.PlayerExp =0;
					}
					break;
				case (byte)DialogMediator.FIGHTINGTYPE.BABAL:
					if (gameStatus.WinSide == 1) {
						gameStatus.PlayerExp = 0;
						
						gameStatus.WinExp = new int[dis.readByte()][];
						for (int i=0; i<gameStatus.WinExp.Length; i++) {
							gameStatus.WinExp [i] = new int[4];
							gameStatus.WinExp [i] [0] = dis.readInt ();
							gameStatus.WinExp [i] [1] = dis.readInt ();
							gameStatus.WinExp [i] [2] = dis.readByte ();
							gameStatus.WinExp [i] [3] = dis.readInt ();
							gameStatus.PlayerExp = gameStatus.WinExp [i] [1];
							SoldierData sdata2 = myInfo.Soldiers [gameStatus.WinExp [i] [0]];
							sdata2.level = (byte)gameStatus.WinExp [i] [2];
							sdata2.exp = gameStatus.WinExp [i] [3];
						}
					
					
						// A tower win adds BabelType times Evaluation to both star totals, so type
						// 2 with evaluation 3 adds 6 to each.
						gameStatus.BabelGetStarNum += gameStatus.BabelType*gameStatus.Evaluation;
						gameStatus.BabelStarNum  += gameStatus.BabelType*gameStatus.Evaluation;
					} else {
						gameStatus.Evaluation = 0;
						gameStatus.PlayerExp = 0;
					}	
					break;


				case (byte)DialogMediator.FIGHTINGTYPE.SEARCH:
					if (gameStatus.WinSide == 1) {
						gameStatus.PlayerExp=0;
						gameStatus.WinExp =new int[dis.readByte()][];
						for(int i=0;i<gameStatus.WinExp.Length;i++){
							gameStatus.WinExp[i]=new int[4];
							gameStatus.WinExp[i][0]=dis.readInt();
							gameStatus.WinExp[i][1]=dis.readInt();
							gameStatus.WinExp[i][2]=dis.readByte();
							gameStatus.WinExp[i][3]=dis.readInt();
							gameStatus.PlayerExp = gameStatus.WinExp[i][1];
							SoldierData sdata2=myInfo.Soldiers[gameStatus.WinExp[i][0]];
							sdata2.level=(byte)gameStatus.WinExp[i][2];
							sdata2.exp=gameStatus.WinExp[i][3];
						}
						
						// searchtempid indexes MapPlaceInfoList 1-based, and searchlevelID indexes
						// that map's place arrays 0-based. searchlevel 0 updates the easy arrays
						// and 1 the hard arrays.
						if(gameStatus.searchlevel==0){ 
                            gameStatus.NewMapType = 2;
                            Debug.Log("gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo.Length =" + gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo.Length);
                            Debug.Log("gameStatus.searchlevelID =" + (gameStatus.searchlevelID + 1));
                            Debug.LogWarning("gameStatus.searchtempid =" + gameStatus.searchtempid);

                            // If the cleared place is the map's last, the map's first place is
                            // raised to at least 3. When it had to be raised and another map
                            // follows, NewMapType becomes 1, and the next map's first place goes
                            // from 0 to 1. Otherwise the following place in the same map goes from
                            // 0 to 1.
                            if (gameStatus.searchlevelID + 1 >=
                                gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo.Length)
                            {//boss查询
                                if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] < 3)
                                {
                                    gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] = 3;
                                    if(gameStatus.searchtempid <gameStatus.MapPlaceInfoList.Count)
                                    {
                                        gameStatus.NewMapType = 1;

                                    }
                                }
                                gameStatus.searchLevelType = 2;                                
                                Debug.Log("gameStatus.MapPlaceInfoList["+(gameStatus.searchtempid-1)+"] ="+gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0]);
                                
                                if (gameStatus.searchtempid < gameStatus.MapPlaceInfoList.Count && gameStatus.MapPlaceInfoList[gameStatus.searchtempid ].PlaceInfo[0] == 0)
                                {
                                    gameStatus.MapPlaceInfoList[gameStatus.searchtempid].PlaceInfo[0] = 1;
                                }
                            }
                            else
                            {
                                if(gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[gameStatus.searchlevelID+1]==0){
                                
                                    gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[gameStatus.searchlevelID+ 1] = 1;

                                }
                            }

							// The cleared place becomes 2 unless it already holds 3 or more.
							if(gameStatus.MapPlaceInfoList[gameStatus.searchtempid -1].PlaceInfo[gameStatus.searchlevelID]< 3){
                                
								gameStatus.MapPlaceInfoList[gameStatus.searchtempid -1].PlaceInfo[gameStatus.searchlevelID] = 2;

                                

							}

							// The best evaluation is kept, and a first 3-star result moves the
							// easy reward type from 0 to 1.
							if(gameStatus.Evaluation > gameStatus.MapPlaceInfoList[gameStatus.searchtempid -1].EasyStar[gameStatus.searchlevelID]) {
								gameStatus.MapPlaceInfoList[gameStatus.searchtempid -1].EasyStar[gameStatus.searchlevelID] = gameStatus.Evaluation;
							}
							if (gameStatus.Evaluation == 3 && gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyRewardType[gameStatus.searchlevelID] == 0) {
								gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyRewardType[gameStatus.searchlevelID] = 1;
							}
							
							// count stays 1 only when every EasyStar of the map is 3; stars 3, 3,
							// 2 give 0. EasyReward takes count only while it is still 0, so a
							// value already set is kept.
							byte count=1;
							for(int i2=0;i2<gameStatus.MapPlaceInfoList[gameStatus.searchtempid-1].EasyStar.Length;i2++){
								
								if(gameStatus.MapPlaceInfoList[gameStatus.searchtempid-1].EasyStar[i2] != 3){
									
									count=0;
									break;
								}
							}
							if(gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyReward==0){
								
								gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyReward = count;
							}
							
						}else if(gameStatus.searchlevel==1){
							
							// On the hard level the last place of a map is set to 4; otherwise the
							// next place is raised to at least 3. The cleared place becomes 4 when
							// it is 3 or lower. HardStar, HardRewardType and HardReward then
							// follow the easy pattern.
							if(gameStatus.searchlevelID +1>=gameStatus.MapPlaceInfoList[gameStatus.searchtempid -1].PlaceInfo.Length){
								
								gameStatus.MapPlaceInfoList[gameStatus.searchtempid -1].PlaceInfo[gameStatus.searchlevelID ]=4;
							}else{
								
								if(gameStatus.MapPlaceInfoList[gameStatus.searchtempid -1].PlaceInfo[gameStatus.searchlevelID +1]<3)
								gameStatus.MapPlaceInfoList[gameStatus.searchtempid -1].PlaceInfo[gameStatus.searchlevelID +1]=3;
							}
							if(gameStatus.MapPlaceInfoList[gameStatus.searchtempid -1].PlaceInfo[gameStatus.searchlevelID]<= 3){
								
								gameStatus.MapPlaceInfoList[gameStatus.searchtempid -1].PlaceInfo[gameStatus.searchlevelID]=4;
							}
							if(gameStatus.Evaluation > gameStatus.MapPlaceInfoList[gameStatus.searchtempid -1].HardStar[gameStatus.searchlevelID]){
								
								gameStatus.MapPlaceInfoList[gameStatus.searchtempid -1].HardStar[gameStatus.searchlevelID] = gameStatus.Evaluation;
							}
							if(gameStatus.Evaluation == 3 && gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].HardRewardType[gameStatus.searchlevelID] == 0) {
								gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].HardRewardType[gameStatus.searchlevelID] = 1;
							}
							
							byte count=1;
							for(int i2=0;i2<gameStatus.MapPlaceInfoList[gameStatus.searchtempid-1].HardStar.Length;i2++){
								
								if(gameStatus.MapPlaceInfoList[gameStatus.searchtempid-1].HardStar[i2] != 3){
									
									count=0;
									break;
								}
							}
							if(gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].HardReward==0){
								
								gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].HardReward = count;
							}
						}

					} else {
						gameStatus.Evaluation =0;
						gameStatus.PlayerExp=0;
					}
                    Debug.LogWarning("gameStatus.NewMapType =" + gameStatus.NewMapType);
                    Debug.LogError(" gameStatus.PlayerExp=" + gameStatus.PlayerExp);
                    Debug.LogError(string.Empty);
					break;
				case (byte)DialogMediator.FIGHTINGTYPE.SOLDIERTRAIN:
					gameStatus.PlayerExp=0;
					// A training fight carries only the player exp int, read whether the fight was
					// won or lost.
					gameStatus.PlayerExp = dis.readInt ();
                    Debug.LogWarning("gameStatus.PlayerExp =" + gameStatus.PlayerExp);
					break;
				}
				// LastLife is read after the type-specific part for every fight type, so each
				// branch above must consume exactly its own payload.
				gameStatus.LastLife = dis.readInt();

				// Hall-side mediators are removed before switching to the loading screen with the
				// battle parameter.
				Facade.RemoveMediator("MEDIATOR_ChallengeMediator");

				Facade.RemoveMediator("MEDIATOR_ArenaMediator");
				Facade.RemoveMediator("MEDIATOR_NewBieMediator");
				Facade.RemoveMediator("MEDIATOR_SearchDialogMediator");
				Facade.RemoveMediator("MEDIATOR_GameHallMediator");
				Facade.RemoveMediator("MEDIATOR_NewFightRoomMediator");
				Facade.RemoveMediator("MEDIATOR_GameHallButtonMediator");
				Facade.RemoveMediator("MEDIATOR_FriendMediator");
				Facade.RemoveMediator("MEDIATOR_BabelMediator");
				Facade.RemoveMediator("MEDIATOR_WorldMapMediator");
				Facade.RemoveMediator("MEDIATOR_TaskMediator");
				SendNotification ("CMD_ChangeScreenCommand",new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Open,typeof(ResourceLoadingMediator),new object[]{"ResourceLoadingMediator_ShowBattle"}));
				break;
			case 2:
				// Command 2 is the reward list: a money number, then for each reward a short id, a
				// number and two bytes.
				gameStatus.GameRewardMoney=dis.readNumber();
                Debug.LogError("gameStatus.GameRewardMoney =" + gameStatus.GameRewardMoney);
				gameStatus.GameReward=new int[dis.readByte()][];
				for(int i=0;i<gameStatus.GameReward.Length;i++){
					gameStatus.GameReward[i]=new int[4];
					gameStatus.GameReward[i][0]=dis.readShort();
					gameStatus.GameReward[i][1]=dis.readNumber();
					gameStatus.GameReward[i][2]=dis.readByte();
					gameStatus.GameReward[i][3]=dis.readByte();
                    Debug.LogError("reward[0]="+gameStatus.GameReward[i][0]+"_"+gameStatus.GameReward[i][1]);
				}
				break;
			}
		}
		private void processScript ()
		{
			byte cmd = dis.readByte ();
			switch (cmd) {
			case 4:
				// Command 4 shows a server text. Command 2 fills the script title and two arrays
				// of equal length, ids and item names, before opening the script dialog.
				SendNotification ("NOTIFICATION_SHOWMSG",dis.readString());
				break;
			case 2:
				gameStatus.ScriptTitle = dis.readString();
                Debug.Log("SCRIPTstr =" + gameStatus.ScriptTitle);
				byte len=dis.readByte();
                Debug.Log("SCRIPTlen =" + len);
				gameStatus.ScriptID=new short[len];
				gameStatus.ScriptItemName=new string[len];
				for(int i=0;i<len;i++){
                    Debug.Log("i ====" + i);
					gameStatus.ScriptID[i] = dis.readShort();
                    Debug.Log("SCRIPTid=" + gameStatus.ScriptID[i]);
					gameStatus.ScriptItemName[i] = dis.readString();
                    Debug.Log("SCRIPTitemname=" + gameStatus.ScriptItemName[i]);
				}
				
				SendNotification ("CMD_PopupMenuCommand",typeof(ScriptDialogMediator));
				break;
			default:
				break;
			}
		}

		private void processResourceLoading()
		{
			byte cmd = dis.readByte ();
			switch (cmd) {
			case 2:
				short process = dis.readShort();
                Debug.Log("process=" + process);
				// A progress of 1000 or more counts as loading finished; lower values are only
				// logged.
				if (process >= 1000) {
					Debug.LogWarning("gameStatus.NewbieGuideStep =" + gameStatus.NewbieGuideStep);
                    // Step 0 moves to 1, is saved, is reported as module 1 command 17 and opens
                    // the newbie screen. Step 1 does nothing here, and any other step goes to the
                    // game hall.
                    switch (gameStatus.NewbieGuideStep) {
                        case 0:
                            Debug.Log("进入新手4格漫画1");
                            gameStatus.NewbieGuideStep = 1;
                            gameStatus.saveUserProfile();
                        
                            Message loginMessage = new Message(1, 17);
                            loginMessage.writeByte(gameStatus.NewbieGuideStep);
                            Facade.RetrieveProxy(PROXY_NAME).Data = loginMessage;
                            SendNotification("CMD_ChangeScreenCommand", (typeof(Assets.valdaren.Spartacus.View.NewBieMediator)));

                            break;

                        case 1:
                            break;



                        default:
                            SendNotification("CMD_ChangeScreenCommand", (typeof(Assets.valdaren.Spartacus.View.GameHallMediator)));
                            break;

                    }
					// The chat proxy is registered after every finished load, whatever the guide
					// step.
					Facade.RegisterProxy(new ChatSocketProxy());

            }
				break;
			default:
				break;
			}
		}

		private void processEquipment ()
		{
			// Command 1 clears the whole equipment collection and refills it keyed by equipment
			// id.
			int cmd = dis.readByte ();
			switch (cmd) {
			case 1:
                    Debug.Log("//装备信息");
				myInfo.Equipments.Clear ();
				int num = dis.readByte();
				for (int i=0; i<num; i++) {
					Equipment eInfo = new Equipment ();
					eInfo.id = dis.readInt ();
					eInfo.type = dis.readByte ();
					eInfo.property_lv = dis.readByte();
					eInfo.name = dis.readString ();
					eInfo.configId = dis.readShort ();
					eInfo.soldier_id = dis.readInt ();
					eInfo.count = dis.readNumber ();
					eInfo.equiplv = dis.readByte();
					int num2 = dis.readByte ();
					eInfo.property = new int[num2][];
					for (int j=0; j<num2; j++) {
						eInfo.property [j] = new int[3];
						eInfo.property [j] [0] = dis.readByte (); //property 
						eInfo.property [j] [1] = dis.readInt ();//value
						eInfo.property [j] [2] = dis.readByte ();//type
					}
                    eInfo.equipmentEffectList = Configration.SelectEquipmentEffect(eInfo.configId);
					myInfo.Equipments [eInfo.id] = eInfo;
				}
				break;
			case 2:
			case 3:
				Equipment equipInfo = new Equipment ();
				equipInfo.id = dis.readInt ();
				equipInfo.type = dis.readByte ();
				equipInfo.property_lv = dis.readByte();
				equipInfo.name = dis.readString ();
				equipInfo.configId = dis.readShort ();
				equipInfo.soldier_id = dis.readInt ();
				equipInfo.count = dis.readNumber ();
				equipInfo.equiplv=dis.readByte();
				equipInfo.property = new int[dis.readByte()][];
				for (int i=0; i<equipInfo.property.Length; i++) {
					equipInfo.property [i] = new int[3];
					equipInfo.property [i] [0] = dis.readByte (); //property 
					equipInfo.property [i] [1] = dis.readInt (); //value
					equipInfo.property [i] [2] = dis.readByte ();//type
					
				}
				// The smithing label starts with localized text. property_lv 1 to 3 wrap the name
				// in a colour tag closed by [-], and any level above 3 leaves smithlab unchanged.
				if(equipInfo.property_lv == 0){
					gameStatus.smithlab=Common.getLocaleString("cs_SocketProxy_561_0")+equipInfo.name;
				}else if(equipInfo.property_lv == 1){
					gameStatus.smithlab=Common.getLocaleString("cs_SocketProxy_561_0")+"[00ff00]"+equipInfo.name+"[-]";
				}else if(equipInfo.property_lv == 2){
					gameStatus.smithlab=Common.getLocaleString("cs_SocketProxy_561_0")+"[0000ff]"+equipInfo.name+"[-]";
				}else if(equipInfo.property_lv == 3){
					gameStatus.smithlab=Common.getLocaleString("cs_SocketProxy_561_0")+"[ffff00]"+equipInfo.name+"[-]";
				}
				
				Debug.Log("New equip_id " + equipInfo.id+" "+equipInfo.name+" +"+equipInfo.equiplv+" type "+equipInfo.type+" property_lv "+equipInfo.property_lv+" name "+equipInfo.name
					 +" eid "+equipInfo.configId
					 +" soldier_id "+equipInfo.soldier_id
					 +" count" + equipInfo.count);
                // An equipped item (soldier_id above 0) writes its id into the soldier's
                // equipments slot at the index taken from column 2 of its equipment config entry,
                // so that soldier must already be in myInfo.Soldiers.
                if (equipInfo.soldier_id > 0)
                {
                    myInfo.Soldiers[equipInfo.soldier_id].equipments[(int)Configration.equipmentConfig[equipInfo.configId][2]] = equipInfo.id;
                }
					myInfo.Equipments [equipInfo.id] = equipInfo;
                    equipInfo.equipmentEffectList = Configration.SelectEquipmentEffect(equipInfo.configId);
					// Commands 2 and 3 share one layout; 3 is announced as a changed item and 2 as
					// a new one.
					if (cmd == 3) {
						SendNotification ("NOTIFICATION_EQUIPMENT_CHANGE",equipInfo);
					} else {
						SendNotification("NOTIFICATION_EQUIPMENT_NEW",equipInfo);
					}
				break;
			case 4:
				int equipid = dis.readInt ();
				myInfo.Equipments.Remove (equipid);
				Debug.Log ("remove equipment " + equipid);
				SendNotification ("NOTIFICATION_EQUIPMENT_DELETED",equipid);
				break;
			case 5:

				// Command 5 only changes the count of an item already held, looked up by the id
				// read first.
				Equipment eq = myInfo.Equipments[dis.readInt ()];
				eq.count = dis.readNumber ();
				Debug.Log (" equipment " + eq.id + "count = " + eq.count);
				SendNotification ("NOTIFICATION_EQUIPMENT_COUNTCHANGE",eq);
				break;
			default:
				break;
			}
		}
        
		private void processHall ()
		{
			byte cmd = dis.readByte ();
			switch (cmd) {
             
            case 18:
                Debug.LogError("09090909090909090");
				// Sets ErrorCode to -500 before switching to the update screen, so a later onError
				// reports -500 instead of -404.
				gameStatus.ErrorCode = -500;
				SendNotification("CMD_ChangeScreenCommand","MEDIATOR_UpdateResourceMediator");
                break;
			case 17:
				gameStatus.ChurchRefreshTime0=dis.readInt();
				gameStatus.ChurchRefreshTime1=dis.readInt();
				gameStatus.ChurchRefreshTime2=dis.readInt();
				gameStatus.ChurchValue=dis.readSByte();
                Debug.LogWarning("refreshTime:" + gameStatus.ChurchRefreshTime0 + "," + gameStatus.ChurchRefreshTime1 + "," +
                    gameStatus.ChurchRefreshTime2 + "," + gameStatus.ChurchValue);
				break;
			case 23:
				int num = dis.readByte ();
				// Command 23 rebuilds the soldier roster. Afterwards equipment links are restored
				// from each item's soldier_id, skipping items whose soldier is absent.
				myInfo.Soldiers.Clear ();
				for (int i=0; i<num; i++) {
					SoldierData sdata = new SoldierData ();
					sdata.sid = dis.readInt ();
					sdata.name = dis.readString ();
					sdata.job = dis.readByte ();
					sdata.hero = dis.readShort ();
                    sdata.position = dis.readSByte();
                    Debug.LogWarning("hero" + sdata.hero);
                    XmlElement xml = (XmlElement)Configration.heroConfig.SelectSingleNode("Hero[@id='" + sdata.hero + "']");
                    if (xml != null)
                    sdata.heroface =short.Parse(xml.GetAttribute("face"));
					sdata.starLV = dis.readByte ();
					sdata.level = dis.readByte ();
					sdata.exp = dis.readInt ();
					sdata.isCombat = dis.readBool ();
					sdata.istrain=dis.readBool();
					for (int j=0; j<10; j++) {
						sdata.property [j] = dis.readInt ();
					}
					sdata.grownum=dis.readShort();
					
				    Debug.Log(" sdata.changeskillid ="+sdata.changeskillid );		
					// This byte is read and discarded to keep the later fields aligned.
					dis.readByte();
					sdata.IncreaseLevel = dis.readByte();
					sdata.breakthrough = dis.readByte();
					
					sdata.skillcount = dis.readByte ();
					sdata.skills = new SoldierData.Skill[sdata.skillcount];
					for (int j=0; j<sdata.skillcount; j++) {
						SoldierData.Skill skill = new SoldierData.Skill ();
						skill.id = dis.readShort ();
						skill.level = dis.readByte ();
						skill.type = dis.readByte ();
						sdata.skills [j] = skill;
					}
					sdata.checkAvailibleSkills ();
					myInfo.Soldiers [sdata.sid] = sdata;
				}
				
				foreach (Equipment eq in myInfo.Equipments.Values) {
					if (eq.soldier_id > 0 && myInfo.Soldiers.ContainsKey (eq.soldier_id)) {
						myInfo.Soldiers [eq.soldier_id].equipments [(int)Configration.equipmentConfig [eq.configId] [2]] = eq.id;
					}
				}
				Debug.Log ("接收佣兵处理");
                break;
			case 0:
				myInfo.Userid = dis.readInt ();
				myInfo.Nickname = dis.readString ();
				myInfo.BagSize = dis.readShort ();
				myInfo.HeroBagSize = dis.readShort ();
				myInfo.Exp = dis.readInt ();
				myInfo.Level = dis.readShort ();
				myInfo.GoldCount = dis.readByte ();
				myInfo.StoryGuideStep = dis.readByte (); 
				myInfo.PlayType = dis.readByte ();
				myInfo.GetItemType = dis.readByte ();
				myInfo.Gold = dis.readInt ();
				myInfo.Money = dis.readInt ();
				myInfo.Soul = dis.readInt ();
				myInfo.Head = dis.readByte ();
				myInfo.Power = dis.readByte ();
				myInfo.MaxPower = dis.readByte();
				myInfo.Vip = dis.readByte ();
				myInfo.VipPercent = dis.readNumber();
				myInfo.ShopValue = dis.readNumber ();
				myInfo.HolyStone = new int[4];
				for (int i=0; i<myInfo.HolyStone.Length; i++) {
					myInfo.HolyStone [i] = dis.readNumber (); 
                    Debug.Log("myInfo.HolyStone[i] =" + myInfo.HolyStone[i]);
				}
                Debug.Log(" myInfo.ShopValue =" + myInfo.ShopValue);
				// num2 and isUpdatePrompt are read only to move past their bytes.
				byte num2= dis.readByte();
                gameStatus.IsCDKey = dis.readBool();
                bool isUpdatePrompt=dis.readBool();
                gameStatus.OpenTrainNum = dis.readByte();
                Debug.LogWarning("loginBonseNum=" + gameStatus.OpenTrainNum);
                gameStatus.IstodayFirstGame =dis.readBool();
                Debug.LogWarning("IstodayFirstGame=" + gameStatus.IstodayFirstGame);
                Debug.LogError("gameStatus.NewbieGuideStep" + gameStatus.NewbieGuideStep);
                myInfo.SmithLevel = dis.readByte();
                // SmithLevel is capped at 6, so 9 is stored as 6.
                if (myInfo.SmithLevel > 6)
                {
                    myInfo.SmithLevel = 6;
                }
                // Sent only after the whole profile has been parsed.
                SendNotification("CMD_InitGame");
				break;

			case 3:
				// Command 3: true sends BUT_SELL. false shows a type 2 tip with localized text: an
				// open tips dialog is removed and SHOW_TIPS sent, otherwise the dialog opens as a
				// popup.
				if (dis.readBool()) {
					SendNotification("BUT_SELL");
				} else {
					gameStatus.TipsType = 2;
					gameStatus.dialogTips = Common.getLocaleString("cs_SocketProxy_680_0");
					if (Facade.HasMediator("MEDIATOR_DialogTipsMediator")){
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification("SHOW_TIPS");
					} else {
						SendNotification ("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
					}
				}
				break;
			case 15:
				int dess = dis.readShort ();
                // A nonzero code picks a tip text through Configration.getString; 0 shows nothing.
                // The analytics events fire only when Gold is above 100 and
                // countEquipmentById(324) is 0. IsAddPower is cleared for every command 15.
                if (dess != 0)
                {
                    if (myInfo.Gold > 100 &&myInfo.countEquipmentById(324)==0)
                        {

                            Dictionary<string, string> dic = new Dictionary<string, string>();
                            dic["每日消费金额"] = "100";
                            dic["每日消费账号"] = gameStatus.Username;
                            Umeng.Analytics.Event("ConsumeMoney", dic, 100);
                            Umeng.GA.Buy("324", 1, 100);
                            Dictionary<string, string> dic1 = new Dictionary<string, string>();
                            dic1["每日消费金额"] = "100";
                            dic1["每日消费账号"] = gameStatus.Username;
                            Umeng.Analytics.Event("ConsumeUser", dic1, 1);
                        

                    
                    
                    }
                    gameStatus.TipsType = 2;
                    gameStatus.dialogTips = Configration.getString(dess);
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
                gameStatus.IsAddPower = false;
				break;
			case 19:
				gameStatus.LoginBonseNum=dis.readByte();
				gameStatus.IsLoginBonse=dis.readBool();
				break;
            case 27:
                gameStatus.Offlinemins = dis.readNumber();
                gameStatus.OfflineValue = dis.readNumber();
                Debug.LogWarning("mins=" + gameStatus.Offlinemins);
                Debug.LogWarning("value=" + gameStatus.OfflineValue);
                break;
            case 29:
                Debug.LogError("12345678");
                int num1 = 12345678;
                // Command 29 reads up to 100000 ints and stops at the first that is not 12345678,
                // logging its position and value; if all match, it consumes 400000 payload bytes.
                for (int i = 0; i < 100000; i++)
                {
                    int readValue = dis.readInt();
                    if (num1 != readValue)
                    {
                        Debug.LogError("i=" + i);
                        Debug.LogError("num1=" + readValue);
                        return;
                    }
                }
                break;
			default: 
				break;
			}

		}
		
		/// <summary>
		/// Moves some guide steps back to an earlier one: 3 becomes 2, 6 or 7 become 5, 18, 20 or
		/// 21 become 19. Any step not listed stays unchanged. processLogin calls it after storing
		/// the server's step.
		/// </summary>
		public void changeGameStatus(int status){
			
			switch (status){
			case 3:
				gameStatus.NewbieGuideStep = 2;
				break;

			case 6: case 7:
				gameStatus.NewbieGuideStep = 5;
				break;

			case 10: case 11:
				gameStatus.NewbieGuideStep = 9;
				break;

			case 13: case 14: 
				gameStatus.NewbieGuideStep = 12;
				break;

			case 17:
				gameStatus.NewbieGuideStep = 16;
				break;

			case 18: case 20: case 21:
				gameStatus.NewbieGuideStep = 19;
				break;

			case 24:
				gameStatus.NewbieGuideStep = 23;
				break;
				
			case 26: case 28:
				gameStatus.NewbieGuideStep = 27;
				break;
			
			}
			
		}

        /// <summary>
        /// Pads key with underscores to at least six characters, then inserts the passport id,
        /// "_S", the last server id and "_" after the fourth character. Example: "abcdefgh" with
        /// passport 1001 and server 7 gives "abcd1001_S7_efgh".
        /// </summary>
        private string makeKey(string key)
        {
            string ret = key;
            while (ret.Length < 6)
                ret += "_";
            ret = ret.Substring(0, 4) + gameStatus.PassportId + "_S" + gameStatus.LastSelectedServerId + "_" + ret.Substring(4);
            return ret;
        }

		private void processLogin() {
			byte ss = dis.readByte ();
			switch (ss) {
			case 53:
				byte cmd = dis.readByte ();
				
				// The connection key is set as soon as the module 1 command 53 reply arrives,
				// before the sub-command is checked, so it is set even for reply 4.
				connection.EncyptKey=makeKey(gameStatus.RKey); 
				Debug.LogError("DDDDDDDDDDDDDD"+cmd);
                switch (cmd)
                {
				case 4:
					// Reply 4 stores -600 in ErrorCode and closes the connection.
					gameStatus.ErrorCode=-600;
					connection.DisConnect();
                    break;
                case 1:
					int ss1=(int)dis.readByte();
					// Reply 1 stores the server's guide step, lets changeGameStatus move it back,
					// and saves it. Step 1 then opens the loading screen for picking four
					// soldiers; any other step opens the hall loading screen.
					if (ss1 != gameStatus.NewbieGuideStep){
						gameStatus.NewbieGuideStep = ss1;
					}

                    Debug.Log("gameStatus.NewbieGuideStep =" + gameStatus.NewbieGuideStep);
                    changeGameStatus(gameStatus.NewbieGuideStep);
                    Debug.Log("myInfo.Level =" + myInfo.Level); 
					gameStatus.saveUserProfile();
                    Debug.Log("gameStatus.NewbieGuideStep =" + gameStatus.NewbieGuideStep);

                    if (gameStatus.NewbieGuideStep ==1) {

                        SendNotification("CMD_ChangeScreenCommand", (object)new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Open, (typeof(ResourceLoadingMediator)), new object[] { "ResourceLoadingMediator_ShowSelectFourSoldiers" }));
                    }else {
						OpenWindowParmVO parm=new OpenWindowParmVO();
						parm.openMode = OpenWindowParmVO.OpenMode.Open;
						parm.WindowType = typeof(ResourceLoadingMediator);
						parm.Paramers = new object[]{"ResourceLoadingMediator_ShowGameHall"};
                        SendNotification("CMD_ChangeScreenCommand", (parm));
					}

					break;

                case 2:
                    Debug.Log("新建账号");
					// Reply 2 is a new account: guide step 0, NewbieType 1 and the newbie screen
					// as a popup.
					gameStatus.NewbieGuideStep = 0;
                    gameStatus.NewbieType = 1;

                    OpenWindowParmVO parm2 = new OpenWindowParmVO();
                    parm2.WindowType = typeof(NewBieMediator);
                    parm2.openMode = OpenWindowParmVO.OpenMode.Popup;
                    SendNotification("CMD_ChangeScreenCommand",parm2 );

                    break;
				case 3:
					// Reply 3 sizes the four role arrays from the count byte, then reads id,
					// level, name and icon for each role in that order.
					gameStatus.tempcount=dis.readByte();
					gameStatus.RoleID=new int[gameStatus.tempcount];
					gameStatus.RoleName=new string[gameStatus.tempcount];
					gameStatus.RoleIcon=new byte[gameStatus.tempcount];
					gameStatus.RoleLv=new byte[gameStatus.tempcount];
					for(int i=0;i<gameStatus.tempcount;i++){
						gameStatus.RoleID[i]=dis.readInt();
						gameStatus.RoleLv[i]=dis.readByte();
						gameStatus.RoleName[i]=dis.readString();
						gameStatus.RoleIcon[i]=dis.readByte();
					}
					SendNotification ("CMD_ChangeScreenCommand",(typeof(SelectRoleMediaor))); 
					break;
				}
				break;
			}
		}
		private void processUserInfo() { 
			
			Debug.Log("UserInfoChanged=============================================");
			switch (dis.readByte ()) {
			
			case 4:
				myInfo.Gold = dis.readNumber ();
				SendNotification ("NOTIFICATION_MYINFO_CHANGED");
				break;

			case 5:
				myInfo.Level = dis.readNumber ();
				myInfo.Exp = dis.readInt ();
				myInfo.BagSize = dis.readByte ();
				gameStatus.Islevelchange=true;//角色升级
				
				// Level 10 or above with NewbieTask[18] still 0 sends module 16 command 8 with
				// index 18; processTask command 8 then sets that entry to 2. NewbieTask needs at
				// least 19 entries here.
				if (myInfo.Level >= 10 && gameStatus.NewbieTask[18]==0) {
					gameStatus.NewBieTaskIndex=18;
					Message message =new Message(16,8);
					message.writeByte(gameStatus.NewBieTaskIndex);
					Facade.RetrieveProxy(PROXY_NAME).Data =message;
				}

				// The flag was set just above, so this check passes for every level message. The
				// flag is cleared only when one of the three mediators is open; otherwise it stays
				// true.
				if(gameStatus.Islevelchange)
                {//角色等级有改变
					
					
					if(Facade.HasMediator("MEDIATOR_ExploreMediator") || Facade.HasMediator("MEDIATOR_TaskMediator")
					    || Facade.HasMediator("MEDIATOR_MyStatusMediator")){//此界面打开抛出提示
						
						
						gameStatus.Islevelchange=false;
						
                        Debug.LogWarning("角色升级");
						
						// Levels 11, 15 and 20 open the NPC guide with type 6. Levels 10 and 12 do
						// so with type 1 only while the hall is registered, after closing the task
						// mediators. The level-up popup follows in both cases.
						if( myInfo.Level == 11 || myInfo.Level == 15 || myInfo.Level == 20 ){
							
							gameStatus.NpcType = 6;
							gameStatus.NewBuildOpenStep = 0;
							SendNotification("CMD_PopupMenuCommand",typeof(NpcGuideMediator));
						} else if(myInfo.Level == 10 || myInfo.Level == 12){
							
							if(Facade.HasMediator("MEDIATOR_GameHallMediator")){
								
								if(Facade.HasMediator("MEDIATOR_NewbieTaskMediator")){
									
									Facade.RemoveMediator("MEDIATOR_NewbieTaskMediator");
								}
								if(Facade.HasMediator("MEDIATOR_TaskMediator")){
									
									Facade.RemoveMediator("MEDIATOR_TaskMediator");
								}
								
								
								gameStatus.NpcType = 1;
								SendNotification("SHOW_BUILD");//show探险和商会
								
								SendNotification("CMD_PopupMenuCommand",typeof(NpcGuideMediator));
								SendNotification("NOTIFICATION_GUIDE_CHANGED");
							}
						}	
						SendNotification ("CMD_PopupMenuCommand", typeof(LvUpMediator));
					}
				}
				SendNotification ("NOTIFICATION_MYINFO_CHANGED");
				break;
			case 21:
				// The index byte is read before the value and picks one of the HolyStone counters.
				myInfo.HolyStone[dis.readByte ()] = dis.readNumber ();
				break;
			case 3:
				myInfo.Money = dis.readNumber ();
				SendNotification ("NOTIFICATION_MYINFO_CHANGED");
				break;
			case 8:
				myInfo.Vip = dis.readByte ();
                myInfo.VipPercent = dis.readNumber();
				SendNotification ("NOTIFICATION_MYINFO_CHANGED");
				break;
            case 22:
                myInfo.BuffID = dis.readByte();
                Debug.Log("myInfo.BuffID =" + myInfo.BuffID);
                break;
			case 12:
				myInfo.Soul = dis.readInt ();
				SendNotification ("NOTIFICATION_MYINFO_CHANGED");
				break;
			case 2:
				myInfo.Power = dis.readNumber ();
				SendNotification ("NOTIFICATION_MYINFO_CHANGED");
				break;
			case 10:
				myInfo.Exp = dis.readInt ();
				SendNotification ("NOTIFICATION_MYINFO_CHANGED");
				break;
			case 14:
				myInfo.StoryGuideStep = dis.readByte ();
				break;
			case 15://征服天下
				myInfo.GoldCount = dis.readByte ();
				SendNotification ("NOTIFICATION_MYINFO_CHANGED");
				break;
			case 9: //升级
				// Command 9 expects the soldier to be in myInfo.Soldiers already.
				SoldierData sdata = myInfo.Soldiers [dis.readInt ()];
				sdata.level = dis.readByte ();
				sdata.exp = dis.readInt ();
				SendNotification ("NOTIFICATION_SOLDIERINFO_CHANGED",sdata);
				break;
			case 7:
				int sid = dis.readInt ();
				byte dress = 0;
				// Command 7 updates a known sid in place and adds an unknown one. Both branches
				// read the same field order, and equipment links are rebuilt afterwards.
				if (myInfo.Soldiers.ContainsKey(sid)) {
					SoldierData sdata2 = myInfo.Soldiers[sid];
					sdata2.name = dis.readString ();
					sdata2.job = dis.readByte ();
					sdata2.hero = dis.readShort ();
					sdata2.starLV = dis.readByte ();
					sdata2.level = dis.readByte ();
					sdata2.exp = dis.readInt ();
					sdata2.isCombat = dis.readBool ();
					sdata2.skillcount = dis.readByte ();
					sdata2.skills = new SoldierData.Skill[sdata2.skillcount];
					for (int i=0; i<sdata2.skillcount; i++) {
						SoldierData.Skill skill2 = new SoldierData.Skill ();
						skill2.id = dis.readShort ();
						skill2.level = dis.readByte ();
						skill2.type = dis.readByte ();
						sdata2.skills [i] = skill2;
					}
					for (int i=0; i<10; i++) {
						sdata2.property [i] = dis.readInt ();
						Debug.Log("MSG_USERINFO_SOLDIER_REFRESHINFO"+sdata2.property[i]);
					}
					
					sdata2.position=dis.readSByte();
					sdata2.buffProperty=dis.readSByte();
					sdata2.buffValue=dis.readShort();
					sdata2.buffround=dis.readByte();
					sdata2.grownum=dis.readShort();
					sdata2.breakthrough = dis.readByte();
					sdata2.istrain=dis.readBool();
					sdata2.accompany=dis.readByte();
					
					foreach (Equipment eq in myInfo.Equipments.Values) {
						if (eq.soldier_id>0 && myInfo.Soldiers.ContainsKey(eq.soldier_id)) {
							myInfo.Soldiers[eq.soldier_id].equipments[(int)Configration.equipmentConfig[eq.configId][2]] = eq.id;
						}
					}	
					if (Facade.HasMediator("MEDIATOR_SoldierMenuMediator")) {
						SendNotification("SHOW_SOLDIER_INFO");
					}
				} else {
										
					SoldierData sdata2 = new SoldierData ();
					sdata2.sid = sid;
					sdata2.name = dis.readString ();
					sdata2.job = dis.readByte ();
					sdata2.hero = dis.readShort ();
					XmlElement xml = (XmlElement)Configration.heroConfig.SelectSingleNode("Hero[@id='" + sdata2.hero + "']");
					if ( xml!=null)
					sdata2.heroface =short.Parse(xml.GetAttribute("face"));
					sdata2.starLV = dis.readByte ();
					sdata2.level = dis.readByte ();
					sdata2.exp = dis.readInt ();
					sdata2.isCombat = dis.readBool ();
					sdata2.skillcount = dis.readByte ();
					sdata2.skills = new SoldierData.Skill[sdata2.skillcount];
					for (int i=0; i<sdata2.skillcount; i++) {
						SoldierData.Skill skill2 = new SoldierData.Skill ();
						skill2.id = dis.readShort ();
						skill2.level = dis.readByte ();
						skill2.type = dis.readByte ();
						sdata2.skills [i] = skill2;
					}
					
					for (int i=0; i<10; i++) {
						sdata2.property [i] = dis.readInt ();
					}
					
					sdata2.position=dis.readSByte();
					sdata2.buffProperty=dis.readSByte();
					sdata2.buffValue=dis.readShort();
					sdata2.buffround=dis.readByte();
					sdata2.grownum=dis.readShort();
					sdata2.breakthrough = dis.readByte();
					sdata2.istrain=dis.readBool();
					sdata2.accompany=dis.readByte();
					myInfo.Soldiers.Add (sid, sdata2);	
				}
			
				foreach (Equipment eq in myInfo.Equipments.Values) {
					if (eq.soldier_id>0 && myInfo.Soldiers.ContainsKey(eq.soldier_id)) {
						myInfo.Soldiers[eq.soldier_id].equipments[(int)Configration.equipmentConfig[eq.configId][2]] = eq.id;
					}
				}
				
				break;
				
			case 11:
				int si = dis.readInt ();
			
				// Command 11 removes the soldier and notifies; command 25 removes without a
				// notification.
				myInfo.Soldiers.Remove (si);
				SendNotification ("NOTIFICATION_SOLDIERINFO_REMOVE",si);
				break;
			case 13:
				myInfo.HeroBagSize = dis.readNumber ();
								
				SendNotification ("NOTIFICATION_MYINFO_CHANGED");
				break;
			case 17:

				myInfo.WishByte = dis.readByte();
				SendNotification("NOTIFICATION_MYINFO_CHANGED");
				break;
			case 18:
				myInfo.AddPower = dis.readByte();
				break;
			case 19:
				myInfo.AddFightNum = dis.readByte();
				break;
			case 24:
				myInfo.BagSize = dis.readByte();
			
				break;
			case 25:
				int si_1 = dis.readInt ();
				
				myInfo.Soldiers.Remove (si_1);
    
				break;
                //收到按钮开启消息
            case 26:
                byte buttonID = dis.readByte();
                // buttonID is used 1-based: ID 3 is stored in slot 2 of GameButtonID, and its show
                // flag goes to IsShowButton[2].
                gameStatus.GameButtonID[buttonID - 1] = buttonID;
                bool showButton = dis.readBool();
                if (buttonID == gameStatus.GameButtonID[buttonID - 1])
                {
                    gameStatus.IsShowButton[buttonID - 1] = showButton;
                }
                if(Facade.HasMediator("MEDIATOR_GameHallButtonMediator"))
                {
                    this.SendNotification("SHOW_BUTTON");

                }
                
                break;
            //收到离线结算消息
            case 28:
           
                // Command 28 stores the offline value and asks for it to be shown.
                gameStatus.OfflineValue = dis.readNumber();
                    SendNotification("SHOW_OFFLINEVALUE");

                

                break;
            case 29:
                gameStatus.Onlinetype = 1;
                short onlinetime = dis.readShort();
                // A positive value sets Onlinetime to now plus that many seconds (90 gives 90
                // seconds from now) with Onlinetype 1; zero or a negative value is stored in
                // Onlinetype instead.
                if (onlinetime > 0)
                {
                    gameStatus.Onlinetime = DateTime.Now.AddSeconds(onlinetime);
                }
                else
                {
                    gameStatus.Onlinetype = onlinetime;
                }
                this.SendNotification("SHOW_ONLINEREWARD");
                break;
            //玩家声望改变
            case 30:

                // Command 30 updates ShopValue without sending a notification.
                myInfo.ShopValue = dis.readNumber();


                break;
			}
		}
	}
}
