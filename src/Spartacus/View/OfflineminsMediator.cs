/*
 * Shows a popup with the player's offline minutes and a value derived from them, and lets the
 * player close it or go on to the shop. OnRegister raises the loading indicator and caches the
 * game status and player info from their proxies. OnInitializeViewCompleted then fills both labels
 * from that cached status and lowers the indicator, so OnRegister must have run first. OnClick
 * removes the mediator on either button; the shop button also sets a flag on the shared game
 * status and asks for the shop popup.
 */
using System.Collections.Generic;
using UnityEngine;

using PureMVC.Interfaces;
using PureMVC.Patterns;

using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.Model;
using Assets.valdaren.Spartacus.View.Component;

namespace Assets.valdaren.Spartacus.View
{
    class OfflineminsMediator : ValdarenMediator
    {
        public new const string MEDIATOR_NAME = "MEDIATOR_OfflineminsMediator";
        GameStatusVO gameStatus;
        MyInfoVo myInfo;
        OfflineminsView offlineminsView;
        private UILabel offlinemins;
        private UILabel offlinevalue;

        public OfflineminsMediator()
            : base(MEDIATOR_NAME, new GameObject("OfflineminsView").AddComponent<OfflineminsView>(), false)
        {

        }

        public override void OnRegister()
        {
            base.OnRegister();
            SendNotification("MEDIATOR_NAME_SHOW_LOADING");
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
        }

        public override void OnRemove()
        {
            base.OnRemove();
        }

        /// <summary>
        /// Returns an empty list, so this mediator reacts to no notifications; all of its work
        /// comes from view initialisation and clicks.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<string> msgList = new List<string>();
            return msgList;
        }

        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            offlineminsView = this.ViewComponent as OfflineminsView;
            offlinemins = offlineminsView.getLabel("offlinemins");
            // Text between [ffff00] and [-] is NGUI colour markup, so the minutes are shown in
            // yellow.
            offlinemins.text = Common.getLocaleString("cs_OfflineminsMediator_58_0") + "[ffff00]" + gameStatus.Offlinemins + "[-]" + Common.getLocaleString("cs_OfflineminsMediator_58_1");
            offlinevalue = offlineminsView.getLabel("offlinevalue");
            // Integer division by 5, capped at 2016. For example, 14 minutes gives 2, and 12000
            // minutes gives 2400, which is at least 2016, so 2016 is shown.
            if (this.gameStatus.Offlinemins / 5 >= 2016)
            {
                offlinevalue.text = Common.getLocaleString("cs_OfflineminsMediator_60_0") + "[ffff00]" + 2016 + "[-]" + Common.getLocaleString("cs_OfflineminsMediator_60_1");
            }
            else
            {
                offlinevalue.text = Common.getLocaleString("cs_OfflineminsMediator_60_0") + "[ffff00]" + this.gameStatus.Offlinemins / 5 + "[-]" + Common.getLocaleString("cs_OfflineminsMediator_60_1");
            }
            // Pairs with the show-loading notification sent in OnRegister.
            SendNotification("MEDIATOR_NAME_HIDE_LOADING");
        }

        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            switch (sender.name)
            {
                case "closeButton":
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;

                case "to_shop":
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    // The flag is set after RemoveMediator on the shared GameStatusVO, so it
                    // outlives this mediator and is still there for whatever reads it once the
                    // shop popup opens.
                    this.gameStatus.Toofflineshop = true;
                    SendNotification("CMD_PopupMenuCommand", typeof(ShopMediator));
                    break;
            }
        }
    }
}
