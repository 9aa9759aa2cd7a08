/*
 * Drives a three-tab prize wheel screen. It asks the server for draw counts and lays out up to ten
 * reward slots around a rectangle for the chosen tab. It then sends draw requests and moves a
 * highlight box around the slots to the index the server returns. Server replies come in through
 * HandleNotification as byte buffers and are read by processGame: subtype 3 fills the counts and
 * builds the menu, and subtype 4 starts the spin. The spin is a chain of tweens: each finished
 * rouletteLabel tween calls OnObjectTweenOver, which advances roulettetype and queues the next
 * move until the reward popup opens. alltype, getrouletteboxID, roulettetype and isroulettebutton
 * are the state shared by clicks, replies and tween steps, and OnInitializeViewCompleted must run
 * before any reply because processGame uses the view parts it looks up.
 */
using System.Collections.Generic;
using Assets.valdaren.framework;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using UnityEngine;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.Net;
namespace Assets.valdaren.Spartacus.View
{
    class NewRouletteMediator : ValdarenMediator
    {
        /// <summary>
        /// Key used to register this mediator and, in OnClick, to remove it when closeButton is
        /// pressed.
        /// </summary>
        public const string MEDIATOR_NAME = "MEDIATOR_NewRouletteMediator";
        /// <summary>
        /// Shared status object from PROXY_GAMESTATUS; TipsType and dialogTips are written to it
        /// before a tips dialog is shown.
        /// </summary>
        GameStatusVO gameStatus;//游戏状态
        /// <summary>
        /// Player data from Proxy_MyInfoProxy; OnClick checks its Money, Gold and Vip before a draw
        /// request is sent.
        /// </summary>
        MyInfoVo myInfo;
        NewRouletteView newrouletteView;
        /// <summary>
        /// Tab buttons but_0 to but_2, filled in OnInitializeViewCompleted and restyled by
        /// selectchildTab.
        /// </summary>
        UIImageButton[] butchildTab = new UIImageButton[3];
        /// <summary>
        /// Parent pane under which each tab's reward menu is created by showRouletteMenu.
        /// </summary>
        GameObject rouletteMenug;
        /// <summary>
        /// Ten slot positions going clockwise around a 360 by 180 rectangle from the top-left.
        /// Indices 0 to 3 are the top row from left to right, and 4 and 5 go down the right side.
        /// Indices 6 to 8 are the bottom row from right to left, and 9 is the middle of the left
        /// side. Reward i of a tab is placed at entry i, and a spin ends on entry getrouletteboxID.
        /// </summary>
        Vector3[] rouletteItemVector = new Vector3[10] { new Vector3(-180, 0, 0), new Vector3(-60, 0, 0), new Vector3(60, 0, 0), new Vector3(180, 0, 0), new Vector3(180, -90, 0), new Vector3(180, -180, 0), new Vector3(60, -180, 0), new Vector3(-60, -180, 0), new Vector3(-180, -180, 0), new Vector3(-180, -90, 0) };
        /// <summary>
        /// Slot index of the current or last draw result, read from the server reply. It picks
        /// where the spin ends, which slot gets the win highlight, and which reward the popup
        /// shows.
        /// </summary>
        int getrouletteboxID = 0;
        /// <summary>
        /// Reward slot objects of the current menu, indexed like rouletteItemVector; entries are
        /// overwritten each time showRouletteMenu runs.
        /// </summary>
        GameObject[] tempobj = new GameObject[10];
        /// <summary>
        /// Tweened to the origin alongside every highlight move, with the same duration. The end of
        /// this tween, not the box's, is what OnObjectTweenOver reacts to.
        /// </summary>
        UILabel rouletteLabel = null;
        byte selecttype = 1; //标签选择
        /// <summary>
        /// Draws already made for each of the three types, indexed by alltype - 1. Set from the
        /// subtype 3 reply and raised locally after a successful draw. Index 0 is shown against a
        /// limit of 5 and index 1 against 20.
        /// </summary>
        byte[] roulettecount = new byte[3];

