/*
 * Runs the add-friend dialog: as soon as its view is ready it asks the server for recommended
 * players, and every friend reply that reaches processFriend is read from a byte buffer and drawn
 * into the view. processFriend reads a sub-command byte at offset 1. It then lists four
 * recommended players, shows a single search result or a no-result label, or reports the outcome
 * of a friend request as a tip. OnClick sends the matching requests: a refresh, a search by the
 * typed name, or an add for the id carried in a button's name. All results live under one
 * container, friendListg, which each redraw destroys and rebuilds. tempg keeps the last add button
 * pressed, so a later success reply can hide it.
 */
using UnityEngine;
using System.Collections;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.IO;
using System;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.framework.util;
using System.Collections.Generic;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.ui;

namespace Assets.valdaren.Spartacus.View
{
    /// <summary>
    /// The view component is created in the constructor, but the fields that point into it are only
    /// filled in OnInitializeViewCompleted, so no draw method can run before then.
    /// </summary>
    class SearchFriendMediator : ValdarenMediator
    {
        //ValdarenMediator
        public new const string MEDIATOR_NAME = "MEDIATOR_SearchFriendMediator";

        public const string SHOW_SEARCHFRIENDMEDIATOR = "SHOW_SEARCHFRIENDMEDIATOR";
        public const string HIDE_SEARCHFRIENDMEDIATOR = "HIDE_SEARCHFRIENDMEDIATOR";
        

        //mediator member var
        DataInputStream dis = new DataInputStream();

        //gamestatus and myinfo
        private GameStatusVO gameStatus;
        /// <summary>
        /// Set in OnInitializeViewCompleted; every draw call goes through it.
        /// </summary>
        private SearchFriendView searchView;

        private MyInfoVo myInfo;

        /// <summary>
        /// Parent pane that each new friendListg container is attached to.
        /// </summary>
        private GameObject searchFriendg;
        /// <summary>
        /// Holds every card or label currently shown; it is destroyed before each redraw so results
        /// never pile up.
        /// </summary>
        private GameObject friendListg;
        /// <summary>
        /// Label of the search input; its text is what the searchbut click sends.
        /// </summary>
        private UILabel searchName;
        /// <summary>
        /// The add button pressed last, set in OnClick before the request goes out; the success
        /// branch of the reply hides it.
        /// </summary>
        private GameObject tempg;
        public SearchFriendMediator()
            : base(MEDIATOR_NAME, new GameObject("SearchFriendView").AddComponent<SearchFriendView>())
        {

        }

        /// <summary>
        /// Caches the shared game status and player info objects; later handlers write the tip
        /// fields on gameStatus and compare ids with myInfo.Userid.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();

            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;

        }

