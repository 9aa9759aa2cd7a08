/*
 * Runs the holy stone screen for one soldier at a time, as a PureMVC mediator over a
 * HolyStoneView. Once the view is ready it fills the soldier panel, places the soldier model
 * through a SoldierMediator, and asks the server for the soldier's four stone levels. Server
 * replies come in as MSG_SOLDIER notifications; processSoldier reads them, fills stoneLvel, sets
 * the attribute labels and rebuilds both stone lists. The left and right buttons and the
 * SHOW_SOLDIERHEAD notification switch gamestatus.soldierId and repeat the same redraw-and-request
 * sequence. A level-up click saves the stone index in the shared field `type`, and the add-stone
 * reply later reads that field back.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using Assets.valdaren.Spartacus.Model;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.Controller;
using Assets.valdaren.Spartacus.View.Component;
using UnityEngine;
using Assets.valdaren.Spartacus.impl;
using System.Collections;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.impl;


namespace Assets.valdaren.Spartacus.View
{
    class HolyStoneMediator : ValdarenMediator
    {
        /// <summary>
        /// Uses `new` to hide the base class's MEDIATOR_NAME, so this mediator registers under its
        /// own name.
        /// </summary>
        public new const string MEDIATOR_NAME = "MEDIATOR_HolyStoneMediator";
        public const string SHOW_HOLYSTONEMEDIATOR = "SHOW_HOLYSTONEMEDIATOR";
        public const string HIDE_HOLYSTONEMEDIATOR = "HIDE_HOLYSTONEMEDIATOR";
        public const string SHOW_SOLDIERHEAD = "SHOW_SOLDIERHEAD";
        /// <summary>
        /// Player data and the shared game status, both taken from proxies in OnRegister; every
        /// drawing method reads them.
        /// </summary>
        MyInfoVo myInfo;
        GameStatusVO gamestatus;


        /// <summary>
        /// holyStone is the parent node that both rebuilt stone lists hang under; the two list
        /// fields hold the current roots, so each rebuild can destroy the old one.
        /// </summary>
        HolyStoneView holyStoneView;
        GameObject holyStone;
        GameObject holyStoneListg;
        GameObject holyStoneImgListg;

        GameObject soldierMenu;
        GameObject soldierMsg;

        UILabel labMoney;
        UILabel labGold;
        UILabel labSoul;

        UILabel labCombat;//战斗力
        UILabel labsoldierName;//士兵名称

        GameObject selectSoliderg;

        /// <summary>
        /// Ids of all the player's soldiers, sorted ascending; setsoldierID is the shown soldier's
        /// position in this array.
        /// </summary>
        private int[] soldierList;
        private int setsoldierID;

        /// <summary>
        /// Current level of each of the four stones, filled from the server's stone-info reply. A
        /// value of 10 is drawn as the top level, with no slots and no level-up button.
        /// </summary>
        private int[] stoneLvel = new int[4];

        /// <summary>
        /// Created on the first showFBX call and reused after that, so repeated soldier switches
        /// don't pile up colliders.
        /// </summary>
        private BoxCollider fbxBoxCollider = null;
        private SoldierMediator soldierMediator = null;

        /// <summary>
        /// Per-stone labels, indexed 0 to 3: held stone count, attribute bonus text, and level
        /// text.
        /// </summary>
        UILabel[] labholystoneNum = new UILabel[4];
        UILabel[] labproperttyNum = new UILabel[4];

        UILabel[] labLevel = new UILabel[4];  //圣石等级

        UISprite soldierexpui;
    

        /// <summary>
        /// Localised display names and bonus prefixes for the four stones, in the same 0-to-3 order
        /// as stoneLvel.
        /// </summary>
        string[] propertyName = new string[] { Common.getLocaleString("cs_HolyStoneMediator_99_0"), Common.getLocaleString("cs_HolyStoneMediator_99_1"), Common.getLocaleString("cs_HolyStoneMediator_99_2"), Common.getLocaleString("cs_HolyStoneMediator_99_3") };
        string[] property = new string[] { Common.getLocaleString("cs_HolyStoneMediator_268_0"), Common.getLocaleString("cs_HolyStoneMediator_268_1"), Common.getLocaleString("cs_HolyStoneMediator_268_2"), Common.getLocaleString("cs_HolyStoneMediator_268_3") };
        private bool isFirst = true;
        /// <summary>
        /// One reader, reused for every incoming server packet; processSoldier resets its buffer
        /// and position on each call.
        /// </summary>
        private DataInputStream dis = new DataInputStream();
        /// <summary>
        /// Builds a fresh GameObject holding a HolyStoneView component and passes it to the base
        /// class as the view component.
        /// </summary>
        public HolyStoneMediator()
            : base(MEDIATOR_NAME, new GameObject("HolyStoneView").AddComponent<HolyStoneView>(), false)
        {

        }

        /// <summary>
        /// Shows the loading screen before anything else; OnInitializeViewCompleted hides it once
        /// the view is built.
        /// </summary>
        public override void OnRegister()
        {
            Facade.SendNotification(LoadingMediator.SHOW_LOADING);
            base.OnRegister();
            myInfo = Facade.RetrieveProxy(MyInfoProxy.PROXY_NAME).Data as MyInfoVo;
            gamestatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
        }
        /// <summary>
        /// Subscribes to show and hide, player-info changes, soldier network messages, and the
        /// request to switch the shown soldier.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<String> nil = new List<String>();
            nil.Add(SHOW_HOLYSTONEMEDIATOR);
            nil.Add(HIDE_HOLYSTONEMEDIATOR);
            nil.Add(NotificationDefine.NOTIFICATION_MYINFO_CHANGED);
            nil.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_SOLDIER]);
            nil.Add(SHOW_SOLDIERHEAD);
            return nil;
        }
        /// <summary>
        /// Runs once the view has finished building. The label lookups must come before the
        /// MYINFO_CHANGED notification is sent, because the handler writes straight into
        /// labholystoneNum.
        /// </summary>
        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            holyStoneView = this.ViewComponent as HolyStoneView;          

            holyStone = holyStoneView.getSprite("holyStoneList");
            soldierMenu = holyStoneView.getSprite("soldierMenu");
            soldierexpui = holyStoneView.getImage("soldierexp");
            labsoldierName = holyStoneView.getLabel("labsoldierName");
            for (int i = 0; i < 4; i++)
            {
                labholystoneNum[i] = holyStoneView.getLabel("labholystoneNum" + i);
                labproperttyNum[i] = holyStoneView.getLabel("labpropertyNum" + i);
            }
            
            // Sent to this mediator too, which fills the four "X<count>" stone labels right away.
            Facade.SendNotification(NotificationDefine.NOTIFICATION_MYINFO_CHANGED);

            //--发送消息请求获取圣石数据和条件，刚进入界面的时候进行数据请求,27号协议发送的士兵ID

            Message msg = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_STONEINFO);
            // The stone-info request carries only the soldier id. The lists are drawn when the
            // reply reaches processSoldier, not here.
            msg.writeInt(gamestatus.soldierId);
            Facade.RetrieveProxy(SocketProxy.PROXY_NAME).Data = msg;


            // setSoldierList must run before the IndexOf below; if the current id is not in the
            // list, IndexOf returns -1.
            showSelectSoilder();
            setSoldierList();

            //stoneLvel 圣石当前等级从服务器拉取最新的数据

            setsoldierID = System.Array.IndexOf(soldierList, gamestatus.soldierId);


            showFBX(Configration.SoldierShowType.In_SoldierMenu_Equip);

            showSoldierMSG();

            // NPC type 6 opens the NPC guide on top of this screen and updates two status flags
            // first.
            if (gamestatus.NpcType == 6)
            {
                gamestatus.NewBuildOpen = true;
                gamestatus.Firstarenafight = false;
                Facade.SendNotification(PopupMenuCommand.COMMAND_NAME, typeof(NpcGuideMediator));
            }
            Facade.SendNotification(LoadingMediator.HIDE_LOADING);
        }


        /// <summary>
        /// Rebuilds the static background for the four stone rows. Rows sit at y = 132 - i*83, so
        /// row 0 is at 132 and row 3 at -117.
        /// </summary>
        private void showHolyStoneList()
        {
            if (holyStoneListg != null)
            {
                UnityEngine.Object.Destroy(holyStoneListg);
            }
            holyStoneListg = holyStoneView.AddSprite(holyStone, "showHolyStone", Vector3.zero, Vector3.one);

            for (int i = 0; i < 4; i++)
            {
                GameObject g = holyStoneView.AddSprite(holyStoneListg, "holyStoneList_" + i, new Vector3(0, 132 - i * 83, -1), Vector3.one);
                holyStoneView.AddImage(g, "bg", "holystoneAtlas", "holystonerect", new Vector3(10, 0, -1), new Vector3(520, 82, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center);
                holyStoneView.AddImage(g, "holystoneicon", "holystoneAtlas", "stoneicon_" + i, new Vector3(-200, 5, -2), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center);
                holyStoneView.AddLabel(g, "lab_property", string.Empty, propertyName[i], Color.yellow, new Vector3(-80, 25, -3), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);

                // Rows for stones below level 10 get six empty slot boxes at x = -130 + j*55,
                // running from -130 to 145.
                if (stoneLvel[i] != 10)
                {
                    GameObject g1 = holyStoneView.AddPane(g, "stonebg", new Vector3(0, 0, -1), Vector3.one, UIDrawCall.Clipping.None, Vector3.one).gameObject;
                    for (int j = 0; j < 6; j++)
                    {
                        holyStoneView.AddImage(g1, "stone_" + j, "newgeneralAtlas", "box", new Vector3(-130 + j * 55, -10, -1), new Vector3(45, 45, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the dynamic layer over the background rows: the level text, the filled slots
        /// and the level-up button. It is called after showHolyStoneList and uses the same row
        /// positions, one step nearer in z.
        /// </summary>
        private void showholystoneImgList()
        {
            if (holyStoneImgListg != null)
            {
                UnityEngine.Object.Destroy(holyStoneImgListg);
            }
            holyStoneImgListg = holyStoneView.AddSprite(holyStone, "holystoneImg", Vector3.zero, Vector3.one);
            for (int i = 0; i < 4; i++)
            {
                GameObject g = holyStoneView.AddPane(holyStoneImgListg, "holyStoneList_" + i, new Vector3(0, 132 - i * 83, -2), Vector3.one,UIDrawCall.Clipping.None,Vector3.one).gameObject;
                if (stoneLvel[i] != 10)
                {
                    // Level 0 shows a localised text; any other level below 10 shows "Lv.<n>".
                    if (stoneLvel[i] == 0)
                    {
                        labLevel[i] = holyStoneView.AddLabel(g, "level", string.Empty, Common.getLocaleString("cs_HolyStoneMediator_292_0"), Color.white, new Vector3(-200, -33, -2), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                    }
                    else
                    {
                        labLevel[i] = holyStoneView.AddLabel(g, "level", string.Empty, "Lv." + stoneLvel[i], Color.white, new Vector3(-200, -33, -2), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                    }
                    bool max = false;
                    // Draws one stone icon for each stone held, up to six. max becomes true only
                    // when j reaches 5, which means the player holds at least six stones of this
                    // type.
                    for (int j = 0; j < 6; j++)
                    {
                        if (myInfo.HolyStone[i] > j)
                        {
                            if (j == 5)
                            {
                                max = true;
                            }
                            holyStoneView.AddImage(g, "stoneicon_" + j, "holystoneAtlas", "stone_" + i, new Vector3(-130 + j * 55, -10, -1), new Vector3(40, 40, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center);
                        }
                    }
                    // The button name ends in the stone index, as in "levelupbut_2"; OnClick
                    // splits on '_' to recover that index.
                    UIImageButton bttu = holyStoneView.AddColorButton(g, "levelupbut_" + i, "newgeneralAtlas", Common.getLocaleString("cs_HolyStoneMediator_138_0"), Color.white, "button_2", "button_2", "pressbutton_2", "button_2", new Vector3(230, 0, -2), new Vector3(80, 32, 1), new Vector3(0, -1, -3), Vector3.one * 16);
                    // With fewer than six stones held, the button is greyed to RGB 170 and
                    // disabled, so it can't send a level-up request.
                    if (!max)
                    {
                        bttu.GetComponentInChildren<UISprite>().color = new Color32(170, 170, 170, 255);
                        bttu.GetComponentInChildren<UILabel>().color = new Color32(170, 170, 170, 255);
                        bttu.isEnabled = false;
                    }
                }
                else
                {
                    // At level 10 the row shows its level and a localised caption in place of the
                    // slots and the button.
                    labLevel[i] = holyStoneView.AddLabel(g, "level", string.Empty, "Lv." + stoneLvel[i], Color.white, new Vector3(-200, -33, -2), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                    holyStoneView.AddLabel(g, "lab", string.Empty, Common.getLocaleString("cs_HolyStoneMediator_147_0"), Color.yellow, new Vector3(0, -12, -2), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                }
            }
        }




        /// <summary>
        /// Draws a soldier head card that scales when pressed. Both the background sprite and the
        /// name colour elsewhere use index starLV - 1, so star level 1 maps to "soldierbg_0".
        /// </summary>
        public GameObject drawSoldierInfo(GameObject parent, string cname, SoldierData sdata)
        {
            GameObject g = holyStoneView.AddSprite(parent, cname, new Vector3(5, 140, -1), Vector3.one * 0.8f);
            holyStoneView.AddImage(g, "bg", "soldierAtlas", "soldierbg_" + (sdata.starLV - 1), Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center);
            holyStoneView.AddImage(g, "head", "soldierAtlas", "herohead_" + sdata.heroface, new Vector3(0, -40, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Bottom);
            // The branch order decides which icons appear. Fighting and training show the fight
            // and train icons. Combat and training show the combat and train icons. Fighting alone
            // shows only the fight icon, even if isCombat is set. Training alone puts the train
            // icon at the top slot (y 45). Combat alone shows the combat icon.
            if (sdata.isFighting && sdata.istrain)
            {
                holyStoneView.AddImage(g, "fighticon", "soldierAtlas", "fighticon", new Vector3(-45, 45, 0), new Vector3(30, 30, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center);
                holyStoneView.AddImage(g, "trainicon", "soldierAtlas", "trainicon", new Vector3(-43, 15, 0), new Vector3(30, 30, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center);
            }
            else if (sdata.isCombat && sdata.istrain)
            {
                holyStoneView.AddImage(g, "combaticon", "soldierAtlas", "combaticon", new Vector3(-45, 45, 0), new Vector3(30, 30, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center);
                holyStoneView.AddImage(g, "trainicon", "soldierAtlas", "trainicon", new Vector3(-43, 15, 0), new Vector3(30, 30, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center);
            }
            else if (sdata.isFighting && !sdata.istrain)
            {
                holyStoneView.AddImage(g, "fighticon", "soldierAtlas", "fighticon", new Vector3(-45, 45, 0), new Vector3(30, 30, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center);
            }
            else if (!sdata.isFighting && sdata.istrain)
            {
                holyStoneView.AddImage(g, "trainicon", "soldierAtlas", "trainicon", new Vector3(-43, 45, 0), new Vector3(30, 30, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center);
            }
            else if (sdata.isCombat)
            {
                holyStoneView.AddImage(g, "combaticon", "soldierAtlas", "combaticon", new Vector3(-45, 45, 0), new Vector3(30, 30, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center);
            }
            // The 110x110 collider makes the card clickable; the card's name, "selectSolider" when
            // drawn by showSelectSoilder, is the case OnClick matches.
            holyStoneView.AddBoxCollider(g, new Vector3(0, 0, -1), new Vector3(110, 110, 1));
            g.AddComponent<UIButtonScale>();
            return g;
        }

        /// <summary>
        /// Replaces the head card for gamestatus.soldierId, destroying the old card first so only
        /// one exists under soldierMenu.
        /// </summary>
        public void showSelectSoilder()
        {
            if (selectSoliderg != null)
            {
                UnityEngine.Object.Destroy(selectSoliderg);
            }
            SoldierData sdata = myInfo.Soldiers[gamestatus.soldierId];
            selectSoliderg = drawSoldierInfo(soldierMenu, "selectSolider", sdata);

        }

        /// <summary>
        /// Copies the keys of myInfo.Soldiers into an array and sorts it ascending, so that left
        /// and right step through soldiers in id order.
        /// </summary>
        public void setSoldierList()
        {
            //------士兵id的升序排序规则
            soldierList = new int[myInfo.Soldiers.Count];
            int i = 0;
            foreach (KeyValuePair<int, SoldierData> item in myInfo.Soldiers)
            {
                soldierList[i] = item.Key;
                i++;
            }
            soldierList = Configration.Sort(soldierList, Configration.SortType.ASC);
        }

        /// <summary>
        /// Replaces the 3D soldier model. Any existing SoldierMediator is removed before a new one
        /// is registered under the same name.
        /// </summary>
        private void showFBX(Configration.SoldierShowType showType)
        {
            if (Facade.HasMediator(SoldierMediator.MEDIATOR_NAME) == true)
            {
                Facade.RemoveMediator(SoldierMediator.MEDIATOR_NAME);
            }
            SoldierData sdata = myInfo.Soldiers[gamestatus.soldierId];//士兵数据
            int[] iId = new int[sdata.equipments.Length];
            // Turns the soldier's equipment slots into equipment config ids. Slots with a value of
            // 0 or less stay 0 in iId.
            for (int i = 0; i < iId.Length; i++)
            {
                if (sdata.equipments[i] > 0)
                {
                    Equipment eee = (Equipment)myInfo.Equipments[sdata.equipments[i]];
                    iId[i] = eee.configId;
                }
            }
            string iconPath = Configration.getConfig(sdata.job, iId, sdata.hero);
            Vector3 position = Vector3.zero;

            position = new Vector3(260, -150, -150);
            // The collider over the model area is created once and only moved and resized on later
            // calls, keeping its original z depth.
            if (this.fbxBoxCollider == null)
            {
                fbxBoxCollider = holyStoneView.AddBoxCollider(holyStoneView.gameObject, new Vector3(260, -70, -1), new Vector3(170, 230, holyStoneView.getBoxColliderZValue()));
            }
            else
            {
                fbxBoxCollider.center = new Vector3(260, -70, -1);
                fbxBoxCollider.size = new Vector3(170, 230, fbxBoxCollider.size.z);
            }
            // The new SoldierMediator draws the model under the view's GameObject at (260, -150,
            // -150), in equipment-menu display mode.
            soldierMediator = new SoldierMediator(holyStoneView.gameObject, iconPath, showType, sdata, position);
            Facade.RegisterMediator(soldierMediator);
    
            SendNotification("SHOW_SOLDIER_LOADING");

        }

        /// <summary>
        /// Removes the SoldierMediator along with this one, so the model doesn't outlive the
        /// screen.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            if (Facade.HasMediator(SoldierMediator.MEDIATOR_NAME) == true)
            {
                Facade.RemoveMediator(SoldierMediator.MEDIATOR_NAME);
            }
        }

        /// <summary>
        /// Redraws the job icon, experience bar, experience text, combat power and name label for
        /// the current soldier. The bar fill is exp / SoldierExp[level]; for example, 50 of 200
        /// gives 0.25.
        /// </summary>
        public void showSoldierMSG()
        {
            if (soldierMsg != null)
            {
                UnityEngine.Object.Destroy(soldierMsg);
            }
            soldierMsg = holyStoneView.AddSprite(soldierMenu, "soldierMSG", new Vector3(30, -105, 0), Vector3.one);
            holyStoneView.AddImage(soldierMsg, "jobicon", "soldierAtlas", "jobicon_" + myInfo.Soldiers[gamestatus.soldierId].job, new Vector3(-110, 170, 0), new Vector3(40, 40, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center);
            soldierexpui.fillAmount = myInfo.Soldiers[gamestatus.soldierId].exp / (float)Configration.SoldierExp[myInfo.Soldiers[gamestatus.soldierId].level];
            holyStoneView.AddLabel(soldierMsg, "soldierExp", string.Empty, myInfo.Soldiers[gamestatus.soldierId].exp + "/" + Configration.SoldierExp[myInfo.Soldiers[gamestatus.soldierId].level], Color.white, new Vector3(-25, -46, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
            holyStoneView.AddLabel(soldierMsg, "combatNum", string.Empty, Common.getLocaleString("cs_HolyStoneMediator_242_0") + Configration.getCombatNum(myInfo.Soldiers[gamestatus.soldierId]), Color.white, new Vector3(-25, -70, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);

            labsoldierName.text = myInfo.Soldiers[gamestatus.soldierId].name + "Lv." + myInfo.Soldiers[gamestatus.soldierId].level;
            labsoldierName.color = Configration.soldierNameColor[(int)myInfo.Soldiers[gamestatus.soldierId].starLV - 1];

        }
        /**
         *取得士兵圣石等级数据  设置圣石属性文本
         */
        public void processSoldier(byte[] data)
        {
            // Byte 0 of the packet is skipped. Byte 1 is the sub-message type, followed by a short
            // result code where 0 means success.
            dis.setBuffer(data);
            dis.setPosition(1);
            switch (dis.readByte())
            {
                case MSG_Define.MSG_SOLDIER_STONEINFO:
                    short code1 = dis.readShort();//如果是0认定是没有错误，如果不为0则有错误提示
              
                    if (code1 == 0)
                    {
                        // The reply holds four level bytes, one per stone, in index order 0 to 3.
                        for (int i = 0; i < 4; i++)
                        {
                            stoneLvel[i] = dis.readByte();
                        }
                    }
                    else
                    {
                        // On an error code, stoneLvel keeps its previous values, a tip dialog
                        // shows the code's text, and the labels and lists below are still rebuilt.
                        // If a tip dialog is already registered, it is removed and SHOW_TIPS is
                        // sent; otherwise the popup command opens one.
                        gamestatus.TipsType = 2;
                        gamestatus.dialogTips = Configration.getString(code1);
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME) == true)
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            Facade.SendNotification(DialogTipsMediator.SHOW_TIPS);
                        }
                        else
                        {
                            Facade.SendNotification(PopupMenuCommand.COMMAND_NAME, typeof(DialogTipsMediator));
                        }
                    }
                    // Bonus per stone: stone 0 gives 2 per level and stone 1 gives 1 per level.
                    // Stone 2 gives 28 plus 10% of 28 for each level above 1, cut to an int; level
                    // 3 gives 28 + 5.6 = 33. Stone 3 uses the same formula with a base of 10;
                    // level 3 gives 12. Level 0 shows 0.
                    if (stoneLvel[0] == 0)
                    {
                        labproperttyNum[0].text = property[0] + 0;
                    }
                    else
                    {
                        labproperttyNum[0].text = property[0] + 2 * stoneLvel[0];
                    }

                    if (stoneLvel[1] == 0)
                    {
                        labproperttyNum[1].text = property[1] + 0;
                    }
                    else
                    {
                        labproperttyNum[1].text = property[1] + 1 * stoneLvel[1];

                    }

                    if (stoneLvel[2] == 0)
                    {
                        labproperttyNum[2].text = property[2] + 0;

                    }
                    else
                    {

                        labproperttyNum[2].text = property[2] + (int)(28 + 28 * (stoneLvel[2] - 1) * 0.1);

                    }

                    if (stoneLvel[3] == 0)
                    {
                        labproperttyNum[3].text = property[3] + 0;
                    }
                    else
                    {
                        labproperttyNum[3].text = property[3] + (int)(10 + 10 * (stoneLvel[3] - 1) * 0.1);
                    }

                    showHolyStoneList();
                    showholystoneImgList();

                    break;
                case MSG_Define.MSG_SOLDIER_ADDSTONE:
                    // The add-stone reply does not name the stone. The level goes up at index
                    // `type`, which the last level-up click set, so this relies on that click
                    // having come before the reply.
                    short code = dis.readShort();
                    if (code != 0)
                    {
                        gamestatus.TipsType = 2;
                        gamestatus.dialogTips = Configration.getString(code);
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME) == true)
                        {

                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            Facade.SendNotification(DialogTipsMediator.SHOW_TIPS);
                        }
                        else
                        {
                            Facade.SendNotification(PopupMenuCommand.COMMAND_NAME, typeof(DialogTipsMediator));
                        }

                    }
                    else
                    {
                        // On success, logs an analytics event with the account name and player
                        // level before updating the display.
                        Dictionary<string, string> dictionary = new Dictionary<string, string>();
                        dictionary["游戏账号"] = gamestatus.Username;
                        dictionary["玩家等级"] = "" + myInfo.Level;
                        Umeng.Analytics.Event("addstatistical76", dictionary);

                        stoneLvel[type] = stoneLvel[type] + 1;
                        // Only the upgraded stone's label is recomputed, using the same per-stone
                        // formulas as the stone-info reply.
                        if (type == 0)
                        {
                            labproperttyNum[0].text = property[0] + 2 * stoneLvel[0];
                        }
                        else if (type == 1)
                        {
                            labproperttyNum[1].text = property[1] + 1 * stoneLvel[1];
                        }
                        else if (type == 2)
                        {
                            labproperttyNum[2].text = property[2] + (int)(28 + 28 * (stoneLvel[2] - 1) * 0.1);
                        }
                        else if (type == 3)
                        {
                            labproperttyNum[3].text = property[3] + (int)(10 + 10 * (stoneLvel[3] - 1) * 0.1);
                        }
                        showHolyStoneList();
                        showholystoneImgList();

                        // Shows the localised success tip, using the same remove-or-open dialog
                        // pattern as the error path.
                        gamestatus.TipsType = 2;
                        gamestatus.dialogTips =Common.getLocaleString("cs_SoldierMenuMediator_1778_0");
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME) == true)
                        {

                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            Facade.SendNotification(DialogTipsMediator.SHOW_TIPS);
                        }
                        else
                        {
                            Facade.SendNotification(PopupMenuCommand.COMMAND_NAME, typeof(DialogTipsMediator));
                        }

                        // Asks for the stone counts to be redrawn, as the upgrade changes the
                        // counts shown.
                        Facade.SendNotification(NotificationDefine.NOTIFICATION_MYINFO_CHANGED);
                    }

                    break;



            }

        }

        /// <summary>
        /// Routes notifications to their handlers. Soldier network messages go to processSoldier as
        /// raw bytes, info changes refresh the held-stone counts, and SHOW_SOLDIERHEAD switches to
        /// the soldier now stored in gamestatus.soldierId.
        /// </summary>
        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            string notiName = notification.Name;
            switch (notiName)
            {
                case "MSG_SOLDIER":
                    processSoldier(notification.Body as byte[]);
                    break;
                case NotificationDefine.NOTIFICATION_MYINFO_CHANGED:
                    for (int i = 0; i < 4; i++)
                    {
                        // Shows each held stone count as "X<count>", as in "X3".
                        labholystoneNum[i].text = "X" + myInfo.HolyStone[i];
                    }
                    break;
                case SHOW_SOLDIERHEAD:
                    // Recomputes the list position for a soldier chosen elsewhere, so left and
                    // right continue from it; then it redraws and asks for the new soldier's stone
                    // levels.
                    setsoldierID = System.Array.IndexOf(soldierList, gamestatus.soldierId);
                    showFBX(Configration.SoldierShowType.In_SoldierMenu_Equip);

                    showSelectSoilder();

                    showSoldierMSG();


                    //--发送消息请求获取圣石数据和条件，刚进入界面的时候进行数据请求,27号协议发送的士兵ID

                    Message msg = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_STONEINFO);
                    msg.writeInt(gamestatus.soldierId);
                    Facade.RetrieveProxy(SocketProxy.PROXY_NAME).Data = msg;
                    break;
                    
            }

        }
        /// <summary>
        /// Dragging across the model collider turns the soldier. Horizontal moves of 5 units or
        /// less in either direction are ignored.
        /// </summary>
        public override void OnDrag(GameObject sender, Vector2 delta)
        {
            base.OnDrag(sender, delta);
            if (sender.name.Equals("HolyStone"))
            {
                if (delta.x > 5 || delta.x < -5)
                {
                    if (delta.x > 0)
                    {
                        Facade.SendNotification("ROTATE_SOLDIER_RIGHT");
                    }
                    else if (delta.x < 0)
                    {
                        Facade.SendNotification("ROTATE_SOLDIER_LEFT");
                    }

                }
                delta = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            }
        }
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);

            // The split name is only used by the default branch, where the level-up button names
            // carry the stone index.
            string[] name = sender.name.Split('_');
            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);//每次点击的时候先清除tips
            switch (sender.name)
            {
                // A click on the model is passed on to the SoldierMediator.
                case "HolyStone":
                    SendNotification(SoldierMediator.SOLDIER_ON_CLICK);

                    break;
                // Closes the screen: logs analytics, removes the model, refreshes the status
                // panel's combat value if that panel is open, removes this mediator, and opens the
                // fight room unless it is already open.
                case "closeButton":
                    #region  ---------友盟数据统计内容---------

                    Dictionary<string, string> dictionary77 = new Dictionary<string, string>();
                    dictionary77["游戏账号"] = gamestatus.Username;
                    dictionary77["玩家等级"] = "" + myInfo.Level;
                    Umeng.Analytics.Event("addstatistical77", dictionary77);
                    #endregion
                    if (Facade.HasMediator(SoldierMediator.MEDIATOR_NAME) == true)
                    {
                        Facade.RemoveMediator(SoldierMediator.MEDIATOR_NAME);
                    }

                    if (Facade.HasMediator(MyStatusMediator.MEDIATOR_NAME) == true)
                    {
                        Facade.SendNotification(MyStatusMediator.SHOW_MYCOMBAT);
                    }

                    Facade.RemoveMediator(MEDIATOR_NAME);
                    if (!Facade.HasMediator(NewFightRoomMediator.MEDIATOR_NAME))
                    {
                       
                        Facade.SendNotification(PopupMenuCommand.COMMAND_NAME, typeof(NewFightRoomMediator));
                    }
                    break;
                // Logs analytics and opens the full soldier list as a popup in holy-stone mode,
                // with parameter 2.
                case "selectSolider":
                    /////-----------友盟数据统计

                    Dictionary<string, string> dictionary = new Dictionary<string, string>();
                    dictionary["游戏账号"] = gamestatus.Username;
                    dictionary["角色等级"] = "" + myInfo.Level;
                    dictionary["点击事件"] = "圣石界面点击头像次数";
                    Umeng.Analytics.Event("addstatistical15", dictionary);

                    gamestatus.ShowSoldierType = AllSoldierListMediator.SHOW_TYPE.HolyStoneSoldier;
                    OpenWindowParmVO vo = new OpenWindowParmVO();
                    vo.openMode = OpenWindowParmVO.OpenMode.Popup;
                    vo.WindowType = typeof(AllSoldierListMediator);
                    vo.Paramers = new object[] { (sbyte)2 };
                    SendNotification(PopupMenuCommand.COMMAND_NAME, vo);
                    break;
                case "leftbutton":
                    // Left stops at the first soldier and does not wrap, unlike right.
                    if (setsoldierID > 0)
                    {
                        #region  ---------友盟数据统计内容---------

                        Dictionary<string, string> dictionary75 = new Dictionary<string, string>();
                        dictionary75["游戏账号"] = gamestatus.Username;
                        dictionary75["玩家等级"] = "" + myInfo.Level;
                        Umeng.Analytics.Event("addstatistical75", dictionary75);
                        #endregion
                        // setsoldierID is the shown soldier's index in soldierList, not a soldier id.
                        setsoldierID--;
                        gamestatus.soldierId = soldierList[setsoldierID];
                        showFBX(Configration.SoldierShowType.In_SoldierMenu_Equip);

                        showSelectSoilder();

                        showSoldierMSG();

                        //--发送消息请求获取圣石数据和条件，刚进入界面的时候进行数据请求,27号协议发送的士兵ID

                        Message msgg = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_STONEINFO);
                        msgg.writeInt(gamestatus.soldierId);
                        Facade.RetrieveProxy(SocketProxy.PROXY_NAME).Data = msgg;
                    }
                    break;
                case "rightbutton":
                    #region  ---------友盟数据统计内容---------

                    Dictionary<string, string> dictionary761 = new Dictionary<string, string>();
                    dictionary761["游戏账号"] = gamestatus.Username;
                    dictionary761["玩家等级"] = "" + myInfo.Level;
                    Umeng.Analytics.Event("addstatistical75", dictionary761);
                    #endregion

                    // Right wraps from the last soldier back to index 0. For example, with three
                    // soldiers, index 2 goes to 0. It then redraws and requests stone info the
                    // same way left does.
                    setsoldierID++;
                    if (setsoldierID > soldierList.Length - 1)
                    {
                        setsoldierID = 0;
                        gamestatus.soldierId = soldierList[setsoldierID];
                    }
                    else
                    {
                        gamestatus.soldierId = soldierList[setsoldierID];
                    }

                    showFBX(Configration.SoldierShowType.In_SoldierMenu_Equip);

                    showSelectSoilder();

                    showSoldierMSG();
                    //--发送消息请求获取圣石数据和条件，刚进入界面的时候进行数据请求,27号协议发送的士兵ID

                    Message msgg1 = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_STONEINFO);
                    msgg1.writeInt(gamestatus.soldierId);
                    Facade.RetrieveProxy(SocketProxy.PROXY_NAME).Data = msgg1;
                    break;
                default:
                    // For a name like "levelupbut_1", Convert.ToByte("1") sets type to 1, and the
                    // request sends the soldier id followed by that byte.
                    if (name[0].Equals("levelupbut"))
                    {

                        type = Convert.ToByte(name[1]);//设置发送出去的类型
                        Message msg = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_ADDSTONE);
                        msg.writeInt(gamestatus.soldierId);
                        msg.writeByte(type);
                        //--发送圣石升级请求,26号协议发送的士兵ID和圣石的类型
                        Facade.RetrieveProxy(SocketProxy.PROXY_NAME).Data = msg;
                    }
                    break;
            }
        }
        /// <summary>
        /// Stone index of the latest level-up request, written in OnClick and read when the
        /// add-stone reply arrives in processSoldier.
        /// </summary>
        byte type;



    }
}
