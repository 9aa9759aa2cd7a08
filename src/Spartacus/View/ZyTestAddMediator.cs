/*
 * Drives a three-tab friend list screen built from KakaoFriends data, where each row can send a
 * Kakao message or invitation. Registration shows a loading mask, and the view-ready callback
 * finds the tab buttons and list panel, attaches a vertical grid, builds the first list and hides
 * the mask. A tab click highlights that tab and rebuilds the rows through Init. A row button click
 * reads the row index from the button's name and uses it to pick the friend.
 */
using Assets.valdaren.Spartacus.View.Component;
using System.Collections.Generic;
using PureMVC.Interfaces;
using System;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.framework.impl;

using UnityEngine;
using Assets.valdaren.The3rdSide.Kakao.Common;


namespace Assets.valdaren.Spartacus.View
{
	/**
	 * 好友列表页Mediator类
	 */
	class ZyTestAddMediator : ValdarenMediator
	{
		public const string MEDIATOR_NAME = "MEDIATOR_ZyTestAddMediator";
		
		// 视图组件
		private ZyTestAddView        zyTestAddView		  ;
		
		/// <summary>
		/// Filled in OnInitializeViewCompleted from the view children named butTab_0 to butTab_2;
		/// selectTab assumes all three exist.
		/// </summary>
		private UIImageButton[] butTab = new UIImageButton[3];
		private UIImageButton  butInvite =  new UIImageButton();
		
		private UIPanel activityListPanel;
		private UIScrollView activityListDragPanel;
		private UIGrid bonusGuid;
		
		/// <summary>
		/// Set by tab clicks. OnInitializeViewCompleted calls Init(0) directly, so this field is
		/// not set at startup.
		/// </summary>
		private int initType;//0:所有朋友 1：应用朋友 2.非应用朋友
		
		private static Dictionary<string, int> gs_dicNGUILayer = new Dictionary<string, int>(4)
		{
			{Configration.STR_RESOURCE_LAYER_FIRST  , Configration.NUM_RESOURCE_LAYER_FIRST},
			{Configration.STR_RESOURCE_LAYER_SECOND , Configration.NUM_RESOURCE_LAYER_SECOND},
		};
		private static Dictionary<string, int> gs_dicNGUILayerItem = new Dictionary<string, int>(4)
		{
			{Configration.STR_RESOURCE_LAYER_FIRST  , Configration.NUM_RESOURCE_LAYER_BOUNDARY_FIRST - Configration.NUM_RESOURCE_LAYER_FIRST}
			,{Configration.STR_RESOURCE_LAYER_SECOND , Configration.NUM_RESOURCE_LAYER_BOUNDARY_SECOND - Configration.NUM_RESOURCE_LAYER_SECOND}
		};
		
		/// <summary>
		/// Creates a new GameObject carrying a ZyTestAddView and hands it to the base mediator as
		/// the view component.
		/// </summary>
		public ZyTestAddMediator()
			: base(MEDIATOR_NAME, new GameObject("ZyTestAddView").AddComponent<ZyTestAddView>(), false)
		{
			
		
		}
		
		
		/// <summary>
		/// Returns an empty list, so this mediator subscribes to no notifications.
		/// </summary>
		public override IList<string> ListNotificationInterests()
		{
			IList<string> ret = new List<string>();
			
			return ret;
		}
		
		// mediator的注册通知回调
		public override void OnRegister()
		{
			base.OnRegister();
			
			// 开启加载提示MASK
			SendNotification("MEDIATOR_NAME_SHOW_LOADING");
		}
		
		// 界面组件初始化完毕通知通知回调
		public override void OnInitializeViewCompleted(ValdarenView view)
		{
			// The other fields are only usable after this callback, because the view's children
			// are looked up here.
			zyTestAddView = ViewComponent as ZyTestAddView;
			
			
			for(int i = 0; i < butTab.Length; i++)
			{
				butTab[i] = zyTestAddView.getImageButton("butTab_" + i);
			
			}
			
			activityListPanel = zyTestAddView.getPane("list_activity");
			
			activityListDragPanel = activityListPanel.gameObject.GetComponent<UIScrollView>();
			
			// The grid is added at runtime. Its 135 cell height matches the 700x135 row colliders
			// made in Init.
			bonusGuid = activityListPanel.gameObject.AddComponent<UIGrid>();
			bonusGuid.cellWidth = 700f;
			bonusGuid.cellHeight = 135f;
			bonusGuid.arrangement = UIGrid.Arrangement.Vertical;
			
			activityListDragPanel.showScrollBars = UIScrollView.ShowCondition.WhenDragging;
			// Init(0) takes the empty branch and only shows the placeholder row. No tab is
			// highlighted yet, because selectTab is not called here.
			Init(0);
			//关闭mask
			SendNotification("MEDIATOR_NAME_HIDE_LOADING");
			
		}
		
