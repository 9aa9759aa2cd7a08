/*
 * Shows a loading screen that preloads assets for the next screen and then routes there. The
 * constructor stores a loading type, and OnRegister picks a random hero from the hero config for
 * the tip card. OnInitializeViewCompleted fills the tips, starts a crystal tween that repeats,
 * runs the first-time XML load once and starts a loader coroutine chosen by the type. The soldier
 * loaders also start OnTick, which nudges the bar upward every second until a loader clears
 * isTicking; LoadProgress lets the shown value rise but never fall, up to 100. Each loader ends by
 * sending one of the notifications this mediator listens to. HandleNotification turns it into a
 * socket message or a window or screen command.
 */
using System;
using System.Xml;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.util.CharGenerator;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Controller;
using Assets.valdaren.Spartacus.View.Component;
using PureMVC.Interfaces;
using Assets.valdaren.framework.Net;

namespace Assets.valdaren.Spartacus.View
{
    class ResourceLoadingMediator : ValdarenMediator
    {
        public const string MEDIATOR_NAME = "MEDIATOR_ResourceLoadingMediator";
        public const string ResourceLoadingMediator_ShowGameHall = "ResourceLoadingMediator_ShowGameHall";
        public const string ResourceLoadingMediator_ShowBattle = "ResourceLoadingMediator_ShowBattle";
        public const string ResourceLoadingMediator_ShowExplore = "ResourceLoadingMediator_ShowExplore";
        public const string ResourceLoadingMediator_ShowSelectFourSoldiers = "ResourceLoadingMediator_ShowSelectFourSoldiers";
        public const string RemoveSelf = "RemoveSelf";
        private String loadingType;
        private ResourceLoadingView resourceLoadingView;
        private ResourceCache resourceCache = ResourceCache.Instance;
        /// <summary>
        /// Read in pairs: each even entry names a bundle under prefab/, and the entry after it is
        /// the cache key for that bundle's UIAtlas. The length must therefore stay even.
        /// </summary>
        private string[] atlasNames = new string[]{"Npc", "npcAtlas", "newgeneral", "newgeneralAtlas", "Mall", "mallAtlas", "material", "materialAtlas",
                                                  "equip", "equipAtlas", "gamehall", "gamehallAtlas", "gamehallother", "gamehallotherAtlas","hallbutton","hallbuttonAtlas",
                                                  "Formation", "formationAtlas", "mystatus", "mystatusAtlas", "Misson", "missionAtlas", "vipmenu", "vipmenuAtlas",
                                                  "Shop", "shopAtlas", "SoldierMenu", "soldierAtlas","WorldMap", "worldmapAtlas", "search", "searchAtlas"};

        /// <summary>
        /// Only the index into this array, not the hero id, picks the tipshero_ sprite. For
        /// example, index 2 shows "tipshero_2" whichever id sits there.
        /// </summary>
        private int[] heroID = new int[] { 113, 114, 115, 116, 119 };
        private int loadProgress = 1;
        private UILabel percentStatus;
        private UILabel statuslabel;
        private UISprite imgCrystal;
        private UISprite rateUI;
        private int tipsnum;

        private FSpriteAnimation leftanim;
        private FSpriteAnimation rightanim;
        private FSpriteAnimation eyeanim;

        //load tips
        private UILabel labHeroName;
        private UILabel labHeroJob;
        private UILabel labHeroDesc;
        private string heroName;
        private string heroJob;
        private string heroDesc;
        private UISprite imgHeroCard;
        private int ranID;

        private GameStatusVO gameStatus;
        private byte eyeCount;
        private CharacterGenerator _generator;
        private GameObject[] soldierFBXGOs;

        private int soldierNumber;
        /// <summary>
        /// Shared by OnTick and the soldier loaders. OnTick sets it true and loops while it holds,
        /// and a loader clears it once every actor is built.
        /// </summary>
        private bool isTicking;
        public static GameObject blobShadowProjector = null;

