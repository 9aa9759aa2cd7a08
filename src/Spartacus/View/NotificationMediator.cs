/*
 * Shows three kinds of on-screen notices in response to PureMVC notifications: short floating
 * labels, a broadcast banner and a chat line that scrolls across the screen. HandleNotification
 * builds each widget, passes its GameObject on with SendNotification and starts its tweens.
 * OnObjectTweenOver receives each tween completion, destroys finished objects and, for banners and
 * chat lines, starts the next one waiting. Banners and chat lines each wait in their own list used
 * as a first-in-first-out queue, where element 0 is the one on screen, and a flag keeps a second
 * one from starting while one is visible.
 */
using Assets.valdaren.framework;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.valdaren.framework.impl;
using PureMVC.Interfaces;
using Assets.valdaren.Spartacus.Model.vo;

namespace Assets.valdaren.Spartacus.View
{
	internal class NotificationMediator : ValdarenMediator
	{
		public const string MEDIATOR_NAME = "MEIDATOR_NotificationMediator";
		public const string NOTIFICATION_SHOWMSG = "NOTIFICATION_SHOWMSG";
		public const string NOTIFICATION_SHOW_BROADCAST_MSG = "NOTIFICATION_SHOW_BROADCAST_MSG";
		public const string NOTIFICATION_SHOW_CHATMESSAGE = "NOTIFICATION_SHOW_CHATMESSAGE";
		/// <summary>
		/// Floating labels still on screen; its count sets how far down a new label is placed, and
		/// OnObjectTweenOver removes each label when its tween ends.
		/// </summary>
		private List<GameObject> labsList = new List<GameObject>();
		private UIFont font;
		private UILabel lab;
		/// <summary>
		/// Pending broadcast texts; element 0 is the one on screen until its tween ends or the
		/// banner is clicked.
		/// </summary>
		private List<string> broadcastMsgList = new List<string>();
		/// <summary>
		/// Pending chat texts; element 0 is the one scrolling until its position tween ends.
		/// </summary>
		private List<string> broadchatmessage = new List<string>();
		private UILabel broadcastLab;
		private UISprite _rect_1_UISprite;
		private UISprite _rect_2_UISprite;
		private GameObject broadcastMSGObject;
		private GameObject broadchatmessageobj;
		private string broadcastMsg;
		private string broadchatMessage;
		private bool isShowingBroadcastMsg;
		private bool isShowingBroadchatmessage;

		public NotificationMediator():base (MEDIATOR_NAME,null,false)
		{
			// Loaded once here, so SpartacusMain.instance and its FONT must already exist when the
			// mediator is constructed.
			font = SpartacusMain.instance.FONT.GetComponent<UIFont>();
		}

		public override System.Collections.Generic.IList<string> ListNotificationInterests()
		{
			List<string> res = new List<string>();
			res.Add(NOTIFICATION_SHOWMSG);
			res.Add(NOTIFICATION_SHOW_BROADCAST_MSG);
			res.Add(NOTIFICATION_SHOW_CHATMESSAGE);
			return res;
		}

		public override void OnRegister ()
		{
			base.OnRegister ();
		}

		public override void OnInitializeViewCompleted (ValdarenView valdarenView)
		{
			base.OnInitializeViewCompleted (valdarenView);
		}