		/// <summary>
		/// Gives the chosen tab the pressed sprite, a white label and isEnabled false, so it cannot
		/// be clicked again. The other tabs get the normal sprite, a grey (170) label and are
		/// enabled again.
		/// </summary>
		private void selectTab(int index)
		{
			
			for(int i = 0; i < butTab.Length; i++)
			{
				if(i == index)
				{
					
					butTab[i].normalSprite = "voltagepressbutton";
					butTab[i].pressedSprite = "voltagepressbutton";
					butTab[i].hoverSprite = "voltagepressbutton";
					butTab[i].disabledSprite = "voltagepressbutton";
					UISprite sprite = butTab[i].gameObject.GetComponentInChildren<UISprite>();
					sprite.spriteName = "voltagepressbutton";
					UILabel label = butTab[i].gameObject.GetComponentInChildren<UILabel>();
					label.color =  new Color32(255,255,255,255);
					butTab[i].isEnabled = false;
				}else
				{
					butTab[i].normalSprite = "voltagebutton";
					butTab[i].pressedSprite = "voltagebutton";
					butTab[i].hoverSprite = "voltagebutton";
					butTab[i].disabledSprite = "voltagebutton";
					UISprite sprite = butTab[i].gameObject.GetComponentInChildren<UISprite>();
					sprite.spriteName = "voltagebutton";
					UILabel label = butTab[i].gameObject.GetComponentInChildren<UILabel>();
					label.color =  new Color32(170,170,170,255);
					
					butTab[i].isEnabled = true;
				}
			
			}
			
			
			
		}
		
		
		// 界面点击事件的响应
		public override void OnClick(GameObject sender)
		{
			base.OnClick(sender);
			
			string[] items = sender.name.Split('_');
			
			// Matches on the full object name. Row buttons have indexed names, so they fall
			// through to the default branch.
			switch(sender.name)
			{
			case "closeButton":
				Facade.RemoveMediator(MEDIATOR_NAME);
				break;
			case "butTab_0":
				initType = 0;
				selectTab(initType);
				Init(initType);
				break;
			case "butTab_1":
				initType = 1;
				selectTab(initType);
				Init(initType);
				break;
			case "butTab_2":
				initType = 2;
				selectTab(initType);
				Init(initType);
				
				break;
				
			default:
				if(sender.name.StartsWith("butInvite_"))
				{
					// Removing 10 characters strips the "butInvite_" prefix, so "butInvite_3"
					// parses to 3. That index points into friends, the list that Init used to
					// build the invite rows.
					int num = int.Parse(sender.name.Remove(0, 10));
					
					KakaoNativeExtension.Instance.ShowAlertMessage("ID:" + KakaoFriends.Instance.friends[num].userid);
					
					KakaoNativeExtension.Instance.SendMessage("来一起玩吧！", KakaoFriends.Instance.friends[num].userid, string.Empty,
					                                          KakaoUtil.onSendMessageComplete,
					                                          KakaoUtil.onSendMessageError);
					
					Debug.Log("邀请消息给：" + KakaoFriends.Instance.friends[num].nickname);
					
				}else if(sender.name.StartsWith("butMes_"))
				{
					// Removing 7 characters strips "butMes_", so "butMes_2" gives 2, an index into
					// appFriends. This is only valid while that list has not changed since the
					// rows were built.
					int num = int.Parse(sender.name.Remove(0, 7));
					
					KakaoNativeExtension.Instance.SendMessage("我正在玩呢，你快来啊~！", KakaoFriends.Instance.appFriends[num].userid, string.Empty,
					                                          KakaoUtil.onSendMessageComplete,
					                                          KakaoUtil.onSendMessageError);
					
					Debug.Log("发送消息给：" + KakaoFriends.Instance.appFriends[num].nickname);
				}
				break;
			}
			
		}
		
