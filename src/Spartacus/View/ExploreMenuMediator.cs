/*
 * Builds and runs the exploration menu as a PureMVC mediator. OnRegister shows a loading indicator
 * and reads the player-info and game-status proxies. When the view component is ready, one card
 * per exploration map is laid out in a horizontal scrolling grid, using rows from Configration.
 * OnClick sends player choices onward: closing goes back to the game hall, an enter button stores
 * the map index in GameStatusVO.NewExploreID, and a card click opens an item popup. A guide
 * notification blocks the close button and shows a pulsing ring and an arrow, whose tweens
 * OnObjectTweenOver keeps alternating.
 */
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using PureMVC.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Assets.valdaren.Spartacus.View
{
    /// <summary>
    /// 探险主界面
    /// </summary>
    class ExploreMenuMediator : ValdarenMediator
    {
        /// <summary>
        /// Mediator的名称
        /// </summary>
        public new const string MEDIATOR_NAME = "Mediator_ExploreMenuMediator";

        /// <summary>
        /// Set only in OnRegister. OnInitializeViewCompleted reads NpcType from it and OnClick
        /// writes NewExploreID into it, so other mediators can read the chosen map from the same
        /// proxy data.
        /// </summary>
        private GameStatusVO gameStatus; //用来存放游戏其他位置的状态
        private MyInfoVo myInfo;

        private ExploreMenuView exploremenuView;// 探险主界面viewcomponent
        GameObject exploremenu;//场景最上节点

        UIPanel exploreMaplistPanel;
        UIScrollView exploreMaplistDragPanel;
        UIGrid exploreMaplistGrid;

        /// <summary>
        /// Guide arrow animation. It is destroyed and rebuilt on each guide notification, so
        /// repeated notifications never leave two arrows on screen.
        /// </summary>
        FSpriteAnimation arrowFsa;

        /// <summary>
        /// Guide ring sprite. Its name "ringg" is what OnObjectTweenOver matches to keep the pulse
        /// going.
        /// </summary>
        GameObject ringg;
        /// <summary>
        /// Pulse phase of the ring: 0 while no ring exists or one is being replaced, 1 while
        /// shrinking towards 0.6 scale, 2 while growing towards 1.2 scale.
        /// </summary>
        byte ringtype;

        DataInputStream dis = new DataInputStream();
        /// <summary>
        /// The view is a fresh GameObject with an ExploreMenuView component, made when the mediator
        /// is constructed.
        /// </summary>
        public ExploreMenuMediator()
            : base(MEDIATOR_NAME, new UnityEngine.GameObject("ExploreMenuView").AddComponent<ExploreMenuView>(), false)//要赋个默认名，防止重复注入
        {
        }
        /// <summary>
        /// Only these two names are delivered to HandleNotification; that method handles the guide
        /// name itself and leaves everything else to the base class.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            IList<string> notificationList = new List<string>();
            notificationList.Add(MSG_Define.MSG_HEADER_NAME[30]);
            notificationList.Add("NOTIFICATION_GUIDE_CHANGED");
            return notificationList;
        }
        /// <summary>
        /// Must run before OnInitializeViewCompleted, which dereferences gameStatus. The loading
        /// indicator shown here is hidden only at the end of the view setup.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            SendNotification("MEDIATOR_NAME_SHOW_LOADING");
            myInfo = (this.Facade.RetrieveProxy("Proxy_MyInfoProxy")).Data as MyInfoVo;
            gameStatus = (Facade.RetrieveProxy("PROXY_GAMESTATUS")).Data as GameStatusVO;
        }

        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            exploremenuView = ViewComponent as ExploreMenuView;
            // The map cards are parented to the "ExploreMaplist" pane. A UIGrid added here
            // arranges them in a row of 180-wide, 330-tall cells.
            exploreMaplistPanel = exploremenuView.getPane("ExploreMaplist");
            exploreMaplistDragPanel = exploreMaplistPanel.GetComponent<UIScrollView>() as UIScrollView;
            exploreMaplistGrid = exploreMaplistPanel.gameObject.AddComponent<UIGrid>();
            exploreMaplistGrid.cellWidth = 180;
            exploreMaplistGrid.cellHeight = 330;
            exploreMaplistGrid.arrangement = UIGrid.Arrangement.Horizontal;

            // Four cards are built, so rows 0 to 3 of Configration.newExplore and rows 0 to 19 of
            // newExploreItemid must exist.
            Init(4);// 初始时有用户信息需要显示
            // Sending the guide notification here comes back to this mediator through
            // HandleNotification, which draws the ring and arrow on the finished view.
            if (gameStatus.NpcType == 6)
            {
                SendNotification("NOTIFICATION_GUIDE_CHANGED");
            }
            SendNotification("MEDIATOR_NAME_HIDE_LOADING");
     
        }

        /// <summary>
        /// 初始加载各种控件
        /// </summary>
        private void Init(int num)
        {
            // Each pass builds one card. Child names carry the index i (for example
            // "enterButton_2"), and OnClick parses that index back out.
            for (int i = 0; i < num; i++)
            {
                // The card root is named "ExploreMapList_" + i. OnClick treats a click on it as a
                // request for the map's item popup.
                GameObject mapObject = exploremenuView.AddSprite(exploreMaplistPanel.gameObject, "ExploreMapList_" + i, Vector3.zero, Vector3.one);

                UISprite mapbg = exploremenuView.AddImage(mapObject, "mappic_" + i, "exproleAtlas", "exprolerect", new Vector3(-290, 0, -1), new Vector3(160, 330, 1), UISprite.Type.Sliced);
                // Rotated 180 degrees about Z, so the sliced background frame is drawn upside
                // down.
                mapbg.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));

                // Column 0 of the map's row is the title text, column 2 the time label further
                // down, column 3 the open days and column 4 the boss sprite suffix.
                exploremenuView.AddLabel(mapObject, "mapname", string.Empty, Configration.newExplore[i][0], Color.yellow, new Vector3(-290, 147, -1), Vector3.one * 18, UILabel.Effect.Outline);
                exploremenuView.AddImage(mapObject, "Bossbg" + i, "exproleAtlas", "exproleicon_1", new Vector3(-290, 50, -1));

                UISprite Bossui = exploremenuView.AddImage(mapObject, "Bossui_" + i, "bossuiAtlas", "boss_" + Configration.newExplore[i][4], new Vector3(-290, -16, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Bottom);
                // The boss of map index 2 is drawn smaller (0.4) than every other boss (0.5).
                if (i == 2)
                {
                    Bossui.transform.localScale = Vector3.one * 0.4f;
                }
                else
                {
                    Bossui.transform.localScale = Vector3.one * 0.5f;
                }


                // Two frame slots at x -330 and -250. The two reward icons below are placed on the
                // same positions.
                exploremenuView.AddImage(mapObject, "box", "newgeneralAtlas", "box", new Vector3(-330, -60, -1));
                exploremenuView.AddImage(mapObject, "box", "newgeneralAtlas", "box", new Vector3(-250, -60, -1));
                string itemAtlas = null;
                // Rows i*6 and i*6+1 of newExploreItemid give the two reward items of card i; for
                // example card 2 uses rows 12 and 13. Their equipment type picks the atlas. Types
                // not listed here leave itemAtlas unchanged.
                switch (Configration.equiptype[int.Parse(Configration.newExploreItemid[i * 6][0])])
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5: itemAtlas = "equipAtlas"; break;
                    case 6:
                    case 7:
                    case 10:
                    case 18:
                    case 20:
                    case 22: itemAtlas = "materialAtlas"; break;
                    case 8:
                    case 9:
                    case 11:
                    case 14:
                    case 15:
                    case 16:
                    case 17:
                    case 19:
                    case 21: itemAtlas = "mallAtlas"; break;
                }
                // Item id 159 always uses newgeneralAtlas, whatever its type mapped to.
                if (int.Parse(Configration.newExploreItemid[i * 6][0]) == 159)
                {
                    itemAtlas = "newgeneralAtlas";
                }
                //碎片
                if (Configration.equiptype[int.Parse(Configration.newExploreItemid[i * 6][0])] == 22 || Configration.equiptype[int.Parse(Configration.newExploreItemid[i * 6][0])] == 20 || Configration.equiptype[int.Parse(Configration.newExploreItemid[i * 6][0])] == 10)
                { //碎片还有背景
                    // Fragment types 22, 20 and 10 get the icon plus overlays from the item's XML
                    // config. Other types get just the plain icon in the else branch.
                    UISprite item = exploremenuView.AddImage(mapObject, "equipimg", itemAtlas, "equip_" + Configration.getEquipmentIcon(int.Parse(Configration.newExploreItemid[i * 6][0])), new Vector3(-330, -60, mapObject.transform.position.z - 1), Vector3.one);
                    System.Xml.XmlElement equipEleItem = Configration.getEquipmentConfig((int.Parse(Configration.newExploreItemid[i * 6][0])));
                    if (equipEleItem != null)
                    {
                        // A positive extendvalue0 adds a job overlay on the icon. Type 10 uses an
                        // "equip_" sprite forced to 33×32, the other fragment types use a
                        // "blueprintjob_" sprite.
                        if (int.Parse(equipEleItem.GetAttribute("extendvalue0")) > 0)
                        {
                            if (Configration.equiptype[int.Parse(Configration.newExploreItemid[i * 6][0])] == 10)
                            {
                                exploremenuView.AddImage(mapObject, "jobimg", itemAtlas, "equip_" + int.Parse(equipEleItem.GetAttribute("extendvalue0")), new Vector3(-330, -60, mapObject.transform.position.z - 1), new Vector3(33, 32, 1), UISprite.Type.Sliced);//加碎片类型
                            }
                            else
                            {
                                exploremenuView.AddImage(mapObject, "jobimg", itemAtlas, "blueprintjob_" + int.Parse(equipEleItem.GetAttribute("extendvalue0")), new Vector3(-330, -60, mapObject.transform.position.z - 1));//加碎片类型
                            }
                        }
                        // extendvalue1 from 1 to 4 puts the star sprite on the icon's left edge
                        // (left pivot, anchor offsets 0 to width). Any other value, 0 and 5 upward
                        // included, puts it on the right edge (right pivot, anchor offsets -width
                        // to 0).
                        if (int.Parse(equipEleItem.GetAttribute("extendvalue1")) > 0 && int.Parse(equipEleItem.GetAttribute("extendvalue1")) < 5)
                        {
                            UISprite starleftItem = exploremenuView.AddImage(mapObject, "starimg", itemAtlas, "blueprintstar_" + int.Parse(equipEleItem.GetAttribute("extendvalue1")), new Vector3(-30, 1, mapObject.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left);//星的
                            Configration.setAnchor(starleftItem, item, 0, starleftItem.width, 3, 3 + starleftItem.height, 0, 0, 0, 0);
                        }
                        else
                        {
                            UISprite starlefByeItemt = exploremenuView.AddImage(mapObject, "starimg", itemAtlas, "blueprintstar_" + int.Parse(equipEleItem.GetAttribute("extendvalue1")), new Vector3(29, 1, mapObject.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right);//星的
                            Configration.setAnchor(starlefByeItemt, item, -starlefByeItemt.width, 0, 3, 3 + starlefByeItemt.height, 1, 1, 0, 0);
                        }
                    }
                }
                else
                {
                    // Non-fragment items: icon only, at the first slot's fixed depth.
                    exploremenuView.AddImage(mapObject, "equipimg", itemAtlas, "equip_" + Configration.getEquipmentIcon(int.Parse(Configration.newExploreItemid[i * 6][0])), new Vector3(-330, -60, -1));
                }

                // Second reward item, row i*6+1. The steps are the same as for the first item, but
                // at x -250 and with child names ending in "_1".
                switch (Configration.equiptype[int.Parse(Configration.newExploreItemid[i * 6 + 1][0])])
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5: itemAtlas = "equipAtlas"; break;
                    case 6:
                    case 7:
                    case 10:
                    case 18:
                    case 20:
                    case 22: itemAtlas = "materialAtlas"; break;
                    case 8:
                    case 9:
                    case 11:
                    case 14:
                    case 15:
                    case 16:
                    case 17:
                    case 19:
                    case 21: itemAtlas = "mallAtlas"; break;
                }
                if (int.Parse(Configration.newExploreItemid[i * 6 + 1][0]) == 159)
                {
                    itemAtlas = "newgeneralAtlas";
                }
                //碎片
                if (Configration.equiptype[int.Parse(Configration.newExploreItemid[i * 6 + 1][0])] == 22 || Configration.equiptype[int.Parse(Configration.newExploreItemid[i * 6 + 1][0])] == 20 || Configration.equiptype[int.Parse(Configration.newExploreItemid[i * 6 + 1][0])] == 10)
                { //碎片还有背景
                    UISprite item = exploremenuView.AddImage(mapObject, "equipimg_1", itemAtlas, "equip_" + Configration.getEquipmentIcon(int.Parse(Configration.newExploreItemid[i * 6 + 1][0])), new Vector3(-250, -60, mapObject.transform.position.z - 1));
                    System.Xml.XmlElement equipEleItem = Configration.getEquipmentConfig((int.Parse(Configration.newExploreItemid[i * 6 + 1][0])));
                    if (equipEleItem != null)
                    {
                        if (int.Parse(equipEleItem.GetAttribute("extendvalue0")) > 0)
                        {
                            if (Configration.equiptype[int.Parse(Configration.newExploreItemid[i * 6 + 1][0])] == 10)
                            {
                                exploremenuView.AddImage(mapObject, "jobimg", itemAtlas, "equip_" + int.Parse(equipEleItem.GetAttribute("extendvalue0")), new Vector3(-250, -60, mapObject.transform.position.z - 1), new Vector3(33, 32, 1), UISprite.Type.Sliced);//加碎片类型
                            }
                            else
                            {
                                exploremenuView.AddImage(mapObject, "jobimg", itemAtlas, "blueprintjob_" + int.Parse(equipEleItem.GetAttribute("extendvalue0")), new Vector3(-250, -60, mapObject.transform.position.z - 1));//加碎片类型
                            }
                        }
                        if (int.Parse(equipEleItem.GetAttribute("extendvalue1")) > 0 && int.Parse(equipEleItem.GetAttribute("extendvalue1")) < 5)
                        {
                            UISprite starleftItem = exploremenuView.AddImage(mapObject, "starimg", itemAtlas, "blueprintstar_" + int.Parse(equipEleItem.GetAttribute("extendvalue1")), new Vector3(-30, 1, mapObject.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left);//星的
                            Configration.setAnchor(starleftItem, item, 0, starleftItem.width, 3, 3 + starleftItem.height, 0, 0, 0, 0);
                        }
                        else
                        {
                            UISprite starlefByeItemt = exploremenuView.AddImage(mapObject, "starimg", itemAtlas, "blueprintstar_" + int.Parse(equipEleItem.GetAttribute("extendvalue1")), new Vector3(29, 1, mapObject.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right);//星的
                            Configration.setAnchor(starlefByeItemt, item, -starlefByeItemt.width, 0, 3, 3 + starlefByeItemt.height, 1, 1, 0, 0);
                        }
                    }
                }
                else
                {
                    exploremenuView.AddImage(mapObject, "equipimg_1", itemAtlas, "equip_" + Configration.getEquipmentIcon(int.Parse(Configration.newExploreItemid[i * 6 + 1][0])), new Vector3(-250, -60, -1));
                }

                // The time text, taken from column 2 of the map's row.
                exploremenuView.AddLabel(mapObject, "maptime_" + i, string.Empty, Configration.newExplore[i][2], Color.yellow, new Vector3(-290, -110, -1), Vector3.one * 16, UILabel.Effect.Outline);
                // Column 3 lists open weekdays separated by commas. DateTime.DayOfWeek counts
                // Sunday as 0, so a listed 7 stands for Sunday. For example "1,3,7" on a Sunday
                // matches at j = 2.
                string[] openday = Configration.newExplore[i][3].Split(',');
                // The enter button is added at most once, on the first matching day, thanks to the
                // break. On a day not listed the card has no enter button, so only the card click
                // stays available.
                for (int j = 0; j < openday.Length; j++)
                {
                    if (int.Parse(openday[j]) == 7)
                    {
                        if ((int)DateTime.Now.DayOfWeek == 0)
                        {
                            exploremenuView.AddColorButton(mapObject, "enterButton_" + i, "newgeneralAtlas", Common.getLocaleString("cs_ExploreMenuMediator_221_0"), Color.white, "button_2", "button_2", "pressbutton_2", "button_2", new Vector3(-290, -140, -1), Vector3.one, new Vector3(0, -1, -1), Vector3.one * 16);
                            break;
                        }
                    }
                    else
                    {
                        if ((int)DateTime.Now.DayOfWeek == int.Parse(openday[j]))
                        {
                            exploremenuView.AddColorButton(mapObject, "enterButton_" + i, "newgeneralAtlas", Common.getLocaleString("cs_ExploreMenuMediator_221_0"), Color.white, "button_2", "button_2", "pressbutton_2", "button_2", new Vector3(-290, -140, -1), Vector3.one, new Vector3(0, -1, -1), Vector3.one * 16);
                            break;
                        }
                    }
                }

                // The collider spans the icon area (150×70 around the reward slots). Clicks there
                // reach OnClick with the card root "ExploreMapList_" + i as sender.
                exploremenuView.AddBoxCollider(mapObject, new Vector3(-290, -60, -1), new Vector3(150, 70, exploremenuView.getBoxColliderZValue()));
                if (num > 4)
                {
                    mapObject.GetComponent<UIDragScrollView>();
                }
            }
            // The grid is positioned right away and again one frame later, so the same placement
            // is applied once more after the cards added this frame have gone through a frame.
            NGUIFix26To35.SetGridPositon(exploreMaplistDragPanel, exploreMaplistGrid,new Vector3(20,-20,-2));
            DelayExectue.DelayExectueFrame(1, () =>
            {
                NGUIFix26To35.SetGridPositon(exploreMaplistDragPanel, exploreMaplistGrid, new Vector3(20, -20, -2));
            });            
        }
        /// <summary>
        /// Only the guide notification is handled here. Any other name, including the one from
        /// MSG_HEADER_NAME[30], is left to the base class.
        /// </summary>
        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {
                // Disabling the close button's collider keeps the player from leaving the menu
                // while the guide is active.
                case "NOTIFICATION_GUIDE_CHANGED":
                    (exploremenuView.getImageButton("closeDialog").GetComponent<BoxCollider>() as BoxCollider).enabled = false;
                    // An old arrow and ring are destroyed first, so each notification leaves
                    // exactly one of each. ringtype drops to 0 while the old ring goes away.
                    if (arrowFsa != null)
                    {
                        UnityEngine.Object.Destroy(arrowFsa.gameObject);
                    }
                    if (ringg != null)
                    {
                        ringtype = 0;
                        UnityEngine.Object.Destroy(ringg);
                    }
                    // The new ring starts by tweening to 0.6 scale at alpha 150 over 0.8 s, which
                    // is phase 1 in ringtype.
                    ringg = exploremenuView.AddSprite(exploremenuView.gameObject, "ringg", new Vector3(270, -160, -29), Vector3.one);
                    exploremenuView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero);
                    addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.6f, new Color32(255, 255, 255, 150));
                    startTween(true);
                    ringtype = 1;
                    // The arrow sits above and to the right of the ring at a nearer depth (-30
                    // against -29). It plays at 5 fps and loops back and forth.
                    arrowFsa = exploremenuView.AddAnimation(exploremenuView.gameObject, "arrowAnim", new Vector3(320, -90, -30), Vector3.one, "npcAtlas", "arrowgogo", true);
                    arrowFsa.SetFps(5f);
                    arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
                    break;
            }
        }

        /// <summary>
        /// Each finished ring tween starts the opposite one, so the ring keeps pulsing between 0.6
        /// scale at alpha 150 and 1.2 scale at full alpha, 0.8 s each way, until it is destroyed.
        /// </summary>
        public override void OnObjectTweenOver(GameObject obj)
        {
            base.OnObjectTweenOver(obj);
            switch (obj.name)
            {
                case "ringg":
                    if (ringg != null)
                    {
                        // Phase 1 (the shrink) has just ended, so the ring grows to 1.2 and goes
                        // to phase 2; after phase 2 it shrinks again and goes back to phase 1.
                        if (ringtype == 1)
                        {
                            addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 1.2f, new Color32(255, 255, 255, 255));
                            startTween(true);
                            ringtype = 2;
                        }
                        else if (ringtype == 2)
                        {
                            addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.6f, new Color32(255, 255, 255, 150));
                            startTween(true);
                            ringtype = 1;
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Matching is done on the whole sender name first, then on the part before the first
        /// underscore. Names that match neither (for example "mappic_0") fall through with no
        /// effect.
        /// </summary>
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            // For "enterButton_3", name is {"enterButton", "3"}, so the map index is 3.
            string[] name = sender.name.Split('_');
            switch (sender.name)
            {
                // This mediator is removed before anything else. The hall music restarts only when
                // music is switched on in gameStatus.
                case "closeDialog":
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    if (gameStatus.IsMusic)
                    {
                        AudioController.PlayMusic("bg_gamehall");
                    }
                    // If a game hall mediator is already registered it is only notified. Otherwise
                    // the popup command is asked to create one.
                    if (Facade.HasMediator("MEDIATOR_GameHallMediator"))
                    {
                        SendNotification("NOTIFICATION_SOLDIERMENU_CLOSING");
                    }
                    else
                    {
                        SendNotification("CMD_PopupMenuCommand", typeof(Assets.valdaren.Spartacus.View.GameHallMediator));
                    }
                    break;
                default:
                    // The map index is stored in gameStatus before this mediator removes itself,
                    // so the exploration dialog opened next can read it.
                    if (name[0].Equals("enterButton"))
                    {
                        int index = int.Parse(name[1]);
                        gameStatus.NewExploreID = index;
                        Facade.RemoveMediator(MEDIATOR_NAME);                       
                        SendNotification("CMD_PopupMenuCommand", typeof(ExploreDialogMediator));

                    }
                    else if (name[0].Equals("ExploreMapList"))
                    {
                        // Unlike the enter button, this keeps the menu registered and opens the
                        // item popup on top, with the same map index stored in gameStatus.
                        int index = int.Parse(name[1]);
                        gameStatus.NewExploreID = index;

                        SendNotification("CMD_PopupMenuCommand", typeof(ShowExploreItemMediator));                            
                    }
                    break;
            }
        }
    }
}
