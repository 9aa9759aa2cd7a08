/*
 * Keeps a TCP connection to the chat server. On registration it reads the session key and user
 * from other proxies, resolves the chat host through gameStatus.getProxy, and opens the
 * connection. When the connection is up it sends a login frame, registers itself with the window
 * event object and starts a 20-second heartbeat. Outgoing messages are sent by assigning a Message
 * to Data. Errors reconnect while the session key is unchanged. processMessage decodes incoming
 * frames into ChatMessageVOs, keeps them in two lists capped at the ten newest, and sends
 * notifications.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.Net;
using Assets.valdaren.Spartacus.Model.vo;
using PureMVC.Patterns;
using UnityEngine;

namespace Assets.valdaren.Spartacus.Model
{
	internal class ChatSocketProxy : Proxy, TcpClientHandler
	{
		public const string PROXY_NAME = "PROXY_ChatSocketProxy";
		public const string SOCK_LOGINGATECONNECTED = "CHAT_SOCK_LOGINGATECONNECTED";
		public const string SOCK_GROUPCONNECTED = "CHAT_SOCK_GROUPCONNECTED";
		public const string SOCK_GAMECONNECTED = "CHAT_SOCK_GAMECONNECTED";
		public const string SOCK_NETERR = "CHAT_SOCK_NETERR";
		public const string SOCK_CONNECTERR = "CHAT_SOCK_CONNNECTERR";
		public const string NEW_MESSAGE = "chatproxy_newmessage";
		private MyInfoVo myInfo;
		private GameStatusVO gameStatus;
		/// <summary>
		/// This is the session key captured at registration. Reconnect runs only while it is
		/// non-empty and still equal to gameStatus.RKey. A rejected login clears it.
		/// </summary>
		private string rKey = string.Empty;
		private WindowEventVO windowEventVO;
		private TcpClientConnection connection;
		private DataInputStream dis = new DataInputStream();
		/// <summary>
		/// Both lists keep only the ten newest messages and are locked whenever they are changed.
		/// </summary>
		private List<ChatMessageVO> recivedMsgs = new List<ChatMessageVO>();
		private List<ChatMessageVO> recivedPrivateMsgs = new List<ChatMessageVO>();
		private bool isUserOper;
		private System.Timers.Timer heartBeatTimer;
		
		// Constructors
		public ChatSocketProxy() : base(PROXY_NAME) { }
		
		// Methods
		public override void OnRegister()
		{
			base.OnRegister();
			
			// GameStatusProxy and MyInfoProxy must already be registered. Otherwise these casts
			// give null and the next line throws.
			gameStatus=Facade.RetrieveProxy(GameStatusProxy.PROXY_NAME).Data as GameStatusVO;
			rKey = gameStatus.RKey;
			myInfo = Facade.RetrieveProxy(MyInfoProxy.PROXY_NAME).Data as MyInfoVo;
			
			Debug.LogWarning("New chatPROXY:"+Facade.RetrieveProxy(PROXY_NAME));
			// getProxy is given "host:port" and its result must also be "host:port". For example,
			// "chathost:8800" splits into the host and port 8800 for Convert.ToInt32.
			string constr=gameStatus.getProxy(gameStatus.GameServerHost+":"+gameStatus.ChatPort);
			string[] hosts=constr.Split(':');
			// The connection may report itself connected before it is stored here, so its callbacks wait for this.
			lock (this) {
			connection = new TcpClientConnection(hosts[0],Convert.ToInt32(hosts[1]), this, "chatSock");
			windowEventVO = Facade.RetrieveProxy("PROXY_WinEventProxy").Data as WindowEventVO;
			}
		}
		
		public override void OnRemove()
		{
			base.OnRemove ();
			Close();
		}
		
		public override object Data
		{
			get
			{
				return base.Data;
			}
			set
			{
					// The value must be a Message, or getBytes throws on null. Writing also needs
					// an open connection, so assigning Data after Close throws. The value is not
					// stored, so the getter does not return it.
					Message message = value as Message ;
					byte[] bs= message.getBytes();
					connection.writeMessage(bs);
			}
		}

		public void onConnected()
		{
			lock (this) { }
			UnityEngine.Debug.Log(connection.Host+":"+connection.Port+" chaterconnected!!!!!!!!!!!");
			//构造登录消息
			Message msg= new Message();
			// The login frame is byte 0, the int user id and the session key as a short string,
			// sent through the Data setter.
			msg.writeByte(0);
			msg.writeInt(myInfo.Userid);
			msg.writeShortString(gameStatus.RKey);
			Data = msg;
			windowEventVO.ChatSockProxy = this;
			// The heartbeat starts only after the login frame has been written.
			startTimer();
		}
		
		private void reconnect()
		{
			// For example, if the stored key is "abc" and gameStatus.RKey is still "abc", a new
			// connection is opened. If the key has changed, or was cleared by a rejected login,
			// nothing happens.
			if(rKey!=null && rKey.Length>0 && rKey.Equals(gameStatus.RKey))
			{
				string constr=gameStatus.getProxy(gameStatus.GameServerHost+":"+gameStatus.ChatPort);
				string[] hosts=constr.Split(':');
				// The new connection calls back into this proxy, so its onConnected logs in again
				// and restarts the heartbeat.
				connection = new TcpClientConnection(hosts[0], Convert.ToInt32(hosts[1]), this, "chatSock");
				ChatMessageVO vo = new ChatMessageVO();
				vo.type = 1;
				vo.realnickname = "系统";
				vo.nickname = "系统";
				vo.msgBody = "已重新连接聊天服务器";
				vo.id = 0;
				// A local notice with type 1 and id 0 is added to the shared list under the same
				// ten-entry cap as received messages.
				lock(recivedMsgs)
				{
					recivedMsgs.Add(vo);
					if(recivedMsgs.Count>10)
						recivedMsgs.RemoveAt(0);
				}
			}
		}
		
		public void onConnectError()
		{
			UnityEngine.Debug.Log(connection.Host+":"+connection.Port+" chaterconnectERROR!!!!!!!!!!!");
			// Listeners hear SOCK_CONNECTERR before the retry is attempted.
			SendNotification(SOCK_CONNECTERR);
			reconnect();
		}
		
		public void onError(string reason)
		{
			reconnect();
		}
		
		/// <summary>
		/// A plain disconnect does nothing. Only onConnectError and onError lead to reconnect.
		/// </summary>
		public void onDisconnected()
		{
			
		}

		public void onData(byte[] data)
		{
			// Incoming bytes are not parsed here. They are handed to the window event object
			// unchanged.
			windowEventVO.addChatSocketData(data);
		}

		/// <summary>
		/// Once connection is null, further calls do nothing. Stopping the timer means no heartbeat
		/// writes go to the cleared connection.
		/// </summary>
		public void Close()
		{
			if(connection!=null)
			{
				isUserOper=true;
				connection.DisConnect();
				connection=null;
				stopTimer();
			}
		}
		
		// Properties
		public List<ChatMessageVO> RecivedMsgs
		{
			get
			{
				return this.recivedMsgs;
			}
		}
		
		public List<ChatMessageVO> RecivedPrivateMsgs
		{
			get
			{
				return this.recivedPrivateMsgs;
			}
		}

		private void heartBeat(System.Object source, ElapsedEventArgs e)
		{
			// The heartbeat is a two-byte frame written straight to the connection. It runs on the
			// timer's thread-pool thread, not Unity's main thread.
			byte[] bytes=new byte[2];
			bytes[0]=1;
			bytes[1]=0xff;
			connection.writeMessage(bytes);
		}

		private void startTimer()
		{
			if(heartBeatTimer!=null)
			{
				heartBeatTimer.Stop();
			}
			// 20000 ms is one beat every 20 seconds. Any earlier timer is stopped first, so a
			// reconnect does not leave two timers running.
			heartBeatTimer=new System.Timers.Timer(20000);
			heartBeatTimer.Elapsed+=new ElapsedEventHandler(heartBeat);
			heartBeatTimer.Start();
		}

		private void stopTimer()
		{
			if(heartBeatTimer!=null)
			{
				heartBeatTimer.Stop();
				heartBeatTimer=null;
			}
		}

		/// <summary>
		/// The first byte picks the frame type, and the rest is read in order from the same stream.
		/// Every frame, whatever its type, first sends the notification that hides the loading
		/// indicator.
		/// </summary>
		public void processMessage(byte[] data)
		{
			dis.setBuffer(data);
			UnityEngine.Debug.Log("ChatProxyOnData = "+data[0]);
			SendNotification ("MEDIATOR_NAME_HIDE_LOADING");
			byte type=dis.readByte();
			switch(type)
			{
			case 0://连接验证
				// A false reply clears rKey before closing, so no later error can reconnect with
				// the rejected key.
				bool conn=dis.readBool();
				if(!conn)
				{
					rKey=string.Empty;
					Close();
				}
				else
				{
					UnityEngine.Debug.LogWarning("chatProxy connected!!!");
				}
				break;
			case 9://系统广播
				int msgid=dis.readInt();
				string nickname=dis.readString();
				string message=dis.readString();
				ChatMessageVO systemMsg=new ChatMessageVO();
				systemMsg.type=type;
				systemMsg.realnickname=nickname;
				systemMsg.nickname=nickname;
				systemMsg.msgBody=message;
				systemMsg.id=msgid;
				// For a system broadcast only the text is sent on. It is not added to either list.
				SendNotification("NOTIFICATION_SHOW_CHATMESSAGE", message);
				break;
			default:
				// Every other type is read as an int id, a nickname and a body, and the nickname
				// fills both name fields.
				int id=dis.readInt();
				string realnickname=dis.readString();
				string msgBody=dis.readString();
				ChatMessageVO msg=new ChatMessageVO();
				msg.type=type;
				msg.realnickname=realnickname;
				msg.nickname=realnickname;
				msg.msgBody=msgBody;
				msg.id=id;
				if(type==2)
				{
					// Type 2 also sends the broadcast notification, in addition to the normal list
					// handling below.
					SendNotification("NOTIFICATION_SHOW_BROADCAST_MSG",msgBody);
				}
				lock(recivedMsgs)
				{
					recivedMsgs.Add(msg);
					// At the eleventh message the oldest one is removed, which leaves the ten
					// newest. For example, after messages 1..11 the list holds 2..11.
					if(recivedMsgs.Count>10)
						recivedMsgs.RemoveAt(0);
				}
				// Types 6 and 8 are also copied into the private list, which has the same
				// ten-entry cap.
				if(type==6 || type==8)
				{
					lock(recivedPrivateMsgs)
					{
						recivedPrivateMsgs.Add(msg);
						if(recivedPrivateMsgs.Count>10)
							recivedPrivateMsgs.RemoveAt(0);
					}
				}
				// NEW_MESSAGE is sent after both lists are updated, so listeners already see the
				// new entry in them.
				SendNotification(NEW_MESSAGE, msg);
				break;
			}
		}
	}
}