		public override void HandleNotification (INotification notification)
		{
			switch(notification.Name)
			{
			case NOTIFICATION_SHOWMSG:
				Debug.LogWarning("warning "+notification.Body);
				// The lab field is overwritten by each new label; OnObjectTweenOver only destroys
				// labels while this field is non-null.
				lab = new GameObject("lab").AddComponent<UILabel>();
				SendNotification("ADD_NOTIFICATION_MESSAGE",lab.gameObject);
				lab.text = notification.Body as string;
				lab.color = new Color32(255,255,0,100);
				lab.effectStyle = UILabel.Effect.Outline;
				lab.font = font;
				lab.pivot = UIWidget.Pivot.Center;
				NGUIFix26To35.UILableSetting(lab,new Vector3(22,22,1));
				// Each label still shown pushes the next one 28 units lower; with two labels on
				// screen the new one sits at y = 100 - 2*28 = 44.
				lab.transform.localPosition = new Vector3(0,100-labsList.Count*28,-1);
				// The two branches tween to different scale targets: 1.2 on a unit scale under
				// NGUI 3, or an absolute 30 otherwise.
				if(NGUIFix26To35.IsNGUI3())
				{
					lab.transform.localScale = Vector3.one;
					addScaleAndColorTween(lab.gameObject,UITweener.Method.BounceIn,0.5f,new Vector3(1.2f,1.2f,1f),Color.yellow);
				}
				else
				{
					addScaleAndColorTween(lab.gameObject,UITweener.Method.BounceIn,0.5f,new Vector3(30,30,1),Color.yellow);
				}
				addPositionTween(lab.gameObject,UITweener.Method.EaseOut,3f,lab.transform.localPosition);
				addColorTween(lab.gameObject,UITweener.Method.EaseOut,0.3f,new Color32(255,255,0,0));
				startTween();
				// Added only after its position is computed, so the offset counts only earlier
				// labels.
				labsList.Add(lab.gameObject);
				break;
			
			case NOTIFICATION_SHOW_BROADCAST_MSG:
				broadcastMsg = notification.Body as string;
				broadcastMsgList.Add(broadcastMsg);
				// If a banner is already visible, the new text just waits in the list until the
				// current banner is finished.
				if(broadcastMsgList.Count != 0 && !isShowingBroadcastMsg)
				{
					showBroadcastMSG(broadcastMsgList[0]);
				}
				break;
			
			
			case NOTIFICATION_SHOW_CHATMESSAGE:
				broadchatMessage = notification.Body as string;
				broadchatmessage.Add(broadchatMessage);
				// As with banners, a new chat line waits in the list while another is scrolling.
				if(broadchatmessage.Count != 0 && !isShowingBroadchatmessage)
				{
					showchatmessage(broadchatmessage[0]);
				}
				break;
			}
		}


		/// <summary>
		/// The text shown comes from broadcastMsgList[0], which is also what every caller passes.
		/// </summary>
		private void showBroadcastMSG(string msg)
		{
			isShowingBroadcastMsg = true;
			broadcastMSGObject = new GameObject("BroadCastMSG");
			_rect_1_UISprite = AddImage(broadcastMSGObject,"msgrect","npcAtlas","msgrect",new Vector3(0,100,0),new Vector3(820,20,1),UISprite.Type.Sliced);
			broadcastLab = AddLabel(_rect_1_UISprite.gameObject,"broadcastMSG","MSYH",broadcastMsgList[0],Color.white,new Vector3(0,-15,-1),new Vector3(30f,30f,1),UILabel.Effect.Shadow);
			// The collider lets the "msgrect" sprite receive clicks, which OnClick treats as
			// dismissing the banner.
			_rect_1_UISprite.gameObject.AddComponent<BoxCollider>().size = new Vector3(800,600,1);
			// The sprite grows from 20 to 140 high in 0.3 seconds; when this ends,
			// OnObjectTweenOver starts the label's 4.5-second colour tween, and that tween's end
			// removes the banner.
			addTween(TweenType.Height,_rect_1_UISprite.gameObject,UITweener.Method.EaseInOut,0.3f,new Vector3(820,140,1));
			startTween();
			SendNotification("ADD_NOTIFICATION_BROADCAST_MESSAGE",broadcastMSGObject);
			broadcastMSGObject.transform.localPosition = Vector3.zero;
			broadcastMSGObject.transform.localScale = Vector3.one;
		}

		private void showchatmessage(string msg)
		{
			isShowingBroadchatmessage = true;
			broadchatmessageobj = new GameObject("Broadchatmessage");
			broadchatmessageobj.transform.localPosition = new Vector3(450,200,1);
			UILabel lab = AddLabel(broadchatmessageobj,"msglab","MSYH",broadchatmessage[0],Color.yellow,Vector3.zero,Vector3.one * 40f,UILabel.Effect.Outline,UIWidget.Pivot.Left);
			// Duration and distance both grow with text length: for 10 characters the line moves
			// from x 450 to -450 - 400 = -850 over 6 + 5 = 11 seconds.
			addTween(TweenType.Position,broadchatmessageobj,UITweener.Method.Linear,6+0.5f * lab.text.Length,new Vector3(-450 - lab.text.Length * 40,200,1));
			startTween();
			SendNotification("ADD_NOTIFICATION_BROADCAST_MESSAGE",broadchatmessageobj);
			broadchatmessageobj.transform.localScale = Vector3.one;
		}