        public ResourceLoadingMediator(string loadingType)
            : base(
                    MEDIATOR_NAME,
                    new GameObject().AddComponent<ResourceLoadingView>(),
                    false
                )
        {
            this.loadingType = loadingType;
        }
        public override void OnRegister()
        {
            // The XPath compares the id attribute with an unquoted number. The job attribute is
            // parsed as a byte and used as an index into jobNames. A missing Hero node, or a job
            // that does not parse as a byte, throws here.
            ranID = UnityEngine.Random.Range(0, heroID.Length - 1);
            XmlElement hsconfig = (XmlElement)Configration.heroConfig.SelectSingleNode("Hero[@id=" + heroID[ranID] + "]");
            heroJob = Configration.jobNames[byte.Parse(hsconfig.GetAttribute("job"))];
            heroDesc = hsconfig.GetAttribute("info");
            heroName = hsconfig.GetAttribute("name");
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            base.OnRegister();
        }
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
            resourceLoadingView = (ViewComponent as ResourceLoadingView);
            percentStatus = (resourceLoadingView.getLabel("percentlabel"));
            statuslabel = (resourceLoadingView.getLabel("statuslabel"));
            statuslabel.lineWidth = 700;
            // Wraps the tip at 700 pixels and lets the label grow taller to fit longer tips.
            statuslabel.SetUILabelOverflow("ResizeHeight");
            tipsnum = UnityEngine.Random.Range(0, Configration.loadTips.Length - 1);
            statuslabel.text = Configration.loadTips[tipsnum];
            imgCrystal = resourceLoadingView.getImage("imgCrystal");
            rateUI = resourceLoadingView.getImage("rate");
            rateUI.fillAmount = 0f;
            imgHeroCard = resourceLoadingView.getImage("imgCard");
            imgHeroCard.spriteName = "tipshero_" + ranID;
            imgHeroCard.MakePixelPerfect();
            labHeroName = resourceLoadingView.getLabel("labHeroName");
            labHeroJob = resourceLoadingView.getLabel("labHeroJob");
            labHeroDesc = resourceLoadingView.getLabel("labHeroDesc");
            labHeroName.text = "[b]" + heroName + "[b]";
            labHeroJob.text = Common.getLocaleString("cs_ResourceLoadingMediator_99_0") + heroJob;
            labHeroDesc.text = "        " + heroDesc;
            labHeroDesc.spacingY = 4;
            GameObject status = resourceLoadingView.getSprite("status");
            resourceLoadingView.AddAnimation(status, "loadAnim", new Vector3(-200f, 60f, 0f), Vector3.one, "loadAtlas", "tipsanim", true);
            // Both targets are computed before the tweens start. The crystal drops 20 units over
            // 2.5 s and then returns to its starting position over 2 s.
            addTween(TweenType.Position, imgCrystal.gameObject, UITweener.Method.EaseOut, 2.5f, imgCrystal.gameObject.transform.localPosition + Vector3.down * 20f);
            addTween(TweenType.Position, imgCrystal.gameObject, UITweener.Method.EaseOut, 2f, imgCrystal.gameObject.transform.localPosition);
            startTween();
            // The XML command runs only while FirstLoading is set. Clearing the flag makes every
            // later loading screen skip it.
            if (this.gameStatus.FirstLoading)
            {
                Debug.LogError("本地化初始化，加载并保存静态资源!!!!!!!!!!!!!!!!!!!!!!!!!!");
                SendNotification(LoadXMLCommand.COMMAND_NAME);
                gameStatus.FirstLoading = false;
            }


