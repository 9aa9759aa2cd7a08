/*
 * Runs the formation screen: a 3×3 grid where fighting soldiers are placed and dragged between
 * cells, plus two more tabs for hero combos and accompany soldiers. Server replies arrive as
 * byte-array notifications, and HandleNotification loads each into the shared reader dis before
 * handing it to processFormation or processSoldier, which read a sub-code and then the payload.
 * Clicks, presses and drags come back through OnClick, OnPress and OnDrag. Grid state is held
 * three ways that must stay in step: soldierId/soldierpos by cell, newActiveSoldiers as the list a
 * save sends, and obj as the object in each cell. Widgets are only looked up in
 * OnInitializeViewCompleted, and several branches advance the newbie guide (steps 20, 21, 28, 29)
 * by enabling only the colliders a step needs and drawing a pulsing ring and arrow.
 */
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.impl;
using PureMVC.Interfaces;
using System.Collections.Generic;
using System;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.IO;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.Model.vo;
using System.Collections;
using Assets.valdaren.framework.Net;
using UnityEngine;

namespace Assets.valdaren.Spartacus.View
{
    class NewFormationMediator : ValdarenMediator
    {

        private Vector3 centerXY = new Vector3(0, 30, 0);

        /// <summary>
        /// Registration key; the close, shop and guide paths pass it to Facade.RemoveMediator to
        /// take this screen down.
        /// </summary>
        public const string MEDIATOR_NAME = "MEDIATOR_NewFormationMediator";

        /// <summary>
        /// Every name below except FROM_BATTLE is listed in ListNotificationInterests, and several
        /// are also sent from this class, so part of the screen's own flow is routed through the
        /// facade rather than called directly.
        /// </summary>
        public const string SHOW_FORMATION = "SHOW_FORMATION";

        public const string INIT_ACTIVESOLDIER = "INIT_ACTIVESOLDIER";

        public const string FROM_BATTLE = "FROM_BATTLE";

        public const string CHANGEFORMATION = "CHANGEFORMATION";

        public const string NEED_TO_SAVE_FORMATION = "NEED_TO_SAVE_FORMATION";

        public const string NO_NEED_TO_SAVE_FORMATION = "NO_NEED_TO_SAVE_FORMATION";

        public const string SHOW_SOLDIER_COMBO_VIEW = "SHOW_SOLDIER_COMBO_VIEW";

        public const string ADD_ACCOMPANY = "ADD_ACCOMPANY";

        public const string SHOW_ACCOMPANYMENU = "SHOW_ACCOMPANYMENU";

        /// <summary>
        /// Grid view component, assigned from ViewComponent in OnInitializeViewCompleted; it is
        /// null until the view has finished loading, so nothing that draws may run before then.
        /// </summary>
        private NewFormationView newFormationView;

        /// <summary>
        /// Drop-area centres for the nine cells in view coordinates, indexed by cell number; filled
        /// once in OnInitializeViewCompleted and hit-tested when a dragged soldier is released in
        /// OnPress.
        /// </summary>
        private Vector2[] vecter = new Vector2[9];

        /// <summary>
        /// Object currently in each cell, indexed by cell number: the soldier_ object for a filled
        /// cell or the blankbox_ object for an empty one. showNewFormation fills it and EnterBox
        /// keeps it current after every drop.
        /// </summary>
        private GameObject[] obj = new GameObject[9];

        private Dictionary<string, NewDragVector2> dragDict = new Dictionary<string, NewDragVector2>();

        private MyInfoVo myInfo;

        /// <summary>
        /// Cell numbers parsed by getAvailablePositions; setBoxColors reads it to choose each box
        /// sprite.
        /// </summary>
        private List<int> availablePosition = new List<int>();

        /// <summary>
        /// Working copy of the same cell list, consumed by managerActiveSoldierPosition as it hands
        /// out cells so the original list stays whole.
        /// </summary>
        private List<int> availablePosition_backup = new List<int>();

        /// <summary>
        /// Soldiers placed on the grid with their cell in positionid; rebuilt by initActiveSoldiers
        /// and written out in order by both save messages.
        /// </summary>
        private List<NewActiveSoldier> newActiveSoldiers = new List<NewActiveSoldier>();

        /// <summary>
        /// Cell objects in creation order, so entry i is cell 8 - i; cleared together with the
        /// container in DestoryAllBox.
        /// </summary>
        private List<GameObject> boxList = new List<GameObject>();

        private GameStatusVO gameStatus;

        private GameObject tempFormg;

        private GameObject light2Down;

        private GameObject light2Up;

        /// <summary>
        /// Drag copy of the pressed soldier built in OnPress; OnDrag moves it with the touch and
        /// the release hides it.
        /// </summary>
        private GameObject tempsoldier;

        /// <summary>
        /// Guide arrow; every place that draws a new guide highlight destroys the previous arrow
        /// first, so only one is kept.
        /// </summary>
        private FSpriteAnimation arrowFsa;

        private UIPanel formationPanel;

        private UIPanel panInformation;

        private UIImageButton closeButton;

        private UIImageButton butDeside;

        private UILabel labInformation;

        private UILabel labInformation1;

        private UILabel nowFormationLabel, newFormationLabel1, newFormationLabel2;

        private UILabel labMoney;

        private UILabel labGold;

        private UILabel labSoul;

        private UISprite FormationIconUI;

        private UISprite infobg_1;

        private UISprite infobg_2;

        private SoldierMediator soldierMediator;
        
        private Vector2 deltaV2 = new Vector2();
        
        /// <summary>
        /// The container_soldier_ object the pressed soldier came from. OnDrag lifts the soldier
        /// out to the view root, and the release puts it back here before EnterBox reads its source
        /// box two levels up.
        /// </summary>
        private Transform parentDragContainerTR;

        /// <summary>
        /// Set by CHANGEFORMATION and cleared by showNewFormation right after its
        /// initActiveSoldiers call; while set, that call does not re-apply the pending soldier-list
        /// choice held in gameStatus.
        /// </summary>
        private bool isSaveFormation = false;

        private bool isFromBattle = false;

        /// <summary>
        /// Formation on screen as a 0-based index into playerFormationInfo and Configration.myform;
        /// -1 until the first formation reply or change.
        /// </summary>
        private int selectedFormationId = -1;

        /// <summary>
        /// Same formation, 1-based, as written into the save and level-up messages; e.g.
        /// selectedFormationId 2 goes with curFormationId 3.
        /// </summary>
        private int curFormationId;

        /// <summary>
        /// Copy of curFormationId taken when formation data arrives and whenever a save is sent.
        /// </summary>
        private int defaultFormationID;

        private int lastBoxNumber;

        /// <summary>
        /// Level of each formation by 0-based id: 0 means not learned, 10 is the level the screens
        /// treat as the top, anything between can still be levelled.
        /// </summary>
        private int[] playerFormationInfo;

        /// <summary>
        /// Cell of the last clicked grid cell; it is pre-incremented when passed to the soldier
        /// list, so it holds cell + 1 afterwards.
        /// </summary>
        private sbyte lastSelectedPositionID;

        /// <summary>
        /// Cell clicked before the soldier list opened; initActiveSoldiers puts
        /// gameStatus.soldierId into this cell when it is still empty.
        /// </summary>
        private sbyte positionIndex;

        /// <summary>
        /// Set when the guide step 29 level-up path sends a save; processSoldier's case 6 reads and
        /// clears it at guide step 21.
        /// </summary>
        private bool isSave = false;

        /// <summary>
        /// True while grid changes are unsaved; the combo and accompany tabs refuse to open with a
        /// tip while it is set.
        /// </summary>
        private bool isFormationneedSave = false;

        /// <summary>
        /// Pulsing guide ring; ringtype records which half of the pulse is running so
        /// OnObjectTweenOver can start the other half.
        /// </summary>
        private GameObject ringg;

        /// <summary>
        /// 1 while the ring shrinks toward 0.8, 2 while it grows toward 1.3, and 0, set just before
        /// the ring is destroyed, so a late tween callback starts nothing.
        /// </summary>
        private byte ringtype;

        private UIImageButton learnUpbut;

        private UIImageButton levelUpbut;

        private UILabel combatlab;

        private UIPanel newformation;

        private GameObject FormationIconBut;

        private SoldierComboView soldierComboView;

        private GameObject soldierFormationMenug;

        private GameObject soldierComboMenug;

        private GameObject soldierAccompanyMenug;

        /// <summary>
        /// Panel currently on screen; a tab switch moves it out to x = -960 and moves the incoming
        /// panel to (0, 0, -6).
        /// </summary>
        private GameObject tweenoverg;

        private GameObject soldierCombog;

        private GameObject soldierFormationg;

        private GameObject soldierAccompanyg;

        private UILabel combat;

        private UILabel labTitle0;

        private UILabel labTitle1;

        private GameObject newFormationg;

        private UILabel selectedFormationCoin;

        private UIImageButton ButtonCombo;

        private UILabel skillinfolab;

        /// <summary>
        /// Counter behind the badge on the accompany tab. When accompany data is requested for a
        /// fighting soldier of level 10 or more, one is subtracted for each of the thresholds 20,
        /// 30 and 40 not yet reached; each reply then adds its empty slots. The badge exists while
        /// the count is above zero.
        /// </summary>
        private int accompanycount = 0;

        /// <summary>
        /// Badge sprite on the third tab; null when no badge is shown.
        /// </summary>
        private UISprite uibut2;

        private UISprite goldicon;

        private UISprite fanim;

        private UISprite formationbufffanim;

        private UILabel unComboLabel;

        private UILabel noComboLabel;

        private UISprite comboiconUI;

        /// <summary>
        /// Combat total last shown; showNewFormation compares the fresh total against it to draw
        /// the up or down indicator, then stores the fresh one.
        /// </summary>
        private int Combat = 0;

        /// <summary>
        /// Total rebuilt on each showNewFormation from the soldiers placed on the grid.
        /// </summary>
        private int newCombat = 0;

        private UIPanel combatChangeValueGO;

        private GameObject tempNewFormg;

        private int masterid;

        private int servantid;

        private byte pos;

        /// <summary>
        /// Accompany slot (0..3) last clicked; ADD_ACCOMPANY sends it, and processSoldier's case 23
        /// stores the new occupant in that slot.
        /// </summary>
        private int accompanyIndex;

        private int idx;

        /// <summary>
        /// Soldier whose combo or accompany data is shown; 0 means the code falls back to
        /// tempsoldierid[0], the first fighting soldier.
        /// </summary>
        private int id;

        /// <summary>
        /// Tab in use: 0 formation, 1 combo, 2 accompany, set alongside selectTab.
        /// </summary>
        private byte buttontype = 0;

        /// <summary>
        /// Learn button last pressed; its collider is disabled while the request is out, and every
        /// path of processFormation's case 2 enables it again.
        /// </summary>
        private GameObject tempupg;

        /// <summary>
        /// Soldier id in each cell, 0 for an empty cell, indexed by cell number; the same array is
        /// handed to the soldier list popup.
        /// </summary>
        private int[] soldierId = new int[9];

        /// <summary>
        /// Cell number of each filled cell, -1 for an empty one; becomes the positionid when
        /// initActiveSoldiers runs with SetFormation set.
        /// </summary>
        private int[] soldierpos = new int[9];

        /// <summary>
        /// Soldier whose accompany slot the confirmation dialog concerns; OnDialogResult sends it
        /// when the player confirms.
        /// </summary>
        private int openid = 0;

        private float TotalW = 300f;

        private float TotalH = 300f;

        private byte[] propertyname = new byte[2];

        /// <summary>
        /// Save button tint; showSaveButton steps all three by 8 between 255 and 127, and
        /// NO_NEED_TO_SAVE_FORMATION resets them to 255.
        /// </summary>
        private byte r = 255, g = 255, b = 255;

        /// <summary>
        /// Direction of the tint pulse: true while darkening, false while brightening.
        /// </summary>
        private bool add = true;

        /// <summary>
        /// One reader shared by both message handlers; each message notification replaces its
        /// buffer, so a handler reads its whole payload before returning.
        /// </summary>
        private DataInputStream dis = new DataInputStream();

        /// <summary>
        /// The three tab buttons, named asoldierButton_0 to asoldierButton_2.
        /// </summary>
        private UIImageButton[] butTab = new UIImageButton[3];

        private int selectedTabNum = -1;

        /// <summary>
        /// Set when a release drops a soldier on a cell so the click event from the same release is
        /// ignored; cleared at the start of every press.
        /// </summary>
        private bool isOnDrag = false;

        /// <summary>
        /// True until the combo view has finished initializing; until then a combo or accompany tab
        /// click creates the view instead of reusing it.
        /// </summary>
        private bool isFirstMediator = true;

        /// <summary>
        /// True on the formation tab: processSoldier's case 25 only counts empty slots toward the
        /// badge while it is set, and only redraws the accompany menu while it is clear.
        /// </summary>
        private bool isaccompanyAdd = true;

        /// <summary>
        /// Four localized labels, one per accompany slot, appended to the add-soldier prompt in
        /// showAccompanyMenu.
        /// </summary>
        private string[] labName = new string[4] { Common.getLocaleString("cs_SoldierMenuMediator_1584_0"), Common.getLocaleString("cs_SoldierMenuMediator_1584_1"), Common.getLocaleString("cs_SoldierMenuMediator_1584_2"), Common.getLocaleString("cs_SoldierMenuMediator_1584_3") };

        /// <summary>
        /// Soldier id in each of the four accompany slots of the shown soldier, 0 for an empty
        /// slot.
        /// </summary>
        private int[] accompanyId = new int[4] { 0, 0, 0, 0 };

        /// <summary>
        /// Two bonus values per accompany slot: slot i uses entries 2i and 2i + 1, e.g. slot 3 uses
        /// entries 6 and 7.
        /// </summary>
        private int[] addproperty = new int[8] { 0, 0, 0, 0, 0, 0, 0, 0 };

        /// <summary>
        /// Six combo labels; showComboMenu writes the combo's name, info and message into entries
        /// 3, 4 and 5.
        /// </summary>
        private UILabel[] showCombeLabel = new UILabel[6];

        /// <summary>
        /// Fighting soldier at each cell for the combo view's grid, rebuilt by showFormationList.
        /// </summary>
        private SoldierData[] soldierPos = new SoldierData[9];

        /// <summary>
        /// True until the first showNewFormation, which takes its total as the baseline without
        /// drawing a change.
        /// </summary>
        private bool isFrist = true;

        /// <summary>
        /// Selection frame per cell in the combo view's grid; only the frame of the chosen soldier
        /// is active.
        /// </summary>
        private UISprite[] soldierbg = new UISprite[9];

        /// <summary>
        /// Box sprite per creation index in showNewFormation, used afterwards to give all nine
        /// boxes one depth.
        /// </summary>
        private UISprite[] boxsprite = new UISprite[9];

        /// <summary>
        /// Blink phase of each buff label by cell: true while the label fades out, false while it
        /// fades back in.
        /// </summary>
        private bool[] labcolor = new bool[9];

        /// <summary>
        /// True for the combo tab, false for the accompany tab; decides whether clicking a soldier
        /// in the combo view redraws combos or requests accompany data.
        /// </summary>
        private bool isComboMenu = true;

        /// <summary>
        /// Ids of fighting soldiers in dictionary order, filled when the combo or accompany tab
        /// opens; it has room for four.
        /// </summary>
        private int[] tempsoldierid = new int[4];

        /// <summary>
        /// True while the formation panel is on screen; the first switch to another tab clears it
        /// and sends SHOW_SOLDIER_COMBO_VIEW to move the panels.
        /// </summary>
        private bool isFormationView = true;

        /// <summary>
        /// Cell the drag started from, read from the box name on press; -1 before any press.
        /// </summary>
        private int temPos = -1;

        /// <summary>
        /// Creates the view object and attaches NewFormationView to it; its widgets can be used
        /// only after OnInitializeViewCompleted has run for it.
        /// </summary>
        public NewFormationMediator()
            : base(MEDIATOR_NAME, new GameObject("NewFormationView").AddComponent<NewFormationView>(), false)
        {

        }

        /// <summary>
        /// Two entries come from the MSG_Define header table, so those server messages reach
        /// HandleNotification; the rest are this screen's own events and two game-wide ones. A name
        /// left out of this list never reaches HandleNotification.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            IList<string> notifications = new List<string>();
            notifications.Add(MSG_Define.MSG_HEADER_NAME[19]);
            notifications.Add(MSG_Define.MSG_HEADER_NAME[4]);
            notifications.Add("NOTIFICATION_GUIDE_CHANGED");
            notifications.Add("NOTIFICATION_MYINFO_CHANGED");
            notifications.Add(NewFormationMediator.SHOW_FORMATION);
            notifications.Add(NewFormationMediator.INIT_ACTIVESOLDIER);
            notifications.Add(NewFormationMediator.CHANGEFORMATION);
            notifications.Add(NewFormationMediator.NEED_TO_SAVE_FORMATION);
            notifications.Add(NewFormationMediator.NO_NEED_TO_SAVE_FORMATION);
            notifications.Add(NewFormationMediator.SHOW_SOLDIER_COMBO_VIEW);
            notifications.Add(NewFormationMediator.ADD_ACCOMPANY);
            notifications.Add(NewFormationMediator.SHOW_ACCOMPANYMENU);
            return notifications;
        }

