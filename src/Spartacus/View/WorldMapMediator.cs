/*
 * Runs the exploration world map screen as a PureMVC mediator: it builds the map icons, path
 * points, clouds and ambient effects, then reacts to notifications and clicks. OnRegister reads
 * the player and game-status data from proxies. OnInitializeViewCompleted looks up the view's
 * widgets, derives a state for each map, builds the icons through showWorldIcon and hides the
 * clouds over maps already reached. When a map has just been unlocked, OnObjectTweenOver drives a
 * chain of tweens: each finished position tween on alphalabel_0 moves rewardtype one step through
 * the reward reveal and the cloud fade, and further tweens drive the path fill and the icon
 * pop-in. Clicking a map icon parses the icon's object name into the shared game status, then
 * opens the search dialog.
 */
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.IO;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using PureMVC.Interfaces;
using UnityEngine;
using Assets.valdaren.framework.ui;
using System.Collections.Generic;
using System.Xml;
using System;

namespace Assets.valdaren.Spartacus.View
{
    /// <summary>
    /// Mediator for the world map. Its view is created in the constructor, but widget lookups
    /// happen only in OnInitializeViewCompleted, so every field bound there is null until that
    /// callback has run.
    /// </summary>
    class WorldMapMediator : ValdarenMediator
    {
        /// <summary>
        /// Declared with new so it hides the base constant, and passed to the base constructor as
        /// the registration name.
        /// </summary>
        public new const string MEDIATOR_NAME = "MEDIATOR_WorldMapMediator";
        /// <summary>
        /// Receiving this name or HIDE_WORLDMAPMEDIATOR makes HandleNotification activate or
        /// deactivate the whole view GameObject.
        /// </summary>
        public const string SHOW_WORLDMAPMEDIATOR = "SHOW_WORLDMAPMEDIATOR";
        public const string HIDE_WORLDMAPMEDIATOR = "HIDE_WORLDMAPMEDIATOR";

        /// <summary>
        /// Shared game state fetched in OnRegister. searchtempid, NewMapType and NewbieGuideStep
        /// read here steer the reveal sequence and the guide, and OnClick writes the search fields
        /// back into it.
        /// </summary>
        private GameStatusVO gameStatus;
        private WorldMapView worldmapView;
        private UIPanel worldmappanel;
        private MyInfoVo myInfo;

        private GameObject mapButtonMenug;
        private GameObject dialogMenug;
        private GameObject rotateDialogMenug;
        private UISprite returncityUI;


        private FSpriteAnimation arrowFsa;
        float delaytime = 0f;
        /// <summary>
        /// Read by showDialog at index mapID - 1. showWorldIcon sizes it to the number of map
        /// entries in the config.
        /// </summary>
        private int[] mapx;
        private int[] mapy;
        /// <summary>
        /// Drifting cloud sprites spawned by worldUpdate. _clouds holds the second sprite created
        /// 50 units lower for each one, and both lists are moved and culled in step.
        /// </summary>
        List<UISprite> clouds = new List<UISprite>();
        List<UISprite> _clouds = new List<UISprite>();
        /// <summary>
        /// Per-map display state indexed by map index: 0 hides the map, 1 or 2 shows it. The value
        /// also becomes the last part of the icon's object name, which OnClick parses.
        /// </summary>
        private short[] worldID;
        /// <summary>
        /// Filled by showWorldIcon from the map config's name attribute. mapname takes the text
        /// before '|' and maplv the text after it, both stored at id - 1.
        /// </summary>
        private string[] mapname;
        private string[] maplv;

        /// <summary>
        /// The 28 static cloud sprites cloudImg_0..cloudImg_27. cloudActvie is the running total of
        /// cloudCount (3, 3+2=5, 5+2=7, 7+4=11, ... up to 28), so cloud group k holds indices
        /// cloudActvie[k]-cloudCount[k] up to cloudActvie[k]-1 and belongs to map index k+1.
        /// Example: group 2 is clouds 5 and 6. Map index 0 has no clouds.
        /// </summary>
        private UISprite[] cloudUI = new UISprite[28];
        private UILabel tweenLabel;
        private UILabel cloudLabel;
        /// <summary>
        /// Local positions of the 12 map icons, indexed by map index. The reveal sequence also uses
        /// them as the target for a newly unlocked icon.
        /// </summary>
        private Vector3[] worldXY = new Vector3[] { new Vector3(-337, -146), new Vector3(-178, -133), new Vector3(-17, -163), new Vector3(98, -96), 
                                                   new Vector3(302, -82),new Vector3(274,93), new Vector3(69, 43), new Vector3(-34,140), new Vector3(-111, -11), new Vector3(-270, -8),
                                                   new Vector3(-198,116),new Vector3(-321,149)};
        //每个地图上的云的数量
        private byte[] cloudCount = new byte[] { 3, 2, 2, 4, 3, 4, 2, 2, 2, 2, 2 };
        //每张地图加载后总共显示的云的数量
        private byte[] cloudActvie = new byte[] { 3, 5, 7, 11, 14, 18, 20, 22, 24, 26, 28 };
        /// <summary>
        /// Looked up in OnInitializeViewCompleted, where every child sprite gets a top-right pivot
        /// before the animation is moved to (-305, 100).
        /// </summary>
        private FSpriteAnimation fireAnimation;


        /// <summary>
        /// Two reward slots. Step 6 of the reveal writes slot clearindex for each config entry of
        /// the map, so a map's reward config must hold at most two entries.
        /// </summary>
        private GameObject[] rewarditemg = new GameObject[2];
        private UISprite[] rewardbg = new UISprite[2];
        private UISprite[] rewarditembg = new UISprite[2];
        private UILabel[] rewarditemname = new UILabel[2];
        private UILabel[] alphalabel = new UILabel[2];
        private UISprite rewardbgui;
        private UISprite rewardlabel_0ui;
        private UISprite rewardlabel_1ui;
        private UISprite alpharewardlabelui;
        private GameObject showrewardg;
        private GameObject rewardallitemg;
        /// <summary>
        /// Step counter of the reward reveal. showRewardMenu sets it to 1, and each alphalabel_0
        /// tween completion advances it. It is only read inside the alphalabel_0 case.
        /// </summary>
        private byte rewardtype = 0;
        private UISprite mailbuttonui;

        /// <summary>
        /// One reader shared by HandleNotification and processWorldMap. Both reset the buffer and
        /// start at position 1, which skips the first byte of each packet.
        /// </summary>
        private DataInputStream dis = new DataInputStream();

        /// <summary>
        /// Keeps the pointUpdate coroutine looping. The cloudLabel tween completion sets it to true
        /// and the tweenLabel completion clears it, which ends the coroutine at its next check.
        /// </summary>
        private bool isRunning;
        //显示点武器类型 1为点变大 2为地图变大
        private byte pointType;

        GameObject bridPanelg;

        //鼾睡的小人
        private FSpriteAnimation sleepdowfsa;

        private string scaleName;

        /// <summary>
        /// Fill direction for each of the 11 path segments, indexed by searchtempid - 1: 1 fills
        /// horizontally, 2 fills vertically.
        /// </summary>
        byte[] linetype = new byte[] { 1, 1, 1, 1, 2, 1, 2, 2, 1, 2, 1 };
        /// <summary>
        /// Icons indexed by map index, left null for maps whose worldID is 0. mapCount counts the
        /// icons built and serves as a loop bound over allmapg, so it relies on the shown maps
        /// occupying the leading indices.
        /// </summary>
        private GameObject[] allmapg;
        private byte mapCount;


