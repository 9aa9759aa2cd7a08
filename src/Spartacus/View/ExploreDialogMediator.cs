/*
 * Drives the explore dialog: it builds four selectable explore-place rows for the current explore
 * map, shows remaining attempts and power, and exchanges type-30 socket messages with the server.
 * Opening the view sends request 9; the reply sets the attempt counts, selects the first row and
 * asks with request 11 for the gold cost. Clicks on rows change the chosen type, the enter button
 * sends request 10 and a confirmed purchase sends request 12. Replies arrive as "MSG_NEW_EXPLORE"
 * bodies parsed by processExplore, and a successful enter reply builds the fighting party and
 * switches to the loading screen. A guide notification overlays a pulsing ring and arrow.
 */
namespace Assets.valdaren.Spartacus.View
{
    using Assets.valdaren.framework.IO;
    using Assets.valdaren.framework.impl;
    using Assets.valdaren.framework.Net;
    using Assets.valdaren.framework.ui;
    using Assets.valdaren.framework.util;
    using Assets.valdaren.Spartacus.impl;
    using Assets.valdaren.Spartacus.Model.vo;
    using Assets.valdaren.Spartacus.View.Component;
    using PureMVC.Interfaces;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using Umeng;

    internal class ExploreDialogMediator : ValdarenMediator
    {
        public const string MEDIATOR_NAME = "Mediator_ExploreDialogMSGMediator";
        private GameStatusVO gameStatus;
        private MyInfoVo myInfo;
        private ExploreDialogView exploreDialogView;
        private UILabel numLabel;
        private UILabel tipslab;
        private UILabel labpower;
        /// <summary>
        /// One highlight sprite per row, indexed by zero-based row; selectTab swaps their sprite
        /// names to mark the chosen row.
        /// </summary>
        private UISprite[] exploreTypePress = new UISprite[4];
        private UIPanel exploreTypeList;
        private UIScrollView exploreDialogDragPanel;
        private UIGrid exploreDialogGrid;
        private UIImageButton enterButton;
        private GameObject exploreDialog;
        private UIImageButton closeDialog;
        private UISprite bossbgUI;
        /// <summary>
        /// Row count used by selectTab; kept equal to the exploreTypePress length and the
        /// ExploreList(4) call.
        /// </summary>
        private byte exploreTypeNum = 4;
        /// <summary>
        /// One-based selected row (1 to 4), sent to the server combined with the map id.
        /// </summary>
        private byte exploreType = 1;
        /// <summary>
        /// Remaining attempts from replies 9 and 12; zero blocks the enter request.
        /// </summary>
        private byte exploreCount;
        /// <summary>
        /// Purchases still allowed, from replies 9 and 12; zero blocks the buy confirmation.
        /// </summary>
        private byte exploreBuyCount;
        /// <summary>
        /// Gold cost from reply 11, reported to analytics only when an enter succeeds and it is
        /// above zero.
        /// </summary>
        private byte needgold;
        private FSpriteAnimation arrowFsa;
        private GameObject ringg;
        /// <summary>
        /// Ring pulse phase: 1 means the ring is shrinking toward 0.6 scale, 2 means it is growing
        /// to 1.2, and 0 stops the cycle.
        /// </summary>
        private byte ringtype;
        /// <summary>
        /// Reused reader; each server reply replaces its buffer before processExplore runs.
        /// </summary>
        private DataInputStream dis = new DataInputStream();

        /// <summary>
        /// Creates a fresh GameObject carrying the ExploreDialogView as this mediator's view
        /// component.
        /// </summary>
        public ExploreDialogMediator() : base(MEDIATOR_NAME, new GameObject("ExploreDialogView").AddComponent<ExploreDialogView>(), false)
        {
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> notics = new List<string>();
            notics.Add(MSG_Define.MSG_HEADER_NAME[30]);
            notics.Add("NOTIFICATION_GUIDE_CHANGED");
            return notics;
        }

        /// <summary>
        /// Caches the player info and game status from their proxies; every handler below reads
        /// these fields and assumes both casts succeeded.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            this.myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            this.gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
        }

