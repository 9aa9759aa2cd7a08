/*
 * Drives the soldier menu: a root view with three tabs (equipment, skills, constellation), each
 * backed by a sub-view that is created on demand and slid into place. Clicks and dialog results
 * build requests that are handed to the socket proxy by assigning its Data. The server's
 * MSG_SOLDIER and MSG_HALL replies come back as notifications whose byte bodies processSoldier and
 * processHall parse into the shared MyInfoVo before redrawing. gameStatus.soldierId names the
 * soldier every draw method reads, and buttontype records which tab is live, which steers the
 * branch each reply or reselection takes. OnRegister must run first because every handler reads
 * myInfo and gameStatus, and a tab's widgets stay null until OnInitializeViewCompleted has run for
 * its sub-view.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.Net;
using UnityEngine;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.util;
using PureMVC.Interfaces;
using Assets.valdaren.Spartacus;

namespace Assets.valdaren.Spartacus.View
{
    /// <summary>
    /// Builds on ValdarenMediator, whose tween helpers, eventDispatcher and view callbacks are used
    /// throughout. OnInitializeViewCompleted, OnClick, OnDrag, OnObjectTweenOver and OnDialogResult
    /// are overridden here, and each one calls the base version as well as doing its own work.
    /// </summary>
    class SoldierMenuMediator : ValdarenMediator
    {
        /// <summary>
        /// Registration key for this mediator. The class removes itself with
        /// Facade.RemoveMediator(MEDIATOR_NAME) on close, on the shop, VIP, train, breakthrough and
        /// formation jumps, and when a "closelabel" tween finishes.
        /// </summary>
        public const string MEDIATOR_NAME = "MEDIATOR_SoldierMenuMediator";

        /// <summary>
        /// Notification names used inside the menu. Most appear in ListNotificationInterests and
        /// are also sent from this class. SHOW_SOLDIER_IN_EQUIP and RETURNSKILL are subscribed, but
        /// their cases in HandleNotification do nothing.
        /// </summary>
        public const string SHOW_SOLDIER_IN_EQUIP = "SHOW_SOLDIER_IN_EQUIP";
        public const string SHOW_SOLDIER_SKILL_VIEW = "SHOW_SOLDIER_SKILL_VIEW";
        public const string SHOW_SOLDIER_EQUIP_VIEW = "SHOW_SOLDIER_EQUIP_VIEW";
        public const string SHOW_SOLDIER_CONSTELL_VIEW = "SHOW_SOLDIER_CONSTELL_VIEW";
        public const string SHOW_SOLDIERHEAD = "SHOW_SOLDIERHEAD";
        public const string SHOW_DELECTENTER = "SHOW_DELECTENTER";
        public const string SHOW_COMBAT = "SHOW_COMBAT";
        public const string CLOSEBAG = "CLOSEBAG";
        public const string RETURNSKILL = "RETURNSKILL";
        public const string SHOW_SOLDIER_INFO = "SHOW_SOLDIER_INFO";
        /// <summary>
        /// Re-entry request handled in HandleNotification. It switches on
        /// gameStatus.soldierMenuType (1 equipment, 2 skill, 3 constellation), which the sub-view
        /// init cases set, and asks the server for that soldier's data again.
        /// </summary>
        public const string JUMP_SHOW_SOLDIER_INFO = "JUMP_SHOW_SOLDIER_INFO";

        /// <summary>
        /// The four names below are notifications this mediator both sends and receives.
        /// CHANGE_EQUIPUPMSG carries a byte body holding the new enhancement level of the equipment
        /// that was last clicked.
        /// </summary>
        public const string ADD_LIGHTS_IN_SoldierMenuMediator = "ADD_LIGHTS_IN_SoldierMenuMediator";
        public const string REMOVE_LIGHTS_SoldierMenuMediator = "REMOVE_LIGHTS_SoldierMenuMediator";
        public const string SHOW_SOLDIERMENUMEDIATOR = "SHOW_SOLDIERMENUMEDIATOR";
        public const string HIDE_SOLDIERMENUMEDIATOR = "HIDE_SOLDIERMENUMEDIATOR";
        public const string CHANGE_EQUIPUPMSG = "CHANGE_EQUIPUPMSG";
        public const string OPEN_CONSTELL = "OPEN_CONSTELL";

        /// <summary>
        /// Sub-views for the three tabs. Only the one chosen by gameStatus.SoldiermenuType is built
        /// when the root view initializes. The others stay null until their tab button is clicked,
        /// so code that uses equipView, skillView or constrllView depends on that tab having been
        /// opened.
        /// </summary>
        private SoldierComboView soldierComboView;
        private SoldierMenuView soldierMenuView;
        private SoldierConstellView constrllView;
        private SoldierEquipView equipView;
        private SoldierSkillView skillView;

        /// <summary>
        /// Both are fetched from their proxies in OnRegister and then shared with every other
        /// mediator that reads the same proxies. Writes to them, such as removing a soldier, are
        /// seen elsewhere.
        /// </summary>
        private GameStatusVO gameStatus;
        private MyInfoVo myInfo;

        /// <summary>
        /// Set by OnClick to the equipment box that was last clicked. Its name has the form
        /// "equip_slot" or "equip_slot_equipId". Its collider is switched off while the change
        /// popup is open, and a change reply turns it back on.
        /// </summary>
        private GameObject changeupg;//换装备按钮
        private GameObject allSkillMenug;//技能界面
        private GameObject propertyg;//英灵主菜单
        private GameObject equipMenug;//装备界面
        private GameObject constellMenug;//天赋界面
        /// <summary>
        /// The sub-view that currently sits at the origin. Each SHOW_SOLDIER_*_VIEW case moves it
        /// 960 units down, then makes the newly built sub-view the current one.
        /// </summary>
        private GameObject tweenoverg;
        private GameObject propertyListg;//左下角数值的列表
        private GameObject soldierEquipg;

        /// <summary>
        /// Guide arrow created by changeGuideStep. The skill, equip and tab clicks destroy it
        /// whenever it is not null.
        /// </summary>
        private FSpriteAnimation arrowFsa;
        private UIImageButton skillupbut;//技能升级按钮
        private UISprite soldierexpui;
        private UIPanel menuPanel;
        private UILabel skillMoneyLab;
        private UILabel selectSoliderNameLab;
        private UILabel myMoneyLab;
        private UILabel myGoldLab;
        private BoxCollider fbxBoxCollider;
        private GameObject light2Down;
        private GameObject light2Up;
        /// <summary>
        /// Active tab: 0 equipment, 1 skills, 2 constellation. It is set in the sub-view init cases
        /// and by the tab buttons. SHOW_SOLDIERHEAD, the MSG_SOLDIER_INFO reply,
        /// showUnderlineProperty and the soldierList click all branch on it.
        /// </summary>
        private byte buttontype;
        /// <summary>
        /// Set to true by CHANGE_EQUIPUPMSG just before it resends the equip request. The next
        /// successful MSG_HALL_CHANGEEQUIPMENT reply then takes the branch that only re-reads
        /// properties and redraws, and that branch sets the flag back to false.
        /// </summary>
        private bool isChangeInfo = false;//判断是否具有交换装备信息的权利
        /// <summary>
        /// Set in the root view's init so that the first sub-view to finish initializing skips its
        /// SHOW_SOLDIER_*_VIEW slide, since it was already placed at the origin. Each init case
        /// flips it back to false after that.
        /// </summary>
        private bool isfirst;
        /// <summary>
        /// Centres of the seven constellation slots in showConstellMenu, indexed by slot. x rises
        /// by 50 per slot and y alternates between 150 and 90, which gives a zig-zag row.
        /// </summary>
        private Vector3[] constellVector = new Vector3[]
        {
            new Vector3(-139,150,0),
            new Vector3(-89,90,0),
            new Vector3(-39,150,0),
            new Vector3(11,90,0),
            new Vector3(61,150,0),
            new Vector3(111,90,0),
            new Vector3(161,150,0)
        };

        /// <summary>
        /// The three tab buttons, looked up as "asoldierButton_0" to "asoldierButton_2" and
        /// restyled by selectTab.
        /// </summary>
        private UIImageButton[] butTab = new UIImageButton[3];
        /// <summary>
        /// One holder per skill box, indexed by skill slot. showSkillBox loops over skills.Length,
        /// so it relies on a soldier having at most three skills.
        /// </summary>
        private GameObject[] allskillg = new GameObject[3];
        /// <summary>
        /// Equipment boxes for slots 0 to 5, filled by showSoldierEquip. Several handlers loop over
        /// all six to switch their colliders on or off.
        /// </summary>
        private GameObject[] soldierEquipBoxg=new GameObject[6];
        /// <summary>
        /// Indexed by constellation slot. The LockBox click puts constellopen[slot] into the unlock
        /// confirmation text.
        /// </summary>
        private int[] constellopen = new int[] { 1, 16, 32, 50, 70, 80, 90 };
        /// <summary>
        /// selectTab repaints the tabs only when its index differs from this value. The starting
        /// value of -1 makes the first call with any index from 0 to 2 pass that check.
        /// </summary>
        private int selectedTabNum = -1;
        private int[] growcount = new int[] { 0, 0 };
        /// <summary>
        /// Separate from isfirst. The first showSoldierEquip only records Combat and tempid, so
        /// opening the menu does not animate a combat change.
        /// </summary>
        private bool isFirst = true;
        private int[] constellopenmoney = new int[] { 0, 100, 300, 500, 700, 900, 1100 };

        private GameObject ringg;//新手引导的光圈
        /// <summary>
        /// OnObjectTweenOver reads this to alternate the ring pulse: 1 grows it back, 2 shrinks it
        /// again, and 0 (set whenever the ring is destroyed) stops the loop.
        /// </summary>
        private byte ringtype = 0;//0不要显示1放大2缩小

        private UILabel constellNamelab;//天赋的中间显示
        private UILabel constellLevellab;
        private UILabel constellInfolab;
        private UILabel nextInfolab;
        private UILabel constellRefreshlab;
        private UILabel constellupsoullab;
        private UIImageButton constellupButton;
        private UIImageButton constellrefreshButton;
        private UIImageButton soldierToBreakthrough;
        private UISprite soulupicon;
        private UISprite coinicon;
        private GameObject soldierInfo;
        /// <summary>
        /// One reader shared by processHall and processSoldier. Each call resets the buffer and
        /// moves to position 1, so byte 0 of every payload is skipped and byte 1 is the sub-type.
        /// </summary>
        private DataInputStream dis = new DataInputStream();
        private UILabel closelabel;
        private GameObject constellInfoMenug;
        /// <summary>
        /// Costs shown for a constellation refresh, indexed by gameStatus.ConstellRefreshNum. The
        /// refresh reply caps that counter at 3 before using it, so from that path indexes 0 to 3
        /// are read.
        /// </summary>
        private int[] constellRefreshnum = new int[] { 10, 50, 100, 100, 100 };
        private UISprite nowConstellUI;
        private UISprite newConstellUIbg;
        private GameObject selectSkillObj;
        private GameObject selectEquipObj;
        private GameObject selectFoodObj;

        private GameObject skillListg;
        private GameObject tempdelectg;
        private GameObject _constellInfog;
        private GameObject constellg;
        private UILabel skillnamelab;//技能的中间显示
        private UILabel skilllvlab;
        private UILabel skillrdlab;
        private UILabel skillinfolab;
        /// <summary>
        /// Costs shown for a skill refresh, indexed by gameStatus.SkillrefreshNum. The skill
        /// refresh reply caps the counter at 3 in the same way.
        /// </summary>
        private int[] skillRefreshnum = new int[] { 10, 50, 100, 100, 100 };
        private int[] skillValue = new int[] { 1, 4, 7, 10 };
        /// <summary>
        /// Parsed from the clicked box name "equip_slot_id": equipChangeType is the slot and
        /// equipChangeID the equipment id. CHANGE_EQUIPUPMSG reuses both to rebuild the change
        /// request.
        /// </summary>
        private int equipChangeID;
        private int equipChangeType;
        /// <summary>
        /// Config id of the selected constellation. It comes from a constellBox click,
        /// CONSTELLATION_CHANGED or the info reply, and the level-up reply redraws with it.
        /// </summary>
        private int constelid;//天赋id
        /// <summary>
        /// Index of the skill slot being upgraded. It is written into the level-up request, and the
        /// reply adds 1 to that slot's level, so it must still name the same slot when the reply
        /// arrives.
        /// </summary>
        private byte skillupcount = 0;
        private SoldierMediator soldierMediator;
        private UILabel grownumlab;
        private UILabel combatnumlab;
        private UILabel joblab;
        private UILabel EquipAddpercentlab;
        private UIImageButton percentbut;
        /// <summary>
        /// Combat is the last combat value shown and tempid the soldier it belonged to. A change is
        /// animated only when the soldier is the same; after switching soldiers the new value is
        /// simply recorded.
        /// </summary>
        private int Combat;
        private int tempid;
        private GameObject combatChangeValueGO;
        private GameObject selectSoliderg;
        /// <summary>
        /// soldierList is the ordered list of soldier ids that butLeft and butRight step through,
        /// and setsoldierID is the cursor into it. setSoldierList rebuilds the list, and callers
        /// reset the cursor to 0 afterwards.
        /// </summary>
        private int[] soldierList;
        private int[] soldierFightList;
        private int setsoldierID;
        private GameObject allskillrefresh;
        private UILabel skillrefreshmoney;
        private UISprite skillmoneyicon;
        /// <summary>
        /// Index of the skill slot chosen for a refresh. A value of 0 makes the skillrefresh click
        /// show a tip instead of sending a request. SKILL_CHANGED copies it into skillupcount.
        /// </summary>
        private byte skillrefreshID = 0;
        /// <summary>
        /// Both statics are set to true before the train, breakthrough and formation jumps, and
        /// validClicked also when the soldier head is clicked. Nothing in this class reads them or
        /// sets them back to false.
        /// </summary>
        public static bool fromSoldierMenuM = false;
        /// <summary>
        /// The skill box selected before the current one. Its highlight is undone on the next skill
        /// box click.
        /// </summary>
        private GameObject tempsender;
        /// <summary>
        /// Creates the root GameObject named "SoldierMenuView". That name is what
        /// OnInitializeViewCompleted matches on, and also what OnDrag and OnClick match for drags
        /// and clicks on the root view.
        /// </summary>
        public SoldierMenuMediator()
            : base(MEDIATOR_NAME, new GameObject("SoldierMenuView").AddComponent<SoldierMenuView>(), false)
        {
        }
        /// <summary>
        /// Set to true by the soldier-head click and by the jump buttons. Other classes may read
        /// it, since it is public and static.
        /// </summary>
        public static bool validClicked = false;
        /// <summary>
        /// PureMVC sends only these names to HandleNotification, so any new case added there also
        /// needs its name added here.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<string> notis = new List<string>();
            notis.Add(SHOW_SOLDIERMENUMEDIATOR);
            notis.Add(HIDE_SOLDIERMENUMEDIATOR);
            notis.Add(SHOW_SOLDIER_IN_EQUIP);
            notis.Add(SHOW_SOLDIER_SKILL_VIEW);
            notis.Add(SHOW_SOLDIER_EQUIP_VIEW);
            notis.Add(SHOW_SOLDIER_CONSTELL_VIEW);
            notis.Add(SHOW_COMBAT);
            notis.Add(SHOW_DELECTENTER);
            notis.Add(CLOSEBAG);
            notis.Add(RETURNSKILL);
            notis.Add(SHOW_SOLDIER_INFO);
            notis.Add(JUMP_SHOW_SOLDIER_INFO);
            notis.Add(OPEN_CONSTELL);

            // Header names for socket replies. HandleNotification matches the literal strings
            // "MSG_HALL" and "MSG_SOLDIER", so it depends on these entries having exactly those
            // names. The equipment header has no case there.
            notis.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_SOLDIER]);
            notis.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_HALL]);
            notis.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_EQUIPMENT]);

            notis.Add(NotificationDefine.NOTIFICATION_MYINFO_CHANGED);
            notis.Add(NotificationDefine.NOTIFICATION_CONSTELLATION_CHANGED);
            notis.Add(NotificationDefine.NOTIFICATION_SKILL_CHANGED);
            notis.Add(NotificationDefine.NOTIFICATION_GUIDE_CHANGED);
            notis.Add(ADD_LIGHTS_IN_SoldierMenuMediator);
            notis.Add(REMOVE_LIGHTS_SoldierMenuMediator);
            notis.Add(CHANGE_EQUIPUPMSG);
            notis.Add(SHOW_SOLDIERHEAD);
            return notis;
        }

        /// <summary>
        /// The two fetched values are read by almost every method, so nothing else may run before
        /// this.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            myInfo = (MyInfoVo)Facade.RetrieveProxy("Proxy_MyInfoProxy").Data;
            gameStatus = (GameStatusVO)Facade.RetrieveProxy("PROXY_GAMESTATUS").Data;
        }

        /// <summary>
        /// Tear-down order: remove the lights, drop the 3D soldier mediator if one exists, announce
        /// that the menu is closing, then remove the equipment-change and bag popups that may have
        /// been opened from this menu.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            SendNotification(REMOVE_LIGHTS_SoldierMenuMediator);      
            if(Facade.HasMediator(SoldierMediator.MEDIATOR_NAME))
            {
                Facade.RemoveMediator(SoldierMediator.MEDIATOR_NAME);
            }
            SendNotification(NotificationDefine.NOTIFICATION_SOLDIERMENU_CLOSING);       
            Facade.RemoveMediator(AllChangeEquipMediator.MEDIATOR_NAME);
            Facade.RemoveMediator(BagItemMSGMediator.MEDIATOR_NAME);
        }

        /// <summary>
        /// Routes socket replies to the parsers, and menu notifications to redraws that read
        /// gameStatus.soldierId.
        /// </summary>
        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {    
                // Body is the raw payload. processHall skips its first byte and reads the sub-type
                // from the second.
                case "MSG_HALL":
                    processHall((byte[])notification.Body);
                    break;
                case "MSG_SOLDIER":
                    processSoldier((byte[])notification.Body);
                    break;
                // Redraws the soldier header and ordered list, then requests fresh soldier info.
                // The skill and constellation types also request their tab's refresh counter,
                // which the reply handlers write into the cost labels.
                case JUMP_SHOW_SOLDIER_INFO:
                    {
                        if (gameStatus.soldierMenuType==1)
                        {
							showSelectSoilder();
							setSoldierList();
                            Message msg = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_INFO);
                            msg.writeInt(gameStatus.soldierId);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                        }
                        else if (gameStatus.soldierMenuType == 2)
                        {
							showSelectSoilder();
							setSoldierList();
                            Message msg = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_INFO);
                            msg.writeInt(gameStatus.soldierId);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;

                            Message msg2 = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_SKILLREFRESH_INFO);
                            msg2.writeInt(gameStatus.soldierId);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg2;
                        }
                        else if (gameStatus.soldierMenuType == 3)
                        {
							showSelectSoilder();
							setSoldierList();
                            Message msg = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_INFO);
                            msg.writeInt(gameStatus.soldierId);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;

                            Message msg4 = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_CONSTELLATION_REFRESH_INFO);
                            msg4.writeInt(gameStatus.soldierId);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg4;
                        }
                        break;
                    }
                case SHOW_SOLDIER_IN_EQUIP:

                    break;
                // Undoes the collider lock set by an equip click. It runs only once the guide has
                // reached step 25, so during the guide those boxes stay unclickable.
                case CLOSEBAG:
                    Debug.LogWarning("22222装备信息");
                    if (gameStatus.NewbieGuideStep >= 25)
                    {
                        changeupg.GetComponent<BoxCollider>().enabled = true;
                        for (int i = 0; i < soldierEquipBoxg.Length; i++)
                        {
                            soldierEquipBoxg[i].GetComponent<BoxCollider>().enabled = true;
                        }
                    }
                    break;
                case RETURNSKILL:
                    break;
                // Runs after a soldier is deleted. It picks the smallest sid among fighting
                // soldiers, using 0 to mean "none yet". For example, fighting sids 7, 3 and 9 give
                // 7, then 3, and the result stays 3. With no fighting soldier, soldierId becomes
                // 0. The list is rebuilt, the cursor is reset, and the header is redrawn for the
                // chosen soldier.
                case SHOW_DELECTENTER:
                    {
                        int firstid = 0;
                        foreach (var item in myInfo.Soldiers)
                        {
                            SoldierData sd = myInfo.Soldiers[item.Key];
                            if (sd == null)
                                continue;
                            if (sd.isFighting)
                            {
                                if (firstid==0)
                                {
                                    firstid = sd.sid;
                                }
                                if (firstid>sd.sid)
                                {
                                    firstid = sd.sid;
                                }
                            }
                        }
                        gameStatus.soldierId = firstid;
                        setSoldierList();
                        setsoldierID = 0;
                        SendNotification(SHOW_SOLDIERHEAD);
                        break;
                    }
                // Redraws for a newly chosen soldier according to the active tab, after closing
                // the soldier list popup. skillrefreshID is set back to 0 so a refresh cannot
                // target a slot of the previous soldier.
                case SHOW_SOLDIERHEAD:
                    skillrefreshID = 0;
                    Facade.RemoveMediator(AllSoldierListMediator.MEDIATOR_NAME);
                    if (buttontype == 0)
                    {
                        UnityEngine.Debug.Log("gameStatus.soldierId =" + gameStatus.soldierId);
                        showFBX(Configration.SoldierShowType.In_SoldierMenu_Equip);
                        showSelectSoilder();
                        showSoldierEquip();


                        Message msg = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_INFO);
                        msg.writeInt(gameStatus.soldierId);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                    }
                    else if (buttontype == 1)
                    {
                        showSelectSoilder();
                        showSkillBox();
                        // Shows the new soldier's first skill and then resets the upgrade and
                        // refresh indices to slot 0. After that it asks for the skill refresh
                        // counter and the soldier info.
                        showSkillInfo(myInfo.Soldiers[gameStatus.soldierId].skills[0].id, myInfo.Soldiers[gameStatus.soldierId].skills[0].level, myInfo.Soldiers[gameStatus.soldierId].skills[0].type, true, skillupcount);
                        skillupcount = 0;
                        skillrefreshID = 0;
                        Message msg4 = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_SKILLREFRESH_INFO);
                        msg4.writeInt(gameStatus.soldierId);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg4;

                        Message msg = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_INFO);
                        msg.writeInt(gameStatus.soldierId);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                    }
                    else if (buttontype == 2)
                    {
                        // The constellation tab does not redraw its grid here. The
                        // MSG_SOLDIER_INFO reply requested below rebuilds it in processSoldier's
                        // buttontype 2 branch.
                        Message msg2 = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_CONSTELLATION_REFRESH_INFO);
                        msg2.writeInt(gameStatus.soldierId);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg2;

                        showSelectSoilder();

                        Message msg = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_INFO);
                        msg.writeInt(gameStatus.soldierId);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                    }
                    break;            
                // Redraws the property list from the soldier's cached property array without
                // contacting the server.
                case SHOW_SOLDIER_INFO:
                    showUnderlineProperty(Configration.propertyNames, myInfo.Soldiers[gameStatus.soldierId].property);
                    break;
                // The labels are checked for null because the notification can arrive before the
                // root view's init has looked them up.
                case NotificationDefine.NOTIFICATION_MYINFO_CHANGED:
                    if (myGoldLab != null)
                    {
                        myGoldLab.text = "" + myInfo.Gold;
                    }
                    if (myMoneyLab != null)
                    {
                        myMoneyLab.text = "" + myInfo.Money;
                    }
                    break;

                // Sent after a constellation refresh has been accepted. gameStatus.constellID was
                // set by the refresh reply, and the info panel reads the star now stored in the
                // selected slot's third byte.
                case NotificationDefine.NOTIFICATION_CONSTELLATION_CHANGED:
                    constelid = gameStatus.constellID;
                    showConstellMenu(gameStatus.selectConstellID);
                    constelInfo(gameStatus.constellID, myInfo.Soldiers[gameStatus.soldierId].constellation[gameStatus.selectConstellID][2], gameStatus.selectConstellID);
                    break;
                // Rebuilds the skill boxes after a refresh and shows the refreshed slot.
                // skillupcount is aligned with skillrefreshID, so a later upgrade targets the slot
                // now on screen.
                case NotificationDefine.NOTIFICATION_SKILL_CHANGED:
                    showSkillBox();
                    emptySelectObject(selectSkillObj);
                    skillupcount = skillrefreshID;
                    UnityEngine.Debug.Log("skillrefreshID =" + skillrefreshID);
                    showSkillInfo(myInfo.Soldiers[gameStatus.soldierId].skills[skillrefreshID].id, myInfo.Soldiers[gameStatus.soldierId].skills[skillrefreshID].level, myInfo.Soldiers[gameStatus.soldierId].skills[skillrefreshID].type, true, skillupcount);
                    break;
                // The three cases below swap sub-views. The old one is moved 960 units down,
                // off-screen, and the new one (built at left * 800 by its tab button) is placed at
                // the origin. Then the loading overlay opened by the tab click is hidden.
                case SHOW_SOLDIER_SKILL_VIEW:
                    tweenoverg.transform.localPosition = Vector3.down * 960;
                    tweenoverg = skillView.gameObject;
                    tweenoverg.transform.localPosition = Vector3.zero;
                    SendNotification("MEDIATOR_NAME_HIDE_LOADING");
                    break;
                case SHOW_SOLDIER_EQUIP_VIEW:               
                    tweenoverg.transform.localPosition = Vector3.down * 960;
                    tweenoverg = equipView.gameObject;
                    tweenoverg.transform.localPosition = Vector3.zero;
                    SendNotification("MEDIATOR_NAME_HIDE_LOADING");
                    break;
                case SHOW_SOLDIER_CONSTELL_VIEW:                   
                    tweenoverg.transform.localPosition = Vector3.down * 960;
                    tweenoverg = constrllView.gameObject;
                    tweenoverg.transform.localPosition = Vector3.zero;
                    SendNotification("MEDIATOR_NAME_HIDE_LOADING");
                    break;
                case NotificationDefine.NOTIFICATION_GUIDE_CHANGED:                  
                    changeGuideStep(gameStatus.NewbieGuideStep);
                    break;
                // Asks for fresh soldier info and compares the cached combat value with the
                // current one. For example, Combat 1200 and current 1350 on the same soldier give
                // an up arrow and a red "150". Both fade to transparent over 5 seconds, and the
                // holder is destroyed after 5 seconds.
                case SHOW_COMBAT:              
                    Message msg5 = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_INFO);
                    msg5.writeInt(gameStatus.soldierId);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg5;
                    // Both branches require tempid to equal the current soldier, so changing
                    // soldiers never animates. Equal values skip both branches.
                    if (tempid == gameStatus.soldierId&&Combat<Configration.getCombatNum(myInfo.Soldiers[gameStatus.soldierId]))
                    {
                        combatChangeValueGO = equipView.AddSprite(equipMenug, "CombatChangeValueGO", Vector3.zero, Vector3.one);
                        GameObject upicong = equipView.AddSprite(combatChangeValueGO, "upicon", Vector3.zero, Vector3.one);
                        FSpriteAnimation upicon = equipView.AddAnimation(upicong, "CombotArrow", new Vector3(-30, 0, 0), Vector3.one, "newgeneralAtlas", "upicon", true);
                        UILabel combotlab=equipView.AddLabel(combatChangeValueGO, "CombotChangeValue", "MSYH",(Mathf.Abs(Configration.getCombatNum(myInfo.Soldiers[gameStatus.soldierId]) - Combat))+"", Color.red, Vector3.zero, Vector3.one * 64, UILabel.Effect.None, UIWidget.Pivot.Left);
                        addTween(ValdarenMediator.TweenType.Color, upicon.gameObject, UITweener.Method.EaseInOut, 5f, new Color32(0, 0, 0, 0));
                        addTween(ValdarenMediator.TweenType.Color, combotlab.gameObject, UITweener.Method.EaseInOut, 5f, new Color32(0, 0, 0, 0));
                        startTween(true);
                        UnityEngine.Object.Destroy(combatChangeValueGO, 5f);
                    }
                    else if (tempid == gameStatus.soldierId && Combat > Configration.getCombatNum(myInfo.Soldiers[gameStatus.soldierId]))
                    {
                        combatChangeValueGO = equipView.AddSprite(equipMenug, "CombatChangeValueGO", Vector3.zero, Vector3.one);
                        GameObject downicong = equipView.AddSprite(combatChangeValueGO, "downicon", Vector3.zero, Vector3.one);
                        FSpriteAnimation downicon = equipView.AddAnimation(downicong, "CombotArrow", new Vector3(-30, 0, 0), Vector3.one, "newgeneralAtlas", "downicon", true);
                        UILabel combotlab=equipView.AddLabel(combatChangeValueGO, "CombotChangeValue", "MSYH", (Mathf.Abs(Configration.getCombatNum(myInfo.Soldiers[gameStatus.soldierId]) - Combat)) + "", Color.green, Vector3.zero, Vector3.one * 64, UILabel.Effect.None, UIWidget.Pivot.Left);
                        addTween(ValdarenMediator.TweenType.Color, downicon.gameObject, UITweener.Method.EaseInOut, 5f, new Color32(0, 0, 0, 0));
                        addTween(ValdarenMediator.TweenType.Color, combotlab.gameObject, UITweener.Method.EaseInOut, 5f, new Color32(0, 0, 0, 0));
                        startTween(true);
                        UnityEngine.Object.Destroy(combatChangeValueGO, 5f);

                    }
                    // Records the baseline for the next comparison, whether or not anything was
                    // animated.
                    Combat = Configration.getCombatNum(myInfo.Soldiers[gameStatus.soldierId]);
                    tempid = gameStatus.soldierId;
                    break;
                case ADD_LIGHTS_IN_SoldierMenuMediator:
                    addLights();
                    break;
                case REMOVE_LIGHTS_SoldierMenuMediator:
                    removeLights();
                    break;
                // Body is the new enhancement level. The name of the last clicked box is split on
                // '_'. For example "equip_2_5012" gives three parts with id 5012. The handler acts
                // only when that id equals gameStatus.EquipId, so a message about any other item
                // is ignored.
                case CHANGE_EQUIPUPMSG:
                    byte upnum = (byte)notification.Body;
                    // A name with fewer than three parts (an empty slot "equip_2") fails the
                    // length test before the index is read.
                    if (changeupg.name.Split('_').Length >= 3 && gameStatus.EquipId == Convert.ToInt32(changeupg.name.Split('_')[2]))
                    {
                        if (upnum > 0)
                        {
                            UILabel[] lab = changeupg.GetComponentsInChildren<UILabel>();
                            foreach (UILabel item in lab)
                            {
                                if (item.name.Equals("equipLvlab"))
                                {
                                    item.text = "+" + upnum;
                                }
                            }
                            // The request sends the soldier, the id currently in the slot and
                            // equipChangeID. Setting the flag first makes the reply take the
                            // property-refresh branch instead of the swap branch.
                            isChangeInfo = true;
                            Message msg = new Message(MSG_Define.MSG_HALL, MSG_Define.MSG_HALL_CHANGEEQUIPMENT);
                            msg.writeInt(gameStatus.soldierId);
                            msg.writeInt(myInfo.Soldiers[gameStatus.soldierId].equipments[equipChangeType]);
                            msg.writeInt(equipChangeID);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                        }
                        combatnumlab.text = Common.getLocaleString("cs_SoldierMenuMediator_1531_0")+ Configration.getCombatNum(myInfo.Soldiers[gameStatus.soldierId]);

                        // Set-bonus check over slots 0 to 4; slot 5 is not part of it. The set is
                        // full only when all five are filled, every item matches slot 0's config
                        // level and property_lv, and those are at least 3 and 2. Any empty slot or
                        // mismatch stops the loop early.
                        bool isFull=true;
                        int eqiplv = -1;
                        int paramslv = -1;
                        int job = -1;
                        for (int i = 0; i < 5; i++)
                        {
                            if (myInfo.Soldiers[gameStatus.soldierId].equipments[i]!=0)
                            {
                                Equipment equip = myInfo.Equipments[myInfo.Soldiers[gameStatus.soldierId].equipments[i]];
                                XmlElement xmlle = Configration.equipmentAllInfo[equip.configId];
                                int eqiplvTemp = int.Parse(xmlle.GetAttribute("level"));
                                job = int.Parse(xmlle.GetAttribute("job"));
                                if (i==0)
                                {
                                    eqiplv = eqiplvTemp;
                                    paramslv = equip.property_lv;
                                }
                                else
                                {
                                    if (eqiplv != eqiplvTemp||paramslv!=equip.property_lv||eqiplvTemp<3||paramslv<2)
                                    {
                                        isFull = false;
                                        break;
                                    }
                                }
                               
                            }
                            else
                            {
                                isFull = false;
                                break;
                            }
                        }
                        if (isFull)
                        {
                            string paramsStr = paramslv == 2 ? Common.getLocaleString("cs_SoldierMenuMediator_440_0") : Common.getLocaleString("cs_SoldierMenuMediator_440_1");
                            // Row index into equipAddpercent is 8 × job + 2 × (level − 3) +
                            // (property level − 2). For example job 1, level 4, property level 3
                            // gives 8 + 2 + 1 = 11. Each job has 8 rows, which fits levels 3 to 6
                            // with property levels 2 and 3. Column 0 selects the property name and
                            // column 1 the percentage.
                            EquipAddpercentlab.text = eqiplv + Common.getLocaleString("cs_SoldierMenuMediator_441_0")+ paramsStr + Common.getLocaleString("cs_SoldierMenuMediator_441_1")+ Configration.propertyNames[Configration.equipAddpercent[8 * job + (eqiplv - 3) * 2 + (paramslv - 2)][0]] + "+" + Configration.equipAddpercent[8 * job + (eqiplv - 3) * 2 + (paramslv - 2)][1] + "%";
                        }else
                        {
                            EquipAddpercentlab.text = Common.getLocaleString("cs_SoldierMenuMediator_444_0");
                        }                     
                    }                   
                    break;
                // Rebuilds the constellation grid. The argument passed is not read by
                // showConstellMenu.
                case OPEN_CONSTELL:
                     showConstellMenu(gameStatus.selectConstellID);
                    break;
            }
        }

        /// <summary>
        /// Only guide steps 13 and 14 do anything. Slot 0's collider is enabled and a pulsing ring
        /// is placed at (-327, 117), which is slot 0's position inside soldierEquipg (-170 − 156 =
        /// -326, -50 + 166 = 116). An arrow turned 270 degrees at 5 fps points at it.
        /// </summary>
        public void changeGuideStep(int stepCount)
        {
            switch (stepCount)
            {
                case 13:
                case 14:
                    soldierEquipBoxg[0].GetComponent<BoxCollider>().enabled = true;
                    if (ringg != null)
                    {
                        ringtype = 0;
                        UnityEngine.Object.Destroy(ringg);
                    }
                    // Any ring left from an earlier step was destroyed just above, so only one
                    // ring pulses at a time.
                    ringg=equipView.AddSprite(equipMenug,"ringg",new Vector3(-327,117,-9),Vector3.one);
                    equipView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one);
                    // Starts the first shrink phase. OnObjectTweenOver chains the following phases
                    // while ringtype is non-zero.
                    addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.8f, new Color32(255, 255, 255, 150));
                    startTween(true);
                    ringtype = 1;
                    arrowFsa = equipView.AddAnimation(equipMenug, "arrowAnim", new Vector3(-280, 105, -10), Vector3.one, "npcAtlas", "arrowgogo", true);
                    arrowFsa.SetFps(5);
                    arrowFsa.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));
                    arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
                    break;
            }
        }

        /// <summary>
        /// Called once per view as it finishes initializing, and switches on the view's GameObject
        /// name. The root view builds its starting sub-view, and each sub-view case then looks up
        /// its widgets and requests the data that tab needs.
        /// </summary>
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
            soldierMenuView = ViewComponent as SoldierMenuView;
            switch (view.name)
            {
                case ("SoldierMenuView"):
                    menuPanel =  soldierMenuView.getPane("Soldiermenu");
                    propertyg = menuPanel.gameObject;
                    closelabel =  soldierMenuView.getLabel("closelabel");
                    soldierInfo =  soldierMenuView.getSprite("soldierInfo");
                    selectSoliderNameLab =  soldierMenuView.getLabel("selectSoliderName");
                    soldierToBreakthrough =  soldierMenuView.getImageButton("soldierToBreakthrough");
                    // The starting tab comes from gameStatus.SoldiermenuType. That field is
                    // distinct from soldierMenuType, which the sub-view cases below write. The
                    // chosen sub-view is placed directly at the origin and becomes tweenoverg.
                    if (gameStatus.SoldiermenuType == 0)
                    {
                        equipView = new GameObject().AddComponent<SoldierEquipView>();
                        Unity_Ex.GameObjectToParent(equipView.gameObject, menuPanel.gameObject);
                        equipView.InitializeView(eventDispatcher);
                        equipView.Depth = (ViewComponent as ValdarenView).getDepth() + 5;
                        equipView.gameObject.transform.localPosition = Vector3.zero;
                        tweenoverg = equipView.gameObject;
                    }
                    else if (gameStatus.SoldiermenuType == 1)
                    {
                        skillView = new GameObject().AddComponent<SoldierSkillView>();
                        Unity_Ex.GameObjectToParent(skillView.gameObject, menuPanel.gameObject);
                        skillView.InitializeView(eventDispatcher);
                        skillView.Depth = (ViewComponent as ValdarenView).getDepth() + 5;
                        skillView.gameObject.transform.localPosition = Vector3.zero;
                        tweenoverg = skillView.gameObject;
                    }
                    else if (gameStatus.SoldiermenuType == 2)
                    {
                        constrllView = new GameObject().AddComponent<SoldierConstellView>();
                        Unity_Ex.GameObjectToParent(constrllView.gameObject, menuPanel.gameObject);
                        constrllView.InitializeView(eventDispatcher);
                        constrllView.Depth = (ViewComponent as ValdarenView).getDepth() + 5;
                        constrllView.gameObject.transform.localPosition = Vector3.zero;
                        tweenoverg = constrllView.gameObject;
                    }
                    for (int i = 0; i < 3; i++)
                    {
                        butTab[i] = soldierMenuView.getImageButton("asoldierButton_" + i);
                    }
                    selectTab(gameStatus.SoldiermenuType);
                    // Makes the sub-view's own init skip the slide, because it is already on
                    // screen.
                    isfirst = true;
                    showSelectSoilder();
                    setSoldierList();
                    setsoldierID = 0;
                    myMoneyLab = soldierMenuView.getLabel("myMoneyLab");
                    myGoldLab = soldierMenuView.getLabel("myGoldLab");
                    SendNotification(NotificationDefine.NOTIFICATION_MYINFO_CHANGED);
                    SendNotification(NotificationDefine.NOTIFICATION_SOLDIERMENU_SHOWING);

                    UnityEngine.Debug.Log("gameStatus.NewbieGuideStep =" + gameStatus.NewbieGuideStep);
                    // At guide step 13, every collider under the menu panel is disabled except the
                    // panel's own. This leaves only the guided equipment slot to be enabled by
                    // changeGuideStep.
                    if (gameStatus.NewbieGuideStep == 13)
                    {
                        BoxCollider[] allbox = ((UnityEngine.Component)menuPanel).gameObject.GetComponentsInChildren<BoxCollider>();
                        foreach (var b in allbox)
                        {
                            b.enabled = false;
                        }
                        ((UnityEngine.Component)menuPanel).gameObject.GetComponent<BoxCollider>().enabled = true;
                    }
                    break; 
                // Skill tab setup. It hides the 3D model's drag collider, records soldierMenuType
                // 2 for JUMP_SHOW_SOLDIER_INFO, and looks up the skill widgets before
                // showSkillInfo, which writes to them.
                case ("SoldierSkillView"):
                    buttontype = 1;
                    if (fbxBoxCollider != null)
                    {
                        fbxBoxCollider.enabled = false;
                    }
                    gameStatus.soldierMenuType = 2;
                    allSkillMenug = skillView.getSprite("allSkillMenu");
                    skillnamelab=skillView.getLabel("skillnamelab");
                    skilllvlab = skillView.getLabel("skilllvlab");
                    skillrdlab = skillView.getLabel("skillrdlab");
                    skillinfolab = skillView.getLabel("skillinfolab");
                    coinicon = skillView.getImage("coinicon");
                    skillupbut =skillView.getImageButton("skillupbut");
                    // Moves the button's collider to z = -1 so it sits in front of overlapping
                    // widgets. The same is done for the two constellation buttons.
                    skillupbut.GetComponent<BoxCollider>().center = new Vector3(0, 0, -1);
                    skillMoneyLab = skillView.getLabel("skillLabMoney");
                    showSkillBox();
                    showSkillInfo(myInfo.Soldiers[gameStatus.soldierId].skills[0].id, myInfo.Soldiers[gameStatus.soldierId].skills[0].level, myInfo.Soldiers[gameStatus.soldierId].skills[0].type, true, skillupcount);
                    skillupcount = 0;
                    skillrefreshID = 0;
                    Message msg = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_SKILLREFRESH_INFO);
                    msg.writeInt(gameStatus.soldierId);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                    // The first init after the root view only clears isfirst. Later inits,
                    // triggered by tab clicks, slide the new view in.
                    if (!isfirst)
                    {
                        SendNotification(SHOW_SOLDIER_SKILL_VIEW);
                    }
                    else
                    {
                        isfirst = !isfirst;
                    }
                    break;
                // Equipment tab setup. It records soldierMenuType 1, requests soldier info, draws
                // the slots and rebuilds the 3D model, then re-enables the drag collider that the
                // other tabs hide.
                case ("SoldierEquipView"):                   
                    gameStatus.soldierMenuType = 1;
                    equipMenug = equipView.getSprite("SoldierEquipMenu");
                    soldierexpui = equipView.getImage("soldierexp");
                    buttontype = 0;
                    Message msg1 = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_INFO);
                    msg1.writeInt(gameStatus.soldierId);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg1;
                    showSoldierEquip();
                    if (!isfirst)
                    {
                        SendNotification(SHOW_SOLDIER_EQUIP_VIEW);
                    }
                    else
                    {
                        isfirst = !isfirst;
                    }
                    showFBX(Configration.SoldierShowType.In_SoldierMenu_Equip);
                    if (fbxBoxCollider != null)
                    {
                        fbxBoxCollider.enabled = true;
                    }
                    // At guide step 13, every collider in the equipment menu is disabled and the
                    // guide popup is opened.
                    if (gameStatus.NewbieGuideStep == 13)
                    {
                        BoxCollider[] allbox = equipMenug.GetComponentsInChildren<BoxCollider>();
                        foreach (var b in allbox)
                        {
                            b.enabled = false;
                        }
                        SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
                    }
                    break;
                // Constellation tab setup. The slot grid is not drawn here; it is drawn when the
                // MSG_SOLDIER_INFO reply requested below arrives with buttontype 2.
                case ("SoldierConstellView"):
                    buttontype = 2;
                    gameStatus.soldierMenuType = 3;
                    if (fbxBoxCollider != null)
                    {
                        fbxBoxCollider.enabled = false;
                    }
                    constellMenug = constrllView.getSprite("SoldierConstellMenu");
                    constellNamelab = constrllView.getLabel("constellNamelab");
                    constellLevellab = constrllView.getLabel("constellLevellab");
                    constellInfolab = constrllView.getLabel("constellInfolab");
                    nextInfolab = constrllView.getLabel("nextInfolab");
                    constellRefreshlab = constrllView.getLabel("constellRefreshlab");
                    constellupButton = constrllView.getImageButton("constellup");
                    constellupButton.GetComponent<BoxCollider>().center = new Vector3(0, 0, -1);
                    constellupsoullab = constrllView.getLabel("constellupsoul");
                    soulupicon = constrllView.getImage("soulupicon");
                    constellrefreshButton = constrllView.getImageButton("constellrefresh");
                    constellrefreshButton.GetComponent<BoxCollider>().center = new Vector3(0, 0, -1);
                    newConstellUIbg = constrllView.getImage("newConstellbg");
                    nowConstellUI = constrllView.getImage("nowConstell");
                    constellInfoMenug = constrllView.getSprite("ConstellInfo");

                    // The refresh-counter reply writes to constellRefreshlab, which was looked up
                    // just above, so the lookups must come before this request.
                    Message msg2 = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_CONSTELLATION_REFRESH_INFO);
                    msg2.writeInt(gameStatus.soldierId);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg2;

                    Message msgs = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_INFO);
                    msgs.writeInt(gameStatus.soldierId);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = msgs;
                    if (!isfirst)
                    {
                        SendNotification(SHOW_SOLDIER_CONSTELL_VIEW);
                    }
                    else
                    {
                        isfirst = !isfirst;
                    }
                    break;
            }
        }

        /// <summary>
        /// Tween-completion callback, matched on the name of the finished object.
        /// </summary>
        public override void OnObjectTweenOver(GameObject obj)
        {
            base.OnObjectTweenOver(obj);
            switch (obj.name)
            {
                case ("closelabel"):
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    SendNotification(NotificationDefine.NOTIFICATION_GUIDE_RETURN);
                    break;
                // Ping-pong loop for the guide ring. Phase 1 grows to full size and opacity, phase
                // 2 shrinks to 0.7 with alpha 150, each taking 0.8 seconds. Destroying the ring or
                // setting ringtype to 0 ends the chain.
                case ("ringg"):
                    if (ringg != null)
                    {
                        if (ringtype==1)
                        {
                            addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one, new Color32(255, 255, 255, 255));
                            startTween(true);
                            ringtype = 2;
                        }
                        else if (ringtype == 2)
                        {
                            addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.7f, new Color32(255, 255, 255, 150));
                            startTween(true);
                            ringtype = 1;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Creates two directional lights at intensity 0.5 with fixed poses. Each is created only
        /// if its field is null, so repeated ADD notifications do not stack extra lights.
        /// </summary>
        void addLights()
        {
            if (light2Down == null)
            {
                light2Down = new GameObject("light_To_Down");
                light2Down.layer = Configration.Layer_DEFAULT;
                light2Down.AddComponent<Light>();
                light2Down.light.type = LightType.Directional;
                light2Down.light.intensity = 0.5f;
                light2Down.transform.localPosition = new Vector3(0.3895532f, 1.139246f, -1.953342f);
                light2Down.transform.localRotation = Quaternion.Euler(new Vector3(50.00001f, 330.9993f, -3.984708E-06f));
            }
            if (light2Up == null)
            {
                light2Up = new GameObject("light_To_Up");
                light2Up.layer = Configration.Layer_DEFAULT;
                light2Up.AddComponent<Light>();
                light2Up.light.type = LightType.Directional;
                light2Up.light.intensity = 0.5f;
                light2Up.transform.localPosition = new Vector3(0.6450332f, -0.6494293f, -1.676936f);
                light2Up.transform.localRotation = Quaternion.Euler(new Vector3(318.6406f, 61.46453f, 84.71141f));
            }
        }

        /// <summary>
        /// Destroys the lights and clears the fields, so a later addLights creates them again.
        /// </summary>
        void removeLights()
        {
            if (light2Down != null)
            {
                UnityEngine.Object.Destroy(light2Down);
                light2Down = null;
            }
            if (light2Up != null)
            {
                UnityEngine.Object.Destroy(light2Up);
                light2Up = null;
            }
        }


        /// <summary>
        /// Rebuilds the 3D soldier. Any existing SoldierMediator is removed, a config string is
        /// built from the soldier's job, equipment and hero, and a new SoldierMediator is
        /// registered at a position that depends on showType. The drag collider is created on first
        /// use and repositioned after that.
        /// </summary>
        void showFBX(Configration.SoldierShowType showType)
        {
            if (Facade.HasMediator(SoldierMediator.MEDIATOR_NAME))
            {
                Facade.RemoveMediator(SoldierMediator.MEDIATOR_NAME);
            }

            SoldierData sdata = myInfo.Soldiers[gameStatus.soldierId];

            // Converts equipment instance ids to config ids slot by slot, leaving 0 for empty
            // slots, because Configration.getConfig takes config ids.
            int[] eqa = new int[sdata.equipments.Length];
            for (int i = 0; i < eqa.Length; i++)
            {
                if (sdata.equipments[i] > 0)
                {
                    Equipment eq = myInfo.Equipments[sdata.equipments[i]];
                    eqa[i] = eq.configId;
                }
            }
            string s = Configration.getConfig(sdata.job, eqa, sdata.hero);

            Vector3 maoPos = Vector3.zero;
            if (showType == Configration.SoldierShowType.In_SoldierMenu_Equip)
            {
                maoPos = new Vector3(-190f, -52f, -150);
                // The collider is created once and kept in fbxBoxCollider. The tab init cases
                // enable or disable it rather than destroying it.
                if (fbxBoxCollider == null)
                {
                    fbxBoxCollider = soldierMenuView.AddBoxCollider(soldierMenuView.gameObject, new Vector3(-218, 50, -1), new Vector3(170f, 240, soldierMenuView.getBoxColliderZValue()));
                }
                else
                {
                    fbxBoxCollider.center = new Vector3(-218, 50, -1);
                    fbxBoxCollider.size = new Vector3(170, 240, fbxBoxCollider.size.z);
                }
            }
            else if (showType == Configration.SoldierShowType.In_SoldierMenu_Food)
            {
                maoPos = new Vector3(-294, -22, -150);
                if (fbxBoxCollider == null)
                {
                    fbxBoxCollider = soldierMenuView.AddBoxCollider(soldierMenuView.gameObject, new Vector3(-218, 50, -1), new Vector3(170f, 240, soldierMenuView.getBoxColliderZValue()));
                }
                else
                {
                    fbxBoxCollider.center = new Vector3(-290, 50, -1);
                    fbxBoxCollider.size = new Vector3(170, 240, fbxBoxCollider.size.z);
                }
            }

            // If the root view's first child carries a UIPanel, its Rigidbody is destroyed before
            // the model mediator is registered.
            Transform goobj = soldierMenuView.transform.GetChild(0);
            UIPanel pane = goobj.GetComponent<UIPanel>();
            if (null != pane)
            {
                UnityEngine.Object.Destroy(goobj.GetComponent<Rigidbody>());
            }

			// The new SoldierMediator is built on the root view's GameObject, using the config
			// string, the show type, the soldier data and the position chosen above.
			soldierMediator = new SoldierMediator(soldierMenuView.gameObject, s, showType, sdata, maoPos);

            Facade.RegisterMediator(soldierMediator);
		

            SendNotification("SHOW_SOLDIER_LOADING");
        }

        /// <summary>
        /// Rebuilds the seven-slot grid from scratch. Each slot's bytes are [config id, level,
        /// star], and a config id of 0 means locked. The box names carry the data OnClick needs:
        /// "LockBox_i" or "constellBox_i_configId_star".
        /// </summary>
        public void showConstellMenu(int id)
        {
            if (constellg != null)
                UnityEngine.Object.Destroy(constellg);
            constellg = constrllView.AddSprite(constellMenug, "constellg", new Vector3(-200, -25, -1), Vector3.one);

            SoldierData sd = myInfo.Soldiers[gameStatus.soldierId];
            for (int i = 0; i < sd.constellation.Length; i++)
            {
                if (sd.constellation[i][0] == 0)//未开启的
                {
                    GameObject constellbg = constrllView.AddSprite(constellg, "LockBox_" + i, constellVector[i], Vector3.one);
                    constrllView.AddImage(constellbg, "constelllock", "constellAtlas", "constelllock", Vector3.zero, Vector3.one);
                    constrllView.AddBoxCollider(constellbg, new Vector3(0, 0, -2), new Vector3(90, 90, 1));
                }
                else
                {
                    // OnClick splits this name on '_' to recover the slot, the config id and the
                    // star. The frame sprite and the name colour both use star − 1, so a star of 0
                    // would index -1.
                    GameObject constellbg = constrllView.AddSprite(constellg, "constellBox_" + i + "_" + sd.constellation[i][0] + "_" + sd.constellation[i][2], constellVector[i], Vector3.one);
                    constrllView.AddImage(constellbg, "constellselect", "constellAtlas", "constellbg_" + (sd.constellation[i][2] - 1), new Vector3(0, 1.5f, 0), new Vector3(50f, 50f, 1f), UISprite.Type.Simple, UIWidget.Pivot.Center);
                    constrllView.AddImage(constellbg, "constell_" + sd.constellation[i][0], "constellAtlas", "constell_" + sd.constellation[i][0], new Vector3(-1, 1, 0), Vector3.one);
                    UILabel constellname=constrllView.AddLabel(constellbg, "constellname", string.Empty, Configration.constellationConfig[sd.constellation[i][0]][0], Color.white, new Vector3(0, -30f, -5), Vector3.one * 16, UILabel.Effect.None, UIWidget.Pivot.Center);
                    constellname.text = Configration.equipnameColor[sd.constellation[i][2] - 1] + Configration.constellationConfig[sd.constellation[i][0]][0] + "[-]";
                    constrllView.AddBoxCollider(constellbg, new Vector3(0, 0, -2), new Vector3(90, 90, 1));
                }
            }
        }

        /// <summary>
        /// Fills the info panel for one slot. The current value is at index (level − 1) + (star −
        /// 1) × 10 and the next value at level + (star − 1) × 10. For example, level 3 and star 2
        /// give indexes 12 and 13. The soul cost uses the same index as the current value.
        /// </summary>
        public void constelInfo(int id, byte star, int selectid)
        {
            SoldierData sd = myInfo.Soldiers[gameStatus.soldierId];
            constellNamelab.text = Configration.equipnameColor[star - 1] + Configration.constellationConfig[id][0] + "[-]";
            constellLevellab.text = Common.getLocaleString("cs_SoldierMenuMediator_581_0") + sd.constellation[selectid][1];
            string infostr = string.Empty;
            // The English build splits the template on "{s}", other builds on the character 's'.
            // Only the text before and after the first placeholder is kept, so the template must
            // contain at least one placeholder for index 1 to exist.
            if (Configration.isEngVerBuilding)
            {
                string[] separator = { "{s}" };
                string[] infostr2 = Configration.constellationConfig[id][1].Split(separator, StringSplitOptions.None);
                infostr = infostr2[0] + Configration.constellValueConfig[id][sd.constellation[selectid][1] - 1 + (star - 1) * 10] + infostr2[1];
                constellInfolab.text = infostr;
                newConstellUIbg.spriteName = "constellbg_" + (star - 1);
                nowConstellUI.spriteName = "constell_" + id;
                nowConstellUI.MakePixelPerfect();
                // A next level is shown while the level is below a quarter of the value table's
                // length. For example, a table of 40 entries allows next-level text up to level 9;
                // at level 10 the cost and upgrade button are hidden.
                if (sd.constellation[selectid][1] < Configration.constellValueConfig[id].Length / 4)
                {
                    nextInfolab.text = Common.getLocaleString("cs_SoldierMenuMediator_605_0") +  infostr2[0]+ Configration.constellValueConfig[id][sd.constellation[selectid][1] + (star - 1) * 10] + infostr2[1];
                    soulupicon.gameObject.SetActive(true);
                    constellupsoullab.gameObject.SetActive(true);
                    constellupButton.gameObject.SetActive(true);
                    constellupsoullab.text = "" + Configration.constellSoulConfig[id][sd.constellation[selectid][1] - 1 + (star - 1) * 10];
                }
                else
                {
                    nextInfolab.text = string.Empty;
                    soulupicon.gameObject.SetActive(false);
                    constellupsoullab.gameObject.SetActive(false);
                    constellupButton.gameObject.SetActive(false);
                }
            }
            else
            {
                string[] infostr2 = Configration.constellationConfig[id][1].Split('s');
                infostr = infostr2[0] + Configration.constellValueConfig[id][sd.constellation[selectid][1] - 1 + (star - 1) * 10]+infostr2[1];
                constellInfolab.text = infostr;
                newConstellUIbg.spriteName = "constellbg_" + (star - 1);
                nowConstellUI.spriteName = "constell_" + id;
                nowConstellUI.MakePixelPerfect();
                if (sd.constellation[selectid][1] < Configration.constellValueConfig[id].Length / 4)
                {
                    nextInfolab.text = Common.getLocaleString("cs_SoldierMenuMediator_605_0") + infostr2[0] + Configration.constellValueConfig[id][sd.constellation[selectid][1] + (star - 1) * 10] + infostr2[1];
                    soulupicon.gameObject.SetActive(true);
                    constellupsoullab.gameObject.SetActive(true);
                    constellupButton.gameObject.SetActive(true);
                    constellupsoullab.text = "" + Configration.constellSoulConfig[id][sd.constellation[selectid][1] - 1 + (star - 1) * 10];
                }
                else
                {
                    nextInfolab.text = string.Empty;
                    soulupicon.gameObject.SetActive(false);
                    constellupsoullab.gameObject.SetActive(false);
                    constellupButton.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Collects unassigned items (soldier_id not above 0) whose config job matches the current
        /// soldier's job, grouped by type 0 to 4 in that order. Type 5 items are not included.
        /// </summary>
        public int[] getEquipments()
        {
            int i = 0;
            List<int> equips = new List<int>();

            for (; i < 5; i++)
            {
                foreach (Equipment ce in myInfo.Equipments.Values)
                {
                    if (ce.soldier_id > 0)
                        continue;
                    if ((Configration.equipmentConfig[ce.configId][0] == myInfo.Soldiers[gameStatus.soldierId].job) && (ce.type == i))
                    {
                        equips.Add(ce.id);
                    }
                }
            }
            return equips.ToArray();
        }

        /// <summary>
        /// Runs the same loops and filter as getEquipments but records each item's type, so for
        /// unchanged data the two arrays pair up index by index.
        /// </summary>
        public int[] getEquipmentsType()
        {
            int i = 0;
            List<int> equips = new List<int>();

            for (; i < 5; i++)
            {
                foreach (Equipment ce in myInfo.Equipments.Values)
                {
                    if (ce.soldier_id > 0)
                        continue;
                    if (Configration.equipmentConfig[ce.configId][0] == myInfo.Soldiers[gameStatus.soldierId].job && ce.type == i)
                    {
                        equips.Add(ce.type);
                    }
                }
            }

            return equips.ToArray();
        }

        /// <summary>
        /// Rebuilds the equipment panel for the current soldier: job icon, experience, combat, job,
        /// six slots, the set-bonus line and the bonus button. At the end it animates any combat
        /// change against the cached value.
        /// </summary>
        public void showSoldierEquip()
        {
            Debug.LogWarning("showSoldieEquip");
            for (int i = 0; i < 2; i++)
            {
                growcount[i] = 0;
            }
            if (soldierEquipg != null)
            {
                UnityEngine.Object.Destroy(soldierEquipg);
            }
            soldierEquipg = equipView.AddSprite(equipMenug, "soldierEquipg", new Vector3(-170, -50, 0), Vector3.one);
            equipView.AddImage(soldierEquipg, "jobicon", "soldierAtlas", "jobicon_" + myInfo.Soldiers[gameStatus.soldierId].job, new Vector3(-90, 180, 0), new Vector3(40f, 40f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center);
            // Fill ratio is exp divided by the table entry for the soldier's level. For example,
            // 300 out of 1200 gives 0.25.
            soldierexpui.fillAmount = (float)myInfo.Soldiers[gameStatus.soldierId].exp / (float)Configration.SoldierExp[(int)myInfo.Soldiers[gameStatus.soldierId].level];
            equipView.AddLabel(soldierEquipg, "soldierExp", string.Empty, myInfo.Soldiers[gameStatus.soldierId].exp + "/" + Configration.SoldierExp[(int)myInfo.Soldiers[gameStatus.soldierId].level], Color.white, new Vector3(-22, -35, -1), Vector3.one * 16, UILabel.Effect.Shadow);

            combatnumlab = equipView.AddLabel(soldierEquipg, "combatNum", string.Empty, Common.getLocaleString("cs_SoldierMenuMediator_676_0") + Configration.getCombatNum(myInfo.Soldiers[gameStatus.soldierId]), Color.yellow, new Vector3(17, -58, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Right);
            joblab = equipView.AddLabel(soldierEquipg, "soldierJob", string.Empty, Common.getLocaleString("cs_SoldierMenuMediator_733_0") + Configration.jobNames[(int)myInfo.Soldiers[gameStatus.soldierId].job], Color.white, new Vector3(-22, -90, -1), Vector3.one * 16, UILabel.Effect.Shadow);

            // Six boxes in two columns and three rows: x = -156 + (i % 2) × 271 and y = 166 − (i /
            // 2) × 98. For example, slot 3 lands at (115, 68).
            for (int i = 0; i < 6; i++)
            {
                if (myInfo.Soldiers[gameStatus.soldierId].equipments[i] != 0) 
                {
                    Equipment equip = myInfo.Equipments[myInfo.Soldiers[gameStatus.soldierId].equipments[i]];
                    // Filled slots are named "equip_i_id" and empty ones "equip_i". OnClick tells
                    // swap from fill by counting the parts of the name.
                    soldierEquipBoxg[i] = AddEquipBox(soldierEquipg, "equip_" + i + "_" + equip.id, i, equip, new Vector3(-156 + (i % 2) * 271, 166 - (i / 2) * 98, -1));
                }
                else
                {
                    soldierEquipBoxg[i] = AddEquipBox(soldierEquipg, "equip_" + i, i, null, new Vector3(-156 + (i % 2) * 271, 166 - (i / 2) * 98, -1));

                    //显示新装备
                    if (IsNewEquipments(i))
                    {
                        equipView.AddImage(soldierEquipg, "newEquipment", "hallbuttonAtlas", "missontips", new Vector3(-136 + (i % 2) * 271, 166 + 20 - (i / 2) * 98, -1), Vector3.one);
                    }
                }
            }

            // Same five-slot set check as in CHANGE_EQUIPUPMSG. Here the label is created instead
            // of updated, and it is stored in EquipAddpercentlab for those later updates.
            bool isFull = true;
            int eqiplv = -1;
            int paramslv = -1;
            int job = -1;
            for (int i = 0; i < 5; i++)
            {
                if (myInfo.Soldiers[gameStatus.soldierId].equipments[i] != 0)
                {
                    Equipment equip = myInfo.Equipments[myInfo.Soldiers[gameStatus.soldierId].equipments[i]];
                    XmlElement xmlle = Configration.equipmentAllInfo[equip.configId];
                    int eqiplvTemp = int.Parse(xmlle.GetAttribute("level"));
                    job = int.Parse(xmlle.GetAttribute("job"));
                    if (i == 0)
                    {
                        eqiplv = eqiplvTemp;
                        paramslv = equip.property_lv;
                    }
                    else
                    {
                        if (eqiplv != eqiplvTemp || paramslv != equip.property_lv || eqiplvTemp < 3 || paramslv < 2)
                        {
                            isFull = false;
                            break;
                        }
                    }

                }
                else
                {
                    isFull = false;
                    break;
                }
            }
            if (isFull)
            {
                string paramsStr = paramslv == 2 ? Common.getLocaleString("cs_SoldierMenuMediator_440_0") : Common.getLocaleString("cs_SoldierMenuMediator_440_1");
                EquipAddpercentlab = equipView.AddLabel(soldierEquipg, "EquipAddpercent0", string.Empty, eqiplv + Common.getLocaleString("cs_SoldierMenuMediator_441_0") + paramsStr + Common.getLocaleString("cs_SoldierMenuMediator_441_1") + Configration.propertyNames[Configration.equipAddpercent[8 * job + (eqiplv - 3) * 2 + (paramslv - 2)][0]] + "+" + Configration.equipAddpercent[8 * job + (eqiplv - 3) * 2 + (paramslv - 2)][1] + "%", Color.yellow, new Vector3(-30, -130, -1), Vector3.one * 16, UILabel.Effect.Shadow);
            }
            else
            {
                EquipAddpercentlab = equipView.AddLabel(soldierEquipg, "EquipAddpercent0", string.Empty, Common.getLocaleString("cs_SoldierMenuMediator_444_0"), Color.yellow, new Vector3(-22, -130, -1), Vector3.one * 16, UILabel.Effect.Shadow);
            }
            percentbut = equipView.AddColorButton(soldierEquipg, "PercentBut", "newgeneralAtlas", Common.getLocaleString("cs_SoldierMenuMediator_1185_0"), Color.white, "button_2", "button_2", "pressbutton_2", "button_2", new Vector3(130f, -130, -1), new Vector3(80, 31, 1), new Vector3(0, -1, -1), Vector3.one * 16);
            // The first call only records the baseline. Later calls animate like SHOW_COMBAT, so a
            // swap or enhancement that changes combat shows the difference.
            if (isFirst)//首次战斗力不显示动画
            {
                isFirst = false;
                Combat = Configration.getCombatNum(myInfo.Soldiers[gameStatus.soldierId]);
                tempid = gameStatus.soldierId;
            }
            else
            {
                // Same up and down branches as SHOW_COMBAT: red up arrow for a gain, green down
                // arrow for a loss, with the absolute difference, all fading and destroyed after 5
                // seconds.
                if (tempid == gameStatus.soldierId && Combat < Configration.getCombatNum(myInfo.Soldiers[gameStatus.soldierId]))
                {
                    combatChangeValueGO = equipView.AddSprite(equipMenug, "CombatChangeValueGO", Vector3.zero, Vector3.one);
                    GameObject upicong = equipView.AddSprite(combatChangeValueGO, "upicon", Vector3.zero, Vector3.one);
                    FSpriteAnimation upicon = equipView.AddAnimation(upicong, "CombotArrow", new Vector3(-30, 0, 0), Vector3.one, "newgeneralAtlas", "upicon", true);
                    UILabel combotlab=equipView.AddLabel(combatChangeValueGO, "CombotChangeValue", "MSYH", (Mathf.Abs(Configration.getCombatNum(myInfo.Soldiers[gameStatus.soldierId]) - Combat)) + "", Color.red, Vector3.zero, Vector3.one * 64, UILabel.Effect.None, UIWidget.Pivot.Left);
                    addTween(ValdarenMediator.TweenType.Color, upicon.gameObject, UITweener.Method.EaseInOut, 5f, new Color32(0, 0, 0, 0));
                    addTween(ValdarenMediator.TweenType.Color, combotlab.gameObject, UITweener.Method.EaseInOut, 5f, new Color32(0, 0, 0, 0));
                    startTween(true);
                    UnityEngine.Object.Destroy(combatChangeValueGO, 5f);
                }
                else if (tempid == gameStatus.soldierId && Combat > Configration.getCombatNum(myInfo.Soldiers[gameStatus.soldierId]))
                {
                    combatChangeValueGO = equipView.AddSprite(equipMenug, "CombatChangeValueGO", Vector3.zero, Vector3.one);
                    GameObject downicong = equipView.AddSprite(combatChangeValueGO, "downicon", Vector3.zero, Vector3.one);
                    FSpriteAnimation downicon = equipView.AddAnimation(downicong, "CombotArrow", new Vector3(-30, 0, 0), Vector3.one, "newgeneralAtlas", "downicon", true);
                    UILabel combotlab=equipView.AddLabel(combatChangeValueGO, "CombotChangeValue", "MSYH", (Mathf.Abs(Configration.getCombatNum(myInfo.Soldiers[gameStatus.soldierId]) - Combat)) + "", Color.green, Vector3.zero, Vector3.one * 64, UILabel.Effect.None, UIWidget.Pivot.Left);
                    addTween(ValdarenMediator.TweenType.Color, downicon.gameObject, UITweener.Method.EaseInOut, 5f, new Color32(0, 0, 0, 0));
                    addTween(ValdarenMediator.TweenType.Color, combotlab.gameObject, UITweener.Method.EaseInOut, 5f, new Color32(0, 0, 0, 0));
                    startTween(true);
                    UnityEngine.Object.Destroy(combatChangeValueGO, 5f);
                }
                Combat = Configration.getCombatNum(myInfo.Soldiers[gameStatus.soldierId]);
                tempid = gameStatus.soldierId;
            }
        }

        /// <summary>
        /// Reports whether any unassigned item of this type could go into the slot. The slot index
        /// is used as the type. Type 5 matches any job; other types must match the soldier's job.
        /// </summary>
        private bool IsNewEquipments(int type)
        {
            bool isNewEquip = false;

            // The loop does not stop at the first match, but the result is the same because the
            // flag is only ever set to true.
            foreach (Equipment equip in myInfo.Equipments.Values)
            {
                if (equip.type != type || equip.soldier_id > 0)
                {
                    continue;
                }

                //水晶、图腾类型的装备不区分职业，共享
                if (equip.type == 5)
                {
                    isNewEquip = true;
                }

                //装备职业要与英灵职业相同
                else if (myInfo.Soldiers[gameStatus.soldierId].job != Configration.equipmentConfig[equip.configId][0])
                {
                    continue;
                }
                isNewEquip = true;
                Debug.LogWarning("isnewequip"+isNewEquip);
            }
            return isNewEquip;
        }

        /// <summary>
        /// Builds one slot box. Frame, icon, coloured name and enhancement label come from the
        /// item, or a blank icon for the slot number when equip is null. A 70 × 70 collider makes
        /// it clickable under the given name.
        /// </summary>
        public GameObject AddEquipBox(GameObject parent, string name, int num, Equipment equip, Vector3 position)
        {
            GameObject box = equipView.AddSprite(parent, name, position, Vector3.one);
            UISprite boxbg = equipView.AddImage(box, "box", "newgeneralAtlas", "box", Vector3.zero, Vector3.one);
            if (equip != null)
            {
                // Type 5 items use the "box_3" frame whatever their property level. Other items
                // use "box_" plus their property_lv when it is above 0, and keep the plain "box"
                // otherwise.
                if (equip.type == 5)
                {
                    boxbg.spriteName = "box_" + 3;
                    boxbg.MakePixelPerfect();
                }
                else if (equip.property_lv > 0)
                {
                    boxbg.spriteName = "box_" + equip.property_lv;
                    boxbg.MakePixelPerfect();
                }
                equipView.AddImage(box, "equipimg", "equipAtlas", "equip_" + Configration.getEquipmentIcon(equip.configId), new Vector3(0, 0, -5), Vector3.one);
                UILabel namelab = equipView.AddLabel(box, "equipNamelab", string.Empty, Configration.equipnameColor[equip.property_lv] + equip.name + "[-]", Color.white, new Vector3(0, -30 - 20, -2), Vector3.one * 16, UILabel.Effect.Shadow);
                namelab.width = 102;
                NGUIFix26To35.SetUILabelOverflow(namelab, "ResizeHeight");
                
                // The "equipLvlab" label is created even when empty, because CHANGE_EQUIPUPMSG
                // finds it by that name to write the new "+n".
                if (equip.equiplv > 0)
                {
                    equipView.AddLabel(box, "equipLvlab", string.Empty, "+" + equip.equiplv, Color.yellow, new Vector3(30, -25, -12), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Right);
                }
                else
                {
                    equipView.AddLabel(box, "equipLvlab", string.Empty, "", Color.yellow, new Vector3(30, -25, -12), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Right);
                }
            }
            else
            {
                equipView.AddImage(box, "equipBlank", "equipAtlas", "equipBlank_" + num, new Vector3(0, 0, -5), Vector3.one);
            }
            equipView.AddBoxCollider(box, new Vector3(0, 0, -1), new Vector3(70, 70, 1));

            // Glow thresholds are checked from the top: 16 or more uses "equipbuff16", 10 to 15
            // "equipbuff10", 5 to 9 "equipbuff5", and below 5 has no glow.
            if (equip != null)
            {
                if (equip.equiplv >= 16)
                {
                    FSpriteAnimation equipAnimation = equipView.AddAnimation(box, "equipAnim", new Vector3(0, 0, -12), Vector3.one, "equipAtlas", "equipbuff16", true);
                    equipAnimation.type = FSpriteAnimation.LoopType.ToFirst;
                    equipAnimation.SetFps(5);
                }
                else if (equip.equiplv >= 10)
                {
                    FSpriteAnimation equipAnimation = equipView.AddAnimation(box, "equipAnim", new Vector3(0, 0, -12), Vector3.one, "equipAtlas", "equipbuff10", true);
                    equipAnimation.type = FSpriteAnimation.LoopType.ToFirst;
                    equipAnimation.SetFps(5);
                }
                else if (equip.equiplv >= 5)
                {
                    FSpriteAnimation equipAnimation = equipView.AddAnimation(box, "equipAnim", new Vector3(0, 0, -12), Vector3.one, "equipAtlas", "equipbuff5", true);
                    equipAnimation.type = FSpriteAnimation.LoopType.ToFirst;
                    equipAnimation.SetFps(5);
                }
            }
            return box;
        }

        /// <summary>
        /// Draws the selected soldier's portrait card with a star background, face, status icons
        /// and a click collider. It also writes the shared name label, coloured by starLV − 1.
        /// </summary>
        public GameObject drawSoldierInfo(GameObject parent, string cname, SoldierData sdata)
        {
            GameObject g1 = soldierMenuView.AddSprite(parent, cname, new Vector3(193, 105f, -1), Vector3.one * 0.9f);
            soldierMenuView.AddImage(g1, "bg", "soldierAtlas", "soldierbg_" + (sdata.starLV - 1), Vector3.zero, Vector3.one);
            soldierMenuView.AddImage(g1, "head", "soldierAtlas", "herohead_" + sdata.heroface, new Vector3(0, -40, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Bottom);
            // The first matching branch wins. Fighting takes priority over combat when both are
            // set. A training-only soldier gets the train icon moved up to the top position.
            if (sdata.isFighting && sdata.istrain)
            {
                soldierMenuView.AddImage(g1, "fighticon", "soldierAtlas", "fighticon", new Vector3(-45, 45, 0), new Vector3(30, 30, 1), UISprite.Type.Sliced);
                soldierMenuView.AddImage(g1, "trainicon", "soldierAtlas", "trainicon", new Vector3(-43, 15, 0), new Vector3(30, 30, 1), UISprite.Type.Sliced);
            }
            else if (sdata.isCombat && sdata.istrain)
            {
                soldierMenuView.AddImage(g1, "combaticon", "soldierAtlas", "combaticon", new Vector3(-45, 45, 0), new Vector3(30, 30, 1), UISprite.Type.Sliced);
                soldierMenuView.AddImage(g1, "trainicon", "soldierAtlas", "trainicon", new Vector3(-43, 15, 0), new Vector3(30, 30, 1), UISprite.Type.Sliced);
            }
            else if (sdata.isFighting && !sdata.istrain)
            {
                soldierMenuView.AddImage(g1, "fighticon", "soldierAtlas", "fighticon", new Vector3(-45, 45, 0), new Vector3(30, 30, 1), UISprite.Type.Sliced);
            }
            else if (!sdata.isFighting && sdata.istrain)
            {
                soldierMenuView.AddImage(g1, "trainicon", "soldierAtlas", "trainicon", new Vector3(-43, 45, 0), new Vector3(30, 30, 1), UISprite.Type.Sliced);
            }
            else if (sdata.isCombat)
            {
                soldierMenuView.AddImage(g1, "combaticon", "soldierAtlas", "combaticon", new Vector3(-45, 45, 0), new Vector3(30, 30, 1), UISprite.Type.Sliced);
            }

            // selectSoliderNameLab sits on the root view, so drawing the card also updates the
            // shared title, for example "Name Lv12".
            selectSoliderNameLab.text = sdata.name + " Lv" + sdata.level;
            selectSoliderNameLab.color = Configration.soldierNameColor[sdata.starLV - 1];
            soldierMenuView.AddBoxCollider(g1, new Vector3(0, 0, -1), new Vector3(110f, 110, 1));
            g1.AddComponent<UIButtonScale>();
            return g1;
        }

        /// <summary>
        /// Replaces the portrait card. The old card is destroyed first, so exactly one
        /// "selectSolider" card exists under the menu panel.
        /// </summary>
        public void showSelectSoilder()
        {
            if (selectSoliderg != null)
            {
                UnityEngine.Object.Destroy(selectSoliderg);
            }
            SoldierData sd = myInfo.Soldiers[gameStatus.soldierId];

            selectSoliderg = drawSoldierInfo(menuPanel.gameObject, "selectSolider", sd);
        }

        /// <summary>
        /// Fills parallel arrays with the soldier ids and a fighting flag (0 fighting, 1 not) in
        /// dictionary order. It then runs them through Configration's sort helpers, and the final
        /// soldierList is what the arrow buttons walk through.
        /// </summary>
        public void setSoldierList()
        {
            soldierList = null;
            soldierFightList = null;
            soldierList = new int[myInfo.Soldiers.Count];
            soldierFightList = new int[myInfo.Soldiers.Count];
            int i = 0;
            foreach (var item in myInfo.Soldiers)
            {
                // soldierList and soldierFightList are sized to Soldiers.Count and filled position
                // by position, so entries at the same index describe the same soldier.
                soldierList[i] = item.Key;
                if (item.Value.isFighting)
                {
                    soldierFightList[i] = 0;
                }
                else
                {
                    soldierFightList[i] = 1;
                }
                i++;
            }
            // The three calls must stay in this order: flags sorted by id, ids sorted ascending,
            // then ids sorted by flag. Each step consumes the previous step's result.
            soldierFightList = Configration.soldierSort(soldierList, Configration.SortType.ASC, soldierFightList);
            soldierList = Configration.Sort(soldierList, Configration.SortType.ASC);
            soldierList = Configration.soldierSort(soldierFightList, Configration.SortType.ASC, soldierList);
        }

        /// <summary>
        /// Replaces the ten-stat list under the menu panel, so it outlives sub-view swaps. Names
        /// and values are laid out in two columns of five: i / 5 picks the column and i % 5 the
        /// row. For example, i = 7 puts the name at (-185, -144).
        /// </summary>
        public void showUnderlineProperty(string[] propertyNames, int[] values)
        {
            if (propertyListg != null)
            {
                UnityEngine.Object.Destroy(propertyListg);
            }
            if (buttontype == 0 || buttontype == 1)
            {
                propertyListg = equipView.AddSprite(propertyg, "propertyList", new Vector3(395, 114, 0), Vector3.one);
                // Expects at least ten entries in both arrays. Tabs 0 and 1 build the list through
                // equipView and tab 2 through constrllView.
                for (int i = 0; i < 10; i++)
                {
                    equipView.AddLabel(propertyListg, "propertyName_" + i, string.Empty, propertyNames[i], Color.white, new Vector3(-370 + (i / 5) * 185, -92 - (i % 5) * 26, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Left);
                    equipView.AddLabel(propertyListg, "value_" + i, string.Empty, "" + values[i], Color.white, new Vector3(-220 + (i / 5) * 180, -92 - (i % 5) * 26, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Right);
                }
            }
            else if (buttontype == 2)
            {
                propertyListg = constrllView.AddSprite(propertyg, "propertyList", new Vector3(395, 114, 0), Vector3.one);
                for (int i = 0; i < 10; i++)
                {
                    constrllView.AddLabel(propertyListg, "propertyName_" + i, string.Empty, propertyNames[i], Color.white, new Vector3(-370 + (i / 5) * 185, -92 - (i % 5) * 26, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Left);
                    constrllView.AddLabel(propertyListg, "value_" + i, string.Empty, "" + values[i], Color.white, new Vector3(-220 + (i / 5) * 180, -92 - (i % 5) * 26, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Right);
                }
            }
        }

        /// <summary>
        /// Rebuilds the skill row. Boxes are spaced 110 apart starting at x = -300, and each is
        /// filled by AddSkillBox. The refresh button and its cost appear only for soldiers of level
        /// 30 or more.
        /// </summary>
        public void showSkillBox()
        {
            emptySelectObject(selectSkillObj);
            if (allskillrefresh != null)
            {
                UnityEngine.Object.Destroy(allskillrefresh);
            }
            allskillrefresh = skillView.AddSprite(allSkillMenug, "allskillrefresh", new Vector3(-140, 25, 0), Vector3.one);
            for (int i = 0; i < myInfo.Soldiers[gameStatus.soldierId].skills.Length; i++)
            {
                if (allskillg[i] != null)
                {
                    UnityEngine.Object.Destroy(allskillg[i]);
                }
                // Each box is destroyed and recreated per slot, because AddSkillBox renames the
                // holder to carry the slot and skill id.
                allskillg[i] = skillView.AddSprite(allSkillMenug, "skillbox_" + i, new Vector3(-300 + (i) * (110), 130, 0), Vector3.one);
                AddSkillBox(allskillg[i], myInfo.Soldiers[gameStatus.soldierId].skills[i].id, i, myInfo.Soldiers[gameStatus.soldierId].skills[i].type, true);
            }
            // skillmoneyicon is set only here, and the reply handlers test it before writing
            // skillrefreshmoney, so below level 30 those label writes are skipped.
            if (myInfo.Soldiers[gameStatus.soldierId].level >= 30)
            {
                skillView.AddColorButton(allskillrefresh, "skillrefresh", "newgeneralAtlas", Common.getLocaleString("cs_SoldierMenuMediator_1441_0"), Color.white, "button_2", "button_2", "pressbutton_2", "button_2", new Vector3(0, 0, -1), Vector3.one, new Vector3(0, -1, -5), Vector3.one * 17);
                skillrefreshmoney = skillView.AddLabel(allskillrefresh, "skillrefreshmoney", string.Empty, "" + skillRefreshnum[gameStatus.SkillrefreshNum], Color.white, new Vector3(80, 0, -1), Vector3.one * 17, UILabel.Effect.Shadow, UIWidget.Pivot.Left);
                skillmoneyicon = skillView.AddImage(allskillrefresh, "skillmoneyicon", "newgeneralAtlas", "equip_321", new Vector3(60, 0, -1), new Vector3(32, 32, 1), UISprite.Type.Sliced);
            }
        }

        /// <summary>
        /// Receives the key of the option chosen in an OptionDialogMediator opened by OnClick:
        /// "soldierDedication" from soldierToDelect, "delok" from delectButton, "constellOpen" from
        /// a LockBox, and "tovip" from a refresh or unlock without enough gold.
        /// </summary>
        public override void OnDialogResult(string result)
        {
            string[] strarr = result.Split('_');
            base.OnDialogResult(result);
            // Asks the server to sacrifice the current soldier. The reply comes back through
            // processHall's MSG_HALL_DELSOLDIER case.
            if ((result.Equals("soldierDedication")))
            {
                Message msg = new Message(MSG_Define.MSG_HALL, MSG_Define.MSG_HALL_DELSOLDIER);
                msg.writeInt(gameStatus.soldierId);
                Debug.Log("gameStatus.soldierId =" + gameStatus.soldierId);
                Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
            }
            else if (result.Equals("delok"))
            {
                // The list, kept open under the menu, would read this release as its own.
                Facade.RemoveMediator(AllSoldierListMediator.MEDIATOR_NAME);
                Message msg = new Message(MSG_Define.MSG_HALL, MSG_Define.MSG_HALL_DEL_MULTI_SOLDIER);
                msg.writeByte(1);
                msg.writeInt(gameStatus.soldierId);
                Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
            }
            else if (result.Equals("constellOpen"))
            {
                Message msg = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_OPENCONSTELLATION);
                msg.writeInt(gameStatus.soldierId);
                Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
            }
            else if (result.Equals("tovip"))
            {
                Facade.RemoveMediator(MEDIATOR_NAME);
                gameStatus.IsVip = false;
                SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator));
            }
        }

        /// <summary>
        /// Parses MSG_HALL replies: soldier deletion and equipment change. Fields are read in order
        /// from the shared reader, so any change on the server side must be matched read for read
        /// here.
        /// </summary>
        public void processHall(byte[] data)
        {
            dis.setBuffer(data);
            dis.setPosition(1);
            int type = dis.readByte();
            switch (type)
            {
                // The release that "delok" sends is read as a dedication; a release that the open
                // list sends is the list's.
                case MSG_Define.MSG_HALL_DEL_MULTI_SOLDIER when !Facade.HasMediator(AllSoldierListMediator.MEDIATOR_NAME):
                case MSG_Define.MSG_HALL_DELSOLDIER:
                    Debug.Log("删除英灵");
                    byte flage = dis.readByte();
                    // Flag 1 means the deletion succeeded. Any other value is followed by a server
                    // message string, which is shown as a tip.
                    if (flage == 1)
                    {
                        Debug.Log("删除英灵1");
                        gameStatus.TipsType = 2;
                        string tip = type == MSG_Define.MSG_HALL_DELSOLDIER ? "cs_ChurchMediator_402_" : "cs_AllSoldierListMediator_176_";
                        // The tip text uses the reward table at [starLV − 1][level − 1] times
                        // (breakthrough + 1). For example, an entry of 50 with breakthrough 2
                        // shows 150. The locale key prefix depends on which message type arrived.
                        gameStatus.dialogTips = Common.getLocaleString(tip + "0") + Configration.SoldierSacrificeReward[myInfo.Soldiers[gameStatus.soldierId].starLV - 1][myInfo.Soldiers[gameStatus.soldierId].level - 1] * (myInfo.Soldiers[gameStatus.soldierId].breakthrough + 1) + Common.getLocaleString(tip + "1");
                        // The tip pattern used throughout: if a tip mediator is already open, it
                        // is removed and SHOW_TIPS is sent; otherwise the tip popup is opened.
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                        // The soldier is removed only after the reward text has read its data.
                        // SHOW_DELECTENTER then picks a new current soldier, so nothing in between
                        // may read gameStatus.soldierId.
                        myInfo.Soldiers.Remove(gameStatus.soldierId);
                        SendNotification(SHOW_DELECTENTER);

                    }
                    else
                    {
                        Debug.Log("删除英灵2");
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = dis.readString();
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    break;
                // Result byte: 1 success, 0 failure with a server message, -5 failure with a fixed
                // local message. Each of these three re-enables the clicked box. Any other value
                // skips straight to the guide-step check below.
                case MSG_Define.MSG_HALL_CHANGEEQUIPMENT:
                    sbyte isSuccess = dis.readSByte();
                    if (isSuccess == 1)
                    {
                        // In a normal swap the reply carries the removed id, then the added id,
                        // then the property block. Zero on either side means unequip or equip, and
                        // ownership in myInfo is updated before EQUIPMENT_CHANGE is sent for each
                        // item touched.
                        if (isChangeInfo == false)
                        {
                            int srcEquipId = dis.readInt();
                            int destEquipId = dis.readInt();
                            {
                                Debug.Log("替换装备");
                                // Ownership is cleared on the old item and set on the new one, and
                                // both items are announced.
                                if (srcEquipId > 0 && destEquipId > 0)
                                {
                                    myInfo.Equipments[srcEquipId].soldier_id = 0;
                                    myInfo.Equipments[destEquipId].soldier_id = gameStatus.soldierId;
                                    Equipment equip1 = myInfo.Equipments[srcEquipId];
                                    Equipment equip2 = myInfo.Equipments[destEquipId];
                                    ((INotifier)Facade).SendNotification(NotificationDefine.NOTIFICATION_EQUIPMENT_CHANGE, equip1);
                                    ((INotifier)Facade).SendNotification(NotificationDefine.NOTIFICATION_EQUIPMENT_CHANGE, equip2);
                                }
                                else if (srcEquipId > 0 && destEquipId == 0)
                                {
                                    myInfo.Equipments[srcEquipId].soldier_id = 0;
                                    Debug.Log("卸下装备");
                                    Equipment equip1 = myInfo.Equipments[srcEquipId];
                                    ((INotifier)Facade).SendNotification(NotificationDefine.NOTIFICATION_EQUIPMENT_CHANGE, equip1);
                                }
                                else if (destEquipId > 0 && srcEquipId == 0)
                                {
                                    Debug.Log("穿戴装备");
                                    myInfo.Equipments[destEquipId].soldier_id = gameStatus.soldierId;
                                    Equipment equip2 = myInfo.Equipments[destEquipId];
                                    ((INotifier)Facade).SendNotification(NotificationDefine.NOTIFICATION_EQUIPMENT_CHANGE, equip2);
                                    // Equipping into slot 5 while newbie task 0 is still open
                                    // tells the server that this task is finished.
                                    if (gameStatus.allchangeTYPE == 5)
                                    {
                                        if (gameStatus.NewbieTask[0] == 0)
                                        {
                                            gameStatus.NewBieTaskIndex = 0;
                                            Message msg = new Message(MSG_Define.MSG_TASK, MSG_Define.MSG_TASK_CLIENTFINISH);
                                            msg.writeByte(gameStatus.NewBieTaskIndex);
                                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                                        }
                                    }
                                }
                            }
                            // The slot array takes the added id, so an unequip stores 0. The
                            // property block follows the two ids in the stream and must be read
                            // right after them.
                            myInfo.Soldiers[gameStatus.soldierId].equipments[gameStatus.allchangeTYPE] = destEquipId;
                            getSoldierPropertyMsg(gameStatus.soldierId, dis);
                            showUnderlineProperty(Configration.propertyNames, myInfo.Soldiers[gameStatus.soldierId].property);
                            showSoldierEquip();
                            showFBX(Configration.SoldierShowType.In_SoldierMenu_Equip);
                            // Completing the guided equip moves the guide from 13 to 14, saves the
                            // profile, reports the new step, locks every panel collider except the
                            // panel's own, and reopens the guide popup.
                            if (gameStatus.NewbieGuideStep == 13)
                            {
                                gameStatus.NewbieGuideStep++;
                                gameStatus.saveUserProfile();
                                Message msg = new Message(MSG_Define.MSGSORT_LOGIN, MSG_Define.MSG_LOGIN_NEWBIESTATUS);
                                msg.writeByte(gameStatus.NewbieGuideStep);
                                Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                                BoxCollider[] allbox = ((UnityEngine.Component)menuPanel).gameObject.GetComponentsInChildren<BoxCollider>();
                                foreach (var b in allbox)
                                {
                                    b.enabled = false;
                                }
                                ((UnityEngine.Component)menuPanel).gameObject.GetComponent<BoxCollider>().enabled = true;
                                SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
                            }
                        }
                        else
                        {

                            // Path for the isChangeInfo resend: the two ids are read only to
                            // advance the stream, properties are re-read and redrawn, and the flag
                            // is cleared for the next real swap.
                            Debug.Log("失败");
                            int equipID1 = dis.readInt();
                            int equipID2 = dis.readInt();
                            getSoldierPropertyMsg(gameStatus.soldierId, dis);
                            showUnderlineProperty(Configration.propertyNames, myInfo.Soldiers[gameStatus.soldierId].property);
                            showSoldierEquip();
                            isChangeInfo = false;
                        }
                        // changeupg is the box clicked before the popup opened. Re-enabling it
                        // here pairs with the disable in OnClick.
                        changeupg.GetComponent<BoxCollider>().enabled = true;
                    }
                    else if (isSuccess == 0)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = dis.readString();
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                        changeupg.GetComponent<BoxCollider>().enabled = true;
                    }
                    else if (isSuccess == -5)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_SoldierMenuMediator_990_0");
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                        changeupg.GetComponent<BoxCollider>().enabled = true;
                    }
                    Debug.LogWarning("装备信息");
                    // The slot boxes are unlocked again only once the guide has reached step 25,
                    // mirroring CLOSEBAG.
                    if (gameStatus.NewbieGuideStep >= 25)
                    {
                        for (int i = 0; i < soldierEquipBoxg.Length; i++)
                        {
                            soldierEquipBoxg[i].GetComponent<BoxCollider>().enabled = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Reads the property block sent after an equipment change: ten ints, then grownum as a
        /// short, then buffround and IncreaseLevel as bytes. It advances the given reader, so it
        /// must be called exactly where that block begins.
        /// </summary>
        public void getSoldierPropertyMsg(int sid, DataInputStream dis)
        {
            SoldierData sdata = myInfo.Soldiers[sid];
            for (int i = 0; i < 10; i++)
            {
                sdata.property[i] = dis.readInt();
            }

            sdata.grownum = dis.readShort();
            sdata.buffround = dis.readByte();
            sdata.IncreaseLevel = dis.readByte();
        }

        /// <summary>
        /// Parses MSG_SOLDIER replies: skill level-up and refresh, soldier info, constellation
        /// refresh, level-up and unlock, and the two refresh counters. Each case reads its fields
        /// in a fixed order from the shared reader.
        /// </summary>
        public void processSoldier(byte[] data)
        {
            dis.setBuffer(data);
            dis.setPosition(1);
            int type = dis.readByte();
            switch (type)
            {
                // A true flag means the upgrade succeeded and the level of slot skillupcount goes
                // up by 1. At level 10 the panel is redrawn with isnext false, which hides the
                // upgrade controls. An analytics event is logged, a success tip is shown, and
                // newbie task 17 is reported if still open.
                case MSG_Define.MSG_SOLDIER_SKILLLEVELUP:
                    bool success = dis.readBool();
                    if (success)
                    {
                        UnityEngine.Debug.Log("//升级成功");

                        var dic1 = new Dictionary<string, string>();
                        dic1["游戏账号"] = gameStatus.Username;
                        dic1["角色等级"] = "" + myInfo.Level;
                        dic1["点击事件"] = "技能升级次数";
                        Umeng.Analytics.Event("addstatistical5", dic1, 1);

                        myInfo.Soldiers[gameStatus.soldierId].skills[skillupcount].level +=1;
                        if (myInfo.Soldiers[gameStatus.soldierId].skills[skillupcount].level < 10)
                        {
                            showSkillInfo(myInfo.Soldiers[gameStatus.soldierId].skills[skillupcount].id, myInfo.Soldiers[gameStatus.soldierId].skills[skillupcount].level, myInfo.Soldiers[gameStatus.soldierId].skills[skillupcount].type, true, skillupcount);
                        }
                        else
                        {
                            showSkillInfo(myInfo.Soldiers[gameStatus.soldierId].skills[skillupcount].id, myInfo.Soldiers[gameStatus.soldierId].skills[skillupcount].level, myInfo.Soldiers[gameStatus.soldierId].skills[skillupcount].type, false, skillupcount);
                        }
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_SoldierMenuMediator_1778_0");
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                        // Newbie task 17 is reported only while its flag is still 0, so repeated
                        // upgrades send it once.
                        if (gameStatus.NewbieTask[17] == 0)
                        {
                            gameStatus.NewBieTaskIndex = 17;
                            Message msg = new Message(MSG_Define.MSG_TASK, MSG_Define.MSG_TASK_CLIENTFINISH);
                            msg.writeByte(gameStatus.NewBieTaskIndex);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                        }
                    }
                    else
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = dis.readString();
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    break;
                // Result 0 means success. The refresh counter goes up by 1 and is capped at 3, so
                // 2 becomes 3 and 3 stays 3; the cost label then shows the next price. The slot
                // and the offered skill id and star are stored in gameStatus, and the skill dialog
                // popup is opened.
                case MSG_Define.MSG_SOLDIER_SKILLREFRESH:
                    short dialogResult = dis.readShort();
                    Debug.Log("dialogResult =" + dialogResult);
                    Debug.Log(" myInfo.Soldiers[gameStatus.soldierId].skills[skillrefreshID].id =" + myInfo.Soldiers[gameStatus.soldierId].skills[skillrefreshID].id);
                    if (dialogResult == 0)
                    {
                        if (gameStatus.SkillrefreshNum >= 3)
                        {
                            gameStatus.SkillrefreshNum = 3;
                        }
                        else
                        {
                            gameStatus.SkillrefreshNum =  gameStatus.SkillrefreshNum +1;
                        }
                        if (skillmoneyicon != null)
                        {
                            skillrefreshmoney.text = "" + skillRefreshnum[gameStatus.SkillrefreshNum];
                        }
                        // SkillDialogMediator reads these three fields. Whatever it does next
                        // leads to NOTIFICATION_SKILL_CHANGED, which redraws the slot recorded in
                        // skillrefreshID.
                        gameStatus.skillselectid = skillrefreshID;
                        gameStatus.skillID = dis.readShort();
                        gameStatus.skillStar = dis.readByte();

                        var dic1 = new Dictionary<string, string>();
                        dic1["游戏账号"] = gameStatus.Username;
                        dic1["角色等级"] = "" + myInfo.Level;
                        dic1["点击事件"] = "技能刷新次数";
                        Umeng.Analytics.Event("addstatistical4", dic1, 1);

                        SendNotification("CMD_PopupMenuCommand", typeof(SkillDialogMediator));
                    }
                    else
                    {
                        // A non-zero result is a code turned into text by Configration.getString.
                        // RefreshSkill goes back to true so the refresh button works again, since
                        // the click cleared it before sending.
                        gameStatus.RefreshSkill = true;
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Configration.getString(dialogResult);
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    break;
                // Full soldier info in this order: flag; ten ints; short grownum; bytes for
                // buffround, IncreaseLevel and breakthrough; sbyte buffProperty; short buffValue;
                // bool istrain; if training, a number traintime and a byte traintype; a count byte
                // with three bytes per constellation; then a byte accompany.
                case MSG_Define.MSG_SOLDIER_INFO:
                    byte flag = dis.readByte();
                    Debug.Log("flag =" + flag + " soldierId=" + gameStatus.soldierId);
                    if (flag == 1)
                    {
                        Debug.Log("//刷新后变化属性");

                        SoldierData sdata = myInfo.Soldiers[gameStatus.soldierId];
                        if (myInfo.Soldiers[gameStatus.soldierId] != null)
                        {
                            // A new ten-int array replaces the cached properties instead of being
                            // written into the old one.
                            sdata.property = new int[10];
                            for (int i = 0; i < 10; i++)
                            {
                                sdata.property[i] = dis.readInt();
                            }
                        }
                        sdata.grownum = dis.readShort();

                        // The combat and job labels exist only once the equipment tab has drawn,
                        // so they are updated only when buttontype is 0.
                        if (buttontype == 0)
                        {
                            combatnumlab.text = Common.getLocaleString("cs_SoldierMenuMediator_676_0") + Configration.getCombatNum(sdata);
                            joblab.text = Common.getLocaleString("cs_SoldierMenuMediator_733_0")+ Configration.jobNames[(int)sdata.job];
                        }


                        Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!sdata.changeskillid =" + sdata.changeskillid);

                        // Read order must match the server layout: these five fields come right
                        // after grownum.
                        sdata.buffround = dis.readByte();
                        sdata.IncreaseLevel = dis.readByte();
                        sdata.breakthrough = dis.readByte();//英灵突破
                        sdata.buffProperty = dis.readSByte();
                        sdata.buffValue = dis.readShort();

                        sdata.istrain = dis.readBool();

                        Debug.Log("sdata.buffProperty =" + sdata.buffProperty);
                        Debug.Log("sdata.buffValue =" + sdata.buffValue);
                        Debug.Log("istrain =" + myInfo.Soldiers[gameStatus.soldierId].istrain);
                        // The two training fields are in the stream only when istrain is true, so
                        // this check decides where every later field starts.
                        if (sdata.istrain == true)
                        {                           
                            sdata.traintime = dis.readNumber();
                            sdata.traintype = dis.readByte();
                            Debug.Log("traintime = " + sdata.traintime);
                            Debug.Log("traintype =" + sdata.traintype);
                        }

                        // All seven slots are reset to locked, level 0, star 1. Then the first
                        // constellCount slots are overwritten, so slots past the count read as
                        // locked.
                        sdata.constellation = new byte[7][];
                        for (int i = 0; i < 7; i++)
                        {
                            sdata.constellation[i] = new byte[3];
                            sdata.constellation[i][0] = 0;
                            sdata.constellation[i][1] = 0;
                            sdata.constellation[i][2] = 1;
                        }
                        // Slots arrive in order from slot 0. A count of 3 fills slots 0 to 2 and
                        // leaves 3 to 6 locked.
                        byte constellCount = dis.readByte();
                        Debug.Log("constellCount =" + constellCount);
                        for (int i = 0; i < constellCount; i++)
                        {
                            sdata.constellation[i][0] = dis.readByte();
                            sdata.constellation[i][1] = dis.readByte();
                            sdata.constellation[i][2] = dis.readByte();
                            Debug.Log(" sdata.constellation[i][0] =" + sdata.constellation[i][0]);
                            Debug.Log(" sdata.constellation[i][1] =" + sdata.constellation[i][1]);
                            Debug.Log(" sdata.constellation[i][2] =" + sdata.constellation[i][2]);
                        }

                        sdata.accompany = dis.readByte();//跟随标示
                        // Tabs 0 and 1 redraw the stat list and recompute the set-bonus line with
                        // the same five-slot rule as showSoldierEquip. The bonus label must
                        // already exist from that method.
                        if (buttontype == 0 || buttontype == 1)
                        {
                            showUnderlineProperty(Configration.propertyNames, myInfo.Soldiers[gameStatus.soldierId].property);
                            bool isFull = true;
                            int eqiplv = -1;
                            int paramslv = -1;
                            int job = -1;
                            for (int i = 0; i < 5; i++)
                            {
                                if (myInfo.Soldiers[gameStatus.soldierId].equipments[i] != 0)
                                {
                                    Equipment equip = myInfo.Equipments[myInfo.Soldiers[gameStatus.soldierId].equipments[i]];
                                    XmlElement xmlle = Configration.equipmentAllInfo[equip.configId];
                                    int eqiplvTemp = int.Parse(xmlle.GetAttribute("level"));
                                    job = int.Parse(xmlle.GetAttribute("job"));
                                    if (i == 0)
                                    {
                                        eqiplv = eqiplvTemp;
                                        paramslv = equip.property_lv;
                                    }
                                    else
                                    {
                                        if (eqiplv != eqiplvTemp || paramslv != equip.property_lv || eqiplvTemp < 3 || paramslv < 2)
                                        {
                                            isFull = false;
                                            break;
                                        }
                                    }

                                }
                                else
                                {
                                    isFull = false;
                                    break;
                                }
                            }
                            if (isFull)
                            {
                                string paramsStr = paramslv == 2 ? Common.getLocaleString("cs_SoldierMenuMediator_440_0") : Common.getLocaleString("cs_SoldierMenuMediator_440_1"); 
                                EquipAddpercentlab.text = eqiplv + Common.getLocaleString("cs_SoldierMenuMediator_441_0") + paramsStr + Common.getLocaleString("cs_SoldierMenuMediator_441_1") + Configration.propertyNames[Configration.equipAddpercent[8 * job + (eqiplv - 3) * 2 + (paramslv - 2)][0]] + "+" + Configration.equipAddpercent[8 * job + (eqiplv - 3) * 2 + (paramslv - 2)][1] + "%";
                            }
                            else
                            {
                                EquipAddpercentlab.text = Common.getLocaleString("cs_SoldierMenuMediator_444_0");
                            }
                        }
                        else if (buttontype == 2)
                        {
                            // The constellation tab redraws stats and the grid. It selects slot 0
                            // if it is unlocked, or hides the info panel otherwise.
                            showUnderlineProperty(Configration.propertyNames, myInfo.Soldiers[gameStatus.soldierId].property);
                            showConstellMenu(0);
                            if (_constellInfog != null)
                                UnityEngine.Object.Destroy(_constellInfog);
                            SoldierData sd = myInfo.Soldiers[gameStatus.soldierId];
                            // Slot 0 becomes the selection, so gameStatus.selectConstellID and
                            // constelid point at it for a later refresh or level-up.
                            if (sd.constellation[0][0] != 0)
                            {
                                constellInfoMenug.SetActive(true);
                                constelid = sd.constellation[0][0];
                                gameStatus.selectConstellID = 0;
                                constelInfo(constelid, sd.constellation[0][2], gameStatus.selectConstellID);
                                constellrefreshButton.gameObject.SetActive(true);
                            }
                            else
                            {
                                constellInfoMenug.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_SoldierMenuMediator_1678_1");
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    break;
                // A true flag means the refresh was accepted. The counter goes up and is capped at
                // 3, the cost label is updated, and the offered constellation id and star are
                // stored for ConstellDialogMediator, which is opened next.
                case MSG_Define.MSG_SOLDIER_CONSTELLATION_REFRESH:
                    bool isCan = dis.readBool();
                    if (isCan)
                    {
                        if (gameStatus.ConstellRefreshNum >= 3)
                        {
                            gameStatus.ConstellRefreshNum = 3;
                        }
                        else
                        {
                            gameStatus.ConstellRefreshNum =  gameStatus.ConstellRefreshNum +1;
                        }
                        constellRefreshlab.text = "" + constellRefreshnum[gameStatus.ConstellRefreshNum];
                        // CONSTELLATION_CHANGED later reads these two fields to redraw the grid
                        // and info.
                        gameStatus.constellID = dis.readByte();
                        gameStatus.constellStar = dis.readByte();
                        
                        var dic1 = new Dictionary<string, string>();
                        dic1["游戏账号"] = gameStatus.Username;
                        dic1["角色等级"] = "" + myInfo.Level;
                        dic1["点击事件"] = "天赋刷新次数";
                        Umeng.Analytics.Event("addstatistical6", dic1, 1);

                        SendNotification("CMD_PopupMenuCommand", typeof(ConstellDialogMediator));
                    }
                    else
                    {
                        // On refusal, RefreshConstell goes back to true so the refresh button
                        // works again, and the server's message is shown.
                        gameStatus.RefreshConstell = true;
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = dis.readString();
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    break;
                // Result 0 raises the selected slot's level by 1, stored as a byte, and redraws
                // the info panel with constelid. Any other result shows a fixed failure tip.
                case MSG_Define.MSG_SOLDIER_CONSTELLATION_INCREASE:
                    short levelupResult = dis.readShort();
                    Debug.Log("type =" + levelupResult);
                    if (levelupResult == 0)
                    {
                        var dic1 = new Dictionary<string, string>();
                        dic1["游戏账号"] = gameStatus.Username;
                        dic1["角色等级"] = "" + myInfo.Level;
                        dic1["点击事件"] = "天赋升级次数";
                        Umeng.Analytics.Event("addstatistical7", dic1, 1);
                        // The selected slot comes from gameStatus.selectConstellID, so it must not
                        // change between the request and this reply.
                        myInfo.Soldiers[gameStatus.soldierId].constellation[gameStatus.selectConstellID][1] = (byte)(myInfo.Soldiers[gameStatus.soldierId].constellation[gameStatus.selectConstellID][1] + 1);
                        constelInfo(constelid, myInfo.Soldiers[gameStatus.soldierId].constellation[gameStatus.selectConstellID][2], gameStatus.selectConstellID);
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_SoldierMenuMediator_1778_0");
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    else
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_SoldierMenuMediator_1781_0");
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }

                    break;
                // Refresh counter as sent by the server. The cost label is updated only if the
                // refresh button was drawn, which needs a soldier of level 30 or more.
                case MSG_Define.MSG_SOLDIER_SKILLREFRESH_INFO:

                    gameStatus.SkillrefreshNum = dis.readNumber();
                    Debug.LogWarning("skillrefreshNum=" + gameStatus.SkillrefreshNum);
                    if (skillmoneyicon != null)
                    {
                        skillrefreshmoney.text = "" + skillRefreshnum[gameStatus.SkillrefreshNum];
                    }
                    break;
                // Writes the constellation refresh counter straight into the cost label.
                // constellRefreshlab is looked up in the constellation view's init, which sends
                // this request after those lookups.
                case MSG_Define.MSG_SOLDIER_CONSTELLATION_REFRESH_INFO:
                    gameStatus.ConstellRefreshNum = dis.readNumber();
                    Debug.LogWarning("constellrefreshNum=" + gameStatus.ConstellRefreshNum);
                    constellRefreshlab.text = "" + constellRefreshnum[gameStatus.ConstellRefreshNum];
                    break;
                // Result 0 means the slot was unlocked. The handler shows a tip and re-requests
                // soldier info, whose reply rebuilds the grid with the new slot.
                case MSG_Define.MSG_SOLDIER_OPENCONSTELLATION:
                    short dialogResult1 = dis.readShort();
                    if (dialogResult1 == 0)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_SoldierMenuMediator_2019_0");
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }

                        Message msg = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_INFO);
                        msg.writeInt(gameStatus.soldierId);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                    }
                    else
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Configration.getString(dialogResult1);
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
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

        /// <summary>
        /// Hides every child sprite named "selected" under g when g's name matches one of the three
        /// selection fields. Null fields and non-matching names are skipped.
        /// </summary>
        private void emptySelectObject(GameObject g)
        {
            if (g != null)
            {
                if (selectSkillObj != null && g.name.Equals(selectSkillObj.name))
                {
                    UISprite[] ss = g.GetComponentsInChildren<UISprite>();
                    foreach (var item in ss)
                    {
                        if (item.name.Equals("selected"))
                        {
                            item.enabled = false;
                        }
                    }
                }
                if (selectEquipObj != null && g.name.Equals(selectEquipObj.name))
                {
                    UISprite[] ss = g.GetComponentsInChildren<UISprite>();
                    foreach (var item in ss)
                    {
                        if (item.name.Equals("selected"))
                        {
                            item.enabled = false;
                        }
                    }
                }
                if (selectFoodObj != null && g.name.Equals(selectFoodObj.name))
                {
                    UISprite[] ss = g.GetComponentsInChildren<UISprite>();
                    foreach (var item in ss)
                    {
                        if (item.name.Equals("selected"))
                        {
                            item.enabled = false;
                        }
                    }
                }
                g = null;
            }
        }

        /// <summary>
        /// id 0 or above draws a real skill. The frame is "box_" plus (star − 1), the name is
        /// coloured by star, and the holder is renamed "skillbox_slot_id" for OnClick to parse. id
        /// -1 draws a locked blank slot. Other negative ids add nothing to the holder.
        /// </summary>
        public void AddSkillBox(GameObject parent, short id, int num, byte star, bool isshow)
        {
            if (id >= 0)
            {
                skillView.AddImage(parent, "box", "newgeneralAtlas", "box_" + (star - 1), new Vector3(0, 0, 0), Vector3.one);
                skillView.AddImage(parent, "skillimg", "skillAtlas", "skill_" + id, new Vector3(0, 0, -1), Vector3.one);
                // Renaming the holder is what lets a click recover the slot index and skill id
                // from ss[1] and ss[2].
                parent.name = "skillbox_" + num + "_" + id;
                UILabel skillname = skillView.AddLabel(parent, "labname", string.Empty, string.Empty, Color.white, new Vector3(0, -60, -1), Vector3.one * 16, UILabel.Effect.Shadow);
                skillname.text = Configration.equipnameColor[star - 1]+ Configration.skillsConfig[id].name +"[-]";
                skillView.AddBoxCollider(parent, new Vector3(0, 0, -1), new Vector3(70f, 70f, soldierMenuView.getBoxColliderZValue()));
            }
            else if (id == -1)
            {
                // Locked slots keep the id -1 in their name. OnClick uses it to show the unlock
                // tip instead of selecting the slot.
                parent.name = "skillbox_" + num + "_" + id;
                skillView.AddImage(parent, "box", "newgeneralAtlas", "box", new Vector3(0, 0, 0), Vector3.one);
                skillView.AddImage(parent, "blank", "newgeneralAtlas", "blank", new Vector3(-2, 0, -1), Vector3.one);
                skillView.AddLabel(parent, "labname", string.Empty, Common.getLocaleString("cs_SoldierMenuMediator_2224_0"), Color.white, new Vector3(0, -60, -1), Vector3.one * 16, UILabel.Effect.Shadow);
                skillView.AddBoxCollider(parent, new Vector3(0, 0, -1), new Vector3(70f, 70f, soldierMenuView.getBoxColliderZValue()));
            }
        }

        /// <summary>
        /// Fills the skill panel. The upgrade cost is at index (level − 1) + (star − 1) × 10, so
        /// level 4 and star 3 read index 23. Cost, coin and button appear only when the level is
        /// below 10 and isnext is true.
        /// </summary>
        public void showSkillInfo(short id, byte level, byte star, bool isnext, byte selectid)
        {
            Debug.LogWarning("star" + star);
            Debug.LogWarning("id" + id);
            skillnamelab.text = Configration.equipnameColor[star - 1] + Configration.skillsConfig[id].name + "[-]";
            skilllvlab.text = Common.getLocaleString("cs_SoldierMenuMediator_2028_0")+ level;
            skillinfolab.text = GetSkillDes(Configration.skillsConfig[id].des, Configration.skillsConfig[id].desConfig, level, star, (short)id);
            skillinfolab.lineWidth = 340;
            NGUIFix26To35.SetUILabelOverflow(skillinfolab, "ResizeHeight");
            // At level 10 or above the upgrade controls are hidden whatever isnext is.
            if (level < 10)
            {
                if (isnext)
                {
                    skillMoneyLab.gameObject.SetActive(true);
                    skillMoneyLab.text = "" + Configration.skillImproveConfigs[(level - 1) + (star - 1) * 10];
                    skillupbut.gameObject.SetActive(true);
                    coinicon.gameObject.SetActive(true);
                }
                else
                {

                    skillupbut.gameObject.SetActive(false);
                    coinicon.gameObject.SetActive(false);
                    skillMoneyLab.gameObject.SetActive(false);
                }
            }
            else
            {
                skillupbut.gameObject.SetActive(false);
                coinicon.gameObject.SetActive(false);
                skillMoneyLab.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Fills a description template. The first placeholder gets |config[0] + config[1] × (level
        /// − 1) + (star − 1) × |property_value||, coloured by star. For example 10, 2, level 4,
        /// star 2 and property_value -5 give 10 + 6 + 5 = 21.
        /// </summary>
        public string GetSkillDes(string str, float[] config, byte level, byte star, short id)
        {
            string newStr = string.Empty;
            // The English build splits on "{s}", others on the character 's'. A template with no
            // separator has one part, skips the loop, and comes back unchanged.
            if (Configration.isEngVerBuilding)
            {
                string[] separator = { "{s}" };
                string[] ss = str.Split(separator, StringSplitOptions.None);
                // Walks every gap between parts. Placeholder i reads config entries 2i and 2i + 1,
                // so config needs two entries per placeholder.
                for (int i = 0; i < ss.Length - 1; i++)
                {
                    if (i == 0)
                    {
                        newStr = newStr + ss[i] + Configration.equipnameColor[star - 1] + Math.Abs(config[i * 2] + config[i * 2 + 1] * (level - 1) + (star - 1) * Math.Abs(Configration.skillsConfig[id].property_value))+"[-]";
                    }
                    else
                    {
                        // Later placeholders add config[2i + 1] × 0, so they show config[2i]
                        // alone, with no level or star scaling and no colour.
                        newStr = newStr + ss[i] + (config[i * 2] + config[i * 2 + 1] * 0);
                    }
                }
                // The text after the last placeholder is appended last.
                newStr = newStr + ss[ss.Length - 1];
            }
            else
            {
                string[] ss = str.Split('s');
                for (int i = 0; i < ss.Length - 1; i++)
                {
                    if (i == 0)
                    {
                        newStr = newStr + ss[i] + Configration.equipnameColor[star - 1] + Math.Abs(config[i * 2] + config[i * 2 + 1] * (level - 1) + (star - 1) * Math.Abs(Configration.skillsConfig[id].property_value))+"[-]";
                    }
                    else
                    {
                        newStr = newStr + ss[i] + (config[i * 2] + config[i * 2 + 1] * 0);
                    }
                }
                newStr = newStr + ss[ss.Length - 1];
            }
            

            return newStr;
        }

        /// <summary>
        /// Marks tab `index` as selected: pressed sprite for every state, white label, button
        /// disabled so it cannot be clicked again. The other tabs get the normal sprite, a grey
        /// label, and are enabled.
        /// </summary>
        private void selectTab(int index)
        {
            if (selectedTabNum != index)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (i == index)
                    {
                        butTab[i].normalSprite = "voltagepressbutton";
                        butTab[i].pressedSprite = "voltagepressbutton";
                        butTab[i].hoverSprite = "voltagepressbutton";
                        butTab[i].disabledSprite = "voltagepressbutton";
                        UISprite ss = ((UnityEngine.Component)butTab[i]).gameObject.GetComponentInChildren<UISprite>();
                        ss.spriteName = "voltagepressbutton";
                        UILabel ll = ((UnityEngine.Component)butTab[i]).gameObject.GetComponentInChildren<UILabel>();
                        ll.color = new Color32(255, 255, 255, 255);
                        butTab[i].isEnabled = false;
                    }
                    else
                    {
                        
                        butTab[i].normalSprite = "voltagebutton";
                        butTab[i].pressedSprite = "voltagebutton";
                        butTab[i].hoverSprite = "voltagebutton";
                        butTab[i].disabledSprite = "voltagebutton";
                        UISprite ss= ((UnityEngine.Component)butTab[i]).gameObject.GetComponentInChildren<UISprite>();
                        ss.spriteName = "voltagebutton";
                        UILabel ll = ((UnityEngine.Component)butTab[i]).gameObject.GetComponentInChildren<UILabel>();
                        ll.color = new Color32(170, 170, 170, 255);
                        butTab[i].isEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Horizontal drags on the root view rotate the 3D soldier. Movements of 5 units or less
        /// are ignored, and the sign of delta.x chooses right or left.
        /// </summary>
        public override void OnDrag(GameObject sender, Vector2 delta)
        {
            base.OnDrag(sender, delta);
            if (sender.name.Equals("SoldierMenuView"))
            {
                // The dead zone keeps small or mostly vertical movements from spinning the model.
                if (delta.x > 5 || delta.x < -5)
                {
                    if (delta.x > 0)
                    {
                        SendNotification("ROTATE_SOLDIER_RIGHT");
                    }
                    else if (delta.x < 0)
                    {
                        SendNotification("ROTATE_SOLDIER_LEFT");
                    }
                }
                delta = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }
        }
        /// <summary>
        /// Handles every click. Exact names are matched first. The default case parses
        /// '_'-separated names such as "soldierList_x_id", "skillbox_slot_id", "equip_slot[_id]",
        /// "constellBox_slot_id_star" and "LockBox_slot".
        /// </summary>
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            string[] ss = sender.name.Split('_');
            // Closes any open tip before handling the click, so tips from an earlier action do not
            // pile up.
            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
            switch (sender.name)
            {
                case ("SoldierMenuView"):
                    SendNotification("SOLDIER_ON_CLICK");
                    break;
                // Closes the menu. It reopens the game hall if absent, and asks the status and
                // soldier-list mediators, if present, to refresh or close.
                case ("closeMenu"):
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    if (!Facade.HasMediator(GameHallMediator.MEDIATOR_NAME))
                    {                        
                        SendNotification("CMD_PopupMenuCommand", typeof(GameHallMediator));
                    }
                    if (Facade.HasMediator(MyStatusMediator.MEDIATOR_NAME))
                    {
                        SendNotification("SHOW_MYCOMBAT");
                    }
                    if (Facade.HasMediator(AllSoldierListMediator.MEDIATOR_NAME))
                    {
                        SendNotification("CLOSEMENU");
                    }
                    break;
                // Below player level 7 a tip is shown instead of the shop. In either case the menu
                // and any soldier list are closed first.
                case ("addmoney"):
                    if (Facade.HasMediator(AllSoldierListMediator.MEDIATOR_NAME))
                    {
                        Facade.RemoveMediator(AllSoldierListMediator.MEDIATOR_NAME);
                    }
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    if (myInfo.Level < 7)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_GameHallMediator_788_0");
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    else
                    {
                        SendNotification("CMD_PopupMenuCommand", typeof(MysteryShopMediator));
                    }
                    break;
                // Closes the list and the menu, clears gameStatus.IsVip, and opens the VIP view.
                case ("addgold"):
                    if (Facade.HasMediator(AllSoldierListMediator.MEDIATOR_NAME))
                    {
                        Facade.RemoveMediator(AllSoldierListMediator.MEDIATOR_NAME);
                    }
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    gameStatus.IsVip = false;
                    SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator));
                    break;
                case ("PercentBut"):
                        SendNotification("CMD_PopupMenuCommand", typeof(ShowSuitPropertyMediator));
                        break;
                // Logs an analytics event, then opens the soldier list as a popup with the
                // parameter (sbyte)2. An open list is removed first, so both branches end with one
                // fresh list.
                case ("selectSolider"):
                    Dictionary<string, string> dic = new Dictionary<string, string>();
                    dic["游戏账号"] = gameStatus.Username;
                    dic["角色等级"] = "" + myInfo.Level;
                    dic["点击事件"] = "英灵界面点击头像次数";
                    Umeng.Analytics.Event("addstatistical14", dic, 1);
                    validClicked = true;

                    // Both branches set the same show type and open the same window. The first
                    // also removes the list that was already open.
                    if (Facade.HasMediator(AllSoldierListMediator.MEDIATOR_NAME))
                    {
                        Facade.RemoveMediator(AllSoldierListMediator.MEDIATOR_NAME);
                        gameStatus.ShowSoldierType = AllSoldierListMediator.SHOW_TYPE.AllSoldier;
                        OpenWindowParmVO ow = new OpenWindowParmVO();
                        ow.openMode = OpenWindowParmVO.OpenMode.Popup;
                        ow.WindowType = typeof(AllSoldierListMediator);
                        ow.Paramers = new object[] { (sbyte)2 };
                        SendNotification("CMD_PopupMenuCommand", ow);
                    }
                    else
                    {
                        gameStatus.ShowSoldierType = AllSoldierListMediator.SHOW_TYPE.AllSoldier;
                        OpenWindowParmVO ow = new OpenWindowParmVO();
                        ow.openMode = OpenWindowParmVO.OpenMode.Popup;
                        ow.WindowType = typeof(AllSoldierListMediator);
                        ow.Paramers = new object[] { (sbyte)2 };
                        SendNotification("CMD_PopupMenuCommand", ow);
                    }
                    break;
                // Moves to the next soldier and wraps at the end. For example, with four soldiers,
                // cursor 3 becomes 4, which exceeds 3, so it goes back to 0. SHOW_SOLDIERHEAD then
                // redraws according to the active tab.
                case ("butRight"):
                    skillrefreshID = 0;
                    setsoldierID = setsoldierID + 1;
                    // soldierList must have been built by setSoldierList before the arrows are
                    // used.
                    if (setsoldierID > soldierList.Length - 1)
                    {
                        UnityEngine.Debug.Log("soldierList.Length =" + soldierList.Length);
                        UnityEngine.Debug.Log("setsoldierID =" + setsoldierID);
                        setsoldierID = 0;
                        gameStatus.soldierId = soldierList[setsoldierID];
                    }
                    else
                    {
                        UnityEngine.Debug.Log("setsoldierID =" + setsoldierID);
                        gameStatus.soldierId = soldierList[setsoldierID];
                    }
                    UnityEngine.Debug.Log("gameStatus.soldierId =" + gameStatus.soldierId);
                    UnityEngine.Debug.Log("setsoldierID =" + setsoldierID);
                    SendNotification(SHOW_SOLDIERHEAD);
                    break;
                // Moves to the previous soldier. At cursor 0 nothing happens, so the left arrow
                // does not wrap around.
                case ("butLeft"):
                    if (setsoldierID > 0)
                    {
                        skillrefreshID = 0;
                        setsoldierID = setsoldierID - 1;
                        Debug.Log("setsoldierID =" + setsoldierID);
                        gameStatus.soldierId = soldierList[setsoldierID];
                        UnityEngine.Debug.Log("gameStatus.soldierId =" + gameStatus.soldierId);
                        SendNotification(SHOW_SOLDIERHEAD);
                    }
                    break;
                // Needs player level 8. The jump clears the soldier list, sets the jump flags,
                // removes the lights and the 3D model, removes this menu, announces that it is
                // closing, and opens the training view.
                case ("soldierToTrain"):
                    if (myInfo.Level < 8)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_SoldierMenuMediator_2422_0");
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    else
                    {
                        // The breakthrough and formation jumps below follow the same sequence, so
                        // a change to one jump path likely belongs in all three.
                        gameStatus.isJumpMenu = true;
                        Facade.RemoveMediator(AllSoldierListMediator.MEDIATOR_NAME);
                        validClicked = true;
                        fromSoldierMenuM = true;
                        SendNotification(REMOVE_LIGHTS_SoldierMenuMediator);
                        if (Facade.HasMediator(SoldierMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(SoldierMediator.MEDIATOR_NAME);
                        }
                        Facade.RemoveMediator(MEDIATOR_NAME);
                        SendNotification(NotificationDefine.NOTIFICATION_SOLDIERMENU_CLOSING);
                        SendNotification("CMD_PopupMenuCommand", typeof(TrainMediator));
                    }
                    break;
                // Needs player level 25. It uses the same sequence as the training jump, plus
                // setting gameStatus.SoldierToBreakthrough before the breakthrough view opens.
                case ("soldierToBreakthrough"):
                    if (myInfo.Level < 25)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_SoldierMenuMediator_2436_0");
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    else
                    {
                        gameStatus.isJumpMenu = true;
                        Facade.RemoveMediator(AllSoldierListMediator.MEDIATOR_NAME);
                        validClicked = true;
                        fromSoldierMenuM = true;
                        SendNotification(REMOVE_LIGHTS_SoldierMenuMediator);
                        if (Facade.HasMediator(SoldierMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(SoldierMediator.MEDIATOR_NAME);
                        }
                        Facade.RemoveMediator(MEDIATOR_NAME);
                        SendNotification(NotificationDefine.NOTIFICATION_SOLDIERMENU_CLOSING);
                        gameStatus.SoldierToBreakthrough = true;
                        SendNotification("CMD_PopupMenuCommand", typeof(BreakthroughMediator));
                    }
                    break;
                // Asks for confirmation. Choosing "soldierDedication" comes back through
                // OnDialogResult and sends the delete request.
                case ("soldierToDelect"):
                    SendNotification("CMD_PopupMenuCommand",
                        new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                            new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_ChurchMediator_710_0"), Common.getLocaleString("cs_ChurchMediator_710_1"), new string[] { "soldierDedication", "cancel" } }));
                    break;
                // Same exit sequence as the training jump, with no level requirement, then the
                // formation view opens.
                case ("soldierToFormation"):
                    gameStatus.isJumpMenu = true;
                    Facade.RemoveMediator(AllSoldierListMediator.MEDIATOR_NAME);
                    validClicked = true;
                    fromSoldierMenuM = true;
                    SendNotification(REMOVE_LIGHTS_SoldierMenuMediator);
                    if (Facade.HasMediator(SoldierMediator.MEDIATOR_NAME))
                    {
                        Facade.RemoveMediator(SoldierMediator.MEDIATOR_NAME);
                    }
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    SendNotification(NotificationDefine.NOTIFICATION_SOLDIERMENU_CLOSING);
                    SendNotification("CMD_PopupMenuCommand", typeof(NewFormationMediator));
                    break;
                // Skill tab click. It redraws the header and list, resets the cursor, drops the
                // guide marks and the 3D model, and builds a new skill view off-screen at left ×
                // 800. That view's init then sends SHOW_SOLDIER_SKILL_VIEW to slide it in.
                case ("asoldierButton_1"):
                    SendNotification("MEDIATOR_NAME_SHOW_LOADING");
                    showSelectSoilder();
                    setSoldierList();
                    setsoldierID = 0;
                    if (selectSoliderg != null)
                    {
                        selectSoliderg.SetActive(true);
                    }
                    if (propertyListg != null)
                    {
                        propertyListg.SetActive(true);
                    }
                    soldierInfo.SetActive(true);
                    selectTab(1);
                    buttontype = 1;
                    if (arrowFsa != null)
                    {
                        UnityEngine.Object.Destroy(arrowFsa.gameObject);
                    }
                    if (ringg != null)
                    {
                        ringtype = 0;
                        UnityEngine.Object.Destroy(ringg);
                    }
                    if (Facade.HasMediator(SoldierMediator.MEDIATOR_NAME))
                    {
                        Facade.RemoveMediator(SoldierMediator.MEDIATOR_NAME);
                    }
                    if (skillView != null)
                    {
                        UnityEngine.Object.Destroy(skillView.gameObject);
                    }
                    // Any previous skill view is destroyed first, so only one exists under the
                    // menu panel.
                    skillView = new GameObject().AddComponent<SoldierSkillView>();
                    Unity_Ex.GameObjectToParent(skillView.gameObject, menuPanel.gameObject);
                    skillView.InitializeView(eventDispatcher);
                    skillView.Depth = (ViewComponent as ValdarenView).getDepth() + 5;
                    // The view starts off-screen. It stays there until its init case sends the
                    // show notification.
                    skillView.gameObject.transform.localPosition = Vector3.left * 800;
                    break;
                // Constellation tab click, which needs player level 9. Otherwise it follows the
                // skill tab: header, tab styling, 3D model removed, new view built off-screen.
                case ("asoldierButton_2"):
                    if (myInfo.Level < 9)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_SoldierMenuMediator_2566_0");
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                        break;
                    }
                    
                    SendNotification("MEDIATOR_NAME_SHOW_LOADING");
                    showSelectSoilder();
                    if (selectSoliderg != null)
                    {
                        selectSoliderg.SetActive(true);
                    }
                    if (propertyListg != null)
                    {
                        propertyListg.SetActive(true);
                    }
                    soldierInfo.SetActive(true);
                    selectTab(2);
                    buttontype = 2;
                    if (Facade.HasMediator(SoldierMediator.MEDIATOR_NAME))
                    {
                        Facade.RemoveMediator(SoldierMediator.MEDIATOR_NAME);
                    }
                    if (constrllView != null)
                    {
                        UnityEngine.Object.Destroy(constrllView.gameObject);
                    }
                    constrllView = new GameObject().AddComponent<SoldierConstellView>();
                    Unity_Ex.GameObjectToParent(constrllView.gameObject, menuPanel.gameObject);
                    constrllView.InitializeView(eventDispatcher);
                    constrllView.Depth = (ViewComponent as ValdarenView).getDepth() + 5;
                    constrllView.gameObject.transform.localPosition = Vector3.left * 800;
                    
                    break;
                // Equipment tab click. It builds a new equipment view off-screen; that view's init
                // redraws the slots, rebuilds the 3D model and slides the view in.
                case ("asoldierButton_0"):
                    SendNotification("MEDIATOR_NAME_SHOW_LOADING");
                    showSelectSoilder();
                    if (selectSoliderg != null)
                    {
                        selectSoliderg.SetActive(true);
                    }
                    if (propertyListg != null)
                    {
                        propertyListg.SetActive(true);
                    }
                    soldierInfo.SetActive(true);
                    selectTab(0);
                    if (equipView != null)
                    {
                        UnityEngine.Object.Destroy(equipView.gameObject);
                    }
                    equipView = new GameObject().AddComponent<SoldierEquipView>();
                    Unity_Ex.GameObjectToParent(equipView.gameObject, menuPanel.gameObject);
                    equipView.InitializeView(eventDispatcher);

                    equipView.Depth = (ViewComponent as ValdarenView).getDepth() + 5;
                    equipView.gameObject.transform.localPosition = Vector3.left * 800;
                    buttontype = 0;
                    break;
                // Upgrade click. Guide marks are dropped first.
                case ("skillupbut"):
                    if (arrowFsa != null)
                    {
                        UnityEngine.Object.Destroy(arrowFsa.gameObject);
                    }
                    if (ringg != null)
                    {
                        ringtype = 0;
                        UnityEngine.Object.Destroy(ringg);
                    }
                    // From guide step 25 on, the money and level-cap checks apply. Before that,
                    // the request is sent straight away with the button disabled.
                    if (gameStatus.NewbieGuideStep >= 25)
                    {
                        if (int.Parse(skillMoneyLab.text) > myInfo.Money)
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(GetMoneyMediator));
                        }
                        else
                        {
                            // The skill level cap follows the soldier's level: up to 10 gives
                            // quality 0, up to 20 gives 1, and so on, with more than 40 giving 4.
                            // The skill level must stay below (quality + 1) × 2. For example,
                            // soldier level 25 gives quality 2, so skills can be upgraded while
                            // below level 6.
                            int currQuality = 0;
                            if (myInfo.Soldiers[gameStatus.soldierId].level <= 10)
                            {
                                currQuality = 0;
                            }
                            else if (myInfo.Soldiers[gameStatus.soldierId].level <= 20)
                            {
                                currQuality = 1;
                            }
                            else if (myInfo.Soldiers[gameStatus.soldierId].level <= 30)
                            {
                                currQuality = 2;
                            }
                            else if (myInfo.Soldiers[gameStatus.soldierId].level <= 40)
                            {
                                currQuality = 3;
                            }
                            else
                            {
                                currQuality = 4;
                            }
                            // When capped, the tip inserts 10 × (quality + 1), which is 30 for
                            // quality 2.
                            if (myInfo.Soldiers[gameStatus.soldierId].skills[skillupcount].level < (currQuality + 1) * 2)
                            {
                                Message msg = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_SKILLLEVELUP);
                                msg.writeInt(gameStatus.soldierId);
                                msg.writeByte(skillupcount);
                                Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                            }
                            else
                            {
                                gameStatus.TipsType = 2;
                                gameStatus.dialogTips = Common.getLocaleString("cs_SoldierMenuMediator_2002_0") + 10 * (currQuality + 1) + Common.getLocaleString("cs_SoldierMenuMediator_2002_1");
                                if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                                {
                                    Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                                    SendNotification("SHOW_TIPS");
                                }
                                else
                                {
                                    SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                                }
                            }
                        }
                    }
                    else
                    {
                        // During the guide the button is disabled so it cannot be pressed twice.
                        sender.GetComponent<BoxCollider>().enabled = false;
                        Message msg = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_SKILLLEVELUP);
                        msg.writeInt(gameStatus.soldierId);
                        msg.writeByte(skillupcount);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                    }
                    break;
                // A soldier that is fighting or training cannot be deleted. Otherwise a
                // confirmation is shown, and "delok" triggers the request in OnDialogResult.
                case ("delectButton"):
                    if (myInfo.Soldiers[gameStatus.soldierId].isFighting)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_SoldierMenuMediator_2412_0");
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    else if (myInfo.Soldiers[gameStatus.soldierId].istrain)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_SoldierMenuMediator_2414_0");
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    else
                    {
                        Debug.Log("in");
                        string str = string.Empty;
                        // Reads the reward nodes for the soldier's star level. str is reassigned
                        // for each node, so the dialog shows the last match, or stays empty when
                        // no node matches.
                        XmlNodeList xn = Configration.soldierDelXml.SelectNodes("reward[@starlv =" + myInfo.Soldiers[gameStatus.soldierId].starLV + "]");
                        foreach (XmlNode item in xn)
                        {
                            XmlElement xe = (XmlElement)item;
                            int itemid = int.Parse(xe.GetAttribute("itemid"));
                            int count = int.Parse(xe.GetAttribute("count"));
                            str = Common.getLocaleString("cs_SoldierMenuMediator_2171_0") + Configration.allequipmentName[(short)itemid] + " X " + count;
                            Debug.Log(str);
                        }
                        SendNotification("CMD_PopupMenuCommand",
                        new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                            new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_SoldierMenuMediator_1344_0"), str, new string[] { "delok", "cancel" } }));
                    }
                    break;
                // Acts only while RefreshConstell is true, meaning no refresh is waiting for a
                // reply. If gold is short, it offers the VIP dialog instead of sending.
                case ("constellrefresh"):
                    if (gameStatus.RefreshConstell)
                    {
                        if (myInfo.Gold < constellRefreshnum[gameStatus.ConstellRefreshNum])
                        {
                            SendNotification("CMD_PopupMenuCommand",
                        new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                            new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_SoldierMenuMediator_1344_0"), Common.getLocaleString("cs_SoldierMenuMediator_2642_0"), new string[] { "tovip", "cancel" } }));
                        }
                        else
                        {
                            // The flag is cleared before sending. A refusal reply sets it back to
                            // true; after an accepted refresh it stays false here.
                            gameStatus.RefreshConstell = false;
                            Message msg = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_CONSTELLATION_REFRESH);
                            msg.writeInt(gameStatus.soldierId);

                            msg.writeByte(gameStatus.selectConstellID);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                        }
                    }
                    break;
                // The cost is read back from the soul label drawn by constelInfo, so that label
                // must hold a number. The same level-based cap as for skills applies to the
                // selected constellation slot.
                case ("constellup"):
                    if (int.Parse(constellupsoullab.text) > myInfo.Money)
                    {
                        SendNotification("CMD_PopupMenuCommand", typeof(GetMoneyMediator));
                    }
                    else
                    {
                        int currQuality = 0;
                        if (myInfo.Soldiers[gameStatus.soldierId].level <= 10)
                        {
                            currQuality = 0;
                        }
                        else if (myInfo.Soldiers[gameStatus.soldierId].level <= 20)
                        {
                            currQuality = 1;
                        }
                        else if (myInfo.Soldiers[gameStatus.soldierId].level <= 30)
                        {
                            currQuality = 2;
                        }
                        else if (myInfo.Soldiers[gameStatus.soldierId].level <= 40)
                        {
                            currQuality = 3;
                        }
                        else
                        {
                            currQuality = 4;
                        }
                        SoldierData sd = myInfo.Soldiers[gameStatus.soldierId];
                        // For example, soldier level 15 gives quality 1, so the selected
                        // constellation can be raised while its level is below 4.
                        if (sd.constellation[(int)gameStatus.selectConstellID][1] < (currQuality + 1) * 2)
                        {
                            Message msg = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_CONSTELLATION_INCREASE);
                            msg.writeInt(gameStatus.soldierId);
                            msg.writeByte(gameStatus.selectConstellID);
                            Debug.Log("gameStatus.selectConstellID =" + gameStatus.selectConstellID);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                        }
                        else
                        {
                            gameStatus.TipsType = 2;
                            gameStatus.dialogTips = Common.getLocaleString("cs_SoldierMenuMediator_2717_0") + 10 * (1 + currQuality) + Common.getLocaleString("cs_SoldierMenuMediator_2717_1");
                            if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                            {
                                Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                                SendNotification("SHOW_TIPS");
                            }
                            else
                            {
                                SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                            }
                        }
                    }
                    break;
                // Acts only while RefreshSkill is true. Slot 0 cannot be refreshed and gets a tip.
                // If gold is short, the VIP dialog is offered. Otherwise the flag is cleared and
                // the request carries skillrefreshID.
                case ("skillrefresh"):
                    if (gameStatus.RefreshSkill)
                    {
                        // skillrefreshID is 0 until a skill box other than the first has been
                        // clicked, since SHOW_SOLDIERHEAD and tab changes set it back to 0.
                        if (skillrefreshID == 0)
                        {
                            gameStatus.TipsType = 2;
                            gameStatus.dialogTips = Common.getLocaleString("cs_SoldierMenuMediator_2897_0");
                            if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                            {
                                Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                                SendNotification("SHOW_TIPS");
                            }
                            else
                            {
                                SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                            }
                        }
                        else if (myInfo.Gold < skillRefreshnum[gameStatus.SkillrefreshNum])
                        {
                            SendNotification("CMD_PopupMenuCommand",
                        new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                            new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_SoldierMenuMediator_1344_0"), Common.getLocaleString("cs_SoldierMenuMediator_2642_0"), new string[] { "tovip", "cancel" } }));
                        }
                        else
                        {
                            gameStatus.RefreshSkill = false;
                            Message msg = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_SKILLREFRESH);
                            msg.writeInt(gameStatus.soldierId);
                            msg.writeByte(skillrefreshID);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                        }
                    }
                    if (arrowFsa != null)
                    {
                        UnityEngine.Object.Destroy(arrowFsa.gameObject);
                    }
                    if (ringg != null)
                    {
                        ringtype = 0;
                        UnityEngine.Object.Destroy(ringg);
                    }
                    break;
                // Name-driven clicks. ss holds the parts of the sender's name split on '_'.
                default:
                    if (ss[0].Equals("soldierList"))
                    {
                        // List entries carry the soldier id in part 2. Clicking the current
                        // soldier does nothing. Otherwise the redraw follows the active tab.
                        int id = Convert.ToInt32(ss[2]);
                        tempdelectg = sender;
                        if (buttontype == 0)
                        {
                            if (id != gameStatus.soldierId)
                            {
                                gameStatus.soldierId = id;
                                Message msg = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_INFO);
                                msg.writeInt(gameStatus.soldierId);
                                Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                                showSoldierEquip();
                                showFBX(Configration.SoldierShowType.In_SoldierMenu_Equip);
                            }
                        }
                        else if (buttontype == 1)
                        {
                            // The skill tab redraws from cached data without a server request and
                            // shows slot 0's skill.
                            if (id != gameStatus.soldierId)
                            {
                                gameStatus.soldierId = id;
                                if (skillListg != null)
                                {
                                    UnityEngine.Object.Destroy(skillListg);
                                    showSkillBox();
                                    showSkillInfo(myInfo.Soldiers[gameStatus.soldierId].skills[0].id, myInfo.Soldiers[gameStatus.soldierId].skills[0].level, myInfo.Soldiers[gameStatus.soldierId].skills[0].type, true, skillupcount);
                                }
                                else
                                {
                                    showSkillBox();
                                    showSkillInfo(myInfo.Soldiers[gameStatus.soldierId].skills[0].id, myInfo.Soldiers[gameStatus.soldierId].skills[0].level, myInfo.Soldiers[gameStatus.soldierId].skills[0].type, true, skillupcount);
                                }
                                skillupcount = 0;
                            }
                        }
                        else if (buttontype == 2)
                        {
                            if (id != gameStatus.soldierId)
                            {
                                gameStatus.soldierId = id;
                                Message msg = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_INFO);
                                msg.writeInt(gameStatus.soldierId);
                                Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                                showFBX(Configration.SoldierShowType.In_SoldierMenu_Food);
                            }
                        }
                    }
                    else if (ss[0].Equals("skillbox"))
                    {
                        // Locked skill box (id -1). The tip inserts 30 for slot 1, 90 for slot 2,
                        // and 0 for any other slot.
                        byte dijiji = 0;
                        byte skillbig = byte.Parse(ss[1]);
                        int id = Convert.ToInt32(ss[2]);
                        if (id == -1)
                        {
                            if (skillbig == 1)
                            {
                                dijiji = 30;
                            }
                            else if (skillbig == 2)
                            {
                                dijiji = 90;
                            }
                            gameStatus.TipsType = 2;
                            gameStatus.dialogTips = Common.getLocaleString("cs_SoldierMenuMediator_2702_0") + dijiji + Common.getLocaleString("cs_SoldierMenuMediator_2702_1");
                            if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                            {
                                Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                                SendNotification("SHOW_TIPS");
                            }
                            else
                            {
                                SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                            }
                        }
                        else
                        {
                            // Selecting a real skill sets both the upgrade and refresh indices to
                            // that slot and highlights the box at 75 × 75.
                            skillupcount = Convert.ToByte(ss[1]);
                            if (tempsender != null)
                            {
                                // The previous box gets back its star frame at 66 × 66. It reads
                                // the type of the skill at skillrefreshID before that field is
                                // updated below, so it uses the previous slot's star.
                                tempsender.GetComponentInChildren<UISprite>().spriteName = "box_" + (myInfo.Soldiers[gameStatus.soldierId].skills[skillrefreshID].type-1);
                                NGUIFix26To35.SetSize(tempsender.GetComponentInChildren<UISprite>(), new Vector3(66, 66, 1));
                            }
                            tempsender = sender;
                            skillrefreshID = Convert.ToByte(ss[1]);

                            sender.GetComponentInChildren<UISprite>().spriteName = "voltagerectpress";
                            NGUIFix26To35.SetSize(sender.GetComponentInChildren<UISprite>(), new Vector3(75, 75, 1));
                            showSkillInfo(myInfo.Soldiers[gameStatus.soldierId].skills[Convert.ToInt32(ss[1])].id, myInfo.Soldiers[gameStatus.soldierId].skills[Convert.ToInt32(ss[1])].level, myInfo.Soldiers[gameStatus.soldierId].skills[Convert.ToInt32(ss[1])].type, true, skillupcount);
                        }
                    }
                    else if (ss[0].Equals("equip"))
                    {
                        // A soldier flagged isCombat cannot change equipment, so a tip is shown
                        // instead.
                        if (myInfo.Soldiers[gameStatus.soldierId].isCombat)
                        {
                            gameStatus.TipsType = 2;
                            gameStatus.dialogTips = Common.getLocaleString("cs_SoldierMenuMediator_3053_0");
                            if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                            {
                                Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                                SendNotification("SHOW_TIPS");
                            }
                            else
                            {
                                SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                            }
                        }
                        else
                        {
                            if (arrowFsa != null)
                            {
                                UnityEngine.Object.Destroy(arrowFsa.gameObject);
                            }
                            if (ringg != null)
                            {
                                ringtype = 0;
                                UnityEngine.Object.Destroy(ringg);
                            }
                            // Before guide step 25, every collider in the equipment menu is turned
                            // off while the change popup is open.
                            if (gameStatus.NewbieGuideStep < 25)
                            {
                                BoxCollider[] allbox = equipMenug.GetComponentsInChildren<BoxCollider>();
                                foreach (var b in allbox)
                                {
                                    b.enabled = false;
                                }
                            }
                            // Slots up to 5 open the change popup. A filled box (three name parts)
                            // records the slot and the item, and sets changeTYPE 0. An empty box
                            // (two parts) sets changeTYPE 1.
                            if (Convert.ToInt32(ss[1]) <= 5)
                            {
                                changeupg = sender;
                                // gameStatus.EquipId stored here is what CHANGE_EQUIPUPMSG
                                // compares against the box name later.
                                if (ss.Length == 3)
                                {
                                    if (gameStatus.NewbieGuideStep == 14)
                                    {
                                        if (arrowFsa != null)
                                        {
                                            UnityEngine.Object.Destroy(arrowFsa.gameObject);
                                        }
                                        if (ringg != null)
                                        {
                                            ringtype = 0;
                                            UnityEngine.Object.Destroy(ringg);
                                        }
                                    }
                                    equipChangeID = Convert.ToInt32(ss[2]);
                                    equipChangeType = Convert.ToInt32(ss[1]);
                                    gameStatus.allchangeTYPE = Convert.ToByte(ss[1]);
                                    gameStatus.changeTYPE = 0;
                                    gameStatus.EquipId = Convert.ToInt32(ss[2]);
                                    Equipment equipment = myInfo.Equipments[gameStatus.EquipId];
                                    // Formats the id as ten hex digits, for example 5012 becomes
                                    // "0000001394".
                                    gameStatus.EquipIndex = equipment.id.ToString("x10");
                                    SendNotification("CMD_PopupMenuCommand", typeof(AllChangeEquipMediator));
                                }
                                else if (ss.Length == 2)
                                {

                                    // At guide step 13, clicking the empty slot removes the arrow
                                    // and ring that changeGuideStep placed.
                                    if (gameStatus.NewbieGuideStep == 13)
                                    {
                                        if (arrowFsa != null)
                                        {
                                            UnityEngine.Object.Destroy(arrowFsa.gameObject);
                                        }
                                        if (ringg != null)
                                        {
                                            ringtype = 0;
                                            UnityEngine.Object.Destroy(ringg);
                                        }
                                    }
                                    gameStatus.allchangeTYPE = Convert.ToByte(ss[1]);
                                    gameStatus.changeTYPE = 1;
                                    SendNotification("CMD_PopupMenuCommand", typeof(AllChangeEquipMediator));
                                }
                                UnityEngine.Debug.LogWarning("allchangeType=" + gameStatus.allchangeTYPE);
                            }
                            // Locks the clicked box and all six slot boxes until a change reply or
                            // CLOSEBAG unlocks them.
                            changeupg.GetComponent<BoxCollider>().enabled = false;
                            UnityEngine.Debug.LogWarning("!!!!!装备信息");
                            for (int i = 0; i < soldierEquipBoxg.Length; i++)
                            {
                                soldierEquipBoxg[i].GetComponent<BoxCollider>().enabled = false;
                            }
                        }
                    }
                    else if (ss[0].Equals("constellBox"))
                    {                        
                        // Parses "constellBox_slot_configId_star". The slot becomes the shared
                        // selection used by refresh and level-up, and the info panel is drawn from
                        // the star in the name.
                        constelid = Convert.ToInt32(ss[2]);
                        gameStatus.selectConstellID = Convert.ToByte(ss[1]);//记录选中的第几个天赋
                        UnityEngine.Debug.Log(" gameStatus.selectConstellID =" + gameStatus.selectConstellID);
                        constelInfo(constelid, byte.Parse(ss[3]), gameStatus.selectConstellID);
                    }
                    else if (ss[0].Equals("LockBox"))
                    {
                        // Unlocking always targets the first locked slot, not the one clicked. Its
                        // cost is row 2 + slot of costValue, so the third slot (index 2) reads row
                        // 4. Column 0 picks money or gold and column 1 is the amount.
                        Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                        int constelID = 0;
                        SoldierData sd = myInfo.Soldiers[gameStatus.soldierId];
                        //获取当前天赋镶嵌到第几个
                        for (int i = 0; i < sd.constellation.Length; i++)
                        {
                            if (sd.constellation[i][0] == 0)
                            {
                                constelID = i;
                                break;
                            }
                        }
                        // If the balance is short, the VIP dialog is offered. Otherwise a
                        // confirmation quoting the cost and constellopen[slot] is shown, and its
                        // "constellOpen" key leads to the unlock request.
                        if (Configration.costValue[2 + constelID][0] == 0)//非vip
                        {
                            //金币
                            if (myInfo.Money < Configration.costValue[2 + constelID][1])
                            {
                                SendNotification("CMD_PopupMenuCommand",
                        new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                            new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_SoldierMenuMediator_1344_0"), Common.getLocaleString("cs_SoldierMenuMediator_2642_0"), new string[] { "tovip", "cancel" } }));
                            }
                            else
                            {
                                SendNotification("CMD_PopupMenuCommand",
                            new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                                new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_SoldierMenuMediator_1344_0"), Common.getLocaleString("cs_SoldierMenuMediator_2907_0") + Configration.costValue[2 + constelID][1] + Common.getLocaleString("cs_SoldierMenuMediator_2907_3")+ constellopen[constelID] + Common.getLocaleString("cs_SoldierMenuMediator_2907_2"), new string[] { "constellOpen", "cancel" } }));
                            }
                        }
                        else if (Configration.costValue[2 + constelID][0] == 1)//vip
                        {
                            if (myInfo.Gold < Configration.costValue[2 + constelID][1])
                            {
                                SendNotification("CMD_PopupMenuCommand",
                        new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                            new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_SoldierMenuMediator_1344_0"), Common.getLocaleString("cs_SoldierMenuMediator_2642_0"), new string[] { "tovip", "cancel" } }));
                            }
                            else
                            {
                                SendNotification("CMD_PopupMenuCommand",
                            new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                                new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_SoldierMenuMediator_1344_0"), Common.getLocaleString("cs_SoldierMenuMediator_2907_0")+Configration.costValue[2 + constelID][1] + Common.getLocaleString("cs_SoldierMenuMediator_2907_1")+ constellopen[constelID] + Common.getLocaleString("cs_SoldierMenuMediator_2907_2"), new string[] { "constellOpen", "cancel" } }));
                            }
                        }
                    }
                    break;
            }
        }
    }
}
