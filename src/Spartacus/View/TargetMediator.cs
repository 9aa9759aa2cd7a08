/*
 * Drives a two-level help screen: a grid of seven category buttons, and, once one is picked, a
 * grid of entries for that category built from the Configration tables. Registration shows a
 * loading indicator and caches the player-info and game-status objects. View initialization
 * configures both scroll grids, builds the category buttons and hides the indicator. OnClick
 * routes every button by its GameObject name, which carries a prefix and a number separated by an
 * underscore. Back tears down the entry grid, and entry jump buttons close this mediator and pop
 * up another screen through CMD_PopupMenuCommand.
 */
#region

using System.Collections.Generic;

using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.IO;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;

using PureMVC.Interfaces;
using PureMVC.Patterns;

using UnityEngine;

using Common = Assets.valdaren.framework.util.Common;

#endregion

namespace Assets.valdaren.Spartacus.View {

    internal class TargetMediator : ValdarenMediator {
        public new const string MEDIATOR_NAME = "MEDIATOR_TargetMediator";
        private GameStatusVO gameStatus;

        private MyInfoVo myInfo;

        private TargetView targetView;
        private UIPanel targetPanel;

        private UIGrid gridallhelp;
        private UIGrid gridallhelpinfo;
        private UIScrollView allhelpListDraggablePanel;
        private UIScrollView allhelpinfoListDraggablePanel;
        private UILabel helptitlelab;
        private UIImageButton helpbackbut;
        /// <summary>
        /// Soldier id chosen by the jump of type 8: the lowest sid among fighting soldiers, or 0
        /// when none is fighting.
        /// </summary>
        private int selectedsid;

        private DataInputStream dis = new DataInputStream();

        /// <summary>
        /// Builds a new GameObject with a TargetView component and hands it to the base as the view
        /// component.
        /// </summary>
        public TargetMediator()
            : base(MEDIATOR_NAME, new GameObject("SoldierMenuView").AddComponent<TargetView>(), false) {
        }

        /// <summary>
        /// Returns an empty list, so this mediator subscribes to no notifications, which matches
        /// the empty switch in HandleNotification.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            var list = new List<string>();

            return list;
        }

        public override void OnRegister()
        {
            base.OnRegister();
            // The loading indicator shown here is hidden only at the end of
            // OnInitializeViewCompleted, after the category grid has been built.
            SendNotification("MEDIATOR_NAME_SHOW_LOADING");
            // Both cached objects are read later by OnClick, for level checks and for passing tip
            // text and the soldier selection to other screens.
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
        }

        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
            targetView = ViewComponent as TargetView;
            targetPanel = targetView.getPane("TargetView");
            // Each scroll panel gets a UIGrid added at runtime; disableDragIfFits stops dragging
            // when the content already fits inside the panel.
            allhelpListDraggablePanel = targetView.getPane("panAllHelpList").GetComponent<UIScrollView>();
            allhelpListDraggablePanel.disableDragIfFits = true;
            gridallhelp = allhelpListDraggablePanel.gameObject.AddComponent<UIGrid>();
            // Category cells are 360 by 85 with at most two per line horizontally, so the seven
            // buttons form four rows, the last holding one; each 350 by 80 button leaves a small
            // gap inside its cell.
            gridallhelp.cellWidth = 360f;
            gridallhelp.cellHeight = 85f;
            gridallhelp.maxPerLine = 2;
            gridallhelp.arrangement = UIGrid.Arrangement.Horizontal;

            allhelpinfoListDraggablePanel = targetView.getPane("panAllHelpInfoList").GetComponent<UIScrollView>();
            allhelpinfoListDraggablePanel.disableDragIfFits = true;
            gridallhelpinfo = allhelpinfoListDraggablePanel.gameObject.AddComponent<UIGrid>();
            // Entry cells are 162 high to fit the 160-high entry boxes built in InitHelpInfo; this
            // grid is arranged vertically with two per line.
            gridallhelpinfo.cellWidth = 360f;
            gridallhelpinfo.cellHeight = 162f;
            gridallhelpinfo.maxPerLine = 2;
            gridallhelpinfo.arrangement = UIGrid.Arrangement.Vertical;

