/*
 * Builds a four-tab panel that lists equipment suits. Once the view is ready, the mediator gathers
 * the tab buttons, sets up a drag panel with a vertical grid, and fills the list for tab 0. It
 * then hides the loading indicator that OnRegister showed. Clicking a tab restyles all four
 * buttons and rebuilds the list, and the tab index serves as the job filter and as the block
 * offset into the bonus table. The close button removes the mediator.
 */
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.Model.vo;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.valdaren.Spartacus.View.Component;
using System.Xml;

namespace Assets.valdaren.Spartacus.View
{
    class ShowSuitPropertyMediator : ValdarenMediator
    {
        public const string MEDIATOR_NAME = "MEDIATOR_ShowSuitPropertyMediator";
        private GameStatusVO gameStatus;
        private ShowSuitPropertyView showSuitPropertyView;
        private UIPanel showSuitListPanel;
        private UIScrollView showSuitListDragPanel;
        private UIGrid showsuitGrid;
        /// <summary>
        /// Filled in OnInitializeViewCompleted from the buttons named butTab_0 to butTab_3, and
        /// OnClick reads the digit after the underscore back as the tab index.
        /// </summary>
        private UIImageButton[] butTab = new UIImageButton[4];
        
        public ShowSuitPropertyMediator():base(MEDIATOR_NAME, new GameObject().AddComponent<ShowSuitPropertyView>(), false) 
        { 
        }

        /// <summary>
        /// The list is empty, so this mediator gets no notifications and changes only in response
        /// to clicks.
        /// </summary>
        public override IList<string> ListNotificationInterests() 
        {
            IList<string> interests = new List<string>();

            return interests;
        }

        public override void OnRegister()
        {
            base.OnRegister();
            // The matching hide is sent at the end of OnInitializeViewCompleted, after the first
            // list has been built.
            SendNotification("MEDIATOR_NAME_SHOW_LOADING");
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
        }

        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            showSuitPropertyView = this.ViewComponent as ShowSuitPropertyView;
            for (int i = 0; i < 4; i++)
            {
                butTab[i] = showSuitPropertyView.getImageButton("butTab_" + i);
            }
            // This must come after the loop above, because selectTab dereferences every entry of
            // butTab.
            selectTab(0);
            showSuitListPanel = showSuitPropertyView.getPane("Suitlist");
            showSuitListDragPanel = showSuitListPanel.GetComponent<UIScrollView>();
            showSuitListDragPanel.disableDragIfFits = true;
            showsuitGrid = showSuitListPanel.gameObject.AddComponent<UIGrid>();
            showsuitGrid.cellWidth = 650;
            showsuitGrid.cellHeight = 155;
            showsuitGrid.arrangement = UIGrid.Arrangement.Vertical;
            // Tab 0 is built first so the list matches the tab that selectTab(0) just highlighted.
            ShowSuitlist(0);
            SendNotification("MEDIATOR_NAME_HIDE_LOADING");
        }

        /// <summary>
        /// The chosen tab gets the pressed sprite in every state, a white label, and is disabled so
        /// it can't be clicked again. The others get the plain sprite, a grey label, and stay
        /// enabled.
        /// </summary>
        private void selectTab(int index)
        {
            for (int i = 0; i < 4; i++)
            {
                if (i == index)
                {
                    butTab[i].normalSprite = "voltagerectpress";
                    butTab[i].pressedSprite = "voltagerectpress";
                    butTab[i].hoverSprite = "voltagerectpress";
                    butTab[i].disabledSprite = "voltagerectpress";

                    UISprite sprite = butTab[i].gameObject.GetComponentInChildren<UISprite>();
                    sprite.spriteName = "voltagerectpress";

                    UILabel ulab = butTab[i].gameObject.GetComponentInChildren<UILabel>();
                    ulab.color = new Color32(255, 255, 255, 255);
                    butTab[i].isEnabled = false;
                }
                else
                {
                    butTab[i].normalSprite = "voltagerect";
                    butTab[i].pressedSprite = "voltagerect";
                    butTab[i].hoverSprite = "voltagerect";
                    butTab[i].disabledSprite = "voltagerect";

                    UISprite sprite = butTab[i].gameObject.GetComponentInChildren<UISprite>();
                    sprite.spriteName = "voltagerect";

                    UILabel ulab = butTab[i].gameObject.GetComponentInChildren<UILabel>();
                    ulab.color = new Color32(170, 170, 170, 255);
                    butTab[i].isEnabled = true;
                }
            }
        }

