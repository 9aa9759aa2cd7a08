/*
 * Drives the role-selection screen. Once its view is built, it lays out one card per role held in
 * the shared game status and tracks which card the player picked. Clicking OK sends the chosen
 * role ID to the server. Login replies are decoded to update and save the newbie-guide step, then
 * switch to the four-soldier screen, the game hall, or the newbie popup when no role exists. Hall
 * replies finish or reject a rename started from the rename dialog, which reads the same selection
 * fields.
 */
using System.Collections;
using Assets.valdaren.framework.impl;
using System.Collections.Generic;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.Model;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.ui;
using System.Text.RegularExpressions;
using PureMVC.Interfaces;
using UnityEngine;

namespace Assets.valdaren.Spartacus.View
{
	class SelectRoleMediaor:ValdarenMediator
	{
		public new const string MEDIATOR_NAME = "MEDIATOR_SelectRoleMediaor";
		public const string SHOW_LVUP = "SHOW_SELECTROLE";
		public const string HIDE_LVUP = "HIDE_SELECTROLE";
		SelectRoleView selectRoleView;
		UIPanel panSelectRole;
		UIPanel SelectRole;
		UIPanel Renamelog;
		UIScrollView SelectRolePanel;
		UIGrid SelectRoleGrid;
		UIScrollBar scrollbar;
		UIInput inputUserNickName;
		UIImageButton Rename_button;
		GameObject AnimationMenug;
		/// <summary>
		/// Reused reader for every incoming payload; each handler resets its buffer and position
		/// before reading.
		/// </summary>
		DataInputStream dis = new DataInputStream();
		GameStatusVO gameStatus;
		MyInfoVo myInfo;
		bool isGroupServerConnected;

		/// <summary>
		/// One overlay per role card, indexed like the role arrays in the game status; recoloured
		/// to show which card is selected.
		/// </summary>
		UISprite[] tempBg;
		/// <summary>
		/// Icon of the selected role, parsed from the card name and sent with the rename message.
		/// </summary>
		byte tempIcon;
		/// <summary>
		/// ID of the selected role; sent with both the confirm message and the rename message.
		/// </summary>
		int tempID;
		/// <summary>
		/// Index of the selected card, used to write the new name back into RoleName after a
		/// successful rename; starts at 0, matching the first role that tempID starts on.
		/// </summary>
		int type;

		public SelectRoleMediaor() :base(MEDIATOR_NAME, new GameObject().AddComponent<SelectRoleView>(), false){
		}

		/// <summary>
		/// Several headers and socket events are subscribed, but HandleNotification below acts only
		/// on notifications named MSG_LOGIN and MSG_HALL.
		/// </summary>
		public override IList<string> ListNotificationInterests ()
		{
			IList<string> interests = new List<string>();
			//登陆
			interests.Add(MSG_Define.MSG_HEADER_NAME[2]);	
			interests.Add(MSG_Define.MSG_HEADER_NAME[1]);	
			interests.Add("SOCK_LOGINGATECONNECTED");
			interests.Add("SOCK_GROUPCONNECTED");
			interests.Add("SOCK_GAMECONNECTED");
			interests.Add(SHOW_LVUP);
			interests.Add(HIDE_LVUP);
			return interests;
		}
		public override void OnRegister ()
		{
			base.OnRegister ();
			// Caches the shared player info and game status objects from their proxies; every
			// handler below reads and writes these objects directly.
			myInfo = Facade.RetrieveProxy ("Proxy_MyInfoProxy").Data as MyInfoVo;
			gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;

		}

