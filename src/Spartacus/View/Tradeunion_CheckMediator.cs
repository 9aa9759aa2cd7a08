/*
 * Small popup with one text input: once the view is built it keeps the input's child label, and
 * the check button writes that label's text to the warning log. The close button removes the
 * mediator by name. A loading indicator is shown on register and hidden when the view is ready,
 * and the one subscribed notification reaches a case with no statements.
 */
using Assets.valdaren.framework.impl;
using PureMVC.Interfaces;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.View.Component;
using UnityEngine;
using System.Collections.Generic;
using Assets.valdaren.framework.IO;

namespace Assets.valdaren.Spartacus.View
{
    class Tradeunion_CheckMediator : ValdarenMediator
    {
        public const string MEDIATOR_NAME = "MEDIATOR_Tradeunion_CheckMediator";//军团验证界面
        private Tradeunion_CheckView tradeunion_checkView;
        private UIInput txtMessage;
        private UILabel namelab;

        DataInputStream dis = new DataInputStream();//数据类
        public Tradeunion_CheckMediator() : base(MEDIATOR_NAME, new GameObject("Tradeunion_CheckView").AddComponent<Tradeunion_CheckView>(), false)
        { }
        public override IList<string> ListNotificationInterests()
        {
            IList<string> result = new List<string>();
            result.Add(NotificationDefine.NOTIFICATION_INPUT_SENDMSG);
            return result;
        }
        public override void OnRegister()
        {
            SendNotification(LoadingMediator.SHOW_LOADING);
            base.OnRegister();

        }
        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            tradeunion_checkView = ViewComponent as Tradeunion_CheckView;
            txtMessage = valdarenView.getText("txtMessage");
            // The label inside the input shows its current text; but_Check reads it at click time,
            // so the log reflects whatever has been typed by then.
            namelab = txtMessage.GetComponentInChildren<UILabel>();
            SendNotification(LoadingMediator.HIDE_LOADING);
        }
        public override void HandleNotification(INotification notification)
        {

            switch (notification.Name)
            {
                case NotificationDefine.NOTIFICATION_INPUT_SENDMSG:
                    break;
                default:
                    break;
            }
        }

        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            // Clicks are matched by the exact GameObject name; any other name does nothing here
            // after the base handler has run.
            switch (sender.name)
            {
                case "closeButton":
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
                case "but_Check":
                    Debug.LogWarning("checkname="+namelab.text);
                    break;
                default:
                    break;
            }
        }
    }
}
