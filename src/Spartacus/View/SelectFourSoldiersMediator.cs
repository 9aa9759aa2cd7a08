/*
 * Drives the new-role screen, where four heroes stand side by side and the player creates a role.
 * On register it shows the loading notice and reads the boy and girl name lists. Once the view is
 * ready it places the four cached hero models with their labels, starts loading a ground effect
 * under the selected hero, and hides the loading notice. Clicking a hero moves that effect, plays
 * an attack and records the hero id in gameStatus.SelectIndex; a CHANGEHEAD notification decides
 * which name list is used. Pressing butok sends a create request with a random name and the chosen
 * head, and processLogin either moves on to the hall loading screen or shows the server's error as
 * a tip.
 */
using System;
using System.Collections;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.ui;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using PureMVC.Interfaces;
using UnityEngine;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.util;
using System.Collections.Generic;
using Object = UnityEngine.Object;

namespace Assets.valdaren.Spartacus.View
{
    class SelectFourSoldiersMediator : ValdarenMediator
    {
        public new const string MEDIATOR_NAME = "MEDIATOR_SelectFourSoldiersMediator";

        /// <summary>
        /// Fetched in OnRegister.
        /// </summary>
        private MyInfoVo myInfo;
        private GameStatusVO gameStatus;

        //Resource cache
        private ResourceCache resourceCache = ResourceCache.Instance;
        //加载英雄FBX模型
        private GameObject[] soldierFBXGOs;
        //加载IO流数据
        private DataInputStream dis = new DataInputStream();

        /// <summary>
        /// Set in OnInitializeViewCompleted; initSoldiers and showInfo both draw through it.
        /// </summary>
        private SelectFourSoldiersView selectFourSoldiersView;

        /// <summary>
        /// Parent for the hero models, their labels and the ground effect; it must be fetched
        /// before initSoldiers runs.
        /// </summary>
        private UIPanel fourSoldiersPanel;

        /// <summary>
        /// Ground effect under the selected hero. It stays null until initBottomEffect finishes and
        /// remains null if the download fails, which is why OnClick checks it.
        /// </summary>
        private GameObject fbxBottomGO;

        /// <summary>
        /// Description texts by hero slot 0 to 3, shown through showInfo.
        /// </summary>
        private string[] info = new string[] { Common.getLocaleString("cs_SelectFourSoldierMediator_68_0"), Common.getLocaleString("cs_SelectFourSoldierMediator_68_1"), Common.getLocaleString("cs_SelectFourSoldierMediator_68_2"), Common.getLocaleString("cs_SelectFourSoldierMediator_68_3") };
        /// <summary>
        /// Per-slot arrays with four entries, filled in slot order by initSoldiers.
        /// </summary>
        private string[] soldierName = new string[4];

        private SoldierView[] soldierViews = new SoldierView[4];

        private SoldierData[] soldierDatas = new SoldierData[4];

        /// <summary>
        /// Filled by setRandomName; the create request sends them joined as surname + name.
        /// </summary>
        private string name;
        private string surname;

        /// <summary>
        /// Filled line by line in initNames; setRandomName draws from one of them.
        /// </summary>
        private List<string> boyNamesList;
        private List<string> girlNamesList;

        private FCTRotation rotation;

        /// <summary>
        /// Local positions of the four slots on the panel; the ground effect is moved to the same
        /// points, and labels hang below them.
        /// </summary>
        private Vector3[] soldierV = new Vector3[]{new Vector3(-280f, -15f, -150f), new Vector3(-90f, -15f, -150f), new Vector3(110f, -15f, -150f), new Vector3(300f, -15f, -150f)};

        /// <summary>
        /// 是否是男性
        /// </summary>
        private bool isBoyHeadSelection = true;

        /// <summary>
        /// Sent by the head picker after it stores gameStatus.SelectHead.
        /// </summary>
        public const string CHANGEHEAD = "CHANGEHEAD";


        /// <summary>
        /// The butok button, disabled while a create request is pending and re-enabled only when
        /// the server reports failure.
        /// </summary>
        private GameObject tempg;

        //constructor
        public SelectFourSoldiersMediator()
            : base(MEDIATOR_NAME, new GameObject("SelectFourSoldiersView").AddComponent<SelectFourSoldiersView>())
        {
        }