		public override void OnInitializeViewCompleted (Assets.valdaren.framework.impl.ValdarenView view)
		{
			base.OnInitializeViewCompleted (view);
			selectRoleView = ViewComponent as SelectRoleView;
			SelectRole = selectRoleView.getPane("SelectRole");
			Rename_button = selectRoleView.getImageButton("Rename_button");
			// The rename button and rename dialog start hidden; the button is shown only for a
			// selected name that matches the pattern below.
			Rename_button.gameObject.SetActive(false);
			Renamelog = selectRoleView.getPane("Renamelog");
			Renamelog.gameObject.SetActive(false);
			AnimationMenug = selectRoleView.getSprite("AnimationMenu");
			inputUserNickName = selectRoleView.getText("txtUserNickName");
			panSelectRole = selectRoleView.getPane("panSelectRole");
			scrollbar = selectRoleView.getScrollBar("scrollbar");
			SelectRolePanel = panSelectRole.GetComponent<UIScrollView>();
			// Cards are laid out horizontally in 185 by 260 cells; dragging is turned off when all
			// cards fit, and the scroll bar starts hidden.
			SelectRolePanel.disableDragIfFits = true;
			SelectRoleGrid = panSelectRole.gameObject.AddComponent<UIGrid>();
			SelectRoleGrid.cellWidth = 185;
			SelectRoleGrid.cellHeight = 260;
			
			SelectRoleGrid.arrangement = UIGrid.Arrangement.Horizontal;
			SelectRolePanel.showScrollBars = UIScrollView.ShowCondition.Always;
			SelectRolePanel.horizontalScrollBar = scrollbar;
			scrollbar.gameObject.SetActive (false);
			//选择角色
			tempBg = new UISprite[gameStatus.tempcount];
			tempID = gameStatus.RoleID [0];

			//正则表达式
			string regex = @"( *)[(\d*)]";
			Match match = Regex.Match(gameStatus.RoleName[0], regex);
			if (match.Success){
				Rename_button.gameObject.SetActive(true);
			}
			
			showSelectRole();
			GameObject tempAni = selectRoleView.AddSprite(AnimationMenug,"buttonbuff",
			                                              new Vector3(0,-173,-3),new Vector3(1.1f,0.9f,1));
			var comp = selectRoleView.AddAnimation(tempAni,"buttonbuff",Vector3.zero,
				                                             Vector3.one,"headSelectAtlas","buttonbuff", true);
			comp.type = FSpriteAnimation.LoopType.ToFirst;
		}
		
		void doLoginToServer ()
		{
			Facade.RemoveProxy ("PROXY_SocketProxy"); 
			SendNotification ("CMD_ConnectToServer", Assets.valdaren.Spartacus.Model.SocketProxy.ServerType.GameServer);
		}

		IEnumerator waittime ()
		{
			while(!isGroupServerConnected)
			{
				yield return new WaitForSeconds(0.5f);
			}
			Message msg = new Message (1, 52);
			msg.writeByte (gameStatus.LastSelectedServerId); 
			msg.writeInt (Configration.version);
			Facade.RetrieveProxy ("PROXY_SocketProxy").Data = msg;
		}