            InitHelp();
            SendNotification("MEDIATOR_NAME_HIDE_LOADING");
        }

        /// <summary>
        /// Category titles indexed by the number in each AllHelpButton name; the loop bound of 7 in
        /// InitHelp must not exceed this array's length.
        /// </summary>
        private string[] helptitle = {
			Common.getLocaleString("cs_TargetMediator_616_0"),
			Common.getLocaleString("cs_TargetMediator_616_1"),
			Common.getLocaleString("cs_TargetMediator_616_2"),
			Common.getLocaleString("cs_TargetMediator_616_3"),
			Common.getLocaleString("cs_TargetMediator_616_4"),
			Common.getLocaleString("cs_TargetMediator_616_5"),
			Common.getLocaleString("cs_TargetMediator_616_6")
        };


        /// <summary>
        /// Builds the seven category buttons as children of the category grid, then positions the
        /// grid inside its scroll panel.
        /// </summary>
        private void InitHelp()
        {
            for (var i = 0; i < 7; i++) {
                // The name AllHelpButton_i is what OnClick splits to recover the category index i.
                var allhelp_box = targetView.AddSprite(gridallhelp.gameObject, "AllHelpButton_" + i, Vector3.zero,
                    Vector3.one);
                // The box collider makes the sprite clickable; these colliders sit on the category
                // grid, which the back handler does not search.
                targetView.AddBoxCollider(allhelp_box, Vector3.zero, new Vector3(350f, 80f, targetView.getBoxColliderZValue()));
                targetView.AddImage(allhelp_box, "allhelpbg_" + i, "newgeneralAtlas", "voltagerect", Vector3.zero,
                    new Vector3(350f, 80f, 1), UIBasicSprite.Type.Sliced);
                targetView.AddImage(allhelp_box, "allhelpIcon_" + i, "missionAtlas", "helpicon",
                    new Vector3(-160f + 40f, 0f, -1), Vector3.one);
                targetView.AddLabel(allhelp_box, "labtitle_" + i, "MSYH", helptitle[i], Color.yellow,
                    new Vector3(-60f, 10f, 0f), Vector3.one * 18, UILabel.Effect.Outline, UIWidget.Pivot.Left);
                targetView.AddLabel(allhelp_box, "lab_" + i, "MSYH", Common.getLocaleString("cs_TargetMediator_626_0"), Color.white,
                    new Vector3(30f, -20f, 0f), Vector3.one * 18, UILabel.Effect.Outline, UIWidget.Pivot.Left);
                // UIDragScrollView lets a drag that starts on a button scroll the panel instead of
                // stopping at the button's collider.
                allhelp_box.AddComponent<UIDragScrollView>();
            }
            NGUIFix26To35.SetGridPositon(allhelpListDraggablePanel, gridallhelp, new Vector3(-185f, 110f, -1f));
        }

        /// <summary>
        /// Builds one entry per element of Configration.helpInfo[helptype] and reads the same index
        /// from helptitle and helpjump, so those tables must be at least as long for each helptype.
        /// It also adds the category title and a back button to the panel itself, outside the grid.
        /// </summary>
        private void InitHelpInfo(int helptype)
        {
            for (var i = 0; i < Configration.helpInfo[helptype].Length; i++) {
                var allhelp_box = targetView.AddSprite(gridallhelpinfo.gameObject, "Help_" + i, Vector3.zero,
                    Vector3.one);
                targetView.AddBoxCollider(allhelp_box, Vector3.zero, new Vector3(350f, 160f, targetView.getBoxColliderZValue()));
                targetView.AddImage(allhelp_box, "allhelpbg_" + i, "newgeneralAtlas", "voltagerect", Vector3.zero,
                    new Vector3(350f, 160f, 1), UIBasicSprite.Type.Sliced);
                targetView.AddLabel(allhelp_box, "labtitle_" + i, "MSYH", Configration.helptitle[helptype][i], Color.yellow,
                    new Vector3(-150f, 50f, 0f), Vector3.one * 18, UILabel.Effect.Outline, UIWidget.Pivot.Left);
                var exptext = targetView.AddLabel(allhelp_box, "lab_" + i, "MSYH", Configration.helpInfo[helptype][i], Color.white,
                    new Vector3(-150f, 30f, 0f), Vector3.one * 18, UILabel.Effect.Outline, UIWidget.Pivot.TopLeft);
                // Fixing the width at 320 and letting the height grow makes long help text wrap
                // downward from the top-left pivot instead of widening the box.
                exptext.width = 320;
                NGUIFix26To35.SetUILabelOverflow(exptext, "ResizeHeight");
                // A helpjump value of 0 means the entry gets no jump button. Any other value
                // becomes the number after helpbut_ in the button name, which OnClick parses to
                // pick the target screen; for example, a value of 8 yields helpbut_8 and leads to
                // the holy stone branch.
                if (Configration.helpjump[helptype][i] != 0) {
                    targetView.AddColorButton(allhelp_box, "helpbut_" + Configration.helpjump[helptype][i], "newgeneralAtlas",
                        Common.getLocaleString("cs_TargetMediator_646_0"), UnityEngine.Color.white, "button_2", "button_2", "pressbutton_2","button_2",
                        new Vector3(120f, -50f, 0f), Vector3.one, new Vector3(0, -2f, -1f), Vector3.one * 16);
                }
                allhelp_box.AddComponent<UIDragScrollView>();
            }

            // The title label and back button are parented to the panel, not the grid, so the back
            // handler destroys them through these fields; each call overwrites both references.
            helptitlelab = targetView.AddLabel(targetPanel.gameObject, "helptitle", string.Empty,
                Configration.helpName[helptype], Color.yellow, new Vector3(0f, 140f, 0f),
                Vector3.one * 18, UILabel.Effect.Outline);

            helpbackbut = targetView.AddColorButton(targetPanel.gameObject, "backbut", "newgeneralAtlas", Common.getLocaleString("cs_TargetMediator_636_0"),
                UnityEngine.Color.white, "button_2", "button_2", "pressbutton_2","button_2", new Vector3(320f, 140f, 0f),
                Vector3.one, new Vector3(0, -2f, -1f), Vector3.one * 16);

            NGUIFix26To35.SetGridPositon(allhelpinfoListDraggablePanel, gridallhelpinfo, new Vector3(15f, 45f, -1f));
        }

        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name) {
            }
        }

        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            // A name such as AllHelpButton_3 splits into AllHelpButton and 3; exact names are
            // matched first, so only the remaining names reach the prefix checks in the default
            // branch.
            var key = sender.name.Split('_');


            switch (sender.name) {
                case "closeButton":
                   
                    Facade.RemoveMediator(MEDIATOR_NAME);
                        
                    break;

                case "backbut":
                    // Back restores the category grid that was hidden when a category opened, then
                    // destroys every entry found by its box collider under the entry grid.
                    gridallhelp.gameObject.SetActive(true);
                    BoxCollider[] destory_allhelpinfo = gridallhelpinfo.gameObject.GetComponentsInChildren<BoxCollider>();
                    for (int i = 0; i < destory_allhelpinfo.Length; i++) {
                        var allhelpinfo = destory_allhelpinfo[i];
                        // Detaching first takes the entry out of the grid's hierarchy at once,
                        // since Object.Destroy only takes effect at the end of the frame.
                        allhelpinfo.transform.parent = null;
                        UnityEngine.Object.Destroy(allhelpinfo.gameObject);
                    }
                    // These are the title and back button that InitHelpInfo added to the panel;
                    // removing them keeps the next category from stacking a second pair.
                    if (helptitlelab.gameObject != null)
                        UnityEngine.Object.Destroy(helptitlelab.gameObject);
                    if (helpbackbut.gameObject != null)
                        UnityEngine.Object.Destroy(helpbackbut.gameObject);
                    break;

                default:
                    if (key [0].Equals("AllHelpButton")) {
                        // Hiding the category grid and building entries for the parsed index
                        // switches to the second level; for example, AllHelpButton_2 opens
                        // helptype 2.
                        gridallhelp.gameObject.SetActive(false);
                        var helptype = int.Parse(key [1]);
                        InitHelpInfo(helptype);
                    } else if (key [0].Equals("helpbut")) {
                        // The number comes from the helpjump table through the button name. Any
                        // nonzero value closes this help screen before the next screen is
                        // requested, even a value that no case handles.
                        var type = int.Parse(key [1]);
                        if (type != 0) {
                            Facade.RemoveMediator(MEDIATOR_NAME);
                        }
                        switch (type) {
                            case 1:
                                SendNotification("CMD_PopupMenuCommand", typeof(ChurchMediator));
                                break;
                            case 2:
                                // Below level 11 the explore screen is not opened and a type-2 tip
                                // is shown instead. If a tips mediator already exists, it is
                                // removed and SHOW_TIPS is sent; otherwise the tips screen is
                                // popped up.
                                if (myInfo.Level < 11) {
                                    gameStatus.TipsType = 2;
                                    gameStatus.dialogTips = Common.getLocaleString("cs_GetMoneyMediator_99_0");
                                    if (Facade.HasMediator("MEDIATOR_DialogTipsMediator")) {
                                        Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                                        SendNotification("SHOW_TIPS");
                                    } else {
                                        SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                                    }
                                } else {
                                SendNotification("CMD_PopupMenuCommand", typeof(ExploreMenuMediator));
                                }
                                break;
                            case 3:
                                SendNotification("CMD_PopupMenuCommand", typeof(WorldMapMediator));
                            break;
                        case 4:
                        case 6:
                        case 7:
                            // Types 4, 6 and 7 share one target: the all-soldier list, requested
                            // as a popup through an OpenWindowParmVO carrying a single sbyte
                            // parameter of 2, rather than as a bare type.
                            gameStatus.ShowSoldierType = AllSoldierListMediator.SHOW_TYPE.AllSoldier;
                            var open = new OpenWindowParmVO();
                            open.openMode = OpenWindowParmVO.OpenMode.Popup;
                            open.WindowType = typeof(AllSoldierListMediator);
                            open.Paramers = new object[] { (sbyte) 2};
                            SendNotification("CMD_PopupMenuCommand", open);
                                break;
                            case 5:
                            SendNotification("CMD_PopupMenuCommand", typeof(TrainMediator));
                                break;
                            case 8:
                                // Same gate as type 2 but at level 15, with its own tip text; the
                                // break inside the if skips the soldier selection.
                                if (myInfo.Level < 15) {
                                    gameStatus.TipsType = 2;
                                    gameStatus.dialogTips = Common.getLocaleString("cs_TargetMediator_862_0");
                                    if (Facade.HasMediator("MEDIATOR_DialogTipsMediator")) {
                                        Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                                        SendNotification("SHOW_TIPS");
                                    } else {
                                        SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                                    }
                                    break;
                                }
                                // Scans all soldiers, skipping null entries, and keeps the
                                // smallest sid among those fighting. For example, fighting sids 7,
                                // 3 and 9 store 7 first, then 3, and 9 is not smaller, so 3 is
                                // kept; with none fighting, 0 is stored.
                                selectedsid = 0;
                                foreach (int dic in myInfo.Soldiers.Keys) {
                                    SoldierData sd = myInfo.Soldiers [dic];
                                    if (sd == null) {
                                        continue;
                                    }
                                    if (sd.isFighting) {
                                        if (selectedsid == 0) {
                                            selectedsid = sd.sid;
                                        }
                                        if (selectedsid > sd.sid) {
                                            selectedsid = sd.sid;
                                        }
                                    }
                                }
                                // The selection is handed over through the shared game status, set
                                // before the holy stone screen is requested.
                                gameStatus.soldierId = selectedsid;
                            SendNotification("CMD_PopupMenuCommand", typeof(HolyStoneMediator));
                                break;
                            case 9:
                            SendNotification("CMD_PopupMenuCommand", typeof(ComposeMediator));
                                break;
                            case 10:
                            case 11:
                            case 12:
                            // Types 10, 11 and 12 all open the same formation screen.
                            SendNotification("CMD_PopupMenuCommand", typeof(NewFormationMediator));
                                break;
                            case 13:
                                // IsVip is cleared before the VIP screen is requested, so that
                                // screen sees false in the shared game status.
                                gameStatus.IsVip = false;
                                SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator));
                                break;
                            case 14:
                                case 18:
                                // Types 14 and 18 both lead to the task screen.
                                SendNotification("CMD_PopupMenuCommand", typeof(TaskMediator));
                                break;
                            case 15:
                                SendNotification("CMD_PopupMenuCommand", typeof(MysteryShopMediator));
                                break;
                            case 16:
                                SendNotification("CMD_PopupMenuCommand", typeof(ShopMediator));
                                break;
                            case 17:
                                SendNotification("CMD_PopupMenuCommand", typeof(FriendMediator));
                                break;
                        default:
                            break;
                    }
                }
                break;
            }
        }
    }
}