        private void ShowSuitlist(int type)
        {
            // The spring is stopped so that a scroll animation still running does not keep moving
            // the panel while its rows are replaced.
            if (showSuitListPanel.gameObject.GetComponent<SpringPanel>() != null)
            {
                showSuitListPanel.gameObject.GetComponent<SpringPanel>().enabled = false;
            }
            // Every row gets a BoxCollider at the end of the loop below, so finding colliders is
            // how earlier rows are found. Each one is detached first, because Destroy only takes
            // effect at the end of the frame.
            BoxCollider[] childColliders = showSuitListPanel.gameObject.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider c in childColliders)
            {
                c.transform.parent = null;
                UnityEngine.Object.Destroy(c.gameObject);
            }
            // Eight rows. i/2 gives the level, 3 to 6, and i%2 picks the job text, box sprite and
            // name colour. For example, i=5 gives level 5, the second job string, and box_3.
            for (int i = 0; i < 8; i++)
            {
                GameObject go_equipList = showSuitPropertyView.AddSprite(showSuitListPanel.gameObject,"ShowsuitList_" + i.ToString("x2"), Vector3.zero, Vector3.one);
                GameObject go_showsuit = showSuitPropertyView.AddSprite(go_equipList, "suitList_" + i.ToString("x2"), new Vector3(-50, 0, -1), Vector3.one);
                showSuitPropertyView.AddImage(go_showsuit, "bg_" + i, "newgeneralAtlas", "voltagerect", new Vector3(10, -10, -3), new Vector3(560,150,1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                string job=(i%2==0)?Common.getLocaleString("cs_ShowSuitPropertyMediator_112_0"):Common.getLocaleString("cs_ShowSuitPropertyMediator_112_1");
                showSuitPropertyView.AddLabel(go_showsuit, "labtitle1", String.Empty, ((3+(i/2))).ToString()+Common.getLocaleString("cs_ShowSuitPropertyMediator_113_0")+job+Common.getLocaleString("cs_ShowSuitPropertyMediator_113_1"), Color.yellow, new Vector3(-190, 38, -4), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                // The index 8*type + i/2*2 + i%2 equals 8*type + i, so each tab reads its own
                // block of eight entries (tab 1 uses 8 to 15). Element [0] indexes propertyNames
                // and element [1] is the percent.
                showSuitPropertyView.AddLabel(go_showsuit, "labtitle2", String.Empty, Common.getLocaleString("cs_ShowSuitPropertyMediator_114_0") + Configration.propertyNames[Configration.equipAddpercent[8 * type + i / 2 * 2 + (i % 2)][0]] + "+" + Configration.equipAddpercent[8 * type + i / 2 * 2 + (i % 2)][1] + "%", Color.yellow, new Vector3(270, 38, -4), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Right);
                // Picks the Equipment nodes whose job attribute equals the tab index and whose
                // level equals the row's level.
                XmlNodeList EquipmentNodes = Configration.EquipmentXmlConfig.SelectNodes("Equipment[@job=" + type + "and(@level=" + (3 + i / 2) + ")]");
                for (int j = 0; j < EquipmentNodes.Count; j++)
                {
                    XmlElement EquipementElement = (XmlElement)EquipmentNodes[j];
                    // Items with an id above 490 are skipped, but j still advances, so later items
                    // keep their slot and leave a gap. Slot x is -200 + j*100, so j=2 sits at 0.
                    if (int.Parse(EquipementElement.GetAttribute("id")) > 490)
                    {
                        continue;
                    }
                    else
                    {
                        GameObject go_equipCase = showSuitPropertyView.AddSprite(go_showsuit, "Equip_" + j, new Vector3(-200 + j * 100, 0, -1), Vector3.one);
                        showSuitPropertyView.AddImage(go_equipCase, "bg_" + j, "newgeneralAtlas", "box_" + ((i % 2) + 2), new Vector3(0, -10, 0), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                        showSuitPropertyView.AddImage(go_equipCase, "equip_" + j, "equipAtlas", "equip_" + int.Parse(EquipementElement.GetAttribute("icon")), new Vector3(0, -40, 0), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Bottom, UISprite.FillDirection.Horizontal);

                        UILabel equipName = showSuitPropertyView.AddLabel(go_equipCase, "name_"+j, String.Empty, String.Empty, Color.white, new Vector3(0, -60, -5), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                        // The colour prefix and the closing [-] wrap the name in NGUI colour
                        // markup.
                        equipName.text = Configration.equipnameColor[(i % 2) + 2] + EquipementElement.GetAttribute("name") + "[-]";
                    }
                }
                // This collider lets UIDragScrollView drag the list from any row, and it also
                // marks the row for removal on the next rebuild.
                showSuitPropertyView.AddBoxCollider(go_equipList, new Vector3(0, 0, 0), new Vector3(560, 160, showSuitPropertyView.getBoxColliderZValue()));
                go_equipList.AddComponent<UIDragScrollView>();
            }
            // The grid is positioned only after all eight rows exist.
            NGUIFix26To35.SetGridPositon(showSuitListDragPanel,showsuitGrid,new Vector3(120,90,-1));
        }

        public override void OnClick(GameObject sender) 
        {
            base.OnClick(sender);
            // A name such as butTab_2 splits into "butTab" and "2". Names that are neither
            // closeButton nor butTab do nothing.
            String[] sArray = sender.name.Split('_');
            switch (sender.name)
            {
                case "closeButton":
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
                default:
                    if (sArray[0].Equals("butTab"))
                    {
                        int index = int.Parse(sArray[1]);
                        selectTab(index);
                        ShowSuitlist(index);
                    }
                    break;
            }
        }
    }
}
