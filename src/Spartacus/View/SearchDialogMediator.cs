/*
 * Runs the exploration map dialog. Once the view is built, it reads the current map and its places
 * from the explore configuration XML. It lays out one card per place, plus a reward card, in a
 * horizontal scrolling grid. The chosen map, difficulty and place are kept in shared GameStatusVO
 * fields (searchtempid, searchlevel, searchlevelID). OnClick handles clicks: each generated card
 * stores its data in its GameObject name, which OnClick splits on underscores to choose, raise and
 * arm a place. Fight, reward and bag actions go out through the socket proxy; replies return via
 * HandleNotification into processSearch, processHall and processShop, and popup answers via
 * OnDialogResult.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.IO;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using PureMVC.Interfaces;
using UnityEngine;
using System;

namespace Assets.valdaren.Spartacus.View
{
    /// <summary>
    /// Every UI field below is looked up or created in OnInitializeViewCompleted or the builders it
    /// calls, so the click, tween and notification handlers assume that method has already run.
    /// Selection state is split between fields here (tempmapg, clickid, the fight flags) and the
    /// shared GameStatusVO, which also outlives this mediator when the player leaves for a fight
    /// and comes back.
    /// </summary>
    class SearchDialogMediator : ValdarenMediator
    {
        /// <summary>
        /// Hides the base constant of the same name. The closeDialog click and the tovip dialog
        /// result pass it to RemoveMediator to take this mediator down.
        /// </summary>
        public new const string MEDIATOR_NAME = "MEDIATOR_SearchDialogMediator";
        /// <summary>
        /// These notification names are listed in ListNotificationInterests. Several of them, such
        /// as SHOW_BOSSF and SHOW_ALLBOX, are also sent by this class to itself from OnDialogResult
        /// and processHall.
        /// </summary>
        public const string SHOW_SEARCHDIALOGMEDIATOR = "SHOW_SEARCHDIALOGMEDIATOR";
        public const string HIDE_SEARCHDIALOGMEDIATOR = "HIDE_SEARCHDIALOGMEDIATOR";
        /// <summary>
        /// SHOW_BOSSF and HIDE_BOSSF only toggle bossBackgroundEffectGO, which is assigned once
        /// getBossBackgroundEffect has loaded and instantiated its bundle.
        /// </summary>
        public const string SHOW_BOSSF = "SHOW_BOSSF";
        public const string HIDE_BOSSF = "HIDE_BOSSF";
        /// <summary>
        /// SHOW_ALLBOX re-enables every BoxCollider under the dialog root. It undoes the input
        /// locks set while a fight request, a guide step or a popup is pending.
        /// </summary>
        public const string SHOW_ALLBOX = "SHOW_ALLBOX";
        /// <summary>
        /// Cast of the view component, set in OnInitializeViewCompleted; every widget lookup and
        /// every builder call goes through it.
        /// </summary>
        private SearchDialogView sDialogView;
        /// <summary>
        /// Holds one entry per place element of the current map, in XML document order. A list
        /// index therefore equals the card index written into each MapButton name and the value
        /// kept in gameStatus.searchlevelID. GetPlaces clears and refills it whenever the map or
        /// difficulty changes.
        /// </summary>
        private readonly List<SearchScene> scenes = new List<SearchScene>();
        private GameStatusVO gameStatus;
        private UIPanel childpanel;
        private UIImageButton closeButton;
        private UIImageButton AddPower;
        private UILabel mapNameLabel;
        private UILabel storyLabel;
        private UILabel powerLabel;
        private MyInfoVo myInfo;
        private UISprite powerui;
        private UISprite bossUI;
        private UISprite mapbgUI;
        private UIScrollBar uislider;
        private UIScrollView dragpanel;
        /// <summary>
        /// Index 0 holds the easy tab and index 1 the hard tab, matching the searchlevel values 0
        /// and 1 that selectTab receives as its index.
        /// </summary>
        private GameObject[] buttong = new GameObject[2];
        /// <summary>
        /// Holds placesnum place cards followed by the reward card at index placesnum, hence the
        /// length placesnum + 1 set in showmap.
        /// </summary>
        private GameObject[] mapObj;
        /// <summary>
        /// The place card currently raised as selected. When another card is chosen, this one is
        /// lowered by the same 10 units it was raised and its collider is turned back on.
        /// </summary>
        private GameObject tempmapg;
        /// <summary>
        /// The MapFight button attached under the selected card. setTempfightbut destroys the old
        /// one before creating a new one, so at most one exists at a time.
        /// </summary>
        private GameObject tempfightbut;
        /// <summary>
        /// The MapFight button pressed last. Its collider stays off while the fight request is
        /// pending, and processSearch turns it back on if the server refuses the fight.
        /// </summary>
        private GameObject tempfightg;
        /// <summary>
        /// Container for the three drop boxes; showPresent destroys and rebuilds it on each
        /// selection.
        /// </summary>
        private GameObject itemMenug;
        private GameObject bossBackgroundEffectGO;
        /// <summary>
        /// Placeholder shown in place of the hard tab while only easy is open; clicking it only
        /// shows a tip.
        /// </summary>
        private GameObject nohardg;
        private GameObject allitemMenug;
        private GameObject searchButtonMenug;
        /// <summary>
        /// Root of the dialog. Input locks switch off every collider below it but keep its own
        /// collider on.
        /// </summary>
        private GameObject allsearchDialogg;
        private FSpriteAnimation arrowFsa;
        private string  newmapname;
        private string newstorystr;
        /// <summary>
        /// Indexed by (BagSize - 45) / 5 in the but_Buy branch, so bag sizes 45 to 70 in steps of 5
        /// map to indices 0 to 5.
        /// </summary>
        private int[] Needgold = {50, 100, 200, 500, 800, 1000};
        private byte[] easyopen;
        private byte[] hardopen;
        private byte[] easystar;
        private byte[] hardstar;
        /// <summary>
        /// Decimal place id of the selected card, taken from the XML id. It is written into every
        /// fight request and compared with LastJumpID when a fight is accepted.
        /// </summary>
        private int clickid;
        /// <summary>
        /// Open flag parsed from the third underscore-separated part of a MapButton name; 0 means
        /// the place is locked.
        /// </summary>
        private int mapopentype = 0;
        /// <summary>
        /// Number of place elements in the current map. GetPlaces sets it, and showmap uses it both
        /// for the card count and as the divisor of the scroll fraction.
        /// </summary>
        private int placesnum;
        /// <summary>
        /// Map background number read from the map element's sprite attribute. It forms searchmap_N
        /// for the backdrop and childmap_N_S for each card's art.
        /// </summary>
        private int newmapbgnum;
        /// <summary>
        /// Gold figures shown in the tip after a reward tier claim succeeds. They are indexed by
        /// the tier 0 to 2 held in index, so tier 1 reports 30.
        /// </summary>
        private int[] goldnum = {20,30,50};
        /// <summary>
        /// Index of the card the scroll bar jumps to on a first visit. It stays at the last index
        /// if every place already has stars.
        /// </summary>
        private int tempJump = 0;
        /// <summary>
        /// These flags are set when an easy-difficulty place of type 2 (isBossFight) or type 1
        /// (isCreamFight) has no stars yet. The MapFight click consumes the flag by opening the
        /// story dialog and then clears it.
        /// </summary>
        private bool isBossFight = false;
        /// <summary>
        /// True when the hard difficulty is open (levelopen 2). selectTab only greys and re-enables
        /// the unselected tab while this is set.
        /// </summary>
        private bool ischange = false;
        private bool isCreamFight = false;
        /// <summary>
        /// Shared reader. Each packet handler points it at the received bytes and seeks to position
        /// 1 before reading the response id, so no state carries over from one packet to the next.
        /// </summary>
        private DataInputStream dis = new DataInputStream();
        private UIImageButton toIncentive;
        private UIImageButton quickButton;
        private UISprite storyrect1;
        private UISprite equip_321;
        private UILabel labIncentive;
        private UILabel Goldlab;
        private GameObject childpanelg;
        private GameObject ringg;
        private GameObject newrectg;
        private UILabel starnum;
        /// <summary>
        /// Phase of the guide ring's pulse. It is 1 while the ring shrinks to 0.6 and fades to
        /// alpha 150, and 2 while it grows to 1.2 at full alpha. It is set to 0 when the ring is
        /// replaced, so OnObjectTweenOver starts nothing new.
        /// </summary>
        private byte ringtype = 0;
        /// <summary>
        /// The same two-phase pulse for the colour of newrectui, switching its alpha between 150
        /// and 255.
        /// </summary>
        private byte recttype = 0;
        private UISprite newrectui;
        private UILabel getlab;
        private UILabel getnamelab1;
        private UILabel getnamelab;
        private UISprite getui1;
        private UISprite getui2;
        /// <summary>
        /// Added at runtime to the child panel; it lays the cards out left to right in 160 by 80
        /// cells.
        /// </summary>
        private UIGrid mapGrid;
        /// <summary>
        /// Tier 0 to 2 of the reward claim clicked last. processSearch case 10 uses it for the
        /// RewardType slot (plus 3 in hard) and for goldnum, so it must hold the same tier until
        /// that reply arrives.
        /// </summary>
        private int index = 0;
        /// <summary>
        /// The IncentiveButton that sent the pending claim; processSearch case 10 greys it out when
        /// the claim succeeds.
        /// </summary>
        private GameObject tempsender;
        private UILabel tempxLabel;

        /// <summary>
        /// Creates a fresh GameObject carrying the SearchDialogView component and hands it to the
        /// base mediator under MEDIATOR_NAME. The view's widgets are only looked up later, in
        /// OnInitializeViewCompleted.
        /// </summary>
        public SearchDialogMediator()
            : base(MEDIATOR_NAME, new GameObject("SearchDialogView").AddComponent<SearchDialogView>(), false)
        {
        }

        /// <summary>
        /// Builds a new list on every call. Besides socket message headers and status
        /// notifications, it includes this class's own SHOW and HIDE names, which lets
        /// SendNotification(SHOW_ALLBOX) and the like reach HandleNotification here.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            IList<string> list = new List<string>();
            list.Add(MSG_Define.MSG_HEADER_NAME[6]);
            list.Add(MSG_Define.MSG_HEADER_NAME[2]);
            list.Add(MSG_Define.MSG_HEADER_NAME[3]);
            list.Add("NOTIFICATION_GUIDE_CHANGED");
            list.Add("NOTIFICATION_STORY_CHANGED");
            list.Add("NOTIFICATION_MYINFO_CHANGED");
            list.Add(SHOW_SEARCHDIALOGMEDIATOR);
            list.Add(HIDE_SEARCHDIALOGMEDIATOR);
            list.Add(SHOW_BOSSF);
            list.Add(HIDE_BOSSF);
            list.Add(SHOW_ALLBOX);
            return list;
        }

        public override void OnRegister()
        {
            // The loading overlay shown here is hidden again at the end of
            // OnInitializeViewCompleted.
            SendNotification("MEDIATOR_NAME_SHOW_LOADING");
            // gameStatus and myInfo are fetched before base.OnRegister, and
            // OnInitializeViewCompleted reads both without null checks. Both proxies must
            // therefore be registered before this mediator is.
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
        }

        /// <summary>
        /// Looks up every widget and loads the map's name, story and backdrop from the explore XML.
        /// It then builds the header and tabs, the place list and the card grid in that order:
        /// GreatScene needs the map fields, and showmap needs the scenes that GetPlaces fills.
        /// Afterwards it applies any newbie guide step, restores a previous selection when
        /// returning from a fight, and finally hides the loading overlay and removes the game hall
        /// mediator.
        /// </summary>
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
            sDialogView = ViewComponent as SearchDialogView;
            // Search music starts only when the world map mediator is not registered and music is
            // switched on.
            if (!Facade.HasMediator("MEDIATOR_WorldMapMediator") && gameStatus.IsMusic)
            {
                AudioController.PlayMusic("bg_search_1");
            }
            // Both maxima are reset here; showPresent raises them again for whichever place is
            // selected.
            gameStatus.TemphardPropertyLv = 0;
            gameStatus.TempeasyPropertyLv = 0;
            // These lookups go by widget name, so renaming a widget in the view breaks the
            // matching field silently until it is used.
            uislider = sDialogView.getScrollBar("scrollbar");
            allsearchDialogg = sDialogView.getSprite("searchDialog");
            childpanel = sDialogView.getPane("childmapmenu");
            childpanelg = sDialogView.getPane("childmapmenu").gameObject;
            // Binds the scroll bar to the panel's scroll view. The grid added next uses 160-unit
            // cells, the same width as each card's collider.
            dragpanel = childpanelg.GetComponent<UIScrollView>();
            dragpanel.horizontalScrollBar = uislider;
            mapGrid = childpanelg.AddComponent<UIGrid>();
            mapGrid.cellWidth = 160;
            mapGrid.cellHeight = 80;
            mapGrid.arrangement = UIGrid.Arrangement.Horizontal;
            searchButtonMenug = sDialogView.getPane("searchButtonMenu").gameObject;
            allitemMenug = sDialogView.getPane("itemMenu").gameObject;
            closeButton = sDialogView.getImageButton("closeDialog");
            AddPower = sDialogView.getImageButton("butAddPower");
            bossUI = sDialogView.getImage("bossUI");
            mapbgUI = sDialogView.getImage("mapbgUI");
            powerui = sDialogView.getImage("exprate");
            mapNameLabel = sDialogView.getLabel("mapNameLabel");
            storyLabel = sDialogView.getLabel("storyLabel");
            powerLabel = sDialogView.getLabel("powerLabel");
            buttong[0] = sDialogView.getSprite("easy");
            buttong[1] = sDialogView.getSprite("hard");
            nohardg = sDialogView.getSprite("nohard");
            storyrect1 = sDialogView.getImage("storyrect1");
            equip_321 = sDialogView.getImage("equip_321");
            labIncentive = sDialogView.getLabel("labIncentive");
            Goldlab = sDialogView.getLabel("Goldlab");
            toIncentive = sDialogView.getImageButton("toIncentive");
            quickButton = sDialogView.getImageButton("QuickButton");
            // The quick button stays hidden until a place is selected, either by setJump or by a
            // MapButton click.
            quickButton.gameObject.SetActive(false);
            starnum = sDialogView.getLabel("starnum");
            // Selects the map element whose id equals searchtempid. The cast and the GetAttribute
            // calls that follow assume this element exists.
            XmlElement mapSelect = (XmlElement)Configration.exploreConfigXml.SelectSingleNode("map[@id="+gameStatus.searchtempid+"]");
            // Name attributes hold several fields separated by '|'; only the first is the display
            // text.
            newmapname = mapSelect.GetAttribute("name").Split('|')[0];
            newmapbgnum = Convert.ToInt32(mapSelect.GetAttribute("sprite"));
            newstorystr = mapSelect.GetAttribute("story");

            // GreatScene fills the header, power bar and difficulty tabs from the fields just
            // read. searchLevelType selects the tab layout: 1 shows easy only and 2 shows both.
            GreatScene(gameStatus.searchtempid, gameStatus.searchLevelType);
            // GetPlaces must run before showmap, because showmap reads placesnum and scenes. The
            // map info list is indexed by searchtempid - 1, so map id 1 uses entry 0.
            GetPlaces();
            showmap(gameStatus.searchtempid, gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1]);//新的地图界面
           
            Debug.Log("gameStatus.NewbieGuideStep =" + gameStatus.NewbieGuideStep);
            // Until guide step 25, every collider under the dialog is switched off. This runs
            // before the step branches below, so the single card that newGame enables afterwards
            // stays enabled.
            if (gameStatus.NewbieGuideStep < 25)
            {
                BoxCollider[] all = allsearchDialogg.GetComponentsInChildren<BoxCollider>();
                foreach (BoxCollider c in all)
                {
                    c.enabled = false;
                }
                // GetComponentsInChildren also returns the root's own collider, so the loop
                // switched it off too and it is turned back on here.
                allsearchDialogg.GetComponent<BoxCollider>().enabled = true;
            }
            /*
             * 第一关，第一个地点
             * 第一关，第二个地点
             * 第一关，第三个地点
             * 第一关，第二个难度
             * 世界地图2，第一个地点
             */
            if (gameStatus.NewbieGuideStep == 3)
            {
                // Guide steps 3, 7, 15 and 22 unlock the first, second, third and fourth place
                // card in turn. Each branch then adds a pulsing ring and a looping arrow animation
                // at a fixed position in the search button menu.
                newGame(1);
                // A ring left over from an earlier step is destroyed first. ringtype is set to 0
                // so that a tween finishing on that ring does not restart it.
                if (ringg != null)
                {
                    ringtype = 0;
                    GameObject.Destroy(ringg);
                }
                ringg = sDialogView.AddSprite(searchButtonMenug, "ringg", new Vector3(-290,-110, -9), Vector3.one);
                sDialogView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one);
                // Starts the first shrink-and-fade phase. With ringtype 1, OnObjectTweenOver keeps
                // alternating it with a grow phase for as long as the ring exists.
                addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.6f, new Color32(255, 255, 255, 150));
                startTween(true);
                ringtype = 1;
                // The arrow plays at 5 frames per second and runs back and forth instead of
                // jumping back to its first frame.
                arrowFsa = sDialogView.AddAnimation(searchButtonMenug, "arrowAnim", new Vector3(-280, -40, -10), Vector3.one, "npcAtlas", "arrowgogo", true);
                arrowFsa.SetFps(5f);
                arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
            }
            else if (gameStatus.NewbieGuideStep == 7)
            {
                // Same setup as step 3, this time for the second place card, with the ring and
                // arrow shifted right.
                newGame(2);
                if (ringg != null)
                {
                    ringtype = 0;
                    GameObject.Destroy(ringg);
                }
                ringg = sDialogView.AddSprite(searchButtonMenug, "ringg", new Vector3(-126,-110, -9), Vector3.one);
                sDialogView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one);
                addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.6f, new Color32(255, 255, 255, 150));
                startTween(true);
                ringtype = 1;
                arrowFsa = sDialogView.AddAnimation(searchButtonMenug, "arrowAnim", new Vector3(-120, -40, -10), Vector3.one,
                                                    "npcAtlas", "arrowgogo", true);
                arrowFsa.SetFps(5f);
                arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
            }
            else if (gameStatus.NewbieGuideStep == 15)
            {
                // Same setup for the third place card.
                newGame(3);
                if (ringg != null)
                {
                    ringtype = 0;
                    GameObject.Destroy(ringg);
                }
                ringg = sDialogView.AddSprite(searchButtonMenug, "ringg", new Vector3(33,-110, -9), Vector3.one);
                sDialogView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one);
                addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.6f, new Color32(255, 255, 255, 150));
                startTween(true);
                ringtype = 1;
                arrowFsa = sDialogView.AddAnimation(searchButtonMenug, "arrowAnim", new Vector3(40, -40, -10), Vector3.one,
                                                    "npcAtlas", "arrowgogo", true);
                arrowFsa.SetFps(5f);
                arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
            }
            else if (gameStatus.NewbieGuideStep == 22)
            {
                // Same setup for the fourth place card.
                newGame(4);
                if (ringg != null)
                {
                    ringtype = 0;
                    GameObject.Destroy(ringg);
                }
                ringg = sDialogView.AddSprite(searchButtonMenug, "ringg", new Vector3(194,-110,-9), Vector3.one);
                sDialogView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one);
                addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.6f, new Color32(255, 255, 255, 150));
                startTween(true);
                ringtype = 1;
                arrowFsa = sDialogView.AddAnimation(searchButtonMenug, "arrowAnim", new Vector3(200, -40, -10), Vector3.one,
                                                    "npcAtlas", "arrowgogo", true);
                arrowFsa.SetFps(5f);
                arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
            }
            // After the guide, coming back from a fight re-selects the place stored in
            // searchlevelID, as if the player had clicked its card again.
            if (gameStatus.NewbieGuideStep >= 25 && gameStatus.IsReturnSearch)
            {
                setJump();
            }
            // Matches the SHOW_LOADING sent in OnRegister.
            SendNotification("MEDIATOR_NAME_HIDE_LOADING");
            // The game hall mediator is removed only after this dialog is fully built.
            if (Facade.HasMediator("MEDIATOR_GameHallMediator"))
            {
                Facade.RemoveMediator("MEDIATOR_GameHallMediator");
            }
        }

        /// <summary>
        /// Restarts a pulse each time a tween finishes. The object name tells which widget
        /// finished, and its phase byte picks the opposite tween. The ring cycles between scale 0.6
        /// at alpha 150 and scale 1.2 at alpha 255, each phase lasting 0.8 seconds. newrectui fades
        /// between alpha 150 and 255 in 0.6-second phases.
        /// </summary>
        public override void OnObjectTweenOver(GameObject obj)
        {
            base.OnObjectTweenOver(obj);
            switch (obj.name)
            {
                case "ringg":
                    // A destroyed ring or a phase of 0 ends the cycle, because no new tween is
                    // started.
                    if (ringg != null)
                    {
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
                case "newrectui":
                    if (newrectui.gameObject != null)
                    {
                        if (recttype == 1)
                        {
                            addTween(TweenType.Color, newrectui.gameObject, UITweener.Method.EaseInOut, 0.6f, new Color32(255, 255, 255, 255));
                            startTween(true);
                            recttype = 2;
                        }
                        else if (recttype == 2)
                        {
                            addTween(TweenType.Color, newrectui.gameObject, UITweener.Method.EaseInOut, 0.6f, new Color32(255, 255, 255, 150));
                            startTween(true);
                            recttype = 1;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Re-selects the place at gameStatus.searchlevelID when returning to the dialog. It sets
        /// the boss and elite flags, records clickid, and finds that card by rebuilding its
        /// GameObject name. It then raises and highlights the card and adds the fight button, the
        /// drop list and the quick button, just as a click on the card would.
        /// </summary>
        private void setJump()
        {
            string powerstr=null;
            // Type 2 (boss) and type 1 (elite) places get the story-before-fight flag only at easy
            // difficulty, and only while that place has zero easy stars. Any other type clears
            // both flags.
            if (scenes[gameStatus.searchlevelID].type == 2)
            {
                if (gameStatus.searchlevel == 0)
                {
                    if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyStar[gameStatus.searchlevelID] == 0)
                    {
                        isBossFight = true;
                        Debug.Log("BOSS战");
                    }
                    else
                    {
                        isBossFight = false;
                    }
                }
            }
            else if (scenes[gameStatus.searchlevelID].type == 1)
            {
                if (gameStatus.searchlevel == 0)
                {
                    if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyStar[gameStatus.searchlevelID] == 0)
                    {
                        isCreamFight = true;
                        Debug.Log("精英战");
                    }
                    else
                    {
                        isCreamFight = false;
                    }
                }
            }
            else
            {
                isCreamFight = false;
                isBossFight = false;
            }
            // The selected place's XML id becomes the id sent in fight requests and the id used by
            // the quick result dialog.
            clickid = scenes[gameStatus.searchlevelID].id;
            gameStatus.QuickResultid = clickid;
            Debug.Log("clickid =" + clickid);
            Debug.Log("searchlevelID =" + gameStatus.searchlevelID);
            // Rebuilds the name AddSearchMap gave the card: MapButton, the id as four hex digits,
            // the open flag, index, decimal id, type and star count. The flag is written as 1 and
            // the stars are appended, which is the form only open cards carry. For example, index
            // 2, id 26 and type 1 with 3 easy stars give MapButton_001a_1_2_26_1_3.
            string clickname = "";
            if (gameStatus.searchlevel == 0)
            {
                clickname = "MapButton_" + scenes[gameStatus.searchlevelID].id.ToString("x4") + "_" + 1 +
                           "_" + gameStatus.searchlevelID + "_" + scenes[gameStatus.searchlevelID].id + "_" + scenes[gameStatus.searchlevelID].type + "_" + gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyStar[gameStatus.searchlevelID];
            }
            else if(gameStatus.searchlevel == 1)
            {
                clickname = "MapButton_" + scenes[gameStatus.searchlevelID].id.ToString("x4") + "_" + 1 +
                           "_" + gameStatus.searchlevelID + "_" + scenes[gameStatus.searchlevelID].id + "_" + scenes[gameStatus.searchlevelID].type + "_" + gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].HardStar[gameStatus.searchlevelID];
            }
            // GameObject.Find searches the scene by name, so this lookup needs the card to exist
            // and be active.
            GameObject tempObj = GameObject.Find(clickname);
            tempObj.GetComponent<BoxCollider>().enabled = false;
            UISprite[] tempsprite = tempObj.GetComponentsInChildren<UISprite>();
            // Raises every sprite and label of the card by 10 units and makes its selectrect
            // sprites opaque. A later selection lowers them by the same amount, so each raise must
            // be paired with exactly one lower or the card drifts.
            foreach (UISprite temp in tempsprite)
            {
                temp.transform.localPosition = temp.transform.localPosition + Vector3.up*10;
                if (temp.spriteName.Equals("selectrect"))
                {
                    temp.color = new Color32(255, 255, 255, 255);
                }
            }
            // The hidden powerlab label carries the power cost that setTempfightbut shows on the
            // fight button.
            UILabel[] templabel = tempObj.GetComponentsInChildren<UILabel>();
            foreach (UILabel temp in templabel)
            {
                temp.transform.localPosition = temp.transform.localPosition + Vector3.up * 10;
                if (temp.name.Equals("powerlab"))
                {
                    powerstr = temp.text;
                }
            }
            setTempfightbut(tempObj, powerstr);
            tempmapg = tempObj;
            showPresent(gameStatus.searchlevelID);//加载物品界面
            // The quick button appears for any selected place, but during the guide its collider
            // stays off.
            quickButton.gameObject.SetActive(true);
            if (gameStatus.NewbieGuideStep < 25)
            {
                quickButton.GetComponent<BoxCollider>().enabled = false;
            }
        }
        /// <summary>
        /// 第一关，第一个地点
        /// 第一关，第二个地点
        /// 第一关，第三个地点
        /// 世界地图2，第一个地点
        /// </summary>
        private void newGame(byte level)
        {
            // Locks the guide onto the card at 1-based position level. Every collider in the
            // search button menu is turned off, along with the close and add-power buttons. Each
            // card is then enabled only if its scenenamelab text equals level + '、 ' + the place
            // name, the format AddSearchMap writes. For level 2, only the card labelled with 2 and
            // the second place's name stays clickable, and its drag is disabled so the panel
            // cannot be scrolled away from it.
            BoxCollider[] all = searchButtonMenug.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider c in all)
            {
                c.enabled = false;
            }
            closeButton.GetComponent<BoxCollider>().enabled = false;
            AddPower.GetComponent<BoxCollider>().enabled = false;
            // Labels are searched instead of cards; a label's parent is treated as the card, whose
            // collider and drag component are changed.
            UILabel[] all1 = childpanel.gameObject.GetComponentsInChildren<UILabel>();
            foreach (UILabel u in all1)
            {
                if (u.gameObject.name.Equals("scenenamelab"))
                {
                    // scenes[level - 1] requires level to be between 1 and the number of places;
                    // guide step 29 calls this with 5.
                    if (u.text.Equals(level + "、 " + scenes[level - 1].name))
                    {
                        Debug.Log("Name =" + u.transform.parent.gameObject.name);
                        u.transform.parent.gameObject.GetComponent<BoxCollider>().enabled = true;
                        u.transform.parent.gameObject.GetComponent<UIDragScrollView>().enabled = false;
                    }
                    else
                    {
                        Debug.Log("FalseName =" + u.transform.parent.gameObject.name);
                        u.transform.parent.gameObject.GetComponent<BoxCollider>().enabled = false;
                    }
                }
            }
        }
        /// <summary>
        /// Reads every place element of the current map into a SearchScene, including its drop
        /// lists split by difficulty. Most fields come from '|'-separated attributes.
        /// needfightscore is chosen by the current difficulty, so this must run again whenever
        /// searchlevel changes, which the easy and hard tab clicks do.
        /// </summary>
        public void GetPlaces()
        {
            scenes.Clear();
                XmlNodeList listString=Configration.exploreConfigXml.SelectNodes("map[@id="+gameStatus.searchtempid+"]/place");
                // placesnum and CurMapLength both hold the place count. showmap uses CurMapLength
                // to set the star thresholds of the three reward tiers.
                placesnum = listString.Count;
                gameStatus.CurMapLength = listString.Count;
                foreach (XmlNode xmlStr in listString)
                {
                    XmlElement elementNode = (XmlElement)(xmlStr);
                    // A name attribute such as 'X|12|2' yields the display name X, map level 12
                    // and type 2. Type 1 and type 2 places trigger the elite and boss handling
                    // when selected.
                    string name = elementNode.GetAttribute("name").Split('|')[0];
                    int id = int.Parse(elementNode.GetAttribute("id"));
                    int cost = int.Parse(elementNode.GetAttribute("cost"));
                    int spriteid = int.Parse(elementNode.GetAttribute("sprite"));
                    int maplv = Convert.ToInt32(elementNode.GetAttribute("name").Split('|')[1]);
                    int type = Convert.ToInt32(elementNode.GetAttribute("name").Split('|')[2]);
                    byte dialogtype = 0;
                    string storyLanguage = string.Empty;
                    // The dialog attribute is optional. When present it reads
                    // 'storyType|storyText'; otherwise storyType stays 0 and the story text stays
                    // empty.
                    if (!elementNode.GetAttribute("dialog").Equals(string.Empty))
                    {
                        dialogtype = Convert.ToByte(elementNode.GetAttribute("dialog").Split('|')[0]);
                        storyLanguage = elementNode.GetAttribute("dialog").Split('|')[1];
                    }
                    // needfightscore holds one value per difficulty, separated by '|'. searchlevel
                    // 0 takes the first value and 1 takes the second.
                    int needfightscore = int.Parse(elementNode.GetAttribute("needfightscore").Split('|')[gameStatus.searchlevel]);

                    SearchScene searchscene;
                    searchscene = new SearchScene();
                    searchscene.name = name;
                    searchscene.id = id;
                    searchscene.cost = cost;
                    searchscene.maplv = maplv;
                    searchscene.storyLanguage = storyLanguage;
                    searchscene.storyType = dialogtype;
                    searchscene.type = type;
                    searchscene.needfightscore = needfightscore;
                    searchscene.spriteid = spriteid;
                    // Drop items are read with a second query scoped to this place's id.
                    XmlNodeList dropItemList = Configration.exploreConfigXml.SelectNodes("map[@id=" + gameStatus.searchtempid + "]/place[@id ="+id +"]/DropItem");
                    // All four arrays are sized to the total drop count. Easy entries (hard 0) and
                    // hard entries (hard 1) are then packed from index 0 with separate counters k
                    // and j. With three easy and three hard drops, each array has six slots and
                    // the last three stay 0. showPresent reads only the first three entries of the
                    // current difficulty.
                    searchscene.easyitem = new int[dropItemList.Count];
                    searchscene.harditem = new int[dropItemList.Count];
                    searchscene.easyitemPropertyLv = new int[dropItemList.Count];
                    searchscene.harditemPropertyLv = new int[dropItemList.Count];
                    int i = 0;
                    int j  = 0;
                    int k = 0;
                    for(; i < dropItemList.Count; i++)
                    {
                        elementNode = (XmlElement)(dropItemList[i]);
                        int hard = int.Parse(elementNode.GetAttribute("hard"));
                        if (hard == 0)
                        {
                            searchscene.easyitem[k] = int.Parse(elementNode.GetAttribute("id"));
                            searchscene.easyitemPropertyLv[k] = int.Parse(elementNode.GetAttribute("itemPropertyLv"));
                            k ++;
                        }
                        else if (hard == 1)
                        {
                            searchscene.harditem[j] = int.Parse(elementNode.GetAttribute("id"));
                            searchscene.harditemPropertyLv[j] = int.Parse(elementNode.GetAttribute("itemPropertyLv"));
                            j ++;
                        }
                    }
                    scenes.Add(searchscene);
                }
        }
        /// <summary>
        /// boss背景
        /// </summary>
        IEnumerator getBossBackgroundEffect()
        {
            // Loads the boss background effect bundle, reusing the copy in ResourceCache when
            // there is one and otherwise downloading and caching it. On a download error the
            // coroutine ends early and bossBackgroundEffectGO stays unassigned. The instance is
            // moved to the GUI layer and parented under bossUI. It is placed at z -100, tilted 340
            // degrees about X, scaled by 10 and given a render queue from its panel.
            string url = "effects/bossF.unity3d";
            WWW www = null;
            if (ResourceCache.Instance.HasResource(url))
            {
                www = ResourceCache.Instance.GetResource(url) as WWW;
            }
            else
            {
                www = new WWW(Configration.getUrl(url));
                // Yielding a WWW suspends the coroutine until the download finishes.
                yield return www;
                if (!string.IsNullOrEmpty(www.error)) yield break;
                ResourceCache.Instance.AddResource(url, www);
            }
            // The instance of the bundle's main asset is the object that SHOW_BOSSF, HIDE_BOSSF
            // and but_Del toggle.
            bossBackgroundEffectGO = (GameObject)UnityEngine.Object.Instantiate(www.assetBundle.mainAsset);

            Common.setLayer(bossBackgroundEffectGO, Configration.Layer_GUI);
            Unity_Ex.GameObjectToParent(bossBackgroundEffectGO, bossUI.gameObject);
            bossBackgroundEffectGO.transform.localPosition = new Vector3(0, 0, -100);
            bossBackgroundEffectGO.transform.localRotation = Quaternion.Euler(new Vector3(340, 0, 0));
            bossBackgroundEffectGO.transform.localScale = new Vector3(10, 10, 10);
            NGUIFix26To35.SetRenderQueueByPanel(bossBackgroundEffectGO);
        }
        /// <summary>
        /// Fills the header from the map fields and the player's power, starts loading the boss
        /// effect and sets up the difficulty tabs. levelopen 2 shows both tabs and selects the one
        /// matching searchlevel. levelopen 1 shows only the easy tab plus the nohard placeholder,
        /// and selects easy. Any other value leaves the tabs as they are. selid picks the boss
        /// sprite boss_selid.
        /// </summary>
        private void GreatScene(int selid, byte levelopen)
        {
            mapbgUI.spriteName = "searchmap_" + newmapbgnum;
            bossUI.spriteName = "boss_" + selid;
            bossUI.MakePixelPerfect();
            // Fill ratio of the power bar; for example, 60 power out of 120 gives 0.5.
            powerui.fillAmount = (float)myInfo.Power / myInfo.MaxPower;
            mapNameLabel.text = newmapname;
            storyLabel.text = newstorystr;
            // Above 100, the current power is wrapped in an NGUI colour tag ([ffe600]...[-]) so it
            // shows in yellow. The same rule is repeated for NOTIFICATION_MYINFO_CHANGED.
            if (myInfo.Power > 100)
            {
                powerLabel.text = "[ffe600]" + myInfo.Power + "[-]/" + myInfo.MaxPower;
            }
            else
            {
                powerLabel.text = myInfo.Power + "/" + myInfo.MaxPower;
            }
            // The effect loads asynchronously, so it can appear after the rest of the header. Code
            // that toggles it must run only after it has been assigned.
            sDialogView.StartCoroutine(getBossBackgroundEffect());
            if (levelopen == 2)
            {
                ischange = true;
                if (gameStatus.searchlevel == 1)
                {
                    nohardg.SetActive(false);
                    buttong[0].SetActive(true);
                    buttong[1].SetActive(true);
                    selectTab(1, ischange);
                }
                else if (gameStatus.searchlevel == 0)
                {
                    nohardg.SetActive(false);
                    buttong[0].SetActive(true);
                    buttong[1].SetActive(true);
                    selectTab(0, ischange);
                }

            }
            else if (levelopen == 1)
            {
                ischange = false;
                nohardg.SetActive(true);
                buttong[0].SetActive(true);
                buttong[1].SetActive(false);
                selectTab(0, ischange);
            }
        }
        /// <summary>
        /// Highlights the tab at index in full white and turns off its collider, so the active tab
        /// cannot be clicked again. The other tab is greyed and made clickable only when ischange
        /// is true. With ischange false, the other tab is left untouched.
        /// </summary>
        private void selectTab(int index, bool ischange)
        {
            for (int i = 0; i < 2; i++)
            {
                if (i == index)
                {
                    buttong[i].GetComponentInChildren<UISprite>().color = new Color32(255, 255, 255, 255);
                    buttong[i].gameObject.GetComponent<BoxCollider>().enabled = false;
                }
                else if (ischange)
                {
                    buttong[i].GetComponentInChildren<UISprite>().color = new Color32(170, 170, 170, 255);
                    buttong[i].gameObject.GetComponent<BoxCollider>().enabled = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds the card grid for the current difficulty. It clears the old cards and creates
        /// one card per place, summing the stars into CurMapStarNum. From that sum it works out the
        /// three reward tiers, fills the star bar and tier buttons, appends the reward card and
        /// lays out the grid. After the guide, it also scrolls to the first unstarred place on a
        /// first visit, or otherwise to the place last played or the one after it.
        /// </summary>
        private void showmap(int selid, MapPlaceInfoVO mapPlaceInfoVo)
        {
            // A SpringPanel may still be moving the panel from an earlier layout; disabling it
            // stops it from pulling the rebuilt grid.
            if (dragpanel.gameObject.GetComponent<SpringPanel>() != null)
            {
                dragpanel.gameObject.GetComponent<SpringPanel>().enabled = false;
            }
            // Every card carries a BoxCollider, so collecting colliders finds all old cards. Each
            // card is detached before Destroy because Destroy only takes effect at the end of the
            // frame. Without detaching, the grid laid out below would still count the old
            // children.
            BoxCollider[] all = childpanelg.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider bc in all)
            {
                bc.transform.parent = null;
                GameObject.Destroy(bc.gameObject);
            }
            mapObj = new GameObject[placesnum+1];
            // Reset here because AddSearchMap adds each open card's star count to it.
            gameStatus.CurMapStarNum = 0;
            for (int i = 0; i < placesnum; i++)
            {
                mapObj[i] = AddSearchMap(childpanelg, i, selid,mapPlaceInfoVo);
            }
            starnum.text = Common.getLocaleString("cs_SearchDialogMediator_560_0") + gameStatus.CurMapStarNum + Common.getLocaleString("cs_SearchDialogMediator_560_1");
            Debug.LogWarning("curmapstarnum=" + gameStatus.CurMapStarNum);
            // Reward tier i is reached when the stars reach CurMapLength * (i + 1). With 8 places
            // and 17 stars, tiers 0 (8) and 1 (16) are reached and tier 2 (24) is not. Easy tiers
            // live in RewardType[0..2] and hard tiers in [3..5]. A reached tier becomes 0 unless
            // it is already 2; an unreached tier becomes 1.
            for (int i = 0; i < 3; i++)
            {
                if (gameStatus.searchlevel == 0)
                {
                    if ((gameStatus.CurMapLength) * (i + 1) <= gameStatus.CurMapStarNum)
                    {
                        if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].RewardType[i] != 2)
                        {
                            gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].RewardType[i] = 0;
                        }
                    }
                    else
                    {
                        gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].RewardType[i] = 1;
                    }
                }
                else if (gameStatus.searchlevel == 1)
                {
                    if ((gameStatus.CurMapLength) * (i + 1) <= gameStatus.CurMapStarNum)
                    {
                        if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].RewardType[i + 3] != 2)
                        {
                            gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].RewardType[i + 3] = 0;
                        }
                    }
                    else
                    {
                        gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].RewardType[i + 3] = 1;
                    }
                }
            }
            Debug.LogWarning("float=" + ((float)gameStatus.CurMapStarNum / ((gameStatus.CurMapLength) * 3)));
            // The star bar fills against CurMapLength * 3; for example, 17 / (8 * 3) is about
            // 0.71.
            sDialogView.getImage("starrate").fillAmount = (float)gameStatus.CurMapStarNum / ((gameStatus.CurMapLength) * 3);
            // Each tier label shows its star threshold, and its star icon stays grey until the sum
            // reaches that threshold.
            for (int i = 0; i < 3; i++)
            {
                sDialogView.getLabel("incentiveLabel_" + i).text = string.Empty + (gameStatus.CurMapLength) * (i + 1);
                if (gameStatus.CurMapStarNum < (gameStatus.CurMapLength) * (i + 1))
                {
                    sDialogView.getImage("incentivestar_" + i).color = Color.gray;
                }
                else
                {
                    sDialogView.getImage("incentivestar_" + i).color = Color.white;
                }
            }
            // Tier buttons follow the states just computed. State 0 is white and clickable; states
            // 1 and 2 are grey and disabled, each with its own text. After a claim, processSearch
            // sets the state to 2.
            for (int i = 0; i < 3; i++)
            {
                if (gameStatus.searchlevel == 0)
                {
                    if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].RewardType[i] == 0)
                    {
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_SearchDialogMediator_517_0");
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponentInChildren<UILabel>().color = Color.white;
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponentInChildren<UISprite>().color = Color.white;
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponent<BoxCollider>().enabled = true;
                    }
                    else if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].RewardType[i] == 1)
                    {
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_SearchDialogMediator_525_0");
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponentInChildren<UILabel>().color = Color.gray;
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponentInChildren<UISprite>().color = Color.gray;
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponent<BoxCollider>().enabled = false;
                    }
                    else
                    {
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_SearchDialogMediator_533_0");
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponentInChildren<UILabel>().color = Color.gray;
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponentInChildren<UISprite>().color = Color.gray;
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponent<BoxCollider>().enabled = false;
                    }
                }
                else if (gameStatus.searchlevel == 1)
                {
                    if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].RewardType[i + 3] == 0)
                    {
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_SearchDialogMediator_517_0");
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponentInChildren<UILabel>().color = Color.white;
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponentInChildren<UISprite>().color = Color.white;
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponent<BoxCollider>().enabled = true;
                    }
                    else if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].RewardType[i + 3] == 1)
                    {
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_SearchDialogMediator_525_0");
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponentInChildren<UILabel>().color = Color.gray;
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponentInChildren<UISprite>().color = Color.gray;
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponent<BoxCollider>().enabled = false;
                    }
                    else
                    {
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_SearchDialogMediator_533_0");
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponentInChildren<UILabel>().color = Color.gray;
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponentInChildren<UISprite>().color = Color.gray;
                        sDialogView.getImageButton("IncentiveButton_" + i).GetComponent<BoxCollider>().enabled = false;
                    }
                }
            }
            // The reward card is added after the place cards so it follows them in the grid.
            mapObj[placesnum] = AddPowerMap(childpanelg, placesnum, selid);
        
            // Positions the grid inside the scroll view once all cards exist.
            NGUIFix26To35.SetGridPositon(dragpanel, mapGrid, new Vector3(-288, -110, 0));
            // No automatic scrolling happens during the guide.
            if (gameStatus.NewbieGuideStep >= 25)
            {
                if (gameStatus.IsFristSearch)
                {
                    if (gameStatus.searchlevel == 0)
                    {
                        // Finds the first place with no stars at this difficulty; if every place
                        // has stars, the loop leaves tempJump at the last index. With stars 3, 2,
                        // 0, 0 over 4 places, this gives index 2 and a scroll value of 2 / 4 =
                        // 0.5.
                        for (int i = 0; i < gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyStar.Length; i++)
                        {
                            if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyStar[i] == 0)
                            {
                                tempJump = i;
                                break;
                            }
                            else
                            {
                                tempJump = i;
                            }
                        }
                        UIScrollBarDelaySetting.SetValue(uislider, (float)tempJump / (float)placesnum, 0);
                        // Cleared so the next rebuild, such as after returning from a fight, takes
                        // the branch below instead.
                        gameStatus.IsFristSearch = false;
                    }
                    else if (gameStatus.searchlevel == 1)
                    {
                        for (int i = 0; i < gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].HardStar.Length; i++)
                        {
                            if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].HardStar[i] == 0)
                            {
                                tempJump = i;
                                break;
                            }
                            else
                            {
                                tempJump = i;
                            }
                        }
                        UIScrollBarDelaySetting.SetValue(uislider, (float)tempJump / (float)placesnum, 0);
                        gameStatus.IsFristSearch = false;
                    }
                }
                else
                {
                    // When WinSide is 1, the bar moves one place past the one last played. With 10
                    // places and searchlevelID 3, that gives 0.4 instead of 0.3.
                    if (gameStatus.WinSide == 1)
                    {
                        UIScrollBarDelaySetting.SetValue(uislider, (float)(gameStatus.searchlevelID + 1) / (float)placesnum, 0);
                    }
                    else
                    {
                        UIScrollBarDelaySetting.SetValue(uislider, (float)(gameStatus.searchlevelID) / (float)placesnum, 0);
                    }
                }
            }
         
        }
        /// <summary>
        /// Builds the card that follows the places. It is named ZButton_num so OnClick routes it to
        /// the reward branch, and it gets a collider the size of a place card and a hover scale.
        /// Its parts are stored in getui1, getui2, getnamelab, getnamelab1 and getlab, so
        /// processSearch can dim them after a successful claim.
        /// </summary>
        public GameObject AddPowerMap(GameObject parent, int num, int selid)
        {
            GameObject button = sDialogView.AddSprite(parent, "ZButton_" + num, new Vector3(0, 0, -1), Vector3.one);
            button.AddComponent<UIDragScrollView>();
            button.AddComponent<BoxCollider>().size = new Vector3(160, 180, 1);
            UIButtonScale bs = button.AddComponent<UIButtonScale>();
            bs.hover = Vector3.one * 1.02f;
            bs.pressed = Vector3.one;
            // Clicks on this card are delivered through this mediator's event dispatcher.
            button.AddComponent<Assets.valdaren.framework.impl.EventHandler>().EventDispatcher = eventDispatcher;
            // An invisible selection frame (alpha 0), made opaque when the reward card is selected
            // after its claim.
            sDialogView.AddImage(button, "selectrect", "searchAtlas", "selectrect", new Vector3(0, -10, -1), new Vector3(146, 180, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal).color = new Color32(255, 255, 255, 0);
            getui1 = sDialogView.AddImage(button, "childrect", "searchAtlas", "childrect", new Vector3(0, -10, -2),Vector3.one);
            getnamelab = sDialogView.AddLabel(button, "titleName", string.Empty, Common.getLocaleString("cs_SearchDialogMediator_347_0"), Color.white , new Vector3(0, 65, -2), Vector3.one * 16,UILabel.Effect.Outline) ;
            getui2 = sDialogView.AddImage(button, "equip_324", "mallAtlas", "equip_324", new Vector3(0, 20, -7), Vector3.one);
            getnamelab1 = sDialogView.AddLabel(button, "lab", string.Empty, Common.getLocaleString("cs_SearchDialogMediator_349_0"), Color.white, new Vector3(0, -30, -7), Vector3.one * 16, UILabel.Effect.Outline);
            getlab = sDialogView.AddLabel(button, "getlab", string.Empty, Common.getLocaleString("cs_SearchDialogMediator_112_0"), Color.white, new Vector3(0, -60, -7), Vector3.one * 16, UILabel.Effect.Outline);
            // Sets the card's look from the reward state at the current difficulty. State 1 shows
            // the card bright with the claim text. State 0 dims it. Any other value, 2 after a
            // claim, dims it with a third text.
            if (gameStatus.searchlevel == 1)
            {
                if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].HardReward == 0)
                {
                    getui1.color = new Color32(100, 100, 100, 255);
                    getui2.color = new Color32(100, 100, 100, 255);
                    getnamelab.color = new Color32(100, 100, 100, 255);
                    getnamelab1.color = new Color32(100, 100, 100, 255);
                    getlab.color = new Color32(100, 100, 100, 255); 
                    getlab.text = Common.getLocaleString("cs_SearchDialogMediator_119_0");
                    
                }
                else if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].HardReward == 1)
                {
                    getui1.color = new Color32(255, 255, 255, 255);
                    getui2.color = new Color32(255, 255, 255, 255);
                    getnamelab.color = new Color32(255, 255, 255, 255);
                    getnamelab1.color = new Color32(255, 255, 255, 255);
                    getlab.color = new Color32(255, 255, 255, 255);
                    getlab.text = Common.getLocaleString("cs_SearchDialogMediator_112_0");
                }
                else
                {
                    getui1.color = new Color32(100, 100, 100, 255);
                    getui2.color = new Color32(100, 100, 100, 255);
                    getnamelab.color = new Color32(100, 100, 100, 255);
                    getnamelab1.color = new Color32(100, 100, 100, 255);
                    getlab.color = new Color32(100, 100, 100, 255);
                    getlab.text = Common.getLocaleString("cs_SearchDialogMediator_124_0");
                }
               
            }
            else
            {
                if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyReward == 0)
                {
                    getui1.color = new Color32(100, 100, 100, 255);
                    getui2.color = new Color32(100, 100, 100, 255);
                    getnamelab.color = new Color32(100, 100, 100, 255);
                    getnamelab1.color = new Color32(100, 100, 100, 255);
                    getlab.color = new Color32(100, 100, 100, 255); 
                    getlab.text = Common.getLocaleString("cs_SearchDialogMediator_119_0");
                    
                }
                else if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyReward == 1)
                {
                    getui1.color = new Color32(255, 255, 255, 255);
                    getui2.color = new Color32(255, 255, 255, 255);
                    getnamelab.color = new Color32(255, 255, 255, 255);
                    getnamelab1.color = new Color32(255, 255, 255, 255);
                    getlab.color = new Color32(255, 255, 255, 255);
                    getlab.text = Common.getLocaleString("cs_SearchDialogMediator_112_0");
                }
                else
                {
                    getui1.color = new Color32(100, 100, 100, 255);
                    getui2.color = new Color32(100, 100, 100, 255);
                    getnamelab.color = new Color32(100, 100, 100, 255);
                    getnamelab1.color = new Color32(100, 100, 100, 255);
                    getlab.color = new Color32(100, 100, 100, 255);
                    getlab.text = Common.getLocaleString("cs_SearchDialogMediator_124_0");
                }
            }
            return button;
        }
        /// <summary>
        /// Builds one place card and names it so the click handler can read its data back. The card
        /// is open when PlaceInfo[num] is above 0 in easy, or at least 3 in hard, so a value of 2
        /// opens a place in easy but not in hard. Open cards show their stars, add them to
        /// CurMapStarNum and append the star count to the name. Locked cards get a blank overlay
        /// and greyed art.
        /// </summary>
        public GameObject AddSearchMap(GameObject parent, int num, int selid, MapPlaceInfoVO mapPlaceInfoVo)
        {
            byte seachstar = 0;
            if (gameStatus.searchlevel == 0)
            {
                if (mapPlaceInfoVo.PlaceInfo[num] > 0)
                {
                    seachstar = 1;
                }
                else
                {
                    seachstar = 0;
                }
            }
            else if (gameStatus.searchlevel == 1)
            {
                if (mapPlaceInfoVo.PlaceInfo[num] >= 3)
                {
                    seachstar = 1;
                }
                else
                {
                    seachstar = 0;
                }
            }
            // The name has six '_' parts: MapButton, the four-digit hex id, open flag, index,
            // decimal id and type. OnClick reads parts 2 to 5 and, for open cards only, the star
            // count appended below as part 6.
            GameObject button = sDialogView.AddSprite(parent, "MapButton_" + scenes[num].id.ToString("x4") + "_" + seachstar
                                                       + "_" + num + "_" + scenes[num].id + "_" + scenes[num].type, Vector3.zero, Vector3.one);
            button.AddComponent<UIDragScrollView>();
            // The 160 by 180 collider matches the grid's 160-unit cell width.
            sDialogView.AddBoxCollider(button, new Vector3(0, 0, -1), new Vector3(160, 180, 1));
            UIButtonScale bs = button.AddComponent<UIButtonScale>();
            bs.hover = Vector3.one * 1.02f;
            bs.pressed = Vector3.one;
            // This sprite also uses the selectrect sprite, so the selection code switches it to
            // alpha 255 or 0 together with the main frame.
            sDialogView.AddImage(button, "tempmove", "searchAtlas", "selectrect", new Vector3(-77, 90, -1), new Vector3(1, 1, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal).color = new Color32(255, 255, 255, 1);
            sDialogView.AddImage(button, "selectrect", "searchAtlas", "selectrect", new Vector3(0, -10, -1), new Vector3(146, 180, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal).color = new Color32(255, 255, 255, 0);
            UISprite mapRect = sDialogView.AddImage(button, "childrect", "searchAtlas", "childrect", new Vector3(0, -10, -2),Vector3.one);
            if (gameStatus.searchlevel == 1)
            {
                // Hard cards get a magenta frame tint, which locked hard cards keep below.
                mapRect.color = new Color32(255, 0, 255, 255);
            }
            // Card art is childmap_ followed by the map background number and the place's sprite
            // id.
            UISprite mapbg = sDialogView.AddImage(button, "childbg", "searchAtlas", "childmap_" + newmapbgnum + "_"	+ scenes[num].spriteid, new Vector3(0, 2, -10),Vector3.one);
            // The text '(num + 1)、 name' is what newGame matches when it looks for the guide card.
            UILabel scenesnamelab = sDialogView.AddLabelEx(button, "scenenamelab", string.Empty, (num + 1) + "、 " + scenes[num].name, Color.white, new Vector3(0, -60, -10), Vector3.one * 17, UILabel.Effect.Shadow);
            if (gameStatus.searchlevel == 0)
            {
                // powerlab is invisible (alpha 0, zero scale) and only carries the power cost. The
                // selection code reads its text for the fight button label. Hard places cost 2
                // more, so a cost of 6 shows 8.
                sDialogView.AddLabel(button, "powerlab",string.Empty, string.Empty+ scenes[num].cost, new Color32(0, 0, 0, 0), Vector3.zero, Vector3.zero, UILabel.Effect.Outline);
            }
            else if (gameStatus.searchlevel == 1)
            {
                sDialogView.AddLabel(button, "powerlab", string.Empty, string.Empty + (scenes[num].cost+2), new Color32(0, 0, 0, 0), Vector3.zero, Vector3.zero, UILabel.Effect.Outline);
            }
            // Star icons sit 40 units apart starting at x -40, so three stars land at -40, 0 and
            // 40.
            if (seachstar > 0)
            {
                if (gameStatus.searchlevel == 0)
                {
                    for (int i = 0; i < mapPlaceInfoVo.EasyStar[num]; i++)
                    {
                        sDialogView.AddImage(button, "levelstar", "searchAtlas", "levelstar", new Vector3(-40 + i * 40, -25, -2),Vector3.one);
                    }
                    button.name = button.name + "_" + mapPlaceInfoVo.EasyStar[num];
                    // showmap resets this sum before it builds the cards.
                    gameStatus.CurMapStarNum += mapPlaceInfoVo.EasyStar[num];
                }
                else if (gameStatus.searchlevel == 1)
                {
                    for (int i = 0; i < mapPlaceInfoVo.HardStar[num]; i++)
                    {
                        sDialogView.AddImage(button, "levelstar", "searchAtlas", "levelstar", new Vector3(-40 + i * 40, -25, -2),Vector3.one);
                    }
                    button.name = button.name + "_" + mapPlaceInfoVo.HardStar[num];
                    gameStatus.CurMapStarNum += mapPlaceInfoVo.HardStar[num];
                }
            }
            // Locked cards keep the magenta tint in hard and turn dark grey in easy.
            if (seachstar == 0)
            {
                if (gameStatus.searchlevel == 1)
                {
                    mapRect.color = new Color32(255, 0, 255, 255);
                }
                else
                {
                    mapRect.color = new Color32(100, 100, 100, 255);
                }
                sDialogView.AddImage(button, "blank", "searchAtlas", "blank", new Vector3(35, -5, -5),Vector3.one);
                mapbg.color = new Color32(100, 100, 100, 255);
                scenesnamelab.color = new Color32(100, 100, 100, 255);
            }
            else
            {
                // Open cards show the fight score required at the current difficulty.
                sDialogView.AddLabelEx(button, "namelab", string.Empty, Common.getLocaleString("cs_SearchDialogMediator_734_0") + scenes[num].needfightscore, Color.white, new Vector3(0, 65, -2), Vector3.one * 17, UILabel.Effect.Outline);
                mapbg.color = new Color32(255, 255, 255, 255);
            }

            return button;
        }
        //地图上的小地图
        public GameObject AddSearchMap(GameObject parent, int num, int selid, byte opentype, byte seachstar)
        {

            // Variant that takes the open flag and star count directly instead of reading them
            // from MapPlaceInfoVO. It names the card the same way but appends no star count. It
            // also attaches the event dispatcher, shows a numbered heading instead of the required
            // score, and leaves CurMapStarNum alone.
            GameObject button = sDialogView.AddSprite(parent, "MapButton_" + scenes[num].id.ToString("x4") + "_" + opentype
                                                      + "_" + num + "_" + scenes[num].id + "_" + scenes[num].type, Vector3.zero, Vector3.one);
               button.AddComponent<UIDragScrollView>();
               button.AddComponent<BoxCollider>().size = new Vector3(160, 180, 1);
               UIButtonScale bs = button.AddComponent<UIButtonScale>();
               bs.hover = Vector3.one * 1.02f;
               bs.pressed = Vector3.one;
               button.AddComponent<Assets.valdaren.framework.impl.EventHandler>().EventDispatcher = eventDispatcher;
               sDialogView.AddImage(button, "selectrect", "searchAtlas", "selectrect", new Vector3(0, -10, -1), new Vector3(146, 180, 1),
                                          UISprite.Type.Sliced, UIWidget.Pivot.Center,
                                          UISprite.FillDirection.Horizontal).color = new Color32(255, 255, 255, 0);
               UISprite mapRect = sDialogView.AddImage(button, "childrect", "searchAtlas", "childrect", new Vector3(0, -10, -2), Vector3.one,
                                             UISprite.Type.Simple, UIWidget.Pivot.Center,
                                             UISprite.FillDirection.Horizontal);
               UISprite mapbg = sDialogView.AddImage(button, "childbg", "searchAtlas", "childmap_" + newmapbgnum + "_"
                                            + scenes[num].spriteid, new Vector3(0, 2, -10), Vector3.one,
                                            UISprite.Type.Simple, UIWidget.Pivot.Center,
                                            UISprite.FillDirection.Horizontal);
               UILabel scenesnamelab = sDialogView.AddLabel(button, "scenenamelab", string.Empty, scenes[num].name, Color.white, new Vector3(0, -60, -10), Vector3.one * 17, UILabel.Effect.Shadow);
               UILabel namelab = sDialogView.AddLabel(button, "namelab", string.Empty, Common.getLocaleString("cs_SearchDialogMediator_274_0") + " " + (num + 1) + " " + Common.getLocaleString("cs_SearchDialogMediator_274_1"), Color.white, new Vector3(0, 65, -2), Vector3.one * 17, UILabel.Effect.Outline) ;
               if (gameStatus.searchlevel == 0)
               {
                   sDialogView.AddLabel(button, "powerlab", string.Empty, string.Empty + scenes[num].cost,
                                      new Color32(0, 0, 0, 0), Vector3.zero, Vector3.zero, UILabel.Effect.Outline);
               }
               else if (gameStatus.searchlevel == 1)
               {
                   sDialogView.AddLabel(button, "powerlab", string.Empty, string.Empty + (scenes[num].cost + 2),
                                      new Color32(0, 0, 0, 0), Vector3.zero, Vector3.zero, UILabel.Effect.Outline);
               }
               // Stars are drawn only when the card is open.
               if (opentype > 0)
               {
                    for (int i=0; i < seachstar; i++)
                   {
                        sDialogView.AddImage(button, "levelstar", "searchAtlas", "levelstar",
                                            new Vector3(-40 + i * 40, -25, -2), Vector3.one, UISprite.Type.Simple,
                                            UIWidget.Pivot.Center,
                                            UISprite.FillDirection.Horizontal);
                   }
               }
               if (opentype == 0)
               {
                   sDialogView.AddImage(button, "blank", "searchAtlas", "blank",
                                               new Vector3(35, -5, -5), Vector3.one, UISprite.Type.Simple,
                                               UIWidget.Pivot.Center,
                                               UISprite.FillDirection.Horizontal);
                   mapRect.color = new Color32(100, 100, 100, 255);
                   mapbg.color = new Color32(100, 100, 100, 255);
                   scenesnamelab.color = new Color32(100, 100, 100, 255);
                   namelab.color = new Color32(100, 100, 100, 255);
               }
               else
               {
                   mapbg.color = new Color32(255, 255, 255, 255);
               }
            
               return button;
           }

        /// <summary>
        /// Shows the reward panel widgets and sets the toIncentive button from EasyRewardType or
        /// HardRewardType at selid. Value 1 enables it in white with the claim text. Value 0
        /// disables it in grey. Any other value disables it with a third text, the same three texts
        /// the reward card uses.
        /// </summary>
        public void showIncentiverect(int selid)
        {
            storyrect1.gameObject.SetActive(true);
            equip_321.gameObject.SetActive(true);
            labIncentive.gameObject.SetActive(true);
            Goldlab.gameObject.SetActive(true);
            toIncentive.gameObject.SetActive(true);
            if (gameStatus.searchlevel == 0)
            {
                if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyRewardType[selid] == 1)
                {
                    toIncentive.gameObject.SetActive(true);
                    toIncentive.isEnabled = true;
                    toIncentive.GetComponentInChildren<UISprite>().color = new Color32(255, 255, 255, 255);
                    toIncentive.GetComponentInChildren<UILabel>().color = new Color32(255, 255, 255, 255);
                    toIncentive.GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_SearchDialogMediator_112_0");
                }
                else if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyRewardType[selid] == 0)
                {
                    toIncentive.gameObject.SetActive(true);
                    toIncentive.isEnabled = false;
                    toIncentive.GetComponentInChildren<UISprite>().color = new Color32(170, 170, 170, 255);
                    toIncentive.GetComponentInChildren<UILabel>().color = new Color32(170, 170, 170, 255);
                    toIncentive.GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_SearchDialogMediator_119_0");
                }
                else
                {
                    toIncentive.gameObject.SetActive(true);
                    toIncentive.isEnabled = false;
                    toIncentive.GetComponentInChildren<UISprite>().color = new Color32(170, 170, 170, 255);
                    toIncentive.GetComponentInChildren<UILabel>().color = new Color32(170, 170, 170, 255);
                    toIncentive.GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_SearchDialogMediator_124_0");
                }
            }
            else
            {
                if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].HardRewardType[selid] == 1)
                {
                    toIncentive.gameObject.SetActive(true);
                    toIncentive.isEnabled = true;
                    toIncentive.GetComponentInChildren<UISprite>().color = new Color32(255, 255, 255, 255);
                    toIncentive.GetComponentInChildren<UILabel>().color = new Color32(255, 255, 255, 255);
                    toIncentive.GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_SearchDialogMediator_112_0");
                }
                else if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].HardRewardType[selid] == 0)
                {
                    toIncentive.gameObject.SetActive(true);
                    toIncentive.isEnabled = false;
                    toIncentive.GetComponentInChildren<UISprite>().color = new Color32(170, 170, 170, 255);
                    toIncentive.GetComponentInChildren<UILabel>().color = new Color32(170, 170, 170, 255);
                    toIncentive.GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_SearchDialogMediator_119_0");
                }
                else
                {
                    toIncentive.gameObject.SetActive(true);
                    toIncentive.isEnabled = false;
                    toIncentive.GetComponentInChildren<UISprite>().color = new Color32(170, 170, 170, 255);
                    toIncentive.GetComponentInChildren<UILabel>().color = new Color32(170, 170, 170, 255);
                    toIncentive.GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_SearchDialogMediator_124_0");
                }
            }

        }
        /// <summary>
        /// Rebuilds the drop panel for place selid: three boxes from the current difficulty's drop
        /// list. Each box is framed by its property level, shows an icon from the atlas that
        /// matches the item's equiptype, and has the item's name below. It also raises
        /// TempeasyPropertyLv or TemphardPropertyLv to the highest level shown, so callers reset
        /// both to 0 first.
        /// </summary>
        public void showPresent(int selid)
        {

            // Destroying the previous menu keeps boxes from earlier selections from piling up.
            if (itemMenug != null)
            {
                GameObject.Destroy(itemMenug);
            }

            itemMenug = sDialogView.AddSprite(allitemMenug, "allItemMenu", new Vector3(135, 15, -1), Vector3.one);
            sDialogView.AddLabel(itemMenug, "Label", string.Empty, Common.getLocaleString("cs_SearchDialogMediator_317_0"), Color.white,
                                 new Vector3(155, 97, 0),Vector3.one*18,
                                 UILabel.Effect.Shadow);
            Debug.Log("selid =" + selid);
            for (int i = 0; i < 3; i++)
            {
                // Boxes sit 100 units apart starting at x -20.
                GameObject presentbox = sDialogView.AddSprite(itemMenug, "presentbox_"+i, new Vector3(-20 + i * 100, 45, 0), Vector3.one);
                UISprite presentboxsprite = sDialogView.AddImage(presentbox, "box_" + i, "newgeneralAtlas", "box", Vector3.zero, Vector3.one,
                                                                 UISprite.Type.Simple, UIWidget.Pivot.Center,
                                                                 UISprite.FillDirection.Horizontal);
                if (gameStatus.searchlevel == 0)
                {
                    // Property level L picks frame box_(L - 1), so level 3 uses box_2. Level 0
                    // keeps the plain box sprite.
                    if (scenes[selid].easyitemPropertyLv[i] != 0)
                    {
                        presentboxsprite.spriteName = "box_" + (scenes[selid].easyitemPropertyLv[i] - 1);
                        presentboxsprite.MakePixelPerfect();
                    }
                    string presentboxBGAtlas = string.Empty;
                    // Equip types fall into three atlases; a type not listed here leaves the atlas
                    // name empty.
                    switch (Configration.equiptype[scenes[selid].easyitem[i]])
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                            presentboxBGAtlas = "equipAtlas";
                            break;
                        case 6:
                        case 7:
                        case 10:
                        case 18:
                        case 20:
                        case 22:
                            presentboxBGAtlas = "materialAtlas";
                            break;
                        case 8:
                        case 9:
                        case 11:
                        case 14:
                        case 15:
                        case 16:
                        case 17:
                        case 19:
                            presentboxBGAtlas = "mallAtlas";
                            break;
                    }
                    // Types 22 and 10 draw the icon named by getEquipmentIcon instead of the item
                    // id, and may add overlays from the item's config. A job image is added when
                    // extendvalue0 is above 0, and a star image is added for extendvalue1.
                    if (Configration.equiptype[scenes[selid].easyitem[i]] == 22 || Configration.equiptype[scenes[selid].easyitem[i]] == 10)
                    {//图纸时
                      sDialogView.AddImage(presentbox, "item", presentboxBGAtlas, "equip_" + Configration.getEquipmentIcon(scenes[selid].easyitem[i]),
                                              new Vector3(0, 2, presentbox.transform.position.z-1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center,
                                              UISprite.FillDirection.Horizontal);
                      XmlElement xml=Configration.getEquipmentConfig(scenes[selid].easyitem[i]);
                        if (xml != null)
                        {
                               //职业
                            if (Convert.ToInt32(xml.GetAttribute("extendvalue0")) > 0)
                            {
                                sDialogView.AddImage(presentbox, "jobimg", presentboxBGAtlas, "blueprintjob_" + Convert.ToInt32(xml.GetAttribute("extendvalue0")),
                                                  new Vector3(0, 0, presentbox.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center,
                                                  UISprite.FillDirection.Horizontal);
                            }
                            //星级
                      		if (int.Parse( xml.GetAttribute("extendvalue1"))>0 && int.Parse( xml.GetAttribute("extendvalue1"))<5) 
                                {
                                 // Star values 1 to 4 use a left pivot with one set of anchor
                                 // offsets. Any other value, including 0, uses the right-pivot
                                 // branch with mirrored offsets.
                                 UISprite starimg = sDialogView.AddImage(presentbox, "starimg", presentboxBGAtlas, "blueprintstar_" + int.Parse(xml.GetAttribute("extendvalue1")),
                                    new Vector3(-30, 1, presentbox.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left,
                                    UISprite.FillDirection.Horizontal);
                                 Configration.setAnchor(starimg, presentboxsprite, 
	                                    0,starimg.width,
	         									 3,3+starimg.height,
                                                			 0, 0, 0, 0);
                                }
                                else
                                {
                                    UISprite starimg = sDialogView.AddImage(presentbox, "starimg", presentboxBGAtlas, "blueprintstar_" + int.Parse(xml.GetAttribute("extendvalue1")),
                                 new Vector3(28, 1, presentbox.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right,
                                 UISprite.FillDirection.Horizontal);
                                   Configration.setAnchor(starimg, presentboxsprite, 
                                                			 -starimg.width, 
                                                			 0, 
                                                			 3,
                                                			 3+starimg.height,
                                                			 1, 1, 0, 0);
                                }
                        }
                    }
                    else
                    {
                        sDialogView.AddImage(presentbox, "item", presentboxBGAtlas, "equip_" + scenes[selid].easyitem[i], new Vector3(0, 0, -1),Vector3.one);
                    }
                    // English builds use a smaller font with a fixed width of 104 and let the
                    // label grow in height so long names wrap. The hard branch below always uses
                    // the larger font.
                    if (Configration.isEngVerBuilding)
                    {
                        UILabel tempNamelab=sDialogView.AddLabel(presentbox, "namelab", string.Empty, Configration.allequipmentName[(short)scenes[selid].easyitem[i]], Color.white, Vector3.down * 54, Vector3.one * 13, UILabel.Effect.Shadow);
                        tempNamelab.width = 104;
                        NGUIFix26To35.SetUILabelOverflow(tempNamelab, "ResizeHeight");
                    }
                    else
                    {
                        sDialogView.AddLabel(presentbox, "namelab", string.Empty, Configration.allequipmentName[(short)scenes[selid].easyitem[i]], Color.white, Vector3.down * 54, Vector3.one * 16, UILabel.Effect.Shadow);

                    }
                    // Keeps the running maximum, so levels 1, 3 and 2 leave 3.
                    if (scenes[selid].easyitemPropertyLv[i] > gameStatus.TempeasyPropertyLv)
                    {
                        gameStatus.TempeasyPropertyLv = scenes[selid].easyitemPropertyLv[i];
                    }
                }
                else if (gameStatus.searchlevel == 1)
                {
                    // Hard mirror of the easy branch above, reading harditem and
                    // harditemPropertyLv.
                    if (scenes[selid].harditemPropertyLv[i] != 0)
                    {
                        presentboxsprite.spriteName = "box_" + (scenes[selid].harditemPropertyLv[i] - 1);
                        presentboxsprite.MakePixelPerfect();
                    }

                    string presentboxBGAtlas = string.Empty;
                    switch (Configration.equiptype[scenes[selid].harditem[i]])
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                            presentboxBGAtlas = "equipAtlas";
                            break;
                        case 6:
                        case 7:
                        case 10:
                        case 18:
                        case 20:
                        case 22:
                            presentboxBGAtlas = "materialAtlas";
                            break;
                        case 8:
                        case 9:
                        case 11:
                        case 14:
                        case 15:
                        case 16:
                        case 17:
                        case 19:
                            presentboxBGAtlas = "mallAtlas";
                            break;
                    }
                    if (Configration.equiptype[scenes[selid].harditem[i]] == 22 || Configration.equiptype[scenes[selid].harditem[i]] == 10)
                    {
                        sDialogView.AddImage(presentbox, "item", presentboxBGAtlas, "equip_" + Configration.getEquipmentIcon(scenes[selid].harditem[i]),
                                                  new Vector3(0, 2, presentbox.transform.position.z-1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center,
                                                  UISprite.FillDirection.Horizontal);
                        XmlElement xml=Configration.getEquipmentConfig(scenes[selid].harditem[i]);
                        if (xml != null)
                        {
                            //职业
                            if (Convert.ToInt32(xml.GetAttribute("extendvalue0")) > 0)
                            {
                                sDialogView.AddImage(presentbox, "jobimg", presentboxBGAtlas, "blueprintjob_" + Convert.ToInt32(xml.GetAttribute("extendvalue0")),
                                                  new Vector3(0, 0, presentbox.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center,
                                                  UISprite.FillDirection.Horizontal);
                            }
                            //星级
                        if (int.Parse( xml.GetAttribute("extendvalue1"))>0 && int.Parse( xml.GetAttribute("extendvalue1"))<5) 
                                {
                                UISprite starimg = sDialogView.AddImage(presentbox, "starimg", presentboxBGAtlas, "blueprintstar_" + int.Parse(xml.GetAttribute("extendvalue1")),
                                   new Vector3(-30, 1, presentbox.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left,
                                   UISprite.FillDirection.Horizontal);
                                 Configration.setAnchor(starimg, presentboxsprite, 
	                                    0,starimg.width,
	         									 3,3+starimg.height,
                                                			 0, 0, 0, 0);
                                }
                                else
                                {
  
                                UISprite starimg = sDialogView.AddImage(presentbox, "starimg", presentboxBGAtlas, "blueprintstar_" + int.Parse(xml.GetAttribute("extendvalue1")),
                                new Vector3(28, 1, presentbox.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right,
                                UISprite.FillDirection.Horizontal);
                                  Configration.setAnchor(starimg, presentboxsprite, 
                                               			 -starimg.width, 
                                               			 0, 
                                               			 3,
                                               			 3+starimg.height,
                                               			 1, 1, 0, 0);
                                }
                        }
                    }
                    else
                    {
                        sDialogView.AddImage(presentbox, "item", presentboxBGAtlas, "equip_" + scenes[selid].harditem[i], new Vector3(0, 0, -1),Vector3.one);
                    }
                    sDialogView.AddLabel(presentbox, "namelab", string.Empty, Configration.allequipmentName[(short)scenes[selid].harditem[i]], Color.white, Vector3.down * 54, Vector3.one * 16, UILabel.Effect.Shadow);
                    if (scenes[selid].harditemPropertyLv[i] > gameStatus.TemphardPropertyLv)
                    {
                        gameStatus.TemphardPropertyLv = scenes[selid].harditemPropertyLv[i];
                    }
                }
            }
        }

        /// <summary>
        /// Handles the buttons of popups this mediator opened, identified by their result strings.
        /// Every result, cancel included, ends by sending SHOW_ALLBOX to re-enable all colliders
        /// and by clearing IsAddPower.
        /// </summary>
        public override void OnDialogResult(string result)
        {
            base.OnDialogResult(result);
            // Sends the bag expansion request, which processHall case 14 answers by adding 5 slots
            // on success.
            if (result.Equals("openbag"))
            {
                Message socketDataMessage = new Message(2, 14);
                Facade.RetrieveProxy("PROXY_SocketProxy").Data = socketDataMessage;
				SendNotification(SHOW_BOSSF);
            }
            else if (result.Equals("but_Buy"))
            {
                // At 75 slots only a tip is shown; no expansion is offered.
                if (myInfo.BagSize == 75)
                {
                    gameStatus.TipsType = 2;
                    gameStatus.dialogTips = Common.getLocaleString("cs_SearchDialogMediator_472_0");
                    if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                    {
                        Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                        SendNotification("SHOW_TIPS");
                    }
                    else
                    {
                        SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                    }
                    SendNotification(SHOW_ALLBOX);
                }
                else
                {
                    // The price row index is 9 + (BagSize - 45) / 5, so a bag of 55 slots gives 9
                    // + 2 = 11. Element 0 of that row picks which closing text follows the amount
                    // held in element 1.
                    int Needg = Needgold[(myInfo.BagSize - 45) / 5];
                    int cost = Configration.costValue[9 + (myInfo.BagSize - 45) / 5][0];
                    // Only costs 0 and 1 open a prompt, and that prompt answers with openbag or
                    // cancel.
                    if (cost == 0)
                    {
                        SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_BagMediator_98_0"), 
                                                                      Common.getLocaleString("cs_BagMediator_98_1") +Configration.costValue[9 + (myInfo.BagSize - 45) / 5][1]+
                                                                      Common.getLocaleString("cs_BagMediator_98_3"), new string[] { "openbag", "cancel" }));
                    }
                    else if (cost == 1)
                    {
                        SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_BagMediator_98_0"),
                        Common.getLocaleString("cs_BagMediator_98_1") + Configration.costValue[9 + (myInfo.BagSize - 45) / 5][1] +
                                                                      Common.getLocaleString("cs_BagMediator_98_2"), new string[] { "openbag", "cancel" }));
                    }
                }
                SendNotification(SHOW_BOSSF);
            }
            else if (result.Equals("but_Del"))
            {
                // Deleting items hides the boss effect and opens the bag view.
                gameStatus.IsButBuy = false;
                bossBackgroundEffectGO.SetActive(false);
                SendNotification("CMD_PopupMenuCommand", typeof(BagMediator));
                SendNotification(HIDE_BOSSF);
            }
            else if (result.Equals("but_fight"))
            {
                // Fighting anyway from the full-bag popup sends the same fight request as a normal
                // MapFight click, with the selected clickid and difficulty; processSearch case 3
                // handles the reply.
                if (tempfightg != null)
                {
                    tempfightg.GetComponent<BoxCollider>().enabled = false;
                }
                Debug.Log("inFight");
                // This header and id, followed by a short id and a byte difficulty, form the fight
                // request also built in MapFight and NOTIFICATION_STORY_CHANGED.
                Message socketDataMessage = new Message(6, 3);
                socketDataMessage.writeShort(clickid);
                socketDataMessage.writeByte(gameStatus.searchlevel);
                Facade.RetrieveProxy("PROXY_SocketProxy").Data = socketDataMessage;
            }
			else if(result.Equals("addpower"))
			{
				//发送补充体力的信息
				Message socketDataMessage = new Message(2, 15);
                // The request carries a byte for how to refill power: 0 when at least one item 324
                // is held, 1 otherwise.
                if (myInfo.countEquipmentById(324) != 0)
                {//如果存在不是0个道具
                    socketDataMessage.writeByte(0);
                }
                else
                {
                    socketDataMessage.writeByte(1);
                }
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = socketDataMessage;
			}
            else if (result.Equals("cancelAddpower"))
            {
            }
            else if (result.Equals("tovip"))
            {
				// The dialog removes itself before the VIP view opens.
				Facade.RemoveMediator(MEDIATOR_NAME);
                gameStatus.IsVip = false;
                SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator));
            }
            else if (result.Equals("QuickOne"))
            {
                // One quick result needs one item 819, and ten need ten. With too few, the player
                // is asked whether to buy more, and that prompt answers quickfight.
                if (this.myInfo.countEquipmentById(819) < 1)
                {
                    SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), OptionDialogMediator.DialogType.YesNo, this.eventDispatcher, Common.getLocaleString("cs_SearchDialogMediator_719_0"), Common.getLocaleString("cs_SearchDialogMediator_1068_0"), new string[] { "quickfight", "cancel" }));
                }
                else
                {
                    // QuickResultMediator uses this count together with QuickResultid, which was
                    // set when the place was selected.
                    gameStatus.QuickResultcount = 1;
                    SendNotification("CMD_PopupMenuCommand", typeof(QuickResultMediator));
                }
            }
            else if (result.Equals("QuickTen"))
            {
                if (this.myInfo.countEquipmentById(819) < 10)
                {
                    SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), OptionDialogMediator.DialogType.YesNo, this.eventDispatcher, Common.getLocaleString("cs_SearchDialogMediator_719_0"), Common.getLocaleString("cs_SearchDialogMediator_1068_0"), new string[] { "quickfight", "cancel" }));
                }
                else
                {
                    gameStatus.QuickResultcount = 10;
                    SendNotification("CMD_PopupMenuCommand", typeof(QuickResultMediator));
                }
            }
            else if (result.Equals("quickfight"))
            {
                // Below 100 gold only a tip is shown. Otherwise a shop request for item 819 goes
                // out, answered in processShop case 5.
                if (this.myInfo.Gold < 100)
                {
                    gameStatus.TipsType = 2;
                    gameStatus.dialogTips = Common.getLocaleString("cs_SearchDialogMediator_1102_0");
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
                    Message socketDataMessage2 = new Message(3, 5);
                    socketDataMessage2.writeShort(819);
                    socketDataMessage2.writeByte(20);
                    socketDataMessage2.writeByte(0);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = socketDataMessage2;
                }
            }
            SendNotification(SHOW_ALLBOX);
            gameStatus.IsAddPower = false;
        }
        /// <summary>
        /// Handles shop replies. Byte 0 is skipped and byte 1 is the response id. Case 5 shows
        /// either the success text or the server's own message as a tip; other ids are ignored.
        /// </summary>
        public void processShop(byte[] data)
        {
            dis.setBuffer(data);
            dis.setPosition(1);
            byte responseId = dis.readByte();
            switch (responseId)
            {
                case 5://购买道具返回
                    bool isOpenBag = dis.readBool();
                    if (isOpenBag)//购买成功
                    {
                        // This is the tip pattern used throughout the class: set TipsType and
                        // dialogTips, then either remove an existing tips mediator and send
                        // SHOW_TIPS, or open a new one through the popup command.
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_ShopMediator_64_1");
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
                    return;
            }
        }
        /// <summary>
        /// Handles hall replies; case 14 answers the openbag request.
        /// </summary>
        public void processHall(byte[] data)
        {
            dis.setBuffer(data);
            dis.setPosition(1);
            int oldsize;
            byte responseId = dis.readByte();
            switch (responseId)
            {
                case 14:
                    bool isOpenBag = dis.readBool();
                    if (isOpenBag)
                    {
                        oldsize = myInfo.BagSize;
                        // Each successful expansion adds 5 slots, the step size the price lookup
                        // in OnDialogResult assumes.
                        myInfo.BagSize += 5;
                        gameStatus.IsExploreOpenBag = false;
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
                    // Input is re-enabled whatever the outcome.
                    SendNotification(SHOW_ALLBOX);
                    return;
            }
        }
        /// <summary>
        /// Handles explore replies. Case 3 answers a fight request, case 10 a reward tier claim and
        /// case 11 the reward card claim.
        /// </summary>
        public void processSearch(byte[] data)
        {
            dis.setBuffer(data);
            dis.setPosition(1);
            byte responseId = dis.readByte();

            switch (responseId)
            {
                case 3:
                    bool isSuccess = dis.readBool();
                    if (isSuccess)
                    {
                        gameStatus.musicType = 0;
                        // Progress is saved only when this place id is beyond the furthest one
                        // recorded so far.
                        if (clickid > gameStatus.LastJumpID)
                        {
                            //发送存档信息
                            gameStatus.LastJumpID = (short)clickid;
                            gameStatus.saveJumpProfile();
                        }
                        // SkipValue becomes 1 when the place had no stars yet at this difficulty,
                        // and 0 otherwise.
                        if (gameStatus.searchlevel == 0)
                        {
                            if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyStar[gameStatus.searchlevelID] < 1)
                            {
                                gameStatus.SkipValue = 1;
                            }
                            else
                            {
                                gameStatus.SkipValue = 0;
                            }
                        }
                        else
                        {
                            if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].HardStar[gameStatus.searchlevelID] < 1)
                            {
                                gameStatus.SkipValue = 1;
                            }
                            else
                            {
                                gameStatus.SkipValue = 0;
                            }
                        }
                        // On a hard fight while newbie task 14 is still 0, a task update with
                        // index 14 is sent before the follow-up request.
                        if (gameStatus.searchlevel == 1 && gameStatus.NewbieTask[14] == 0)
                        {//第一困难关，任务不存在
                            gameStatus.NewBieTaskIndex = 14;
                            Message socketDataMessage1 = new Message(16, 8);
                            socketDataMessage1.writeByte(gameStatus.NewBieTaskIndex);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = socketDataMessage1;
                        }
                        // This follow-up request is sent after every accepted fight.
                        Message socketDataMessage = new Message(5, 0);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = socketDataMessage;
                    }
                    else
                    {
                        // On refusal, the fight button and every collider are enabled again,
                        // except the selected card's, which stays off as a selected card's does.
                        // The server's message is then shown.
                        if (tempfightg != null)
                        {
                            tempfightg.GetComponent<BoxCollider>().enabled = true;
                        }
                        BoxCollider[] all = allsearchDialogg.GetComponentsInChildren<BoxCollider>();
                        foreach (BoxCollider c in all)
                        {
                            c.enabled = true;
                        }
                        tempmapg.GetComponent<BoxCollider>().enabled = false;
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
                // Tier claim reply: 0 means success, and any other value is a code turned into
                // text by Configration.getString.
                case 10:
                    short getoutgold = dis.readShort();
                    if (getoutgold == 0)
                    {
                        //success
                        if (gameStatus.searchlevel == 0)
                        {
                            // Marks the tier as claimed (2) at index, or at index + 3 in hard, so
                            // later showmap rebuilds keep its button disabled.
                            gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].RewardType[index] = 2;
                        }
                        else if (gameStatus.searchlevel == 1)
                        {
                            gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].RewardType[index + 3] = 2;
                        }
                        // tempsender is the IncentiveButton that was clicked, set just before the
                        // request went out.
                        tempsender.GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_SearchDialogMediator_533_0");
                        tempsender.GetComponentInChildren<UILabel>().color = Color.gray;
                        tempsender.GetComponentInChildren<UISprite>().color = Color.gray;
                        tempsender.GetComponent<BoxCollider>().enabled = false;
                        gameStatus.TipsType = 2;
                        // For example, tier 2 reports goldnum[2] = 50.
                        gameStatus.dialogTips = Common.getLocaleString("cs_SearchDialogMediator_1141_0") + goldnum[index] + Common.getLocaleString("cs_SearchDialogMediator_1141_1");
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
                        //fail
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Configration.getString((int)getoutgold);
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
                // Reward card claim reply. On success the card's parts are dimmed through the
                // fields AddPowerMap set. EasyReward or HardReward becomes 2, so a later click on
                // the card takes the selection branch.
                case 11:
                    short getoutpower = dis.readShort();
                    if (getoutpower == 0)
                    {
                        getui1.color = new Color32(100, 100, 100, 255);
                        getui2.color = new Color32(100, 100, 100, 255);
                        getnamelab.color = new Color32(100, 100, 100, 255);
                        getnamelab1.color = new Color32(100, 100, 100, 255);
                        getlab.color = new Color32(100, 100, 100, 255);
                        getlab.text = Common.getLocaleString("cs_SearchDialogMediator_124_0");
                        if (gameStatus.searchlevel == 0)
                        {
                            gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyReward = 2;
                        }
                        else if (gameStatus.searchlevel == 1)
                        {
                            gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].HardReward = 2;
                        }
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_SearchDialgoMediator_943_0");//获得随机物品;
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
                        gameStatus.dialogTips = Configration.getString((int)getoutpower);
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
        /// Socket replies arrive as byte arrays under their message names and are passed to the
        /// matching process method. The other names refresh the power display, show or hide the
        /// view or boss effect, re-enable input, or start a fight after the story dialog.
        /// </summary>
        public override void HandleNotification(INotification notification)
        {
            dis.setBuffer(notification.Body as byte[]);
            dis.setPosition(1);
            switch (notification.Name)
            {
                case "MSG_EXPLORE":
                    processSearch(notification.Body as byte[]);
                    break;
                case "MSG_HALL":
                    processHall(notification.Body as byte[]);
                    break;
                case "MSG_SHOP":
                    processShop(notification.Body as byte[]);
                    break;
                case "NOTIFICATION_GUIDE_CHANGED":
                    changeGuideStep(gameStatus.NewbieGuideStep);
                    break;
                case "NOTIFICATION_MYINFO_CHANGED":
                    // Keeps the power label and bar in step with the player's power, using the
                    // same yellow rule as GreatScene.
                    if (myInfo.Power > 100)
                    {
                        powerLabel.text = "[ffe600]" + myInfo.Power + "[-]/" + myInfo.MaxPower;
                    }
                    else
                    {
                        powerLabel.text = myInfo.Power + "/" + myInfo.MaxPower;
                    }
                    powerui.fillAmount = (float)myInfo.Power / myInfo.MaxPower;
                    break;
                case HIDE_SEARCHDIALOGMEDIATOR:
                    // Hides the view object without removing the mediator, so all fields and the
                    // selection survive until SHOW_SEARCHDIALOGMEDIATOR.
                    sDialogView.gameObject.SetActive(false);
                    break;
                case SHOW_SEARCHDIALOGMEDIATOR:
                    sDialogView.gameObject.SetActive(true);
                    break;
                case SHOW_BOSSF:
                    bossBackgroundEffectGO.SetActive(true);
                    break;
                case HIDE_BOSSF:
                    bossBackgroundEffectGO.SetActive(false);
                    break;
                case SHOW_ALLBOX:
                    // The root's own collider is included, so this also ends the guide, story and
                    // fight locks.
                    BoxCollider[] all = allsearchDialogg.GetComponentsInChildren<BoxCollider>();
                    foreach (BoxCollider c in all)
                    {
                        c.enabled = true;
                    }
                    break;
                case "NOTIFICATION_STORY_CHANGED":
                    // When the bag is full, the bag options popup appears instead of the fight.
                    // Otherwise the fight request is sent with the difficulty byte.
                    if (!myInfo.isNotFull)
                    {
                        // The popup's three buttons come back to OnDialogResult as but_Buy,
                        // but_Del and but_fight.
                        SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), OptionDialogMediator.DialogType.Bag, eventDispatcher, Common.getLocaleString("cs_SearchDialogMediator_719_0"), Common.getLocaleString("cs_SearchDialogMediator_719_1"), new string[] { "but_Buy", "but_Del", "but_fight" }));
                        return;
                    }
                    else
                    {
                        // clickid and searchlevel are those of the place selected last.
                        Message socketDataMessage = new Message(6, 3);

                        socketDataMessage.writeShort(clickid);
                        socketDataMessage.writeByte(gameStatus.searchlevel);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = socketDataMessage;
                        return;
                    }
            }
        }
        /// <summary>
        /// Creates the MapFight button under card g, 80 units below its centre, labelled with the
        /// power cost from the hidden powerlab text. Any previous fight button is destroyed first,
        /// so only the selected card carries one.
        /// </summary>
        private void setTempfightbut( GameObject g,string powerstr)
        {
            if (tempfightbut != null)
            {
                GameObject.Destroy(tempfightbut);
            }
            tempfightbut = sDialogView.AddSprite(g, "MapFight", new Vector3(0, -80, -1), Vector3.one);
            // During the guide, the fight button cannot drag the panel.
            if (gameStatus.NewbieGuideStep >= 25)
            {
                tempfightbut.AddComponent<UIDragScrollView>();
            }
            sDialogView.AddLabel(tempfightbut, "label", string.Empty, Common.getLocaleString("cs_SearchDialogMediator_814_0") + " " + powerstr + Common.getLocaleString("cs_SearchDialogMediator_1273_0"),
                                                 Color.white, new Vector3(0, 0, -1), Vector3.one * 17, UILabel.Effect.Shadow);
            sDialogView.AddBoxCollider(tempfightbut, new Vector3(0, 60, -1), new Vector3(130, 150, 1));
            UIButtonScale bs = tempfightbut.gameObject.AddComponent<UIButtonScale>();
            bs.hover = Vector3.one * 1.05f;
            bs.pressed = Vector3.one * 0.9f;
        }

        /// <summary>
        /// Only guide step 29 is handled. It locks the dialog to the fifth place card and adds the
        /// ring and arrow there, as the steps in OnInitializeViewCompleted do.
        /// </summary>
        public void changeGuideStep(int stepCount)
        {
            switch (stepCount)
            {
                case 29:
                    newGame(5);
                    if (ringg != null)
                    {
                        ringtype = 0;
                        GameObject.Destroy(ringg);
                    }
                    ringg = sDialogView.AddSprite(searchButtonMenug, "ringg", new Vector3(310,-110, -9), Vector3.one);
                    sDialogView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one);
                    addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.6f, new Color32(255, 255, 255, 150));
                    startTween(true);
                    ringtype = 1;
                    arrowFsa = sDialogView.AddAnimation(searchButtonMenug, "arrowAnim", new Vector3(315, -40, -10), Vector3.one, "npcAtlas", "arrowgogo", true);
                    arrowFsa.SetFps(5f);
                    arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Routes clicks first by exact name for the fixed buttons, then by the first '_' part for
        /// generated cards: ZButton for the reward card and MapButton for place cards.
        /// </summary>
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            // For a place card named MapButton_001a_1_2_26_1_3, the split yields MapButton, 001a,
            // 1, 2, 26, 1 and 3.
            string[] nameszz = sender.name.Split('_');
            switch (sender.name)
            {
                // The star and open arrays are cleared and the dialog removes itself. The world
                // map is reopened if it is not already registered.
                case "closeDialog":
                    easystar = null;
                    easyopen = null;
                    hardstar = null;
                    hardopen = null;
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    if (!Facade.HasMediator("MEDIATOR_WorldMapMediator"))
                    {
                        SendNotification("CMD_PopupMenuCommand", typeof(WorldMapMediator));
                    }
                    break;
                // Quick results need three stars on the selected place at the current difficulty.
                // Below that a tip is shown; otherwise a popup offers QuickOne and QuickTen.
                case "QuickButton":
                    if (gameStatus.searchlevel == 0)
                    {
                        if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyStar[gameStatus.searchlevelID] < 3)
                        {
                            gameStatus.TipsType = 2;
                            gameStatus.dialogTips = Common.getLocaleString("cs_SearchDialogMediator_1427_0");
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
                            SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), OptionDialogMediator.DialogType.Quick, eventDispatcher, Common.getLocaleString("cs_SearchDialogMediator_719_0"), Common.getLocaleString("cs_SearchDialogMediator_1438_0"), new string[] { "QuickOne", "QuickTen", "cancel" }));
                        }
                    }
                    else
                    {
                        if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].HardStar[gameStatus.searchlevelID] < 3)
                        {
                            gameStatus.TipsType = 2;
                            gameStatus.dialogTips = Common.getLocaleString("cs_SearchDialogMediator_1427_0");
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
                            SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), OptionDialogMediator.DialogType.Quick, eventDispatcher, Common.getLocaleString("cs_SearchDialogMediator_719_0"), Common.getLocaleString("cs_SearchDialogMediator_1438_0"), new string[] { "QuickOne", "QuickTen", "cancel" }));
                        }
                    }
                    break;
                case "Formationbut":
                    SendNotification("CMD_PopupMenuCommand", typeof(NewFormationMediator));
                    break;
                // Each tier button stores itself and its tier in tempsender and index, then sends
                // the claim with the map id, difficulty and tier. processSearch case 10 relies on
                // both fields when the reply comes.
                case "IncentiveButton_0":
                    tempsender = sender;
                    index = 0;
                    Message socketDataMessage = new Message(6, 10);
                    socketDataMessage.writeShort(gameStatus.searchtempid);
                    socketDataMessage.writeByte(gameStatus.searchlevel);
                    socketDataMessage.writeByte(0);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = socketDataMessage;
                    break;
                case "IncentiveButton_1":
                    tempsender = sender;
                    index = 1;
                    Message socketDataMessage1 = new Message(6, 10);
                    socketDataMessage1.writeShort(gameStatus.searchtempid);
                    socketDataMessage1.writeByte(gameStatus.searchlevel);
                    socketDataMessage1.writeByte(1);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = socketDataMessage1;
                    break;
                case "IncentiveButton_2":
                    tempsender = sender;
                    index = 2;
                    Message socketDataMessage2 = new Message(6, 10);
                    socketDataMessage2.writeShort(gameStatus.searchtempid);
                    socketDataMessage2.writeByte(gameStatus.searchlevel);
                    socketDataMessage2.writeByte(2);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = socketDataMessage2;
                    break;
                // Records an analytics event first. Full power then shows a tip. With no item 324
                // and less gold than costValue[28][1], the VIP view is offered. Otherwise a
                // confirmation popup appears that answers addpower.
                case "butAddPower":
                    Dictionary<string, string> dictionary = new Dictionary<string, string>();
                    dictionary["点击补充体力"] = "补充体力";
                    dictionary["点击补充体力帐号"] = gameStatus.Username;
                    Umeng.Analytics.Event("ChickAddPower", dictionary, 1);
                    if (myInfo.Power == myInfo.MaxPower)
                    {//体力已满
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_SearchDialogMediator_913_0");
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
                        if (myInfo.countEquipmentById(324) == 0 && myInfo.Gold < Configration.costValue[28][1])
                        {
                            SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_SoldierMenuMediator_1344_0"), Common.getLocaleString("cs_SearchDialogMediator_1515_0"), new string[] { "tovip", "cancel" }));
                            return;
                        }
                        // Set before the popup opens; OnDialogResult clears it when any answer
                        // arrives.
                        gameStatus.IsAddPower = true;
                        if (myInfo.countEquipmentById(324) != 0)
                        {
                            SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_MyStatusMediator_150_0"), Common.getLocaleString("cs_MyStatusMediator_257_0"), new string[] { "addpower", "cancelAddpower" }));
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_SearchDialogMediator_719_0"), Common.getLocaleString("cs_SearchDialogMediator_925_0") + Configration.costValue[28][1] +
                                                                           Common.getLocaleString("cs_SearchDialogMediator_925_1"), new string[] { "addpower", "cancelAddpower" }));
                        }
                    }
                    break;
                case "nohard":
                    gameStatus.TipsType = 2;
                    gameStatus.dialogTips = Common.getLocaleString("cs_SearchDialogMediator_629_0");
                    if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                    {
                        Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                        SendNotification("SHOW_TIPS");
                    }
                    else
                    {
                        SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                    }
                    break;
                // Switching to easy resets the selection to the first place and rebuilds the
                // places and cards for this difficulty. IsFristSearch makes showmap scroll to the
                // first unstarred place.
                case "easy":
                    quickButton.gameObject.SetActive(false);
                    gameStatus.searchlevel = 0;
                    gameStatus.searchlevelID = 0;
                    selectTab(0, ischange);
                    gameStatus.IsFristSearch = true;
                    GetPlaces();
                    showmap(gameStatus.searchtempid, gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1]);
                    break;
                // The fight button's collider goes off at once so repeated presses send nothing
                // more.
                case "MapFight":
                    tempfightg = sender;
                    if (tempfightg != null)
                    {
                        tempfightg.GetComponent<BoxCollider>().enabled = false;
                    }
                    // A first boss or elite fight blocks all input except the root collider,
                    // clears its flag and opens the story dialog with the place's story text.
                    // storyType 1 sets NpcType 3, 2 sets NpcType 5, and other values leave NpcType
                    // unchanged. The fight request is not sent here; the
                    // NOTIFICATION_STORY_CHANGED handler sends it.
                    if (isBossFight)
                    {
                        BoxCollider[] all = allsearchDialogg.GetComponentsInChildren<BoxCollider>();
                        foreach (BoxCollider c in all)
                        {
                            c.enabled = false;
                        }
                        allsearchDialogg.GetComponent<BoxCollider>().enabled = true;
                        isBossFight = false;
                        gameStatus.StoryString = scenes[gameStatus.searchlevelID].storyLanguage;
                        if (scenes[gameStatus.searchlevelID].storyType == 1)
                        {
                            gameStatus.NpcType = 3;
                        }
                        else if(scenes[gameStatus.searchlevelID].storyType == 2)
                        {
                            gameStatus.NpcType = 5;
                        }
                        SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
                    }
                    else if (isCreamFight)
                    {
                        BoxCollider[] all = allsearchDialogg.GetComponentsInChildren<BoxCollider>();
                        foreach (BoxCollider c in all)
                        {
                            c.enabled = false;
                        }
                        allsearchDialogg.GetComponent<BoxCollider>().enabled = true;
                        isCreamFight = false;
                        gameStatus.StoryString = scenes[gameStatus.searchlevelID].storyLanguage;
                        if (scenes[gameStatus.searchlevelID].storyType == 1)
                        {
                            gameStatus.NpcType = 3;
                        }
                        else if (scenes[gameStatus.searchlevelID].storyType == 2)
                        {
                            gameStatus.NpcType = 5;
                        }
                        SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
                    }
                    else if (!myInfo.isNotFull)
                    {
                        // A full bag brings up the bag popup instead of a fight.
                        SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), OptionDialogMediator.DialogType.Bag, eventDispatcher, Common.getLocaleString("cs_SearchDialogMediator_719_0"), Common.getLocaleString("cs_SearchDialogMediator_719_1"), new string[] { "but_Buy", "but_Del", "but_fight" }));
                    }
                    else
                    {
                        // Otherwise input is locked and the fight request goes out; processSearch
                        // case 3 unlocks it again if the server refuses.
                        BoxCollider[] all = allsearchDialogg.GetComponentsInChildren<BoxCollider>();
                        foreach (BoxCollider c in all)
                        {
                            c.enabled = false;
                        }
                        allsearchDialogg.GetComponent<BoxCollider>().enabled = true;
                        Message socketDataMessage4 = new Message(6, 3);

                        socketDataMessage4.writeShort(clickid);
                        socketDataMessage4.writeByte(gameStatus.searchlevel);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = socketDataMessage4;
                    }
                    break;
                // Hard mirror of the easy tab click.
                case "hard":
                    quickButton.gameObject.SetActive(false);
                    gameStatus.searchlevel = 1;
                    gameStatus.searchlevelID = 0;
                    selectTab(1, ischange);
                    gameStatus.IsFristSearch = true;
                    GetPlaces();
                    showmap(gameStatus.searchtempid, gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1]);
                    break;
                default:
                    // Reward card clicks depend on the reward state. State 0 shows a tip, and
                    // state 1 sends the claim handled by processSearch case 11. Any other state
                    // (claimed) treats the card as a selection: it removes the fight button and
                    // moves the raised state from the previous card to this one.
                    if (nameszz[0].Equals("ZButton"))
                    {
                        if (gameStatus.searchlevel == 1)
                        {
                            if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].HardReward == 0)
                            {
                                gameStatus.TipsType = 2;
                                gameStatus.dialogTips = Common.getLocaleString("cs_SearchDialogMediator_1403_0");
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
                            else if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].HardReward == 1)
                            {
                                Message socketDataMessage3 = new Message(6, 11);
                                socketDataMessage3.writeShort(gameStatus.searchtempid);
                                socketDataMessage3.writeByte(gameStatus.searchlevel);
                                Facade.RetrieveProxy("PROXY_SocketProxy").Data = socketDataMessage3;
                            }
                            else
                            {
                                if (tempfightbut != null)
                                {
                                    GameObject.Destroy(tempfightbut);
                                }
                                if (tempmapg != null)
                                {
                                    tempmapg.GetComponent<BoxCollider>().enabled = true;
                                    UISprite[] tempsprite = tempmapg.GetComponentsInChildren<UISprite>();
                                    foreach (UISprite temp in tempsprite)
                                    {
                                        temp.transform.localPosition = temp.transform.localPosition + Vector3.down * 10;
                                        if (temp.spriteName.Equals("selectrect"))
                                        {
                                            temp.color = new Color32(255, 255, 255, 0);
                                        }
                                    }
                                    UILabel[] templabel = tempmapg.GetComponentsInChildren<UILabel>();
                                    foreach (UILabel temp in templabel)
                                    {
                                        temp.transform.localPosition = temp.transform.localPosition + Vector3.down * 10;
                                    }
                                    sender.GetComponent<BoxCollider>().enabled = false;
                                    UISprite[] tempsprite1 = sender.GetComponentsInChildren<UISprite>();
                                    foreach (UISprite temp in tempsprite1)
                                    {
                                        temp.transform.localPosition = temp.transform.localPosition + Vector3.up * 10;
                                        if (temp.spriteName.Equals("selectrect"))
                                        {
                                            temp.color = new Color32(255, 255, 255, 255);
                                        }
                                    }
                                    UILabel[] templabel1 = sender.GetComponentsInChildren<UILabel>();
                                    foreach (UILabel temp in templabel1)
                                    {
                                        temp.transform.localPosition = temp.transform.localPosition + Vector3.up * 10;
                                    }
                                }
                                else
                                {
                                    sender.GetComponent<BoxCollider>().enabled = false;
                                    UISprite[] tempsprite1 = sender.GetComponentsInChildren<UISprite>();
                                    foreach (UISprite temp in tempsprite1)
                                    {
                                        temp.transform.localPosition = temp.transform.localPosition + Vector3.up * 10;
                                        if (temp.spriteName.Equals("selectrect"))
                                        {
                                            temp.color = new Color32(255, 255, 255, 255);
                                        }
                                    }
                                    UILabel[] templabel1 = sender.GetComponentsInChildren<UILabel>();
                                    foreach (UILabel temp in templabel1)
                                    {
                                        temp.transform.localPosition = temp.transform.localPosition + Vector3.up * 10;
                                    }
                                }
                                tempmapg = sender;
                            }
                        }
                        else
                        {
                            if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyReward == 0)
                            {
                                gameStatus.TipsType = 2;
                                gameStatus.dialogTips = Common.getLocaleString("cs_SearchDialogMediator_1403_0");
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
                            else if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].EasyReward == 1)
                            {
                                Message socketDataMessage3 = new Message(6, 11);
                                socketDataMessage3.writeShort(gameStatus.searchtempid);
                                socketDataMessage3.writeByte(gameStatus.searchlevel);
                                Facade.RetrieveProxy("PROXY_SocketProxy").Data = socketDataMessage3;
                            }
                            else
                            {
                                if (tempfightbut != null)
                                {
                                    GameObject.Destroy(tempfightbut);
                                }
                                if (tempmapg != null)
                                {
                                    tempmapg.GetComponent<BoxCollider>().enabled = true;
                                    UISprite[] tempsprite = tempmapg.GetComponentsInChildren<UISprite>();
                                    foreach (UISprite temp in tempsprite)
                                    {
                                        temp.transform.localPosition = temp.transform.localPosition + Vector3.down * 10;
                                        if (temp.spriteName.Equals("selectrect"))
                                        {
                                            temp.color = new Color32(255, 255, 255, 0);
                                        }
                                    }
                                    UILabel[] templabel = tempmapg.GetComponentsInChildren<UILabel>();
                                    foreach (UILabel temp in templabel)
                                    {
                                        temp.transform.localPosition = temp.transform.localPosition + Vector3.down * 10;
                                    }
                                    sender.GetComponent<BoxCollider>().enabled = false;
                                    UISprite[] tempsprite1 = sender.GetComponentsInChildren<UISprite>();
                                    foreach (UISprite temp in tempsprite1)
                                    {
                                        temp.transform.localPosition = temp.transform.localPosition + Vector3.up * 10;
                                        if (temp.spriteName.Equals("selectrect"))
                                        {
                                            temp.color = new Color32(255, 255, 255, 255);
                                        }
                                    }
                                    UILabel[] templabel1 = sender.GetComponentsInChildren<UILabel>();
                                    foreach (UILabel temp in templabel1)
                                    {
                                        temp.transform.localPosition = temp.transform.localPosition + Vector3.up * 10;
                                    }
                                }
                                else
                                {
                                    sender.GetComponent<BoxCollider>().enabled = false;
                                    UISprite[] tempsprite1 = sender.GetComponentsInChildren<UISprite>();
                                    foreach (UISprite temp in tempsprite1)
                                    {
                                        temp.transform.localPosition = temp.transform.localPosition + Vector3.up * 10;
                                        if (temp.spriteName.Equals("selectrect"))
                                        {
                                            temp.color = new Color32(255, 255, 255, 255);
                                        }
                                    }
                                    UILabel[] templabel1 = sender.GetComponentsInChildren<UILabel>();
                                    foreach (UILabel temp in templabel1)
                                    {
                                        temp.transform.localPosition = temp.transform.localPosition + Vector3.up * 10;
                                    }
                                }
                                tempmapg = sender;
                            }
                        }
                    }
                    else if (nameszz[0].Equals("MapButton"))
                    {
                        // Place card click. The name parts give the open flag (2), index (3),
                        // decimal id (4), type (5) and stars (6). A locked card only shows a tip.
                        // An open card sets the story flags and records the selection. It then
                        // moves the raised state and the fight button to itself and rebuilds the
                        // drop list.
                        string tempstr = null;
                        // Reset so showPresent computes the maxima for this place alone.
                        gameStatus.TemphardPropertyLv = 0;
                        gameStatus.TempeasyPropertyLv = 0;
                        mapopentype = Convert.ToInt32(nameszz[2]);
                        if (mapopentype == 0)
                        {
                            gameStatus.TipsType = 2;
                            gameStatus.dialogTips = Common.getLocaleString("cs_SearchDialogMediator_774_0");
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
                            // Part 6 is read only for type 1 and type 2 cards at easy difficulty.
                            // These cards are open, so they carry the star suffix.
                            if (Convert.ToInt32(nameszz[5]) == 2)
                            {
                                if (gameStatus.searchlevel == 0)
                                {
                                    if (Convert.ToInt32(nameszz[6]) == 0)
                                    {
                                        isBossFight = true;
                                        Debug.Log("BOSS战");
                                    }
                                    else
                                    {
                                        isBossFight = false;
                                    }
                                }
                            }
                            else if (Convert.ToInt32(nameszz[5]) == 1)
                            {
                                if (gameStatus.searchlevel == 0)
                                {
                                    if (Convert.ToInt32(nameszz[6]) == 0)
                                    {
                                        isCreamFight = true;
                                        Debug.Log("精英战");
                                    }
                                    else
                                    {
                                        isCreamFight = false;
                                    }
                                }
                            }
                            else
                            {
                                isBossFight = false;
                                isCreamFight = false;
                            }
                            // The decimal id is the place id; the index becomes searchlevelID,
                            // which setJump, showPresent and the star checks all read.
                            gameStatus.CurrentLevelID = Convert.ToInt32(nameszz[4]);
                            clickid = Convert.ToInt32(nameszz[4]);
                            gameStatus.QuickResultid = clickid;
                            Debug.LogError("id="+clickid);
                            gameStatus.searchlevelID = Convert.ToByte(nameszz[3]);
                            // The previous card is lowered by 10, its frame hidden and its
                            // collider restored. The new card is raised by 10, its frame shown and
                            // its collider turned off so it cannot be picked twice in a row.
                            if (tempmapg != null)
                            {
                                tempmapg.GetComponent<BoxCollider>().enabled = true;
                                UISprite[] tempsprite = tempmapg.GetComponentsInChildren<UISprite>();
                                foreach (UISprite temp in tempsprite)
                                {
                                    temp.transform.localPosition = temp.transform.localPosition + Vector3.down * 10;
                                    if (temp.spriteName.Equals("selectrect"))
                                    {
                                        temp.color = new Color32(255, 255, 255, 0);
                                    }
                                }
                                UILabel[] templabel = tempmapg.GetComponentsInChildren<UILabel>();
                                foreach (UILabel temp in templabel)
                                {
                                    temp.transform.localPosition = temp.transform.localPosition + Vector3.down * 10;
                                }
                                sender.GetComponent<BoxCollider>().enabled = false;
                                UISprite[] tempsprite1 = sender.GetComponentsInChildren<UISprite>();
                                foreach (UISprite temp in tempsprite1)
                                {
                                    temp.transform.localPosition = temp.transform.localPosition + Vector3.up * 10;
                                    if (temp.spriteName.Equals("selectrect"))
                                    {
                                        temp.color = new Color32(255, 255, 255, 255);
                                    }
                                }
                                UILabel[] templabel1 = sender.GetComponentsInChildren<UILabel>();
                                foreach (UILabel temp in templabel1)
                                {
                                    temp.transform.localPosition = temp.transform.localPosition + Vector3.up * 10;
                                    if (temp.name.Equals("powerlab"))
                                    {
                                        tempstr = temp.text;
                                    }
                                }
                                setTempfightbut(sender, tempstr);
                            }
                            else
                            {
                                // With no earlier selection, only the new card is raised.
                                sender.GetComponent<BoxCollider>().enabled = false;
                                UISprite[] tempsprite1 = sender.GetComponentsInChildren<UISprite>();
                                foreach (UISprite temp in tempsprite1)
                                {
                                    temp.transform.localPosition = temp.transform.localPosition + Vector3.up * 10;
                                    if (temp.spriteName.Equals("selectrect"))
                                    {
                                        temp.color = new Color32(255, 255, 255, 255);
                                    }
                                }
                                UILabel[] templabel1 = sender.GetComponentsInChildren<UILabel>();
                                foreach (UILabel temp in templabel1)
                                {
                                    temp.transform.localPosition = temp.transform.localPosition + Vector3.up * 10;
                                    if (temp.name.Equals("powerlab"))
                                    {
                                        tempstr = temp.text;
                                    }
                                }
                                setTempfightbut(sender, tempstr);
                            }
                            tempmapg = sender;
                            showPresent(gameStatus.searchlevelID);//加载物品界面
                            quickButton.gameObject.SetActive(true);
                            // During the guide the quick button is shown but cannot be clicked.
                            if (gameStatus.NewbieGuideStep < 25)
                            {
                                quickButton.GetComponent<BoxCollider>().enabled = false;
                            }
                        }
                    }
                    break;
            }
        }
    } ;
}
