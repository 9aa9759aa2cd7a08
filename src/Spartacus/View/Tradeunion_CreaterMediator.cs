/*
 * Popup for entering a name with a create button: once the view is built it keeps the text input's
 * child label, and but_Creater writes that label's text to the warning log while but_cancel
 * removes the mediator. Two public notification names let other code hide and show the view's
 * GameObject without unregistering the mediator. Loading is shown on register and hidden when the
 * view is ready.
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
    class Tradeunion_CreaterMediator : ValdarenMediator
    {
        public const string MEDIATOR_NAME = "MEDIATOR_Tradeunion_CreaterMediator";
        /// <summary>
        /// HandleNotification answers these two names only by changing the view GameObject's active
        /// state, so the mediator and its fields stay in place while hidden.
        /// </summary>
        public const string SHOW_TRADEUNION_CREATERMEDIATOR = "SHOW_TRADEUNION_CREATERMEDIATOR";
        public const string HIDE_TRADEUNION_CREATERMEDIATOR = "HIDE_TRADEUNION_CREATERMEDIATOR";
        private Tradeunion_CreaterView tradeunion_CreaterView;
        private UIInput txtMessage;
        private UILabel namelab;

        DataInputStream dis = new DataInputStream();//数据类
        public Tradeunion_CreaterMediator() : base(MEDIATOR_NAME, new GameObject("Tradeunion_CreaterView").AddComponent<Tradeunion_CreaterView>(), false)
        { }
        public override IList<string> ListNotificationInterests()
        {
            IList<string> result = new List<string>();
            result.Add(NotificationDefine.NOTIFICATION_INPUT_SENDMSG);
            result.Add(SHOW_TRADEUNION_CREATERMEDIATOR);
            result.Add(HIDE_TRADEUNION_CREATERMEDIATOR);
            return result;
        }
        public override void OnRegister()
        {
            SendNotification(LoadingMediator.SHOW_LOADING);
            base.OnRegister();

        }
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
            tradeunion_CreaterView = ViewComponent as Tradeunion_CreaterView;
            txtMessage = view.getText("txtMessage");
            // The label's text is read only when but_Creater is clicked, so the log shows whatever
            // is in the input at that moment.
            namelab = txtMessage.GetComponentInChildren<UILabel>();
            SendNotification(LoadingMediator.HIDE_LOADING);
        }
        public override void HandleNotification(INotification notification)
        {

            switch (notification.Name)
            {
                case NotificationDefine.NOTIFICATION_INPUT_SENDMSG:
                    break;
                case SHOW_TRADEUNION_CREATERMEDIATOR:
                    tradeunion_CreaterView.gameObject.SetActive(true);
                    break;
                case HIDE_TRADEUNION_CREATERMEDIATOR:
                    tradeunion_CreaterView.gameObject.SetActive(false);
                    break;
                default:
                    break;
            }
        }

        public override void OnClick(GameObject sender)
        {
           // Every clicked name is logged before the base handler and the switch run.
           Debug.Log(sender.name);
            base.OnClick(sender);
            switch (sender.name)
            {
                case "but_Creater":
                    Debug.LogWarning("labname=" + namelab.text);
                    break;


                // Cancel removes the mediator entirely, unlike HIDE_TRADEUNION_CREATERMEDIATOR,
                // which only deactivates the view.
                case "but_cancel":
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
                default:
                    break;
            }
        }
    }
}
