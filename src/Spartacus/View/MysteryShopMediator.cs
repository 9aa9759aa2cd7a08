/*
 * Drives a two-tab shop screen under PureMVC. Tab 0 sends a gold-paid request whose price comes
 * from the goldcount table, indexed by how many times the player has already used it (at most 11).
 * Tab 1 shows a server-supplied item list with a countdown, buy buttons and a paid refresh. Clicks
 * reach OnClick, which acts locally, opens a confirm dialog whose answer comes back through
 * OnDialogResult, or writes a Message to the socket proxy. Server replies arrive as notifications
 * that HandleNotification routes to processCrystalToGold or processMysteryShop, which parse them
 * with one shared DataInputStream. Item data lands in parallel arrays indexed by row, and addItems
 * rebuilds the NGUI rows from those arrays.
 */
namespace Assets.valdaren.Spartacus.View
{
    using Assets.valdaren.framework.impl;
    using Assets.valdaren.framework.IO;
    using Assets.valdaren.framework.Net;
    using Assets.valdaren.framework.ui;
    using Assets.valdaren.framework.util;
    using Assets.valdaren.Spartacus.impl;
    using Assets.valdaren.Spartacus.Model.vo;
    using Assets.valdaren.Spartacus.View.Component;
    using PureMVC.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using UnityEngine;

    /// <summary>
    /// PureMVC mediator for the shop screen. OnRegister and OnInitializeViewCompleted must both
    /// have run before clicks or notifications arrive, because every handler uses the proxies and
    /// view components cached there.
    /// </summary>
    internal class MysteryShopMediator : ValdarenMediator
    {
        public const string MEDIATOR_NAME = "Mediator_MysteryShopMediator";
        /// <summary>
        /// Notification sent by OnDialogResult when the buy confirmation is accepted.
        /// HandleNotification answers it by sending the buy request for gameStatus.buyitemID.
        /// </summary>
        public const string MYSTERYSHOP_BUY = "MYSTERYSHOP_BUY";
        /// <summary>
        /// HandleNotification handles this name by hiding the countdown background and switching to
        /// tab 0.
        /// </summary>
        public const string SHOW_EXCHGOLD = "SHOW_EXCHGOLD";
        /// <summary>
        /// Holds the two tab buttons, looked up as "butTab_0" and "butTab_1". OnClick recovers the
        /// tab index by splitting those same names on '_'.
        /// </summary>
        private UIImageButton[] butTab = new UIImageButton[2];
        private GameStatusVO gameStatus;
        /// <summary>
        /// Price of the next tab-0 purchase, indexed by myInfo.GoldCount. The table has 12 entries,
        /// so GoldCount must stay in 0–11. ok_but only proceeds below 11, and the labels show
        /// "GoldCount/11". For example, GoldCount 3 gives a price of 20, and GoldCount 9 gives 40.
        /// Entry 0 is never shown as a price, because GoldCount 0 displays a locale string instead.
        /// </summary>
        private int[] goldcount = new int[] { 
            0, 10, 15, 20, 20, 20, 20, 20, 20, 40, 40, 40
         };
        /// <summary>
        /// Acts as a latch against repeated tab-0 requests. ok_but clears it when it sends a
        /// request, and processCrystalToGold sets it back on any reply to subcode 0x10. While a
        /// request is outstanding, further ok_but clicks do nothing.
        /// </summary>
        private bool goldshop = true;
        private MysteryShopView mysteryshopView;
        private MyInfoVo myInfo;

        /// <summary>
        /// Creates a new GameObject carrying a MysteryShopView as the view component and registers
        /// under MEDIATOR_NAME.
        /// </summary>
        public MysteryShopMediator() : base("Mediator_MysteryShopMediator", new GameObject().AddComponent<MysteryShopView>(), false)
        {
        }

