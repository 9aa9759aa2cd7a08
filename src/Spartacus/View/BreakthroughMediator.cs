/*
 * Runs a two-tab soldier screen. On the breakthrough tab the player picks a main soldier plus
 * three more soldiers that leave the roster on success; on the inherit tab one soldier's growth
 * passes to another. Clicks, dialog results and PureMVC notifications become label updates, binary
 * requests handed to the socket proxy, and 3D model loads. Byte-array replies from
 * HandleNotification go into one shared DataInputStream, and processSoldier decodes them by a
 * command byte. Chosen ids are kept in the soldierId and inheritSoldierId arrays and in the shared
 * GameStatusVO, whose flags pick which tab a reply or animation belongs to; OnRemove resets those
 * flags.
 */
using System;
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.Net;
using System.Xml;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using System.Collections.Generic;
using System.Collections;
using Assets.valdaren.Spartacus.Model;

namespace Assets.valdaren.Spartacus.View
{
    class BreakthroughMediator : ValdarenMediator
    {
		/// <summary>
		/// Notification names for the breakthrough tab. Many of them are sent by this mediator to
		/// itself, so that HandleNotification is the one place where the view changes. Each name
		/// must also appear in ListNotificationInterests, or it is never delivered.
		/// </summary>
		public const String MEDIATOR_NAME = "MEDIATOR_BreakthroughMediator";
        public const String SHOW_BREAKTHROUGHMEDIATOR = "SHOW_BREAKTHROUGHMEDIATOR";
        public const String HIDE_BREAKTHROUGHMEDIATOR = "HIDE_BREAKTHROUGHMEDIATOR";
        public const String SHOW_SOLDIER = "SHOW_SOLDIER";
        public const String SHOW_SOLDIER_ICON = "SHOW_SOLDIER_ICON";
        public const String SHOW_SOLDIER_AFTER = "SHOW_SOLDIER_AFTER";
        public const String SHOW_SOLDIER_AFTER_NUM = "SHOW_SOLDIER_AFTER_NUM";
        public const String HIDE_SOLDIER_AFTER_NUM = "HIDE_SOLDIER_AFTER_NUM";
        public const String SHOW_SOLDIERLIST_BUTTON = "SHOW_SOLDIERLIST_BUTTON";
        public const String HIDE_SOLDIERLIST_BUTTON = "HIDE_SOLDIERLIST_BUTTON";
        public const String HIDE_SOLDIER_OLD_NUM = "HIDE_SOLDIER_OLD_NUM";

        /// <summary>
        /// Inherit-tab notifications. This class handles SHOW_INHERITSOLDIER and
        /// SHOW_INHERITSOLDIER_AFTER but never sends them. Their handlers take no body and read the
        /// chosen ids from GameStatusVO (InheritSoldierid, InheritAfterSoldierid).
        /// </summary>
        public const String SHOW_INHERITVIEW = "SHOW_INHERITVIEW";
        public const String SHOW_INHERITSOLDIER = "SHOW_INHERITSOLDIER";
        public const String SHOW_INHERITSOLDIER_AFTER = "SHOW_INHERITSOLDIER_AFTER";
        public const String SHOW_INHERITSOLDIER_AFTER_NUM = "SHOW_INHERITSOLDIER_AFTER_NUM";
        public const String HIDE_INHERITSOLDIER_AFTER_NUM = "HIDE_INHERITSOLDIER_AFTER_NUM";

        /// <summary>
        /// Shared state from the PROXY_GAMESTATUS proxy, fetched in OnRegister. Its IsBreakthrough
        /// and IsInherit flags decide which branch of removeEffect and of reply command 2 runs, so
        /// they must match the visible tab.
        /// </summary>
        private GameStatusVO gameStatus;
        private MyInfoVo myInfo;
        private BreakthroughView breakthroughView;
        private InheritView inheritView;

        private GameObject breakthroughProperty_Num_Old;
        private GameObject breakthroughProperty_Num_New;
        private GameObject breakthroughSoldierList;
        private GameObject breakthroughSoldier;
        private GameObject inheritSoldier;

        /// <summary>
        /// Breakthrough slots. Index 0 is the main soldier, taken from
        /// GameStatusVO.BreakthroughSoldierid. Indexes 1 to 3 hold the extra soldiers, and 0 marks
        /// an empty slot. All four ids go into the command 22 request in index order.
        /// </summary>
        private int[] soldierId = new int[4];
        /// <summary>
        /// Inherit slots. Index 0 is the soldier whose growth is passed on and who is removed on
        /// success. Index 1 is the receiver. Requests 28 and 30 write index 1 first and then index
        /// 0.
        /// </summary>
        private int[] inheritSoldierId = new int[2];

        /// <summary>
        /// One reader reused for every reply. HandleNotification resets its buffer and position
        /// before each processSoldier call, so a reply has to be decoded in full before the next
        /// one arrives.
        /// </summary>
        private DataInputStream dis = new DataInputStream();

        /// <summary>
        /// Sprite that hosts the breakthrough burst animation. It is shown while the effect plays
        /// and hidden again by removeEffect on the last frame.
        /// </summary>
        private GameObject breakthrough;
        private GameObject inherit;
        private FSpriteAnimation breakthroughanim;
        private FSpriteAnimation inheritanim;
        private UILabel labMoney;
        private UILabel labGold;
        private UILabel labSoul;
        private UILabel lab_Money;
        private UILabel lab_Level;
        private UILabel inheritlab_Money;


        /// <summary>
        /// The two tab buttons. Index 0 opens breakthrough and index 1 opens inherit, matching the
        /// clicks butTab_0 and butTab_1 and the names built in OnInitializeViewCompleted.
        /// </summary>
        private UIImageButton[] butTab = new UIImageButton[2];
        private UIImageButton breakthroughbut;
        private UIImageButton soldierAddbut;
        private UIImageButton soldierlist1;
        private UIImageButton soldierlist2;
        private UIImageButton soldierlist3;
        private UIImageButton inheritbut;
        private UIImageButton soldier1;
        private UIImageButton soldier2;
        private UILabel lablife_num;
        private UILabel labcrit_num;
        private UILabel labaction_num;
        private UILabel labrdm_num;
        private UILabel labpAtk_num;
        private UILabel labrst_num;
        private UILabel labmAtk_num;
        private UILabel labavoid_num;
        private UILabel labaccuracy_num;
        private UILabel labductibility_num;

        private UILabel lablife_1_num;
        private UILabel labcrit_1_num;
        private UILabel labaction_1_num;
        private UILabel labrdm_1_num;
        private UILabel labpAtk_1_num;
        private UILabel labrst_1_num;
        private UILabel labmAtk_1_num;
        private UILabel labavoid_1_num;
        private UILabel labaccuracy_1_num;
        private UILabel labductibility_1_num;

        private UILabel labname;
        private UILabel labname_1;

        private UILabel inheritlabname;
        private UILabel inheritlabname_1;

        private UILabel inheritlablife_num;
        private UILabel inheritlabcrit_num;
        private UILabel inheritlabaction_num;
        private UILabel inheritlabrdm_num;
        private UILabel inheritlabpAtk_num;
        private UILabel inheritlabrst_num;
        private UILabel inheritlabmAtk_num;
        private UILabel inheritlabavoid_num;
        private UILabel inheritlabaccuracy_num;
        private UILabel inheritlabductibility_num;

        private UILabel inheritlablife_1_num;
        private UILabel inheritlabcrit_1_num;
        private UILabel inheritlabaction_1_num;
        private UILabel inheritlabrdm_1_num;
        private UILabel inheritlabpAtk_1_num;
        private UILabel inheritlabrst_1_num;
        private UILabel inheritlabmAtk_1_num;
        private UILabel inheritlabavoid_1_num;
        private UILabel inheritlabaccuracy_1_num;
        private UILabel inheritlabductibility_1_num;


        private GameObject BreakthroughViewg;
        private GameObject breakthroughg;

        /// <summary>
        /// Tracks whichever panel is shown right now. Switching tabs moves the current panel to x =
        /// -960 and places the new one at (0, 0, -6), so this field must always point at the
        /// visible panel or the wrong panel is slid away.
        /// </summary>
        private UnityEngine.GameObject tweenoverg;

        private UILabel inheritexplab;
        private UILabel inheritlevellab;
        private UILabel inheritlevellab_1;

        /// <summary>
        /// True while a breakthrough or inherit animation plays. removeEffect polls it, and the
        /// flag is cleared when the animation reaches its last frame.
        /// </summary>
        private bool isBreakthrought;

        /// <summary>
        /// Container for the three extra-soldier icons. It is destroyed and rebuilt as a whole by
        /// showBreakthrough, so no stale icons stay behind after a slot changes.
        /// </summary>
        private UnityEngine.GameObject tempobj;

        /// <summary>
        /// Level the receiver would reach, taken from reply 30. The inheritbut click compares it
        /// with the player's level to choose between sending the request at once and asking for
        /// confirmation first.
        /// </summary>
        private short templevel;

        /// <summary>
        /// Collider over the left model on the breakthrough panel. showFBX(0) creates it once, it
        /// is enabled while a main soldier is chosen, and clicks on it arrive as BreakthroughMenu.
        /// </summary>
        private BoxCollider boxCollider;

        private BoxCollider newboxCollider;
        private BoxCollider newboxCollider1;

        private GameObject newBox_0g;
        private GameObject newBox_1g;

        /// <summary>
        /// The model mediator last registered by showFBX. It is removed by name before a new one is
        /// registered, when the inherit tab opens, and when the screen closes.
        /// </summary>
        private SoldierMediator soldierMediator;

        private UIPanel breakthroughPanel;

        /// <summary>
        /// Icon slot (1 to 3) whose icon was clicked to swap it. SHOW_SOLDIER_ICON clears that slot
        /// before placing the next pick and then sets this back to 0.
        /// </summary>
        private int soldierListIndex;

        /// <summary>
        /// Whether the inherit request uses the optional stone. It goes as the boolean in requests
        /// 28 and 30, which changes the preview, and it picks which analytics event runs on
        /// success.
        /// </summary>
        private bool isInheritStone;

        /// <summary>
        /// Inherit models. Index 0 is the giver and index 1 the receiver, indexed like
        /// inheritSoldierId. LoadModel replaces an entry, and OnDrag rotates these by screen side.
        /// </summary>
        private GameObject[] actorgo = new GameObject[2];

        /// <summary>
        /// Creates a new GameObject named BreakthroughView that carries the view component. The
        /// switch in OnInitializeViewCompleted relies on that name.
        /// </summary>
        public BreakthroughMediator()
            : base(MEDIATOR_NAME, new UnityEngine.GameObject("BreakthroughView").AddComponent<BreakthroughView>(),false)
        {

        }
        /// <summary>
        /// Subscribes to this mediator's own show and hide names, two message header names from
        /// MSG_Define, and the shared change and guide notifications. A name missing here is
        /// silently ignored by HandleNotification.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<string> result = new List<string>();
            result.Add(SHOW_BREAKTHROUGHMEDIATOR);
            result.Add(HIDE_BREAKTHROUGHMEDIATOR);