        //game logic init
        public override void OnRegister()
        {
            // The loading notice goes out before registration finishes; OnInitializeViewCompleted
            // sends the matching hide.
            SendNotification("MEDIATOR_NAME_SHOW_LOADING");
            base.OnRegister();
            // The name lists are read here, so they are ready before butok can be clicked.
            initNames();


            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
        }

        /// <summary>
        /// Paired with NOTIFICATION_SOLDIERMENU_SHOWING, which is sent when the view is ready.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            SendNotification("NOTIFICATION_SOLDIERMENU_CLOSING");
        }

        /// <summary>
        /// Of these names, HandleNotification acts on "MSG_LOGIN" and CHANGEHEAD.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            IList<string> lst = new List<string>();
            lst.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSGSORT_LOGIN]);
            lst.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_HALL]);
            lst.Add(CHANGEHEAD);
            return lst;
        }

        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            selectFourSoldiersView = ViewComponent as SelectFourSoldiersView;

            fourSoldiersPanel = selectFourSoldiersView.getPane("FourSoldiersPanel");
            // Needs fourSoldiersPanel from the line above, since every model and label is parented
            // to it.
            initSoldiers();
            // The asset download runs as a coroutine on the view component and finishes after this
            // method returns.
            selectFourSoldiersView.StartCoroutine(initBottomEffect());

            SendNotification("NOTIFICATION_SOLDIERMENU_SHOWING");
            SendNotification("MEDIATOR_NAME_HIDE_LOADING");
            SendNotification("RemoveSelf");

            // Defaults: head 0, which counts as a boy's head, and SelectIndex 99, the hero id of
            // slot 0. This matches the effect starting at soldierV[0] and info[0] being shown.
            gameStatus.SelectHead = 0;
            gameStatus.SelectIndex = 99;
            showInfo(0);
        }

        /// <summary>
        /// Expects dis already set to the message buffer at offset 1 by HandleNotification; it
        /// reads the sub-command and acts only on MSG_LOGIN_CREATE.
        /// </summary>
        private void processLogin() //登录服务器
        {
            byte byt = dis.readByte();
            switch (byt)
            {
                case MSG_Define.MSG_LOGIN_CREATE:
                    // The create result is a single bool; on failure an error string follows in
                    // the stream.
                    bool isSuccess = dis.readBool();
                    Debug.Log("create role " + isSuccess);
                    if (isSuccess)
                    {
                        // It sends the chosen hero, advances the guide step to 2, then opens the
                        // loading screen for the hall.
                        Message msg = new Message(3, 17);
                        msg.writeByte(gameStatus.SelectIndex);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                        gameStatus.NewbieGuideStep = 2;
                        gameStatus.saveUserProfile();
                        Message newGuide = new Message(1, 17);
                        newGuide.writeByte(gameStatus.NewbieGuideStep);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = newGuide;
                        OpenWindowParmVO openMainMediator = new OpenWindowParmVO();
                        openMainMediator.openMode = OpenWindowParmVO.OpenMode.Open;
                        openMainMediator.WindowType = typeof(ResourceLoadingMediator);
                        openMainMediator.Paramers = new object[] { "ResourceLoadingMediator_ShowGameHall" };
                        SendNotification("CMD_ChangeScreenCommand", openMainMediator);
                    }
                    else
                    {
                        // Re-enables the butok collider disabled on click, so the player can try
                        // again.
                        if (tempg != null)
                            tempg.GetComponent<BoxCollider>().enabled = true;
                        gameStatus.TipsType = 2;
                        // The tip text is the server's own error string, not a localized key.
                        gameStatus.dialogTips = dis.readString();
                        if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                        {
                            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            SendNotification("SHOW_TIPS");
                        }
                        else
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                    }
                    break;
            }
        }

        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {

                case "MSG_LOGIN":
                    // The reader is reset to the new body and moved past the first byte before
                    // processLogin reads the sub-command.
                    dis.setBuffer(notification.Body as byte[]);
                    dis.setPosition(1);
                    processLogin();
                    break;
                case CHANGEHEAD:
                    // Heads 0 to 3 pick the boy list and 4 and up the girl list; for example, 3
                    // gives a boy's name and 5 a girl's.
                    if (gameStatus.SelectHead < 4)
                    {
                        isBoyHeadSelection = true;
                    }
                    else
                    {
                        isBoyHeadSelection = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// index is a hero slot 0 to 3, matching the four entries of info.
        /// </summary>
        private void showInfo(byte index)
        {
            selectFourSoldiersView.getLabel("infoLabel").text = info[index];
        }

        /// <summary>
        /// Takes the hero models from the resource cache under "SoldierFBXs" and sets up one slot
        /// per model, looking up each hero's entry in the hero config by its id.
        /// </summary>
        private void initSoldiers()
        {
            //初始化英雄模型
            if (resourceCache.HasResource("SoldierFBXs"))
                soldierFBXGOs = resourceCache.GetResource("SoldierFBXs") as GameObject[];
            // Hero ids by slot; for example, slot 2 reads config node Hero[@id='50'].
            byte[] sid = new byte[] { 99, 108, 50, 88 };
            for (int i = 0; i < soldierFBXGOs.Length; i++)
            {
                GameObject fbx = soldierFBXGOs[i];
                // The capsule collider makes the model clickable so OnClick receives it.
                selectFourSoldiersView.AddCapsuleCollider(fbx, new Vector3(0.02f, 0.2f, 0.05f), 0.1f, 0.4f);
                //取得模型的SoldierView
                soldierViews[i] = fbx.GetComponent<SoldierView>();
                soldierDatas[i] = new SoldierData();
                System.Xml.XmlElement xe = (System.Xml.XmlElement)Configration.heroConfig.SelectSingleNode("Hero[@id='" + sid[i] + "']");
                String[] model = xe.GetAttribute("model").Split('|');

                // The hero's job is copied from the config into the SoldierData before initInShop
                // uses it.
                soldierDatas[i].job = byte.Parse(xe.GetAttribute("job"));

                soldierViews[i].initInShop(soldierDatas[i]);

                Common.setVisible(fbx, true);

                // Parented first, so the position, rotation and scale below are relative to the
                // panel.
                Unity_Ex.GameObjectToParent(fbx, fourSoldiersPanel.gameObject);
                fbx.transform.localPosition = soldierV[i];

                fbx.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
                fbx.transform.localScale = Vector3.one * 370f;
                // Appends the hero id, for example "_50", which OnClick reads back as the last
                // segment of the name.
                fbx.name += "_" + sid[i];

                soldierName[i] = xe.GetAttribute("name");

                // The name sits 23 units below the model and the job 50 units below, both at scale
                // 18 (30 * 0.6); [0089ff]...[-] is NGUI colour markup.
                selectFourSoldiersView.AddLabel(fourSoldiersPanel.gameObject, "name", "MSYH", "[0089ff]" + soldierName[i] + "[-]", Color.white, fbx.transform.localPosition + Vector3.down * 23, Vector3.one * 30f * 0.6f, UILabel.Effect.None, UIWidget.Pivot.Center);
                // The job text is taken from Configration.jobNames by slot index, not from the
                // config's job attribute.
                selectFourSoldiersView.AddLabel(fourSoldiersPanel.gameObject, "job", "MSYH", Configration.jobNames[i], Color.white, fbx.transform.localPosition + Vector3.down * 50, Vector3.one * 30f * 0.6f, UILabel.Effect.None, UIWidget.Pivot.Center);
                // Job icon placed 50 units left of and 45 units below the model, using sprite
                // jobicon_<slot>.
                selectFourSoldiersView.AddImage(fourSoldiersPanel.gameObject, "icon", "npcAtlas", "jobicon_" + i, new Vector3(fbx.transform.localPosition.x - 50, fbx.transform.localPosition.y - 45, -1), Vector3.one * 35, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

                NGUIFix26To35.AddColliderWidget(fbx);
            }
        }

        /// <summary>
        /// Loads the ground effect bundle. A cached WWW is reused; otherwise the bundle is
        /// downloaded, and a download with an error or no asset bundle is logged and the coroutine
        /// ends without creating the effect.
        /// </summary>
        private IEnumerator initBottomEffect()
        {
            string url = "effects/MagicCP2_2.unity3d";

            WWW www = null;

            if (ResourceCache.Instance.HasResource(url))
            {

                www = ResourceCache.Instance.GetResource(url) as WWW;
            }
            else
            {
                www = new WWW(Configration.getUrl(url));

                yield return www;

                // Only a complete download is cached below, so a failed one is retried the next
                // time the screen opens.
                if (!string.IsNullOrEmpty(www.error) || www.assetBundle == null)
                {
                    Debug.Log(www.error);
                    yield break;
                }

                ResourceCache.Instance.AddResource(url, www);

            }
            // A new copy of the bundle's main asset is made on every open, even when the WWW came
            // from the cache.
            fbxBottomGO = (GameObject)Object.Instantiate((www.assetBundle.mainAsset));

            // Moved onto the GUI layer so it shows together with the panel's widgets.
            Common.setLayer(fbxBottomGO, Configration.Layer_GUI);

            Unity_Ex.GameObjectToParent(fbxBottomGO, fourSoldiersPanel.gameObject);
            // Starts under slot 0, the default selection; hero clicks move it.
            fbxBottomGO.transform.localPosition = soldierV[0];

            fbxBottomGO.transform.localRotation = Quaternion.Euler(Vector3.left * 355f);
            fbxBottomGO.transform.localScale = Vector3.one * 170;
            fbxBottomGO.SetActive(true);
            fbxBottomGO.SetRenderQueueByPanel();
        }
        /// <summary>
        /// 初始化名字
        /// </summary>
        private void initNames()
        {
            // Reads Name/boy.txt into the boy list and Name/girl.txt into the girl list, one
            // trimmed entry per line. An exception is logged and leaves that list holding whatever
            // was read before it.
            boyNamesList = new List<string>();
            girlNamesList = new List<string>();

            string[] names_url = new string[] { "Name/boy.txt", "Name/girl.txt" };
            for (int i = 0; i < 2; i++)
            {
                try
                {
                    //读取txt文本
                    System.IO.FileStream fs = new System.IO.FileStream(Configration.getFileUrl(names_url[i]), System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    System.IO.StreamReader sr = new System.IO.StreamReader(fs);
                    sr.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
                    string str = sr.ReadLine();
                    while (str != null)
                    {
                        if (i == 0)
                        {
                            boyNamesList.Add(str.Trim());
                        }
                        else
                        {
                            girlNamesList.Add(str.Trim());
                        }
                        str = sr.ReadLine();
                    }
                    sr.Close();
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                }
            }
        }

        /// <summary>
        /// 设置随机名字
        /// </summary>
        private void setRandomName()
        {
            // Draws the name from the list chosen by isBoyHeadSelection, then redraws the surname
            // from the same list until its text differs from the name.
            System.Random r = new System.Random();
            if (isBoyHeadSelection)
            {
                //男性
                name = boyNamesList[r.Next(0, boyNamesList.Count)];
                do
                {
                    surname = boyNamesList[r.Next(0, boyNamesList.Count)];
                }
                while (surname.Equals(name));
            }
            else
            {
                //女性
                name = girlNamesList[r.Next(0, girlNamesList.Count)];
                do
                {
                    surname = girlNamesList[r.Next(0, girlNamesList.Count)];
                }
                while (surname.Equals(name));
            }

        }



        /// <summary>
        /// Whole names such as "butok" are matched first; other names are split on '_' and checked
        /// by their first segment.
        /// </summary>
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            string[] str = sender.name.Split('_');
            switch (sender.name)
            {
                case "butok":
                    // Creates the role with a random name; the server's (1,54) reply goes on to the hall.
                    tempg = sender;
                    // Stops repeat clicks while the request is pending; only a failure reply turns
                    // the collider back on.
                    sender.GetComponent<BoxCollider>().enabled = false;
                    setRandomName();
                    Message msg = new Message(MSG_Define.MSGSORT_LOGIN, MSG_Define.MSG_LOGIN_CREATE);
                    // Sends the joined name first and then the head byte; the reply is handled in
                    // processLogin.
                    msg.writeString(surname + name);
                    msg.writeByte(gameStatus.SelectHead);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                    break;

                default:
                    if (str[0].Equals("soldier"))
                    {
                        // A name like "soldier_2_50" gives slot 2 and SelectIndex 50; the last
                        // segment is the hero id that initSoldiers appended.
                        byte index = Convert.ToByte(str[1]);
                        gameStatus.SelectIndex = Convert.ToByte(str[2]);
                        if (fbxBottomGO != null)
                        {
                            // The effect only moves once it has loaded.
                            fbxBottomGO.transform.localPosition = soldierV[index];
                        }
                        // The selected hero plays its arrow attack and its slot description is
                        // shown.
                        soldierViews[index].PlayBehavior((int)SoldierView.BehaviorType.AttackWithArrows);
                        showInfo(index);
                    }
                    break;
            }
        }
    }
}
