/*
 * Runs a crafting dialog with three tabs: two recipe lists built from Configration.produceConfig
 * and a soldier list built from the equipment XML. Once the view has loaded, initUI builds the
 * tabs, fills the recipe arrays and draws one list into a grid of ten cells per page. Clicks on
 * cells update a shared selection (composeid, composeInfoid, soldierId, soldierinfoId, Comptemp)
 * and rebuild the material panel through showComposeInfo or showSoldierInfo. Requests go out as
 * Message objects through the socket proxy, and replies come back as notifications that
 * processItem and processTask read from one shared DataInputStream. Swipes page the grid with a
 * tween that blocks presses until it finishes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.Net;
using PureMVC.Interfaces;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.View;
using Assets.valdaren.Spartacus.View.Component;

namespace Assets.valdaren.Spartacus.View
{
    /// <summary>
    /// Mediator for the crafting view. Most of its fields are shared state: the list builders, the
    /// material panel builders, the click handlers and the reply handlers each read values that
    /// another method wrote earlier, so the order of calls matters.
    /// </summary>
    class ComposeMediator : ValdarenMediator
    {

        public const string MEDIATOR_NAME = "MEDIATOR_ComposeMediator";
        public const string CREATE_EQUIPMENT = "CREATE_EQUIPMENT";
        /// <summary>
        /// Sent after a successful compound reply. HandleNotification answers it by redrawing the
        /// material panel for the current composeid and composeInfoid, so the held counts shown
        /// match the new inventory.
        /// </summary>
        public const string CHANGE_COMPOSEMEDIATOR = "CHANGE_COMPOSEMEDIATOR";

        /// <summary>
        /// Cached in OnRegister from the game status proxy. It carries guide steps, jump and search
        /// state, tip types and the IsJumpCompose flag that initUI consumes.
        /// </summary>
        private GameStatusVO gameStatus;
        /// <summary>
        /// Cached in OnRegister from the player info proxy. Money, gold, level and the Equipments
        /// collection are read from it each time a list or panel is built.
        /// </summary>
        private MyInfoVo myInfo;
        private ComposeView composeView;
        /// <summary>
        /// Grid for the current tab's cells. showChildren creates a fresh one, a tab click destroys
        /// the old one first, and DragMove slides this grid to change pages.
        /// </summary>
        private FGrid composeGrid;
        /// <summary>
        /// ComposeDialogg is the parent for tabs, BGBOX and the material panel. composeListg is the
        /// parent of the grid. itemMaterailg is the current material panel, destroyed and rebuilt
        /// on every selection. tempCompoundg is the compound button while a compound request is
        /// pending.
        /// </summary>
        private GameObject ComposeDialogg, composeListg, itemMaterailg, tempCompoundg;
        /// <summary>
        /// Mouse position recorded at the first drag event of a gesture; onBoxDragMove compares it
        /// with dragMoveV2 to choose the swipe direction.
        /// </summary>
        private Vector2 dragMoveV1;
        /// <summary>
        /// Mouse position when the press is released, filled in by onBoxDragMove.
        /// </summary>
        private Vector2 dragMoveV2;

        private UILabel labMoney, labGold, labSoul;
        private UILabel composeNumLabel, coinNumLabel;
        private UILabel pagelabel;
        private UISprite leftarrowUI;
        private UISprite rightarrowUI;

        private UIImageButton supplementButton, allbutTab, CompoundButton;
        /// <summary>
        /// Tab buttons, indexed 0 to 2; each is named "butTab_" plus its index, and OnClick parses
        /// that index back out of the name.
        /// </summary>
        private UIImageButton[] butTab = new UIImageButton[3];

        /// <summary>
        /// Direction of the page slide in progress; OnObjectTweenOver resets it to NONE when the
        /// grid tween ends.
        /// </summary>
        private DragVO.DragDirection dragDirection;
        /// <summary>
        /// Entry counts for the two recipe lists: [0] for the first tab and [1] for the second.
        /// After getComposeList each value equals the number of slots actually filled, and
        /// showChildren uses it as the cell count.
        /// </summary>
        private short[] composenum = new short[2];

        /// <summary>
        /// Recipe keys from produceConfig: [0] holds entries whose type field is 1, [1] holds
        /// entries whose type field is 3.
        /// </summary>
        private short[][] allComposeList;
        /// <summary>
        /// Built by getSoldierList from the same XML nodes: [0] holds equipment ids, used as the
        /// soldier tab's cell ids, and [1] holds each node's extendvalue0, used to find the hero
        /// entry for that soldier.
        /// </summary>
        private short[][] allSoldier;
        /// <summary>
        /// Packagesize attribute per soldier, index-aligned with allSoldier; a soldier cell gets
        /// the completed mark when the held count reaches it.
        /// </summary>
        private short[] packageSizeSoldier;
        /// <summary>
        /// Per soldier, index-aligned with allSoldier: [0] holds the name shown under the cell and
        /// [1] holds the info attribute.
        /// </summary>
        private string[][] soldierinfo;

        /// <summary>
        /// Offset table indexed by jumpTempID - 1; processTask subtracts the chosen entry from
        /// sendJumpID to get searchlevelID.
        /// </summary>
        private short[] jumpID = { 1, 13, 28, 44, 60, 83, 108, 133, 157, 183, 210, 237 };

        /// <summary>
        /// Shortfall of the first material for the shown recipe. It is reset to 0 at the start of
        /// showComposeInfo, and the second material's button state checks whether it is above 0.
        /// </summary>
        private int supplementCount_1 = 0;
        /// <summary>
        /// Shortfall of the second material, reset to 0 at the start of showComposeInfo.
        /// </summary>
        private int supplementCount_2 = 0;
        /// <summary>
        /// Coin cost of one craft of the shown recipe, taken from produceConfig index 3; the label
        /// shows it multiplied by composeCreatNum.
        /// </summary>
        private int composeCreatMoney = 0;
        /// <summary>
        /// Number of crafts to request, kept between 1 and 99 by the add and remove buttons and
        /// reset to 1 whenever a panel is rebuilt.
        /// </summary>
        private byte composeCreatNum = 1;
        /// <summary>
        /// Despite the names, showComposeInfo puts the first material's required amount per craft
        /// in nowmaterialconut and the held count in maxmaterialconut; butAdd and maxComposeButton
        /// divide held by required to get the craftable count.
        /// </summary>
        private int nowmaterialconut, maxmaterialconut;

        /// <summary>
        /// Produce key of the selected recipe. It is sent with compound and supplement requests,
        /// and a list cell click replaces it with the matching produceConfig key.
        /// </summary>
        private int composeid = 0;

        private int jumpWorldID = 0;
        /// <summary>
        /// Map index read from the exploration XML for the clicked drop place; processTask uses it
        /// both as the search map and as the jumpID index.
        /// </summary>
        private int jumpTempID = 0;
        /// <summary>
        /// Place id parsed from a "materialJump_" cell name and sent with the jump request.
        /// </summary>
        private int sendJumpID = 0;
        /// <summary>
        /// Drop place ids for the first and second material, in XML order, rebuilt by each
        /// showComposeInfo call.
        /// </summary>
        private int[] tempJumpID_1, tempJumpID_2, tempJumpID_3;
        /// <summary>
        /// Info id paired with composeid; it is sent as a byte in supplement requests and stored in
        /// gameStatus.itemInfoID.
        /// </summary>
        private short composeInfoid = 0;

        private short sendSupplementID, sendSupplementNum;

        /// <summary>
        /// Recipe ids that currently carry the completed mark. showChildren adds ids whose first
        /// material is held in full, showComposeInfo removes an id when that material runs short,
        /// and a successful supplement adds composeid again; nothing here clears the list between
        /// tab visits.
        /// </summary>
        private List<int> Composelist = new List<int>();

        /// <summary>
        /// Current page, 1-based, changed only by a successful swipe.
        /// </summary>
        private byte nowpage;
        /// <summary>
        /// Page count computed by showChildren as the cell count divided by ten, rounded up.
        /// </summary>
        private byte maxpage;
        private byte jumpSearchlevelID;

        /// <summary>
        /// Cell currently selected in the grid; the completed mark is added to it or removed from
        /// it when the panel or a supplement reply changes the state.
        /// </summary>
        private GameObject Comptemp = new GameObject();
        /// <summary>
        /// Active tab: 0 and 1 for the recipe lists, 2 for soldiers. Compound, supplement and panel
        /// code branch on it.
        /// </summary>
        private byte composeType;
        /// <summary>
        /// True while a page-slide tween runs; OnPress ignores input until OnObjectTweenOver clears
        /// it.
        /// </summary>
        private bool isOnDrag = false;
        /// <summary>
        /// Set when a drag gesture has started, so the release in onBoxDragMove measures the swipe;
        /// cleared after that measurement.
        /// </summary>
        private bool isDragMove = false;
        /// <summary>
        /// Blocks OnDrag from recording a new start point until onBoxDragMove resets it on release.
        /// </summary>
        private bool isDrag = false;
        /// <summary>
        /// Counts drag events in the current gesture; only the first one (count 0) records the
        /// start position.
        /// </summary>
        private int dragCount = 0;
        /// <summary>
        /// Text returned by the supplement query. The confirmation dialog shows it, and the
        /// analytics step in processItem parses the amount out of it.
        /// </summary>
        private string supplementgold = string.Empty;
        /// <summary>
        /// Guide arrow animation; the compound button destroys its object when it exists.
        /// </summary>
        private FSpriteAnimation arrowFsa = null;

        /// <summary>
        /// Pulsing ring; OnObjectTweenOver keeps restarting its tween while ringtype is 1 or 2.
        /// </summary>
        GameObject ringg;
        /// <summary>
        /// Ring tween phase: 1 and 2 alternate between grow and shrink, and 0 stops the loop.
        /// </summary>
        private byte ringtype;
        /// <summary>
        /// First blueprint cell, other than the first cell, whose key is 179; BlueprintList stores
        /// it once per build.
        /// </summary>
        private GameObject tempComposeg;
        /// <summary>
        /// Icon id of the shown recipe's first material; the "noJump" click chooses between tip
        /// types 8 and 7 by it.
        /// </summary>
        private int bluejumpid;

        /// <summary>
        /// Held/required label of the soldier panel, turned red when the held count is short.
        /// </summary>
        private UILabel soldierlab;
        /// <summary>
        /// Packagesize of the soldier shown in the panel; the compound branch compares the held
        /// count with it.
        /// </summary>
        private int cursoldiermaxnum;
        /// <summary>
        /// Reader reused for every server reply; each handler resets its buffer and position before
        /// reading.
        /// </summary>
        private DataInputStream dis = new DataInputStream();
        /// <summary>
        /// Cell that has the highlighted style. The next selection restores it to the plain box at
        /// 66 by 66 before styling the new one.
        /// </summary>
        private GameObject tempSender;
        /// <summary>
        /// Set once any compound is attempted; closing the dialog then sends Message(20, 1).
        /// </summary>
        private bool haveCompounded = false;

        /// <summary>
        /// Config id parsed from the clicked soldier cell's name, in decimal.
        /// </summary>
        short soldierId = 0;
        /// <summary>
        /// Equipment instance id parsed in hex from the soldier cell's name; 0 means the player
        /// holds none of that soldier.
        /// </summary>
        int soldierinfoId = 0;

        /// <summary>
        /// Builds a new GameObject named "ComposeView" with a ComposeView component and hands it to
        /// the base mediator as the view component.
        /// </summary>
        public ComposeMediator()
            : base(MEDIATOR_NAME, new GameObject("ComposeView").AddComponent<ComposeView>(), false)
        {

        }

        /// <summary>
        /// Names of the notifications this mediator receives. HandleNotification acts on the info
        /// change, the two message headers and CHANGE_COMPOSEMEDIATOR.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<string> notifications = new List<string>();
            notifications.Add(CREATE_EQUIPMENT);
            notifications.Add("NOTIFICATION_MYINFO_CHANGED");
            notifications.Add(MSG_Define.MSG_HEADER_NAME[2]);
            notifications.Add(MSG_Define.MSG_HEADER_NAME[16]);
            notifications.Add("NOTIFICATION_GUIDE_CHANGED");
            notifications.Add("NOTIFICATION_CHANGE_SMITH");
            notifications.Add(CHANGE_COMPOSEMEDIATOR);
            return notifications;
        }

        /// <summary>
        /// Shows the loading overlay before registering and then caches the two proxy values.
        /// initUI and every handler read myInfo and gameStatus, so both proxies must already be
        /// registered; OnInitializeViewCompleted hides the overlay again.
        /// </summary>
        public override void OnRegister()
        {
            SendNotification("MEDIATOR_NAME_SHOW_LOADING");
            base.OnRegister();
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
        }

        public override void OnRemove()
        {
            base.OnRemove();
        }

        /// <summary>
        /// Runs once the view is ready: it looks up the widgets by name and then builds the UI. The
        /// widget fields must be set before initUI runs, because the list and panel builders write
        /// to them.
        /// </summary>
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
            composeView = this.ViewComponent as ComposeView;
            ComposeDialogg = composeView.getPane("ComposeDialog").gameObject;
            composeListg = composeView.getPane("composeList").gameObject;

            supplementButton = composeView.getImageButton("supplementButton");
            CompoundButton = composeView.getImageButton("CompoundButton");

            composeNumLabel = composeView.getLabel("composeNumLabel");

            labMoney = composeView.getLabel("labMoney");
            labGold = composeView.getLabel("labGold");
            // Sent only after labMoney and labGold are assigned, because HandleNotification writes
            // the current money and gold into those two labels when this arrives.
            SendNotification("NOTIFICATION_MYINFO_CHANGED");

            pagelabel = composeView.getLabel("pagelabel");
            leftarrowUI = composeView.getImage("leftarrow");
            rightarrowUI = composeView.getImage("rightarrow");
            coinNumLabel = composeView.getLabel("coinNumLabel");
            // The background collider is added before initUI creates the grid, so swipes that land
            // between cells still reach the drag handlers.
            showBGBOX();

            initUI();

            SendNotification("MEDIATOR_NAME_HIDE_LOADING");
        }

        /// <summary>
        /// Adds an invisible 580 by 195 box collider over the list area. Its moveType is 2 and its
        /// name is "BGBOX", the two values that OnPress and onBoxDragMove check, so a swipe on
        /// empty space still turns pages. The EventHandler passes its events to this mediator's
        /// eventDispatcher.
        /// </summary>
        private void showBGBOX()
        {
            GameObject btnGO = new GameObject("BGBOX");
            btnGO.transform.parent = ComposeDialogg.transform;
            btnGO.layer = ComposeDialogg.layer;
            btnGO.transform.localPosition = new Vector3(95, 75, 0);
            btnGO.transform.localScale = Vector3.one;
            btnGO.AddComponent<BoxCollider>().size = new Vector3(580, 195, composeView.getBoxColliderZValue());
            btnGO.AddComponent<MyButtonSet>().moveType = 2;
            btnGO.AddComponent<Assets.valdaren.framework.impl.EventHandler>().EventDispatcher = eventDispatcher;
        }

        /// <summary>
        /// Builds the header and the three tabs, fills the recipe and soldier data and opens one
        /// tab. getComposeList has to run before showChildren because it fills composenum and
        /// allComposeList; getSoldierList has to run before the soldier tab can be clicked.
        /// </summary>
        private void initUI()
        {
            string labelname = Common.getLocaleString("cs_ComposeMediator_109_0");
            allbutTab = composeView.AddColorButton(ComposeDialogg, "allbutTab", "newgeneralAtlas", labelname,
                Color.white, "voltagepressbutton", "voltagepressbutton", "voltagepressbutton", "voltagepressbutton", new Vector3(-310, 207, -5), new Vector3(100, 35, 1), new Vector3(0f, -5, -5), Vector3.one * 18);
            // The "all" header button has its collider switched off, so it shows a label and takes
            // no clicks.
            Collider coll = allbutTab.GetComponent<BoxCollider>();
            coll.enabled = false;
            string[] butTabName = { Common.getLocaleString("cs_ComposeMediator_112_0"), Common.getLocaleString("cs_ComposeMediator_112_1"),
                                     Common.getLocaleString("cs_ComposeMediator_112_2") };
            // Tab 0 starts with the pressed sprite and the others with the plain one; selectTab
            // then restyles all three and switches their colliders.
            for (int i = 0; i < butTabName.Length; i++)
            {
                if (i == 0)
                {
                    butTab[i] = composeView.AddColorButton(ComposeDialogg, "butTab_" + i, "newgeneralAtlas", butTabName[i],
                        Color.white, "voltagerectpress", "voltagerectpress", "voltagerectpress", "voltagerectpress", new Vector3(-292, 140 - i * 50, -5), new Vector3(160, 40, 1), new Vector3(0f, -2, -5), Vector3.one * 18);
                }
                else
                {
                    butTab[i] = composeView.AddColorButton(ComposeDialogg, "butTab_" + i, "newgeneralAtlas", butTabName[i],
                       Color.white, "voltagerect", "voltagerect", "voltagerect", "voltagerect", new Vector3(-292, 140 - i * 50, -5), new Vector3(160, 40, 1), new Vector3(0f, -2, -5), Vector3.one * 18);
                }
           
                 
            }
            // A jump into crafting opens the blueprint tab. The flag is cleared at once, so the
            // next time the dialog opens it starts on the first tab unless another jump sets it
            // again.
            if (gameStatus.IsJumpCompose)
            {
                gameStatus.IsJumpCompose = false;
                selectTab(1);
                getComposeList();
                // composeType is set before showComposeInfo so the blueprint branch at the end of
                // that method hides the supplement button.
                composeType = 1;
                showChildren((short)composenum[1], allComposeList[1], 1);
                // The blueprint tab always opens on produce key 175 with info id 431, the same
                // pair a tab 1 click uses.
                showComposeInfo(175, 431);
            }
            else
            {
                // Default path: tab 0, and ChildrenList sets composeid and composeInfoid from its
                // first cell, so showComposeInfo then shows that recipe.
                selectTab(0);
                getComposeList();
                showChildren((short)composenum[0], allComposeList[0], 0);
                showComposeInfo((short)composeid, composeInfoid);
            }
            getSoldierList();
            // At guide step 26, with the player at level 10 or above, the dialog opens the guide
            // popup and sends SHOW_BOX and NOTIFICATION_GUIDE_RETURN.
            if (gameStatus.NewbieGuideStep == 26 && myInfo.Level >= 10)
            {
                SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
                SendNotification("SHOW_BOX");
                SendNotification("NOTIFICATION_GUIDE_RETURN");
            }
        }

        //创建出所有配方列表
        private void getComposeList()
        {
            // Two passes over produceConfig: the first counts entries of type 1 and type 3 to size
            // the arrays, and the second fills them.
            allComposeList = new short[2][];

            foreach (KeyValuePair<short, int[]> item in Configration.produceConfig)
            {
                int[] values = item.Value;
                if (values[0] == 1)
                {
                    composenum[0]++;
                }
                else if (values[0] == 3)
                {
                    composenum[1]++;
                }
            }
            for (int i = 0; i < 2; i++)
            {
                allComposeList[i] = new short[composenum[i]];
            }
            // The counters are reset to zero so the second pass can use them as write positions;
            // when it ends each one equals the number of keys written.
            for (int i = 0; i < composenum.Length; i++)
            {
                composenum[i] = 0;
            }

            foreach (KeyValuePair<short, int[]> item in Configration.produceConfig)
            {
                int[] values = item.Value;
                if (values[0] == 1)
                {
                    // Key 0 is counted in the first pass but not written in the second. For type 1
                    // keys {0, 5, 9} the array has length 3, only 5 and 9 are written, and
                    // composenum[0] ends at 2, so the list shows two cells.
                    if (item.Key != 0)
                    {
                        allComposeList[0][composenum[0]] = item.Key;
                        composenum[0]++;
                    }
                }
                else if (values[0] == 3)
                {
                    if (item.Key != 0)
                    {
                        allComposeList[1][composenum[1]] = item.Key;
                        composenum[1]++;
                    }
                }
            }
        }

        /// <summary>
        /// Reads every Equipment node with type 18 and extendvalue1 equal to 1 into parallel arrays
        /// indexed the same way. short.Parse throws a FormatException when an id, extendvalue0 or
        /// packagesize attribute is missing or not numeric, since GetAttribute returns an empty
        /// string for a missing attribute.
        /// </summary>
        private void getSoldierList()
        {
            allSoldier = new short[2][];
            soldierinfo = new string[2][];
            XmlNodeList materialConfig = Configration.EquipmentXmlConfig.SelectNodes("Equipment[@type=18 and(@extendvalue1=1)]");
            allSoldier[0] = new short[materialConfig.Count];
            packageSizeSoldier = new short[materialConfig.Count];
            soldierinfo[0] = new string[materialConfig.Count];
            allSoldier[1] = new short[materialConfig.Count];
            soldierinfo[1] = new string[materialConfig.Count];
            for (int i = 0; i < materialConfig.Count; i++)
            {
                XmlElement materialels = (XmlElement)materialConfig[i];
                allSoldier[0][i] = short.Parse(materialels.GetAttribute("id"));
                allSoldier[1][i] = short.Parse(materialels.GetAttribute("extendvalue0"));
                soldierinfo[0][i] = materialels.GetAttribute("name");
                soldierinfo[1][i] = materialels.GetAttribute("info");
                packageSizeSoldier[i] = short.Parse(materialels.GetAttribute("packagesize"));
            }
        }

        /// <summary>
        /// Resets paging, builds a new grid and hands the cells to the builder for the tab type.
        /// Pages hold ten cells: 23 cells gives 23 / 10 + 1 = 3 pages, 20 gives exactly 2, and 0
        /// gives 0, which takes the single-page branch and shows "1 / 0".
        /// </summary>
        public void showChildren(int num, short[] temps, byte type)
        {
            pagelabel.gameObject.SetActive(true);
            leftarrowUI.gameObject.SetActive(true);
            rightarrowUI.gameObject.SetActive(true);
            maxpage = 0;
            if (num % 10 == 0)
            {
                maxpage = (byte)(num / 10);
            }
            else
            {
                maxpage = (byte)((num / 10) + 1);
            }

            // One page disables both arrows; otherwise only the right arrow is active because the
            // view starts on page 1.
            if (maxpage <= 1)
            {
                nowpage = 1;
                pagelabel.text = nowpage + " / " + maxpage;
                leftarrowUI.spriteName = "unleftarrow";
                rightarrowUI.spriteName = "unrightarrow";
            }
            else
            {
                nowpage = 1;
                pagelabel.text = nowpage + " / " + maxpage;
                leftarrowUI.spriteName = "unleftarrow";
                rightarrowUI.spriteName = "rightarrow";
            }

            // A new grid with 70 by 70 cells, five per row and ten per page. The caller destroys
            // the previous grid, since this method does not.
            composeGrid = composeView.AddFGrid(composeListg, "allbaggrid", 114, 100, 70, 70, 5, FGrid.Arrange.Horizontal);
            composeGrid.repositiontype = 1;
            composeGrid.pagenum = 10;
            composeGrid.repv = new Vector3(-230, 60, 0);
            // For recipe tabs, marks each recipe whose first material (produceConfig index 4) is
            // held with a count at least the required amount (index 5). One matching equipment is
            // enough, so the loop breaks at the first hit.
            if (type != 2)
            {
                for (int i = 0; i < num; i++)
                {
                    foreach (Equipment eq in myInfo.Equipments.Values)
                    {
                        if (eq.configId == Configration.produceConfig[temps[i]][4] && eq.count >= Configration.produceConfig[temps[i]][5])
                        {
                            Composelist.Add(temps[i]);
                            break;
                        }
                    }
                }
            }
            if (type == 0)
            {
                ChildrenList(composeGrid, num, temps);
            }
            else if (type == 1)
            {
                BlueprintList(composeGrid, num, temps);
            }
            else if (type == 2)
            {
                soldierList(composeGrid, num, temps);
            }
        }

        /// <summary>
        /// Draws one cell per soldier id. Each cell is named "SoldierList_&lt;configId&gt;_0", or
        /// "SoldierList_&lt;configId&gt;_&lt;instance id in 10-digit hex&gt;" when the player holds
        /// one. For config 501 held as instance 26 the name is "SoldierList_501_000000001a", and a
        /// click parses 501 and 26 back out.
        /// </summary>
        public void soldierList(FGrid gird, int num, short[] temps)
        {

            for (int i = 0; i < num; i++)
            {
                GameObject boxbgg = composeView.AddSprite(gird.gameObject, "SoldierList_" + temps[i] + "_" + 0, Vector3.zero, Vector3.one);
                foreach (Equipment eq in myInfo.Equipments.Values)
                {
                    if (eq.configId == temps[i])
                    {
                        boxbgg.name = "SoldierList_" + temps[i] + "_" + eq.id.ToString("x10");      //之后根据id创建的兵团
                        break;
                    }
                }
                boxbgg.AddComponent<UIButtonScale>();
                boxbgg.AddComponent<MyButtonSet>().moveType = 2;
                composeView.AddBoxCollider(boxbgg, new Vector3(0, 0, -1), new Vector3(70, 70, composeView.getBoxColliderZValue()));
                composeView.AddImage(boxbgg, "box", "newgeneralAtlas", "box", Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

                GameObject soldieritem = composeView.AddSprite(boxbgg, "herohead", Vector3.zero, Vector3.one * 0.6f);
                // The hero entry is found through allSoldier[1][i], so temps has to be
                // allSoldier[0] for the indexes to line up; the showChildren call for tab 2 passes
                // exactly that array.
                XmlNodeList soldierinfo = Configration.configXML.SelectNodes("Heros/Hero[@id=" + this.allSoldier[1][i] + "]");
                for (int j = 0; j < soldierinfo.Count; j++)
                {
                    XmlElement soldierels = (XmlElement)soldierinfo[j];
                    composeView.AddImage(soldieritem, "itembg_" + temps[i], "soldierAtlas", "herohead_" + soldierels.GetAttribute("icon"), new Vector3(0, -50, -1), Vector3.one, UISprite.Type.Sliced, UIWidget.Pivot.Bottom, UISprite.FillDirection.Horizontal);
                    composeView.AddImage(boxbgg, "equipimg", "soldierAtlas", "patchicon", new Vector3(-20, 20, boxbgg.transform.position.z - 5), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    composeView.AddLabel(boxbgg, "equipLabel", string.Empty, this.soldierinfo[0][i], Color.white, new Vector3(0, -50, 0), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                    Debug.LogWarning("ddddddddddddddfffffffsssssssssssss  " + myInfo.countEquipmentById(allSoldier[0][i]) + "  " + packageSizeSoldier[i]);
                }
                // Adds the completed mark when the held count of this soldier reaches its
                // packagesize.
                if (myInfo.countEquipmentById(allSoldier[0][i]) >= packageSizeSoldier[i])
                {
                    composeView.AddImage(boxbgg, "missontComp", "hallbuttonAtlas", "missontips", new Vector3(26, 25, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                }
                // The first cell becomes the selection: the previous highlighted cell goes back to
                // the plain 66 by 66 box with a white label, and this cell gets the pressed sprite
                // at 80 by 80 with a yellow label and becomes Comptemp.
                if (i == 0)
                {
                    if (tempSender != null)
                    {
                        tempSender.GetComponentInChildren<UILabel>().color = Color.white;
                        tempSender.GetComponentInChildren<UISprite>().spriteName = "box";
                        NGUIFix26To35.SetSize(tempSender.GetComponentInChildren<UISprite>(), new Vector3(66, 66, 1));
                    }
                    tempSender = boxbgg;
                    boxbgg.GetComponentInChildren<UILabel>().color = Color.yellow;
                    boxbgg.GetComponentInChildren<UISprite>().spriteName = "voltagerectpress";
                    NGUIFix26To35.SetSize(boxbgg.GetComponentInChildren<UISprite>(), new Vector3(80, 80, 1));
                    Comptemp = boxbgg;
                }
            }
            // Sort lays the cells out once all of them have been added.
            gird.Sort();
        }
        /// <summary>
        /// Draws one blueprint cell per key, named "composeList_" plus the key as four hex digits.
        /// A click parses that name in OnClick. Icon, job and star images come from
        /// equipmentblueprint for the entry's info id.
        /// </summary>
        public void BlueprintList(FGrid gird, int num, short[] temps)
        {
            byte num1 = 0;
            for (int i = 0; i < num; i++)
            {

                GameObject boxbgg = composeView.AddSprite(gird.gameObject, "composeList_" + temps[i].ToString("x4"), Vector3.zero, Vector3.one);
                boxbgg.AddComponent<UIButtonScale>();
                boxbgg.AddComponent<MyButtonSet>().moveType = 2;
                composeView.AddBoxCollider(boxbgg, new Vector3(0, 0, -1), new Vector3(70, 70, composeView.getBoxColliderZValue()));
                composeView.AddImage(boxbgg, "box", "newgeneralAtlas", "box", Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

                // Only the first item (i == 0) sets composeid and composeInfoid when its key
                // matches. Later items read their own ids and leave that selection as it is.
                foreach (KeyValuePair<short, int[]> item in Configration.blueprintListConfig)
                {
                    int[] values = item.Value;
                    if (i == 0)
                    {
                        if (item.Key == temps[i])
                        {
                            composeid = item.Key;
                            composeInfoid = (short)values[1];
                            UISprite bgsred = composeView.AddImage(boxbgg, "itembg_" + temps[i].ToString("x4"), "materialAtlas", "equip_" + Configration.equipmentblueprint[composeInfoid][2], new Vector3(0, 0, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                            if (Configration.equipmentblueprint[composeInfoid][0] > 0)
                            {
                                composeView.AddImage(boxbgg, "jobimg", "materialAtlas", "blueprintjob_" + Configration.equipmentblueprint[composeInfoid][0], new Vector3(0, 0, boxbgg.transform.position.z - 5), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                            }
                            // Star values 1 to 4 draw the star at the left of the icon, anchored
                            // from its left edge; any other value, such as 0 or 5, draws it at the
                            // right with a right pivot, anchored from the right edge.
                            if (Configration.equipmentblueprint[composeInfoid][1] > 0 && Configration.equipmentblueprint[composeInfoid][1] < 5)
                            {
                                UISprite uis = composeView.AddImage(boxbgg, "starimg", "materialAtlas", "blueprintstar_" + Configration.equipmentblueprint[composeInfoid][1], new Vector3(-30, 1, boxbgg.transform.position.z - 5), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal);
                                Configration.setAnchor(uis, bgsred, 0, uis.width, 3, 3 + uis.height, 0, 0, 0, 0);
                            }
                            else
                            {
                                UISprite uis = composeView.AddImage(boxbgg, "starimg", "materialAtlas", "blueprintstar_" + Configration.equipmentblueprint[composeInfoid][1], new Vector3(29, 1, boxbgg.transform.position.z - 5), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right, UISprite.FillDirection.Horizontal);
                                Configration.setAnchor(uis, bgsred, -uis.width, 0, 3, 3 + uis.height, 1, 1, 0, 0);
                            }
                            composeView.AddLabel(boxbgg, "equipLabel", string.Empty, Configration.allequipmentName[(short)values[1]], Color.white, new Vector3(0, -50, 0), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                        }
                    }
                    else
                    {
                        short blueprintId = item.Key;
                        short blueprintInfoId = (short)values[1];
                        if (item.Key == temps[i])
                        {
                            // num1 makes sure only the first matching key-179 cell past the first
                            // is stored in tempComposeg.
                            if (blueprintId == 179 && num1 == 0)
                            {
                                num1 = 1;
                                tempComposeg = boxbgg;
                            }
                            UISprite bgsred = composeView.AddImage(boxbgg, "itembg_" + temps[i].ToString("x4"), "materialAtlas", "equip_" + Configration.equipmentblueprint[blueprintInfoId][2], new Vector3(0, 0, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                            if (Configration.equipmentblueprint[blueprintInfoId][0] > 0)
                            {
                                composeView.AddImage(boxbgg, "jobimg", "materialAtlas", "blueprintjob_" + Configration.equipmentblueprint[blueprintInfoId][0], new Vector3(0, 0, boxbgg.transform.position.z - 5), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                            }
                            if (Configration.equipmentblueprint[blueprintInfoId][1] > 0 && Configration.equipmentblueprint[blueprintInfoId][1] < 5)
                            {
                                UISprite uis = composeView.AddImage(boxbgg, "starimg", "materialAtlas", "blueprintstar_" + Configration.equipmentblueprint[blueprintInfoId][1], new Vector3(-30, 1, boxbgg.transform.position.z - 5), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal);
                                Configration.setAnchor(uis, bgsred, 0, uis.width, 3, 3 + uis.height, 0, 0, 0, 0);
                            }
                            else
                            {
                                UISprite uis = composeView.AddImage(boxbgg, "starimg", "materialAtlas", "blueprintstar_" + Configration.equipmentblueprint[blueprintInfoId][1], new Vector3(29, 1, boxbgg.transform.position.z - 5), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right, UISprite.FillDirection.Horizontal);
                                Configration.setAnchor(uis, bgsred, -uis.width, 0, 3, 3 + uis.height, 1, 1, 0, 0);
                            }

                            composeView.AddLabel(boxbgg, "equipLabel", string.Empty, Configration.allequipmentName[(short)values[1]], Color.white, new Vector3(0, -50, 0), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                        }
                    }
                }
                // Adds the completed mark once for each time the key appears in Composelist.
                foreach (int number in Composelist)
                {
                    if (number == temps[i])
                    {
                        composeView.AddImage(boxbgg, "missontComp", "hallbuttonAtlas", "missontips", new Vector3(26, 25, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    }
                }
                if (i == 0)
                {
                    if (tempSender != null)
                    {
                        tempSender.GetComponentInChildren<UILabel>().color = Color.white;
                        tempSender.GetComponentInChildren<UISprite>().spriteName = "box";
                        NGUIFix26To35.SetSize(tempSender.GetComponentInChildren<UISprite>(), new Vector3(66, 66, 1));
                    }
                    tempSender = boxbgg;
                    boxbgg.GetComponentInChildren<UILabel>().color = Color.yellow;
                    boxbgg.GetComponentInChildren<UISprite>().spriteName = "voltagerectpress";
                    NGUIFix26To35.SetSize(boxbgg.GetComponentInChildren<UISprite>(), new Vector3(80, 80, 1));
                    Comptemp = boxbgg;
                }
            }
            gird.Sort();
        }
        /// <summary>
        /// Draws one recipe cell per key from the type 1 entries. The icon and the label both come
        /// from the entry's info id (values[1]). The first cell also sets composeid and
        /// composeInfoid, which initUI and tab 0 clicks then pass to showComposeInfo.
        /// </summary>
        public void ChildrenList(FGrid gird, int num, short[] temps)
        {
            for (int i = 0; i < num; i++)
            {

                GameObject boxbgg = composeView.AddSprite(gird.gameObject, "composeList_" + temps[i].ToString("x4"), Vector3.zero, Vector3.one);
                boxbgg.AddComponent<UIButtonScale>();
                boxbgg.AddComponent<MyButtonSet>().moveType = 2;
                composeView.AddBoxCollider(boxbgg, new Vector3(0, 0, -1), new Vector3(70, 70, composeView.getBoxColliderZValue()));
                composeView.AddImage(boxbgg, "box", "newgeneralAtlas", "box", Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

                foreach (KeyValuePair<short, int[]> item in Configration.produceConfig)
                {
                    int[] values = item.Value;
                    // Entries of other types are skipped. Each cell still scans the whole of
                    // produceConfig, so the work grows with cell count times table size.
                    if (values[0] == 1)
                    {
                        if (i == 0)
                        {
                            if (item.Key == temps[i])
                            {
                                composeid = item.Key;
                                composeInfoid = (short)values[1];
                                composeView.AddImage(boxbgg, "itembg_" + temps[i].ToString("x4"), "materialAtlas", "equip_" + values[1], new Vector3(-1, 2, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                                composeView.AddLabel(boxbgg, "equipLabel", string.Empty, Configration.allequipmentName[(short)values[1]], Color.white, new Vector3(0, -50, 0), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                             }
                        }
                        else
                        {
                            if (item.Key == temps[i])
                            {
                                composeView.AddImage(boxbgg, "itembg_" + temps[i].ToString("x4"), "materialAtlas", "equip_" + values[1], new Vector3(-1, 2, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                                composeView.AddLabel(boxbgg, "equipLabel", string.Empty, Configration.allequipmentName[(short)values[1]], Color.white, new Vector3(0, -50, 0), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                            }
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                foreach (int number in Composelist)
                {
                    if (number == temps[i])
                    {
                        composeView.AddImage(boxbgg, "missontComp", "hallbuttonAtlas", "missontips", new Vector3(26, 25, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    }
                }
                if (i == 0)                                               //标记出selectd背景所在物品
                {
                    if (tempSender != null)
                    {
                        tempSender.GetComponentInChildren<UILabel>().color = Color.white;
                        tempSender.GetComponentInChildren<UISprite>().spriteName = "box";
                        NGUIFix26To35.SetSize(tempSender.GetComponentInChildren<UISprite>(), new Vector3(66, 66, 1));
                    }
                    tempSender = boxbgg;
                    boxbgg.GetComponentInChildren<UILabel>().color = Color.yellow;
                    boxbgg.GetComponentInChildren<UISprite>().spriteName = "voltagerectpress";
                    NGUIFix26To35.SetSize(boxbgg.GetComponentInChildren<UISprite>(), new Vector3(80, 80, 1));
                    Comptemp = boxbgg;
                }
            }
            gird.Sort();
        }
        /// <summary>
        /// Styles the chosen tab as pressed with a white label and disables its collider so it
        /// cannot be clicked again; the other tabs get the plain sprite, a grey (170) label and an
        /// active collider.
        /// </summary>
        private void selectTab(int index)
        {
            for (int i = 0; i < 3; i++)
            {
                if (i == index)
                {
                    butTab[i].normalSprite = "voltagerectpress";
                    butTab[i].pressedSprite = "voltagerectpress";
                    butTab[i].hoverSprite = "voltagerectpress";
                    butTab[i].disabledSprite = "voltagerectpress";
                    UISprite uiSprite = butTab[i].gameObject.GetComponentInChildren<UISprite>();
                    uiSprite.spriteName = "voltagerectpress";
                    UILabel uiLabel = butTab[i].gameObject.GetComponentInChildren<UILabel>();
                    uiLabel.color = new Color32(255, 255, 255, 255);
                    Collider coll = butTab[i].gameObject.GetComponent<BoxCollider>();
                    coll.enabled = false;
                }
                else
                {
                    butTab[i].normalSprite = "voltagerect";
                    butTab[i].pressedSprite = "voltagerect";
                    butTab[i].hoverSprite = "voltagerect";
                    butTab[i].disabledSprite = "voltagerect";
                    UISprite uiSprite = butTab[i].gameObject.GetComponentInChildren<UISprite>();
                    uiSprite.spriteName = "voltagerect";
                    UILabel uiLabel = butTab[i].gameObject.GetComponentInChildren<UILabel>();
                    uiLabel.color = new Color32(170, 170, 170, 255);
                    Collider coll = butTab[i].gameObject.GetComponent<BoxCollider>();
                    coll.enabled = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds the material panel for one soldier equipment id. The craft count is reset to 1
        /// and the cost to 0, so the coin label turns red only if Money is below zero. The
        /// supplement button is hidden at the end for this tab.
        /// </summary>
        public void showSoldierInfo(int id)
        {
            if (itemMaterailg != null)
                GameObject.Destroy(itemMaterailg);
            composeCreatNum = 1;
            composeNumLabel.text = string.Empty + composeCreatNum;

            itemMaterailg = composeView.AddSprite(ComposeDialogg, "SoldierInfoMenu", Vector3.down * 110, Vector3.one);
            composeCreatMoney = 0;
            coinNumLabel.text = string.Empty + composeCreatMoney;
            if (myInfo.Money < Convert.ToInt32(coinNumLabel.text))
            {
                coinNumLabel.color = Color.red;
            }
            else
            {
                coinNumLabel.color = Color.white;
            }
            // Each node that matches the id adds a cell with the hero head and name from the Heros
            // config and a held/packagesize label; cursoldiermaxnum and soldierlab keep the last
            // node's values.
            XmlNodeList soldierInfo = Configration.EquipmentXmlConfig.SelectNodes("Equipment[@id=" + id + "]");
            for (int i = 0; i < soldierInfo.Count; i++)
            {
                XmlElement soldierels = (XmlElement)soldierInfo[i];
                int soldierId = int.Parse(soldierels.GetAttribute("extendvalue0"));
                GameObject material = composeView.AddSprite(itemMaterailg, "SoldierInfo", new Vector3(-130, 0, 0), Vector3.one);
                composeView.AddImage(material, "soldierbg", "newgeneralAtlas", "box", Vector3.down * 10, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                GameObject soldieritem = composeView.AddSprite(material, "equipimg", Vector3.zero, Vector3.one * 0.6f);
                XmlNodeList orderInfo = Configration.configXML.SelectNodes("Heros/Hero[@id=" + soldierId + "]");
                for (int j = 0; j < orderInfo.Count; j++)
                {
                    XmlElement counterInfo_buffel = (XmlElement)orderInfo[j];
                    composeView.AddImage(soldieritem, "headicon", "soldierAtlas", "herohead_" + counterInfo_buffel.GetAttribute("icon"), new Vector3(0, -65, material.transform.position.z - 5), Vector3.one, UISprite.Type.Sliced, UIWidget.Pivot.Bottom, UISprite.FillDirection.Horizontal);
                    composeView.AddLabel(material, "soldiername", string.Empty, counterInfo_buffel.GetAttribute("name"), Color.white, new Vector3(0, 32, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                }
                cursoldiermaxnum = int.Parse(soldierels.GetAttribute("packagesize"));
                soldierlab = composeView.AddLabel(material, "soldiercount", string.Empty, myInfo.countEquipmentById(id) + "/" + soldierels.GetAttribute("packagesize"), Color.white, new Vector3(0, -60, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                material.AddComponent<MyButtonSet>().buttonIndex = 1;
                composeView.AddBoxCollider(material, new Vector3(0f, -9, -1), new Vector3(70, 70, 1));
                Debug.LogWarning("ddddddddddddddddd " + (Comptemp != null));
                // When the held count is short the label turns red and any completed mark on the
                // selected cell is hidden with SetActive(false). The mark stays in the hierarchy
                // and Composelist is left as it is.
                if (myInfo.countEquipmentById(id) < int.Parse(soldierels.GetAttribute("packagesize")))                   //若士兵未满去掉标记
                {
                    soldierlab.color = Color.red;
                    if (Comptemp != null)
                    {
                        Debug.LogWarning("ddddddddddddddddd");
                        UISprite[] usps = Comptemp.GetComponentsInChildren<UISprite>();
                        foreach (UISprite ups in usps)                                                   //遍历标记的子物体，若有未满的兵标记，就去掉
                        {
                            Debug.LogWarning("ddddddddddddddddd  " + ups.name);
                            if (ups.name.Equals("missontComp"))
                            {
                                ups.gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }
            supplementButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Rebuilds the material panel for produce key id. It resets the shortfalls and the craft
        /// count, prices one craft from produceConfig index 3, then draws up to two material cells:
        /// index 4 is the first material's config id and index 5 its required count, index 6 and 7
        /// the same for the second. A zero material id skips that cell.
        /// </summary>
        public void showComposeInfo(short id, short infoid)
        {
            short countequipword = 0;
            short countequipdrop = 0;
            short countequipblueprint = 0;
            int jumpid1 = 0, jumpid2 = 0, jumpid3 = 0;
            supplementCount_1 = 0;
            supplementCount_2 = 0;
            if (itemMaterailg != null)
                GameObject.Destroy(itemMaterailg);

            // itemInfoID is stored before the panel is built, so other code reading gameStatus
            // sees the info id of the shown recipe.
            gameStatus.itemInfoID = infoid;
            composeCreatNum = 1;
            composeNumLabel.text = string.Empty + composeCreatNum;

            itemMaterailg = composeView.AddSprite(ComposeDialogg, "MaterialMenu", Vector3.down * 110, Vector3.one);
            composeCreatMoney = Configration.produceConfig[id][3];
            coinNumLabel.text = string.Empty + composeCreatMoney;
            // The cost label turns red when Money is below the price of one craft; the add, max
            // and remove buttons repeat this check for larger counts.
            if (myInfo.Money < Convert.ToInt32(coinNumLabel.text))
            {
                coinNumLabel.color = Color.red;
            }
            else
            {
                coinNumLabel.color = Color.white;
            }

            if (Configration.produceConfig[id][4] != 0)
            {
                XmlNodeList materialConfig = Configration.configXML.SelectNodes("MaterialDrops/Material[@id=" + Configration.produceConfig[id][4] + "]");
                Debug.Log("materialConfig.Count =" + materialConfig.Count);
                tempJumpID_1 = new int[materialConfig.Count];
                for (int i = 0; i < materialConfig.Count; i++)
                {
                    XmlElement materialConfigels = (XmlElement)materialConfig[i];
                    tempJumpID_1[i] = int.Parse(materialConfigels.GetAttribute("placeid"));
                }

                // Picks the drop place to jump to, in list order: each id below LastJumpID
                // replaces jumpid1, an exact match is taken and ends the scan, and larger ids are
                // skipped. With places [3, 9, 15] and LastJumpID 10 the result is 9; with
                // LastJumpID 2 it stays 0, and clicking "materialJump_0" shows tip type 0.
                for (int j = 0; j < tempJumpID_1.Length; j++)
                {
                    if (tempJumpID_1[j] < gameStatus.LastJumpID)
                    {
                        jumpid1 = tempJumpID_1[j];
                        continue;
                    }
                    else if (tempJumpID_1[j] == gameStatus.LastJumpID)
                    {
                        jumpid1 = tempJumpID_1[j];
                        break;
                    }
                    else if (tempJumpID_1[j] > gameStatus.LastJumpID)
                    {
                        continue;
                    }
                }
                GameObject material = composeView.AddSprite(itemMaterailg, "materialJump_" + jumpid1, new Vector3(-130, 0, 0), Vector3.one);
                // A material with no drop places is renamed "noJump"; OnClick then shows a tip
                // chosen by bluejumpid instead of sending a jump request.
                if (materialConfig.Count == 0)
                {
                    material.name = "noJump";
                }
                composeView.AddImage(material, "Materialbg_1", "newgeneralAtlas", "box", Vector3.down * 10, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                // The icon id is kept because the "noJump" click compares it with 354 to choose
                // the tip type.
                bluejumpid = Configration.getEquipmentIcon(Configration.produceConfig[id][4]);
                UISprite itembg = composeView.AddImage(material, "equipimg", "materialAtlas", "equip_" + Configration.getEquipmentIcon(Configration.produceConfig[id][4]), new Vector3(0, -8, material.transform.position.z - 5), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                XmlElement equipmentConfig = Configration.getEquipmentConfig(Configration.produceConfig[id][4]);
                if (equipmentConfig != null)
                {
                    if (int.Parse(equipmentConfig.GetAttribute("extendvalue0")) > 0)
                    {
                        composeView.AddImage(material, "jobimg", "materialAtlas", "blueprintjob_" + int.Parse(equipmentConfig.GetAttribute("extendvalue0")), new Vector3(0, -10, material.transform.position.z - 5), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    }
                    // Stars 1 to 4 are anchored at the left of the icon, other values at the
                    // right, the same rule BlueprintList uses.
                    if (int.Parse(equipmentConfig.GetAttribute("extendvalue1")) > 0 && int.Parse(equipmentConfig.GetAttribute("extendvalue1")) < 5)
                    {
                        UISprite uis = composeView.AddImage(material, "starimg", "materialAtlas", "blueprintstar_" + int.Parse(equipmentConfig.GetAttribute("extendvalue1")), new Vector3(-30, -10, material.transform.position.z - 5), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal);
                        Configration.setAnchor(uis, itembg, 0, uis.width, 3, 3 + uis.height, 0, 0, 0, 0);
                    }
                    else
                    {
                        UISprite uis = composeView.AddImage(material, "starimg", "materialAtlas", "blueprintstar_" + int.Parse(equipmentConfig.GetAttribute("extendvalue1")), new Vector3(29, -10, material.transform.position.z - 5), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right, UISprite.FillDirection.Horizontal);
                        Configration.setAnchor(uis, itembg, -uis.width, 0, 3, 3 + uis.height, 1, 1, 0, 0);
                    }
                }
                composeView.AddLabel(material, "MaterialName_1", string.Empty, Configration.allequipmentName[(short)Configration.produceConfig[id][4]], Color.white, new Vector3(0, 32, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                UILabel material1 = composeView.AddLabel(material, "MaterialNum_1", string.Empty, 0 + "/" + Configration.produceConfig[id][5], Color.white, new Vector3(0, -60, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                // buttonIndex 1 and the 70 by 70 collider make the cell clickable; its name
                // decides which OnClick branch runs.
                material.AddComponent<MyButtonSet>().buttonIndex = 1;
                composeView.AddBoxCollider(material, new Vector3(0f, -9, -1), new Vector3(70, 70, 1));

                // The inventory holds the player's count of the first material. The supplement
                // button appears when that count is short, and the completed mark is removed from
                // the selected item. A second material held in full keeps the button as the first
                // material left it.
                foreach (Equipment eq in myInfo.Equipments.Values)
                {
                    if (eq.configId == Configration.produceConfig[id][4])
                    {
                        countequipword++;
                        if (eq.count < Configration.produceConfig[id][5])
                        {
                            material1.color = Color.red;
                            supplementCount_1 = Configration.produceConfig[id][5] - eq.count;
                            supplementButton.gameObject.SetActive(true);
                            if (Comptemp != null)
                            {
                                foreach (int number in Composelist)
                                {
                                    if (number == id)
                                    {
                                        UISprite[] us = Comptemp.GetComponentsInChildren<UISprite>();
                                        foreach (UISprite ups in us)
                                        {
                                            if (ups.name.Equals("missontComp"))
                                            {
                                                GameObject.Destroy(ups.gameObject);
                                                Composelist.Remove(id);
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            supplementButton.gameObject.SetActive(false);
                        }
                        material1.text = eq.count + "/" + Configration.produceConfig[id][5];
                        nowmaterialconut = Configration.produceConfig[id][5];
                        maxmaterialconut = eq.count;
                        break;
                    }
                    // These two assignments run for each earlier equipment that does not match, so
                    // if nothing matches they leave the required count in nowmaterialconut and 0
                    // held in maxmaterialconut. A match sets the held count just above and breaks.
                    // With 17 held and 5 required, butAdd allows up to 17 / 5 = 3 crafts.
                    nowmaterialconut = Configration.produceConfig[id][5];
                    maxmaterialconut = 0;
                }
				
                // No matching equipment means none held: the label shows 0 of the required count
                // in red, the full requirement becomes supplementCount_1 and the button is shown.
                if (countequipword == 0)
                {
                    material1.text = 0 + "/" + Configration.produceConfig[id][5];
                    material1.color = Color.red;
                    if (supplementCount_1 == 0)
                    {
                        supplementCount_1 = Configration.produceConfig[id][5];
                        supplementButton.gameObject.SetActive(true);
                    }
                    // The completed mark on the selected cell is destroyed and the id removed from
                    // Composelist, the same as when the held count is short.
                    if(Comptemp != null)
                    {
                        foreach (int number in Composelist)
                        {
                            if (number == id)
                            {
                                UISprite[] us = Comptemp.GetComponentsInChildren<UISprite>();
                                foreach (UISprite ups in us)
                                {
                                    if (ups.name.Equals("missontComp"))
                                    {
                                        GameObject.Destroy(ups.gameObject);
                                        Composelist.Remove(id);
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
                countequipword = 0;
            }

            // The second material's icon is drawn straight from its config id instead of through
            // getEquipmentIcon, and it gets no "noJump" rename or star and job images.
            if (Configration.produceConfig[id][6] != 0)
            {
                XmlNodeList materialConfig = Configration.configXML.SelectNodes("MaterialDrops/Material[@id=" + Configration.produceConfig[id][6] + "]");
                tempJumpID_2 = new int[materialConfig.Count];
                for (int i = 0; i < materialConfig.Count; i++)
                {
                    XmlElement materialConfigels = (XmlElement)materialConfig[i];
                    tempJumpID_2[i] = int.Parse(materialConfigels.GetAttribute("placeid"));
                }
                for (int j = 0; j < tempJumpID_2.Length; j++)
                {
                    if (tempJumpID_2[j] < gameStatus.LastJumpID)
                    {
                        jumpid2 = tempJumpID_2[j];
                        continue;
                    }
                    else if (tempJumpID_2[j] == gameStatus.LastJumpID)
                    {
                        jumpid2 = tempJumpID_2[j];
                        break;
                    }
                    else if (tempJumpID_2[j] > gameStatus.LastJumpID)
                    {
                        continue;
                    }
                }
                GameObject material = composeView.AddSprite(itemMaterailg, "materialJump_" + jumpid2, new Vector3(-30, 0, 0), Vector3.one);
                composeView.AddImage(material, "Materialbg_2", "newgeneralAtlas", "box", Vector3.down * 10, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                UISprite material2 = composeView.AddImage(material, "MaterialPic_2", "materialAtlas", "equip_" + Configration.produceConfig[id][6], Vector3.down * 10, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                composeView.AddLabel(material, "MaterialName_2", string.Empty, Configration.allequipmentName[(short)Configration.produceConfig[id][6]], Color.white, new Vector3(0, 32, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                UILabel material3 = composeView.AddLabel(material, "MaterialNum_2", string.Empty, 0 + "/" + Configration.produceConfig[id][7], Color.white, new Vector3(0, -60, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                material.AddComponent<MyButtonSet>().buttonIndex = 2;
                composeView.AddBoxCollider(material, new Vector3(0f, -9, -1), new Vector3(70, 70, 1));
                // If the second material is held in full, the supplement button's visibility
                // follows the first material's shortfall: shown when supplementCount_1 is above 0,
                // hidden otherwise.
                foreach (Equipment eq in myInfo.Equipments.Values)
                {
                    if (eq.configId == Configration.produceConfig[id][6])
                    {
                        countequipdrop++;
                        if (eq.count < Configration.produceConfig[id][7])
                        {
                            material3.color = Color.red;
                            supplementCount_2 = Configration.produceConfig[id][7] - eq.count;
                            supplementButton.gameObject.SetActive(true);
                        }
                        else
                        {
                            supplementButton.gameObject.SetActive(supplementCount_1 > 0);
                        }
                        material3.text = eq.count + "/" + Configration.produceConfig[id][7];
                        break;
                    }
                }
                if (countequipdrop == 0)
                {
                    material3.text = 0 + "/" + Configration.produceConfig[id][7];
                    material3.color = Color.red;
                    if (supplementCount_2 == 0)
                    {
                        supplementCount_2 = Configration.produceConfig[id][7];
                        supplementButton.gameObject.SetActive(true);
                    }
                }
                countequipdrop = 0;
            }

            // The blueprint tab hides the supplement button whatever the material counts are.
            if (composeType == 1)
            {
                supplementButton.gameObject.SetActive(false);
            }

        }
        /// <summary>
        /// A press release on a list cell or on BGBOX ends a possible swipe. Presses are ignored
        /// while a page tween runs, so the page count cannot change mid-slide.
        /// </summary>
        public override void OnPress(GameObject sender, bool isDown)
        {
            base.OnPress(sender, isDown);
            if (isOnDrag) return;
            string name = sender.name;
            if (name.StartsWith("composeList_") || name.Equals("BGBOX"))
            {
                if (!isDown)
                {
                    onBoxDragMove(sender);
                }
            }
        }

        /// <summary>
        /// Only the first drag event of a gesture matters: it overwrites delta with the current
        /// mouse position, stores it as the swipe start and marks the gesture active. isDrag and
        /// dragCount keep later events in the gesture from moving the start point until
        /// onBoxDragMove resets them.
        /// </summary>
        public override void OnDrag(GameObject sender, Vector2 delta)
        {
            base.OnDrag(sender, delta);
            string name = sender.name;
            if (name.StartsWith("composeList_") || name.Equals("BGBOX"))
            {
                if (!isDrag)
                {
                    if (dragCount == 0)
                    {
                        isDrag = true;
                        delta = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                        dragMoveV1 = delta;
                        isDragMove = true;
                    }
                    dragCount++;
                }
            }
        }

        /// <summary>
        /// Measures the swipe on release. Drag counters are reset first so the next gesture starts
        /// clean, even when no page changes.
        /// </summary>
        private void onBoxDragMove(GameObject o)
        {
            dragCount = 0;
            isDrag = false;
            dragMoveV2 = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            if (isDragMove)
            {
                // Moving right by more than 40 pixels goes back one page, moving left by more than
                // 40 goes forward. For a start x of 300 and a release at 250 the gap is 50, so the
                // page goes forward if nowpage is below maxpage. The pressed object must carry
                // MyButtonSet with moveType 2, which the grid cells and BGBOX both have.
                if (dragMoveV2.x - dragMoveV1.x > 40f)
                {
                    if (o.GetComponent<MyButtonSet>() != null && o.GetComponent<MyButtonSet>().moveType == 2 && nowpage > 1)
                    {
                        dragDirection = DragVO.DragDirection.RIGHT;
                        nowpage--;
                        DragMove(dragDirection);
                    }
                }
                else if (dragMoveV1.x - dragMoveV2.x > 40f)
                {
                    if (o.GetComponent<MyButtonSet>() != null && o.GetComponent<MyButtonSet>().moveType == 2 && nowpage < maxpage)
                    {
                        dragDirection = DragVO.DragDirection.LEFT;
                        nowpage++;
                        DragMove(dragDirection);
                    }
                }
                isDragMove = false;
            }
        }

        /// <summary>
        /// Slides the whole grid 800 units along x over 0.3 seconds: left to show the next page,
        /// right to show the previous one. isOnDrag is set before the tween starts so presses are
        /// blocked until OnObjectTweenOver clears it.
        /// </summary>
        private void DragMove(DragVO.DragDirection dragDirection)
        {
            switch (dragDirection)
            {
                case DragVO.DragDirection.LEFT:
                    addTween(ValdarenMediator.TweenType.Position, composeGrid.gameObject, UITweener.Method.EaseInOut, 0.3f,
                        new Vector3(composeGrid.gameObject.transform.localPosition.x - 800, composeGrid.gameObject.transform.localPosition.y, composeGrid.gameObject.transform.localPosition.z));
                    break;
                case DragVO.DragDirection.RIGHT:
                    addTween(ValdarenMediator.TweenType.Position, composeGrid.gameObject, UITweener.Method.EaseInOut, 0.3f,
                        new Vector3(composeGrid.gameObject.transform.localPosition.x + 800, composeGrid.gameObject.transform.localPosition.y, composeGrid.gameObject.transform.localPosition.z));
                    break;
            }
            isOnDrag = true;
            startTween(false);
        }

        public override void OnObjectTweenOver(GameObject obj)
        {
            base.OnObjectTweenOver(obj);
            switch (obj.name)
            {
                // Runs when the grid's page-slide tween ends.
                case "allbaggrid":
                    switch (dragDirection)
                    {
                        case DragVO.DragDirection.LEFT:
                        case DragVO.DragDirection.RIGHT:
                        // The grid's colliders are turned back on and the arrows and page label
                        // are updated only once the slide ends.
                        case DragVO.DragDirection.NONE:
                            Collider[] colls = composeGrid.gameObject.GetComponentsInChildren<Collider>();
                            foreach (Collider coll in colls)
                            {
                                coll.enabled = true;
                            }

                            // Arrow sprites follow the new page: page 1 greys the left arrow, the
                            // last page greys the right one, and any middle page enables both.
                            if (nowpage == 1)
                            {
                                leftarrowUI.spriteName = "unleftarrow";
                                rightarrowUI.spriteName = "rightarrow";
                            }
                            else if (nowpage == maxpage)
                            {
                                leftarrowUI.spriteName = "leftarrow";
                                rightarrowUI.spriteName = "unrightarrow";
                            }
                            else
                            {
                                leftarrowUI.spriteName = "leftarrow";
                                rightarrowUI.spriteName = "rightarrow";
                            }
                            pagelabel.text = nowpage + " / " + maxpage;
                            dragDirection = DragVO.DragDirection.NONE;
                            isOnDrag = false;
                            break;
                    }
                    break;
                // Keeps the ring pulsing: each finished tween starts the opposite one, growing to
                // 1.1 at full alpha or shrinking to 0.7 at alpha 150, over 0.8 seconds. ringtype
                // 0, set when the compound button is pressed, ends the loop.
                case "ringg":
                    if (ringg != null)
                    {
                        if (ringtype == 1)
                        {
                            addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 1.1f, new Color32(255, 255, 255, 255));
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
        /// Reads a task reply. Position 1 skips the first byte, and the next byte selects the
        /// branch; only flag 7, the answer to the jump request sent from a material cell, is
        /// handled here.
        /// </summary>
        private void processTask(byte[] data)
        {
            dis.setBuffer(data);
            dis.setPosition(1);
            byte flag = dis.readByte();
            bool result;
            switch (flag)
            {
                case 7:
                    result = dis.readBool();
                    if (result)
                    {
                        // searchlevelID is the place id minus the jumpID entry for its map. With
                        // jumpTempID 2 and sendJumpID 20 it is 20 - 13 = 7.
                        gameStatus.searchtempid = jumpTempID;          //所在关卡
                        gameStatus.searchlevelID = (byte)(sendJumpID - jumpID[jumpTempID - 1]);   //跳转所在的level
                        gameStatus.searchlevel = 0;
                        // The map's first PlaceInfo value sets the search mode: 3 or more gives
                        // type 2, 1 or 2 gives type 1, and 0 gives type 0; a negative value leaves
                        // the previous type in place.
                        if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] >= 3)           //三颗星可以扫荡
                        {
                            gameStatus.searchLevelType = 2;
                        }
                        else if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] < 3 && gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] > 0)
                        {
                            gameStatus.searchLevelType = 1;
                        }
                        else if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].PlaceInfo[0] == 0)            //未完成
                        {
                            gameStatus.searchLevelType = 0;
                        }
                        gameStatus.IsReturnSearch = true;
                        // The search dialog is requested before this mediator and the smith
                        // mediator are removed.
                        SendNotification("CMD_PopupMenuCommand", typeof(SearchDialogMediator));
                        gameStatus.isJumpFromTask = true;
                        Facade.RemoveMediator(MediatorName);
                        Facade.RemoveMediator("MEDIATOR_SmithMediator");
                    }
                    else
                    {
                        Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                        gameStatus.TipsType = 0;
                        if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                        {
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
        /// Reads a hall reply, skipping the first byte and switching on the next. Every failure
        /// branch stores the server's text as tip type 2 and shows it the same way: an existing
        /// tips mediator is removed and SHOW_TIPS sent, otherwise the tips popup is opened.
        /// </summary>
        public void processItem(byte[] data)
        {
            dis.setBuffer(data);
            dis.setPosition(1);
            int msgId = dis.readByte();
            switch (msgId)
            {
                // Reply to the supplement query: on success the server text is kept in
                // supplementgold and a Yes/No dialog is opened whose confirm result "supplementok"
                // makes OnDialogResult send Message(2, 12) for the same recipe.
                case 11:
                    bool result11 = dis.readBool();
                    if (result11)
                    {
                        supplementgold = dis.readString();      //服务器返回的数据为提示信息格式为   xxx钻石
                        SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[]{
                                OptionDialogMediator.DialogType.YesNo,eventDispatcher,Common.getLocaleString("cs_ComposeMediator_674_0"),supplementgold,
                                new string[] {"supplementok","cancel"}}));
                    }
                    else
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = dis.readString();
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
                case 12:
                    bool result12 = dis.readBool();
                    if (!result12)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = dis.readString();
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
                        // The spent amount is the text that follows the first eight characters of
                        // supplementgold, up to the first occurrence of the fixed separator.
                        // int.Parse throws if that text is not a plain integer, and Substring
                        // throws if supplementgold has fewer than eight characters, which happens
                        // while it is still empty.
                        string[] tips = { "枚钻石,是否补充?" };
                        Debug.LogWarning("substring=" + supplementgold.Substring(8).Split(tips, StringSplitOptions.None)[0]);
                        Dictionary<string, string> Dic = new Dictionary<string, string>();
                        Dic["每日消费金额"] = supplementgold.Substring(8).Split(tips, StringSplitOptions.None)[0];
                        Dic["每日消费账号"] = gameStatus.Username;
                        // The parsed amount is reported to Umeng analytics as a consume event and
                        // a purchase, and a second event counts the user.
                        Umeng.Analytics.Event("ConsumeMoney", Dic, int.Parse(supplementgold.Substring(8).Split(tips, StringSplitOptions.None)[0]));
                        Umeng.GA.Buy("5006", 1, int.Parse(supplementgold.Substring(8).Split(tips, StringSplitOptions.None)[0]));
                        Dictionary<string, string> Dic1 = new Dictionary<string, string>();
                        Dic1["每日消费金额"] = supplementgold.Substring(8).Split(tips, StringSplitOptions.None)[0];
                        Dic1["每日消费账号"] = gameStatus.Username;
                        Umeng.Analytics.Event("ConsumeUser", Dic1, 1);
                        // For recipe tabs the completed mark is put back on the selected cell,
                        // composeid rejoins Composelist and the panel is redrawn with the new
                        // counts; the soldier tab redraws its own panel instead.
                        if (composeType != 2)
                        {
                            composeView.AddImage(Comptemp, "missontComp", "hallbuttonAtlas", "missontips", new Vector3(26, 25, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                            Composelist.Add(composeid);
                            showComposeInfo((short)composeid, composeInfoid);
                        }
                        else
                        {
                            showSoldierInfo(soldierId);
                        }
                        gameStatus.TipsType = 3;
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
                // Success opens a Yes/No dialog showing the number read from the reply, with the
                // results "replenishok" and "cancel".
                case 21:
                    bool result21 = dis.readBool();
                    if (result21)
                    {
                        int supplementNum = dis.readNumber();
                        Debug.Log("supplementNum ==" + supplementNum);
                        SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[]{
                                OptionDialogMediator.DialogType.YesNo,eventDispatcher,Common.getLocaleString("cs_ComposeMediator_674_0"),
                                    Common.getLocaleString("cs_ComposeMediator_698_0")+supplementNum + Common.getLocaleString("cs_ComposeMediator_698_1"),new string[] {"replenishok","cancel"}}));
                    }
                    else
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = dis.readString();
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
                // Only a failure is shown; a success reply changes nothing here.
                case 22:
                    bool result22 = dis.readBool();
                    if (!result22)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = dis.readString();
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
                // Compound result. Both branches turn the compound button's collider back on,
                // because OnClick disables it when it sends the request.
                case 6:
                    byte result = dis.readByte();
                    if (result == 0)
                    {
                        if (tempCompoundg != null)
                        {
                            tempCompoundg.GetComponent<BoxCollider>().enabled = true;
                        }
                        gameStatus.TipsType = 2;//显示提示框
                        gameStatus.dialogTips = dis.readString();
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
                        //成功
                        gameStatus.TipsType = 2;//显示提示框
                        gameStatus.dialogTips = Common.getLocaleString("cs_ComposeMediator_756_0");
                        if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                        {
                            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }

                        // Sent through the facade so HandleNotification redraws the panel with the
                        // new counts.
                        SendNotification(CHANGE_COMPOSEMEDIATOR);           //刷新物品材料状态
                        if (tempCompoundg != null)
                        {
                            tempCompoundg.GetComponent<BoxCollider>().enabled = true;
                        }
                        // While entry 11 of NewbieTask is 0, each successful compound also sends
                        // Message(16, 8) carrying index 11.
                        if (gameStatus.NewbieTask[11] == 0)        //任务id11未完成  发送协议进度+1
                        {
                            gameStatus.NewBieTaskIndex = 11;
                            Message message = new Message(16, 8);
                            message.writeByte(gameStatus.NewBieTaskIndex);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                        }

                    }
                    break;
                // Soldier compound result. On success the soldier panel is redrawn, the label
                // turns red if still short, newbie task 11 is reported the same way as for
                // compounds, and a success tip is shown.
                case 10:
                    byte flag = dis.readByte();
                    if (flag == 0)
                    {
                        Debug.LogWarning("出错");
                        gameStatus.TipsType = 2;//显示提示框
                        gameStatus.dialogTips = dis.readString();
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
                        showSoldierInfo(soldierId);
                        if (myInfo.countEquipmentById(soldierId) < cursoldiermaxnum)
                        {
                            soldierlab.color = Color.red;
                        }
                        if (gameStatus.NewbieTask[11] == 0)        //任务id11未完成  发送协议进度+1
                        {
                            gameStatus.NewBieTaskIndex = 11;
                            Message message = new Message(16, 8);
                            message.writeByte(gameStatus.NewBieTaskIndex);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                        }
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_ComposeMediator_1231_0");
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
        /// Routes notifications: the info change refreshes the gold and money labels, the two
        /// message names go to the parsers, and CHANGE_COMPOSEMEDIATOR redraws the current recipe's
        /// panel.
        /// </summary>
        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {
                case "NOTIFICATION_MYINFO_CHANGED":
                    labGold.text = string.Empty + myInfo.Gold;
                    labMoney.text = string.Empty + myInfo.Money;
                    break;
                case "MSG_TASK":
                    processTask(notification.Body as byte[]);
                    break;
                case "MSG_HALL":
                    processItem(notification.Body as byte[]);
                    break;
                case CHANGE_COMPOSEMEDIATOR:
                    showComposeInfo((short)composeid, composeInfoid);
                    break;
                case "NOTIFICATION_CHANGE_SMITH":
                    Debug.Log("gameStatus.NewbieGuideStep =" + gameStatus.NewbieGuideStep);
                    break;
            }
        }

        /// <summary>
        /// Only "supplementok" is acted on: it sends Message(2, 12) with composeid as a short and
        /// composeInfoid as a byte.
        /// </summary>
        public override void OnDialogResult(string result)
        {
            string[] reArray = result.Split('_');
            base.OnDialogResult(result);
            if (result.Equals("supplementok"))
            {
                Message message = new Message(2, 12);
                message.writeShort((short)composeid);
                message.writeByte(composeInfoid);
                Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
            }
        }
        
        /// <summary>
        /// Handles every click by the sender's name. Fixed names are matched first; tab, list,
        /// material and soldier cells fall to the default case, where the name prefix chooses the
        /// branch and the parts after "_" carry ids.
        /// </summary>
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            string[] reArray = sender.name.Split('_');
            switch (sender.name)
            {
                case "closeButton":
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                    // Closing at guide step 26 moves the guide to step 27, saves the profile and
                    // sends the new step in Message(1, 17).
                    if (gameStatus.NewbieGuideStep == 26)
                    {
                        gameStatus.NewbieGuideStep = 27;
                        gameStatus.saveUserProfile();
                        Message message = new Message(1, 17);
                        message.writeByte(gameStatus.NewbieGuideStep);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                    }
                    if (haveCompounded)
                    {
                        Message message = new Message(20, 1);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                    }
                    break;
                case "addmoney":
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    SendNotification("CMD_PopupMenuCommand", typeof(MysteryShopMediator));
                    break;
                case "addgold":
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    gameStatus.IsVip = false;
                    SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator));
                    break;
                // Compound request. After guide step 24 the coin label, which holds cost times
                // count, is checked against Money and a shortfall opens the money popup. At step
                // 24 or below the request is sent with no money check.
                case "CompoundButton":
                    Debug.Log("composeid = " + composeid);
                    Debug.Log("composeInfoid = " + composeInfoid);

                    if(arrowFsa!=null)
                    {
                        GameObject.Destroy(arrowFsa.gameObject);
                    }
                    if (ringg != null)
                    {
                        ringtype = 0;
                        GameObject.Destroy(ringg);
                    }
                    haveCompounded = true;
                    if (gameStatus.NewbieGuideStep > 24)
                    {
                        if (int.Parse(coinNumLabel.text) > myInfo.Money)
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(GetMoneyMediator));
                        }
                        else
                        {
                            // Recipe tabs send composeid and composeCreatNum, then disable the
                            // button's collider until the case 6 reply turns it back on.
                            if (composeType != 2)
                            {
                                Message message = new Message(2, 6);
                                message.writeShort((short)composeid);
                                message.writeByte(composeCreatNum);
                                Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                                tempCompoundg = sender;
                                tempCompoundg.GetComponent<BoxCollider>().enabled = false;
                                Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            }
                            else
                            {
                                // soldierinfoId 0 means the clicked soldier cell had no held
                                // instance, so a tip is shown instead of a request.
                                if (soldierinfoId == 0)
                                {
                                    gameStatus.TipsType = 2;
                                    gameStatus.dialogTips = Common.getLocaleString("cs_ComposeMediator_1393_0");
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
                                    int equipmentId = 0;
                                    // When more than one package's worth is held, the first
                                    // instance whose count reaches packagesize is sent; otherwise
                                    // the instance id from the clicked cell is sent. With
                                    // packagesize 10 and 25 held in total, the first instance
                                    // holding 10 or more is chosen.
                                    if (myInfo.countEquipmentById(soldierId) > cursoldiermaxnum)
                                    {
                                        foreach (Equipment eq in myInfo.Equipments.Values)                      //从最近的兵团扩编
                                        {
                                            if (eq.configId == soldierId && eq.count >= cursoldiermaxnum)
                                            {
                                                equipmentId = eq.id;
                                                break;
                                            }
                                        }
                                        Message message = new Message(2, 10);
                                        message.writeInt(equipmentId);
                                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                                    }
                                    else
                                    {
                                        Message message = new Message(2, 10);
                                        message.writeInt(soldierinfoId);
                                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        Message message = new Message(2, 6);
                        message.writeShort((short)composeid);
                        message.writeByte(composeCreatNum);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                        tempCompoundg = sender;
                        tempCompoundg.GetComponent<BoxCollider>().enabled = false;
                        Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                    }
                    break;
                // Sends Message(2, 11) for the shown recipe; the case 11 reply opens the confirm
                // dialog.
                case "supplementButton":
                    Message message1 = new Message(2, 11);
                    message1.writeShort((short)composeid);
                    message1.writeByte(composeInfoid);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = message1;
                    Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                    break;
                // The tip type depends on the first material's icon id: 354 shows type 8, any
                // other value type 7.
                case "noJump":
                    Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                    if (bluejumpid == 354)
                    {
                        gameStatus.TipsType = 8;
                        if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                        {
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }

                    }
                    else
                    {
                        gameStatus.TipsType = 7;
                        if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                        {
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    break;
                // Raises the craft count by one while it is below 99 and below held divided by
                // required. With 3 held and 5 required the quotient is 0, so the count stays and
                // only the labels are refreshed; with 17 held and 5 required the count goes 1, 2,
                // 3 and then stops.
                case "butAdd":
                    if (composeCreatNum < 99)
                    {
                        if (maxmaterialconut / nowmaterialconut == 0)
                        {
                            composeNumLabel.text = string.Empty + composeCreatNum;
                            coinNumLabel.text = string.Empty + (composeCreatMoney * composeCreatNum);
                            if (myInfo.Money < Convert.ToInt32(coinNumLabel.text))
                            {
                                coinNumLabel.color = Color.red;
                            }
                            else
                            {
                                coinNumLabel.color = Color.white;
                            }
                        }
                        else
                        {
                            if (composeCreatNum < (byte)(maxmaterialconut / nowmaterialconut))
                            {
                                composeCreatNum++;
                                composeNumLabel.text = string.Empty + composeCreatNum;
                                coinNumLabel.text = string.Empty + (composeCreatMoney * composeCreatNum);

                                if (myInfo.Money < Convert.ToInt32(coinNumLabel.text))
                                {
                                    coinNumLabel.color = Color.red;
                                }
                                else
                                {
                                    coinNumLabel.color = Color.white;
                                }
                            }
                        }
                    }
                    break;
                // Sets the count to held divided by required when that quotient is at least 1 (17
                // held, 5 required gives 3) and reprices the labels; a quotient of 0 changes
                // nothing.
                case "maxComposeButton":            //用消息显示设为1 时 数量设为子物体消耗数量
                    if (maxmaterialconut / nowmaterialconut > 0)
                    {
                        composeCreatNum = (byte)(maxmaterialconut / nowmaterialconut);
                        if (composeCreatNum < 1)
                        {
                            composeCreatNum = 1;
                        }
                        composeNumLabel.text = string.Empty + composeCreatNum;
                        coinNumLabel.text = string.Empty + (composeCreatMoney * composeCreatNum);
                        if (myInfo.Money < Convert.ToInt32(coinNumLabel.text))
                        {
                            coinNumLabel.color = Color.red;
                        }
                        else
                        {
                            coinNumLabel.color = Color.white;
                        }
                    }
                    break;
                // Lowers the count by one down to a minimum of 1 and reprices the labels.
                case "butRemove":
                    if (composeCreatNum > 1)
                    {
                        composeCreatNum--;
                        composeNumLabel.text = string.Empty + composeCreatNum;
                        coinNumLabel.text = string.Empty + (composeCreatMoney * composeCreatNum);
                        if (myInfo.Money < Convert.ToInt32(coinNumLabel.text))
                        {
                            coinNumLabel.color = Color.red;
                        }
                        else
                        {
                            coinNumLabel.color = Color.white;
                        }
                    }
                    break;

                default:
                    // The tab index is the text after "butTab_" (seven characters). The old grid
                    // is destroyed before showChildren builds a new one, tabs 0 and 1 use the
                    // recipe arrays, and tab 2 uses allSoldier[0].
                    if (sender.name.StartsWith("butTab_"))
                    {
                        SendNotification("MEDIATOR_NAME_SHOW_LOADING");
                        byte reulstIndex = byte.Parse(sender.name.Substring(7));
                        selectTab(reulstIndex);
                        composeType = reulstIndex;
                        if (composeGrid != null)
                        {
                            GameObject.Destroy(composeGrid.gameObject);
                        }
                        if (reulstIndex < 2)
                        {
                            showChildren((short)composenum[reulstIndex], allComposeList[reulstIndex], reulstIndex);
                        }
                        else
                        {
                            showChildren((short)allSoldier[0].Length, allSoldier[0], reulstIndex);
                        }
                        Debug.Log("composeid =" + composeid);
                        Debug.Log("composeInfoid =" + composeInfoid);
                        // Tab 1 always shows produce key 175 with info 431, tab 0 shows whatever
                        // ChildrenList chose from its first cell, and tab 2 shows the first
                        // soldier.
                        if (reulstIndex == 1)
                        {
                            showComposeInfo(175, 431);
                        }
                        else if (reulstIndex == 0)
                        {
                            showComposeInfo((short)composeid, composeInfoid);
                        }
                        else if (reulstIndex == 2)
                        {
                            showSoldierInfo(allSoldier[0][0]);
                        }
                        SendNotification("MEDIATOR_NAME_HIDE_LOADING");
                        Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");

                    }
                    else if (reArray[0].Equals("composeList"))
                    {
                        if (tempSender != null)
                        {
                            tempSender.GetComponentInChildren<UILabel>().color = Color.white;
                            tempSender.GetComponentInChildren<UISprite>().spriteName = "box";
                            NGUIFix26To35.SetSize(tempSender.GetComponentInChildren<UISprite>(), new Vector3(66, 66, 1));
                        }
                        tempSender = sender;
                        sender.GetComponentInChildren<UILabel>().color = Color.yellow;
                        sender.GetComponentInChildren<UISprite>().spriteName = "voltagerectpress";
                        NGUIFix26To35.SetSize(sender.GetComponentInChildren<UISprite>(), new Vector3(80, 80, 1));
                        Comptemp = sender;
                        // The cell name's hex key is matched against index 12 of each
                        // produceConfig entry, and the first match supplies the real composeid and
                        // composeInfoid. Cell "composeList_00af" gives 175; if no entry has 175 at
                        // index 12, composeid keeps 175 and the panel is not redrawn.
                        composeid = System.Convert.ToInt16(reArray[1], 16);
                        foreach (KeyValuePair<short, int[]> item in Configration.produceConfig)
                        {
                            int[] values = item.Value;
                            if (composeid == values[12])            //蓝图配方
                            {
                                composeid = item.Key;
                                composeInfoid = (short)values[1];
                                Debug.Log("composeid =" + composeid);
                                Debug.Log("composeInfoid =" + composeInfoid);
                                showComposeInfo((short)composeid, composeInfoid);
                                break;
                            }
                        }
                        Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                    }
                    else if (reArray[0].Equals("materialJump"))
                    {
                        // A place id of 0, the value when no drop place qualified, shows tip type
                        // 0 instead of sending a jump.
                        sendJumpID = System.Convert.ToInt32(reArray[1]);
                        if (sendJumpID == 0)
                        {
                            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            gameStatus.TipsType = 0;
                            if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                            {
                                SendNotification("SHOW_TIPS");
                            }
                            else
                            {
                                SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                            }
                        }
                        else
                        {
                            // The map index comes from the place's mid attribute; when several
                            // nodes match, the last one wins. processTask's flag 7 branch then
                            // combines jumpTempID with sendJumpID.
                            XmlNodeList materialTemp = Configration.exploreConfigXml.SelectNodes("map/place[@id=" + sendJumpID + "]");
                            Debug.Log("places =" + materialTemp.Count);
                            for (int i = 0; i < materialTemp.Count; i++)
                            {
                                XmlElement materialels = (XmlElement)materialTemp[i];
                                jumpTempID = int.Parse(materialels.GetAttribute("mid"));
                                Debug.Log("jumpTempID =" + jumpTempID);
                            }
                            Message message = new Message(16, 7);
                            message.writeShort((short)sendJumpID);
                            message.writeByte(0);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                        }
                    }
                    else if (reArray[0].Equals("SoldierList"))
                    {
                        if (tempSender != null)
                        {
                            tempSender.GetComponentInChildren<UILabel>().color = Color.white;
                            tempSender.GetComponentInChildren<UISprite>().spriteName = "box";
                            NGUIFix26To35.SetSize(tempSender.GetComponentInChildren<UISprite>(), new Vector3(66, 66, 1));
                        }
                        tempSender = sender;
                        sender.GetComponentInChildren<UILabel>().color = Color.yellow;
                        sender.GetComponentInChildren<UISprite>().spriteName = "voltagerectpress";
                        NGUIFix26To35.SetSize(sender.GetComponentInChildren<UISprite>(), new Vector3(80, 80, 1));
                        Comptemp = sender;
                        // The second name part is the config id in decimal and the third is the
                        // held instance id in hex, as written by soldierList; "0" gives
                        // soldierinfoId 0, which the compound button reports with a tip.
                        soldierId = short.Parse(reArray[1]);
                        soldierinfoId = Convert.ToInt32(reArray[2], 16);
                        Debug.LogError("id=" + soldierId);
                        Debug.LogError("infoid=" + soldierinfoId);
                        showSoldierInfo(soldierId);
                        Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                    }
                    break;
            }

        }
    }

}
