/*
 * Runs a three-tab leaderboard window. Each tab or page click sends a request message to the
 * socket proxy, and the byte-array replies that arrive as notifications are parsed and drawn as
 * rows. OnClick sets buttontype (the active tab) and curPag (the zero-based page) before a request
 * goes out, and Init reads buttontype later to pick the header text and the right-hand value
 * column. processFightField and processHall decode replies with the shared dis reader into the
 * rank, nickname and value arrays, then pass them to one of the two Init overloads, which destroys
 * the previous rows and rebuilds them. Init and selectTab use the pane, labels and tab buttons
 * looked up in OnInitializeViewCompleted, so that method must have run before any reply is drawn.
 */
using UnityEngine;
using System.Collections;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using System.Collections.Generic;


namespace Assets.valdaren.Spartacus.View
{
    /// <summary>
    /// Registered under MEDIATOR_NAME, which OnClick also passes to RemoveMediator when the close
    /// button is pressed.
    /// </summary>
    class AllRankMediator : ValdarenMediator
    {
        public const string MEDIATOR_NAME = "MEDIATOR_AllRankMediator";
       
        private GameStatusVO gamestatus;
        private MyInfoVo myInfo;
        AllRankView allrankView;
    
        /// <summary>
        /// The view is a new GameObject named AllRankView with an AllRankView component added,
        /// handed to the base constructor as this mediator's view.
        /// </summary>
        public AllRankMediator() : base(MEDIATOR_NAME, new GameObject("AllRankView").AddComponent<AllRankView>(), false)
        { }

        /// <summary>
        /// Root pane of the view; every rebuilt RankList container is attached under it.
        /// </summary>
        private GameObject allrankg;
        /// <summary>
        /// labcurPag always shows curPag + 1, so page index 0 appears as "1".
        /// </summary>
        UILabel labMessageInfo,labcurPag;
        /// <summary>
        /// Zero-based page index, kept between 0 and 9 by the arrow buttons, sent as the single
        /// byte of each request and reset to 0 whenever a tab is chosen.
        /// </summary>
        int curPag;
        UILabel labinfo,myRank;
        /// <summary>
        /// Container for the rows currently on screen; each redraw destroys it and creates a new
        /// one, so rows from the previous page do not pile up.
        /// </summary>
        GameObject ranklistg;
        /// <summary>
        /// rank and nickname are shared by all three reply types and are overwritten by whichever
        /// reply was parsed last.
        /// </summary>
        byte[] rank;
        byte[] rankInfo;
        byte[] rankLevel;
        /// <summary>
        /// Init reads rankFightScore and rankLevel directly from these fields according to
        /// buttontype, not from its own parameter.
        /// </summary>
        int[] rankFightScore;
        string[] nickname;
        /// <summary>
        /// Filled from fight-field replies; reading each int is what keeps the reader aligned with
        /// the byte that follows it.
        /// </summary>
        int[] score;
        private UIImageButton[] butTab = new UIImageButton[3];
        /// <summary>
        /// Starts at -1, which matches no tab index, so the first selectTab call restyles every
        /// button.
        /// </summary>
        private int selectedTabNum = -1;
        /// <summary>
        /// Six localized names; Init indexes this with value / 5, so values 0 to 29 fall inside the
        /// array.
        /// </summary>
        string[] fightlevel = { Common.getLocaleString("cs_NewArenaRankMediator_63_0"), Common.getLocaleString("cs_NewArenaRankMediator_63_1"), 
                                  Common.getLocaleString("cs_NewArenaRankMediator_63_2"),Common.getLocaleString("cs_NewArenaRankMediator_63_3"),
                                  Common.getLocaleString("cs_NewArenaRankMediator_63_4"),Common.getLocaleString("cs_NewArenaRankMediator_63_5")} ;
                
        /// <summary>
        /// Active tab: 0 sends message (2,26) and shows levels, 1 sends (2,25) and shows fight
        /// scores, 2 sends (10,5) and shows fightlevel names.
        /// </summary>
        byte buttontype = 0;

        /// <summary>
        /// A single reader shared by HandleNotification and both process methods; each of them
        /// replaces its buffer before reading.
        /// </summary>
        DataInputStream dis = new DataInputStream();

