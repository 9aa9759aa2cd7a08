/*
 * Runs the hero recruit screen. It takes player data and game status from proxies when registered,
 * builds the widgets of its ChurchView once the view is ready, and loads three diamond effects and
 * three base effects, one pair per recruit tier. Button clicks become shop or soldier messages
 * handed to the socket proxy. Byte replies come back as notifications and are decoded by
 * processShop and processSoldier, which then start tweens on the chosen effect pair. When those
 * tweens end, OnObjectTweenOver shows either one hero through a SoldierMediator or a grid of ten
 * hero cards. The shared fields recruitType, magicType and isDiamondInitCompleted link these
 * stages, and guide steps 17 and 18 lock buttons and add ring and arrow hints.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.framework.interfaces;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.IO;
using Assets.valdaren.Spartacus.Controller;
using System.Xml;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.ui;

namespace Assets.valdaren.Spartacus.View
{
    /// <summary>
    /// Mediator for the recruit screen. It reaches its widgets only through churchView after
    /// OnInitializeViewCompleted, and it talks to the server only by assigning Message objects to
    /// the socket proxy's Data.
    /// </summary>
    class ChurchMediator : ValdarenMediator
    {
        /// <summary>
        /// Notification names. Every constant except MEDIATOR_NAME is listed in
        /// ListNotificationInterests, and several are also sent by this class to itself, such as
        /// REMOVE_ALLBUTTONBOXCOLLODER just before a recruit request.
        /// </summary>
        public const string MEDIATOR_NAME = "MEDIATOR_ChurchMediator";
        public const string SHOW_SOLDIER_DETAILS = "SHOW_SOLDIER_DETAILS";
        public const string ADD_LIGHTS_IN_CHURCHMediator = "ADD_LIGHTS_IN_CHURCHMediator";
        public const string REMOVE_LIGHTS_IN_CHURCHMediator = "REMOVE_LIGHTS_IN_CHURCHMediator";
        public const string ADD_ALLBUTTONBOXCOLLODER = "ADD_ALLBUTTONBOXCOLLODER";
        public const string REMOVE_ALLBUTTONBOXCOLLODER = "REMOVE_ALLBUTTONBOXCOLLODER";
        public const string SHOW_DIAMONDHOLDER = "SHOW_DIAMONDHOLDER";
        public const string SHOW_TENSOLDIER = "SHOW_TENSOLDIER";
        public const string REPLAYMEDIATOR = "REPLAYMEDIATOR";

        /// <summary>
        /// Read from the game status proxy in OnRegister, which runs before
        /// OnInitializeViewCompleted. Music, guide steps, refresh times and the ChurchValue icons
        /// all depend on it.
        /// </summary>
        GameStatusVO gameStatus;

        /// <summary>
        /// 酒馆视图组件
        /// </summary>
        ChurchView churchView;
        /// <summary>
        /// 三个钻石特效列表
        /// </summary>
        GameObject[] effectDiamondGOs;
        /// <summary>
        /// 弹出底框特效列表
        /// </summary>
        GameObject[] effectBottomGOs;
        /// <summary>
        /// Appear effect created by initBoostEffect or initTenEffect. Each coroutine destroys the
        /// effect again at its end, so it only lives for about two seconds.
        /// </summary>
        GameObject boostAppearEffectGO;
        /// <summary>
        /// Gate for OnClick: while false, every click is ignored. initDiamond and activeMenu set it
        /// to true. Confirming a recruit and sending a dedication set it to false.
        /// </summary>
        bool isDiamondInitCompleted = false;
        UIPanel panChurch;
        UIPanel panRecruit;
        UIPanel panMisc;
        UIPanel panSoldierDetails;
        GameObject diamondHolderGO;

        /// <summary>
        /// 招人按钮
        /// </summary>
        UIImageButton[] recruitButtons;
        /// <summary>
        /// Recruit tier, 0, 1 or 2. It indexes effectDiamondGOs and effectBottomGOs and is written
        /// as the byte of the call request. The ten-recruit path also uses 1, so it shares the
        /// middle effect pair.
        /// </summary>
        int recruitType;
        UILabel labGold;

        //武将技能面板
        UILabel valueLabel;
        UILabel tweenLabel;
        UIImageButton closeButton;
        UIImageButton enterTenButton;
        UISprite skillbox;
        UISprite skillicon;

        UILabel skillinfo;
        UILabel skillname;

        UILabel labinfo;
        float[] rateValue = new float[]{0.04f,0.07f,0.105f,0.156f,0.22f,0.303f,0.409f,0.523f,0.635f,0.755f,0.88f,1f};
        /// <summary>
        /// Indexed by myInfo.Vip when labinfo0 is built, so its eleven entries cover VIP levels 0
        /// to 10.
        /// </summary>
        int[] labinfocount = new int[] { 5,6,6,7,7,8,8,9,9,9,9};
        /// <summary>
        /// NGUI color tags indexed by star level minus one, covering stars 1 to 5. Every use closes
        /// the tag with "[-]".
        /// </summary>
        string[] starLevelColor = new string[] { "[ffffff]", "[38e81b]", "[00a2ff]", "[ee00fd]", "[f6330d]" };
        //天赋
        string[] talentLevelColor = new string[] { "[ffffff]", "[ffff00]", "[ff0000]" };

        /// <summary>
        /// Container of the four ChurchValue icons under panRecruit. It is built in
        /// OnInitializeViewCompleted and destroyed and rebuilt after each single recruit that is
        /// not in guide step 17.
        /// </summary>
        GameObject panchurchvalue;

        /// <summary>
        /// Countdown for the normal recruit, started from gameStatus.ChurchRefreshTime0. Setting
        /// Pattern to an empty string hides the countdown text. activeMenu reloads its seconds.
        /// </summary>
        UITimerLabel _timerLab;
        UILabel labnum396;
        UISprite equip321;
        /// <summary>
        /// When true, the next successful single recruit skips the Umeng spend events and resets
        /// the flag. It is set whenever the player holds equipment id 398.
        /// </summary>
        bool isOneQuality = false;
        bool isTenQuality = false;

        /// <summary>
        /// 雇佣新兵特效
        /// </summary>
        byte soldierTweenType = 0;
        /// <summary>
        /// One reader is reused for every reply. Each handler calls setBuffer and then
        /// setPosition(1) before reading, so byte 0 of the payload is skipped and byte 1 is read as
        /// the subtype.
        /// </summary>
        DataInputStream dis = new DataInputStream();

        UIImageButton normalRecruitButton;          //普通招人按钮
        /// <summary>
        /// Assigned only in NewGame for guide step 17. changeGuideStep and the step 18 branch of
        /// HandleNotification then use these cached buttons.
        /// </summary>
        UIImageButton soldierDedicationButton;      //奉献英灵按钮
        UIImageButton expertRecruitButton;          //专家招人按钮
        UIImageButton advancedRecruitButton;        //高级召人按钮
        /// <summary>
        /// Guide arrow near the button the player should press. Clicking a recruit button destroys
        /// its GameObject, and onRecruit reads this field to tell whether a guide is running.
        /// </summary>
        FSpriteAnimation arrowFsa;                    //箭头指示动画
        GameObject ringg;//外围的动态白色边框
        /// <summary>
        /// State of the ring pulse. 0 means the ring was destroyed. 1 means it is shrinking to
        /// scale 0.6 at alpha 150. 2 means it is growing back to full scale and alpha.
        /// OnObjectTweenOver switches between 1 and 2 at the end of each tween.
        /// </summary>
        byte ringtype;//动态白色边框


        /// <summary>
        /// Directional lights for the 3D hero model. addLights creates them only when missing, and
        /// removeLights destroys them and sets the fields to null so they can be created again.
        /// </summary>
        GameObject light2Down;                      //灯
        GameObject light2Up;                        //灯

        private MyInfoVo myInfo;                    //我的信息
        /// <summary>
        /// The most recently recruited soldier, filled from the call reply in processShop.
        /// showSoldierDetails reads it, and the dedication request reads its sid, stars and level.
        /// </summary>
        private SoldierData sdata;                  //士兵数据信息
        private SoldierMediator soldierMediator;    //士兵Mediator实例
        /// <summary>
        /// 0 for an advanced single recruit and 1 for a ten recruit. When the MagicCP1 tween ends,
        /// this value decides which follow-up coroutine runs.
        /// </summary>
        byte magicType;                             //魔法类型，十英灵或英灵



        /// <summary>
        /// The recruit button the player last clicked. OnClick disables its collider, and a failure
        /// reply enables it again.
        /// </summary>
        GameObject tempRectuitg;//临时存储将要召唤的英灵的按钮，判断其是否回可用







        /// <summary>
        /// sid of the last recruited soldier. A successful dedication removes this entry from
        /// myInfo.Soldiers, and the close button sets it back to 0.
        /// </summary>
        int waitingForEmploySoldierId = 0;//返回那些只请求一个槽位的英雄信息时，存储当前得语的英雄信息的数据
        /// <summary>
        /// Set to true when the dedication dialog opens and to false when a recruit starts.
        /// REPLAYMEDIATOR only resets the menu while it is true.
        /// </summary>
        bool isdel;

        int[] skillValue = new int[] { 1, 4, 7, 10 };
        /// <summary>
        /// Hero config ids for the ten-recruit result. processShop overwrites all ten from the
        /// reply before SHOW_TENSOLDIER uses them as indexes into the Configration hero tables.
        /// </summary>
        short[] tenSoldier = new short[] { 84, 82, 27, 35, 82, 15, 27, 37, 118, 22 };
        short[] tenSoldierFace = new short[10];
        short[] tenSoldierName = new short[10];
        /// <summary>
        /// The ten hero cards. SHOW_TENSOLDIER builds them and activeMenu destroys them.
        /// </summary>
        GameObject[] tenSoldierg = new GameObject[10];

        /// <summary>
        /// Creates a fresh GameObject named "ChurchView" to hold the view. OnClick and OnDrag
        /// compare sender names against that name to detect input on the view root.
        /// </summary>
        public ChurchMediator()
            : base(MEDIATOR_NAME, new GameObject("ChurchView").AddComponent<ChurchView>(), false)
        {
        }


        /// <summary>
        /// Follow-up to the ten-recruit tween. It loads the appear effect, plays it for 2 s,
        /// destroys the chosen effect pair and the appear effect, waits 0.5 s and then raises
        /// SHOW_TENSOLDIER. If the download fails, the coroutine stops early and the cards are
        /// never shown.
        /// </summary>
        IEnumerator initTenEffect()
        {
            string url = "effects/YLappear.unity3d";
            WWW www;
            // A cached WWW is reused, so the bundle is downloaded at most once. Only downloads
            // without an error are added to the cache.
            if (ResourceCache.Instance.HasResource(url))
            {
                www = ResourceCache.Instance.GetResource(url) as WWW;
            }
            else
            {
                www = new WWW(Configration.getUrl(url));
                yield return www;
                if (!string.IsNullOrEmpty(www.error)) yield break;
                ResourceCache.Instance.AddResource(url, www);
            }
            boostAppearEffectGO = (GameObject)UnityEngine.Object.Instantiate(www.assetBundle.mainAsset);

            Common.setLayer(boostAppearEffectGO, Configration.Layer_GUI);
            // The local rotation, scale and position below are set after parenting, so they are
            // relative to diamondHolderGO.
            Unity_Ex.GameObjectToParent(boostAppearEffectGO, diamondHolderGO);
            boostAppearEffectGO.transform.localRotation = Quaternion.Euler(new Vector3(8f, 180f, 6f));
            boostAppearEffectGO.transform.localScale = new Vector3(240f, 240f, 240f);
            boostAppearEffectGO.transform.localPosition = new Vector3(-11.07634f, 149.4073f, -900);
            boostAppearEffectGO.name = "boostAppearEffectGO";
            // Called again after each new child is parented under diamondHolderGO, so the render
            // queue setting also covers the new effect.
            NGUIFix26To35.SetRenderQueueByPanel(diamondHolderGO);
            yield return new WaitForSeconds(2f);
            // recruitType must still hold the tier of the current request here. The other two
            // pairs were already destroyed by removeUnusedGameObject.
            effectDiamondGOs[recruitType].SetActive(false);
            UnityEngine.Object.Destroy(effectDiamondGOs[recruitType]);
            UnityEngine.Object.Destroy(effectBottomGOs[recruitType]);

            boostAppearEffectGO.SetActive(false);
            MonoBehaviour.Destroy(boostAppearEffectGO);
            yield return new WaitForSeconds(0.5f);

            // This mediator handles SHOW_TENSOLDIER itself and builds the ten cards.
            SendNotification(SHOW_TENSOLDIER);
        }

        /// <summary>
        /// Follow-up to a single-recruit tween. It matches initTenEffect except that it sends
        /// ON_ChurchMediator_BOOST_EFFECT_OVER right after destroying the chosen effect pair,
        /// before the appear effect is removed. This mediator does not listen for that
        /// notification, and it sends nothing after the final wait.
        /// </summary>
        IEnumerator initBoostEffect()
        {
            string url = "effects/YLappear.unity3d";
            WWW www;
            if (ResourceCache.Instance.HasResource(url))
            {
                www = ResourceCache.Instance.GetResource(url) as WWW;
            }
            else
            {
                www = new WWW(Configration.getUrl(url));
                yield return www;
                if (!string.IsNullOrEmpty(www.error)) yield break;
                ResourceCache.Instance.AddResource(url, www);
            }
            boostAppearEffectGO = (GameObject)UnityEngine.Object.Instantiate(www.assetBundle.mainAsset);

            Common.setLayer(boostAppearEffectGO, Configration.Layer_GUI);
            Unity_Ex.GameObjectToParent(boostAppearEffectGO, diamondHolderGO);
            boostAppearEffectGO.transform.localRotation = Quaternion.Euler(new Vector3(8f, 180f, 6f));
            boostAppearEffectGO.transform.localScale = new Vector3(240f, 240f, 240f);
            boostAppearEffectGO.transform.localPosition = new Vector3(-11.07634f, 149.4073f, -900);
            boostAppearEffectGO.name = "boostAppearEffectGO";
            NGUIFix26To35.SetRenderQueueByPanel(diamondHolderGO);
            yield return new WaitForSeconds(2f);
            effectDiamondGOs[recruitType].SetActive(false);
            UnityEngine.Object.Destroy(effectDiamondGOs[recruitType]);
            UnityEngine.Object.Destroy(effectBottomGOs[recruitType]);
            SendNotification("ON_ChurchMediator_BOOST_EFFECT_OVER");

            boostAppearEffectGO.SetActive(false);
            MonoBehaviour.Destroy(boostAppearEffectGO);
            yield return new WaitForSeconds(0.5f);
        }

        /// <summary>
        /// 加载三个钻石特效和底框特效
        /// </summary>
        IEnumerator initEffect()
        {
            // First loads the three diamond bundles and then the three base bundles, reading the
            // cache first each time. For i = 2 the names are "effects/MagicCP2.unity3d" and
            // "effects/MagicCP2_2.unity3d". Both arrays must already be allocated with length 3.
            // Any download error stops the coroutine before initDiamond, so clicks stay blocked.
            for (int i = 0; i < effectDiamondGOs.Length; i++)
            {
                string resName = "effects/MagicCP" + i + ".unity3d";
                WWW www;
                if (ResourceCache.Instance.HasResource(resName))
                {
                    www = ResourceCache.Instance.GetResource(resName) as WWW;
                }
                else
                {
                    www = new WWW(Configration.getUrl(resName));
                    yield return www;
                    if (!string.IsNullOrEmpty(www.error)) yield break;
                    ResourceCache.Instance.AddResource(resName, www);
                }
                effectDiamondGOs[i] = (GameObject)UnityEngine.Object.Instantiate(www.assetBundle.mainAsset);

                Common.setLayer(effectDiamondGOs[i], Configration.Layer_GUI);
                // Created inactive. initDiamond parents and positions them.
                effectDiamondGOs[i].SetActive(false);
            }
            for (int i = 0; i < effectBottomGOs.Length; i++)
            {
                string resName = "effects/MagicCP" + i + "_" + i + ".unity3d";
                WWW www;
                if (ResourceCache.Instance.HasResource(resName))
                {
                    www = ResourceCache.Instance.GetResource(resName) as WWW;
                }
                else
                {
                    www = new WWW(Configration.getUrl(resName));
                    yield return www;
                    if (!string.IsNullOrEmpty(www.error)) yield break;
                    ResourceCache.Instance.AddResource(resName, www);
                }
                effectBottomGOs[i] = (GameObject)UnityEngine.Object.Instantiate(www.assetBundle.mainAsset);
                Common.setLayer(effectBottomGOs[i], Configration.Layer_GUI);
                effectBottomGOs[i].SetActive(false);
            }
            // Runs only after all six instances exist, because initDiamond touches every slot of
            // both arrays.
            initDiamond();
        }

        /// <summary>
        /// 获取消息通知列表
        /// </summary>
        /// <returns></returns>
        public override IList<string> ListNotificationInterests()
        {
            // A new list is built on each call. The two MSG_Define header entries subscribe to
            // server replies, whose byte bodies are decoded by processSoldier and processShop.
            IList<string> list = new List<string>();
            list.Add(SHOW_SOLDIER_DETAILS);
            list.Add("NOTIFICATION_MYINFO_CHANGED");
            list.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_SOLDIER]);
            list.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_SHOP]);
            list.Add("NOTIFICATION_GUIDE_CHANGED");
            list.Add(ADD_LIGHTS_IN_CHURCHMediator);
            list.Add(REMOVE_LIGHTS_IN_CHURCHMediator);
            list.Add(ADD_ALLBUTTONBOXCOLLODER);
            list.Add(REMOVE_ALLBUTTONBOXCOLLODER);
            list.Add(SHOW_DIAMONDHOLDER);
            list.Add(REPLAYMEDIATOR);
            list.Add(SHOW_TENSOLDIER);
            return list;
        }

        /// <summary>
        /// 当前帧所有view组件初始化完成后，会在下一帧调用这个方法
        /// </summary>
        /// <param name="view"></param>
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            // churchView has to be set before any widget lookup below. Every later method relies
            // on this assignment.
            base.OnInitializeViewCompleted(view);
            this.churchView = this.ViewComponent as ChurchView;

            //播放音效
            if (gameStatus.IsMusic)
            {
                AudioController.PlayMusic("bg_shop");
            }
            panChurch = churchView.getPane("panChurch");            //酒馆
            this.enterTenButton = churchView.getImageButton("enterTenButton");
            // Hidden until all ten cards have finished tweening in.
            this.enterTenButton.gameObject.SetActive(false);
            panRecruit = churchView.getPane("panRecruit");          //招人
            panSoldierDetails = churchView.getPane("panSoldierDetails");
            panMisc = churchView.getPane("panMisc");
            //奉献金币
            labGold = churchView.getLabel("diamond_num");
            this.closeButton = churchView.getImageButton("closeButton");
            this.skillbox = churchView.getImage("skillbox");
            this.skillicon = churchView.getImage("skillicon");
            this.skillname = churchView.getLabel("skillname");
            this.skillinfo = churchView.getLabel("skillinfo");
            // A fixed width plus ResizeHeight makes long skill text wrap and grow downward instead
            // of widening the panel. English builds also get smaller fonts and a narrower skill
            // name.
            this.skillinfo.width = 245;
            NGUIFix26To35.SetUILabelOverflow(this.skillinfo, "ResizeHeight");
            if (Configration.isEngVerBuilding)
            {
                this.skillinfo.fontSize = 12;
                this.skillname.width = 81;
                this.skillname.fontSize = 12;
                NGUIFix26To35.SetUILabelOverflow(this.skillname, "ResizeHeight");
            }
            this.labGold.text = "" + myInfo.Gold;

            this.labinfo = churchView.getLabel("labinfo0");
            // For example, Vip 3 gives "VIP3", then the first locale string, then labinfocount[3]
            // = 7, then the second locale string.
            this.labinfo.text = "VIP" + this.myInfo.Vip + Common.getLocaleString("cs_ChurchMediator_191_0") + this.labinfocount[this.myInfo.Vip] + Common.getLocaleString("cs_ChurchMediator_191_1");
            this.labinfo.width = 220;
            NGUIFix26To35.SetUILabelOverflow(this.labinfo, "ResizeHeight");
            UILabel labinfo1 = churchView.getLabel("labinfo1");
            labinfo1.width = 220;
            NGUIFix26To35.SetUILabelOverflow(labinfo1, "ResizeHeight");
            UILabel labinfo2 = churchView.getLabel("labinfo2");
            labinfo2.width = 220;
            NGUIFix26To35.SetUILabelOverflow(labinfo2, "ResizeHeight");

            // Holder for every effect, placed at the panel's z. It is hidden while the handbook or
            // combo screen is open and shown again by SHOW_DIAMONDHOLDER.
            diamondHolderGO = churchView.AddSprite(panChurch.gameObject, "diamondHolder", new UnityEngine.Vector3(0, 0, panChurch.gameObject.transform.localPosition.z), UnityEngine.Vector3.one);
            // One slot per recruit tier. initEffect fills the slots asynchronously.
            effectDiamondGOs = new GameObject[3];
            effectBottomGOs = new GameObject[3];

            recruitButtons = new UIImageButton[3];
            recruitButtons[0] = churchView.getImageButton("normalRecruit");
            recruitButtons[1] = churchView.getImageButton("advancedRecruit");
            recruitButtons[2] = churchView.getImageButton("expertRecruit");
            expertRecruitButton = churchView.getImageButton("expertRecruitButton");
            // The expert button is usable only when ShopValue reaches 100. Below that it is tinted
            // grey at 170 and its collider is disabled. ADD_ALLBUTTONBOXCOLLODER applies the same
            // rule.
            if (myInfo.ShopValue >= 100)
            {
                expertRecruitButton.GetComponentInChildren<UISprite>().color = new Color32(255, 255, 255, 255);
                expertRecruitButton.GetComponentInChildren<UILabel>().color = new Color32(255, 255, 255, 255);
                expertRecruitButton.gameObject.GetComponent<UnityEngine.BoxCollider>().enabled = true;
            }
            else
            {
                expertRecruitButton.GetComponentInChildren<UISprite>().color = new Color32(170, 170, 170, 255);
                expertRecruitButton.GetComponentInChildren<UILabel>().color = new Color32(170, 170, 170, 255);
                expertRecruitButton.gameObject.GetComponent<UnityEngine.BoxCollider>().enabled = false;
            }

            panchurchvalue = (GameObject)churchView.AddSprite(this.panRecruit.gameObject, "panchurchvalue", Vector3.zero, Vector3.one);
            Debug.LogError("churchValue=" + gameStatus.ChurchValue);
            // -1 means no icons. Otherwise the first ChurchValue of the four slots get a
            // qualitylabel sprite and the rest get a qualitybuff sprite. For example, ChurchValue
            // 2 gives labels at x 60 and 140 and buffs at x 220 and 300.
            if (gameStatus.ChurchValue != -1)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (gameStatus.ChurchValue > i)
                    {
                        churchView.AddImage(panchurchvalue, "img_" + i, "shopAtlas", "qualitylabel_" + i, new Vector3(60 + i * 80, 200, 0), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    }
                    else
                    {
                        churchView.AddImage(panchurchvalue, "img_" + i, "shopAtlas", "qualitybuff_" + i, new Vector3(60 + i * 80, 200, 0), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    }
                }
            }
            // English builds keep the icons but hide their container.
            if (Configration.isEngVerBuilding)
            {
                panchurchvalue.SetActive(false);
            }
            tweenLabel = churchView.getLabel("tweenLabel");
            valueLabel = churchView.getLabel("valueLabel");
            // The label shows the raw value over 100, and the bar fill is value / 100, so a value
            // of 45 shows "45 / 100" and a fill of 0.45.
            valueLabel.text = myInfo.ShopValue + " / " + 100;
            churchView.getImage("blessrate").fillAmount = myInfo.ShopValue / 100f;
            // Effect loading runs in the background while the rest of the setup goes on. Clicks
            // stay blocked until initDiamond sets isDiamondInitCompleted.
            churchView.StartCoroutine(initEffect());
            initUI();

            Debug.Log("myInfo.ShopValue =" + myInfo.ShopValue);
            // Hides the loading indicator that OnRegister showed.
            SendNotification("MEDIATOR_NAME_HIDE_LOADING");
            SendNotification("NOTIFICATION_SOLDIERMENU_SHOWING");
            // Must run after the widgets above exist, because step 17 disables colliders under
            // panChurch and caches guide buttons.
            NewGame(gameStatus.NewbieGuideStep);

            Debug.Log("gameStatus.NewbieGuideStep =" + gameStatus.NewbieGuideStep);
            //设置新手指导步骤
            if (gameStatus.NewbieGuideStep == 17)
            {
                // At guide step 17 the guide popup opens on top of the screen.
                SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
            }
        }

        /// <summary>
        /// 初始化三个钻石特效
        /// </summary>
        void initDiamond()
        {
            // Parents the diamonds and bases under the holder with the same tilt and scale, and
            // places tiers 0, 1 and 2 at x -260, 0 and 260 at the view's z. Diamonds become
            // active. Bases stay inactive until removeUnusedGameObject activates the chosen one.
            // The names MagicCP0 to MagicCP2 are the keys OnObjectTweenOver switches on.
            for (int i = 0; i < effectDiamondGOs.Length; i++)
            {
                Unity_Ex.GameObjectToParent(effectDiamondGOs[i], diamondHolderGO);
                effectDiamondGOs[i].transform.localRotation = Quaternion.Euler(new Vector3(340, 0, 0));
                effectDiamondGOs[i].transform.localScale = new Vector3(240f, 240f, 240f);
                effectDiamondGOs[i].SetActive(true);
                effectDiamondGOs[i].name = "MagicCP" + i;
            }
            effectDiamondGOs[0].transform.localPosition = new Vector3(-260f, -30f, churchView.transform.localPosition.z);
            effectDiamondGOs[1].transform.localPosition = new Vector3(0, -30f, churchView.transform.localPosition.z);
            effectDiamondGOs[2].transform.localPosition = new Vector3(260f, -30f, churchView.transform.localPosition.z);
            for (int i = 0; i < effectBottomGOs.Length; i++)
            {
                Unity_Ex.GameObjectToParent(effectBottomGOs[i], diamondHolderGO);
                effectBottomGOs[i].transform.localRotation = Quaternion.Euler(new Vector3(340, 0, 0));
                effectBottomGOs[i].transform.localScale = new Vector3(240f, 240f, 240f);
                effectBottomGOs[i].name = "MagicCP" + i + "_" + i;
            }
            effectBottomGOs[0].transform.localPosition = new Vector3(-260f, -30f, churchView.transform.localPosition.z);
            effectBottomGOs[1].transform.localPosition = new Vector3(0, -30f, churchView.transform.localPosition.z);
            effectBottomGOs[2].transform.localPosition = new Vector3(260f, -30f, churchView.transform.localPosition.z);
            // From here on OnClick accepts input.
            this.isDiamondInitCompleted = true;

            NGUIFix26To35.SetRenderQueueByPanel(diamondHolderGO);
        }

        /// <summary>
        /// 显示士兵介绍面板
        /// </summary>
        void showSoldierDetails()
        {
            // Fills the details panel from sdata. For star levels 1 to 5, starLV - 1 picks both
            // the frame tint and the name color tag. For example, starLV 3 gives a blue frame and
            // "[00a2ff]". Other star values leave the frame tint as it was. property[1] to
            // property[9] fill the stat labels, and life comes from sdata.life.
            UIPanel panSoldierDetails = churchView.getPane("panSoldierDetails");
            panSoldierDetails.gameObject.SetActive(true);
            switch (sdata.starLV - 1)
            {
                case 0:
                    churchView.getImage("soldierDetails_rect").color = new Color32(255, 255, 255, 255);
                    break;
                case 1:
                    churchView.getImage("soldierDetails_rect").color = new Color32(0, 255, 0, 255);
                    break;
                case 2:
                    churchView.getImage("soldierDetails_rect").color = new Color32(0, 0, 255, 255);
                    break;
                case 3:
                    churchView.getImage("soldierDetails_rect").color = new Color32(255, 0, 255, 255);
                    break;
                case 4:
                    churchView.getImage("soldierDetails_rect").color = new Color32(255, 0, 0, 255);
                    break;
            }
            churchView.getLabel("soldierDetails_soldierName").text = starLevelColor[sdata.starLV - 1] + sdata.name + "[-]";
            churchView.getLabel("soldierDetails_life_num").text = sdata.life + "";
            churchView.getLabel("soldierDetails_action_num").text = sdata.property[1] + "";
            churchView.getLabel("soldierDetails_pAtk_num").text = sdata.property[2] + "";
            churchView.getLabel("soldierDetails_mAtk_num").text = sdata.property[3] + "";
            churchView.getLabel("soldierDetails_accuracy_num").text = sdata.property[4] + "";
            churchView.getLabel("soldierDetails_crit_num").text = sdata.property[5] + "";
            churchView.getLabel("soldierDetails_rdm_num").text = sdata.property[6] + "";
            churchView.getLabel("soldierDetails_rst_num").text = sdata.property[7] + "";
            churchView.getLabel("soldierDetails_avoid_num").text = sdata.property[8] + "";
            churchView.getLabel("soldierDetails_ductibility_num").text = sdata.property[9] + "";
            churchView.getLabel("soldierDetails_soldierProfessioninfo").text = Configration.jobNames[sdata.job];
            NGUIFix26To35.SetRenderQueueByPanel(diamondHolderGO);
        }

        /// <summary>
        /// 怎么招人的说明思路
        /// </summary>
        void initUI()
        {
            //层次底层物体
            GameObject tempsprite = churchView.getSprite("normalRecruit_Sprite");
            // Quality badges under each button, 25 units apart: the normal button shows qualities
            // 0 to 2, the advanced button 1 to 3 and the expert button only 3.
            churchView.AddImage(tempsprite, tempsprite.name + "quality_0", "shopAtlas", "quality_0", new Vector3(7, -88, -3), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            churchView.AddImage(tempsprite, tempsprite.name + "quality_1", "shopAtlas", "quality_1", new Vector3(32, -88, -3), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            churchView.AddImage(tempsprite, tempsprite.name + "quality_2", "shopAtlas", "quality_2", new Vector3(57, -88, -3), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            tempsprite = churchView.getSprite("advancedRecruit_Sprite");
            churchView.AddImage(tempsprite, tempsprite.name + "quality_1", "shopAtlas", "quality_1", new Vector3(30, -88, -3), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            churchView.AddImage(tempsprite, tempsprite.name + "quality_2", "shopAtlas", "quality_2", new Vector3(55, -88, -3), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            churchView.AddImage(tempsprite, tempsprite.name + "quality_3", "shopAtlas", "quality_3", new Vector3(80, -88, -3), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            tempsprite = churchView.getSprite("expertRecruit_Sprite");
            churchView.AddImage(tempsprite, tempsprite.name + "quality_3", "shopAtlas", "quality_3", new Vector3(46, -88, -3), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

            #region//特权区
            // The loop runs twice. On i = 0 the condition is always false, so both flags are
            // cleared first. On i = 1, holding equipment id 398 swaps diamond_1 to the
            // qualityicon_2 sprite with "x1" and sets isOneQuality. Only case 0 of the switch
            // builds widgets.
            for (int i = 0; i < 2; i++)
            {
                if (myInfo.countEquipmentById(398) != 0 && i == 1)
                {
                    UISprite tmpSprite = churchView.getImage("diamond_1");
                    tmpSprite.atlas = ResourceCache.Instance.GetResource("shopAtlas") as UIAtlas;
                    tmpSprite.spriteName = "qualityicon_2";
                    NGUIFix26To35.SetSize(tmpSprite, new Vector3(30f, 30f, 1f));
                    churchView.getLabel("diamond_1_num_lab").text = "x1";
                    isOneQuality = true;
                }
                else 
                {
                    isOneQuality = false;
                    isTenQuality = false;
                }


                switch (i)
                {
                    case 0:
                        tempsprite = churchView.getSprite("normalRecruit_Sprite");
                        // The equipment icon, its "x 1" count and the countdown are all created
                        // under the normal recruit sprite, and processShop updates them later.
                        equip321 = churchView.AddImage(tempsprite, "equip321", "shopAtlas", "qualityicon_0", new Vector3(-30, -118, -3), new Vector3(50, 46, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                        labnum396 = churchView.AddLabel(tempsprite, "labnum396", "", "x 1", Color.white, new Vector3(20, -120, -3), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                        _timerLab = churchView.AddCountDown(tempsprite, "normalRecruit_time_lab", "MSYH", gameStatus.ChurchRefreshTime0, Color.white, new Vector3(0, -120, -5), new Vector3(15, 15, 1), UILabel.Effect.None, UIWidget.Pivot.Center);
                        _timerLab.Pattern = "%h:%m:%s"+Common.getLocaleString("cs_ChurchMediator_240_0");
                        // With time still running and equipment id 396 held, the countdown text is
                        // blanked and the icon stays visible. Otherwise the icon and count are
                        // hidden, and once the time reaches zero a fixed locale string replaces
                        // the countdown.
                        if (gameStatus.ChurchRefreshTime0 > 0 && myInfo.countEquipmentById(396) != 0)//拥有将领令
                        {
                            if (_timerLab != null)
                            {
                                _timerLab.Pattern = "";
                            }
                        }
                        else
                        {
                            if (equip321 != null)
                            {
                                equip321.gameObject.SetActive(false);
                                labnum396.text = "";
                            }
                            if (gameStatus.ChurchRefreshTime0 <= 0)
                            {
                                _timerLab.Pattern = Common.getLocaleString("cs_ChurchMediator_381_0");
                            }
                        }
                        break;
                }
            }

            #endregion
        }

        /// <summary>
        /// 注册时获取玩家数据和游戏状态
        /// </summary>
        public override void OnRegister()
        {
            // Runs before OnInitializeViewCompleted. myInfo and gameStatus must be loaded here
            // because view setup reads both of them.
            base.OnRegister();
            SendNotification("MEDIATOR_NAME_SHOW_LOADING");
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
        }

        /// <summary>
        /// 消息处理
        /// </summary>
        /// <param name="notification"></param>
        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {
                // Refreshes gold and the shop value bar whenever player info changes.
                case "NOTIFICATION_MYINFO_CHANGED":
                    labGold.text = ""+myInfo.Gold;
                    valueLabel.text = myInfo.ShopValue + " / " + 100;
                    churchView.getImage("blessrate").fillAmount = myInfo.ShopValue / 100f;
                    break;
                // Builds the ten cards from last to first, so i = 10 fills tenSoldierg[9] named
                // "tenSoldierg_10". Each card takes its background from the hero's star minus one,
                // plus face, colored name and job label. All start at the origin with labels
                // disabled.
                case SHOW_TENSOLDIER:
                    Debug.Log("十英灵显示");
                    for (int i = tenSoldierg.Length; i > 0; i--)
                    {
                        tenSoldierg[i - 1] = churchView.AddSprite(panChurch.gameObject, "tenSoldierg_" + i, Vector3.zero, Vector3.one);
                        churchView.AddImage(tenSoldierg[i - 1], "bg", "soldierAtlas", "soldierbg_" + (Configration.herostarConfig[tenSoldier[i - 1]] - 1), new Vector3(0, 0, -11), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                        churchView.AddImage(tenSoldierg[i - 1], "face", "soldierAtlas", "herohead_" + Configration.herofaceConfig[tenSoldier[i - 1]], new Vector3(0, -40, -11), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Bottom, UISprite.FillDirection.Horizontal);
                        churchView.AddLabel(tenSoldierg[i - 1], "name", "", Configration.heronameConfig[tenSoldier[i - 1]], Configration.soldierNameColor[Configration.herostarConfig[tenSoldier[i - 1]] - 1], new Vector3(0, 70, -12), Vector3.one * 18, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                        churchView.AddLabel(tenSoldierg[i - 1], "job", "", Configration.jobNames[Configration.herojobConfig[tenSoldier[i - 1]]], new Color32(255, 150, 0, 255), new Vector3(0, -70, -12), Vector3.one * 18, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                    }
                    for (int i = 0; i < tenSoldierg.Length; i++)
                    {
                        UILabel[] labs = tenSoldierg[i].GetComponentsInChildren<UILabel>();
                        foreach (var item in labs)
                        {
                            item.enabled = false;
                        }
                    }
                    // Starts a chain. Card 0 moves to its slot while tweenLabel tweens to the
                    // origin as a timer, and the end of the tweenLabel tween advances to the next
                    // card. Slot n is at x = -280 + (n % 5) * 140 and y = 80 - (n / 5) * 180, so n
                    // = 7 lands at (0, -100), giving two rows of five.
                    soldierTweenType = 0;
                    addPositionTween(tenSoldierg[soldierTweenType], UITweener.Method.EaseInOut, 0.2f, new UnityEngine.Vector3(-280 + soldierTweenType % 5 * 140, 80 - soldierTweenType / 5 * 180, 0));
                    startTween(true);
                    addPositionTween(tweenLabel.gameObject, UITweener.Method.EaseInOut, 0.2f, Vector3.zero);
                    startTween(true);
                    break;
                case SHOW_SOLDIER_DETAILS:
                    showSoldierDetails();
                    // Adds a collider to the view root over the area around the hero model, so
                    // clicks and drags there can reach OnClick and OnDrag with "ChurchView" as the
                    // sender.
                    churchView.AddBoxCollider(churchView.gameObject, new Vector3(-210, 35, -1), new Vector3(330, 280, churchView.getBoxColliderZValue()));

                    // At guide step 17 the dedication button is locked, and any old ring is
                    // replaced by a new one at (55, -110) with an arrow at (65, -75). The ring
                    // tween starts in state 1.
                    if (gameStatus.NewbieGuideStep == 18)
                    {
                        soldierDedicationButton.GetComponent<UnityEngine.BoxCollider>().enabled = false;
                        if (ringg != null)
                        {
                            ringtype = 0;
                            MonoBehaviour.Destroy(ringg);
                        }
                        ringg = churchView.AddSprite(this.panChurch.gameObject, "ringg", new Vector3(55, -110, -9), Vector3.one);
                        churchView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                        addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.6f, new Color32(255, 255, 255, 150));
                        startTween(true);
                        ringtype = 1;
                        arrowFsa = churchView.AddAnimation(this.panChurch.gameObject, "arrowAnim", new Vector3(65, -75, -10), Vector3.one, "npcAtlas", "arrowgogo", true);
                        arrowFsa.SetFps(5);
                        arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
                    }
                    break;
                // Server replies carry byte payloads. Each processor reads its subtype from offset
                // 1.
                case "MSG_SOLDIER":
                    processSoldier(notification.Body as byte[]);
                    break;
                case "MSG_SHOP":
                    processShop(notification.Body as byte[]);
                    break;
                case "NOTIFICATION_GUIDE_CHANGED":
                    changeGuideStep(gameStatus.NewbieGuideStep);
                    break;
                case ADD_LIGHTS_IN_CHURCHMediator:
                    addLights();
                    break;
                case REMOVE_LIGHTS_IN_CHURCHMediator:
                    removeLights();
                    break;
                case ADD_ALLBUTTONBOXCOLLODER:
                    // Enables every collider under panRecruit and then applies the expert rule
                    // again, so the expert button stays locked below 100 shop value. The close
                    // button is restored last.
                    UnityEngine.BoxCollider[] boxColliders = panRecruit.gameObject.GetComponentsInChildren<UnityEngine.BoxCollider>();
                    foreach (UnityEngine.BoxCollider item in boxColliders)
                    {
                        item.enabled = true;
                    }
                    if (myInfo.ShopValue >= 100)
                    {
                        expertRecruitButton.GetComponentInChildren<UISprite>().color = new Color32(255, 255, 255, 255);
                        expertRecruitButton.GetComponentInChildren<UILabel>().color = new Color32(255, 255, 255, 255);
                        expertRecruitButton.gameObject.GetComponent<UnityEngine.BoxCollider>().enabled = true;
                    }
                    else
                    {
                        expertRecruitButton.GetComponentInChildren<UISprite>().color = new Color32(170, 170, 170, 255);
                        expertRecruitButton.GetComponentInChildren<UILabel>().color = new Color32(170, 170, 170, 255);
                        expertRecruitButton.gameObject.GetComponent<UnityEngine.BoxCollider>().enabled = false;
                    }
                    closeButton.GetComponent<UnityEngine.BoxCollider>().enabled = true;
                    break;
                case REMOVE_ALLBUTTONBOXCOLLODER:
                    // Locks every recruit button and the close button while a request is in
                    // flight, so the screen cannot be closed or a second request sent before the
                    // reply arrives.
                    UnityEngine.BoxCollider[] boxColliders2 = panRecruit.gameObject.GetComponentsInChildren<UnityEngine.BoxCollider>();
                    foreach (UnityEngine.BoxCollider item in boxColliders2)
                    {
                        item.enabled = false;
                    }
                    closeButton.GetComponent<UnityEngine.BoxCollider>().enabled = false;
                    break;
                // Reverses the holder hiding done by the handbook and combo buttons.
                case SHOW_DIAMONDHOLDER:
                    SendNotification("NOTIFICATION_SOLDIERMENU_SHOWING");
                    diamondHolderGO.SetActive(true);
                    break;
                case REPLAYMEDIATOR:
                    // Resets to the menu only after a dedication was started (isdel) and once the
                    // guide has reached step 25.
                    if (gameStatus.NewbieGuideStep >= 25 && isdel)
                    {
                        activeMenu();
                        churchView.getSprite("addgold").gameObject.SetActive(true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Only step 17 does anything. It disables every collider under panChurch, including the
        /// recruit buttons, and caches the advanced and dedication buttons for changeGuideStep and
        /// the step 18 branch.
        /// </summary>
        public void NewGame(int guideCount)
        {
            switch (guideCount)
            {
                case 17:
                    UnityEngine.BoxCollider[] boxColliders = panChurch.gameObject.GetComponentsInChildren<UnityEngine.BoxCollider>();
                    foreach (UnityEngine.BoxCollider item in boxColliders)
                    {
                        item.enabled = false;
                    }
                    advancedRecruitButton = churchView.getImageButton("advancedRecruitButton");
                    soldierDedicationButton = churchView.getImageButton("soldierDedicationButton");
                    break;
            }
        }

        /// <summary>
        /// Called with the current guide step. At step 17 it enables only the advanced recruit
        /// button and points at it with a ring at (-50, -150) and an arrow at (-40, -115). It needs
        /// NewGame(17) to have cached the button first.
        /// </summary>
        public void changeGuideStep(int stepCount)
        {
            switch (stepCount)
            {
                case 17:
                    advancedRecruitButton.GetComponent<UnityEngine.BoxCollider>().enabled = true;
                    if (ringg != null)
                    {
                        ringtype = 0;
                        MonoBehaviour.Destroy(ringg);
                    }
                    ringg = churchView.AddSprite(this.panChurch.gameObject, "ringg", new Vector3(-50, -150, -9), Vector3.one);
                    churchView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.6f, new Color32(255, 255, 255, 150));
                    startTween(true);
                    ringtype = 1;
                    arrowFsa = churchView.AddAnimation(this.panChurch.gameObject, "arrowAnim", new Vector3(-40, -115, -10), Vector3.one, "npcAtlas", "arrowgogo", true);
                    arrowFsa.SetFps(5);
                    arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
                    break;
            }
        }



        void addLights()
        {
            // Each light is created only when its field is null, so repeated ADD notifications do
            // not stack extra lights.
            if (light2Down == null)
            {
                light2Down = new GameObject("light_To_Down");
                light2Down.layer = Configration.Layer_DEFAULT;
                light2Down.AddComponent<Light>();
                light2Down.light.type = UnityEngine.LightType.Directional;
                light2Down.light.color = new Color32(209, 209, 209, 255);
                light2Down.light.intensity = 0.5f;
                light2Down.transform.localPosition = new Vector3(0.3895532f, 1.139246f, -1.953342f);
                light2Down.transform.localRotation = Quaternion.Euler(new Vector3(50.00001f, 330.9993f, -3.984708e-06f));
            }
            if (light2Up == null)
            {
                light2Up = new GameObject("light_To_Up");
                light2Up.layer = Configration.Layer_DEFAULT;
                light2Up.AddComponent<Light>();
                light2Up.light.type = UnityEngine.LightType.Directional;
                light2Up.light.color = new Color32(70, 70, 70, 255);
                light2Up.light.intensity = 0.5f;
                light2Up.transform.localPosition = new Vector3(0.6450332f, -0.6494293f, -1.676936f);
                light2Up.transform.localRotation = Quaternion.Euler(new Vector3(318.6406f, 61.46453f, 84.71141f));
            }
        }

        /// <summary>
        /// 奉献英灵结果处理
        /// </summary>
        /// <param name="data"></param>
        void processSoldier(byte[] data)
        {
            // Handles the dedication reply. After the subtype byte, a true bool means success: the
            // tip text is built from SoldierSacrificeReward[starLV - 1][level - 1] of sdata, so
            // starLV 2 and level 1 read [1][0], and the soldier is removed from myInfo.Soldiers. A
            // false bool is followed by a server error string.
            dis.setBuffer(data);
            dis.setPosition(1);
            switch (dis.readByte())
            {
                case MSG_Define.MSG_SOLDIER_FIRE:
                    if (dis.readBool())
                    {
                        gameStatus.TipsType = (byte)2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_ChurchMediator_402_0") + Configration.SoldierSacrificeReward[sdata.starLV - 1][sdata.level - 1] + Common.getLocaleString("cs_ChurchMediator_402_1");
                        // Shared tip pattern also used by later handlers. If the tips mediator is
                        // already registered, it is removed and SHOW_TIPS is sent. Otherwise the
                        // popup command opens it.
                        if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                        {
                            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            SendNotification("SHOW_TIPS");
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }

                        myInfo.Soldiers.Remove(waitingForEmploySoldierId);
                    }
                    else
                    {
                        gameStatus.TipsType = (byte)2;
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
            }
        }

        /// <summary>
        /// Fills placeholders in a skill description. English text splits on "{s}" and other text
        /// splits on the character 's'. The first gap gets a colored value |c[0] + c[1] * (level -
        /// 1) + (star - 1) * |property_value||. Later gaps get c[2i] only, because their multiplier
        /// is 0. config must hold two entries per gap.
        /// </summary>
        public string GetSkillDes(string str, float[] config, byte level, byte star, short id)
        {
            string s = "";
            if (Configration.isEngVerBuilding == true)
            {
                string[] stringPage = str.Split(new string[] { "{s}" }, System.StringSplitOptions.None);
                // Worked case: "A{s}B{s}C" with config {10, 2, 5, 0}, level 3, star 2 and
                // property_value -4 gives "A" + color + "18[-]" + "B5" + "C", since |10 + 4 + 4| =
                // 18.
                for (int i = 0; i < stringPage.Length - 1; i++)
                {
                    if (i == 0)
                    {
                        s += stringPage[i] + Configration.equipnameColor[(int)(star - 1)] + Math.Abs(config[i * 2] + config[i * 2 + 1] * (level - 1) + (star - 1) * Math.Abs(Configration.skillsConfig[id].property_value)) + "[-]";
                    }
                    else
                    {
                        s += stringPage[i] + (config[i * 2] + config[i * 2 + 1] * (0));
                    }
                }
                s += stringPage[stringPage.Length - 1];
            }
            else
            {
                string[] stringPage = str.Split('s');
                for (int i = 0; i < stringPage.Length - 1; i++)
                {
                    if (i == 0)
                    {
                        s += stringPage[i] + Configration.equipnameColor[(int)(star - 1)] + Math.Abs(config[i * 2] + config[i * 2 + 1] * (level - 1) + (star - 1) * Math.Abs(Configration.skillsConfig[id].property_value)) + "[-]";
                    }
                    else
                    {
                        s += stringPage[i] + (config[i * 2] + config[i * 2 + 1] * (0));
                    }
                }
                s += stringPage[stringPage.Length - 1];
            }
            return s;
        }

        /// <summary>
        /// 处理招募逻辑
        /// </summary>
        /// <param name="data"></param>
        void processShop(byte[] data)
        {
            // Handles shop replies. For a call, a true bool is followed by the new soldier, and a
            // false bool by an error string. For a ten recruit, a true bool is followed by ten
            // hero ids.
            dis.setBuffer(data);
            dis.setPosition(1);
            switch (dis.readByte())
            {
                case MSG_Define.MSG_SHOP_CALLSOLDIER:
                    if (dis.readBool())
                    {
                        // Updates the timer and equipment icon with the same rule initUI uses,
                        // because the recruit may have used up the equipment or restarted the
                        // refresh time.
                        if (gameStatus.ChurchRefreshTime0 > 0 && myInfo.countEquipmentById(396) != 0)//拥有将领令
                        {
                            equip321.gameObject.SetActive(true);
                            labnum396.text = "x 1";
                            _timerLab.Pattern = "";
                        }
                        else
                        {
                            equip321.gameObject.SetActive(false);
                            labnum396.text = "";
                            if (gameStatus.ChurchRefreshTime0 > 0)
                            {
                                _timerLab.Pattern = "%h:%m:%s" + Common.getLocaleString("cs_ChurchMediator_240_0");
                            }
                            else
                            {
                                _timerLab.Pattern = Common.getLocaleString("cs_ChurchMediator_381_0");
                            }
                        }

                        //消费统计
                        if (isOneQuality)
                        {
                            isOneQuality = false;
                        }
                        else
                        {
                            Dictionary<string, string> consumeMoney = new Dictionary<string, string>();
                            consumeMoney["每日消费金额"] = "100";
                            consumeMoney["每日消费账号"] = gameStatus.Username;
                            Umeng.Analytics.Event("ConsumeMoney", consumeMoney, 100);
                            Umeng.GA.Buy("5000", 1, 100d);
                            Dictionary<string, string> consumeUser = new Dictionary<string, string>();
                            consumeUser["每日消费金额"] = "100";
                            consumeUser["每日消费账号"] = gameStatus.Username;
                            Umeng.Analytics.Event("ConsumeUser", consumeUser, 1);
                            Dictionary<string, string> consumeHeroMoney = new Dictionary<string, string>();
                            consumeHeroMoney["每日召唤消费金额"] = "100";
                            consumeHeroMoney["每日消费账号"] = gameStatus.Username;
                            Umeng.Analytics.Event("ConsumeHeroMoney", consumeHeroMoney, 100);
                            Dictionary<string, string> consumeHeroUser = new Dictionary<string, string>();
                            consumeHeroUser["每日召唤消费金额"] = "100";
                            consumeHeroUser["每日消费账号"] = gameStatus.Username;
                            Umeng.Analytics.Event("ConsumeHeroUser", consumeHeroUser, 1);
                        }
                        // Checks equipment id 398 again for the next recruit. Without it both
                        // price icons go back to the equipment sprite with costs "100" and "950".
                        if (myInfo.countEquipmentById(398) != 0)
                        {
                            UISprite tmpSprite = churchView.getImage("diamond_1");
                            tmpSprite.atlas = ResourceCache.Instance.GetResource("shopAtlas") as UIAtlas;
                            tmpSprite.spriteName = "qualityicon_2";
                            NGUIFix26To35.SetSize(tmpSprite, new Vector3(30f, 30f, 1f));
                            churchView.getLabel("diamond_1_num_lab").text = "x1";
                            isOneQuality = true;
                        }
                        else
                        {
                            isOneQuality = false;
                            isTenQuality = false;
                            UISprite oneSprite = churchView.getImage("diamond_1");
                            oneSprite.atlas = ResourceCache.Instance.GetResource("newgeneralAtlas") as UIAtlas;
                            oneSprite.spriteName = "equip_321";
                            NGUIFix26To35.SetSize(oneSprite, new Vector3(26f, 26f, 1f));
                            churchView.getLabel("diamond_" + 1 + "_num_lab").text = "100";
                            UISprite tenSprite = churchView.getImage("diamond_2");
                            tenSprite.atlas = ResourceCache.Instance.GetResource("newgeneralAtlas") as UIAtlas;
                            tenSprite.spriteName = "equip_321";
                            NGUIFix26To35.SetSize(tenSprite, new Vector3(26f, 26f, 1f));
                            churchView.getLabel("diamond_2_num_lab").text = "950";
                        }

                        //新招募的英雄
                        sdata = new SoldierData();
                        waitingForEmploySoldierId = sdata.sid = dis.readInt();
                        sdata.name = dis.readString();
                        sdata.job = dis.readByte();
                        sdata.hero = dis.readShort();
                        // The hero XML node gives the face id and the model name, and the model
                        // name is passed to SoldierMediator.
                        XmlElement heroNode = (XmlElement)Configration.heroConfig.SelectSingleNode("Hero[@id=" + sdata.hero + "]");
                        sdata.heroface = short.Parse(heroNode.GetAttribute("face"));
                        string modelName = heroNode.GetAttribute("model");
                        sdata.starLV = dis.readByte();
                        sdata.level = 1;
                        sdata.exp = 0;
                        sdata.istrain = false;
                        sdata.position = dis.readSByte();
                        // During guide step 17 the new soldier's position is forced to -1 whatever
                        // the server sent.
                        if (gameStatus.NewbieGuideStep == 17)
                        {
                            sdata.position = -1;
                        }
                        Debug.LogWarning("new soldier Position " + sdata.position);
                        for (int i = 0; i < 10; i++)
                        {
                            sdata.property[i] = dis.readInt();
                        }
                        sdata.grownum = dis.readShort();
                        dis.readByte();
                        sdata.IncreaseLevel = dis.readByte();
                        sdata.breakthrough = dis.readByte();
                        sdata.skillcount = dis.readByte();
                        sdata.skills = new SoldierData.Skill[sdata.skillcount];
                        for (int i = 0; i < sdata.skillcount; i++)
                        {
                            SoldierData.Skill skill = new SoldierData.Skill();
                            skill.id = dis.readShort();
                            skill.level = dis.readByte();
                            skill.type = dis.readByte();
                            sdata.skills[i] = skill;
                        }
                        // The skill panel shows the first skill only, so the reply is expected to
                        // hold at least one skill. The box and color index is type - 1, and the
                        // description is built at level 1 with the skill type in place of the star
                        // level.
                        skillbox.spriteName = "box_" + (sdata.skills[0].type - 1);
                        skillicon.spriteName = "skill_" + sdata.skills[0].id;
                        skillname.text = Configration.equipnameColor[sdata.skills[0].type - 1] + Configration.skillsConfig[sdata.skills[0].id].name + "[-]";
                        skillinfo.text = GetSkillDes(Configration.skillsConfig[sdata.skills[0].id].des, Configration.skillsConfig[sdata.skills[0].id].desConfig, 1, sdata.skills[0].type, sdata.skills[0].id);
                        skillinfo.width = 254;
                        NGUIFix26To35.SetUILabelOverflow(skillinfo, "ResizeHeight");
                        myInfo.ShopValue = dis.readNumber();
                        // Values above 9999 are clamped to 9999. The label still shows the value
                        // over 100.
                        if (myInfo.ShopValue > 9999)
                        {
                            myInfo.ShopValue = 9999;
                        }
                        Debug.Log("myInfo.ShopValue =" + myInfo.ShopValue);
                        valueLabel.text = myInfo.ShopValue + " / " + 100;
                        churchView.getImage("blessrate").fillAmount = myInfo.ShopValue / 100f;
                        sdata.checkAvailibleSkills();
                        // Inserts the soldier into myInfo.Soldiers or replaces an existing entry
                        // with the same sid.
                        myInfo.Soldiers[sdata.sid] = sdata;
                        for (int i = 0; i < 3; i++)
                        {
                            effectDiamondGOs[i].SetActive(i == recruitType);
                        }
                        // Shows the 3D hero in the church at z -150. recruitType is passed along
                        // with the soldier data.
                        soldierMediator = new SoldierMediator(panChurch.gameObject, modelName, Configration.SoldierShowType.In_Church, sdata, new Vector3(0, 0, -150), recruitType);
                        Facade.RegisterMediator(soldierMediator);
                        // Hides both menu panels and destroys the other two effect pairs.
                        removeUnusedGameObject();
                        // Both tweens use the position of diamond 0, which Destroy has not yet
                        // removed this frame, so every tier flies to x = -260 + 240 = -20 while
                        // scaling from 240 to 380 over 2 s. The end of the diamond tween, named
                        // MagicCP{i}, triggers the follow-up effect.
                        addTween(TweenType.Position, effectDiamondGOs[recruitType], UITweener.Method.EaseInOut, 0.5f, new UnityEngine.Vector3(effectDiamondGOs[0].transform.localPosition.x + 240, effectDiamondGOs[0].transform.localPosition.y, effectDiamondGOs[0].transform.localPosition.z));
                        addTween(TweenType.Position, effectBottomGOs[recruitType], UITweener.Method.EaseInOut, 0.5f, new UnityEngine.Vector3(effectDiamondGOs[0].transform.localPosition.x + 240, effectDiamondGOs[0].transform.localPosition.y, effectDiamondGOs[0].transform.localPosition.z));
                        addTween(TweenType.Scale, effectDiamondGOs[recruitType], UITweener.Method.EaseInOut, 2f, UnityEngine.Vector3.one * 380);
                        addTween(TweenType.Scale, effectBottomGOs[recruitType], UITweener.Method.EaseInOut, 2f, UnityEngine.Vector3.one * 380);
                        startTween(true);

                        //新手指导：招募后进入下一步，并让新英雄上阵
                        if (gameStatus.NewbieGuideStep == 17)
                        {
                            // In the guide, the step is advanced, saved locally and reported with
                            // a login-sort message of subtype 0x11.
                            gameStatus.NewbieGuideStep++;
                            gameStatus.saveUserProfile();
                            Message newbieGuide = new Message(MSG_Define.MSGSORT_LOGIN, 0x11);
                            newbieGuide.writeByte(gameStatus.NewbieGuideStep);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = newbieGuide;
                            // Picks the fighting soldier with the smallest sid. For fighting sids
                            // 12, 5 and 9 the result is 5, and it stays 0 when none is fighting.
                            // That sid is then sent in a soldier message of subtype 6.
                            int fightingSid = 0;
                            foreach (KeyValuePair<int, SoldierData> pair in myInfo.Soldiers)
                            {
                                SoldierData soldier = myInfo.Soldiers[pair.Key];
                                if (soldier != null && soldier.isFighting)
                                {
                                    if (fightingSid == 0)
                                    {
                                        fightingSid = soldier.sid;
                                    }
                                    if (fightingSid > soldier.sid)
                                    {
                                        fightingSid = soldier.sid;
                                    }
                                }
                            }
                            Message fightMsg = new Message(MSG_Define.MSG_SOLDIER, 6);
                            fightMsg.writeByte(1);
                            fightMsg.writeByte(1);
                            fightMsg.writeInt(fightingSid);
                            fightMsg.writeByte(0);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = fightMsg;
                        }
                        else
                        {
                            // Outside the guide, the ChurchValue icons are rebuilt, because the
                            // value may have changed with this recruit.
                            if (panchurchvalue != null)
                            {
                                UnityEngine.Object.Destroy(panchurchvalue);
                            }
                            panchurchvalue = churchView.AddSprite(this.panRecruit.gameObject, "panchurchvalue", Vector3.zero, Vector3.one);
                            Debug.LogError("gameStatus.ChurchValue=" + gameStatus.ChurchValue);
                            if (gameStatus.ChurchValue != -1)
                            {
                                for (int i = 0; i < 4; i++)
                                {
                                    if (gameStatus.ChurchValue > i)
                                    {
                                        churchView.AddImage(panchurchvalue, "img_" + i, "shopAtlas", "qualitylabel_" + i, new Vector3(60 + i * 80, 200, 0), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                                    }
                                    else
                                    {
                                        churchView.AddImage(panchurchvalue, "img_" + i, "shopAtlas", "qualitybuff_" + i, new Vector3(60 + i * 80, 200, 0), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                                    }
                                }
                            }
                            if (Configration.isEngVerBuilding)
                            {
                                panchurchvalue.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        // On failure the clicked button and all the others become usable again,
                        // and the server's message is shown.
                        if (tempRectuitg != null)
                        {
                            tempRectuitg.GetComponent<UnityEngine.BoxCollider>().enabled = true;
                        }
                        SendNotification(ADD_ALLBUTTONBOXCOLLODER);
                        gameStatus.TipsType = (byte)2;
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
                case MSG_Define.MSG_SHOP_REFRESH10TIMES:
                    bool flag = dis.readBool();
                    if (flag)
                    {
                        Debug.LogWarning("十连抽");
                        // The shop value gains 30 locally instead of being read from the reply,
                        // and is clamped at 9999. The bar is capped at full, so 85 becomes 115,
                        // shown as "115 / 100" with a fill of 1.
                        myInfo.ShopValue += 30;
                        if (myInfo.ShopValue > 9999)
                        {
                            myInfo.ShopValue = 9999;
                        }
                        valueLabel.text = myInfo.ShopValue + " / " + 100;
                        if (myInfo.ShopValue >= 100)
                        {
                            churchView.getImage("blessrate").fillAmount = 1;
                        }
                        else
                        {
                            churchView.getImage("blessrate").fillAmount = myInfo.ShopValue / 100f;
                        }

                        //消费统计
                        if (isTenQuality)
                        {
                            isTenQuality = false;
                        }
                        else
                        {
                            Dictionary<string, string> consumeMoney = new Dictionary<string, string>();
                            consumeMoney["每日消费金额"] = "950";
                            consumeMoney["每日消费账号"] = gameStatus.Username;
                            Umeng.Analytics.Event("ConsumeMoney", consumeMoney, 950);
                            Umeng.GA.Buy("5001", 1, 950d);
                            Dictionary<string, string> consumeUser = new Dictionary<string, string>();
                            consumeUser["每日消费金额"] = "950";
                            consumeUser["每日消费账号"] = gameStatus.Username;
                            Umeng.Analytics.Event("ConsumeUser", consumeUser, 1);
                            Dictionary<string, string> consumeHeroMoney = new Dictionary<string, string>();
                            consumeHeroMoney["每日召唤消费金额"] = "950";
                            consumeHeroMoney["每日消费账号"] = gameStatus.Username;
                            Umeng.Analytics.Event("ConsumeHeroMoney", consumeHeroMoney, 950);
                            Dictionary<string, string> consumeHeroUser = new Dictionary<string, string>();
                            consumeHeroUser["每日召唤消费金额"] = "950";
                            consumeHeroUser["每日消费账号"] = gameStatus.Username;
                            Umeng.Analytics.Event("ConsumeHeroUser", consumeHeroUser, 1);
                        }
                        for (int i = 0; i < tenSoldier.Length; i++)
                        {
                            // These ten ids replace the previous contents and drive the cards
                            // built by SHOW_TENSOLDIER.
                            tenSoldier[i] = dis.readShort();
                            UnityEngine.Debug.Log("tenSoldier["+i+"]  ="+ tenSoldier[i]);
                        }
                        removeUnusedGameObject();
                        // Same fly-and-grow tweens as the single recruit. onRecruit set magicType
                        // to 1, so when MagicCP1 finishes, initTenEffect runs instead of
                        // initBoostEffect.
                        addTween(TweenType.Position, effectDiamondGOs[recruitType], UITweener.Method.EaseInOut, 0.5f, new UnityEngine.Vector3(effectDiamondGOs[0].transform.localPosition.x + 240, effectDiamondGOs[0].transform.localPosition.y, effectDiamondGOs[0].transform.localPosition.z));
                        addTween(TweenType.Position, effectBottomGOs[recruitType], UITweener.Method.EaseInOut, 0.5f, new UnityEngine.Vector3(effectDiamondGOs[0].transform.localPosition.x + 240, effectDiamondGOs[0].transform.localPosition.y, effectDiamondGOs[0].transform.localPosition.z));
                        addTween(TweenType.Scale, effectDiamondGOs[recruitType], UITweener.Method.EaseInOut, 2f, UnityEngine.Vector3.one * 380);
                        addTween(TweenType.Scale, effectBottomGOs[recruitType], UITweener.Method.EaseInOut, 2f, UnityEngine.Vector3.one * 380);
                        startTween(true);
                    }
                    else
                    {
                        // The failure path re-enables the clicked button and shows the server
                        // message. onRecruit sent no lock for ten recruits, so no unlock
                        // notification is sent here.
                        if (tempRectuitg != null)
                        {
                            tempRectuitg.GetComponent<UnityEngine.BoxCollider>().enabled = true;
                        }
                        gameStatus.TipsType = (byte)2;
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
            }
        }

        /// <summary>
        /// Returns from a result to the recruit menu. It clears the hero view and the ten cards and
        /// restarts initEffect to rebuild the effect pairs destroyed during the recruit. Both
        /// panels and all buttons come back, and the countdown is reloaded. Clicks are allowed
        /// again at once, without waiting for the effects to load.
        /// </summary>
        private void activeMenu()
        {
            this.SendNotification("REMOVE_SOLDIER_VIEW");
            if (tenSoldierg != null)
            {
                for (int i = 0; i < tenSoldierg.Length; ++i)
                {
                    UnityEngine.Object.Destroy(tenSoldierg[i]);
                }
            }
            this.enterTenButton.gameObject.SetActive(false);
            this.panSoldierDetails.gameObject.SetActive(false);
            this.churchView.StartCoroutine(this.initEffect());
            this.panMisc.gameObject.SetActive(true);
            this.panRecruit.gameObject.SetActive(true);
            SendNotification("ADD_ALLBUTTONBOXCOLLODER");
            SendNotification("NOTIFICATION_SOLDIERMENU_SHOWING");
            this._timerLab.Second = gameStatus.ChurchRefreshTime0;
            this.isDiamondInitCompleted = true;
        }

        /// <summary>
        /// 根据招人等级，隐藏其中的不需要的三个特效物体
        /// </summary>
        void removeUnusedGameObject()
        {
            // Keeps only the pair at index recruitType and activates its base. The other diamonds
            // and bases are destroyed, so activeMenu must rerun initEffect before another recruit.
            panMisc.gameObject.SetActive(false);
            panRecruit.gameObject.SetActive(false);
            for (int i = 0; i < effectDiamondGOs.Length; i++)
            {
                if (i == this.recruitType)
                {
                    this.effectBottomGOs[i].gameObject.SetActive(true);
                }
                else
                {
                    UnityEngine.Object.Destroy(this.effectBottomGOs[i]);
                    UnityEngine.Object.Destroy(this.effectDiamondGOs[i]);
                }
            }
        }
        /// <summary>
        /// Dispatches on the name of the GameObject whose tween ended. The base effects, named
        /// MagicCP{i}_{i}, fall through to default.
        /// </summary>
        public override void OnObjectTweenOver(GameObject obj)
        {
            base.OnObjectTweenOver(obj);

            switch (obj.name)
            {
                case "MagicCP0":
                    churchView.StartCoroutine(initBoostEffect());
                    break;
                case "MagicCP1":
                    // MagicCP1 serves both advanced single recruits (magicType 0) and ten recruits
                    // (magicType 1). Tiers 0 and 2 always play the single-recruit effect.
                    if (magicType == 0)
                    {
                        churchView.StartCoroutine(initBoostEffect());
                    }
                    else if(magicType == 1)
                    {
                        churchView.StartCoroutine(initTenEffect());
                    }
                        
                    break;
                case "MagicCP2":
                    churchView.StartCoroutine(initBoostEffect());
                    break;
                // Keeps the ring pulsing by alternating states 1 and 2. Once the ring is
                // destroyed, with ringtype set to 0, the pulse stops.
                case "ringg":
                    if (ringg != null)
                    {
                        if (ringtype == 1)
                        {
                            addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one, new Color32(255, 255, 255, 255));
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
                case "tweenLabel":
                    // soldierTweenType counts 0 to 9. Each end of the tweenLabel tween moves the
                    // next card. After the tenth card, labels are enabled, the enter button
                    // appears, and every hero whose star config is 4 gets a looping tenbuff
                    // animation at depth 100 so it draws above the cards.
                    if (soldierTweenType < 9)
                    {
                        soldierTweenType++;
                        addPositionTween(tenSoldierg[soldierTweenType], UITweener.Method.EaseInOut, 0.2f, new Vector3(-280 + soldierTweenType % 5 * 140, 80 - soldierTweenType / 5 * 180, 0));
                        startTween(true);
                        addPositionTween(tweenLabel.gameObject, UITweener.Method.EaseInOut, 0.2f, Vector3.zero);
                        startTween(true);
                    }
                    else
                    {
                        for (int i = 0; i < tenSoldierg.Length; i++)
                        {
                            UILabel[] labs = tenSoldierg[i].GetComponentsInChildren<UILabel>();
                            foreach (var item in labs)
                            {
                                item.enabled = true;
                            }
                        }
                        enterTenButton.gameObject.SetActive(true);
                        for (int i = 0; i < tenSoldierg.Length; i++)
                        {
                            if (Configration.herostarConfig[tenSoldier[i]] == 4)//是四星紫英雄
                            {
                                FSpriteAnimation anim=churchView.AddAnimation(tenSoldierg[i], "tenbuff", Vector3.zero, Vector3.one, "shopAtlas", "tenbuff", true);
                                anim.type=FSpriteAnimation.LoopType.ToFirst;
                                anim.SetFps(4);
                                var sprites=anim.GetComponentsInChildren<UISprite>();
                                foreach (var sprite in sprites)
                                {
                                    sprite.depth = 100;
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 按钮回应事件
        /// </summary>
        /// <param name="type"></param>
        void onRecruit(string type)
        {


            // Turns a button name into a request. Tiers are sent as the byte of
            // MSG_SHOP_CALLSOLDIER, and the ten recruit sends MSG_SHOP_REFRESH10TIMES with no
            // payload.
            switch (type)
            {

                case "tenRecruitButton":
                    recruitType = 1;
                    magicType = 1;
                    Message msg2 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_REFRESH10TIMES);

                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg2;
                    break;
                case "normalRecruitButton":
                    // A normal recruit is refused with a tip when no guide arrow exists, the
                    // refresh time is nonzero and no equipment id 396 is held. Destroy takes
                    // effect at the end of the frame, so an arrow destroyed earlier in the same
                    // OnClick still counts as present here.
                    if (arrowFsa == null && gameStatus.ChurchRefreshTime0 != 0 && myInfo.countEquipmentById(396) == 0)//没有将领令的情况下，不允最近一次停留便召唤
                    {
                        tempRectuitg.GetComponent<UnityEngine.BoxCollider>().enabled = true;
                        gameStatus.TipsType = (byte)2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_ChurchMediator_628_0");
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
                        // Buttons are locked before the request, and ADD_ALLBUTTONBOXCOLLODER or
                        // activeMenu unlocks them later.
                        SendNotification(REMOVE_ALLBUTTONBOXCOLLODER);
                        recruitType = 0;
                        Message msg = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_CALLSOLDIER);
                        msg.writeByte((byte)this.recruitType);

                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                    }
                    break;
                case "advancedRecruitButton":
                    SendNotification(REMOVE_ALLBUTTONBOXCOLLODER);
                    magicType = 0;
                    recruitType = 1;
                    Message msg1 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_CALLSOLDIER);
                    msg1.writeByte((byte)this.recruitType);

                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg1;
                    break;
                case "expertRecruitButton":
                    // The expert tier is checked here, not in OnClick. Below 100 shop value the
                    // request is not sent, and a tip is shown instead.
                    if (myInfo.ShopValue >= 100)
                    {
                        recruitType = 2;
                        Message msg3 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_CALLSOLDIER);
                        msg3.writeByte((byte)this.recruitType);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg3;
                    }
                    else
                    {
                        gameStatus.TipsType = (byte)2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_ChurchMediator_667_0");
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

        private void removeLights()
        {
            // Fields are set to null after Destroy so that addLights rebuilds the lights next
            // time.
            if (light2Down != null)
            {
                UnityEngine.Object.Destroy(light2Down);
                light2Down = null;
            }
            if (light2Up != null)
            {
                UnityEngine.Object.Destroy(light2Up);
                light2Up = null;
            }
        }

        /// <summary>
        /// 移除Mediator
        /// </summary>
        public override void OnRemove()
        {
            // The closing notification is sent before base.OnRemove. Any hero view mediator still
            // registered is removed, and hall music resumes if music is on.
            this.SendNotification("NOTIFICATION_SOLDIERMENU_CLOSING");
            base.OnRemove();
            if (Facade.HasMediator("MEDIATOR_SoldierMediator"))
            {
                Facade.RemoveMediator("MEDIATOR_SoldierMediator");
            }

            if (gameStatus.IsMusic)
            {
                AudioController.PlayMusic("bg_gamehall");
            }
        }

        #region 视图组件事件处理
        public override void OnDrag(GameObject sender, Vector2 delta)
        {
            base.OnDrag(sender, delta);
            // Only drags on the view root count. A horizontal move of more than 5 units per event
            // rotates the hero one step toward the drag direction.
            if (sender.name.Equals("ChurchView"))
            {
                if (delta.x > 5f || delta.x < -5)
                {
                    if (delta.x > 0)
                    {
                        SendNotification("ROTATE_SOLDIER_RIGHT");
                    }
                    else if (delta.x < 0)
                    {
                        SendNotification("ROTATE_SOLDIER_LEFT");
                    }
                }
                delta = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }
        }

        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            // Every click is ignored while the effects are unready or a confirm or dedication is
            // in progress.
            if (!this.isDiamondInitCompleted)
            {
                return;
            }

            switch (sender.name)
            {
                case "ChurchView":
                    SendNotification("SOLDIER_ON_CLICK");
                    break;
                case "enterTenButton":
                    activeMenu();
                    this.churchView.getSprite("addgold").gameObject.SetActive(true);
                    break;
                case "closeButton":
                    // The mediator removes itself first, and the rest of this case still runs:
                    // lights off, hero view removed, hall opened if missing, and the church timer
                    // shown or hidden by whether the refresh time is still positive.
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    SendNotification(REMOVE_LIGHTS_IN_CHURCHMediator);
                    Facade.RemoveMediator("MEDIATOR_SoldierMediator");
                    if (!Facade.HasMediator("MEDIATOR_GameHallMediator"))
                    {
                        SendNotification("CMD_PopupMenuCommand", typeof(GameHallMediator));
                    }

                    if (Facade.HasMediator("MEDIATOR_MyStatusMediator"))
                    {
                        SendNotification("SHOW_MYCOMBAT");
                    }

                    waitingForEmploySoldierId = 0;
                    UnityEngine.Debug.LogWarning("churchrefreshtime0=" + gameStatus.ChurchRefreshTime0);
                    if (gameStatus.ChurchRefreshTime0 > 0)//是我们设定的倒计时器
                    {
                        SendNotification("HIDE_CHURCH_TIME");
                    }
                    else
                    {
                        SendNotification("SHOW_CHURCH_TIME");
                    }
                    break;
                case "addgold":
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    gameStatus.IsVip = false;
                    SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator));
                    break;
                case "handbookButton":
                    // The effect holder is hidden while another screen opens on top of it.
                    // SHOW_DIAMONDHOLDER shows it again.
                    diamondHolderGO.SetActive(false);
                    SendNotification("CMD_PopupMenuCommand", typeof(HandBookMediator));
                    break;
                case "comboButton":
                    //记录组合界面的点击次数
                    Dictionary<string, string> tempdict = new Dictionary<string, string>();
                    tempdict["游戏账号"] = gameStatus.Username;
                    tempdict["角色等级"] = "" + myInfo.Level;
                    tempdict["点击事件"] = "召唤界面组合点击次数";
                    // Counts clicks on the combo screen under the account name and player level.
                    Umeng.Analytics.Event("addstatistical2", tempdict, 1);
                    diamondHolderGO.SetActive(false);
                    SendNotification("CMD_PopupMenuCommand", typeof(ShowComboMediator));
                    break;
                case "normalRecruitButton":
                    churchView.getSprite("addgold").gameObject.SetActive(false);
                    isdel = false;
                    // Remembers the button and disables it before the request, so the same button
                    // cannot fire twice. The guide arrow and ring are removed at the same time.
                    tempRectuitg = sender;
                    tempRectuitg.GetComponent<UnityEngine.BoxCollider>().enabled = false;
                    if (arrowFsa != null)
                    {
                        UnityEngine.Object.Destroy(arrowFsa.gameObject);
                    }
                    if (ringg != null)
                    {
                        ringtype = 0;
                        MonoBehaviour.Destroy(ringg);
                    }
                    onRecruit(sender.name);
                    break;
                case "tenRecruitButton":
                    // A ten recruit needs gold of at least costValue[1][1]. Otherwise a yes/no
                    // dialog offers the VIP screen, with this mediator passed so the "tovip"
                    // result reaches OnDialogResult.
                    if (myInfo.Gold < Configration.costValue[1][1])
                    {
                        SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(
                           OpenWindowParmVO.OpenMode.Popup,
                           typeof(OptionDialogMediator),
                           new object[] {
                                    OptionDialogMediator.DialogType.YesNo,
                                    this,
                                    Common.getLocaleString("cs_SoldierMenuMediator_1344_0"),
                                    Common.getLocaleString("cs_BuyItemMediator2_300_0"),
                                    new string[]{ "tovip", "cancel" }
                                }));
                    }
                    else
                    {
                        churchView.getSprite("addgold").gameObject.SetActive(false);
                        isdel = false;
                        if (arrowFsa != null)
                        {
                            UnityEngine.Object.Destroy(arrowFsa.gameObject);
                        }
                        if (ringg != null)
                        {
                            ringtype = 0;
                            MonoBehaviour.Destroy(ringg);
                        }
                        tempRectuitg = sender;
                        tempRectuitg.GetComponent<UnityEngine.BoxCollider>().enabled = false;
                        onRecruit(sender.name);
                    }
                    break;
                case "advancedRecruitButton":
                    // An advanced recruit proceeds when equipment id 398 is held or gold covers
                    // costValue[0][1]. Otherwise the same VIP dialog opens.
                    if (this.myInfo.countEquipmentById(398) <= 0 && myInfo.Gold < Configration.costValue[0][1])//没有回生丹
                    {
                        SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(
                           OpenWindowParmVO.OpenMode.Popup,
                           typeof(OptionDialogMediator),
                           new object[] {
                                    OptionDialogMediator.DialogType.YesNo,
                                    this,
                                    Common.getLocaleString("cs_SoldierMenuMediator_1344_0"),
                                    Common.getLocaleString("cs_BuyItemMediator2_300_0"),
                                    new string[]{ "tovip", "cancel" }
                                }));
                    }
                    else
                    {
                        churchView.getSprite("addgold").gameObject.SetActive(false);
                        isdel = false;
                        if (arrowFsa != null)
                        {
                            UnityEngine.Object.Destroy(arrowFsa.gameObject);
                        }
                        if (ringg != null)
                        {
                            ringtype = 0;
                            MonoBehaviour.Destroy(ringg);
                        }
                        tempRectuitg = sender;
                        tempRectuitg.GetComponent<UnityEngine.BoxCollider>().enabled = false;
                        onRecruit(sender.name);
                    }

                    break;
                case "expertRecruitButton":
                    churchView.getSprite("addgold").gameObject.SetActive(false);
                    isdel = false;
                    tempRectuitg = sender;
                    tempRectuitg.GetComponent<UnityEngine.BoxCollider>().enabled = false;
                    onRecruit(sender.name);
                    break;
                case "confirmRecruitButton": //点击确认招人
                    // Blocks clicks for the rest of this step. At guide step 18 confirming closes
                    // the screen, advances the guide, reports the step and returns to the guide.
                    // Otherwise activeMenu reopens the menu and allows clicks again.
                    isDiamondInitCompleted = false;
                    //招募指引设置
                    if (this.gameStatus.NewbieGuideStep == 18)
                    {
                        SendNotification(REMOVE_LIGHTS_IN_CHURCHMediator);
                        Facade.RemoveMediator("MEDIATOR_SoldierMediator");
                        Facade.RemoveMediator(MEDIATOR_NAME);

                        gameStatus.NewbieGuideStep++;
                        gameStatus.saveUserProfile();

                        Message newbieGuide1 = new Message(MSG_Define.MSGSORT_LOGIN, 0x11);
                        newbieGuide1.writeByte(gameStatus.NewbieGuideStep);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = newbieGuide1;
                        SendNotification("NOTIFICATION_GUIDE_RETURN");
                    }
                    else
                    {
                        activeMenu();
                        this.churchView.getSprite("addgold").gameObject.SetActive(true);
                    }
                    break;
                case "soldierDedicationButton": //奉献金币
                    // Marks a dedication as started, so REPLAYMEDIATOR may reset the menu later,
                    // and asks for confirmation through a yes/no dialog.
                    isdel = true;
                    SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(
                               OpenWindowParmVO.OpenMode.Popup,
                               typeof(OptionDialogMediator),
                               new object[] {
                                    OptionDialogMediator.DialogType.YesNo,
                                    this,
                                    Common.getLocaleString("cs_ChurchMediator_710_0"),
                                    Common.getLocaleString("cs_ChurchMediator_710_1"),
                                    new string[]{ "soldierDedication", "cancel" }
                                }));

                    break;
            }
        }

        public override void OnDialogResult(string result)
        {
            base.OnDialogResult(result);

            // The three recruit results send the same call request as onRecruit for tiers 0, 1 and
            // 2, after locking the buttons.
            if (result.Equals("normalRecruit"))
            {
                SendNotification(REMOVE_ALLBUTTONBOXCOLLODER);
                recruitType = 0;
                Message msg = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_CALLSOLDIER);
                msg.writeByte((byte)this.recruitType);

                Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;

            }
            else if(result.Equals("advancedRecruit"))
            {
                SendNotification(REMOVE_ALLBUTTONBOXCOLLODER);
                recruitType = 1;
                Message msg = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_CALLSOLDIER);
                msg.writeByte((byte)this.recruitType);

                Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;

            }
            else if (result.Equals("expertRecruit"))
            {
                SendNotification(REMOVE_ALLBUTTONBOXCOLLODER);
                recruitType = 2;
                Message msg = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_CALLSOLDIER);
                msg.writeByte((byte)this.recruitType);

                Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;

            }
            else if (result.Equals("soldierDedication"))//送去(兑换)
            {
                
                    // Sends the dedication request for the soldier currently shown. processSoldier
                    // handles the reply, and clicks stay blocked until isDiamondInitCompleted is
                    // set again, for example by activeMenu.
                    Message msg = new Message(MSG_Define.MSG_SOLDIER, MSG_Define.MSG_SOLDIER_FIRE);
                    msg.writeInt(sdata.sid);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;

                    isDiamondInitCompleted = false;
                    churchView.getSprite("addgold").gameObject.SetActive(true);
                  
            }else if(result.Equals("tovip")){
                // Same as the addgold button: this mediator is removed and the VIP screen opens
                // with IsVip cleared.
                Facade.RemoveMediator(MEDIATOR_NAME);
                gameStatus.IsVip = false;
                SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator));
            }
        }
        #endregion
    }


}