        /// <summary>
        /// Rebuilds the item list from the first length entries of shopitem, shopitemcoin and
        /// shopitemisbuy. processMysteryShop fills all three just before the call, so each must
        /// have at least length entries. Each row gets a background, an icon chosen by equipment
        /// type, name, count, price, currency icon, description and a buy button. The grid is
        /// repositioned once at the end.
        /// </summary>
        private void addItems(byte length)
        {
            // Every row receives a BoxCollider below, so collecting colliders finds the old rows
            // to remove before rebuilding.
            BoxCollider[] objArray = this.shopg.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider collider in objArray)
            {
                // Destroy only takes effect at the end of the frame. Detaching first takes the old
                // rows out of shopg immediately, so the repositioning at the end of this method
                // lays out only the new rows.
                collider.transform.parent = null;
                UnityEngine.Object.Destroy(collider.gameObject);
            }
            for (int i = 0; i < length; i++)
            {
                // Names rows with a two-digit hex index. For example, i = 0 gives "goods_01", and
                // i = 9 gives "goods_0a".
                GameObject obj2 = this.mysteryshopView.AddSprite(this.shopg, "goods_" + (i + 1).ToString("x2"), Vector3.zero, Vector3.one);
                // Stays empty when the equipment type matches none of the cases below. The icon
                // images that use it are then requested from an unnamed atlas.
                string atlasKey = string.Empty;
                // Item id 0x144 gets its row renamed to "goods_0" instead of the hex-indexed name.
                if (this.shopitem[i][1] == 0x144)
                {
                    obj2.name = "goods_0";
                }
                // Chooses the atlas for the item icon from Configration.equiptype, keyed by the
                // item id in shopitem[i][1].
                switch (Configration.equiptype[this.shopitem[i][1]])
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        atlasKey = "equipAtlas";
                        break;

                    case 6:
                    case 7:
                    case 10:
                    case 0x12:
                    case 20:
                    case 0x16:
                        atlasKey = "materialAtlas";
                        break;

                    case 8:
                    case 9:
                    case 11:
                    case 14:
                    case 15:
                    case 0x10:
                    case 0x11:
                    case 0x13:
                    case 0x17:
                        atlasKey = "mallAtlas";
                        break;
                }
                this.mysteryshopView.AddImage(obj2, "imgBg", "newgeneralAtlas", "voltagerect", Vector3.zero, new Vector3(690f, 100f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                // Frame sprite name comes from shopitem[i][3] minus one. For example, a value of 3
                // selects "box_2". Type 5 overrides this with "box_3" a few lines below.
                UISprite sprite = this.mysteryshopView.AddImage(obj2, "imgEquipbg", "newgeneralAtlas", "box_" + (this.shopitem[i][3] - 1), new Vector3(-275f, 0f, 0f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                // Takes the first matching Equipment node. Its name, info, icon and level
                // attributes feed the branches and labels that follow.
                XmlNodeList list = Configration.EquipmentXmlConfig.SelectNodes("Equipment[@id=" + this.shopitem[i][1] + "]");
                XmlElement element = (XmlElement)list[0];
                if (Configration.equiptype[this.shopitem[i][1]] == 5)
                {
                    sprite.spriteName = "box_3";
                    sprite.MakePixelPerfect();
                }
                // Types 22, 20 and 10 draw an icon plus overlays read from the item's extendvalue0
                // and extendvalue1 attributes.
                if ((Configration.equiptype[this.shopitem[i][1]] == 0x16) || (Configration.equiptype[this.shopitem[i][1]] == 20) || (Configration.equiptype[this.shopitem[i][1]] == 10))
                {
                    UISprite sprite2 = this.mysteryshopView.AddImage(obj2, "equipimg", atlasKey, "equip_" + Configration.getEquipmentIcon(this.shopitem[i][1]), new Vector3(-275f, 2f, obj2.transform.position.z - 1f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    XmlElement equipmentConfig = Configration.getEquipmentConfig(this.shopitem[i][1]);
                    if (equipmentConfig != null)
                    {
                        // A positive extendvalue0 adds a job image. Type 10 uses an "equip_"
                        // sprite resized to 33×32; the other two types use a "blueprintjob_"
                        // sprite.
                        if (int.Parse(equipmentConfig.GetAttribute("extendvalue0")) > 0)
                        {
                            if (Configration.equiptype[this.shopitem[i][1]] == 10)
                            {
                                this.mysteryshopView.AddImage(obj2, "jobimg", atlasKey, "equip_" + int.Parse(equipmentConfig.GetAttribute("extendvalue0")), new Vector3(-275f, 0f, obj2.transform.position.z - 1f), new Vector3(33f, 32f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                            }
                            else
                            {
                                this.mysteryshopView.AddImage(obj2, "jobimg", atlasKey, "blueprintjob_" + int.Parse(equipmentConfig.GetAttribute("extendvalue0")), new Vector3(-275f, 0f, obj2.transform.position.z - 1f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                            }
                        }
                        // Star values 1–4 are anchored to the icon's left edge. Any other value,
                        // including 0 and 5 or more, is anchored to the right edge with pivot
                        // Right.
                        if ((int.Parse(equipmentConfig.GetAttribute("extendvalue1")) > 0) && (int.Parse(equipmentConfig.GetAttribute("extendvalue1")) < 5))
                        {
                            UISprite star = this.mysteryshopView.AddImage(obj2, "starimg", atlasKey, "blueprintstar_" + int.Parse(equipmentConfig.GetAttribute("extendvalue1")), new Vector3(-30f, 1f, obj2.transform.position.z - 1f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal);
                            Configration.setAnchor(star, sprite2, 0, star.width, 3, 3 + star.height, 0f, 0f, 0f, 0f);
                        }
                        else
                        {
                            UISprite sprite5 = this.mysteryshopView.AddImage(obj2, "starimg", atlasKey, "blueprintstar_" + int.Parse(equipmentConfig.GetAttribute("extendvalue1")), new Vector3(29f, 1f, obj2.transform.position.z - 1f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right, UISprite.FillDirection.Horizontal);
                            Configration.setAnchor(sprite5, sprite2, -sprite5.width, 0, 3, 3 + sprite5.height, 1f, 1f, 0f, 0f);
                        }
                    }
                }
                else if (Configration.equiptype[this.shopitem[i][1]] == 0x12)
                {
                    XmlElement element3 = Configration.getEquipmentConfig(this.shopitem[i][1]);
                    if (element3 != null)
                    {
                        XmlNodeList list2 = Configration.configXML.SelectNodes("Heros/Hero[@id=" + int.Parse(element3.GetAttribute("extendvalue0")) + "]");
                        for (int j = 0; j < list2.Count; j++)
                        {
                            XmlElement element4 = (XmlElement)list2[j];
                            GameObject go = this.mysteryshopView.AddSprite(obj2, "imgEquip", Vector3.zero, Vector3.one * 0.6f);
                            this.mysteryshopView.AddImage(go, "heroicon", "soldierAtlas", "herohead_" + element4.GetAttribute("icon"), new Vector3(-460f, -48f, go.transform.position.z - 1f), Vector3.one, UISprite.Type.Sliced, UIWidget.Pivot.Bottom, UISprite.FillDirection.Horizontal);
                            // When extendvalue1 is 1, a patch icon is added to the row once for
                            // each matching hero, at the same position each time.
                            if (int.Parse(element3.GetAttribute("extendvalue1")) == 1)
                            {
                                this.mysteryshopView.AddImage(obj2, "patchicon", "soldierAtlas", "patchicon", new Vector3(-290f, 20f, obj2.transform.position.z - 5f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                            }
                        }
                    }
                }
                else if (Configration.equiptype[this.shopitem[i][1]] < 5)
                {
                    UISprite sprite3 = this.mysteryshopView.AddImage(obj2, "equipimg", atlasKey, "equip_" + Configration.getEquipmentIcon(this.shopitem[i][1]), new Vector3(-275f, 2f, obj2.transform.position.z - 1f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    if ((int.Parse(element.GetAttribute("level")) > 0) && (int.Parse(element.GetAttribute("level")) < 5))
                    {
                        UISprite sprite4 = this.mysteryshopView.AddImage(obj2, "starimg", "materialAtlas", "blueprintstar_" + int.Parse(element.GetAttribute("level")), new Vector3(-30f, 1f, obj2.transform.position.z - 1f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal);
                        Configration.setAnchor(sprite4, sprite3, 0, sprite4.width, 3, 3 + sprite4.height, 0f, 0f, 0f, 0f);
                    }
                    else
                    {
                        UISprite sprite6 = this.mysteryshopView.AddImage(obj2, "starimg", "materialAtlas", "blueprintstar_" + int.Parse(element.GetAttribute("level")), new Vector3(29f, 1f, obj2.transform.position.z - 1f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right, UISprite.FillDirection.Horizontal);
                        Configration.setAnchor(sprite6, sprite3, -sprite6.width, 0, 3, 3 + sprite6.height, 1f, 1f, 0f, 0f);
                    }
                    // Column 0 of equipmentConfig holds the job index. A value of -1 shows a
                    // locale string instead of a job name.
                    this.mysteryshopView.AddLabel(obj2, "job", string.Empty, (Configration.equipmentConfig[this.shopitem[i][1]][0] == -1f) ? Common.getLocaleString("cs_SmithInfoDialogMediator_227_0") : Configration.jobNames[(int) Configration.equipmentConfig[this.shopitem[i][1]][0]], new Color32(0x68, 0xd1, 0xf9, 0xff), new Vector3(-120f, 18f, 0f), new Vector3(16f, 16f, 1f), UILabel.Effect.Shadow, UIWidget.Pivot.Left);
                    this.mysteryshopView.AddLabel(obj2, "labProperty", string.Empty, Common.getLocaleString("cs_MysteryShopMediator_264_0"), new Color32(0x68, 0xd1, 0xf9, 0xff), new Vector3(-20f, 18f, 0f), new Vector3(16f, 16f, 1f), UILabel.Effect.None, UIWidget.Pivot.Left);
                    UILabel label = this.mysteryshopView.AddLabel(obj2, "labequipPropertyinfo", string.Empty, string.Empty, Color.yellow, new Vector3(-20f, 0f, 0f), new Vector3(16f, 16f, 1f), UILabel.Effect.Shadow, UIWidget.Pivot.TopLeft);
                    // Walks the 11 property slots and appends one line for each slot whose initial
                    // value is positive. The value is substituted into the slot's template text.
                    for (int k = 0; k < 11; k++)
                    {
                        if (Configration.equipmentinitprotpery[this.shopitem[i][1]][k] > 0)
                        {
                            // The placeholder differs by build. English builds replace "{s}";
                            // other builds replace the bare "s".
                            if (Configration.isEngVerBuilding)
                            {
                                label.text = label.text + Configration.equipmentprotpery[k].Replace("{s}", string.Empty + Configration.equipmentinitprotpery[this.shopitem[i][1]][k]) + "\n";
                            }
                            else
                            {
                                label.text = label.text + Configration.equipmentprotpery[k].Replace("s", string.Empty + Configration.equipmentinitprotpery[this.shopitem[i][1]][k]) + "\n";
                            }
                        }
                    }
                }
                else
                {
                    // Remaining types, including type 5, get a plain icon taken from the config
                    // element's icon attribute.
                    this.mysteryshopView.AddImage(obj2, "imgEquip", atlasKey, "equip_" + element.GetAttribute("icon"), new Vector3(-275f, 0f, -2f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                }
                UILabel label2 = this.mysteryshopView.AddLabel(obj2, "labGoodName", string.Empty, element.GetAttribute("name"), Color.white, new Vector3(-230f, 18f, 0f), new Vector3(17f, 17f, 1f), UILabel.Effect.Shadow, UIWidget.Pivot.Left);
                // Fixes the name label width at 136. ResizeHeight then wraps long names onto extra
                // lines instead of widening the label.
                label2.width = 0x88;
                NGUIFix26To35.SetUILabelOverflow(label2, "ResizeHeight");
                // The quantity from shopitem[i][2] is only shown when it is above one.
                if (this.shopitem[i][2] > 1)
                {
                    this.mysteryshopView.AddLabel(obj2, "itemCount", string.Empty, string.Empty + this.shopitem[i][2], Color.white, new Vector3(-250f, -28f, 0f), new Vector3(16f, 16f, 1f), UILabel.Effect.Shadow, UIWidget.Pivot.BottomRight);
                }
                // The currency type in shopitemcoin[i][0] picks the price icon. Type 1 uses
                // "equip_321" and type 0 uses "equip_159"; any other value shows the price with no
                // icon.
                if (this.shopitemcoin[i][0] == 1)
                {
                    this.mysteryshopView.AddImage(obj2, "imgDiamond", "newgeneralAtlas", "equip_321", new Vector3(-215f, -14f, -1f), new Vector3(25f, 25f, 1f), UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                }
                else if (this.shopitemcoin[i][0] == 0)
                {
                    this.mysteryshopView.AddImage(obj2, "imgDiamond", "newgeneralAtlas", "equip_159", new Vector3(-215f, -14f, -1f), new Vector3(25f, 25f, 1f), UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                }
                this.mysteryshopView.AddLabel(obj2, "labPrice", string.Empty, string.Empty + this.shopitemcoin[i][1], new Color32(0xff, 0xd1, 0, 0xff), new Vector3(-190f, -13f, 0f), new Vector3(17f, 17f, 1f), UILabel.Effect.Shadow, UIWidget.Pivot.Left);
                UILabel label3 = new UILabel();
                // The description is placed 10 units further left on non-English builds.
                if (Configration.isEngVerBuilding)
                {
                    label3 = this.mysteryshopView.AddLabel(obj2, "labInfo", string.Empty, element.GetAttribute("info"), new Color32(0x68, 0xd1, 0xf9, 0xff), new Vector3(-97f, 25f, 0f), new Vector3(16f, 16f, 1f), UILabel.Effect.None, UIWidget.Pivot.TopLeft);
                }
                else
                {
                    label3 = this.mysteryshopView.AddLabel(obj2, "labInfo", string.Empty, element.GetAttribute("info"), new Color32(0x68, 0xd1, 0xf9, 0xff), new Vector3(-107f, 25f, 0f), new Vector3(16f, 16f, 1f), UILabel.Effect.None, UIWidget.Pivot.TopLeft);
                }
                label3.width = 320;
                // Types 0–4 already show the property list in this area, so their description
                // label is hidden.
                if (Configration.equiptype[this.shopitem[i][1]] < 5)
                {
                    label3.gameObject.SetActive(false);
                }
                NGUIFix26To35.SetUILabelOverflow(label3, "ResizeHeight");
                // The collider makes the whole 680×102 row draggable through UIDragScrollView.
                // This is also the collider that the cleanup at the top of this method relies on.
                obj2.AddComponent<UIDragScrollView>();
                obj2.AddComponent<BoxCollider>().size = new Vector3(680f, 102f, 1f);
                // A buyable row gets a button whose name encodes its data for OnClick. For
                // example, "butBuy_12_305_1_50_3" carries shopitem[i][0] = 12, item id 305,
                // currency 1, price 50 and row 3. OnClick reads field 1 as buyitemID and field 5
                // as buyindex. The button is kept in uibutton[i] so the buy reply can grey it out.
                if (this.shopitemisbuy[i])
                {
                    this.uibutton[i] = this.mysteryshopView.AddColorButton(obj2, string.Concat(new object[] { "butBuy_", this.shopitem[i][0], "_", this.shopitem[i][1], "_", this.shopitemcoin[i][0], "_", this.shopitemcoin[i][1], "_", i }), "newgeneralAtlas", Common.getLocaleString("cs_ShopMediator_211_0"), new Color32(0x6a, 0x39, 6, 0xff), "button_1", "button_1", "pressbutton_1", "button_1", new Vector3(280f, 0f, -2f), Vector3.one, new Vector3(0f, -3f, -5f), Vector3.one * 17f);
                }
                else
                {
                    // A row that cannot be bought gets a grey button with its collider disabled,
                    // so clicks on it never reach OnClick. It is not stored in uibutton.
                    this.mysteryshopView.AddColorButton(obj2, "NotBuy", "newgeneralAtlas", Common.getLocaleString("cs_ShopMediator_211_0"), new Color32(0x6a, 0x39, 6, 0xff), "greybutton_1", "greybutton_1", "greybutton_1", "greybutton_1", new Vector3(280f, 0f, -2f), Vector3.one, new Vector3(0f, -3f, -5f), Vector3.one * 17f).gameObject.GetComponent<BoxCollider>().enabled = false;
                }
            }
            // Repositions the grid inside the scroll view once all rows have been added.
            NGUIFix26To35.SetGridPositon(this.shopDragPanel, this.shopGrid, new Vector3(-6f, 40f, -5f));
        }

        /// <summary>
        /// Routes notifications. Socket replies go to the two parsers, MYSTERYSHOP_BUY sends the
        /// buy request, and NOTIFICATION_MYINFO_CHANGED refreshes the balance labels.
        /// </summary>
        public override void HandleNotification(INotification notification)
        {
            string name = notification.Name;
            if (name != null)
            {
                if (!(name == "NOTIFICATION_MYINFO_CHANGED"))
                {
                    if (name == "MSG_HALL")
                    {
                        this.processCrystalToGold(notification.Body as byte[]);
                    }
                    else if (name == "MSG_SHOP")
                    {
                        this.processMysteryShop(notification.Body as byte[]);
                    }
                    else if (name == "MYSTERYSHOP_BUY")
                    {
                        // Carries the id that OnClick stored from the pressed buy button. The
                        // server reply comes back as subcode 0xcf in processMysteryShop.
                        Message message = new Message(3, 0xcf);
                        message.writeShort(this.gameStatus.buyitemID);
                        base.Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                    }
                    else if (name == "SHOW_EXCHGOLD")
                    {
                        // Hides the countdown background before switching to tab 0, which has no
                        // timer.
                        this.timebgUI.gameObject.SetActive(false);
                        this.selectTab(1);
                    }
                    return;
                }
                // Top balance labels are refreshed on every info change, whichever tab is showing.
                this.labMoney.text = this.myInfo.Money.ToString();
                this.labGold.text = this.myInfo.Gold.ToString();
                // labmoney and countNum are looked up in selectTab(0), so these labels are only
                // touched while tab 0 is active. This also relies on selectTab(0) having run once
                // already.
                if (this.index == 0)
                {
                    // Overwritten by the branch below. When GoldCount is 0, the cost label shows a
                    // locale string instead of the table price.
                    this.labmoney.text = string.Empty + this.goldcount[this.myInfo.GoldCount];
                    if (this.myInfo.GoldCount == 0)
                    {
                        this.labmoney.text = Common.getLocaleString("cs_TargetMediator_140_0");
                    }
                    else
                    {
                        this.labmoney.text = string.Empty + this.goldcount[this.myInfo.GoldCount];
                    }
                    this.countNum.text = string.Empty + this.myInfo.GoldCount + "/11";
                }
            }
        }

        /// <summary>
        /// Subscribes to info changes, two socket header names taken from MSG_Define, and the buy
        /// trigger. HandleNotification compares incoming names against the strings MSG_HALL and
        /// MSG_SHOP.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<string> list = new List<string>();
            list.Add("NOTIFICATION_MYINFO_CHANGED");
            list.Add(MSG_Define.MSG_HEADER_NAME[3]);
            list.Add(MSG_Define.MSG_HEADER_NAME[2]);
            list.Add("MYSTERYSHOP_BUY");
            return list;
        }

        /// <summary>
        /// Dispatches clicks by the sender's name. Compound names such as "butTab_1" and "butBuy_…"
        /// are split on '_' and matched on their first field.
        /// </summary>
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            // Removing any open tips popup first means every click dismisses a tip that is still
            // showing.
            this.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
            string[] strArray = sender.name.Split(new char[] { '_' });
            string name = sender.name;
            if (name != null)
            {
                if (!(name == "closeButton"))
                {
                    if (name == "Refresh")
                    {
                        // Asks for confirmation before refreshing and shows the cost from
                        // Configration.costValue[0x17][1]. The answer returns to OnDialogResult as
                        // "refresh" or "cancelRefresh".
                        base.SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_ChurchMediator_710_0"), Common.getLocaleString("cs_MysteryShopMediator_512_0") + Configration.costValue[0x17][1] + Common.getLocaleString("cs_MysteryShopMediator_512_1"), new string[] { "refresh", "cancelRefresh" } }));
                    }
                    else if (name == "addmoney")
                    {
                        this.index = 0;
                        this.selectTab(0);
                        this.shopg.SetActive(false);
                        this.timeobj.SetActive(false);
                        this.goldshopg.SetActive(true);
                    }
                    else if (name == "addgold")
                    {
                        // Closes this shop, clears IsVip, then opens the VIP view through the
                        // popup command. The same sequence runs for the "tovip" dialog answer.
                        this.Facade.RemoveMediator("Mediator_MysteryShopMediator");
                        this.gameStatus.IsVip = false;
                        base.SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator));
                    }
                    else if (name == "ok_but")
                    {
                        // At 11 or more, no request is sent and a tip is shown instead. This also
                        // keeps GoldCount inside the 12-entry goldcount table.
                        if (this.myInfo.GoldCount < 11)
                        {
                            if (this.goldshop)
                            {
                                // Checks the price locally before sending. If the player is short
                                // of gold, a dialog offers "tovip" or "cancel"; only "tovip" has
                                // an effect in OnDialogResult.
                                if (this.myInfo.Gold < this.goldcount[this.myInfo.GoldCount])
                                {
                                    base.SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_SoldierMenuMediator_1344_0"), Common.getLocaleString("cs_MysteryShopMediator_540_0"), new string[] { "tovip", "cancel" } }));
                                }
                                else
                                {
                                    // Clears the latch before sending, so a second click cannot
                                    // send a duplicate request before processCrystalToGold
                                    // answers.
                                    this.goldshop = false;
                                    Message message = new Message(2, 0x10);
                                    base.Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                                }
                            }
                        }
                        else
                        {
                            this.gameStatus.TipsType = 2;
                            this.gameStatus.dialogTips = Common.getLocaleString("cs_ShopMediator_60_0");
                            // Standard tip display used throughout this class. If a tips mediator
                            // is already registered, it is removed and SHOW_TIPS is sent;
                            // otherwise DialogTipsMediator is opened as a popup. The text and type
                            // are passed through gameStatus.dialogTips and TipsType.
                            if (this.Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                            {
                                this.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                                base.SendNotification("SHOW_TIPS");
                            }
                            else
                            {
                                base.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                            }
                        }
                    }
                    else if (strArray[0].Equals("butTab"))
                    {
                        // Players below level 19 (0x13) keep the current index, so the tab does
                        // not change and only a tip appears.
                        if (this.myInfo.Level >= 0x13)
                        {
                            this.index = int.Parse(strArray[1]);
                        }
                        // The countdown background is shown for tab 1 even for low-level players
                        // whose index is already 1. For level 19 and above it is hidden on tab 0.
                        if (this.index == 1)
                        {
                            this.timebgUI.gameObject.SetActive(true);
                        }
                        else if (this.myInfo.Level >= 0x13)
                        {
                            this.timebgUI.gameObject.SetActive(false);
                        }
                        if (this.myInfo.Level < 0x13)
                        {
                            this.gameStatus.TipsType = 2;
                            this.gameStatus.dialogTips = Common.getLocaleString("cs_MysteryShopMediator_629_0");
                            if (this.Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                            {
                                this.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                                base.SendNotification("SHOW_TIPS");
                            }
                            else
                            {
                                base.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                            }
                        }
                        else
                        {
                            this.selectTab(this.index);
                        }
                    }
                    else if (strArray[0].Equals("butBuy"))
                    {
                        // Button name fields are "butBuy", shopitem[0], item id, currency, price
                        // and row index. Field 1 becomes the requested id and field 5 the row to
                        // grey out when the reply succeeds.
                        this.gameStatus.buyitemID = short.Parse(strArray[1]);
                        this.buyindex = int.Parse(strArray[5]);
                        // Buy confirmation. Accepting it returns "buy" to OnDialogResult, which
                        // sends MYSTERYSHOP_BUY.
                        base.SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_FriendMediator_177_0"), Common.getLocaleString("cs_MysteryShopMediator_635_0"), new string[] { "buy", "cancel" } }));
                    }
                    return;
                }
                // Closing clears the ShopItem flag and unregisters this mediator. It then opens
                // the game hall if no hall mediator is registered, or notifies the soldier menu
                // that it is closing.
                this.gameStatus.ShopItem = false;
                this.Facade.RemoveMediator("Mediator_MysteryShopMediator");
                if (!this.Facade.HasMediator("MEDIATOR_GameHallMediator"))
                {
                    base.SendNotification("CMD_PopupMenuCommand", typeof(GameHallMediator));
                }
                else
                {
                    base.SendNotification("NOTIFICATION_SOLDIERMENU_CLOSING");
                }
            }
        }

        /// <summary>
        /// Handles answers from the confirmation dialogs opened in OnClick. Refresh checks gold
        /// again before sending, buy goes through a notification, and any other answer only reaches
        /// the base handler.
        /// </summary>
        public override void OnDialogResult(string result)
        {
            base.OnDialogResult(result);
            string key = result;
            if (key != null)
            {
                Message message;
                if (!(key == "refresh"))
                {
                    if (key == "cancelRefresh")
                    {
                        return;
                    }
                    if (key == "buy")
                    {
                        this.SendNotification("MYSTERYSHOP_BUY");
                        return;
                    }
                    if (key == "tovip")
                    {
                        this.Facade.RemoveMediator("Mediator_MysteryShopMediator");
                        this.gameStatus.IsVip = false;
                        base.SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator));
                    }
                    return;
                }
                // Gold is checked again when the answer arrives, so a balance that dropped after
                // the dialog opened still shows the information dialog instead of sending.
                if (this.myInfo.Gold < Configration.costValue[0x17][1])
                {
                    base.SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[] { OptionDialogMediator.DialogType.Information, eventDispatcher, Common.getLocaleString("cs_ChurchMediator_710_0"), Common.getLocaleString("cs_MysteryShopMediator_483_0"), new string[] { "ok" } }));
                }
                else
                {
                    // Requests a refreshed list. The reply arrives as subcode 0xd0 in
                    // processMysteryShop, which reuses the existing timer.
                    message = new Message(3, 0xd0);
                    base.Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                }
            }
        }

        /// <summary>
        /// Caches every view component the handlers use, configures the scrolling grid, then opens
        /// tab 0. These steps must finish before any click or shop reply, since all handlers
        /// dereference these fields.
        /// </summary>
        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            this.mysteryshopView = base.ViewComponent as MysteryShopView;
            this.allshopg = this.mysteryshopView.getSprite("allshopg");
            this.timeobj = this.mysteryshopView.getSprite("Time");
            this.goldshopg = this.mysteryshopView.getSprite("toGoldShop");
            this.labMoney = this.mysteryshopView.getLabel("labMoney");
            this.labGold = this.mysteryshopView.getLabel("labGold");
            this.timebgUI = this.mysteryshopView.getImage("timebg");
            this.shopg = this.mysteryshopView.getPane("panGoods").gameObject;
            // The item list starts hidden; selectTab(1) shows it.
            this.shopg.SetActive(false);
            this.shopBar = this.mysteryshopView.getScrollBar("scrollbar");
            this.shopDragPanel = this.shopg.GetComponent<UIScrollView>();
            // Dragging is disabled when all rows fit in the panel. The scroll bar appears only
            // while dragging.
            this.shopDragPanel.disableDragIfFits = true;
            this.shopGrid = this.shopg.AddComponent<UIGrid>();
            // Cells are 700×100 in a vertical column, matching the 690×100 row background and
            // 680×102 row collider that addItems creates.
            this.shopGrid.cellWidth = 700f;
            this.shopGrid.cellHeight = 100f;
            this.shopGrid.arrangement = UIGrid.Arrangement.Vertical;
            this.shopDragPanel.showScrollBars = UIScrollView.ShowCondition.WhenDragging;
            for (int i = 0; i < this.butTab.Length; i++)
            {
                this.butTab[i] = this.mysteryshopView.getImageButton("butTab_" + i);
            }
            this.index = 0;
            // selectTab(0) runs before the info notification below because it looks up labmoney
            // and countNum, which HandleNotification writes on tab 0.
            this.selectTab(0);
            this.shopBar.gameObject.SetActive(false);
            this.timebgUI.gameObject.SetActive(false);
            this.SendNotification("NOTIFICATION_MYINFO_CHANGED");
            // Pairs with the loading indicator shown in OnRegister.
            this.SendNotification("MEDIATOR_NAME_HIDE_LOADING");
        }

        /// <summary>
        /// Shows loading and fetches the shared game status and player info before base
        /// registration. Every handler reads these two objects.
        /// </summary>
        public override void OnRegister()
        {
            this.SendNotification("MEDIATOR_NAME_SHOW_LOADING");
            this.gameStatus = base.Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            this.myInfo = base.Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            base.OnRegister();
        }

        /// <summary>
        /// Parses a reply whose subcode byte sits at offset 1. Only subcode 0x10, the answer to the
        /// ok_but request, is handled. A status short of 0 means success; any other value is shown
        /// as a tip looked up with Configration.getString. Either outcome re-arms the goldshop
        /// latch.
        /// </summary>
        public void processCrystalToGold(byte[] data)
        {
            this.dis.setBuffer(data);
            this.dis.setPosition(1);
            byte num = this.dis.readByte();
            if (num == 0x10)
            {
                short num2 = this.dis.readShort();
                if (num2 == 0)
                {
                    // On success, two analytics events record the price from goldcount at the
                    // current GoldCount along with the username. The first event passes the price
                    // as its value; the second passes 1.
                    Dictionary<string, string> eventData = new Dictionary<string, string> ();
                    Debug.LogWarning("goldcount=" + this.goldcount[this.myInfo.GoldCount]);
                    eventData["每日消费金额"] = string.Empty + this.goldcount[this.myInfo.GoldCount];
                    eventData["每日消费账号"] = this.gameStatus.Username;
                    Umeng.Analytics.Event("ConsumeMoney", eventData, this.goldcount[this.myInfo.GoldCount]);
                    Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
                    dictionary2["每日消费金额"] = string.Empty + this.goldcount[this.myInfo.GoldCount];
                    dictionary2["每日消费账号"] = this.gameStatus.Username;
                    Umeng.Analytics.Event("ConsumeUser", dictionary2, 1);
                    // If newbie task 9 is still 0, task index 9 is reported to the server.
                    if (this.gameStatus.NewbieTask[9] == 0)
                    {
                        this.gameStatus.NewBieTaskIndex = 9;
                        Message message = new Message(0x10, 8);
                        message.writeByte(this.gameStatus.NewBieTaskIndex);
                        base.Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                    }
                    // A boolean that follows the status selects which of two success tips is
                    // shown.
                    if (this.dis.readBool())
                    {
                        this.gameStatus.TipsType = 2;
                        this.gameStatus.dialogTips = Common.getLocaleString("cs_MysteryShopMediator_281_0");
                        if (base.Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                        {
                            base.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            this.SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            this.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    else
                    {
                        this.gameStatus.TipsType = 2;
                        this.gameStatus.dialogTips = Common.getLocaleString("cs_ShopMediator_161_0");
                        if (base.Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                        {
                            base.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            this.SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            this.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                }
                else
                {
                    this.gameStatus.TipsType = 2;
                    this.gameStatus.dialogTips = Configration.getString(num2);
                    if (base.Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                    {
                        base.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                        this.SendNotification("SHOW_TIPS");
                    }
                    else
                    {
                        this.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                    }
                }
                // Re-arms ok_but on success or failure, so the player can send another request.
                this.goldshop = true;
            }
        }

        /// <summary>
        /// Parses item-shop replies by the subcode byte at offset 1. Subcodes 0xce (list) and 0xd0
        /// (refresh) rebuild the arrays and rows, 0xcf (buy result) greys the bought row, and any
        /// other subcode is ignored. All reads share the dis field, and each call resets its buffer
        /// and position.
        /// </summary>
        public void processMysteryShop(byte[] data)
        {
            this.dis.setBuffer(data);
            this.dis.setPosition(1);
            byte num = this.dis.readByte();
            switch (num)
            {
                case 0xce:
                {
                    // The remaining seconds start a new countdown. Any previous timer object is
                    // destroyed first, so repeated list replies do not stack timers.
                    this.second = this.dis.readInt();
                    if (this.time != null)
                    {
                        UnityEngine.Object.Destroy(this.time.gameObject);
                    }
                    this.time = this.mysteryshopView.AddCountDown(this.timeobj, "time", string.Empty, this.second, Color.yellow, new Vector3(200f, 139f, -1f), Vector3.one * 20f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                    this.time.Pattern = "%h:%m:%s";
                    this.time.color = Color.yellow;
                    // The item count is one byte, so a list holds at most 255 rows. All four
                    // parallel arrays are reallocated at this size, which drops the previous
                    // list's buttons and flags.
                    byte length = this.dis.readByte();
                    this.uibutton = new UIImageButton[length];
                    this.shopitem = new short[length][];
                    this.shopitemcoin = new int[length][];
                    this.shopitemisbuy = new bool[length];
                    for (int i = 0; i < length; i++)
                    {
                        this.shopitem[i] = new short[5];
                        this.shopitemcoin[i] = new int[2];
                        // Reads the eight wire fields of each item in fixed order: short id, bool
                        // buyable, short item id, short count, short frame value, short, byte
                        // currency, number price. The loop only sequences these reads, and the
                        // order must match the server exactly.
                        for (int j = 0; j < 8; j++)
                        {
                            if (j == 0)
                            {
                                this.shopitem[i][0] = this.dis.readShort();
                            }
                            else if (j == 1)
                            {
                                this.shopitemisbuy[i] = this.dis.readBool();
                            }
                            else if (j == 2)
                            {
                                this.shopitem[i][1] = this.dis.readShort();
                            }
                            else if (j == 3)
                            {
                                this.shopitem[i][2] = this.dis.readShort();
                            }
                            else if (j == 4)
                            {
                                this.shopitem[i][3] = this.dis.readShort();
                            }
                            else if (j == 5)
                            {
                                this.shopitem[i][4] = this.dis.readShort();
                            }
                            else if (j == 6)
                            {
                                this.shopitemcoin[i][0] = this.dis.readByte();
                            }
                            else if (j == 7)
                            {
                                this.shopitemcoin[i][1] = this.dis.readNumber();
                            }
                        }
                    }
                    this.addItems(length);
                    break;
                }
                case 0xcf:
                {
                    // A status of 0 marks the row at buyindex as bought. Any other status is shown
                    // as a tip looked up with Configration.getString.
                    short num5 = this.dis.readShort();
                    if (num5 == 0)
                    {
                        // Disables the button and its collider, then swaps every state sprite to
                        // grey so the row looks the same as one sent as not buyable.
                        this.shopitemisbuy[this.buyindex] = false;
                        this.uibutton[this.buyindex].enabled = false;
                        this.uibutton[this.buyindex].gameObject.GetComponent<BoxCollider>().enabled = false;
                        this.uibutton[this.buyindex].hoverSprite = "greybutton_1";
                        this.uibutton[this.buyindex].pressedSprite = "greybutton_1";
                        this.uibutton[this.buyindex].normalSprite = "greybutton_1";
                        this.uibutton[this.buyindex].disabledSprite = "greybutton_1";
                        this.uibutton[this.buyindex].GetComponentInChildren<UISprite>().spriteName = "greybutton_1";
                        this.gameStatus.TipsType = 2;
                        this.gameStatus.dialogTips = Common.getLocaleString("cs_MysteryShopMediator_382_0");
                        if (base.Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                        {
                            base.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            this.SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            this.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    else
                    {
                        this.gameStatus.TipsType = 2;
                        this.gameStatus.dialogTips = Configration.getString(num5);
                        if (base.Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                        {
                            base.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            this.SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            this.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    break;
                }
                // A refresh reply has the same layout as 0xce, except that the existing timer is
                // reset instead of recreated. That requires a timer created by an earlier 0xce
                // reply.
                case 0xd0:
                {
                    this.second = this.dis.readInt();
                    this.time.Second = this.second;
                    byte num6 = this.dis.readByte();
                    this.uibutton = new UIImageButton[num6];
                    this.shopitem = new short[num6][];
                    this.shopitemcoin = new int[num6][];
                    this.shopitemisbuy = new bool[num6];
                    for (int k = 0; k < num6; k++)
                    {
                        this.shopitem[k] = new short[5];
                        this.shopitemcoin[k] = new int[2];
                        for (int m = 0; m < 8; m++)
                        {
                            if (m == 0)
                            {
                                this.shopitem[k][0] = this.dis.readShort();
                            }
                            else if (m == 1)
                            {
                                this.shopitemisbuy[k] = this.dis.readBool();
                            }
                            else if (m == 2)
                            {
                                this.shopitem[k][1] = this.dis.readShort();
                            }
                            else if (m == 3)
                            {
                                this.shopitem[k][2] = this.dis.readShort();
                            }
                            else if (m == 4)
                            {
                                this.shopitem[k][3] = this.dis.readShort();
                            }
                            else if (m == 5)
                            {
                                this.shopitem[k][4] = this.dis.readShort();
                            }
                            else if (m == 6)
                            {
                                this.shopitemcoin[k][0] = this.dis.readByte();
                            }
                            else if (m == 7)
                            {
                                this.shopitemcoin[k][1] = this.dis.readNumber();
                            }
                        }
                    }
                    this.addItems(num6);
                    break;
                }
                default:
                    return;
            }
        }

        /// <summary>
        /// Styles the selected tab as pressed with white text and the others as normal with grey
        /// text, then shows the chosen panel. The selected tab's collider is disabled, so clicking
        /// the active tab does nothing.
        /// </summary>
        private void selectTab(int index)
        {
            for (int i = 0; i < this.butTab.Length; i++)
            {
                if (i == index)
                {
                    this.butTab[i].normalSprite = "voltagepressbutton";
                    this.butTab[i].pressedSprite = "voltagepressbutton";
                    this.butTab[i].hoverSprite = "voltagepressbutton";
                    this.butTab[i].disabledSprite = "voltagepressbutton";
                    UISprite componentInChildren = this.butTab[i].gameObject.GetComponentInChildren<UISprite>();
                    componentInChildren.spriteName = "voltagepressbutton";
                    UILabel label = this.butTab[i].gameObject.GetComponentInChildren<UILabel>();
                    label.color = new Color32(0xff, 0xff, 0xff, 0xff);
                    this.butTab[i].gameObject.GetComponent<BoxCollider>().enabled = false;
                }
                else
                {
                    this.butTab[i].normalSprite = "voltagebutton";
                    this.butTab[i].pressedSprite = "voltagebutton";
                    this.butTab[i].hoverSprite = "voltagebutton";
                    this.butTab[i].disabledSprite = "voltagebutton";
                    UISprite sprite2 = this.butTab[i].gameObject.GetComponentInChildren<UISprite>();
                    sprite2.spriteName = "voltagebutton";
                    UILabel label2 = this.butTab[i].gameObject.GetComponentInChildren<UILabel>();
                    label2.color = new Color32(170, 170, 170, 0xff);
                    this.butTab[i].gameObject.GetComponent<BoxCollider>().enabled = true;
                }
            }
            switch (index)
            {
                case 0:
                    this.shopg.SetActive(false);
                    this.timeobj.SetActive(false);
                    this.goldshopg.SetActive(true);
                    // The gold panel's labels are looked up each time tab 0 opens.
                    // HandleNotification depends on these references.
                    this.labmoney = this.mysteryshopView.getLabel("labmoney");
                    this.labgold = this.mysteryshopView.getLabel("labgold");
                    this.countNum = this.mysteryshopView.getLabel("countNum");
                    // Configration.money is indexed by level minus one, so a level 1 player reads
                    // entry 0.
                    this.labgold.text = Configration.money[this.myInfo.Level - 1];
                    if (this.myInfo.GoldCount == 0)
                    {
                        this.labmoney.text = Common.getLocaleString("cs_TargetMediator_140_0");
                    }
                    else
                    {
                        this.labmoney.text = string.Empty + this.goldcount[this.myInfo.GoldCount];
                    }
                    this.countNum.text = string.Empty + this.myInfo.GoldCount + "/11";
                    break;

                case 1:
                {
                    this.goldshopg.SetActive(false);
                    this.shopg.SetActive(true);
                    this.timeobj.SetActive(true);
                    // Each switch to tab 1 requests the list again. The 0xce reply rebuilds the
                    // rows and restarts the timer.
                    Message message = new Message(3, 0xce);
                    base.Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                    break;
                }
            }
        }

        /// <summary>
        /// Buy buttons indexed by row, parallel to shopitem. Slots for rows that cannot be bought
        /// stay null.
        /// </summary>
        private UIImageButton[] uibutton;
        private GameObject allshopg;
        /// <summary>
        /// Row index taken from the pressed buy button's name. The 0xcf reply uses it to find which
        /// button to grey out.
        /// </summary>
        private int buyindex;
        private GameObject goldshopg;
        /// <summary>
        /// labgold, labmoney and countNum are the tab-0 panel labels, found in selectTab(0).
        /// labGold and labMoney are the top balance labels, found once in OnInitializeViewCompleted
        /// and set from myInfo.
        /// </summary>
        private UILabel labgold;
        private UILabel labGold;
        private UILabel labmoney;
        private UILabel labMoney;
        private UILabel countNum;
        private UIScrollBar shopBar;
        private GameObject shopg;
        private UIGrid shopGrid;
        private UIScrollView shopDragPanel;
        /// <summary>
        /// Five shorts per row: shopitem[0], item id, count, frame value, and one further field
        /// read from the wire.
        /// </summary>
        private short[][] shopitem;
        /// <summary>
        /// Two values per row: currency type and price.
        /// </summary>
        private int[][] shopitemcoin;
        private bool[] shopitemisbuy;
        /// <summary>
        /// Remaining seconds from the last list or refresh reply, used to set the countdown.
        /// </summary>
        private int second;
        private UITimerLabel time;
        private GameObject timeobj;
        private UISprite timebgUI;
        /// <summary>
        /// Active tab index, 0 for the gold panel and 1 for the item list. OnClick changes it only
        /// for players at level 19 or above.
        /// </summary>
        private int index;
        /// <summary>
        /// One reader shared by both reply parsers. Each parser resets its buffer and position
        /// before reading, so the two never interleave within a call.
        /// </summary>
        private DataInputStream dis = new DataInputStream();
    }
}
