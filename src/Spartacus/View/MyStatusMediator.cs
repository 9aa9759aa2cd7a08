/*
 * Runs the player status bar. OnInitializeViewCompleted sets the head icon, fills the labels and
 * bars by sending NOTIFICATION_MYINFO_CHANGED to itself and sums the combat value of fighting
 * soldiers. At certain newbie guide steps it also disables every BoxCollider in the pane; SHOW_BOX
 * or a guide return at step 25 turns them back on. Pressing the head icon sets isPressDown and
 * sends a request, and the reply builds an info popup only while the press lasts. The add-power
 * button shows a tip or a dialog, and OnDialogResult sends the chosen refill request.
 */
using UnityEngine;
using System.Collections;
using Assets.valdaren.framework.impl;
using PureMVC.Interfaces;
using System.Collections.Generic;
using System;
using Assets.valdaren.Spartacus;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.impl;
using Umeng;

namespace Assets.valdaren.Spartacus.View
{
    class MyStatusMediator : ValdarenMediator
    {
        public new const string MEDIATOR_NAME = "MEDIATOR_MyStatusMediator";
        public const string SHOW_MYCOMBAT = "SHOW_MYCOMBAT";
        public const string HIDE_MYSTATUS_INFO = "HIDE_MYSTATUS_INFO";
        public const string SHOW_BOX = "SHOW_BOX";
        private MyStatusView myStatusView;
        private MyInfoVo myInfo;
        private GameObject panMystatusg;
        private GameStatusVO gameStatus;

        private UISprite headiconUI;
        private GameObject headicong;
        private GameObject combatChangeValueGO;
        private GameObject myInfomsg;
        private DataInputStream dis = new DataInputStream();
        /// <summary>
        /// Timer value from the user-info reply, shown as minutes and seconds while Power is below
        /// 100.
        /// </summary>
        private short seconds;
        /// <summary>
        /// Fight field rank from the same reply: / 5 picks the fightlevel name and % 5 + 1 the sub
        /// rank, so 13 gives fightlevel[2] with 4.
        /// </summary>
        private byte fightfield_level;
        /// <summary>
        /// True only between a head-icon press and its release; a reply that arrives after the
        /// release or after HIDE_MYSTATUS_INFO builds no popup.
        /// </summary>
        private bool isPressDown;
        /// <summary>
        /// Sum of Configration.getCombatNum over the soldiers that have isFighting set.
        /// </summary>
        private int combat;
        private GameObject levelchangeg;
        /// <summary>
        /// Six rank names, covering fightfield_level / 5 from 0 to 5.
        /// </summary>
        private string[] fightlevel = new string[] { Common.getLocaleString("cs_MyStatusMediator_99_0"), 
            Common.getLocaleString("cs_MyStatusMediator_99_1"), 
            Common.getLocaleString("cs_MyStatusMediator_99_2"), 
            Common.getLocaleString("cs_MyStatusMediator_99_3"), 
            Common.getLocaleString("cs_MyStatusMediator_99_4"), 
            Common.getLocaleString("cs_MyStatusMediator_99_5") };
        public MyStatusMediator() :
            base(MEDIATOR_NAME, new GameObject("mystatus").AddComponent<MyStatusView>(), false)
        {
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> list = new List<string>();
            list.Add("NOTIFICATION_SOLDIERMENU_SHOWING");
            list.Add("NOTIFICATION_SOLDIERMENU_CLOSING");
            list.Add("NOTIFICATION_GUIDE_CHANGED");
            list.Add("NOTIFICATION_MYINFO_CHANGED");
            list.Add("NOTIFICATION_GUIDE_RETURN");
            // Header whose replies HandleNotification reads under the MSG_USERINFO name.
            list.Add(MSG_Define.MSG_HEADER_NAME[22]);

            list.Add(SHOW_MYCOMBAT);
            list.Add(HIDE_MYSTATUS_INFO);
            list.Add(SHOW_BOX);
            return list;
        }

        public override void OnRegister()
        {
            base.OnRegister();
            this.myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            this.gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
        }

        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
            myStatusView = ViewComponent as MyStatusView;
            panMystatusg = myStatusView.getPane("panMystatus").gameObject;
            myStatusView.getImage("headicon").spriteName = "headicon_" + myInfo.Head;
            // This mediator listens for NOTIFICATION_MYINFO_CHANGED, so sending it here fills the
            // bars and labels through HandleNotification, which acts only when the view reports
            // IsReady.
            this.SendNotification("NOTIFICATION_MYINFO_CHANGED");
            // Adds into the combat field rather than into a local, starting from the field's
            // default of 0.
            foreach (SoldierData temp in myInfo.Soldiers.Values)
            {
                if (temp.isFighting)
                {
                    this.combat += Configration.getCombatNum(temp);
                }
            }
            myStatusView.getLabel("labcombat").text = string.Empty + this.combat;


