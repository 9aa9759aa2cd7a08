/*
 * Shows the arena ranking as pages of up to ten rows each, using the shared game-status and
 * player-info values fetched in OnRegister. Once the view is ready, it draws the player's own rank
 * and requests page 0 by sending a type 10, sub-type 5 message carrying the page byte. Replies
 * reach processFight through HandleNotification, and a non-empty page is rebuilt by Init. The left
 * and right buttons move curPag within 0–9 and remember the previous page in tempcurPag, which is
 * restored if the server returns an empty page. Show and hide notifications toggle the whole view.
 */
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.ui;
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.IO;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.Model;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.framework.Net;

namespace Assets.valdaren.Spartacus.View
{
    class NewArenaRankMediator : ValdarenMediator
    {
        public const string MEDIATOR_NAME = "MEDIATOR_NewArenaRankMediator";
        //显示竞技场排行界面
        public const string SHOW_NEWARENARANKMEDIATOR = "SHOW_NEWARENARANKMEDIATOR";
        //隐藏竞技场排行界界面
        public const string HIDE_NEWARENARANKMEDIATOR = "HIDE_NEWARENARANKMEDIATOR";

        GameStatusVO gamestatus;

        private MyInfoVo myInfo;
        private NewArenaRankView newArenaRankView;

        private GameObject newArenaRank;
        private UILabel labMessageInfo;
        private UILabel labcurPag;
        private GameObject ranklistg;

        private string[] fightlevel = new string[] { Common.getLocaleString("cs_NewArenaRankMediator_63_0"),
                                                     Common.getLocaleString("cs_NewArenaRankMediator_63_1"),
                                                     Common.getLocaleString("cs_NewArenaRankMediator_63_2"),
                                                     Common.getLocaleString("cs_NewArenaRankMediator_63_3"),

                                                     Common.getLocaleString("cs_NewArenaRankMediator_63_4"),
                                                     Common.getLocaleString("cs_NewArenaRankMediator_63_5")};
        DataInputStream dis = new DataInputStream();

        /// <summary>
        /// Parallel arrays for the last decoded page, where index i describes the same ranking row
        /// in each array.
        /// </summary>
        byte[] rank;
        byte[] fightLevel;
        string[] nickname;
        int[] score;
        /// <summary>
        /// Zero-based page number, limited to 0–9 by the arrow buttons and shown as curPag + 1.
        /// </summary>
        int curPag;
        /// <summary>
        /// Page in effect before the last arrow click, restored by processFight when the requested
        /// page comes back empty.
        /// </summary>
        int tempcurPag;
        public NewArenaRankMediator()
            : base(MEDIATOR_NAME, new GameObject("NewArenaRankView").AddComponent<NewArenaRankView>())
        {

        }

        public override void OnRegister()
        {
            SendNotification("MEDIATOR_NAME_SHOW_LOADING");

            base.OnRegister();
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            gamestatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
        }

        public override IList<string> ListNotificationInterests()
        {
            IList<string> list = new List<string>();
            list.Add(MSG_Define.MSG_HEADER_NAME[10]);
            list.Add(MSG_Define.MSG_HEADER_NAME[26]);


            return list;
        }

        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);

            newArenaRankView = ViewComponent as NewArenaRankView;

            newArenaRank = newArenaRankView.getPane("RankView").gameObject;

            labcurPag = newArenaRankView.getLabel("curPag");
            // The page label starts at "1", because curPag is 0 until an arrow is clicked.
            labcurPag.text = "" + (curPag + 1);

            newArenaRankView.AddImage(newArenaRank, "ImgLine", "newgeneralAtlas", "generalline_1", new Vector3(0, -170, -1), new Vector3(700, 5, 1), UISprite.Type.Sliced);
            // The player's own rank is taken from the FightRank value stored by the arena screen's
            // status reply.
            newArenaRankView.AddLabel(newArenaRank, "myRank", "", Common.getLocaleString("cs_NewArenaRankMediator_57_0") + gamestatus.FightRank, Color.yellow, new Vector3(-320, -195, -1), Vector3.one * 20, UILabel.Effect.Outline, UIWidget.Pivot.Left);



            // Requests ranking page 0; the trailing byte is the page number, as in the
            // arrow-button requests.
            Message message = new Message(10, 5);
            message.writeByte(0x00);

            Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;