        /// <summary>
        /// Creates the view's GameObject and its NewRouletteView component here and hands them to
        /// the base mediator.
        /// </summary>
        public NewRouletteMediator()
            : base(MEDIATOR_NAME, new GameObject("NewRouletteView").AddComponent<NewRouletteView>(), false)
        {

        }
        /// <summary>
        /// Only the game message channel is listened to; its byte body is passed on to processGame.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<string> notifies = new List<string>();
            notifies.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_GAME]);
            return notifies;
        }

        public override void OnRegister()
        {
            base.OnRegister();
            // Shows the loading indicator, which OnInitializeViewCompleted hides again after
            // sending the first request.
            SendNotification("MEDIATOR_NAME_SHOW_LOADING");

            // Both objects are cached here and used later by OnClick and processGame.
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
        }

        /// <summary>
        /// Looks up the view parts, writes the price texts, then asks the server for the draw
        /// counts.
        /// </summary>
        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            newrouletteView = ViewComponent as NewRouletteView;
            // The arrow and butMenug are used by showRouletteMenu and by the spin code, so they
            // must be fetched before the request below can be answered.
            roulettearrowui = newrouletteView.getImage("roulettearrow");
            butMenug = newrouletteView.getSprite("butMenu");
            // Cost rows 40, 41 and 42 belong to draw types 1, 2 and 3; OnClick checks the same
            // rows against Money, Gold and Gold.
            newrouletteView.getLabel("lab_0").text = Common.getLocaleString("cs_NewRouletteMediator_68_0") + Configration.costValue[40][1] + Common.getLocaleString("cs_NewRouletteMediator_68_1");
            newrouletteView.getLabel("lab_1").text = Common.getLocaleString("cs_NewRouletteMediator_68_0") + Configration.costValue[41][1] + Common.getLocaleString("cs_NewRouletteMediator_68_2");
            newrouletteView.getLabel("lab_2").text = Common.getLocaleString("cs_NewRouletteMediator_68_0") + Configration.costValue[42][1] + Common.getLocaleString("cs_NewRouletteMediator_68_2");
            // Each label is fixed at width 300 and grows in height, so long localized texts wrap
            // instead of widening.
            for (int i = 0; i < 3; i++)
            {
                butchildTab[i] = newrouletteView.getImageButton("but_" + i);
                UILabel label = newrouletteView.getLabel("lab_" + i);
                label.width = 300;
                NGUIFix26To35.SetUILabelOverflow(label, "ResizeHeight");
            }
            // rouletteMenug must be set before the reply to the request below arrives, because
            // showRouletteMenu builds under it.
            rouletteMenug = newrouletteView.getPane("NewRouletteView").gameObject;
            rouletteLabel = newrouletteView.getLabel("rouletteLabel");
            // Subtype 3 asks for the three draw counts; the message is handed over by assigning it
            // to the socket proxy's Data. The reply returns through HandleNotification to
            // processGame case 3, which builds the menu for alltype.
            Message message = new Message(MSG_Define.MSG_GAME, 3);
            Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
            SendNotification("MEDIATOR_NAME_HIDE_LOADING");
        }

        /// <summary>
        /// Marks tab subtype (0 to 2) as selected. That tab gets the roulettepress sprite in every
        /// state and is disabled so it can't be clicked again. The other two get roulettebutton
        /// sprites and are enabled. Sprite names are 1-based, so tab 0 uses roulettepress1.
        /// </summary>
        void selectchildTab(int subtype)
        {
            for (int j = 0; j < 3; j++)
            {
                if (j == subtype) //被选中的标签
                {
                    butchildTab[j].normalSprite = "roulettepress" + (j + 1);
                    butchildTab[j].pressedSprite = "roulettepress" + (j + 1);
                    butchildTab[j].hoverSprite = "roulettepress" + (j + 1);
                    butchildTab[j].disabledSprite = "roulettepress" + (j + 1);
                    // The child UISprite is set directly as well, so the shown image changes
                    // together with the button's state sprites.
                    UISprite sprite = butchildTab[j].gameObject.GetComponentInChildren<UISprite>();
                    sprite.spriteName = "roulettepress" + (j + 1);
                    butchildTab[j].isEnabled = false;
                }
                else //没被选中的
                {
                    butchildTab[j].normalSprite = "roulettebutton" + (j + 1);
                    butchildTab[j].pressedSprite = "roulettebutton" + (j + 1);
                    butchildTab[j].hoverSprite = "roulettebutton" + (j + 1);
                    butchildTab[j].disabledSprite = "roulettebutton" + (j + 1);
                    UISprite sprite = butchildTab[j].gameObject.GetComponentInChildren<UISprite>();
                    sprite.spriteName = "roulettebutton" + (j + 1);
                    butchildTab[j].isEnabled = true;
                }
            }
        }
        /// <summary>
        /// Object whose child colliders are switched off during a spin and back on at its last
        /// step.
        /// </summary>
        GameObject butMenug;
        /// <summary>
        /// Arrow next to the selected tab, moved by showRouletteMenu.
        /// </summary>
        UISprite roulettearrowui;
        /// <summary>
        /// Current tab's reward menu; replaced on each showRouletteMenu call, and its colliders are
        /// toggled during a spin.
        /// </summary>
        GameObject temprouletteMenug;
        /// <summary>
        /// Selected draw type, 1 to 3. It starts at 1, so the first count reply shows type 1's
        /// rewards. selectchildTab is only called on tab clicks, so no tab is styled as selected at
        /// first.
        /// </summary>
        int alltype = 1;
        /// <summary>
        /// Rebuilds the reward menu for draw type (1 to 3). It drops the old menu, moves the arrow
        /// and creates one slot per entry of Configration.RouletteReward[type - 1] with background,
        /// icon, overlays and count. Last, it adds the hidden highlight box.
        /// </summary>
        void showRouletteMenu(int type)
        {
            if (temprouletteMenug != null)
            {
                GameObject.Destroy(temprouletteMenug);
            }
            // Arrow y is 43 for type 1, -57 for type 2 and -157 for type 3, stepping 100 per tab.
            roulettearrowui.transform.localPosition = new Vector3(129, 43 - (type - 1) * 100, 0);
            temprouletteMenug = newrouletteView.AddSprite(rouletteMenug, "rouletteMenu", new Vector3(-125, 20, 0), Vector3.one);
            // Slots are placed with rouletteItemVector[i] and stored in tempobj[i], both of length
            // ten, so a reward list fills at most ten positions.
            for (int i = 0; i < Configration.RouletteReward[type - 1].Length; i++)
            {
                // The name carries the item id twice and then the count, joined by '_'. For id 159
                // with count 3 the name is rouletteitem_159_159_3, and OnClick reads index 2 as
                // the id and index 3 as the count.
                GameObject temp = newrouletteView.AddSprite(temprouletteMenug, "rouletteitem_" + Configration.RouletteReward[type - 1][i] + "_" + Configration.RouletteReward[type - 1][i] + "_" + Configration.RouletteRewardCount[type - 1][i], rouletteItemVector[i], Vector3.one);
                tempobj[i] = temp;
                // The background is named boxbg so the spin code can find it and switch its sprite
                // between roulettebox and selectroulette.
                newrouletteView.AddImage(temp, "boxbg", "rouletteAtlas", "roulettebox", new Vector3(0, 0, 0), new Vector3(80, 80, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                string atlasname = null;
                // The atlas is picked from the item's equiptype. Types 0 to 5 use equipAtlas; 6,
                // 7, 10, 18, 20 and 22 use materialAtlas; 8, 9, 11, 14 to 17, 19 and 21 use
                // mallAtlas. Any other type leaves atlasname null.
                switch (Configration.equiptype[Configration.RouletteReward[type - 1][i]])
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        {
                            atlasname = "equipAtlas";
                            break;
                        }
                    case 6:
                    case 7:
                    case 10:
                    case 18:
                    case 20:
                    case 22:
                        {
                            atlasname = "materialAtlas";
                            break;
                        }
                    case 8:
                    case 9:
                    case 11:
                    case 14:
                    case 15:
                    case 16:
                    case 17:
                    case 19:
                    case 21:
                        {
                            atlasname = "mallAtlas";
                            break;
                        }
                }
                // Items 159 and 321 take newgeneralAtlas whatever their type. OnClick also treats
                // these two ids apart, showing a count instead of item details.
                if (Configration.RouletteReward[type - 1][i] == 321 || Configration.RouletteReward[type - 1][i] == 159)
                {
                    atlasname = "newgeneralAtlas";
                }

                // Types 10, 20 and 22 get a centered icon plus a job mark from extendvalue0 and a
                // star mark from extendvalue1 of the item's config.
                if (Configration.equiptype[Configration.RouletteReward[type - 1][i]] == 22 || Configration.equiptype[Configration.RouletteReward[type - 1][i]] == 20 || Configration.equiptype[Configration.RouletteReward[type - 1][i]] == 10)
                {
                    UISprite equipimg = newrouletteView.AddImage(temp, "equipimg", atlasname, "equip_" + Configration.getEquipmentIcon(Configration.RouletteReward[type - 1][i]), new Vector3(0, 2, 0), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    System.Xml.XmlElement equip = Configration.getEquipmentConfig(Configration.RouletteReward[type - 1][i]);
                    if (equip != null)
                    {
                        // A job mark is drawn only when extendvalue0 is positive. Type 10 uses an
                        // equip_ sprite sized 33 by 32, and the other two types use a
                        // blueprintjob_ sprite.
                        if (int.Parse(equip.GetAttribute("extendvalue0")) > 0)
                        {
                            if (Configration.equiptype[Configration.RouletteReward[type - 1][i]] == 10)
                            {
                                newrouletteView.AddImage(temp, "jobimg", atlasname, "equip_" + int.Parse(equip.GetAttribute("extendvalue0")), new Vector3(0, 0, 0), new Vector3(33, 32, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                            }
                            else
                            {
                                newrouletteView.AddImage(temp, "jobimg", atlasname, "blueprintjob_" + int.Parse(equip.GetAttribute("extendvalue0")), new Vector3(0, 0, 0), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                            }
                        }
                        // Star values 1 to 4 are pinned to the icon's left edge with pivot Left.
                        // Any other value, including 0 or below, still adds a star, pinned to the
                        // right edge with pivot Right.
                        if (int.Parse(equip.GetAttribute("extendvalue1")) > 0 && int.Parse(equip.GetAttribute("extendvalue1")) < 5)
                        {
                            UISprite star = newrouletteView.AddImage(temp, "starimg", atlasname, "blueprintstar_" + int.Parse(equip.GetAttribute("extendvalue1")), new Vector3(-30, 1, 0), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal);
                            Configration.setAnchor(star, equipimg, 0, star.width, 3, 3 + star.height, 0, 0, 0, 0);
                        }
                        else
                        {
                            UISprite star = newrouletteView.AddImage(temp, "starimg", atlasname, "blueprintstar_" + int.Parse(equip.GetAttribute("extendvalue1")), new Vector3(29, 1, 0), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right, UISprite.FillDirection.Horizontal);
                            Configration.setAnchor(star, equipimg, -star.width, 0, 3, 3 + star.height, 1, 1, 0, 0);
                        }
                    }
                }
                else if (Configration.equiptype[Configration.RouletteReward[type - 1][i]] == 18)
                {
                    System.Xml.XmlElement equip = Configration.getEquipmentConfig(Configration.RouletteReward[type - 1][i]);
                    if (equip != null)
                    {
                        // extendvalue0 is parsed to int before it goes into the XPath filter, so
                        // the attribute must hold an integer.
                        System.Xml.XmlNodeList heroNodeList = Configration.configXML.SelectNodes("Heros/Hero[@id=" + int.Parse(equip.GetAttribute("extendvalue0")) + "]");
                        for (int j = 0; j < heroNodeList.Count; j++)
                        {
                            System.Xml.XmlElement element = (System.Xml.XmlElement)heroNodeList[j];
                            GameObject obj = newrouletteView.AddSprite(temp, "equipimg", Vector3.zero, Vector3.one* 0.6f);
                            newrouletteView.AddImage(obj, "heroicon", "soldierAtlas", "herohead_" + element.GetAttribute("icon"), new Vector3(0, -48, obj.transform.position.z - 1), Vector3.one, UISprite.Type.Sliced, UIWidget.Pivot.Bottom, UISprite.FillDirection.Horizontal);
                            if (int.Parse(equip.GetAttribute("extendvalue1")) == 1)
                            {
                                newrouletteView.AddImage(temp, "patchicon", "soldierAtlas", "patchicon", new Vector3(-15, 20, temp.transform.position.z - 5), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                            }
                        }
                    }
                }
                else
                {
                    // All remaining types get a plain centered icon, using whatever atlas the
                    // switch above chose.
                    newrouletteView.AddImage(temp, "equipimg", atlasname, "equip_" + Configration.getEquipmentIcon(Configration.RouletteReward[type - 1][i]), new Vector3(0, 0, 0), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                }

                // A count label is drawn only for counts above 1, at the slot's bottom-right
                // corner.
                if (Configration.RouletteRewardCount[type - 1][i] > 1)
                {
                    newrouletteView.AddLabel(temp, "equiplab", "MSYH", "" + Configration.RouletteRewardCount[type - 1][i], Color.white, new Vector3(28, -28, -5), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.BottomRight);
                }
                // The 80 by 80 collider at z -1 makes the slot clickable, which sends its encoded
                // name to OnClick.
                newrouletteView.AddBoxCollider(temp, new Vector3(0, 0, -1), new Vector3(80, 80, 1));
            }
            // The highlight box starts at slot 0's position and stays disabled until a draw
            // succeeds; processGame then enables it and the spin tweens move it.
            rouletteboxui = newrouletteView.AddImage(temprouletteMenug, "roulettebox", "rouletteAtlas", "selectroulette1", new Vector3(-180, 0, -1), new Vector3(80, 80, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            rouletteboxui.enabled = false;
        }
       

        /// <summary>
        /// Highlight box moved around the slots during a spin.
        /// </summary>
        UISprite rouletteboxui;
        /// <summary>
        /// Step of the spin state machine: 1 to 11 are moves, 20 ends the spin and 21 ends the
        /// flash. It starts at 0, which no branch handles.
        /// </summary>
        byte roulettetype = 0;
        /// <summary>
        /// Advances the spin each time the rouletteLabel tween finishes. Every step queues a box
        /// move and a label move of equal duration, so the next call comes when the box arrives.
        /// Steps 1 to 6 send the box around the corners from top-right (reached by the first move
        /// in processGame) to bottom-right, bottom-left, top-left, top-right, bottom-right and
        /// bottom-left. Steps 7 to 11 make a last lap in which the box takes a slow 2 second tween
        /// to getrouletteboxID as soon as that slot lies on the next side.
        /// </summary>
        public override void OnObjectTweenOver(GameObject obj)
        {
            base.OnObjectTweenOver(obj);
            switch (obj.name)//tween 动作引发的事件switch
            {
                case "rouletteLabel":
                    if (roulettetype == 1)
                    {
                        addTween(TweenType.Position, rouletteboxui.gameObject, UITweener.Method.EaseInOut, 0.2f, new Vector3(180, -180, 0));
                        startTween(true);
                        addTween(TweenType.Position, rouletteLabel.gameObject, UITweener.Method.EaseInOut, 0.2f, Vector3.zero);
                        startTween(true);
                        roulettetype = 2;
                    }
                    else if (roulettetype == 2)
                    {
                        addTween(TweenType.Position, rouletteboxui.gameObject, UITweener.Method.EaseInOut, 0.2f, new Vector3(-180, -180, 0));
                        startTween(true);
                        addTween(TweenType.Position, rouletteLabel.gameObject, UITweener.Method.EaseInOut, 0.2f, Vector3.zero);
                        startTween(true);
                        roulettetype = 3;
                    }
                    else if (roulettetype == 3)
                    {
                        addTween(TweenType.Position, rouletteboxui.gameObject, UITweener.Method.EaseInOut, 0.2f, new Vector3(-180, 0, 0));
                        startTween(true);
                        addTween(TweenType.Position, rouletteLabel.gameObject, UITweener.Method.EaseInOut, 0.2f, Vector3.zero);
                        startTween(true);
                        roulettetype = 4;
                    }
                    else if (roulettetype == 4)
                    {
                        addTween(TweenType.Position, rouletteboxui.gameObject, UITweener.Method.EaseInOut, 0.2f, new Vector3(180, 0, 0));
                        startTween(true);
                        addTween(TweenType.Position, rouletteLabel.gameObject, UITweener.Method.EaseInOut, 0.2f, Vector3.zero);
                        startTween(true);
                        roulettetype = 5;
                    }
                    else if (roulettetype == 5)
                    {
                        addTween(TweenType.Position, rouletteboxui.gameObject, UITweener.Method.EaseInOut, 0.2f, new Vector3(180, -180, 0));
                        startTween(true);
                        addTween(TweenType.Position, rouletteLabel.gameObject, UITweener.Method.EaseInOut, 0.2f, Vector3.zero);
                        startTween(true);
                        roulettetype = 6;
                    }
                    else if (roulettetype == 6)
                    {
                        addTween(TweenType.Position, rouletteboxui.gameObject, UITweener.Method.EaseInOut, 0.2f, new Vector3(-180, -180, 0));
                        startTween(true);
                        addTween(TweenType.Position, rouletteLabel.gameObject, UITweener.Method.EaseInOut, 0.2f, Vector3.zero);
                        startTween(true);
                        roulettetype = 7;
                    }
                    else if (roulettetype == 7)
                    {
                        // The box is at the bottom-left corner here. With result 0 it goes
                        // straight up the left side to slot 0; otherwise it goes to the top-left
                        // corner and the lap continues.
                        if (getrouletteboxID == 0)
                        {
                            addTween(TweenType.Position, rouletteboxui.gameObject, UITweener.Method.EaseInOut, 2f, rouletteItemVector[getrouletteboxID]);
                            startTween(true);
                            addTween(TweenType.Position, rouletteLabel.gameObject, UITweener.Method.EaseInOut, 2f, Vector3.zero);
                            startTween(true);
                            roulettetype = 20;
                        }
                        else
                        {
                            addTween(TweenType.Position, rouletteboxui.gameObject, UITweener.Method.EaseInOut, 0.2f, new Vector3(-180, 0, 0));
                            startTween(true);
                            addTween(TweenType.Position, rouletteLabel.gameObject, UITweener.Method.EaseInOut, 0.2f, Vector3.zero);
                            startTween(true);
                            roulettetype = 8;
                        }
                    }
                    else if (roulettetype == 8)
                    {
                        // Indices 1 to 3 are on the top row, so a result there ends the lap along
                        // this side; otherwise the box goes on to the top-right corner.
                        if (getrouletteboxID < 4)
                        {
                            addTween(TweenType.Position, rouletteboxui.gameObject, UITweener.Method.EaseInOut, 2f, rouletteItemVector[getrouletteboxID]);
                            startTween(true);
                            addTween(TweenType.Position, rouletteLabel.gameObject, UITweener.Method.EaseInOut, 2f, Vector3.zero);
                            startTween(true);
                            roulettetype = 20;
                        }
                        else
                        {
                            addTween(TweenType.Position, rouletteboxui.gameObject, UITweener.Method.EaseInOut, 0.2f, new Vector3(180, 0, 0));
                            startTween(true);
                            addTween(TweenType.Position, rouletteLabel.gameObject, UITweener.Method.EaseInOut, 0.2f, Vector3.zero);
                            startTween(true);
                            roulettetype = 9;
                        }
                    }
                    else if (roulettetype == 9)
                    {
                        // Indices 4 and 5 lie on the right side. For result 5, step 7 goes to
                        // top-left, step 8 finds 5 not below 4 and goes to top-right, and this
                        // step finds 5 below 6 and tweens 2 seconds to (180, -180).
                        if (getrouletteboxID < 6)
                        {
                            addTween(TweenType.Position, rouletteboxui.gameObject, UITweener.Method.EaseInOut, 2f, rouletteItemVector[getrouletteboxID]);
                            startTween(true);
                            addTween(TweenType.Position, rouletteLabel.gameObject, UITweener.Method.EaseInOut, 2f, Vector3.zero);
                            startTween(true);
                            roulettetype = 20;
                        }
                        else
                        {
                            addTween(TweenType.Position, rouletteboxui.gameObject, UITweener.Method.EaseInOut, 0.2f, new Vector3(180, -180, 0));
                            startTween(true);
                            addTween(TweenType.Position, rouletteLabel.gameObject, UITweener.Method.EaseInOut, 0.2f, Vector3.zero);
                            startTween(true);
                            roulettetype = 10;
                        }
                    }
                    else if (roulettetype == 10)
                    {
                        // Indices 6 to 8 lie on the bottom row. Slot 9 is the only one left, so
                        // the box first takes a 0.3 second move to the bottom-left corner.
                        if (getrouletteboxID < 9)
                        {
                            addTween(TweenType.Position, rouletteboxui.gameObject, UITweener.Method.EaseInOut, 2f, rouletteItemVector[getrouletteboxID]);
                            startTween(true);
                            addTween(TweenType.Position, rouletteLabel.gameObject, UITweener.Method.EaseInOut, 2f, Vector3.zero);
                            startTween(true);
                            roulettetype = 20;
                        }
                        else
                        {
                            addTween(TweenType.Position, rouletteboxui.gameObject, UITweener.Method.EaseInOut, 0.3f, new Vector3(-180, -180, 0));
                            startTween(true);
                            addTween(TweenType.Position, rouletteLabel.gameObject, UITweener.Method.EaseInOut, 0.3f, Vector3.zero);
                            startTween(true);
                            roulettetype = 11;
                        }
                    }
                    else if (roulettetype == 11)
                    {
                        // Reached when no earlier side matched, that is for slot 9, the middle of
                        // the left side.
                        addTween(TweenType.Position, rouletteboxui.gameObject, UITweener.Method.EaseInOut, 2f, rouletteItemVector[getrouletteboxID]);
                        startTween(true);
                        addTween(TweenType.Position, rouletteLabel.gameObject, UITweener.Method.EaseInOut, 2f, Vector3.zero);
                        startTween(true);
                        roulettetype = 20;
                    }
                    else if (roulettetype == 20)
                    {
                        // The spin has ended. The box is hidden, the won slot's boxbg gets the
                        // selectroulette sprite, and a looping animation plays on that slot at 8
                        // frames per second. A 2 second label tween sets how long this flash lasts
                        // before step 21.
                        Debug.Log("抽奖结束");
                        rouletteboxui.gameObject.SetActive(false);
                        UISprite[] sp = tempobj[getrouletteboxID].GetComponentsInChildren<UISprite>();
                        foreach (var ui in sp)
                        {
                            if(ui.name.Equals("boxbg"))
                            {
                                ui.spriteName = "selectroulette";
                            }
                        }
                        addTween(TweenType.Position, rouletteLabel.gameObject, UITweener.Method.EaseInOut, 2f, Vector3.zero);
                        startTween(true);
                        roulettetype = 21;
                        // Kept in fanim so processGame can destroy it at the next successful draw.
                        fanim = newrouletteView.AddAnimation(tempobj[getrouletteboxID], "itemanim", Vector3.zero, Vector3.one, "newgeneralAtlas", "boxanim", true);
                        fanim.type = FSpriteAnimation.LoopType.ToFirst;
                        fanim.SetFps(8);
                        
                    }
                    else if (roulettetype == 21) //大红光闪完了
                    {
                        // After the flash, unlocks the draw button, the close button and all
                        // colliders that processGame switched off, then shows the won item in an
                        // ItemDialogMediator popup.
                        isroulettebutton = true;
                        newrouletteView.getImageButton("closeButton").isEnabled = true;
                        BoxCollider[] boxCollider = butMenug.GetComponentsInChildren<BoxCollider>();
                        foreach (var item in boxCollider)
                        {
                            item.enabled = true;
                        }
                        BoxCollider[] temp1boxCollider = temprouletteMenug.GetComponentsInChildren<BoxCollider>();
                        foreach (var item in temp1boxCollider)
                        {
                            item.enabled = true;
                        }

                        // The reward is looked up on the client, from the current alltype's table
                        // at the server-chosen index, together with its configured count.
                        List<ItemInfoVo> rewardList = new List<ItemInfoVo>();
                        ItemInfoVo rewardItem = new ItemInfoVo();
                        rewardItem.configId = Configration.RouletteReward[alltype - 1][getrouletteboxID];
                        rewardItem.count = Configration.RouletteRewardCount[alltype - 1][getrouletteboxID];
                        rewardList.Add(rewardItem);
                        SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(ItemDialogMediator),
                        new object[] { ItemDialogMediator.ItemDialog.MyItem, Common.getLocaleString("cs_NewRouletteMediator_395_0"), Common.getLocaleString("cs_NewRouletteMediator_395_1"), rewardList }));
                    }
                    break;
            }
        }

        /// <summary>
        /// Reads one game message from dis, which HandleNotification has positioned past the first
        /// byte. The next byte is the subtype. Subtype 3 carries three one-byte draw counts.
        /// Subtype 4 carries a short result and, on success, the won slot index as a byte.
        /// </summary>
        void processGame()
        {
            var subType = dis.readByte();
            switch (subType)
            {
                case 3:
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            roulettecount[i] = dis.readByte();
                        }
                        // Type 3 has no count limit, so its label shows a fixed text, in English
                        // or Chinese depending on Configration.isEngVerBuilding.
                        newrouletteView.getLabel("count_0").text = "(" + roulettecount[0] + "/5)";
                        newrouletteView.getLabel("count_1").text = "(" + roulettecount[1] + "/20)";
                        if (Configration.isEngVerBuilding)
                        {
                            newrouletteView.getLabel("count_2").text = "(No limit)";
                        }
                        else
                        {
                            newrouletteView.getLabel("count_2").text = "(不限)";
                        }
                        // The menu for the current tab is built only after the counts arrive, so
                        // the first layout waits for this reply.
                        showRouletteMenu(alltype);
                        break;
                    }
                case 4:
                    {
                        // Result 0 means success; any other value is shown as a tip whose text is
                        // looked up by that code.
                        short result = dis.readShort();
                        Debug.LogError("result=" + result);
                        if (result == 0)
                        {
                            // The count is raised here instead of being requested again; count_2
                            // keeps its no-limit text.
                            roulettecount[alltype - 1]++;
                            newrouletteView.getLabel("count_0").text = "(" + roulettecount[0] + "/5)";
                            newrouletteView.getLabel("count_1").text = "(" + roulettecount[1] + "/20)";
                            // Colliders on butMenug and on the menu are disabled so no tab or slot
                            // can be clicked during the spin; step 21 of OnObjectTweenOver turns
                            // them back on.
                            BoxCollider[] boxCollider = butMenug.GetComponentsInChildren<BoxCollider>();
                            foreach (var item in boxCollider)
                            {
                                item.enabled = false;
                            }
                            BoxCollider[] temp1boxCollider = temprouletteMenug.GetComponentsInChildren<BoxCollider>();
                            foreach (var item in temp1boxCollider)
                            {
                                item.enabled = false;
                            }
                            // getrouletteboxID still holds the previous result here, so this
                            // clears the previous win's highlight before the new index overwrites
                            // it below.
                            UISprite[] sp = tempobj[getrouletteboxID].GetComponentsInChildren<UISprite>();
                            foreach (var ui in sp)
                            {
                                if (ui.name.Equals("boxbg"))
                                {
                                    ui.spriteName = "roulettebox";
                                }
                            }

                            byte reward = dis.readByte(); //获取到转盘地方
                            Debug.Log("reward =" + reward);
                            // Removes the looping flash left on the previous winning slot.
                            if (fanim != null)
                            {
                                GameObject.Destroy(fanim.gameObject);
                            }
                            rouletteboxui.gameObject.SetActive(true);
                            // With isroulettebutton false, OnClick ignores the draw button until
                            // step 21.
                            isroulettebutton = false;
                            newrouletteView.getImageButton("closeButton").isEnabled = false;
                            rouletteboxui.enabled = true;
                            // The box restarts at slot 0, top-left, and first moves to top-right
                            // with roulettetype 1, so every spin begins with the same two corner
                            // laps.
                            rouletteboxui.transform.localPosition = rouletteItemVector[0];//重置一下位置
                            getrouletteboxID = reward;
                            addTween(TweenType.Position, rouletteboxui.gameObject, UITweener.Method.EaseInOut, 0.2f, new Vector3(180, 0, 0));
                            startTween(true);
                            addTween(TweenType.Position, rouletteLabel.gameObject, UITweener.Method.EaseInOut, 0.2f, Vector3.zero);
                            startTween(true);
                            roulettetype = 1;                
                        }
                        else
                        {
                            // If a tips dialog is already open, it is removed and SHOW_TIPS is
                            // sent; otherwise a new DialogTipsMediator is opened through the popup
                            // command. Every tip in this class follows the same pattern.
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
                    }
            }
        }
        /// <summary>
        /// Loads the message body into the shared reader and skips the first byte, so that
        /// processGame's first read is the subtype.
        /// </summary>
        public override void HandleNotification(PureMVC.Interfaces.INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {
                case "MSG_GAME":
                    {
                        dis.setBuffer(notification.Body as byte[]);
                        dis.setPosition(1);
                        processGame();
                        break;
                    }

            }
        }

        /// <summary>
        /// Reader reused for every message and reloaded with a new buffer in HandleNotification.
        /// </summary>
        DataInputStream dis = new DataInputStream();
        /// <summary>
        /// Flash animation on the won slot; created when a spin ends and destroyed at the next
        /// successful draw.
        /// </summary>
        FSpriteAnimation fanim;  //动效
        /// <summary>
        /// False from a successful draw reply until the spin ends; while it is false, OnClick
        /// ignores the draw button.
        /// </summary>
        bool isroulettebutton = true; //转盘按钮开关
        /// <summary>
        /// Handles clicks by object name: close, draw, the three tabs, and reward slots, whose
        /// names are split on '_'.
        /// </summary>
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);

            string[] array = sender.name.Split('_');
            switch (sender.name)
            {
                case "closeButton":
                    {
                        Facade.RemoveMediator(MEDIATOR_NAME);
                        break;
                    }
                case "roulettebutton":
                    {
                        if (isroulettebutton)
                        {
                            // Each draw is checked on the client first. Type 1 allows 5 draws and
                            // is paid in Money from cost row 40. Type 2 allows 20 draws and is
                            // paid in Gold from row 41. Type 3 needs Vip 3 or more and Gold from
                            // row 42, with no count limit. The request is MSG_GAME subtype 4 with
                            // the type byte, and the spin starts only when processGame gets the
                            // reply.
                            switch (alltype)
                            {
                                case 1: //第一种抽奖
                                    {
                                        // After a tip, break leaves the inner switch without
                                        // sending a request.
                                        if (roulettecount[alltype - 1] >= 5)
                                        {
                                            gameStatus.TipsType = 2;
                                            gameStatus.dialogTips = Common.getLocaleString("cs_NewRouletteMediator_494_0");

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
                                        }
                                        // The draw is refused only when the cost is larger than
                                        // Money; equal funds are enough.
                                        if (Configration.costValue[40][1] > myInfo.Money)
                                        {
                                            gameStatus.TipsType = 2;
                                            gameStatus.dialogTips = Common.getLocaleString("cs_NewRouletteMediator_506_0");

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
                                        }
                                        Message message = new Message(MSG_Define.MSG_GAME, 4);
                                        message.writeByte(alltype);
                                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                                        break;
                                    }
                                case 2:  //第二种抽奖
                                    {
                                        if (roulettecount[alltype - 1] >= 20)
                                        {
                                            gameStatus.TipsType = 2;
                                            gameStatus.dialogTips = Common.getLocaleString("cs_NewRouletteMediator_494_0");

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
                                        }
                                        if (Configration.costValue[41][1] > myInfo.Gold)
                                        {
                                            gameStatus.TipsType = 2;
                                            gameStatus.dialogTips = Common.getLocaleString("cs_NewRouletteMediator_540_0");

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
                                        }
                                        Message message = new Message(MSG_Define.MSG_GAME, 4);
                                        message.writeByte(alltype);
                                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                                        break;
                                    }
                                case 3: //第三种抽奖
                                    {
                                        if (myInfo.Vip < 3)
                                        {
                                            gameStatus.TipsType = 2;
                                            gameStatus.dialogTips = Common.getLocaleString("cs_NewRouletteMediator_576_0");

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
                                        }
                                        if (Configration.costValue[42][1] > myInfo.Gold)
                                        {
                                            gameStatus.TipsType = 2;
                                            gameStatus.dialogTips = Common.getLocaleString("cs_NewRouletteMediator_540_0");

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
                                        }

                                        Message message = new Message(MSG_Define.MSG_GAME, 4);
                                        message.writeByte(alltype);
                                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                                        break;
                                    }
                            }
                        }
                        break;
                    }
                case "but_0":
                    {
                        // The tab sets alltype before rebuilding, so the next draw request and the
                        // reward popup use the new type.
                        alltype = 1;
                        selectchildTab(0);
                        showRouletteMenu(1);
                        break;
                    }
                case "but_1":
                    {
                        alltype = 2;
                        selectchildTab(1);
                        showRouletteMenu(2);
                        break;
                    }
                case "but_2":
                    {
                        alltype = 3;
                        selectchildTab(2);
                        showRouletteMenu(3);
                        break;
                    }
                default:
                    {
                        // Reward slot names have the form rouletteitem_id_id_count, so array[2] is
                        // the item id and array[3] is the count.
                        if (array[0].Equals("rouletteitem"))
                        {
                            int drop = int.Parse(array[2]);
                            Debug.Log("itemid =" + drop);
                            // Ids 159 and 321 show the item name with the slot's count; other
                            // items show details from their config. Both cases use TipsType 9.
                            if (drop == 159 || drop == 321)
                            {
                                gameStatus.TipsType = 9;
                                var name = Configration.getEquipmentConfig(drop);
                                if (name != null)
                                {
                                    var itemname = name.GetAttribute("name");
                                    gameStatus.dialogTips = itemname + ":" + int.Parse(array[3]) + " 个";
                                }
                                else
                                {
                                    gameStatus.dialogTips = Common.getLocaleString("cs_LotteryMediator_1192_0");
                                }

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
                                gameStatus.TipsType = 9;
                                var name = Configration.getEquipmentConfig(drop);
                                if (name != null)
                                {
                                    var itemname = name.GetAttribute("name");
                                    // Items with a type below 6 (materials) show job and level. Other
                                    // items show their info text. A job outside 0 to 3 leaves
                                    // jobname null, which adds nothing to the string.
                                    if (int.Parse(name.GetAttribute("type")) < 6)
                                    {
                                        var job = int.Parse(name.GetAttribute("job"));
                                        var level = int.Parse(name.GetAttribute("level"));
                                        string jobname = null;
                                        switch (job)
                                        {
                                            case 0:
                                                {
                                                    jobname = Common.getLocaleString("cs_LotteryMediator_1278_0");
                                                    break;
                                                }
                                            case 1:
                                                {
                                                    jobname = Common.getLocaleString("cs_LotteryMediator_1281_0");
                                                    break;
                                                }
                                            case 2:
                                                {
                                                    jobname = Common.getLocaleString("cs_LotteryMediator_1284_0");
                                                    break;
                                                }
                                            case 3:
                                                {
                                                    jobname = Common.getLocaleString("cs_LotteryMediator_1287_0");
                                                    break;
                                                }
                                        }
                                        // The level number follows the job text directly, with no
                                        // separator, and the localized suffix comes after it.
                                        gameStatus.dialogTips = itemname + ":" + jobname + level + Common.getLocaleString("cs_LotteryMediator_1290_0");
                                    }
                                    else
                                    {
                                        gameStatus.dialogTips = itemname + ":" + name.GetAttribute("info");
                                    }
                                }
                                else
                                {
                                    // Items missing from the config get a generic localized text.
                                    gameStatus.dialogTips = Common.getLocaleString("cs_LotteryMediator_1192_0");
                                }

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
                        }
                        break;
                    }
            }
        }
      
    }
}
