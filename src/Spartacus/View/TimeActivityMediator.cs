/*
 * Runs a daily sign-in panel: it asks the server for the sign-in state, then draws a nine-per-row
 * calendar of signed, missed and later days, a scrolling list of per-day rewards, and seven tier
 * buttons with a reward row and a claim control. OnInitializeViewCompleted sends a MSG_SIGNIN_SHOW
 * request, and the reply comes back as a MSG_SIGNIN notification. processTimeActivity parses that
 * reply into maxDay, today, daySignupStatus and status, builds the list, and raises
 * INIT_TIMEACTIVITYMEDIATOR so that initUI, showsignupReward and initButton draw the rest, in that
 * order. Clicking a missed day sends a make-up request that is confirmed through a Yes/No dialog
 * answered in OnDialogResult, while tier buttons set sendday, which the claim button sends. Later
 * replies update status and maxsuppnum and redraw only the affected widgets, and messages are
 * shown by filling gameStatus.dialogTips and opening DialogTipsMediator.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework.Net;
using Assets.valdaren.Spartacus.View.Component;
using System.Xml;
namespace Assets.valdaren.Spartacus.View
{
    /// <summary>
    /// Mediator between the sign-in view and the socket proxy. Requests go out by assigning a
    /// Message to the proxy's Data, and replies come back as notifications that HandleNotification
    /// routes to processTimeActivity.
    /// </summary>
    class TimeActivityMediator : ValdarenMediator
    {
        public const string MEDIATOR_NAME = "MEDIATOR_TimeActivityMediator";

        /// <summary>
        /// SHOW and HIDE only scale the view with a tween. HIDE also marks the mediator as leaving,
        /// so OnAllTweenOver removes it once the shrink finishes.
        /// </summary>
        public const string SHOW_TIMEACTIVITYMEDIATOR = "SHOW_TIMEACTIVITYMEDIATOR";
        public const string HIDE_TIMEACTIVITYMEDIATOR = "HIDE_TIMEACTIVITYMEDIATOR";


        private TimeActivityView timeActivityView;

        private UIPanel panTimeActivity;

        /// <summary>
        /// Raised by processTimeActivity after the show reply is parsed, so that initUI can rely on
        /// daySignupStatus, today and status being filled.
        /// </summary>
        public const string INIT_TIMEACTIVITYMEDIATOR = "INIT_TIMEACTIVITYMEDIATOR";
        private Message msg;
        private GameObject _checkListGO;
        private GameStatusVO gameStatus;
        private UIPanel timeActivityListPanel;
        private UIScrollView timeActivityListDragPanel;
        private UIGrid timeActivityGrid;
        /// <summary>
        /// Scratch value reused for each reward row in showList. It holds the type code looked up
        /// from Configration.equiptype for the current item id.
        /// </summary>
        private int ItemType;
        private UILabel maxsupplab;
        private GameObject buttonobj;
        private GameObject rewardg;
        /// <summary>
        /// Set by HIDE_TIMEACTIVITYMEDIATOR and read in OnAllTweenOver to choose between removing
        /// the mediator and just hiding the loading screen.
        /// </summary>
        private bool isLeaving = false;

        //登陆天数
        private int today = 0;
        /// <summary>
        /// Holds how many entries of daySignupStatus are true. It is compared against the daynum
        /// thresholds to decide which tier reward becomes claimable.
        /// </summary>
        private int signintype = 0;
        private int signincount = 0;
        /// <summary>
        /// One flag per day, with length maxDay, read from the show reply. A true value means the
        /// day is already signed.
        /// </summary>
        private bool[] daySignupStatus;
        private byte maxsuppnum = 0;
        /// <summary>
        /// The 1-based day number of the last missed-day cell the player clicked. The same value
        /// goes into both the make-up request and its confirmation.
        /// </summary>
        private byte suppleday = 0;
        private GameObject signinGO = null;
        /// <summary>
        /// The clicked make-up button. It is destroyed once the server confirms the make-up so the
        /// cell can be redrawn as signed.
        /// </summary>
        private GameObject tempsuppleGO;
        private int maxDay = 1;
        /// <summary>
        /// Thresholds for the seven tier buttons, in button order. Each value also ends the
        /// button's name and is sent as sendday, so every value must fit in a byte: 255 is the
        /// largest that Convert.ToByte accepts.
        /// </summary>
        private int[] daynum = new int[]{ 1, 5, 10, 15, 20, 25, 255 };
        /// <summary>
        /// Per-tier state from the server, indexed like daynum. initButton draws an enabled claim
        /// button for 1, a grey disabled one for 0 and a text label for any other value, and a
        /// successful claim sets it to 2.
        /// </summary>
        private byte[] status;

        /// <summary>
        /// Filled by initUI. initButton indexes it without checks, so initUI has to run first.
        /// </summary>
        private UIImageButton[] daySelect = new UIImageButton[7];
        private int butType = 0;
        private DataInputStream dis = new DataInputStream();
        /// <summary>
        /// The daynum value of the tier currently shown. It is sent with the claim request and
        /// matched back to a tier index when replies arrive.
        /// </summary>
        private byte sendday = 0;

        /// <summary>
        /// The view component is created here as a new GameObject, so each instance of this
        /// mediator owns its own TimeActivityView.
        /// </summary>
        public TimeActivityMediator()
            : base(MEDIATOR_NAME, new GameObject("TimeActivityView").AddComponent<TimeActivityView>())
        {
        }
       

        public override IList<string> ListNotificationInterests()
        {
            var interests = new List<string>();
            interests.Add(SHOW_TIMEACTIVITYMEDIATOR);
            interests.Add(HIDE_TIMEACTIVITYMEDIATOR);
            interests.Add(INIT_TIMEACTIVITYMEDIATOR);
            // The header name registered here has to equal the "MSG_SIGNIN" case label in
            // HandleNotification, or server replies would never reach processTimeActivity.
            interests.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_SIGNIN]);
            return interests;
        }
        public override void OnRegister()
        {
            base.OnRegister();
            // The loading screen stays up until showList, initUI or the end of a show tween sends
            // HIDE_LOADING.
            SendNotification(LoadingMediator.SHOW_LOADING);
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
        }
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
            timeActivityView = ViewComponent as TimeActivityView;
            //尺寸
            panTimeActivity = timeActivityView.getPane("panTimeActivity");
            

            maxsupplab = timeActivityView.getLabel("supplenum");
            timeActivityListPanel = timeActivityView.getPane("list");
            timeActivityListDragPanel = timeActivityListPanel.GetComponent<UIScrollView>();
            timeActivityListDragPanel.disableDragIfFits = true;

            // The grid arranges reward boxes horizontally in 95 by 75 cells, five per row. For
            // example, box 7 lands in row 1, column 2.
            timeActivityGrid = timeActivityListPanel.gameObject.AddComponent<UIGrid>();
            timeActivityGrid.cellWidth = 95;
            timeActivityGrid.cellHeight = 75;
            timeActivityGrid.maxPerLine = 5;
            timeActivityGrid.arrangement = UIGrid.Arrangement.Horizontal;

            // Assigning the message to the socket proxy's Data is how this code sends a request.
            // The reply is expected as a MSG_SIGNIN notification whose sub-type is
            // MSG_SIGNIN_SHOW.
            msg = new Message(MSG_Define.MSG_SIGNIN, MSG_Define.MSG_SIGNIN_SHOW);
            Facade.RetrieveProxy(SocketProxy.PROXY_NAME).Data = msg;
        }

        /// <summary>
        /// Builds one reward box per day, from 1 to maxDay. Each box uses the first SignupReward
        /// node whose days attribute equals that day. Boxes with an index below num get a done
        /// mark, and all sprites and labels in the remaining boxes are tinted grey.
        /// processTimeActivity passes the supplement count from the show reply as num.
        /// </summary>
        void showList(int num)
        {
            for (int i = 0; i < maxDay; i++)
            {
               // The hex suffix keeps names such as ShowcomboList_0a unique for each index.
               GameObject box = timeActivityView.AddSprite(timeActivityListPanel.gameObject, "ShowcomboList_" + i.ToString("x2"), Vector3.zero, Vector3.one);
               
                XmlNodeList rewardList = Configration.signupRewardXml.SelectNodes("SignupReward[@days=" + (i + 1) + "]");
                timeActivityView.AddImage(box, "itembg_" + i, "newgeneralAtlas", "box", new Vector3(6, 0, -1), Vector3.one);
               
                    // Only the first matching reward node is drawn, and the code assumes at least
                    // one node exists for each day up to maxDay.
                    XmlElement rewardELM = (XmlElement)rewardList[0];
                    int num1 = int.Parse(rewardELM.GetAttribute("count"));
                    ItemType = Configration.equiptype[int.Parse(rewardELM.GetAttribute("itemid"))];
                    string rewardatlas=null;
                    // The item's type code picks the sprite atlas. Codes not listed leave
                    // rewardatlas null.
                    switch (ItemType)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                           rewardatlas ="equipAtlas";
                            break;

                        case 6:
                        case 7:
                        case 10:
                        case 20:
                        case 22:
                            rewardatlas = "materialAtlas";
                            break;
                        case 8:
                        case 9:
                        case 11:
                        case 14:
                        case 15:
                        case 16:
                        case 17:
                        case 18:
                        case 19:
						case 23:
                            rewardatlas = "mallAtlas";
                            break;
                    }
                    // These two item ids take their icon from the general atlas, whatever their
                    // type code is.
                    if (int.Parse(rewardELM.GetAttribute("itemid")) == 159 || int.Parse(rewardELM.GetAttribute("itemid")) == 321)
                    {
                        rewardatlas = "newgeneralAtlas";
                    }
                    // Types 10, 20 and 22 get overlays from the item's config. A job icon appears
                    // when extendvalue0 is positive. A star is anchored to the item image, with a
                    // left pivot when extendvalue1 is between 1 and 4 and a right pivot otherwise.
                    if (ItemType == 10||ItemType==22||ItemType==20)
                    {
                        UISprite im =timeActivityView.AddImage(box, "equipimg", rewardatlas, "equip_" + Configration.getEquipmentIcon(int.Parse(rewardELM.GetAttribute("itemid"))), new Vector3(6, 2, box.transform.position.z - 3), Vector3.one);
                        XmlElement propconfig = Configration.getEquipmentConfig(int.Parse(rewardELM.GetAttribute("itemid")));
                        if (propconfig != null)
                        {
                            if (int.Parse(propconfig.GetAttribute("extendvalue0")) > 0)
                            {
                                timeActivityView.AddImage(box, "jobimg", rewardatlas, "blueprintjob_" + int.Parse(propconfig.GetAttribute("extendvalue0")), new Vector3(9, 0, box.transform.position.z - 3), new Vector3(33, 32, 1), UISprite.Type.Sliced);
                            }
                            if (int.Parse(propconfig.GetAttribute("extendvalue1")) > 0 && int.Parse(propconfig.GetAttribute("extendvalue1")) < 5)
                            {
                                UISprite starImage = timeActivityView.AddImage(box, "starimg", rewardatlas, "blueprintstar_" + int.Parse(propconfig.GetAttribute("extendvalue1")), new Vector3(-24, 1, box.transform.position.z - 3), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left);
                                Configration.setAnchor(starImage,im,0,starImage.width,3,3+starImage.height, 0, 0,0,0);
                            }
                            else
                            {
                                UISprite starImage = timeActivityView.AddImage(box, "starimg", rewardatlas, "blueprintstar_" + int.Parse(propconfig.GetAttribute("extendvalue1")), new Vector3(38, 1, box.transform.position.z - 3), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right);
                                Configration.setAnchor(starImage,im,-starImage.width,0,3,3+starImage.height,1,1,0,0);
                            }
                        }
                    }
                    else if (ItemType == 18)
                    {
                        XmlElement propconfig = Configration.getEquipmentConfig(int.Parse(rewardELM.GetAttribute("itemid")));
                        if (propconfig != null)
                        {

                            XmlNodeList heroList = Configration.configXML.SelectNodes("Heros/Hero[@id=" + int.Parse(propconfig.GetAttribute("extendvalue0")) + "]");
                            for (int j = 0; j < heroList.Count; j++)
                            {

                                XmlElement heroELM = (XmlElement)heroList[j];
                                GameObject equipsp = timeActivityView.AddSprite(box,"equipimg", Vector3.zero, Vector3.one * 0.6f);
                                timeActivityView.AddImage(equipsp, "heroicon", "soldierAtlas", "herohead_" + heroELM.GetAttribute("icon"), new Vector3(0, -48, equipsp.transform.position.z - 1), Vector3.one, UISprite.Type.Sliced, UIWidget.Pivot.Bottom);
                                if (int.Parse(propconfig.GetAttribute("extendvalue1")) == 1)
                                {
                                    timeActivityView.AddImage(box, "patchicon", "soldierAtlas", "patchicon", new Vector3(-10, 20, box.transform.position.z - 5), Vector3.one);
                                }
                            }
                        }
                    }
                    else
                    {
                        timeActivityView.AddImage(box, "equipimg", rewardatlas, "equip_" + Configration.getEquipmentIcon(int.Parse(rewardELM.GetAttribute("itemid"))), new Vector3(6, 0, -3), Vector3.one);
                    }

                    if (num1 > 1)
                    {
                        timeActivityView.AddLabel(box, "count", string.Empty, string.Empty + num1, Color.white, new Vector3(32, -25, -4), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Right);
                    }
                    // num is compared with the 0-based index, so num = 3 marks the boxes for days
                    // 1 to 3 and greys all later boxes.
                    if (i < num)
                    {
                        timeActivityView.AddImage(box, "Signupicon", "missionAtlas", "everyok", new Vector3(15, 3, -4), Vector3.one);
                    }
                    else
                    {
                        // Greying runs after every child is added, so the icon, overlays and count
                        // label are all included.
                        UISprite[] sp = box.GetComponentsInChildren<UISprite>();
                        for (int j = 0; j < sp.Length; j++)
                        {
                            sp[j].color = Color.gray;
                        }
                        UILabel[] lb = box.GetComponentsInChildren<UILabel>();
                        for (int j = 0; j < lb.Length; j++)
                        {
                            lb[j].color = Color.gray;
                        }
                    }
                // The collider and UIDragScrollView let the box be clicked and also drag the
                // scroll view.
                timeActivityView.AddBoxCollider(box, new Vector3(6, 0, 0), new Vector3(100, 80, timeActivityView.getBoxColliderZValue()));
                box.AddComponent<UIDragScrollView>();
            }
            // The grid position is set now and set again one frame later through DelayExectue,
            // with the same arguments both times.
            NGUIFix26To35.SetGridPositon(timeActivityListDragPanel, timeActivityGrid, new Vector3(-195, 110, -1));
			DelayExectue.DelayExectueFrame(1, delegate() {
                NGUIFix26To35.SetGridPositon(timeActivityListDragPanel, timeActivityGrid, new Vector3(-195, 110, -1));
			});
            SendNotification(LoadingMediator.HIDE_LOADING);


        }

        /// <summary>
        /// Redraws the tier buttons and the claim control for tier index type (0 to 6). The old
        /// claim control is destroyed first, so only one exists at a time. The selected button gets
        /// the pressed sprite on all states and the rest get the normal sprite. Depends on
        /// daySelect from initUI and on status from the show reply.
        /// </summary>
        void initButton(int type)
        {
            if (buttonobj != null)
            {
                GameObject.Destroy(buttonobj);
            }
            buttonobj = timeActivityView.AddSprite(panTimeActivity.gameObject, "Giftbutton", Vector3.zero, Vector3.one);

            for (int i = 0; i < 7; i++)
            {
                if (i == type)
                {
                    daySelect[i].hoverSprite = "pressbutton_1";
                    daySelect[i].disabledSprite = "pressbutton_1";
                    daySelect[i].normalSprite = "pressbutton_1";
                    daySelect[i].pressedSprite = "pressbutton_1";
                    daySelect[i].gameObject.GetComponentInChildren<UISprite>().spriteName = "pressbutton_1";
                    // status[type] chooses the control: 1 gives a clickable getGiftButton, 0 gives
                    // the same button greyed and disabled, and any other value gives only a yellow
                    // label.
                    if (status[i] == 1)
                    {
                        timeActivityView.AddColorButton(buttonobj, "getGiftButton", "newgeneralAtlas", Common.getLocaleString("cs_TimeActivityMediator_67_0"), Color.white, "button_2", "button_2", "pressbutton_2", "button_2", new Vector3(210, -173, 0), Vector3.one, new Vector3(0, -3, -1), Vector3.one * 16);
                    }
                    else if (status[i] == 0)
                    {
                        UIImageButton sp =timeActivityView.AddColorButton(buttonobj, "getGiftButton", "newgeneralAtlas", Common.getLocaleString("cs_TimeActivityMediator_72_0"), new Color32(170, 170, 170, 255), "button_2", "button_2", "pressbutton_2", "button_2", new Vector3(210, -173, 0), Vector3.one, new Vector3(0, -3, -1), Vector3.one * 16);
                        sp.isEnabled = false;
                        sp.GetComponentInChildren<UISprite>().color = new Color32(170, 170, 170, 255);
                    }
                    else
                    {
                        timeActivityView.AddLabel(buttonobj, "lab", string.Empty, Common.getLocaleString("cs_TimeActivityMediator_80_0"), Color.yellow, new Vector3(210, -173, -1), Vector3.one * 16, UILabel.Effect.Outline);
                    }
                }
                else
                {
                    daySelect[i].hoverSprite = "button_1";
                    daySelect[i].disabledSprite ="button_1";
                    daySelect[i].normalSprite = "button_1";
                    daySelect[i].pressedSprite = "button_1";
                    daySelect[i].gameObject.GetComponentInChildren<UISprite>().spriteName = "button_1";    
                }
            }
        }

        /// <summary>
        /// Draws the calendar on the checkList sprite, nine cells per row. Cell i sits at x = -249
        /// + (i % 9) * 55 and y = 135 - (i / 9) * 50. For example, i = 10 gives x = -194 and y =
        /// 85. It then creates the seven tier buttons.
        /// </summary>
        void initUI()
        {

            _checkListGO = timeActivityView.getSprite("checkList");
            for (int i = 0; i < daySignupStatus.Length; i++)
            {
                // A signed day gets a background, its number and a second icon on top. A day
                // before today that is not signed gets a clickable checkadd_ button named with the
                // 1-based day. Later days get only a background and number.
                if (daySignupStatus[i])
                {
                    timeActivityView.AddImage(_checkListGO, "checkicon", "activityAtlas", "checkicon_2", new Vector3(-249 + i % 9 * 55, 135 - i / 9 * 50, -1), Vector3.one);
                    timeActivityView.AddLabel(_checkListGO, "daynum", string.Empty, string.Empty + (i + 1), Color.yellow, new Vector3(-249 + i % 9 * 55, 130 - i / 9 * 50, -3), new Vector3(15,15,1),UILabel.Effect.Outline);
                    timeActivityView.AddImage(_checkListGO, "checkicon", "activityAtlas", "checkicon_0", new Vector3(-249 + i % 9 * 55, 135 - i / 9 * 50, -1), Vector3.one);
                }
                else if (i < today)
                {
                    timeActivityView.AddImage(_checkListGO, "checkicon", "activityAtlas", "checkicon_2", new Vector3(-249 + i % 9 * 55, 135 - i / 9 * 50, -1), Vector3.one);
                    // The button name carries the day as 1-based, so checkadd_11 is cell index 10.
                    // OnClick parses this suffix back into suppleday.
                    timeActivityView.AddImageButton(_checkListGO, "checkadd_" + (i + 1), "activityAtlas", "checkicon_1", "checkicon_1", "checkicon_1", "checkicon_1", new Vector3(-249 + i % 9 * 55, 135 - i / 9 * 50, -1), Vector3.one);
                }
                else
                {
                    timeActivityView.AddImage(_checkListGO, "checkicon", "activityAtlas", "checkicon_2", new Vector3(-249 + i % 9 * 55, 135 - i / 9 * 50, -1), Vector3.one);
                    timeActivityView.AddLabel(_checkListGO, "daynum", string.Empty, string.Empty + (i + 1), Color.yellow, new Vector3(-249 + i % 9 * 55, 130 - i / 9 * 50, -3), new Vector3(15, 15, 1),UILabel.Effect.Outline);
                }
            }
            
            // The labels follow daynum: six thresholds joined to a locale suffix, then one label
            // taken wholly from a locale string for the last entry.
            string[] selectname = new string[] { "1" + Common.getLocaleString("cs_TimeActivityMediator_78_0"), "5" + Common.getLocaleString("cs_TimeActivityMediator_78_0"), "10" + Common.getLocaleString("cs_TimeActivityMediator_78_0"), "15" + Common.getLocaleString("cs_TimeActivityMediator_78_0"), "20" + Common.getLocaleString("cs_TimeActivityMediator_78_0"), "25" + Common.getLocaleString("cs_TimeActivityMediator_78_0"), Common.getLocaleString("cs_TimeActivityMediator_83_0") };
            for (int i = 0; i < selectname.Length; i++)
            {
                // Buttons are 75 units apart starting at x = -225, so the seventh sits at x = 225.
                // The name suffix is the daynum value that OnClick turns into sendday.
                daySelect[i] = timeActivityView.AddColorButton(panTimeActivity.gameObject, "daySelect_"+daynum[i], "newgeneralAtlas", selectname[i], new Color32(106, 57, 6, 255), "button_1", "button_1", "pressbutton_1", "button_1", new Vector3(-225 + i * 75, -100, 0), Vector3.one, new Vector3(0, -3, -1), Vector3.one * 17);
                
            }
            
            SendNotification(LoadingMediator.HIDE_LOADING);
        }



        /// <summary>
        /// Rebuilds the reward row for a day threshold, with one slot per matching SignupReward
        /// node. Slot i is placed at x = -210 + i * 85, and the old row is destroyed first. Unlike
        /// showList, every matching node is drawn, blueprint overlays are added only for type 10,
        /// and the count label appears even for a count of 1.
        /// </summary>
        public void showsignupReward(int num)
        {
            XmlNodeList rewardList = Configration.signupRewardXml.SelectNodes("SignupReward[@days=" + num + "]");
            Debug.Log("signupRewardList =" + rewardList.Count);
            if (rewardg != null)
            {
                GameObject.Destroy(rewardg);
            }
            rewardg = timeActivityView.AddSprite(panTimeActivity.gameObject, "rewardMenu", new Vector3(-0, -172, 0), Vector3.one);
            for (int i = 0; i < rewardList.Count; i++)
            {
                string rewardatlas =string.Empty ;
                XmlElement rewardELM = (XmlElement)rewardList[i];
                int num1 = int.Parse(rewardELM.GetAttribute("count"));
                int itemtype = Configration.equiptype[int.Parse(rewardELM.GetAttribute("itemid"))]; ;
                // The name carries the slot index and the item id. OnClick splits it on '_' and
                // reads the item id from the third part to show its info.
                GameObject reward = timeActivityView.AddSprite(rewardg, "reward_"+i+"_"+int.Parse(rewardELM.GetAttribute("itemid")), new Vector3(-210+i*85, 0, 0), Vector3.one);
                timeActivityView.AddBoxCollider(reward, new Vector3(0,0,-1),new Vector3(65,65,timeActivityView.getBoxColliderZValue()));
                timeActivityView.AddImage(reward, "box", "newgeneralAtlas", "box", Vector3.zero, Vector3.one);
                
                // Three specific item ids take their icon from the general atlas under their raw
                // id, bypassing the type switch.
                if (int.Parse(rewardELM.GetAttribute("itemid")) == 159 || int.Parse(rewardELM.GetAttribute("itemid")) == 321 || int.Parse(rewardELM.GetAttribute("itemid"))==395)
                {
                    rewardatlas = "newgeneralAtlas";
                    timeActivityView.AddImage(reward, "equipimg", rewardatlas, "equip_" + int.Parse(rewardELM.GetAttribute("itemid")), new Vector3(0, 0, 0), Vector3.one);
                }
                else
                {
                    switch (itemtype)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                            rewardatlas = "equipAtlas";
                            break;

                        case 6:
                        case 7:
                        case 10:
                        case 20:
                        case 22:
                            rewardatlas = "materialAtlas";
                            break;
                        case 8:
                        case 9:
                        case 11:
                        case 14:
                        case 15:
                        case 16:
                        case 17:
                        case 18:
                        case 19:
						case 23:
                            rewardatlas = "mallAtlas";
                            break;
                    }

                    Debug.LogWarning("itemid="+itemtype);
                    if (itemtype == 10)
                    {
                        UISprite rewardImage=timeActivityView.AddImage(reward, "equipimg", rewardatlas, "equip_" + Configration.getEquipmentIcon(int.Parse(rewardELM.GetAttribute("itemid"))), new Vector3(0, 2, reward.transform.position.z - 1), Vector3.one);
                        XmlElement propconfig = Configration.getEquipmentConfig(int.Parse(rewardELM.GetAttribute("itemid")));
                        if (propconfig != null)
                        {
                            if (int.Parse(propconfig.GetAttribute("extendvalue0")) > 0)
                            {
                                // Each overlay gets its own panel at a lower z (-3 for job, -4 for
                                // star), which puts it in front of the item image.
                                UIPanel jobpanel = timeActivityView.AddPane(reward, "jobimg", new Vector3(0, 0, -3), Vector3.one);
                                timeActivityView.AddImage(jobpanel.gameObject, "jobimg", rewardatlas, "equip_" + int.Parse(propconfig.GetAttribute("extendvalue0")), new Vector3(3, -5, reward.transform.position.z - 1), new Vector3(33, 32, 1), UISprite.Type.Sliced);
                            }
                            if (int.Parse(propconfig.GetAttribute("extendvalue1")) > 0 && int.Parse(propconfig.GetAttribute("extendvalue1")) < 5)
                            {
                                UIPanel starpanel = timeActivityView.AddPane(reward, "starimg", new Vector3(0, 0, -4), Vector3.one);
                                UISprite starImage = timeActivityView.AddImage(starpanel.gameObject, "starimg", rewardatlas, "blueprintstar_" + int.Parse(propconfig.GetAttribute("extendvalue1")), new Vector3(-30, 1, reward.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left);
                                Configration.setAnchor(starImage,rewardImage,0,starImage.width,3,3+starImage.height, 0, 0,0,0);
                            }
                            else
                            {
                                UIPanel starpanel = timeActivityView.AddPane(reward, "starimg", new Vector3(0, 0, -4), Vector3.one);

                                UISprite starImage = timeActivityView.AddImage(starpanel.gameObject, "starimg", rewardatlas, "blueprintstar_" + int.Parse(propconfig.GetAttribute("extendvalue1")), new Vector3(32, 1, reward.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right);
                                Configration.setAnchor(starImage,rewardImage,-starImage.width,0,3,3+starImage.height, 1, 1,0,0);
                            }
                        }
                    }
                    else
                    {
                        // Other types use the raw item id as the sprite suffix, not the icon
                        // looked up through Configration.getEquipmentIcon as in showList.
                        timeActivityView.AddImage(reward, "equipimg", rewardatlas, "equip_" + int.Parse(rewardELM.GetAttribute("itemid")), new Vector3(0, 0, -1), Vector3.one);
                    }
                }
                
                timeActivityView.AddLabel(reward, "equipcount", "MSYH", string.Empty + num1, Color.yellow, new Vector3(30, -30, -5), Vector3.one * 16, UILabel.Effect.Shadow,UIWidget.Pivot.Right);
            }
        }

        /// <summary>
        /// After a tween ends, the mediator removes itself if HIDE started the tween. Otherwise
        /// only the loading screen is hidden.
        /// </summary>
        public override void OnAllTweenOver()
        {
            base.OnAllTweenOver();
            if (isLeaving)
            {
                Facade.RemoveMediator(MEDIATOR_NAME);
            }
            else
            {
                SendNotification(LoadingMediator.HIDE_LOADING);
            }
        }


        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {
               
                case HIDE_TIMEACTIVITYMEDIATOR:

                    addTween(TweenType.Scale, timeActivityView.gameObject, UITweener.Method.EaseInOut, 0.30f, new Vector3(0.01F, 0.01F, 0.01F));
                    startTween();
                    isLeaving = true;
                    break;
                case SHOW_TIMEACTIVITYMEDIATOR:

                    addTween(TweenType.Scale, timeActivityView.gameObject, UITweener.Method.EaseInOut, 0.30f, Vector3.one);
                    startTween();
                    break;
                // Runs after the show reply is parsed. The order matters: initUI creates daySelect
                // before initButton reads it. butType starts at 0, so the first tier (daynum 1) is
                // selected and sendday is set to match.
                case INIT_TIMEACTIVITYMEDIATOR:
                    initUI();
                    showsignupReward(daynum[butType]);
                    initButton(butType);
                    sendday= (byte)daynum[butType];
                    break;
                // This string has to equal MSG_Define.MSG_HEADER_NAME[MSG_SIGNIN] as registered
                // above, and the body is the raw reply bytes.
                case "MSG_SIGNIN":
                    processTimeActivity(notification.Body as byte[]);
                    break;

            }
        }

        /// <summary>
        /// Parses one sign-in reply with the shared DataInputStream. Reading starts at offset 1, so
        /// byte 0 is skipped and the next byte selects the sub-message. Field order in each branch
        /// must match the server exactly, because every read moves the position forward.
        /// </summary>
        private void processTimeActivity(byte[] data)
        {

            dis.setBuffer(data);
            dis.setPosition(1);
            switch (dis.readByte())
            {

                case MSG_Define.MSG_SIGNIN_SHOW:
                    int v = dis.readInt();
                    int isvip = v >> 16;
                    // The server packs several values into one int: bits 8..15 give the number of
                    // reward days to list, and the bits from 16 up are read into isvip. Example: v
                    // = 0x0001_1E00 gives maxDay 30 and isvip 1. The low byte is today's day of the month.
                    maxDay = (v >> 8) & 0xff;
                    today = v & 0xff;
                    // The supplement count is shown in the label, and also passed to showList as
                    // the number of boxes to mark as done.
                    byte supplenum = dis.readByte();
                    maxsupplab.text = Common.getLocaleString("cs_TimeActivityMediator_415_0") +
                    supplenum + Common.getLocaleString("cs_TimeActivityMediator_415_1");
                    // This flag is read only to move the position past it, so that the day flags
                    // that follow line up.
                    bool ifcanadd = dis.readBool();
                    // Then one flag a day (signed in or not) and the state of each day-count reward.
                    daySignupStatus = new bool[maxDay];
                    for (int i = 0; i < maxDay; i++)
                    {
                        daySignupStatus[i] = dis.readBool();
                        // The count accumulates into the field, giving the number of signed days
                        // that is later compared with the daynum thresholds.
                        if (daySignupStatus[i]) maxsuppnum++;
                    }
                    // Seven tier states follow, one per daynum entry.
                    status = new byte[7];
                    for (int i = 0; i < 7; i++)
                    {
                        status[i] = dis.readByte();
                    }

                        showList(supplenum);
                    // The init notification is sent only after status and daySignupStatus are
                    // filled, which initUI and initButton depend on.
                    SendNotification(INIT_TIMEACTIVITYMEDIATOR);
                    break;
                case MSG_Define.MSG_SIGNIN_SUPPLEMENT://登陆
                    // On success, a Yes/No dialog is opened with this mediator as listener, and
                    // the server-sent string as its text. Its "ok"/"cancel" answers return to
                    // OnDialogResult. On failure, the server's message is shown in
                    // DialogTipsMediator.
                    bool result = dis.readBool();
                    if (result)
                    {
                        if (signinGO == null)
                        {
                            SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[] { OptionDialogMediator.DialogType.YesNo, this, Common.getLocaleString("cs_TimeActivityMediator_159_0"), dis.readString(),new string[]{"ok", "cancel"} }));
                        }
                    }
                    else
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = dis.readString();
                        // If the tips mediator is already registered, it is removed and SHOW_TIPS
                        // is sent. Otherwise a popup command opens it. The same pattern repeats
                        // below.
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification(DialogTipsMediator.SHOW_TIPS);
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    break;
                case MSG_Define.MSG_SIGNIN_SUPPLEMENT_CONFIRM:
                    bool result1 = dis.readBool();
                    // A confirmed make-up adds one signed day. If the new count equals a
                    // threshold, that tier becomes claimable. For example, going from 9 to 10 sets
                    // status[2] to 1, and the claim control is redrawn only if tier 10 is the one
                    // on screen.
                    if (result1)
                    {
                        maxsuppnum += 1;
                        for (int i = 0; i < 7; i++)
                        {
                            if (daynum[i] == maxsuppnum)
                            {
                                status[i] = 1;
                                if (sendday == daynum[i])
                                {
                                    initButton(i);
                                }
                                break;
                            }
                        }
                        // The clicked make-up button is removed, and the cell for suppleday is
                        // redrawn as signed using the calendar formula with index suppleday - 1.
                        // For example, day 12 gives x = -139 and a label at y = 80.
                        if (tempsuppleGO != null)
                        {
                            GameObject.Destroy(tempsuppleGO);
                        }
                        timeActivityView.AddLabel(_checkListGO, "daynum", "MSYH", string.Empty + suppleday, Color.yellow, new Vector3(-249 + (suppleday - 1) % 9 * 55, 130 - (suppleday - 1) / 9 * 50, 0), new Vector3(15,15,1), UILabel.Effect.Outline);
                        timeActivityView.AddImage(_checkListGO, "checkicon", "activityAtlas", "checkicon_0", new Vector3(-249 + (suppleday - 1) % 9 * 55, 135 - (suppleday - 1) / 9 * 50, -1), Vector3.one);

                    }
                    else
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = dis.readString();
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification(DialogTipsMediator.SHOW_TIPS);
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    break;
                case MSG_Define.MSG_SIGNIN_REWARD:
                    // A return code of 0 marks the tier matching sendday as claimed (2), which
                    // makes initButton draw a label instead of a button. Any other code is turned
                    // into a message through Configration.getString.
                    short retcode = dis.readShort();
                    if (retcode == 0)
                    {
                        for (int i = 0; i < 7; i++)
                        {
                            if (sendday == daynum[i])
                            {
                                status[i] = 2;
                                initButton(i);
                                break;
                            }
                        }
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_TimeActivityMediator_293_0");
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification(DialogTipsMediator.SHOW_TIPS);
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    else
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Configration.getString(retcode);
                            if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                            {
                                Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                                SendNotification(DialogTipsMediator.SHOW_TIPS);
                            }
                            else
                            {
                                SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                            }
                    }
                    break;
            }
        }

        /// <summary>
        /// Only "ok" acts: it sends the confirmation for the suppleday chosen by the earlier
        /// checkadd_ click. "cancel" sends nothing, and the server state is unchanged.
        /// </summary>
        public override void OnDialogResult(string result)
        {
            base.OnDialogResult(result);
            switch (result)
            {
                case "ok":
                    msg = new Message(MSG_Define.MSG_SIGNIN, MSG_Define.MSG_SIGNIN_SUPPLEMENT_CONFIRM);
                    msg.writeByte(suppleday);
                    Facade.RetrieveProxy(SocketProxy.PROXY_NAME).Data = msg;
                    break;
                case "cancel":
                    
                    break;
            }
        }

        /// <summary>
        /// Routes clicks by object name. closeButton removes the mediator right away, without the
        /// shrink tween. getGiftButton sends a claim for sendday. Other names are matched by prefix
        /// or by '_'-separated parts.
        /// </summary>
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            string[] tempArr = sender.name.Split('_');
            switch (sender.name)
            {
                case "closeButton":
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
                
                case "getGiftButton":
                    Debug.Log("开始领取");
                    Message msg1 = new Message(MSG_Define.MSG_SIGNIN, MSG_Define.MSG_SIGNIN_REWARD);
                    Debug.LogWarning("senday="+sendday);
                    msg1.writeByte(sendday);
                    Facade.RetrieveProxy(SocketProxy.PROXY_NAME).Data = msg1;

                    break;

                default:
                    // checkadd_ buttons carry a 1-based day number. It fits in a byte because
                    // maxDay is masked to at most 255.
                    if (sender.name.StartsWith("checkadd_"))
                    {
                        tempsuppleGO = sender;
                        suppleday = (byte)Convert.ToInt32(sender.name.Substring(sender.name.IndexOf("_") + 1));
                        msg = new Message(MSG_Define.MSG_SIGNIN, MSG_Define.MSG_SIGNIN_SUPPLEMENT);
                        msg.writeByte(suppleday);
                        Facade.RetrieveProxy(SocketProxy.PROXY_NAME).Data = msg;
                    }
                    else
                     if (tempArr[0].Equals("daySelect"))
                     {

                         // The suffix is the daynum value, so clicking daySelect_15 sets sendday
                         // to 15, shows the day-15 rewards and highlights tier index 3.
                         sendday = Convert.ToByte(tempArr[1]);
                         showsignupReward(Convert.ToInt32(tempArr[1]));

                         for (int i = 0; i < 7; i++)
                         {
                             if (sendday == daynum[i])
                             {
                                 initButton(i);
                                 break;
                             }
                         }
                     }
                     else
                    if (tempArr[0].Equals("reward"))
                     {
                         // The item id is the third part of a reward_<slot>_<itemid> name. The tip
                         // uses the config's info attribute, or a fixed locale string when no
                         // config is found.
                         int itemid = int.Parse(tempArr[2]);
                         gameStatus.TipsType = 9;
                         XmlElement pro_conf = Configration.getEquipmentConfig(itemid);
                         if (pro_conf != null)
                         {
                             gameStatus.dialogTips = Common.getLocaleString("cs_TimeActivityMediator_472_0") + pro_conf.GetAttribute("info");
                         }
                         else
                         {
                             gameStatus.dialogTips =
                             Common.getLocaleString("cs_TimeActivityMediator_474_0");

                         }
                         if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                         {
                             Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                             SendNotification(DialogTipsMediator.SHOW_TIPS);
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
