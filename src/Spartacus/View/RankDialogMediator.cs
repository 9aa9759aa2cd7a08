/*
 * Builds a scrollable ranking list from byte payloads passed in by notification. When the view is
 * ready, the mediator caches the dialog's list pane and gives it a vertical UIGrid. It also hands
 * a Message to the socket proxy by assigning that proxy's Data. HandleNotification routes each
 * payload by name to processFight or processFightTower. Both parse entries with the shared
 * DataInputStream and pass names, numbers and a count to showTowerRank. showTowerRank adds one row
 * per entry, lays the rows out and then hides the loading overlay. Clicking "closeDialog"
 * unregisters the mediator by its name.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.Net;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.View.Component;
namespace Assets.valdaren.Spartacus.View
{
    //排行榜
    class RankDialogMediator : ValdarenMediator
    {
        public const string MEDIATOR_NAME = "MEDIATOR_RankDialogMediator";
        public const string SHOW_RANKDIALOGMEDIATOR = "SHOW_RANKDIALOGMEDIATOR";
        public const string HIDE_RANKDIALOGMEDIATOR = "HIDE_RANKDIALOGMEDIATOR";
        private GameStatusVO gameStatus;
        /// <summary>
        /// One reader is reused for every payload. Each parser sets the buffer and moves to
        /// position 1 before reading, so a new payload is never read from where the last one
        /// stopped.
        /// </summary>
        private DataInputStream dis = new DataInputStream();
        private RankDialogView rankviw;
        //弹出框
        private GameObject rankDialogg;
        private GameObject panListObj;
        private UIScrollView uidpList;
        private UIGrid uigList;
        private MyInfoVo myInfo;
        private byte[] rank;
        private byte[] fightLevel;
        private string[] nickname;
        private int[] score;

        public RankDialogMediator()
            : base(
            MEDIATOR_NAME,
            new GameObject("arenaView").AddComponent<RankDialogView>(),
            false
            )
        {
        }
        public override System.Collections.Generic.IList<string> ListNotificationInterests()
        {
            List<string> interestNames = new List<string>();
            interestNames.Add(MSG_Define.MSG_HEADER_NAME[10]);
            interestNames.Add(MSG_Define.MSG_HEADER_NAME[26]);
            return interestNames;
        }

        public override void OnRegister()
        {
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            base.OnRegister();
        }
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            rankviw = (ViewComponent as RankDialogView);
            rankDialogg = rankviw.getPane("rankDialog").gameObject;
            panListObj = rankviw.getPane("panList").gameObject;
            uidpList = panListObj.GetComponent<UIScrollView>();
            // The grid is added at runtime rather than found on the pane. Its 70-pixel cell height
            // against 66-pixel rows leaves a 4-pixel gap between entries, and its 431 width
            // matches the row width.
            uigList = panListObj.AddComponent<UIGrid>();
            uigList.cellWidth = 431f;
            uigList.cellHeight = 70f;
            uigList.arrangement = UIGrid.Arrangement.Vertical;
            Message meg = new Message(10, 5);
            meg.writeByte(0);
            Facade.RetrieveProxy("PROXY_SocketProxy").Data = meg;
        }

        /// <summary>
        /// Adds one row per entry under panListObj, named list_0, list_1 and so on, reading name[i]
        /// and level[i] for every i below len. Both arrays therefore need at least len items. Rows
        /// are positioned by the grid call after the loop, not by the zero position passed here.
        /// </summary>
        private void showTowerRank(string[] name, int[] level, byte len)
        {
            for (int i = 0; i < len; i++)
            {
                GameObject obj = rankviw.AddSprite(panListObj, "list_" + i.ToString(), Vector3.zero, Vector3.one);
                rankviw.AddImage(obj, "bg" + i, "newgeneralAtlas", "rect_2", Vector3.zero, new Vector3(431f, 66f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                // The first three rows get their own badges, noicon_0 to noicon_2, and every later
                // row shares noicon_3. Both branches print the one-based rank, so i = 0 shows "1".
                if (i < 3)
                {
                    rankviw.AddImage(obj, "rankicon", "babelAtlas", "noicon_" + i, new Vector3(-175f, 0f, -1f), new Vector3(70f, 55f, 1f), UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    rankviw.AddLabel(obj, "rankNum", string.Empty, (i + 1).ToString("g"), Color.white, new Vector3(-175f, -10f, -2f), Vector3.one * 20, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                }
                else
                {
                    rankviw.AddImage(obj, "rankicon", "babelAtlas", "noicon_3", new Vector3(-175f, 0f, -1f), new Vector3(70f, 55f, 1f), UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    rankviw.AddLabel(obj, "rankNum", string.Empty, (i + 1).ToString("g"), Color.white, new Vector3(-175f, -10f, -2f), Vector3.one * 20, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                }

                // level[i] goes into the playLvNum label under the level caption. processFight
                // passes its score array here, and processFightTower passes the values it read
                // with readNumber.
                rankviw.AddLabel(obj, "playerName", string.Empty, name[i], Color.blue, new Vector3(-135f, 10f, -1f), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Left);
                rankviw.AddLabel(obj, "playLv", string.Empty, Common.getLocaleString("cs_RankDialogMediator_126_0"), Color.white, new Vector3(-135f, -18f, -1f), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Left);
                rankviw.AddLabel(obj, "playLvNum", string.Empty, level[i].ToString("g"), Color.white, new Vector3(-90f, -18f, -1f), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Left);
                rankviw.AddLabel(obj, "fight", string.Empty, Common.getLocaleString("cs_RankDialogMediator_128_0"), Color.yellow, new Vector3(50f, 10f, -1f), Vector3.one * 18, UILabel.Effect.Shadow, UIWidget.Pivot.Left);
                rankviw.AddLabel(obj, "getStars", string.Empty, Common.getLocaleString("cs_RankDialogMediator_129_0"), Color.yellow, new Vector3(50f, -18f, -1f), Vector3.one * 18, UILabel.Effect.Shadow, UIWidget.Pivot.Left);
                // The collider covers the whole 431 by 66 row and reports to eventDispatcher.
                // UIDragScrollView lets a drag that starts on a row scroll the list.
                Unity_Ex.AddBoxCollider(obj, new Vector3(0f, 0f, -1f), new Vector3(431f, 66f, 1f), eventDispatcher);
                obj.AddComponent<UIDragScrollView>();
            }
            // Lays out every row at once after all of them exist, so the overlay is hidden only
            // when the list is complete.
            NGUIFix26To35.SetGridPositon(uidpList, uigList, uigList.transform.localPosition);
            SendNotification(LoadingMediator.HIDE_LOADING);
        }

        private void showGetItemMenu()
        {

        }

        /// <summary>
        /// Payload layout: byte 0 is skipped and byte 1 must be command 5, otherwise the payload is
        /// ignored and the overlay stays. Next comes a one-byte count, then for each entry a rank
        /// byte, a string name, an int score and a level byte. Because the count is a byte, at most
        /// 255 rows are read. A count of 0 builds no rows but still hides the overlay.
        /// </summary>
        public void processFight(byte[] data)
        {
            dis.setBuffer(data);
            dis.setPosition(1);
            byte cmd = dis.readByte();
            if (cmd != 5)
            {
                return;
            }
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
            showTowerRank(nickname, score, len);
        }
        /// <summary>
        /// Uses the same framing as processFight but expects command 7, and each entry is only a
        /// string name followed by a readNumber value. These arrays are locals that shadow the
        /// fields, so the fields keep what processFight last stored.
        /// </summary>
        public void processFightTower(byte[] data)
        {
            dis.setBuffer(data);
            dis.setPosition(1);
            byte cmd = dis.readByte();
            if (cmd != 7)
            {
                return;
            }
            byte len = dis.readByte();
            Debug.Log("len = " + len);
            int[] fightLevel = new int[len];
            string[] nickname = new string[len];
            for (int i = 0; i < len; i++)
            {
                nickname[i] = dis.readString();
                fightLevel[i] = dis.readNumber();
                Debug.Log(nickname[i]);
                Debug.Log("level =" + fightLevel[i]);
            }
            showTowerRank(nickname, fightLevel, len);
        }
        /// <summary>
        /// Cases match on literal names. SHOW_RANKDIALOGMEDIATOR does nothing, and any other name
        /// leaves the switch with no effect.
        /// </summary>
        public override void HandleNotification(PureMVC.Interfaces.INotification notification)
        {


            dis.setBuffer(notification.Body as byte[]);
            dis.setPosition(1);
            switch (notification.Name)
            {

                case "MSG_FIGHTFIELD":
                    processFight(notification.Body as byte[]);
                    break;
                case "MSG_FIGHTINGTOWER":
                    Debug.Log("inTower");
                    processFightTower(notification.Body as byte[]);
                    break;
                case SHOW_RANKDIALOGMEDIATOR:
                    break;
            }
        }
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            switch (sender.name)
            {
                case "closeDialog":
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
            }
        }
    }
}
