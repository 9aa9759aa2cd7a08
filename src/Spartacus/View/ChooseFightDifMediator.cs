/*
 * Runs the tower difficulty screen: it shows star counts and floor info from the shared game
 * status, sends the chosen difficulty to the server, and handles the server's reply. OnRegister
 * loads gameStatus and myInfo from proxies. OnInitializeViewCompleted then fills the labels, draws
 * the floor number as digit sprites, and may open a follow-up popup right away based on
 * BabelStaus. A "fight_N" click locks the screen's buttons and sends a fight request. processTower
 * decodes the reply: on success it starts the battle and removes this mediator; on failure it
 * unlocks the buttons and shows the server's tip text.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.Net;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.util;

namespace Assets.valdaren.Spartacus.View
{
    internal class ChooseFightDifMediator : ValdarenMediator {
        public const string MEDIATOR_NAME = "MEDIATOR_ChooseFightDifMediator";
        /// <summary>
        /// Receiving this notification opens the fight result popup and then removes this mediator.
        /// </summary>
        public const string FIGHT_CHOOSEFIGHTDIFMEDIATOR = "FIGHT_CHOOSEFIGHTDIFMEDIATOR";
        /// <summary>
        /// ChooseUpMediator sends this after spending stars; here it only rewrites the two star
        /// labels from gameStatus.
        /// </summary>
        public const string STARCHANGE = "STARCHANGE";
        private int max, sum, get, flv;
        private GameStatusVO gameStatus;
        private ChooseFightDifView chooseFightDifView;
        private GameObject chooseFightg, chooseInfog;
        private bool isLeaving = false;
        private MyInfoVo myInfo;
        private byte[] mode = new byte[3];

        private UILabel[] labInfo = new UILabel[4];
        /// <summary>
        /// One reader serves every incoming message; each handler resets its buffer and position,
        /// so no read position carries over between messages.
        /// </summary>
        private DataInputStream dis = new DataInputStream();
        /// <summary>
        /// The base constructor gets a newly created GameObject that carries the view component
        /// this mediator drives.
        /// </summary>
        public ChooseFightDifMediator()
            : base(MEDIATOR_NAME, new GameObject("ChooseFightDifView").AddComponent<ChooseFightDifView>(), false)
        {
           
        }
        public override IList<string> ListNotificationInterests()
        {
            List<string> notifaction = new List<string>();
            notifaction.Add(FIGHT_CHOOSEFIGHTDIFMEDIATOR);
            notifaction.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_FIGHTINGTOWER]);
            notifaction.Add("NOTIFICATION_GUIDE_CHANGED");
            notifaction.Add(STARCHANGE);
            return notifaction;
        }
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);

            // The pane lookup feeds the collider lock in OnClick and the unlock in processTower;
            // chooseInfog is the parent the floor-number digit images are added to.
            chooseFightDifView = ViewComponent as ChooseFightDifView;
            chooseFightg = chooseFightDifView.getPane("ChooseFightDif").gameObject;
            chooseInfog = chooseFightDifView.getSprite("chooseInfo");
            for (int i = 0; i < labInfo.Length; i++)
            {
                labInfo[i] = chooseFightDifView.getLabel("showLabel_" + i);
            }
            // gameStatus is only assigned in OnRegister, so registration must run before the view
            // finishes initializing, or these reads throw a NullReferenceException.
            labInfo[0].text = "" + gameStatus.BabelGetStarNum;
            labInfo[1].text = "" + gameStatus.BabelStarNum;
            if ((5 - gameStatus.BabelTowerNum % 5) == 0)
            {
                labInfo[2].text = Common.getLocaleString("cs_ChooseFightDifMediator_65_0");
            }
            else
            {
                // Counts down within each block of five floors: floor 7 gives 5 - 6 % 5 = 4, floor
                // 5 gives 1, floor 6 gives 5.
                labInfo[2].text = Common.getLocaleString("cs_ChooseFightDifMediator_67_0") + (5 - (gameStatus.BabelTowerNum - 1) % 5).ToString() + Common.getLocaleString("cs_ChooseFightDifMediator_67_1");
            }
            labInfo[3].text = Common.getLocaleString("cs_ChooseFightDifMediator_69_0") + gameStatus.BabelMaxTowerNum + Common.getLocaleString("cs_ChooseFightDifMediator_69_1");
            // setLevelImg adds the floor number as sprites once per view initialization.
            this.setLevelImg();
           
            // A status of 2 or 3 opens the ChooseUp popup on top of this screen, and 4 or 5 opens
            // the fight result popup; any other value leaves only this screen.
            if (gameStatus.BabelStaus == 2 || gameStatus.BabelStaus == 3)
            {
                SendNotification("CMD_PopupMenuCommand", typeof(ChooseUpMediator));
            }
            else if (gameStatus.BabelStaus == 4)
            {
                SendNotification("CMD_PopupMenuCommand", typeof(FightResultMediator));
            }
            else if (gameStatus.BabelStaus == 5)
            {
                SendNotification("CMD_PopupMenuCommand", typeof(FightResultMediator));
            }
            
        }

        /// <summary>
        /// Builds the floor number from one sprite per digit named "babelnum_" plus the digit, with
        /// x offsets chosen so one, two or three digits sit near the same center. Values of 1000 or
        /// more add no image.
        /// </summary>
        private void setLevelImg() {
            if (gameStatus.BabelTowerNum < 10) {
                chooseFightDifView.AddImage(chooseInfog, "levelimg_0", "babelAtlas", "babelnum_" + gameStatus.BabelTowerNum, new Vector3(2, 130, -1), Vector3.one);
            }
            else if (gameStatus.BabelTowerNum > 9 && gameStatus.BabelTowerNum < 100) {
                chooseFightDifView.AddImage(chooseInfog, "levelimg_0", "babelAtlas", "babelnum_" + gameStatus.BabelTowerNum / 10, new Vector3(-11, 130, -1), Vector3.one);
                chooseFightDifView.AddImage(chooseInfog, "levelimg_1", "babelAtlas", "babelnum_" + gameStatus.BabelTowerNum % 10, new Vector3(14, 130, -1), Vector3.one);
            }
            else if (gameStatus.BabelTowerNum > 99 && gameStatus.BabelTowerNum < 1000) {
                // For floor 123 this places digits 1, 2 and 3 at x = -20, 2 and 24.
                chooseFightDifView.AddImage(chooseInfog, "levelimg_0", "babelAtlas", "babelnum_" + gameStatus.BabelTowerNum / 100, new Vector3(-20, 130, -1), Vector3.one);
                chooseFightDifView.AddImage(chooseInfog, "levelimg_1", "babelAtlas", "babelnum_" + gameStatus.BabelTowerNum / 10 % 10, new Vector3(2, 130, -1), Vector3.one);
                chooseFightDifView.AddImage(chooseInfog, "levelimg_2", "babelAtlas", "babelnum_" + gameStatus.BabelTowerNum % 10, new Vector3(24, 130, -1), Vector3.one);
            }
        }
        public override void OnRegister()
        {
            base.OnRegister();
            // Both value objects are read directly from their proxies' Data, so later changes made
            // through gameStatus show up in the other mediators that read the same proxy.
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
        }
        public override void OnRemove()
        {
            base.OnRemove();
        }
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            // Button names follow "prefix_index", so "fight_2" splits into "fight" and "2"; names
            // without an underscore give a one-element array, which is why names[1] is only read
            // after the prefix check.
            String[] names = sender.name.Split('_');
            // Any open tip dialog is dismissed on every click, before the click is handled.
            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
            switch (sender.name)
            {
                case "closeButton":
                    // Closing removes this mediator first, then reopens the Babel screen only if
                    // it is not already registered, so no second copy of it is created.
                    Facade.RemoveMediator(ChooseFightDifMediator.MEDIATOR_NAME);
                    if (!Facade.HasMediator("MEDIATOR_BabelMediator"))
                    {
                        SendNotification("CMD_PopupMenuCommand", typeof(BabelMediator));
                    }
                    break;
                default:
                    if (names[0].Equals("fight"))
                    {
                        // The local BabelType is one-based: "fight_0" stores 1 and "fight_2"
                        // stores 3. The analytics event below is picked from that value.
                        gameStatus.BabelType = Convert.ToByte(names[1]);
                        gameStatus.BabelType++;
                        if (gameStatus.BabelType == 1)
                        {
                            Dictionary<string, string> parameters = new Dictionary<string, string>();
                            parameters["游戏账号"] = gameStatus.Username;
                            parameters["玩家等级"] = "" + myInfo.Level;
                            Umeng.Analytics.Event("addstatistical85", parameters, 1);
                        }
                        else if (gameStatus.BabelType == 2)
                        {
                            Dictionary<string, string> parameters = new Dictionary<string, string>();
                            parameters["游戏账号"] = gameStatus.Username;
                            parameters["玩家等级"] = "" + myInfo.Level;
                            Umeng.Analytics.Event("addstatistical84", parameters, 1);
                        }
                        else if (gameStatus.BabelType == 3)
                        {
                            Dictionary<string, string> parameters = new Dictionary<string, string>();
                            parameters["游戏账号"] = gameStatus.Username;
                            parameters["玩家等级"] = "" + myInfo.Level;
                            Umeng.Analytics.Event("addstatistical83", parameters, 1);
                        }
                        // Every collider under the pane is disabled except the one named
                        // "ChooseFightDif", so the other buttons stop taking clicks until the
                        // reply arrives. The failure path in processTower turns them all back on.
                        BoxCollider[] buttongs = chooseFightg.GetComponentsInChildren<BoxCollider>();
                        foreach (BoxCollider bg in buttongs)
                        {
                            if (bg.gameObject.name.Equals("ChooseFightDif"))
                            {
                                bg.enabled = true;
                            }
                            else
                            {
                                bg.enabled = false;
                            }
                        }
                        Message msg = new Message(MSG_Define.MSG_FIGHTINGTOWER, MSG_Define.MSG_FIGHTINGTOWER_FIGHT);
                        // The server gets the raw zero-based index from the button name, not the
                        // incremented BabelType.
                        msg.writeByte(Convert.ToByte(names[1]));
                        // The request is handed to the socket proxy by assigning its Data.
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                    }
                    break;
            }
        }
        public override void HandleNotification(INotification notification)
        {

            // The reader is pointed past the first byte of the body for every notification;
            // processTower sets it again on its own.
            dis.setBuffer(notification.Body as byte[]);
            dis.setPosition(1);
            switch (notification.Name)
            {
                case "MSG_FIGHTINGTOWER":
                    Debug.LogWarning("MSG_FIGHTINGTOWER");
                    processTower(notification.Body as byte[]);
                    break;
                case FIGHT_CHOOSEFIGHTDIFMEDIATOR:
                    SendNotification("CMD_PopupMenuCommand", typeof(FightResultMediator));
                    Facade.RemoveMediator(ChooseFightDifMediator.MEDIATOR_NAME);
                    break;
                // Only the labels change here; the star values themselves were already updated in
                // gameStatus by the sender.
                case STARCHANGE:
                    this.labInfo[0].text = "" + gameStatus.BabelGetStarNum;
                    this.labInfo[1].text = "" + gameStatus.BabelStarNum;
                    break;
            }
        }

        public void processTower(byte[] data)
        {
            // The first byte is skipped, and the next byte selects the sub-command; only the fight
            // reply is handled here.
            this.dis.setBuffer(data);
            this.dis.setPosition(1);
            Debug.LogWarning("processTower");
            switch (dis.readByte())
            {
                case MSG_Define.MSG_FIGHTINGTOWER_FIGHT:
                    Debug.LogWarning("MSG_FIGHTINGTOWER_FIGHT");
                    // A true flag means the fight may start, and no further fields are read. A
                    // false flag is followed by a string with the reason.
                    if (dis.readBool())
                    {
                        // SkipValue becomes 2 when the current floor is at or above
                        // BabelGetMaxTowerNum, otherwise 0; for example, floor 12 with a max of 10
                        // gives 2.
                        if (gameStatus.BabelTowerNum >= gameStatus.BabelGetMaxTowerNum)
                        {
                            gameStatus.SkipValue = 2;
                        }
                        else
                        {
                            gameStatus.SkipValue = 0;
                        }
                        Debug.LogWarning("BabelTowerNum=" + gameStatus.BabelTowerNum);
                        Debug.LogWarning("BabelGetMaxTowerNum=" + gameStatus.BabelGetMaxTowerNum);
                        Debug.LogWarning("skipValue=" + gameStatus.SkipValue);
                        gameStatus.FightingType = 5;
                        // The battle is started before this mediator is removed, and the battle
                        // command reads FightingType and SkipValue from gameStatus.
                        SendNotification("Command_StartBattleCommand");
                        Facade.RemoveMediator(MEDIATOR_NAME);
                    }
                    else
                    {
                        // Unlocks every button that the fight click disabled, so the player can
                        // choose again.
                        BoxCollider[] buttons = chooseFightg.GetComponentsInChildren<BoxCollider>();
                        foreach (BoxCollider bg in buttons)
                        {
                            bg.enabled = true;
                        }
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = dis.readString();
                        // If a tip dialog is already open, it is removed and SHOW_TIPS is sent;
                        // otherwise a new tip popup is opened. In both cases the tip text comes
                        // from gameStatus.dialogTips.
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
                    break;
            }
        }
    }
}
