/*
 * Runs the equipment upgrade dialog. It loads one owned item by its index, asks the server for
 * upgrade details and fills the dialog from the reply. Clicks toggle two optional boosts. The
 * upgrade button checks money and a cap tied to player level, then sends the request with a boost
 * code. Server replies arrive as hall messages, which processHall reads from a shared stream, and
 * equipment-change notifications rebuild the dialog. At newbie guide step 14 a pulsing ring and an
 * arrow mark the upgrade button; after a successful upgrade the guide moves to step 15 and only
 * the close button stays active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.valdaren.Spartacus.impl;
using UnityEngine;
using Assets.valdaren.framework.impl;
using PureMVC.Interfaces;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.ui;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.util;
namespace Assets.valdaren.Spartacus.View
{
    class IncreaseEquipmentMediator: ValdarenMediator
    {
        public const string MEDIATOR_NAME = "MEDIATOR_IncreaseEquipmentMediator";
        /// <summary>
        /// Shared reader: HandleNotification loads each hall message into it and processHall reads
        /// the fields in sequence, so the read order must match the reply layout exactly.
        /// </summary>
        private DataInputStream dis = new DataInputStream();
        /// <summary>
        /// Boost code sent with an upgrade: 0 none, 1 success-rate stone only, 2 level-keeping
        /// diamond only, 3 both. It is set on each upgrade click and read again by the analytics
        /// block when the result arrives.
        /// </summary>
        private byte useStone;//0 不使用特殊道具
        private UISprite imgIsKeepLvDiamondRate;//钻石防止降级 选择状态图
        private UISprite imgIsIncreaseSuccessRate;//幸运石提高成功率 选择状态图
        private IncreaseEquipmentView increaseEquipmentView ;//增加武器强化等级
        /// <summary>
        /// Used both as the index into myInfo.Equipments and as the value matched against
        /// Equipment.id in change notifications, so the two must agree.
        /// </summary>
        private int equipmentID;//在我的信息中的装备下标
        private GameStatusVO gamestatus;
        /// <summary>
        /// Base success rate in percent from the last info reply; the success-rate toggle shows it
        /// plus 10, capped at 100.
        /// </summary>
        private byte labSuccessRateNum=0;
        private GameObject ringg;//提示强化按钮的光圈
        /// <summary>
        /// Ring tween state: 0 means no ring is animating, 1 means the shrink-and-fade tween is
        /// running, 2 means the grow-back tween is running; OnObjectTweenOver flips between 1 and
        /// 2.
        /// </summary>
        private byte ringtype = 0;
        private FSpriteAnimation arrowFsa = null;//提示强化按钮的箭头
        
        private UISprite imgIncreaseSuccessRateBg;//幸运石提高成功率 背景
        private UISprite imgKeepLvDiamondBg;//钻石防止降级 背景
        private UIImageButton butIncrease;//确定强化按钮
        private UILabel labEquipmentName;//装备名称
        private UILabel labBeforeIncreaseLv;//强化前lv
        private UILabel labAfterIncreaseLv;//强化后lv
        private UILabel labNeedMoney;//强化所用的金钱
        private UILabel[] labValue;//装备属性名称
        private UILabel[] labValue_value_before;//装备属性值
        private UILabel[] labValue_value_after;//强化后的属性值
        private UISprite imgEquip;//装备icon
        /// <summary>
        /// Equipment level captured by the last initUI, sent with CHANGE_EQUIPUPMSG when the dialog
        /// closes outside the guide.
        /// </summary>
        public byte changEquipLV;
        private MyInfoVo myInfo;
        /// <summary>
        /// Builds a fresh GameObject carrying the view component; the index is kept for initUI, the
        /// upgrade request and change matching.
        /// </summary>
        public IncreaseEquipmentMediator(int id):base(MEDIATOR_NAME,new GameObject("increaseEquipmentView").AddComponent<IncreaseEquipmentView>(), false)
        {
            equipmentID=id;
        }
        public override void OnRegister()
        {
            base.OnRegister();
            // Proxies are looked up by string name; gamestatus and myInfo are used by every later
            // handler.
            gamestatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
        }
        /// <summary>
        /// 侦听MSG_HALL消息及装备变化通知
        /// </summary>
        /// <returns></returns>
        public override IList<string> ListNotificationInterests()
        {
            List<string> msgList = new List<string>();
            // This header name must match the "MSG_HALL" case in HandleNotification, or server
            // replies are never parsed.
            msgList.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_HALL]);
            msgList.Add("NOTIFICATION_EQUIPMENT_CHANGE");
            return msgList;
        }
        /// <summary>
        /// 组件加载完成后，响应该方法，初始化界面对象列表
        /// </summary>
        /// <param name="valdarenView">加载的组件</param>
        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            increaseEquipmentView = ViewComponent as IncreaseEquipmentView;
            imgIsIncreaseSuccessRate=valdarenView.getImage("imgIsIncreaseSuccessRate");
            imgIsKeepLvDiamondRate=valdarenView.getImage("imgIsKeepLvDiamondRate");
            imgIncreaseSuccessRateBg=valdarenView.getImage("imgIncreaseSuccessRateBg");
            imgKeepLvDiamondBg = valdarenView.getImage("imgKeepLvDiamondBg");
            butIncrease = valdarenView.getImageButton("butIncrease");
            // The two background sprites get 32x32 colliders so that clicks reach OnClick under
            // their object names and toggle the boosts.
            valdarenView.AddBoxCollider(imgIncreaseSuccessRateBg.gameObject, new Vector3(0, 0, 0), new Vector3(32, 32, 1));
            valdarenView.AddBoxCollider(imgKeepLvDiamondBg.gameObject, new Vector3(0, 0, 0), new Vector3(32, 32, 1));
            // initUI fetches the labels and sends the first info request; the info reply fills the
            // label arrays built there.
            initUI();
           
            // Guide step 14: the close button and both boost toggles stop taking clicks, leaving
            // the upgrade button, which a pulsing ring and an arrow mark.
            if (gamestatus.NewbieGuideStep == 14)//如果是新手引导
            {
                valdarenView.getImageButton("closeButton").GetComponent<BoxCollider>().enabled = false;
                imgIncreaseSuccessRateBg.GetComponent<BoxCollider>().enabled = false;
                imgKeepLvDiamondBg.GetComponent<BoxCollider>().enabled = false;
                // Any earlier ring or arrow is destroyed first so repeated calls do not stack
                // markers; zeroing ringtype keeps OnObjectTweenOver from restarting a tween.
                if (ringg != null)
                {
                    ringtype = 0;
                    UnityEngine.Object.Destroy(ringg);
                }
                if (arrowFsa != null)
                {
                    UnityEngine.Object.Destroy(arrowFsa.gameObject);
                }
                ringg = valdarenView.AddSprite(valdarenView.getPane("panIncrease").gameObject, "ringg", new Vector3(0, -155, -29), Vector3.one);
                valdarenView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                // Starts the ring in state 1, shrinking to 0.7 scale and alpha 150 over 0.8;
                // OnObjectTweenOver then alternates it with a grow-back tween.
                addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.7f, new Color32((byte)255, (byte)255, (byte)255, (byte)150));
                startTween(true);
                ringtype = 1;
                // The arrow is rotated 270 degrees and plays back and forth at 5 frames per second
                // next to the ring.
                arrowFsa = valdarenView.AddAnimation(valdarenView.getPane("panIncrease").gameObject, "arrowAnim", new Vector3(80, -170, -30), Vector3.one, "npcAtlas", "arrowgogo", true);
                arrowFsa.SetFps(5);
                arrowFsa.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));
                arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
            }

            
            
        }
        /// <summary>
        /// 处理返回的强化装备数据
        /// </summary>
        private void processHall()
        {
            // The first byte read selects the reply kind: 9 is an upgrade result,
            // MSG_HALL_INCREASEEQUIPMENT_INFO carries upgrade details, and any other kind leaves
            // the rest of the buffer unread.
            switch (dis.readByte())
            {
                case 9:
                    // Analytics only, reading nothing from the stream. When a boost was chosen and
                    // Gold exceeds 50, it logs a 50-unit spend event, a per-stone purchase for
                    // codes 1 and 2 (none for code 3) and a spending-user event.
                    if ( myInfo.Gold>50 && useStone != 0)
                    {
                        Dictionary<string, string> increaseEquiment = new Dictionary<string, string>();
                        //统计强化装备消费的钻石信息
                        increaseEquiment["每日消费金额"] = "50";
                        increaseEquiment["每日消费账号"] = gamestatus.Username;
                        Umeng.Analytics.Event("ConsumeMoney", increaseEquiment, 50);//统计每日消费金额，将各个系统中消费的钻石进行汇总统计

                        if (useStone == 1)//统计强化装备消费的钻石信息
                            Umeng.GA.Buy("5003", 1, 50);
                        else if (useStone == 2)
                            Umeng.GA.Buy("5004", 1, 50);


                        Dictionary<string, string> increaseEquiment2 = new Dictionary<string, string>();
                        increaseEquiment2["每日消费金额"] = "50";
                        increaseEquiment2["每日消费账号"] = gamestatus.Username;
                        Umeng.Analytics.Event("ConsumeUser", increaseEquiment2, 1);//统计每日消费账号，将属性钻石消费并且不同名的账号进行统计    
                    }
                    // A true flag means the upgrade succeeded; on failure a tip string follows in
                    // the buffer.
                    if (dis.readBool())//强化成功
                    {
                        // Newbie task 2 is reported as finished to the server only while its slot
                        // in NewbieTask is still 0.
                        if (gamestatus.NewbieTask[2] == 0)//锻炼装备
                        {
                            gamestatus.NewBieTaskIndex = 2;
                            Message msg = new Message(16, MSG_Define.MSG_TASK_CLIENTFINISH);
                            msg.writeByte(gamestatus.NewBieTaskIndex);
                            this.Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                        }
                        // Step 14 becomes 15, which is saved locally and sent to the server. The
                        // close button is then re-enabled and the boost and upgrade colliders
                        // disabled, so closing is the only action left, and OnClick's step-15
                        // branch handles it.
                        if (gamestatus.NewbieGuideStep == 14)
                        {
                            gamestatus.NewbieGuideStep++;//进入到第15步引导
                            gamestatus.saveUserProfile();
                            Message msg = new Message(MSG_Define.MSGSORT_LOGIN,  MSG_Define.MSG_LOGIN_NEWBIESTATUS);
                            msg.writeByte(gamestatus.NewbieGuideStep);
                            this.Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                            increaseEquipmentView.getImageButton("closeButton").GetComponent<BoxCollider>().enabled = true;
                            imgIncreaseSuccessRateBg.GetComponent<BoxCollider>().enabled = false;
                            imgKeepLvDiamondBg.GetComponent<BoxCollider>().enabled = false;
                            butIncrease.GetComponent<BoxCollider>().enabled = false;
                            // The old ring and arrow are replaced by new ones at another position,
                            // running the same pulse cycle.
                            if (ringg != null)
                            {
                                ringtype = 0;
                                UnityEngine.Object.Destroy(ringg);
                            }
                            if (arrowFsa != null)
                            {
                                UnityEngine.Object.Destroy(arrowFsa.gameObject);
                            }
                            ringg = increaseEquipmentView.AddSprite(increaseEquipmentView.getPane("panIncrease").gameObject, "ringg", new Vector3(180, 195, -29), Vector3.one);
                            increaseEquipmentView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                            addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.7f, new Color32((byte)255, (byte)255, (byte)255, (byte)150));
                            startTween(true);
                            ringtype = 1;
                            arrowFsa = increaseEquipmentView.AddAnimation(increaseEquipmentView.getPane("panIncrease").gameObject, "arrowAnim", new Vector3(250, 170, -30), Vector3.one, "npcAtlas", "arrowgogo", true);
                            arrowFsa.SetFps(5);
                            arrowFsa.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));
                            arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;

                        }
                    }
                    else
                    {
                        // Shows the server tip. If a tips dialog already exists, it is removed and
                        // SHOW_TIPS is sent; otherwise the popup command creates one. The same
                        // pattern repeats in the info reply and in OnClick.
                        gamestatus.TipsType = 2;
                        gamestatus.dialogTips = this.dis.readString();
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification(DialogTipsMediator.SHOW_TIPS);
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    // Runs after both success and failure, closing the loading indicator shown
                    // when the upgrade request went out.
                    SendNotification(LoadingMediator.HIDE_LOADING);
                    
                    break;
                case MSG_Define.MSG_HALL_INCREASEEQUIPMENT_INFO://获取强化信息
                    // A zero first byte means the server sent a message instead of details; any
                    // other value is shown in the after-upgrade level label.
                    int errorCode = dis.readByte();
                    if (errorCode == 0)
                    {
                        // This byte is consumed so that the following string read starts at the
                        // tip text.
                        byte messagelen = dis.readByte();
                        gamestatus.TipsType = 2;
                        gamestatus.dialogTips = this.dis.readString();
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification(DialogTipsMediator.SHOW_TIPS);
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    else
                    {
                        labAfterIncreaseLv.text = Common.getLocaleString("cs_IncreaseEquipmentMediator_66_0") + errorCode;
                        // Detail layout after the first byte: success-rate byte, gold-cost int,
                        // row-count byte, then per row a type byte, a color byte, a before short
                        // and an after short.
                        labSuccessRateNum = dis.readByte();
                        increaseEquipmentView.getLabel("labSuccessRate").text = Common.getLocaleString("cs_IncreaseEquipmentMediator_67_0") + labSuccessRateNum + "%";
                        increaseEquipmentView.getLabel("labNeedGoldNum").text = dis.readInt().ToString();
                        int numb = dis.readByte();
                        // All six row slots are walked: the first numb are filled and shown and
                        // the rest hidden. For example, numb 2 fills rows 0 and 1 and hides rows 2
                        // to 5. Entries beyond six are not read.
                        for (int i = 0; i < 6; i++)
                        {
                            if (i < numb)
                            {
                                byte type = dis.readByte();
                                byte color = dis.readByte();
                                short beforeValue = dis.readShort();
                                short afterValue = dis.readShort();
                                labValue[i].gameObject.SetActive(true);
                                labValue_value_before[i].gameObject.SetActive(true);
                                labValue_value_after[i].gameObject.SetActive(true);

                                // The type byte indexes the property name table and the color byte
                                // indexes a color prefix; the trailing "[-]" closes that color in
                                // NGUI label markup.
                                string labname = Configration.equipmentprotpery[type];
                                // Placeholder handling differs by build: the English build
                                // replaces "{s}" with a space, while other builds replace every
                                // "s".
                                if (Configration.isEngVerBuilding)
                                {
                                    labname = labname.Replace("{s}", " ");
                                }
                                else
                                {
                                    labname = labname.Replace("s", " ");
                                }
                                
                               
                             
                                string colorStr = Configration.equippropertyColor[color];
                                labValue[i].text = colorStr + labname + "[-]";
                                labValue_value_before[i].text = beforeValue.ToString();
                                labValue_value_after[i].text = afterValue.ToString();
                            }
                            else
                            {
                                labValue[i].gameObject.SetActive(false);
                                labValue_value_before[i].gameObject.SetActive(false);
                                labValue_value_after[i].gameObject.SetActive(false);
                            }
                        }

                      
                    }
                    break;

            }
           
        }
        /// <summary>
        /// 响应MSG_HALL消息及装备变化通知
        /// </summary>
        /// <param name="notification"></param>
        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                case "MSG_HALL":
                    // The body is a byte array; starting at position 1 skips its first byte, so
                    // processHall's first read is the reply kind.
                    this.dis.setBuffer((byte[])(notification.Body as byte[]));
                    this.dis.setPosition(1);
                    this.processHall();
                    break;
                case "NOTIFICATION_EQUIPMENT_CHANGE":
                    // Only a change to the item shown here rebuilds the dialog, and the rebuild
                    // also requests upgrade details again.
                    if (this.equipmentID == (notification.Body as Equipment).id)
                    {
                        this.initUI();
                    }
                    break;
            }
        }
        /// <summary>
        /// 初始化页面数据
        /// </summary>
        private void initUI()
        {
            // Every label is fetched again on each call, so the method works both during view
            // setup and after an equipment change.
            labEquipmentName = increaseEquipmentView.getLabel("labEquipName");
            labBeforeIncreaseLv = increaseEquipmentView.getLabel("labBeforeIncreaseLv");
            labAfterIncreaseLv = increaseEquipmentView.getLabel("labafterIncreaseLv");
            imgEquip = increaseEquipmentView.getImage("imgEquipment");
            labNeedMoney = increaseEquipmentView.getLabel("labNeedMoney");
            labValue = new UILabel[6];
            labValue_value_after = new UILabel[6];
            labValue_value_before = new UILabel[6];
            for (int i = 0; i < 6; i++)
            {
                labValue[i] = increaseEquipmentView.getLabel("labValue_" + i);
                labValue_value_before[i] = increaseEquipmentView.getLabel("labValue_" + i + "_value_before");
                labValue_value_after[i] = increaseEquipmentView.getLabel("labValue_" + i + "_value_after");
            }
            Equipment vo = myInfo.Equipments[equipmentID];//获取玩家背包的对应装备

            // The atlas is chosen by item type: 0-5 equipment, 6-7 material, 8-11 and 14-20 mall;
            // any other type keeps the atlas already on the sprite.
            switch (vo.type)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5: imgEquip.atlas = ResourceCache.Instance.GetResource("equipAtlas") as UIAtlas;
                    break;
                case 6:
                case 7: imgEquip.atlas = ResourceCache.Instance.GetResource("materialAtlas") as UIAtlas;
                    break;
                case 8:
                case 9:
                case 10:
                case 11:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20: imgEquip.atlas = ResourceCache.Instance.GetResource("mallAtlas") as UIAtlas;
                    break;
            }
            imgEquip.spriteName = "equip_" + Configration.getEquipmentIcon(vo.configId);
            imgEquip.MakePixelPerfect();
            // property_lv indexes a name-color prefix. The before and after labels show the
            // current level and level + 1, for example 5 and 6.
            labEquipmentName.text = Configration.equipnameColor[vo.property_lv] + vo.name + "[-]";
            changEquipLV = vo.equiplv;
            labBeforeIncreaseLv.text = Common.getLocaleString("cs_IncreaseEquipmentMediator_66_0") + vo.equiplv;
            labAfterIncreaseLv.text = Common.getLocaleString("cs_IncreaseEquipmentMediator_66_0") + (vo.equiplv + 1);

            //给服务器发消息请求获取强化信息
            Message msg = new Message(MSG_Define.MSG_HALL, MSG_Define.MSG_HALL_INCREASEEQUIPMENT_INFO);
            // The reply arrives later as a hall message and is parsed by processHall's info
            // branch.
            msg.writeInt(equipmentID);
            this.Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;

        }
        public override void OnObjectTweenOver(GameObject obj)
        {
            base.OnObjectTweenOver(obj);
            // Each finished ring tween starts the opposite one. State 1 grows back to full scale
            // and alpha 255, and state 2 shrinks again to 0.7 and alpha 150. The pulse continues
            // until ringtype is zeroed or the ring is destroyed.
            switch (obj.name)
            {
                case "ringg":
                    if (ringg != null)
                    {
                        if (ringtype == 1)
                        {
                            addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one, new Color32((byte)255, (byte)255, (byte)255, (byte)255));
                            startTween(true);
                            ringtype = 2;
                        }
                        else if (ringtype == 2)
                        {
                            addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.7f, new Color32((byte)255, (byte)255, (byte)255, (byte)150));
                            startTween(true);
                            ringtype = 1;
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// 按钮点击逻辑处理
        /// </summary>
        /// <param name="sender"></param>
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            switch (sender.name)
            {
                case "imgIncreaseSuccessRateBg":
                    // The check sprite's active flag is the selection state that the upgrade
                    // button reads later. Turned on, the label shows the base rate plus 10 capped
                    // at 100 (95 shows 100, 60 shows 70); turned off, it shows the base rate
                    // again.
                    if (imgIsIncreaseSuccessRate.gameObject.active)
                    {
                        increaseEquipmentView.getLabel("labSuccessRate").text = Common.getLocaleString("cs_IncreaseEquipmentMediator_67_0") + labSuccessRateNum + "%";
                        imgIsIncreaseSuccessRate.gameObject.SetActive(false);
                    }
                    else
                    {
                        if (labSuccessRateNum + 10 > 100)
                        {
                            increaseEquipmentView.getLabel("labSuccessRate").text = Common.getLocaleString("cs_IncreaseEquipmentMediator_67_0") + 100 + "%";
                            imgIsIncreaseSuccessRate.gameObject.SetActive(true);
                        }
                        else
                        {
                            increaseEquipmentView.getLabel("labSuccessRate").text = Common.getLocaleString("cs_IncreaseEquipmentMediator_67_0") + (labSuccessRateNum + 10) + "%";
                            imgIsIncreaseSuccessRate.gameObject.SetActive(true);
                        }
                    }
                    break;
                case "imgKeepLvDiamondBg":
                    // Toggles the level-keeping diamond; the check sprite's active flag is the
                    // only record of the choice.
                    if (imgIsKeepLvDiamondRate.gameObject.active)
                    {
                        imgIsKeepLvDiamondRate.gameObject.SetActive(false);
                    }
                    else
                    {
                        imgIsKeepLvDiamondRate.gameObject.SetActive(true);
                    }
                    break;
                case "closeButton":
                    // At guide step 15, closing also removes the soldier menu and returns to the
                    // guide. Otherwise it closes the bag, removes this mediator and reports the
                    // last loaded equipment level.
                    if (gamestatus.NewbieGuideStep == 15)//如果是新手引导
                    {
                        Facade.RemoveMediator(IncreaseEquipmentMediator.MEDIATOR_NAME);
                        Facade.RemoveMediator(SoldierMenuMediator.MEDIATOR_NAME);
                        SendNotification(NotificationDefine.NOTIFICATION_GUIDE_RETURN);
                    }
                    else
                    {
                        SendNotification("CLOSEBAG");
                        Facade.RemoveMediator(IncreaseEquipmentMediator.MEDIATOR_NAME);

                        SendNotification("CHANGE_EQUIPUPMSG", changEquipLV);
                    }
                    break;
                case "butIncrease":
                    // The cost label holds the int from the info reply; if it exceeds the player's
                    // Money, a get-money popup opens instead of an upgrade.
                    if (int.Parse(increaseEquipmentView.getLabel("labNeedGoldNum").text) > myInfo.Money)
                    {
                        SendNotification("CMD_PopupMenuCommand", typeof(GetMoneyMediator));
                    }
                    else
                    {
                        // Maps the two check states to the boost code sent with the request.
                        if (imgIsIncreaseSuccessRate.gameObject.active && imgIsKeepLvDiamondRate.gameObject.active)
                        {
                            useStone = 3;
                        }
                        else if (imgIsIncreaseSuccessRate.gameObject.active && !imgIsKeepLvDiamondRate.gameObject.active)
                        {
                            useStone = 1;
                        }
                        else if (!imgIsIncreaseSuccessRate.gameObject.active && imgIsKeepLvDiamondRate.gameObject.active)
                        {
                            useStone = 2;
                        }
                        else if (!imgIsIncreaseSuccessRate.gameObject.active && !imgIsKeepLvDiamondRate.gameObject.active)
                        {
                            useStone = 0;
                        }

                         //获取可强化的上限数值
                        int m = 0;
                        Equipment vo = myInfo.Equipments[equipmentID];
                        if (myInfo.Level <= 10)
                        {
                            m = 0;
                        }
                        else if (myInfo.Level <= 20)
                        {
                            m = 1;
                        }
                        else if (myInfo.Level <= 30)
                        {
                            m = 2;
                        }
                        else
                        {
                            m = 3;
                        }
                        // Level 16 is checked first and gets its own top-level tip, so it never
                        // reaches the cap check; with m 3 the cap is also 16.
                        if (vo.equiplv == 16)
                        {
                            gamestatus.TipsType = 2;
                            gamestatus.dialogTips = Common.getLocaleString("cs_IncreaseEquipmentMediator_422_0");
                            if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                            {
                                Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                                SendNotification(DialogTipsMediator.SHOW_TIPS);
                            }
                            else
                            {
                                SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                            }
                        }
                        else if (vo.equiplv < (m +1)* 4)
                        {
                            // Sends the index and the boost code, then shows loading until the
                            // case 9 reply hides it.
                            Message msg = new Message(MSG_Define.MSG_HALL, MSG_Define.MSG_HALL_INCREASEEQUIPMENT);
                            msg.writeInt(equipmentID);
                            msg.writeByte(useStone);
                            this.Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                            SendNotification(LoadingMediator.SHOW_LOADING);
                        }
                        else
                        {
                            gamestatus.TipsType = 2;
                            // The tip places 10*(1+m) between two locale strings, for example 20
                            // when m is 1.
                            gamestatus.dialogTips = Common.getLocaleString("cs_IncreaseEquipmentMediator_357_0") + (10*(1+m)) +Common.getLocaleString("cs_IncreaseEquipmentMediator_357_1");
                            if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                            {
                                Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                                SendNotification(DialogTipsMediator.SHOW_TIPS);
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