		/// <summary>
		/// Rebuilds all role cards from the game status. Old cards are found by their box colliders
		/// and are detached before being destroyed: Unity's Destroy only takes effect at the end of
		/// the frame, so detaching takes them out of the grid before it is repositioned.
		/// </summary>
		void showSelectRole(){
			
			BoxCollider[] i = panSelectRole.gameObject.GetComponentsInChildren<BoxCollider> ();
			foreach (var e in i) {
				e.transform.parent = null;
				GameObject.Destroy (e.gameObject);
			}

			for (int i1 = 0; i1 < gameStatus.tempcount; i1++) {
				// The object name carries index, role ID and icon joined by '_'; OnClick splits
				// this name to recover the selection, so the format and field order must stay in
				// step with it.
				GameObject tempGroup = selectRoleView.AddSprite (SelectRoleGrid.gameObject, "SelectRole_" 
				                                                 + i1 + "_" + gameStatus.RoleID [i1] + "_" + gameStatus.RoleIcon [i1], Vector3.zero, Vector3.one);
				
				
				selectRoleView.AddImage (tempGroup, "SelectRolebg", "headSelectAtlas", "playerrect_0", new Vector3 (-268, 0, 0), Vector3.one,
				                         UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				selectRoleView.AddImage (tempGroup, "SelectRolebg", "newgeneralAtlas", "rect_1", new Vector3 (-268, 0, 0), new Vector3 (166, 260, 1), 
				                         UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				selectRoleView.AddImage (tempGroup, "SelectRoleIconbg", "newgeneralAtlas", "scrollback_1", new Vector3 (-268, 38, 1), new Vector3 (105,105, 1), 
				                         UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				//图片
				selectRoleView.AddImage (tempGroup, "SelectRoleIconbg", "mystatusAtlas", "headicon_" + gameStatus.RoleIcon [i1], new Vector3 (-268, 38, 1),
				                         Vector3.one, UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				//角色名字
				selectRoleView.AddLabel (tempGroup, "SelectRoleName", string.Empty,
				                         gameStatus.RoleName [i1], Color.white, new Vector3 (-268, -46, 1), Vector3.one * 17, UILabel.Effect.Outline, UIWidget.Pivot.Center);
				selectRoleView.AddLabel (tempGroup, "SelectRoleLv", string.Empty,
				                         "LV " + gameStatus.RoleLv [i1], Color.white, new Vector3 (-268, -77, 1), Vector3.one * 17, UILabel.Effect.Outline, UIWidget.Pivot.Center);
				//背景
				tempBg [i1] = selectRoleView.AddImage (tempGroup, "SelectRolebg", "loadAtlas", "black_rect", new Vector3 (-268, 0, 0), new Vector3 (168, 264, 1), 
				                                       UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				// The selected card gets a fully transparent overlay, and every other card gets a
				// grey semi-transparent one that dims it.
				if (tempID == gameStatus.RoleID [i1]) {
					tempBg [i1].color = new Color32 (255, 255, 255, 0);
				} else {
					tempBg [i1].color = new Color32 (170, 170, 170, 170);
				}
				
				// The collider, registered with eventDispatcher, makes the card clickable;
				// UIDragScrollView lets a drag that starts on a card scroll the panel.
				Unity_Ex.AddBoxCollider (tempGroup, new Vector3 (-268, 0, 0), new Vector3 (166, 260, 1), eventDispatcher);
				 tempGroup.AddComponent<UIDragScrollView>();
			} 
			NGUIFix26To35.SetGridPositon(SelectRolePanel, SelectRoleGrid, new Vector3 (-10, 0, -5));
		}

		public override void HandleNotification (PureMVC.Interfaces.INotification notification)
		{
			base.HandleNotification (notification);
			
			// Both branches start reading at position 1, skipping the payload's first byte.
			switch(notification.Name)
			{
			case "MSG_LOGIN":  
				dis.setBuffer(notification.Body as byte[]);
				dis.setPosition(1);
				processSelect();
				break;
			case "MSG_HALL":	
				processHall(notification.Body as byte[]);	
				break;
			}
		}

		/// <summary>
		/// Reads the sub-command byte after the skipped one. Only 13 is handled, which is the same
		/// code the rename message in OnClick is built with.
		/// </summary>
		public void processHall (byte[] data)
		{
			dis.setBuffer (data);
			dis.setPosition (1);
			switch (dis.readByte ()) {
			case 13:
				bool isOk = dis.readBool ();
				Debug.Log ("create role " + isOk);
				if (isOk) {
					Renamelog.gameObject.SetActive (false);
					// On success, the typed name is stored in the selected slot, and the cards are
					// rebuilt so the new label appears.
					gameStatus.RoleName [type] = inputUserNickName.text;
					Rename_button.gameObject.SetActive (false);
					showSelectRole ();
				} else {
					// On failure, the rest of the payload is read as the tip text. An open tips
					// dialog is removed and SHOW_TIPS is sent; otherwise a new one is popped up.
					gameStatus.TipsType = 2;
					gameStatus.dialogTips = dis.readString ();
					if (Facade.HasMediator ("MEDIATOR_DialogTipsMediator")) {
						Facade.RemoveMediator ("MEDIATOR_DialogTipsMediator");
						SendNotification ("SHOW_TIPS");
					} else {
						SendNotification ("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
					}
				}
				break;
			}
		}
		
		/// <summary>
		/// Expects code 55, the same code the confirm message from ok_button uses, then an op byte:
		/// 1 when the account has a role, 2 when a new one must be created; other values are
		/// ignored.
		/// </summary>
		void processSelect ()
		{
			switch (dis.readByte ()) {
			case 55:
				byte op = dis.readByte ();
				Debug.LogError ("DDDDDDDDDDDDDD"+op);
				switch (op)
				{
				    case 1: 	//有角色
					    // The server's guide step replaces the local one, then changeGameStatus
					    // may move it back before the profile is saved. For example, a server
					    // value of 7 becomes 5, and 5 is what gets saved.
					    int newbie = dis.readByte ();
					    if(newbie != gameStatus.NewbieGuideStep)
					    {
						    gameStatus.NewbieGuideStep = newbie; 
					    }
				        Debug.Log("gameStatus.NewbieGuideStep =" + gameStatus.NewbieGuideStep);
					    changeGameStatus(gameStatus.NewbieGuideStep);
						Debug.Log("myInfo.Level =" + myInfo.Level);
						
						gameStatus.saveUserProfile();
						Debug.Log("gameStatus.NewbieGuideStep =" + gameStatus.NewbieGuideStep);
					    // Step 1 continues to the four-soldier selection; any other step goes to
					    // the game hall. Both screens are opened through the resource loading
					    // mediator.
					    if(gameStatus.NewbieGuideStep == 1)
					    {
						    SendNotification ("CMD_ChangeScreenCommand", new OpenWindowParmVO (OpenWindowParmVO.OpenMode.Open, 
							    typeof(ResourceLoadingMediator), new object[]{ "ResourceLoadingMediator_ShowSelectFourSoldiers" }));
					    }
						else
					    {
						    OpenWindowParmVO vo = new OpenWindowParmVO ();
						    vo.openMode = OpenWindowParmVO.OpenMode.Open;
						    vo.WindowType = typeof(ResourceLoadingMediator);
						    vo.Paramers = new object[]{ "ResourceLoadingMediator_ShowGameHall" };
						    SendNotification ("CMD_ChangeScreenCommand", vo);
					    }
					    break;
				    case 2:	//没有角色，新建角色进来
					    Debug.Log("新建账号");
					    // A new account starts at guide step 0 with NewbieType 1 and opens the
					    // newbie mediator as a popup.
					    gameStatus.NewbieGuideStep = 0;
					    gameStatus.NewbieType = 1;
					    OpenWindowParmVO vo2 = new OpenWindowParmVO ();
				        vo2.WindowType = typeof(NewBieMediator);
				        vo2.openMode = OpenWindowParmVO.OpenMode.Popup;
						
						SendNotification ("CMD_ChangeScreenCommand", vo2);
					    break;
				}
					
				break;	
			}
		}
		
		/// <summary>
		/// Maps each listed step to a fixed earlier step, for example 3 to 2, 13 or 14 to 12, and
		/// 18, 20 or 21 to 19. Unlisted steps are left unchanged, and none of the target steps is
		/// itself remapped.
		/// </summary>
		public void changeGameStatus(int status)
		{
			switch(status)
			{
			case 3:
				gameStatus.NewbieGuideStep = 2;
				break;
			case 6:
			case 7:
				gameStatus.NewbieGuideStep = 5;
				break;
			case 10:
			case 11:
				gameStatus.NewbieGuideStep = 9;
				break;
			case 13:
			case 14:
				gameStatus.NewbieGuideStep = 12;
				break;
			case 17:
				gameStatus.NewbieGuideStep = 16;
				break;
			case 18:
			case 20:
			case 21:
				gameStatus.NewbieGuideStep = 19;
				break;
			case 24:
				gameStatus.NewbieGuideStep = 23;
				break;
			case 26:
			case 28:
				gameStatus.NewbieGuideStep = 27;
				break;
			}
		}


		/// <summary>
		/// Dispatches on the clicked object's name. Role cards have no fixed name, so they fall to
		/// the default branch and are recognised by their SelectRole prefix.
		/// </summary>
		public override void OnClick (GameObject sender)
		{
			base.OnClick (sender);
			
			string[] temp = sender.name.Split ('_'); 	
			switch (sender.name) {
			case "but_Rename_Ok":
				Debug.LogError ("ddd  " + inputUserNickName.text);
				//改名
				Message msg3 = new Message(2, 13);
				// Sends the selected role's ID, the typed name and its icon. The dialog closes
				// only when processHall reports success.
				msg3.writeInt(tempID);
				msg3.writeString(inputUserNickName.text);
				msg3.writeByte(tempIcon);
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg3;
				break;
			case "but_Rename_Cancel":
				
				Renamelog.gameObject.SetActive (false);
				break;
			case "Rename_button":
				Renamelog.gameObject.SetActive (true);
				break;
			case "ok_button":
				// Confirms the selected role; the reply is handled by processSelect under code 55.
				Message msg2 = new Message (1, 55);
				msg2.writeInt (tempID);
				Facade.RetrieveProxy ("PROXY_SocketProxy").Data = msg2;
				break;
			default:
				if (temp [0].Equals ("SelectRole")) {
					Rename_button.gameObject.SetActive (false);
					
					// Relies on the name format from showSelectRole; for example,
					// SelectRole_1_1002_5 gives index 1, role ID 1002 and icon 5.
					tempID = int.Parse (temp [2]);
					type = int.Parse (temp [1]);
					tempIcon = byte.Parse (temp [3]);
					// Marks only the clicked card as selected, then shows the rename button again
					// if the newly selected name matches the pattern.
					for (int i1 = 0; i1 < gameStatus.tempcount; i1++) {
						if (type==i1) {
							tempBg [i1].color = new Color32 (255, 255, 255, 0);
						} else {
							tempBg [i1].color = new Color32 (170, 170, 170, 170);
						}
					}
					//正则表达式
					string regex = @"( *)[(\d*)]";
					Match match = Regex.Match(gameStatus.RoleName[type], regex);
					if (match.Success){
						Rename_button.gameObject.SetActive(true);
					}
				}
				break;
			}
		}
	}
}