        /// <summary>
        /// Path segments point_0..point_10. Segment k leads into map index k+1, which is why
        /// showWorldIcon enables pointui[index - 1] for each shown map after the first.
        /// </summary>
        private UISprite[] pointui = new UISprite[11];


        /// <summary>
        /// Pulsing guide highlight. ringtype alternates between 1 and 2 to flip the pulse direction
        /// each time the tween ends, and it is set to 0 whenever the ring is destroyed.
        /// </summary>
        GameObject ringg;//炫光
        byte ringtype = 0;

        static Dictionary<string, int> qa;
        static Dictionary<string, int> qb;
        static Dictionary<string, int> qc;

        /// <summary>
        /// Creates a fresh GameObject carrying the WorldMapView component and passes it to the base
        /// class as this mediator's view.
        /// </summary>
        public WorldMapMediator()
            : base(MEDIATOR_NAME, (new GameObject("worldmapView")).AddComponent<WorldMapView>(), false)
        {

        }

        /// <summary>
        /// Returns the notification names this mediator subscribes to. HandleNotification switches
        /// on these names.
        /// </summary>
        public override System.Collections.Generic.IList<string> ListNotificationInterests()
        {
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            list.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_EXPLORE]);
            list.Add("NOTIFICATION_SOLDIERMENU_CLOSING");
            list.Add("NOTIFICATION_SOLDIERMENU_SHOWING");
            list.Add("NOTIFICATION_FORMATION_CLOSING");
            list.Add("NOTIFICATION_FORMATION_SHOWING");
            list.Add(SHOW_WORLDMAPMEDIATOR);
            list.Add(HIDE_WORLDMAPMEDIATOR);
            list.Add("NOTIFICATION_GUIDE_CHANGED");
            
