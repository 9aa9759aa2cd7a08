/*
 * Runs the main hall screen: it builds the hall's moving scenery, greys out or animates the seven
 * building buttons according to the player's level, walks the player through the newbie guide, and
 * turns building clicks into popup requests or locked-building tips. OnRegister fetches the player
 * info and game status from their proxies, and OnInitializeViewCompleted then reads both, fills
 * the hindBuildg array and starts the coroutines and tweens. Most looping visuals are chains: a
 * tween finishes, OnObjectTweenOver starts the next one and flips a small state field. Guide
 * progress is advanced here, saved locally and handed to the socket proxy as a message carrying
 * the new step.
 */
using UnityEngine;
using System.Collections;
using Umeng;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.Net;
using Assets.valdaren.The3rdSide.CommonSDK.AndroidSdks;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.util;
using System.Collections.Generic;
namespace Assets.valdaren.Spartacus.View
{
    /// <summary>
    /// Every handler indexes hindBuildg by fixed slot: 0 hero, 1 compose, 2 smith, 3 arena, 4
    /// babel, 5 explore, 6 mystery shop, matching the sprite names assigned in
    /// OnInitializeViewCompleted.
    /// </summary>
    class GameHallMediator : ValdarenMediator
    {
        /// <summary>
        /// Hides the base constant with this mediator's own registry key; the constructor passes it
        /// to the base class.
        /// </summary>
        public new const string MEDIATOR_NAME = "MEDIATOR_GameHallMediator";

        /// <summary>
        /// These names are listed in ListNotificationInterests; SHOW_BUILD and the two church names
        /// are also sent from inside this class, so they come back through HandleNotification.
        /// </summary>
        public const string SHOW_GAMEHALLMEDIATOR = "SHOW_GAMEHALLMEDIATOR";
        public const string HIDE_GAMEHALLMEDIATOR = "HIDE_GAMEHALLMEDIATOR";
        public const string SHOW_CHURCH_TIME = "SHOW_CHURCH_TIME";
        public const string HIDE_CHURCH_TIME = "HIDE_CHURCH_TIME";
        public const string SHOW_BUILD = "SHOW_BUILD";
        /// <summary>
        /// SHOW_HANDSMOOTHMOVE snaps the hall to a building for levels 15 and 20, and
        /// HIDE_HANDSMOOTHMOVE clears the guide markers and reopens every building.
        /// </summary>
        public const string SHOW_HANDSMOOTHMOVE = "SHOW_HANDSMOOTHMOVE";
        public const string HIDE_HANDSMOOTHMOVE = "HIDE_HANDSMOOTHMOVE";
        public const string GAMEHALLPLAY_SOUND = "GAMEHALLPLAY_SOUND";
        /// <summary>
        /// Reader shared by HandleNotification, processHall and processWorldMap; each of them
        /// resets the buffer and moves to position 1, so no read position carries over from one
        /// message to the next.
        /// </summary>
        DataInputStream dis = new DataInputStream();
        MyInfoVo myInfo = null;
        //地图箭头
        FSpriteAnimation arrowFsa = null;
        /// <summary>
        /// Arena building animation; araneUpdate destroys it on frame arena_10 and the araneLabel
        /// case of OnObjectTweenOver recreates it, so it is absent between those two points.
        /// </summary>
        FSpriteAnimation araneFsa = null;
        /// <summary>
        /// Babel building animation, handled like araneFsa but destroyed on frame flashing_7 and
        /// rebuilt from the flashLabel case.
        /// </summary>
        FSpriteAnimation flashingFsa=null;
        //UI
        GameStatusVO gameStatus = null;
        /// <summary>
        /// Set from ViewComponent in OnInitializeViewCompleted and null before then; every image,
        /// label and sprite lookup goes through it.
        /// </summary>
        GameHallView gameHallView;
        GameObject gamehallPanel;
        /// <summary>
        /// Guide rings and arrows are parented to this object, and show_handsmooth,
        /// SHOW_HANDSMOOTHMOVE and the gamehallSprite tween case all read its HandSmoothMove
        /// component.
        /// </summary>
        GameObject gamehallg;//主界面
        GameObject cloudSpriteg;//云朵gameobject组
        /// <summary>
        /// Pulsing guide ring; at most one exists, because each place that creates it first
        /// destroys the previous one.
        /// </summary>
        GameObject ringg=null;
        UISprite decorateislands_0UI;
        UISprite decorateislands_2UI;
        UISprite decorateislands_3UI;
        UISprite lightImgUI;
        /// <summary>
        /// Start positions of the six clouds; cloudUpdate also uses them as reset points and loops
        /// over this array's length, so cloudUI must hold at least as many filled entries.
        /// </summary>
        Vector3[] cloudV = new Vector3[] { new Vector3(-980, -200, 0), new Vector3(-680, 150, 0), new Vector3(-1180, 60, 0), new Vector3(-1280, -120, 0), new Vector3(-700, -120, 0), new Vector3(-980, -40, 0) };
        UISprite[] cloudUI = new UISprite[6];
        /// <summary>
        /// Filled in OnInitializeViewCompleted; until then every slot is null and any collider or
        /// colour code that touches it would throw.
        /// </summary>
        GameObject[] hindBuildg = new GameObject[7];
        /// <summary>
        /// Ping-pong state for the island tweens: 0 before init, 1 after a tween toward the higher
        /// y, 2 after one toward the lower y; OnObjectTweenOver reads it to pick the next leg.
        /// </summary>
        byte landsMoveType_0 = 0;
        byte landsMoveType_2 = 0;
        byte landsMoveType_3 = 0;
        UILabel heroLabel;
        UILabel araneLabel;
        UILabel flashLabel;
        UISprite effectImgUI;
        /// <summary>
        /// Church badge image on the hero building, created in OnInitializeViewCompleted or by
        /// SHOW_CHURCH_TIME; HIDE_CHURCH_TIME only deactivates it.
        /// </summary>
        UISprite churchTime;
        /// <summary>
        /// Toggles the church badge's width tween between (22,37) and (33,55) on each completion.
        /// </summary>
        bool ischurch = true;
        /// <summary>
        /// Toggles the mystery shop building's position tween between y -90 and y -110 on each
        /// completion.
        /// </summary>
        bool mysteryshopmove = true;
        byte saveid = 0;
        /// <summary>
        /// Ring pulse state: 0 no pulse, 1 after starting a shrink to 0.6 at alpha 150, 2 after
        /// starting a grow to 1.2 at full alpha.
        /// </summary>
        byte ringtype = 0;

        /// <summary>
        /// Creates a new GameObject named gameHallView carrying a GameHallView component and hands
        /// that component to the base as this mediator's view.
        /// </summary>
        public GameHallMediator()
            : base(MEDIATOR_NAME, new GameObject("gameHallView").AddComponent<GameHallView>(), false)
        {

        }
        /// <summary>
        /// HandleNotification only receives names returned here, so a new case in its switch also
        /// needs an entry in this list; three entries come from MSG_Define.MSG_HEADER_NAME by
        /// index.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<string> o = new List<string>();
            o.Add(SHOW_CHURCH_TIME);
            o.Add(HIDE_CHURCH_TIME);
            o.Add(SHOW_BUILD);
            o.Add(SHOW_HANDSMOOTHMOVE);
            o.Add(HIDE_HANDSMOOTHMOVE);
            o.Add(GAMEHALLPLAY_SOUND);

