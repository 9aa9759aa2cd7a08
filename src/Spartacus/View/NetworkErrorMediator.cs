/*
 * Shows a network error message. The constructor creates a new GameObject carrying a
 * NetworkErrorView and keeps the given reason text. Once the view finishes initializing, that text
 * is logged and placed in the label named labCaption. Notification interests and handling are
 * passed to the base mediator unchanged.
 */
using System.Collections.Generic;
using Assets.valdaren.Spartacus.View.Component;
using UnityEngine;
using Assets.valdaren.Spartacus.Model.vo;
using PureMVC.Interfaces;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.IO;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.impl;
namespace Assets.valdaren.Spartacus.View
{
    class NetworkErrorMediator : ValdarenMediator
    {
        public const string MEDIATOR_NAME = "MEDIATOR_NetworkErrorMediator";
        private string reason;
        private NetworkErrorView networkErrorView;
        private UILabel labCaption;
        public NetworkErrorMediator(string reason)
            : base(MEDIATOR_NAME, (new GameObject("networkerror")).AddComponent<NetworkErrorView>(), false)
        {
            this.reason= reason;
        }

        /// <summary>
        /// The reason was stored by the constructor before this runs, so the label always shows the
        /// text given at construction.
        /// </summary>
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            networkErrorView = ViewComponent as NetworkErrorView;
            labCaption = networkErrorView.getLabel("labCaption");
            Debug.Log(reason);
            labCaption.text = reason;
        }
        /// <summary>
        /// Adds no subscriptions of its own.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            return base.ListNotificationInterests();
        }
        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
        }
    }

}
