/*
 * Shows the head picker. A pick stores its number in gameStatus.SelectHead, sends CHANGEHEAD so
 * the role screen can choose boy or girl names, and closes the picker. When built with a server id
 * of 0 or more, it also hides the close button and sends the pick together with that id to the
 * server.
 */
using System;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.IO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.valdaren.Spartacus.View
{
    class SelectHeadMediator : ValdarenMediator
    {
        //ValdarenMediator
        public new const string MEDIATOR_NAME = "Mediator_SelectHeadMediator";

        private GameStatusVO gameStatus;
        private MyInfoVo myInfo;
        private HeadSelectView selectHeadView;
        // The server that the newbie's head choice is given (NewBieMediator); -1 when opened without one.
        private int serverId = -1;
        public SelectHeadMediator()
            : base(MEDIATOR_NAME, new GameObject("SelectHeadView").AddComponent<HeadSelectView>())
        {
        
        }
        /// <summary>
        /// Chains to the default constructor, so the view component is still created.
        /// </summary>
        public SelectHeadMediator(int serverId)
            : this()
        {
            this.serverId = serverId;
        }
        public override void OnRegister()
        {
            base.OnRegister();
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
        }

        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            selectHeadView = ViewComponent as HeadSelectView;
            // The newbie's captions wait for the pick's (23,2), so the pick can't be closed without one.
            if (serverId >= 0)
            {
                selectHeadView.getImageButton("closeDialog").gameObject.SetActive(false);
            }
        }
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            // Head buttons are named "headicon_<number>", so str[1] is the head number.
            string[] str = sender.name.Split('_');
            switch (sender.name)
            {
                case "closeDialog":
                    Facade.RemoveMediator(SelectHeadMediator.MEDIATOR_NAME);
                    break;
                default:
                    if (str[0].Equals("headicon"))
                    {
                        // For example, "headicon_5" sets SelectHead to 5, which the role screen
                        // treats as a girl's head.
                        gameStatus.SelectHead = Convert.ToByte(str[1]);
                        SendNotification("CHANGEHEAD");
                        // The newbie's pick asks the server for the newbie battle, answered by (23,2).
                        if (serverId >= 0)
                        {
                            // Payload order: head number first, then the server id, both written
                            // as bytes.
                            Message msg = new Message(MSG_Define.MSG_NEWBIE, MSG_Define.MSG_NEWBIE_PRESETVIEW);
                            msg.writeByte(gameStatus.SelectHead);
                            msg.writeByte(serverId);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                        }
                        
                        // The picker closes after any head pick, with or without a server id.
                        Facade.RemoveMediator(SelectHeadMediator.MEDIATOR_NAME);
                    }
                    break;
            }
        }

    }
}
