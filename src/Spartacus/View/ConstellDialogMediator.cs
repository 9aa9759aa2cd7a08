/*
 * Shows a dialog describing the currently chosen constellation and, on confirmation, asks the
 * server to apply it to a soldier. When the view is initialized, it fills the name and description
 * labels and two sprites from Configration tables indexed by gameStatus.constellID and
 * constellStar. Clicking changeconstell hands the socket proxy a message. The reply arrives as an
 * MSG_SOLDIER notification whose byte payload processConstell decodes. On success it writes the
 * constellation into the selected soldier's data and announces the change; on failure it shows the
 * server's error text in the tips dialog. Either outcome removes this mediator.
 */
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.Net;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.IO;
using System.Collections.Generic;
using Assets.valdaren.Spartacus;
using PureMVC.Interfaces;
using UnityEngine;
namespace Assets.valdaren.Spartacus.View
{
    class ConstellDialogMediator : ValdarenMediator
    {
        public const string MEDIATOR_NAME = "MEDIATOR_ConstellDialogMediator";
        public const string SHOW_CONSTRLLDIALOGMEDIATOR = "SHOW_CONSTRLLDIALOGMEDIATOR";
        public const string HIDE_CONSTRLLDIALOGMEDIATOR = "HIDE_CONSTRLLDIALOGMEDIATOR";
        /// <summary>
        /// gameStatus supplies constellID, constellStar, soldierId and selectConstellID, which
        /// drive both the view setup and how a reply is applied.
        /// </summary>
        private GameStatusVO gameStatus;
        private MyInfoVo myInfo;
        private ConstellDialogView dialogView;
        private GameObject dialogg;
        /// <summary>
        /// A single reader is reused for every reply; processConstell resets its buffer and
        /// position on each call.
        /// </summary>
        private DataInputStream dis = new DataInputStream();
        
        public ConstellDialogMediator()
            : base(MEDIATOR_NAME, new GameObject("ConstellDialogView").AddComponent<ConstellDialogView>(), false)
        {

        }
        public override void OnRegister()
        {
            // Both proxies are fetched by name here because OnInitializeViewCompleted and
            // processConstell read these fields later.
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            base.OnRegister();
        }
        public override IList<string> ListNotificationInterests()
        {
            List<string> messageList = new List<string>();
            // Only soldier-header messages are received, and HandleNotification matches them by
            // the literal "MSG_SOLDIER", so this table entry must equal that string.
            messageList.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_SOLDIER]);
            return messageList;
        }
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);

            dialogView = ViewComponent as ConstellDialogView;
            dialogg = dialogView.getPane("ConstellDialog").gameObject;
            // constellStar is 1-based, so star 3 picks equipnameColor[2] as the colour prefix; the
            // trailing "[-]" closes the NGUI colour tag.
            dialogView.getLabel("constellnamelab").text = Configration.equipnameColor[gameStatus.constellStar - 1] + Configration.constellationConfig[gameStatus.constellID][0] + "[-]";
            string info = "";
            if (Configration.isEngVerBuilding)
            {
                // English builds mark the value's place with "{s}". The template needs at least
                // one marker, or infoA[1] is out of range.
                string[] infoA = Configration.constellationConfig[gameStatus.constellID][1].Split(new string[]{"{s}"}, System.StringSplitOptions.None);
                // Values are read at a stride of ten per star, so star 3 reads index (3-1)*10 =
                // 20.
                info = infoA[0]+ Configration.constellValueConfig[gameStatus.constellID][(gameStatus.constellStar-1) * 10] + infoA[1]; 
            }
            else
            {
                // Other builds split on the letter 's'. Only the first two pieces are used, so the
                // value goes where the first 's' was.
                string[] infoA = Configration.constellationConfig[gameStatus.constellID][1].Split('s');
                info = infoA[0]+ Configration.constellValueConfig[gameStatus.constellID][(gameStatus.constellStar-1) * 10] + infoA[1]; 
            }
            dialogView.getLabel("constellinfolab").text = info;
            // The background sprite is chosen by star (star 1 gives constellbg_0) and drawn at 50x
            // scale, 1.5 units above the constell_<id> icon added next.
            dialogView.AddImage(dialogg, "constell", "constellAtlas", "constellbg_"+(gameStatus.constellStar-1), new Vector3(-90, 41.5f, 0), new Vector3(50, 50, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            dialogView.AddImage(dialogg, "constell_"+gameStatus.constellID, "constellAtlas", "constell_"+gameStatus.constellID, new Vector3(-90, 40, 0), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
        }

        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            string[] info = sender.name.Split('_');
            switch (sender.name)
            {
                case "changeconstell":
                    {
                        // The second argument, 20, is the same sub-type byte that processConstell
                        // accepts in the reply.
                        Message msg = new Message(4, 20);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                        break;
                    }
                case "returnbut":
                    {
                        Facade.RemoveMediator(ConstellDialogMediator.MEDIATOR_NAME);
                        break;
                    }
             }
            // This runs after every click, including names matched by neither case and the click
            // that just removed this mediator.
            gameStatus.RefreshConstell = true;
        }


        public void processConstell(byte[] data)
        {
            // Position 1 skips the payload's first byte. The next byte is the sub-type, and only
            // 20 is handled; other sub-types are ignored.
            dis.setBuffer(data);
            dis.setPosition(1);
            byte b = dis.readByte();
            if (b == 20)
            {
                bool result = dis.readBool();
                if (result)
                {
                    // On success, the soldier's slot at selectConstellID gets three values: the
                    // constellation id, a fixed 1, and a byte read from the reply.
                    SoldierData soldier = myInfo.Soldiers[gameStatus.soldierId];
                    soldier.constellation[gameStatus.selectConstellID][0] = gameStatus.constellID;
                    soldier.constellation[gameStatus.selectConstellID][1] = 1;
                    soldier.constellation[gameStatus.selectConstellID][2] = dis.readByte();
                    // Listeners are notified before the dialog is removed.
                    SendNotification(NotificationDefine.NOTIFICATION_CONSTELLATION_CHANGED);
                    Facade.RemoveMediator(ConstellDialogMediator.MEDIATOR_NAME);
                }
                else
                {
                    // On failure, the next field in the reply is the error text, which is shown as
                    // tips type 2.
                    Facade.RemoveMediator(ConstellDialogMediator.MEDIATOR_NAME);
                    gameStatus.TipsType = 2;
                    gameStatus.dialogTips = dis.readString();
                    // An open tips dialog is removed first and SHOW_TIPS is sent. Otherwise the
                    // popup command is asked to open DialogTipsMediator.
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
                case "MSG_SOLDIER":
                    {
                        processConstell(notification.Body as byte[]);
                        break;
                    }
            }
        }
    }
}
