/*
 * Drives the formation selection dialog. Once the view is built it sets a request message on the
 * socket proxy. When a byte reply arrives it reads the current formation and each formation's
 * level, then builds one scrollable button per configured formation with name, level, icon and
 * bonus text. The highlighted button and the scroll position come from the shared GameStatusVO.
 * Clicking a button writes the chosen index back to it and broadcasts the change before the dialog
 * removes itself. At newbie guide step 29, input is limited to the dialog and the second button,
 * which is marked by a pulsing ring and an arrow.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Assets.valdaren.framework;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using PureMVC.Interfaces;
using UnityEngine;

namespace Assets.valdaren.Spartacus.View
{
    /// <summary>
    /// 阵型列表
    /// </summary>
    internal class FormationListDialogMediator : ValdarenMediator
    {
        /// <summary>
        /// 界面名字
        /// </summary>
        public const string MEDIATOR_NAME = "MEDIATOR_FormationListDialogMediator";



        private MyInfoVo myInfo;
        /// <summary>
        /// Shared game state. It supplies NewbieGuideStep and JumpFormationID when the list is
        /// built, and receives IsSetFormation and changeFormationID when the dialog is closed or a
        /// formation is picked.
        /// </summary>
        private GameStatusVO gameStatus;
        /// <summary>
        /// 阵型列表滑动条
        /// </summary>
        private UIScrollBar listBar;
        /// <summary>
        /// Layout里面的
        /// </summary>
        private FormationListDialogView formationListDialogView;
        /// <summary>
        /// 阵型列表滑动条
        /// </summary>
        private UIScrollView formationListDraggablePanel;
        /// <summary>
        /// Grid added to the list pane during view setup. Cells are 290 by 135 and stack
        /// vertically, one per formation button.
        /// </summary>
        private UIGrid formationGrid;
        /// <summary>
        /// 阵型列表
        /// </summary>
        private GameObject formationListg;
        /// <summary>
        /// Root pane of the dialog. During guide step 29 its own BoxCollider stays enabled while
        /// every collider under it is switched off.
        /// </summary>
        private GameObject formationListDialog;
        /// <summary>
        /// Current formation id as read from the reply, counted from 1; selectedFormationId holds
        /// it minus one.
        /// </summary>
        private int curFormationId;
        /// <summary>
        /// 选中阵型
        /// </summary>
        private int selectedFormationId;
        /// <summary>
        /// 己方阵型信息
        /// </summary>
        private int[] playerFormationInfo;
        /// <summary>
        /// 当前阵型选中框
        /// </summary>
        private UISprite[] curFormationrectPress = new UISprite[5];
        /// <summary>
        /// 数据流
        /// </summary>
        private DataInputStream dis = new DataInputStream();

        /// <summary>
        /// Button for formation index 1, kept so that guide step 29 can re-enable only its
        /// collider.
        /// </summary>
        private GameObject tempButtong;
        /// <summary>
        /// Pulsing guide ring. It is created during guide step 29, and any earlier one is destroyed
        /// before a new one is made.
        /// </summary>
        private GameObject ringg;
        /// <summary>
        /// Pulse state of the ring: 1 means shrunk and the next tween grows it, 2 means grown and
        /// the next tween shrinks it, and 0 matches neither case, so the pulse stops.
        /// </summary>
        private Byte ringtype;
        /// <summary>
        /// Arrow animation shown next to the guided button during guide step 29.
        /// </summary>
        private FSpriteAnimation arrowFsa;
        
        /// <summary>
        /// 构造函数
        /// </summary>
        public FormationListDialogMediator() : base(MEDIATOR_NAME, new GameObject("FormationListDialogView").AddComponent<FormationListDialogView>(), false)
        {

        }

        /// <summary>
        /// 关注通知
        /// </summary>
        /// <returns></returns>
        public override IList<string> ListNotificationInterests()
        {
            // Index 19 of the header table matches the 19 used for the Message built in
            // OnInitializeViewCompleted.
            List<string> list = new List<string>();
            list.Add(MSG_Define.MSG_HEADER_NAME[19]);
            list.Add("NOTIFICATION_GUIDE_CHANGED");
            return list;
        }


        /// <summary>
        /// 加载
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            // Both value objects are fetched once here and reused for the mediator's life.
            // gameStatus must be set before OnInitializeViewCompleted reads NewbieGuideStep.
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
        }

        /// <summary>
        /// 加载面板
        /// </summary>
        /// <param name="valdarenView"></param>
        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            // Every pane, scroll bar and widget below is looked up through this view, so it must
            // be assigned first.
            formationListDialogView = this.ViewComponent as FormationListDialogView;

            formationListDialog = formationListDialogView.getPane("FormationListDialog").gameObject;

            formationListg = formationListDialogView.getPane("FormationList").gameObject;
            listBar = formationListDialogView.getScrollBar("scrollbar");

            // The list pane already carries a UIScrollView. Dragging is disabled when all the
            // buttons fit inside it.
            formationListDraggablePanel = formationListg.GetComponent<UIScrollView>();
            formationListDraggablePanel.disableDragIfFits = true;
            // The grid is added here, so the buttons that processFormation later creates under
            // formationListg are laid out by it. The cell width of 290 matches the width of the
            // button colliders.
            formationGrid = formationListg.AddComponent<UIGrid>();
            formationGrid.cellWidth = 290;
            formationGrid.cellHeight = 135;
            formationGrid.arrangement = UIGrid.Arrangement.Vertical;


            formationListDraggablePanel.showScrollBars = UIScrollView.ShowCondition.WhenDragging;

            // Guide step 29 switches off every collider under the dialog, then turns the dialog's
            // own collider back on, because GetComponentsInChildren also returns the root's
            // component. No buttons exist yet, so processFormation repeats this lock once they are
            // built.
            if(gameStatus.NewbieGuideStep == 29)
            {
                BoxCollider[] boxColliders = formationListDialog.GetComponentsInChildren<BoxCollider>();
                foreach(BoxCollider boxCollider in boxColliders)
                {
                    boxCollider.enabled = false;
                }
                
                formationListDialog.GetComponent<BoxCollider>().enabled = true;
                
                
            }
            // The socket proxy's Data is set only after the panes and the grid are ready, so the
            // reply handled in processFormation finds the list set up.
            Message origin = new Message(19, 1);
            Facade.RetrieveProxy("PROXY_SocketProxy").Data = origin;

            
        }


        /// <summary>
        /// Fills one formation button: a background sprite stored in curFormationrectPress[i] for
        /// later highlighting, a title bar, a name label with level, the type 0 bonus text from
        /// showdetailstr, and the icon formationicon_i. It reads playerFormationInfo, so that array
        /// must be filled before this runs.
        /// </summary>
        private void initFormationButton(GameObject g, int i)
        {
            curFormationrectPress[i] = formationListDialogView.AddImage(g, "imgFormationItemBg", "newgeneralAtlas", "voltagerect", new Vector3(0, 0, -1), new Vector3(340, 130, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            formationListDialogView.AddImage(g, "imgFormationTitle", "newgeneralAtlas", "rect_5", new Vector3(0, 60, -1), new Vector3(332, 20, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

            // Level 0 is labelled Lv1 and level 10 Lv10; any other level prints as it is, e.g. 3
            // gives Lv3.
            switch (playerFormationInfo[i])
            {
                case 0:
                    formationListDialogView.AddLabel(g, "labFormationName", string.Empty, Configration.myform[i].name + " Lv1", Color.white, new Vector3(50, 28, -1), Vector3.one * 17f, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                    showdetailstr(g, i, 0);
                    break;
                case 10:
                    formationListDialogView.AddLabel(g, "labFormationName", string.Empty, Configration.myform[i].name + " Lv10", Color.white, new Vector3(50, 28, -1), Vector3.one * 17f, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                    showdetailstr(g, i, 0);
                    break;
                default:
                    formationListDialogView.AddLabel(g, "labFormationName", string.Empty, Configration.myform[i].name + " Lv" + playerFormationInfo[i], Color.white, new Vector3(50, 28, -1), Vector3.one * 17f, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                    showdetailstr(g, i, 0);
                    break;
            }

            // The icon holder is scaled to 0.6 and sits at x -95, left of the text labels at x 50.
            GameObject gg = formationListDialogView.AddSprite(g, "formationIcong", new Vector3(-95, -5, -2), Vector3.one * 0.6f);
            formationListDialogView.AddImage(gg, "formationIcon", "formationAtlas", "formationicon_" + i, new Vector3(0, 0, -2), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            formationListDialogView.AddImage(g, "formationRect_0", "formationAtlas", "formationlab_1", new Vector3(50, 5, -2), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
        }


        /// <summary>
        /// Adds the bonus labels for formation selectid under g. The config detail text is split at
        /// its placeholders, and numbers from levelupnum are placed between the pieces. A formation
        /// whose count is 6 shows two values split into two lines at '|'; any other count shows one
        /// value. type picks the layout: 0 shows the current level beside the icon, 1 the first
        /// level centred, 3 the current level centred, and 2 the current level on the left with the
        /// next on the right.
        /// </summary>
        private void showdetailstr(GameObject g, int selectid, int type)
        {
            string detailstr = string.Empty;
            Debug.Log("selectid =" + selectid);
            Debug.Log("Configration.myform[selectid].count =" + Configration.myform[selectid].count);
            Debug.Log("Configration.myform[selectid].level =" + Configration.myform[selectid].level);
            // The English build splits on the literal {s}; the other branch below splits on the
            // letter s.
            if (Configration.isEngVerBuilding)
            {
                string[] n = new string[1] { "{s}" };
                string[] m = new string[2];

                // m[0] is the text before the first {s} and m[1] the text between the first and
                // the second.
                m = Configration.myform[selectid].detail.Split(n, StringSplitOptions.None);
                // Worked example for count 6 at level 3: detail A{s}|B{s} with levelupnum[0][2] =
                // 12 and levelupnum[1][2] = 8 builds A12|B8, which shows as A12 above B8.
                if (Configration.myform[selectid].count == 6)
                {
                    if (type == 0)
                    {
                        // Level k reads column k minus 1. Level 0 reads column 0, the same values
                        // as level 1.
                        if (playerFormationInfo[selectid] == 0)
                        {
                            detailstr = m[0] + string.Empty + Configration.myform[selectid].levelupnum[0][0] + m[1] + string.Empty + Configration.myform[selectid].levelupnum[1][0];
                        }
                        else
                        {
                            detailstr = m[0] + string.Empty + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid] - 1] + m[1] + string.Empty + Configration.myform[selectid].levelupnum[1][playerFormationInfo[selectid] - 1];

                        }
                        // The combined text must contain a '|'. The two halves become the two
                        // label lines, detailLines[0] and detailLines[1].
                        string[] detailLines = detailstr.Split('|');
                        // The label text comes from detailLines, not from the joined detailstr.
                        detailstr = detailLines[0] + "\n" + detailLines[1];

                        formationListDialogView.AddLabel(g, "formationBuff_0", string.Empty, detailLines[0], Color.white, new Vector3(50f, -22f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                        formationListDialogView.AddLabel(g, "formationBuff_1", string.Empty, detailLines[1], Color.white, new Vector3(50f, -44f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                    }
                    else if (type == 2)
                    {
                        if (playerFormationInfo[selectid] == 0)
                        {
                            detailstr = m[0] + string.Empty + Configration.myform[selectid].levelupnum[0][0] + m[1] + string.Empty + Configration.myform[selectid].levelupnum[1][0];
                        }
                        else
                        {
                            detailstr = m[0] + string.Empty + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid] - 1] + m[1] + string.Empty + Configration.myform[selectid].levelupnum[1][playerFormationInfo[selectid] - 1];

                        }
                        string[] detailLines = detailstr.Split('|');
                        detailstr = detailLines[0] + "\n" + detailLines[1];

                        formationListDialogView.AddLabel(g, "formationBuff_0", string.Empty, detailLines[0], Color.white, new Vector3(-90f, -55f, -10), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                        formationListDialogView.AddLabel(g, "formationBuff_1", string.Empty, detailLines[1], Color.white, new Vector3(-90f, -78f, -10), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);

                        // The right column reads the column equal to the level, one past the left
                        // column, e.g. level 3 reads column 3 against column 2. At level 0 both
                        // columns read column 0.
                        detailstr = m[0] + string.Empty + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid]] + m[1] + string.Empty + Configration.myform[selectid].levelupnum[1][playerFormationInfo[selectid]];
                        string[] secondDetailLines = detailstr.Split('|');
                        formationListDialogView.AddLabel(g, "formationBuff_2", string.Empty, secondDetailLines[0], Color.white, new Vector3(90f, -55f, -10), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                        formationListDialogView.AddLabel(g, "formationBuff_3", string.Empty, secondDetailLines[1], Color.white, new Vector3(90f, -78f, -10), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                    }
                    else if (type == 3)
                    {
                        // This layout has no level 0 case, so the level must be at least 1 to give
                        // a valid column level minus 1.
                        detailstr = m[0] + string.Empty + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid] - 1] + m[1] + string.Empty + Configration.myform[selectid].levelupnum[1][playerFormationInfo[selectid] - 1];
                        string[] detailLines = detailstr.Split('|');
                        detailstr = detailLines[0] + "\n" + detailLines[1];

                        formationListDialogView.AddLabel(g, "formationBuff_0", string.Empty, detailLines[0], Color.white, new Vector3(0f, -55f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                        formationListDialogView.AddLabel(g, "formationBuff_1", string.Empty, detailLines[1], Color.white, new Vector3(0f, -78f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                    }
                    else if (type == 1)
                    {
                        // Always column 0, whatever the player's level.
                        detailstr = m[0] + string.Empty + Configration.myform[selectid].levelupnum[0][0] + m[1] + string.Empty + Configration.myform[selectid].levelupnum[1][0];
                        string[] detailLines = detailstr.Split('|');
                        detailstr = detailLines[0] + "\n" + detailLines[1];

                        formationListDialogView.AddLabel(g, "formationBuff_0", string.Empty, detailLines[0], Color.white, new Vector3(0f, -55f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                        formationListDialogView.AddLabel(g, "formationBuff_1", string.Empty, detailLines[1], Color.white, new Vector3(0f, -78f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                    }
                }
                else
                {
                    // Single-value formations get one label: the text before the first placeholder
                    // followed by the number.
                    if (type == 0)
                    {
                        if (playerFormationInfo[selectid] == 0)
                        {

                            formationListDialogView.AddLabel(g, "formationBuff_0", string.Empty, m[0] + string.Empty + Configration.myform[selectid].levelupnum[0][0], Color.white, new Vector3(50f, -34f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                        }
                        else
                        {
                            formationListDialogView.AddLabel(g, "formationBuff_0", string.Empty, m[0] + string.Empty + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid] - 1], Color.white, new Vector3(50f, -34f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);

                        }
                    }
                    else if (type == 2)
                    {
                        if (playerFormationInfo[selectid] == 0)
                        {
                            formationListDialogView.AddLabel(g, "formationBuff_0", string.Empty, m[0] + string.Empty + Configration.myform[selectid].levelupnum[0][0], Color.white, new Vector3(-90f, -67f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                            // At level 0 the two labels show columns 0 and 1. Otherwise they show
                            // level minus 1 and level, e.g. level 2 shows columns 1 and 2.
                            formationListDialogView.AddLabel(g, "formationBuff_1", string.Empty, m[0] + string.Empty + Configration.myform[selectid].levelupnum[0][1], Color.white, new Vector3(90f, -67f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                        }
                        else
                        {
                            formationListDialogView.AddLabel(g, "formationBuff_0", string.Empty, m[0] + string.Empty + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid] - 1], Color.white, new Vector3(-90f, -67f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                            formationListDialogView.AddLabel(g, "formationBuff_1", string.Empty, m[0] + string.Empty + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid]], Color.white, new Vector3(90f, -67f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);

                        }
                    }
                    else if (type == 1)
                    {
                        // Type 1 again shows column 0 regardless of level, centred at x 0.
                        formationListDialogView.AddLabel(g, "formationBuff_0", string.Empty, m[0] + string.Empty + Configration.myform[selectid].levelupnum[0][0], Color.white, new Vector3(0f, -67f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                    }
                    else if (type == 3)
                    {
                        formationListDialogView.AddLabel(g, "formationBuff_0", string.Empty, m[0] + string.Empty + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid] - 1], Color.white, new Vector3(0f, -67f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                    }
                }

            }
            else
            {
                // The detail text is split on every letter s, so arrStr[0] and arrStr[1] are the
                // pieces before and after the first s.
                string[] arrStr = Configration.myform[selectid].detail.Split(new char[] { 's' });
                // Same layouts, positions and column rules as the English branch, with arrStr in
                // place of m.
                if (Configration.myform[selectid].count == 6)
                {
                    if (type == 0)
                    {
                        if (playerFormationInfo[selectid] == 0)
                        {
                            // Level 0 reads column 0; otherwise level minus 1, e.g. level 4 reads
                            // column 3.
                            detailstr = arrStr[0] + string.Empty + Configration.myform[selectid].levelupnum[0][0] + arrStr[1] + string.Empty + Configration.myform[selectid].levelupnum[1][0];
                        }
                        else
                        {
                            detailstr = arrStr[0] + string.Empty + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid] - 1] + arrStr[1] + string.Empty + Configration.myform[selectid].levelupnum[1][playerFormationInfo[selectid] - 1];

                        }
                        string[] detailLines = detailstr.Split('|');
                        detailstr = detailLines[0] + "\n" + detailLines[1];

                        formationListDialogView.AddLabel(g, "formationBuff_0", string.Empty, detailLines[0], Color.white, new Vector3(50f, -22f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                        formationListDialogView.AddLabel(g, "formationBuff_1", string.Empty, detailLines[1], Color.white, new Vector3(50f, -44f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                    }
                    else if (type == 2)
                    {
                        if (playerFormationInfo[selectid] == 0)
                        {
                            detailstr = arrStr[0] + string.Empty + Configration.myform[selectid].levelupnum[0][0] + arrStr[1] + string.Empty + Configration.myform[selectid].levelupnum[1][0];
                        }
                        else
                        {
                            detailstr = arrStr[0] + string.Empty + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid] - 1] + arrStr[1] + string.Empty + Configration.myform[selectid].levelupnum[1][playerFormationInfo[selectid] - 1];

                        }
                        string[] detailLines = detailstr.Split('|');
                        detailstr = detailLines[0] + "\n" + detailLines[1];

                        formationListDialogView.AddLabel(g, "formationBuff_0", string.Empty, detailLines[0], Color.white, new Vector3(-90f, -55f, -10), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                        formationListDialogView.AddLabel(g, "formationBuff_1", string.Empty, detailLines[1], Color.white, new Vector3(-90f, -78f, -10), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);

                        // The right pair reads one column past the left pair, e.g. level 4 reads
                        // column 4 beside column 3.
                        detailstr = arrStr[0] + string.Empty + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid]] + arrStr[1] + string.Empty + Configration.myform[selectid].levelupnum[1][playerFormationInfo[selectid]];
                        string[] secondDetailLines = detailstr.Split('|');
                        formationListDialogView.AddLabel(g, "formationBuff_2", string.Empty, secondDetailLines[0], Color.white, new Vector3(90f, -55f, -10), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                        formationListDialogView.AddLabel(g, "formationBuff_3", string.Empty, secondDetailLines[1], Color.white, new Vector3(90f, -78f, -10), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                    }
                    else if (type == 3)
                    {
                        // As in the English branch, type 3 needs a level of at least 1.
                        detailstr = arrStr[0] + string.Empty + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid] - 1] + arrStr[1] + string.Empty + Configration.myform[selectid].levelupnum[1][playerFormationInfo[selectid] - 1];
                        string[] detailLines = detailstr.Split('|');
                        detailstr = detailLines[0] + "\n" + detailLines[1];

                        formationListDialogView.AddLabel(g, "formationBuff_0", string.Empty, detailLines[0], Color.white, new Vector3(0f, -55f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                        formationListDialogView.AddLabel(g, "formationBuff_1", string.Empty, detailLines[1], Color.white, new Vector3(0f, -78f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                    }
                    else if (type == 1)
                    {
                        detailstr = arrStr[0] + string.Empty + Configration.myform[selectid].levelupnum[0][0] + arrStr[1] + string.Empty + Configration.myform[selectid].levelupnum[1][0];
                        string[] detailLines = detailstr.Split('|');
                        detailstr = detailLines[0] + "\n" + detailLines[1];

                        formationListDialogView.AddLabel(g, "formationBuff_0", string.Empty, detailLines[0], Color.white, new Vector3(0f, -55f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                        formationListDialogView.AddLabel(g, "formationBuff_1", string.Empty, detailLines[1], Color.white, new Vector3(0f, -78f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                    }
                }
                else
                {
                    if (type == 0)
                    {
                        if (playerFormationInfo[selectid] == 0)
                        {

                            formationListDialogView.AddLabel(g, "formationBuff_0", string.Empty, arrStr[0] + string.Empty + Configration.myform[selectid].levelupnum[0][0], Color.white, new Vector3(50f, -34f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                        }
                        else
                        {
                            // Current level's value beside the icon, vertically centred at y -34
                            // because there is only one line.
                            formationListDialogView.AddLabel(g, "formationBuff_0", string.Empty, arrStr[0] + string.Empty + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid] - 1], Color.white, new Vector3(50f, -34f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);

                        }
                    }
                    else if (type == 2)
                    {
                        if (playerFormationInfo[selectid] == 0)
                        {
                            formationListDialogView.AddLabel(g, "formationBuff_0", string.Empty, arrStr[0] + string.Empty + Configration.myform[selectid].levelupnum[0][0], Color.white, new Vector3(-90f, -67f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                            formationListDialogView.AddLabel(g, "formationBuff_1", string.Empty, arrStr[0] + string.Empty + Configration.myform[selectid].levelupnum[0][1], Color.white, new Vector3(90f, -67f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                        }
                        else
                        {
                            formationListDialogView.AddLabel(g, "formationBuff_0", string.Empty, arrStr[0] + string.Empty + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid] - 1], Color.white, new Vector3(-90f, -67f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                            // The right label shows the next level's value, the column equal to
                            // the current level.
                            formationListDialogView.AddLabel(g, "formationBuff_1", string.Empty, arrStr[0] + string.Empty + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid]], Color.white, new Vector3(90f, -67f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);

                        }
                    }
                    else if (type == 1)
                    {
                        formationListDialogView.AddLabel(g, "formationBuff_0", string.Empty, arrStr[0] + string.Empty + Configration.myform[selectid].levelupnum[0][0], Color.white, new Vector3(0f, -67f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                    }
                    else if (type == 3)
                    {
                        // Type 3 with a single value also reads level minus 1 and needs a level of
                        // at least 1.
                        formationListDialogView.AddLabel(g, "formationBuff_0", string.Empty, arrStr[0] + string.Empty + Configration.myform[selectid].levelupnum[0][playerFormationInfo[selectid] - 1], Color.white, new Vector3(0f, -67f, -1), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                    }
                }

            }

        }
        /// <summary>
        /// 设置选中的阵型
        /// </summary>
        /// <param name="index">Index.</param>
        private void setFormationRect(int index)
        {
            // Gives the pressed sprite to slot index and the normal sprite to the other four
            // slots. An index outside 0 to 4 leaves all five unpressed.
            for (int i = 0; i < 5; i++)
            {
                if (i == index)
                {
                    this.curFormationrectPress[i].spriteName = "voltagerectpress";
                    
                }
                else
                {
                    this.curFormationrectPress[i].spriteName = "voltagerect";
                    
                }

            }

        }

        /// <summary>
        /// 进入战场问询阵型列表返回处理,设置阵型
        /// </summary>
        private void processFormation()
        {
     
            GameObject formationButtong;

            // Reads the reply from dis, which HandleNotification positions at byte 1. The layout
            // is a byte that must be 1, the current formation id, a count, then count pairs of
            // formation id (counted from 1) and level. For example, 1, 3, 2, 1, 5, 3, 10 gives
            // curFormationId 3, level 5 at index 0, level 10 at index 2, and 0 elsewhere.
            byte mc = dis.readByte();
            // Any other first byte returns before any button is built, leaving the list empty.
            if (mc != (byte)1)
            {
                return;
            }
            curFormationId = dis.readByte();
            int myformlen = dis.readByte();
            Debug.Log("len =" + myformlen);
            // The array is sized by the config, not by the count, so formations absent from the
            // reply keep level 0.
            playerFormationInfo = new int[Configration.myform.Length];
            for (int i = 0; i < myformlen; i++)
            {          
                // C# evaluates the index before the right-hand side, so the first byte of each
                // pair is the id, shifted down by one, and the second byte is the level.
                playerFormationInfo[dis.readByte() - 1] = dis.readByte();
                Debug.Log("playerFormationInfo =" + playerFormationInfo[i]);
            }

            //阵型列表创建(页面开始之初)
            for (int i = 0; i < Configration.myform.Length; i++)
            {
                // Names carry the index as two hex digits, e.g. formButton_03 for index 3. OnClick
                // reads the part after the underscore back as the chosen index.
                formationButtong = formationListDialogView.AddSprite(formationListg, "formButton_" + i.ToString("x2"), Vector3.zero, Vector3.one);
                initFormationButton(formationButtong, i);
                // The collider is 290 by 136, matching the grid cell, so the whole cell responds
                // to clicks.
                formationListDialogView.AddBoxCollider(formationButtong, new Vector3(0, 0, -1), new Vector3(290, 136, formationListDialogView.getBoxColliderZValue()));
                // UIDragScrollView lets a drag that starts on a button scroll the list.
                formationButtong.AddComponent<UIDragScrollView>();

                if (i == 1)
                {
                    tempButtong = formationButtong;

                }

              

            }
            //设置选中阵型
            setFormationRect(gameStatus.JumpFormationID);
            // Places the grid in the scroll view with offset (0, 70, -3), after every button has
            // been added.
            NGUIFix26To35.SetGridPositon(formationListDraggablePanel, formationGrid, new Vector3(0, 70, -3));
            //滑动条
            if (gameStatus.NewbieGuideStep >= 25)
            {
                // JumpFormationID / 4 maps indices 0 to 4 onto the bar's range of 0 to 1, e.g.
                // index 2 gives 0.5. Before guide step 25 the bar is left where it is.
                UIScrollBarDelaySetting.SetValue(listBar, gameStatus.JumpFormationID / 4f, 2);
            }
            //当前阵型
            selectedFormationId = curFormationId - 1;          
             //新手引导特别处理
            if (gameStatus.NewbieGuideStep == 29)
            {
                Debug.Log("iiiiiiiiii");

                // Repeats the step 29 lock now that the buttons exist. Only the dialog and the
                // index 1 button stay clickable, and that button's drag scroll is turned off so
                // the list cannot be dragged from it.
                BoxCollider[] boxColliders = formationListDialog.GetComponentsInChildren<BoxCollider>();
                foreach (BoxCollider boxCollider in boxColliders)
                {
                    boxCollider.enabled = false;
                }

                formationListDialog.GetComponent<BoxCollider>().enabled = true;
                tempButtong.GetComponent<BoxCollider>().enabled = true;   
                tempButtong.GetComponent<UIDragScrollView>().enabled = false;
               
                // Clears an earlier ring so a repeated reply leaves only one.
                if (ringg != null)
                {
                    ringtype = 0;
                    UnityEngine.Object.Destroy(ringg);
                }

                ringg = formationListDialogView.AddSprite(formationListDialog, "ringg", new Vector3(0, -70, -9), Vector3.one);
                formationListDialogView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                
                // Starts the pulse by shrinking the ring to 0.8 with alpha 150 over 0.8 seconds.
                // ringtype 1 tells OnObjectTweenOver to grow it next.
                addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.8f, new Color32(255, 255, 255, 150));
                startTween(true);
                ringtype = 1;
                // The arrow sits at (180, -75), rotated 270 degrees, and plays back and forth at 5
                // frames per second.
                arrowFsa = formationListDialogView.AddAnimation(formationListDialog, "arrowAnim", new Vector3(180, -75, -10), Vector3.one, "npcAtlas", "arrowgogo", true);
                arrowFsa.SetFps(5f);
                arrowFsa.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270f));
                arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
            }
            
        }


        /// <summary>
        /// tween完成处理
        /// </summary>
        /// <param name="obj">Object.</param>
        public override void OnObjectTweenOver(GameObject obj)
        {
            base.OnObjectTweenOver(obj);
            // Keeps the guide ring pulsing. Each finished tween on ringg starts the opposite one,
            // between 0.8 at alpha 150 and 1.3 fully opaque, and flips ringtype between 1 and 2.
            // Tweens on other objects are ignored here.
            switch (obj.name)
            {
                case "ringg":
                    if (ringg != null)
                    {
                        if (ringtype == 1)
                        {
                            addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 1.3f, new Color32(255, 255, 255, 255));
                            startTween(true);
                            ringtype = 2;
                        }
                        else if (ringtype == 2)
                        {
                            addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.8f, new Color32(255, 255, 255, 150));
                            startTween(true);
                            ringtype = 1;

                        }
                    }
                    break;
               
            }

        }

        /// <summary>
        /// 通知处理
        /// </summary>
        /// <param name="notification"></param>
        public override void HandleNotification(INotification notification)
        {
            
            switch (notification.Name)
            {
                case "MSG_ARRAY":
                    // The body is taken as a raw byte array, and reading starts at position 1,
                    // skipping byte 0, so processFormation reads the 1 check byte first.
                    dis.setBuffer(notification.Body as byte[]);
                    dis.setPosition(1);
                   

                    //阵型列表返回处理
                    processFormation();
                    break;

            }
        }

        /// <summary>
        /// 点击处理
        /// </summary>
        /// <param name="sender"></param>
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            // The tips dialog is removed on every click, before the sender is checked.
            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
            // For formButton_03 this gives formButton and 03.
            string[] cc = sender.name.Split('_');
            switch (sender.name)
            {
                case "closeButton":
                    // Closing without choosing clears IsSetFormation before the mediator removes
                    // itself.
                    gameStatus.IsSetFormation = false;
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
             
               
                default:
                    if (sender.name.StartsWith("formButton_"))
                    {
                        // The chosen index is stored before the notifications go out, so
                        // CHANGEFORMATION handlers can read it, e.g. formButton_03 stores 3.
                        gameStatus.changeFormationID = Convert.ToByte(cc[1]);
                        
                        this.SendNotification("CHANGEFORMATION");
                        // Removes this mediator and the tips mediator, then asks for the formation
                        // to be saved.
                        Facade.RemoveMediator(MEDIATOR_NAME);
                        Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                        SendNotification("NEED_TO_SAVE_FORMATION");
                    }
                    break;

            }
        }
    }
}
