/*
 * Runs the in-battle chat window. It builds fixed pools of 30 public and 30 private message labels
 * and a friend list on the view, fills them from the chat proxy's received-message lists, and
 * sends typed text back through that proxy. OnRegister fetches the chat, player-info and
 * game-status proxies before OnInitializeViewCompleted builds the widgets and does the first
 * refresh, so registration has to come first. Each chat notification calls refreshMessage, which
 * rewrites the pooled labels and shows only the tab chosen by buttonType. Clicking a message opens
 * a three-option popup whose widget names carry the tab, row and sender id, and socket replies to
 * the requests it sends are shown as tip dialogs by processFriend.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.Model;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.util;

namespace Assets.valdaren.Spartacus.View 
{
		/// <summary>
		/// PureMVC mediator. OnClick and OnPress dispatch on the clicked object's name, so the
		/// names given to created widgets also carry the data those handlers parse back out of
		/// them.
		/// </summary>
		internal class FightChatMediator : ValdarenMediator
		{
				/// <summary>
				/// Registration name, also used by the close button to remove this mediator.
				/// </summary>
				public const string MEDIATOR_NAME = "MEDIATOR_FightChatMediator";

				/// <summary>
				/// The FightChatView created in the constructor, cast and cached once the view
				/// reports it is initialized.
				/// </summary>
				private FightChatView chatView;

				private UISprite imgChatPublic = null;
				private UISprite imgChatPrivate = null;

				/// <summary>
				/// Set in OnRegister. Its two received-message lists feed refreshMessage and its
				/// Data setter takes outgoing chat messages, so it must be set before
				/// refreshMessage first runs.
				/// </summary>
				private ChatSocketProxy chatSock = null;

				//正常界面的
				private UIPanel panNormal = null;

				/// <summary>
				/// Message body input. Submitting it or pressing sendButton sends its text if it is
				/// not blank.
				/// </summary>
				private UIInput txtMessage = null;
				/// <summary>
				/// Recipient input. When it is empty a message goes out as opcode 7 with the body
				/// only, otherwise as opcode 6 with the recipient first.
				/// </summary>
				private UIInput txtToWho = null;
				private bool isfirst;

				/// <summary>
				/// Label pools that are reused in place: message number i in the proxy list is
				/// always written into label i of the matching pool.
				/// </summary>
				private UILabel[] alltalk = new UILabel[30];
				private UILabel[] privatetalk = new UILabel[30];
				private UIScrollBar normalBar = null;
				private UIScrollBar privateBar = null;
				private UIGrid normalGrid = null;
				private UIGrid privateGrid = null;
				private GameObject normalListg = null;
				private GameObject privateListg = null;
				private UIScrollView normalDragPanel = null;
				private UIScrollView privateDragPanel = null;


				/// <summary>
				/// 1 while the public tab is shown, 2 while the private tab is shown;
				/// refreshMessage uses it to decide which pool is visible.
				/// </summary>
				byte buttonType = 1;
				private UILabel alltalkoneLab = null;
				private UILabel privatetalkoneLab = null;
				private UILabel sendLab = null;

				private UILabel publiclabel = null;
				private UILabel privatelabel = null;
				private GameObject chatg = null;
				/// <summary>
				/// Nickname of the public message held at the same index in alltalk, written only
				/// by refreshMessage.
				/// </summary>
				private string[] normaelnames = new string[30];
				/// <summary>
				/// One reader reused for every processFriend call by resetting its buffer and
				/// position.
				/// </summary>
				DataInputStream dis = new DataInputStream();
				private int allfriendnum;
				/// <summary>
				/// Built once in OnInitializeViewCompleted from UserInfo.FriendIds; the index of
				/// each entry is the number at the end of its FriendList row name.
				/// </summary>
				private MyFriend[] myfriend;
				private GameObject allfriend;
				private UIPanel friendlist;
				private UIGrid friendgrid;
				private UIScrollView frienddraggablePanel;
				private GameObject chatPaneg;
				private GameObject chatFriend;
				private MyInfoVo myInfo;
				private GameStatusVO gameStatus;

				/// <summary>
				/// Popup option texts. An option's index here becomes the last part of its widget
				/// name and picks the action in OnClick: 0 sends request 8/1, 1 fills the
				/// recipient, 2 sends request 8/17.
				/// </summary>
				string[] selectstr = new string[] { Common.getLocaleString("cs_FightChatMediator_416_0"), Common.getLocaleString("cs_FightChatMediator_416_1"), Common.getLocaleString("cs_FightChatMediator_416_2") };
				/// <summary>
				/// The open option popup, or null. It is destroyed when a new one opens, on any
				/// press-down outside it, and after an option is clicked.
				/// </summary>
				private GameObject showSelectRectg = null;

				enum ChatType
				{
					Public,
					Private
				}

				/// <summary>
				/// Which tab button is highlighted; starts as Public, the enum's first value. Tab
				/// handlers restyle the buttons only when this differs, so clicking the current tab
				/// again leaves the sprites alone.
				/// </summary>
				private ChatType chattype;

				/// <summary>
				/// True while the friend panel is tweened in to x=320, false while it sits out at
				/// x=500.
				/// </summary>
				private bool isFriendtween;
				/// <summary>
				/// 1 until the private tab is first opened, 2 asks the next refresh for a one-time
				/// clipping reposition of the private panel, and 3 once that has run.
				/// </summary>
				private byte privateType = 1;

				/// <summary>
				/// Last message label clicked; it is only assigned.
				/// </summary>
				GameObject tempgameobject = null;

				/// <summary>
				/// Creates the host GameObject and its FightChatView component, which the base
				/// class receives as the view component.
				/// </summary>
				public FightChatMediator() : base(MEDIATOR_NAME, new GameObject("fightChatView").AddComponent<FightChatView>(), false)
				{
				}

				/// <summary>
				/// Chat updates, the submit notification raised by the message input, and a socket
				/// message header name are all routed to HandleNotification.
				/// </summary>
				public override IList<string> ListNotificationInterests()
				{
						List<string> result = new List<string>();

						result.Add("chatproxy_newmessage");
						result.Add("NOTIFICATION_INPUT_SENDMSG");

						result.Add(MSG_Define.MSG_HEADER_NAME[8]);
						result.Add("NOTIFICATION_MYINFO_CHANGED");
						result.Add("NOTIFICATION_FRIEND_CHANGED");
						return result;
				}

				/// <summary>
				/// Builds all dynamic widgets, fills the friend list, draws the current messages,
				/// and only then hides the loading screen and hooks the submit callback.
				/// </summary>
				public override void OnInitializeViewCompleted(ValdarenView valdarenView)
				{
					base.OnInitializeViewCompleted(valdarenView);

					chatView = this.ViewComponent as FightChatView;
					chatPaneg = chatView.getPane("chatPane").gameObject;
					chatFriend = chatView.getPane("chatFriend").gameObject;

					imgChatPublic = chatView.getImage("chatPublicButtonImg");
					imgChatPrivate = chatView.getImage("chatPrivateButtonImg");

					publiclabel = chatView.getLabel("publiclabel");
					privatelabel = chatView.getLabel("privatelabel");
					chatg = chatView.getPane("chatPane").gameObject;

					//正常级滑动panel
					normalListg = chatView.getPane("panNormal").gameObject;
					UIPanel normalpanel = normalListg.GetComponent<UIPanel>();

					
					// Friend panel background. This is the object the friend-list button tweens in
					// and out.
					allfriend = chatView.getSprite("Friendbg");
					chatView.AddImage(allfriend, "bg", "newgeneralAtlas", "voltagerect", new Vector3(0, 0, 0), new Vector3(150, 220, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					normalpanel.clipSoftness = new Vector2(1f, 5f);
					normalBar = chatView.getScrollBar("normalbar");
					// Hidden until a refresh finds more than 4 public messages.
					normalBar.gameObject.SetActive(false);
					normalDragPanel = normalListg.GetComponent<UIScrollView>();
					// A vertical grid stacks the pooled labels one 50-unit row apart when it
					// repositions.
					normalGrid = normalListg.AddComponent<UIGrid>();
					normalGrid.cellWidth = 700;
					normalGrid.cellHeight = 50;
					normalGrid.arrangement = UIGrid.Arrangement.Vertical;

#region 正常消息
					// Each label's name starts as "talk_" plus its index in two-digit hex, e.g. i
					// = 26 gives "talk_1a". refreshMessage appends the sender id, and OnClick
					// parses the index back with base 16.
					for (int i = 0; i < 30; i++)
					{
						alltalk[i] = chatView.AddLabelEx(normalListg, "talk_" + i.ToString("x2"), "MSYH", string.Empty, Color.white, new Vector3(0, 0, 0), Vector3.one * 18, UILabel.Effect.Outline, false, UIWidget.Pivot.TopLeft);
						alltalk[i].width = 600;
						// Width stays fixed at 600 while the height grows with the text.
						NGUIFix26To35.SetUILabelOverflow(alltalk[i], "ResizeHeight");
						chatView.AddBoxCollider(alltalk[i].gameObject, new Vector3(260, -5, 0), new Vector3(550, 50, 1));
						// Lets a drag that starts on the label scroll the panel; refreshMessage
						// turns this on only when there are more than 4 messages.
						alltalk[i].gameObject.AddComponent<UIDragScrollView>();
						if (i == 0)
						{
							alltalkoneLab = alltalk[i];
						}
					}
					NGUIFix26To35.SetGridPositon(normalDragPanel, normalGrid, new Vector3(-360f, 25f, -1f));
#endregion

					//悄悄话
					privateListg = chatView.getPane("panPrivate").gameObject;
					UIPanel privatepanel = privateListg.GetComponent<UIPanel>();
					privatepanel.clipSoftness = new Vector2(1f, 5f);
					privateBar = chatView.getScrollBar("privatebar");
					privateBar.gameObject.SetActive(false);

					privateDragPanel = privateListg.GetComponent<UIScrollView>();
					privateGrid = privateListg.AddComponent<UIGrid>();
					privateGrid.cellWidth = 700;
					privateGrid.cellHeight = 50;
					privateGrid.arrangement = UIGrid.Arrangement.Vertical;

					for (int i = 0; i < 30; i++)
					{
						// Same pool as the public one, but every label starts inactive because the
						// public tab is the one shown first.
						privatetalk[i] = chatView.AddLabel(privateListg, "privatetalk_" + i.ToString("x2"), "MSYH", string.Empty, Color.white, new Vector3(0, 0, 0), Vector3.one * 18, UILabel.Effect.Outline, UIWidget.Pivot.TopLeft);
						privatetalk[i].width = 600;
						NGUIFix26To35.SetUILabelOverflow(privatetalk[i], "ResizeHeight");
						chatView.AddBoxCollider(privatetalk[i].gameObject, new Vector3(260, -5, 0), new Vector3(550, 50, 1));
						privatetalk[i].gameObject.AddComponent<UIDragScrollView>();
						privatetalk[i].gameObject.SetActive(false);
						if (i == 0)
						{
							privatetalkoneLab = privatetalk[i];
						}

					}
					NGUIFix26To35.SetGridPositon(privateDragPanel, privateGrid, new Vector3(-360f, 25f, -1f));

					txtMessage = valdarenView.getText("txtMessage");
					// The input's collider is moved and widened to 750 by 40 so clicks across the
					// whole bar focus it.
					BoxCollider txtmsgCollider = txtMessage.gameObject.GetComponent<BoxCollider>();
					txtmsgCollider.center = new Vector3(0, -10f, -1f);
					txtmsgCollider.size = new Vector3(750, 40, 1);
                    // Keeps the typed message on a single line.
                    txtMessage.gameObject.GetComponentInChildren<UILabel>().maxLineCount = 1;


                    sendLab = txtMessage.gameObject.GetComponentInChildren<UILabel>();
					sendLab.pivot = UIWidget.Pivot.Left;
					// Left pivot at x = -360 anchors the typed text to the left edge of the input.
					sendLab.transform.localPosition = new Vector3(-360, -12, -1f);

					txtToWho = valdarenView.getText("txtToWho");
					BoxCollider txttowhoCollider = txtToWho.gameObject.GetComponent<BoxCollider>();
					txttowhoCollider.center = new Vector3(0, -10f, -1f);
					// The recipient box gets a narrower collider than the message box, 170 by 40.
					txttowhoCollider.size = new Vector3(170, 40, 1);
                    txtToWho.gameObject.GetComponentInChildren<UILabel>().maxLineCount = 1;

					friendlist = chatView.getPane("FriendList");
					frienddraggablePanel = friendlist.gameObject.GetComponent<UIScrollView>();
					friendgrid = friendlist.gameObject.AddComponent<UIGrid>();
					friendgrid.cellWidth = 140;
					friendgrid.cellHeight = 25;
					// Friend rows are spaced 25 units apart, matching the height of their
					// colliders in FriendList.
					friendgrid.arrangement = UIGrid.Arrangement.Vertical;

					// Friend names are looked up once here by id through UserInfo; a list with no
					// ids gives an empty array and an empty panel.
					allfriendnum = UserInfo.FriendIds.Count;
					myfriend = new MyFriend[allfriendnum];
					for (int i = 0; i < allfriendnum; i++) 
					{
						myfriend[i] = new MyFriend ();
						myfriend [i].name = UserInfo.getUserInfo((int)UserInfo.FriendIds[i]).Name;
					}
					FriendList ();
					NGUIFix26To35.SetGridPositon(frienddraggablePanel, friendgrid, new Vector3(0,90,-2));
					// First draw of messages that arrived before the window opened; this relies on
					// chatSock having been set in OnRegister.
					refreshMessage();
					// Closes the loading screen that OnRegister opened.
					SendNotification("MEDIATOR_NAME_HIDE_LOADING");

                    // Submitting the input raises the same notification that HandleNotification
                    // turns into a send.
                    NGUIFix26To35.SetUIInputOnSubmit(txtMessage, OnTxtMessageSubmit);
				}

                private void OnTxtMessageSubmit()
                {
                    Debug.Log(">>>>>>>>>>OnTxtMessageSubmit=" + Time.frameCount);
                    SendNotification("NOTIFICATION_INPUT_SENDMSG");
                }

				/// <summary>
				/// Rebuilds the friend rows from myfriend. Each row is a sprite with a name label,
				/// a 140 by 25 collider and drag-scroll support, and the grid is then repositioned.
				/// </summary>
				void FriendList()
				{
					BoxCollider[] children = friendlist.GetComponentsInChildren<BoxCollider>();
					foreach (BoxCollider child in children)
					{
						// Unity's Destroy only takes effect at the end of the frame, so rows are
						// detached first to drop them from the panel at once before the new rows
						// are added.
						child.transform.parent = null;
						UnityEngine.Object.Destroy(child.gameObject);
					}

					for (int i = 0; i < allfriendnum; i++) 
					{
						// Row name ends with the decimal index, e.g. i = 11 gives
						// "FriendList_0b_11"; OnClick reads that last part.
						GameObject outlistlabelg = chatView.AddSprite(friendlist.gameObject, "FriendList_" + i.ToString("x2") + "_" + i, new Vector3(0f, 90f, 0f), Vector3.one);
						chatView.AddLabel(outlistlabelg, "FriendName", string.Empty, myfriend[i].name, Color.white, new Vector3(-65f, 0f, -2f), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Left);
						chatView.AddBoxCollider(outlistlabelg, new Vector3(0f, 0, -2), new Vector3(140, 25, chatView.getBoxColliderZValue()));
						outlistlabelg.AddComponent<UIDragScrollView>();
						Debug.Log("name ="+myfriend[i].name);
					}
					NGUIFix26To35.SetGridPositon(frienddraggablePanel, friendgrid, new Vector3(0, 90, -2));
				}


				/// <summary>
				/// Rewrites both label pools from the proxy's received lists and then sets which
				/// pool, scrollbar and grid are visible according to buttonType.
				/// </summary>
				void refreshMessage()
				{
					Debug.LogWarning("refreshMessage");
					// Reads the list only while holding its lock, so any code that changes the
					// list under the same lock cannot do so during the rewrite.
					lock (chatSock.RecivedMsgs)
					{
						int index = 0;
						foreach (ChatMessageVO msgVo in chatSock.RecivedMsgs)
						{

							// 系统提示
							if (msgVo.type == 6)
							{
                                alltalk[index].text = msgVo.nickname + Common.getLocaleString("cs_FightChatMediator_185_0") + msgVo.msgBody;
								alltalk[index].color = new Color32(255, 255, 0, 255);

								normaelnames[index] = msgVo.nickname;

							}
							else if (msgVo.type == 8)
							{
                                alltalk[index].text = msgVo.nickname + Common.getLocaleString("cs_FightChatMediator_191_0") + msgVo.msgBody;
								alltalk[index].color = new Color32(255, 0, 255, 255);

								normaelnames[index] = msgVo.nickname;
							}
							else 
							{
                                alltalk[index].text = msgVo.nickname + Common.getLocaleString("cs_FightChatMediator_185_0") + msgVo.msgBody;
								alltalk[index].color = Color.white;

								normaelnames[index] = msgVo.nickname;
							}


							// The name carries the current sender's id, so a reused label matches its message.
							alltalk[index].name = "talk_" + index.ToString("x2") + "_" + msgVo.id;

							// Dragging is enabled only when more than 4 messages exist, e.g. with
							// 3 messages each label's UIDragScrollView is turned off.
							if (chatSock.RecivedMsgs.Count > 4)
							{
							alltalk[index].gameObject.GetComponent<UIDragScrollView>().enabled = true;
							}
							else
							{
							alltalk[index].gameObject.GetComponent<UIDragScrollView>().enabled = false;
							}
							index++;
						}


						// Labels below the message count are shown and the rest hidden, e.g. 12
						// messages leaves labels 0 to 11 active and 12 to 29 inactive.
						for (int i = 0; i < 30; i++)
						{
							if (i < chatSock.RecivedMsgs.Count)
							{
								alltalk[i].gameObject.SetActive(true);
							}
							else
							{
								alltalk[i].gameObject.SetActive(false);
							}

						}

						// With more than 4 messages the scrollbar is shown and set to 1, the end
						// of its range.
						if (chatSock.RecivedMsgs.Count > 4)
						{
							normalBar.gameObject.SetActive(true);
							UIScrollBarDelaySetting.SetValue(normalBar, 1f);
						}
						// Asks the grid to lay the labels out again on its next update, since
						// their count and heights may have changed.
						normalGrid.repositionNow = true;
						// On the private tab the public labels are hidden after being updated, so
						// switching back only needs another refresh.
						if (buttonType == 2)
						{
							for (int i = 0; i < 30; i++)
							{
								alltalk[i].gameObject.SetActive(false);
							}
						}
						
					}



					// Same rewrite for private messages. Their visibility, scrollbar and grid are
					// handled only for the tab that is active.
					lock (chatSock.RecivedPrivateMsgs)
					{
						int index = 0;
						foreach (ChatMessageVO msgVo in chatSock.RecivedPrivateMsgs)
						{
							// 系统提示
							if (msgVo.type == 6)
							{
                                privatetalk[index].text = msgVo.nickname + Common.getLocaleString("cs_FightChatMediator_185_0") + msgVo.msgBody;
								privatetalk[index].color = new Color32(255, 255, 0, 255);
							}
							else if (msgVo.type == 8)
							{
                                privatetalk[index].text = msgVo.nickname + Common.getLocaleString("cs_FightChatMediator_191_0") + msgVo.msgBody;
								privatetalk[index].color = new Color32(255, 0, 255, 255);
							}
							else 
							{
                                privatetalk[index].text = msgVo.nickname + Common.getLocaleString("cs_FightChatMediator_185_0") + msgVo.msgBody;
								privatetalk[index].color = Color.white;
							}

							privatetalk[index].name = "privatetalk_" + index.ToString("x2") + "_" + msgVo.id;

							if (chatSock.RecivedPrivateMsgs.Count > 4)
							{
							privatetalk[index].gameObject.GetComponent<UIDragScrollView>().enabled = true;
							}
							else
							{
							privatetalk[index].gameObject.GetComponent<UIDragScrollView>().enabled = false;
							}
							index++;
						}

						// Private labels are shown or hidden by message count only while the
						// private tab is active.
						if (buttonType == 2)
						{

							for (int i = 0; i < 30; i++)
							{
								if (i < chatSock.RecivedPrivateMsgs.Count)
								{
									privatetalk[i].gameObject.SetActive(true);
								}
								else
								{
									privatetalk[i].gameObject.SetActive(false);
								}

							}

							if (chatSock.RecivedPrivateMsgs.Count > 4)
							{
								privateBar.gameObject.SetActive(true);
								UIScrollBarDelaySetting.SetValue(privateBar, 1f);
							}

							// Runs the clipping reposition once, on the first refresh after the
							// private tab is opened, then moves privateType to 3 so it is not
							// repeated.
							if (privateType == 2)
							{
								NGUIFix26To35.SetRepositionClipping(privateDragPanel);
								privateType = 3;
							}
							privateGrid.repositionNow = true;
							
						}

						// On the public tab every private label stays hidden, whatever its text.
						if (buttonType == 1)
						{
							for (int i = 0; i < 30; i++)
							{
								privatetalk[i].gameObject.SetActive(false);
							}
						}


					}
				}

				/// <summary>
				/// Handles new chat data, send requests from the input, and socket friend messages.
				/// </summary>
				public override void HandleNotification(INotification notification)
				{
						base.HandleNotification(notification);

						switch (notification.Name)
						{
								case "chatproxy_newmessage":
										refreshMessage();
										break;
								case "NOTIFICATION_INPUT_SENDMSG":
										// Whitespace-only text is ignored, while non-blank text is
										// sent as typed, without trimming.
										if (!txtMessage.text.Trim().Equals(string.Empty))
										{
												if (string.IsNullOrEmpty(txtToWho.text))
												{
														Message sendmessage = new Message();
														sendmessage.writeByte(7);
														sendmessage.writeString(txtMessage.text);
														// The message is handed over by assigning it to the
														// chat proxy's Data.
														chatSock.Data = sendmessage;
												}
												else
												{
														Message sendmessage = new Message();
														sendmessage.writeByte(6);
														sendmessage.writeString(txtToWho.text);
														sendmessage.writeString(txtMessage.text);
														chatSock.Data = sendmessage;
												}
												// The input is cleared only after a send; blank
												// input is left as it was.
												txtMessage.text = string.Empty;
										}
										break;
								case "MSG_FRIEND":
										// The raw packet bytes arrive as the notification body.
										processFriend(notification.Body as byte[]);
										break;
						}
				}

				/// <summary>
				/// Decodes a friend-related socket reply and shows its outcome as a tip dialog or
				/// starts a battle.
				/// </summary>
				public void processFriend(byte[] data)
				{
					dis.setBuffer(data);
					// Skips the first byte and reads the subtype from the next one. The subtypes
					// handled, 1 and 17, are also the second numbers of the Message objects built
					// in OnClick's option handler.
					dis.setPosition(1);
					switch (dis.readByte())
					{
						case 1:
							// Subtype 1 carries a status byte. Values 0, 1 and 255 each pick a
							// localized tip, and any other value shows nothing.
							byte state = dis.readByte();
							switch (state)
							{
								case 0:
									// Tip pattern used throughout: put the type and text in the
									// shared GameStatusVO, then replace an existing tips mediator
									// and send SHOW_TIPS, or open the mediator through the popup
									// command if none exists.
									gameStatus.TipsType = 2;
									gameStatus.dialogTips = Common.getLocaleString("cs_SearchFriendMediator_127_1");
									if (Facade.HasMediator("MEDIATOR_DialogTipsMediator")) 
									{
										Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
										SendNotification("SHOW_TIPS");
									}
									else
									{
										SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator) );
									}
									break;
								case 1:
									gameStatus.TipsType = 2;
									gameStatus.dialogTips = Common.getLocaleString("cs_SearchFriendMediator_132_0");
									if (Facade.HasMediator("MEDIATOR_DialogTipsMediator")) 
									{
										Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
										SendNotification("SHOW_TIPS");
									}
									else
									{
										SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator) );
									}
									break;
								case 255:
									gameStatus.TipsType = 2;
									gameStatus.dialogTips = Common.getLocaleString("cs_SearchFriendMediator_136_0");
									if (Facade.HasMediator("MEDIATOR_DialogTipsMediator")) 
									{
										Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
										SendNotification("SHOW_TIPS");
									}
									else
									{
										SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator) );
									}
									break;
							}

							break;
						case 17:
							{
								// Subtype 17: true sends the start-battle command, while false
								// reads a reason string from the same buffer and shows it as the
								// tip.
								bool flag = dis.readBool();
								if(flag){
									SendNotification("Command_StartBattleCommand");
								}else{
									gameStatus.TipsType = 2;
									gameStatus.dialogTips = dis.readString();
									if (Facade.HasMediator("MEDIATOR_DialogTipsMediator")) 
									{
										Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
										SendNotification("SHOW_TIPS");
									}
									else
									{
										SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator) );
									}
								}
							}
							break;
					}
				}

				public override void OnRegister()
				{
						// Shows loading before setup; OnInitializeViewCompleted hides it when the
						// widgets are built.
						SendNotification("MEDIATOR_NAME_SHOW_LOADING");
						base.OnRegister();
						// These proxies must be set here, since view setup and every handler read
						// them without null checks.
						chatSock = Facade.RetrieveProxy("PROXY_ChatSocketProxy") as ChatSocketProxy;
						myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo; 
						gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
						// The open notification is sent only when a battlefield mediator is
						// registered.
						if(Facade.HasMediator("MEDIATOR_BattleFieldMediator"))
						{
							SendNotification("ON_CHATVIEW_OPEN");
						}
				}

				/// <summary>
				/// Builds the option popup under the friend panel. Each option label is named
				/// "selectMSG_type_idx_userid_i" with decimal parts, e.g. type 0, row 3, user 1234,
				/// option 2 gives "selectMSG_0_3_1234_2".
				/// </summary>
				private void showSelectRect(int type, int idx, int userid)
				{
					if (this.showSelectRectg != null)
					{
						UnityEngine.Object.Destroy(this.showSelectRectg);
					}
					this.showSelectRectg = chatView.AddSprite(this.chatFriend, "showSelectRect", Vector3.zero, Vector3.one);
					this.showSelectRectg.transform.localPosition = new Vector3(150, -100, -1);
					chatView.AddImage(this.showSelectRectg, "rectbg", "newgeneralAtlas", "voltagerect", new Vector3(0, 30, 0), new Vector3(150, 150, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					for (int i = 0; i < this.selectstr.Length; i++)
					{
						UILabel selectMSGlab = chatView.AddLabel(this.showSelectRectg, "selectMSG_" + type + "_" + idx + "_" + userid + "_" + i, string.Empty, this.selectstr[i], Color.white, new Vector3(0f, (float) (75 - i * 50), -2f), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
						chatView.AddImage(this.showSelectRectg, "rectline", "newgeneralAtlas", "generalline", new Vector3(5f, (float) (65 - i * 50), 0f), new Vector3(100f, 5f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						chatView.AddBoxCollider(selectMSGlab.gameObject, new Vector3(0, 0.2f, -1f), new Vector3(100, 30, 1));
					}
				}

				/// <summary>
				/// Press-down comes before the click, so pressing an option keeps the popup alive
				/// for OnClick, while pressing anything else closes it.
				/// </summary>
				public override void OnPress(GameObject sender, bool isDown)
				{
					base.OnPress(sender, isDown);
					string[] data = sender.name.Split(new char[]{'_'});
					if(isDown)
					{
						Debug.LogWarning("popoppopo" + sender.name);
						if (!data[0].Equals("selectMSG"))
						{
							if(this.showSelectRectg != null)
							{
								UnityEngine.Object.Destroy(this.showSelectRectg);
							}
						}
					}
				}

		
				public override void OnClick(GameObject sender)
				{
					Debug.LogWarning("sender.name=" + sender.name);
					// Name parts are split on underscores for the dynamic widgets handled in the
					// default branch.
					string[] data = sender.name.Split(new char[] { '_' });
					base.OnClick(sender);

					switch (sender.name)
					{
						case "closeButton":
							// Removes this mediator and sends the close notification, then opens
							// the game hall only if it is not already registered.
							Facade.RemoveMediator(MEDIATOR_NAME);
							SendNotification("ON_CHATVIEW_CLOSE");
							if (!Facade.HasMediator("MEDIATOR_GameHallMediator"))
							{
								SendNotification("CMD_PopupMenuCommand", typeof(GameHallMediator));
							}
							break;
						case "chatPublicButton":
							buttonType = 1;
							if (chattype == ChatType.Private)
							{
								imgChatPrivate.spriteName = "pressbutton_2";
								imgChatPublic.spriteName = "button_2";

								publiclabel.color = Color.white;
								privatelabel.color = new Color32(170, 170, 170, 255);
								chattype = ChatType.Public;

							}

							// Clearing the recipient makes the next send a public message.
							txtToWho.text = string.Empty;
							refreshMessage();
							break;
						case "chatPrivateButton":
							buttonType = 2;

							// Only the first visit moves privateType from 1 to 2, which requests
							// the one-time reposition.
							if (privateType == 1)
							{
								privateType = 2;
							}

							if (chattype == ChatType.Public)
							{
								imgChatPrivate.spriteName = "button_2";
								imgChatPublic.spriteName = "pressbutton_2";

								publiclabel.color = new Color32(170, 170, 170, 255);
								privatelabel.color = Color.white;
								chattype = ChatType.Private;

							}
							refreshMessage();
							break;

						case "chatFriendListButton":
							if (isFriendtween)
							{
								// Friend panel toggle: when it is in, it slides out to x = 500;
								// otherwise the grid is reset to the top and the panel slides in
								// to x = 320.
								addTween(TweenType.Position, allfriend, UITweener.Method.EaseInOut, 0.5f, new Vector3(500, -60, -1));
								startTween(true);
								isFriendtween = false;
							}
							else
							{
								NGUIFix26To35.SetGridPositon(frienddraggablePanel, friendgrid, new Vector3(0, 90, -2));
								addTween(TweenType.Position, allfriend, UITweener.Method.EaseInOut, 0.5f, new Vector3(320, -60, -1));
								startTween(true);
								isFriendtween = true;
							}
							break;

						case "sendButton":

							Debug.LogWarning("textmessage.text=" + txtMessage.text);
							// Same send path as the NOTIFICATION_INPUT_SENDMSG case in
							// HandleNotification.
							if (!txtMessage.text.Trim().Equals(string.Empty))
							{
								if (string.IsNullOrEmpty(txtToWho.text))
								{
									Message sendmessage = new Message();
									sendmessage.writeByte(7);
									sendmessage.writeString(txtMessage.text);
									chatSock.Data = sendmessage;
								}
								else
								{
									Message sendmessage = new Message();
									sendmessage.writeByte(6);
									sendmessage.writeString(txtToWho.text);
									sendmessage.writeString(txtMessage.text);
									chatSock.Data = sendmessage;
								}
								txtMessage.text = string.Empty;
							}
							break;
						default:
							if (data[0].Equals("talk"))
							{
								// A public label name parses as hex row then decimal sender id,
								// e.g. "talk_0a_1234" gives idx 10 and userid 1234.
								tempgameobject = sender;


								int idx = System.Convert.ToInt32( data[1], 16 );
								int userid = System.Convert.ToInt32( data[2] );

								// Sender id 0 and the player's own id each show a tip instead of
								// the popup; any other sender opens the popup as type 0.
								if (userid == 0) {
									gameStatus.TipsType = 2;
									gameStatus.dialogTips = Common.getLocaleString("cs_FightChatMediator_711_0");
									if (Facade.HasMediator("MEDIATOR_DialogTipsMediator")) 
									{
										Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
										SendNotification("SHOW_TIPS");
									}
									else
									{
										SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator) );
									}
								}else if(myInfo.Userid == userid){
									gameStatus.TipsType = 2;
									gameStatus.dialogTips =Common.getLocaleString("cs_FightChatMediator_723_0");
									if (Facade.HasMediator("MEDIATOR_DialogTipsMediator")) 
									{
										Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
										SendNotification("SHOW_TIPS");
									}
									else
									{
										SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator) );
									}
								}else{
								showSelectRect(0, idx, userid);
								}
							}
							else if (data[0].Equals("privatetalk"))
							{
								tempgameobject = sender;

								// Private labels parse the same way but open the popup as type 1,
								// which decides which list option 1 reads.
								int idx = System.Convert.ToInt32(data[1], 16);
								int userid = System.Convert.ToInt32(data[2]);
								if (userid == 0) {
									gameStatus.TipsType = 2;
									gameStatus.dialogTips = Common.getLocaleString("cs_FightChatMediator_711_0");
									if (Facade.HasMediator("MEDIATOR_DialogTipsMediator")) 
									{
										Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
										SendNotification("SHOW_TIPS");
									}
									else
									{
										SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator) );
									}
								}else if(myInfo.Userid == userid){
									gameStatus.TipsType = 2;
									gameStatus.dialogTips =Common.getLocaleString("cs_FightChatMediator_723_0");
									if (Facade.HasMediator("MEDIATOR_DialogTipsMediator")) 
									{
										Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
										SendNotification("SHOW_TIPS");
									}
									else
									{
										SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator) );
									}
								}else{
								showSelectRect(1, idx, userid);
								}
							}
							else if (sender.name.StartsWith("FriendList_"))
							{
								// A friend row's last name part is its decimal index into
								// myfriend. The click fills that friend's name as recipient,
								// slides the panel out and switches to the private tab.
								Debug.LogWarning("nameid" + int.Parse(data[2]));
								isFriendtween = false;
								txtToWho.text = (myfriend[int.Parse(data[2])].name);
								addTween(TweenType.Position, allfriend, UITweener.Method.EaseInOut, 0.5f, new Vector3(500, -60, -1));
								startTween(true);
								// These steps repeat the chatPrivateButton handling so the tab
								// state matches the new recipient.
								buttonType = 2;
								if (privateType == 1)
								{
									privateType = 2;
								}

								if (chattype == ChatType.Public)
								{
									imgChatPrivate.spriteName = "button_2";
									imgChatPublic.spriteName = "pressbutton_2";

									publiclabel.color = new Color32(170, 170, 170, 255);
									privatelabel.color = Color.white;
									chattype = ChatType.Private;
								}
								refreshMessage();
							}
							else if (data[0].Equals("selectMSG"))
							{
								Debug.LogWarning("selectMSGdfsfsfsfsfsfsfsffsfsdf");
								// In the option name, part 1 is the popup type, 2 the message row,
								// 3 the sender id and 4 the option index.
								int userid = int.Parse(data[3]);
								int idx = int.Parse(data[4]);
								// Option 0 sends request 8/1 with the sender id through the main
								// socket proxy.
								if (idx == 0)
								{
									Debug.LogWarning("加好友");
									Message message = new Message(8, 1);
									message.writeInt(userid);
									Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
								}
								else if (idx == 1)
								{
									// Option 1 sets the recipient to the realnickname of the
									// clicked row, taken from the public or private list according
									// to the popup type.
									if (int.Parse(data[1]) == 0)
									{
										ChatMessageVO normalVO = chatSock.RecivedMsgs[int.Parse(data[2])];
										txtToWho.text = normalVO.realnickname;
									}
									else
									{
										ChatMessageVO privateVO = chatSock.RecivedPrivateMsgs[int.Parse(data[2])];
										txtToWho.text = privateVO.realnickname;
									}
								}
								else if (idx == 2)
								{
									Debug.LogWarning("切磋");
									bool isTeing = false;
									// Option 2 looks for any non-null soldier with isFighting set
									// and stops at the first one found.
									foreach (KeyValuePair<int, SoldierData> keyvaluesoidler in myInfo.Soldiers)
									{
										SoldierData soidlerdata = myInfo.Soldiers[keyvaluesoidler.Key];
										if (soidlerdata == null)
										{
											continue;
										}
										if (soidlerdata.isFighting)
										{
											isTeing = true;
											break;
										}
									}

									// The 8/17 request is sent only if such a soldier exists;
									// otherwise a localized tip is shown instead.
									if (isTeing)
									{
										Message message = new Message(8, 17);
										message.writeInt(userid);
										Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
									}
									else
									{
										gameStatus.TipsType = 2;
										gameStatus.dialogTips = Common.getLocaleString("cs_FightChatMediator_851_0");
										if (Facade.HasMediator("MEDIATOR_DialogTipsMediator")) 
										{
											Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
											SendNotification("SHOW_TIPS");
										}
										else
										{
											SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator) );
										}
									}
								}
								// The popup closes after any option is handled.
								if (this.showSelectRectg != null)
								{
									UnityEngine.Object.Destroy(this.showSelectRectg);
								}
							}

							break;
					}
					
				}
		}
}