            result.Add(SHOW_SOLDIER);

            result.Add(SHOW_SOLDIER_ICON);
            result.Add(SHOW_SOLDIER_AFTER);

            result.Add(SHOW_SOLDIER_AFTER_NUM);
            result.Add(HIDE_SOLDIER_AFTER_NUM);

            result.Add(SHOW_SOLDIERLIST_BUTTON);
            result.Add(HIDE_SOLDIERLIST_BUTTON);

            result.Add(HIDE_SOLDIER_OLD_NUM);


            result.Add(SHOW_INHERITVIEW);
            result.Add(SHOW_INHERITSOLDIER);
            result.Add(SHOW_INHERITSOLDIER_AFTER);
            result.Add(SHOW_INHERITSOLDIER_AFTER_NUM);
            result.Add(HIDE_INHERITSOLDIER_AFTER_NUM);


            result.Add(impl.MSG_Define.MSG_HEADER_NAME[2]);
            result.Add(impl.MSG_Define.MSG_HEADER_NAME[4]);
            result.Add("NOTIFICATION_MYINFO_CHANGED");
            result.Add("NOTIFICATION_SOLDIERINFO_CHANGED");
            result.Add("NOTIFICATION_GUIDE_CHANGED");
            result.Add("NOTIFICATION_GUIDE_RETURN");

			return result;
		}
		
		/// <summary>
		/// Shows the loading overlay, which OnInitializeViewCompleted hides once the view is built.
		/// It also caches the player and game-status VOs that almost every handler reads, so they
		/// must exist before any view callback runs.
		/// </summary>
		public override void OnRegister()
		{
			base.OnRegister();
            this.SendNotification("MEDIATOR_NAME_SHOW_LOADING");
            this.myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            this.gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
		}