            // Battle and Explore start the same loader, and the screen that follows is chosen by
            // gameStatus.IsExplore inside loadSoldiersData, not by this type. The game hall path
            // starts no OnTick and writes the bar directly. A type matching no case starts
            // nothing.
            switch (loadingType)
            {
                case ResourceLoadingMediator_ShowGameHall:
                    resourceLoadingView.StartCoroutine(loadAtlasAssets());
                    break;
                case ResourceLoadingMediator_ShowBattle:
                    resourceLoadingView.StartCoroutine(loadSoldiersData());
                    resourceLoadingView.StartCoroutine(OnTick());
                    break;
                case ResourceLoadingMediator_ShowExplore:
                    resourceLoadingView.StartCoroutine(loadSoldiersData());
                    resourceLoadingView.StartCoroutine(OnTick());
                    break;
                case ResourceLoadingMediator_ShowSelectFourSoldiers:
                    resourceLoadingView.StartCoroutine(loadExistsFourSoldiers());
                    resourceLoadingView.StartCoroutine(OnTick());
                    break;
            }
            SendNotification(LoadingMediator.HIDE_LOADING);
        }
        /// <summary>
        /// Advances every 0.25 s. eyeCount steps from 0 up to 4; at 4 it becomes 5 and eyeanim is
        /// shown, and at 5 it resets to 0 and eyeanim is hidden. The eye is therefore visible for
        /// one step in six, 0.25 s out of every 1.5 s. The loop has no exit of its own.
        /// </summary>
        IEnumerator eyeUpdate()
        {
            bool isRunning = true;
            while (isRunning)
            {
                if (eyeCount == 4)
                {
                    eyeCount++;
                    eyeanim.gameObject.SetActive(true);
                }
                else if (eyeCount < 5)
                {
                    eyeCount++;
                }
                else if (eyeCount == 5)
                {
                    eyeCount = 0;
                    eyeanim.gameObject.SetActive(false);
                }
                yield return new WaitForSeconds(0.25f);
            }
        }
        /// <summary>
        /// When this runs the crystal is back at its start, so the recomputed targets equal the
        /// first pair and the bobbing repeats for as long as tweens keep finishing.
        /// </summary>
        public override void OnAllTweenOver()
        {
            base.OnAllTweenOver();
            addTween(TweenType.Position, imgCrystal.gameObject, UITweener.Method.EaseOut, 2.5f, imgCrystal.gameObject.transform.localPosition + Vector3.down * 20f);
            addTween(TweenType.Position, imgCrystal.gameObject, UITweener.Method.EaseOut, 2f, imgCrystal.gameObject.transform.localPosition);
            startTween();
        }
        IEnumerator OnTick()
        {
            // Runs on Unity's main thread, as its setter writes to UI labels, until the load
            // clears isTicking.
            isTicking = true;
            while (isTicking)
            {
                LoadProgress += 1;
                yield return new WaitForSeconds(1f);
            }
        }
        /// <summary>
        /// The four show names are sent by this mediator's own loaders, so it receives its own
        /// completion signals. Within this class, RemoveSelf is the only path that unregisters it.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<string> interestNames = new List<string>();
            interestNames.Add(ResourceLoadingMediator_ShowGameHall);
            interestNames.Add(ResourceLoadingMediator_ShowBattle);
            interestNames.Add(ResourceLoadingMediator_ShowExplore);
            interestNames.Add(ResourceLoadingMediator_ShowSelectFourSoldiers);
            interestNames.Add(RemoveSelf);
            return interestNames;
        }
        public override void HandleNotification(PureMVC.Interfaces.INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {
                case ResourceLoadingMediator_ShowGameHall:
                    Message msg3 = new Message(14, 2);
                    msg3.writeByte(0);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg3;
                    break;
                case ResourceLoadingMediator_ShowBattle:
                    // Battle opens BattleFieldMediator through PopupMenuCommand, while Explore
                    // switches screens through ChangeScreenCommand. Both pass "1" as their only
                    // parameter. The four-soldier case instead passes the mediator type bare.
                    OpenWindowParmVO param = new OpenWindowParmVO();
                    param.openMode = OpenWindowParmVO.OpenMode.Open;
                    param.WindowType = typeof(BattleFieldMediator);
                    param.Paramers = new object[] { "1" };
                    SendNotification(PopupMenuCommand.COMMAND_NAME, param);
                    break;
                case ResourceLoadingMediator_ShowExplore:
                    OpenWindowParmVO param1 = new OpenWindowParmVO();
                    param1.openMode = OpenWindowParmVO.OpenMode.Open;
                    param1.WindowType = typeof(ExploreMediator);
                    param1.Paramers = new object[] { "1" };
                    SendNotification(ChangeScreenCommand.COMMAND_NAME, param1);
                    break;
                case ResourceLoadingMediator_ShowSelectFourSoldiers:
                    SendNotification(PopupMenuCommand.COMMAND_NAME, typeof(SelectFourSoldiersMediator));
                    break;

                case RemoveSelf:
                    Facade.RemoveMediator(MediatorName);
                    break;
            }
        }
        public int LoadProgress
        {
            get { return loadProgress; }
            set
            {
                // Keeps a value only if it is strictly higher and no greater than 100, but
                // refreshes the label and the bar on every set. At 40, setting 30 or 101 keeps 40
                // and shows "40%" with fill 0.4. If ticks reach 45 and a loader then sets 40, the
                // bar still shows 45%.
                if (loadProgress < value && value <= 100)
                {
                    loadProgress = value;
                }
                percentStatus.text = loadProgress + "%";
                rateUI.fillAmount = (float)loadProgress / 100;
            }
        }

        /// <summary>
        /// Builds the heroes with ids 99, 108, 50 and 88 for the selection screen. Progress is cut
        /// into count + 1 = 5 slices: 20 before building, then 20, 40, 60 and 80 after each actor,
        /// with the last slice forced at the end.
        /// </summary>
        private IEnumerator loadExistsFourSoldiers()
        {
            GameStatusVO gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            Dictionary<string, XmlElement> fourSoldiersDic = new Dictionary<string, XmlElement>(4);
            fourSoldiersDic.Add("99", (XmlElement)Configration.heroConfig.SelectSingleNode("Hero[@id='99']"));
            fourSoldiersDic.Add("108", (XmlElement)Configration.heroConfig.SelectSingleNode("Hero[@id='108']"));
            fourSoldiersDic.Add("50", (XmlElement)Configration.heroConfig.SelectSingleNode("Hero[@id='50']"));
            fourSoldiersDic.Add("88", (XmlElement)Configration.heroConfig.SelectSingleNode("Hero[@id='88']"));
            this.LoadProgress = 100 / (fourSoldiersDic.Count + 1);
            soldierFBXGOs = new GameObject[fourSoldiersDic.Count];
            int count = 0;
            // Polls once per frame until the generator is ready, with no timeout.
            while (!CharacterGenerator.ReadyToUse)
            {
                yield return new WaitForEndOfFrame();
            }
            // ReleaseRef(this) is called here, after each actor and in OnDestroy. Each AddRef
            // inside the loop is paired with a release as soon as its CreateActor coroutine
            // finishes.
            ActorRender.ReleaseRef(this);
            foreach (string id in fourSoldiersDic.Keys)
            {
                string config = fourSoldiersDic[id].GetAttribute("model");
                ActorRender actorRender = ActorRender.AddRef(this, ActorRender.GetActorRender());
                yield return CoroutineHelper.Start(actorRender.CreateActor(null, config));
                ActorRender.ReleaseRef(this);

                GameObject o = actorRender.actorGo;
                o.AddComponent<SoldierView>();
                // Each model goes on the GUI layer, hidden, and is named soldier_0 to soldier_3 in
                // the order the keys are enumerated.
                o.setLayer(Configration.Layer_GUI);
                o.setVisible(false);
                o.name = "soldier_" + count;
                soldierFBXGOs[count++] = o;
                this.LoadProgress = count * 100 / (fourSoldiersDic.Count + 1);
            }
            // Stops the ticks before the bar is forced to 100%, so a late tick cannot change the
            // text after that.
            isTicking = false;
            percentStatus.text = "100%";
            rateUI.fillAmount = 1;

            resourceCache.AddResource("SoldierFBXs", soldierFBXGOs);

            SendNotification(ResourceLoadingMediator_ShowSelectFourSoldiers);

            Resources.UnloadUnusedAssets();
        }

        void OnDestroy()
        {
            ActorRender.ReleaseRef(this);
        }
        /// <summary>
        /// Loads the battle scene bundle and then one actor per player. Players[i] and Configs[i]
        /// are paired by index, so Configs needs at least as many entries as Players. With 3
        /// players the bar reaches 25 after the scene and 25, 50 and 75 after each actor, and 100
        /// is forced at the end.
        /// </summary>
        private IEnumerator loadSoldiersData()
        {
            GameStatusVO gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            soldierNumber = gameStatus.Players.Count;
            //取得场景
            string url = "scene/" + gameStatus.SceneType + ".unity3d";

            // The same relative path serves as the cache key and, through Configration.getUrl, as
            // the download address.
            WWW www = null;
            //读取场景资源
            if (ResourceCache.Instance.HasResource(url))
            {
                www = ResourceCache.Instance.GetResource(url) as WWW;
            }
            else
            {
                www = new WWW(Configration.getUrl(url));
                Debug.Log("111");
                yield return www;
                Debug.Log("2");
                // On a download error the coroutine ends here. Nothing is cached, no completion
                // notification is sent and OnTick keeps ticking.
                if (!string.IsNullOrEmpty(www.error)) yield break;
                ResourceCache.Instance.AddResource(url, www);
            }
            // Both the cached and the fresh path read mainAsset from the same WWW object, and this
            // method does not unload its bundle, so a later load can instantiate from it again.
            GameObject battleBackGround = (GameObject)UnityEngine.Object.Instantiate(www.assetBundle.mainAsset);
            battleBackGround.name = "battleBackGround";

            resourceCache.AddResource("battleBackGround", battleBackGround);

            battleBackGround.setVisible(false);
            this.LoadProgress = 100 / (soldierNumber + 1);

            soldierFBXGOs = new GameObject[soldierNumber];

            while (!CharacterGenerator.ReadyToUse)
            {
                yield return new WaitForEndOfFrame();
            }
            ActorRender.ReleaseRef(this);

            for (int i = 0; i < soldierNumber; i++)
            {
                string config = gameStatus.Configs[i];
                SoldierData sdata = gameStatus.Players[i];
                ActorRender actorRender = ActorRender.AddRef(this, ActorRender.GetActorRender());
                yield return CoroutineHelper.Start(actorRender.CreateActor(sdata, config));
                ActorRender.ReleaseRef(this);

                GameObject o = actorRender.actorGo;

                o.AddComponent<SoldierView>();
                soldierFBXGOs[i] = o;
                o.setVisible(false);

                this.LoadProgress = (1 + i) * 100 / (soldierNumber + 1);
            }
            isTicking = false;

            percentStatus.text = "100%";
            rateUI.fillAmount = 1;
            resourceCache.AddResource("SoldierFBXs", soldierFBXGOs);

            //发送通知
            if (gameStatus.IsExplore)
            {
                SendNotification(ResourceLoadingMediator_ShowExplore);
                // Reset after use, so the next soldier load goes to battle unless IsExplore is set
                // again.
                gameStatus.IsExplore = false;
            }
            else
            {
                SendNotification(ResourceLoadingMediator_ShowBattle);
            }
            Resources.UnloadUnusedAssets();
        }

        private IEnumerator waitForSeconds(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            SendNotification(ResourceLoadingMediator_ShowBattle);
        }

        /// <summary>
        /// Skips atlases already in the cache and downloads the rest one at a time. After taking
        /// each UIAtlas it calls Unload(false), which frees the bundle but keeps the loaded atlas.
        /// Progress is i / (Length + 2), so with 32 entries the last pair, at i = 30, shows 88%
        /// before 100% is forced. Pairs found in the cache leave the bar unchanged.
        /// </summary>
        private IEnumerator loadAtlasAssets()
        {
            for (int i = 0; i < atlasNames.Length; i += 2)
            {
                if (resourceCache.HasResource(atlasNames[i + 1]))
                {
                    continue;
                }
                string url = Configration.getUrl("prefab/" + atlasNames[i] + ".unity3d");
                WWW www = new WWW(url);
                yield return www;
                UIAtlas atlas = ((GameObject)www.assetBundle.mainAsset).GetComponent<UIAtlas>();
                resourceCache.AddResource(atlasNames[i + 1], atlas);
                www.assetBundle.Unload(false);
                percentStatus.text = (int)((float)i / (atlasNames.Length + 2) * 100) + "%";
                rateUI.fillAmount = (float)i / (atlasNames.Length + 2);
            }
            percentStatus.text = "100%";
            rateUI.fillAmount = 1f;
            SendNotification(ResourceLoadingMediator_ShowGameHall);
        }
    }
}