		public UILabel AddLabel(GameObject parent,string name,string fontName,string text,Color32 color,Vector3 position,Vector3 scale,UILabel.Effect effectStyle,UIWidget.Pivot pivot=UIWidget.Pivot.Center)
		{
			// Always passes delaySetting as true, so the label position is also handed to
			// UILableDelayPosition.
			return AddLabelEx(parent,name,fontName,text,color,position,scale,effectStyle,true,pivot);
		}

		public UILabel AddLabelEx(GameObject parent,string name,string fontName,string text,Color32 color,Vector3 position,Vector3 scale,UILabel.Effect effectStyle,bool delaySetting,UIWidget.Pivot pivot=UIWidget.Pivot.Center)
		{
			UILabel lab = NGUITools.AddWidget<UILabel>(parent);
			lab.name = name;
			lab.font = font;
			lab.color = color;
			lab.pivot = pivot;
			lab.text = text;
			lab.effectStyle = effectStyle;
			lab.transform.localPosition = position;
			if(delaySetting)
			{
				NGUIFix26To35.UILableDelayPosition(lab,position);
			}
			NGUIFix26To35.UILableSetting(lab,scale);
			return lab;
		}

		public UISprite AddImage(GameObject parent,string name,string atlasName,string spriteName,Vector3 position,Vector3 scale,UISprite.Type type=UISprite.Type.Simple,UIWidget.Pivot pivot=UIWidget.Pivot.Center,UISprite.FillDirection fillDirection = UISprite.FillDirection.Horizontal)
		{
			UIAtlas atlas = ResourceCache.Instance.GetResource(atlasName) as UIAtlas;
			UISprite spr = NGUITools.AddSprite(parent,atlas,spriteName);	
			spr.pivot = pivot;
			spr.transform.localPosition = position;
			NGUIFix26To35.SetSize(spr,scale);
			spr.name = name;
			spr.type = type;
			if(type == UISprite.Type.Filled)
			{
				spr.fillDirection = fillDirection;
			}
			// Only a scale of exactly (1,1,1) resizes the sprite to its native pixel size.
			if(scale.x == 1 && scale.y == 1 && scale.z == 1)
			{
				spr.MakePixelPerfect();
			}
			// A sprite named "ringui" gets its own UIPanel with its depth set.
			if(name == "ringui")
			{
				UIPanel panel = spr.gameObject.AddComponent<UIPanel>();
				NGUIFix26To35.SetUIPanelDepth(panel);
			}
			return spr;
		}


		/// <summary>
		/// Chat lines are matched by object identity, while floating labels, the banner sprite and
		/// the banner label are matched by GameObject name.
		/// </summary>
		public override void OnObjectTweenOver (GameObject obj)
		{
			if(obj == broadchatmessageobj)
			{
				GameObject.Destroy(broadchatmessageobj);
				// List.Remove deletes the first equal string, which is element 0 here, so
				// duplicate texts still leave in order.
				broadchatmessage.Remove(broadchatmessage[0]);
				isShowingBroadchatmessage = false;
				if(broadchatmessage.Count!=0)
				{
					showchatmessage(broadchatmessage[0]);
				}
			}
			// Name plus UILabel component identifies a floating label from HandleNotification.
			if(obj.name.Equals("lab") && lab != null && obj.GetComponent<UILabel>()!=null)
			{
				GameObject.Destroy(obj);
				labsList.Remove(obj);
			}
			if(obj.name.Equals("msgrect"))
			{
				addTween(TweenType.Color,broadcastLab.gameObject,UITweener.Method.EaseInOut,4.5f,new Color32(255,255,255,255));
				startTween();
			}
			else if(obj.name.Equals("broadcastMSG"))
			{
				GameObject.Destroy(broadcastMSGObject);
				broadcastMsgList.Remove(broadcastMsgList[0]);
				isShowingBroadcastMsg = false;
				if(broadcastMsgList.Count != 0)
				{
					showBroadcastMSG(broadcastMsgList[0]);
				}
			}
		}

		/// <summary>
		/// Clicking the banner sprite does the same cleanup as the end of the banner label's tween,
		/// showing the next queued banner at once.
		/// </summary>
		public override void OnClick (GameObject sender)
		{
			base.OnClick (sender);
			switch(sender.name)
			{
			case "msgrect":
				GameObject.Destroy(broadcastMSGObject);
				broadcastMsgList.Remove(broadcastMsgList[0]);
				isShowingBroadcastMsg = false;
				if(broadcastMsgList.Count != 0)
				{
					showBroadcastMSG(broadcastMsgList[0]);
				}
				break;
			default:
				break;
			}
		}
	}
}