            o.Add(MSG_Define.MSG_HEADER_NAME[2]);
            o.Add(MSG_Define.MSG_HEADER_NAME[1]);
            o.Add(NotificationDefine.NOTIFICATION_GUIDE_CHANGED);
            o.Add(NotificationDefine.NOTIFICATION_GUIDE_RETURN);
            o.Add(NotificationDefine.NOTIFICATION_DELETE_ARROW);
            o.Add(NotificationDefine.NOTIFICATION_SOLDIERMENU_SHOWING);
            o.Add(NotificationDefine.NOTIFICATION_SOLDIERMENU_CLOSING);
            o.Add(MSG_Define.MSG_HEADER_NAME[6]);
            return o;
        }
        //展示云朵
        void showCloud()
        {
            // Creates the six cloud sprites under gamehallg at their cloudV start points; slots 3
            // to 5 reuse the sprite names cloud_2 and cloud_3, so only four distinct images
            // appear.
            cloudUI[0] = gameHallView.AddImage(gamehallg, "cloud_0", "gamehallotherAtlas", "cloud_0", cloudV[0], Vector3.one,
                UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            cloudUI[1] = gameHallView.AddImage(gamehallg, "cloud_1", "gamehallotherAtlas", "cloud_1", cloudV[1], Vector3.one,
                UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            cloudUI[2] = gameHallView.AddImage(gamehallg, "cloud_2", "gamehallotherAtlas", "cloud_2", cloudV[2], Vector3.one,
                UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            cloudUI[3] = gameHallView.AddImage(gamehallg, "cloud_3", "gamehallotherAtlas", "cloud_2", cloudV[3], Vector3.one,
                UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            cloudUI[4] = gameHallView.AddImage(gamehallg, "cloud_4", "gamehallotherAtlas", "cloud_3", cloudV[4], Vector3.one,
                UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            cloudUI[5] = gameHallView.AddImage(gamehallg, "cloud_5", "gamehallotherAtlas", "cloud_3", cloudV[5], Vector3.one,
                UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
        }
        /// <summary>
        /// Polls every 0.03 s for the arena animation reaching frame arena_10; at that frame it
        /// starts a position tween on araneLabel and destroys the animation. After destruction
        /// Unity's overloaded null check makes araneFsa compare equal to null, so the branch stays
        /// idle until the araneLabel case in OnObjectTweenOver builds a new animation. isRunning is
        /// never cleared, so the loop lasts as long as Unity keeps the coroutine running on
        /// gameHallView.
        /// </summary>
        IEnumerator araneUpdate()
        {
            bool isRunning = true;

            while (isRunning)
            {
                if (araneFsa != null && araneFsa.target.spriteName.Equals("arena_10"))
                {
                    addPositionTween(araneLabel.gameObject, UITweener.Method.EaseInOut, 3, Vector3.zero);
                    GameObject.Destroy(araneFsa.gameObject);
                }

                yield return new WaitForSeconds(0.03f);
            }
        }
        /// <summary>
        /// Same cycle as araneUpdate for the babel building: frame flashing_7 starts a position
        /// tween on flashLabel and destroys the animation, and the flashLabel case in
        /// OnObjectTweenOver rebuilds it.
        /// </summary>
        IEnumerator flashUpdate()
        {
            bool isRunning = true;

            while (isRunning)
            {
                if (flashingFsa != null && flashingFsa.target.spriteName.Equals("flashing_7"))
                {
                    addPositionTween(flashLabel.gameObject, UITweener.Method.EaseInOut, 6.5f, Vector3.zero);
                    GameObject.Destroy(flashingFsa.gameObject);
                }

                yield return new WaitForSeconds(0.03f);
            }
        }
        /// <summary>
        /// Each pass moves every cloud right by Time.deltaTime * 60, where deltaTime is the last
        /// frame's duration and not the 0.03 s wait; with a frame delta of 0.02 a cloud moves 1.2
        /// units per pass. A cloud that has moved more than 2400 past its start jumps back: cloud 0
        /// starts at x -980 and resets once its x exceeds 1420.
        /// </summary>
        IEnumerator cloudUpdate()
        {
            bool isRunning = true;
            while (isRunning)
            {
                for (int i = 0; i < cloudV.Length; i++)
                {
                    cloudUI[i].transform.localPosition += Vector3.right * Time.deltaTime * 60;
                    if (cloudUI[i].transform.localPosition.x > cloudV[i].x + 2400)
                    {
                        cloudUI[i].transform.localPosition = cloudV[i];
                    }
                }
                yield return new WaitForSeconds(0.03f);
            }
        }
        /// <summary>
        /// Turns off the BoxCollider on all seven building buttons so none takes clicks while the
        /// guide points somewhere; callers then switch on only the target building. Every slot must
        /// be filled and carry a BoxCollider, which holds only after OnInitializeViewCompleted.
        /// </summary>
        public void hideBuilding()
        {
            for (int i = 0; i < hindBuildg.Length; i++)
            {
                hindBuildg[i].GetComponent<BoxCollider>().enabled = false;
            }
        }
        /// <summary>
        /// Runs once the view exists: starts the looping visuals, applies the level gates, sets up
        /// the guide for the current step, then hands the opening message to the socket proxy and
        /// registers the two child mediators. gameStatus and myInfo are read from the start and
        /// come from OnRegister.
        /// </summary>
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
            gameHallView = ViewComponent as GameHallView;

            if (gameStatus.IsMusic)
            {
                AudioController.PlayMusic("bg_gamehall");
            }

            //渐显文字，魔法阵效果
            lightImgUI = gameHallView.getImage("lightImg");
            // lightImg starts at alpha 180 and tweens its size value toward (120,120) while fading
            // to alpha 0; its completion starts heroLabel's tween, whose completion restarts this
            // one, so the two run in an endless loop.
            lightImgUI.color = new Color32(255, 255, 255, 180);
            addWidthAndColorTween(lightImgUI.gameObject, UITweener.Method.EaseInOut, 2f, new Vector3(120, 120, 1), new Color32(255, 255, 255, 0));
            startTween(true);
            heroLabel = gameHallView.getLabel("heroLabel");
            araneLabel = gameHallView.getLabel("araneLabel");
            flashLabel = gameHallView.getLabel("flashLabel");
            
            // Soldier menu notifications hide and show this panel as a whole.
            gamehallPanel = gameHallView.getPane("gamehall").gameObject;
            decorateislands_0UI = gameHallView.getImage("decorateislands_0");
            decorateislands_3UI = gameHallView.getImage("decorateislands_3");
            //小岛飘动
            addTween(TweenType.Position, decorateislands_0UI.gameObject, UITweener.Method.EaseInOut, 5, new Vector3(50, 105, 0));
            startTween(true);
            landsMoveType_0 = 1;
            landsMoveType_2 = 1;
            addTween(TweenType.Position, decorateislands_3UI.gameObject, UITweener.Method.EaseInOut, 7, new Vector3(420, 45, 0));
            startTween(true);
            landsMoveType_3 = 1;

            // The seven assignments below fix the slot layout every other method relies on.
            gamehallg = gameHallView.getSprite("gamehallSprite");
            hindBuildg[0] = gameHallView.getSprite("buildroom_hero_button");
            hindBuildg[1] = gameHallView.getSprite("buildroom_compose_button");
            hindBuildg[2] = gameHallView.getSprite("buildroom_smith_button");
            hindBuildg[3] = gameHallView.getSprite("buildroom_arena_button");
            hindBuildg[4] = gameHallView.getSprite("buildroom_babel_button");
            hindBuildg[5] = gameHallView.getSprite("buildroom_explore_button");
            hindBuildg[6] = gameHallView.getSprite("buildroom_mysteryshop_button");
            
            for(int i=0;i<hindBuildg.Length;i++)
            {
                hindBuildg[i].transform.localScale=new Vector3(0.9f,0.9f,1);
            }
            // cloudUI is filled from images already in the view before cloudUpdate starts, because
            // the coroutine reads every slot on its first pass.
            for (int i = 0;i< cloudUI.Length; i++)
            {
                cloudUI[i] = gameHallView.getImage("cloud_" + i);
            }
            gameHallView.StartCoroutine(cloudUpdate());
            // hideBuild runs before the guide branch, so the grey tints and building animations
            // exist whatever the step is.
            hideBuild();
            // Below step 25 every building loses its collider; steps 2 and 16 open the NPC guide
            // with NpcType 10, and steps 4, 5, 8, 9, 12, 15, 19, 22 and 23 with NpcType 1. Any
            // other step under 25, such as 3, opens no guide popup here.
            if (gameStatus.NewbieGuideStep < 25)
            {
                hideBuilding();
                Debug.Log("gameStatus.NewbieGuideStep =" + gameStatus.NewbieGuideStep);
                if (gameStatus.NewbieGuideStep == 2||gameStatus.NewbieGuideStep==16)
                {
                    gameStatus.NpcType = 10;
                    SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
                }
                else if (gameStatus.NewbieGuideStep==4||
                    gameStatus.NewbieGuideStep == 5 || 
                    gameStatus.NewbieGuideStep == 8 || 
                    gameStatus.NewbieGuideStep == 9 || 
                    gameStatus.NewbieGuideStep == 12 ||
                    gameStatus.NewbieGuideStep == 15 ||
                    gameStatus.NewbieGuideStep == 19 ||
                    gameStatus.NewbieGuideStep == 22||
                    gameStatus.NewbieGuideStep == 23)
                {
                    gameStatus.NpcType = 1;
                    SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
                }
            }
            else
            {
                //神秘者问候对话
                if ((gameStatus.NewbieGuideStep == 25 && myInfo.Level == 10)||(gameStatus.NewbieGuideStep == 27 && myInfo.Level == 12))
                {
                    // Step 25 with level exactly 10, or step 27 with level exactly 12, opens the
                    // guide popup and sends SHOW_BUILD to restore colour on the newly unlocked
                    // building.
                    gameStatus.NpcType = 1;
                    SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
                    SendNotification(SHOW_BUILD);
                }
                // A church refresh time of zero or less adds the badge with count 1 at (70,-70) on
                // the hero building; this happens only in the step 25 or later branch.
                if (gameStatus.ChurchRefreshTime0 <= 0)
                {
                    Debug.LogWarning("可召唤");
                    churchTime = gameHallView.AddImage(hindBuildg[0], "hero_buttonimg", "hallbuttonAtlas", "tipsrect", new Vector3(70, -70, 0), Vector3.one,
                        UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    gameHallView.AddLabel(churchTime.gameObject, "churchCount", string.Empty, "1", Color.white, new Vector3(0, -2, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                }
            }
            // A new Message(2, 20) is handed to the socket proxy by assigning its Data; the hall
            // button and status mediators registered next are removed again by name in OnRemove.
            Message msg = new Message(2, 20);
            Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
            Facade.RegisterMediator(new GameHallButtonMediator());
            Facade.RegisterMediator(new MyStatusMediator());
            // NpcType 6 starts show_handsmooth, which ends by sending NOTIFICATION_GUIDE_CHANGED;
            // with NpcType still 6, HandleNotification then calls changeGuideStep(80).
            if (gameStatus.NpcType == 6)
            {
                gameHallView.StartCoroutine(show_handsmooth());
            }
            // From level 7 the mystery shop gets a position tween to y -110; each completion flips
            // mysteryshopmove, so the building bobs between -110 and -90.
            if (myInfo.Level >= 7)
            {
                addTween(TweenType.Position, hindBuildg[6], UITweener.Method.EaseInOut, 3, new Vector3(200, -110, 0));
                startTween(true);
            }
            // Logs the player's identity and passes it to the Android SDK bridge; user ID and
            // level become strings by concatenation with empty strings.
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>UC info Userid = " + myInfo.Userid 
                + " Nickname = " + myInfo.Nickname 
                + " Level = " + myInfo.Level 
                + " ServerID = " + myInfo.ServerID 
                + " ServerName = " + myInfo.ServerName);
            AndroidSdks.UCSDKSubmitExtendData("" +myInfo.Userid +"",myInfo.Nickname,myInfo.Level+"",myInfo.ServerID,myInfo.ServerName);
        }
        /// <summary>
        /// 根据等级隐藏建筑的颜色
        /// </summary>
        void hideBuild()
        {
            // Thresholds are 7 for the mystery shop, 10 compose, 11 explore, 15 arena and 20
            // babel; below a threshold every child sprite of that building is tinted
            // (150,150,150), at or above it the building starts its animation where it has one.
            // Hero and smith are never greyed here. At level 12, for example, shop, compose and
            // explore keep their colours while arena and babel turn grey.
            if (myInfo.Level < 7)
            {
                UISprite[] sourceUI = hindBuildg[6].GetComponentsInChildren<UISprite>();
                foreach (UISprite ui in sourceUI)
                {
                    ui.color = new Color32(150, 150, 150, 255);
                }
            }
            else
            {
                // An unlocked mystery shop starts bobbing; the buildroom_mysteryshop_button case
                // in OnObjectTweenOver keeps it going.
                addTween(TweenType.Position, hindBuildg[6], UITweener.Method.EaseInOut, 3, new Vector3(200, -110, 0));
                startTween(true);
            }
           
            if (myInfo.Level < 10)
            {
                UISprite[] sourceUI = hindBuildg[1].GetComponentsInChildren<UISprite>();
                foreach (UISprite ui in sourceUI)
                {
                    ui.color = new Color32(150, 150, 150, 255);
                }
            }
            if (myInfo.Level < 15)
            {
                UISprite[] sourceUI = hindBuildg[3].GetComponentsInChildren<UISprite>();
                foreach (UISprite ui in sourceUI)
                {
                    ui.color = new Color32(150, 150, 150, 255);
                }
            }
            else
            {
                //魔域动画
                araneFsa = gameHallView.AddAnimation(hindBuildg[3], "arenaAnim", new Vector3(5, 10, 0), Vector3.one, "gamehallAtlas", "arena", true);
                // The loop type and 5 fps set here match the araneLabel case that rebuilds the
                // animation, and araneUpdate watches this animation's current frame name.
                araneFsa.type = FSpriteAnimation.LoopType.ToFirst;
                araneFsa.SetFps(5f);
                gameHallView.StartCoroutine(araneUpdate());
            }
            if (myInfo.Level < 11)
            {
                UISprite[] sourceUI = hindBuildg[5].GetComponentsInChildren<UISprite>();
                foreach (UISprite ui in sourceUI)
                {
                    ui.color = new Color32(150, 150, 150, 255);
                }
            }
            else
            {
                //探索动画
                effectImgUI = gameHallView.getImage("effectImg");
                // Adds an FCTRotation component that turns effectImg by -360 degrees about the Z
                // axis, with 5f and true passed through; the component is not stored, so nothing
                // in this class stops it.
                FCTRotation rotation = effectImgUI.gameObject.AddComponent<FCTRotation>();
                rotation.RotateTo(-360f, FCTRotation.CTRotationAxis.Rotate_Z_Axis, 5f, true);
            }
            if (myInfo.Level < 20)
            {
                UISprite[] sourceUI = hindBuildg[4].GetComponentsInChildren<UISprite>();
                foreach (UISprite ui in sourceUI)
                {
                    ui.color = new Color32(150, 150, 150, 255);
                }

            }
            else
            {
                // Babel animation at 8 fps, watched by flashUpdate for frame flashing_7; the
                // flashLabel case rebuilds it under the object name flashing rather than
                // flashingAnim.
                flashingFsa = gameHallView.AddAnimation(hindBuildg[4], "flashingAnim", new Vector3(10, 10, 0), Vector3.one, 
                    "gamehallAtlas", "flashing", true);
               flashingFsa.type = FSpriteAnimation.LoopType.ToFirst;
                flashingFsa.SetFps(8f);
                gameHallView.StartCoroutine(flashUpdate());
            }

        }

        /// <summary>
        /// Polls every 0.1 s until gamehallg carries a HandSmoothMove component, then sets its
        /// targetX to -400 at level 15 or -520 at level 20; other levels keep the current targetX.
        /// It is started only when NpcType is 6, so the NOTIFICATION_GUIDE_CHANGED it sends at the
        /// end routes to changeGuideStep(80).
        /// </summary>
        IEnumerator show_handsmooth()
        {
            Debug.LogWarning("show_handsmooth");
            while (gamehallg.GetComponent<HandSmoothMove>() == null)
            {
                yield return new WaitForSeconds(0.1f);
            }
            if (myInfo.Level == 15)
            {
                gamehallg.GetComponent<HandSmoothMove>().targetX = -400;
            }
            else if (myInfo.Level == 20)
            {
                gamehallg.GetComponent<HandSmoothMove>().targetX = -520;
            }
            SendNotification(NotificationDefine.NOTIFICATION_GUIDE_CHANGED);
        }
        /// <summary>
        /// Places guide markers for a step. Apart from step 4, each case that acts destroys any
        /// existing arrow and ring, enables the collider of the one building the step targets, then
        /// creates a ring that pulses through OnObjectTweenOver and a looping arrow beside it. Step
        /// 80 is not read from NewbieGuideStep; HandleNotification passes it when NpcType is 6, and
        /// the building is chosen by level.
        /// </summary>
        public void changeGuideStep(int stepCount)
        {
            switch (stepCount)
            {
                case 4://与金币拿取剑牌
                    // Step 4 advances at once: increment, save locally, then send Message(1, 17)
                    // carrying the new step, so a call made at step 4 sends 5.
                    gameStatus.NewbieGuideStep++;
                    gameStatus.saveUserProfile();
                    Message msg = new Message(1, 17);
                    msg.writeByte(gameStatus.NewbieGuideStep);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                    SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
                    SendNotification(NotificationDefine.NOTIFICATION_MYINFO_CHANGED);
                    break;
                case 16://教教主去金币招募/universal_invitebutton
                    // Only the hero building's collider is switched back on, since hideBuilding
                    // has switched off all of them for steps below 25.
                    hindBuildg[0].GetComponent<BoxCollider>().enabled = true;
                    if (arrowFsa != null)
                    {
                        GameObject.Destroy(arrowFsa.gameObject);
                    }
                    if (ringg != null)
                    {
                        // ringtype is zeroed before Destroy so that a completion reported for the
                        // old ring matches neither pulse branch in OnObjectTweenOver.
                        ringtype = 0;
                        GameObject.Destroy(ringg);
                    }
                     ringg = gameHallView.AddSprite(gamehallg, "ringg", new Vector3(-210, -60, -29), Vector3.one);
                    gameHallView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    // Shrinking to 0.6 at alpha 150 begins the pulse; ringtype 1 makes the next
                    // completion grow the ring back to 1.2 at full alpha.
                    addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.6f, new Color32(255, 255, 255, 150));
                    startTween(true);
                    ringtype = 1;
                    // The arrow loops GoAndBack at 5 fps; it stays until a later guide step,
                    // NOTIFICATION_DELETE_ARROW or HIDE_HANDSMOOTHMOVE destroys it.
                    arrowFsa = gameHallView.AddAnimation(gamehallg, "arrowAnim", new Vector3(-190, 10, -30), Vector3.one, "npcAtlas", "arrowgogo", true);
                    arrowFsa.SetFps(5f);
                    arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
                    break;
                case 9://引导更换装备
                    // Step 9 targets the smith building; clicking buildroom_smith_button then
                    // advances the step and picks the first soldier.
                    hindBuildg[2].GetComponent<BoxCollider>().enabled = true;
                    if (arrowFsa != null)
                    {
                        GameObject.Destroy(arrowFsa.gameObject);
                    }
                    if (ringg != null)
                    {
                        ringtype = 0;
                        GameObject.Destroy(ringg);
                    }
                    ringg = gameHallView.AddSprite(gamehallg, "ringg", new Vector3(20, 5, -29), Vector3.one);
                    gameHallView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.6f, new Color32(255, 255, 255, 150));
                    startTween(true);
                    ringtype = 1;
                    arrowFsa = gameHallView.AddAnimation(gamehallg, "arrowAnim", new Vector3(30, 70, -30), Vector3.one, "npcAtlas", "arrowgogo", true);
                    arrowFsa.SetFps(5f);
                    arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
                    break;
                case 80:
                    // Level 11 unlocks explore (slot 5), 15 arena (slot 3) and 20 babel (slot 4);
                    // each gets a ring and arrow at its own position, for example level 15 puts
                    // the ring at (420,-100) and the arrow at (460,-20). NewBuildOpenStep is set
                    // to 1 first.
                    hideBuilding();
                    gameStatus.NewBuildOpenStep = 1;
                    if (myInfo.Level == 11)
                    {
                        hindBuildg[5].GetComponent<BoxCollider>().enabled = true;
                    }
                    else if (myInfo.Level == 15)
                    {
                        hindBuildg[3].GetComponent<BoxCollider>().enabled = true;
                    }
                    else if (myInfo.Level == 20)
                    {
                        hindBuildg[4].GetComponent<BoxCollider>().enabled = true;
                    }
                    if (arrowFsa != null)
                    {
                        GameObject.Destroy(arrowFsa.gameObject);
                    }
                    if (ringg != null)
                    {
                        ringtype = 0;
                        GameObject.Destroy(ringg);
                    }
                    if (myInfo.Level == 11)
                    {
                        ringg = gameHallView.AddSprite(gamehallg, "ringg", new Vector3(250, 70, -29), Vector3.one);
                    }
                    else if (myInfo.Level == 15)
                    {
                        ringg = gameHallView.AddSprite(gamehallg, "ringg", new Vector3(420, -100, -29), Vector3.one);
                    }
                    else if (myInfo.Level == 20)
                    {
                        ringg = gameHallView.AddSprite(gamehallg, "ringg", new Vector3(590, 80, -29), Vector3.one);
                    }
                    gameHallView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.6f, new Color32(255, 255, 255, 150));
                    startTween(true);
                    ringtype = 1;
                    if (myInfo.Level == 11)
                    {
                        arrowFsa = gameHallView.AddAnimation(gamehallg, "arrowAnim",new Vector3(280, 140, -30), Vector3.one, "npcAtlas", "arrowgogo", true);
                    }
                    else if (myInfo.Level == 15)
                    {
                        arrowFsa = gameHallView.AddAnimation(gamehallg, "arrowAnim", new Vector3(460, -20, -30), Vector3.one, "npcAtlas", "arrowgogo", true);
                    }
                    else if (myInfo.Level == 20)
                    {
                        arrowFsa = gameHallView.AddAnimation(gamehallg, "arrowAnim", new Vector3(600, 160, -30), Vector3.one, "npcAtlas", "arrowgogo", true);
                    }
                    arrowFsa.SetFps(5f);
                    arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
                    break;
                default:
                    // Step 27 at level 12 or more only locks all buildings. Step 25 at level 10 or
                    // more also sends SHOW_BUILD, which at level 10 recolours compose, enables
                    // compose's collider and points a ring and an arrow turned 270 degrees about Z
                    // at it. Any other step reaching this branch changes nothing.
                    if (stepCount == 27 && myInfo.Level >= 12)
                    {
                        hideBuilding();
                    }
                    if (stepCount == 25 && myInfo.Level >= 10)
                    {
                        SendNotification(SHOW_BUILD);
                        hideBuilding();
                        hindBuildg[1].GetComponent<BoxCollider>().enabled = true;
                        if (arrowFsa != null)
                        {
                            GameObject.Destroy(arrowFsa.gameObject);
                        }
                        if (ringg != null)
                        {
                            ringtype = 0;
                            GameObject.Destroy(ringg);
                        }
                        ringg = gameHallView.AddSprite(gamehallg, "ringg", new Vector3(-115, 110, -29), Vector3.one);
                        gameHallView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                        addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.6f, new Color32(255, 255, 255, 150));
                        startTween(true);
                        ringtype = 1;
                        arrowFsa = gameHallView.AddAnimation(gamehallg, "arrowAnim", new Vector3(-70, 90, -30), Vector3.one, "npcAtlas", "arrowgogo", true);
                        arrowFsa.SetFps(5f);
                        arrowFsa.transform.localRotation=Quaternion.Euler(new Vector3(0,0,270));
                        arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
                    }
                    break;
            }
        }

        /// <summary>
        /// Skips byte 0 and reads the action byte at offset 1; action 20 is followed by a short
        /// stored as LastJumpID and saved with saveJumpProfile, and any other action is ignored.
        /// </summary>
        public void processHall(byte[] data)
        {
            dis.setBuffer((byte[])data);
            dis.setPosition(1);
            byte action = dis.readByte();
            switch(action)
            {
                case 20:
                    gameStatus.LastJumpID = dis.readShort();
                    gameStatus.saveJumpProfile();
                    break;
            }
        }

        /// <summary>
        /// Every notification first loads its body into dis at position 1; processHall sets the
        /// buffer again itself, and the remaining cases act on the notification name alone.
        /// </summary>
        public override void HandleNotification(INotification notification)
        {
            dis.setBuffer(notification.Body as byte[]);
            dis.setPosition(1);
            switch (notification.Name)
            {
                case NotificationDefine.NOTIFICATION_SOLDIERMENU_CLOSING:
                    gamehallPanel.gameObject.SetActive(true);
                    break;
                case NotificationDefine.NOTIFICATION_SOLDIERMENU_SHOWING:
                    gamehallPanel.gameObject.SetActive(false);
                    break;
                case "MSG_HALL":
                    processHall(notification.Body as byte[]);
                    break;
                // NpcType 6 means the guide focuses on a newly unlocked building, so it goes
                // through step 80; otherwise the stored step picks the markers.
                case NotificationDefine.NOTIFICATION_GUIDE_CHANGED:
                    if (gameStatus.NpcType == 6)
                    {
                        Debug.LogWarning("npctype=");
                        changeGuideStep(80);
                    }
                    else
                    {
                        changeGuideStep(gameStatus.NewbieGuideStep);
                    }
                    break;
                // Only the arrow is removed here; any ring keeps pulsing.
                case NotificationDefine.NOTIFICATION_DELETE_ARROW:
                    if (arrowFsa != null)
                    {
                        GameObject.Destroy(arrowFsa.gameObject);
                    }
                    break;
                case NotificationDefine.NOTIFICATION_GUIDE_RETURN://新手指引返回
                    GuideRetuen(gameStatus.NewbieGuideStep);
                    break;
                case GAMEHALLPLAY_SOUND://播放主城音乐

                    
                    Debug.Log("播放音乐");
                    if (gameStatus.IsMusic)
                    {
                        AudioController.PlayMusic("bg_gamehall");
                    }
                    break;
                // Reuses the existing badge or builds it the first time with the same position and
                // count label as OnInitializeViewCompleted, so there is at most one badge.
                case SHOW_CHURCH_TIME:
                    Debug.LogWarning("show_church_time");
                    if (churchTime != null)
                    {
                        churchTime.gameObject.SetActive(true);
                    }
                    else
                    {
                        churchTime = gameHallView.AddImage(hindBuildg[0], "hero_buttonimg", "hallbuttonAtlas", "tipsrect", new Vector3(70, -70, 0), Vector3.one,
                            UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                        gameHallView.AddLabel(churchTime.gameObject, "churchCount", string.Empty, "1", Color.white, new Vector3(0, -2, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                    }
                    break;
               case HIDE_CHURCH_TIME:
                    Debug.LogWarning("hide_church_time");
                    if(churchTime!=null)
                    {
                        churchTime.gameObject.SetActive(false);
                    }
                    break;
               // Because the branches are else-if, only the highest building the level reaches
               // gets white: level 16 recolours only arena, level 12 only explore, level 8 only
               // the mystery shop. Other buildings keep whatever colour they already have.
               case SHOW_BUILD:
                    if (myInfo.Level >= 20)
                    {
                        UISprite[] sourceUI = hindBuildg[4].GetComponentsInChildren<UISprite>();
                        foreach (UISprite ui in sourceUI)
                        {
                            ui.color = new Color32(255, 255, 255, 255);
                        }
                    }
                    else if (myInfo.Level >= 15)
                    {
                        UISprite[] sourceUI = hindBuildg[3].GetComponentsInChildren<UISprite>();
                        foreach (UISprite ui in sourceUI)
                        {
                            ui.color = new Color32(255, 255, 255, 255);
                        }
                    }
                    else if (myInfo.Level >= 11)
                    {
                        UISprite[] sourceUI = hindBuildg[5].GetComponentsInChildren<UISprite>();
                        foreach (UISprite ui in sourceUI)
                        {
                            ui.color = new Color32(255, 255, 255, 255);
                        }
                    }
                    else if (myInfo.Level >= 10)
                    {
                        UISprite[] sourceUI = hindBuildg[1].GetComponentsInChildren<UISprite>();
                        foreach (UISprite ui in sourceUI)
                        {
                            ui.color = new Color32(255, 255, 255, 255);
                        }
                    }
                    else if (myInfo.Level >= 7)
                    {
                        UISprite[] sourceUI = hindBuildg[6].GetComponentsInChildren<UISprite>();
                        foreach (UISprite ui in sourceUI)
                        {
                            ui.color = new Color32(255, 255, 255, 255);
                        }
                    }
                    break;
                // Ends a guide focus: removes the arrow and ring, makes every building clickable
                // again and sends SHOW_BOX.
                case HIDE_HANDSMOOTHMOVE:
                    if (arrowFsa != null)
                    {
                        GameObject.Destroy(arrowFsa.gameObject);
                    }
                    if (ringg != null)
                    {
                        ringtype = 0;
                        GameObject.Destroy(ringg);
                    }
                    for (int i = 0; i < hindBuildg.Length; i++)
                    {
                        hindBuildg[i].GetComponent<BoxCollider>().enabled = true;
                    }
                    SendNotification("SHOW_BOX");
                    SendNotification("SHOW_BOX");
                    break;
                // Acts only if gamehallg already has HandSmoothMove: for level 15 or 20 it puts
                // the hall at x -400 or -520 and sets the component's root, targetX and realX to
                // that same value before calling its Update directly, so transform and component
                // agree on x. Other levels do nothing.
                case SHOW_HANDSMOOTHMOVE:
                    if (gamehallg.GetComponent<HandSmoothMove>() != null)
                    {
                        if(myInfo.Level==15)
                        {
                            gamehallg.transform.localPosition = new Vector3(-400, 0, -1);
                            gamehallg.GetComponent<HandSmoothMove>().root_transform = gamehallg.transform;
                            gamehallg.GetComponent<HandSmoothMove>().targetX = -400;
                            gamehallg.GetComponent<HandSmoothMove>().realX = -400;
                            gamehallg.GetComponent<HandSmoothMove>().Update();
                        }
                        else if(myInfo.Level==20)
                        {
                            gamehallg.transform.localPosition = new Vector3(-520, 0, -1);
                            gamehallg.GetComponent<HandSmoothMove>().root_transform = gamehallg.transform;
                            gamehallg.GetComponent<HandSmoothMove>().targetX = -520;
                            gamehallg.GetComponent<HandSmoothMove>().realX = -520;
                            gamehallg.GetComponent<HandSmoothMove>().Update();
                        }
                        
                    }
                    break;
            }
        }
        /// <summary>
        /// Parses a world-map payload: after the skipped byte 0 the action must be 9, or the method
        /// returns. Then comes a short count N and N records of a short ID, which is discarded, and
        /// a map type byte stored in MapPlaceInfoList[i], so that list needs at least N entries.
        /// After that comes a short sub-scene count and per-place records of a short ID followed by
        /// five bytes: place info, easy stars, hard stars, easy reward type and hard reward type.
        /// </summary>
        public void processWorldMap(byte[] data)
        {
            dis.setBuffer((byte[])data);
            dis.setPosition(1);//跳过第一个字节

            byte action = dis.readByte();

            if (action != 9)
            {
                return;
            }

            short mapPlaceCount = dis.readShort();//地图数目
            short[] placeIDArray = new short[mapPlaceCount];//场景ID数组
            byte[] placeType = new byte[mapPlaceCount];//场景类型
            for (int i = 0; i < mapPlaceCount; i++)
            {
                dis.readShort();
                gameStatus.MapPlaceInfoList[i].MapType = dis.readByte();
            }
            short sedImageCount = dis.readShort();//动态小场景数目
            // Filling walks MapPlaceInfoList in order and each place's PlaceInfo slots, checking
            // the last read ID against sedImageCount before each record; the record whose ID
            // reaches the count is still read in full, and then filling stops.
            short mapId=0;
            foreach (MapPlaceInfoVO map in gameStatus.MapPlaceInfoList)
            {
                if (mapId >= sedImageCount)
                {
                    break;
                }
                for (int j = 0; j < map.PlaceInfo.Length; j++)
                {
                    if (mapId >= sedImageCount)
                    {
                        break;
                    }
                    mapId = dis.readShort();
                    Debug.Log("mapID =" + mapId);
                    map.PlaceInfo[j] = dis.readByte();
                    map.EasyStar[j] = dis.readByte();
                    Debug.LogWarning("map.easystar=" + map.EasyStar[j]);
                    map.HardStar[j] = dis.readByte();
                    Debug.LogWarning("map.hardstar=" + map.HardStar[j]);
                    map.EasyRewardType[j] = dis.readByte();//获取简单章节的图标类型
                    map.HardRewardType[j] = dis.readByte();//获取困难章节的图标类型
                }
            }
        }
       
        /// <summary>
        /// 返回到主界面后
        /// </summary>
        /// <param name="returnCount"></param>
        public void GuideRetuen(int returnCount)
        {
            // Restores hall state after returning from another panel. Steps 4, 9, 12, 15, 16, 18,
            // 19, 22 and 23 relock every building and reopen the NPC guide; step 25 at level 10 or
            // more, or step 27 at level 12 or more, does the same and also sends SHOW_BUILD. Any
            // other step of 25 or more unlocks every building and resyncs the icons, while other
            // steps below 25, such as 10, change nothing.
            switch (returnCount)
            {
                case 9:
                case 12:
                case 15:
                case 16:
                case 18:
                case 19:
                case 22:
                case 23:
                case 4:
                    hideBuilding();
                    SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
                    break;
                default:
                    if ((returnCount == 25 && myInfo.Level >= 10) || (returnCount == 27 && myInfo.Level >= 12))
                    {
                        hideBuilding();
                        SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
                        SendNotification(SHOW_BUILD);
                    }
                    else if (returnCount >= 25)
                    {
                        for (int i = 0; i < hindBuildg.Length; i++)
                        {
                            hindBuildg[i].GetComponent<BoxCollider>().enabled = true;
                        }
                        // Icons follow the counters: no finished tasks hides the task icon, and a
                        // church refresh time above zero hides the badge, otherwise
                        // SHOW_CHURCH_TIME shows it or builds it.
                        if (gameStatus.TaskFinishCount == 0)
                        {
                            SendNotification("HIDE_TASKFINISHICON");
                        }
                        else
                        {
                            SendNotification("SHOW_TASKFINISHICON");
                        }

                        if (gameStatus.ChurchRefreshTime0 > 0)
                        {
                            SendNotification(HIDE_CHURCH_TIME);
                        }
                        else
                        {
                            SendNotification(SHOW_CHURCH_TIME);
                        }
                        int activeHeroCount=0;
                        foreach (SoldierData sd in myInfo.Soldiers.Values)
                        {
                            if (sd.istrain)
                            {
                                activeHeroCount++;
                            }
                        }
                        // The login bonus icon is shown only while IsLoginBonse is true.
                        if (!gameStatus.IsLoginBonse)
                        {
                            SendNotification("HIDE_LOGINBONUS");
                        }
                        else
                        {
                            SendNotification("SHOW_LOGINBONUS");
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Fetches the player info and game status from their proxies; every later method reads
        /// them, so OnInitializeViewCompleted depends on this having run. The as casts yield null
        /// if a proxy holds another type.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
        }
        /// <summary>
        /// Along with this mediator, removes the two mediators registered in
        /// OnInitializeViewCompleted and the bag and smith mediators, all by name.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            Facade.RemoveMediator("MEDIATOR_GameHallButtonMediator");
            Facade.RemoveMediator("MEDIATOR_MyStatusMediator");
            Facade.RemoveMediator("MEDIATOR_BagMediator");
            Facade.RemoveMediator("MEDIATOR_SmithMediator");
        }
        /// <summary>
        /// Continues the tween chains by the finished object's name: the islands, the guide ring,
        /// the church badge and the mystery shop swap between two targets using their state fields;
        /// lightImg and heroLabel restart each other; araneLabel and flashLabel rebuild the
        /// building animations their coroutines destroyed.
        /// </summary>
        public override void OnObjectTweenOver(GameObject obj)
        {
            base.OnObjectTweenOver(obj);
            switch (obj.name)
            {
                // A finished hall tween sets HandSmoothMove's root, targetX and realX to -400 at
                // level 11 or -520 at level 20, then calls its Update.
                case "gamehallSprite":
                    if (myInfo.Level == 11)
                    {
                        gamehallg.GetComponent<HandSmoothMove>().root_transform = gamehallg.transform;
                        gamehallg.GetComponent<HandSmoothMove>().targetX = -400;
                        gamehallg.GetComponent<HandSmoothMove>().realX = -400;
                        gamehallg.GetComponent<HandSmoothMove>().Update();
                    }
                    else if (myInfo.Level == 20)
                    {
                        gamehallg.GetComponent<HandSmoothMove>().root_transform = gamehallg.transform;
                        gamehallg.GetComponent<HandSmoothMove>().targetX = -520;
                        gamehallg.GetComponent<HandSmoothMove>().realX = -520;
                        gamehallg.GetComponent<HandSmoothMove>().Update();
                    }
                    break;
                // Island 0 keeps swapping between y 95 and y 105, and island 3 below between y 35
                // and y 45.
                case "decorateislands_0":
                    if (landsMoveType_0 == 1)
                    {
                        addTween(TweenType.Position, decorateislands_0UI.gameObject, UITweener.Method.EaseInOut, 2, new Vector3(50, 95, 0));
                        startTween(true);
                        landsMoveType_0 = 2;
                    }
                    else if (landsMoveType_0 == 2)
                    {
                        addTween(TweenType.Position, decorateislands_0UI.gameObject, UITweener.Method.EaseInOut, 2, new Vector3(50, 105, 0));
                        startTween(true);
                        landsMoveType_0 = 1;
                    }
                    break;
                // The ring swaps between 0.6 at alpha 150 and 1.2 at full alpha; the null check
                // and ringtype 0 stop the loop once the ring has been destroyed.
                case "ringg":
                    if (ringg != null)
                    {
                        if (ringtype == 1)
                        {
                            addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 1.2f, new Color32(255, 255, 255, 255));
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
                case "decorateislands_3":
                    if (landsMoveType_3 == 1)
                    {
                        addTween(TweenType.Position, decorateislands_3UI.gameObject, UITweener.Method.EaseInOut, 4,new Vector3(420, 35, 0));
                        startTween(true);
                        landsMoveType_3 = 2;
                    }
                    else if (landsMoveType_3 == 2)
                    {
                        addTween(TweenType.Position, decorateislands_3UI.gameObject, UITweener.Method.EaseInOut, 4, new Vector3(420, 45, 0));
                        startTween(true);
                        landsMoveType_3 = 1;
                    }
                    break;
                // lightImg's completion starts heroLabel's tween, and heroLabel's completion below
                // restarts lightImg, closing the loop begun in OnInitializeViewCompleted.
                case "lightImg":
                    addPositionTween(heroLabel.gameObject, UITweener.Method.EaseInOut, 2, Vector3.zero);
                    startTween(true);
                    break;
                // Rebuilds the arena animation with the same settings as hideBuild; araneUpdate is
                // still polling, so it will destroy it again at arena_10.
                case "araneLabel":
                    araneFsa = gameHallView.AddAnimation(hindBuildg[3], "arenaAnim", new Vector3(5, 10, 0), Vector3.one, "gamehallAtlas", "arena", true);
                    araneFsa.type = FSpriteAnimation.LoopType.ToFirst;
                    araneFsa.SetFps(5f);
                    break;
                case "flashLabel":
                   flashingFsa= gameHallView.AddAnimation(hindBuildg[4], "flashing", new Vector3(10, 10, 0), Vector3.one, "gamehallAtlas", "flashing", true);
                    flashingFsa.type = FSpriteAnimation.LoopType.ToFirst;
                    flashingFsa.SetFps(8f);
                    break;
                case "heroLabel":
                    lightImgUI.color = new Color32(255, 255, 255, 180);
                    addWidthAndColorTween(lightImgUI.gameObject, UITweener.Method.EaseInOut, 2f, new Vector3(120, 120, 1), new Color32(255, 255, 255, 0));
                    startTween(true);
                    break;
                case "hero_buttonimg":
                    if (ischurch)
                    {
                        addTween(TweenType.Width, churchTime.gameObject, UITweener.Method.EaseInOut, 0.8f, new Vector3(22, 37, 1));
                        startTween(true);
                        ischurch = false;
                    }
                    else
                    {
                        addTween(TweenType.Width, churchTime.gameObject, UITweener.Method.EaseInOut, 0.8f, new Vector3(33, 55, 1));
                        startTween(true);
                        ischurch = true;
                    }
                    break;
                case "buildroom_mysteryshop_button":
                    if (mysteryshopmove)
                    {
                        addTween(TweenType.Position, hindBuildg[6], UITweener.Method.EaseInOut, 3, new Vector3(200, -90, 0));
                        startTween(true);
                        mysteryshopmove = false;
                    }
                    else
                    {
                        addTween(TweenType.Position, hindBuildg[6], UITweener.Method.EaseInOut, 3, new Vector3(200, -110, 0));
                        startTween(true);
                        mysteryshopmove = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Every click first removes the tips mediator and hides the status info and button dialog,
        /// then acts on the button name. A locked building sets TipsType 2 and a localized message
        /// and shows the tips popup; an open one sends CMD_PopupMenuCommand with its mediator type.
        /// Guide steps 9, 16 and 25 advance here when their building is clicked.
        /// </summary>
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
            SendNotification(MyStatusMediator.HIDE_MYSTATUS_INFO);
            SendNotification(GameHallButtonMediator.HIDE_BUTTONDIALOG);
            switch (sender.name)
            {
                case "buildroom_mysteryshop_button":
                    if (myInfo.Level < 7)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_GameHallMediator_788_0");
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
                        SendNotification("CMD_PopupMenuCommand", typeof(MysteryShopMediator));
                    }
                    break;
                // The hero building always opens the church; at step 16 it also clears the guide
                // markers and advances to 17, saving and sending Message(1, 17) with the new step.
                case "buildroom_hero_button":
                    SendNotification(NotificationDefine.NOTIFICATION_DELETE_ARROW);
                    if (gameStatus.NewbieGuideStep == 16)
                    {
                        if (arrowFsa != null)
                        {
                            GameObject.Destroy(arrowFsa.gameObject);
                        }
                        if (ringg != null)
                        {
                            ringtype = 0;
                            GameObject.Destroy(ringg);
                        }
                        gameStatus.NewbieGuideStep++;
                        gameStatus.saveUserProfile();
                        Message msg = new Message(1, 17);
                        msg.writeByte(gameStatus.NewbieGuideStep);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                    }
                    SendNotification("CMD_PopupMenuCommand", typeof(ChurchMediator));
                    break;
                case "buildroom_compose_button":
                    if (myInfo.Level < 10)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_GameHallMediator_827_0");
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
                        //神秘者转合成面板
                        if (gameStatus.NewbieGuideStep == 25 && myInfo.Level >= 10)
                        {
                            // At step 25 a compose click clears the markers placed by
                            // changeGuideStep and advances to 26 before the compose panel opens.
                            if (arrowFsa != null)
                            {
                                GameObject.Destroy(arrowFsa.gameObject);
                            }
                            if (ringg != null)
                            {
                                ringtype = 0;
                                GameObject.Destroy(ringg);
                            }
                            gameStatus.NewbieGuideStep++;
                            gameStatus.saveUserProfile();
                            Message msg = new Message(1, 17);
                            msg.writeByte(gameStatus.NewbieGuideStep);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                        }
                        SendNotification("CMD_PopupMenuCommand", typeof(ComposeMediator));
                    }
                    break;
                case "buildroom_smith_button":
                    // The markers are removed on every smith click, not only during the guide.
                    if (arrowFsa != null)
                    {
                        GameObject.Destroy(arrowFsa.gameObject);
                    }
                    if (ringg != null)
                    {
                        ringtype = 0;
                        GameObject.Destroy(ringg);
                    }
                    if (gameStatus.NewbieGuideStep == 9)
                    {
                        // Picks the smallest sid among fighting soldiers, with 0 meaning none
                        // found yet: fighting sids 7, 3 and 12 give 3, and no fighting soldier
                        // leaves 0 in soldierFirstId.
                        int minSid = 0;
                      
                        foreach (int sid in myInfo.Soldiers.Keys)
                        {
                            SoldierData sd = myInfo.Soldiers[sid];
                            if (sd == null)
                            {
                                continue;
                            }
                            if (sd.isFighting)
                            {
                                if (minSid == 0)
                                {
                                    minSid = sd.sid;
                                }
                                if (minSid > sd.sid)
                                {
                                    minSid = sd.sid;
                                }
                            }
                        }
                        gameStatus.soldierFirstId = minSid;
                        SendNotification(NotificationDefine.NOTIFICATION_DELETE_ARROW);
                        gameStatus.NewbieGuideStep++;
                        gameStatus.saveUserProfile();
                        Message msg = new Message(1, 17);
                        msg.writeByte(gameStatus.NewbieGuideStep);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                    }
                    SendNotification("CMD_PopupMenuCommand", typeof(SmithMediator));
                    break;
                case "buildroom_babel_button":
                    if (myInfo.Level < 20)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_GameHallMediator_666_0");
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
                        // Babel needs at least one non-null soldier with isFighting; the loop
                        // stops at the first one it finds, and otherwise a tip is shown instead.
                        bool isActiveHero1 = false;
                        foreach (int sid in myInfo.Soldiers.Keys)
                        {
                            SoldierData sd = myInfo.Soldiers[sid];
                            if (sd == null)
                            {
                                continue;
                            }
                            if (sd.isFighting)
                            {
                                isActiveHero1 = true;
                                break;
                            }
                        }
                        if (isActiveHero1)
                        {
                            // Sends an analytics event with the account name and player level
                            // before the babel panel opens.
                            Dictionary<string, string> dict = new Dictionary<string, string>();
                            dict["游戏账号"] = gameStatus.Username;
                            dict["玩家等级"] = "" + myInfo.Level;
                            Umeng.Analytics.Event("addstatistical81", dict, 1);
                            SendNotification("CMD_PopupMenuCommand", typeof(BabelMediator));
                        }
                        else
                        {
                            gameStatus.TipsType = 2;
                            gameStatus.dialogTips = Common.getLocaleString("cs_FightChatMediator_851_0");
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
                case "buildroom_arena_button":
                    // musicType is reset before the level check, so a click on the locked arena
                    // sets it too.
                    gameStatus.musicType = 0;
                    if (myInfo.Level < 15)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_GameHallMediator_683_0");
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
                        // Same fighting-soldier check as babel; if it passes, the fight room panel
                        // opens.
                        bool isActiveHero1 = false;
                        foreach (int sid in myInfo.Soldiers.Keys)
                        {
                            SoldierData sd = myInfo.Soldiers[sid];
                            if (sd == null)
                            {
                                continue;
                            }
                            if (sd.isFighting)
                            {
                                isActiveHero1 = true;
                                break;
                            }
                        }
                        if (isActiveHero1)
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(NewFightRoomMediator));
                        }
                        else
                        {
                            gameStatus.TipsType = 2;
                            gameStatus.dialogTips = Common.getLocaleString("cs_FightChatMediator_851_0");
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
                case "buildroom_explore_button":
                    if (myInfo.Level < 11)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_GameHallMediator_701_0");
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
                        // Sends an analytics event with the account name before the explore menu
                        // opens.
                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        dict["游戏账号"] = gameStatus.Username;
                        Umeng.Analytics.Event("addstatistical56", dict, 1);
                        
                        SendNotification("CMD_PopupMenuCommand", typeof(ExploreMenuMediator));
                    }
                    break;
            }
        }
    }
}
