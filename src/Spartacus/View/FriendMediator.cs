/*
 * Runs the friend screen: it builds a horizontally scrolling row of cards, with the player's own
 * card first and then one card per friend id held in UserInfo. It keeps the header panel in step
 * with the selected card. Clicks on the box, pk and delete buttons send socket requests for the
 * selected friend id; the replies arrive as MSG_FRIEND byte packets and are decoded in
 * processFriend. The selection survives list rebuilds through gameStatus.SelectFirendIndex, where
 * 0 means the own card and i+1 means friend i. The HIDE_FRIENDMEDIATOR and CHANGE_MYINFOMEDIATOR
 * notifications switch the header between friend mode and own-info mode.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Assets.valdaren.Spartacus.impl;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.IO;
using Assets.valdaren.Spartacus.Model;
using Assets.valdaren.Spartacus.Controller;
using Assets.valdaren.Spartacus.Model.vo;

namespace Assets.valdaren.Spartacus.View 
{
    /// <summary>
    /// Mediator for the friend menu: it looks up the view's widgets once the view is ready,
    /// rebuilds the card list whenever the friend set changes, and turns button clicks and server
    /// replies into notifications.
    /// </summary>
    class FriendMediator : ValdarenMediator
    {
        public const string MEDIATOR_NAME = "MEDIATOR_FriendMediator"; 

        public const string SHOW_FRIENDMEDIATOR = "SHOW_FRIENDMEDIATOR";
        public const string HIDE_FRIENDMEDIATOR = "HIDE_FRIENDMEDIATOR";
        public const string CHANGE_FRIENDMEDIATOR = "HIDE_FRIENDMEDIATOR";
        public const string CHANGE_MYINFOMEDIATOR = "HIDE_MYINFOMEDIATOR";

        /// <summary>
        /// One reader reused for every incoming friend packet; processFriend resets its buffer and
        /// position on each call.
        /// </summary>
        DataInputStream dis = new DataInputStream();
        private MyInfoVo myInfo;
        private GameStatusVO gameStatus;

        Component.FriendView friendlView;
        UIPanel friendPanel;

        UISprite expui;
        UISprite headIconui;
        UILabel lvLab;
        UILabel nameLab;
        UILabel powerLab;
        UILabel maxFriendLabel;

        /// <summary>
        /// Cached count of UserInfo.FriendIds; showFriend's loops and the scroll threshold of 4
        /// both depend on it matching the length of myfriend.
        /// </summary>
        int allfriendnum;
        MyFriend[] myfriend;

        UIImageButton searchbut;
        UIImageButton boxbut;
        UIImageButton pkbut;
        UIImageButton delbut;

        UISprite pkiconui;
        UISprite boxiconui;

        UISprite powerUI;

        GameObject friendListg;
        /// <summary>
        /// Card currently highlighted; the HIDE_FRIENDMEDIATOR handler reads the friend's name,
        /// level and head sprite from its children, so it must be assigned before that notification
        /// is sent.
        /// </summary>
        GameObject selectFriendObj;
        FDragableContainer friendfdc;
        UIScrollView friendDragpanel;
        UIScrollBar friendslider;

        UIGrid friendGrid;

        /// <summary>
        /// Set only after the user confirms a delete, so the next friend-list rebuild drops the
        /// selection back to the own card instead of pointing at a shifted index.
        /// </summary>
        bool isdelect;
        /// <summary>
        /// Id of the selected friend, written into the box, pk and delete requests and used to
        /// update that friend's UserInfo when a box reply arrives.
        /// </summary>
        int selectid;

        /// <summary>
        /// The FriendView component is created together with the mediator, but its widgets are only
        /// fetched once OnInitializeViewCompleted runs.
        /// </summary>
        public FriendMediator()
            : base(MEDIATOR_NAME, new GameObject("babelView").AddComponent<Component.FriendView>(), false) { }

        /// <summary>
        /// Notifications listed here are the only ones delivered to HandleNotification; the
        /// "MSG_FRIEND" case there has to equal the header name added from MSG_Define for packets
        /// to reach processFriend.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<string> result = new List<string>();

            result.Add(SHOW_FRIENDMEDIATOR);
            result.Add(HIDE_FRIENDMEDIATOR);
            result.Add(HIDE_FRIENDMEDIATOR);
            result.Add(CHANGE_MYINFOMEDIATOR);

            result.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_FRIEND]);

            result.Add(NotificationDefine.NOTIFICATION_MYINFO_CHANGED);
            result.Add(NotificationDefine.NOTIFICATION_FRIEND_CHANGED);

            return result;
        }

        /// <summary>
        /// Shows the loading screen before the view is built (OnInitializeViewCompleted hides it
        /// again) and caches the player's info and game status, which every later step reads.
        /// </summary>
        public override void OnRegister()
        {
            SendNotification(LoadingMediator.SHOW_LOADING);
            base.OnRegister();

            myInfo = (this.Facade.RetrieveProxy(MyInfoProxy.PROXY_NAME).Data as MyInfoVo);
            gameStatus = (Facade.RetrieveProxy(GameStatusProxy.PROXY_NAME).Data as GameStatusVO);
        }

        /// <summary>
        /// On low-memory machines, the friend atlas is dropped from the resource cache once the
        /// screen closes, so the next open loads it again.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            if (Configration.isLowMemoryMachine)
            {
                ResourceCache.Instance.RemoveResource("friendAtlas");
            }
        }

        /// <summary>
        /// Runs once the view exists: it caches the header widgets, hides the three friend-only
        /// buttons, snapshots the friend list from UserInfo, then draws the cards. myInfo must
        /// already be set by OnRegister because the count label reads MaxFriend.
        /// </summary>
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);

            gameStatus = (Facade.RetrieveProxy(GameStatusProxy.PROXY_NAME).Data as GameStatusVO);

            friendlView = (ViewComponent as Component.FriendView);
            friendPanel = friendlView.getPane("Friendmenu");
            // The friend panel gets a UIWidget so it can act as the parent for the list and the
            // scroll bar that showFriend adds.
            friendPanel.gameObject.AddComponent<UIWidget>();

            expui = friendlView.getImage("expbar");
            powerUI = friendlView.getImage("powerbar");

            lvLab = friendlView.getLabel("labLevel");
            nameLab = friendlView.getLabel("labName");
            powerLab = friendlView.getLabel("labMp");
            headIconui = friendlView.getImage("headicon");
            maxFriendLabel = friendlView.getLabel("maxFriendLabel");

            pkiconui = friendlView.getImage("pkicon");
            boxiconui = friendlView.getImage("boxicon");

            searchbut = friendlView.getImageButton("searchbut");

            boxbut = friendlView.getImageButton("boxbut");
            // Box, pk and delete only make sense with a friend selected; the HIDE_FRIENDMEDIATOR
            // handler shows them and CHANGE_MYINFOMEDIATOR hides them again.
            boxbut.gameObject.SetActive(false);
            pkbut = friendlView.getImageButton("pkbut");
            pkbut.gameObject.SetActive(false);
            delbut = friendlView.getImageButton("delbut");
            delbut.gameObject.SetActive(false);

            // Copies each friend's display fields out of UserInfo into a MyFriend, so later
            // rebuilds draw from this array rather than querying UserInfo again.
            allfriendnum = UserInfo.FriendIds.Count;
            myfriend = new MyFriend[allfriendnum];
            for (int i = 0; i < allfriendnum; i++)
            {
                myfriend[i] = new MyFriend();
                myfriend[i].name = UserInfo.getUserInfo((int)UserInfo.FriendIds[i]).Name;
                myfriend[i].headicon = UserInfo.getUserInfo((int)UserInfo.FriendIds[i]).HeadIcon;
                myfriend[i].id = UserInfo.getUserInfo((int)UserInfo.FriendIds[i]).Id;
                myfriend[i].level = UserInfo.getUserInfo((int)UserInfo.FriendIds[i]).Level;
                myfriend[i].isget = UserInfo.getUserInfo((int)UserInfo.FriendIds[i]).Isget;
                Debug.Log("Isget ="+ myfriend[i].isget);
                Debug.Log("level ="+ myfriend[i].level);
            }

            // Shows the current count against the cap, for example 7 friends with MaxFriend 20
            // gives the localized prefix followed by "7/20".
            maxFriendLabel.text = Common.getLocaleString("cs_FriendMediator_187_0") + allfriendnum + "/" + myInfo.MaxFriend;
            showFriend();

            // When the stored selection is the own card, the header is filled with the player's
            // stats; a friend selection was already pushed into the header by showFriend through
            // HIDE_FRIENDMEDIATOR.
            if (gameStatus.SelectFirendIndex == 0)
            {
                SendNotification(CHANGE_MYINFOMEDIATOR);
            }

            if (gameStatus.IsMusic)
            {
                AudioController.PlayMusic("bg_friend");            
            }
            SendNotification(LoadingMediator.HIDE_LOADING);
        }

        /// <summary>
        /// Builds one card under parent and returns it so the caller can add the collider and press
        /// scaling. type 1 is the player's own card and type 0 a friend's; isget is only used for
        /// friends, to show the box icon.
        /// </summary>
        public GameObject drawMyInfo(GameObject parent, string cname, string spritename, Vector3 pos, string name, int level, byte type, bool isget)
        {
            GameObject stamp = friendlView.AddSprite(parent, cname, pos, Vector3.one);

            // This "friendbuff" sprite is the selection highlight: it starts disabled, and the
            // selection code finds it by name and toggles it.
            UISprite nobg = friendlView.AddImage(stamp, "friendbuff", 
                "friendAtlas", "friendbuff",
                new Vector3(0, 0, 0), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center,
                UISprite.FillDirection.Horizontal);
            if (type == 1)//这是我的玩家
            {
                nobg.color = Color.green;
                // The own card also gets an extra image, triple scale, above and left of centre.
                friendlView.AddImage(stamp, "tempui",
                   "friendAtlas", "friendbuff",
                   new Vector3(-61, 70, 0), Vector3.one*3, UISprite.Type.Simple, UIWidget.Pivot.Center,
                   UISprite.FillDirection.Horizontal);
            }
            nobg.enabled = false;

            friendlView.AddImage(stamp, "head",
                "mystatusAtlas", spritename,
                new Vector3(0, 0, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center,
                UISprite.FillDirection.Horizontal);

            UILabel labname = friendlView.AddLabel(stamp, "name", string.Empty, name,
                Color.white, new Vector3(0, -65, -3), Vector3.one * 18,
                UILabel.Effect.Outline, UIWidget.Pivot.Center);
            if (type ==1)
            {
                labname.color = Color.green;
            }

            // A box icon appears only on friend cards whose isget flag is true; showFriend and the
            // box reply hide every "box" sprite once the box count reaches 10.
            if (type ==0 && isget)
            {
                friendlView.AddImage(stamp, "box",
                 "mystatusAtlas", "boxpic",
                 new Vector3(-35,38,0), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center,
                 UISprite.FillDirection.Horizontal);
            }

            // The level label is the number followed by a localized suffix; the
            // HIDE_FRIENDMEDIATOR handler later splits this text to recover the number.
            friendlView.AddLabel(stamp, "level", string.Empty, level + Common.getLocaleString("cs_FriendMediator_108_0"),
                new Color32(238, 164, 059, 255), new Vector3(40, -45, -3), Vector3.one * 16,
                UILabel.Effect.Outline, UIWidget.Pivot.BottomRight);

            return stamp;
        }

        /// <summary>
        /// Turns off the highlight on the previous card and forgets it; it does nothing when
        /// nothing is selected. Each selection path calls it before highlighting a new card, so at
        /// most one of them shows as selected.
        /// </summary>
        void emptySelectObject()
        {
            if (selectFriendObj != null)
            {
                UISprite[] nobglist = selectFriendObj.GetComponentsInChildren<UISprite>();

                foreach (UISprite nobg in nobglist)
                {
                    if (nobg.name.Equals("friendbuff"))
                    {
                        nobg.enabled = false;
                    }
                }
                selectFriendObj = null;
            }
        }

        /// <summary>
        /// Throws away the old list and rebuilds every card: own card first, then friends in array
        /// order. It then restores the stored selection and the scroll position. It needs
        /// friendlView, friendPanel, myInfo, gameStatus and myfriend already set.
        /// </summary>
        public void showFriend()
        {
            if (friendListg != null)
            {
                // Unity's Destroy takes effect at the end of the frame, but the new list is a
                // fresh object, so later searches under friendListg only see the new cards.
                UnityEngine.Object.Destroy(friendListg);
            }

            friendListg = friendlView.AddSprite(friendPanel.gameObject, "friendListg", new Vector3(0, -165, -1), Vector3.one);

            UIPanel panel = friendListg.AddComponent<UIPanel>();
            panel.SetUIPanelDepth();
            panel.clipping = UIDrawCall.Clipping.AlphaClip;
            // The clip window is 790 wide; with cells 150 wide, at most five cards (750 units)
            // fit, which matches the "more than 4 friends" threshold for enabling drag.
            panel.clipRange = new Vector4(0, 0, 790, 150);
            panel.SetFriendPanelClipRange();

            friendDragpanel = friendListg.AddComponent<UIScrollView>();
            // A drag scale of (1,0,0) allows horizontal scrolling only.
            friendDragpanel.SetDraggablePanelScale(new Vector3(1f, 0f, 0f));

            friendslider = friendlView.AddBar("listbar", "generalAtlas",
                                "scrollfore_1", "scrollback_1",
                                new Vector3(-90, -2000, 0),
                                Vector3.one, new Vector3(10, 1, 0), new Vector3(10, 1, 0),
                                new Vector3(-1, 0, 0), 50, friendPanel.gameObject, 0);
            friendDragpanel.horizontalScrollBar = friendslider;

            friendGrid = friendListg.AddComponent<UIGrid>();
            friendGrid.cellWidth = 150;
            friendGrid.cellHeight = 128;
            // With vertical arrangement and one item per line, each card starts a new column, so
            // the cards run in a single horizontal row 150 units apart.
            friendGrid.maxPerLine = 1;
            friendGrid.arrangement = UIGrid.Arrangement.Vertical;

            // The own card's name starts with "AFriendlist" and is split on '_' in OnClick to tell
            // it apart from friend cards.
            GameObject mystamp = drawMyInfo(friendListg, "AFriendlist_" + myInfo.Userid,
                                   "headicon_" + myInfo.Head, Vector3.zero, myInfo.Nickname, 
                                   myInfo.Level, 1, false);
            // The collider makes the card clickable so it reaches OnClick, and the button scale
            // gives it a slight grow on hover and press.
            friendlView.AddBoxCollider(mystamp, new Vector3(0, 0, -1), new Vector3(100, 128, 1));
            UIButtonScale UIButtonScaledarktubiao = mystamp.AddComponent<UIButtonScale>();
            UIButtonScaledarktubiao.pressed = Vector3.one * 1.02f;
            UIButtonScaledarktubiao.hover = Vector3.one * 1.03f;

            // Drag forwarding is added only when there are more cards than the clip window shows;
            // otherwise the row stays fixed.
            if (allfriendnum > 4)
            {
                mystamp.AddComponent<UIDragScrollView>();
            }

            // The own card is highlighted and selected by default; the loop below moves the
            // selection if a friend index was stored.
            UISprite[] nobglist = mystamp.GetComponentsInChildren<UISprite>();
             
            foreach (UISprite nobg in nobglist)
            {
                if (nobg.name.Equals("friendbuff"))
                {
                    nobg.enabled = true;
                    break;
                }
            }
            selectFriendObj = mystamp;

            for (int i = 0; i < allfriendnum; i++)
            {
                // The card name encodes the index in hex, then in decimal, then the friend id; for
                // i = 10 and id 5003 it is "Friendlist_0a_10_5003", and OnClick reads parts [2]
                // and [3] back out of it.
                GameObject stamp = drawMyInfo(friendListg, 
                                                "Friendlist_" + i.ToString("x2") +
                                                "_" + i + "_" + myfriend[i].id,
                                                "headicon_" + myfriend[i].headicon,
                                                Vector3.zero, myfriend[i].name, myfriend[i].level,
                                                0, myfriend[i].isget);
                friendlView.AddBoxCollider(stamp, new Vector3(0, 0, -1), new Vector3(100, 128, 1));
                UIButtonScale UIButtonScaledarktubiao1 = stamp.AddComponent<UIButtonScale>();
                UIButtonScaledarktubiao1.pressed = Vector3.one * 1.02f;
                UIButtonScaledarktubiao1.hover = Vector3.one * 1.03f;

                // Restores a friend selection saved from an earlier build: SelectFirendIndex - 1
                // is the array position, so index 3 reselects myfriend[2] and sends the header
                // into friend mode with its details.
                if (gameStatus.SelectFirendIndex > 0 && gameStatus.SelectFirendIndex-1 == i)
                {
                    emptySelectObject();

                     nobglist = stamp.GetComponentsInChildren<UISprite>();
                    foreach (UISprite nobg in nobglist)
                    {
                        if (nobg.name.Equals("friendbuff"))
                        {
                            nobg.enabled = true;
                            break;
                        }
                    }
                    selectFriendObj = stamp;
                    SendNotification(HIDE_FRIENDMEDIATOR);
                    gameStatus.SelectFirendIndex = (byte)(i+1);
                    selectid = myfriend[i].id;
                }
                
                if (allfriendnum > 4)
                {
                    stamp.AddComponent<UIDragScrollView>();
                }
            }

            // Lays the grid out inside the scroll view with the given origin once all cards exist.
            NGUIFix26To35.SetGridPositon(friendDragpanel, friendGrid, new Vector3(-339, -160, -1));            

            // At 10 or more boxes every box icon is hidden, whatever each friend's isget flag
            // says.
            if (myInfo.MaxFriendBoxNum >= 10)
            {
                UISprite[] boxlist = friendListg.GetComponentsInChildren<UISprite>();

                foreach (UISprite boxobj in boxlist)
                {
                    if (boxobj.name.Equals("box"))
                    {
                        boxobj.enabled = false;
                    }
                }
            }

            // When the selection sits past the first visible cards, the scroll bar is moved
            // proportionally; with index 6 of 8 friends the value is 6 / 8 = 0.75.
            if (gameStatus.SelectFirendIndex > 4)
            {
                UIScrollBarDelaySetting.SetValue(friendslider,
                                        (float)(gameStatus.SelectFirendIndex) / (float)(allfriendnum),
                                        0);
            }       
        }

        /// <summary>
        /// Receives the YesNo dialog raised after a delete request; "del" removes the selected
        /// friend locally and triggers a rebuild, while "cancel" leaves everything as it is.
        /// </summary>
        public override void OnDialogResult(string result)
        {
            base.OnDialogResult(result);

            if (result.Equals("del"))
            {
                UserInfo.removeFriendId((int)selectid);
                isdelect = true;
                SendNotification(NotificationDefine.NOTIFICATION_FRIEND_CHANGED);
            }
        }

        /// <summary>
        /// Decodes one friend packet: reading starts at offset 1, the next byte chooses the
        /// sub-message, and the remaining fields depend on that choice. Each branch either starts a
        /// battle, raises a dialog or tip, or updates state and rebuilds the list.
        /// </summary>
        public void processFriend(byte[] data)
        {
            dis.setBuffer(data);
            dis.setPosition(1);
            byte id = dis.readByte();
            switch (id)
            {                    
                case MSG_Define.MSG_FRIEND_DELETEFRIEND:
                    byte delectType =dis.readByte();
                    Debug.Log("delectType ="+delectType);
                    // A type of 1 asks the user to confirm the delete, with button results "del"
                    // and "cancel" returned to OnDialogResult. Any other type shows a localized
                    // tip instead.
                    if (delectType == (byte)1)
                    {
                        SendNotification(PopupMenuCommand.COMMAND_NAME,
                                    new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator)
                                                    , OptionDialogMediator.DialogType.YesNo,
                                                    eventDispatcher,
                                                    Common.getLocaleString("cs_FriendMediator_177_0"),
                                                    Common.getLocaleString("cs_FriendMediator_219_0"),
                                                    new string[] { "del", "cancel" }));
                    }
                    else
                    {
                        gameStatus.TipsType = (byte)2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_FriendMediator_177_1");

                        // Tip pattern used throughout: the text and type go on gameStatus first,
                        // then an existing tip mediator is removed and SHOW_TIPS is sent, or a new
                        // tip popup is opened if none exists.
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME)) 
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification(DialogTipsMediator.SHOW_TIPS);
                        }
                        else
                        {
                            SendNotification(PopupMenuCommand.COMMAND_NAME,
                                            typeof(DialogTipsMediator));
                        }                
                    }
                    break;
                case MSG_Define.MSG_FRIEND_BOX:
                    byte opType=dis.readByte();
                    // opType 0 is a refusal whose message text comes from the packet; 1 grants the
                    // box; 2 counts the box and then starts a battle.
                    if(opType == 0)
                    {
                        gameStatus.TipsType = (byte)2;
                        gameStatus.dialogTips = dis.readString();

                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification(DialogTipsMediator.SHOW_TIPS);
                        }
                        else
                        {
                            SendNotification(PopupMenuCommand.COMMAND_NAME,
                                            typeof(DialogTipsMediator));
                        }                        
                    }
                    else if (opType == 1)
                    {
                        // Clears the friend's box flag and bumps the player's box count, so after
                        // the rebuild below this friend's card no longer shows a box.
                        UserInfo myfriend = UserInfo.getUserInfo(selectid);
                        myfriend.Isget = false;
                        myInfo.MaxFriendBoxNum = myInfo.MaxFriendBoxNum + 1;
                        if (myInfo.MaxFriendBoxNum >= 10)
                        {
                            UISprite[] boxlist = friendListg.GetComponentsInChildren<UISprite>();

                            foreach (UISprite nobg in boxlist)
                            {
                                if (nobg.name.Equals("box"))
                                {
                                    nobg.enabled = false;
                                }
                            }                            
                        }

                        gameStatus.TipsType = (byte)2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_FriendMediator_185_0");

                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification(DialogTipsMediator.SHOW_TIPS);
                        }
                        else
                        {
                            SendNotification(PopupMenuCommand.COMMAND_NAME,
                                            typeof(DialogTipsMediator));
                        }
                        // Rebuilds the list from UserInfo, which now carries the cleared isget
                        // flag.
                        SendNotification(NotificationDefine.NOTIFICATION_FRIEND_CHANGED);
                    }
                    else if (opType == 2)
                    {
                        myInfo.MaxFriendBoxNum = myInfo.MaxFriendBoxNum + 1;
                        UserInfo myfriend = UserInfo.getUserInfo(selectid);
                        myfriend.Isget = false;
                        SendNotification(StartBattleCommand.COMNAMD_NAME);
                    }
                    break;
                case MSG_Define.MSG_FRIEND_PK:
                    // The packet holds a success flag; on failure it is followed by a
                    // server-supplied message that is shown as a tip.
                    bool isok = dis.readBool();
                    if (isok)
                    {
                        SendNotification(StartBattleCommand.COMNAMD_NAME);
                    }
                    else
                    {
                        gameStatus.TipsType = (byte)2;
                        gameStatus.dialogTips = dis.readString();

                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification(DialogTipsMediator.SHOW_TIPS);
                        }
                        else
                        {
                            SendNotification(PopupMenuCommand.COMMAND_NAME,
                                            typeof(DialogTipsMediator));
                        }    
                    }
                    break;
            }
        }

        /// <summary>
        /// Central dispatcher: network packets go to processFriend, the two header notifications
        /// switch the header between own and friend mode, and friend changes rebuild the list.
        /// </summary>
        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                case "MSG_FRIEND":
                    processFriend(notification.Body as byte[]);
                    break;
                case CHANGE_MYINFOMEDIATOR:
                    Debug.Log("inchangeMyInfo");
                    // The exp bar fills relative to the threshold for the current level; Exp 50
                    // with PlayerExp[Level-1] = 200 gives 0.25. Level must be at least 1 for the
                    // index to be valid.
                    expui.fillAmount = (float)myInfo.Exp / (float)Configration.PlayerExp[myInfo.Level - 1];
                    powerUI.fillAmount = (float)myInfo.Power / (float)myInfo.MaxPower;

                    lvLab.text = "" + myInfo.Level;
                    nameLab.text = myInfo.Nickname;
                    powerLab.text = "" + myInfo.Power + "/" + myInfo.MaxPower;
                    headIconui.spriteName = "headicon_" + myInfo.Head;

                    friendlView.getLabel("labMoney").text = "" + myInfo.Money;
                    friendlView.getLabel("labGold").text = "" + myInfo.Gold;

                    // Combat power is the sum of getCombatNum over soldiers marked as fighting
                    // only; reserve soldiers add nothing.
                    int cbNum = 0;
                    foreach (SoldierData soldier in myInfo.Soldiers.Values)
                    {
                        if (soldier.isFighting)
                        {
                            cbNum += Configration.getCombatNum(soldier);
                        }
                    }
                    friendlView.getLabel("labcombat").text = "" + cbNum;  

                    // Own-info mode shows the pk and box icons and the search button, and hides
                    // the three buttons that act on a selected friend.
                    pkiconui.enabled = true;
                    boxiconui.enabled = true;

                    searchbut.gameObject.SetActive(true);
                    boxbut.gameObject.SetActive(false);
                    pkbut.gameObject.SetActive(false);
                    delbut.gameObject.SetActive(false);

                    break;
                // Friend mode: the header copies name, level and head sprite from the selected
                // card's child widgets and blanks out values it has no data for.
                case HIDE_FRIENDMEDIATOR:
                    
                    expui.fillAmount = 0;
                    UILabel[] labList = selectFriendObj.GetComponentsInChildren<UILabel>();
                    foreach (UILabel labobj in labList)
                    {
                        if (labobj.name.Equals("name"))
                        {
                            nameLab.text = labobj.text;
                        }
                        else if (labobj.name.Equals("level"))
                        {
                            // Keeps the text before the character used to split, which strips the
                            // level suffix that drawMyInfo appended after the number.
                            string[] nl = labobj.text.Split(new char[] { '级' });
                            lvLab.text = nl[0];
                        }
                        else if (labobj.name.Equals("labcombat"))
                        {
                            labobj.text = "--";
                        }
                    }
                    // Only the player's own max power is known, so the friend's current power is
                    // shown as "--".
                    powerLab.text = "--/" + myInfo.MaxPower;
                    UISprite[] friendlList = selectFriendObj.GetComponentsInChildren<UISprite>();
                    foreach (UISprite friend in friendlList)
                    {
                        if (friend.name.Equals("head"))
                        {
                            headIconui.spriteName = friend.spriteName;
                        }
                    }

                    friendlView.getLabel("labMoney").text = "--";
                    friendlView.getLabel("labGold").text = "--";
                    friendlView.getLabel("labcombat").text = "--";
                    pkiconui.enabled = false;
                    boxiconui.enabled = false;

                    searchbut.gameObject.SetActive(false);
                    boxbut.gameObject.SetActive(true); 
                    pkbut.gameObject.SetActive(true);
                    delbut.gameObject.SetActive(true);
                    break;                
                case NotificationDefine.NOTIFICATION_MYINFO_CHANGED:
                    Debug.Log("inchangeMyInfo");
                    break;
                case NotificationDefine.NOTIFICATION_FRIEND_CHANGED:
                    // Rebuilds the MyFriend snapshot from UserInfo in the same way as
                    // OnInitializeViewCompleted, then redraws the list and refreshes the count
                    // label.
                    if (myfriend.Length > 0)
                    {
                        myfriend = null;
                    }
                    allfriendnum = UserInfo.FriendIds.Count;
                    myfriend = new MyFriend[allfriendnum];
                    for (int i = 0; i < allfriendnum; i++)
                    {
                        myfriend[i] = new MyFriend();
                        myfriend[i].name = UserInfo.getUserInfo((int)UserInfo.FriendIds[i]).Name;
                        Debug.Log("name ="+ myfriend[i].name);

                        myfriend[i].headicon = UserInfo.getUserInfo((int)UserInfo.FriendIds[i]).HeadIcon;
                        Debug.Log("headicon =" + myfriend[i].headicon);

                        myfriend[i].id = UserInfo.getUserInfo((int)UserInfo.FriendIds[i]).Id;
                        Debug.Log("id =" + myfriend[i].id);

                        myfriend[i].level = UserInfo.getUserInfo((int)UserInfo.FriendIds[i]).Level;
                        Debug.Log("level =" + myfriend[i].level);

                        myfriend[i].isget = UserInfo.getUserInfo((int)UserInfo.FriendIds[i]).Isget;
                        Debug.Log("isget =" + myfriend[i].isget);
                    }

                    maxFriendLabel.text = Common.getLocaleString("cs_FriendMediator_187_0") + allfriendnum + "/" + myInfo.MaxFriend;
                    
                    // After a confirmed delete, the stored index may now point at a different
                    // friend or past the end, so the selection goes back to the own card.
                    if (isdelect)
                    {
                        isdelect = false;
                        gameStatus.SelectFirendIndex = 0;
                    }
                    showFriend();
                    SendNotification(CHANGE_MYINFOMEDIATOR);
                    break;
            }
        }

        /// <summary>
        /// Named buttons are handled by name; any other sender is treated as a card, whose name is
        /// split on '_' to find its kind, index and friend id.
        /// </summary>
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            string[] nameType = sender.name.Split(new char[] { '_' });
            switch (sender.name)
            {
                case "closeMenu":

                    // Closing forgets the selection, removes this mediator and returns to the game
                    // hall, opening it only if it isn't registered already.
                    gameStatus.SelectFirendIndex = 0;
                    Facade.RemoveMediator(MEDIATOR_NAME);

                    if (!Facade.HasMediator(GameHallMediator.MEDIATOR_NAME))
                    {
                        SendNotification(PopupMenuCommand.COMMAND_NAME,
                            typeof(GameHallMediator));
                    }
                    SendNotification(GameHallMediator.GAMEHALLPLAY_SOUND);
                    break;
                case "searchbut":
                    if(Facade.HasMediator(SearchFriendMediator.MEDIATOR_NAME))
                    {
                        SendNotification(SearchFriendMediator.SHOW_SEARCHFRIENDMEDIATOR);
                    }
                    else
                    {
                        SendNotification(PopupMenuCommand.COMMAND_NAME,
                                            typeof(SearchFriendMediator));
                    }
                    break;
                case "boxbut":
                    // The box request is refused locally once 10 boxes have been taken; below
                    // that, at least one soldier must be fighting before the request is sent.
                    if (myInfo.MaxFriendBoxNum >= 10)
                    {
                        gameStatus.TipsType = (byte)2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_FriendMediator_186_0");

                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification(DialogTipsMediator.SHOW_TIPS);
                        }
                        else
                        {
                            SendNotification(PopupMenuCommand.COMMAND_NAME,
                                            typeof(DialogTipsMediator));
                        } 
                    }
                    else
                    {
                        bool bfighting = false;
                        // Looks for any non-null soldier marked as fighting; the first one found
                        // ends the search.
                        foreach (KeyValuePair<int, SoldierData> S in myInfo.Soldiers)
                        {
                            SoldierData mysoldier = myInfo.Soldiers[S.Key];
                            if (mysoldier == null)
                            {
                                continue;
                            }
                            if (mysoldier.isFighting)
                            {
                                bfighting = true;
                                break;
                            }
                        }
                        if (bfighting)
                        {
                            Message request = new Message(MSG_Define.MSG_FRIEND, MSG_Define.MSG_FRIEND_BOX);
                            request.writeInt(selectid);
                            // Setting the socket proxy's Data is how a request is handed over for
                            // sending; the reply returns through the "MSG_FRIEND" notification.
                            Facade.RetrieveProxy(SocketProxy.PROXY_NAME).Data = request;
                        }
                        else
                        {
                            gameStatus.TipsType = (byte)2;
                            gameStatus.dialogTips = Common.getLocaleString("cs_FightChatMediator_851_0");

                            if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                            {
                                Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                                SendNotification(DialogTipsMediator.SHOW_TIPS);
                            }
                            else
                            {
                                SendNotification(PopupMenuCommand.COMMAND_NAME,
                                                typeof(DialogTipsMediator));
                            } 
                        }
                    }                    
                    break;
                case "pkbut":
                    // PK needs at least one fighting soldier, found with the same check as the box
                    // button; otherwise a localized tip is shown.
                    bool bf = false;
                    foreach (KeyValuePair<int, SoldierData> S in myInfo.Soldiers)
                    {
                        SoldierData mysoldier = myInfo.Soldiers[S.Key];
                        if (mysoldier == null)
                        {
                            continue;
                        }
                        if (mysoldier.isFighting)
                        {
                            bf = true;
                            break;
                        }
                    }
                    if (bf)
                    {
                        gameStatus.SkipValue = (byte)(0);
                        Message pkrequest = new Message(MSG_Define.MSG_FRIEND, MSG_Define.MSG_FRIEND_PK);
                        pkrequest.writeInt(selectid);
                        Facade.RetrieveProxy(SocketProxy.PROXY_NAME).Data = pkrequest;
                    }
                    else
                    {
                        gameStatus.TipsType = (byte)2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_FightChatMediator_851_0");

                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification(DialogTipsMediator.SHOW_TIPS);
                        }
                        else
                        {
                            SendNotification(PopupMenuCommand.COMMAND_NAME,
                                            typeof(DialogTipsMediator));
                        }
                    }
                    break;
                // Sends the delete request without asking first; confirmation happens only when
                // the server's reply, handled in processFriend, asks for it.
                case "delbut":
                    Message dreqquest = new Message(MSG_Define.MSG_FRIEND, MSG_Define.MSG_FRIEND_DELETEFRIEND);
                    dreqquest.writeInt(selectid);
                    Facade.RetrieveProxy(SocketProxy.PROXY_NAME).Data = dreqquest;
                    break;
                default:
                    
                    // A friend card: highlight it, switch the header to friend mode, then store
                    // the position + 1 and the id taken from the name. "Friendlist_0a_10_5003"
                    // gives SelectFirendIndex 11 and selectid 5003.
                    if (nameType[0].Equals("Friendlist"))
                    {
                        emptySelectObject();

                        UISprite[] nobglist = sender.GetComponentsInChildren<UISprite>();
                        foreach (UISprite nobg in nobglist)
                        {
                            if (nobg.name.Equals("friendbuff"))
                            {
                                nobg.enabled = true;
                                break;
                            }
                        }
                        selectFriendObj = sender;
                        SendNotification(HIDE_FRIENDMEDIATOR);
                        gameStatus.SelectFirendIndex = (byte)(Convert.ToByte(nameType[2]) + 1);
                        selectid = Convert.ToInt32(nameType[3]);
                    }
                    else if (nameType[0].Equals("AFriendlist"))
                    {
                        // The own card: the stored index drops to 0 and the header returns to the
                        // player's own stats.
                        gameStatus.SelectFirendIndex = 0;
                        emptySelectObject();

                        UISprite[] nobglist = sender.GetComponentsInChildren<UISprite>();
                        foreach (UISprite nobg in nobglist)
                        {
                            if (nobg.name.Equals("friendbuff"))
                            {
                                nobg.enabled = true;
                                break;
                            }
                        }
                        selectFriendObj = sender;
                        SendNotification(CHANGE_MYINFOMEDIATOR);
                    }
                    break;
            }
        }
    }
}

/// <summary>
/// Holds one friend's display fields, copied from UserInfo when the list is built; only name,
/// headicon, id, level and isget are filled and read.
/// </summary>
class MyFriend
{
    public string name;
    public int headicon;
    public int id;
    public int exp;
    public int level;
    public bool isget;


    public MyFriend()
    { }
}
