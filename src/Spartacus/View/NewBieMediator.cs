/*
 * Runs the new-player intro: a caption label, four pictures and a "gotofight" button. Each click
 * on the button tweens one picture and the caption, then shows the next caption. When the
 * caption's tween ends, the next picture is shown and the button is re-enabled. After the fourth
 * click, the end of that tween opens a head-selection popup instead. A later server message with
 * step 2 stops the intro music, logs an analytics event and starts the first battle. The shared
 * labCount field ties the click handler to the tween-finished handler.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;
using PureMVC.Interfaces;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.IO;
using Umeng;

namespace Assets.valdaren.Spartacus.View
{
    /// <summary>
    ///  新手界面
    /// </summary>
    class NewBieMediator : ValdarenMediator
    {
        // Cannonical name of the Mediator
        public new const string MEDIATOR_NAME = "MEDIATOR_NewBieMediator";

        /// <summary>
        /// 显示新手界面
        /// </summary>
        public const string SHOW_NEWBIEMEDIATOR = "SHOW_NEWBIEMEDIATOR";

        /// <summary>
        /// 隐藏新手界面
        /// </summary>
        public const string HIDE_NEWBIEMEDIATOR = "HIDE_NEWBIEMEDIATOR";


        /// <summary>
        /// 文字
        /// </summary>
        private string[] newbiestr1 = new string[]{Common.getLocaleString("cs_NewBieMediator_44_0"),Common.getLocaleString("cs_NewBieMediator_45_0"),
            Common.getLocaleString("cs_NewBieMediator_46_0"),Common.getLocaleString("cs_NewBieMediator_48_0")};

        private string[] newbiestr2 = new string[] { Common.getLocaleString("cs_NewBieMediator_48_0") };

        /// <summary>
        /// 游戏状态数据
        /// </summary>
        private GameStatusVO gameStatus;

        /// <summary>
        /// 新手界面
        /// </summary>
        private NewBieView newBieView;

        /// <summary>
        /// 背景
        /// </summary>
        private UISprite bgui;

        /// <summary>
        /// 新手界面文本
        /// </summary>
        private UILabel newBieLab;

        private UILabel tweenLabel;

        /// <summary>
        /// 父容器
        /// </summary>
        private GameObject newBieMenug;

        /// <summary>
        /// 进入战斗按钮
        /// </summary>
        private GameObject gotofightg;

        /// <summary>
        /// 画面图片
        /// </summary>
        private UISprite[] newBieBg = new UISprite[4];

        /// <summary>
        /// Target positions for the four pictures, in picture order. The top row is at y=135 and
        /// the bottom row at y=-50, with x at -180 or 180. For example, the first click moves
        /// picture 0 to (-180,135).
        /// </summary>
        private Vector3[] picV = new Vector3[] { new Vector3(-180,135,0),new Vector3(180,135,0),new Vector3(-180,-50,0),new Vector3(180,-50,0)};

        /// <summary>
        /// 点击次数
        /// </summary>
        private byte labCount;



        /// <summary>
        /// One reader is shared by HandleNotification and processNewBie. Each of them resets the
        /// buffer and position before reading.
        /// </summary>
        private DataInputStream dis = new DataInputStream();

        /// <summary>
        /// Constructs the mediator class
        /// </summary>
        public NewBieMediator()
            : base(MEDIATOR_NAME, new GameObject("NewBieView").AddComponent<NewBieView>(), false)
        {
        }

        /// <summary>
        /// Only one server message header is subscribed to. HandleNotification dispatches only a
        /// notification named "MSG_NEWBIE".
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<String> notifications = new List<string>();
            notifications.Add(MSG_Define.MSG_HEADER_NAME[23]);
            return notifications;
        }

        public override void OnRegister()
        {
            base.OnRegister();
            // gameStatus must be set here, before the view finishes initializing, because
            // OnInitializeViewCompleted reads IsMusic from it.
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
        }

        public override void OnRemove()
        {
            base.OnRemove();
        }

        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);

            newBieView = ViewComponent as NewBieView;
            newBieMenug = newBieView.getPane("NewbieMenu").gameObject;
            newBieLab = newBieView.getLabel("newBieLab");

            if (gameStatus.IsMusic == true)
            {
                AudioController.PlayMusic("bg_newplayer");
            }

            tweenLabel = newBieView.getLabel("tweenLabel");

            // The four pictures are looked up by the names "newBieBg_0" to "newBieBg_3". This
            // matches the length of newBieBg and picV.
            for (int i = 0; i < 4; i++)
            {
                newBieBg[i] = newBieView.getImage("newBieBg_" + i);
            }
            
            newBieLab.text = newbiestr1[0];

            // The button is placed 170 units below the menu's origin. Its 800x140 collider sits at
            // z -1.
            gotofightg = newBieView.AddSprite(newBieMenug, "gotofight", Vector3.down * 170, Vector3.one);
            newBieView.AddBoxCollider(gotofightg, new Vector3(0f, 0f, -1.0f), new Vector3(800f, 140f, 1f));
            NGUIFix26To35.AddWidgetForBoxCollider(gotofightg);


            // The view is ready at this point, so the snapshot and the loading screen can be
            // hidden.
            SendNotification("HIDE_APP_SNAPSHOT");
            SendNotification("MEDIATOR_NAME_HIDE_LOADING");
        }

        /// <summary>
        /// 新手引导消息
        /// </summary>
        /// <param name="data"></param>
        public void processNewBie(byte[] data)
        {
            // Byte 0 of the payload is skipped, and byte 1 is the step.
            dis.setBuffer(data);
            dis.setPosition(1);
            
            Byte step = dis.readByte();
            // Only step 2 has an action; any other step is ignored.
            switch (step) { 
                case 2:
                    if (gameStatus.IsMusic == true)
                    {
                        AudioController.StopMusic(0.3f);
                        // musicType is reset only when music was on.
                        gameStatus.musicType = 0;
                    }
                       Dictionary<string, string> dic = new Dictionary<string, string>();
                       dic.Add("游戏账号", gameStatus.Username);
                       // The event is sent with the account name under the key "游戏账号" and a count
                       // of 1.
                       Analytics.Event("NewGame2", dic, 1);

                       SendNotification("HIDE_APP_SNAPSHOT");
                       SendNotification("Command_StartBattleCommand");
                       Debug.Log("aaaaa");
                    break;
            }
        }


        /// <summary>
        /// 文字淡入
        /// </summary>
        /// <param name="obj"></param>
        public override void OnObjectTweenOver(GameObject obj)
        {
            base.OnObjectTweenOver(obj);
            switch (obj.name)
            {
                case "tweenLabel":

                    // labCount was already raised by the click. For labCount 1 to 3, this shows
                    // the next picture (index labCount) and allows another click. At labCount 4,
                    // the last click's tween has ended, so the popup opens.
                    if (labCount< 4)
                    {
                        newBieBg[labCount].gameObject.SetActive(true);
                       
                        // The click handler disabled this collider. Re-enabling it here blocks
                        // clicks until the caption tween finishes.
                        gotofightg.GetComponent<BoxCollider>().enabled = true;
                    }
                    else {
                        Debug.Log("切换选择头像");

                        gotofightg.GetComponent<BoxCollider>().enabled = false;

                        OpenWindowParmVO owpv = new OpenWindowParmVO();
                        owpv.WindowType = typeof(SelectHeadMediator);
                        owpv.openMode = OpenWindowParmVO.OpenMode.Popup;
                        owpv.Paramers = new object[] { gameStatus.LastSelectedServerId };
                        // A popup over the captions, which stay to take the server's (23,2).
                        SendNotification("CMD_PopupMenuCommand", owpv);
                    }

                   
                break;
            }
        }

        public override void HandleNotification(INotification notification)
        {
            // The buffer is set even for names not handled below.
            dis.setBuffer(notification.Body as byte[]);
            dis.setPosition(1);
            switch (notification.Name)
            {          
                case "MSG_NEWBIE":
                    processNewBie(notification.Body as byte[]);
                    break;            
            }
        }

        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);

            switch (sender.name)
            {
                case "gotofight":
                    Debug.Log("labCount ="+ labCount);
                    Debug.Log("newbiestr1.Length =" + newbiestr1.Length);
                    // This stops counting once every caption has been shown, so labCount never
                    // goes past 4 and the arrays are never indexed past their ends.
                    if (labCount < newbiestr1.Length)
                    {
                        labCount++;
                        if (labCount < newbiestr1.Length)
                        {
                            // After the increment, labCount - 1 is the picture that was on screen.
                            // It moves to its grid slot and takes a 320x160 size. For example, on
                            // the second click labCount goes from 1 to 2, so picture 1 moves to
                            // (180,135).
                            addPositionAndWidthTween(newBieBg[labCount - 1].gameObject, UITweener.Method.EaseInOut, 1, picV[labCount - 1], new Vector3(320,160,1));
                            startTween(true);

                            addPositionTween(tweenLabel.gameObject, UITweener.Method.EaseInOut, 1, Vector3.zero);
                            startTween(true);

                            gotofightg.GetComponent<BoxCollider>().enabled = false;

                            // The caption changes to the next string while the label tweens in. On
                            // the second click this shows newbiestr1[2].
                            newBieLab.text = newbiestr1[labCount];
                        }
                        else
                        {
                            // On the fourth click (labCount 3 to 4), picture 3 moves to (180,-50)
                            // and the caption text stays the same. The button's collider is
                            // switched off so it stays disabled; the tween-finished handler then
                            // opens the popup.
                            addPositionAndWidthTween(newBieBg[labCount - 1].gameObject, UITweener.Method.EaseInOut, 1, picV[labCount - 1], new Vector3(320, 160, 1));
                            startTween(true);
                            addPositionTween(tweenLabel.gameObject, UITweener.Method.EaseInOut, 1, Vector3.zero);
                            startTween(true);
                            sender.GetComponent<BoxCollider>().enabled = false;

                        }
                    }
                     
                    break;             
            }
        }
    }
}