            // Locks the pane while the newbie guide runs: below step 25, with NpcType 6, at step
            // 25 on level 10 or at step 27 on level 12, every BoxCollider under it is disabled so
            // its buttons ignore clicks.
            if (this.gameStatus.NewbieGuideStep < 25 || this.gameStatus.NpcType == 6 || (this.gameStatus.NewbieGuideStep == 25 && this.myInfo.Level == 10) ||
                (this.gameStatus.NewbieGuideStep == 27 && this.myInfo.Level == 12))
            {
                BoxCollider[] boxs = panMystatusg.GetComponentsInChildren<BoxCollider>();
                foreach (BoxCollider box in boxs)
                {
                    box.enabled = false;
                }
            }



        }




        /// <summary>
        /// Builds the head-icon popup from the fields that the last user-info reply filled. It
        /// first reports newbie task 6 if that task is still 0, and it destroys any previous popup
        /// before making a new one.
        /// </summary>
        private void myInfoMsg()
        {
            if (this.gameStatus.NewbieTask[6] == 0)
            {
                this.gameStatus.NewBieTaskIndex = 6;
                Message msg = new Message(16, 8);
                msg.writeByte(this.gameStatus.NewBieTaskIndex);
                Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
            }


            if (this.myInfomsg != null)
            {
                GameObject.Destroy(this.myInfomsg);
            }
            this.myInfomsg = myStatusView.AddSprite(panMystatusg.gameObject, "MyMsg", Vector3.zero, Vector3.one);
            myStatusView.AddImage(myInfomsg, "bg", "newgeneralAtlas", "rect_2", new Vector3(255, -20, -1),
              new Vector3(180, 110, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            // At 100 power or more no timer is shown; below that, a seconds value of 125 reads as
            // 2 minutes and 5 seconds through / 60 and % 60.
            if (this.myInfo.Power >= 100)
            {
                myStatusView.AddLabel(myInfomsg, "power", string.Empty, Common.getLocaleString("cs_MyStatusMediator_114_0") + " --/--", Color.white, new Vector3(170, 10, -3),
                    Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Left);
            }
            else
            {
                myStatusView.AddLabel(myInfomsg, "power", string.Empty, Common.getLocaleString("cs_MyStatusMediator_114_0") + this.seconds / 60 + Common.getLocaleString("cs_MyStatusMediator_114_1") + this.seconds % 60 + Common.getLocaleString("cs_MyStatusMediator_114_2"), Color.white, new Vector3(170, 10, -3),
                                Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Left);
            }
            // Experience still needed for this level: with PlayerExp[4] at 500, level 5 and Exp
            // 320, the label shows 180. PlayerExp is indexed by Level - 1, so level 1 reads entry
            // 0.
            myStatusView.AddLabel(myInfomsg, "exp", string.Empty, Common.getLocaleString("cs_MyStatusMediator_116_0") + (Configration.PlayerExp[this.myInfo.Level - 1] - this.myInfo.Exp), Color.white, new Vector3(170, -20, -3),
                Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Left);
            // Rank 25 maps to fightlevel[5] and shows no sub rank; any other value appends
            // fightfield_level % 5 + 1.
            if (this.fightfield_level == 25)
            {
                myStatusView.AddLabel(myInfomsg, "fightlevel", string.Empty, Common.getLocaleString("cs_MyStatusMediator_126_0") + this.fightlevel[this.fightfield_level / 5], Color.white, new Vector3(170, -50, -3),
                    Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Left);
            }
            else
            {
                myStatusView.AddLabel(myInfomsg, "fightlevel", string.Empty, Common.getLocaleString("cs_MyStatusMediator_126_0") + this.fightlevel[this.fightfield_level / 5] + (this.fightfield_level % 5 + 1), Color.white, new Vector3(170, -50, -3),
                    Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Left);
            }
            myStatusView.AddBoxCollider(myInfomsg, new Vector3(220, -180, -3), new Vector3(1000, 500, 1));
        }




        /// <summary>
        /// Only step 80 has an effect, and it disables every collider in the pane.
        /// HandleNotification passes 80 when NpcType is 6 and the guide step otherwise.
        /// </summary>
        public void changeGuideStep(int stepCount)
        {
            switch (stepCount)
            {
                case 80:
                    BoxCollider[] boxs = panMystatusg.GetComponentsInChildren<BoxCollider>();
                    foreach (BoxCollider box in boxs)
                    {
                        box.enabled = false;
                    }

                    break;
            }
        }


        /// <summary>
        /// Expects dis to already point past the first byte, as HandleNotification sets it. Only
        /// sub-command 23, the number the OnPress request is built with, is read, as a short timer
        /// followed by a byte rank. The popup is drawn only if the icon is still pressed.
        /// </summary>
        public void processUserInfo()
        {
            byte head = dis.readByte();



            if (head == 23)
            {

                this.seconds = dis.readShort();
                Debug.LogWarning("seconds=" + this.seconds);
                this.fightfield_level = dis.readByte();
                Debug.LogWarning("fightfield_level=" + this.fightfield_level);
                if (this.isPressDown)
                {
                    this.myInfoMsg();
                }
            }
        }

        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                case "MSG_USERINFO":
                    dis.setBuffer(notification.Body as byte[]);
                    dis.setPosition(1);
                    processUserInfo();
                    break;

                case "NOTIFICATION_SOLDIERMENU_SHOWING":
                    if (myStatusView != null)
                        myStatusView.gameObject.SetActive(false);
                    break;
                case "NOTIFICATION_SOLDIERMENU_CLOSING":
                    if (myStatusView != null)
                        myStatusView.gameObject.SetActive(true);
                    break;
                case "NOTIFICATION_MYINFO_CHANGED":
                    if (myStatusView != null && myStatusView.IsReady)
                    {
                        // Bar fills are ratios: Power 60 out of MaxPower 120 gives 0.5. Because
                        // this is float division, a zero divisor yields infinity or NaN instead of
                        // throwing.
                        myStatusView.getImage("powerbar").fillAmount = (float)this.myInfo.Power / (float)this.myInfo.MaxPower;
                        myStatusView.getImage("expbar").fillAmount = (float)this.myInfo.Exp / (float)Configration.PlayerExp[this.myInfo.Level - 1];
                        myStatusView.getLabel("labName").text = myInfo.Nickname;

                        myStatusView.getLabel("labLevel").text = this.myInfo.Level + string.Empty;
                        // Above 100, the power number is wrapped in a colour tag that [-] closes
                        // before the slash.
                        if (myInfo.Power > 100)
                        {
                            myStatusView.getLabel("labMp").text = "[ffe600]" + myInfo.Power + "[-]/" + myInfo.MaxPower;
                        }
                        else
                        {
                            myStatusView.getLabel("labMp").text = myInfo.Power + "/" + myInfo.MaxPower;
                        }
                        // Up to guide step 4, the money shown is 10000 lower than the stored
                        // value, so 12000 displays as 2000.
                        if (this.gameStatus.NewbieGuideStep <= 4)
                        {
                            myStatusView.getLabel("labMoney").text = string.Empty + (this.myInfo.Money - 10000);
                        }
                        else
                        {
                            myStatusView.getLabel("labMoney").text = string.Empty + (this.myInfo.Money);
                        }
                        myStatusView.getLabel("labGold").text = string.Empty + myInfo.Gold;
                        myStatusView.getLabel("viplevel").text = "VIP " + myInfo.Vip;
                    }
                    break;
                case "NOTIFICATION_GUIDE_CHANGED":
                    if (this.gameStatus.NpcType == 6)
                    {
                        changeGuideStep(80);
                    }
                    else
                    {
                        changeGuideStep(this.gameStatus.NewbieGuideStep);
                    }
                    break;
                case "NOTIFICATION_GUIDE_RETURN":
                    GuideRetuen(this.gameStatus.NewbieGuideStep);
                    break;
                // Recomputes from zero into a local and then stores it, so repeated notifications
                // don't pile up.
                case SHOW_MYCOMBAT:
                    int combat = 0;
                    foreach (SoldierData temp in myInfo.Soldiers.Values)
                    {
                        if (temp.isFighting)
                        {
                            combat += Configration.getCombatNum(temp);
                        }
                    }
                    myStatusView.getLabel("labcombat").text = string.Empty + combat;
                    this.combat = combat;
                    break;
                case HIDE_MYSTATUS_INFO:
                    // Clearing the flag stops a pending user-info reply from drawing the popup
                    // again.
                    this.isPressDown = false;
                    if (this.myInfomsg != null)
                    {
                        GameObject.Destroy(this.myInfomsg);
                    }
                    break;
                case SHOW_BOX:
                    BoxCollider[] boxs = panMystatusg.GetComponentsInChildren<BoxCollider>();
                    foreach (BoxCollider box in boxs)
                    {
                        box.enabled = true;
                    }
                    break;
            }
        }
        /// <summary>
        /// Only step 25 re-enables the pane's colliders; other steps do nothing.
        /// </summary>
        public void GuideRetuen(int returnCount)
        {
            switch (returnCount)
            {
                case 25:

                    BoxCollider[] boxs = panMystatusg.GetComponentsInChildren<BoxCollider>();
                    foreach (BoxCollider box in boxs)
                    {
                        box.enabled = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Every click first closes any tips mediator and the button dialog, then acts on the
        /// button name.
        /// </summary>
        public override void OnClick(UnityEngine.GameObject sender)
        {
            base.OnClick(sender);
            string[] tempStrArr = sender.name.Split('_');
            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
            this.SendNotification("HIDE_BUTTONDIALOG");
            switch (sender.name)
            {
                // Logs an analytics event with the username, sets IsVip and opens the VIP view;
                // the tovip dialog result opens the same view with IsVip false.
                case "butVip":
                    Dictionary<string, string> kvp = new Dictionary<string, string>();
                    kvp.Add("点击VIP", "查看VIP");
                    kvp.Add("点击VIP帐号", this.gameStatus.Username);
                    Umeng.Analytics.Event("ChickVIPLook", kvp, 1);
                    this.gameStatus.IsVip = true;
                    this.SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator));
                    break;
                case "butAddPower":
                    Dictionary<string, string> powerKvp = new Dictionary<string, string>();
                    powerKvp.Add("点击补充体力", "补充体力");
                    powerKvp.Add("点击补充体力帐号", this.gameStatus.Username);
                    Umeng.Analytics.Event("ChickAddPower", powerKvp, 1);
                    // There are three outcomes. Full power shows a tip. With no item 324 and Gold
                    // below costValue[28][1], a yes/no dialog offers tovip. Otherwise IsAddPower
                    // is set and a confirm dialog returns addpower, and its text names the gold
                    // cost only when no item 324 is held.
                    if (myInfo.Power == myInfo.MaxPower)
                    {
                        this.gameStatus.TipsType = 2;
                        this.gameStatus.dialogTips = Common.getLocaleString("cs_MyStatusMediator_177_0");
                        if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                        {
                            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            this.SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            this.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    else if (myInfo.countEquipmentById(324) == 0 && myInfo.Gold < Configration.costValue[28][1])
                    {
                        this.SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_SoldierMenuMediator_1344_0"), Common.getLocaleString("cs_MyStatusMediator_356_0"), new string[] { "tovip", "cancel" }));
                    }
                    else
                    {
                        this.gameStatus.IsAddPower = true;
                        if (myInfo.countEquipmentById(324) != 0)
                        {
                            this.SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_MyStatusMediator_150_0"), Common.getLocaleString("cs_MyStatusMediator_257_0"), new string[] { "addpower", "cancel" }));
                        }
                        else
                        {
                            this.SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_MyStatusMediator_150_0"), Common.getLocaleString("cs_MyStatusMediator_150_1") + Configration.costValue[28][1] + Common.getLocaleString("cs_MyStatusMediator_150_2"), new string[] { "addpower", "cancel" }));
                        }
                    }
                    break;

            }
        }

        /// <summary>
        /// addpower sends the refill request with byte 0 when at least one item 324 is held and 1
        /// otherwise. Any other result, such as cancel, clears IsAddPower, while addpower leaves it
        /// set.
        /// </summary>
        public override void OnDialogResult(string result)
        {
            base.OnDialogResult(result);
            switch (result)
            {
                case "addpower":
                    Message msg = new Message(2, 15);
                    if (myInfo.countEquipmentById(324) != 0)
                    {
                        msg.writeByte(0);
                    }
                    else
                    {
                        msg.writeByte(1);
                    }
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                    break;
                case "tovip":
                    this.gameStatus.IsVip = false;
                    this.SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator));
                    break;
                default:
                    this.gameStatus.IsAddPower = false;
                    break;
            }
        }

        /// <summary>
        /// Acts on any sender whose name starts with headicon. A press sets isPressDown, logs an
        /// event and sends a request with no body, whose reply may draw the popup; the release
        /// clears the flag and destroys the popup.
        /// </summary>
        public override void OnPress(UnityEngine.GameObject sender, bool isDown)
        {
            base.OnPress(sender, isDown);
            this.SendNotification("HIDE_BUTTONDIALOG");
            if (sender.name.StartsWith("headicon"))
            {
                if (isDown)
                {
                    isPressDown = true;
                    Debug.LogWarning("down");
                    Dictionary<string, string> kvp = new Dictionary<string, string>();
                    kvp.Add("点击头像", "点击头像");
                    kvp.Add("点击头像帐号", this.gameStatus.Username);
                    Umeng.Analytics.Event("ChickHead", kvp, 1);
                    Message msg = new Message(22, 23);

                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                }
                else
                {
                    isPressDown = false;
                    if (this.myInfomsg != null)
                    {
                        GameObject.Destroy(this.myInfomsg);
                    }
                }
            }
        }
    }
}