		/// <summary>
		/// 处理notification
		/// </summary>
		public override void HandleNotification(INotification notification)
		{
			base.HandleNotification(notification);
			
			// No notifications are registered, so this switch has no cases to act on.
			switch (notification.Name)
			{
			default:
				break;
			}
		}
		
		/// <summary>
		/// 初始化好友列表
		/// </summary>
		private void Init(int initType)
		{
			int num = 0;
			List<KakaoFriends.Friend> friends = null;
			
			 // Every row carries a BoxCollider from Unity_Ex.AddBoxCollider, so destroying the
			 // objects that hold colliders clears the old rows.
			 BoxCollider[] boxs = activityListPanel.gameObject.GetComponentsInChildren<BoxCollider>();
			foreach(BoxCollider box in boxs)
			{
				// Destroy only takes effect at the end of the frame. Detaching the row first keeps
				// it from being laid out with the new rows below.
				box.transform.parent = null;
				UnityEngine.Object.Destroy(box.gameObject);
				
			}
			
			switch(initType)
			{
				// Type 0, and any value outside 1 and 2, leaves friends null and num at 0, so only
				// the placeholder is shown.
				case 0:
					break;
				case 1:
					friends = KakaoFriends.Instance.appFriends;
				num = friends.Count;
					break;
				case 2:
					friends = KakaoFriends.Instance.friends;
				num = friends.Count;
					break;
			}
			if(num <= 0)
			{
				// The placeholder is still added to the panel when the list is empty, with a
				// collider the same size as a row.
				GameObject go = zyTestAddView.AddSprite(activityListPanel.gameObject,"friends_empty",Vector3.zero,Vector3.one);
				
				zyTestAddView.AddLabel(go,"empty",string.Empty,"为空",Color.white,new Vector3(0,0,-1),Vector3.one * 16f ,UILabel.Effect.Outline);
				
				Unity_Ex.AddBoxCollider(go,new Vector3(0,0,-1),new Vector3(700,135,1),null);
			}else
			{
				for(int i = 0; i < num; i ++)
				{
					// Row i is built from friends[i]. The button names below reuse i, which is how
					// OnClick finds the friend again.
					GameObject go = zyTestAddView.AddSprite(activityListPanel.gameObject,"bonus_" + i,Vector3.zero,Vector3.one);
					
					zyTestAddView.AddImage(go,"bonusbg","newgeneralAtlas","rect_2",Vector3.zero,new Vector3(700,130,1),UISprite.Type.Sliced);
					
				
					GameObject icon = zyTestAddView.AddSprite(go,"boxg_icon",new Vector3(-290,0,0),Vector3.one);
					zyTestAddView.AddImage(icon, "box","newgeneralAtlas","box",Vector3.zero,Vector3.one,UISprite.Type.Simple);
					zyTestAddView.AddLabel(go,"empty",string.Empty,friends[i].nickname,Color.white,new Vector3(0,0,-1),Vector3.one * 16f ,UILabel.Effect.Outline);
					// App friends get a message button, and the other friends get an invite
					// button. Other list types get no button.
					if(initType == 1)
						zyTestAddView.AddColorButton(go, "butMes_" +i, "newgeneralAtlas","发消息",new Color32(106,57,6,255),"button_1","button_1","pressbutton_1","button_1",new Vector3(280,0,-2), Vector3.one, new Vector3(0,-3,-5),Vector3.one * 17f);
					
					else if(initType == 2)
						zyTestAddView.AddColorButton(go, "butInvite_" +i, "newgeneralAtlas","邀请",new Color32(106,57,6,255),"button_1","button_1","pressbutton_1","button_1",new Vector3(280,0,-2), Vector3.one, new Vector3(0,-3,-5),Vector3.one * 17f);
					
					Unity_Ex.AddBoxCollider(go,new Vector3(0,0,-1),new Vector3(700,135,1),null);
					
					// Lets dragging on a row scroll the list panel.
					go.AddComponent<UIDragScrollView>();
				}
			}
			// Runs after every rebuild, so the grid lays out the new rows with the given offset.
			NGUIFix26To35.SetGridPositon(activityListDragPanel,bonusGuid, new Vector3(0, -30 , -2));
					
			
		}
		
		
		
	}
}
