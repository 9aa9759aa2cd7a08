    /*
     * Drives a dialogue overlay for guide and story scenes. On view setup it reads the shared
     * GameStatusVO and MyInfoVo, picks a '*'-separated text for the current NpcType, styles the
     * reward boxes, and sends itself SHOW_NPCMEDIATOR so the top and bottom bars slide in. When
     * the upper bar's tween ends, OnObjectTweenOver reveals the label, creates the clickable
     * goToNext strip and starts the blinking eye coroutine. Each click on goToNext moves
     * gameStatus.GuideLabelCount to the next segment, and for some NpcType values it also disables
     * the strip and sends a show or hide notification for the player or god portrait; the matching
     * tween end re-enables the strip. When the segments run out, the count is reset, the mediator
     * removes itself and a follow-up notification or screen change is sent.
     */
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using Assets.valdaren.Spartacus.View;
    using Assets.valdaren.Spartacus.View.Component;
    using Assets.valdaren.Spartacus.Model.vo;
    using Assets.valdaren.framework.impl;
    using Assets.valdaren.framework.util;
    using Assets.valdaren.framework.ui;
namespace Assets.valdaren.Spartacus.View
{
    /// <summary>
    /// An instance lives only while one dialogue runs, because OnClick removes it from the facade
    /// once the text is used up. The paging position is kept in gameStatus.GuideLabelCount, not in
    /// this object.
    /// </summary>
    class NpcGuideMediator : ValdarenMediator
    {
        public const string MEDIATOR_NAME = "MEDIATOR_NpcGuideMediator";
        /// <summary>
        /// OnInitializeViewCompleted sends this name and this same mediator's HandleNotification
        /// catches it, which slides the two bars in.
        /// </summary>
        public const string SHOW_NPCMEDIATOR = "SHOW_NPCMEDIATOR";
        /// <summary>
        /// OnClick sends these show and hide names to bring a portrait in or send it back and
        /// restore the NPC sprite, and HandleNotification handles each of them.
        /// </summary>
        public const string SHOW_PLAYERMEDIATOR = "SHOW_PLAYERMEDIATOR";
        public const string HIDE_PLAYERMEDIATOR = "HIDE_PLAYERMEDIATOR";
        public const string SHOW_GODMEDIATOR = "SHOW_GODMEDIATOR";
        public const string HIDE_GODMEDIATOR = "HIDE_GODMEDIATOR";
        /// <summary>
        /// Indexed directly by gameStatus.NewbieGuideStep, so an entry's array position is its
        /// step; the 57 entries cover steps 0 to 56. Every entry is resolved through
        /// getLocaleString when the mediator is constructed, then split on '*' and shown one
        /// segment per click.
        /// </summary>
        public string[] language = new string[] { string.Empty, "cs_NpcGuideMediator_25_0".getLocaleString(), "cs_NpcGuideMediator_26_0".getLocaleString(), "cs_NpcGuideMediator_27_0".getLocaleString(), "cs_NpcGuideMediator_28_0".getLocaleString(), "cs_NpcGuideMediator_29_0".getLocaleString(), "cs_NpcGuideMediator_30_0".getLocaleString(),
            "cs_NpcGuideMediator_31_0".getLocaleString(), "cs_NpcGuideMediator_32_0".getLocaleString(), "cs_NpcGuideMediator_33_0".getLocaleString(), "cs_NpcGuideMediator_34_0".getLocaleString(), "cs_NpcGuideMediator_35_0".getLocaleString(), "cs_NpcGuideMediator_36_0".getLocaleString(),
            "cs_NpcGuideMediator_37_0".getLocaleString(),"cs_NpcGuideMediator_38_0".getLocaleString(),"cs_NpcGuideMediator_39_0".getLocaleString(), "cs_NpcGuideMediator_40_0".getLocaleString(), "cs_NpcGuideMediator_41_0".getLocaleString(), "cs_NpcGuideMediator_42_0".getLocaleString(), "cs_NpcGuideMediator_43_0".getLocaleString(),
            "cs_NpcGuideMediator_44_0".getLocaleString(),"cs_NpcGuideMediator_45_0".getLocaleString(),"cs_NpcGuideMediator_46_0".getLocaleString(), "cs_NpcGuideMediator_47_0".getLocaleString(),"cs_NpcGuideMediator_48_0".getLocaleString(),
             "cs_NpcGuideMediator_49_0".getLocaleString(),"cs_NpcGuideMediator_50_0".getLocaleString(), "cs_NpcGuideMediator_51_0".getLocaleString(), "cs_NpcGuideMediator_52_0".getLocaleString(), "cs_NpcGuideMediator_53_0".getLocaleString(), "cs_NpcGuideMediator_54_0".getLocaleString(),
            "cs_NpcGuideMediator_55_0".getLocaleString(), "cs_NpcGuideMediator_56_0".getLocaleString(),"cs_NpcGuideMediator_57_0".getLocaleString(),"cs_NpcGuideMediator_58_0".getLocaleString(),"cs_NpcGuideMediator_59_0".getLocaleString(),"cs_NpcGuideMediator_60_0".getLocaleString(),
        "cs_NpcGuideMediator_61_0".getLocaleString(),"cs_NpcGuideMediator_62_0".getLocaleString(),"cs_NpcGuideMediator_63_0".getLocaleString(),"cs_NpcGuideMediator_64_0".getLocaleString(),
       "cs_NpcGuideMediator_65_0".getLocaleString(),"cs_NpcGuideMediator_66_0".getLocaleString(),"cs_NpcGuideMediator_67_0".getLocaleString(),"cs_NpcGuideMediator_68_0".getLocaleString(),
       "cs_NpcGuideMediator_169_0".getLocaleString(),"cs_NpcGuideMediator_170_0".getLocaleString(),"cs_NpcGuideMediator_171_0".getLocaleString(),"cs_NpcGuideMediator_172_0".getLocaleString(),
    "cs_NpcGuideMediator_173_0".getLocaleString(),"cs_NpcGuideMediator_174_0".getLocaleString(),"cs_NpcGuideMediator_175_0".getLocaleString(),"cs_NpcGuideMediator_176_0".getLocaleString(),
    "cs_NpcGuideMediator_177_0".getLocaleString(),"cs_NpcGuideMediator_178_0".getLocaleString(),"cs_NpcGuideMediator_179_0".getLocaleString(),"cs_NpcGuideMediator_180_0".getLocaleString()};
        /// <summary>
        /// OnRegister allocates one row per storylanguage entry; each row starts null.
        /// </summary>
        public string[][] creamLanguage;
        /// <summary>
        /// Twelve story strings resolved at construction; storyType below has one entry per element
        /// here.
        /// </summary>
        public string[] storylanguage = new string[] 
        {
            "cs_NpcGuideMediator_71_0".getLocaleString(),"cs_NpcGuideMediator_72_0".getLocaleString(),"cs_NpcGuideMediator_73_0".getLocaleString(),"cs_NpcGuideMediator_74_0".getLocaleString(),"cs_NpcGuideMediator_75_0".getLocaleString(),
            "cs_NpcGuideMediator_76_0".getLocaleString(),"cs_NpcGuideMediator_77_0".getLocaleString(),"cs_NpcGuideMediator_78_0".getLocaleString(),"cs_NpcGuideMediator_79_0".getLocaleString(),
            "cs_NpcGuideMediator_80_0".getLocaleString(),"cs_NpcGuideMediator_81_0".getLocaleString(),"cs_NpcGuideMediator_82_0".getLocaleString()
        };
        byte[] storyType = new byte[] { 1, 2, 1, 1, 2, 2, 2, 1, 1, 2,2,2 };
        /// <summary>
        /// A single '*'-separated text that is paged through when NpcType is 4.
        /// </summary>
        string battlelanguage = "cs_NpcGuideMediator_88_0".getLocaleString();
        /// <summary>
        /// Both VOs are taken from proxy Data in OnRegister, so writes here to GuideLabelCount,
        /// NpcType, NewBuildOpen or NewBuildOpenStep change the proxy's own object.
        /// </summary>
        MyInfoVo myInfo;
        GameStatusVO gameStatus;
        NpcGuideView npcview;
        UILabel guideLabel;
        /// <summary>
        /// Texts for NpcType 6, chosen by newBuildOpenType plus gameStatus.NewBuildOpenStep; the
        /// level offsets 0, 3 and 7 mark where each level's entries begin.
        /// </summary>
        public string[] newBuildOpen = new string[]
        {
            "cs_NpcGuideMediator_90_0".getLocaleString(),"cs_NpcGuideMediator_91_0".getLocaleString(),"cs_NpcGuideMediator_92_0".getLocaleString(),"cs_NpcGuideMediator_93_0".getLocaleString(),
            "cs_NpcGuideMediator_94_0".getLocaleString(),"cs_NpcGuideMediator_95_0".getLocaleString(),"cs_NpcGuideMediator_96_0".getLocaleString(),"cs_NpcGuideMediator_97_0".getLocaleString(),
            "cs_NpcGuideMediator_98_0".getLocaleString()
        };
        GameObject npcGuideg;
        GameObject npcRewardg;
        GameObject npcSpriteg;
        UISprite upRectUI;
        UISprite downRectUI;
        UISprite npcUI;
        UISprite playerUI;
        UISprite godUI;
        FSpriteAnimation leftanim;
        FSpriteAnimation rightanim;
        FSpriteAnimation eyeanim;
        /// <summary>
        /// Offset into newBuildOpen, set from the player level in OnInitializeViewCompleted; for
        /// levels other than 11, 15 or 20 it keeps its previous value, which is 0 on a fresh
        /// instance.
        /// </summary>
        int newBuildOpenType;
        /// <summary>
        /// Tick counter for eyeUpdate; it cycles from 0 to 5 and is not reset between coroutine
        /// runs.
        /// </summary>
        byte eyeCount;
        /// <summary>
        /// Job of the last soldier enumerated in SHOW_GODMEDIATOR; it selects the god sprite.
        /// </summary>
        int smithJob;
        /// <summary>
        /// Clickable strip created when the upper bar finishes its tween; its collider is switched
        /// off while a portrait tween runs.
        /// </summary>
        GameObject goToNextg;
        /// <summary>
        /// rewardID, rewardType and rewardg are parallel by index: box i shows the equipment name
        /// for rewardID[i] and is the current box when NewbieGuideStep equals rewardType[i].
        /// </summary>
        short[] rewardID = new short[] { 159,398,626,373};
        int[] rewardType = new int[] { 4, 15, 16, 23 };
        GameObject[] rewardg = new GameObject[4];