            SendNotification("MEDIATOR_NAME_HIDE_LOADING");


        }




        /// <summary>
        /// Rebuilds the row list. The previous "RankList" container is destroyed first so old rows
        /// do not remain under new ones. Only the first len entries of each array are read.
        /// </summary>
        private void Init(byte[] rank, string[] name, byte[] level, int[] score, byte len)
        {

            if (ranklistg != null)
            {

                GameObject.Destroy(ranklistg);
            }

            ranklistg = newArenaRankView.AddSprite(newArenaRank, "RankList", Vector3.zero, Vector3.one);
            for (int i = 0; i < len; i++)
            {

                // Rows are spaced 30 units downward from y = 120, so row 3 sits at y = 30. Names
                // use the two-digit hex index, so row 10 is "Rank_0a".
                GameObject RankSprite = newArenaRankView.AddSprite(ranklistg, "Rank_" + i.ToString("x2"), new Vector3(0, 120 - i * 30, -1), Vector3.one);

                newArenaRankView.AddImage(RankSprite, "ImgLine", "newgeneralAtlas", "generalline_1", new Vector3(10, 10, -1), new Vector3(700, 3, 1), UISprite.Type.Sliced);

                // Ranks below 4 get an image whose name is built from the row index i instead of a
                // numeric label.
                if (rank[i] < 4)
                {
                    newArenaRankView.AddImage(RankSprite, "noicon_" + i, "newgeneralAtlas", "noicon_" + i, new Vector3(-300, -5, -1), new Vector3(36, 26, 1), UISprite.Type.Simple);
                }
                else
                {
                    newArenaRankView.AddLabel(RankSprite, "LabRank", "", "" + rank[i], Color.white, new Vector3(-300, -8, -1), Vector3.one * 18, UILabel.Effect.Outline,UIWidget.Pivot.Center);
                }
                newArenaRankView.AddImage(RankSprite, "ImgLine", "newgeneralAtlas", "generalline_1", new Vector3(10, 10, -1), new Vector3(700, 3, 1), UISprite.Type.Sliced);
                newArenaRankView.AddLabel(RankSprite, "LabPalyerName", "", name[i], Color.white, new Vector3(-120, -8, -1), Vector3.one * 18, UILabel.Effect.Outline, UIWidget.Pivot.Center);

                // Level text is the tier name at level / 5 followed by level % 5 + 1. For example,
                // level 12 shows fightlevel[2] followed by "3".
                newArenaRankView.AddLabel(RankSprite, "LabArenaLevel", "", fightlevel[level[i] / 5] + (level[i] % 5 + 1), Color.white, new Vector3(120, -8, -1), Vector3.one * 18, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                newArenaRankView.AddLabel(RankSprite, "LabCombat", "", "" + score[i], Color.white, new Vector3(300, -8, -1), Vector3.one * 18, UILabel.Effect.Outline, UIWidget.Pivot.Center);

            }
        }



        /// <summary>
        /// Decodes sub-type 5: a count byte, then for each entry a byte rank, a string nickname, an
        /// int score and a byte level. Other sub-types are ignored. The arrays are replaced even
        /// when the count is 0.
        /// </summary>
        public void processFight(byte[] data)
        {
            dis.setBuffer(data);
            dis.setPosition(1);
            byte type = dis.readByte();
            switch (type)
            {
                case 5:
                    byte len = dis.readByte();
                    rank = new byte[len];
                    nickname = new string[len];
                    score = new int[len];
                    fightLevel = new byte[len];

                    for (int i = 0; i < len; i++)
                    {
                        rank[i] = dis.readByte();
                        nickname[i] = dis.readString();
                        score[i] = dis.readInt();
                        fightLevel[i] = dis.readByte();
                        Debug.Log(" rank[" + i + "] =" + rank[i]);
                        Debug.Log(" nickname[" + i + "] =" + nickname[i]);
                        Debug.Log(" score[" + i + "] =" + score[i]);
                        Debug.Log(" fightLevel[" + i + "] =" + fightLevel[i]);
                    }

                    // A non-empty page redraws the rows and the page label. An empty page restores
                    // the previous page number and leaves the old rows and label on screen.
                    if (len >= 1)
                    {
                        Init(rank, nickname, fightLevel, score, len);
                        labcurPag.text = "" + (curPag + 1);
                    }
                    else
                    {
                        curPag = tempcurPag;
                    }
                    break;

                
            }
        }

        public override void HandleNotification(INotification notification)
        {
            dis.setBuffer(notification.Body as byte[]);
            dis.setPosition(1);
            base.HandleNotification(notification);
            switch (notification.Name)
            {
                case "MSG_FIGHTFIELD":
                    processFight(notification.Body as byte[]);
                    break;
                // These two cases show or hide the whole ranking view without removing the
                // mediator.
                case SHOW_NEWARENARANKMEDIATOR:
                    newArenaRankView.gameObject.SetActive(true);
                    break;
                case HIDE_NEWARENARANKMEDIATOR:
                    newArenaRankView.gameObject.SetActive(false);
                    break;
                default:
                    break;


            }
        }





        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            string[] buts = sender.name.Split('_');
            switch (sender.name)
            {
                // Closing logs an analytics event with the account and level, then removes this
                // mediator.
                case "closeButton":
                    Dictionary<string, string> mypara = new Dictionary<string, string>();
                    mypara["游戏账号"] = gamestatus.Username;
                    mypara["玩家等级"] = myInfo.Level + "";

                    Umeng.Analytics.Event("addstatistical72", mypara, 1);
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;



                // Moving left is only possible above page 0. The current page is saved in
                // tempcurPag before decrementing, so an empty reply can undo the move, and then
                // the new page is requested.
                case "leftbutton":
                    if (curPag > 0)
                    {
                        tempcurPag = curPag;
                        curPag--;
                        Message msgLeft = new Message(10, 5);
                        msgLeft.writeByte(curPag);

                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = msgLeft;
                        Dictionary<string, string> mypara1 = new Dictionary<string, string>();
                        mypara1["游戏账号"] = gamestatus.Username;
                        mypara1["玩家等级"] = myInfo.Level + "";

                        Umeng.Analytics.Event("addstatistical71", mypara1, 1);
                    }
                    break;
                case "rightbutton":
                    // Moving right stops at page 9, so at most ten pages can be requested. As with
                    // the left button, the page label changes only when the reply contains rows.
                    if (curPag < 9)
                    {
                        tempcurPag = curPag;
                        curPag++;
                        Message msgRight = new Message(10, 5);
                        msgRight.writeByte(curPag);

                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = msgRight;
                        Dictionary<string, string> mypara1 = new Dictionary<string, string>();
                        mypara1["游戏账号"] = gamestatus.Username;
                        mypara1["玩家等级"] = myInfo.Level + "";

                        Umeng.Analytics.Event("addstatistical71", mypara1, 1);
                    }
                   
                    break;
                default:
                    break;

            }

        }





    }
}
