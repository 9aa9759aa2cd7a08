/*
 * Runs a dialog that converts crystal into gold, capped at three uses as counted by
 * myInfo.GoldCount. Registering shows the loading indicator, and view initialization fills the
 * price and usage labels and then hides it. The ok button, or an "okey" dialog result, hands the
 * socket proxy a request. processCrystalToGold decodes the MSG_HALL reply, and each reply with
 * sub-type 16 ends in the tips dialog. SHOW and HIDE notifications play scale tweens, and the
 * isLeaving flag makes the end of a hide tween remove the mediator.
 */
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.Net;
using Assets.valdaren.Spartacus.impl;
using PureMVC.Interfaces;
using UnityEngine;
using System.Collections.Generic;
using Assets.valdaren.Spartacus;
using System;
namespace Assets.valdaren.Spartacus.View
{
    class CrystalToGoldMediator : ValdarenMediator
    {
        public const string MEDIATOR_NAME = "MEDIATOR_CrystalToGold";
        public const string SHOW_CRYSTALTOGOLDMEDIATOR = "SHOW_CRYSTALTOGOLDMEDIATOR";
        public const string HIDE_CRYSTALTOGOLDMEDIATOR = "HIDE_CRYSTALTOGOLDMEDIATOR";
        private CrystalToGoldView crystalToGoldView;
        private MyInfoVo myInfo;
        private GameStatusVO gameStatus;
        private UILabel num;
        private UILabel labgold;
        private DataInputStream dis = new DataInputStream();
        /// <summary>
        /// Set by the HIDE notification so that OnAllTweenOver can tell a closing tween, which
        /// removes the mediator, from an opening one, which hides the loading indicator. It is
        /// never reset.
        /// </summary>
        private bool isLeaving;
       
        public CrystalToGoldMediator() : base(MEDIATOR_NAME, new GameObject("CrystalToGoldView").AddComponent<CrystalToGoldView>(), false)
        {
            
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> messageList = new List<string>();
            messageList.Add(SHOW_CRYSTALTOGOLDMEDIATOR);
            messageList.Add(HIDE_CRYSTALTOGOLDMEDIATOR);
            messageList.Add(NotificationDefine.NOTIFICATION_MYINFO_CHANGED);
            messageList.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_HALL]);
            return messageList;
        }

        public override void OnRegister()
        {
            base.OnRegister();
            // The loading indicator shown here stays up until OnInitializeViewCompleted or a
            // finished show tween hides it.
            this.SendNotification(LoadingMediator.SHOW_LOADING);
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
        }

        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            crystalToGoldView = ViewComponent as CrystalToGoldView;
            labgold = crystalToGoldView.getLabel("labgold");
            // The price table is offset by 10 levels, so level 12 reads money[2]; a level below 10
            // gives a negative index.
            labgold.text = "" + Configration.money[myInfo.Level - 10];
            num = crystalToGoldView.getLabel("countNum");
            // The count is shown as used/limit. The limit of 3 matches the check in OnClick.
            num.text = myInfo.GoldCount + "/3";
            this.SendNotification(LoadingMediator.HIDE_LOADING);
        }

       public override void OnAllTweenOver()
        {
            base.OnAllTweenOver();
            Debug.Log("alltweenover");
            if (isLeaving)
                Facade.RemoveMediator(CrystalToGoldMediator.MEDIATOR_NAME);
            else
                this.SendNotification(LoadingMediator.HIDE_LOADING);
        }

        public void processCrystalToGold(byte[] data)
        {
            dis.setBuffer(data);
            dis.setPosition(1);
            byte b = dis.readByte();
            // 16 is the same sub-type the request Message(2, 16) carries.
            if(b ==16)
            {
                // A result of 0 selects a fixed localized text. Any other value is passed to
                // Configration.getString to get the message.
                var result = dis.readShort();
                if (result == 0)
                {
                    gameStatus.TipsType = 2;
                    gameStatus.dialogTips = Common.getLocaleString("cs_CrystalToGoldMediator_95_0");
                    // An open tips dialog is removed and SHOW_TIPS is sent; otherwise the popup
                    // command opens DialogTipsMediator.
                    if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                    {
                        Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                        SendNotification(DialogTipsMediator.SHOW_TIPS);
                    }
                    else
                        SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                }
                else
                {
                    gameStatus.TipsType = 2;
                    gameStatus.dialogTips = Configration.getString(result);
                    if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                    {
                        Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                        SendNotification(DialogTipsMediator.SHOW_TIPS);
                    }
                    else
                        SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                }
            }
        }
        
        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {
                case "MSG_HALL":
                    {
                        processCrystalToGold(notification.Body as byte[]);
                        break;
                    }
                case NotificationDefine.NOTIFICATION_MYINFO_CHANGED:
                    {
                        // num is assigned in OnInitializeViewCompleted, so this refresh relies on
                        // the view being initialized first.
                        num.text = myInfo.GoldCount + "/3";
                        break;
                    }
                case HIDE_CRYSTALTOGOLDMEDIATOR:
                    // The dialog shrinks to 0.01 scale over 0.3 seconds, and removal waits for
                    // OnAllTweenOver.
                    addTween(TweenType.Scale, crystalToGoldView.gameObject, UITweener.Method.EaseInOut, 0.3f, new Vector3(0.01f, 0.01f, 0.01f));
                    startTween(true);
                    isLeaving = true;
                    break;
                case SHOW_CRYSTALTOGOLDMEDIATOR:
                    // The dialog moves to x = 0, y = 0, keeps its current z and returns to full
                    // scale.
                    addPositionAndScaleTween(crystalToGoldView.gameObject, UITweener.Method.EaseInOut, 0.3f, new Vector3(0, 0, crystalToGoldView.gameObject.transform.localPosition.z), Vector3.one);
                    startTween(false);
                    break;

            }
        }

        public override void OnDialogResult(string result)
        {
            base.OnDialogResult(result);
            // The "okey" result sends the same request as the ok button, but without the GoldCount
            // check.
            if (result.Equals("okey"))
            {
                Message msg = new Message(2, 16);
                Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
            }
        }

        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            string[] info = sender.name.Split('_');
            switch (sender.name)
            {
                case "closeButton":
                    {
                        // The close button removes the mediator at once, without the hide tween.
                        Facade.RemoveMediator(CrystalToGoldMediator.MEDIATOR_NAME);
                        break;
                    }
                case "ok_but":
                    {
                        // With fewer than 3 uses the request is sent. At 3 or more, a localized
                        // tip is shown instead and nothing is sent.
                        if (myInfo.GoldCount < 3)
                        {
                            Message msg = new Message(2, 16);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                        }
                        else
                        {
                            gameStatus.TipsType = 2;
                            gameStatus.dialogTips = Common.getLocaleString("cs_CrystalToGoldMediator_159_0");
                            if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                            {
                                Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                                SendNotification(DialogTipsMediator.SHOW_TIPS);
                            }
                            else
                                SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                        break;
                    }
                default:
                    break;
            }
        }
    }
}
