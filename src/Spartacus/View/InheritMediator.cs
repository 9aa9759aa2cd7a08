/*
 * Shows an inherit panel that only opens and closes. Registering shows the loading indicator and
 * fetches the player-info and game-status data. The view-ready callback stores the panel and hides
 * loading, and a closeMenu click removes the mediator.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.valdaren.Spartacus.impl;
using UnityEngine;
using Assets.valdaren.framework.impl;
using PureMVC.Interfaces;
using Assets.valdaren.framework.IO;
using Assets.valdaren.Spartacus.Model;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.util;

namespace Assets.valdaren.Spartacus.View
{
    /// <summary>
    /// 战魂传承
    /// </summary>
    class InheritMediator : ValdarenMediator
    {
        public const string MEDIATOR_NAME = "MEDIATOR_InheritMediator";
        private GameStatusVO gameStatus;
        private MyInfoVo myInfo;
        private InheritView inheritView;
        private GameObject inherit;
        public InheritMediator()
            : base(MEDIATOR_NAME, new GameObject().AddComponent<InheritView>(), false)
        {

        }
        /// <summary>
        /// The returned list is empty, so this mediator subscribes to no notifications.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<string> msgList = new List<string>();
            return msgList;
        }
        /// <summary>
        /// 获取相关数据
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            // Loading is shown here and hidden in OnInitializeViewCompleted, so the two calls must
            // stay paired.
            SendNotification(LoadingMediator.SHOW_LOADING);
            myInfo = Facade.RetrieveProxy(MyInfoProxy.PROXY_NAME).Data as MyInfoVo;
            gameStatus = Facade.RetrieveProxy(GameStatusProxy.PROXY_NAME).Data as GameStatusVO;

        }

        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            inheritView = ViewComponent as InheritView;
            // Keeps the root object of the pane named "InheritView".
            inherit = inheritView.getPane("InheritView").gameObject;
            SendNotification(LoadingMediator.HIDE_LOADING);

        }
       
        #region 交互
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            switch (sender.name)
            {
                case "closeMenu"://关闭菜单
                    // Removing the mediator by name is the only action this panel handles.
                    Facade.RemoveMediator(InheritMediator.MEDIATOR_NAME);
                    break;
                
            }



        }
        #endregion
    }

}
