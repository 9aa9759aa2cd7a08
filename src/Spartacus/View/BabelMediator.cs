/*
 * Runs the tower-climbing screen. Once the view is ready, it sets up a vertical ranking grid,
 * binds four tip labels and sends message (26,1) to the socket proxy. Replies named
 * "MSG_FIGHTINGTOWER" go to processTower through the shared stream reader. Subtype 1 stores tower
 * progress in GameStatusVO, fills the labels and requests subtype 7. Subtype 7's ranking list is
 * drawn by showTowerRank, which hides the loading indicator raised in OnRegister. Clicks and
 * dialog results lead to a tip, an extra-attempt purchase prompt, the difficulty chooser or the
 * game hall, and most of these paths remove this mediator.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.ui;
using Assets.valdaren.Spartacus.Model.vo;
namespace Assets.valdaren.Spartacus.View
{

    /// <summary>
    /// Mediator that owns a BabelView created in its constructor and is registered under
    /// MEDIATOR_NAME, the name every RemoveMediator call here uses.
    /// </summary>
    class BabelMediator : ValdarenMediator
    {
        #region override methods
        public const string MEDIATOR_NAME = "MEDIATOR_BabelMediator";
        private GameStatusVO gameStatus;
        private BabelView babelView;
        /// <summary>
        /// Slots filled from "tispLabel_0" to "tispLabel_3": [0] is the max tower, [1] is stars,
        /// [2] is the current tower and [3] is the attempt count.
        /// </summary>
        private UILabel[] tipsLabel = new UILabel[4];
        private byte[] statustype = new byte[3];
        private GameObject rankListg;
        private MyInfoVo myInfo;
        UIScrollView rankDraggablePanel;
        UIGrid rankGrid;
        /// <summary>
        /// Read from the subtype 1 reply. Zero lets "babelfight" go straight to the difficulty
        /// chooser. A nonzero value, when the status is 2, triggers the purchase prompt instead.
        /// </summary>
        byte fightnum = 0;
        byte towernum;
        byte statuschange = 0;
        byte status;
        /// <summary>
        /// Reader shared by HandleNotification and processTower. Each of them resets the buffer and
        /// moves to position 1, so no read position carries over between messages.
        /// </summary>
        DataInputStream dis = new DataInputStream();
        int[] babelfightnum = new int[] { 1, 2, 2, 3, 3, 4, 4, 4, 5, 5, 6};
        int fightLv;
        int maxFightLv;
        int getStars;
        int sumStars;
        FSpriteAnimation arrowFsa;
        /// <summary>
        /// Builds a fresh GameObject named "babelView" with a BabelView component and hands it to
        /// the base as this mediator's view.
        /// </summary>
        public BabelMediator()
            : base(MEDIATOR_NAME, new GameObject("babelView").AddComponent<BabelView>(), false)
        {
        }

        public override IList<string> ListNotificationInterests()
        {
            // Of these two interests, HandleNotification only acts on the name
            // "MSG_FIGHTINGTOWER"; any other name is ignored after the reader is reset.
            IList<string> resultList = new List<string>();
            resultList.Add(MSG_Define.MSG_HEADER_NAME[26]);
            resultList.Add("NOTIFICATION_GUIDE_CHANGED");
            return resultList;
        }
        public override void OnRegister()
        {
            // The loading indicator shown here stays up until showTowerRank finishes building the
            // ranking rows.
            this.SendNotification("MEDIATOR_NAME_SHOW_LOADING");
            base.OnRegister();
            // OnRemove and OnInitializeViewCompleted both dereference gameStatus, so they depend
            // on these lookups having run first.
            myInfo = (Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo);
            gameStatus = (Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO);
        }
        public override void OnRemove()
        {
            base.OnRemove();
            // Switches back to the hall music when leaving, but only if music is enabled.
            if (gameStatus.IsMusic == true)
            {
                AudioController.PlayMusic("bg_gamehall");
            }
        }
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
            babelView = ViewComponent as BabelView;
            if (gameStatus.IsMusic == true)
            {
                AudioController.PlayMusic("bg_searchfight");
            }
            rankListg = babelView.getPane("rankList").gameObject;
            rankDraggablePanel = rankListg.GetComponent<UIScrollView>();
            // The grid is added at runtime to the "rankList" pane. Its 430x75 vertical cells hold
            // the 431x70 row backgrounds made in showTowerRank.
            rankGrid = rankListg.AddComponent<UIGrid>();
            rankGrid.cellWidth = 430f;
            rankGrid.cellHeight = 75f;
            rankGrid.arrangement = UIGrid.Arrangement.Vertical;

            for (int i = 0; i < 4; i++)
            {
                tipsLabel[i] = this.babelView.getLabel("tispLabel_" + i);
            }
            // Asks the server for tower status; the reply is handled by case 1 of processTower.
            Message message = new Message(26, 1);
            Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;

            // NPC type 6 also opens the NPC guide popup and sets NewBuildOpen.
            if (gameStatus.NpcType == 6)
            {
                gameStatus.NewBuildOpen = true;
                SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
            }
        }
        public void processTower(byte[] data)
        {
            // Byte 0 is skipped and byte 1 selects the subtype.
            dis.setBuffer(data);
            dis.setPosition(1);
            var type = dis.readByte();
            switch (type)
            {
                case 1:

                    // Field order must match the server: a status byte, six numbers, the
                    // extra-attempt byte and then the fight byte.
                    gameStatus.BabelStaus = dis.readByte();
                    gameStatus.BabelStarNum = dis.readNumber();
                    gameStatus.BabelTowerNum = dis.readNumber();
                    
                    gameStatus.BabelMaxTowerNum = dis.readNumber();
                    gameStatus.BabelGetStarNum = dis.readNumber();
                    gameStatus.BabelGetMaxStarNum = dis.readNumber();
                    gameStatus.BabelGetMaxTowerNum = dis.readNumber();
                    gameStatus.Babelfightaddnum = dis.readByte();
                    Debug.LogError("gameStatus.Babelfightaddnum=" + gameStatus.Babelfightaddnum);
                    fightnum = dis.readByte();
                    // The stored tower number is one more than the server value, so label 2 shows
                    // 5 when the server sent 4.
                    gameStatus.BabelTowerNum++;
                    tipsLabel[0].text = Common.getLocaleString("cs_BabelMediator_90_0") + gameStatus.BabelMaxTowerNum + Common.getLocaleString("cs_BabelMediator_90_1");
                    tipsLabel[1].text = "" + gameStatus.BabelStarNum;
                    tipsLabel[2].text = Common.getLocaleString("cs_BabelMediator_90_0") + gameStatus.BabelTowerNum + Common.getLocaleString("cs_BabelMediator_90_1");
                    // A fightnum of 0 shows "1 次"; any nonzero value shows "0 次".
                    if (fightnum == 0)
                    {
                        tipsLabel[3].text =  "1 次";
                    }
                    else
                    {
                        tipsLabel[3].text = "0 次";
                    }
                    // Requests the ranking only after the status fields are stored, which chains
                    // subtype 1 into subtype 7.
                    Message message = new Message(26,7);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                    break;
                case 7:
                    // The count is a byte, so at most 255 entries. Each entry is a string name, a
                    // byte level, then two numbers: fights and stars.
                    byte len = dis.readByte();
                    string[] playerName = new string[len];
                    var fights = new int[len];
                    var stars = new int[len];
                    byte[] userLevel = new byte[len];
                    for (var i = 0; i < len; i++)
                    {
                        playerName[i] = dis.readString();
                        userLevel[i] = dis.readByte();
                        fights[i] = dis.readNumber();
                        stars[i] = dis.readNumber();
                    }
                    // The fights array is passed into the parameter named level, and it is shown
                    // in the "fight" label.
                    showTowerRank(playerName, fights, len, stars, userLevel);
                    break;
            }
        }

        /// <summary>
        /// Creates one row per entry under rankListg. Rows 0–2 get the icons "noicon_0" to
        /// "noicon_2" and a label offset of -9. Later rows share "noicon_3" with an offset of -3.
        /// The rank shown is i+1, so row 0 reads 1.
        /// </summary>
        void showTowerRank(string[] name, int[] level,byte len,int[] star,byte[] userLevel)
        {
            for (int i = 0; i < len; i++)
            {
                GameObject listg = babelView.AddSprite(rankListg, ("list_" + i), Vector3.zero, Vector3.one * 1);
                babelView.AddImage(listg, "bg", "newgeneralAtlas", "rect_2", new Vector3(0, 0), new Vector3(431, 70, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                if (i < 3)
                {
                    babelView.AddImage(listg, "rankicon", "babelAtlas", "noicon_" + i, new Vector3(-165, 000, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    babelView.AddLabel(listg, "rankNum", "", "" + (i + 1), Color.white, new Vector3(-165f, -9, 0), Vector3.one * 19, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                }
                else
                {
                    babelView.AddImage(listg, "rankicon", "babelAtlas", "noicon_3", new Vector3(-165, 000, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    babelView.AddLabel(listg, "rankNum", "", "" + (i + 1), Color.white, new Vector3(-165f, -3, -1), Vector3.one * 19, UILabel.Effect.Outline, UIWidget.Pivot.Center);

                }
                babelView.AddLabel(listg, "playerName", "", name[i], Color.white, new Vector3(-120, 12, -1), Vector3.one * 17, UILabel.Effect.Shadow, UIWidget.Pivot.Left);
                babelView.AddLabel(listg, "playLv", "", Common.getLocaleString("cs_BabelMediator_136_0") + userLevel[i], Color.white, new Vector3(-120, -16, -1), Vector3.one * 17, UILabel.Effect.Shadow, UIWidget.Pivot.Left);
                babelView.AddLabel(listg, "fight", "", Common.getLocaleString("cs_BabelMediator_137_0") + level[i]  + Common.getLocaleString("cs_BabelMediator_90_1"), Color.yellow, new Vector3(70, 12, -1), Vector3.one * 17, UILabel.Effect.Shadow, UIWidget.Pivot.Left);
                babelView.AddLabel(listg, "getStars", "", Common.getLocaleString("cs_BabelMediator_138_0") + star[i], Color.yellow, new Vector3(70, -16, -1), Vector3.one * 17, UILabel.Effect.Shadow, UIWidget.Pivot.Left);
                // The collider routes clicks to eventDispatcher, and UIDragScrollView lets a drag
                // that starts on a row scroll the panel.
                Unity_Ex.AddBoxCollider(listg, new Vector3(0f, 0, -1f), new Vector3(431, 66, 1), eventDispatcher);
                listg.AddComponent<UIDragScrollView>();
            }
            // Positions the grid only after every row exists, then clears the loading indicator
            // shown in OnRegister.
            rankDraggablePanel.SetGridPositon(rankGrid, new Vector3(-130, 120, -1));
            this.SendNotification("MEDIATOR_NAME_HIDE_LOADING");
        }
        public override void HandleNotification(PureMVC.Interfaces.INotification notification)
        {
            dis.setBuffer(notification.Body as byte[]);
            dis.setPosition(1);
            string s = notification.Name;
            switch (s)
            {
                case "MSG_FIGHTINGTOWER"://爬塔
                    processTower(notification.Body as byte[]);
                    break;
            }
        }
        #endregion
        #region event handler
        //收到dialog结果值时的响应
        public override void OnDialogResult(string result)
        {
            // "fightadd" comes from the purchase prompt in OnClick. With less than 50 gold it
            // opens a shortage dialog whose first button returns "tovip". Otherwise it opens the
            // difficulty chooser and removes this mediator.
            base.OnDialogResult(result);
            switch (result)
            {
                case "fightadd":
                    if (myInfo.Gold < 50)
                    {
                        SendNotification("CMD_PopupMenuCommand"
                        , new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup
                        , typeof(OptionDialogMediator)
                        , OptionDialogMediator.DialogType.YesNo //Dialog模式
                        , this
                        , Common.getLocaleString("cs_SoldierMenuMediator_1344_0")
                        , "您的钻石不足，点击获取更多钻石" 
                        , new string[] { "tovip", "cancel" }));
                    }else
                    {
                        SendNotification("CMD_PopupMenuCommand", typeof(ChooseFightDifMediator));
                        this.Facade.RemoveMediator(MEDIATOR_NAME);
                    }  
                    break;
                case "tovip":
                    // Removes this screen, clears IsVip and opens the VIP view.
                    this.Facade.RemoveMediator(MEDIATOR_NAME);
                    gameStatus.IsVip = false;
                    SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator));
                    break;
            }
            // Runs for every result, including "cancel", so the IsAddFightNumP flag set before the
            // purchase prompt is always cleared once a dialog answers.
            gameStatus.IsAddFightNumP = false;
        }

        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            string[] btnSplit = sender.name.Split(new char[] { '_' });
            switch (sender.name)
            {
                case "babelfight":
                    var _map = new Dictionary<string,string>();
                    // Both click branches log the account name and player level as an analytics
                    // event before acting.
                    _map["游戏账号"] = gameStatus.Username;
                    _map["玩家等级"] = "" + myInfo.Level;
                    Umeng.Analytics.Event("addstatistical82", _map, 1);

                    // Status 0 shows a localized tip. If a tips mediator is already registered, it
                    // is removed and "SHOW_TIPS" is sent instead of opening a new popup.
                    if (gameStatus.BabelStaus==0)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_BabelMediator_172_0");
                        if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                        {
                            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    else if(gameStatus.BabelStaus==2)
                    {
                        // With status 2 and a nonzero fightnum, it asks whether to buy an attempt,
                        // priced from Configration.costValue[30][1]. The answer comes back through
                        // OnDialogResult.
                        if (fightnum > 0)
                        {
                            gameStatus.IsAddFightNumP = true;
                            SendNotification("CMD_PopupMenuCommand"
                            , new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup
                            , typeof(OptionDialogMediator)
                            ,OptionDialogMediator.DialogType.YesNo //Dialog模式
                            , this 
                            ,Common.getLocaleString("cs_MyStatusMediator_150_0")
                            , Common.getLocaleString("cs_BabelMediator_214_0") + Configration.costValue[30][1] + Common.getLocaleString("cs_BabelMediator_214_1") 
                            , new string[] { "fightadd", "cancel" }));
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(ChooseFightDifMediator));
                            this.Facade.RemoveMediator(MEDIATOR_NAME);
                        }
                    }
                    else
                    {
                        // Any status other than 0 or 2 goes straight to the difficulty chooser,
                        // the same as status 2 with fightnum 0.
                        SendNotification("CMD_PopupMenuCommand", typeof(ChooseFightDifMediator));
                        this.Facade.RemoveMediator(MEDIATOR_NAME);
                    }


                    break;
                case "closeBabel":
                    var map = new Dictionary<string, string>();
                    map["游戏账号"] = gameStatus.Username;
                    map["玩家等级"] = "" + myInfo.Level;
                    Umeng.Analytics.Event("addstatistical86", map, 1);
                    // The mediator is removed before the hall is ensured.
                    this.Facade.RemoveMediator(MEDIATOR_NAME);
                    if (!Facade.HasMediator("MEDIATOR_GameHallMediator"))
                    {
                        SendNotification("CMD_PopupMenuCommand", typeof(GameHallMediator));
                    }
                    // If the hall is registered by now, "NOTIFICATION_SOLDIERMENU_CLOSING" is
                    // sent. If it is not, the hall popup is requested again.
                    if (Facade.HasMediator("MEDIATOR_GameHallMediator"))
                    {
                        SendNotification("NOTIFICATION_SOLDIERMENU_CLOSING");
                    }
                    else
                    {
                        SendNotification("CMD_PopupMenuCommand", typeof(GameHallMediator));
                    }
                    break;
            }
        }
        #endregion
    }
}
