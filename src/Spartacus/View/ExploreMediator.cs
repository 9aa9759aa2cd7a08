/*
 * Runs the explore screen: it builds a 3D scene with a scrolling background, the party's soldier
 * models and XML-configured lights, plus a 2D panel of buttons, labels and a progress meter.
 * Clicking explore makes the soldiers run while the camera scrolls and sends a request through the
 * socket proxy. The reply, handled in processExplore, gives an outcome type from 0 to 4, which
 * loads friend heroes, a monster or a treasure chest. After at least minExploreTime has passed
 * since the click, _ExploreComplete places those models and shows the buttons for that outcome.
 * Follow-up buttons such as open box, add friend, fight, praise and the card draw each send a
 * request whose reply code 0 means success; other codes become a tip dialog. doDestory, which runs
 * on removal, destroys the scene objects, drops their cache entries and turns the 3D camera off.
 */
namespace Assets.valdaren.Spartacus.View
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using UnityEngine;

    using Assets.valdaren.framework.impl;
    using Assets.valdaren.framework.util;
    using Assets.valdaren.framework.ui;
    using Assets.valdaren.framework.Net;
    using Assets.valdaren.Spartacus.Model.vo;
    using Assets.valdaren.Spartacus.View.Component;
    using Assets.valdaren.Spartacus.impl;
    using Assets.valdaren.framework.IO;

    /// <summary>
    /// Mediator registered under MEDIATOR_NAME. It shares GameStatusVO and MyInfoVo with the rest
    /// of the game through their proxies and reads every server reply with one reused
    /// DataInputStream.
    /// </summary>
    public class ExploreMediator : ValdarenMediator
    {
        /// <summary>
        /// Several paths pass this name to Facade.RemoveMediator so the mediator removes itself,
        /// which in turn runs OnRemove and the scene teardown.
        /// </summary>
        public const string MEDIATOR_NAME = "MEDIATOR_ExploreMediator";
        /// <summary>
        /// Notification name this mediator listens for; on receipt it removes itself and sets the
        /// 2D camera back to a solid clear flag.
        /// </summary>
        public const string REMOVE = "REMOVE";
        /// <summary>
        /// Shared cache that must already hold "battleBackGround" and "SoldierFBXs" when
        /// initExplore runs; doDestory removes both entries again.
        /// </summary>
        private ResourceCache resourceCache = ResourceCache.Instance;
        private GameStatusVO gameStatus;
        private MyInfoVo myInfo;
        private EventDispatcher eventDispatcher;
        /// <summary>
        /// Light objects made by AddFightLight, kept so that doDestory can destroy them and empty
        /// the list.
        /// </summary>
        private List<GameObject> lightObjs = new List<GameObject>();
        private ExploreView exploreView;
        private GameObject explore;
        public UIPanel explorePanel;
        private UIImageButton explorebut;
        private UIImageButton exploreOpenbut;
        private UIImageButton exploreFriendbut;
        private UIImageButton exploreFriendFightbut;
        private UIImageButton exploreFightbut;
        private UIImageButton exploreGoodbut;

        private UIImageButton overcard;
        /// <summary>
        /// Party models taken from the cache. Index i lines up with gameStatus.Configs[i],
        /// gameStatus.Players[i] and gameStatus.Soldiers[i]. Run, Idle, Happy and CalcMiddlePoint
        /// all iterate this array.
        /// </summary>
        private GameObject[] soldierFBXGOs;
        private GameObject[] newsoldierFBXGOs;
        private GameObject exploreBackGround;
        private GameObject ExploreSpace;
        private UISprite power;
        private UISprite newexploreImage;

        private UILabel powerlab;
        private UILabel labGold;
        private UILabel labMoney;
        private UILabel labSoul;
        private UILabel exploreTypelab;
        private UILabel exploreFriendName;
        private UILabel monsterNamelevel;
        private UILabel exploremoneynum;
        private GameObject exploreDialog;
        /// <summary>
        /// Component added to the camera object that holds both background copies; it also hosts
        /// the coroutines that load models and finish an outcome, so StopAllCoroutines on it
        /// cancels pending loads.
        /// </summary>
        MapLoop mapLoop;
        MapLoopCameraMove mapCameraMove;

        byte type;
        /// <summary>
        /// Experience and soul amounts read for outcome type 0 and joined into the reward tip by
        /// _ExploreComplete.
        /// </summary>
        int expnum;
        int soulnum;
        /// <summary>
        /// Monster id looked up from Configration.newExploremonsterid using the server's 1-based
        /// id_monster, then used in the monsterConfig XPath query.
        /// </summary>
        byte arrayid;
        /// <summary>
        /// Hero ids sent by the server for outcome type 2; each is looked up in heroConfig for a
        /// model and a job.
        /// </summary>
        short[] hero;
        string friendName;
        /// <summary>
        /// Count read from the server for outcome types 3 and 4; for type 3 it is capped at 5 and
        /// used as the goodCount index.
        /// </summary>
        int goodnum;
        /// <summary>
        /// 1-based index from the server, so every array lookup with it subtracts one; for example,
        /// id 1 reads element 0.
        /// </summary>
        byte id_monster;

        /// <summary>
        /// One reader for every incoming message: setBuffer swaps in the new bytes and
        /// setPosition(1) skips the leading byte, so the next read is the subtype byte.
        /// </summary>
        private DataInputStream dis = new DataInputStream();

        /// <summary>
        /// Indexed by (BagSize - 45) / 5; for example, a bag of 55 gives index 2, which is 200.
        /// </summary>
        int[] Needgold = {50, 100, 200, 500, 800, 1000};

        /// <summary>
        /// Set the first time a face card finishes turning after the last pick, when the unpicked
        /// cards are revealed; the next finished face-card turn then shows the overcard button.
        /// </summary>
        bool isAllTweenOver;
        /// <summary>
        /// 1 marks a card slot the player picked. Slots left at 0 are tinted gray when they are
        /// revealed at the end.
        /// </summary>
        int[] opencardIndex = new int[6];
        int Index;
        /// <summary>
        /// Face-down card images named card_i, built once in cardOpenList. cardOpenEnd holds the
        /// face-up cards named cardlist_i, built when the card list arrives.
        /// </summary>
        GameObject[] cardOpenBegin = new GameObject[6];
        GameObject[] cardOpenEnd = new GameObject[6];
        FSpriteAnimation arrowFsa;
        /// <summary>
        /// Picks left in the card draw, starting at 3. OnClick decrements it before the request is
        /// sent, so the label set on the reply already shows the new count.
        /// </summary>
        int opencardNum = 3;

        GameObject ringg;
        byte ringtype;

        GameObject levelchangeg;

        GameObject cardOpeng;
        /// <summary>
        /// Parallel arrays of six reward slots from the card-init reply: itemid[i] is the item and
        /// count[i] is its quantity.
        /// </summary>
        short[] itemid;
        int[] count;
        UILabel cardnumlab;

        /// <summary>
        /// Minimum number of seconds between the explore click (startExploreTime) and showing the
        /// result, so the run animation lasts at least 2 s even when the reply is quick.
        /// </summary>
        float minExploreTime = 2f;
        float startExploreTime;

        /// <summary>
        /// Models spawned for the current outcome (heroes, monster or chest). They are positioned
        /// by SetModelList and faded out by ClearMapActor before the next explore.
        /// </summary>
        List<GameObject> mapActorList = new List<GameObject>();

        /// <summary>
        /// Praise cost shown for outcome type 3, indexed by goodnum after it is capped at 5; for
        /// example, goodnum 2 shows 20000, and any count of 5 or more shows 50000.
        /// </summary>
        int[] goodCount = { 5000, 10000, 20000, 30000, 50000,50000,50000 };

        /// <summary>
        /// Creates the view as a new GameObject named "ExploreView" with an ExploreView component;
        /// the string argument is not used.
        /// </summary>
        public ExploreMediator(string _str)
            : base(MEDIATOR_NAME, new GameObject("ExploreView").AddComponent<ExploreView>(), false)
        {

        }

        /// <summary>
        /// Caches the two proxy data objects and creates the dispatcher. These must exist before
        /// OnInitializeViewCompleted, which wires the dispatcher into the panel and passes it to
        /// every option dialog.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();

            // Depth-only clearing lets the 3D explore scene show behind the 2D UI. Every path that
            // removes this mediator sends SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR to undo it.
            SendNotification("SET_CAMERA2D_CLEARFLAG_TO_DEPTHONLY");
            this.gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            this.myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            eventDispatcher = new EventDispatcher(this);
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> list = new List<string>();
            list.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_NEW_EXPLORE]);
            list.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_EXPLORE]);
            // Hall messages are needed because the bag-upgrade request sent from the "openbag"
            // dialog answers with a hall message.
            list.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_HALL]);
            list.Add("NOTIFICATION_MYINFO_CHANGED");
            list.Add(REMOVE);
            return list;
        }

        /// <summary>
        /// Builds the whole screen. initExplore must run before the soldier loop because it fills
        /// soldierFBXGOs, and exploreDialog must be fetched before cardOpenList parents the cards
        /// under it.
        /// </summary>
        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            exploreView = ViewComponent as ExploreView;
            explorePanel = exploreView.getPane("ExploreView");
            // A box collider the size of the standard screen lets the panel take input everywhere;
            // the EventHandler added next forwards those events to eventDispatcher.
            explorePanel.gameObject.AddComponent<BoxCollider>().size = new Vector3(Configration.STANDARD_WIDTH, Configration.STANDARD_HEIGHT,
                exploreView.getBoxColliderZValue());

            explorePanel.gameObject.AddComponent<Assets.valdaren.framework.impl.EventHandler>().EventDispatcher = eventDispatcher;

            initExplore();
            exploreDialog = exploreView.getPane("ExploreDialog").gameObject;
            overcard = exploreView.getImageButton("overcard");
            labMoney = exploreView.getLabel("labMoney");
            labGold = exploreView.getLabel("labGold");
            exploremoneynum = exploreView.getLabel("exploremoneynum");
            // The meter runs from 0 to 100; a value of 45 gives a fill of 0.45 and the text
            // "45/100".
            exploreView.getImage("mete").fillAmount = gameStatus.NewExploreMete / 100f;
            exploreView.getLabel("metelab").text = gameStatus.NewExploreMete + "/100";
            newexploreImage = exploreView.getImage("newexploreImage");

            power = exploreView.getImage("power");
            // Fill is the power ratio; for example, 60 of 120 gives 0.5. The same formatting is
            // repeated when NOTIFICATION_MYINFO_CHANGED arrives.
            power.fillAmount = (float)myInfo.Power / (float)myInfo.MaxPower;
            powerlab = exploreView.getLabel("powerlab");
            // Above 100 the current power is wrapped in an NGUI color tag ("[-]" closes it), so
            // only the number changes color.
            if (myInfo.Power > 100)
            {
                powerlab.text = "[ffe600]" + myInfo.Power + "[-]/" + myInfo.MaxPower;
            }
            else
            {
                powerlab.text = myInfo.Power + "/" + myInfo.MaxPower;
            }

            // One SoldierView per party model, stored in gameStatus so other code can reach the
            // soldiers by the same index.
            gameStatus.Soldiers = new SoldierView[soldierFBXGOs.Length];
            for (int i = 0; i < soldierFBXGOs.Length; ++i)
            {
                GameObject go = soldierFBXGOs[i];
                gameStatus.Soldiers[i] = go.GetComponent<SoldierView>();
                string config = gameStatus.Configs[i];
				// Only the first '|' field is used to build a monster's file name; the full config
				// string is still passed to initNewExplore.
				string[] configs=config.Split('|');
                // Configs starting with "monster_" load Monsters/<first field>.xml in mode 1. All
                // others load the player's job file in mode 0 and append the job to the object
                // name.
                if (config.StartsWith("monster_"))
                {
                    gameStatus.Soldiers[i].setConfigFile(1, "Monsters/" + configs[0] + ".xml");
                }
                else
                {
                    gameStatus.Soldiers[i].setConfigFile(0, "config/" + gameStatus.Players[i].job + ".xml");
                    soldierFBXGOs[i].name += "_" + gameStatus.Players[i].job;

                }
                gameStatus.Soldiers[i].initNewExplore(gameStatus.Players[i], gameStatus, this, config);
                // Copies the job from the soldier data onto the Actor so the actor animations
                // match the class.
                Actor.GetActor(go).job = go.GetComponent<SoldierView>().SoldierData.job;
                
                // Sent once per soldier inside the loop. This mediator handles it itself and
                // refreshes the power, money and gold labels, all of which are fetched above.
                SendNotification("NOTIFICATION_MYINFO_CHANGED");
            }
            exploreTypelab = exploreView.getLabel("exploreTypelab");
            exploreFriendName = exploreView.getLabel("exploreFriendName");
            monsterNamelevel = exploreView.getLabel("monsterNamelevel");
            // At the start only the explore button is visible; _ExploreComplete shows the
            // outcome-specific buttons.
            explorebut = exploreView.getImageButton("explore");
            explorebut.gameObject.SetActive(true);
            exploreOpenbut = exploreView.getImageButton("exploreOpen");
            exploreOpenbut.gameObject.SetActive(false);
            exploreFriendbut = exploreView.getImageButton("exploreFriend");
            exploreFriendbut.gameObject.SetActive(false);
            exploreFriendFightbut = exploreView.getImageButton("exploreFriendFight");
            exploreFriendFightbut.gameObject.SetActive(false);
            exploreFightbut = exploreView.getImageButton("exploreFight");
            exploreFightbut.gameObject.SetActive(false);
            exploreGoodbut = exploreView.getImageButton("exploreGood");
            exploreGoodbut.gameObject.SetActive(false);

            // Builds the face-down card grid inside exploreDialog, which stays hidden until the
            // card-init reply arrives.
            cardOpenList();
            SendNotification("RemoveSelf"); 
            if (gameStatus.IsMusic)
            {
                AudioController.PlayMusic("bg_search_1");
            }
            // Runs on the view's MonoBehaviour because the mediator cannot start coroutines
            // itself.
            exploreView.StartCoroutine(playAppearAnimation());

            // NPC guide step 6 sets NewBuildOpen and opens the guide popup on top of the explore
            // screen.
            if (gameStatus.NpcType == 6)
            {
                gameStatus.NewBuildOpen = true;
                SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
            }

        }

        /// <summary>
        /// Finds _key, the index of the last change of side. Sides [1,1,2,2] give _key 2, because
        /// _team starts at 0 and changes at i = 0 and at i = 2. The two loops together cover every
        /// soldier, so all of them get the appear effect, all become visible 0.3 s later, and Idle
        /// then stops the camera.
        /// </summary>
        IEnumerator playAppearAnimation()
        {
            int _team = 0;
            int _key = 0;
            for (int i = 0; i < gameStatus.Soldiers.Length; i++)
            {
                if (_team != gameStatus.Players[i].side)
                {
                    _key = i;
                    _team = gameStatus.Players[i].side;
                }
            }
            for (int i = 0; i < _key; i++)
            {
                gameStatus.Soldiers[i].playAppearEffect(64, 1.5f);
            }
            for (int i = _key; i < gameStatus.Soldiers.Length; i++)
            {
                gameStatus.Soldiers[i].playAppearEffect(64, 1.5f);
            }
            // The short delay lets the appear effect start before the models become visible.
            yield return new WaitForSeconds(0.3f);
            for (int i = 0; i < _key; i++)
            {
                Common.setVisible(gameStatus.Soldiers[i].gameObject, true);
            }
            for (int i = _key; i < gameStatus.Soldiers.Length; i++)
            {
                Common.setVisible(gameStatus.Soldiers[i].gameObject, true);
            }

            Idle();
            Debug.LogWarning("准备探索");
        }

        /// <summary>
        /// Builds the 3D scene under a new ExploreSpace root. Both cached resources must be
        /// present, because the background and soldier array are used below without further checks.
        /// </summary>
        void initExplore()
        {
            ExploreSpace = new GameObject("ExploreSpace");
            if (resourceCache.HasResource("battleBackGround"))
            {
                exploreBackGround = resourceCache.GetResource("battleBackGround") as GameObject;
            }
            if (resourceCache.HasResource("SoldierFBXs"))
            {
                soldierFBXGOs = resourceCache.GetResource("SoldierFBXs") as GameObject[];
            }

            ExploreSpace.transform.localPosition = Vector3.zero;
            ExploreSpace.transform.rotation = Quaternion.identity;
            Unity_Ex.GameObjectToParent(exploreBackGround, Vector3.zero, Vector3.one, Quaternion.identity, ExploreSpace);

            exploreBackGround.transform.localRotation = Quaternion.identity;
            // The default offset is z 2. Scene types 0 and 3 replace it with a raised y and z 0;
            // other scene types keep (0, 0, 2).
            exploreBackGround.transform.localPosition = new Vector3(0, 0, 2);
            switch (gameStatus.SceneType)
            {
                case 0:
                    exploreBackGround.transform.localPosition = new Vector3(0, 0.54f, 0);
                    break;
                case 3:
                    exploreBackGround.transform.localPosition = new Vector3(0, 0.22f, 0f);
                    break;
            }

            // Re-parents every party model under ExploreSpace, so CalcMiddlePoint and SetModelList
            // work in the same local space.
            foreach (GameObject go in soldierFBXGOs)
            {
                Unity_Ex.GameObjectToParent(go, ExploreSpace);
            }

            AddFightLight(ExploreSpace);

            Common.setVisible(exploreBackGround, true);

            // Puts the camera at height 3 and depth 9, keeping its x, tilted 14 degrees down and
            // turned 180 degrees to look back toward the scene origin.
            Transform cameraT = CameraController.Instance.transform;
            Vector3 p = cameraT.localPosition;
            p.y = 3;
            p.z = 9;
            cameraT.position = p;
            Vector3 r = cameraT.localEulerAngles;
            r.x = 14;
            r.y = 180;
            r.z = 0;
            cameraT.localEulerAngles = r;

            CameraController.Instance.SetCameraActive(true);
            // The player cannot move the camera here; only MapLoopCameraMove moves it.
            CameraController.Instance.SetControllable(false);

            // MapLoop is given the background and a clone of it, parented under ExploreSpace so
            // doDestory's removal of the root takes the clone too. The camera's x is reset to 0.
            mapLoop = CameraController.Instance.gameObject.AddComponent<MapLoop>();
            mapLoop.leftMap = exploreBackGround.transform;
            mapLoop.rightMap = ((GameObject)GameObject.Instantiate(exploreBackGround)).transform;
            mapLoop.rightMap.parent = ExploreSpace.transform;
            Vector3 lp = mapLoop.transform.position;
            lp.x = 0;
            mapLoop.transform.position = lp;

            // Reuses a MapLoopCameraMove already on the camera object if there is one. It is left
            // at speed 0 until Run sets it moving right.
            mapCameraMove = mapLoop.gameObject.GetComponent<MapLoopCameraMove>();
            if (null == mapCameraMove)
            {
                mapCameraMove = mapLoop.gameObject.AddComponent<MapLoopCameraMove>();
            }
            mapCameraMove.dir = Vector3.right;
            mapCameraMove.speed = 0f;
        }

        /// <summary>
        /// Releases this mediator's ActorRender references, destroys both background copies and the
        /// two camera components, and fades out any outcome models.
        /// </summary>
        void ClearMapLoop()
        {
            ActorRender.ReleaseRef(this);
            if (null != mapLoop)
            {
                GameObject.Destroy(mapLoop.rightMap.gameObject);
                GameObject.Destroy(mapLoop.leftMap.gameObject);
                GameObject.Destroy(mapLoop);
                mapLoop = null;
            }
            if (null != mapCameraMove)
            {
                mapCameraMove.speed = 0;
                GameObject.Destroy(mapCameraMove);
                mapCameraMove = null;
            }

            ClearMapActor();
        }

        /// <summary>
        /// Reads scene/&lt;SceneType&gt;.xml. If the file is missing it only logs and the scene
        /// gets no extra lights. Each child of the document's last node becomes a light named
        /// light_0, light_1 and so on, parented under the given object.
        /// </summary>
        void AddFightLight(GameObject parent)
        {
            XmlDocument xml = new XmlDocument();
            if (!File.Exists(Configration.getFileUrl("scene/" + gameStatus.SceneType + ".xml")))
            {
                Debug.Log("SceneLightConfigFile is not exists!");
                return;
            }
            xml.Load(Configration.getFileUrl("scene/" + gameStatus.SceneType + ".xml"));

            // With an XML declaration first, LastChild is the root element whose children describe
            // the lights.
            XmlNode n = xml.LastChild;

            int j = 0;
            foreach (XmlNode node in n.ChildNodes)
            {
                XmlElement element = (XmlElement)node;
                GameObject go = new GameObject("light_" + j++);
                Unity_Ex.GameObjectToParent(go, parent);
                Light light = go.AddComponent<Light>();
                go.layer = Configration.Layer_DEFAULT;
                lightObjs.Add(go);
                // Unknown type names leave Unity's default light type. Point, spot and area lights
                // read "range", and spot lights also read "angle".
                switch (element.GetAttribute("type").ToLower())
                {
                    case "directional":
                        light.type = LightType.Directional;
                        break;
                    case "point":
                        light.type = LightType.Point;
                        light.range = float.Parse(element.GetAttribute("range"));
                        break;
                    case "spot":
                        light.type = LightType.Spot;
                        light.spotAngle = float.Parse(element.GetAttribute("angle"));
                        light.range = float.Parse(element.GetAttribute("range"));
                        break;
                    case "area":
                        light.type = LightType.Area;
                        light.range = float.Parse(element.GetAttribute("range"));
                        break;
                }

                // Intensity and color are read for every light whatever its type; position,
                // rotation and scale are optional.
                light.intensity = float.Parse(element.GetAttribute("intensity"));
                light.color = ValdarenView.parseColor(element.GetAttribute("color"));

                if (element.HasAttribute("p"))
                {
                    light.transform.localPosition = ValdarenView.parseVector3(element.GetAttribute("p"));
                }
                if (element.HasAttribute("r"))
                {
                    // Rotation is applied with Rotate as Euler degrees relative to the current
                    // rotation, while position and scale are set directly.
                    light.transform.Rotate(ValdarenView.parseVector3(element.GetAttribute("r")));
                }
                if (element.HasAttribute("s"))
                {
                    light.transform.localScale = ValdarenView.parseVector3(element.GetAttribute("s"));
                }
            }
        }

        public override void OnDrag(GameObject sender, Vector2 delta)
        {
            base.OnDrag(sender, delta);

        }

        /// <summary>
        /// Draws the grid outline in red in ExploreSpace space. The first call draws an outer
        /// rectangle centred on the origin. Each of the verticalNum × horizontalNum cells is then
        /// drawn twice, mirrored through the origin. i / horizontalNum picks the row along x and i
        /// % horizontalNum picks the column along z; with horizontalNum 3, i = 4 is row 1, column
        /// 1, giving rectH 0, the middle column.
        /// </summary>
        void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            if (ExploreSpace != null)
            {

                float rectY = (Configration.RiverWidth + 6 * Configration.verticalDistance);

                float rectW = Configration.horizontalNum * Configration.horizontalDistance;

                float rectX = 0;
                float rectH = 0;
                float verticalH = 0f;

                // The arguments are passed in a shifted order, so the outer rectangle spans
                // RiverWidth + 6·verticalDistance along x and horizontalNum·horizontalDistance
                // along z.
                DrawHorizontalRect(rectX, rectH, rectY, rectW, verticalH, ExploreSpace);

                for (int i = 0; i < Configration.verticalNum * Configration.horizontalNum; i++)
                {
                    rectX = Configration.RiverWidth / 2 + i / Configration.horizontalNum * Configration.verticalDistance + Configration.verticalDistance / 2;
                    rectH = i % Configration.horizontalNum * Configration.horizontalDistance - Configration.horizontalNum * Configration.horizontalDistance / 2 + Configration.horizontalDistance / 2;

                    DrawHorizontalRect(rectX, rectH, Configration.verticalDistance, Configration.horizontalDistance, verticalH, ExploreSpace);
                    DrawHorizontalRect(-rectX, -rectH, Configration.verticalDistance, Configration.horizontalDistance, verticalH, ExploreSpace);
                }
            }
        }
        /// <summary>
        /// Corners lie in the XZ plane at height verticalH: rectX and rectY are the centre on x and
        /// z, rectW is the extent along x and rectH the extent along z. When a parent is given, the
        /// corners are turned into world points.
        /// </summary>
        private void DrawHorizontalRect(float rectX, float rectY, float rectW, float rectH, float verticalH, GameObject o)
        {
            Vector3[] points = new Vector3[] {
            new Vector3(rectX - rectW / 2, verticalH,rectY - rectH / 2),
            new Vector3(rectX - rectW / 2, verticalH,rectY + rectH / 2),
            new Vector3(rectX + rectW / 2, verticalH,rectY + rectH / 2),
            new Vector3(rectX + rectW / 2, verticalH,rectY - rectH / 2) };
            if (o != null)
            {
                for (int i = 0; i < 4; i++)
                {
                    points[i] = o.transform.TransformPoint(points[i]);
                }
            }

            Gizmos.DrawLine(points[0], points[1]);
            Gizmos.DrawLine(points[1], points[2]);
            Gizmos.DrawLine(points[2], points[3]);
            Gizmos.DrawLine(points[3], points[0]);
        }

        /// <summary>
        /// Tears the scene down in order: lights, the background and its cache entry, the soldier
        /// models and their cache entry, the ExploreSpace root, the map loop and its actors, then
        /// the 3D camera. Unused assets are unloaded last, once these references are gone.
        /// </summary>
        private void doDestory()
        {
            foreach (GameObject go in lightObjs)
            {
                GameObject.Destroy(go);
            }
            lightObjs.Clear();

            if (exploreBackGround != null)
            {
                GameObject.Destroy(exploreBackGround);
                resourceCache.RemoveResource("battleBackGround");
            }
            if (soldierFBXGOs != null)
            {
                foreach (GameObject go in soldierFBXGOs)
                {
                    GameObject.Destroy(go);
                }
                resourceCache.RemoveResource("SoldierFBXs");
            }
            if (ExploreSpace != null)
            {
                GameObject.Destroy(ExploreSpace);
            }
            ClearMapLoop();
            CameraController.Instance.SetCameraActive(false);
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Handles every MSG_NEW_EXPLORE reply. The byte after the skipped leading byte picks the
        /// subtype, and each subtype's reply fields follow in the order they are read.
        /// </summary>
        public void processExplore(byte[] data)
        {
            dis.setBuffer(data);
            dis.setPosition(1);
            switch (dis.readByte())
            {
                case MSG_Define.MSG_NEW_EXPLORE_EXPLORE:
                // Cancels any load still running from an earlier outcome before this reply starts
                // its own coroutines on mapLoop.
                mapLoop.StopAllCoroutines();
                    gameStatus.NewExploreType = dis.readByte();
                    Debug.LogWarning("type=" + gameStatus.NewExploreType);

                    // Every explore reply carries the new meter value, which refreshes the bar and
                    // its label.
                    gameStatus.NewExploreMete = dis.readNumber();
                    exploreView.getImage("mete").fillAmount = gameStatus.NewExploreMete / 100f;
                    exploreView.getLabel("metelab").text = gameStatus.NewExploreMete + "/100";
                    Debug.Log("mete=" + gameStatus.NewExploreMete);
                    Dictionary<string, string> dictionary = new Dictionary<string, string>();
                    dictionary["游戏账号"] = gameStatus.Username;
                    dictionary["玩家等级"] = String.Empty + myInfo.Level;
                    // Analytics event carrying the account name and player level; the open, fight
                    // and praise replies send the same pair under other event ids.
                    Umeng.Analytics.Event("addstatistical63", dictionary, 1);
                    switch (gameStatus.NewExploreType)
                    {
                        // Type 0 reads experience and soul, loads no models and goes straight to
                        // the timed completion.
                        case 0:
                            expnum = dis.readNumber();
                            Debug.LogWarning("expnum=" + expnum);

                            soulnum = dis.readNumber();
                            Debug.LogWarning("soulnum=" + soulnum);
                            ExploreComplete();
                            break;
                        case 1:

                            // Type 1 loads the chest model, and its loader ends in
                            // ExploreComplete.
                            LoadTreasureChest();
                            break;
                        case 2:

                            // Type 2: a count byte, that many short hero ids, then the friend's
                            // name. The name label is filled now but stays hidden until
                            // _ExploreComplete shows it.
                            byte len = dis.readByte();
                            Debug.LogWarning("len=" + len);
                            hero = new short[len];
                            for (int i=0; i < len; i++)
                            {
                                hero[i] = dis.readShort();
                                Debug.LogWarning("hero=" + hero[i]);
                            }

                            friendName = dis.readString();
                            exploreFriendName.text="(" + friendName + ")";
                            exploreFriendName.gameObject.SetActive(false);
                        

                            List<int> friendJobs = new List<int>();
                            List<string> configList = new List<string>();
                            int rand = UnityEngine.Random.Range(0, hero.Length);
                            for (int i = 0; i < hero.Length; i++)
                            {
                                int heroid = hero[i];
                                // Each hero id is looked up in heroConfig. configList and
                                // friendJobs are filled in step, so the two lists stay
                                // index-aligned for LoadModelList.
                                XmlElement element = (XmlElement)Configration.heroConfig.SelectSingleNode("Hero[@id=" + heroid + "]");
                                string model = element.GetAttribute("model");
                                configList.Add(model);
                                friendJobs.Add(int.Parse(element.GetAttribute("job")));

                            }
                            mapLoop.StartCoroutine(LoadModelList(configList,friendJobs));
                         
                            break;
                        case 3:

                            // Type 3 reads the 1-based monster index and the praise count; for
                            // example, id_monster 2 reads newExploremonsterid[1]. The cast to byte
                            // keeps the low eight bits of the configured id.
                            id_monster = dis.readByte();
                            goodnum = dis.readNumber();
                            Debug.LogWarning("goodnum=" + goodnum);
                            Debug.LogWarning("id=" + id_monster);
                            arrayid = (byte)Configration.newExploremonsterid[id_monster - 1];

                            int monsterid = arrayid;
                            XmlElement elementBoss = (XmlElement)Configration.monsterConfig.SelectSingleNode("Monster[@id=" + monsterid + "]");
                            string modelBoss = elementBoss.GetAttribute("model");
                            List<int> bossJobs = new List<int>();
                            List<string> configListboss = new List<string>();
                            configListboss.Add(modelBoss);
                            bossJobs.Add(int.Parse(elementBoss.GetAttribute("job")));
                            mapLoop.StartCoroutine(LoadModelList(configListboss, bossJobs));
                            break;
                        case 4:

                            // Type 4 reads the same fields as type 3; the two differ only in how
                            // _ExploreComplete presents them and in what praise costs.
                            id_monster = dis.readByte();
                            goodnum = dis.readNumber();
                            Debug.LogWarning("goodnum=" + goodnum);
                            Debug.LogWarning("id=" + id_monster);
                            arrayid = (byte)Configration.newExploremonsterid[id_monster - 1];

                            int monsteridd = arrayid;
                            XmlElement elementBossRar = (XmlElement)Configration.monsterConfig.SelectSingleNode("Monster[@id=" + monsteridd + "]");
                            string modelBossRar = elementBossRar.GetAttribute("model");
                            List<int> bossJobsRar = new List<int>();
                            List<string> configListbossRar = new List<string>();
                            configListbossRar.Add(modelBossRar);
                            bossJobsRar.Add(int.Parse(elementBossRar.GetAttribute("job")));
                            mapLoop.StartCoroutine(LoadModelList(configListbossRar, bossJobsRar));
                            break;

                    }
                    break;
                // On code 0 the open button is swapped for the explore button and the chest plays
                // its animation. Non-zero codes give no tip here.
                case MSG_Define.MSG_NEW_EXPLORE_OPENBOX:

                    short opensuccess = dis.readShort();
                    if (opensuccess == 0)
                    {

                        exploreOpenbut.gameObject.SetActive(false);
                        explorebut.gameObject.SetActive(true);
                        OpenBox();
                        Dictionary<string, string> opendictionary = new Dictionary<string, string>();
                        opendictionary["游戏账号"] = gameStatus.Username;
                        opendictionary["玩家等级"] = String.Empty + myInfo.Level;
                        Umeng.Analytics.Event("addstatistical64", opendictionary, 1);
                    }
                    break;
                // On success both friend buttons are hidden and a localized tip is shown. Any
                // other reply code is turned into text by Configration.getString.
                case MSG_Define.MSG_NEW_EXPLORE_USE_ADDFRIEND:

                    short reply = dis.readShort();
                    if (reply == 0)
                    {
                        exploreFriendbut.gameObject.SetActive(false);
                        exploreFriendFightbut.gameObject.SetActive(false);
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_ExploreMediator_431_0");
                            // Tip pattern used throughout: text goes into gameStatus.dialogTips
                            // with TipsType 2. An existing tips mediator is removed and SHOW_TIPS
                            // is sent; otherwise a popup command creates a new one.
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
                        gameStatus.dialogTips = Configration.getString(reply);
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
                // On success the scene is torn down, the mediator removes itself, the 2D clear
                // flag is restored, and a MSG_EXPLORE message with 0 is handed to the socket proxy
                // by assigning its Data, as every request here is sent.
                case MSG_Define.MSG_NEW_EXPLORE_USER_FIGHT:

                    short friendsuccess = dis.readShort();
                    if (friendsuccess == 0)
                    {
                        exploreFriendbut.gameObject.SetActive(false);
                        exploreFriendFightbut.gameObject.SetActive(false);
                        doDestory();
                        Facade.RemoveMediator(MEDIATOR_NAME);
                        SendNotification("SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR");
                        Message message = new Message(MSG_Define.MSG_EXPLORE, 0);

                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                    }
                    else
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Configration.getString(friendsuccess);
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
                // Same flow as the friend fight, plus an analytics event; failures show the code's
                // text as a tip.
                case MSG_Define.MSG_NEW_EXPLORE_MONSTER_FIGHT:
                    short fightsuccess = dis.readShort();
                    if (fightsuccess == 0)
                    {
                        Dictionary<string, string> fightdictionary = new Dictionary<string, string>();
                        fightdictionary["游戏账号"] = gameStatus.Username;
                        fightdictionary["玩家等级"] = String.Empty + myInfo.Level;
                        Umeng.Analytics.Event("addstatistical65", fightdictionary, 1);
                        exploreFightbut.gameObject.SetActive(false);
                        exploreGoodbut.gameObject.SetActive(false);
                        doDestory();
                        Facade.RemoveMediator(MEDIATOR_NAME);
                        SendNotification("SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR");
                        Message message = new Message(MSG_Define.MSG_EXPLORE, 0);

                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                    }
                    else
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Configration.getString(fightsuccess);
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
                // On success the fight and praise buttons are hidden, explore comes back, and the
                // short that follows is appended to a tip. This short is read only on success.
                case MSG_Define.MSG_NEW_EXPLORE_MONSTER_LAUD:
                    short praisesuccess = dis.readShort();
                    if (praisesuccess == 0)
                    {

                        exploreFightbut.gameObject.SetActive(false);
                        exploreGoodbut.gameObject.SetActive(false);
                        explorebut.gameObject.SetActive(true);
                        Debug.LogWarning("赞");
                        short num=dis.readShort();
                        Dictionary<string, string> goodnumdictionary = new Dictionary<string, string>();
                        goodnumdictionary["游戏账号"] = gameStatus.Username;
                        goodnumdictionary["玩家等级"] = String.Empty + myInfo.Level;
                        Umeng.Analytics.Event("addstatistical66", goodnumdictionary, 1);
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips =Common.getLocaleString("cs_ExploreMediator_342_0") + num;
                        if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                        {
                            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            SendNotification("SHOW_TIPS");

                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                        // Only praising a type 4 boss leads on to the card draw, by requesting the
                        // six-card list.
                        if (gameStatus.NewExploreType == 4)
                        {
                            Message message = new Message(MSG_Define.MSG_NEW_EXPLORE, MSG_Define.MSG_NEW_EXPLORE_CARD_INIT);

                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                        }
                    }
                    break;

                // Six records follow, each a short item id, a number count and two bytes that are
                // read only to move past them. The face cards are then built and the draw dialog
                // is shown.
                case MSG_Define.MSG_NEW_EXPLORE_CARD_INIT:
                    Debug.LogWarning("card_init");
                    itemid = new short[6];
                    count = new int[6];
                    for (int i = 0; i < 6; i++)
                    {
                         itemid[i]= dis.readShort();
                         count[i] = dis.readNumber();
                        byte bindOrNot=dis.readByte();
                        byte quality=dis.readByte();
                    }
                    cardOpenItemList();
                    exploreDialog.SetActive(true);
                    break;

                // On success the picked face-down card, cardOpenBegin[Index], starts turning from
                // 0 to 90 degrees about y. OnObjectTweenOver takes over when that turn ends.
                case MSG_Define.MSG_NEW_EXPLORE_CARD_OPEN:
                    Debug.LogWarning("CARD_OPEN");
                    short cardsuccess = dis.readShort();
                    Debug.LogWarning("opencardNum=" + opencardNum);
                    if (cardsuccess == 0)
                    {

                       
                        cardOpenBegin[Index].transform.rotation = Quaternion.identity;
                        cardOpenBegin[Index].transform.localRotation = Quaternion.Euler(0, 0, 0);
                        addTween(TweenType.Rotation, cardOpenBegin[Index], UITweener.Method.EaseInOut, 0.8f, Quaternion.Euler(0, 90, 0));
                        startTween(true);
                        cardnumlab.text = Common.getLocaleString("cs_BattleFieldMediator_491_0") + opencardNum;
                    }
               
                    break;
            }
        }

        /// <summary>
        /// Chains the card flips through tween-finished callbacks. A finished card_i (face-down,
        /// now edge-on) starts its face card cardlist_i turning from 90 back to 0, tinted gray
        /// first if it was not picked. A finished cardlist_i, once no picks are left, first reveals
        /// every unpicked card and later shows overcard. With three picks, the third face turn sets
        /// isAllTweenOver and flips the remaining three cards, and the next face turn to finish
        /// shows overcard.
        /// </summary>
        public override void OnObjectTweenOver(GameObject obj)
        {
            base.OnObjectTweenOver(obj);
            string[] nameArray = obj.name.Split('_');

            switch (obj.name)
            {
                case "card_0":
                case "card_1":
                case "card_2":
                case "card_3":
                case "card_4":
                case "card_5":
                    // The digit after the underscore in the object's name is the slot index into
                    // the card arrays.
                    if (opencardIndex[int.Parse(nameArray[1])] == 0)
                    {
                        cardOpenEnd[int.Parse(nameArray[1])].GetComponentInChildren<UISprite>().color = Color.gray;
                        cardOpenEnd[int.Parse(nameArray[1])].transform.rotation = Quaternion.identity;
                        cardOpenEnd[int.Parse(nameArray[1])].transform.localRotation = Quaternion.Euler(0, 90, 0);
                        addTween(TweenType.Rotation, cardOpenEnd[int.Parse(nameArray[1])], UITweener.Method.EaseInOut, 0.8f, Quaternion.Euler(0, 0, 0));
                        startTween(true);
                    }
                    else
                    {
                        cardOpenEnd[int.Parse(nameArray[1])].transform.rotation = Quaternion.identity;
                        cardOpenEnd[int.Parse(nameArray[1])].transform.localRotation = Quaternion.Euler(0, 90, 0);
                        addTween(TweenType.Rotation, cardOpenEnd[int.Parse(nameArray[1])], UITweener.Method.EaseInOut, 0.8f, Quaternion.Euler(0, 0, 0));
                        startTween(true);
                    }
                    break;
                case "cardlist_0":
                case "cardlist_1":
                case "cardlist_2":
                case "cardlist_3":
                case "cardlist_4":
                case "cardlist_5":
                    if (opencardNum == 0)
                    {
                        if (isAllTweenOver)
                        {
                            overcard.gameObject.SetActive(true);
                        }
                        else
                        {
                            isAllTweenOver = true;
                            for (int i = 0; i < 6; i++)
                            {
                                if (opencardIndex[i] == 0)
                                {
                                    cardOpenBegin[i].transform.rotation = Quaternion.identity;
                                    cardOpenBegin[i].transform.localRotation = Quaternion.Euler(0, 0, 0);
                                    addTween(TweenType.Rotation, cardOpenBegin[i], UITweener.Method.EaseInOut, 0.8f, Quaternion.Euler(0, 90, 0));
                                    startTween(true);
                                }
                            }
                        }
                    }


                    break;
            }
        }



        /// <summary>
        /// Handles hall replies. For a bag upgrade, a true flag adds 5 slots and clears the explore
        /// bag flag; a false flag is followed by a message string that is shown as a tip.
        /// </summary>
        public void processHall(byte[] data)
        {
            dis.setBuffer(data);
            dis.setPosition(1);
            byte type = dis.readByte();
            switch (type)
            {
                case MSG_Define.MSG_HALL_UPGRADEBAG:
                    int sucess;
                    if (dis.readBool())
                    {
                        sucess = myInfo.BagSize;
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
                    break;

            }

        }


        /// <summary>
        /// Routes the socket replies by name to their parsers, refreshes the status labels when the
        /// player's info changes, and removes the mediator on REMOVE.
        /// </summary>
        public override void HandleNotification(PureMVC.Interfaces.INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {
                case "MSG_NEW_EXPLORE":
                    processExplore(notification.Body as byte[]);
                    break;
                case "MSG_HALL":
                    processHall(notification.Body as byte[]);
                    break;
                case "NOTIFICATION_MYINFO_CHANGED":

                    // Same power formatting as at start-up, plus the money and gold labels.
                    power.fillAmount = (float)myInfo.Power / (float)myInfo.MaxPower;
                    if (myInfo.Power > 100)
                    {
                        powerlab.text = "[ffe600]" + myInfo.Power + "[-]/" + myInfo.MaxPower;
                    }
                    else
                    {
                        powerlab.text = myInfo.Power + "/" + myInfo.MaxPower;
                    }
                    labMoney.text = String.Empty + myInfo.Money;
                    labGold.text = String.Empty + myInfo.Gold;
                    break;
                case REMOVE:
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    SendNotification("SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR");
                    break;
            }
        }

        /// <summary>
        /// Result strings are the button ids given to the option dialogs opened from this class.
        /// Whatever the result, IsAddPower and IsExploreOpenBag are cleared at the end.
        /// </summary>
        public override void OnDialogResult(string result)
        {
            base.OnDialogResult(result);
            if (result.Equals("openbag"))
            {
                // Confirming the bag dialog sends the upgrade request; processHall applies the
                // reply.
                Message message = new Message(MSG_Define.MSG_HALL, MSG_Define.MSG_HALL_UPGRADEBAG);
                Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;

            }
            else if (result.Equals("but_Buy"))
            {
                gameStatus.IsExploreOpenBag = false;
                // A bag of 75 is treated as the largest and only shows a tip.
                if (myInfo.BagSize == (75))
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
                }
                else
                {

                    // The step (BagSize - 45) / 5 picks cost row 9 + step; for example, a bag of
                    // 50 is step 1 and reads costValue[10]. Column 1 is the amount shown, and
                    // column 0, being 0 or 1, picks which closing text follows it. Other values in
                    // column 0 open no dialog.
                    int bagvalue = Needgold[(myInfo.BagSize - 45) / 5];
                    if (Configration.costValue[9 + (myInfo.BagSize - 45) / 5][0] == 0)
                    {
                        SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(
                            OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                            OptionDialogMediator.DialogType.YesNo, eventDispatcher,
                            Common.getLocaleString("cs_BagMediator_98_0"),Common.getLocaleString("cs_BagMediator_98_1")+Configration.costValue[9 + (myInfo.BagSize - 45) / 5][1]+Common.getLocaleString("cs_BagMediator_98_3"),
                            new string[] { "openbag", "cancel" }));

                    }

                    else if (Configration.costValue[9 + (myInfo.BagSize - 45) / 5][0] == 1)
                    {
                        SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(
                            OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                            OptionDialogMediator.DialogType.YesNo, eventDispatcher,
                            Common.getLocaleString("cs_BagMediator_98_0"),Common.getLocaleString("cs_BagMediator_98_1") + Configration.costValue[9 + (myInfo.BagSize - 45) / 5][1] + Common.getLocaleString("cs_BagMediator_98_2"),
                            new string[] { "openbag", "cancel" }));

                    }
                }
            }
            else if (result.Equals("but_fight"))
            {

                // The bag-full dialog's fight button opens the bag screen.
                SendNotification("CMD_PopupMenuCommand", typeof(BagMediator));
            }

            else if (result.Equals("addpower"))
            {

                Message message = new Message(MSG_Define.MSG_HALL, MSG_Define.MSG_HALL_SUPPLEMENTPOWER);
                // The byte sent is 0 when the player holds at least one item 324 and 1 otherwise,
                // matching the two confirmation texts shown under butAddPower.
                if (myInfo.countEquipmentById(324) != 0)
                {
                    message.writeByte(0);
                }
                else
                {
                    message.writeByte(1);
                }

                Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
            }

            else if (result.Equals("return"))
            {
                // Leaving goes back to the explore dialog screen after removing this mediator and
                // restoring the clear flag.
                Facade.RemoveMediator(MEDIATOR_NAME);
                SendNotification("SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR");
                SendNotification("CMD_ChangeScreenCommand", typeof(ExploreDialogMediator));
            }

            gameStatus.IsAddPower = false;
            gameStatus.IsExploreOpenBag = false;
        }

        /// <summary>
        /// Removal always tears the 3D scene down, whichever path removed the mediator.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            doDestory();

        }

        /// <summary>
        /// Builds the six face cards from itemid and count. equiptype selects the icon atlas, and
        /// four specific ids are moved to newgeneralAtlas; types not listed leave the atlas null.
        /// Cards sit in a 3 × 2 grid: x = -130 + (i % 3)·130 and y = 50 - (i / 3)·140, so slot 4 is
        /// at (0, -90).
        /// </summary>
        void cardOpenItemList()
        {
            for (int i = 0; i < 6; i++)
            {
                string atlasname = null;

                switch (Configration.equiptype[itemid[i]])
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        atlasname = "equipAtlas";
                        break;
                    case 6:
                    case 7:
                    case 10:
                    case 18:
                    case 20:
                    case 22:
                        atlasname = "materialAtlas";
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
                        atlasname = "mallAtlas";
                        break;

                }

                if (itemid[i] == 395 || itemid[i] == 321 || itemid[i] == 159 || itemid[i] == 674)
                {
                    atlasname = "newgeneralAtlas";
                }

                cardOpenEnd[i] = exploreView.AddSprite(cardOpeng, "cardlist_" + i, new Vector3(-130 + i % 3 * 130, 50 - i / 3 * 140, -1), Vector3.one);
                exploreView.AddImage(cardOpenEnd[i], "opencard_" + i, "battleFieldAtlas", "card_1", new Vector3(0, 0, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                UISprite sprite = null;
                // Three ids use a sliced 40 × 45 icon and id 674 uses "expicon". Only the
                // remaining items keep their sprite reference, which the blueprint star anchors
                // below use.
                if (itemid[i] == 395 || itemid[i] == 321 || itemid[i] == 159)
                {
                    exploreView.AddImage(cardOpenEnd[i], "equipimg", atlasname, "equip_" + Configration.getEquipmentIcon(itemid[i]),
                                   new Vector3(0, 15, cardOpeng.transform.position.z - 1), new Vector3(40, 45, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                }
                else if (itemid[i] == 674)
                {
                    exploreView.AddImage(cardOpenEnd[i], "equipimg", atlasname, "expicon",
                                   new Vector3(0, 15, cardOpeng.transform.position.z - 1), new Vector3(40, 45, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                }
                else
                {
                    sprite = exploreView.AddImage(cardOpenEnd[i], "equipimg", atlasname, "equip_" + Configration.getEquipmentIcon(itemid[i]),
                                  new Vector3(0, 15, cardOpeng.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

                }
                XmlElement e = Configration.getEquipmentConfig(itemid[i]);
                // Blueprint items (type 22) with a config entry get a job badge when extendvalue0
                // is positive. A star badge is pinned to the left when extendvalue1 is 1 to 4, and
                // to the right otherwise.
                if (Configration.equiptype[itemid[i]] == 22 && e != null)
                {
                    if (int.Parse(e.GetAttribute("extendvalue0")) > 0)
                    {
                        exploreView.AddImage(cardOpenEnd[i], "jobimg", atlasname, "blueprintjob_" + int.Parse(e.GetAttribute("extendvalue0")),
                                      new Vector3(0, 15, cardOpeng.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    }
                    if (int.Parse(e.GetAttribute("extendvalue1")) > 0 && int.Parse(e.GetAttribute("extendvalue1")) < 5)
                    {
                        UISprite sprite2 = exploreView.AddImage(cardOpenEnd[i], "starimg", atlasname, "blueprintstar_" + int.Parse(e.GetAttribute("extendvalue1")), new Vector3(-30, 16, cardOpeng.transform.position.z - 1), Vector3.one,
                                       UISprite.Type.Simple, UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal);

                        Configration.setAnchor(sprite2, sprite, 0, sprite2.width, 3, 3 + sprite2.height, 0, 0, 0, 0);
                    }
                    else
                    {
                        UISprite sprite2 = exploreView.AddImage(cardOpenEnd[i], "starimg", atlasname, "blueprintstar_" + int.Parse(e.GetAttribute("extendvalue1")), new Vector3(29, 16, cardOpeng.transform.position.z - 1), Vector3.one,
                                      UISprite.Type.Simple, UIWidget.Pivot.Right, UISprite.FillDirection.Horizontal);

                        Configration.setAnchor(sprite2, sprite, -sprite2.width, 0, 3, 3 + sprite2.height, 1, 1, 0, 0);
                    }

                }
                // The quantity is shown only when more than one of the item is given.
                if (count[i] > 1)
                {
                    exploreView.AddLabel(cardOpenEnd[i], "equiplab", "MSYH", "" + count[i],
                                   Color.white, new Vector3(0, -55, -5), Vector3.one * 16,
                                   UILabel.Effect.Outline, UIWidget.Pivot.Center);
                }
                exploreView.AddLabel(cardOpenEnd[i], "equipLabel", string.Empty, e.GetAttribute("name"),
                                   Color.white, new Vector3(0, -30, 0), Vector3.one * 16,
                                   UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                // Face cards start turned 90 degrees, edge-on, and are shown by the flip chain in
                // OnObjectTweenOver.
                cardOpenEnd[i].transform.localRotation = Quaternion.Euler(0, 90, 0);
            }
        }

        /// <summary>
        /// Builds the hidden card container, the picks-left label and six clickable holders named
        /// cardlist_i. Each holder carries its face-down image card_i and a 115 × 115 collider at
        /// the same grid position used for the face cards, so clicks on a slot reach OnClick's
        /// default branch.
        /// </summary>
        void cardOpenList()
        {
            cardOpeng = exploreView.AddSprite(exploreDialog, "cardOpenList", new Vector3(0, 0, -11), Vector3.one);
            cardnumlab = exploreView.AddLabel(cardOpeng, "opencardNum", string.Empty, Common.getLocaleString("cs_BattleFieldMediator_491_0") + opencardNum,
                                Color.white, new Vector3(0, 135, -1), Vector3.one * 16,
                                UILabel.Effect.Shadow, UIWidget.Pivot.Center);

            for (int i = 0; i < 6; i++)
            {
                GameObject obj = exploreView.AddSprite(cardOpeng, "cardlist_" + i, Vector3.zero, Vector3.one);
                cardOpenBegin[i] = exploreView.AddImage(obj, "card_" + i, "battleFieldAtlas", "card_0", new Vector3(-130 + i % 3 * 130, 50 - i / 3 * 140, 0), Vector3.one,
                              UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal).gameObject;

                exploreView.AddBoxCollider(obj, new Vector3(-130 + i % 3 * 130, 50 - i / 3 * 140, -1), new Vector3(115, 115, 1));
            }
        }


        /// <summary>
        /// Dispatches clicks by the sender's object name; card slots fall through to the default
        /// branch.
        /// </summary>
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            string[] nameArray = sender.name.Split('_');
            switch (sender.name)
            {
                case "overcard":
                         Facade.RemoveMediator(MEDIATOR_NAME);
                    SendNotification("SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR");
                        SendNotification("CMD_ChangeScreenCommand", typeof(ExploreDialogMediator));
                break;
                case "returncity":
                    SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(
                           OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                           OptionDialogMediator.DialogType.YesNo, eventDispatcher,
                           Common.getLocaleString("cs_ExploreMediator_594_0"), Common.getLocaleString("cs_ExploreMediator_1010_0"),
                           new string[] { "return", "cancel" }));
                
                    break;
                case "explore":
                    // The time is taken at the click so the minimum wait in _ExploreComplete
                    // counts from here. The previous outcome's models fade out before the new
                    // request.
                    startExploreTime = Time.time;
					ClearMapActor();
                    Debug.LogWarning("探索");
                    // With a full bag no request is sent: the flag is set and a bag dialog offers
                    // buy, delete and fight buttons, which OnDialogResult handles.
                    if (!myInfo.isNotFull)
                    {
                        gameStatus.IsExploreOpenBag = true;
                        SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(
                    OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                    OptionDialogMediator.DialogType.Bag, eventDispatcher,
                    Common.getLocaleString("cs_ExploreMediator_594_0"), Common.getLocaleString("cs_SearchDialogMediator_719_1"),
                    new string[] { "but_Buy", "but_Del","but_fight" }));

                    }
                    else
                    {
                        // Clears and hides every outcome label and button while the party runs.
                        exploreTypelab.text = String.Empty;
                        monsterNamelevel.text=String.Empty;
                        exploreTypelab.gameObject.SetActive(false);
                        exploreFriendName.gameObject.SetActive(false);
                        explorebut.gameObject.SetActive(false);
                        exploreOpenbut.gameObject.SetActive(false);
                        exploreFriendbut.gameObject.SetActive(false);
                        exploreFriendFightbut.gameObject.SetActive(false);
                        exploreFightbut.gameObject.SetActive(false);
                        exploreGoodbut.gameObject.SetActive(false);
                        // The party starts running and the camera scrolling before the request
                        // goes out, so movement covers the wait for the reply.
                        Run();
                        Message message = new Message(MSG_Define.MSG_NEW_EXPLORE, MSG_Define.MSG_NEW_EXPLORE_EXPLORE);

                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                        
                    }
                    break;
                case "exploreOpen":
                    Debug.LogWarning("开启");
                    Message openmessage = new Message(MSG_Define.MSG_NEW_EXPLORE, MSG_Define.MSG_NEW_EXPLORE_OPENBOX);

                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = openmessage;
                    break;
                case "exploreFriend":
                    Debug.LogWarning("好友");
                    Message friendmessage = new Message(MSG_Define.MSG_NEW_EXPLORE, MSG_Define.MSG_NEW_EXPLORE_USE_ADDFRIEND);

                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = friendmessage;
                    // The happy animations play at once for both the party and the friend's
                    // models, without waiting for the reply.
                    Happy(2);
                   MapActorHappy(2);
                    
                    break;
                case "exploreFriendFight":
                    Debug.LogWarning("切搓");
                    // SkipValue is reset to 0 before each fight request.
                    gameStatus.SkipValue = 0;
                    Message friendFightmessage = new Message(MSG_Define.MSG_NEW_EXPLORE, MSG_Define.MSG_NEW_EXPLORE_USER_FIGHT);

                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = friendFightmessage;
                    break;
                case "exploreFight":
                    Debug.LogWarning("战斗");
                    gameStatus.SkipValue = 0;
                    Message fightmessage = new Message(MSG_Define.MSG_NEW_EXPLORE, MSG_Define.MSG_NEW_EXPLORE_MONSTER_FIGHT);

                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = fightmessage;
                    break;
                case "exploreGood":
                    Debug.LogWarning("赞");

                    // Boss praise (type 4) is checked against gold using costValue[38][1]; other
                    // praise is checked against money using costValue[39][1]. When short, only a
                    // tip is shown and no request is sent.
                    if (gameStatus.NewExploreType == 4)
                    {
                        if (Configration.costValue[38][1] > myInfo.Gold)
                        {
                            gameStatus.TipsType = 2;
                            gameStatus.dialogTips = Common.getLocaleString("cs_ExploreMediator_1085_0");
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
                            Message goodmessage = new Message(MSG_Define.MSG_NEW_EXPLORE, MSG_Define.MSG_NEW_EXPLORE_MONSTER_LAUD);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = goodmessage;
                        }
                    }
                    else if (Configration.costValue[39][1] > myInfo.Money)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_ExploreMediator_791_0");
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
                        Message goodmessage = new Message(MSG_Define.MSG_NEW_EXPLORE, MSG_Define.MSG_NEW_EXPLORE_MONSTER_LAUD);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = goodmessage;
                    }
                    break;
                case "butAddPower":

                    Dictionary<string, string> dictionary = new Dictionary<string, string>();
                    dictionary["点击补充体力"] = "补充体力";
                    dictionary["点击补充体力帐号"] = gameStatus.Username;
                    Umeng.Analytics.Event("ChickAddPower", dictionary, 1);
                    // At full power only a tip is shown. Otherwise IsAddPower is set and a
                    // confirmation opens, worded for holding item 324 or showing the cost in
                    // costValue[28][1]; "addpower" then sends the request.
                    if (myInfo.Power == myInfo.MaxPower)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_MyStatusMediator_177_0");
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
                        gameStatus.IsAddPower = true;
                        if (myInfo.countEquipmentById(324) != 0)
                        {
                            SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(
                                                OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                                                OptionDialogMediator.DialogType.YesNo, eventDispatcher,
                                                Common.getLocaleString("cs_MyStatusMediator_150_0"), Common.getLocaleString("cs_MyStatusMediator_257_0"),
                                                new string[] { "addpower", "cancel" }));

                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(
                                   OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                                   OptionDialogMediator.DialogType.YesNo, eventDispatcher,
                                   Common.getLocaleString("cs_MyStatusMediator_150_0"),Common.getLocaleString("cs_MyStatusMediator_150_1")+ Configration.costValue[28][1]+ Common.getLocaleString("cs_MyStatusMediator_150_2"),
                                   new string[] { "addpower", "cancel" }));



                        }
                    }

                    break;

                default:
                    // A slot counts only while picks remain and only the first time it is clicked;
                    // clicking the same slot again sends nothing.
                    if (nameArray[0].Equals("cardlist") && opencardNum > 0)
                    {
                        // Index holds only the last card clicked. The MSG_NEW_EXPLORE_CARD_OPEN
                        // reply flips cardOpenBegin[Index], so that reply is matched to the most
                        // recent click.
                        Index = int.Parse(nameArray[1]);
                        if (opencardIndex[Index] != 1)
                        {
                            opencardNum--;
                            opencardIndex[Index] = 1;
                            Message message = new Message(MSG_Define.MSG_NEW_EXPLORE, MSG_Define.MSG_NEW_EXPLORE_CARD_OPEN);
                            // The slot index, 0 to 5, is sent as a byte.
                            message.writeByte(Index);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                        }
                    }
                    break;

            }
        }

        /// <summary>
        /// Each model fades over 0.5 s on its own, while the list is emptied at once so the next
        /// outcome starts clean.
        /// </summary>
        void ClearMapActor()
        {
            foreach (GameObject obj in mapActorList)
            {
                Actor.GetActor(obj).FadeDestory(0.5f);
            }
            mapActorList.Clear();
        }

        /// <summary>
        /// Releases earlier renderer references and then loads each model in turn: it takes a
        /// renderer reference, waits for CreateActor, releases the reference and hides the model.
        /// Jobs are matched by IndexOf, so a repeated model name gets the job of its first
        /// occurrence; with configs [a, b, a] and jobs [1, 2, 3], the third model gets job 1.
        /// </summary>
        IEnumerator LoadModelList(List<string> configList, List<int> jobList)
        {
            ActorRender.ReleaseRef(this);
            foreach (string config in configList)
            {
                ActorRender _actorRender = ActorRender.AddRef(this, ActorRender.GetActorRender());

                yield return mapLoop.StartCoroutine(_actorRender.CreateActor(null, config));

                ActorRender.ReleaseRef(this);

                GameObject go = _actorRender.actorGo;
                // Models stay hidden until SetModelList places and shows them.
                Common.setVisible(go, false);
                if (jobList != null)
                {
                    Actor.GetActor(go).job = jobList[configList.IndexOf(config)];
                }
                mapActorList.Add(go);
            }
            // Completion runs only after every model in the list has loaded.
            ExploreComplete();
        }

        void ExploreComplete()
        {
            // Runs on mapLoop, so StopAllCoroutines from a new reply also cancels a completion
            // that has not finished.
            mapLoop.StartCoroutine(_ExploreComplete());
        }

        IEnumerator _ExploreComplete()
        {
            // Waits frame by frame until minExploreTime has passed since the click; for example, a
            // reply after 0.5 s waits about 1.5 s more.
            while (Time.time - startExploreTime < minExploreTime)
            {
                yield return null;

            }

            if (mapActorList != null)
            {
                SetModelList(mapActorList);
            }
            // Stops the running animation and the camera scroll before the outcome UI appears.
            Idle();

            switch (gameStatus.NewExploreType)
            {
                case 0:
                    newexploreImage.gameObject.SetActive(false);
                    exploreTypelab.gameObject.SetActive(true);
                    // Type 0 puts the outcome label at (250, 0) and shows the experience and soul
                    // tip. The other types centre the label higher up.
                    exploreTypelab.transform.localPosition = new Vector3(250, 0, -1);
                    exploreTypelab.transform.localScale = new Vector3(1, 1, 1);
                    exploreTypelab.text = Common.getLocaleString("cs_ExploreMediator_834_0");
                    gameStatus.TipsType = 2;
                    gameStatus.dialogTips = Common.getLocaleString("cs_ExploreMediator_342_0") + expnum +Common.getLocaleString("cs_ExploreMediator_342_1")+soulnum;
                    if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                    {
                        Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                        SendNotification("SHOW_TIPS");

                    }
                    else
                    {
                        SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                    }
                    explorebut.gameObject.SetActive(true);
                    break;
                case 1:
                    newexploreImage.gameObject.SetActive(false);
                    exploreTypelab.gameObject.SetActive(true);
                    exploreTypelab.transform.localPosition = new Vector3(0, 130, -1);
                    exploreTypelab.transform.localScale = new Vector3(1, 1, 1);
                    exploreTypelab.text = Common.getLocaleString("cs_ExploreMediator_849_0");

                    exploreOpenbut.gameObject.SetActive(true);
                    break;
                case 2:
                    newexploreImage.gameObject.SetActive(false);
                    exploreTypelab.gameObject.SetActive(true);
                    exploreTypelab.transform.localPosition = new Vector3(0, 130, -1);
                    exploreFriendName.gameObject.SetActive(true);
                    exploreTypelab.transform.localScale = new Vector3(1, 1, 1);
                    exploreTypelab.text = Common.getLocaleString("cs_ExploreMediator_857_0");
                    explorebut.gameObject.SetActive(true);

                    // Add friend is offered only while the friend list is below its maximum; the
                    // spar button is always shown.
                    if (UserInfo.FriendIds.Count < myInfo.MaxFriend)
                    {
                        exploreFriendbut.gameObject.SetActive(true);
                    }
                    exploreFriendFightbut.gameObject.SetActive(true);
                    break;
                case 3:
                    newexploreImage.gameObject.SetActive(false);
                    exploreTypelab.gameObject.SetActive(true);
                    exploreTypelab.transform.localPosition = new Vector3(0, 130, -1);
                    exploreTypelab.transform.localScale = new Vector3(1, 1, 1);
                    exploreTypelab.text = Common.getLocaleString("cs_ExploreMediator_865_0");
                    exploreFightbut.gameObject.SetActive(true);
                    exploreGoodbut.gameObject.SetActive(true);
                    Debug.Log("nameANDlevel=Lv" + Configration.newExploremonsterlevelname[id_monster-1][0] +" "+Configration.newExploremonsterlevelname[id_monster - 1][1]);
					monsterNamelevel.text = "Lv"+Configration.newExploremonsterlevelname[id_monster - 1][0] +" "+Configration.newExploremonsterlevelname[id_monster - 1][1];

                    // Caps the count at 5 so it stays inside goodCount; values 5 and up all show
                    // the last price.
                    if (goodnum >= 5)
                    {
                        goodnum = 5;
                    }
                    exploremoneynum.text =Common.getLocaleString("cs_ExploreMediator_930_0") + goodCount[goodnum] +Common.getLocaleString("cs_ExploreMediator_930_1");
                    foreach (GameObject go in mapActorList)
                    {
                        // Monster models are enlarged to 3, replacing the scale of 2 set by
                        // SetModelList.
                        go.transform.localScale = new Vector3(3, 3, 3);
                    }
                    break;
                case 4:

                    newexploreImage.gameObject.SetActive(true);
                    exploreTypelab.gameObject.SetActive(true);
                    exploreTypelab.transform.localPosition = new Vector3(0, 0, -1);
                    exploreTypelab.transform.localScale = new Vector3(2, 2, 1);
                    exploreTypelab.text = Common.getLocaleString("cs_ExploreMediator_1285_0")+" BOSS"+Common.getLocaleString("cs_ExploreMediator_1285_1");
                    exploreFightbut.gameObject.SetActive(true);
                    exploreGoodbut.gameObject.SetActive(true);
                    Debug.Log("nameANDlevel=Lv" + Configration.newExploremonsterlevelname[id_monster - 1][0] + " " + Configration.newExploremonsterlevelname[id_monster - 1][1]);
                    monsterNamelevel.text = "Lv" + Configration.newExploremonsterlevelname[id_monster - 1][0] + " " + Configration.newExploremonsterlevelname[id_monster - 1][1];
                    // The boss outcome shows a fixed 100 with a different closing text from the
                    // type 3 price.
                    exploremoneynum.text = Common.getLocaleString("cs_ExploreMediator_930_0") + "100" + Common.getLocaleString("cs_ExploreMediator_930_2");
                    foreach (GameObject go in mapActorList)
                    {
                        go.transform.localScale = new Vector3(3, 3, 3);
                    }
                    break;
                // Any other type only brings back the explore button.
                default:
                    explorebut.gameObject.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Cancels earlier coroutines on mapLoop before starting the chest load.
        /// </summary>
        void LoadTreasureChest()
        {
            mapLoop.StopAllCoroutines();
            mapLoop.StartCoroutine(_LoadTreasureChest());
        }

        IEnumerator _LoadTreasureChest()
        {
            // Relative bundle path, used both as the cache key and, through getUrl, for the
            // download.
            string url = "prefab/Chests.unity3d";

            WWW www = null;
            if (ResourceCache.Instance.HasResource(url))
            {
                www = ResourceCache.Instance.GetResource(url) as WWW;
            }
            else
            {
                www = new WWW(Configration.getUrl(url));
                yield return www;
                // The downloaded bundle is cached under its relative path, so later chests skip
                // the download. A WWW that held an error is not cached.
                if (string.IsNullOrEmpty(www.error))
                {
                    ResourceCache.Instance.AddResource(url, www);
                }
            }
            // If there is an error it is logged, and ExploreComplete still runs, so the open
            // button appears with no chest in mapActorList.
            if (string.IsNullOrEmpty(www.error))
            {
                List<GameObject> list = new List<GameObject>();
                AssetBundle bundle = www.assetBundle;
                GameObject chestsGo = (GameObject)GameObject.Instantiate(bundle.mainAsset);
                mapActorList.Add(chestsGo);

                Common.setVisible(chestsGo, false);
                // The chest is parked far above the scene, hidden and with its animation stopped,
                // until SetModelList places it and OpenBox plays it.
                chestsGo.transform.localPosition = new Vector3(0, 10000 , 0);
				chestsGo.animation.playAutomatically = false;
				chestsGo.animation.Stop();
            }
            else
            {
                Debug.Log("_LoadTreasureChest www.error=" + www.error);
                Debug.Log("_LoadTreasureChest www.url=" + www.url);
            }
            ExploreComplete();
        }

        /// <summary>
        /// Plays the chest animation only when the outcome list holds exactly one model, the chest;
        /// any other count is logged.
        /// </summary>
        void OpenBox()
        {
            if (mapActorList.Count == 1)
            {
                GameObject boxGo = mapActorList[0];
                boxGo.animation.Play();
            }
            else
            {
                Debug.Log("宝箱的数量不正确");
            }
        }

        /// <summary>
        /// Places the outcome models around the party's centre, 4 units further along -x,
        /// alternating front and back. i = 0 sits at the centre line; i = 1 is 1 back with x + 0.2;
        /// i = 2 is 1 forward with x - 0.4; i = 3 is 2 back with x + 0.6. Each model faces the
        /// party, is scaled 2, shown, given a SoldierView for the appear effect, and set idle.
        /// </summary>
        void SetModelList(List<GameObject> actorList)
        {
            Vector3 pos = CalcMiddlePoint(true);
            for (int i = 0; i < actorList.Count; ++i)
            {
                GameObject go = actorList[i];
                Unity_Ex.GameObjectToParent(go.gameObject, ExploreSpace);

                Vector3 p = pos;
                if ((i % 2) == 0)
                {
                    p += Vector3.forward * ((i + 1) / 2);
                    p.x -= i * 0.2f;
                }
                else
                {
                    p += Vector3.back * ((i + 1) / 2);
                    p.x += i * 0.2f;
                }
                p += Vector3.right * -4;
                go.transform.localPosition = p;
                // The rotation points from the model's position back to the party centre.
                go.transform.localRotation = Quaternion.LookRotation(pos - p);
                go.transform.localScale = new Vector3(2, 2, 2);
                Common.setVisible(go.gameObject, true);

                go.AddComponent<SoldierView>().playEffect(64, 1.5f);
                Actor.GetActor(go.gameObject).Idle();
            }
        }
        /// <summary>
        /// Averages the party models' local or world positions; with two models at x 1 and x 3, the
        /// result is x 2.
        /// </summary>
        Vector3 CalcMiddlePoint(bool isLocal)
        {
            Vector3 pos = Vector3.zero;
            foreach (GameObject go in soldierFBXGOs)
            {
                if (isLocal)
                {
                    pos += go.transform.localPosition;
                }
                else
                {
                    pos += go.transform.position;
                }
            }

            pos /= soldierFBXGOs.Length;

            return pos;
        }

        /// <summary>
        /// The same speed drives the actors forward and the camera mover, so the background scrolls
        /// in step with the running animation.
        /// </summary>
        public void Run()
        {
            float speed = 1.5f;
            foreach (GameObject go in soldierFBXGOs)
            {
                Actor actor = Actor.GetActor(go);
                actor.Run(Vector3.forward, speed);
            }
			mapCameraMove.speed = speed;
        }

        /// <summary>
        /// Sets every party model idle and stops the camera scroll.
        /// </summary>
        public void Idle()
        {
            foreach (GameObject go in soldierFBXGOs)
            {
                Actor actor = Actor.GetActor(go);
                actor.Idle();
                
            }
            mapCameraMove.speed = 0f;
        }
        /// <summary>
        /// Plays the happy animation on the party and stops the camera.
        /// </summary>
        public void Happy(int num)
        {
            foreach (GameObject go in soldierFBXGOs)
            {
                Actor actor = Actor.GetActor(go);
                actor.Happy(num);
            }
            mapCameraMove.speed = 0f;
        }
        /// <summary>
        /// Plays the happy animation on the outcome models only, leaving the camera speed
        /// unchanged.
        /// </summary>
        public void MapActorHappy(int num)
        {
            foreach (GameObject go in mapActorList)
            {
                Actor actor = Actor.GetActor(go);
                actor.Happy(num);
            }
            
        }
    }
}