        /// <summary>
        /// Binds widgets after a view finishes building, branching on the view's name. The
        /// InheritView branch reads this.inheritView, which only the butTab_1 click assigns, so
        /// that click must come before the inherit view completes.
        /// </summary>
        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);

            this.breakthroughView = this.ViewComponent as BreakthroughView;
            switch (valdarenView.name)
            {
                case "BreakthroughView":
                    this.SendNotification("NOTIFICATION_SOLDIERMENU_SHOWING");
                    // Tabs are looked up as butTab_0 and butTab_1, and selectTab(0) marks
                    // breakthrough as the active tab on open.
                    for (int i = 0; i < 2; i++)
                    {
                        this.butTab[i] = this.breakthroughView.getImageButton("butTab_" + i);
                    }
                    this.selectTab(0);

                    this.breakthroughPanel = this.breakthroughView.getPane("BreakthroughMenu");
                    // Adds a widget to the panel so the box collider that showFBX later attaches
                    // to it is sized and hit-tested like other widgets.
                    this.breakthroughPanel.gameObject.AddComponent<UIWidget>();
                    this.breakthroughg = this.breakthroughView.getPane("allbreakthrough").gameObject;
                    // The breakthrough panel starts as the visible one, so the first
                    // SHOW_INHERITVIEW slides this panel away.
                    this.tweenoverg = this.breakthroughg.gameObject;
					this.BreakthroughViewg = this.breakthroughView.getPane("BreakthroughMenu").gameObject;
                    this.breakthroughSoldier = this.breakthroughView.getPane("BreakthroughSoldier").gameObject;
                    this.breakthroughSoldierList = this.breakthroughView.getPane("BreakthroughSoldierList").gameObject;
                    this.breakthroughProperty_Num_Old = this.breakthroughView.getPane("BreakthroughProperty_Num_Old").gameObject;
                    this.breakthroughProperty_Num_New = this.breakthroughView.getPane("BreakthroughProperty_Num_New").gameObject;
                    this.labMoney = this.breakthroughView.getLabel("labMoney");
                    this.labGold = this.breakthroughView.getLabel("labGold");
                    this.lab_Money = this.breakthroughView.getLabel("lab_Money");
                    this.lab_Level = this.breakthroughView.getLabel("lab_Level");
                    // Writes money and gold at once, then sends NOTIFICATION_MYINFO_CHANGED, which
                    // this mediator also handles, to refresh the same labels through the shared
                    // path.
                    this.labMoney.text = this.myInfo.Money + "";
                    this.labGold.text = this.myInfo.Gold + "";
                    this.SendNotification("NOTIFICATION_MYINFO_CHANGED");

                    this.soldierAddbut = this.breakthroughView.getImageButton("soldier");
                    this.soldierlist1 = this.breakthroughView.getImageButton("soldierList1");
                    this.soldierlist2 = this.breakthroughView.getImageButton("soldierList2");
                    this.soldierlist3 = this.breakthroughView.getImageButton("soldierList3");

                    this.labname = this.breakthroughView.getLabel("labname");
                    this.lablife_num = this.breakthroughView.getLabel("lablife_num");
                    this.labcrit_num = this.breakthroughView.getLabel("labcrit_num");
                    this.labaction_num = this.breakthroughView.getLabel("labaction_num");
                    this.labrdm_num = this.breakthroughView.getLabel("labrdm_num");
                    this.labpAtk_num = this.breakthroughView.getLabel("labpAtk_num");
                    this.labrst_num = this.breakthroughView.getLabel("labrst_num");
                    this.labmAtk_num = this.breakthroughView.getLabel("labmAtk_num");
                    this.labavoid_num = this.breakthroughView.getLabel("labavoid_num");
                    this.labaccuracy_num = this.breakthroughView.getLabel("labaccuracy_num");
                    this.labductibility_num = this.breakthroughView.getLabel("labductibility_num");

                    this.labname_1 = this.breakthroughView.getLabel("labname_1");
                    this.lablife_1_num = this.breakthroughView.getLabel("lablife_1_num");
                    this.labcrit_1_num = this.breakthroughView.getLabel("labcrit_1_num");
                    this.labaction_1_num = this.breakthroughView.getLabel("labaction_1_num");
                    this.labrdm_1_num = this.breakthroughView.getLabel("labrdm_1_num");
                    this.labpAtk_1_num = this.breakthroughView.getLabel("labpAtk_1_num");
                    this.labrst_1_num = this.breakthroughView.getLabel("labrst_1_num");
                    this.labmAtk_1_num = this.breakthroughView.getLabel("labmAtk_1_num");
                    this.labavoid_1_num = this.breakthroughView.getLabel("labavoid_1_num");
                    this.labaccuracy_1_num = this.breakthroughView.getLabel("labaccuracy_1_num");
                    this.labductibility_1_num = this.breakthroughView.getLabel("labductibility_1_num");

                    // Disables the three slot buttons and builds an empty icon row, because no
                    // main soldier is chosen yet.
                    this.SendNotification(HIDE_SOLDIERLIST_BUTTON);

                    this.breakthroughbut = this.breakthroughView.getImageButton("breakbut");
                    // The breakthrough button starts unclickable. SHOW_SOLDIER_ICON enables it
                    // only once the third extra slot is filled.
                    this.breakthroughbut.GetComponent<BoxCollider>().enabled = false;

                    this.gameStatus.IsBreakthrough = true;

                    // When another screen opened this one for a chosen soldier,
                    // gameStatus.soldierId becomes both the main id and the temporary id.
                    // SHOW_SOLDIER then fills the left column and loads the model.
                    if (this.gameStatus.SoldierToBreakthrough)
                    {
                        this.gameStatus.BreakthroughSoldierid = this.gameStatus.soldierId;
                        this.gameStatus.BreakthroughSoldierTempID = this.gameStatus.soldierId;
                        this.SendNotification(SHOW_SOLDIER);
                        
                    }

                    // Builds the burst animation on the increaseAtlas atlas at 44 fps, then hides
                    // it until a successful breakthrough. OnRemove may unload that atlas on
                    // low-memory devices.
                    this.breakthrough = this.breakthroughView.AddSprite(this.breakthroughSoldier, "breakanim", new Vector3(290, -140, -300), Vector3.one * 2);
                    this.breakthroughanim = this.breakthroughView.AddAnimation(breakthrough, "breakanim", Vector3.zero, Vector3.one, "increaseAtlas", "breakanim", true);
                    this.breakthroughanim.type = FSpriteAnimation.LoopType.ToFirst;
                    this.breakthroughanim.SetFps(44);
                    this.breakthrough.SetActive(false);

                    break;
                // Builds the inherit tab. Both pick boxes get 180 by 220 colliders that start
                // disabled, and showNewFBX enables them once a model sits in that box.
                case "InheritView":
                    this.SendNotification("NOTIFICATION_SOLDIERMENU_SHOWING");
                    this.soldier1 = this.inheritView.getImageButton("soldier1");
                    this.soldier2 = this.inheritView.getImageButton("soldier2");

                    this.newBox_0g = this.inheritView.getSprite("newBox_0");
                    this.newBox_1g = this.inheritView.getSprite("newBox_1");

                    this.inheritView.AddBoxCollider(newBox_0g, new Vector3(0, 0, -1), new Vector3(180, 220, this.inheritView.getBoxColliderZValue()));
                    newBox_0g.AddWidgetForBoxCollider();
                    this.inheritView.AddBoxCollider(newBox_1g, new Vector3(0, 0, -1), new Vector3(180, 220, this.inheritView.getBoxColliderZValue()));
                    newBox_1g.AddWidgetForBoxCollider();

                    this.newBox_0g.GetComponent<BoxCollider>().enabled = false;
                    this.newBox_1g.GetComponent<BoxCollider>().enabled = false;

                    this.inheritSoldier = this.inheritView.getPane("InheritSoldier").gameObject;

                    this.inheritlabname = this.inheritView.getLabel("labname");
                    this.inheritlevellab = this.inheritView.getLabel("lablevel");
					
                    this.inheritlablife_num = this.inheritView.getLabel("lablife_num");
                    this.inheritlabcrit_num = this.inheritView.getLabel("labcrit_num");
                    this.inheritlabaction_num = this.inheritView.getLabel("labaction_num");
                    this.inheritlabrdm_num = this.inheritView.getLabel("labrdm_num");
                    this.inheritlabpAtk_num = this.inheritView.getLabel("labpAtk_num");
                    this.inheritlabrst_num = this.inheritView.getLabel("labrst_num");
                    this.inheritlabmAtk_num = this.inheritView.getLabel("labmAtk_num");
                    this.inheritlabavoid_num = this.inheritView.getLabel("labavoid_num");
                    this.inheritlabaccuracy_num = this.inheritView.getLabel("labaccuracy_num");
                    this.inheritlabductibility_num = this.inheritView.getLabel("labductibility_num");

                    this.inheritlabname_1 = this.inheritView.getLabel("labname_1");
					this.inheritlevellab_1 = this.inheritView.getLabel("lablevel_1");
                    this.inheritlablife_1_num = this.inheritView.getLabel("lablife_1_num");
                    this.inheritlabcrit_1_num = this.inheritView.getLabel("labcrit_1_num");
                    this.inheritlabaction_1_num = this.inheritView.getLabel("labaction_1_num");
                    this.inheritlabrdm_1_num = this.inheritView.getLabel("labrdm_1_num");
                    this.inheritlabpAtk_1_num = this.inheritView.getLabel("labpAtk_1_num");
                    this.inheritlabrst_1_num = this.inheritView.getLabel("labrst_1_num");
                    this.inheritlabmAtk_1_num = this.inheritView.getLabel("labmAtk_1_num");
                    this.inheritlabavoid_1_num = this.inheritView.getLabel("labavoid_1_num");
                    this.inheritlabaccuracy_1_num = this.inheritView.getLabel("labaccuracy_1_num");
                    this.inheritlabductibility_1_num = this.inheritView.getLabel("labductibility_1_num");



                    this.inheritlab_Money = this.inheritView.getLabel("lab_Money");
                    // The inherit cost label is filled from configuration row 32. The inheritbut
                    // click parses this text back into an int, so it must stay a plain number.
                    this.inheritlab_Money.text = "" + Configration.costValue[32][1];

                    this.inheritexplab = this.inheritView.getLabel("inheritexplab");
                    this.inheritexplab.text = Common.getLocaleString("cs_BreakthroughMediator_223_0");

                    // Starts with the stone option off, so the icon and explanation text match
                    // isInheritStone = false.
                    this.inheritView.getImage("inheriticon").gameObject.SetActive(false);
                    this.isInheritStone = false;

                    this.inheritbut = this.inheritView.getImageButton("inheritbut");
                    // The inherit button stays disabled until both soldiers are chosen and a
                    // preview is requested.
                    this.inheritbut.GetComponent<BoxCollider>().enabled = false;

                    this.soldier1.gameObject.SetActive(true);
                    this.soldier2.gameObject.SetActive(true);



                    // Same burst animation as the breakthrough tab, placed under the inherit panel
                    // and hidden until an inherit succeeds.
                    this.inherit = this.inheritView.AddSprite(this.inheritSoldier, "breakanim", new Vector3(290, -140, -300), Vector3.one * 2);
                    this.inheritanim = this.inheritView.AddAnimation(inherit, "breakanim", Vector3.zero, Vector3.one, "increaseAtlas", "breakanim", true);
                    this.inheritanim.type = FSpriteAnimation.LoopType.ToFirst;
                    this.inheritanim.SetFps(44);
                    this.inherit.SetActive(false);

                    // Sending SHOW_INHERITVIEW sets IsInherit and slides the inherit panel into
                    // view.
                    this.SendNotification(SHOW_INHERITVIEW);
                    break;
            }
            // Pairs with the loading overlay shown in OnRegister.
            this.SendNotification("MEDIATOR_NAME_HIDE_LOADING");
        }

        /// <summary>
        /// Marks tab index as active: pressed sprite for every state, white label, and disabled so
        /// it can't be clicked again. The other tab gets the normal sprite, a grey (170) label and
        /// is enabled. removeEffect and processSoldier later toggle isEnabled directly to lock a
        /// tab during an animation.
        /// </summary>
        private void selectTab(int index)
        {
            for (int i = 0; i < 2; i++)
            {
                if (i == index)
                {
                    butTab[i].normalSprite = "voltagepressbutton";
                    butTab[i].pressedSprite = "voltagepressbutton";
                    butTab[i].hoverSprite = "voltagepressbutton";
                    butTab[i].disabledSprite = "voltagepressbutton";

                    UISprite sprite = butTab[i].gameObject.GetComponentInChildren<UISprite>();

                    sprite.spriteName = "voltagepressbutton";

                    UILabel labbutton = butTab[i].gameObject.GetComponentInChildren<UILabel>();
                    labbutton.color = new Color32(255, 255, 255, 255);

                    butTab[i].isEnabled = false;
                }
                else
                {
                    butTab[i].normalSprite = "voltagebutton";
                    butTab[i].pressedSprite = "voltagebutton";
                    butTab[i].hoverSprite = "voltagebutton";
                    butTab[i].disabledSprite = "voltagebutton";

                    UISprite sprite = butTab[i].gameObject.GetComponentInChildren<UISprite>();

                    sprite.spriteName = "voltagebutton";

                    UILabel labbutton = butTab[i].gameObject.GetComponentInChildren<UILabel>();
                    labbutton.color = new Color32(170, 170, 170, 255);

                    butTab[i].isEnabled = true;
                }
            }
        }

        /// <summary>
        /// Polls every 0.01 s until the running animation reaches its last frame, then ends the
        /// effect and sends the notification that shows after-stats. The loop has no exit of its
        /// own and ends through StopAllCoroutines on the view that started it.
        /// </summary>
        private IEnumerator removeEffect()
        {
            bool isTure = true;

            while (isTure)
            {
                // Nothing happens until isBreakthrought is set, so the coroutine can start before
                // the animation is shown.
                if (this.isBreakthrought)
                {
                    if (this.gameStatus.IsBreakthrough)
                    {
                        // Breakthrough finished: unlock the inherit tab, bring back the add
                        // button, disable the left model collider, rewind the animation and hide
                        // it.
                        if (this.breakthroughanim.currectFrame == this.breakthroughanim.lastFrame)
                        {
                            this.butTab[1].isEnabled = true;
                            this.soldierAddbut.gameObject.SetActive(true);

                            if (this.boxCollider != null)
                            {
                                this.boxCollider.GetComponent<BoxCollider>().enabled = false;
                            }

                            this.breakthroughanim.currectFrame = 0;
                            this.breakthrough.SetActive(false);
                            this.isBreakthrought = false;

                            // Stops this coroutine, which breakthroughView started in
                            // processSoldier command 22. SHOW_SOLDIER_AFTER_NUM then reads
                            // soldierId[0], which command 22 leaves set on purpose.
                            this.breakthroughView.StopAllCoroutines();
                            this.SendNotification(SHOW_SOLDIER_AFTER_NUM);
                        }
                    }
                    else if(this.gameStatus.IsInherit)
                    {
                        // Inherit finished: unlock the breakthrough tab and re-show the giver pick
                        // button. Only the receiver box is made clickable again, because the giver
                        // was removed from the roster.
                        if (this.inheritanim.currectFrame == this.inheritanim.lastFrame)
                        {
                            this.butTab[0].isEnabled = true;
                            this.soldier1.gameObject.SetActive(true);

                            this.newBox_0g.GetComponent<BoxCollider>().enabled = false;
                            this.newBox_1g.GetComponent<BoxCollider>().enabled = true;

                            this.inherit.SetActive(false);

                            this.isBreakthrought = false;
                            this.inheritanim.currectFrame = 0;

                            this.inheritView.StopAllCoroutines();
                            this.SendNotification(SHOW_INHERITSOLDIER_AFTER_NUM);
                        }
                    }
                }
                // About 100 checks per second, so the effect is hidden almost on the frame the
                // animation completes.
                yield return new WaitForSeconds(0.01f);
            }
        }

        /// <summary>
        /// Rebuilds the icon row for slots 1 to 3 inside a fresh container. An empty slot (id 0)
        /// draws nothing, and each non-empty id must be in myInfo.Soldiers or the lookup fails.
        /// </summary>
        private void showBreakthrough()
        {
            if (this.tempobj != null)
            {
                GameObject.Destroy(this.tempobj);
            }
            
            this.tempobj = this.breakthroughView.AddSprite(this.breakthroughSoldierList, "Soldierlist",Vector3.zero, Vector3.one);
            for (int i = 1; i < 4; i++)
            {
                if (soldierId[i] != 0)
                {
                    // Icons sit 120 apart starting at x = -118, so slot 1 is at -118, slot 2 at 2
                    // and slot 3 at 122, all at y = -77 and scale 0.8. The name Soldierlist_i is
                    // what OnClick parses to find the slot.
                    GameObject soldiertempg = this.breakthroughView.AddSprite(this.tempobj, "Soldierlist_" + i, new Vector3(-118 + (i - 1) * 120, -77, -2), Vector3.one * 0.8f);

                    // Background and name colour are chosen by starLV - 1. A 3-star soldier gets
                    // soldierbg_2 and soldierNameColor[2], so starLV must be at least 1.
                    this.breakthroughView.AddImage(soldiertempg, "bg", "soldierAtlas", "soldierbg_" + (this.myInfo.Soldiers[soldierId[i]].starLV - 1), new Vector3(0, 0, -2), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    this.breakthroughView.AddImage(soldiertempg, "head", "soldierAtlas", "herohead_" + this.myInfo.Soldiers[soldierId[i]].heroface, new Vector3(0, -40, -2), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Bottom, UISprite.FillDirection.Horizontal);
                    this.breakthroughView.AddLabel(soldiertempg, "name", string.Empty, this.myInfo.Soldiers[soldierId[i]].name, Configration.soldierNameColor[this.myInfo.Soldiers[soldierId[i]].starLV - 1], new Vector3(-3, -65, -2), Vector3.one * 18, UILabel.Effect.Shadow, UIWidget.Pivot.Center);

                    // The 100 by 100 collider makes the icon clickable. Those clicks reach the
                    // default branch of OnClick.
                    this.breakthroughView.AddBoxCollider(soldiertempg, new Vector3(-4, 4, -2), new Vector3(100, 100, this.breakthroughView.getBoxColliderZValue()));
                }
            }
            
        }

        /// <summary>
        /// Decodes one reply from dis, which is already past its first byte. A command byte picks
        /// the layout: 22 breakthrough result, 2 soldier data update, 28 inherit result, 29
        /// breakthrough preview, 30 inherit preview. Each branch must read exactly its fields in
        /// order, since the stream has no field markers.
        /// </summary>
        private void processSoldier()
        {
            byte command = this.dis.readByte();

            switch (command)
            {
                
                // Same command number as the breakthrough request built in the breakbut click. A
                // short result of 0 means success, and any other value is a code shown as a tip.
                case 22:

                    short result = this.dis.readShort();

                    Debug.Log("result =" + result);
                    if (result == 0)
                    {
                        this.butTab[1].isEnabled = false;
                        this.gameStatus.SoldierToBreakthrough = false;
                        // The loop starts at 1, so the main soldier in slot 0 stays in the roster
                        // and in soldierId[0] for the after-stats display, while the three extra
                        // soldiers are removed and their slots zeroed.
                        for (int i = 0; i < 4; i++)
                        {
                            if (i != 0)
                            {
                                this.myInfo.Soldiers.Remove(soldierId[i]);

                                if (soldierId[i] != 0)
                                {
                                    soldierId[i] = 0;
                                }
                            }
                        }


                        this.labname.text = string.Empty;

                        // Shows the burst and starts removeEffect on breakthroughView. That
                        // coroutine later sends SHOW_SOLDIER_AFTER_NUM.
                        this.isBreakthrought = true;
                        this.breakthrough.SetActive(true);
                        this.breakthroughView.StartCoroutine(this.removeEffect());
                        this.breakthroughbut.GetComponent<BoxCollider>().enabled = false;


                        byte isSuccess = dis.readByte();

                        // Loads the main soldier's model on the right (showFBX(1)) while the
                        // effect plays.
                        this.SendNotification(SHOW_SOLDIER_AFTER);

                        if (this.tempobj != null)
                        {
                            GameObject.Destroy(this.tempobj);
                        }


                        // Clears the shared ids so reopening the list or tab does not bring back
                        // the soldier that was just upgraded.
                        this.gameStatus.BreakthroughSoldierid = 0;
                        this.gameStatus.BreakthroughSoldierTempID = 0;
                    }
                    else
                    {
                        // Error path used by several replies: TipsType 2 with the message text. An
                        // open tips dialog is removed and SHOW_TIPS sent, otherwise the dialog is
                        // opened through CMD_PopupMenuCommand. Here the code becomes text through
                        // Configration.getString.
                        this.gameStatus.TipsType = 2;
                        this.gameStatus.dialogTips = Configration.getString(result);
                        if (this.Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                        {
                            this.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            this.SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            this.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    
                    break;

                // Soldier data update. A type byte of 1 carries the data, and any other value
                // shows a localised tip and reads nothing more.
                case 2:
                    byte type = this.dis.readByte();
                    if (type == 1)
                    {
                        Debug.LogWarning("isBreakthrough=" + this.gameStatus.IsBreakthrough);
                        Debug.LogWarning("isInherit=" + this.gameStatus.IsInherit);
                        SoldierData sdata;

                        // The target comes from the tab flags. On breakthrough it is the main
                        // soldier. On inherit it is the receiver once IsInheritNext is set,
                        // otherwise the giver. A flag that is out of step with the tab updates the
                        // wrong soldier and misreads the stream.
                        if (this.gameStatus.IsBreakthrough)
                        {
                            sdata = myInfo.Soldiers[soldierId[0]];
                        }
                        else if (this.gameStatus.IsInheritNext)
                        {
                            sdata = myInfo.Soldiers[inheritSoldierId[1]];
                        }
                        else
                        {
                            sdata = myInfo.Soldiers[inheritSoldierId[0]];
                        }
                        // The ten property ints are only read while the updated soldier is in the
                        // roster (gameStatus.soldierId may name a sacrifice removed by command 22).
                        // The fields after them are read regardless.
                        if (myInfo.Soldiers.ContainsKey(sdata.sid))
                        {
                            sdata.property = new int[10];
                            for (int i = 0; i < 10; i++)
                            {
                                sdata.property[i] = this.dis.readInt();
                            }
                        }

                        // These fields come in fixed order after the properties: grow number, buff
                        // round, increase level, breakthrough count, signed buff property, buff
                        // value, then a training flag.
                        sdata.grownum = this.dis.readShort();
                        sdata.buffround = this.dis.readByte();
                        sdata.IncreaseLevel = this.dis.readByte();
                        sdata.breakthrough = this.dis.readByte();
                        sdata.buffProperty = this.dis.readSByte();
                        sdata.buffValue = this.dis.readShort();

                        sdata.istrain = this.dis.readBool();

                        // Train time and type are present only when the flag is true. Reading them
                        // unconditionally would shift every later field.
                        if (sdata.istrain)
                        {
                            sdata.traintime = this.dis.readNumber();
                            sdata.traintype = this.dis.readByte();
                        }

                        // All seven constellation entries reset to {0, 0, 1} first, so entries the
                        // reply leaves out do not keep old values. With constellCount = 2, entries
                        // 0 and 1 are read and 2 to 6 stay {0, 0, 1}.
                        sdata.constellation = new byte[7][];

                        for (int i = 0; i < 7; i++)
                        {
                            sdata.constellation[i] = new byte[3];
                            sdata.constellation[i][0] = 0;
                            sdata.constellation[i][1] = 0;
                            sdata.constellation[i][2] = 1;
                        }

                        byte constellCount = dis.readByte();

                        Debug.Log("constellCount =" + constellCount);

                        for (int i = 0; i < constellCount; i++)
                        {
                            
                            sdata.constellation[i][0] = dis.readByte();
                            sdata.constellation[i][1] = dis.readByte();
                            sdata.constellation[i][2] = dis.readByte();

                            Debug.Log(" sdata.constellation[i][0] =" + sdata.constellation[i][0] );
                            Debug.Log(" sdata.constellation[i][1] =" + sdata.constellation[i][1]);
                            Debug.Log(" sdata.constellation[i][2] =" + sdata.constellation[i][2]);
                        }
                        
                        // Last field of the layout, read after the constellation entries.
                        sdata.accompany = dis.readByte();
                    }
                    else
                    {
                        
                        this.gameStatus.TipsType = 2;
                        this.gameStatus.dialogTips = Common.getLocaleString("cs_BreakthroughMediator_248_0");
                        if (this.Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                        {
                            this.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            this.SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            this.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }



                    break;
                // Inherit result. true means success and no more fields are read. false is
                // followed by a tip string.
                case 28:
                    bool inheritSuccess = dis.readBool();
                    if (inheritSuccess)
                    {

                        this.butTab[0].isEnabled = false;

                        // Records an analytics event with account, player level and a click label.
                        // The event name and label depend on whether the stone option was used.
                        if (isInheritStone)
                        {
                            Dictionary<String, string> parameters = new Dictionary<String, string>();
                            parameters["游戏账号"] = gameStatus.Username;
                            parameters["角色等级"] = "" + this.myInfo.Level;
                            parameters["点击事件"] = "使用继承石继承";
                            Umeng.Analytics.Event("addstatistical9", parameters, 1);

                            
                        }
                        else
                        {
                            Dictionary<String, string> parameters = new Dictionary<String, string>();
                            parameters["游戏账号"] = gameStatus.Username;
                            parameters["角色等级"] = "" + this.myInfo.Level;
                            parameters["点击事件"] = "未使用继承石继承";
                            Umeng.Analytics.Event("addstatistical8", parameters, 1);

                        }
                        
                        // The giver leaves the roster and its slot and model are cleared. The
                        // receiver in slot 1 stays, and gameStatus.soldierId points at it below.
                        this.myInfo.Soldiers.Remove(inheritSoldierId[0]);
                        
                        inheritSoldierId[0] = 0;

                        GameObject.Destroy(this.actorgo[0]);

                        

                        this.inheritView.getImage("inheriticon").gameObject.SetActive(false);
                        this.inheritexplab.text = Common.getLocaleString("cs_BreakthroughMediator_223_0");
                        this.inheritView.getImageButton("soldierList").GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_BreakthroughMediator_529_0");
                        this.isInheritStone = false;
                        
                        // Reuses isBreakthrought to start removeEffect on inheritView. With
                        // IsBreakthrough false, that coroutine takes its inherit branch.
                        isBreakthrought = true;
                        inherit.SetActive(true);
                        this.inheritView.StartCoroutine(this.removeEffect());

                        this.gameStatus.soldierId = inheritSoldierId[1];

                        this.inheritbut.GetComponent<BoxCollider>().enabled = false;
                        // Both pick boxes are disabled during the effect. removeEffect re-enables
                        // only the receiver box.
                        if (this.newBox_0g != null)
                        {
                            this.newBox_0g.GetComponent<BoxCollider>().enabled = false;
                            this.newBox_1g.GetComponent<BoxCollider>().enabled = false;
                        }
                        // Clears the shared inherit selection so the next pick starts from
                        // nothing.
                        this.gameStatus.InheritSoldierid = 0;
                        this.gameStatus.IsInheritSoldier = false;
                        this.gameStatus.IsInheritNext = false;
                        this.inheritlabname.text = string.Empty;
                        this.inheritlevellab.text = string.Empty;
                    }
                    else
                    {
                        // Unlike command 22, the failure text comes straight from the stream as a
                        // string.
                        this.gameStatus.TipsType = 2;
                        this.gameStatus.dialogTips = this.dis.readString();
                        if (this.Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                        {
                            this.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            this.SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            this.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    break;
                // Breakthrough preview reply. Ten ints fill the right column in the order life,
                // action, pAtk, mAtk, accuracy, crit, rdm, rst, avoid, ductibility. Apart from
                // life, that order matches property indexes 1 to 9 used elsewhere.
                case 29:
                    short result2 = this.dis.readShort();
                    if (result2 == 0)
                    {
                        this.lablife_1_num.text = string.Empty + this.dis.readInt();
                        this.labaction_1_num.text = string.Empty + this.dis.readInt();
                        this.labpAtk_1_num.text = string.Empty + this.dis.readInt();
                        this.labmAtk_1_num.text = string.Empty + this.dis.readInt();
                        this.labaccuracy_1_num.text = string.Empty + this.dis.readInt();
                        this.labcrit_1_num.text = string.Empty + this.dis.readInt();
                        this.labrdm_1_num.text = string.Empty + this.dis.readInt();
                        this.labrst_1_num.text = string.Empty + this.dis.readInt();
                        this.labavoid_1_num.text = string.Empty + this.dis.readInt();
                        this.labductibility_1_num.text = string.Empty + this.dis.readInt();
                    }
                    else
                    {
                        this.gameStatus.TipsType = 2;
                        this.gameStatus.dialogTips = this.dis.readString();
                        if (this.Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                        {
                            this.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            this.SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            this.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }



                    break;
                // Inherit preview reply. It is read only on success; on failure nothing more is
                // read and nothing is shown.
                case 30:
                    bool isSuccess1 = dis.readBool();
                    if (isSuccess1)
                    {
                        // The level colour follows the receiver's star level, the same starLV - 1
                        // index used for names.
                        inheritlevellab_1.color = Configration.soldierNameColor[myInfo.Soldiers[inheritSoldierId[1]].starLV - 1];
                        
                        // Kept for the inheritbut click. The label shows current and resulting
                        // level, for example "Lv 12 --> Lv 30".
                        this.templevel = dis.readShort();
                        inheritlevellab_1.text = "Lv " + myInfo.Soldiers[inheritSoldierId[1]].level + " --> Lv " + this.templevel;
                        Debug.LogWarning("inheritlevellab=" + inheritlevellab_1.text);
                        // Ten ints in the same order as reply 29, written into the inherit tab's
                        // right column.
                        this.inheritlablife_1_num.text = string.Empty + this.dis.readInt();
                        this.inheritlabaction_1_num.text = string.Empty + this.dis.readInt();
                        this.inheritlabpAtk_1_num.text = string.Empty + this.dis.readInt();
                        this.inheritlabmAtk_1_num.text = string.Empty + this.dis.readInt();
                        this.inheritlabaccuracy_1_num.text = string.Empty + this.dis.readInt();
                        this.inheritlabcrit_1_num.text = string.Empty + this.dis.readInt();
                        this.inheritlabrdm_1_num.text = string.Empty + this.dis.readInt();
                        this.inheritlabrst_1_num.text = string.Empty + this.dis.readInt();
                        this.inheritlabavoid_1_num.text = string.Empty + this.dis.readInt();
                        this.inheritlabductibility_1_num.text = string.Empty + this.dis.readInt();
                    }
                    break;

            }
        }



		/// <summary>
		/// Entry point for every subscribed notification. Socket replies are decoded here, and most
		/// other cases redraw one column or run one step of the pick flow. Because PureMVC delivers
		/// SendNotification synchronously, a notification sent from inside a case is fully handled
		/// before the next line of that case runs.
		/// </summary>
		public override void HandleNotification(INotification notification)
		{
			#region 长连接

            switch (notification.Name)
			{
                case "MSG_SOLDIER":
                    // Loads the body bytes and starts at offset 1, so byte 0 of the body is not
                    // read here and processSoldier's first readByte gets the command.
                    this.dis.setBuffer(notification.Body as byte[]);
                    this.dis.setPosition(1);
                    this.processSoldier();
                    break;
					
				//更新基本信息
				case "NOTIFICATION_MYINFO_CHANGED":
                    // Refreshes the currency labels from MyInfoVo.
                    this.labGold.text = this.myInfo.Gold + "";
                    this.labMoney.text = this.myInfo.Money + "";

					break;
			    #endregion
				case SHOW_BREAKTHROUGHMEDIATOR:
					this.breakthroughView.gameObject.SetActive(true);
					break;
				case HIDE_BREAKTHROUGHMEDIATOR:
                    this.breakthroughView.gameObject.SetActive(false);
					break;
                // Selects the main soldier. It clears the right column, hides the add button,
                // fills the left column and resets slots (SHOW_SOLDIERLIST_BUTTON), loads the left
                // model, enables its collider, and asks for the breakthrough preview (request 29).
                case SHOW_SOLDIER:
                    this.SendNotification(HIDE_SOLDIER_AFTER_NUM);
                    this.soldierAddbut.gameObject.SetActive(false);
                    // Must run before showFBX and before the request is written, because this
                    // handler is what copies BreakthroughSoldierid into soldierId[0].
                    this.SendNotification(SHOW_SOLDIERLIST_BUTTON);

                    this.showFBX(0);

                    
                    if (this.boxCollider != null)
                    {
                        this.boxCollider.enabled = true;
                    }
                    

                    // The preview request carries only the main soldier id. Reply 29 fills the
                    // right column.
                    Message message = new Message(4, 29);
                    message.writeInt(this.soldierId[0]);
                    this.Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;

                    
                    break;

                // Giver chosen. It hides the giver pick button, fills the left inherit column from
                // InheritSoldierid and loads the left model.
                case SHOW_INHERITSOLDIER:
                    this.soldier1.gameObject.SetActive(false);
                    this.inheritSoldierId[0] = this.gameStatus.InheritSoldierid;


                    SoldierData sdata = myInfo.Soldiers[inheritSoldierId[0]];
                    
                    this.inheritlabname.color = Configration.soldierNameColor[sdata.starLV - 1];
                    this.inheritlabname.text = sdata.name;

                    this.inheritlevellab.color = Configration.soldierNameColor[sdata.starLV - 1];
                    this.inheritlevellab.text = "Lv " + sdata.level;

                    // Life comes from sdata.life, and the other nine labels come from property
                    // indexes 1 to 9, the same mapping used in every stats column here.
                    this.inheritlablife_num.text = string.Empty + sdata.life;
                    
                    this.inheritlabcrit_num.text = string.Empty + sdata.property[5];
                    this.inheritlabaction_num.text = string.Empty + sdata.property[1];
                    this.inheritlabrdm_num.text = string.Empty + sdata.property[6];
                    this.inheritlabpAtk_num.text = string.Empty + sdata.property[2];
                    this.inheritlabrst_num.text = string.Empty + sdata.property[7];
                    this.inheritlabmAtk_num.text = string.Empty + sdata.property[3];
                    this.inheritlabavoid_num.text = string.Empty + sdata.property[8];
                    this.inheritlabaccuracy_num.text = string.Empty + sdata.property[4];
                    this.inheritlabductibility_num.text = string.Empty + sdata.property[9];

                    this.showNewFBX(0);

                    // Once both giver and receiver are chosen, the inherit button is enabled and
                    // preview 30 is requested with receiver, giver and stone flag.
                    if (this.gameStatus.IsInheritSoldierNext && this.gameStatus.IsInheritSoldier)
                    {

                        this.inheritbut.GetComponent<BoxCollider>().enabled = true;

                        Message message1 = new Message(4, 30);
                        message1.writeInt(this.inheritSoldierId[1]);
                        message1.writeInt(this.inheritSoldierId[0]);
                        message1.writeBool(this.isInheritStone);
                        this.Facade.RetrieveProxy("PROXY_SocketProxy").Data = message1;
                    }
                    break;
				// A soldier was picked for an extra slot, with its id in gameStatus.soldierId.
				// When a slot icon was clicked first, that slot is emptied so the pick fills it.
				case SHOW_SOLDIER_ICON:
                    if (this.soldierListIndex != 0)
                    {
                        

                        this.soldierId[this.soldierListIndex] = 0;
                        this.soldierListIndex = 0;
                    }

                    // The pick fills the lowest empty slot and then stops. For slots [m, 11, 12,
                    // 0] a pick of 13 goes to slot 3. If all three are full, the pick is dropped
                    // and the icons are just redrawn.
                    for (int i = 1; i < 4; i++)
                    {
                        if (this.soldierId[i] == 0)
                        {
                            
                            
                            // A filled slot's list button is disabled. Filling slot 3 also enables
                            // the breakthrough button, so the button needs all three slots set.
                            this.soldierId[i] = this.gameStatus.soldierId;

                            if (i == 1)
                            {
                                this.soldierlist1.GetComponent<BoxCollider>().enabled = false;
                            }
                            else if (i == 2)
                            {
                                this.soldierlist2.GetComponent<BoxCollider>().enabled = false;
                            }
                            else if (i == 3)
                            {
                                this.soldierlist3.GetComponent<BoxCollider>().enabled = false;


                                this.breakthroughbut.GetComponent<BoxCollider>().enabled = true;
                            }

                            break;
                        }
                    }
                    
                    showBreakthrough();

					break;
                
                
                
                // Shows the upgraded main soldier's model on the right, using soldierId[0], which
                // command 22 keeps.
                case SHOW_SOLDIER_AFTER:

                    
                    this.showFBX(1);
                    
                    break;
                // Receiver chosen. SHOW_INHERITSOLDIER_AFTER_NUM is sent before showNewFBX(1)
                // because it copies InheritAfterSoldierid into inheritSoldierId[1], which
                // showNewFBX reads.
                case SHOW_INHERITSOLDIER_AFTER:
                    this.soldier2.gameObject.SetActive(false);

                    this.SendNotification(SHOW_INHERITSOLDIER_AFTER_NUM);

                    this.showNewFBX(1);

                    if (this.gameStatus.IsInheritSoldierNext && this.gameStatus.IsInheritSoldier)
                    {
                        this.inheritbut.GetComponent<BoxCollider>().enabled = true;

                        Message message1 = new Message(4, 30);
                        message1.writeInt(this.inheritSoldierId[1]);
                        message1.writeInt(this.inheritSoldierId[0]);
                        message1.writeBool(this.isInheritStone);
                        this.Facade.RetrieveProxy("PROXY_SocketProxy").Data = message1;
                    }
                    break;
                // Right column after a breakthrough, read from the roster entry that reply command
                // 2 refreshed. The soldier then becomes gameStatus.soldierId, and every slot is
                // cleared for the next round.
                case SHOW_SOLDIER_AFTER_NUM:
                    SoldierData sdata2 = myInfo.Soldiers[soldierId[0]];

                    this.labname_1.color = Configration.soldierNameColor[sdata2.starLV - 1];
                    this.labname_1.text = sdata2.name;

                    this.lablife_1_num.text = string.Empty + sdata2.life;
                    this.labcrit_1_num.text = string.Empty + sdata2.property[5];
                    this.labaction_1_num.text = string.Empty + sdata2.property[1];
                    this.labrdm_1_num.text = string.Empty + sdata2.property[6];
                    this.labpAtk_1_num.text = string.Empty + sdata2.property[2];
                    this.labrst_1_num.text = string.Empty + sdata2.property[7];
                    this.labmAtk_1_num.text = string.Empty + sdata2.property[3];
                    this.labavoid_1_num.text = string.Empty + sdata2.property[8];
                    this.labaccuracy_1_num.text = string.Empty + sdata2.property[4];
                    this.labductibility_1_num.text = string.Empty + sdata2.property[9];
                    this.gameStatus.soldierId = soldierId[0];
                    
                    for (int i = 0; i < 4; i++)
                    {
                        if (soldierId[i] != 0)
                        {
                            soldierId[i] = 0;
                        }
                    }
                    break;
                // Fills inheritSoldierId[1] from shared state, so any handler that reads the
                // receiver must run after this one.
                case SHOW_INHERITSOLDIER_AFTER_NUM:
                    this.inheritSoldierId[1] = this.gameStatus.InheritAfterSoldierid;


                    SoldierData sdata3 = myInfo.Soldiers[inheritSoldierId[1]];

                    this.inheritlabname_1.color = Configration.soldierNameColor[sdata3.starLV - 1];
                    this.inheritlabname_1.text = sdata3.name;

                    this.inheritlevellab_1.color = Configration.soldierNameColor[sdata3.starLV - 1];
                    this.inheritlevellab_1.text = "Lv " + sdata3.level;

                    this.inheritlablife_1_num.text = string.Empty + sdata3.life;
                    this.inheritlabcrit_1_num.text = string.Empty + sdata3.property[5];
                    this.inheritlabaction_1_num.text = string.Empty + sdata3.property[1];
                    this.inheritlabrdm_1_num.text = string.Empty + sdata3.property[6];
                    this.inheritlabpAtk_1_num.text = string.Empty + sdata3.property[2];
                    this.inheritlabrst_1_num.text = string.Empty + sdata3.property[7];
                    this.inheritlabmAtk_1_num.text = string.Empty + sdata3.property[3];
                    this.inheritlabavoid_1_num.text = string.Empty + sdata3.property[8];
                    this.inheritlabaccuracy_1_num.text = string.Empty + sdata3.property[4];
                    this.inheritlabductibility_1_num.text = string.Empty + sdata3.property[9];
                    break;
                // Clears the left column and all four slots, main soldier included, as happens
                // when switching to the inherit tab.
                case HIDE_SOLDIER_OLD_NUM:
                    this.labname.text = string.Empty;
                    this.lablife_num.text = string.Empty;
                    this.labcrit_num.text = string.Empty;
                    this.labaction_num.text = string.Empty;
                    this.labrdm_num.text = string.Empty;
                    this.labpAtk_num.text = string.Empty;
                    this.labrst_num.text = string.Empty;
                    this.labmAtk_num.text = string.Empty;
                    this.labavoid_num.text = string.Empty;
                    this.labaccuracy_num.text = string.Empty;
                    this.labductibility_num.text = string.Empty;

                    for (int i = 0; i < 4; i++)
                    {
                        soldierId[i] = 0;
                    }
                    break;
                case HIDE_SOLDIER_AFTER_NUM:
                    this.labname_1.text = string.Empty;
                    this.lablife_1_num.text = string.Empty;
                    this.labcrit_1_num.text = string.Empty;
                    this.labaction_1_num.text = string.Empty;
                    this.labrdm_1_num.text = string.Empty;
                    this.labpAtk_1_num.text = string.Empty;
                    this.labrst_1_num.text = string.Empty;
                    this.labmAtk_1_num.text = string.Empty;
                    this.labavoid_1_num.text = string.Empty;
                    this.labaccuracy_1_num.text = string.Empty;
                    this.labductibility_1_num.text = string.Empty;
                    break;
                case HIDE_INHERITSOLDIER_AFTER_NUM:
                    this.inheritlabname_1.text = string.Empty;
                    this.inheritlevellab_1.text = string.Empty;
                    this.inheritlablife_1_num.text = string.Empty;
                    this.inheritlabcrit_1_num.text = string.Empty;
                    this.inheritlabaction_1_num.text = string.Empty;
                    this.inheritlabrdm_1_num.text = string.Empty;
                    this.inheritlabpAtk_1_num.text = string.Empty;
                    this.inheritlabrst_1_num.text = string.Empty;
                    this.inheritlabmAtk_1_num.text = string.Empty;
                    this.inheritlabavoid_1_num.text = string.Empty;
                    this.inheritlabaccuracy_1_num.text = string.Empty;
                    this.inheritlabductibility_1_num.text = string.Empty;
                    break;
                // Main soldier chosen. The icon row is destroyed and slots 1 to 3 are cleared,
                // because extra picks made for an earlier main soldier no longer apply.
                case SHOW_SOLDIERLIST_BUTTON:
                    if (this.tempobj != null)
                    {
                        GameObject.Destroy(this.tempobj);
                    }
                    for (int i = 1; i < 4; i++)
                    {
                        if (soldierId[i] != 0)
                        {
                            soldierId[i] = 0;
                        }
                    }

                    // Requires BreakthroughSoldierid to be a roster key. This line is what the
                    // preview request, showFBX and the stat labels all read from afterwards.
                    this.soldierId[0] = this.gameStatus.BreakthroughSoldierid;
                    SoldierData sdata4 = myInfo.Soldiers[soldierId[0]];

                    this.labname.color = Configration.soldierNameColor[sdata4.starLV - 1];
                    this.labname.text = sdata4.name;

                    this.lablife_num.text = string.Empty + sdata4.life;
                    this.labcrit_num.text = string.Empty + sdata4.property[5];
                    this.labaction_num.text = string.Empty + sdata4.property[1];
                    this.labrdm_num.text = string.Empty + sdata4.property[6];
                    this.labpAtk_num.text = string.Empty + sdata4.property[2];
                    this.labrst_num.text = string.Empty + sdata4.property[7];
                    this.labmAtk_num.text = string.Empty + sdata4.property[3];
                    this.labavoid_num.text = string.Empty + sdata4.property[8];
                    this.labaccuracy_num.text = string.Empty + sdata4.property[4];
                    this.labductibility_num.text = string.Empty + sdata4.property[9];

                    // Cost row = breakthrough + (starLV - 1) * 3, so each star level has its own
                    // run of rows. A 2-star soldier with breakthrough 1 uses row 4. The label must
                    // stay numeric, since breakbut parses it.
                    this.lab_Money.text = Configration.breakthroughMoney[sdata4.breakthrough + (sdata4.starLV-1) * 3][0] + "";

                    // Level requirement shown as breakthrough * 20. At breakthrough 0 it reads "Lv
                    // 1" in white. Breakthrough 2 at level 35 shows "Lv 40" in red, and at level
                    // 40 or more it is white.
                    if (sdata4.breakthrough == 0)
                    {
                        this.lab_Level.color = Color.white;
                        this.lab_Level.text = "Lv 1";
                    }
                    else if (sdata4.level >= sdata4.breakthrough * 20)
                    {
                        this.lab_Level.color = Color.white;
                        this.lab_Level.text = "Lv " + sdata4.breakthrough * 20;
                    }
                    else
                    {
                        this.lab_Level.color = Color.red;
                        this.lab_Level.text = "Lv " + sdata4.breakthrough * 20;
                    }

                    // Opens all three slots for picking again, matching the cleared slots above.
                    this.soldierlist1.GetComponent<BoxCollider>().enabled = true;
                    this.soldierlist2.GetComponent<BoxCollider>().enabled = true;
                    this.soldierlist3.GetComponent<BoxCollider>().enabled = true;

                    

                    break;
                // Locks the slot buttons and redraws the icon row from the current slots, which is
                // empty on first open.
                case HIDE_SOLDIERLIST_BUTTON:
                    this.soldierlist1.GetComponent<BoxCollider>().enabled = false;
                    this.soldierlist2.GetComponent<BoxCollider>().enabled = false;
                    this.soldierlist3.GetComponent<BoxCollider>().enabled = false;

                    this.showBreakthrough();
                    break;
                // Marks the inherit tab active and swaps the visible panel: the current one goes
                // to x = -960 and the inherit view takes its place at (0, 0, -6).
                case SHOW_INHERITVIEW:
                    this.gameStatus.IsInherit = true;

                    this.tweenoverg.transform.localPosition = Vector3.left * 960;
					this.tweenoverg = this.inheritView.gameObject;
					this.tweenoverg.transform.localPosition = new Vector3(0, 0, -6);
					break;
			}
		}

        

        /// <summary>
        /// Loads the breakthrough model for soldierId[0] through a new SoldierMediator. Type 0
        /// places it on the left and makes the click collider once; type 1 places it on the right.
        /// Any mediator registered as MEDIATOR_SoldierMediator is removed first.
        /// </summary>
        private void showFBX(byte type)
        {
			if(this.Facade.HasMediator("MEDIATOR_SoldierMediator")){
            	this.Facade.RemoveMediator("MEDIATOR_SoldierMediator");
			}
            SoldierData sdata = myInfo.Soldiers[soldierId[0]];

            // Equipment slot ids become config ids for the model. A slot of 0 or less stays 0 in
            // the array, and a positive slot must exist in myInfo.Equipments.
            int[] equipmentids = new int[sdata.equipments.Length];

            for (int i = 0; i < equipmentids.Length; i++)
            {
                if (sdata.equipments[i] > 0)
                {
                    Equipment equipment = myInfo.Equipments[sdata.equipments[i]];
                    equipmentids[i] = equipment.configId;
                }
            }

            // Picks the model config from job, equipment config ids and hero.
            string config = Configration.getConfig(sdata.job, equipmentids, sdata.hero);

            Vector3 initpos = Vector3.zero;
            if (type == 0)
            {
                initpos = new Vector3(-290, -50, -100);
                // The collider is made only once per mediator, at (-290, 50, -100) with size 180
                // by 220. Later calls reuse it and SHOW_SOLDIER enables it.
                if (this.boxCollider == null)
                {
                    this.boxCollider = this.breakthroughView.AddBoxCollider(this.breakthroughPanel.gameObject, new Vector3(-290, 50, -100), new Vector3(180, 220, this.breakthroughView.getBoxColliderZValue()));
                    this.breakthroughPanel.gameObject.AddWidgetForBoxCollider();
                }
                
            }
            else if (type == 1)
            {
                initpos = new Vector3(300, -50, -100);
            }


            // The model is placed under the breakthrough view at initpos, using the improve
            // display mode.
            this.soldierMediator = new SoldierMediator(this.breakthroughView.gameObject, config, Configration.SoldierShowType.In_Improve, sdata, initpos);

            this.Facade.RegisterMediator(this.soldierMediator);

            this.SendNotification("SHOW_SOLDIER_LOADING");
        }

        /// <summary>
        /// Loads an inherit model for the soldier in inheritSoldierId[type]. The hero's face and
        /// model come from the hero XML config, and the matching pick box becomes clickable.
        /// </summary>
        private void showNewFBX(byte type)
        {
            SoldierData sdata = myInfo.Soldiers[inheritSoldierId[type]];

            


            // XPath lookup Hero[@id=N] on the hero config. The id must exist, since the node is
            // used without a null check.
            System.Xml.XmlElement hero = (System.Xml.XmlElement)Configration.heroConfig.SelectSingleNode("Hero[@id=" + sdata.hero + "]");
            // Writes the face id back into the roster entry, so later head icons for this soldier
            // use the config value.
            sdata.heroface = short.Parse(hero.GetAttribute("face"));

            string config = hero.GetAttribute("model");

            Vector3 initpos = Vector3.zero;
            if (type == 0)
            {
                initpos = new Vector3(-290, -50, -100);

                this.newBox_0g.GetComponent<BoxCollider>().enabled = true;
            }
            else if (type == 1)
            {
                initpos = new Vector3(300, -50, -100);
                this.newBox_1g.GetComponent<BoxCollider>().enabled = true;
            }
            // Runs the load through CoroutineHelper, not on inheritView, so
            // inheritView.StopAllCoroutines in removeEffect does not stop it.
            CoroutineHelper.Start(LoadModel(this.inheritView.gameObject, sdata, config, initpos, type));

        }

        /// <summary>
        /// Coroutine that builds one inherit model. index is the actorgo slot and equals the
        /// inheritSoldierId slot. It waits for the actor to finish building and then places it; the
        /// loading overlay covers the wait.
        /// </summary>
        public IEnumerator LoadModel(GameObject obj, SoldierData sdata, string config, Vector3 initpos, int index)
        {
            // An earlier model in the same slot is destroyed first, so choosing again replaces it
            // and does not stack models.
            if (this.actorgo[index] != null)
            {
                GameObject.Destroy(this.actorgo[index]);
            }

            this.SendNotification("MEDIATOR_NAME_SHOW_LOADING");

            // Holds a reference on the shared renderer while the actor is built and drops it with
            // ReleaseRef at the end. Every path through this coroutine must reach ReleaseRef.
            ActorRender actorRender = ActorRender.AddRef(this, ActorRender.GetActorRender());


            yield return CoroutineHelper.Start(actorRender.CreateActor(sdata, config));

            // Takes the built object and clears the renderer's field, so the renderer is no longer
            // holding it and this mediator decides when it is destroyed.
            this.actorgo[index] = actorRender.actorGo;
            actorRender.actorGo = null;


            this.actorgo[index].transform.parent = obj.transform;
            this.actorgo[index].transform.localPosition = initpos;
            // Scale 320 and a 180 degree Y turn at initpos. OnDrag then spins it around Y.
            this.actorgo[index].transform.localScale = Vector3.one * 320;
            this.actorgo[index].transform.localEulerAngles = new Vector3(0, 180, 0);



            // Puts the model and its children on the GUI layer so the UI camera draws it.
            Common.setLayer(this.actorgo[index], Configration.Layer_GUI);

            ActorRender.ReleaseRef(this);
            this.SendNotification("MEDIATOR_NAME_HIDE_LOADING");


        }

        /// <summary>
        /// Teardown when the screen closes. It removes the model mediator and resets every
        /// breakthrough and inherit flag and id in GameStatusVO, so the next opening starts with no
        /// selection.
        /// </summary>
        public override void OnRemove(){
			base.OnRemove();
            if (this.Facade.HasMediator("MEDIATOR_SoldierMediator"))
            {
                Debug.Log("inindelect");
                this.Facade.RemoveMediator("MEDIATOR_SoldierMediator");
            }

			this.gameStatus.BreakthroughSoldierid = 0;
			this.gameStatus.BreakthroughSoldierTempID = 0;
			this.gameStatus.SoldierToBreakthrough = false;
			
			this.gameStatus.IsInherit = false;
			this.gameStatus.IsBreakthrough = false;
			
			this.gameStatus.IsInheritSoldier = false;
			this.gameStatus.IsInheritSoldierNext = false;
			this.gameStatus.IsInheritNext = false;
			this.gameStatus.InheritSoldierid = 0;
			this.gameStatus.InheritAfterSoldierid = 0;
            // On low-memory devices the atlas used by both burst animations is unloaded.
            if (Configration.isLowMemoryMachine)
            {
                ResourceCache.Instance.RemoveResource("increaseAtlas");
            }
		}
        /// <summary>
        /// Turns horizontal drags into model rotation. Drags of 5 units or less are ignored.
        /// </summary>
        public override void OnDrag(GameObject sender, Vector2 delta)
        {
            base.OnDrag(sender, delta);
            if (sender.name.Equals("BreakthroughView"))
            {
                // On the breakthrough view it only sends rotate notifications; the model itself
                // belongs to the model mediator.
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
            else if (sender.name.Equals("InheritView"))
            {
                if (delta.x > 5 || delta.x < -5)
                {
                    if (delta.x > 0)
                    {
                        // On the inherit view the pointer side picks the model: x above 600 turns
                        // the receiver (actorgo[1]), below 280 turns the giver (actorgo[0]), and
                        // in between nothing turns.
                        if (Input.mousePosition.x > 600)
                        {
                            // Turns at 360 degrees per second of frame time. With deltaTime 0.02
                            // that is 7.2 degrees per drag event, and a drag to the right turns
                            // negatively.
                            actorgo[1].transform.Rotate(new Vector3(0, -360 * Time.deltaTime, 0));
                        }
                        else if (Input.mousePosition.x < 280)
                        {
                            actorgo[0].transform.Rotate(new Vector3(0, -360 * Time.deltaTime, 0));
                        }
                        
                    }
                    else if (delta.x < 0)
                    {
                        if (Input.mousePosition.x < 280)
                        {
                            actorgo[0].transform.Rotate(new Vector3(0, 360 * Time.deltaTime, 0));
                        }
                        else if (Input.mousePosition.x > 600)
                        {
                            actorgo[1].transform.Rotate(new Vector3(0, 360 * Time.deltaTime, 0));
                        }
                    }
                }

                delta = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }

        }

        /// <summary>
        /// Handles the buttons of the yes/no dialogs opened by OnClick: inherit (buy the stone
        /// option), tovip (not enough diamonds) and toInherit (confirm an inherit above the
        /// player's level).
        /// </summary>
        public override void OnDialogResult(string result)
        {
            base.OnDialogResult(result);
            
            if (result.Equals("inherit"))
            {
                // Gold below 300 shows a localised tip and leaves the stone option off.
                if (myInfo.Gold < 300)
                {
                    this.gameStatus.TipsType = 2;
                    this.gameStatus.dialogTips = Common.getLocaleString("cs_BreakthroughMediator_1017_0");
                    if (this.Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                    {
                        this.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                        this.SendNotification("SHOW_TIPS");
                    }
                    else
                    {
                        this.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                    }
                }
                else
                {
                    // Turns the stone option on and updates icon and texts, as the soldierList
                    // click does when the player already owns the item.
                    this.isInheritStone = true;
                    this.inheritexplab.text = Common.getLocaleString("cs_BreakthroughMediator_1029_0");
                    this.inheritView.getImage("inheriticon").gameObject.SetActive(true);
                    this.inheritView.getImageButton("soldierList").GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_BreakthroughMediator_1031_0");

                    // With both soldiers chosen, the preview is requested again, because the stone
                    // flag changes reply 30.
                    if (this.gameStatus.IsInheritSoldierNext && this.gameStatus.IsInheritSoldier)
                    {
                        Message message1 = new Message(4, 30);
                        message1.writeInt(this.inheritSoldierId[1]);
                        message1.writeInt(this.inheritSoldierId[0]);
                        message1.writeBool(this.isInheritStone);
                        this.Facade.RetrieveProxy("PROXY_SocketProxy").Data = message1;
                    }
                }

                

            }
            else if (result.Equals("tovip"))//前往VIP界面
            {
                // Closes this screen, running OnRemove, and opens the VIP view with IsVip cleared.
                this.Facade.RemoveMediator(BreakthroughMediator.MEDIATOR_NAME);
                gameStatus.IsVip = false;
                this.SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator));

            }
            else if (result.Equals("toInherit"))
            {
                // Same inherit request as the inheritbut click, sent after the player confirms the
                // level warning.
                Message message = new Message(4, 28);
                message.writeInt(this.inheritSoldierId[1]);
                message.writeInt(this.inheritSoldierId[0]);
                message.writeBool(this.isInheritStone);
                this.Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
            }


            
        }

        /// <summary>
        /// Routes clicks by sender name. Fixed names have their own cases. Slot icons are named
        /// Soldierlist_i and fall through to default, which splits the name on '_'.
        /// </summary>
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            OpenWindowParmVO openWindowParmVOtemp;
            String[] nametemp = sender.name.Split('_');

            switch (sender.name)
            {

                // A click on the left model reopens the soldier list to pick a new main soldier.
                // The slot array goes to the list popup, which gets the array itself.
                case "BreakthroughMenu":
                    this.gameStatus.BreakthroughSoldierid = 0;

                    this.gameStatus.ShowSoldierType = AllSoldierListMediator.SHOW_TYPE.BreakthroughSoldier;
                    OpenWindowParmVO openWindowParmVO1 = new OpenWindowParmVO();
                    openWindowParmVO1.openMode = OpenWindowParmVO.OpenMode.Popup;
                    openWindowParmVO1.WindowType = typeof(AllSoldierListMediator);
                    openWindowParmVO1.Paramers = new object[] { (sbyte)2, soldierId };
                    this.SendNotification("CMD_PopupMenuCommand", openWindowParmVO1);

                    



                    break;
                // Both giver controls (this box and soldier1) open the list with InheritSoldier,
                // and both receiver controls use InheritSoldierNext. The type tells the list which
                // inherit slot to fill.
                case "newBox_0":

                    this.gameStatus.ShowSoldierType = AllSoldierListMediator.SHOW_TYPE.InheritSoldier;
                    openWindowParmVOtemp = new OpenWindowParmVO();
                    openWindowParmVOtemp.openMode = OpenWindowParmVO.OpenMode.Popup;
                    openWindowParmVOtemp.WindowType = typeof(AllSoldierListMediator);
                    openWindowParmVOtemp.Paramers = new object[] { (sbyte)2, inheritSoldierId };
                    this.SendNotification("CMD_PopupMenuCommand", openWindowParmVOtemp);
                    break;
                case "newBox_1":
                    this.gameStatus.ShowSoldierType = AllSoldierListMediator.SHOW_TYPE.InheritSoldierNext;
                    openWindowParmVOtemp = new OpenWindowParmVO();
                    openWindowParmVOtemp.openMode = OpenWindowParmVO.OpenMode.Popup;
                    openWindowParmVOtemp.WindowType = typeof(AllSoldierListMediator);
                    openWindowParmVOtemp.Paramers = new object[] { (sbyte)2, inheritSoldierId };
                    this.SendNotification("CMD_PopupMenuCommand", openWindowParmVOtemp);
                    break;

                // Brings back the game hall if it isn't registered, tells the soldier menu it is
                // closing, drops the model mediator and refreshes combat power before this
                // mediator removes itself.
                case "closeMenu":
                    if (!this.Facade.HasMediator("MEDIATOR_GameHallMediator"))
                    {
                        this.SendNotification("CMD_PopupMenuCommand", typeof(GameHallMediator));
                    }

                    this.SendNotification("NOTIFICATION_SOLDIERMENU_CLOSING");

                    if (this.Facade.HasMediator("MEDIATOR_SoldierMediator"))
                    {
                        this.Facade.RemoveMediator("MEDIATOR_SoldierMediator");
                    }

                    if (this.Facade.HasMediator("MEDIATOR_MyStatusMediator"))
                    {
                        this.SendNotification("SHOW_MYCOMBAT");
                    }

                    this.Facade.RemoveMediator(MEDIATOR_NAME);
                    break;

                // Leaving for a shop removes this mediator first, so its OnRemove resets state
                // before the next screen opens.
                case "addmoney":
                    this.Facade.RemoveMediator(MEDIATOR_NAME);
                    this.SendNotification("CMD_PopupMenuCommand", typeof(MysteryShopMediator));
                    break;
                case "addgold":
                    this.Facade.RemoveMediator(MEDIATOR_NAME);
                    gameStatus.IsVip = false;
                    this.SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator));
                    break;
				// Back to breakthrough: clears all inherit selection. The null check covers an
				// inherit view that was never built.
				case "butTab_0":

                    this.gameStatus.InheritSoldierid = 0;
                    this.gameStatus.InheritAfterSoldierid = 0;
                    this.labname_1.text = string.Empty;
                    this.gameStatus.IsInheritSoldierNext = false;
                    this.gameStatus.IsInheritSoldier = false;
                    this.inheritSoldierId[0] = 0;
                    this.inheritSoldierId[1] = 0;
                    
                    if (this.newBox_0g != null)
                    {
                        this.newBox_0g.GetComponent<BoxCollider>().enabled = false;
                        this.newBox_1g.GetComponent<BoxCollider>().enabled = false;
                    }

                    // When the screen was opened for a given soldier, that soldier is shown again
                    // through SHOW_SOLDIER, with the breakthrough button locked until the slots
                    // are filled again.
                    if (this.gameStatus.SoldierToBreakthrough)
                    {
                        

                        this.boxCollider.enabled = true;

                        this.breakthroughbut.GetComponent<BoxCollider>().enabled = false;

                        this.SendNotification(SHOW_SOLDIER);
                    }
                    this.gameStatus.IsInherit = false;
                    this.gameStatus.IsBreakthrough = true;
					this.selectTab(0);
                    // Slides the current panel away and makes the breakthrough panel the visible
                    // one.
                    this.tweenoverg.transform.localPosition = Vector3.left * 960;
					this.tweenoverg = this.breakthroughg.gameObject;
					this.tweenoverg.transform.localPosition = new Vector3(0, 0, -6);
					break;
				// To inherit: clears breakthrough selection and both columns, disables the left
				// model collider, switches the flags and removes the breakthrough model.
				case "butTab_1":
                    this.gameStatus.BreakthroughSoldierid = 0;
                    this.gameStatus.BreakthroughSoldierTempID = 0;
                    this.gameStatus.SoldierToBreakthrough = false;

                    this.soldierAddbut.gameObject.SetActive(true);

                    this.breakthroughbut.GetComponent<BoxCollider>().enabled = false;

                    this.SendNotification(HIDE_SOLDIER_OLD_NUM);
                    this.SendNotification(HIDE_SOLDIER_AFTER_NUM);
                    this.SendNotification(HIDE_SOLDIERLIST_BUTTON);
                    
                    if (this.boxCollider != null)
                    {
                        this.boxCollider.enabled = false;
                    }
                    this.gameStatus.IsInherit = true;
                    this.gameStatus.IsBreakthrough = false;
                    if (this.Facade.HasMediator("MEDIATOR_SoldierMediator"))
                    {
                        this.Facade.RemoveMediator("MEDIATOR_SoldierMediator");
                    }
                    this.selectTab(1);

                    // The inherit view is rebuilt on every visit, destroying any earlier one, so
                    // it always starts with no soldiers chosen.
                    if (this.inheritView != null)
                    {
                        this.soldier1.gameObject.SetActive(true);
                        this.soldier2.gameObject.SetActive(true);
                        GameObject.Destroy(this.inheritView.gameObject);
                    }

                    this.inheritView = new GameObject().AddComponent<InheritView>();

                    

                    Unity_Ex.GameObjectToParent(this.inheritView.gameObject, this.breakthroughPanel.gameObject);

                    // Initialising the view with this mediator's dispatcher routes its clicks and
                    // drags back here. Its depth is set five above the main view.
                    this.inheritView.InitializeView(this.eventDispatcher);
                    this.inheritView.Depth = (this.ViewComponent as ValdarenView).getDepth() + 5;
					break;
				// The add button opens the soldier list to choose the main soldier.
				case "soldier":
                    this.gameStatus.ShowSoldierType = AllSoldierListMediator.SHOW_TYPE.BreakthroughSoldier;
                    OpenWindowParmVO openWindowParmVO = new OpenWindowParmVO();
                    openWindowParmVO.openMode = OpenWindowParmVO.OpenMode.Popup;
                    openWindowParmVO.WindowType = typeof(AllSoldierListMediator);
                    openWindowParmVO.Paramers = new object[] { (sbyte)2, soldierId };
                    
                    this.SendNotification("CMD_PopupMenuCommand", openWindowParmVO);
                        
                    break;
                case "soldier1":
                    this.gameStatus.ShowSoldierType = AllSoldierListMediator.SHOW_TYPE.InheritSoldier;
                    openWindowParmVOtemp = new OpenWindowParmVO();
                    openWindowParmVOtemp.openMode = OpenWindowParmVO.OpenMode.Popup;
                    openWindowParmVOtemp.WindowType = typeof(AllSoldierListMediator);
                    openWindowParmVOtemp.Paramers = new object[] { (sbyte)2, inheritSoldierId };
                    this.SendNotification("CMD_PopupMenuCommand", openWindowParmVOtemp);
                        
                    break;
                case "soldier2":
                    this.gameStatus.ShowSoldierType = AllSoldierListMediator.SHOW_TYPE.InheritSoldierNext;
                    openWindowParmVOtemp = new OpenWindowParmVO();
                    openWindowParmVOtemp.openMode = OpenWindowParmVO.OpenMode.Popup;
                    openWindowParmVOtemp.WindowType = typeof(AllSoldierListMediator);
                    openWindowParmVOtemp.Paramers = new object[] { (sbyte)2, inheritSoldierId };
                    this.SendNotification("CMD_PopupMenuCommand", openWindowParmVOtemp);
                    break;
                // Switches the stone option. Turning it on is free when the player owns an item of
                // id 676. Otherwise it needs a diamond dialog: too few diamonds offers tovip,
                // enough diamonds shows the cost and offers inherit, handled in OnDialogResult.
                case "soldierList":
                    if (!this.isInheritStone)
                    {
                        if (this.myInfo.countEquipmentById(676) > 0)
                        {
                            this.isInheritStone = true;
                            this.inheritexplab.text = Common.getLocaleString("cs_BreakthroughMediator_1029_0");
                            this.inheritView.getImage("inheriticon").gameObject.SetActive(true);
                            this.inheritView.getImageButton("soldierList").GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_BreakthroughMediator_1031_0");

                            if (this.gameStatus.IsInheritSoldierNext && this.gameStatus.IsInheritSoldier)
                            {
                                Message message1 = new Message(4, 30);
                                message1.writeInt(this.inheritSoldierId[1]);
                                message1.writeInt(this.inheritSoldierId[0]);
                                message1.writeBool(this.isInheritStone);
                                this.Facade.RetrieveProxy("PROXY_SocketProxy").Data = message1;
                            }
                        }
                        else if (this.myInfo.Gold < Configration.costValue[31][1])
                        {
                            // Diamonds are below the cost in configuration row 31, so the dialog
                            // offers the VIP screen.
                            this.SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_SoldierMenuMediator_1344_0"), "您的钻石不足，点击获取更多钻石", new string[] { "tovip", "cancel" } }));
                        }
                        else
                        {
                            // The confirmation text shows the row 31 cost between two localised
                            // parts, and the inherit button sets the option in OnDialogResult.
                            this.SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_BagMediator_98_0"), Common.getLocaleString("cs_BreakthroughMediator_1348_0") + Configration.costValue[31][1] + Common.getLocaleString("cs_BreakthroughMediator_1348_1"), new string[] { "inherit", "cancel" } }));
                        }

                        

                    }
                    else
                    {
                        // Turning the option off restores the default text and icon, and the
                        // preview is requested again when both soldiers are chosen.
                        this.isInheritStone = false;
                        this.inheritexplab.text = Common.getLocaleString("cs_BreakthroughMediator_223_0");
                        this.inheritView.getImage("inheriticon").gameObject.SetActive(false);
                        this.inheritView.getImageButton("soldierList").GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_BreakthroughMediator_529_0");
                        if (this.gameStatus.IsInheritSoldierNext && this.gameStatus.IsInheritSoldier)
                        {
                            Message message1 = new Message(4, 30);
                            message1.writeInt(this.inheritSoldierId[1]);
                            message1.writeInt(this.inheritSoldierId[0]);
                            message1.writeBool(this.isInheritStone);
                            this.Facade.RetrieveProxy("PROXY_SocketProxy").Data = message1;
                        }
                    }
                    break;
                // Any of the three slot buttons restores the main id from the temporary id and
                // opens the list in slot-pick mode. SHOW_SOLDIER_ICON places the chosen soldier in
                // the lowest empty slot.
                case "soldierList1":
                case "soldierList2":
                case "soldierList3":
                    this.gameStatus.BreakthroughSoldierid = this.gameStatus.BreakthroughSoldierTempID;
                    this.gameStatus.ShowSoldierType = AllSoldierListMediator.SHOW_TYPE.BreakthroughSoldierList;
                    OpenWindowParmVO openWindowParmVO2 = new OpenWindowParmVO();
                    openWindowParmVO2.openMode = OpenWindowParmVO.OpenMode.Popup;
                    openWindowParmVO2.WindowType = typeof(AllSoldierListMediator);
                    openWindowParmVO2.Paramers = new object[] { (sbyte)2, soldierId };
                    this.SendNotification("CMD_PopupMenuCommand", openWindowParmVO2);

                    break;

                case "breakbut":
                    // The cost is parsed from lab_Money. If it exceeds the player's money, the
                    // get-money popup opens and no request is sent.
                    if (int.Parse(this.lab_Money.text) > myInfo.Money)
                    {
                        SendNotification("CMD_PopupMenuCommand", typeof(GetMoneyMediator));
                    }
                    else
                    {
                        // Breakthrough request: main soldier, then slots 1 to 3. processSoldier
                        // command 22 handles the reply.
                        Message message = new Message(4, 22);
                        message.writeInt(this.soldierId[0]);
                        message.writeInt(this.soldierId[1]);
                        message.writeInt(this.soldierId[2]);
                        message.writeInt(this.soldierId[3]);
                        for (int i = 0; i < 4; i++)
                        {
                            Debug.LogWarning("soldierid" + this.soldierId[i]);
                        }

                        this.Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;

                        Debug.LogWarning("突破");
                    }

                    break;
                case "inheritbut":
                    // The inherit cost is checked first. The level check then compares templevel
                    // from reply 30: at or below the player's level the request goes out at once,
                    // above it the toInherit dialog asks first.
                    if (int.Parse(this.inheritlab_Money.text) > myInfo.Money)
                    {
                        SendNotification("CMD_PopupMenuCommand", typeof(GetMoneyMediator));
                    }
                    else if (this.templevel <= this.myInfo.Level)
                    {
                        Message message1 = new Message(4, 28);
                        message1.writeInt(this.inheritSoldierId[1]);
                        message1.writeInt(this.inheritSoldierId[0]);
                        message1.writeBool(this.isInheritStone);
                        this.Facade.RetrieveProxy("PROXY_SocketProxy").Data = message1;
                    }
                    else
                    {

                        // Confirmation dialog whose toInherit button sends the same request from
                        // OnDialogResult.
                        this.SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_SoldierMenuMediator_1344_0"), Common.getLocaleString("cs_BreakthroughMediator_1552_0"), new string[] { "toInherit", "cancel" } }));

                    }

                    break;
				default:
					// Slot icon clicks. The part after '_' is parsed as hexadecimal, which for the
					// names 1 to 3 gives the same value, so Soldierlist_2 sets soldierListIndex =
					// 2.
					if(nametemp[0].Equals("Soldierlist")){
                        
                        // SHOW_SOLDIER_ICON reads this index to empty that slot before placing the
                        // next pick, which turns the click into a swap.
                        soldierListIndex = Convert.ToInt32(nametemp[1], 16);

						this.gameStatus.BreakthroughSoldierid = this.gameStatus.BreakthroughSoldierTempID;
                        this.gameStatus.ShowSoldierType = AllSoldierListMediator.SHOW_TYPE.BreakthroughSoldierList;
						OpenWindowParmVO openWindowParmVO3 = new OpenWindowParmVO();
						openWindowParmVO3.openMode = OpenWindowParmVO.OpenMode.Popup;
						openWindowParmVO3.WindowType = typeof(AllSoldierListMediator);
						openWindowParmVO3.Paramers = new object[] { (sbyte)2, soldierId };
						this.SendNotification("CMD_PopupMenuCommand", openWindowParmVO3);
					}
					break;
            }
        }
    }

}