        /// <summary>
        /// Reads a sub-code byte from dis, then the payload for it: 5 reloads soldier cells, 6
        /// carries the result of a formation save, 23 the result of adding an accompany soldier, 25
        /// a soldier's accompany data and 34 the result of opening an accompany slot. Any other
        /// sub-code reads nothing more.
        /// </summary>
        void processSoldier()
        {
            switch (dis.readByte())
            {
                case 5:
                    // Every soldier is first marked off the grid with -1, so after the loop only
                    // soldiers listed in the payload have a cell.
                    foreach (SoldierData item in myInfo.Soldiers.Values)
                    {
                        item.position = -1;
                    }
                    // Payload: formation id byte, a count byte, then for each soldier an int id
                    // and a signed cell byte.
                    curFormationId = dis.readByte();
                    int len2 = dis.readByte();
                    for (int i = 0; i < len2; i++)
                    {
                        int soldierId = dis.readInt();
                        // Indexing the dictionary needs each listed id to be known locally; an
                        // unknown id throws KeyNotFoundException.
                        SoldierData soldier = myInfo.Soldiers[soldierId];
                        soldier.position = dis.readSByte();
                    }
                    // Clearing SetFormation makes initActiveSoldiers rebuild the cell arrays from
                    // the positions just written.
                    gameStatus.SetFormation = false;
                    initActiveSoldiers();
                    break;
                case 6:
                    int result = dis.readShort();
                    UnityEngine.Debug.Log("result =" + result);
                    UnityEngine.Debug.Log("gameStatus.NewbieGuideStep =" + gameStatus.NewbieGuideStep);
                    // 0 means success; any other value is a message key passed to
                    // Configration.getString for the tip.
                    if (result == 0)
                    {
                        Combat = newCombat;
                        gameStatus.SetFormation = false;
                        gameStatus.IsSetFormation = false;
                        UnityEngine.Debug.Log("gameStatus.NewbieGuideStep =" + gameStatus.NewbieGuideStep);
                        // At guide step 21 without isSave, a successful save advances the guide,
                        // stores and reports the new step, closes this screen and returns to the
                        // guide; with isSave set the flag is only cleared.
                        if (gameStatus.NewbieGuideStep == 21)
                        {
                            if (!isSave)
                            {
                                gameStatus.IsFormation = false;
                                UnityEngine.Debug.Log("记录阵型");
                                gameStatus.NewbieGuideStep += 1;
                                gameStatus.saveUserProfile();
                                // Message (1, 17) carries the new guide step byte; every place in
                                // this class that advances and saves the guide step sends the same
                                // pair.
                                Message message1 = new Message(1, 17);
                                message1.writeByte(gameStatus.NewbieGuideStep);
                                Facade.RetrieveProxy("PROXY_SocketProxy").Data = message1;
                                Facade.RemoveMediator(MEDIATOR_NAME);
                                SendNotification("NOTIFICATION_GUIDE_RETURN");
                            }
                            else
                            {
                                UnityEngine.Debug.Log("记录阵型");
                                isSave = false;
                            }
                        }
                        else
                        {
                            // Outside the guide, success shows a localized tip and sends
                            // NO_NEED_TO_SAVE_FORMATION, which stops the save button pulse and
                            // recounts the badge.
                            gameStatus.TipsType = 2;
                            gameStatus.dialogTips = Common.getLocaleString("cs_FormationMediator_115_0");
                            // Tip pattern used throughout the class: TipsType and dialogTips are
                            // set first, then an open tips mediator is removed and SHOW_TIPS sent,
                            // or a new one is opened through the popup command.
                            if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                            {
                                Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                                SendNotification("SHOW_TIPS");
                            }
                            else
                            {
                                SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                            }
                            SendNotification(NewFormationMediator.NO_NEED_TO_SAVE_FORMATION);
                        }
                    }
                    else
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Configration.getString(result);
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
                // On success, NewBieTaskIndex 13 is sent in (16, 8) while NewbieTask[13] is 0, and
                // the chosen soldier is stored in the current slot.
                case 23:
                    int result12 = dis.readShort();
                    Assets.valdaren.framework.Net.Message message = null;
                    if (result12 == 0)
                    {
                        if (gameStatus.NewbieTask[13] == 0)
                        {
                            gameStatus.NewBieTaskIndex = 13;
                            message = new Assets.valdaren.framework.Net.Message(16, 8);
                            message.writeByte(gameStatus.NewBieTaskIndex);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                        }
                        // Filling a slot that was empty lowers the badge counter; e.g. a count of
                        // 1 drops to 0 and the badge is destroyed.
                        if (accompanyId[accompanyIndex] == 0)
                        {
                            accompanycount--;
                            if (accompanycount <= 0 && uibut2 != null)
                            {
                                UnityEngine.Object.Destroy(uibut2.gameObject);
                            }
                        }
                        // The new occupant comes from gameStatus.soldiercomboId, not from the
                        // payload.
                        accompanyId[accompanyIndex] = gameStatus.soldiercomboId;
                        // The two ints are read only to move past them; the two property-name
                        // bytes and the eight bonus ints follow.
                        int combat = dis.readInt();
                        int combot = dis.readInt();
                        propertyname[0] = dis.readByte();
                        propertyname[1] = dis.readByte();
                        for (int i = 0; i < 8; i++)
                        {
                            addproperty[i] = dis.readInt();
                        }
                    }
                    else
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Configration.getString(result12);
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
                    // The menu is redrawn on success and on failure alike, so a failed add still
                    // shows the current slots.
                    showAccompanyMenu();
                    break;
                // Payload: four slot ids, two ints that are read past, two property-name bytes,
                // eight bonus ints.
                case 25:
                    for (int i = 0; i < 4; i++)
                    {
                        accompanyId[i] = 0;
                    }
                    // While on the formation tab each empty slot adds one to the badge counter.
                    // E.g. a level 25 soldier subtracted 2 when its data was requested (below 30
                    // and below 40); four empty slots add 4, leaving 2, so the badge shows.
                    for (int i = 0; i < 4; i++)
                    {
                        accompanyId[i] = dis.readInt();
                        if (isaccompanyAdd && accompanyId[i] == 0)
                        {
                            accompanycount++;
                        }
                    }
                    int combat1 = dis.readInt();
                    int combot1 = dis.readInt();
                    propertyname[0] = dis.readByte();
                    propertyname[1] = dis.readByte();
                    for (int i = 0; i < 8; i++)
                    {
                        addproperty[i] = 0;
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        addproperty[i] = dis.readInt();
                    }
                    // On the accompany tab the reply redraws the menu instead of adding to the
                    // counter.
                    if (!isaccompanyAdd)
                    {
                        showAccompanyMenu();
                    }
                    // The badge follows the running count after each reply: it is created at (40,
                    // 10) on the third tab when the count is positive and no badge exists, and
                    // destroyed when the count is zero or less.
                    if (accompanycount > 0)
                    {
                        if (uibut2 == null)
                        {
                            uibut2 = newFormationView.AddImage(butTab[2].gameObject, "BUTTAB2", "hallbuttonAtlas", "missontips",
                                       new Vector3(40, 10, -1),
                                       Vector3.one,
                                       UISprite.Type.Simple,
                                       UIWidget.Pivot.Center,
                                       UISprite.FillDirection.Horizontal);
                        }
                    }
                    else
                    {
                        if (uibut2 != null)
                        {
                            UnityEngine.Object.Destroy(uibut2.gameObject);
                        }
                    }
                    break;
                // Success redraws the accompany rows and shows a localized tip; failure shows the
                // message looked up from the result code.
                case 34:
                    int result2 = dis.readShort();
                    if (result2 == 0)
                    {
                        showAccompanyMenu();
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_NewFormationMediator_237_0");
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
                    else
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Configration.getString(result2);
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

        /// <summary>
        /// Only the confirmation from the accompany row dialog acts: it sends (4, 34) with openid,
        /// the soldier chosen when the dialog opened; cancel does nothing.
        /// </summary>
        public override void OnDialogResult(string result)
        {
            base.OnDialogResult(result);
            switch (result)
            {
                case "accompanyOpen":
                    Message message = new Message(4, 34);
                    message.writeInt(openid);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                    break;
                case "cancel":
                    break;
            }
        }

        /// <summary>
        /// Pulses the save button's sprite and label between white and (127, 127, 127). Steps are 8
        /// with turn points r &lt;= 130 and r &gt;= 255, so values run 255, 247, ..., 135, 127 and
        /// back up to 255 and the byte never wraps. The loop has no exit; it ends only when the
        /// view's coroutines are stopped.
        /// </summary>
        IEnumerator showSaveButton()
        {
            bool isWin = true;
            while (isWin)
            {
                if (add)
                {
                    if (r <= 130)
                    {
                        add = false;
                    }
                    else
                    {
                        r -= 8;
                        g -= 8;
                        b -= 8;
                    }
                }
                else
                {
                    if (r >= 255)
                    {
                        add = true;
                    }
                    else
                    {
                        r += 8;
                        g += 8;
                        b += 8;
                    }
                }
                // Sprite and label get the same tint so the whole button pulses together.
                this.butDeside.GetComponentInChildren<UISprite>().color = new Color32(r, g, b, 255);
                this.butDeside.GetComponentInChildren<UILabel>().color = new Color32(r, g, b, 255);
                // A wait this short lets the coroutine resume about once per frame.
                yield return new WaitForSeconds(0.0001f);
            }
        }

        /// <summary>
        /// Reads a sub-code byte from dis: 1 carries the formation list with levels, 2 the result
        /// of a learn or level-up request.
        /// </summary>
        void processFormation()
        {
            switch (dis.readByte())
            {
                case 1:
                    // The server's current formation is adopted only when neither a learn nor a
                    // list selection is in progress; otherwise the byte is still read so the
                    // payload stays aligned, and IsLearnUp is cleared.
                    if (!gameStatus.IsLearnUp && !gameStatus.IsSetFormation)
                    {
                        curFormationId = dis.readByte();
                    }
                    else
                    {
                        byte formationid = dis.readByte();
                        gameStatus.IsLearnUp = false;
                    }
                    defaultFormationID = curFormationId;
                    // A count byte follows, then per learned formation a 1-based id byte and a
                    // level byte; e.g. the pair (3, 4) stores level 4 at index 2.
                    int len = dis.readByte();
                    UnityEngine.Debug.Log("len =" + len);
                    UnityEngine.Debug.Log("Configration.myform.Length =" + Configration.myform.Length);
                    // A fresh array sized from the configuration each time, so every formation has
                    // an entry and those not listed in the reply stay at 0.
                    playerFormationInfo = new int[Configration.myform.Length];
                    for (int no = 0; no < len; no++)
                    {
                        playerFormationInfo[dis.readByte() - 1] = dis.readByte();
                        UnityEngine.Debug.Log("playerFormationInfo =" + playerFormationInfo[no]);
                    }
                    // Drawn before selectedFormationId is updated; showNewFormation works from its
                    // argument.
                    showNewFormation(curFormationId - 1);
                    selectedFormationId = curFormationId - 1;
                    // Button layout by level: 10 hides learn and level-up and shows one centred
                    // info box; 0 shows learn with the buff animations and hides save; other
                    // levels show level-up, save and two info boxes at x -85 and 85. With
                    // isEngVerBuilding set the boxes sit at y -40 instead of -30.
                    if (playerFormationInfo[selectedFormationId] == 10)
                    {
                        learnUpbut.gameObject.SetActive(false);
                        levelUpbut.gameObject.SetActive(false);
                        fanim.gameObject.SetActive(false);
                        formationbufffanim.gameObject.SetActive(false);
                        butDeside.gameObject.SetActive(true);
                        if (Configration.isEngVerBuilding)
                        {
                            infobg_1.gameObject.transform.localPosition = new Vector3(0, -40, -1);
                        }
                        else
                        {
                            infobg_1.gameObject.transform.localPosition = new Vector3(0, -30, -1);
                        }
                        infobg_2.gameObject.SetActive(false);

                    }
                    else if (playerFormationInfo[selectedFormationId] == 0)
                    {

                        learnUpbut.gameObject.SetActive(true);
                        fanim.gameObject.SetActive(true);
                        formationbufffanim.gameObject.SetActive(true);
                        levelUpbut.gameObject.SetActive(false);
                        butDeside.gameObject.SetActive(false);
                        if (Configration.isEngVerBuilding)
                        {
                            infobg_1.gameObject.transform.localPosition = new Vector3(0, -40, -1);
                        }
                        else
                        {
                            infobg_1.gameObject.transform.localPosition = new Vector3(0, -30, -1);
                        }
                        infobg_2.gameObject.SetActive(false);

                    }
                    else
                    {
                        learnUpbut.gameObject.SetActive(false);
                        fanim.gameObject.SetActive(false);
                        formationbufffanim.gameObject.SetActive(false);
                        levelUpbut.gameObject.SetActive(true);
                        butDeside.gameObject.SetActive(true);
                        if (Configration.isEngVerBuilding)
                        {
                            infobg_1.gameObject.transform.localPosition = new Vector3(-85, -40, -1);
                        }
                        else
                        {
                            infobg_1.gameObject.transform.localPosition = new Vector3(-85, -30, -1);
                        }
                        infobg_2.gameObject.SetActive(true);
                        if (Configration.isEngVerBuilding)
                        {
                            infobg_2.gameObject.transform.localPosition = new Vector3(85, -40, -1);
                        }
                        else
                        {
                            infobg_2.gameObject.transform.localPosition = new Vector3(85, -30, -1);
                        }
                    }
                    // Guide step 20, and step 28 once the player is level 12 or more, open the
                    // guide popup when this reply is handled.
                    if (gameStatus.NewbieGuideStep == 20)
                    {
                        SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
                    }
                    else if (gameStatus.NewbieGuideStep == 28 && myInfo.Level >= 12)
                    {
                        SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
                    }
                    break;
                // A bool comes first; on success the 1-based formation id follows, on failure a
                // string.
                case 2:
                    bool isLevelUp = dis.readBool();
                    if (isLevelUp)
                    {
                        int youNameIt = dis.readByte() - 1;
                        UnityEngine.Debug.Log("gameStatus.NewbieGuideStep =" + gameStatus.NewbieGuideStep);
                        // At guide step 29 the level-up finishes the guide stage: colliders come
                        // back, the step advances and is stored and reported, and the grid is
                        // saved with the same layout the save button uses; isSave marks that save.
                        if (gameStatus.NewbieGuideStep == 29)
                        {
                            UnityEngine.Debug.Log("gameStatus.NewbieGuideStep =" + gameStatus.NewbieGuideStep);
                            BoxCollider[] bcolliders2 = newformation.gameObject.GetComponentsInChildren<BoxCollider>();
                            foreach (BoxCollider item in bcolliders2)
                            {
                                item.enabled = true;
                            }
                            gameStatus.IsFormation = false;
                            gameStatus.NewbieGuideStep += 1;
                            gameStatus.saveUserProfile();
                            Message message1 = new Message(1, 17);
                            message1.writeByte(gameStatus.NewbieGuideStep);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = message1;
                            isSave = true;
                            Message message = new Message(4, 6);
                            UnityEngine.Debug.Log("保存阵型");
                            // The local has the field's name but refers to the same list.
                            List<NewActiveSoldier> newActiveSoldiers = this.newActiveSoldiers;
                            defaultFormationID = curFormationId;
                            message.writeByte(curFormationId);
                            message.writeByte((byte)newActiveSoldiers.Count);
                            for (int i = 0; i < newActiveSoldiers.Count; i++)
                            {
                                message.writeInt(newActiveSoldiers[i].sid);
                                message.writeByte(newActiveSoldiers[i].positionid);
                            }
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                            if (tempupg != null)
                            {
                                tempupg.GetComponent<BoxCollider>().enabled = true;
                            }
                            newformation.gameObject.GetComponent<BoxCollider>().enabled = true;
                            butDeside.GetComponent<BoxCollider>().enabled = true;
                            SendNotification("NOTIFICATION_GUIDE_RETURN");
                        }
                        else if (tempupg != null)
                        {
                            tempupg.GetComponent<BoxCollider>().enabled = true;
                        }
                        // Level rises by one locally; the skill text number is 11 + 2 × level,
                        // e.g. level 4 gives 19.
                        playerFormationInfo[youNameIt] += 1;
                        skillinfolab.text = Configration.myform[youNameIt].skillinfo.Replace("S", "" + (11 + playerFormationInfo[youNameIt] * 2));
                        NGUIFix26To35.SetUILabelOverflow(skillinfolab, "ResizeHeight");
                        // A new level of 1 means the formation was just learned, which shows tip
                        // type 6.
                        if (playerFormationInfo[youNameIt] == 1)
                        {
                            gameStatus.TipsType = 6;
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
                        // After a learn, request (19, 1) is sent again, the same request the grid
                        // view sends when it opens.
                        if (gameStatus.IsLearnUp)
                        {
                            Message messageformation = new Message(19, 1);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = messageformation;
                        }
                        nowFormationLabel.text = Configration.myform[selectedFormationId].name;
                        // Same layout switch as in the list reply; the info text here comes from
                        // gameStatus.changeFormationID, and the labels show the level, the next
                        // cost and the Lv n and Lv n+1 pair.
                        if (playerFormationInfo[selectedFormationId] == 10)
                        {
                            nowFormationLabel.text = Configration.myform[selectedFormationId].name + " Lv" + playerFormationInfo[selectedFormationId];
                            learnUpbut.gameObject.SetActive(false);
                            fanim.gameObject.SetActive(false);
                            formationbufffanim.gameObject.SetActive(false);
                            levelUpbut.gameObject.SetActive(false);
                            butDeside.gameObject.SetActive(true);
                            if (Configration.isEngVerBuilding)
                            {
                                infobg_1.gameObject.transform.localPosition = new Vector3(0, -40, -1);
                            }
                            else
                            {
                                infobg_1.gameObject.transform.localPosition = new Vector3(0, -30, -1);
                            }
                            infobg_2.gameObject.SetActive(false);
                            newFormationLabel1.text = string.Empty;
                            newFormationLabel2.text = string.Empty;
                            labInformation.text = showdetailstr(gameStatus.changeFormationID, 0, 2);
                            labInformation.transform.localPosition = new Vector3(0, -60, 0);
                            labInformation1.text = showdetailstr(gameStatus.changeFormationID, 1, 2);
                            selectedFormationCoin.text = Common.getLocaleString("cs_SetFormationMediator_159_0");
                            goldicon.gameObject.SetActive(false);
                            SendNotification(NewFormationMediator.NEED_TO_SAVE_FORMATION);
                        }
                        else if (playerFormationInfo[selectedFormationId] == 0)
                        {
                            learnUpbut.gameObject.SetActive(true);
                            fanim.gameObject.SetActive(true);
                            formationbufffanim.gameObject.SetActive(true);
                            levelUpbut.gameObject.SetActive(false);
                            butDeside.gameObject.SetActive(false);
                            if (Configration.isEngVerBuilding)
                            {
                                infobg_1.gameObject.transform.localPosition = new Vector3(0, -40, -1);
                            }
                            else
                            {
                                infobg_1.gameObject.transform.localPosition = new Vector3(0, -30, -1);
                            }
                            infobg_2.gameObject.SetActive(false);
                            newFormationLabel1.text = string.Empty;
                            newFormationLabel2.text = string.Empty;
                            labInformation.text = showdetailstr(gameStatus.changeFormationID, 0, 0);
                            labInformation.transform.localPosition = new Vector3(0, -60, 0);
                            labInformation1.text = showdetailstr(gameStatus.changeFormationID, 1, 0);

                            // The next cost is levelupexp[level]; an unaffordable cost turns red
                            // only from guide step 23 on, and an affordable one turns white.
                            if (myInfo.Money < Configration.myform[selectedFormationId].levelupexp[playerFormationInfo[selectedFormationId]])
                            {
                                if (gameStatus.NewbieGuideStep >= 23)
                                {
                                    selectedFormationCoin.GetComponent<UILabel>().color = Color.red;
                                }
                            }
                            else
                            {
                                selectedFormationCoin.GetComponent<UILabel>().color = Color.white;
                            }
                            selectedFormationCoin.text = string.Empty;
                            goldicon.gameObject.SetActive(false);
                        }
                        else
                        {
                            UnityEngine.Debug.Log("other");
                            nowFormationLabel.text = Configration.myform[selectedFormationId].name + " Lv" + playerFormationInfo[selectedFormationId];

                            learnUpbut.gameObject.SetActive(false);
                            fanim.gameObject.SetActive(false);
                            formationbufffanim.gameObject.SetActive(false);
                            levelUpbut.gameObject.SetActive(true);
                            butDeside.gameObject.SetActive(true);
                            if (Configration.isEngVerBuilding)
                            {
                                infobg_1.gameObject.transform.localPosition = new Vector3(-85, -40, -1);
                            }
                            else
                            {
                                infobg_1.gameObject.transform.localPosition = new Vector3(-85, -30, -1);
                            }
                            infobg_2.gameObject.SetActive(true);
                            if (Configration.isEngVerBuilding)
                            {
                                infobg_2.gameObject.transform.localPosition = new Vector3(85, -40, -1);
                            }
                            else
                            {
                                infobg_2.gameObject.transform.localPosition = new Vector3(85, -30, -1);
                            }
                            newFormationLabel1.text = " Lv" + playerFormationInfo[(int)gameStatus.changeFormationID];
                            newFormationLabel1.transform.localPosition = new Vector3(-90, -10, 0);
                            newFormationLabel2.text = " Lv" + (playerFormationInfo[(int)gameStatus.changeFormationID] + 1);
                            newFormationLabel2.transform.localPosition = new Vector3(90, -10, 0);
                            labInformation.text = showdetailstr(gameStatus.changeFormationID, 0, 1); ;
                            labInformation.transform.localPosition = new Vector3(-85, -60, 0);
                            labInformation1.text = showdetailstr(gameStatus.changeFormationID, 1, 1);
                            labInformation1.transform.localPosition = new Vector3(85, -60, 0);
                            if (myInfo.Money < Configration.myform[selectedFormationId].levelupexp[playerFormationInfo[selectedFormationId]])
                            {
                                if (gameStatus.NewbieGuideStep >= 23)
                                {
                                    selectedFormationCoin.GetComponent<UILabel>().color = Color.red;
                                }
                            }
                            else
                            {
                                selectedFormationCoin.GetComponent<UILabel>().color = Color.white;
                            }

                            // E.g. at level 3 the label shows levelupexp[3] after the localized
                            // prefix.
                            selectedFormationCoin.text = Common.getLocaleString("cs_SetFormationMediator_169_0") + Configration.myform[selectedFormationId].levelupexp[playerFormationInfo[selectedFormationId]];

                            goldicon.gameObject.SetActive(true);
                            SendNotification(NewFormationMediator.NEED_TO_SAVE_FORMATION);
                        }
                    }
                    else
                    {
                        // Failure re-enables the learn button and opens the money popup; the
                        // string is read but not shown.
                        if (tempupg != null)
                        {
                            tempupg.GetComponent<BoxCollider>().enabled = true;
                        }
                        string needmoney = dis.readString();
                        SendNotification("CMD_PopupMenuCommand", typeof(GetMoneyMediator));
                    }
                    break;
            }
        }

        /// <summary>
        /// Routes facade notifications. For the two raw message names the bytes are loaded into dis
        /// and position 1 skips the first byte, so the handler's first read is the sub-code.
        /// </summary>
        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                case "MSG_ARRAY":
                    dis.setBuffer(notification.Body as byte[]);
                    dis.setPosition(1);
                    processFormation();
                    break;
                case "MSG_SOLDIER":
                    dis.setBuffer(notification.Body as byte[]);
                    dis.setPosition(1);
                    processSoldier();
                    break;
                // Guide changes are applied through changeGuideStep with the step now held in
                // gameStatus.
                case "NOTIFICATION_GUIDE_CHANGED":
                    changeGuideStep(gameStatus.NewbieGuideStep);
                    break;
                // Redraws the grid, then for guide steps 20 and 29 turns off every collider under
                // the screen except the ones the step needs, and points the ring and arrow at
                // them.
                case NewFormationMediator.SHOW_FORMATION:
                    showNewFormation(selectedFormationId);
                    if (gameStatus.NewbieGuideStep == 20)
                    {
                        // Step 20 advances to 21 in memory only; it is neither stored nor reported
                        // here.
                        gameStatus.NewbieGuideStep += 1;
                        // All colliders under the screen go off first; the screen root and the one
                        // button the step needs are switched back on after.
                        BoxCollider[] bcolliders = newformation.gameObject.GetComponentsInChildren<BoxCollider>();
                        foreach (BoxCollider boxCollider in bcolliders)
                        {
                            boxCollider.enabled = false;
                        }
                        newformation.gameObject.GetComponent<BoxCollider>().enabled = true;
                        butDeside.GetComponent<BoxCollider>().enabled = true;
                        if (arrowFsa != null)
                        {
                            UnityEngine.Object.Destroy(arrowFsa.gameObject);
                        }
                        // ringtype is set to 0 before the destroy so a tween finishing on the old
                        // ring starts nothing.
                        if (ringg != null)
                        {
                            ringtype = 0;
                            UnityEngine.Object.Destroy(ringg);
                        }
                        ringg = newFormationView.AddSprite(panInformation.gameObject, "ringg",
                            new Vector3(116, 115, -9),
                            Vector3.one);
                        newFormationView.AddImage(ringg, "ringui", "npcAtlas", "ringrect",
                            Vector3.zero,
                            Vector3.one,
                            UISprite.Type.Simple,
                            UIWidget.Pivot.Center,
                            UISprite.FillDirection.Horizontal);
                        // First half of the ring pulse: shrink to 0.8 and fade to alpha 150;
                        // OnObjectTweenOver alternates from there.
                        this.addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.8f, new Color32(255, 255, 255, 150));
                        startTween(true);
                        ringtype = 1;
                        arrowFsa = newFormationView.AddAnimation(panInformation.gameObject, "arrowAnim",
                              new Vector3(175, 105, -10),
                              Vector3.one,
                              "npcAtlas", "arrowgogo", true);
                        arrowFsa.SetFps(5f);
                        arrowFsa.transform.localRotation = UnityEngine.Quaternion.Euler(new Vector3(0, 0, 270));
                        arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
                        SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
                    }
                    if (gameStatus.NewbieGuideStep == 29)
                    {
                        BoxCollider[] bcolliders = newformation.gameObject.GetComponentsInChildren<BoxCollider>();
                        foreach (BoxCollider boxCollider in bcolliders)
                        {
                            boxCollider.enabled = false;
                        }
                        newformation.gameObject.GetComponent<BoxCollider>().enabled = true;
                        learnUpbut.GetComponent<BoxCollider>().enabled = true;
                        if (arrowFsa != null)
                        {
                            UnityEngine.Object.Destroy(arrowFsa.gameObject);
                        }
                        if (ringg != null)
                        {
                            ringtype = 0;
                            UnityEngine.Object.Destroy(ringg);
                        }
                        ringg = newFormationView.AddSprite(panInformation.gameObject, "ringg",
                            new Vector3(-1, -155, -9),
                            Vector3.one);
                        newFormationView.AddImage(ringg, "ringui", "npcAtlas", "ringrect",
                            Vector3.zero,
                            Vector3.one,
                            UISprite.Type.Simple,
                            UIWidget.Pivot.Center,
                            UISprite.FillDirection.Horizontal);
                        this.addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.8f, new Color32(255, 255, 255, 150));
                        startTween(true);
                        ringtype = 1;
                        arrowFsa = newFormationView.AddAnimation(panInformation.gameObject, "arrowAnim",
                              new Vector3(50, -165, -10),
                              Vector3.one,
                              "npcAtlas", "arrowgogo", true);
                        arrowFsa.SetFps(5f);
                        arrowFsa.transform.localRotation = UnityEngine.Quaternion.Euler(new Vector3(0, 0, 270));
                        arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
                    }
                    break;
                // The body must be a boxed byte holding the 1-based formation id; another type
                // fails at the cast.
                case NewFormationMediator.INIT_ACTIVESOLDIER:
                    curFormationId = (byte)notification.Body;
                    initActiveSoldiers();
                    break;
                // Applies gameStatus.changeFormationID, set by the formation list or the arrow
                // buttons, as the new selection. isSaveFormation keeps the redraw below from
                // re-applying a pending soldier-list choice.
                case NewFormationMediator.CHANGEFORMATION:
                    isSaveFormation = true;
                    selectedFormationId = gameStatus.changeFormationID;
                    // Kept one above the index, so index 0 becomes formation 1.
                    curFormationId = selectedFormationId + 1;
                    if (playerFormationInfo[selectedFormationId] == 10)
                    {
                        learnUpbut.gameObject.SetActive(false);
                        fanim.gameObject.SetActive(false);
                        formationbufffanim.gameObject.SetActive(false);
                        levelUpbut.gameObject.SetActive(false);
                        butDeside.gameObject.SetActive(true);
                        if (Configration.isEngVerBuilding)
                        {
                            infobg_1.gameObject.transform.localPosition = new Vector3(0, -40, -1);
                        }
                        else
                        {
                            infobg_1.gameObject.transform.localPosition = new Vector3(0, -30, -1);
                        }
                        infobg_2.gameObject.SetActive(false);
                        newFormationLabel1.text = string.Empty;
                        newFormationLabel2.text = string.Empty;
                        labInformation.text = showdetailstr(gameStatus.changeFormationID, 0, 2);
                        labInformation.transform.localPosition = new Vector3(0, -60, 0);
                        labInformation1.text = showdetailstr(gameStatus.changeFormationID, 1, 2);
                    }
                    else if (playerFormationInfo[selectedFormationId] == 0)
                    {

                        learnUpbut.gameObject.SetActive(true);
                        fanim.gameObject.SetActive(true);
                        formationbufffanim.gameObject.SetActive(true);
                        levelUpbut.gameObject.SetActive(false);
                        butDeside.gameObject.SetActive(false);
                        if (Configration.isEngVerBuilding)
                        {
                            infobg_1.gameObject.transform.localPosition = new Vector3(0, -40, -1);
                        }
                        else
                        {
                            infobg_1.gameObject.transform.localPosition = new Vector3(0, -30, -1);
                        }
                        infobg_2.gameObject.SetActive(false);
                        newFormationLabel1.text = string.Empty;
                        newFormationLabel2.text = string.Empty;
                        labInformation.text = showdetailstr(gameStatus.changeFormationID, 0, 0);
                        labInformation.transform.localPosition = new Vector3(0, -60, 0);
                        labInformation1.text = showdetailstr(gameStatus.changeFormationID, 1, 0);
                    }
                    else
                    {
                        UnityEngine.Debug.Log("other");
                        learnUpbut.gameObject.SetActive(false);
                        fanim.gameObject.SetActive(false);
                        formationbufffanim.gameObject.SetActive(false);
                        levelUpbut.gameObject.SetActive(true);
                        butDeside.gameObject.SetActive(true);
                        if (Configration.isEngVerBuilding)
                        {
                            infobg_1.gameObject.transform.localPosition = new Vector3(-85, -40, -1);
                        }
                        else
                        {
                            infobg_1.gameObject.transform.localPosition = new Vector3(-85, -30, -1);
                        }
                        infobg_2.gameObject.SetActive(true);
                        if (Configration.isEngVerBuilding)
                        {
                            infobg_2.gameObject.transform.localPosition = new Vector3(85, -40, -1);
                        }
                        else
                        {
                            infobg_2.gameObject.transform.localPosition = new Vector3(85, -30, -1);
                        }
                        newFormationLabel1.text = " Lv" + playerFormationInfo[(int)gameStatus.changeFormationID];
                        newFormationLabel1.transform.localPosition = new Vector3(-90, -10, 0);
                        newFormationLabel2.text = " Lv" + (playerFormationInfo[(int)gameStatus.changeFormationID] + 1);
                        newFormationLabel2.transform.localPosition = new Vector3(90, -10, 0);
                        labInformation.text = showdetailstr(gameStatus.changeFormationID, 0, 1); ;
                        labInformation.transform.localPosition = new Vector3(-85, -60, 0);
                        labInformation1.text = showdetailstr(gameStatus.changeFormationID, 1, 1);
                        labInformation1.transform.localPosition = new Vector3(85, -60, 0);

                    }
                    // Guide step 28 moves to 29 and is stored and reported.
                    if (gameStatus.NewbieGuideStep == 28)
                    {
                        gameStatus.NewbieGuideStep += 1;
                        gameStatus.saveUserProfile();
                        Message message1 = new Message(1, 17);
                        message1.writeByte(gameStatus.NewbieGuideStep);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = message1;
                    }
                    // The redraw goes through SHOW_FORMATION so that its guide handling runs as
                    // well.
                    SendNotification(NewFormationMediator.SHOW_FORMATION);
                    break;
                case "NOTIFICATION_MYINFO_CHANGED":
                    labMoney.text = "" + myInfo.Money;
                    labGold.text = "" + myInfo.Gold;

                    break;
                // Swaps panels: the one on screen goes to x = -960, the combo view comes to (0, 0,
                // -6), then its soldier grid is rebuilt.
                case NewFormationMediator.SHOW_SOLDIER_COMBO_VIEW:
                    tweenoverg.transform.localPosition = Vector3.left * 960;
                    tweenoverg = soldierComboView.gameObject;
                    tweenoverg.transform.localPosition = new Vector3(0, 0, -6);
                    showFormationList();
                    break;
                // Sends (4, 23) with the shown soldier, the chosen accompany soldier and the slot;
                // processSoldier's case 23 handles a result for these fields.
                case NewFormationMediator.ADD_ACCOMPANY:
                    Message message2 = new Message(4, 23);
                    message2.writeInt(id);
                    message2.writeInt(gameStatus.soldiercomboId);
                    message2.writeByte(accompanyIndex);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = message2;
                    break;
                // Empties the current accompany slot locally, its id and its two bonus entries
                // (e.g. slot 1 clears entries 2 and 3), then redraws and raises the badge counter
                // by one.
                case SHOW_ACCOMPANYMENU:
                    accompanyId[accompanyIndex] = 0;
                    for (int i = 0; i < 8; i++)
                    {
                        if (accompanyIndex == 0)
                        {
                            addproperty[0] = 0;
                            addproperty[1] = 0;
                            break;
                        }
                        if (accompanyIndex == 1)
                        {
                            addproperty[2] = 0;
                            addproperty[3] = 0;
                            break;
                        }
                        if (accompanyIndex == 2)
                        {
                            addproperty[4] = 0;
                            addproperty[5] = 0;
                            break;
                        }
                        if (accompanyIndex == 3)
                        {
                            addproperty[6] = 0;
                            addproperty[7] = 0;
                            break;
                        }
                    }
                    showAccompanyMenu();
                    accompanycount++;
                    if (accompanycount > 0 && uibut2 == null)
                    {
                        uibut2 = newFormationView.AddImage(butTab[2].gameObject, "BUTTAB2", "hallbuttonAtlas", "missontips",
                                       new Vector3(40, 10, -1),
                                       Vector3.one,
                                       UISprite.Type.Simple,
                                       UIWidget.Pivot.Center,
                                       UISprite.FillDirection.Horizontal);
                    }

                    break;
                // Marks the grid unsaved and restarts the pulse. StopAllCoroutines stops every
                // coroutine on the view, which keeps two pulses from stepping the tint at once;
                // the pulse starts again only if the save button is shown.
                case NewFormationMediator.NEED_TO_SAVE_FORMATION:
                    isFormationneedSave = true;
                    newFormationView.StopAllCoroutines();
                    if (butDeside.gameObject.active)
                    {
                        newFormationView.StartCoroutine(showSaveButton());
                    }
                    break;
                // Clears the unsaved state, restores the white tint and recounts the badge from
                // the soldiers on the grid, requesting accompany data with (4, 25) for each one of
                // level 10 or more.
                case NewFormationMediator.NO_NEED_TO_SAVE_FORMATION:
                    isFormationneedSave = false;
                    r = 255;
                    g = 255;
                    b = 255;
                    this.butDeside.GetComponentInChildren<UISprite>().color = new Color32(255, 255, 255, 255);
                    this.butDeside.GetComponentInChildren<UILabel>().color = new Color32(255, 255, 255, 255);
                    newFormationView.StopAllCoroutines();
                    accompanycount = 0;
                    for (int i = 0; i < 9; i++)
                    {
                        // Same rule as at open: below 40, below 30 and below 20 each subtract one,
                        // e.g. level 15 subtracts 3 and level 35 subtracts 1.
                        if (soldierId[i] != 0 && myInfo.Soldiers[soldierId[i]].level >= 10)
                        {
                            if (myInfo.Soldiers[soldierId[i]].level < 40)
                            {
                                accompanycount--;
                            }
                            if (myInfo.Soldiers[soldierId[i]].level < 30)
                            {
                                accompanycount--;
                            }
                            if (myInfo.Soldiers[soldierId[i]].level < 20)
                            {
                                accompanycount--;
                            }

                            Assets.valdaren.framework.Net.Message message = new Assets.valdaren.framework.Net.Message(4, 25);
                            message.writeInt(soldierId[i]);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets up the guide highlight for step 20 (one empty cell, box_2, plus the save button) or
        /// step 28 (the formation icon button); any other step does nothing.
        /// </summary>
        public void changeGuideStep(int stepCount)
        {
            switch (stepCount)
            {
                case 20:
                    BoxCollider[] bcolliders = newformation.gameObject.GetComponentsInChildren<BoxCollider>();
                    foreach (BoxCollider boxCollider in bcolliders)
                    {
                        boxCollider.enabled = false;
                    }
                    newformation.gameObject.GetComponent<BoxCollider>().enabled = true;
                    // tempNewFormg is only assigned by showNewFormation while the step is 20, so
                    // this path needs the grid drawn at that step.
                    UnityEngine.Debug.Log("tempNewFormg =" + tempNewFormg.name);
                    BoxCollider[] bcolliders1 = tempNewFormg.GetComponentsInChildren<BoxCollider>();
                    foreach (BoxCollider boxCollider in bcolliders1)
                    {
                        boxCollider.enabled = true;
                    }
                    butDeside.GetComponent<BoxCollider>().enabled = true;
                    if (arrowFsa != null)
                    {
                        UnityEngine.Object.Destroy(arrowFsa.gameObject);
                    }
                    if (ringg != null)
                    {
                        ringtype = 0;
                        UnityEngine.Object.Destroy(ringg);
                    }
                    ringg = newFormationView.AddSprite(panInformation.gameObject, "ringg",
                        new Vector3(-265, -120, -9),
                        Vector3.one);
                    newFormationView.AddImage(ringg, "ringui", "npcAtlas", "ringrect",
                        Vector3.zero,
                        Vector3.one,
                        UISprite.Type.Simple,
                        UIWidget.Pivot.Center,
                        UISprite.FillDirection.Horizontal);
                    this.addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.8f, new Color32(255, 255, 255, 150));
                    startTween(true);
                    ringtype = 1;
                    arrowFsa = newFormationView.AddAnimation(panInformation.gameObject, "arrowAnim",
                          new Vector3(-210, -130, -10),
                          Vector3.one,
                          "npcAtlas", "arrowgogo", true);
                    arrowFsa.SetFps(5f);
                    arrowFsa.transform.localRotation = UnityEngine.Quaternion.Euler(new Vector3(0, 0, 270));
                    arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
                    break;
                // Step 28 sends SHOW_BOX and the guide return, then leaves only the formation icon
                // button clickable.
                case 28:
                    SendNotification("SHOW_BOX");
                    SendNotification("NOTIFICATION_GUIDE_RETURN");
                    BoxCollider[] bcolliders2 = newformation.gameObject.GetComponentsInChildren<BoxCollider>();
                    foreach (BoxCollider boxCollider in bcolliders2)
                    {
                        boxCollider.enabled = false;
                    }
                    FormationIconBut.GetComponent<BoxCollider>().enabled = true;
                    if (arrowFsa != null)
                    {
                        UnityEngine.Object.Destroy(arrowFsa.gameObject);
                    }
                    if (ringg != null)
                    {
                        ringtype = 0;
                        UnityEngine.Object.Destroy(ringg);
                    }
                    ringg = newFormationView.AddSprite(panInformation.gameObject, "ringg",
                        new Vector3(-100, 58, -9),
                        Vector3.one);
                    newFormationView.AddImage(ringg, "ringui", "npcAtlas", "ringrect",
                        Vector3.zero,
                        Vector3.one,
                        UISprite.Type.Simple,
                        UIWidget.Pivot.Center,
                        UISprite.FillDirection.Horizontal);
                    this.addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.8f, new Color32(255, 255, 255, 150));
                    startTween(true);
                    ringtype = 1;
                    arrowFsa = newFormationView.AddAnimation(panInformation.gameObject, "arrowAnim",
                          new Vector3(0, 40, -10),
                          Vector3.one,
                          "npcAtlas", "arrowgogo", true);
                    arrowFsa.SetFps(5f);
                    arrowFsa.transform.localRotation = UnityEngine.Quaternion.Euler(new Vector3(0, 0, 270));
                    arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
                    break;
            }
        }

        /// <summary>
        /// Keeps two looping tweens running by starting the next half when one ends: the guide ring
        /// and the blinking buff labels.
        /// </summary>
        public override void OnObjectTweenOver(GameObject obj)
        {
            base.OnObjectTweenOver(obj);
            // Names like formationlabinfo_4 split into the prefix and the cell number.
            string[] name = obj.name.Split('_');
            switch (obj.name)
            {
                case "ringg":
                    if (ringg != null)
                    {
                        // ringtype 1 means a shrink just ended, so the ring grows to 1.3 at full
                        // alpha; 2 means a grow ended, so it shrinks again. With 0 neither branch
                        // runs and the cycle stops.
                        if (ringtype == 1)
                        {
                            this.addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 1.3f, new Color32(255, 255, 255, 255));
                            startTween(true);
                            ringtype = 2;
                        }
                        else if (ringtype == 2)
                        {
                            this.addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.8f, new Color32(255, 255, 255, 150));
                            startTween(true);
                            ringtype = 1;
                        }
                    }
                    break;
                default:
                    if (name[0].Equals("formationlabinfo"))
                    {
                        int num = int.Parse(name[1]);
                        // labcolor true means the 2-second fade out just ended: fade back to
                        // opaque yellow over 3.5 seconds and flip the flag; false runs the fade
                        // out again.
                        if (labcolor[num])
                        {
                            this.addColorTween(obj, UITweener.Method.EaseInOut, 3.5f, new Color32(255, 255, 0, 255));
                            startTween(true);
                            labcolor[num] = false;
                        }
                        else
                        {
                            this.addColorTween(obj, UITweener.Method.EaseInOut, 2f, new Color32(255, 255, 0, 0));
                            startTween(true);
                            labcolor[num] = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs before the view is ready, so only data is touched: the two proxies are fetched, the
        /// screen flags set and the soldier list built.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            SendNotification("MEDIATOR_NAME_SHOW_LOADING");
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            gameStatus.IsFormation = true;
            gameStatus.IsNeed2SaveFormation = false;
            initActiveSoldiers();
        }

        /// <summary>
        /// Runs when a view finishes initializing; the switch handles the grid view and the combo
        /// view, and the loading indicator is hidden after either.
        /// </summary>
        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            newFormationView = ViewComponent as NewFormationView;
            switch (valdarenView.name)
            {
                case "NewFormationView":
                    // The badge count starts from zero; each fighting soldier of level 10 or more
                    // subtracts one per threshold not reached before its accompany data is
                    // requested.
                    accompanycount = 0;
                    foreach (SoldierData item in myInfo.Soldiers.Values)
                    {
                        if (item.isFighting && item.level >= 10)
                        {
                            if (item.level < 40)
                            {
                                accompanycount--;
                            }
                            if (item.level < 30)
                            {
                                accompanycount--;
                            }
                            if (item.level < 20)
                            {
                                accompanycount--;
                            }
                            Assets.valdaren.framework.Net.Message message = new Assets.valdaren.framework.Net.Message(4, 25);
                            message.writeInt(item.sid);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                        }
                    }
                    buttontype = 0;
                    FormationIconBut = newFormationView.getSprite("FormationIconBut");
                    fanim = newFormationView.getImage("formationbuff");
                    formationbufffanim = newFormationView.getImage("formationbufffanim");
                    fanim.gameObject.SetActive(false);
                    formationbufffanim.gameObject.SetActive(false);
                    // The buff ring gets a rotation component turning it -360 degrees about Z.
                    FCTRotation fcrotationformationbufffanim = formationbufffanim.gameObject.AddComponent<FCTRotation>();
                    fcrotationformationbufffanim.RotateTo(-360, FCTRotation.CTRotationAxis.Rotate_Z_Axis, 5, true);
                    newformation = newFormationView.getPane("NewFormationView");
                    newFormationg = newFormationView.getPane("NewFormation").gameObject;
                    tweenoverg = newFormationg.gameObject;
                    formationPanel = newFormationView.getPane("panFormation");
                    panInformation = newFormationView.getPane("panFormationInformation");
                    panInformation.gameObject.SetActive(true);
                    goldicon = newFormationView.getImage("goldicon");
                    goldicon.gameObject.SetActive(false);
                    selectedFormationCoin = newFormationView.getLabel("formationCoinLabel");
                    labInformation = newFormationView.getLabel("labInformation");
                    labInformation1 = newFormationView.getLabel("labInformation1");
                    butDeside = newFormationView.getImageButton("butDeside");
                    learnUpbut = newFormationView.getImageButton("LearnUp");
                    levelUpbut = newFormationView.getImageButton("LevelUp");
                    nowFormationLabel = newFormationView.getLabel("nowFormation");
                    newFormationLabel1 = newFormationView.getLabel("nowFormation1");
                    newFormationLabel2 = newFormationView.getLabel("nowFormation2");
                    FormationIconUI = newFormationView.getImage("FormationIcon");
                    skillinfolab = newFormationView.getLabel("skillinfolab");
                    skillinfolab.width = 180;
                    infobg_1 = newFormationView.getImage("infobg_1");
                    infobg_2 = newFormationView.getImage("infobg_2");
                    labMoney = newFormationView.getLabel("labMoney");
                    labGold = newFormationView.getLabel("labGold");
                    labMoney.text = "" + myInfo.Money;
                    labGold.text = "" + myInfo.Gold;
                    combatlab = newFormationView.getLabel("comabt");
                    for (int i = 0; i < 3; i++)
                    {
                        butTab[i] = newFormationView.getImageButton("asoldierButton_" + i);
                    }
                    // The formation tab starts selected.
                    selectTab(0);
                    for (int i = 0; i < 9; i++)
                    {
                        // i / 3 picks the column (110 apart from x -285) and i % 3 the row (110
                        // apart from y -150), stored in reverse. E.g. i = 0 gives cell 8 at (-285,
                        // -150), i = 4 gives cell 4 at (-175, -40), i = 8 gives cell 0 at (-65,
                        // 70).
                        vecter[8 - i] = new Vector2(i / 3 * 110 - 285, i % 3 * 110 - 150);
                    }
                    // For the guide steps that will highlight one control, every collider starts
                    // disabled.
                    if (gameStatus.NewbieGuideStep == 20 ||
                        (gameStatus.NewbieGuideStep == 28 && myInfo.Level >= 12))
                    {
                        BoxCollider[] bcolliders = newformation.gameObject.GetComponentsInChildren<BoxCollider>();
                        foreach (BoxCollider boxCollider in bcolliders)
                        {
                            boxCollider.enabled = false;
                        }
                    }
                    // Sent only after every widget processFormation touches has been looked up
                    // above.
                    Message message1 = new Message(19, 1);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = message1;
                    break;
                // The combo view is ready, so later tab clicks reuse it. The combo tab draws
                // combos for the first fighting soldier; the accompany tab requests accompany data
                // for id, falling back to the first fighting soldier.
                case "SoldierComboView":
                    isFirstMediator = false;
                    soldierFormationMenug = soldierComboView.getSprite("soldierFormationMenu");
                    soldierComboMenug = soldierComboView.getSprite("soldierComboMenu");
                    soldierAccompanyMenug = soldierComboView.getSprite("soldierAccompanyMenu");
                    ButtonCombo = soldierComboView.getImageButton("ButtonCombo");
                    labTitle0 = soldierComboView.getLabel("labTitle0");
                    labTitle1 = soldierComboView.getLabel("labTitle1");
                    for (int i = 0; i < showCombeLabel.Length; i++)
                    {
                        showCombeLabel[i] = soldierComboView.getLabel("showCombeLabel_" + i);
                    }
                    unComboLabel = soldierComboView.getLabel("unComboLabel");
                    noComboLabel = soldierComboView.getLabel("noComboLabel");
                    comboiconUI = soldierComboView.getImage("comboicon");
                    if (isComboMenu)
                    {
                        ButtonCombo.gameObject.SetActive(true);
                        labTitle1.gameObject.SetActive(false);
                        showComboMenu(tempsoldierid[0]);
                    }
                    else
                    {
                        ButtonCombo.gameObject.SetActive(false);
                        labTitle0.gameObject.SetActive(false);
                        soldierComboMenug.SetActive(false);
                        Message companionmsg = new Message(4, 25);
                        if (id != 0)
                        {
                            companionmsg.writeInt(id);
                        }
                        else
                        {
                            id = tempsoldierid[0];
                            companionmsg.writeInt(tempsoldierid[0]);
                        }
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = companionmsg;
                    }
                    // Brings the combo view on screen through the same event used by later tab
                    // switches.
                    SendNotification(NewFormationMediator.SHOW_SOLDIER_COMBO_VIEW);
                    break;


            }
            SendNotification("MEDIATOR_NAME_HIDE_LOADING");

        }

        /// <summary>
        /// Rebuilds the combo view's 3×3 grid of fighting soldiers, each at its own cell, with a
        /// selection frame on the chosen soldier and plain boxes in the empty cells.
        /// </summary>
        private void showFormationList()
        {
            int sumcombatwrite = 0;
            if (soldierFormationg != null)
            {
                UnityEngine.Object.Destroy(soldierFormationg);
            }
            for (int i = 0; i < 9; i++)
            {
                if (soldierPos[i] != null)
                {
                    soldierPos[i] = null;
                }
            }
            soldierFormationg = soldierComboView.AddSprite(soldierFormationMenug, "soldierFormation", Vector3.zero, Vector3.one);
            // Every fighting soldier needs a cell from 0 to 8, since its position indexes the
            // nine-entry array.
            foreach (SoldierData item in myInfo.Soldiers.Values)
            {
                if (item.isFighting)
                {
                    soldierPos[item.position] = item;
                    sumcombatwrite += Configration.getCombatNum(item);
                }
            }
            // Slots i = 0..8 show cells 8..0 at x = i / 3 × 110 - 100, y = i % 3 × 100 - 120; e.g.
            // i = 4 is cell 4 at (10, -20).
            for (int i = 0; i < 9; i++)
            {
                GameObject allsoldierg;
                if (soldierPos[8 - i] != null && soldierPos[8 - i].sid != 0)
                {
                    // The scaled icon object carries the collider and is named
                    // soldierCombo_name_sid, so OnClick reads the id from the third name part.
                    allsoldierg = soldierComboView.AddSprite(soldierFormationg, "soldierCombo_" + soldierPos[8 - i].name + "_" + soldierPos[8 - i].sid,
                        new Vector3(i / 3 * 110 - 100, i % 3 * 100 - 120, -2),
                        Vector3.one * 0.7f);
                    soldierComboView.AddImage(allsoldierg, "bgicon", "soldierAtlas", "soldierbg_" + (soldierPos[8 - i].starLV - 1),
                        Vector3.zero,
                        Vector3.one,
                        UISprite.Type.Simple,
                        UIWidget.Pivot.Center,
                        UISprite.FillDirection.Horizontal);
                    soldierComboView.AddImage(allsoldierg, "head", "soldierAtlas", "herohead_" + soldierPos[8 - i].heroface,
                       new Vector3(0, -40, 0),
                       Vector3.one,
                       UISprite.Type.Simple,
                       UIWidget.Pivot.Bottom,
                       UISprite.FillDirection.Horizontal);
                    // A second object with the same name holds the name and level labels at full
                    // scale.
                    GameObject box = soldierComboView.AddSprite(soldierFormationg, "soldierCombo_" + soldierPos[8 - i].name + "_" + soldierPos[8 - i].sid,
                        new Vector3(i / 3 * 110 - 100, i % 3 * 100 - 120, -2),
                        Vector3.one);
                    soldierbg[8 - i] = soldierComboView.AddImage(allsoldierg, "soldierselectrect", "soldierAtlas", "bookselect_bg",
                            new Vector3(-5, 7, 0),
                            Vector3.one,
                            UISprite.Type.Simple,
                            UIWidget.Pivot.Center,
                            UISprite.FillDirection.Horizontal);
                    // With no soldier chosen yet (id 0) the first fighting soldier is framed.
                    if (id == 0 && soldierPos[8 - i].sid == tempsoldierid[0])
                    {
                        soldierbg[8 - i].gameObject.SetActive(true);
                    }
                    else if (id == soldierPos[8 - i].sid)
                    {
                        soldierbg[8 - i].gameObject.SetActive(true);
                    }
                    else
                    {
                        soldierbg[8 - i].gameObject.SetActive(false);
                    }
                    soldierComboView.AddLabel(box, "name", string.Empty, soldierPos[8 - i].name, Configration.soldierNameColor[soldierPos[8 - i].starLV - 1],
                       new Vector3(0, -48, -1),
                       Vector3.one * 16,
                       UILabel.Effect.Outline,
                       UIWidget.Pivot.Center);
                    soldierComboView.AddLabel(box, "level", string.Empty, "Lv " + soldierPos[8 - i].level, Configration.soldierNameColor[soldierPos[8 - i].starLV - 1],
                                            new Vector3(-40, -25, -4),
                                            Vector3.one * 16,
                                            UILabel.Effect.Outline,
                                            UIWidget.Pivot.Left);
                    soldierComboView.AddBoxCollider(allsoldierg,
                        new Vector3(0, 0, -2),
                        new Vector3(90, 90, soldierComboView.getBoxColliderZValue()));
                }
                else
                {
                    // Empty cells get a plain formationbox_1 square named list_i.
                    allsoldierg = soldierComboView.AddSprite(soldierFormationg, "list_" + i,
                                                              new Vector3(i / 3 * 110 - 100, i % 3 * 100 - 120, -1),
                                                              Vector3.one);
                    soldierComboView.AddImage(allsoldierg, "box", "formationAtlas", "formationbox_1",
                       Vector3.zero,
                       Vector3.one,
                       UISprite.Type.Simple,
                       UIWidget.Pivot.Center,
                       UISprite.FillDirection.Horizontal);
                }
            }
        }

        /// <summary>
        /// Shows the first combo of the soldier's hero. The combo counts as active when both of its
        /// heroes are found among the fighting soldiers in tempsoldierid: active shows the icon at
        /// full colour, otherwise it is greyed to 150 and unComboLabel shown. A hero with no combos
        /// hides every combo label and shows noComboLabel instead.
        /// </summary>
        private void showComboMenu(int tempsodlierid)
        {
            if (soldierAccompanyg != null)
            {
                UnityEngine.Object.Destroy(soldierAccompanyg);
            }
            soldierComboMenug.SetActive(true);
            for (int i = 0; i < 1; i++)
            {
                if (Configration.comboID[myInfo.Soldiers[tempsodlierid].hero].Length > i)
                {
                    int comboType = Configration.comboID[myInfo.Soldiers[tempsodlierid].hero][i];
                    int[] k = new int[3] { -1, -1, -1 };
                    int sum = 0;
                    // Each fighting soldier is checked against the combo's two hero ids and
                    // counted at most once, on its first match.
                    for (int j = 0; j < 4; j++)
                    {
                        if (tempsoldierid[j] != 0)
                        {
                            for (int t = 0; t < 2; t++)
                            {
                                if (t == k[t])
                                {
                                    continue;
                                }
                                if (myInfo.Soldiers[tempsoldierid[j]].hero == Configration.comboHeroid[comboType][t])
                                {
                                    k[t] = t;
                                    sum++;
                                    UnityEngine.Debug.LogWarning("k=" + t + "id=" + tempsoldierid[j]);
                                    break;
                                }
                            }
                        }
                    }
                    noComboLabel.enabled = false;
                    if (sum == 2)
                    {
                        comboiconUI.gameObject.SetActive(true);
                        comboiconUI.spriteName = "comboicon_" + Configration.heroComboType[Configration.comboID[myInfo.Soldiers[tempsodlierid].hero][i]];
                        comboiconUI.color = new Color32(255, 255, 255, 255);
                        unComboLabel.enabled = false;
                        UnityEngine.Debug.Log("激活");
                    }
                    else
                    {
                        comboiconUI.gameObject.SetActive(true);
                        comboiconUI.spriteName = "comboicon_" + Configration.heroComboType[Configration.comboID[myInfo.Soldiers[tempsodlierid].hero][i]];
                        comboiconUI.color = new Color32(150, 150, 150, 255);
                        unComboLabel.enabled = true;
                        UnityEngine.Debug.Log("未激活");
                    }
                    // Labels 0 to 2 are only switched on; 3, 4 and 5 get the combo's name, info
                    // and message.
                    showCombeLabel[0].enabled = true;
                    showCombeLabel[1].enabled = true;
                    showCombeLabel[2].enabled = true;
                    showCombeLabel[3].enabled = true;
                    showCombeLabel[3].text = Configration.heroComboName[Configration.comboID[myInfo.Soldiers[tempsodlierid].hero][i]];
                    showCombeLabel[4].enabled = true;
                    showCombeLabel[4].text = Configration.heroComboInfo[Configration.comboID[myInfo.Soldiers[tempsodlierid].hero][i]];
                    showCombeLabel[5].enabled = true;
                    showCombeLabel[5].text = Configration.heroComboMsg[Configration.comboID[myInfo.Soldiers[tempsodlierid].hero][i]];
                }
                else
                {
                    for (int j = 0; j < showCombeLabel.Length; j++)
                    {
                        showCombeLabel[j].enabled = false;
                    }
                    comboiconUI.gameObject.SetActive(false);
                    unComboLabel.enabled = false;
                    noComboLabel.enabled = true;
                }
            }
            UnityEngine.Debug.Log("out");
        }

        /// <summary>
        /// Rebuilds the four accompany rows for the shown soldier. A filled slot shows the soldier
        /// and its two bonuses; an empty slot is either locked, with the row itself clickable as
        /// AccompanyList_i, or open, with an add button named accompanyBox_i.
        /// </summary>
        private void showAccompanyMenu()
        {
            if (soldierAccompanyg != null)
            {
                UnityEngine.Object.Destroy(soldierAccompanyg);
            }
            soldierAccompanyg = soldierComboView.AddSprite(soldierAccompanyMenug, "soldierAccompanyg", Vector3.zero, Vector3.one);
            for (int i = 0; i < 4; i++)
            {
                // Rows stack 82 apart from y 103: 103, 21, -61 and -143.
                GameObject box = soldierComboView.AddSprite(soldierAccompanyg, "AccompanyList_" + i,
                                                                       new Vector3(-10, 103 - i * 82, -1),
                                                                       Vector3.one);
                soldierComboView.AddImage(box, "bg", "newgeneralAtlas", "voltagerect",
                                Vector3.zero,
                                new Vector3(360, 80, 0),
                                UISprite.Type.Sliced,
                                UIWidget.Pivot.Center,
                                UISprite.FillDirection.Horizontal);
                soldierComboView.AddImage(box, "accomicon", "soldierAtlas", "accomicon_" + i,
                                new Vector3(-150, 0, -1),
                                Vector3.one,
                                UISprite.Type.Simple,
                                UIWidget.Pivot.Center,
                                UISprite.FillDirection.Horizontal);
                // Falls back to the first fighting soldier so the lookups below always have an id.
                if (id == 0)
                {
                    id = tempsoldierid[0];
                }
                if (accompanyId[i] != 0)
                {
                    // Named soldierhead_slot_sid; its collider spans the row (centre 180, width
                    // 500) so a click anywhere on it opens the soldier list.
                    GameObject allsoldierg = soldierComboView.AddSprite(box, "soldierhead_" + i + "_" + myInfo.Soldiers[accompanyId[i]].sid,
                                           new Vector3(-90, -2, -1),
                                           Vector3.one * 0.6f);
                    soldierComboView.AddImage(allsoldierg, "bgicon", "soldierAtlas", "soldierbg_" + (myInfo.Soldiers[accompanyId[i]].starLV - 1),
                                              Vector3.zero,
                                              Vector3.one,
                                              UISprite.Type.Simple,
                                              UIWidget.Pivot.Center,
                                              UISprite.FillDirection.Horizontal);
                    soldierComboView.AddImage(allsoldierg, "head", "soldierAtlas", "herohead_" + myInfo.Soldiers[accompanyId[i]].heroface,
                       new Vector3(0, -40, 0),
                       Vector3.one,
                       UISprite.Type.Simple,
                       UIWidget.Pivot.Bottom,
                       UISprite.FillDirection.Horizontal);
                    soldierComboView.AddBoxCollider(allsoldierg,
                        new Vector3(180, 0, -2),
                        new Vector3(500, 100, 1));
                    allsoldierg.AddComponent<UIButtonScale>();
                    UILabel lab1 = soldierComboView.AddLabel(box, "lab1", string.Empty, myInfo.Soldiers[accompanyId[i]].name, Configration.soldierNameColor[myInfo.Soldiers[accompanyId[i]].starLV - 1],
                    new Vector3(-55, 0, -3),
                    Vector3.one * 16,
                    UILabel.Effect.Outline,
                    UIWidget.Pivot.Left);
                    lab1.width = 220;
                    NGUIFix26To35.SetUILabelOverflow(lab1, "ResizeHeight");
                    // Both property names come from propertyname, so they are the same in every
                    // row; only the values differ.
                    UILabel lab2 = soldierComboView.AddLabel(box, "lab2", string.Empty, Configration.propertyNames[(int)propertyname[0]], Color.white,
                                                            new Vector3(30, 15, -3),
                                                            Vector3.one * 16,
                                                            UILabel.Effect.Outline,
                                                            UIWidget.Pivot.Left);
                    lab2.width = 220;
                    NGUIFix26To35.SetUILabelOverflow(lab2, "ResizeHeight");
                    UILabel lab4 = soldierComboView.AddLabel(box, "lab4", string.Empty, Configration.propertyNames[(int)propertyname[1]], Color.white,
                                                    new Vector3(30, -20, -3),
                                                    Vector3.one * 16,
                                                    UILabel.Effect.Outline,
                                                    UIWidget.Pivot.Left);
                    lab4.width = 220;
                    NGUIFix26To35.SetUILabelOverflow(lab4, "ResizeHeight");
                    // Slot i shows addproperty[2i] and [2i + 1]; e.g. slot 2 shows entries 4 and
                    // 5.
                    UILabel lab3 = soldierComboView.AddLabel(box, "lab3", string.Empty, "+" + addproperty[i * 2], Color.yellow,
                                                            new Vector3(100, 15, -3),
                                                            Vector3.one * 16,
                                                            UILabel.Effect.Outline,
                                                            UIWidget.Pivot.Left);
                    lab3.width = 220;
                    NGUIFix26To35.SetUILabelOverflow(lab3, "ResizeHeight");
                    UILabel lab5 = soldierComboView.AddLabel(box, "lab5", string.Empty, "+" + addproperty[i * 2 + 1], Color.yellow,
                                                            new Vector3(100, -20, -3),
                                                            Vector3.one * 16,
                                                            UILabel.Effect.Outline,
                                                            UIWidget.Pivot.Left);
                    lab5.width = 220;
                    NGUIFix26To35.SetUILabelOverflow(lab5, "ResizeHeight");
                }
                else
                {
                    if (id == 0)
                    {
                        id = tempsoldierid[0];
                    }
                    // Slot i is locked when the soldier's accompany count is at most i; e.g.
                    // accompany 2 leaves slots 0 and 1 open and locks slots 2 and 3.
                    if ((myInfo.Soldiers[id].accompany < 1 && i == 0))
                    {
                        UILabel lab = soldierComboView.AddLabel(box, "lab1", string.Empty, Common.getLocaleString("cs_SoldierMenuMediator_1732_0"), Color.white,
                    new Vector3(-30, -5, -3),
                    Vector3.one * 16,
                    UILabel.Effect.Outline,
                    UIWidget.Pivot.Left);
                        lab.width = 220;
                        NGUIFix26To35.SetUILabelOverflow(lab, "ResizeHeight");
                        // This collider on the row object, named AccompanyList_i, is what OnClick
                        // uses to offer unlocking the slot.
                        soldierComboView.AddBoxCollider(box,
                    new Vector3(0, 0, -2),
                    new Vector3(340, 60, 1));
                    }
                    else if (myInfo.Soldiers[id].accompany < 2 && i == 1)
                    {
                        UILabel lab = soldierComboView.AddLabel(box, "lab2", string.Empty, Common.getLocaleString("cs_SoldierMenuMediator_1737_0"), Color.white,
                   new Vector3(-30, -5, -3),
                   Vector3.one * 16,
                   UILabel.Effect.Outline,
                   UIWidget.Pivot.Left);
                        lab.width = 220;
                        NGUIFix26To35.SetUILabelOverflow(lab, "ResizeHeight");
                        soldierComboView.AddBoxCollider(box,
                        new Vector3(0, 0, -2),
                        new Vector3(340, 60, 1));
                    }
                    else if (myInfo.Soldiers[id].accompany < 3 && i == 2)
                    {
                        UILabel lab = soldierComboView.AddLabel(box, "lab3", string.Empty, Common.getLocaleString("cs_SoldierMenuMediator_1742_0"), Color.white,
                    new Vector3(-30, -5, -3),
                    Vector3.one * 16,
                    UILabel.Effect.Outline,
                    UIWidget.Pivot.Left);
                        lab.width = 220;
                        NGUIFix26To35.SetUILabelOverflow(lab, "ResizeHeight");
                        soldierComboView.AddBoxCollider(box,
                        new Vector3(0, 0, -2),
                        new Vector3(340, 60, 1));
                    }
                    else if (myInfo.Soldiers[id].accompany < 4 && i == 3)
                    {
                        UILabel lab = soldierComboView.AddLabel(box, "lab4", string.Empty, Common.getLocaleString("cs_SoldierMenuMediator_1747_0"), Color.white,
                    new Vector3(-30, -5, -3),
                    Vector3.one * 16,
                    UILabel.Effect.Outline,
                    UIWidget.Pivot.Left);
                        lab.width = 220;
                        NGUIFix26To35.SetUILabelOverflow(lab, "ResizeHeight");
                        soldierComboView.AddBoxCollider(box,
                        new Vector3(0, 0, -2),
                        new Vector3(340, 60, 1));
                    }
                    else
                    {
                        UIImageButton allsoldierg = soldierComboView.AddImageButton(box, "accompanyBox_" + i, "soldierAtlas", "addsoldier", "addsoldier", "addsoldier", "addsoldier",
                                            new Vector3(-90, 0, -1),
                                              new Vector3(60, 60, 1));
                        allsoldierg.gameObject.AddComponent<UIButtonScale>();
                        // The add button's collider is widened to cover the whole row.
                        allsoldierg.gameObject.GetComponent<BoxCollider>().center = new Vector3(90, 0, -1);
                        allsoldierg.gameObject.GetComponent<BoxCollider>().size = new Vector3(340, 60, 1);
                        soldierComboView.AddLabel(box, "lab1", string.Empty, Common.getLocaleString("cs_SoldierMenuMediator_1620_0") + labName[i], Color.white,
                                                            new Vector3(-30, 15, -3),
                                                            Vector3.one * 16,
                                                            UILabel.Effect.Outline,
                                                            UIWidget.Pivot.Left);
                        soldierComboView.AddLabel(box, "lab2", string.Empty, Common.getLocaleString("cs_SoldierMenuMediator_1621_0"), Color.white,
                                                            new Vector3(-30, -15, -3),
                                                            Vector3.one * 16,
                                                            UILabel.Effect.Outline,
                                                            UIWidget.Pivot.Left);
                        soldierComboView.AddLabel(box, "lab3", string.Empty, Configration.propertyNames[(int)propertyname[0]], Color.yellow,
                                                            new Vector3(20, -15, -3),
                                                            Vector3.one * 16,
                                                            UILabel.Effect.Outline,
                                                            UIWidget.Pivot.Left);
                        soldierComboView.AddLabel(box, "lab4", string.Empty, Configration.propertyNames[(int)propertyname[1]], Color.yellow,
                                                            new Vector3(100, -15, -3),
                                                            Vector3.one * 16,
                                                            UILabel.Effect.Outline,
                                                            UIWidget.Pivot.Left);
                    }
                }
            }
        }

        /// <summary>
        /// Marks the chosen tab pressed and disables it so it cannot be clicked again; the other
        /// tabs get the normal sprite, a grey label and stay clickable.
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
                        UISprite uispritr = butTab[i].gameObject.GetComponentInChildren<UISprite>();
                        uispritr.spriteName = "voltagepressbutton";
                        UILabel uilabel = butTab[i].gameObject.GetComponentInChildren<UILabel>();
                        uilabel.color = new Color32(255, 255, 255, 255);
                        butTab[i].isEnabled = false;
                    }
                    else
                    {
                        butTab[i].normalSprite = "voltagebutton";
                        butTab[i].pressedSprite = "voltagebutton";
                        butTab[i].hoverSprite = "voltagebutton";
                        butTab[i].disabledSprite = "voltagebutton";
                        UISprite uispritr = butTab[i].gameObject.GetComponentInChildren<UISprite>();
                        uispritr.spriteName = "voltagebutton";
                        UILabel uilabel = butTab[i].gameObject.GetComponentInChildren<UILabel>();
                        uilabel.color = new Color32(170, 170, 170, 255);
                        butTab[i].isEnabled = true;
                    }
                }
            }
        }
        /// <summary>
        /// Destroy takes effect at the end of the frame while boxList is cleared at once;
        /// showNewFormation creates the new container right after this call.
        /// </summary>
        private void DestoryAllBox()
        {
            GameObject gb = GameObject.Find("boxcontainer");
            UnityEngine.Object.Destroy(gb);
            this.boxList.Clear();
        }
        /// <summary>
        /// Builds newActiveSoldiers, the list a save sends. Without SetFormation the cell arrays
        /// are rebuilt from each soldier's isFighting and position; with it the arrays are kept and
        /// the pending choice held in gameStatus is applied first, unless isSaveFormation is set.
        /// </summary>
        private void initActiveSoldiers()
        {
            newActiveSoldiers.Clear();
            if (!gameStatus.SetFormation)
            {
                for (int i = 0; i < 9; i++)
                {
                    soldierId[i] = 0;
                    soldierpos[i] = -1;
                }

                Dictionary<int, SoldierData> soldierMap = myInfo.Soldiers;
                foreach (SoldierData s in soldierMap.Values)
                {
                    if (s.isFighting == true)
                    {
                        soldierId[(int)s.position] = s.sid;
                        soldierpos[(int)s.position] = s.position;
                        // Equipment config ids per slot, 0 for an empty slot (id 0 or less);
                        // Configration.getConfig turns job, equipment and hero into the soldier's
                        // config string.
                        int[] soldierEquipmentConfigIds = new int[s.equipments.Length];
                        for (int i = 0; i < soldierEquipmentConfigIds.Length; i++)
                        {
                            if (s.equipments[i] > 0)
                            {
                                Equipment eq = myInfo.Equipments[(int)(s.equipments[i])];
                                soldierEquipmentConfigIds[i] = eq.configId;
                            }
                        }
                        string config = Configration.getConfig(s.job, soldierEquipmentConfigIds, s.hero);
                        newActiveSoldiers.Add(new NewActiveSoldier(s.sid, s.name, (sbyte)s.position, config, s.job, s.hero));
                    }
                }
            }
            else
            {
                for (int sids = 0; sids < 9; sids++)
                {
                    // Pending choice: with IsBackFormation the cell holding MouseSoldierID is
                    // emptied; with a nonzero MouseSoldierID that soldier is replaced by
                    // gameStatus.soldierId in the same cell; otherwise the new soldier goes into
                    // positionIndex if that cell is empty.
                    if (!isSaveFormation)
                    {
                        UnityEngine.Debug.Log("isSaveFormation=" + isSaveFormation);
                        if (gameStatus.IsBackFormation)
                        {
                            UnityEngine.Debug.Log("gameStauts.IsBackFormation=" + gameStatus.IsBackFormation);
                            if (soldierId[sids] != 0 && soldierId[sids] == gameStatus.MouseSoldierID)
                            {
                                UnityEngine.Debug.Log("soldierid=" + soldierId[sids] + "_" + sids);
                                soldierId[sids] = 0;
                                soldierpos[sids] = -1;
                            }
                        }
                        else if (gameStatus.MouseSoldierID != 0)
                        {
                            UnityEngine.Debug.Log("gameStatus.MouseSoldierID" + gameStatus.MouseSoldierID);
                            if (soldierId[sids] == gameStatus.MouseSoldierID)
                            {
                                // Replacement keeps soldierpos, since the cell stays the same.
                                soldierId[sids] = gameStatus.soldierId;
                            }
                        }
                        else if (soldierId[sids] == 0 && sids == positionIndex)
                        {
                            soldierId[sids] = gameStatus.soldierId;
                            soldierpos[sids] = sids;
                        }
                    }
                    // Every filled cell becomes one entry, in cell order 0 to 8, with soldierpos
                    // as its position.
                    if (soldierId[sids] != 0)
                    {
                        UnityEngine.Debug.Log("soldierpos" + soldierpos[sids] + "_" + sids);
                        SoldierData soldierI = myInfo.Soldiers[soldierId[sids]];
                        int[] soldierEquipmentConfigIds = new int[soldierI.equipments.Length];
                        for (int i = 0; i < soldierEquipmentConfigIds.Length; i++)
                        {
                            if (soldierI.equipments[i] > 0)
                            {
                                Equipment eq = myInfo.Equipments[(int)(soldierI.equipments[i])];
                                soldierEquipmentConfigIds[i] = eq.configId;
                            }
                        }
                        string config = Configration.getConfig(soldierI.job, soldierEquipmentConfigIds, soldierI.hero);
                        newActiveSoldiers.Add(new NewActiveSoldier(soldierI.sid, soldierI.name, ((sbyte)soldierpos[sids]), config, soldierI.job, soldierI.hero));
                    }
                }
            }
        }
        /// <summary>
        /// Parses a comma list of cell numbers into both lists; e.g. "0, 3,5" gives [0, 3, 5].
        /// Every entry must parse as an integer, or int.Parse throws.
        /// </summary>
        private void getAvailablePositions(string strAvailablePositions)
        {
            this.availablePosition.Clear();
            this.availablePosition_backup.Clear();

            string[] strs = strAvailablePositions.Split(',');
            for (int i = 0; i < strs.Length; i++)
            {
                this.availablePosition.Add(int.Parse(strs[i].Trim()));
                this.availablePosition_backup.Add(int.Parse(strs[i].Trim()));
            }
        }

        /// <summary>
        /// Gives each active soldier a distinct cell: a soldier keeps its cell if still free,
        /// otherwise it takes the lowest one left. E.g. with all cells free and two soldiers both
        /// at 3, the first keeps 3 and the second gets 0. Each soldier uses up one of the listed
        /// cells, so nine cells fit at most nine soldiers.
        /// </summary>
        private void managerActiveSoldierPosition()
        {
            foreach (NewActiveSoldier soldier in newActiveSoldiers)
            {
                if (availablePosition_backup.Contains(soldier.positionid))
                {
                    availablePosition_backup.Remove(soldier.positionid);
                }
                else
                {
                    soldier.positionid = (sbyte)availablePosition_backup[0];
                    availablePosition_backup.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Returns the first soldier at that cell, or null for an empty cell; a position of -1
        /// never matches.
        /// </summary>
        private NewActiveSoldier GetActiveSoldier(byte pid)
        {
            foreach (NewActiveSoldier activeSoldier in newActiveSoldiers)
            {
                if (activeSoldier.positionid == pid)
                {
                    return activeSoldier;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds buff text from the formation's detail template by splitting it and inserting
        /// level values after the first part and, for count 6, the second. With lab 0 the values
        /// come from levelupnum[..][level - 1]; otherwise type 1 uses levelupnum[..][level] and
        /// type 2 gives empty text. E.g. level 3 uses index 2 for lab 0 and 3 for type 1. An
        /// unlearned formation gives index 0 for lab 0 and empty text otherwise.
        /// </summary>
        private string showdetailstr(int selectid, int lab, int type)
        {//lab=0,左框 lab=1 右框 type=0 未改变 type=1 变动后
            //type=2满级后
            string formationdetailstr = string.Empty;
            UnityEngine.Debug.Log("selectid =" + selectid);
            UnityEngine.Debug.Log("Configration.myform[selectid].count =" + Configration.myform[selectid].count);
            UnityEngine.Debug.Log("Configration.myform[selectid].level =" + Configration.myform[selectid].level);
            // With isEngVerBuilding the template is split on {s}; otherwise on the letter s.
            if (Configration.isEngVerBuilding)
            {
                string[] partss = { "{s}" };
                string[] parts = Configration.myform[selectid].detail.Split(partss, System.StringSplitOptions.None);
                if (Configration.myform[selectid].count == 6)
                {
                    if (playerFormationInfo[selectid] == 0)
                    {
                        formationdetailstr = parts[0] + "" + Configration.myform[selectid].levelupnum[0][0] + parts[1] + "" + Configration.myform[selectid].levelupnum[1][0];
                        if (lab == 1)
                        {
                            formationdetailstr = string.Empty;
                        }
                    }
                    else
                    {
                        if (lab == 0)
                        {
                            formationdetailstr = parts[0] + "" + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid] - 1] + parts[1] + "" + Configration.myform[selectid].levelupnum[1][playerFormationInfo[selectid] - 1];
                        }
                        else if (type == 1)
                        {
                            formationdetailstr = parts[0] + "" + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid]] + parts[1] + "" + Configration.myform[selectid].levelupnum[1][playerFormationInfo[selectid]];
                        }
                        else if (type == 2)
                        {
                            formationdetailstr = string.Empty;
                        }
                    }
                    // Two-value text is split on | and its first two pieces joined with a newline,
                    // so a non-empty result must contain a |.
                    string[] records = formationdetailstr.Split('|');
                    if (formationdetailstr.Equals(string.Empty))
                    {

                    }
                    else
                    {
                        formationdetailstr = records[0] + "\n" + records[1];
                    }
                }
                else
                {
                    if (playerFormationInfo[selectid] == 0)
                    {
                        formationdetailstr = parts[0] + "" + Configration.myform[selectid].levelupnum[0][0];
                        if (lab == 1)
                        {
                            formationdetailstr = string.Empty;
                        }
                    }
                    else
                    {
                        if (lab == 0)
                        {
                            formationdetailstr = parts[0] + "" + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid] - 1];
                        }
                        else if (type == 1)
                        {
                            formationdetailstr = parts[0] + "" + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid]];
                        }
                        else if (type == 2)
                        {
                            formationdetailstr = string.Empty;
                        }
                    }
                }
            }
            else
            {
                if (Configration.myform[selectid].count == 6)
                {
                    string[] parts = Configration.myform[selectid].detail.Split('s');
                    if (playerFormationInfo[selectid] == 0)
                    {
                        formationdetailstr = parts[0] + "" + Configration.myform[selectid].levelupnum[0][0] + parts[1] + "" + Configration.myform[selectid].levelupnum[1][0];
                        if (lab == 1)
                        {
                            formationdetailstr = string.Empty;
                        }
                    }
                    else
                    {
                        if (lab == 0)
                        {
                            formationdetailstr = parts[0] + "" + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid] - 1] + parts[1] + "" + Configration.myform[selectid].levelupnum[1][playerFormationInfo[selectid] - 1];
                        }
                        else if (type == 1)
                        {
                            formationdetailstr = parts[0] + "" + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid]] + parts[1] + "" + Configration.myform[selectid].levelupnum[1][playerFormationInfo[selectid]];
                        }
                        else if (type == 2)
                        {
                            formationdetailstr = string.Empty;
                        }
                    }
                    string[] records = formationdetailstr.Split('|');
                    if (formationdetailstr.Equals(string.Empty))
                    {

                    }
                    else
                    {
                        formationdetailstr = records[0] + "\n" + records[1];
                    }
                }
                else
                {
                    string[] parts = Configration.myform[selectid].detail.Split('s');
                    if (playerFormationInfo[selectid] == 0)
                    {
                        formationdetailstr = parts[0] + "" + Configration.myform[selectid].levelupnum[0][0];
                        if (lab == 1)
                        {
                            formationdetailstr = string.Empty;
                        }
                    }
                    else
                    {
                        if (lab == 0)
                        {
                            formationdetailstr = parts[0] + "" + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid] - 1];
                        }
                        else if (type == 1)
                        {
                            formationdetailstr = parts[0] + "" + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid]];
                        }
                        else if (type == 2)
                        {
                            formationdetailstr = string.Empty;
                        }
                    }
                }
            }
            return formationdetailstr;
        }

        /// <summary>
        /// Redraws the grid for a 0-based formation id: rebuilds the soldier list, hands out cells,
        /// builds the nine boxes with soldiers or blank slots, marks the formation's four buff
        /// cells with blinking labels, updates the combat total and fills the info labels by level.
        /// </summary>
        private void showNewFormation(int formationID)
        {
            // Every blink flag is reset; the buff labels set theirs again below.
            for (int i = 0; i < 9; i++)
            {
                labcolor[i] = false;
            }
            initActiveSoldiers();
            // Cleared after initActiveSoldiers, so the CHANGEFORMATION flag affects only this one
            // rebuild.
            isSaveFormation = false;
            // Every cell is listed as available, so managerActiveSoldierPosition only has to
            // resolve clashes.
            string ap = "0,1,2,3,4,5,6,7,8";
            this.getAvailablePositions(ap);
            this.DestoryAllBox();
            float horizontalNum = Configration.horizontalNum;
            float verticalNum = Configration.verticalNum;
            // Recounted below from the soldiers placed in this rebuild.
            newCombat = 0;
            // The boxes hang under a fresh container at (25, 10) inside the formation panel.
            GameObject boxcontainer = Unity_Ex.CreateGameObject("boxcontainer", new Vector3(25, 10, 0), formationPanel.gameObject);
            managerActiveSoldierPosition();

            int formationlabcolornum = 3;
            // Relies on a 3×3 grid: positions use / 3 and % 3, and the arrays filled here hold
            // nine entries.
            for (int i = 0; i < (horizontalNum * verticalNum); i++)
            {
                // Creation index i holds cell 8 - i at x = i / 3 × 110 - 160, y = i % 3 × 100 -
                // 60; e.g. i = 0 is box_8 at (-160, -60) and i = 5 is box_3 at (-50, 140).
                GameObject box = Unity_Ex.CreateGameObject(
                                       "box_" + (horizontalNum * verticalNum - i - 1),
                                       new Vector3((i / 3) * (100 + 10) - 160, (i % 3) * 100 - 60, -1),
                                       boxcontainer);
                // Remembers box_2 for the guide step 20 highlight in changeGuideStep.
                if (gameStatus.NewbieGuideStep == 20 && box.name.Equals("box_2"))
                {
                    tempNewFormg = box;
                }
                boxList.Add(box);
                NewActiveSoldier ss = GetActiveSoldier((byte)(horizontalNum * verticalNum - i - 1));
                UISprite uiformationbox = newFormationView.AddImage(box, "box", "formationAtlas", "formationbox_0",
                                               Vector3.zero,
                                               Vector3.one,
                                               UISprite.Type.Simple,
                                               UIWidget.Pivot.Center,
                                               UISprite.FillDirection.Horizontal);
                boxsprite[i] = uiformationbox;
                if (ss != null)
                {
                    // Soldier hierarchy is box_N, then container_soldier_name_sid, then
                    // soldier_name_sid; EnterBox, OnPress, OnClick and UpdateActiveSoldier all
                    // parse these names.
                    newCombat += Configration.getCombatNum(myInfo.Soldiers[ss.sid]);
                    //add soldier in grid
                    GameObject soldiercontainer = Unity_Ex.CreateGameObject("container_soldier_" + (ss.name) + "_" + ss.sid, box);
                    GameObject allsoldierg = Unity_Ex.CreateGameObject("soldier_" + (ss.name) + "_" + (ss.sid), soldiercontainer);
                    allsoldierg.transform.localScale = Vector3.one * 0.7f;
                    obj[(int)(horizontalNum * verticalNum - i - 1)] = allsoldierg;
                    UISprite uibgicon = newFormationView.AddImage(allsoldierg, "bgicon", "soldierAtlas", "soldierbg_" + (myInfo.Soldiers[ss.sid].starLV - 1),
                                               Vector3.zero,
                                               Vector3.one,
                                               UISprite.Type.Simple,
                                               UIWidget.Pivot.Center,
                                               UISprite.FillDirection.Horizontal);

                    UISprite heroface = newFormationView.AddImage(allsoldierg, "head", "soldierAtlas", "herohead_" + myInfo.Soldiers[ss.sid].heroface,
                       new Vector3(0, -40, 0),
                       Vector3.one,
                       UISprite.Type.Simple,
                       UIWidget.Pivot.Bottom,
                       UISprite.FillDirection.Horizontal);

                    UILabel lablename = newFormationView.AddLabel(allsoldierg, "name", string.Empty, myInfo.Soldiers[ss.sid].name, Configration.soldierNameColor[myInfo.Soldiers[ss.sid].starLV - 1],
                       new Vector3(0, -70, -1),
                       Vector3.one * 23,
                       UILabel.Effect.Outline,
                       UIWidget.Pivot.Center);
                    lablename.width = 104;
                    NGUIFix26To35.SetUILabelOverflow(lablename, "ResizeHeight");
                    UILabel lablelv = newFormationView.AddLabel(allsoldierg, "level", string.Empty, "Lv " + myInfo.Soldiers[ss.sid].level, Configration.soldierNameColor[myInfo.Soldiers[ss.sid].starLV - 1],
                                            new Vector3(-57, -35, -1),
                                            Vector3.one * 23,
                                            UILabel.Effect.Outline,
                                            UIWidget.Pivot.Left);
                    // Colliders, and so clicks and drags, are added only for a learned formation;
                    // an unlearned one shows a grid that does not respond.
                    if (playerFormationInfo[formationID] != 0)
                    {
                        newFormationView.AddBoxCollider(allsoldierg,
                        new Vector3(0, 0, -2),
                        new Vector3(80, 80, newFormationView.getBoxColliderZValue()));
                        NGUIFix26To35.AddWidgetForBoxCollider(allsoldierg);
                    }
                    allsoldierg.transform.localPosition = new Vector3(0, 0, -1);
                }
                else
                {
                    // Empty cells get a blankbox_N object so a click can read the cell number from
                    // its name.
                    GameObject blankbox = new GameObject("blankbox_" + (int)(horizontalNum * verticalNum - i - 1));
                    obj[(int)(horizontalNum * verticalNum - i - 1)] = blankbox;
                    Unity_Ex.GameObjectToParent(blankbox, box);
                    if (playerFormationInfo[formationID] != 0)
                    {
                        newFormationView.AddBoxCollider(blankbox,
                                    new Vector3(0, 0, -2),
                                    new Vector3(80, 80, newFormationView.getBoxColliderZValue()));
                        NGUIFix26To35.AddWidgetForBoxCollider(blankbox);
                    }
                }
                bool isSelectPosition = false;
                // The first four entries of the formation's position list are its buff cells; each
                // must parse as an integer.
                for (int n = 0; n < 4; n++)
                {
                    if ((horizontalNum * verticalNum - i - 1) == int.Parse(Configration.myform[formationID].position.Split(',')[n]))
                    {
                        isSelectPosition = true;
                        break;
                    }
                }
                if (isSelectPosition)
                {

                    // Cells are visited from 8 down to 0 and the counter runs from 3 down, so the
                    // highest listed cell gets buffname[5] with levelupnum[5][0], the next [4],
                    // then [3] and [2].
                    UILabel formationlabinfo = newFormationView.AddLabel(box, "formationlabinfo_" + (horizontalNum * verticalNum - i - 1),
                                         string.Empty, Configration.myform[formationID].buffname[2 + formationlabcolornum] + "\n+" + Configration.myform[formationID].levelupnum[2 + formationlabcolornum][0] + "%", Color.yellow,
                       Vector3.zero,
                       Vector3.one * 16,
                       UILabel.Effect.Shadow,
                       UIWidget.Pivot.Center);
                    // Drawn 30 depth steps above its default so it stays over the cell contents.
                    formationlabinfo.depth = formationlabinfo.depth + 30;
                    NGUIFix26To35.SetUILabelOverflow(formationlabinfo, "ResizeHeight");

                    // Starts blinking with a 2-second fade out; OnObjectTweenOver keeps the blink
                    // going.
                    labcolor[(int)(horizontalNum * verticalNum - i - 1)] = true;
                    this.addColorTween(formationlabinfo.gameObject, UITweener.Method.EaseInOut, 2f, new Color32(255, 255, 0, 0));
                    startTween(true);
                    formationlabcolornum--;
                }
            }
            // All boxes get the smallest depth found, or 0 if none is negative, so they draw on
            // one layer.
            int tempformationboxdepth = 0;
            for (int i = 0; i < 9; i++)
            {
                if (boxsprite[i].depth < tempformationboxdepth)
                {
                    tempformationboxdepth = boxsprite[i].depth;
                }
            }
            for (int i = 0; i < 9; i++)
            {
                boxsprite[i].depth = tempformationboxdepth;
            }
            combatlab.text = Common.getLocaleString("cs_FormationMediator_595_0") + newCombat;
            // The first draw only records the total; later draws show the change. E.g. 1200 to
            // 1350 shows an up arrow with a red 150 fading over 5 seconds, after which the pane is
            // destroyed.
            if (isFrist)
            {
                isFrist = false;
                Combat = newCombat;
            }
            else
            {
                if (Combat < newCombat)
                {
                    combatChangeValueGO = newFormationView.AddPane(newFormationg, "CombatChangeValueGO", new Vector3(-30, 0, 0),
                                                    Vector3.one, UIDrawCall.Clipping.AlphaClip, new Vector4(0, 0, 500, 200));
                    GameObject Combatg = newFormationView.AddSprite(combatChangeValueGO.gameObject, "upicon",
                                                             new Vector3(-30, 0, 0),
                                                            Vector3.one);
                    FSpriteAnimation fsa = newFormationView.AddAnimation(Combatg, "CombotArrow",
                                                   Vector3.zero,
                                                   Vector3.one,
                                                  "newgeneralAtlas",
                                                   "upicon", true);
                    UILabel combatchange = newFormationView.AddLabel(combatChangeValueGO.gameObject, "CombotChangeValue", "MSYH", Mathf.Abs(newCombat - Combat) + "",
                                                    Color.red,
                                                    new Vector3(10, 0, 0),
                                                    Vector3.one * 64,
                                                    UILabel.Effect.None,
                                                    UIWidget.Pivot.Left);
                    this.addTween(TweenType.Color, fsa.gameObject, UITweener.Method.EaseInOut, 5f, new Color32(0, 0, 0, 0));
                    this.addTween(TweenType.Color, combatchange.gameObject, UITweener.Method.EaseInOut, 5f, new Color32(0, 0, 0, 0));
                    startTween(true);
                    UnityEngine.Object.Destroy(combatChangeValueGO, 5f);
                }
                else if (Combat > newCombat)
                {
                    combatChangeValueGO = newFormationView.AddPane(newFormationg, "CombatChangeValueGO", new Vector3(-30, 0, 0),
                                                    Vector3.one, UIDrawCall.Clipping.AlphaClip, new Vector4(0, 0, 500, 200));
                    GameObject Combatg = newFormationView.AddSprite(combatChangeValueGO.gameObject, "downicon",
                                                             new Vector3(-30, 0, 0),
                                                            Vector3.one);
                    FSpriteAnimation fsa = newFormationView.AddAnimation(Combatg, "CombotArrow",
                                                   Vector3.zero,
                                                   Vector3.one,
                                                  "newgeneralAtlas",
                                                   "downicon", true);
                    UILabel combatchange = newFormationView.AddLabel(combatChangeValueGO.gameObject, "CombotChangeValue", "MSYH", Mathf.Abs(newCombat - Combat) + "",
                                                    Color.green,
                                                    new Vector3(10, 0, 0),
                                                    Vector3.one * 64,
                                                    UILabel.Effect.None,
                                                    UIWidget.Pivot.Left);
                    this.addTween(TweenType.Color, fsa.gameObject, UITweener.Method.EaseInOut, 5f, new Color32(0, 0, 0, 0));
                    this.addTween(TweenType.Color, combatchange.gameObject, UITweener.Method.EaseInOut, 5f, new Color32(0, 0, 0, 0));
                    startTween(true);
                    UnityEngine.Object.Destroy(combatChangeValueGO, 5f);
                }
                Combat = newCombat;
            }

            // The icon sprite name uses the 0-based id.
            FormationIconUI.spriteName = "formationicon_" + (formationID);
            FormationIconUI.MakePixelPerfect();
            // The skill text number is 11 + 2 × level, e.g. 11 when unlearned and 31 at level 10.
            skillinfolab.text = Configration.myform[formationID].skillinfo.Replace("S", "" + (11 + playerFormationInfo[formationID] * 2));
            NGUIFix26To35.SetUILabelOverflow(skillinfolab, "ResizeHeight");
            nowFormationLabel.text = Configration.myform[formationID].name;
            // Labels by level: 0 shows the unlearned text with no cost; 10 shows the top-level
            // text and no cost; other levels show Lv n and Lv n+1 and the next cost with the gold
            // icon.
            if (playerFormationInfo[formationID] == 0)
            {
                newFormationLabel1.text = string.Empty;
                newFormationLabel2.text = string.Empty;
                labInformation.text = showdetailstr(formationID, 0, 0);
                labInformation.transform.localPosition = new Vector3(0, -60, 0);
                labInformation1.text = showdetailstr(formationID, 1, 0);
                if (myInfo.Money < Configration.myform[formationID].levelupexp[playerFormationInfo[formationID]])
                {
                    if (gameStatus.NewbieGuideStep >= 23)
                    {
                        selectedFormationCoin.GetComponent<UILabel>().color = Color.red;
                    }
                }
                else
                {
                    selectedFormationCoin.GetComponent<UILabel>().color = Color.white;
                }
                selectedFormationCoin.text = string.Empty;
                goldicon.gameObject.SetActive(false);
            }
            else if (playerFormationInfo[formationID] == 10)
            {
                nowFormationLabel.text = Configration.myform[formationID].name + " Lv" + playerFormationInfo[formationID];
                newFormationLabel1.text = string.Empty;
                newFormationLabel2.text = string.Empty;
                labInformation.text = showdetailstr(formationID, 0, 2);
                UnityEngine.Debug.Log(labInformation.transform.localPosition);
                labInformation.transform.localPosition = new Vector3(0, -60, 0);
                UnityEngine.Debug.Log(labInformation.transform.localPosition);
                labInformation1.text = showdetailstr(formationID, 1, 2);
                UnityEngine.Debug.LogWarning("阵型等级以达上限");
                selectedFormationCoin.text = Common.getLocaleString("cs_SetFormationMediator_159_0");
                goldicon.gameObject.SetActive(false);
            }
            else
            {
                nowFormationLabel.text = Configration.myform[formationID].name + " Lv" + playerFormationInfo[formationID];
                newFormationLabel1.text = " Lv" + playerFormationInfo[formationID];
                newFormationLabel2.text = " Lv" + (playerFormationInfo[formationID] + 1);
                labInformation.transform.localPosition = new Vector3(-85, -60, 0);
                labInformation.text = showdetailstr(formationID, 0, 1);
                labInformation1.text = showdetailstr(formationID, 1, 1);
                if (myInfo.Money < Configration.myform[formationID].levelupexp[playerFormationInfo[formationID]])
                {
                    if (gameStatus.NewbieGuideStep >= 23)
                    {
                        selectedFormationCoin.GetComponent<UILabel>().color = Color.red;
                    }
                }
                else
                {
                    selectedFormationCoin.GetComponent<UILabel>().color = Color.white;
                }
                selectedFormationCoin.text = Common.getLocaleString("cs_SetFormationMediator_169_0") + Configration.myform[formationID].levelupexp[playerFormationInfo[formationID]];
                goldicon.gameObject.SetActive(true);
            }
            UnityEngine.Debug.Log(labInformation.transform.localPosition);
        }

        /// <summary>
        /// Box i shows cell 8 - i on a 3×3 grid; cells in availablePosition get formationbox_0 and
        /// all others formationbox_1.
        /// </summary>
        private void setBoxColors()
        {
            for (int i = 0; i < boxList.Count; i++)
            {
                if (availablePosition.Contains(Configration.horizontalNum * Configration.verticalNum - i - 1))
                {
                    UISprite[] uispritelist = boxList[i].GetComponentsInChildren<UISprite>();
                    foreach (UISprite sprite in uispritelist)
                    {
                        if (sprite.name.Equals("box"))
                        {
                            sprite.spriteName = "formationbox_0";
                        }
                    }
                }
                else
                {
                    UISprite[] uispritelist = boxList[i].GetComponentsInChildren<UISprite>();
                    foreach (UISprite sprite in uispritelist)
                    {
                        if (sprite.name.Equals("box"))
                        {
                            sprite.spriteName = "formationbox_1";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Matches on the fourth _ part of the moved object's name (the sid in
        /// container_soldier_name_sid) and sets positionid from the number in box_N.
        /// </summary>
        private void UpdateActiveSoldier(Transform o, Transform parent)
        {
            foreach (NewActiveSoldier activeSoldier in newActiveSoldiers)
            {
                if (o.name.Split('_')[3].Equals("" + activeSoldier.sid))
                {
                    activeSoldier.positionid = Convert.ToSByte(parent.name.Split('_')[1]);
                }
            }
        }

        /// <summary>
        /// Moves the dropped soldier into the target box and moves whatever that box held into the
        /// soldier's old box, then updates positionids and obj. A drop on its own box only
        /// recentres the soldier.
        /// </summary>
        private void EnterBox(GameObject o, GameObject parent)
        {
            if (o.transform.parent.parent == parent.transform)
            {
                o.transform.localPosition = new Vector3(0, 0, -1);
            }
            else
            {
                GameObject oldParent = null;
                bool container = false;
                // Target cell from box_N, source cell e from the soldier's box two levels up.
                int newIndex = int.Parse(parent.name.Split('_')[1]);
                int e = int.Parse(o.transform.parent.parent.name.Split('_')[1]);
                // GetComponentsInChildren includes the box itself and all its descendants; the
                // first container_ found is the occupant.
                Transform[] list = parent.GetComponentsInChildren<Transform>();
                foreach (Transform t in list)
                {
                    if (t.name.StartsWith("container_"))
                    {
                        oldParent = t.gameObject;
                        container = true;
                        break;
                    }
                }
                if (oldParent != null)
                {
                    // The occupant moves to the source box and its positionid becomes e.
                    Unity_Ex.GameObjectToParent(oldParent, o.transform.parent.parent.gameObject);
                    UpdateActiveSoldier(oldParent.transform, o.transform.parent.parent);
                }
                else
                {
                    foreach (Transform t in list)
                    {
                        if (t.name.StartsWith("blankbox_"))
                        {
                            // The blank slot is renamed to the cell it moves to, so its name keeps
                            // matching its box.
                            t.name = "blankbox_" + e;
                            oldParent = t.gameObject;
                            container = false;
                            break;
                        }
                    }
                    Unity_Ex.GameObjectToParent(oldParent, o.transform.parent.parent.gameObject);
                }
                // Moving the container carries the soldier with it; the soldier is then reset to
                // the cell centre.
                Unity_Ex.GameObjectToParent(o.transform.parent.gameObject, parent);
                o.transform.localPosition = new Vector3(0, 0, -1);
                UpdateActiveSoldier(o.transform.parent, parent.transform);
                // obj[e] gets the soldier object inside the moved container, or the moved blank
                // slot, and obj[newIndex] the dropped soldier, so obj stays indexed by cell.
                if (container)
                {
                    foreach (Transform t in oldParent.GetComponent<Transform>())
                    {
                        if (t.name.StartsWith("soldier_"))
                        {
                            obj[e] = t.gameObject;
                            break;
                        }
                    }
                }
                else
                {
                    obj[e] = oldParent.gameObject;
                }
                obj[newIndex] = o.gameObject;

            }
        }

        /// <summary>
        /// Removing this screen also removes the soldier mediator when one is registered.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            if (Facade.HasMediator("MEDIATOR_SoldierMediator"))
            {
                Facade.RemoveMediator("MEDIATOR_SoldierMediator");
            }
        }

        /// <summary>
        /// Routes clicks by object name. A click right after a successful drop is ignored, and any
        /// tips mediator is removed before the click is handled.
        /// </summary>
        public override void OnClick(GameObject sender)
        {
            if (isOnDrag)
            {
                return;
            }
            base.OnClick(sender);
            string[] name = sender.name.Split('_');
            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
            switch (sender.name)
            {
                case "butDeside":
                    List<NewActiveSoldier> activeSoldiers = this.newActiveSoldiers;

                    // Saving is refused with a tip when more than four soldiers are placed;
                    // otherwise (4, 6) carries the 1-based formation id, the count and each
                    // soldier's id and cell.
                    if (activeSoldiers.Count > 4)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_NewFormationMediator_1710_0");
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
                    else
                    {
                        // Records the formation being saved.
                        defaultFormationID = curFormationId;
                        Message message = new Message(4, 6);
                        message.writeByte(curFormationId);
                        message.writeByte((byte)activeSoldiers.Count);
                        for (int i = 0; i < activeSoldiers.Count; i++)
                        {
                            message.writeInt(activeSoldiers[i].sid);
                            message.writeByte(activeSoldiers[i].positionid);
                        }
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                    }                    
                    break;
                case "closeButton":
                    // All formation flags are cleared before removal; if the search dialog is up
                    // nothing else opens, otherwise the hall is reopened when missing and the
                    // combat display refreshed when present.
                    gameStatus.SetFormation = false;
                    gameStatus.IsFormation = false;
                    gameStatus.IsSetFormation = false;
                    gameStatus.IsLearnUp = false;
                    Facade.RemoveMediator(NewFormationMediator.MEDIATOR_NAME);
                    if (Facade.HasMediator("MEDIATOR_SearchDialogMediator"))
                    {
                        return;
                    }
                    if (!Facade.HasMediator("MEDIATOR_GameHallMediator"))
                    {
                        SendNotification("CMD_PopupMenuCommand", typeof(GameHallMediator));
                    }
                    if (Facade.HasMediator("MEDIATOR_MyStatusMediator"))
                    {
                        SendNotification("SHOW_MYCOMBAT");
                    }
                    break;
                // Leaves for the shop only while the hall is present; players below level 7 get a
                // tip instead of the shop.
                case "addmoney":
                    if (Facade.HasMediator("MEDIATOR_GameHallMediator"))
                    {
                        gameStatus.SetFormation = false;
                        gameStatus.IsFormation = false;
                        gameStatus.IsSetFormation = false;
                        gameStatus.IsLearnUp = false;
                        Facade.RemoveMediator(NewFormationMediator.MEDIATOR_NAME);
                        if (myInfo.Level < 7)
                        {
                            gameStatus.TipsType = 2;
                            gameStatus.dialogTips = Common.getLocaleString("cs_GameHallMediator_788_0");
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
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(MysteryShopMediator));
                        }
                    }
                    break;
                // Same exit as above, but to the VIP page with IsVip cleared.
                case "addgold":
                    if (Facade.HasMediator("MEDIATOR_GameHallMediator"))
                    {
                        gameStatus.SetFormation = false;
                        gameStatus.IsFormation = false;
                        gameStatus.IsSetFormation = false;
                        gameStatus.IsLearnUp = false;
                        Facade.RemoveMediator(NewFormationMediator.MEDIATOR_NAME);
                        gameStatus.IsVip = false;
                        SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator));
                    }
                    break;
                case "asoldierButton_0":
                    // Back to the formation tab: the formation panel replaces the one on screen
                    // and tempsoldierid is cleared.
                    isaccompanyAdd = true;
                    gameStatus.IsFormation = true;
                    isFormationView = true;
                    for (int i = 0; i < 4; i++)
                    {
                        tempsoldierid[i] = 0;
                    }
                    selectTab(0);
                    buttontype = 0;
                    tweenoverg.transform.localPosition = Vector3.left * 960;
                    tweenoverg = newFormationg.gameObject;
                    tweenoverg.transform.localPosition = new Vector3(0, 0, -6);
                    break;
                // Combo tab, refused with a tip while changes are unsaved. Otherwise
                // NewBieTaskIndex 4 is sent in (16, 8) while NewbieTask[4] is 0, the fighting
                // soldiers are listed, and the combo view is either created (finishing in
                // OnInitializeViewCompleted) or reused to draw combos for id or the first fighting
                // soldier.
                case "asoldierButton_1":
                    isaccompanyAdd = false;
                    if (isFormationneedSave)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_NewFormationMediator_1792_0");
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
                    else
                    {
                        if (gameStatus.NewbieTask[4] == 0)
                        {
                            gameStatus.NewBieTaskIndex = 4;
                            Assets.valdaren.framework.Net.Message message = new Assets.valdaren.framework.Net.Message(16, 8);
                            message.writeByte(gameStatus.NewBieTaskIndex);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                        }
                        gameStatus.IsFormation = false;
                        isComboMenu = true;
                        selectTab(1);
                        buttontype = 1;
                        // Fills tempsoldierid in dictionary order; it has room for four.
                        int i = 0;
                        foreach (SoldierData item in myInfo.Soldiers.Values)
                        {
                            if (item.isFighting)
                            {
                                tempsoldierid[i] = item.sid;
                                i++;
                            }
                        }
                        if (isFirstMediator)
                        {
                            if (soldierComboView != null)
                            {
                                UnityEngine.Object.Destroy(soldierComboView.gameObject);
                            }
                            // The new view is parented under the screen, wired to this mediator's
                            // event dispatcher and drawn five depth steps above it.
                            soldierComboView = new GameObject().AddComponent<SoldierComboView>();
                            Unity_Ex.GameObjectToParent(soldierComboView.gameObject, newformation.gameObject);
                            soldierComboView.InitializeView(eventDispatcher);
                            soldierComboView.Depth = (this.ViewComponent as ValdarenView).getDepth() + 5;
                        }
                        else
                        {
                            if (soldierAccompanyg != null)
                            {
                                UnityEngine.Object.Destroy(soldierAccompanyg);
                            }
                            ButtonCombo.gameObject.SetActive(true);
                            labTitle1.gameObject.SetActive(false);
                            labTitle0.gameObject.SetActive(true);
                            if (id != 0)
                            {
                                showComboMenu(id);
                            }
                            else
                            {
                                showComboMenu(tempsoldierid[0]);
                            }
                            // Only the first switch away from the formation panel moves panels; a
                            // switch between the two other tabs just redraws.
                            if (isFormationView)
                            {
                                isFormationView = false;
                                SendNotification(NewFormationMediator.SHOW_SOLDIER_COMBO_VIEW);
                            }
                        }
                    }
                    break;
                // Accompany tab: same guard and setup as the combo tab, but the selection is reset
                // to the first fighting soldier and accompany data is requested with (4, 25)
                // instead of drawing combos.
                case "asoldierButton_2":
                    isaccompanyAdd = false;
                    if (isFormationneedSave)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_NewFormationMediator_1792_0");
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
                    else
                    {
                        id = 0;
                        for (int j = 0; j < 4; j++)
                        {
                            tempsoldierid[j] = 0;
                        }
                        gameStatus.IsFormation = false;
                        isComboMenu = false;
                        selectTab(2);
                        buttontype = 2;
                        int i = 0;
                        foreach (SoldierData item in myInfo.Soldiers.Values)
                        {
                            if (item.isFighting)
                            {
                                tempsoldierid[i] = item.sid;
                                i++;
                            }
                        }
                        if (isFirstMediator)
                        {
                            if (soldierComboView != null)
                            {
                                UnityEngine.Object.Destroy(soldierComboView.gameObject);
                            }
                            soldierComboView = new GameObject().AddComponent<SoldierComboView>();
                            Unity_Ex.GameObjectToParent(soldierComboView.gameObject, newformation.gameObject);
                            soldierComboView.InitializeView(eventDispatcher);
                            soldierComboView.Depth = (this.ViewComponent as ValdarenView).getDepth() + 5;
                        }
                        else
                        {
                            ButtonCombo.gameObject.SetActive(false);
                            labTitle1.gameObject.SetActive(true);
                            labTitle0.gameObject.SetActive(false);
                            soldierComboMenug.SetActive(false);
                            Message companionmsg = new Message(4, 25);
                            if (id != 0)
                            {
                                companionmsg.writeInt(id);
                            }
                            else
                            {
                                id = tempsoldierid[0];
                                companionmsg.writeInt(tempsoldierid[0]);
                            }
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = companionmsg;
                            if (isFormationView)
                            {
                                isFormationView = false;
                                SendNotification(NewFormationMediator.SHOW_SOLDIER_COMBO_VIEW);
                            }
                        }
                    }
                    break;
                case "ButtonCombo":
                    SendNotification("CMD_PopupMenuCommand", typeof(ShowComboMediator));
                    break;
                // Opens the formation list. At guide step 28 with level 12 or more the guide
                // advances and this button is disabled; otherwise JumpFormationID tells the list
                // which formation is selected.
                case "FormationIconBut":
                    gameStatus.IsSetFormation = true;
                    if (arrowFsa != null)
                    {
                        UnityEngine.Object.Destroy(arrowFsa.gameObject);
                    }
                    if (ringg != null)
                    {
                        ringtype = 0;
                        UnityEngine.Object.Destroy(ringg);
                    }
                    if (gameStatus.NewbieGuideStep == 28 && myInfo.Level >= 12)
                    {
                        gameStatus.NewbieGuideStep += 1;
                        gameStatus.saveUserProfile();
                        Message message1 = new Message(1, 17);
                        message1.writeByte(gameStatus.NewbieGuideStep);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = message1;
                        sender.GetComponent<BoxCollider>().enabled = false;
                    }
                    else
                    {
                        gameStatus.JumpFormationID = selectedFormationId;
                    }
                    SendNotification("CMD_PopupMenuCommand", typeof(FormationListDialogMediator));
                    break;
                case "LevelUp":
                    gameStatus.JumpFormationID = selectedFormationId;
                    // Below level 26 a formation already at level 5 or more is refused; otherwise
                    // (19, 2) is sent with the 1-based formation id.
                    if (myInfo.Level < 26 && playerFormationInfo[selectedFormationId] >= 5)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_NewFormationMediator_1958_0");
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
                    else
                    {
                        Message message = new Message(19, 2);
                        message.writeByte(curFormationId);
                        UnityEngine.Debug.LogWarning("curformationid=" + curFormationId);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                    }
                    break;
                case "LearnUp":

                    if (arrowFsa != null)
                    {
                        UnityEngine.Object.Destroy(arrowFsa.gameObject);
                    }
                    if (ringg != null)
                    {
                        ringtype = 0;
                        UnityEngine.Object.Destroy(ringg);
                    }
                    // Learning is gated by player level per 1-based formation: 2 needs 12, 3 needs
                    // 20, 4 needs 30, 5 needs 40; other formations have no gate here.
                    if (curFormationId == 2 && myInfo.Level < 12)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_NewFormationMediator_2084_0");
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
                    else if (curFormationId == 3 && myInfo.Level < 20)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_NewFormationMediator_1390_0");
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
                    else if (curFormationId == 4 && myInfo.Level < 30)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_NewFormationMediator_1402_0");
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
                    else if (curFormationId == 5 && myInfo.Level < 40)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_NewFormationMediator_1414_0");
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
                    else
                    {
                        // The button stays disabled until the reply; IsLearnUp makes
                        // processFormation's case 1 keep the current formation and then clears.
                        tempupg = sender;
                        tempupg.GetComponent<BoxCollider>().enabled = false;
                        gameStatus.IsLearnUp = true;
                        gameStatus.JumpFormationID = selectedFormationId;
                        UnityEngine.Debug.Log("gameStatus.NewbieGuideStep =" + gameStatus.NewbieGuideStep);
                        Message message = new Message(19, 2);
                        message.writeByte(curFormationId);
                        UnityEngine.Debug.LogWarning("curformationid=" + curFormationId);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                    }
                    break;
                case "leftbutton":
                    if (selectedFormationId > 0)
                    {
                        // changeFormationID is 0-based, like selectedFormationId. Left gives
                        // selected - 1, and right gives selected + 1, so it moves one formation either
                        // way across ids 0..4 (0-based). CHANGEFORMATION applies it, as from the list.
                        gameStatus.changeFormationID = (byte)(selectedFormationId - 1);
                        SendNotification(CHANGEFORMATION);
                        SendNotification(NEED_TO_SAVE_FORMATION);
                    }
                    break;
                case "rightbutton":
                    if (selectedFormationId < 4)
                    {
                        gameStatus.changeFormationID = (byte)(selectedFormationId + 1);
                        SendNotification(CHANGEFORMATION);
                        SendNotification(NEED_TO_SAVE_FORMATION);
                    }
                    break;
                default:
                    // Empty cell clicked: the placed-soldier cap is 2 below level 6, 3 below level
                    // 10 and 4 from then on; e.g. at level 8 with three placed the tip is shown.
                    // Otherwise the soldier list opens for that cell.
                    if (sender.name.StartsWith("blankbox_"))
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
                        int soldierFightNum = 0;
                        for (int j = 0; j < 9; j++)
                        {
                            if (soldierId[j] != 0)
                            {
                                soldierFightNum++;
                            }
                        }
                        UnityEngine.Debug.LogWarning("soldierFightNum=" + soldierFightNum);
                        if (myInfo.Level < 6 && soldierFightNum >= 2)
                        {
                            gameStatus.TipsType = 2;
                            gameStatus.dialogTips = Common.getLocaleString("cs_NewFormationMediator_1579_0");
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
                        else if (myInfo.Level < 10 && soldierFightNum >= 3)
                        {
                            gameStatus.TipsType = 2;
                            gameStatus.dialogTips = Common.getLocaleString("cs_NewFormationMediator_1591_0");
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
                        else if (soldierFightNum >= 4)
                        {
                            gameStatus.TipsType = 2;
                            gameStatus.dialogTips = Common.getLocaleString("cs_NewFormationMediator_2092_0");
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
                        else
                        {
                            // blankbox_ is nine characters long, so the rest of the name is the
                            // cell number.
                            lastSelectedPositionID = Convert.ToSByte(sender.name.Substring(9));
                            positionIndex = Convert.ToSByte(sender.name.Substring(9));
                            gameStatus.ShowSoldierType = AllSoldierListMediator.SHOW_TYPE.Formation;
                            gameStatus.MouseSoldierID = 0;
                            OpenWindowParmVO dataOpenSoldierList = new OpenWindowParmVO();
                            dataOpenSoldierList.openMode = OpenWindowParmVO.OpenMode.Popup;
                            dataOpenSoldierList.WindowType = typeof(AllSoldierListMediator);
                            // The cell goes to the list as -(cell + 1) for an empty cell and
                            // +(cell + 1) for a filled one; e.g. empty cell 4 sends -5. The +1
                            // keeps cell 0 from becoming 0 and losing its sign. The live soldierId
                            // array goes along.
                            dataOpenSoldierList.Paramers = new object[] { (sbyte)(-(++lastSelectedPositionID)), this.soldierId };
                            SendNotification("CMD_PopupMenuCommand", dataOpenSoldierList);
                        }
                    }
                    else if (sender.name.StartsWith("soldier_"))
                    {
                        // The cell comes from box_N two levels up (box_ is four characters); the
                        // clicked soldier's id becomes MouseSoldierID so initActiveSoldiers can
                        // replace it in place.
                        lastSelectedPositionID = Convert.ToSByte(sender.transform.parent.transform.parent.name.Substring(4));
                        positionIndex = Convert.ToSByte(sender.transform.parent.transform.parent.name.Substring(4));
                        gameStatus.MouseSoldierID = Convert.ToInt32(sender.name.Split('_')[2]);
                        gameStatus.ShowSoldierType = AllSoldierListMediator.SHOW_TYPE.Formation;
                        OpenWindowParmVO dataOpenSoldierList = new OpenWindowParmVO();
                        dataOpenSoldierList.openMode = OpenWindowParmVO.OpenMode.Popup;
                        dataOpenSoldierList.WindowType = typeof(AllSoldierListMediator);
                        dataOpenSoldierList.Paramers = new object[] { ++lastSelectedPositionID, this.soldierId };
                        SendNotification("CMD_PopupMenuCommand", dataOpenSoldierList);
                    }

                    else if (name[0].Equals("soldierCombo"))
                    {
                        // Combo view soldier: the sid is the third name part; its frame is shown
                        // and every other frame hidden, then combos are redrawn or accompany data
                        // requested.
                        id = Convert.ToInt32(name[2]);
                        for (int i = 0; i < 9; i++)
                        {
                            if (soldierPos[i] != null)
                            {
                                if (soldierPos[i].sid == id)
                                {
                                    soldierbg[i].gameObject.SetActive(true);
                                }
                                else
                                {
                                    soldierbg[i].gameObject.SetActive(false);
                                }
                            }
                        }
                        if (isComboMenu)
                        {
                            showComboMenu(id);
                        }
                        else
                        {
                            Assets.valdaren.framework.Net.Message companionmsg = new Assets.valdaren.framework.Net.Message(4, 25);
                            companionmsg.writeInt(id);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = companionmsg;
                        }
                    }
                    else if (name[0].Equals("accompanyBox"))
                    {
                        // Empty accompany slot: the list opens with -(slot + 5), e.g. slot 2 sends
                        // -7.
                        accompanyIndex = Convert.ToInt32(name[1]);
                        gameStatus.ShowSoldierType = AllSoldierListMediator.SHOW_TYPE.Accompany;
                        OpenWindowParmVO dataOpenSoldierList = new OpenWindowParmVO();
                        dataOpenSoldierList.openMode = OpenWindowParmVO.OpenMode.Popup;
                        dataOpenSoldierList.WindowType = typeof(AllSoldierListMediator);
                        dataOpenSoldierList.Paramers = new object[] { (sbyte)(-(accompanyIndex + 5)) };
                        SendNotification("CMD_PopupMenuCommand", dataOpenSoldierList);
                    }
                    else if (name[0].Equals("soldierhead"))
                    {
                        // Filled accompany slot: the shown soldier goes into Combosodlierid and
                        // the list opens with +(slot + 5).
                        if (id != 0)
                        {
                            gameStatus.Combosodlierid = id;
                        }
                        else
                        {
                            gameStatus.Combosodlierid = tempsoldierid[0];
                        }
                        accompanyIndex = Convert.ToInt32(name[1]);
                        gameStatus.ShowSoldierType = AllSoldierListMediator.SHOW_TYPE.Accompany;
                        OpenWindowParmVO dataOpenSoldierList = new OpenWindowParmVO();
                        dataOpenSoldierList.openMode = OpenWindowParmVO.OpenMode.Popup;
                        dataOpenSoldierList.WindowType = typeof(AllSoldierListMediator);
                        dataOpenSoldierList.Paramers = new object[] { (sbyte)(accompanyIndex + 5) };
                        SendNotification("CMD_PopupMenuCommand", dataOpenSoldierList);
                    }
                    else if (name[0].Equals("AccompanyList"))
                    {
                        // Locked accompany row: row 0 only shows a tip with 10 inserted, from
                        // (index + 1) × 10. For other rows the soldier's accompany count decides:
                        // below the row index a tip, otherwise a confirmation quoting
                        // costValue[24][1]. E.g. with accompany 2, row 2 asks to unlock and row 3
                        // shows the tip.
                        int index = int.Parse(name[1]);
                        if (index == 0)
                        {
                            gameStatus.TipsType = 2;
                            gameStatus.dialogTips = Common.getLocaleString("cs_NewFormationMediator_2143_0") + (index + 1) * 10 + Common.getLocaleString("cs_NewFormationMediator_2143_1");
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
                        else
                        {
                            if (id != 0)
                            {
                                openid = id;
                            }
                            else
                            {
                                openid = tempsoldierid[0];
                            }
                            if (myInfo.Soldiers[openid].accompany < index)
                            {
                                gameStatus.TipsType = 2;
                                gameStatus.dialogTips = Common.getLocaleString("cs_NewFormationMediator_2160_0");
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
                            else
                            {
                                SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                           new object[]{OptionDialogMediator.DialogType.YesNo,
                                      this,
                                      Common.getLocaleString("cs_ChurchMediator_710_0"),
                                      Common.getLocaleString("cs_NewFormationMediator_2171_0")+Configration.costValue[24][1]+Common.getLocaleString("cs_NewFormationMediator_2171_1"),
                                      new string[]{"accompanyOpen","cancel"}}));
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// A press builds a drag copy of the pressed soldier; the release hit-tests the soldier's
        /// position against the nine drop areas, updates the cell arrays and moves objects with
        /// EnterBox, or returns the soldier when no area is hit.
        /// </summary>
        public override void OnPress(GameObject sender, bool isDown)
        {
            base.OnPress(sender, isDown);
            // Cleared on every press, so only the click that follows a drop is suppressed.
            this.isOnDrag = false;
            if (sender.name.StartsWith("soldier_"))
            {
                if (isDown)
                {
                    // Source cell from box_N two levels up.
                    temPos = int.Parse(sender.transform.parent.parent.name.Substring(4));
                    parentDragContainerTR = sender.transform.parent;
                    // Finds the pressed soldier's entry by matching the object name
                    // soldier_name_sid.
                    for (int i = 0; i < 9; i++)
                    {
                        NewActiveSoldier s = GetActiveSoldier((byte)(9 - i - 1));
                        if (s != null)
                        {
                            if (sender.name.Equals("soldier_" + (s.name) + "_" + (s.sid)))
                            {
                                if (tempsoldier != null)
                                {
                                    UnityEngine.Object.Destroy(tempsoldier);
                                }
                                tempsoldier = Unity_Ex.CreateGameObject("soldier_" + (s.name) + "_" + (s.sid), sender.transform.parent.gameObject);
                                // The copy sits at z -2 with its own panel so it draws over the
                                // grid.
                                tempsoldier.transform.localPosition = new Vector3(tempsoldier.transform.localPosition.x, tempsoldier.transform.localPosition.y, -2);
                                UIPanel containersoldierg = newFormationView.AddPane(tempsoldier, "Panel", Vector3.zero, Vector3.one, UIDrawCall.Clipping.None, Vector4.zero);
                                newFormationView.AddImage(containersoldierg.gameObject, "bgicon", "soldierAtlas", "soldierbg_" + (myInfo.Soldiers[s.sid].starLV - 1),
                                                          Vector3.zero,
                                                          Vector3.one,
                                                          UISprite.Type.Simple,
                                                          UIWidget.Pivot.Center,
                                                          UISprite.FillDirection.Horizontal);
                                newFormationView.AddImage(containersoldierg.gameObject, "head", "soldierAtlas", "herohead_" + myInfo.Soldiers[s.sid].heroface,
                                  new Vector3(0, -40, 0),
                                  Vector3.one,
                                  UISprite.Type.Simple,
                                  UIWidget.Pivot.Bottom,
                                  UISprite.FillDirection.Horizontal);
                                newFormationView.AddLabel(containersoldierg.gameObject, "name", string.Empty, myInfo.Soldiers[s.sid].name, Configration.soldierNameColor[myInfo.Soldiers[s.sid].starLV - 1],
                                    new Vector3(0, -65, -1),
                                    Vector3.one * 18,
                                    UILabel.Effect.Outline,
                                    UIWidget.Pivot.Center);
                                newFormationView.AddLabel(containersoldierg.gameObject, "level", string.Empty, "Lv " + myInfo.Soldiers[s.sid].level, Configration.soldierNameColor[myInfo.Soldiers[s.sid].starLV - 1],
                                                        new Vector3(-35, -30, -1),
                                                        Vector3.one * 18,
                                                        UILabel.Effect.Outline,
                                                        UIWidget.Pivot.Left);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    bool b = true;
                    // The copy is hidden, not destroyed; the next press destroys it before
                    // building a new one.
                    tempsoldier.SetActive(false);
                    int index = int.Parse(parentDragContainerTR.parent.name.Split('_')[1]);

                    // Read before the soldier is put back, while it still has view coordinates
                    // from OnDrag. A release with no drag leaves it at (0, 0), outside every area
                    // (the right column spans x -115 to -15), so it falls back.
                    Vector2 pos = new Vector2(sender.transform.localPosition.x, sender.transform.localPosition.y);
                    for (int i = 0; i < 9; i++)
                    {
                        // Each area is 100 × 100 around its centre; e.g. cell 4 at (-175, -40)
                        // takes x in (-225, -125) and y in (-90, 10).
                        if (isInMatrix(pos, new Vector4(vecter[i].x - 50, vecter[i].y - 50, 100, 100)))
                        {
                            // Put back first so that EnterBox finds the source box two levels up.
                            sender.transform.parent = parentDragContainerTR;
                            sender.transform.localScale = Vector3.one;
                            // Onto an empty cell the id moves and the source cell empties; onto a
                            // filled cell the two ids swap and soldierpos stays, since both cells
                            // remain filled.
                            if (obj[i].name.StartsWith("blankbox_"))
                            {
                                soldierId[int.Parse(obj[i].name.Substring(9))] = soldierId[temPos];
                                soldierpos[int.Parse(obj[i].name.Substring(9))] = int.Parse(obj[i].name.Substring(9));
                                soldierId[temPos] = 0;
                                soldierpos[temPos] = -1;
                                EnterBox(sender, obj[i].transform.parent.gameObject);
                                sender.transform.localScale = Vector3.one * 0.7f;
                                SendNotification(NewFormationMediator.NEED_TO_SAVE_FORMATION);
                            }
                            else
                            {
                                int index2 = soldierId[int.Parse(obj[i].transform.parent.parent.name.Substring(4))];
                                soldierId[int.Parse(obj[i].transform.parent.parent.name.Substring(4))] = soldierId[temPos];
                                soldierId[temPos] = index2;
                                EnterBox(sender, obj[i].transform.parent.parent.gameObject);
                                sender.transform.localScale = Vector3.one * 0.7f;
                                SendNotification(NewFormationMediator.NEED_TO_SAVE_FORMATION);
                            }
                            // Marks the drop so the click event from this release is ignored.
                            isOnDrag = true;
                            b = false;
                            break;
                        }
                    }
                    // No area hit: the soldier returns to its container at the cell centre at 0.7
                    // scale.
                    if (b)
                    {
                        sender.transform.parent = parentDragContainerTR;
                        sender.transform.localScale = Vector3.one * 0.7f;
                        sender.transform.localPosition = new Vector3(0, 0, -1);
                    }
                }
            }
        }

        /// <summary>
        /// Strict test against a rectangle given as (x, y, width, height); a point on an edge
        /// counts as outside.
        /// </summary>
        private bool isInMatrix(Vector2 _pos, Vector4 _matrix)
        {

            if (_pos.x < _matrix.x + _matrix.z
                && _pos.x > _matrix.x
                && _pos.y < _matrix.y + _matrix.w
                && _pos.y > _matrix.y)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the dragged soldier and its copy to the touch point in view coordinates, under the
        /// view root so they draw over every cell.
        /// </summary>
        public override void OnDrag(GameObject sender, Vector2 delta)
        {
            base.OnDrag(sender, delta);
            if (sender.name.StartsWith("soldier_"))
            {
                Vector2 touchposition = UICamera.lastTouchPosition;
                // Screen pixels are centred and scaled to the standard UI size; e.g. the screen
                // centre maps to (0, 0) and the right edge to STANDARD_WIDTH / 2. The copy sits at
                // z -8 and the soldier at -7.
                Vector3 pos = new Vector3((touchposition.x - Screen.width / 2) * ((float)Configration.STANDARD_WIDTH / (float)Screen.width),
                    (touchposition.y - Screen.height / 2) * ((float)Configration.STANDARD_HEIGHT / (float)Screen.height),
                    -8);
                sender.transform.parent = this.newFormationView.gameObject.transform;
                sender.transform.localPosition = new Vector3(pos.x, pos.y, pos.z + 1);
                tempsoldier.transform.parent = this.newFormationView.gameObject.transform;
                tempsoldier.transform.localPosition = pos;
                delta = new Vector2(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y);
            }
        }
    }
}
