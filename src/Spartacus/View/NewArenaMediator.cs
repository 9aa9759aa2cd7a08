/*
 * Drives the arena main screen by reading and writing the shared game-status and player-info
 * values and turning server replies into labels, icons and star marks. OnRegister fetches those
 * shared values from their proxies. OnInitializeViewCompleted looks up the widgets, starts the
 * Monday countdown and hands a type-10/sub-1 request to the socket proxy. Incoming
 * "MSG_FIGHTFIELD" notifications are decoded by processFight and then drawn by setFightMenu, in
 * that order. The guide notification locks the screen down to one target and starts a pulsing
 * ring, which OnObjectTweenOver keeps alternating. Clicks open other screens or a confirm dialog
 * whose answer comes back through OnDialogResult.
 */
using System;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.ui;
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.IO;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.framework.Net;

namespace Assets.valdaren.Spartacus.View
{
    class NewArenaMediator : ValdarenMediator
    {
        public const string MEDIATOR_NAME = "MEDIATOR_NewArenaMediator";

        GameStatusVO gamestatus;

        private MyInfoVo myInfo;
        //竞技场主界面
        private NewArenaView newArenaView;
        private GameObject newArena;
        private GameObject allArenabg;
        private GameObject arenaMenu;
        private UILabel labMoney;
        private UILabel labGold;
        private UILabel labSoul;

        /// <summary>
        /// 最大挑战次数
        /// </summary>
        private UILabel maxFightLabel;
        /// <summary>
        /// 当前挑战次数积分
        /// </summary>
        private UILabel fightNumLabel;
        /// <summary>
        /// 当前竞技场等级
        /// </summary>
        private UILabel levelLabel;

        private UISprite fightIcon;
        private UISprite fightNumIcon;
        private UISprite[] starUI = new UISprite[5];

        private GameObject numMsgg;
        private GameObject starMsgg;

        private GameObject arena_0;
        private GameObject arena_1;
        private GameObject newArenag;

        private UIImageButton closeButton;

        //倒计时
        private UITimerLabel time;

        /// <summary>
        /// Result of each of the five match-series slots, filled by processFight case 1 and drawn
        /// by setFightMenu: 1 is a win, 0 is a loss, 2 is a slot not yet played, whose star is
        /// hidden.
        /// </summary>
        private int[] fightdatanum = new int[5];
        private bool isGetReward = false;


        /// <summary>
        /// Six tier names indexed by FightLevel / 5, so levels 0–24 map to indices 0–4 and level 25
        /// maps to index 5.
        /// </summary>
        private string[] fightlevel = new string[] {  Common.getLocaleString("cs_NewArenaRankMediator_64_0"),
                                                      Common.getLocaleString("cs_NewArenaRankMediator_64_1"),
                                                      Common.getLocaleString("cs_NewArenaRankMediator_64_2"),
                                                      Common.getLocaleString("cs_NewArenaRankMediator_64_3"),

                                                      Common.getLocaleString("cs_NewArenaRankMediator_64_4"),
                                                      Common.getLocaleString("cs_NewArenaRankMediator_64_5")};

        /// <summary>
        /// One reader shared by HandleNotification and processFight; each of them resets its buffer
        /// and position before reading.
        /// </summary>
        DataInputStream dis = new DataInputStream();
        FSpriteAnimation arrowFsa;
        GameObject ringg;
        /// <summary>
        /// State of the guide ring tween: 0 means no ring, 1 means shrinking to 0.6 scale at alpha
        /// 150, and 2 means growing to 1.2 scale at full alpha.
        /// </summary>
        byte ringtype = 0;
        public NewArenaMediator() : base(MEDIATOR_NAME, new GameObject("NewArenaView").AddComponent<NewArenaView>())
        {
        }