            return list;
        }

        /// <summary>
        /// Releases effect assets when the mediator is removed. Each cached effect bundle is
        /// unloaded with its loaded objects and disposed, except entries whose URL contains
        /// "HateBlow-19". Each entry has its own try/catch, so one failing unload is logged without
        /// stopping the rest.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            foreach (WWW temp in Configration.effectDic.Values)
            {
                try
                {
                    if (temp.url.IndexOf("HateBlow-19") != -1)
                        continue;

                    temp.assetBundle.Unload(true);
                    temp.Dispose();
                }
                catch (Exception e)
                {
                    Debug.Log(e.Message);
                }
            }
            // Cleared after the loop because a dictionary cannot be modified while it is being
            // enumerated.
            Configration.effectDic.Clear();
            ResourceCache.Instance.clearWWWResource();
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Fetches the player and status data before the view reports ready, so
        /// OnInitializeViewCompleted can rely on gameStatus. The loading overlay shown here is
        /// hidden at the end of OnInitializeViewCompleted.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            SendNotification("MEDIATOR_NAME_SHOW_LOADING");
        }

        /// <summary>
        /// Starts step 1 of the reward reveal: the panel appears with the item group hidden, and
        /// the first label slides in from the left. Setting rewardtype to 1 makes the next
        /// alphalabel_0 completion run step 2.
        /// </summary>
        private void showRewardMenu()
        {
            showrewardg.SetActive(true);
            // Resets the label off-screen and collapses it to height 15, so step 2 can grow it
            // back to 44.
            rewardlabel_0ui.transform.localPosition = new Vector3(-600,0,0);
            rewardlabel_0ui.SetDimensions(194, 15);
            rewardallitemg.SetActive(false);

            addTween(ValdarenMediator.TweenType.Position, rewardlabel_0ui.gameObject, UITweener.Method.EaseInOut, 0.4f, Vector3.zero);
                startTween(true);
            addTween(ValdarenMediator.TweenType.Position, alphalabel[0].gameObject, UITweener.Method.EaseInOut, 0.4f, Vector3.zero);
                startTween(true);
            rewardtype = 1;
        }

        /// <summary>
        /// Dispatches on the name of the GameObject whose tween just finished, which is how the
        /// multi-stage animations are chained.
        /// </summary>
        public override void OnObjectTweenOver(GameObject obj)
        {
            base.OnObjectTweenOver(obj);
            switch (obj.name)
            {
                // In every step the alphalabel_0 label is tweened to Vector3.zero, with a duration
                // equal to that step's visible tween. Its completion therefore marks when the next
                // step may begin.
                case "alphalabel_0":
                    if (rewardtype == 1)
                    {
                        // Step 2: grows the first label's height from 15 to 44 over 0.3 s.
                        addTween(ValdarenMediator.TweenType.Height, rewardlabel_0ui.gameObject, UITweener.Method.EaseInOut, 0.3f, new Vector3(194, 44, 1));
                        startTween(true);
                        addTween(ValdarenMediator.TweenType.Position, alphalabel[0].gameObject, UITweener.Method.EaseInOut, 0.3f, Vector3.zero);
                        startTween(true);
                        rewardtype = 2;
                    }
                    else if (rewardtype == 2)
                    {
                        // Step 3: a flash overlay at alpha 80 expands to 388×88.
                        alpharewardlabelui.color = new Color32(255, 255, 255, 80);
                        addTween(ValdarenMediator.TweenType.Height, alpharewardlabelui.gameObject, UITweener.Method.EaseInOut, 0.2f, new Vector3(388, 88, 1));
                        startTween(true);
                        addTween(ValdarenMediator.TweenType.Position, alphalabel[0].gameObject, UITweener.Method.EaseInOut, 0.2f, Vector3.zero);
                        startTween(true);
                        rewardtype = 3;
                    }
                    else if (rewardtype == 3)
                    {
                        // Step 4: hides the flash, shows the item group with both slots still
                        // hidden, makes the second label transparent and grows the background to
                        // 400×180.
                        alpharewardlabelui.color = new Color32(255, 255, 255, 0);
                        rewardallitemg.SetActive(true);
                        rewarditemg[0].SetActive(false);
                        rewarditemg[1].SetActive(false);
                        rewardlabel_1ui.color = new Color32(255, 255, 255, 0);
                        addTween(ValdarenMediator.TweenType.Height, rewardbgui.gameObject, UITweener.Method.EaseInOut, 0.4f, new Vector3(400, 180, 1));
                        startTween(true);
                        addTween(ValdarenMediator.TweenType.Position, alphalabel[0].gameObject, UITweener.Method.EaseInOut, 0.4f, Vector3.zero);
                        startTween(true); 
                        rewardtype = 4;
                    }
                    else if (rewardtype == 4)
                    {
                        // Step 5: fades the second label in to full opacity over 0.6 s.
                        addTween(ValdarenMediator.TweenType.Color, rewardlabel_1ui.gameObject, UITweener.Method.EaseInOut, 0.6f, new Color32(255, 255, 255, 255));
                        startTween(true);
                        addTween(ValdarenMediator.TweenType.Position, alphalabel[0].gameObject, UITweener.Method.EaseInOut, 0.3f, Vector3.zero);
                        startTween(true);
                        rewardtype = 5;
                    }
                    else if (rewardtype == 5)
                    {
                        // Step 6: fills the two reward slots from the reward config entries whose
                        // map_id equals gameStatus.searchtempid.
                        rewarditemg[0].SetActive(true);
                        rewarditemg[1].SetActive(true);
                        XmlNodeList itemsConfig = Configration.MapRewardConfig.SelectNodes("ExploreMapReward[@map_id=" + gameStatus.searchtempid + "]");
                        Debug.Log("itemsConfig.Count" + itemsConfig.Count);
                        for (int clearindex = 0; clearindex < itemsConfig.Count; clearindex++)
                        {
                            XmlElement e1 = (XmlElement)itemsConfig[clearindex];
                            string atlasName = null;
                            // The item's type, looked up by item id, picks the atlas. Example:
                            // type 3 gives equipAtlas, type 20 materialAtlas, type 14 mallAtlas.
                            // Any type not listed leaves atlasName null.
                            int typeIndex = Configration.equiptype[int.Parse(e1.GetAttribute("item_id"))];
                            Debug.Log("type" + typeIndex);
                            switch (typeIndex)
                            {
                                case 0:
                                case 1:
                                case 2:
                                case 3:
                                case 4:
                                case 5:
                                    atlasName = "equipAtlas";
                                    break;
                                case 6:
                                case 7:
                                case 10:
                                case 18:
                                case 20:
                                case 22:
                                    atlasName = "materialAtlas";
                                    break;
                                case 8:
                                case 9:
                                case 11:
                                case 14:
                                case 15:
                                case 16:
                                case 17:
                                case 19:
                                case 21:
                                    atlasName = "mallAtlas";
                                    break;
                            }
                            Debug.Log("atlasName" + atlasName);
                            // Types 22, 20 and 10 get overlays from the equipment config. A
                            // positive extendvalue0 adds a job icon, and extendvalue1 chooses the
                            // star sprite.
                            if (typeIndex == 22 || typeIndex == 20 || typeIndex == 10)
                            {
                                UISprite bg1 = worldmapView.AddImage(rewarditemg[clearindex], "equipimg", atlasName,
                                    "equip_" + Configration.getEquipmentIcon(int.Parse(e1.GetAttribute("item_id"))), new Vector3(0, 2, 0), Vector3.one,
                                    UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                                XmlElement equipElement = Configration.getEquipmentConfig(int.Parse(e1.GetAttribute("item_id")));
                                if (equipElement != null)
                                {
                                    if (int.Parse(equipElement.GetAttribute("extendvalue0")) > 0)
                                    {
                                        // Type 10 uses an equip_ sprite sliced to 33×32. The other
                                        // two types use a blueprintjob_ sprite at its native size.
                                        if (typeIndex == 10)
                                        {
                                            worldmapView.AddImage(rewarditemg[clearindex], "jobimg", atlasName, "equip_" + int.Parse(equipElement.GetAttribute("extendvalue0")),
                                                new Vector3(0, 0, 0), new Vector3(33,32,1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                                        }
                                        else
                                        {
                                            worldmapView.AddImage(rewarditemg[clearindex], "jobimg", atlasName, "blueprintjob_" + int.Parse(equipElement.GetAttribute("extendvalue0")),
                                                new Vector3(0, 0, 0), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                                        }
                                    }
                                    // An extendvalue1 of 1 to 4 puts a left-pivoted star at x =
                                    // -30, anchored to bg1. Any other value, for example 5, puts a
                                    // right-pivoted star at x = 29 with the mirrored anchor
                                    // offsets.
                                    if (int.Parse(equipElement.GetAttribute("extendvalue1")) > 0 && int.Parse(equipElement.GetAttribute("extendvalue1")) < 5)
                                    {
                                        UISprite star1 = worldmapView.AddImage(rewarditemg[clearindex], "starimg", atlasName, "blueprintstar_" + int.Parse(equipElement.GetAttribute("extendvalue1")),
                                        new Vector3(-30, 1, 0), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal);
                                        Configration.setAnchor(star1, bg1, 0, star1.width, 3, 3 + star1.height, 0, 0, 0, 0);
                                    }
                                    else
                                    {
                                        UISprite star1 = worldmapView.AddImage(rewarditemg[clearindex], "starimg", atlasName, "blueprintstar_" + int.Parse(equipElement.GetAttribute("extendvalue1")),
                                        new Vector3(29, 1, 0), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right, UISprite.FillDirection.Horizontal);
                                        Configration.setAnchor(star1, bg1, -star1.width, 0, 3, 3 + star1.height, 1, 1, 0, 0);
                                    }
                                }
                            }
                            else
                            {
                                worldmapView.AddImage(rewarditemg[clearindex], "equipimg", atlasName,
                                    "equip_" + Configration.getEquipmentIcon(int.Parse(e1.GetAttribute("item_id"))), new Vector3(0, 0, 0), Vector3.one,
                                    UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                            }
                            // The label text comes from the name table indexed by the item id
                            // parsed as a short.
                            rewarditemname[clearindex].text = Configration.allequipmentName[short.Parse(e1.GetAttribute("item_id"))];
                        }
                        // A 0.8 s timer lets the filled slots stay visible before step 7.
                        addTween(ValdarenMediator.TweenType.Position, alphalabel[0].gameObject, UITweener.Method.EaseInOut, 0.8f, Vector3.zero);
                        startTween(true);
                        rewardtype = 6;
                    }
                    else if (rewardtype == 6)
                    {
                        // Hides the labels and background, then slides the mail button to (-360,
                        // -390), where the items fly in the next step.
                        rewardlabel_0ui.gameObject.SetActive(false);
                        rewardlabel_1ui.gameObject.SetActive(false);
                        rewardbgui.gameObject.SetActive(false);
                        addTween(ValdarenMediator.TweenType.Position, mailbuttonui.gameObject, UITweener.Method.EaseInOut, 0.5f, new Vector3(-360, -390, 0));
                        startTween(true);
                        addTween(ValdarenMediator.TweenType.Position, alphalabel[0].gameObject, UITweener.Method.EaseInOut, 0.5f, Vector3.zero);
                        startTween(true);
                        rewardtype = 7;
                    }
                    else if (rewardtype == 7)
                    {
                        // The next step: each reward slot flies to the mail button's position
                        // while every child sprite and label fades to alpha 0 over 1.2 s.
                        for (int index = 0; index < rewarditemg.Length; index++)
                        {
                            addTween(ValdarenMediator.TweenType.Position, rewarditemg[index].gameObject, UITweener.Method.EaseInOut, 1.2f, new Vector3(-360, -390, 0));
                            startTween(true);

                            UISprite[] arr = rewarditemg[index].GetComponentsInChildren<UISprite>();
                            UILabel[] arr1 = rewarditemg[index].GetComponentsInChildren<UILabel>();
                            
                            foreach (UISprite gg in arr)
                            {
                                addTween(ValdarenMediator.TweenType.Color, gg.gameObject, UITweener.Method.EaseInOut, 1.2f, new Color32(255, 255, 255, 0));
                                startTween(true);
                            }
                            foreach (UILabel gg in arr1)
                            {
                                addTween(ValdarenMediator.TweenType.Color, gg.gameObject, UITweener.Method.EaseInOut, 1.2f, new Color32(255, 255, 255, 0));
                                startTween(true);
                            }
                        }
                        addTween(ValdarenMediator.TweenType.Position, alphalabel[0].gameObject, UITweener.Method.EaseInOut, 1.2f, Vector3.zero);
                        startTween(true);
                        rewardtype = 8;
                    }
                    else if (rewardtype == 8)
                    {
                        // Moves the mail button further left, to x = -450, once the items have
                        // arrived.
                        addTween(ValdarenMediator.TweenType.Position, mailbuttonui.gameObject, UITweener.Method.EaseInOut, 0.4f, new Vector3(-450, -390, 0));
                        startTween(true);
                        addTween(ValdarenMediator.TweenType.Position, alphalabel[0].gameObject, UITweener.Method.EaseInOut, 0.4f, Vector3.zero);
                        startTween(true);
                        rewardtype = 9;
                    }
                    else if (rewardtype == 9)
                    {
                        // Last step: closes the reward panel and fades out the cloud group over
                        // the newest map. activeindex is the highest map index with a positive
                        // worldID.
                        showrewardg.SetActive(false);
                        int activeindex = 0;
                        for (int index = 0; index < worldID.Length; index++)
                        {
                            if (worldID[index] > 0)
                                activeindex = index;
                        }
                        // Example: activeindex 3 selects group 2, which is indices 7-2=5 up to 6.
                        // Cloud 6 (even) drifts 40 units left, cloud 5 (odd) drifts right, and
                        // both fade to alpha 0 over 2 s. activeindex must be at least 1 for the
                        // array index to be valid.
                        for (int index = cloudActvie[activeindex - 1] - cloudCount[activeindex - 1]; index < cloudActvie[activeindex - 1]; index++)
                        {
                            if (index % 2 == 0)
                            {
                                addPositionAndColorTween(cloudUI[index].gameObject, UITweener.Method.EaseInOut, 2f, new Vector3(cloudUI[index].transform.localPosition.x-40, cloudUI[index].transform.localPosition.y, cloudUI[index].transform.localPosition.z), new Color32(255, 255, 255, 0));
                                startTween(true);
                            }
                            else
                            {
                                addPositionAndColorTween(cloudUI[index].gameObject, UITweener.Method.EaseInOut, 2f, new Vector3(cloudUI[index].transform.localPosition.x + 40, cloudUI[index].transform.localPosition.y, cloudUI[index].transform.localPosition.z),new Color32(255, 255, 255, 0));
                                startTween(true);
                            }
                        }
                        // The 2 s cloudLabel tween matches the cloud fade. Its completion starts
                        // the path fill in the cloudLabel case below.
                        addTween(ValdarenMediator.TweenType.Position, cloudLabel.gameObject, UITweener.Method.BounceIn, 2f, Vector3.zero);
                        startTween(true);
                        // Clearing the flag keeps the reveal from replaying the next time the map
                        // opens.
                        gameStatus.NewMapType = 0;
                        rewardtype = 7;
                    }
                    break;
                // End of the icon pop-in: restores the colliders that were disabled when the
                // reveal began, then stops pointUpdate by clearing isRunning.
                case "tweenLabel":
                    for (int index = 0; index < mapCount;index++ )
                    {
                        if (allmapg[index].GetComponent<BoxCollider>() != null)
                        {
                            allmapg[index].GetComponent<BoxCollider>().enabled = true;
                        }
                    }
                    returncityUI.gameObject.GetComponent<BoxCollider>().enabled = true;
                    Debug.Log("1212");
                    allmapg[gameStatus.searchtempid].transform.localScale =Vector3.one;
                    isRunning = false;
                    break;
                // Each completion flips the ring between scale 0.9 at full opacity and scale 0.5
                // at alpha 150, every 0.8 s. The pulse stops once ringtype is reset to 0.
                case "ringg":
                    if (ringg != null)
                    {
                        if (ringtype == 1)
                        {
                            addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.9f, new Color32(255, 255, 255, 255));
                            startTween(true);
                            ringtype = 2;
                        }
                        else if (ringtype == 2)
                        {
                            addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.5f, new Color32(255, 255, 255, 150));
                            startTween(true);
                            ringtype = 1;
                        }
                    }
                    break;
                // Starts the path fill. The coroutine runs on the view component, so deactivating
                // the view GameObject (as HIDE_WORLDMAPMEDIATOR does) also stops it.
                case "cloudLabel":
                    pointType = 1;
                    isRunning = true;
                    worldmapView.StartCoroutine(pointUpdate());
                    break;
            }
            // Runs after any tween. If the finished object is the icon at searchtempid, its scale
            // is reset to one. The length check keeps an out-of-range searchtempid from indexing
            // past the array.
            if (gameStatus.searchtempid < allmapg.Length && obj == allmapg[gameStatus.searchtempid])
                allmapg[gameStatus.searchtempid].transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Binds widgets, builds the map and starts either the new-map reveal or a plain display.
        /// It then adds the ambient effects and removes the game hall mediator.
        /// </summary>
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
            worldmapView = ViewComponent as WorldMapView;
            if (gameStatus.IsMusic)
            {
                AudioController.PlayMusic("bg_search_1");
            }
            // Binds all 28 static clouds by name. Later steps hide or fade them by index range.
            for (int index = 0; index < cloudUI.Length; index++)
            {
                cloudUI[index] = worldmapView.getImage("cloudImg_" + index);
            }
            dialogMenug = worldmapView.getSprite("dialogMenu_1");
            rotateDialogMenug = worldmapView.getSprite("dialogMenu_2");
            tweenLabel = worldmapView.getLabel("tweenLabel");
            cloudLabel = worldmapView.getLabel("cloudLabel");
            bridPanelg = worldmapView.getPane("bridPanel").gameObject;
            
            mapButtonMenug = worldmapView.getSprite("mapButtonMenu");
            showrewardg = worldmapView.getPane("showreward").gameObject;
            rewardallitemg = worldmapView.getSprite("rewardallitem");
            rewardbgui = worldmapView.getImage("rewardbg");
            rewardlabel_0ui = worldmapView.getImage("rewardlabel_0");
            rewardlabel_1ui = worldmapView.getImage("rewardlabel_1");
            alpharewardlabelui = worldmapView.getImage("alpharewardlabel");
            mailbuttonui = worldmapView.getImage("mailbutton");
            for (int index = 0; index < rewarditemg.Length; index++)
            {
                rewarditemg[index] = worldmapView.getSprite("rewarditem_" + index);
                rewardbg[index] = worldmapView.getImage("rewardbg_" + index);
                rewarditemname[index] = worldmapView.getLabel("rewarditemname_" + index);
                alphalabel[index] = worldmapView.getLabel("alphalabel_" + index);
            }
            showrewardg.SetActive(false);
            worldmappanel = worldmapView.getPane("worldmap");
            returncityUI = worldmapView.getImage("returncity");
            // Raises the return button's draw depth and moves its collider to z = -1.
            returncityUI.depth = 300;
            returncityUI.gameObject.GetComponent<BoxCollider>().center = new Vector3(0, 0, -1);

            //设置路径点
            for (int index = 0; index < 11; index++)
            {
                // Every path segment starts hidden. showWorldIcon re-enables those that lead into
                // shown maps.
                pointui[index] = worldmapView.getImage("point_" + index);
                pointui[index].gameObject.SetActive(false);
            }

            // Maps the status list to worldID: a PlaceInfo[0] of 3 or more gives 2, 1 or 2 gives
            // 1, and 0 gives 0. Example: 4 gives 2, 2 gives 1. A negative value matches no branch
            // and keeps the default 0.
            worldID = new short[gameStatus.MapPlaceInfoList.Count];
            for (int i = 0; i < gameStatus.MapPlaceInfoList.Count; i++)
            {
                if (gameStatus.MapPlaceInfoList[i].PlaceInfo[0] >= 3)
                {
                    worldID[i] = 2;
                }
                else if (gameStatus.MapPlaceInfoList[i].PlaceInfo[0] < 3 && gameStatus.MapPlaceInfoList[i].PlaceInfo[0] > 0)
                {
                    worldID[i] = 1;
                }
                else if (gameStatus.MapPlaceInfoList[i].PlaceInfo[0] == 0)
                {
                    worldID[i] = 0;
                }
                Debug.Log("gameStatus.MapPlaceInfoList[" + i + "] =" + gameStatus.MapPlaceInfoList[i].PlaceInfo[0]);
            }
            fireAnimation = worldmapView.getSprite("fireAnimation").GetComponent<FSpriteAnimation>();

            UISprite[] arr = fireAnimation.gameObject.GetComponentsInChildren<UISprite>();
            foreach (UISprite gg in arr)
            {
                gg.pivot = UIWidget.Pivot.TopRight;
            }
            fireAnimation.gameObject.transform.localPosition = new Vector3(-305, 100, 0);
            // Must run before the NewMapType branch below, because that branch uses allmapg and
            // mapCount, which it fills.
            showWorldIcon(worldID);

            // At guide step 3 the return button is locked and the guide popup is opened.
            if (gameStatus.NewbieGuideStep == 3)
            {
                returncityUI.gameObject.GetComponent<BoxCollider>().enabled = false;
                SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
            }
            else if (gameStatus.NewbieGuideStep == 9 || gameStatus.NewbieGuideStep == 15 || gameStatus.NewbieGuideStep == 22)
            {
                // Guide steps 9, 15 and 22 place a pulsing ring and an arrow at the first map. Any
                // old ring is destroyed first so only one exists.
                if (ringg != null)
                {
                    ringtype = 0;
                    GameObject.Destroy(ringg);
                }
                // (-337, -146) is worldXY[0]. A z of -9 keeps the ring in front of the map icons.
                ringg = worldmapView.AddSprite(worldmappanel.gameObject, "ringg", new Vector3(-337, -146,-9), Vector3.one);
                worldmapView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one,
                    UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.5f, new Color32(255, 255, 255, 150));
                startTween(true);
                ringtype = 1;
                arrowFsa = worldmapView.AddAnimation(worldmappanel.gameObject, "arrowAnim", new Vector3(-290, -160, -10), Vector3.one, "npcAtlas", "arrowgogo", true);
                arrowFsa.SetFps(5);
                // Rotates the arrow by 270 degrees about z.
                arrowFsa.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));
                arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
                returncityUI.gameObject.GetComponent<BoxCollider>().enabled = false;
            }

            Debug.LogWarning("gameStatus.NewMapType =" + gameStatus.NewMapType);

            // A new map was just unlocked: hide its icon, block input and start the reward
            // sequence.
            if (gameStatus.NewMapType == 1)
            {
                // Must stay below 12, the length of worldXY. The searchtempid - 1 indexing below
                // also needs it to be at least 1.
                if (gameStatus.searchtempid < 12)
                {
                    // Parks the icon far off-screen until pointUpdate moves it to worldXY and pops
                    // it in.
                    allmapg[gameStatus.searchtempid].transform.localPosition = Vector3.left * 2000;
                    // Disables input on the icons and the return button so nothing can be clicked
                    // mid-sequence. The tweenLabel case re-enables them.
                    for (int index = 0; index < mapCount; index++)
                    {
                        if (allmapg[index].GetComponent<BoxCollider>() != null)
                        {
                            allmapg[index].GetComponent<BoxCollider>().enabled = false;
                        }
                    }
                    returncityUI.gameObject.GetComponent<BoxCollider>().enabled = false;
                    // Chooses the fill axis for the segment leading to the new map and empties it,
                    // so pointUpdate can grow it from 0.
                    if (linetype[gameStatus.searchtempid - 1] == 1)
                    {
                        pointui[gameStatus.searchtempid - 1].fillDirection = UISprite.FillDirection.Horizontal;
                    }
                    else if (linetype[gameStatus.searchtempid - 1] == 2)
                    {
                        pointui[gameStatus.searchtempid - 1].fillDirection = UISprite.FillDirection.Vertical;
                    }
                    pointui[gameStatus.searchtempid - 1].fillAmount = 0f;
                    int activeindex = 0;
                    for (int index = 0; index < worldID.Length; index++)
                    {
                        if (worldID[index] > 0)
                            activeindex = index;
                    }
                    // Hides every cloud group before the newest one. Example: activeindex 3 hides
                    // cloudActvie[1] = 5 clouds (0 to 4), leaving clouds 5 and 6 for the final
                    // reveal step to fade.
                    if (activeindex > 1)
                    {
                        for (int index = 0; index < cloudActvie[activeindex - 2]; index++)
                        {
                            cloudUI[index].gameObject.SetActive(false);
                        }
                    }
                    // Starts the reward sequence. It ends with the cloud fade, the path fill and
                    // the icon pop-in.
                    showRewardMenu();
                }
            }
            else
            {
                // Without a reveal, every cloud group up to the newest map is hidden at once.
                // Example: activeindex 3 hides cloudActvie[2] = 7 clouds, indices 0 to 6.
                int activeindex = 0;
                for (int index = 0; index < worldID.Length; index++)
                {
                    if (worldID[index] > 0)
                        activeindex = index;
                }
                if (activeindex > 0)
                {
                    for (int index = 0; index < cloudActvie[activeindex - 1]; index++)
                    {
                        cloudUI[index].gameObject.SetActive(false);
                    }
                }
            }

            showSnow();
            addBrid();
            showAnimation();
            // Closes the loading overlay opened in OnRegister, now that the screen is built.
            SendNotification("MEDIATOR_NAME_HIDE_LOADING");
            Facade.RemoveMediator("MEDIATOR_GameHallMediator");
        }

        /// <summary>
        /// Grows the new path segment by 0.025 every 0.03 s, so a full fill takes 40 ticks, about
        /// 1.2 s. When fillAmount equals 1, pointType becomes 2 and later ticks do nothing until
        /// isRunning is cleared.
        /// </summary>
        private IEnumerator<WaitForSeconds> pointUpdate()
        {
            while (isRunning)
            {
                if (pointType == 1)
                {
                    pointui[gameStatus.searchtempid - 1].fillAmount += 0.025f;
                    if (pointui[gameStatus.searchtempid - 1].fillAmount == 1)
                    {
                        pointType = 2;
                        Debug.Log("intween");
                        // Moves the icon to its slot at scale 0.01 and bounces it up to 1 over 1
                        // s. The tweenLabel tween has the same duration and signals the end in
                        // OnObjectTweenOver.
                        scaleName = allmapg[gameStatus.searchtempid].name;
                        allmapg[gameStatus.searchtempid].transform.localPosition = worldXY[gameStatus.searchtempid];
                        allmapg[gameStatus.searchtempid].transform.localScale = Vector3.one * 0.01f;
                        addTween(ValdarenMediator.TweenType.Scale, allmapg[gameStatus.searchtempid], UITweener.Method.BounceIn, 1f, Vector3.one);
                        startTween(true);
                        addTween(ValdarenMediator.TweenType.Position, tweenLabel.gameObject, UITweener.Method.BounceIn, 1f, Vector3.one);
                        startTween(true);
                        //增加个tween
                    }
                }
                yield return new WaitForSeconds(0.03f);
            }
        }

        /// <summary>
        /// 创建雪花特效
        /// </summary>
        private void showSnow()
        {
            // Snow: a line emitter at (320, 230) with up to 300 flakes living 3 to 4 s. dir1 and
            // dir2 bound the mostly downward direction to a slight sideways spread.
            GameObject snowImage = worldmapView.AddSprite(worldmappanel.gameObject, "snow", new Vector3(320, 230f, 0), Vector3.one);

            FSpriteParticle fsp = snowImage.AddComponent<FSpriteParticle>();
            UIAtlas atlas = ResourceCache.Instance.GetResource("worldmapAtlas") as UIAtlas;

            fsp.setAtlas(atlas);
            fsp.SetSprite(new string[] { "sn" }, FSpriteParticle.SpriteType.Sprite);
            fsp.particletype = FSpriteParticle.ParticleType.Line;
            fsp.center = new Vector3(0, 0, 0);
            fsp.range = new Vector3(100, 20, 0);
            fsp.dir1 = new Vector3(-0.2f, -1, 0);
            fsp.dir2 = new Vector3(0.2f, -1, 0);
            fsp.maxCount = 300;
            fsp.speed = 0.2f;
            fsp.speedoffset = 0.07f;
            fsp.size = 1f;
            fsp.sizeoffset = 0.3f;
            fsp.depth = 0;
            fsp.minLifeTime = 3f;
            fsp.maxLifeTime = 4f;
            fsp.delayTime = 0.1f;
        }
        /// <summary>
        /// 增加飞鸟
        /// </summary>
        private void addBrid()
        {
            // Birds: up to 10 two-frame animated sprites on an elliptic emitter attached to
            // bridPanel, with random directions and sizes between 30×15 and 60×40.
            FSpriteParticle fsp = bridPanelg.AddComponent<FSpriteParticle>();
            UIAtlas atlas = ResourceCache.Instance.GetResource("worldmapAtlas") as UIAtlas;

            fsp.setAtlas(atlas);
            fsp.SetSprite(new string[] { "bird0","bird1" }, FSpriteParticle.SpriteType.SpriteAnimation);
            fsp.particletype = FSpriteParticle.ParticleType.Elliptic;
            fsp.center = new Vector3(-10f, -20, 0);
            fsp.range = new Vector3(60, 30, 0);
            fsp.maxCount = 10;
            fsp.speed = 125f;
            fsp.speedoffset = 25f;
            fsp.minLifeTime = 10f;
            fsp.maxLifeTime = -1f;
            fsp.isRandomDir = true;
            fsp.size = 1f;
            fsp.sizeoffset = 0.2f;
            fsp.minWH = new Vector2(30f, 15f);
            fsp.maxWH = new Vector2(60f, 40f);
            fsp.animationLoopType = FSpriteAnimation.LoopType.GoAndBack;
        }

        /// <summary>
        /// 创建金钱船动画
        /// </summary>
        private void showAnimation()
        {
            // Adds the looping expship animation at 4 frames per second at (-180, -205).
            GameObject shipg = worldmapView.AddSprite(worldmappanel.gameObject, "searchship", new Vector3(-180f, -205f, 0f), Vector3.one);
            FSpriteAnimation moneyAnimation = worldmapView.AddAnimation(shipg, "expship", Vector3.zero,
                Vector3.one, "worldmapAtlas", "expship", true);
            moneyAnimation.SetFps(4f);
        }

        /// <summary>
        /// 触碰地图显示详细信息
        /// </summary>
        /// <param name="mapID"></param>
        private void showDialog(int mapID)
        {
            // Closes both dialogs, then opens one beside the map. Maps 3 and 11 use the second
            // dialog placed 95 units above; the others use the first placed 90 units below. The
            // dialog's labels and sprite depths are set, and it scales up from 0.1 over 0.3 s.
            // mapID is 1-based.
            rotateDialogMenug.SetActive(false);
            dialogMenug.SetActive(false);
            if (mapID == 3 || mapID == 11)
            {
                rotateDialogMenug.SetActive(true);
                rotateDialogMenug.transform.localPosition = new Vector3((float)mapx[mapID - 1], (float)(mapy[mapID - 1] + 95), 0);
                rotateDialogMenug.transform.localScale = Vector3.one * 0.1f;
                UILabel[] arr = rotateDialogMenug.GetComponentsInChildren<UILabel>();
                foreach (UILabel gg in arr)
                {
                    if (gg.name.Equals("mapNameLabel"))
                    {
                        gg.text = mapname[mapID - 1];
                    }
                    else if (gg.name.Equals("mapLevel"))
                    {
                        gg.text = maplv[mapID - 1];
                    }
                }
                UISprite[] arr1 = rotateDialogMenug.GetComponentsInChildren<UISprite>();
                foreach (UISprite gg in arr1)
                {
                    if (gg.name.Equals("showrect"))
                    {
                        gg.depth = 280;
                    }
                    else if (gg.name.Equals("background"))
                    {
                        gg.depth = 281;
                    }
                }
                rotateDialogMenug.GetComponentInChildren<BoxCollider>().center = new Vector3(0, 0, -1);
                addTween(ValdarenMediator.TweenType.Scale, rotateDialogMenug, UITweener.Method.EaseInOut, 0.3f, Vector3.one);
                startTween(false);
            }
            else
            {
                dialogMenug.SetActive(true);
                dialogMenug.transform.localPosition = new Vector3((float)mapx[mapID - 1], (float)(mapy[mapID - 1] - 90), 0);
                dialogMenug.transform.localScale = Vector3.one * 0.1f;
                UILabel[] arr = dialogMenug.GetComponentsInChildren<UILabel>();
                foreach (UILabel gg in arr)
                {
                    if (gg.name.Equals("mapNameLabel"))
                    {
                        gg.text = mapname[mapID - 1];
                    }
                    else if (gg.name.Equals("mapLevel"))
                    {
                        gg.text = maplv[mapID - 1];
                    }
                }
                UISprite[] arr1 = dialogMenug.GetComponentsInChildren<UISprite>();
                foreach (UISprite gg in arr1)
                {
                    if (gg.name.Equals("showrect"))
                    {
                        gg.depth = 280;
                    }
                    else if (gg.name.Equals("background"))
                    {
                        gg.depth = 281;
                    }
                }
                dialogMenug.GetComponentInChildren<BoxCollider>().center = new Vector3(0, 0, -1);
                addTween(ValdarenMediator.TweenType.Scale, dialogMenug, UITweener.Method.EaseInOut, 0.3f, Vector3.one);
                startTween(false);
            }
        }

        /// <summary>
        /// Spawns a cloud pair every 1.5 s at x = 420 with a random y from -150 to 199, with the
        /// second sprite 50 lower. It moves them left at 60 units per second and destroys them past
        /// x = -500. The local isRunning shadows the field, so the loop runs until the coroutine is
        /// stopped.
        /// </summary>
        private IEnumerator<WaitForSeconds> worldUpdate()
        {
            bool isRunning = true;
            while (isRunning)
            {
                for (int index = 0; index < clouds.Count; index++)
                {
                    clouds[index].transform.localPosition += Vector3.left * Time.deltaTime * 60;
                    if (clouds[index].transform.localPosition.x < -500)
                    {
                        // index is decremented after RemoveAt so the element that shifts into this
                        // slot is not skipped.
                        GameObject.DestroyImmediate(clouds[index].gameObject);
                        clouds.RemoveAt(index);
                        index--;
                    }

                }
                for (int index = 0; index < _clouds.Count; index++)
                {
                    _clouds[index].transform.localPosition += Vector3.left * Time.deltaTime * 60;
                    if (_clouds[index].transform.localPosition.x < -500)
                    {
                        GameObject.DestroyImmediate(_clouds[index].gameObject);
                        _clouds.RemoveAt(index);
                        index--;
                    }

                }
                delaytime += Time.deltaTime;
                if (delaytime >= 1.5f)
                {
                    // Subtracting keeps the remainder. Example: 1.52 s accumulated leaves 0.02 s
                    // towards the next spawn.
                    delaytime -= 1.5f;
                    // The int overload returns 0, 1 or 2, which selects the yun_/byun_ sprite
                    // variant.
                    int range = Mathf.FloorToInt(UnityEngine.Random.Range(0, 3));
                    int rangey = UnityEngine.Random.Range(-150, 200);
                    clouds.Add(worldmapView.AddImage(worldmappanel.gameObject, "yun", "worldmapAtlas", "yun_" + range, new Vector3(420, rangey, 0), Vector3.one,
                       UISprite.Type.Simple, UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal));
                    _clouds.Add(worldmapView.AddImage(worldmappanel.gameObject, "byun", "worldmapAtlas", "byun_" + range, new Vector3(420, rangey - 50, 0), Vector3.one,
                       UISprite.Type.Simple, UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal));
                }
                yield return new WaitForSeconds(0.03f);
            }

        }

        /// <summary>
        /// Parses a world map packet. Byte 0 is skipped, byte 1 is the packet type, and type 9
        /// carries a count followed by a short id and a byte mode for each map.
        /// </summary>
        public void processWorldMap(byte[] data)
        {
            dis.setBuffer(data);
            dis.setPosition(1);
            byte packetType = dis.readByte();
            if (packetType == 9)
            {
                short mapCount = dis.readShort();
                short[] mapIDArr = new short[mapCount];
                byte[] mapModeArr = new byte[mapCount];
                for (int indx = 0; indx < mapCount; indx++)
                {
                    mapIDArr[indx] = dis.readShort();
                    mapModeArr[indx] = dis.readByte();
                    Debug.Log(" id[" + indx + "] = " + mapIDArr[indx]);
                    Debug.Log(" mode[" + indx + "] = " + mapModeArr[indx]);
                }

                //判断是不是在开场不显示的地图设置为0
                for (int indx = 0; indx < 12; indx++)
                {
                    if (indx < mapCount)
                    {
                        worldID[indx] = mapModeArr[indx];
                    }
                    else
                    {
                        worldID[indx] = 0;
                    }
                }
            }

        }

        /// <summary>
        /// Adds one point sprite under the map button menu at each given position.
        /// </summary>
        private void showPoint(Vector3[] pointv)
        {
            for (int index = 0; index < pointv.Length; index++)
            {
                worldmapView.AddImage(mapButtonMenug, "point", "worldmapAtlas", "point", pointv[index], Vector3.one,
                UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            }
        }

        /// <summary>
        /// Builds an icon for every map with a positive worldID. The icon is named
        /// worldmap_&lt;index+1&gt;_&lt;state&gt;; for example, index 4 in state 2 becomes
        /// worldmap_5_2, which OnClick turns into searchtempid 5. A reveal keyed by searchtempid
        /// therefore targets allmapg[searchtempid], the icon one position after the map last
        /// entered.
        /// </summary>
        private void showWorldIcon(short[] worldID)
        {
            XmlNodeList List = Configration.configXML.SelectNodes("Explore/map ");
            mapx = new int[List.Count];
            mapy = new int[List.Count];
            mapname = new string[List.Count];
            maplv = new string[List.Count];

            Debug.Log("mapnameelement.Count =" + List.Count);
            foreach (XmlNode node in List)
            {
                XmlElement e = (XmlElement)node;
                int id = int.Parse(e.GetAttribute("id"));
                // Each config name must contain '|' to separate the name from the level text, and
                // ids must run from 1 to the number of entries.
                mapname[id - 1] = e.GetAttribute("name").Split('|')[0];
                maplv[id - 1] = e.GetAttribute("name").Split('|')[1];
            }
            allmapg = new GameObject[gameStatus.MapPlaceInfoList.Count];
            for (int index = 0; index < gameStatus.MapPlaceInfoList.Count; index++)
            {
                if (worldID[index] > 0)
                {
                    mapCount++;
                    // Map index 0 has no incoming path segment.
                    if (index > 0)
                    {
                        pointui[index - 1].gameObject.SetActive(true);
                    }
                    allmapg[index] = worldmapView.AddSprite(mapButtonMenug, "worldmap_" + (index + 1) + "_" + worldID[index], worldXY[index], Vector3.one);
                    worldmapView.AddImage(allmapg[index], "icon", "worldmapAtlas", "mapicon_" + (index + 1), Vector3.zero, new Vector3(56, 56, 1), UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    worldmapView.AddImage(allmapg[index], "iconstar", "worldmapAtlas", "iconbuff_1", new Vector3(0f, -10, -2f), Vector3.one,
                    UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    // Badge rules: state 1 adds iconbuff_2. States 2 to 4 add iconbuff_3 only when
                    // every EasyStar is at least 3, otherwise iconbuff_2; for example, EasyStar
                    // {3, 3, 2} gives iconbuff_2.
                    if (gameStatus.MapPlaceInfoList[index].PlaceInfo[0] == 1)
                    {
                        worldmapView.AddImage(allmapg[index], "iconstar1", "worldmapAtlas", "iconbuff_2", new Vector3(0f, -25, -2f), Vector3.one,
                        UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    }
                    else if (gameStatus.MapPlaceInfoList[index].PlaceInfo[0] == 2)
                    {
                        bool yellowIsBreak = false;
                        for (int j = 0; j < gameStatus.MapPlaceInfoList[index].EasyStar.Length; j++)
                        {
                            if (gameStatus.MapPlaceInfoList[index].EasyStar[j] < 3)
                            {
                                yellowIsBreak = true;
                                break;
                            }
                        }
                        if (yellowIsBreak == true)
                        {
                            worldmapView.AddImage(allmapg[index], "iconstar1", "worldmapAtlas", "iconbuff_2", new Vector3(0f, -25, -2f), Vector3.one,
                        UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                        }
                        else
                        {
                            worldmapView.AddImage(allmapg[index], "iconstar1", "worldmapAtlas", "iconbuff_3", new Vector3(0f, -25, -2f), Vector3.one,
                        UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                        }
                    }
                    else if (gameStatus.MapPlaceInfoList[index].PlaceInfo[0] == 3)
                    {
                        bool yellowIsBreak = false;
                        for (int j = 0; j < gameStatus.MapPlaceInfoList[index].EasyStar.Length; j++)
                        {
                            if (gameStatus.MapPlaceInfoList[index].EasyStar[j] < 3)
                            {
                                yellowIsBreak = true;
                                break;
                            }
                        }
                        if (yellowIsBreak == true)
                        {
                            worldmapView.AddImage(allmapg[index], "iconstar1", "worldmapAtlas", "iconbuff_2", new Vector3(-10f, -25, -2f), Vector3.one,
                        UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                        }
                        else
                        {
                            worldmapView.AddImage(allmapg[index], "iconstar1", "worldmapAtlas", "iconbuff_3", new Vector3(-10f, -25, -2f), Vector3.one,
                        UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                        }

                        worldmapView.AddImage(allmapg[index], "iconstar2", "worldmapAtlas", "iconbuff_2", new Vector3(10f, -25, -2f), Vector3.one,
                        UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    }
                    else if (gameStatus.MapPlaceInfoList[index].PlaceInfo[0] == 4)
                    {
                        bool yellowIsBreak = false;
                        for (int j = 0; j < gameStatus.MapPlaceInfoList[index].EasyStar.Length; j++)
                        {
                            if (gameStatus.MapPlaceInfoList[index].EasyStar[j] < 3)
                            {
                                yellowIsBreak = true;
                                break;
                            }
                        }
                        if (yellowIsBreak == true)
                        {
                            worldmapView.AddImage(allmapg[index], "iconstar1", "worldmapAtlas", "iconbuff_2", new Vector3(-10f, -25, -2f), Vector3.one,
                        UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                        }
                        else
                        {
                            worldmapView.AddImage(allmapg[index], "iconstar1", "worldmapAtlas", "iconbuff_3", new Vector3(-10f, -25, -2f), Vector3.one,
                        UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                        }
                        bool redIsBreak = false;
                        for (int j = 0; j < gameStatus.MapPlaceInfoList[index].HardStar.Length; j++)
                        {
                            if (gameStatus.MapPlaceInfoList[index].HardStar[j] < 3)
                            {
                                redIsBreak = true;
                                break;
                            }
                        }
                        if (redIsBreak == true)
                        {
                            worldmapView.AddImage(allmapg[index], "iconstar2", "worldmapAtlas", "iconbuff_2", new Vector3(10f, -25, -2f), Vector3.one,
                        UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                        }
                        else
                        {
                            worldmapView.AddImage(allmapg[index], "iconstar2", "worldmapAtlas", "iconbuff_3", new Vector3(10f, -25, -2f), Vector3.one,
                        UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                        }
                    }
                    worldmapView.AddLabel(allmapg[index], "nameLabel", string.Empty, mapname[index], Color.white
                          , new Vector3(0, 40, -3), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                    // The 55×55 collider at z = -2 makes the icon clickable. UIButtonScale grows
                    // it to 1.05 on hover and shrinks it to 0.9 when pressed.
                    worldmapView.AddBoxCollider(allmapg[index], new Vector3(0, 0, -2), new Vector3(55, 55, 1));

                    UIButtonScale uis = allmapg[index].AddComponent<UIButtonScale>();
                    uis.hover = Vector3.one * 1.05f;
                    uis.pressed = Vector3.one * 0.9f;
                }
            }
        }

        /// <summary>
        /// Hides the whole view while the formation or soldier menus are shown and restores it when
        /// they close. A guide change is forwarded to changeGuideStep.
        /// </summary>
        public override void HandleNotification(PureMVC.Interfaces.INotification notification)
        {
            dis.setBuffer(notification.Body as byte[]);
            dis.setPosition(1);
            switch (notification.Name)
            {
                case "NOTIFICATION_FORMATION_SHOWING":
                case "NOTIFICATION_SOLDIERMENU_SHOWING":
                case HIDE_WORLDMAPMEDIATOR:
                    worldmapView.gameObject.SetActive(false);
                    break;
                case SHOW_WORLDMAPMEDIATOR:
                case "NOTIFICATION_SOLDIERMENU_CLOSING":
                case "NOTIFICATION_FORMATION_CLOSING":
                    worldmapView.gameObject.SetActive(true);
                    break;
                case "NOTIFICATION_GUIDE_CHANGED":
                    changeGuideStep(gameStatus.NewbieGuideStep);
                    break;
            }
        }
        /// <summary>
        /// Only guide step 3 has an effect: it recreates the pulsing ring and the arrow at the
        /// first map, destroying any earlier ring first.
        /// </summary>
        public void changeGuideStep(int stepCount)
        {
            switch (stepCount)
            {
                case 3:
                    if (ringg != null)
                    {
                        ringtype = 0;
                        GameObject.Destroy(ringg);
                    }
                    ringg = worldmapView.AddSprite(worldmappanel.gameObject, "ringg", new Vector3(-337, -146, -9), Vector3.one);
                    worldmapView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one,
                        UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.5f, new Color32(255, 255, 255, 150));
                    startTween(true);
                    ringtype = 1;
                    arrowFsa = worldmapView.AddAnimation(worldmappanel.gameObject, "arrowAnim", new Vector3(-290, -160, -10), Vector3.one, "npcAtlas", "arrowgogo", true);
                    arrowFsa.SetFps(5);
                    arrowFsa.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));
                    arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
                    break;

            }
        }
        /// <summary>
        /// Handles the return button, the toMap button and map icons. Map icon names are split on
        /// '_' into the fixed prefix, the map number and the state.
        /// </summary>
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            string[] arr = sender.name.Split('_');
            switch (sender.name)
            {
                case "returncity":
                    SendNotification("CMD_ChangeScreenCommand", typeof(GameHallMediator));
                    SendNotification("GAMEHALLPLAY_SOUND");
                    break;
                case "toMap":
                    SendNotification("CMD_PopupMenuCommand", typeof(SearchDialogMediator));
                    break;

                default:
                    if (arr[0].Equals("worldmap"))
                    {
                        // Removes the guide arrow and ring once any map is chosen.
                        if (arrowFsa != null)
                        {
                            GameObject.Destroy(arrowFsa.gameObject);
                        }
                        if (ringg != null)
                        {
                            ringtype = 0;
                            GameObject.Destroy(ringg);
                        }
                        //引导页面结束标志。
                        if (gameStatus.NewbieGuideStep >= 25)
                        {
                            gameStatus.IsFristSearch = true;
                        }
                        // Example: worldmap_5_2 stores searchtempid 5 and searchLevelType 2, and
                        // resets both level fields before the search dialog opens.
                        gameStatus.searchtempid = Convert.ToInt32(arr[1]);
                        gameStatus.searchlevel = 0;
                        gameStatus.searchlevelID = 0;
                        gameStatus.searchLevelType = Convert.ToByte(arr[2]);
                        SendNotification("CMD_PopupMenuCommand",typeof(SearchDialogMediator));
                    }
                    break;
            }
        }
    }
}
