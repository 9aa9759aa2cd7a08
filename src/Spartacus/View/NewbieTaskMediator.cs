/*
 * Mediator for a newbie-task reward panel. When the view is ready it sets up a vertical grid and
 * sends a Message(17, 2) request. The reply arrives as a notification: processReward reads subtype
 * 2 into the reward array and rebuilds the rows through Init, or reads subtype 4 as a claim
 * result, shows a tip and asks for the list again. OnClick either closes the panel, claims a
 * reward with Message(17, 4), or closes the panel and opens another menu chosen by the jump id in
 * the button name, some of them gated by player level. gameStatus and myInfo come from proxies in
 * OnRegister and are read and written by every later handler.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework.Net;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.IO;

namespace Assets.valdaren.Spartacus.View
{
	internal class NewbieTaskMediator : ValdarenMediator
	{
		/// <summary>
		/// The new modifier hides the base class's MEDIATOR_NAME, so this name is the one passed to
		/// the base constructor and used by RemoveMediator.
		/// </summary>
		public new const string MEDIATOR_NAME = "MEDIATOR_NewbieTaskMediator";
		private GameStatusVO gameStatus;
		private MyInfoVo myInfo;
		private GameObject newbietaskg;
		private NewbieTaskView newbietaskView;
		private UIGrid grdnewtask;
		private UIScrollView newtaskListDragPanel;
		private UIPanel newtaskPanel;
		private int newtasknum;
		/// <summary>
		/// A single reader is reused for every reply; processReward points it at each new byte
		/// array before reading.
		/// </summary>
		private DataInputStream dis = new DataInputStream ();
		/// <summary>
		/// Holds one state byte per Configration reward, in Configration order. processReward fills
		/// it and Init reads it: 0 gives a go-to or disabled button, 1 gives a claim button, 2
		/// hides the row.
		/// </summary>
		public int[] reward;
		private GameObject temppdelg;
		/// <summary>
		/// Stays true only when no type-10 reward has a state other than 2. Init then shows a
		/// message label, and closing the panel also sends HIDE_NEWBIETASKICON.
		/// </summary>
		private bool isNewTask = true;

		public NewbieTaskMediator ()
			: base (MEDIATOR_NAME, new GameObject ().AddComponent<NewbieTaskView> (), false)
		{
			
		}

		public override IList<string> ListNotificationInterests ()
		{	
			// HandleNotification acts only on the names "MSG_REWARD" and
			// "NOTIFICATION_GUIDE_CHANGED"; any other name reaching it goes only to the base
			// handler.
			IList<string> list = new List<string> ();
			list.Add (MSG_Define.MSG_HEADER_NAME [17]);
			list.Add ("NOTIFICATION_GUIDE_CHANGED");

			return list;
		}

		public override void OnRegister ()
		{
			base.OnRegister ();
			// The as casts give null if a proxy's Data has another type, and later handlers
			// dereference both fields without a check.
			gameStatus = Facade.RetrieveProxy ("PROXY_GAMESTATUS").Data as GameStatusVO;
			myInfo = Facade.RetrieveProxy ("Proxy_MyInfoProxy").Data as MyInfoVo;  
			
			// Paired with MEDIATOR_NAME_HIDE_LOADING at the end of OnInitializeViewCompleted, so
			// loading stays visible until the grid is built and the request is sent.
			SendNotification ("MEDIATOR_NAME_SHOW_LOADING");
		}

		public override void OnInitializeViewCompleted (ValdarenView valdarenView)
		{
			base.OnInitializeViewCompleted (valdarenView);
			
			newbietaskView = ViewComponent as NewbieTaskView;

			newtaskPanel = newbietaskView.getPane ("newtaskList");
			newtaskListDragPanel = newtaskPanel.GetComponent<UIScrollView> ();
			// With disableDragIfFits set, a list short enough to fit the panel can't be dragged.
			newtaskListDragPanel.disableDragIfFits = true;
			// The 720 by 100 cell matches the box collider Init gives each row, so rows stack
			// without gaps.
			grdnewtask = newtaskPanel.gameObject.AddComponent<UIGrid> ();

			grdnewtask.cellWidth = 720f;
			grdnewtask.cellHeight = 100f;
			grdnewtask.arrangement = UIGrid.Arrangement.Vertical;

			// Assigning a Message to the socket proxy's Data is how this class sends every
			// request; the answer comes back as a notification handled by processReward.
			Message m = new Message (17, 2);
			Facade.RetrieveProxy ("PROXY_SocketProxy").Data = m;

			// Guide step 24 is the same step changeGuideStep advances, so the guide popup opens
			// only while the player is still at that step.
			if (gameStatus.NewbieGuideStep == 24) {
				SendNotification ("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
			}  


			SendNotification ("MEDIATOR_NAME_HIDE_LOADING");
		}

		private void Init ()
		{
			// The counter is reset and the rows from a previous reply destroyed, so each subtype-2
			// reply rebuilds the list from scratch.
			newtasknum = 0;
			if (newtaskPanel != null) {
				BoxCollider[] boxcollerChild = newtaskPanel.gameObject.GetComponentsInChildren<BoxCollider> ();
				foreach (BoxCollider bbox in boxcollerChild) {
					// Detaching first takes the row out of the grid at once; GameObject.Destroy
					// only takes effect at the end of the frame, and until then the row would
					// still be laid out.
					bbox.transform.parent = null;
					GameObject.Destroy (bbox.gameObject);
				}
			}
			
			// a runs from 1 to rewardCount, so a - 1 is the array index. For a = 11 the row is
			// named "ShowNewTaskList_0b_11", since x2 formats a as two hex digits.
			for (int a = 1; a < Configration.rewardCount + 1; a ++) {
				// Only type-10 rewards whose state isn't 2 get a row.
				if (Configration.rewardType [a - 1] == 10 && reward [a - 1] != 2) {
					GameObject newobj = newbietaskView.AddSprite (grdnewtask.gameObject, "ShowNewTaskList_" + a.ToString ("x2") + "_" + a, Vector3.zero, Vector3.one);
					newbietaskView.AddBoxCollider (newobj, Vector3.zero, new Vector3 (720f, 100f, newbietaskView.getBoxColliderZValue ()));
					newbietaskView.AddImage (newobj, "incentivebg_" + a, "newgeneralAtlas", "voltagerect", Vector3.zero, new Vector3 (689f, 100f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					newbietaskView.AddImage (newobj, "incentiveIcon_" + a, "missionAtlas", "rewarditem_" + Configration.rewardIcon [a - 1], new Vector3 (- 260f, 0f, - 2f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					newbietaskView.AddImage (newobj, "img_" + a, "newgeneralAtlas", "generalline_1", Vector3.zero, new Vector3 (400, 3f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					newbietaskView.AddLabel (newobj, "labtitle_" + a, "MSYH", Configration.rewardItem [a - 1], Color.yellow, new Vector3 (- 200, 15f, 0), Vector3.one * 18f, UILabel.Effect.Outline, UIWidget.Pivot.Left);
					newbietaskView.AddLabel (newobj, "lab_" + a, "MSYH", Configration.rewardName [a - 1], Color.white, new Vector3 (- 200, - 25f, 0), Vector3.one * 18f, UILabel.Effect.Outline, UIWidget.Pivot.Left);
					if (reward [a - 1] == 0) {
						// The jump id becomes part of the button name; for jump -5 the name is
						// "toget_-5", which OnClick splits on '_' and parses back to -5. A jump of
						// 0 means no destination, so a greyed, disabled button is shown instead.
						if (Configration.rewardjump [a - 1] != 0) {	
							newbietaskView.AddColorButton (newobj, "toget_" + Configration.rewardjump [a - 1], "newgeneralAtlas", Common.getLocaleString ("cs_TargetMediator_493_0"), new Color32 (106, 57, 6, 255), "button_1", "button_1", "pressbutton_1", "button_1", new Vector3 (250, 0f, - 1f), Vector3.one, new Vector3 (0f, - 3f, - 5f), Vector3.one*16);
						} else {
							UIImageButton btnCtrl = newbietaskView.AddColorButton (newobj, "noget_" + a, "newgeneralAtlas", Common.getLocaleString ("cs_TargetMediator_498_0"), new Color32 (106, 57, 6, 255), "button_1", "button_1", "pressbutton_1", "button_1", new Vector3 (250, 0f, - 1f), Vector3.one, new Vector3 (0f, - 3f, - 5f), Vector3.one*16);
							btnCtrl.GetComponentInChildren<UISprite> ().color = new Color32 (170, 170, 170, 255);
							btnCtrl.isEnabled = false;
						}
					} else if (reward [a - 1] == 1) {
						// The reward id travels in the name, for example "get_7", and OnClick
						// sends it in the claim request.
						newbietaskView.AddColorButton (newobj, "get_" + Configration.rewardId [a - 1], "newgeneralAtlas", Common.getLocaleString ("cs_TaskMediator_533_0"), new Color32 (106, 57, 6, 255), "button_1", "button_1", "pressbutton_1", "button_1", new Vector3 (250f, 0f, - 1f), Vector3.one, new Vector3 (0f, - 3f, - 5f), Vector3.one*16);
					}
					newtasknum++;
					// At most three rows are built. The loop ends right after the third is
					// counted, so only the first two rows reach the UIDragScrollView line below.
					if (newtasknum >= 3) {
						break;
					}
					newobj.AddComponent<UIDragScrollView> ();
				} 
			}
		 
			// Places the filled grid inside the scroll view with an offset of 80 on the y axis.
			NGUIFix26To35.SetGridPositon (newtaskListDragPanel, grdnewtask, new Vector3 (0, 80, 0));
			// isNewTask true means no rows were built in the loop, so a red message label fills
			// the empty panel.
			if (isNewTask) {
				newbietaskView.AddLabel (newtaskPanel.gameObject, "label", string.Empty, Common.getLocaleString ("cs_NewbieTaskMediator_134_0"), Color.red, new Vector3 (0f, - 140f, - 1f), Vector3.one * 20, UILabel.Effect.Outline, UIWidget.Pivot.Center);
			}
		}

		private void processReward (byte[] data)
		{
			dis.setBuffer (data);
			// Position 1 skips the first byte; the next byte is the subtype. A subtype-2 reply
			// looks like [x, 2, s0, s1, ...], with one state byte per reward.
			dis.setPosition (1);
			switch (dis.readByte ()) {
			case 2:
				isNewTask = true;
				// Recounted on each reply. For three type-10 rewards with states [0, 1, 2],
				// isNewTask becomes false, the finish count is 1, and Init builds rows for the
				// first two.
				gameStatus.NewBietaskFinishCount = 0;
				reward = new int[Configration.rewardCount];     
				for (int count = 0; count < Configration.rewardCount; count++) {
					reward [count] = dis.readByte ();
					if (Configration.rewardType [count] == 10 && reward [count] != 2) {
						isNewTask = false;
						if (reward [count] == 1) {
							gameStatus.NewBietaskFinishCount++;
						}
					}
				}
				Init ();
				break;
			case 4:

				// A result of 0 counts as success. Any other value is looked up with
				// Configration.getString and shown as the tip text.
				short result = dis.readShort ();
				if (result == 0) {
					gameStatus.TipsType = 2;
					gameStatus.dialogTips = Common.getLocaleString ("cs_TaskMediator_559_0");
					// The tip pattern used throughout this class: if the dialog mediator is
					// already registered it is removed and SHOW_TIPS sent, otherwise the popup
					// command opens a new one. TipsType and dialogTips must be set before either
					// path.
					if (Facade.HasMediator ("MEDIATOR_DialogTipsMediator")) {
						Facade.RemoveMediator ("MEDIATOR_DialogTipsMediator");
						SendNotification ("SHOW_TIPS");
					} else {
						SendNotification ("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
					}

					// After a successful claim the list is requested again, so the new states come
					// back through subtype 2 and Init redraws the rows.
					Message m = new Message (17, 2);
					Facade.RetrieveProxy ("PROXY_SocketProxy").Data = m;
				} else {
					gameStatus.TipsType = 2;
					gameStatus.dialogTips = Configration.getString (result);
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

		public void changeGuideStep (int stepCount)
		{
			// Only step 24 does anything. It raises the step to 25, saves the profile, sends the
			// new step in a Message(1, 17) and posts NOTIFICATION_GUIDE_RETURN. A later
			// guide-change notification then finds step 25 and does nothing here.
			switch (stepCount) {
			case 24:
				gameStatus.NewbieGuideStep = gameStatus.NewbieGuideStep + 1;
				gameStatus.saveUserProfile ();
				Message msg = new Message (1, 17);
				msg.writeByte (gameStatus.NewbieGuideStep);
				Facade.RetrieveProxy ("PROXY_SocketProxy").Data = msg;
				SendNotification ("NOTIFICATION_GUIDE_RETURN");
				break;
			}
		}

		public override void HandleNotification (INotification notification)
		{
			base.HandleNotification (notification);

			switch (notification.Name) {
			case "MSG_REWARD": 
				processReward (notification.Body as byte[]); 
				break;
			
			case "NOTIFICATION_GUIDE_CHANGED":
				changeGuideStep (gameStatus.NewbieGuideStep);
				break;
			}
		}

		public override void OnClick (GameObject sender)
		{
			base.OnClick (sender);
		
			// Button names carry their action and argument split by '_'. The exact name
			// "closeButton" is matched first; every other name falls to the default branch and its
			// prefix is tested there.
			string[] Newbie = sender.name.Split ('_');
			switch (sender.name) {
			case "closeButton":
				
				Facade.RemoveMediator (MEDIATOR_NAME);

				// NewBietaskFinishCount is the number of claimable type-10 rewards counted in
				// processReward, so SHOW_TARGET is sent only while something is waiting to be
				// claimed.
				if (gameStatus.NewBietaskFinishCount > 0) {
					SendNotification ("SHOW_TARGET");
				} else {
					SendNotification ("HIDE_TARGET");
				}

				if (isNewTask) {
					SendNotification ("HIDE_NEWBIETASKICON");
				}
				SendNotification ("SHOW_BUILD");
				break;

			default: 
				if (Newbie [0].Equals ("get")) {
					temppdelg = sender;
					int id = int.Parse (Newbie [1]);
					// The claim request carries the reward id as a single byte; its answer is
					// handled in processReward under subtype 4.
					Message m = new Message (17, 4);
					m.writeByte (id);
					Facade.RetrieveProxy ("PROXY_SocketProxy").Data = m;
				} else if (Newbie [0].Equals ("toget")) {
					int id = int.Parse (Newbie [1]);
					UnityEngine.Debug.LogWarning ("jump_id=" + id);
					// The panel is removed before the jump id is checked, so it closes even when
					// the id matches no case below.
					Facade.RemoveMediator (MEDIATOR_NAME);
					switch (id) {
					case - 5:
						gameStatus.Toequipshop = true;
						SendNotification ("CMD_PopupMenuCommand", typeof(ShopMediator));
						break;
					case - 6: 
					case - 7:
						// Finds the smallest sid among fighting soldiers, using 0 to mean none
						// found yet. For fighting sids 7, 3 and 9 the result is 3; with none
						// fighting, soldierId is set to 0. Null entries are skipped.
						int minsid = 0;
						foreach (var item in myInfo.Soldiers) {
							SoldierData onsoldier = myInfo.Soldiers [item.Key];  
							if (onsoldier == null) {
								continue;
							}
							if (onsoldier.isFighting) {
								if (minsid == 0) {
									minsid = onsoldier.sid;
								} 
								if (minsid > onsoldier.sid) {
									minsid = onsoldier.sid;
								}
							}
						}
						gameStatus.soldierId = minsid;
						SendNotification ("CMD_PopupMenuCommand", typeof(SoldierMenuMediator));
						break;
					case - 8:
						gameStatus.IsTskJump = true;
						SendNotification ("CMD_PopupMenuCommand", typeof(BagMediator));
						break;
					case - 10:
						if (!Facade.HasMediator ("MEDIATOR_GameHallMediator")) {			
							SendNotification ("CMD_PopupMenuCommand", typeof(GameHallMediator));
						}
						break;
					case - 11:
						//friend
						SendNotification ("CMD_PopupMenuCommand", typeof(FriendMediator));
						break;
					case - 12:
						//fomation
						SendNotification ("CMD_PopupMenuCommand", typeof(NewFormationMediator));
						break;
					case - 13: 
						//fight
						if (myInfo.Level<15) {

							gameStatus.TipsType = 2;    

							gameStatus.dialogTips = Common.getLocaleString ("cs_GameHallMediator_683_0");
							if (Facade.HasMediator ("MEDIATOR_DialogTipsMediator")) {
								Facade.RemoveMediator ("MEDIATOR_DialogTipsMediator");
								SendNotification ("SHOW_TIPS");
							} else {
								SendNotification ("CMD_PopupMenuCommand", typeof(DialogTipsMediator)); 
							}   
						} else{
							
						SendNotification ("CMD_PopupMenuCommand", typeof(NewFightRoomMediator));
						}
						break;
					case - 14:
						SendNotification ("CMD_PopupMenuCommand", typeof(TrainMediator));
						break;
					case - 15:
						if (myInfo.Level<10) {
							gameStatus.TipsType = 2;
							gameStatus.dialogTips = Common.getLocaleString ("cs_NewbieTaskMediator_327_0");
							if (Facade.HasMediator ("MEDIATOR_DialogTipsMediator")) {
								Facade.RemoveMediator ("MEDIATOR_DialogTipsMediator");
								SendNotification ("SHOW_TIPS");
							} else {
								SendNotification ("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
							} 
						} else {
							SendNotification ("CMD_PopupMenuCommand", typeof(ComposeMediator));
						}
						break;
					case - 16:
						SendNotification ("CMD_PopupMenuCommand", typeof(FightChatMediator));
						break;
					case - 17:
						SendNotification ("CMD_PopupMenuCommand", typeof(ChurchMediator));
						break;
					case - 18: 
						if (myInfo.Level < 20) {
							gameStatus.TipsType = 2;
							gameStatus.dialogTips = Common.getLocaleString ("cs_GameHallMediator_666_0");
							if (Facade.HasMediator ("MEDIATOR_DialogTipsMediator")) {
								Facade.RemoveMediator ("MEDIATOR_DialogTipsMediator");
								SendNotification ("SHOW_TIPS");
							} else {
								SendNotification ("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
							}
						} else { 
							SendNotification ("CMD_PopupMenuCommand", typeof(BabelMediator));
						}
						break;
					case - 19:
						//explore
						if (myInfo.Level < 11) {
							gameStatus.TipsType = 2;
							gameStatus.dialogTips = Common.getLocaleString ("cs_GameHallMediator_701_0");
							if (Facade.HasMediator ("MEDIATOR_DialogTipsMediator")) {
								Facade.RemoveMediator ("MEDIATOR_DialogTipsMediator");
								SendNotification ("SHOW_TIPS");
							} else {
								SendNotification ("CMD_PopupMenuCommand", typeof(DialogTipsMediator)); 
							} 
						} else {
							SendNotification ("CMD_PopupMenuCommand", typeof(ExploreDialogMediator));
						}
						break;
					case - 20:
						int tempid1 = 0;
                        // searchtempid ends as one plus the last index whose PlaceInfo[0] is above
                        // 0. For PlaceInfo[0] values [3, 1, 0] it becomes 2. If no entry is above
                        // 0, the previous value is kept.
                        for (int i=0;i<gameStatus.MapPlaceInfoList.Count;i++)
                        {
                            if (gameStatus.MapPlaceInfoList[i].PlaceInfo[0]>0)
                            {
                                gameStatus.searchtempid = i + 1;
                            }
                            Debug.Log("gameStatus.MapPlaceInfoList[" + i +"] =" + gameStatus.MapPlaceInfoList[i].PlaceInfo[0]);

                        }

						// Picks the first hard level with a star value of 0, or the last index if
						// none is 0. For [3, 2, 0, 0] this gives 2, and for [3, 3] it gives 1.
						for (int i = 0; i < gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].HardStar.Length; i++) {
							if (gameStatus.MapPlaceInfoList [gameStatus.searchtempid - 1].HardStar [i] == 0) {
								tempid1 = i;
								break;
							} else {
								
								tempid1 = i;
							}
						}
						gameStatus.searchlevelID = (byte)tempid1;
						gameStatus.searchlevel = 1;
						// PlaceInfo[0] of 3 or more gives type 2, 1 or 2 gives type 1, and 0 gives
						// type 0. A negative value leaves searchLevelType unchanged.
						if (gameStatus.MapPlaceInfoList [gameStatus.searchtempid - 1].PlaceInfo [0] >= 3) {
							gameStatus.searchLevelType = 2;
						} else if (gameStatus.MapPlaceInfoList [gameStatus.searchtempid - 1].PlaceInfo [0] < 3 && gameStatus.MapPlaceInfoList [gameStatus.searchtempid - 1].PlaceInfo [0] > 0) {
							gameStatus.searchLevelType = 1;
						} else if (gameStatus.MapPlaceInfoList [gameStatus.searchtempid - 1].PlaceInfo [0] == 0) {
							gameStatus.searchLevelType = 0;
						}
						gameStatus.IsReturnSearch = true;
						SendNotification ("CMD_PopupMenuCommand", typeof(SearchDialogMediator));
						break;
					case - 21:
						int tempid = 0;
                        for (int i = 0; i < gameStatus.MapPlaceInfoList.Count; i++)
                        {
                            if (gameStatus.MapPlaceInfoList[i].PlaceInfo[0] > 0)
                            {
                                gameStatus.searchtempid = i + 1;
                            }
                            Debug.Log("gameStatus.MapPlaceInfoList[" + i + "] =" + gameStatus.MapPlaceInfoList[i].PlaceInfo[0]);

                        }

						// Same search as the hard case above but over EasyStar, with searchlevel
						// set to 0 in place of 1.
						for (int i = 0; i < gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyStar.Length; i++) {
							if (gameStatus.MapPlaceInfoList [gameStatus.searchtempid - 1].EasyStar [i] == 0) {
								tempid = i;
								break;
							} else {
								
								tempid = i;
							}
						}
						gameStatus.searchlevelID = (byte)tempid;
						gameStatus.searchlevel = 0;
						if (gameStatus.MapPlaceInfoList [gameStatus.searchtempid - 1].PlaceInfo [0] >= 3) {
							gameStatus.searchLevelType = 2;
						} else if (gameStatus.MapPlaceInfoList [gameStatus.searchtempid - 1].PlaceInfo [0] < 3 && gameStatus.MapPlaceInfoList [gameStatus.searchtempid - 1].PlaceInfo [0] > 0) {
							gameStatus.searchLevelType = 1;
						} else if (gameStatus.MapPlaceInfoList [gameStatus.searchtempid - 1].PlaceInfo [0] == 0) {
							gameStatus.searchLevelType = 0;
						}
						gameStatus.IsReturnSearch = true;
						SendNotification ("CMD_PopupMenuCommand", typeof(SearchDialogMediator));
						break;
					case - 22:
						SendNotification ("CMD_PopupMenuCommand", typeof(HandBookMediator));
						break; 
					case - 23:
						SendNotification ("CMD_PopupMenuCommand", typeof(TrainMediator));
						break;
					case - 24:
						if (myInfo.Level < 7) {
							gameStatus.TipsType = 2;
							gameStatus.dialogTips = Common.getLocaleString ("cs_GameHallMediator_788_0");
							if (Facade.HasMediator ("MEDIATOR_DialogTipsMediator")) {
								Facade.RemoveMediator ("MEDIATOR_DialogTipsMediator");
								SendNotification ("SHOW_TIPS");
							} else {
								SendNotification ("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
							}       	
						} else {
							SendNotification ("CMD_PopupMenuCommand", typeof(MysteryShopMediator));
						}
						break;
					case - 25:
						if (myInfo.Level < 10) {
							gameStatus.TipsType = 2;
							gameStatus.dialogTips = Common.getLocaleString ("cs_NewbieTaskMediator_327_0");
							if (Facade.HasMediator ("MEDIATOR_DialogTipsMediator")) {
								Facade.RemoveMediator ("MEDIATOR_DialogTipsMediator");
								SendNotification ("SHOW_TIPS");
							} else {
								SendNotification ("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
							}
						} else {
							SendNotification ("CMD_PopupMenuCommand", typeof(ComposeMediator));
						}
						break;
					case - 26:
						SendNotification ("CMD_PopupMenuCommand", typeof(NewFormationMediator));
						break;  
					}
				}
				break;
			}
		}
	}
}