        /// <summary>
        /// All four names are delivered to this mediator, but HandleNotification below only acts on
        /// MSG_FRIEND; the rest only reach the base handler.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            IList<string> list = new List<string>();
            list.Add(SHOW_SEARCHFRIENDMEDIATOR);
            list.Add(HIDE_SEARCHFRIENDMEDIATOR);
            // Header name at index 8 of MSG_Define.MSG_HEADER_NAME.
            list.Add(MSG_Define.MSG_HEADER_NAME[8]);
            list.Add("NOTIFICATION_MYINFO_CHANGED");
            return list;
        }
        //handle notification
        //render the view and subscribe view's event
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
            // The view handed to this method is read back through ViewComponent as the concrete
            // SearchFriendView.
            searchView = ViewComponent as SearchFriendView;

            //按钮图
            searchFriendg = searchView.getPane("searchFriendMenu").gameObject;

            // Capped at one line so a long typed name doesn't wrap inside the input box.
            searchName = searchView.getText("txtSearchName").GetComponentInChildren<UILabel>();
            searchName.maxLineCount = 1;

            // Opening the dialog immediately requests the recommendation list with Message(8, 2),
            // the same request the refresh button sends; messages are sent in this code by
            // assigning them to the socket proxy's Data.
            Message sendmsg = new Message(8, 2);
            Facade.RetrieveProxy("PROXY_SocketProxy").Data = sendmsg;

        }
        
        /// <summary>
        /// Builds one player card: an empty sprite container holding a 90x90 head icon from
        /// mystatusAtlas, the name 65 units below, and the level with a localized suffix at the
        /// lower right. The container is returned so callers can hang a button on it.
        /// </summary>
        public GameObject drawMyInfo(GameObject parent,string cname,string spritename,Vector3 pos,string name,int level)
        {
            GameObject head = searchView.AddSprite(parent, cname, pos, Vector3.one);
            searchView.AddImage(head, "head", "mystatusAtlas", spritename, new Vector3(0, 0, -1), new Vector3(90, 90, 1), UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            searchView.AddLabel(head, "name", string.Empty, name, Color.white, new Vector3(0, -65, -3), Vector3.one * 17, UILabel.Effect.Outline, UIWidget.Pivot.Center);
            // The level number is joined with a localized suffix, for example 12 followed by the
            // text for key cs_SearchFriendMediator_65_0.
            searchView.AddLabel(head, "level", string.Empty, level + Common.getLocaleString("cs_SearchFriendMediator_65_0"), new Color32(238, 164, 59, 255), new Vector3(40, -45, -1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.BottomRight);
            return head;
        }

        /// <summary>
        /// Redraws the recommendation row from four parallel arrays, one entry per player; callers
        /// must pass at least four entries in each.
        /// </summary>
        public void showFriend(int[] sid,string[] name ,int[] headicon,byte[] level)
        {
            if (friendListg != null) {
                GameObject.Destroy(friendListg);
            }
            // The new container is raised 20 units, while the single-result and no-result layouts
            // use Vector3.zero.
            friendListg = searchView.AddSprite(searchFriendg, "FriendListg", Vector3.up * 20, Vector3.one);
            // Cards sit 145 units apart starting at x = -220, so slots 0 to 3 land at -220, -75,
            // 70 and 215.
            for (int i = 0; i < 4; i++) {
                // The player id is embedded in the names; OnClick later splits "addfriend_1234" on
                // '_' to recover 1234.
                GameObject newf = searchView.AddSprite(friendListg, "recommend_"+sid[i],  new Vector3(-220 + i * 145, -40, 0), Vector3.one);
                drawMyInfo(newf , "Friendlist_"+i , "headicon_"+headicon[i],Vector3.zero, name[i], level[i]);
                // The add button sits 100 units below the card centre.
                searchView.AddColorButton(newf, "addfriend_" + sid[i], "newgeneralAtlas", Common.getLocaleString("cs_SearchFriendMediator_77_0"), Color.white, "button_2", "button_2", "pressbutton_2", "button_2", new Vector3(0, -100, -1), Vector3.one, new Vector3(0, -1, -3), Vector3.one * 16);
            }

        }

        /// <summary>
        /// Parses one friend message. The shared reader is re-pointed at the new buffer, so any
        /// earlier read position is discarded.
        /// </summary>
        public void processFriend(byte[] data)
        {
            
            // Every read below follows the exact field order of the server's message; one wrong
            // read shifts all later fields.
            dis.setBuffer(data);
            // Offset 1 skips the first byte of the buffer; the byte read next is the sub-command.
            dis.setPosition(1);
            // Sub-commands 1, 2 and 3 are handled; any other value leaves the view unchanged.
            byte msgcmd = dis.readByte();


            switch (msgcmd)
            {

                case 2:
                    // Recommendation list: four records, each an int id, a string name, a byte
                    // head icon and a byte level, read in that order.
                    int[] sid = new int[4];
                    string[] name =new string[4];
                    int[] icon = new int[4];
                    byte[] level = new byte[4];
                    for (int i = 0; i < 4; i++) {
                        sid[i] = dis.readInt();
                        name[i]= dis.readString();
                        icon[i]= dis.readByte();
                        level[i]= dis.readByte();
                        Debug.Log("//好友ID = "+sid[i]+" //好友姓名: "+name[i]+" //好友头像编号: "+icon[i] +" ///好友等级: "+level[i]);

                    }
                    showFriend(sid,name,icon,level);
                    break;

                case 3:
                    // Search reply: a flag byte of 0 means no player came back; any other value is
                    // followed by one record laid out like the recommendation records.
                    byte boo = dis.readByte();
                    //failed 别人没开启推荐
                     if (boo == 0) {
					    if (friendListg != null) {
                            GameObject.Destroy(friendListg);
                        }
                        // Same no-result label that an empty search shows in OnClick.
                        friendListg = searchView.AddSprite(searchFriendg, "FriendListg", Vector3.zero, Vector3.one);
                        searchView.AddLabel(friendListg, "laber", string.Empty, Common.getLocaleString("cs_SearchFriendMediator_107_0"), Color.white, new Vector3(0, -60, -1), Vector3.one * 20, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                    }
                    else
                    {
                        // The single result reuses the leftmost card position (-220, -40). Its
                        // button sits at y -130, directly below that card, because here it hangs
                        // on the container and not on the card.
                        int sid_ = dis.readInt();
                        string name_ = dis.readString();
                        byte icon_ = dis.readByte();
                        byte level_ = dis.readByte();
                        Debug.Log("get");
						if (friendListg != null) {
                            GameObject.Destroy(friendListg);
                        }
                        friendListg = searchView.AddSprite(searchFriendg, "FriendListg", Vector3.zero, Vector3.one);
                        // The card container is named "Friendlist" plus the id, while drawMyInfo's
                        // name argument is "recommend_" plus the id.
                        drawMyInfo(friendListg, "recommend_" + sid_, "headicon_" + icon_, new Vector3(-220, -40, 0), name_, level_);
                        searchView.AddColorButton(friendListg, "addfriend_" + sid_, "newgeneralAtlas", Common.getLocaleString("cs_SearchFriendMediator_77_0"), Color.white, "button_2", "button_2", "pressbutton_2", "button_2", new Vector3(-220, -130, 0), Vector3.one, new Vector3(0, -3, -1), Vector3.one * 16);
                    }
                    break;
                         case 1:
                            // Reply to an add request: a result byte of 0, 1 or 255 shows a tip
                            // with its own localized text; any other value does nothing.
                            byte byt = dis.readByte();
                            switch (byt) {
                                case 0:
                                    // Tip pattern used throughout: set TipsType 2 and dialogTips
                                    // first. Then, if a tips mediator is already registered,
                                    // remove it and send SHOW_TIPS; otherwise open one through
                                    // CMD_PopupMenuCommand.
                                    gameStatus.TipsType = 2;
                                    gameStatus.dialogTips = Common.getLocaleString("cs_SearchFriendMediator_127_1");
                                    //中间delay会导致tips隐藏时间不准
                                    if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                                    {
                                        Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                                        SendNotification("SHOW_TIPS");
                                    }
                                    else
                                        SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                                    break;
                                case 1:              
                                    // Success hides the add button recorded in OnClick.
                                    tempg.SetActive(false);
                                    gameStatus.TipsType = 2;
                                    gameStatus.dialogTips = Common.getLocaleString("cs_SearchFriendMediator_132_0");
                                    //中间delay会导致tips隐藏时间不准
                                    if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                                    {
                                        Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                                        SendNotification("SHOW_TIPS");
                                    }
                                    else
                                        SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                                    // If newbie task 12 is still 0 (not done), it is marked as the
                                    // current task and reported with Message(16, 8) carrying index
                                    // 12.
                                    if (gameStatus.NewbieTask[12] == 0)
                                    {
                                        gameStatus.NewBieTaskIndex = 12;
                                        Message msg = new Message(16, 8);
                                        msg.writeByte(gameStatus.NewBieTaskIndex);
                                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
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
                                    SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                                break;
                            
                            }
                            break;
                }
        }
        /// <summary>
        /// Runs the base handler first, then passes MSG_FRIEND bodies on as raw bytes.
        /// </summary>
        public override void HandleNotification(PureMVC.Interfaces.INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {  
                case "MSG_FRIEND":
                     // The body is cast with as, so a body that is not a byte array arrives as
                     // null.
                     processFriend(notification.Body as byte[]);
                    break;
            }
        }
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            // The split is only used by the default branch, where button names carry an id after
            // the underscore.
            string[] s = sender.name.Split('_');
            switch (sender.name)
            {
                case "closeDialog":
                    Facade.RemoveMediator(SearchFriendMediator.MEDIATOR_NAME);

                    break;
                case "refeshFriend":
                    //加载该推荐页面
                    Message s_msg = new Message(8, 2);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = s_msg;

                    break;
                case "searchbut":
                    //输入昵称查找
                    if (searchName.text.Equals(string.Empty))
                    {
                        if (friendListg != null)
                            GameObject.Destroy(friendListg);
                        friendListg = searchView.AddSprite(searchFriendg, "FriendListg", Vector3.zero, Vector3.one);
                        searchView.AddLabel(friendListg, "laber", string.Empty, Common.getLocaleString("cs_SearchFriendMediator_107_0"), Color.white, new Vector3(0, -60, -1), Vector3.one * 20, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                    }
                    else
                    {
                        // Message(8, 3) carries the typed name; the reply comes back as
                        // sub-command 3.
                        Message msg = new Message(8, 3);
                        msg.writeString(searchName.text);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                    }

                    
                    break;
                default:
                    // Add buttons are named "addfriend_<id>", so s[1] is the target player's id.
                    if (s[0].Equals("addfriend"))
                    {
                        // Stored before the own-id check, so tempg changes even when no request is
                        // sent.
                        tempg = sender;
                        // Adding yourself shows a tip and sends nothing.
                        if (myInfo.Userid == Convert.ToInt32(s[1])) {
                            gameStatus.TipsType = 2;
                            gameStatus.dialogTips = Common.getLocaleString("cs_SearchFriendMediator_226_0");

                            if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                            {
                                Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                                SendNotification("SHOW_TIPS");
                            }
                            else
                                SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                            
                        else { 
                        
                            // Message(8, 1) carries the target id; the reply comes back as
                            // sub-command 1.
                            Message msg = new Message(8, 1);
                            msg.writeInt(Convert.ToInt32(s[1]));
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                        }
                    }
                    break;
            }
        }
    }
}
