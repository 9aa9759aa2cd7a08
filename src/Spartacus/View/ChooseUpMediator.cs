/*
 * Runs the popup where stars are spent on one of three upgrades. When its view is ready, it asks
 * the server for the current offer. The reply sets the three button icons and the five percentage
 * labels. Clicking "upbutton_N" sends N as the chosen upgrade. On a zero result, the star cost for
 * N is subtracted from gameStatus, ChooseFightDifMediator refreshes its star labels through
 * STARCHANGE, and this popup removes itself. Any other result is looked up as a tip message and
 * shown in the tip dialog.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.Net;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.util;

namespace Assets.valdaren.Spartacus.View
{
    internal class ChooseUpMediator : ValdarenMediator
    {

        public const string MEDIATOR_NAME = "MEDIATOR_ChooseUpMediator";
        private int maxfightlv, sumstars, getstars;
        private UILabel[] showlabel = new UILabel[3];
        private UILabel[] addlabel = new UILabel[5];
        private GameStatusVO gameStatus;
        private ChooseUpView chooseUpView;
        private UIPanel panChooseUp;
        private GameObject[] buttong = new GameObject[3];
        /// <summary>
        /// These five titles match the five percentage values by position, so addlabel[i] shows
        /// addtitle[i] followed by addnum[i] and "%".
        /// </summary>
        private string[] addtitle = new string[]{Common.getLocaleString("cs_ChooseUpMediator_89_0"),Common.getLocaleString("cs_ChooseUpMediator_89_1"),Common.getLocaleString("cs_ChooseUpMediator_89_2"),Common.getLocaleString("cs_ChooseUpMediator_89_3"),Common.getLocaleString("cs_ChooseUpMediator_89_4")};
        private MyInfoVo myInfo;
        /// <summary>
        /// Star cost per button index: button 0 costs 3, button 1 costs 15, button 2 costs 30.
        /// removeType is used as the index, so only 0 to 2 are valid.
        /// </summary>
        private byte[] removeStar = new byte[]{3,15,30};
        private DataInputStream dis = new DataInputStream();
        /// <summary>
        /// Holds the index from the most recent upgrade click, so the server's reply knows which
        /// cost to deduct.
        /// </summary>
        private byte removeType;
        private byte[] buttonindex = new byte[3];
        private short[] addnum = new short[5];
        private UILabel[] labAddition = new UILabel[5];
        public ChooseUpMediator()
            : base(MEDIATOR_NAME, new GameObject("ChooseUpView").AddComponent<ChooseUpView>(), false)
        {
           
        }
        public override IList<string> ListNotificationInterests()
        {
            List<string> notifaction = new List<string>();
            notifaction.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_FIGHTINGTOWER]);
            notifaction.Add("NOTIFICATION_GUIDE_CHANGED");
            return notifaction;
        }
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
            chooseUpView = ViewComponent as ChooseUpView;
            panChooseUp = chooseUpView.getPane("ChooseUp");
            for (int i = 0; i < 3; i++)
            {
                buttong[i] = chooseUpView.getSprite("upbutton_" + i);
            }
            for (int i = 0; i < showlabel.Length; i++)
            {
                showlabel[i] = chooseUpView.getLabel("showlabel_" + i);
            }

            for (int i = 0; i < addlabel.Length; i++)
            {
                addlabel[i] = chooseUpView.getLabel("addlabel_" + i);
            }
            // The offer request carries no payload, and its reply is decoded in processTower.
            Message msg = new Message(MSG_Define.MSG_FIGHTINGTOWER, MSG_Define.MSG_FIGHTINGTOWER_IMPROVEATTRIB_INFO);
            Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
        }
        /// <summary>
        /// Writes the floor label, both star counts and one percentage label per entry in index. An
        /// array longer than five would run past addlabel and addtitle.
        /// </summary>
        private void setLabel(short[] index)
        {
            // The floor shown is one less than BabelTowerNum, so floor 6 displays 5.
            showlabel[0].text = Common.getLocaleString("cs_ChooseUpMediator_93_0") + (gameStatus.BabelTowerNum - 1) + Common.getLocaleString("cs_ChooseUpMediator_93_1");
            showlabel[1].text = Common.getLocaleString("cs_ChooseUpMediator_94_0") + gameStatus.BabelGetStarNum;
            showlabel[2].text = Common.getLocaleString("cs_ChooseUpMediator_95_0") + gameStatus.BabelStarNum;
            for (int i = 0; i < index.Length; i++)
            {
                addlabel[i].text = addtitle[i] + index[i] + "%";
            }
        }
        /// <summary>
        /// In each of the three buttons, only the child sprite named "icon" is changed, to
        /// "uplabel_" plus the server's byte, and is then resized to its native pixel size.
        /// </summary>
        private void setButton(byte[] index)
        {
            for (int i = 0; i < buttong.Length; i++)
            {
                UISprite[] nGui = buttong[i].GetComponentsInChildren<UISprite>();
                foreach (UISprite nb in nGui)
                {
                    if (nb.name.Equals("icon"))
                    {
                        nb.spriteName = "uplabel_" + index[i];
                        nb.MakePixelPerfect();
                    }
                }
            }
        }
        public override void OnRegister()
        {
            base.OnRegister();
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
        }
        public override void OnRemove()
        {
            base.OnRemove();
        }
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);

            String[] names = sender.name.Split('_');
            switch (sender.name)
            {
                default:
                    if (names[0].Equals("upbutton"))
                    {
                        // "upbutton_1" stores 1, and the reply handler then deducts removeStar[1],
                        // which is 15 stars.
                        removeType = Convert.ToByte(names[1]);
                        Message msg = new Message(MSG_Define.MSG_FIGHTINGTOWER, MSG_Define.MSG_FIGHTINGTOWER_IMPROVEATTRIB);
                        msg.writeByte(removeType);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                    }
                    break;
            }
        }
        public override void HandleNotification(INotification notification)
        {
            this.dis.setBuffer(notification.Body as byte[]);
            this.dis.setPosition(1);
            switch (notification.Name)
            {
                case "MSG_FIGHTINGTOWER":
                    Debug.LogWarning("MSG_FIGHTINGTOWER");
                    processTower(notification.Body as byte[]);
                    break;
            }
        }

        public void processTower(byte[] data)
        {
            this.dis.setBuffer(data);
            this.dis.setPosition(1);
            Debug.LogWarning("processTower");
            // The first byte is skipped and the next byte picks the sub-command. The offer reply
            // is three icon bytes followed by five shorts, and the upgrade reply is one short
            // result code.
            switch (dis.readByte())
            {
                case MSG_Define.MSG_FIGHTINGTOWER_IMPROVEATTRIB_INFO:
                    Debug.LogWarning("MSG_FIGHTINGTOWER_IMPROVEATTRIB_INFO");
                    for (int i = 0; i < 3; i++)
                    {
                        this.buttonindex[i] = dis.readByte();
                        Debug.LogWarning(this.buttonindex[i].ToString("g"));
                    }
                    for (int i = 0; i < 5; i++)
                    {
                        this.addnum[i] = dis.readShort();
                        Debug.LogWarning(this.addnum[i].ToString("g"));
                    }

                    this.setButton(this.buttonindex);
                    this.setLabel(this.addnum);
                    
                    break;
                case MSG_Define.MSG_FIGHTINGTOWER_IMPROVEATTRIB:
                    short type = dis.readShort();
                    Debug.LogWarning("result_" + type.ToString("g"));
                    if (type == 0)
                    {
                        // gameStatus is shared through its proxy, so the deduction is visible to
                        // ChooseFightDifMediator before it handles STARCHANGE and rereads the star
                        // values.
                        gameStatus.BabelStarNum -= removeStar[removeType];
                        this.SendNotification(ChooseFightDifMediator.STARCHANGE);
                        // This popup removes itself only on success; on failure it stays open, so
                        // the player can pick again.
                        Facade.RemoveMediator(ChooseUpMediator.MEDIATOR_NAME);
                    }
                    else
                    {
                        gameStatus.TipsType = 2;
                        // A non-zero result code is used directly as the key for the tip text
                        // shown in the tip dialog.
                        gameStatus.dialogTips = Configration.getString(type);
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
                    break;
            }
        }
    }
}