        public override void OnRegister()
        {
            // The loading indicator shown here is hidden at the end of OnInitializeViewCompleted,
            // once the widgets are bound.
            SendNotification("MEDIATOR_NAME_SHOW_LOADING");
            base.OnRegister();
            // Both values are read from shared proxies, so changes made to gamestatus here are
            // seen by every other mediator that holds the same object.
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            gamestatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
        }

        public override IList<string> ListNotificationInterests()
        {
            IList<string> list = new List<string>();
            list.Add("NOTIFICATION_MYINFO_CHANGED");
            list.Add(MSG_Define.MSG_HEADER_NAME[10]);
            //新手指引
            list.Add("NOTIFICATION_GUIDE_CHANGED");
            return list;
        }

        /// <summary>
        /// Switches the music back to the hall track if music is on, and releases the fight-room
        /// atlas from the resource cache.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            if (gamestatus.IsMusic)
            {
                AudioController.PlayMusic("bg_gamehall");
            }
            ResourceCache.Instance.RemoveResource("fightRoomAtlas");
        }
        bool isBack = false;
        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);

            newArenaView = ViewComponent as NewArenaView;

            if (gamestatus.IsMusic)
            {
                AudioController.PlayMusic("bg_fightroom");
            }

            newArenag = newArenaView.getPane("newArenaView").gameObject;
            closeButton = newArenaView.getImageButton("closeButton");
            arena_0 = newArenaView.getSprite("arena_0");
            arena_1 = newArenaView.getSprite("arena_1");

            labMoney = newArenaView.getLabel("labMoney");
            labGold = newArenaView.getLabel("labGold");

            // Countdown label placed on the arena_0 sprite, formatted as hours:minutes:seconds.
            time = newArenaView.AddCountDown(arena_0, "time", "", 0, Color.red, new Vector3(60, 140, -1), Vector3.one * 16, UILabel.Effect.Outline,UIWidget.Pivot.Left);
            time.Pattern = "%h:%m:%s";
            time.color = Color.red; 
            DateTime now = DateTime.Now;
            // The countdown only runs on Monday, when it counts down to the next midnight; for
            // example, at 22:30 on Monday it starts at 5400 seconds. On every other day it is set
            // to 0.
            switch (now.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    TimeSpan timeSpan = now.Date.AddDays(1) - DateTime.Now;
                    time.Second = (int)timeSpan.TotalSeconds;
                    break;
                default:
                    time.Second = 0;
                    break;
            }

           
            maxFightLabel = newArenaView.getLabel("maxFightLabel");
            fightNumLabel = newArenaView.getLabel("fightNumLabel");
            levelLabel = newArenaView.getLabel("levelLabel");
            numMsgg = newArenaView.getSprite("numMsg");
            starMsgg = newArenaView.getSprite("starMsg");
            fightIcon = newArenaView.getImage("icon");
            fightNumIcon = newArenaView.getImage("iconnum");


            for (int i = 0; i < 5; i++)
            {
                starUI[i] = newArenaView.getImage("star_" + i);

            }
          

          

            // The money and gold labels are set directly below as well, so they show current
            // values even before any later change notification arrives.
            SendNotification("NOTIFICATION_MYINFO_CHANGED");

            labMoney.text = "" + myInfo.Money;
            labGold.text = "" + myInfo.Gold;

            // Asks for the arena status by assigning a type 10, sub-type 1 message to the socket
            // proxy's Data; processFight case 1 decodes the reply.
            Message message = new Message(10, 1);
            Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;

            //新手指引
            if (gamestatus.NpcType == 6)
            {
                SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
            }
            SendNotification("MEDIATOR_NAME_HIDE_LOADING");
        }
        /// <summary>
        /// Receives the answer from the Yes/No dialog opened by the "addpower" click. "addok" sends
        /// a type 10, sub-type 6 request, whose reply is handled in processFight case 6. "cancel"
        /// only clears the pending-purchase flag.
        /// </summary>
        public override void OnDialogResult(string result)
        {
            string[] typeBuf = result.Split('_');
            base.OnDialogResult(result);
            if (result.Equals("addok"))
            {
                Message msg = new Message(10, 6);
                Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
            }
            else if (result.Equals("cancel"))
            {
                gamestatus.IsAddFightNum = false;
            }
        }

        /// <summary>
        /// Draws the arena status from gamestatus and fightdatanum, so it must run after
        /// processFight. Progress inside a level is FightScore − FightLevel × 100 out of 100. For
        /// example, score 1240 at level 12 shows "40/100" and a fill of 0.4.
        /// </summary>
        private void setFightMenu()
        {
            maxFightLabel.text = Common.getLocaleString("cs_NewArenaMediator_99_0") + gamestatus.FightNum;
            fightNumLabel.text = (gamestatus.FightScore - gamestatus.FightLevel * 100) + "/100";
            newArenaView.getImage("rate").fillAmount = (gamestatus.FightScore - gamestatus.FightLevel * 100) / 100f;
            // Below the top level, the tier icon is picked by level / 5 and the step digit by
            // level % 5. Tiers 0 and 2 use digit set 0 and the other tiers use set 1, so level 12
            // shows fighticon_2 and fightnum_0_2. Level 25 sets only the tier icon (fighticon_5).
            if (gamestatus.FightLevel != 25)
            {
                fightIcon.spriteName = "fighticon_" + gamestatus.FightLevel / 5;
                fightIcon.MakePixelPerfect();
                if (gamestatus.FightLevel / 5 == 0 || gamestatus.FightLevel / 5 == 2)
                {
                    fightNumIcon.spriteName = "fightnum_" + 0 + "_" + gamestatus.FightLevel % 5;
                }
                else
                {
                    fightNumIcon.spriteName = "fightnum_" + 1 + "_" + gamestatus.FightLevel % 5;
                }
                fightNumIcon.MakePixelPerfect();
            }
            else
            {
                fightIcon.spriteName = "fighticon_" + gamestatus.FightLevel / 5;
                fightIcon.MakePixelPerfect();
            }
            Debug.LogWarning("gamestatus.Matchresult=" + gamestatus.Matchresult);
            // While a match series is running, the star panel replaces the score panel and each
            // slot's star is drawn from fightdatanum.
            if (gamestatus.Matchtimes > 0)
            {
                Debug.LogWarning("starmsgg=@@");
                numMsgg.SetActive(false);
                starMsgg.SetActive(true);

                for (int i = 0; i < fightdatanum.Length; i++)
                {
                    if (fightdatanum[i] == 2)
                    {
                        starUI[i].enabled = false;
                    }
                    else if (fightdatanum[i] == 0)
                    {
                        starUI[i].spriteName = "losestar";
                    }
                    else if (fightdatanum[i] == 1)
                    {
                        starUI[i].spriteName = "winstar";
                    } 
                }
                

            }
            else if (gamestatus.Matchtimes == 0)
            {
                numMsgg.SetActive(true);
                starMsgg.SetActive(false);
                fightNumLabel.text = (gamestatus.FightScore - gamestatus.FightLevel * 100) + "/100";
                newArenaView.getImage("rate").fillAmount = (gamestatus.FightScore - gamestatus.FightLevel * 100) / 100f;
            }
        }

        /// <summary>
        /// Decodes an arena reply. Byte 0 is skipped, and byte 1 selects the sub-type. Sub-type 1
        /// is the full status, and sub-type 6 is the result of buying extra attempts. Any other
        /// sub-type is ignored.
        /// </summary>
        private void processFight(byte[] data)
        { 
            dis.setBuffer(data);
            dis.setPosition(1);


        

            switch (dis.readByte())
            {

                // Field order: int rank, byte attempts, int score, byte level, byte match count,
                // byte result bitmask, int, bool reward flag.
                case 1:
                    gamestatus.FightRank = dis.readInt();
                    gamestatus.FightNum = dis.readByte();
                    gamestatus.FightScore = dis.readInt();
                    gamestatus.FightLevel = dis.readByte();

                    gamestatus.Matchtimes = dis.readByte();

                    gamestatus.Matchresult = dis.readByte();
                    Debug.Log("matchtimes =" + gamestatus.Matchtimes);
                    // Slot i takes bit i of Matchresult only while i < Matchtimes − 1, and every
                    // later slot becomes 2. For example, Matchtimes 3 with Matchresult 0b01 gives
                    // win, loss, 2, 2, 2.
                    for (int i = 0; i < 5; i++)
                    {
                        if (i < gamestatus.Matchtimes - 1)
                        {
                            fightdatanum[i] = (((gamestatus.Matchresult & 1 << i) != 0) ? 1 : 0); ;

                        }
                        else
                        {
                            fightdatanum[i] = 2;
                        }
                        Debug.LogWarning("fightdatanum[" + i + "]=" + fightdatanum [i]);
                    }

                    int isrun = dis.readInt();
                    isGetReward = dis.readBool();
                    // Level 25 shows only the top tier name. Otherwise the label is the tier name
                    // plus (level + 1) % 5, with 0 replaced by 1. For example, level 12 gives tier
                    // 2 and "3", and level 4 gives tier 0 and "1".
                    if (gamestatus.FightLevel == 25)
                    {
                        levelLabel.text = fightlevel[gamestatus.FightLevel / 5];
                    }
                    else
                    {
                        int tempnum = (gamestatus.FightLevel + 1) % 5;
                        if (tempnum == 0)
                        {
                            tempnum = 1;
                        }
                        levelLabel.text = fightlevel[gamestatus.FightLevel / 5] + tempnum;
                    }
                    Debug.Log("是否可以领取奖励 = " + isGetReward);
                    Debug.Log("排名 =" + gamestatus.FightRank);
                    Debug.Log("挑战次数 =" + gamestatus.FightNum);

                    Debug.Log("积分 =" + gamestatus.FightScore);
                    Debug.Log("竞技场阶段等级 =" + gamestatus.FightLevel);

                    Debug.Log("是否竞技赛 =" + gamestatus.Matchtimes);
                    break;

                case 6:
                    int result = dis.readShort();
                    Debug.Log("result =" + result);
                    // A result of 0 means the purchase succeeded. Two spend events are logged and
                    // the new attempt count, read from the next byte, replaces the old one.
                    if (result == 0)
                    {

                        Dictionary<string, string> mypara = new Dictionary<string, string>();
                        mypara["每日消费金额"] = "50";
                        mypara["每日消费账号"] = gamestatus.Username;
                        Umeng.Analytics.Event("ConsumeMoney", mypara, 50);
                        Umeng.GA.Buy("5005", 1, 50);
                        Dictionary<string, string> mypara1 = new Dictionary<string, string>();
                        mypara1["每日消费金额"] = "50";
                        mypara1["每日消费账号"] = gamestatus.Username;
                        Umeng.Analytics.Event("ConsumeUser", mypara1, 1);
                        
                        gamestatus.FightNum = dis.readByte();
                        maxFightLabel.text = Common.getLocaleString("cs_NewArenaMediator_99_0") + gamestatus.FightNum;
                    }
                    else 
                    {
                        // A nonzero result is used as a key for the tip text. An open tips dialog
                        // is removed and "SHOW_TIPS" is sent; otherwise a new tips popup is
                        // opened.
                        gamestatus.TipsType = 2;
                        gamestatus.dialogTips = Configration.getString(result);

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
                    // The pending-purchase flag set by the "addpower" click is cleared on both
                    // success and failure.
                    gamestatus.IsAddFightNum = false;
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
                case "NOTIFICATION_MYINFO_CHANGED":
                    labMoney.text = "" + myInfo.Money;
                    labGold.text = "" + myInfo.Gold;
                    break;
                // Decoding must come before drawing, because setFightMenu reads the values that
                // processFight stores.
                case "MSG_FIGHTFIELD":
                    processFight(notification.Body as byte[]);
                    setFightMenu();
                    break;
                // Guide step: every collider under the arena pane and the close button is
                // disabled, then only arena_1's collider is turned back on, so that is the one
                // clickable target.
                case "NOTIFICATION_GUIDE_CHANGED":
                    gamestatus.NewBuildOpenStep = 2;

                    BoxCollider[] boxColliders = newArenag.GetComponentsInChildren<BoxCollider>();


                    foreach (BoxCollider bc in boxColliders)
                    {
                        bc.enabled = false;
                    }
                    closeButton.isEnabled = false;

                    arena_1.GetComponent<BoxCollider>().enabled = true;
                    

                    // An arrow or ring left from an earlier guide notification is destroyed first,
                    // so repeated notifications do not stack copies.
                    if (arrowFsa != null)
                    {
                        GameObject.Destroy(arrowFsa.gameObject);
                    }
                    if (ringg != null)
                    {
                        ringtype = 0;
                        GameObject.Destroy(ringg);
                    }
                    ringg = newArenaView.AddSprite(newArenag, "ringg", new Vector3(0, -70, -29), Vector3.one);
                    newArenaView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one, UISprite.Type.Simple);
                    // Starts the first shrink half of the pulse and sets ringtype to 1;
                    // OnObjectTweenOver continues the loop.
                    addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.6f, new Color32(255, 255, 255, 150));
                    startTween();
                    ringtype = 1;


                    // The pointing arrow plays back and forth at 5 frames per second.
                    arrowFsa = newArenaView.AddAnimation(newArenag, "arrowAnim", new Vector3(40, 0, -30), Vector3.one, "npcAtlas", "arrowgogo", true);
                    arrowFsa.SetFps(5f);
                    arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;

                    break;
                default:
                    break;

            }
                
        }

        /// <summary>
        /// Each time the ring's tween ends, the opposite 0.8-second tween is queued, shrinking to
        /// 0.6 and fading or growing to 1.2 and turning opaque, and ringtype is flipped, so the
        /// ring pulses until it is destroyed.
        /// </summary>
        public override void OnObjectTweenOver(GameObject obj)
        {
            base.OnObjectTweenOver(obj);

            switch (obj.name)
            {
                case "ringg":
                    if (ringg != null)
                    {
                        if (ringtype == 1)
                        {
                            addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 1.2f, new Color32(255, 255, 255, 255));
                            startTween();
                            ringtype = 2;
                        }
                        else if (ringtype == 2)
                        {
                            addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.6f, new Color32(255, 255, 255, 150));
                            startTween();
                            ringtype = 1;
                        }
                    }
                    break;
            }
        }

        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            string[] buts = sender.name.Split('_');
            switch (sender.name)
            {
                // Closing removes this mediator and reopens the game hall only if it is not
                // already registered.
                case "closeButton":
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    if (!Facade.HasMediator("MEDIATOR_GameHallMediator"))
                    {
                        SendNotification("CMD_PopupMenuCommand", typeof(GameHallMediator));
                    }
                    break;
                case "addpower":
                    // The flag is set before the dialog opens and is cleared by OnDialogResult on
                    // "cancel" or by processFight case 6 after a purchase reply.
                    gamestatus.IsAddFightNum = true;
                    SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), 
                        new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_BagItemMSGMediator_349_0"), Common.getLocaleString("cs_NewFightRoomMediator_555_0"),
                                    new string[] { "addok", "cancel" } }));
                    break;
                // The two arena entries open the challenge screen and the fight room respectively.
                case "arena_0":
                    SendNotification("CMD_PopupMenuCommand", typeof(ChallengeMediator));
                    break;
                case "arena_1":
                    SendNotification("CMD_PopupMenuCommand", typeof(NewFightRoomMediator));
                    break;
              
            }

        }


    }
}