        /// <summary>
        /// Builds its own view GameObject carrying an NpcGuideView and hands it to the base
        /// mediator.
        /// </summary>
        public NpcGuideMediator()
            : base(MEDIATOR_NAME, new GameObject("NpcGuideView").AddComponent<NpcGuideView>(), false)
        {
        }

        /// <summary>
        /// Subscribes to the five show and hide names declared above, which this mediator also
        /// sends to itself.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<string> list = new List<string>();
            list.Add(SHOW_NPCMEDIATOR);
            list.Add(SHOW_PLAYERMEDIATOR);
            list.Add(HIDE_PLAYERMEDIATOR);
            list.Add(SHOW_GODMEDIATOR);
            list.Add(HIDE_GODMEDIATOR);
            return list;
        }

        /// <summary>
        /// Runs before the view is ready; the fields set here are read in OnInitializeViewCompleted
        /// and in every click.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            creamLanguage = new string[storylanguage.Length][];
            // The as casts leave a field null when Data is not of the expected type, and later
            // member access would then throw.
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
        }

        /// <summary>
        /// Wires up the view parts and picks the opening text before any tween starts. It ends by
        /// sending SHOW_NPCMEDIATOR, so everything the bar tweens and their completion handler read
        /// must be set before that point.
        /// </summary>
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
            npcview = this.ViewComponent as NpcGuideView;
            SendNotification("NOTIFICATION_HALL_RETURN");
            npcGuideg = npcview.getPane("npcGuide").gameObject;
            npcSpriteg = npcview.getSprite("npcSprite");
            guideLabel = npcview.getLabel("guideLabel");
            upRectUI = npcview.getImage("npcrectup");
            godUI = npcview.getImage("godbg");
            downRectUI = npcview.getImage("npcrectdown");
            npcUI = npcview.getImage("npcbg");
            npcRewardg = npcview.getPane("npcReward").gameObject;
            playerUI = npcview.getImage("playerbg");
            // The portrait sprite is chosen by the player's head id, then resized to the sprite's
            // native size.
            playerUI.spriteName = "playerbg_" + myInfo.Head;
            playerUI.MakePixelPerfect();
            leftanim = npcview.getSprite("left").GetComponent<FSpriteAnimation>();
            // Anchors the left animation's sprites at bottom-right and the right animation's at
            // bottom-left before placing both at y -135, so a change in frame size extends away
            // from each anchored corner.
            UISprite[] uilefts = leftanim.gameObject.GetComponentsInChildren<UISprite>();
            foreach (UISprite ui in uilefts)
            {
                ui.pivot = UIWidget.Pivot.BottomRight;
            }
            leftanim.gameObject.transform.localPosition = new Vector3(-268f, -135, 0);
            rightanim = npcview.getSprite("right").GetComponent<FSpriteAnimation>(); 
            UISprite[] uirights = rightanim.gameObject.GetComponentsInChildren<UISprite>();
            foreach (UISprite ui in uirights)
            {
                ui.pivot = UIWidget.Pivot.BottomLeft;
            }
            rightanim.gameObject.transform.localPosition = new Vector3(-255f, -135, 0);
            eyeanim = npcview.getSprite("eye").GetComponent<FSpriteAnimation>();
            // The opening text is segment 0 of the source for the type: StoryString for types 3
            // and 5, battlelanguage for 4, and language[NewbieGuideStep] otherwise; type 6
            // overwrites it below.
            if (gameStatus.NpcType == 3 || gameStatus.NpcType == 5)
                guideLabel.text = gameStatus.StoryString.Split('*')[0];
            else if (gameStatus.NpcType == 4)
                guideLabel.text = battlelanguage.Split('*')[0];
            else
                guideLabel.text = language[gameStatus.NewbieGuideStep].Split('*')[0];
            // The reward boxes are styled even though the pane stays hidden; the pane is activated
            // only later, on reward steps.
            showReward();
            npcRewardg.SetActive(false);
            // For type 5 the NPC sprite is moved to the parked x of -590 instead, and the
            // tween-end handler later puts the player portrait at the speaking position.
            if (gameStatus.NpcType != 5) {
                npcSpriteg.SetActive(true);
            } else {
                npcSpriteg.transform.localPosition = new Vector3(-590f, 0, 0);
            }
            // Stays hidden until the upper bar finishes sliding in, when OnObjectTweenOver shows
            // it.
            guideLabel.gameObject.SetActive(false);
            SendNotification(SHOW_NPCMEDIATOR);
            // Type 6 picks its run of texts by level, then shows segment GuideLabelCount rather
            // than 0, so a count already held in gameStatus is honoured. Example: level 15 with
            // NewBuildOpenStep 1 reads newBuildOpen[3 + 1], which is entry 4.
            if (gameStatus.NpcType == 6)
            {
                if (myInfo.Level == 11)
                    newBuildOpenType = 0;
                else if (myInfo.Level == 15)
                    newBuildOpenType = 3;
                else if (myInfo.Level == 20)
                    newBuildOpenType = 7;
                // newBuildOpen has nine entries, so the offset plus NewBuildOpenStep has to stay
                // between 0 and 8, and GuideLabelCount has to be below that entry's segment count.
                guideLabel.text = newBuildOpen[newBuildOpenType + gameStatus.NewBuildOpenStep].Split('*')[gameStatus.GuideLabelCount];
            }
        }

        /// <summary>
        /// Styles the four reward boxes against the current NewbieGuideStep. The box whose
        /// rewardType equals the step gets its name and an enabled count label, earlier boxes get
        /// their name with okImg hidden, and later boxes are greyed to RGB 150 with okImg hidden.
        /// Example: at step 15, box 0 (type 4) is earlier, box 1 (type 15) is current, and boxes 2
        /// and 3 are later.
        /// </summary>
        private void showReward()
        {
            for (int i = 0; i < rewardg.Length; i++)
            {
                // Boxes are looked up by the names rewardBox_0 to rewardBox_3 and cached in
                // rewardg.
                rewardg[i] = npcview.getSprite("rewardBox_" + i);
                if (gameStatus.NewbieGuideStep == rewardType[i])
                {
                    UILabel[] uilabels = rewardg[i].GetComponentsInChildren<UILabel>();
                    foreach (UILabel uilabel in uilabels)
                    {
                        if (uilabel.name.Equals("nameLabel"))
                        {
                            // In English builds the name label is narrowed to 105 and allowed to
                            // grow in height, so long names wrap; the same adjustment repeats in
                            // each branch.
                            if (Configration.isEngVerBuilding)
                            {
                                uilabel.width = 105;
                                NGUIFix26To35.SetUILabelOverflow(uilabel, "ResizeHeight");
                            }
                            // rewardID[i] indexes the equipment name table directly.
                            uilabel.text = Configration.allequipmentName[rewardID[i]];
                        }
                        else if (uilabel.name.Equals("countLabel"))
                        {
                            uilabel.enabled = true;
                        }
                    }
                }
                else if (gameStatus.NewbieGuideStep > rewardType[i])
                {
                    UISprite[] uisprites = rewardg[i].GetComponentsInChildren<UISprite>();
                    foreach (UISprite uisprite in uisprites)
                    {
                        if (uisprite.name.Equals("okImg"))
                        {
                            uisprite.enabled = false;
                        }
                    }
                    UILabel[] uilabels = rewardg[i].GetComponentsInChildren<UILabel>();
                    foreach (UILabel uilabel in uilabels)
                    {
                        if (uilabel.name.Equals("nameLabel"))
                        {
                            if (Configration.isEngVerBuilding)
                            {
                                uilabel.width = 105;
                                NGUIFix26To35.SetUILabelOverflow(uilabel, "ResizeHeight");
                            }
                            Debug.Log("--->>>>:" + rewardID[i]);
                            uilabel.text = Configration.allequipmentName[rewardID[i]];
                        }
                    }
                }
                else
                {
                    UISprite[] uisprites = rewardg[i].GetComponentsInChildren<UISprite>();
                    foreach (UISprite uisprite in uisprites)
                    {
                        if (uisprite.name.Equals("equipimg"))
                            uisprite.color = new Color32(150, 150, 150, 255);
                        else if (uisprite.name.Equals("okImg"))
                            uisprite.enabled = false;
                    }
                    UILabel[] uilabels = rewardg[i].GetComponentsInChildren<UILabel>();
                    foreach (UILabel uilabel in uilabels)
                    {
                        if (uilabel.name.Equals("nameLabel"))
                        {
                            if (Configration.isEngVerBuilding)
                            {
                                uilabel.width = 105;
                                NGUIFix26To35.SetUILabelOverflow(uilabel, "ResizeHeight");
                            }
                            Debug.Log(rewardID[i]);
                            uilabel.text = Configration.allequipmentName[rewardID[i]];
                        }
                        // Every label in a later box is greyed, not only the name label.
                        uilabel.color = new Color32(150, 150, 150, 255);
                    }
                }
            }
        }


        /// <summary>
        /// Blink loop on a 0.25 second tick. Ticks at counts 0 to 3 only count up, count 4 shows
        /// the eye and moves to 5, and count 5 hides it and resets to 0. The eye is therefore
        /// visible for one tick in six, 0.25 of every 1.5 seconds. The loop has no exit, so it runs
        /// until Unity stops the coroutine on npcview, for example when that GameObject is
        /// destroyed or deactivated.
        /// </summary>
        System.Collections.IEnumerator eyeUpdate()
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
                    eyeCount++;
                else if (eyeCount == 5)
                {
                    eyeCount = 0;
                    eyeanim.gameObject.SetActive(false);
                }
                yield return new WaitForSeconds(0.25f);
            }
        }

        /// <summary>
        /// Each show or hide moves one portrait and the NPC sprite in opposite directions, and
        /// OnObjectTweenOver completes the swap when the tween ends.
        /// </summary>
        public override void HandleNotification(PureMVC.Interfaces.INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {
                case SHOW_NPCMEDIATOR:
                    // The bars slide to y 190 and y -190; only the upper bar's tween end is
                    // handled, matched by its name npcrectup.
                    addTween(TweenType.Position, upRectUI.gameObject, UITweener.Method.EaseInOut, 0.3f, new Vector3(0f, 190, 0));
                    startTween(true);
                    addTween(TweenType.Position, downRectUI.gameObject, UITweener.Method.EaseInOut, 0.3f, new Vector3(0f, -190, 0));
                    startTween(true);
                    break;
                // The player portrait slides to (-280, -240) and the NPC sprite is hidden at once;
                // the playerbg tween end then re-enables goToNext.
                case SHOW_PLAYERMEDIATOR:
                    playerUI.enabled = true;
                    addTween(TweenType.Position, playerUI.gameObject, UITweener.Method.EaseInOut, 0.3f, new Vector3(-280f, -240, 0));
                    startTween(true);
                    npcSpriteg.SetActive(false);
                    break;

                case SHOW_GODMEDIATOR:
                    godUI.enabled = true;
                    // smithJob ends up as the job of whichever soldier the collection yields last;
                    // with no soldiers it keeps its previous value, which is 0 on a fresh
                    // instance.
                    foreach (var item in myInfo.Soldiers)
                    {
                        SoldierData soldier = myInfo.Soldiers[item.Key];
                        smithJob = soldier.job;
                    }
                    // Jobs 0 to 3 each select the sprite god_ followed by the job; any other job
                    // leaves the sprite name unchanged.
                    if (smithJob == 0)
                    {
                        godUI.spriteName = "god_" + smithJob;
                        godUI.MakePixelPerfect();
                    }
                    else if (smithJob == 1)
                    {
                        godUI.spriteName = "god_" + smithJob;
                        godUI.MakePixelPerfect();
                    }
                    if (smithJob == 2)
                    {
                        godUI.spriteName = "god_" + smithJob;
                        godUI.MakePixelPerfect();
                    }
                    if (smithJob == 3)
                    {
                        godUI.spriteName = "god_" + smithJob;
                        godUI.MakePixelPerfect();
                    }
                    addTween(TweenType.Position, godUI.gameObject, UITweener.Method.EaseInOut, 0.3f, new Vector3(-280f, -240, 0));
                    startTween(true);
                    npcSpriteg.SetActive(false);
                    break;

                // The NPC sprite is reactivated and tweened back to the origin, while the god
                // portrait is hidden and snapped to the parked position (-590, -240); the
                // npcSprite tween end re-enables goToNext.
                case HIDE_GODMEDIATOR:
                    npcSpriteg.SetActive(true);
                    addTween(TweenType.Position, npcSpriteg, UITweener.Method.EaseInOut, 0.3f, new Vector3(0f, 0, 0));
                    startTween(true);
                    godUI.enabled = false;
                    godUI.transform.localPosition = new Vector3(-590f, -240, 0);
                    break;

                // Does the same return as HIDE_GODMEDIATOR, applied to the player portrait.
                case HIDE_PLAYERMEDIATOR:
                    npcSpriteg.SetActive(true);
                    addTween(TweenType.Position, npcSpriteg, UITweener.Method.EaseInOut, 0.3f, new Vector3(0f, 0, 0));
                    startTween(true);
                    playerUI.enabled = false;
                    playerUI.transform.localPosition = new Vector3(-590f, -240, 0);
                    break;
            }
        }

        /// <summary>
        /// Dispatches by the finished object's name. Each portrait or NPC tween end re-enables the
        /// goToNext collider that OnClick disabled, so a click has to wait for the motion to
        /// finish, and then parks the other figures.
        /// </summary>
        public override void OnObjectTweenOver(GameObject obj)
        {
            base.OnObjectTweenOver(obj);
            switch (obj.name)
            {
                // When the upper bar arrives, the text is revealed and goToNext is created 190
                // units below the pane with an 800 by 110 collider and a widget for that collider.
                case "npcrectup":
                    guideLabel.gameObject.SetActive(true);
                    goToNextg = npcview.AddSprite(npcGuideg, "goToNext", Vector3.down * 190, Vector3.one);
                    npcview.AddBoxCollider(goToNextg, new Vector3(0, 0, -1), new Vector3(800, 110, 1));
                    NGUIFix26To35.AddWidgetForBoxCollider(goToNextg);
                    // These steps match the rewardType values, so the pane appears exactly on the
                    // steps that have a current reward box.
                    if (gameStatus.NewbieGuideStep == 4 || gameStatus.NewbieGuideStep == 15 || gameStatus.NewbieGuideStep == 16|| gameStatus.NewbieGuideStep == 23)
                    {
                        npcRewardg.SetActive(true);
                    }
                    // Type 5 opens with the player portrait at the speaking spot and the NPC
                    // sprite parked.
                    if (gameStatus.NpcType == 5)
                    {
                        playerUI.transform.localPosition = new Vector3(-280f, -240, 0);
                        npcSpriteg.transform.localPosition = new Vector3(-590f, 0, 0);
                    }
                    // The eye blink starts here and runs on the view's MonoBehaviour.
                    npcview.StartCoroutine(eyeUpdate());
                    break;
                // The playerbg and godbg tween ends re-enable goToNext and park the NPC sprite at
                // x -590.
                case "playerbg":
                    goToNextg.GetComponent<BoxCollider>().enabled = true;
                    npcSpriteg.gameObject.transform.localPosition = new Vector3(-590f, 0, 0);
                    break;
                case "godbg":
                    goToNextg.GetComponent<BoxCollider>().enabled = true;
                    npcSpriteg.gameObject.transform.localPosition = new Vector3(-590f, 0, 0);
                    break;
                // When the NPC sprite is back, both portraits are parked so the next show starts
                // from the same place.
                case "npcSprite":
                    goToNextg.GetComponent<BoxCollider>().enabled = true;
                    playerUI.gameObject.transform.localPosition = new Vector3(-590f, -240, 0);
                    godUI.gameObject.transform.localPosition = new Vector3(-590f, -240, 0);
                    break;
            }
        }

        /// <summary>
        /// Handles only goToNext. Each click first increments the shared GuideLabelCount, then the
        /// branch for NpcType shows that segment of its '*'-separated source. Once the count
        /// reaches the segment count, it resets the count to 0, removes this mediator and sends a
        /// follow-up. Example: a source a*b*c has three segments, so counts 1 and 2 show b and c
        /// and count 3 ends the dialogue. NpcType values with no branch only advance the count.
        /// </summary>
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            switch (sender.name)
            {
                case "goToNext":
                    gameStatus.GuideLabelCount++;
                    if (gameStatus.NpcType == 1)
                    {
                        if (gameStatus.GuideLabelCount < language[gameStatus.NewbieGuideStep].Split('*').Length)
                        {
                            guideLabel.text = language[gameStatus.NewbieGuideStep].Split('*')[gameStatus.GuideLabelCount];
                        }
                        else
                        {
                            gameStatus.GuideLabelCount = 0;
                            // Removal comes before the notification, so handlers of
                            // NOTIFICATION_GUIDE_CHANGED no longer find this mediator registered.
                            Facade.RemoveMediator(MEDIATOR_NAME);
                            SendNotification("NOTIFICATION_GUIDE_CHANGED");
                        }
                    }
                    else if (gameStatus.NpcType == 4)
                    {
                        if (gameStatus.GuideLabelCount < battlelanguage.Split('*').Length)
                        {
                            guideLabel.text = battlelanguage.Split('*')[gameStatus.GuideLabelCount];
                        }
                        else
                        {
                            gameStatus.GuideLabelCount = 0;
                            Facade.RemoveMediator(MEDIATOR_NAME);
                            SendNotification("NOTIFICATION_GUIDE_CHANGED");
                        }
                    }
                    else if (gameStatus.NpcType == 2)
                    {
                        // Type 2 uses the same paging as type 1 and then swaps portraits by count.
                        if (gameStatus.GuideLabelCount < language[gameStatus.NewbieGuideStep].Split('*').Length)
                        {
                            guideLabel.text = language[gameStatus.NewbieGuideStep].Split('*')[gameStatus.GuideLabelCount];
                        }
                        else
                        {
                            gameStatus.GuideLabelCount = 0;
                            Facade.RemoveMediator(MEDIATOR_NAME);
                            SendNotification("NOTIFICATION_GUIDE_CHANGED");
                        }
                       
                        // The player portrait comes in on segment 1 and goes back on segment 2,
                        // with goToNext disabled until that tween ends; after the ending branch
                        // the count is 0, so neither case fires.
                        if (gameStatus.GuideLabelCount == 1)
                        {
                            goToNextg.GetComponent<BoxCollider>().enabled = false;
                            SendNotification(SHOW_PLAYERMEDIATOR);
                        }
                        else if (gameStatus.GuideLabelCount == 2)
                        {
                            goToNextg.GetComponent<BoxCollider>().enabled = false;
                            SendNotification(HIDE_PLAYERMEDIATOR);
                        }

                    }
                    else if (gameStatus.NpcType == 3)
                    {
                        // Type 3 shows the player on segments 1 and 3 and hides it on 2 and 4, and
                        // it ends with NOTIFICATION_STORY_CHANGED instead of the guide
                        // notification.
                        if (gameStatus.GuideLabelCount < gameStatus.StoryString.Split('*').Length)
                        {
                            guideLabel.text = gameStatus.StoryString.Split('*')[gameStatus.GuideLabelCount];
                        }
                        else
                        {
                            gameStatus.GuideLabelCount = 0;
                            Facade.RemoveMediator(MEDIATOR_NAME);
                            SendNotification("NOTIFICATION_STORY_CHANGED");
                        }
                        if (gameStatus.GuideLabelCount == 1 || gameStatus.GuideLabelCount == 3)
                        {
                            Debug.Log("gameStatus.GuideLabelCount =" + gameStatus.GuideLabelCount);
                            goToNextg.GetComponent<BoxCollider>().enabled = false;
                            SendNotification(SHOW_PLAYERMEDIATOR);
                        }
                        else if (gameStatus.GuideLabelCount == 2 || gameStatus.GuideLabelCount == 4)
                        {
                            Debug.Log("gameStatus.GuideLabelCount =" + gameStatus.GuideLabelCount);
                            goToNextg.GetComponent<BoxCollider>().enabled = false;
                            SendNotification(HIDE_PLAYERMEDIATOR);
                        }
                    }
                    else if (gameStatus.NpcType == 5)
                    {
                        // Type 5 alternates in the opposite order, hiding the player on 1 and 3
                        // and showing it on 2 and 4, because the tween-end handler opens this type
                        // with the player already in place.
                        if (gameStatus.GuideLabelCount < gameStatus.StoryString.Split('*').Length)
                        {
                            guideLabel.text = gameStatus.StoryString.Split('*')[gameStatus.GuideLabelCount];
                        }
                        else
                        {
                            gameStatus.GuideLabelCount = 0;
                            Facade.RemoveMediator(MEDIATOR_NAME);
                            SendNotification("NOTIFICATION_STORY_CHANGED");
                        }
                        if (gameStatus.GuideLabelCount==1 || gameStatus.GuideLabelCount == 3)
                        {
                            Debug.Log("gameStatus.GuideLabelCount =" + gameStatus.GuideLabelCount);
                            goToNextg.GetComponent<BoxCollider>().enabled = false;
                            SendNotification(HIDE_PLAYERMEDIATOR);
                        }
                        else if (gameStatus.GuideLabelCount == 2 || gameStatus.GuideLabelCount == 4)
                        {
                            Debug.Log("gameStatus.GuideLabelCount =" + gameStatus.GuideLabelCount);
                            goToNextg.GetComponent<BoxCollider>().enabled = false;
                            SendNotification(SHOW_PLAYERMEDIATOR);
                        }
                    }
                    else if (gameStatus.NpcType == 6)
                    {
                        // Type 6 reads the same newBuildOpen entry chosen at setup, so
                        // newBuildOpenType and NewBuildOpenStep must not change mid-dialogue.
                        if (gameStatus.GuideLabelCount < newBuildOpen[newBuildOpenType + gameStatus.NewBuildOpenStep].Split('*').Length)
                        {
                            guideLabel.text = newBuildOpen[newBuildOpenType + gameStatus.NewBuildOpenStep].Split('*')[gameStatus.GuideLabelCount];
                        }
                        else
                        {
                            Debug.LogWarning("结束");
                            gameStatus.GuideLabelCount = 0;
                            Facade.RemoveMediator(MEDIATOR_NAME);
                            // When NewBuildOpen is set, the step and the flag are cleared and
                            // NpcType becomes 7, a value no OnClick branch handles. Otherwise the
                            // follow-up depends on which mediators are registered and on the level
                            // 15 arena flag.
                            if (gameStatus.NewBuildOpen)
                            {
                                gameStatus.NewBuildOpenStep = 0;
                                gameStatus.NewBuildOpen = false;
                                gameStatus.NpcType = 7;
                                if (Facade.HasMediator("MEDIATOR_GameHallMediator"))
                                {
                                    SendNotification("HIDE_HANDSMOOTHMOVE");
                                }
                            }
                            else if (Facade.HasMediator("MEDIATOR_GameHallMediator"))
                            {
                                // With the hall mediator present, building and hand hints are
                                // shown and any task mediators are removed before the guide moves
                                // on.
                                SendNotification("SHOW_BUILD");
                                SendNotification("SHOW_HANDSMOOTHMOVE");
                                if (Facade.HasMediator("MEDIATOR_TaskMediator"))
                                {
                                    Facade.RemoveMediator("MEDIATOR_TaskMediator");
                                }
                                if (Facade.HasMediator("MEDIATOR_NewbieTaskMediator"))
                                {
                                    Facade.RemoveMediator("MEDIATOR_NewbieTaskMediator");
                                }
                                SendNotification("NOTIFICATION_GUIDE_CHANGED");
                            }
                            else if (myInfo.Level == 15 && gameStatus.Firstarenafight)
                            {
                                SendNotification("NOTIFICATION_GUIDE_CHANGED");
                            }
                            else
                            {
                                // Outside the hall and the level 15 arena case, the screen changes
                                // to GameHallMediator.
                                SendNotification("CMD_ChangeScreenCommand", typeof(GameHallMediator));
                            }
                        }
                    }
                    else if (gameStatus.NpcType == 10)
                    {
                        // Type 10 pages language like type 1 but swaps the god portrait, hiding it
                        // on segments 1 and 3 and showing it on 2 and 4.
                        if (gameStatus.GuideLabelCount < language[gameStatus.NewbieGuideStep].Split('*').Length)
                        {
                            guideLabel.text = language[gameStatus.NewbieGuideStep].Split('*')[gameStatus.GuideLabelCount];
                        }
                        else
                        {
                            gameStatus.GuideLabelCount = 0;
                            // NpcType is set to 1 before removal and the notification, so later
                            // handlers read type 1.
                            gameStatus.NpcType = 1;
                            Facade.RemoveMediator(MEDIATOR_NAME);
                            SendNotification("NOTIFICATION_GUIDE_CHANGED");
                        }
                        if (gameStatus.GuideLabelCount == 2 || gameStatus.GuideLabelCount == 4)
                        {
                            Debug.Log("gameStatus.GuideLabelCount =" + gameStatus.GuideLabelCount);
                            goToNextg.GetComponent<BoxCollider>().enabled = false;
                            SendNotification(SHOW_GODMEDIATOR);
                        }
                        else if (gameStatus.GuideLabelCount == 1|| gameStatus.GuideLabelCount == 3)
                        {
                            Debug.Log("gameStatus.GuideLabelCount =" + gameStatus.GuideLabelCount);
                            goToNextg.GetComponent<BoxCollider>().enabled = false;
                            SendNotification(HIDE_GODMEDIATOR);
                        }
                    }
                    break;
            }
        }
    }
}