        /// <summary>
        /// The loading indicator shown here is hidden again at the end of
        /// OnInitializeViewCompleted, once the first request has been sent.
        /// </summary>
        public override void OnRegister()
        {
            SendNotification("MEDIATOR_NAME_SHOW_LOADING");
            base.OnRegister();
            // myInfo.Nickname is compared with every row name in Init to colour the player's own
            // row yellow.
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            gamestatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
        }
        /// <summary>
        /// Two header names from MSG_Define are registered; HandleNotification then dispatches on
        /// the names MSG_FIGHTFIELD and MSG_HALL.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<string> list = new List<string>();
            list.Add(MSG_Define.MSG_HEADER_NAME[10]);
            list.Add(MSG_Define.MSG_HEADER_NAME[2]);
            return list;
        }
        public override void OnInitializeViewCompleted(ValdarenView ValdarenView)
        {
            base.OnInitializeViewCompleted(ValdarenView);
            // Caches the view and the widgets Init and OnClick write to; looking them up again on
            // every redraw is avoided this way.
            allrankView = ViewComponent as AllRankView;
            allrankg = allrankView.getPane("AllRankView").gameObject;
            labcurPag = allrankView.getLabel("curPag");
            labinfo = allrankView.getLabel("labArenaLevel");
         
            // curPag is still 0 at this point, so the label starts at "1".
            labcurPag.text = "" + (curPag + 1);
            for (int i = 0; i < 3; i++)
            {
                // The three tab buttons are found by name, Button_0 to Button_2, the same names
                // OnClick switches on.
                butTab[i] = allrankView.getImageButton("Button_" + i);
            }
            // Tab 0 is styled as selected, and the default buttontype of 0 matches it, so the
            // request below is the tab 0 request for page 0.
            selectTab(0);
            // The same message Button_0 sends, with page byte 0; it is handed over by setting the
            // socket proxy's Data.
            Message rook = new Message(2, 26);
            rook.writeByte(0);
            Facade.RetrieveProxy("PROXY_SocketProxy").Data = rook;

            SendNotification("MEDIATOR_NAME_HIDE_LOADING");
        }
        /// <summary>
        /// Styles the button at index as pressed and the other two as normal; any index outside 0
        /// to 2 leaves all three in the normal style.
        /// </summary>
        private void selectTab(int index)
        {
            if (selectedTabNum != index)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (i == index)
                    {
                        butTab[i].normalSprite = "voltagepressbutton";
                        butTab[i].pressedSprite = "voltagepressbutton";
                        butTab[i].hoverSprite = "voltagepressbutton";
                        butTab[i].disabledSprite = "voltagepressbutton";
                        UISprite sp = butTab[i].gameObject.GetComponentInChildren<UISprite>();
                        sp.spriteName = "voltagepressbutton";
                        UILabel lb = butTab[i].gameObject.GetComponentInChildren<UILabel>();
                        lb.color = new Color32(255, 255, 255, 255);
                        // Disabling the selected tab keeps it from being pressed again while it is
                        // active, so the same request is not resent.
                        butTab[i].isEnabled = false;

                    }
                    else
                    {
                        butTab[i].normalSprite = "voltagebutton";
                        butTab[i].pressedSprite = "voltagebutton";
                        butTab[i].hoverSprite = "voltagebutton";
                        butTab[i].disabledSprite = "voltagebutton";

                        UISprite sp = butTab[i].gameObject.GetComponentInChildren<UISprite>();
                        sp.spriteName = "voltagebutton";
                        UILabel lb = butTab[i].gameObject.GetComponentInChildren<UILabel>();
                        // Unselected tabs get a grey label (170,170,170) and stay clickable.
                        lb.color = new Color32(170, 170, 170, 255);
                        butTab[i].isEnabled = true;
                    }

                }
            }
        }
        /// <summary>
        /// 竞技场和等级
        /// </summary>
        /// <param name="rank">rank排名</param>
        /// <param name="name">name名字</param>
        /// <param name="rankInfo">rankInfo信息</param>
        /// <param name="len">len数目</param>
        private void Init(byte[] rank, string[] name, byte[] rankInfo, byte len)
        {
            // The header text follows buttontype: 0 and 1 each have their own string, and any
            // other value falls to the third.
            if (buttontype == 0)
    
                labinfo.text = Common.getLocaleString("cs_AllRankMediator_94_0");
            else if (buttontype == 1)
                labinfo.text = Common.getLocaleString("cs_AllRankMediator_97_0");
            else
                labinfo.text = Common.getLocaleString("cs_AllRankMediator_100_0");
            // Removing the old container first means a page switch replaces the rows instead of
            // adding to them.
            if (ranklistg != null) { GameObject.Destroy(ranklistg); }
            ranklistg = allrankView.AddSprite(allrankg, "RankList", Vector3.zero, Vector3.one);
            for (int i = 0; i < len; i++)
            {
                // A plain string comparison with the player's nickname; a match makes the rank,
                // name and value labels yellow.
                bool isMe = myInfo.Nickname == name[i] ? true : false;
                // Rows are spaced 30 units apart from y = 120 down, so row 0 sits at 120 and row 9
                // at -150; the name uses two hex digits, so row 10 is Rank_0a.
                GameObject ranksg = allrankView.AddSprite(ranklistg, "Rank_" + i.ToString("x2"), new Vector3(0f, 120f - i * 30, -1f), Vector3.one);

                allrankView.AddImage(ranksg, "ImgLine", "newgeneralAtlas", "generalline_1", new Vector3(10f, 10f, -1f),
                    new Vector3(700, 3, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);


                // Ranks below 4 get an icon instead of a number, named by rank minus one, e.g.
                // rank 2 uses noicon_1.
                if (rank[i] < 4)
                {
                    allrankView.AddImage(ranksg, "noicon_" + (rank[i] - 1), "newgeneralAtlas", "noicon_" + (rank[i] - 1), new Vector3(-250, -5, -1), new Vector3(36, 26, 1));
                }
                else
                {
                    allrankView.AddLabel(ranksg, "LabRank", string.Empty, "" + rank[i],
                                 isMe == true ? Color.yellow : Color.white, new Vector3(-250, -8, -1), Vector3.one * 18f,
                                 UILabel.Effect.Outline);
                }

                allrankView.AddLabel(ranksg, "LabPalyerName", string.Empty, name[i],
                        isMe == true ? Color.yellow : Color.white, new Vector3(0, -8, -1), Vector3.one * 18f,
                       UILabel.Effect.Outline);

                // The value column depends on buttontype, so the rankInfo parameter is only read
                // for tab 2; tabs 1 and 0 read rankFightScore and rankLevel.
                if (buttontype == 2)
                {
                    // Each value picks a name by value / 5 and appends value % 5 + 1, e.g. 7 gives
                    // fightlevel[1] followed by 3, and 29 gives fightlevel[5] followed by 5.
                    allrankView.AddLabel(ranksg, "LabInfo", string.Empty, fightlevel[rankInfo[i] / 5] + (rankInfo[i] % 5 + 1),
                                 isMe == true ? Color.yellow : Color.white, new Vector3(250, -8, -1), Vector3.one * 18f,
                                 UILabel.Effect.Outline);
                }
                else if (buttontype == 1)
                {
                    allrankView.AddLabel(ranksg, "LabInfo", string.Empty, "" + rankFightScore[i],
                               isMe == true ? Color.yellow : Color.white, new Vector3(250, -8, -1), Vector3.one * 18f,
                               UILabel.Effect.Outline);
                }
                else if (buttontype == 0)
                {
                    allrankView.AddLabel(ranksg, "LabInfo", string.Empty, "" + rankLevel[i],
                              isMe == true ? Color.yellow : Color.white, new Vector3(250, -8, -1), Vector3.one * 18f,
                              UILabel.Effect.Outline);
                }
            }
        }
        /// <summary>
        /// 战斗力
        /// </summary>
        /// <param name="rank">rank排名</param>
        /// <param name="name">name名字</param>
        /// <param name="rankInfo">rankInfo信息</param>
        /// <param name="len">len数目</param>
        private void Init(byte[] rank, string[] name, int[] rankInfo, byte len)
        {
            // Same layout as the byte overload; the only difference is the int type of rankInfo,
            // and processHall reaches this overload with fight scores.
            if (buttontype == 0)
    
                labinfo.text = Common.getLocaleString("cs_AllRankMediator_94_0");
            else if (buttontype == 1)
                labinfo.text = Common.getLocaleString("cs_AllRankMediator_97_0");
            else
                labinfo.text = Common.getLocaleString("cs_AllRankMediator_100_0");
            if (ranklistg != null) { GameObject.Destroy(ranklistg); }
            ranklistg = allrankView.AddSprite(allrankg, "RankList", Vector3.zero, Vector3.one);
            for (int i = 0; i < len; i++)
            {
                bool isMe = myInfo.Nickname == name[i] ? true : false;
                GameObject ranksg = allrankView.AddSprite(ranklistg, "Rank_" + i.ToString("x2"), new Vector3(0f, 120f - i * 30, -1f), Vector3.one);

                allrankView.AddImage(ranksg, "ImgLine", "newgeneralAtlas", "generalline_1", new Vector3(10f, 10f, -1f),
                    new Vector3(700, 3, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);


                if (rank[i] < 4)
                {
                    allrankView.AddImage(ranksg, "noicon_" + (rank[i] - 1), "newgeneralAtlas", "noicon_" + (rank[i] - 1), new Vector3(-250, -5, -1), new Vector3(36, 26, 1));
                }
                else
                {
                    allrankView.AddLabel(ranksg, "LabRank", string.Empty, "" + rank[i],
                                 isMe == true ? Color.yellow : Color.white, new Vector3(-250, -8, -1), Vector3.one * 18f,
                                 UILabel.Effect.Outline);
                }

                allrankView.AddLabel(ranksg, "LabPalyerName", string.Empty, name[i],
                        isMe == true ? Color.yellow : Color.white, new Vector3(0, -8, -1), Vector3.one * 18f,
                       UILabel.Effect.Outline);

                if (buttontype == 2)
                {
                    // For tab 2 an int value is split the same way, e.g. 12 gives fightlevel[2]
                    // followed by 3.
                    allrankView.AddLabel(ranksg, "LabInfo", string.Empty, fightlevel[rankInfo[i] / 5] + (rankInfo[i] % 5 + 1),
                                 isMe == true ? Color.yellow : Color.white, new Vector3(250, -8, -1), Vector3.one * 18f,
                                 UILabel.Effect.Outline);
                }
                else if (buttontype == 1)
                {
                    allrankView.AddLabel(ranksg, "LabInfo", string.Empty, "" + rankFightScore[i],
                               isMe == true ? Color.yellow : Color.white, new Vector3(250, -8, -1), Vector3.one * 18f,
                               UILabel.Effect.Outline);
                }
                else if (buttontype == 0)
                {
                    allrankView.AddLabel(ranksg, "LabInfo", string.Empty, "" + rankLevel[i],
                              isMe == true ? Color.yellow : Color.white, new Vector3(250, -8, -1), Vector3.one * 18f,
                              UILabel.Effect.Outline);
                }
            }
        }

        /// <summary>
        /// A reply is one skipped byte, a sub-type byte, then for sub-type 5 a count byte and that
        /// many entries of rank byte, nickname string, score int and info byte.
        /// </summary>
        private void processFightField(byte[] data)
        {
            dis.setBuffer(data);
            // Byte 0 is skipped; reading starts at the sub-type byte at position 1.
            dis.setPosition(1);
            switch (dis.readByte())
            {
                case 5:
                    {
                        // The count is one byte, so a page holds at most 255 entries.
                        byte len = dis.readByte();
                        rank = new byte[len];
                        nickname = new string[len];
                        score = new int[len];
                        rankInfo = new byte[len];
                        for (int i = 0; i < len; i++)
                        {
                            rank[i] = dis.readByte();
                            nickname[i] = dis.readString();
                            score[i] = dis.readInt();
                            rankInfo[i] = dis.readByte();
                        }
                        // An empty reply still rebuilds the container, with only a yellow "no
                        // rank" label in it, so the rows of an earlier page do not stay on screen.
                        if(len>=1)
                            Init(rank, nickname, rankInfo, len);
                        else
                        {
                            if (ranklistg != null) { GameObject.Destroy(ranklistg); }
                            ranklistg = allrankView.AddSprite(allrankg, "RankList", Vector3.zero, Vector3.one);
                            allrankView.AddLabel(ranklistg, "NoRank", string.Empty, Common.getLocaleString("cs_AllRankMediator_179_0"),
                                Color.yellow, new Vector3(0f, 0, -1f), Vector3.one * 18f, UILabel.Effect.Outline); 
                        }
                        break;
                    }

            }

        }
        /// <summary>
        /// Sub-type 25 entries are rank byte, nickname string and fight score int; sub-type 26
        /// entries are rank byte, nickname string and level byte.
        /// </summary>
        private void processHall(byte[] data)
        {
            dis.setBuffer(data);
            dis.setPosition(1);
            switch (dis.readByte())
            {
                case 25:
                    {
                        byte len = dis.readByte();
                        rank = new byte[len];
                        nickname = new string[len];
                        rankFightScore = new int[len];
                        for (int i = 0; i < len; i++)
                        {
                            rank[i] = dis.readByte();
                            nickname[i] = dis.readString();
                            rankFightScore[i] = dis.readInt();
                        }
                        // When the count is 0, Init is not called, so the previously drawn rows
                        // stay visible, unlike the empty-reply message in processFightField.
                        if (len >= 1)
                            Init(rank, nickname, rankFightScore, len);
                        break;
                    }
                case 26:
                    {
                        byte len = dis.readByte();
                        rank = new byte[len];
                        nickname = new string[len];
                        rankLevel = new byte[len];
                        for (int i = 0; i < len; i++)
                        {
                            rank[i] = dis.readByte();
                            nickname[i] = dis.readString();
                            rankLevel[i] = dis.readByte();
                        }
                        // The byte overload of Init is chosen here because rankLevel is a byte
                        // array.
                        if (len >= 1)
                            Init(rank, nickname, rankLevel, len);
                        break;
                    }

            }

        }

        /// <summary>
        /// Both reply handlers receive the notification body as a byte array and parse it from
        /// position 1.
        /// </summary>
        public override void HandleNotification(PureMVC.Interfaces.INotification notification)
        {

            // The process methods set the buffer and position again themselves, so their parsing
            // starts at byte 1 whatever the base handler reads.
            dis.setBuffer(notification.Body as byte[]);
            dis.setPosition(1);
            base.HandleNotification(notification);
            switch (notification.Name)
            {
                case "MSG_FIGHTFIELD":
                    processFightField(notification.Body as byte[]);
                    break;
                case "MSG_HALL":
                    processHall(notification.Body as byte[]);
                    break;

            }

        }
        /// <summary>
        /// Tab buttons reset the page and request its first page; the arrow buttons move curPag and
        /// request the new page of the current tab.
        /// </summary>
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            switch (sender.name)
            {
                case "closeButton":
                    // Removing the mediator by its registered name closes the window.
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
                case "Button_0":
                    // buttontype is set before the request goes out, so when the reply arrives
                    // Init picks the header and value column for this tab.
                    buttontype = 0;
                    curPag = 0;
                    labcurPag.text = "" + (curPag + 1);
                    selectTab(0);
                     Message messagejingji = new Message(2, 26);
                    messagejingji.writeByte(0);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = messagejingji;
                    break;
                case "Button_1":
                    buttontype = 1;
                    curPag = 0;
                    labcurPag.text = "" + (curPag + 1);
                    selectTab(1);

                    // Tab 1 asks for fight-score rankings, which processHall parses under sub-type
                    // 25.
                    Message messageshili = new Message(2, 25);
                    messageshili.writeByte(0);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = messageshili;
                    break;
                case "Button_2":
                    buttontype = 2;
                    curPag = 0;
                    labcurPag.text = "" + (curPag + 1);
                    selectTab(2);

                    // Tab 2 uses message (10,5), whose reply processFightField parses under
                    // sub-type 5.
                    Message messagedengji = new Message(10, 5);
                    messagedengji.writeByte(0);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = messagedengji;
                    break;
                case "leftbutton":
                    // At page 0 the left arrow does nothing; otherwise the label is updated right
                    // away, before the reply arrives.
                    if (curPag > 0)
                    {
                        curPag--;
                        labcurPag.text = "" + (curPag + 1);
                        switch (buttontype)
                        {
                            case 0:
                                {
                                  Message rook = new Message(2, 26);
                                    // The new page index is the message's only payload byte, e.g.
                                    // moving back from page label 3 sends 1.
                                    rook.writeByte(curPag);
                                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = rook;
                                    break;
                                }
                            case 1:
                                {
                                    Message knight = new Message(2, 25);
                                    knight.writeByte(curPag);
                                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = knight;
                                    break;
                                }
                            case 2:
                                {
                                    Message knight = new Message(10, 5);
                                    knight.writeByte(curPag);
                                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = knight;
                                    break;
                                }
                        }

                    }
                    break;
                case "rightbutton":
                    // curPag tops out at 9, so the highest page shown is 10, and from there the
                    // right arrow does nothing.
                    if (curPag < 9)//每个排行榜最多到第十页
                    {
                        curPag++;
                        labcurPag.text = "" + (curPag + 1);
                        switch (buttontype)
                        {
                            case 0:
                                {
                                    Message rook = new Message(2, 26);
                                    // The request matches the active tab, the same message the tab
                                    // button sends, but with the new page byte.
                                    rook.writeByte(curPag);
                                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = rook;
                                    break;
                                }
                            case 1:
                                {
                                    Message knight = new Message(2, 25);
                                    knight.writeByte(curPag);
                                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = knight;
                                    break;
                                }
                            case 2:
                                {
                                    Message knight = new Message(10, 5);
                                    knight.writeByte(curPag);
                                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = knight;
                                    break;
                                }
                        }

                    }
                    break;
                default:
                    break;

            }

        }
    }
}