        /// <summary>
        /// Routes clicks by the sender's GameObject name; row objects are named "ExploreList_n", so
        /// the name is also split on '_' to read the row number for the default branch.
        /// </summary>
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
            string[] spriteName = sender.name.Split(new char[] { '_' });
            switch (sender.name)
            {
                case "closeDialog":
                    // Removes this mediator by its own name, then reopens the explore menu only if
                    // it is not already registered.
                    Facade.RemoveMediator("Mediator_ExploreDialogMSGMediator");
                    if (!Facade.HasMediator("Mediator_ExploreMenuMediator"))
                    {
                        base.SendNotification("CMD_PopupMenuCommand", typeof(Assets.valdaren.Spartacus.View.ExploreMenuMediator), null);
                    }
                    Dictionary<string, string> closeData = new Dictionary<string, string>();
                    closeData["游戏账号"] = this.gameStatus.Username;
                    Analytics.Event("addstatistical61", closeData, 1);
                    break;

                case "ShowExploreItem":
                    base.SendNotification("CMD_PopupMenuCommand", typeof(ShowExploreItemMediator), null);
                    break;

                case "Addfightnum":
                    // Gold is checked before the remaining purchase count, so a player lacking
                    // both sees the gold message.
                    if (this.myInfo.Gold < Configration.costValue[0x25][1])
                    {
                        this.gameStatus.TipsType = 2;
                        this.gameStatus.dialogTips = Common.getLocaleString("cs_ExploreDialogMediator_355_0");
                        // Shared tip pattern: an existing tips mediator is removed and SHOW_TIPS
                        // is sent, otherwise a new tips popup is opened; TipsType and dialogTips
                        // are set first so either path shows the new text.
                        if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                        {
                            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            base.SendNotification("SHOW_TIPS", null, null);
                        }
                        else
                        {
                            base.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator), null);
                        }
                    }
                    else if (this.exploreBuyCount <= 0)
                    {
                        this.gameStatus.TipsType = 2;
                        this.gameStatus.dialogTips = Common.getLocaleString("cs_ExploreDialogMediator_367_0");
                        if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                        {
                            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            base.SendNotification("SHOW_TIPS", null, null);
                        }
                        else
                        {
                            base.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator), null);
                        }
                    }
                    else
                    {
                        // Asks for confirmation; choosing the "addfightnum" button comes back
                        // through OnDialogResult, which sends purchase request 12.
                        base.SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[] { OptionDialogMediator.DialogType.YesNo, this.eventDispatcher, Common.getLocaleString("cs_SoldierMenuMediator_1344_0"), Common.getLocaleString("cs_ExploreDialogMediator_376_0") + Configration.costValue[0x25][1] + Common.getLocaleString("cs_ExploreDialogMediator_376_1"), new string[] { "addfightnum", "cancel" } }), null);
                    }
                    break;

                case "enterButton":
                {
                    // Becomes true once any non-null soldier is marked fighting; the loop stops at
                    // the first one found.
                    bool kongxikong = false;
                    foreach (int currentKey in this.myInfo.Soldiers.Keys)
                    {
                        SoldierData data2 = this.myInfo.Soldiers[currentKey];
                        if (data2 == null)
                        {
                            continue;
                        }
                        if (data2.isFighting)
                        {
                            kongxikong = true;
                            break;
                        }
                    }
                    if (kongxikong)
                    {
                        // With a party present, zero attempts only shows an information dialog
                        // instead of contacting the server.
                        if (this.exploreCount <= 0)
                        {
                            base.SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[] { OptionDialogMediator.DialogType.Information, this.eventDispatcher, Common.getLocaleString("cs_BagMediator_98_0"), Common.getLocaleString("cs_ExploreDialogMediator_397_0"), new string[] { "okey" } }), null);
                        }
                        else
                        {
                            Message data = new Message(30, 10);
                            // Encodes the place as row plus four per map; for NewExploreID 2 and
                            // exploreType 3 the value is 3 + 8 = 11, matching row index 10 of
                            // newExplorePlace used in ExploreList.
                            data.writeShort((short)(this.exploreType + (this.gameStatus.NewExploreID * 4)));
                            base.Facade.RetrieveProxy("PROXY_SocketProxy").Data = data;
                        }
                        break;
                    }
                    // Reached only when no soldier is fighting, since the party branch breaks out
                    // above.
                    this.gameStatus.TipsType = 2;
                    this.gameStatus.dialogTips = Common.getLocaleString("cs_ExploreDialogMediator_410_0");
                    if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                    {
                        Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                        base.SendNotification("SHOW_TIPS", null, null);
                    }
                    else
                    {
                        base.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator), null);
                    }
                    break;
                }
                default:
                    if (spriteName[0].Equals("ExploreList"))
                    {
                        // Row suffixes are zero-based, so "ExploreList_2" gives exploreType 3; a
                        // suffix that is not a number makes byte.Parse throw.
                        this.exploreType = (byte)(byte.Parse(spriteName[1]) + 1);
                        // Each of the four row numbers reports its own analytics event carrying
                        // the username and player level; other values skip analytics but still
                        // reach selectTab.
                        if (this.exploreType == 1)
                        {
                            Dictionary<string, string> dictionary = new Dictionary<string, string>();
                            dictionary["游戏账号"] = this.gameStatus.Username;
                            dictionary["玩家等级"] = "" + this.myInfo.Level;
                            Analytics.Event("addstatistical57", dictionary, 1);
                        }
                        else if (this.exploreType == 2)
                        {
                            Dictionary<string, string> dictionary = new Dictionary<string, string>();
                            dictionary["游戏账号"] = this.gameStatus.Username;
                            dictionary["玩家等级"] = "" + this.myInfo.Level;
                            Analytics.Event("addstatistical58", dictionary, 1);
                        }
                        else if (this.exploreType == 3)
                        {
                            Dictionary<string, string> dictionary = new Dictionary<string, string>();
                            dictionary["游戏账号"] = this.gameStatus.Username;
                            dictionary["玩家等级"] = "" + this.myInfo.Level;
                            Analytics.Event("addstatistical59", dictionary, 1);
                        }
                        else if (this.exploreType == 4)
                        {
                            Dictionary<string, string> dictionary = new Dictionary<string, string>();
                            dictionary["游戏账号"] = this.gameStatus.Username;
                            dictionary["玩家等级"] = "" + this.myInfo.Level;
                            Analytics.Event("addstatistical60", dictionary, 1);
                        }
                        // Highlight follows exploreType, so the selected row and the value later
                        // sent by the enter button stay in step.
                        this.selectTab(this.exploreType);
                        Debug.LogWarning("exploreType=" + this.exploreType);
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles buttons of dialogs this mediator opened; results other than "tovip" and
        /// "addfightnum" are ignored here.
        /// </summary>
        public override void OnDialogResult(string result)
        {
            base.OnDialogResult(result);
            if (result.Equals("tovip"))
            {
                Facade.RemoveMediator("Mediator_ExploreDialogMSGMediator");
                this.gameStatus.IsVip = false;
                base.SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator), null);
            }
            else if (result.Equals("addfightnum"))
            {
                // Purchase request 12 carries no payload; the reply updates the counts or shows
                // the error text.
                Message data = new Message(30, 12);
                base.Facade.RetrieveProxy("PROXY_SocketProxy").Data = data;
            }
        }

        /// <summary>
        /// Adds num clickable rows under the list panel, each showing the place name (column 0) and
        /// a value with a localized suffix (column 2) from newExplorePlace, at rows NewExploreID*4
        /// to NewExploreID*4 + num - 1.
        /// </summary>
        private void ExploreList(int num)
        {
            for (int n = 0; n < num; n++)
            {
                GameObject obj2 = this.exploreDialogView.AddSprite(this.exploreTypeList.gameObject, "ExploreList_" + n, Vector3.zero, Vector3.one);
                this.exploreDialogView.AddImage(obj2, "listbg_" + n, "newgeneralAtlas", "voltagerect", Vector3.zero, new Vector3(300f, 80f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                // The larger frame is stored as row n's highlight; its sprite name is later
                // switched by selectTab.
                this.exploreTypePress[n] = this.exploreDialogView.AddImage(obj2, "imgexploreBg_" + n, "newgeneralAtlas", "voltagerect", Vector3.zero, new Vector3(310f, 90f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                this.exploreDialogView.AddLabel(obj2, "lab_" + n, string.Empty, Configration.newExplorePlace[(this.gameStatus.NewExploreID * 4) + n][0], (Color32) Color.yellow, new Vector3(-120f, -5f, -2f), (Vector3.one * 20f), UILabel.Effect.Outline, UIWidget.Pivot.Left);
                this.exploreDialogView.AddLabel(obj2, "lab_" + n, string.Empty, Configration.newExplorePlace[(this.gameStatus.NewExploreID * 4) + n][2] + Common.getLocaleString("cs_ExploreDialogMediator_98_0"), (Color32) Color.yellow, new Vector3(120f, -5f, -2f), (Vector3.one * 18f), UILabel.Effect.Outline, UIWidget.Pivot.Right);
                // The collider makes the "ExploreList_n" object clickable, which is what OnClick's
                // default branch parses.
                this.exploreDialogView.AddBoxCollider(obj2, new Vector3(0f, 0f, -1f), new Vector3(310f, 80f, 1f));
                // Drag-scroll is attached only when rows exceed four, so a four-row list does not
                // scroll.
                if (num > 4)
                {
                    obj2.AddComponent<UIDragScrollView>();
                }
            }
            // Lays out the grid inside the scroll view once all rows exist.
            NGUIFix26To35.SetGridPositon(this.exploreDialogDragPanel, this.exploreDialogGrid, new Vector3(210f, 110f, -2f));
        }

        /// <summary>
        /// Runs once the view is built: caches widgets, configures a vertical grid of 310 by 85
        /// cells, fills the map name, boss picture and power label from NewExploreID and myInfo,
        /// builds the rows and then requests the attempt counts.
        /// </summary>
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
            this.exploreDialogView = base.ViewComponent as ExploreDialogView;
            this.exploreDialog = this.exploreDialogView.getSprite("exproleDialog");
            this.exploreTypeList = this.exploreDialogView.getPane("exploreTypeList");
            this.exploreDialogDragPanel = this.exploreTypeList.GetComponent<UIScrollView>();
            // The grid is added here, before ExploreList fills it, so the positioning call at the
            // end of ExploreList has a grid to arrange.
            this.exploreDialogGrid = this.exploreTypeList.gameObject.AddComponent<UIGrid>();
            this.exploreDialogGrid.cellWidth = 310f;
            this.exploreDialogGrid.cellHeight = 85f;
            this.exploreDialogGrid.arrangement = UIGrid.Arrangement.Vertical;
            this.closeDialog = this.exploreDialogView.getImageButton("closeDialog");
            this.enterButton = this.exploreDialogView.getImageButton("enterButton");
            this.numLabel = this.exploreDialogView.getLabel("numLabel");
            this.labpower = this.exploreDialogView.getLabel("powerlab");
            this.exploreDialogView.getLabel("mapNameLabel").text = Configration.newExplore[this.gameStatus.NewExploreID][0];
            this.bossbgUI = this.exploreDialogView.getImage("bossbg");
            // Boss sprite name comes from column 4 of the map's newExplore entry, then is sized to
            // its pixels and scaled to 60 percent.
            this.bossbgUI.spriteName = "boss_" + Configration.newExplore[this.gameStatus.NewExploreID][4];
            this.bossbgUI.MakePixelPerfect();
            this.bossbgUI.transform.localScale = Vector3.one * 0.6f;
            this.labpower.text = Common.getLocaleString("cs_ExploreDialogMediator_58_0") + this.myInfo.Power;
            this.ExploreList(4);
            // Request 9 fetches the attempt counts; its reply also selects row 1 and triggers the
            // cost request.
            Message data = new Message(30, 9);
            base.Facade.RetrieveProxy("PROXY_SocketProxy").Data = data;
            this.gameStatus.NewExploreMete = 0;
            // NPC type 6 opens the guide and sends NOTIFICATION_GUIDE_CHANGED, which this mediator
            // also handles to draw the ring and arrow; closeDialog must already be cached because
            // that handler disables it.
            if (this.gameStatus.NpcType == 6)
            {
                base.SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator), null);
                base.SendNotification("NOTIFICATION_GUIDE_CHANGED", null, null);
            }
        }

        /// <summary>
        /// Keeps the guide ring pulsing: each finished tween on "ringg" starts the opposite one,
        /// alternating between 1.2 scale fully opaque and 0.6 scale at alpha 150 by flipping
        /// ringtype between 2 and 1.
        /// </summary>
        public override void OnObjectTweenOver(GameObject obj)
        {
            base.OnObjectTweenOver(obj);
            string name = obj.name;
            if (name != null)
            {
                if (name != "ringg")
                {
                    return;
                }
                // A ring destroyed and recreated by the guide handler resets ringtype, and
                // ringtype 0 starts nothing.
                if (this.ringg != null)
                {
                    if (this.ringtype == 1)
                    {
                        this.addScaleAndColorTween(this.ringg, UITweener.Method.EaseInOut, 0.8f, (Vector3.one * 1.2f), new Color32(0xff, 0xff, 0xff, 0xff));
                        this.startTween(true);
                        this.ringtype = 2;
                        return;
                    }
                    if (this.ringtype == 2)
                    {
                        this.addScaleAndColorTween(this.ringg, UITweener.Method.EaseInOut, 0.8f, (Vector3.one * 0.6f), new Color32(0xff, 0xff, 0xff, 150));
                        this.startTween(true);
                        this.ringtype = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Parses one reply whose first byte picks the case; the case numbers match the second
        /// argument of the requests this mediator sends (9, 10, 11, 12). Unlisted numbers are
        /// ignored.
        /// </summary>
        private void processExplore()
        {
            byte num = this.dis.readByte();
            if (num != 9)
            {
                switch (num)
                {
                    case 10:
                    {
                        short key = this.dis.readShort();
                        Debug.LogWarning("sdfasdafsddddddddd  " + key);
                        // A zero status means the enter request was accepted; any other value is a
                        // string id shown as a tip.
                        if (key == 0)
                        {
                            Dictionary<string, string> dictionary3 = new Dictionary<string, string>();
                            dictionary3.Add("游戏账号", this.gameStatus.Username);
                            Analytics.Event("addstatistical62", dictionary3, 1);
                            // Spending events are sent only when reply 11 reported a cost above
                            // zero.
                            if (this.needgold > 0)
                            {
                                Dictionary<string, string> consumeMoney = new Dictionary<string, string>();
                                consumeMoney["每日消费金额"] = string.Empty + this.needgold;
                                consumeMoney["每日消费账号"] = this.gameStatus.Username;
                                Analytics.Event("ConsumeMoney", consumeMoney, this.needgold);
                                GA.Buy("5002", 1, this.needgold);
                                Dictionary<string, string> consumeUser = new Dictionary<string, string>();
                                consumeUser["每日消费金额"] = string.Empty + this.needgold;
                                consumeUser["每日消费账号"] = this.gameStatus.Username;
                                Analytics.Event("ConsumeUser", consumeUser, 1);
                            }
                            // Resets the battle lists before filling them so no earlier party
                            // remains.
                            this.gameStatus.IsExplore = true;
                            this.gameStatus.Players.Clear();
                            this.gameStatus.Configs.Clear();
                            this.gameStatus.SceneType = 100;
                            // Builds two parallel lists: Configs[i] is built from the job, a copy
                            // of the equipment ids and the hero value of the soldier stored at
                            // Players[i]. Null and non-fighting soldiers are skipped.
                            foreach (SoldierData data2 in this.myInfo.Soldiers.Values)
                            {
                                if (data2 != null && data2.isFighting)
                                {
                                    int[] numArray = new int[data2.equipments.Length];
                                    for (int i = 0; i < data2.equipments.Length; i++)
                                    {
                                        numArray[i] = data2.equipments[i];
                                    }
                                    this.gameStatus.Configs.Add(Configration.getConfig(data2.job, numArray, data2.hero));
                                    this.gameStatus.Players.Add(data2);
                                }
                            }
                            // Tears down this dialog and the hall and status mediators before
                            // switching to the loading screen with the explore mode argument.
                            Facade.RemoveMediator("Mediator_ExploreDialogMSGMediator");
                            Facade.RemoveMediator("MEDIATOR_GameHallMediator");
                            Facade.RemoveMediator("MEDIATOR_MyStatusMediator");
                            base.SendNotification("CMD_ChangeScreenCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Open, typeof(Assets.valdaren.Spartacus.View.ResourceLoadingMediator), new object[] { "ResourceLoadingMediator_ShowExplore" }), null);
                        }
                        else
                        {
                            this.gameStatus.TipsType = 2;
                            this.gameStatus.dialogTips = Configration.getString((int) key);
                            Debug.LogWarning("sdfasdafsddddddddd  " + this.gameStatus.dialogTips);
                            if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                            {
                                Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                                base.SendNotification("SHOW_TIPS", null, null);
                            }
                            else
                            {
                                base.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator), null);
                            }
                        }
                        break;
                    }
                    case 11:
                        // Cost is a single unsigned byte, so it stays within 0 to 255.
                        this.needgold = this.dis.readByte();
                        Debug.LogWarning("needgold=" + this.needgold);
                        break;

                    case 12:
                    {
                        // Status zero carries the new attempt and purchase counts; otherwise only
                        // the error text is shown and the counts stay unchanged.
                        short num2 = this.dis.readShort();
                        if (num2 == 0)
                        {
                            this.exploreCount = this.dis.readByte();
                            this.exploreBuyCount = this.dis.readByte();
                            Debug.LogWarning("exploreBuyCount=" + this.exploreBuyCount);
                            this.numLabel.text = Common.getLocaleString("cs_ExploreDialogMediator_67_0") + this.exploreCount;
                        }
                        else
                        {
                            this.gameStatus.TipsType = 2;
                            this.gameStatus.dialogTips = Configration.getString((int) num2);
                            if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                            {
                                Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                                base.SendNotification("SHOW_TIPS", null, null);
                            }
                            else
                            {
                                base.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator), null);
                            }
                        }
                        break;
                    }
                }
            }
            else
            {
                // Reply 9 also resets the selection highlight to row 1 and, with request 11
                // carrying byte 1, asks for the gold cost.
                this.exploreCount = this.dis.readByte();
                this.exploreBuyCount = this.dis.readByte();
                Debug.Log("exploreBuyCount=" + this.exploreBuyCount);
                Debug.LogWarning("exploreCount=" + this.exploreCount);
                this.numLabel.text = Common.getLocaleString("cs_ExploreDialogMediator_67_0") + this.exploreCount;
                // exploreType is left as it was, so it still holds the default 1 unless a row was
                // clicked earlier.
                this.selectTab(1);
                Message data = new Message(30, 11);
                data.writeByte(1);
                base.Facade.RetrieveProxy("PROXY_SocketProxy").Data = data;
            }
        }

        /// <summary>
        /// Dispatches the two handled notification names; any other name returns without action.
        /// </summary>
        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            string name = notification.Name;
            if (name != null)
            {
                if (!(name == "MSG_NEW_EXPLORE"))
                {
                    if (name != "NOTIFICATION_GUIDE_CHANGED")
                    {
                        return;
                    }
                    // Guide mode locks the close button, then replaces any existing arrow and ring
                    // so repeated notifications do not stack overlays.
                    this.gameStatus.NewBuildOpenStep = 2;
                    this.closeDialog.isEnabled = false;
                    if (this.arrowFsa != null)
                    {
                        UnityEngine.Object.Destroy(this.arrowFsa.gameObject);
                    }
                    if (this.ringg != null)
                    {
                        // Clearing ringtype before destroying keeps any pending tween-end callback
                        // from restarting the old ring.
                        this.ringtype = 0;
                        UnityEngine.Object.Destroy(this.ringg);
                    }
                    this.ringg = this.exploreDialogView.AddSprite(this.exploreDialog, "ringg", new Vector3(-40f, -150f, -29f), Vector3.one);
                    this.exploreDialogView.AddImage(this.ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    // Starts the first shrink with ringtype 1; OnObjectTweenOver continues the
                    // cycle from there.
                    this.addScaleAndColorTween(this.ringg, UITweener.Method.EaseInOut, 0.8f, (Vector3.one * 0.6f), new Color32(0xff, 0xff, 0xff, 150));
                    this.startTween(true);
                    this.ringtype = 1;
                    this.arrowFsa = this.exploreDialogView.AddAnimation(this.exploreDialog, "arrowAnim", new Vector3(20f, -90f, -30f), Vector3.one, "npcAtlas", "arrowgogo", true);
                    this.arrowFsa.SetFps(5f);
                    this.arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
                }
                else
                {
                    // The body is the raw reply; reading starts at position 1, so the byte at
                    // position 0 is skipped and the next byte is processExplore's case number.
                    this.dis.setBuffer(notification.Body as byte[]);
                    this.dis.setPosition(1);
                    this.processExplore();
                }
            }
        }

        /// <summary>
        /// Takes a one-based index: selectTab(3) gives highlight 2 the "flashbox" sprite and resets
        /// the other three to "voltagerect". An index outside 1 to 4 leaves every row
        /// unhighlighted.
        /// </summary>
        private void selectTab(int index)
        {
            for (int i = 0; i < this.exploreTypeNum; i++)
            {
                if (i == (index - 1))
                {
                    this.exploreTypePress[i].spriteName = "flashbox";
                }
                else
                {
                    this.exploreTypePress[i].spriteName = "voltagerect";
                }
            }
        }
    }
}
