/*
 * Runs a radial navigation menu. A central target item grows in, then up to six category items fan
 * out around it. Choosing a category moves it to the centre and fans out its own sub-items, which
 * open other screens and remove this mediator. Category, close and mask clicks only set flags and
 * start tweens. The follow-up work (revealing, hiding, collapsing, returning or exiting) happens
 * when a tween finishes, and reads the same boolean fields to decide what that finished tween
 * means. The player's level, read from the shared MyInfoVo, gates which categories appear (10, 12,
 * 15) and which fight sub-screens open (15, 20).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.IO;
namespace Assets.valdaren.Spartacus.View
{
    class NewTargetMediator : ValdarenMediator
    {

        //变量绑定
        public new const string MEDIATOR_NAME = "Mediator_NewTargetMediator";
        /// <summary>
        /// Shared game status object. Before opening the soldier menu this code writes the soldier
        /// id and menu type into it, and before opening the tips dialog it writes the tip type and
        /// text.
        /// </summary>
        GameStatusVO gameStatus;
        /// <summary>
        /// Player data. Level gates the menu items, and Soldiers is scanned for the lowest fighting
        /// soldier id.
        /// </summary>
        MyInfoVo myInfo;
        /// <summary>
        /// Top-level items: the centre target plus six categories placed in a ring around it.
        /// </summary>
        GameObject toTarget, toSoldier, toEquipment, toFight, toFirend, toHelp, toTask;
        /// <summary>
        /// Soldier sub-items, shown in the ring slots once the soldier category has been moved to
        /// the centre.
        /// </summary>
        GameObject toSolider_church, toSolider_train, toSolider_soldiermenu, toSolider_breakthrough, toSolider_constell, toSolider_skill;
        /// <summary>
        /// Sub-items of the equipment, friend and fight categories (this line and the next two).
        /// Each group fans out from the centre when its category is chosen, and collapses back into
        /// it when the menu returns to the top level.
        /// </summary>
        GameObject toEquipment_compose, toEquipment_smith;
        GameObject toFirend_firend, toFirend_fightroom;
        GameObject toFight_worldmap, toFight_babel, toFight_explore;
        NewTargetView newtargetView;
        UIImageButton closeButton, equipButton, handbookButton;
        /// <summary>
        /// isCloseButton is true while the top-level ring is shown or being revealed, and false
        /// once a category is opened or a close has started. isnext is true after a category click
        /// and false after a close or mask click, telling the tween handler whether items are
        /// leaving for a submenu or coming back. isexit chooses between removing the mediator
        /// (true) and returning to the top level (false) when the target finishes a close tween.
        /// The per-category flags mark which submenu is open, and isclick gates close and mask
        /// clicks.
        /// </summary>
        bool isCloseButton = true, isSoldier, isEquipment, isFirend, isFight, isHelp, isTask, isexit = true, isnext = true, isclick = true; 
        DataInputStream dis = new DataInputStream();
        /// <summary>
        /// Lowest sid found among fighting soldiers. The scans treat 0 as "nothing chosen yet", so
        /// the first fighting soldier always replaces it.
        /// </summary>
        int selectedsid = 0;
        /// <summary>
        /// Creates the view component on a fresh GameObject and hands it, with the mediator name,
        /// to the base mediator.
        /// </summary>
        public NewTargetMediator()
            : base(MEDIATOR_NAME, new GameObject().AddComponent<NewTargetView>(), false)
        {

        }
        /// <summary>
        /// Subscribes to the guide-change notification only.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<string> list = new List<string>();
            list.Add("NOTIFICATION_GUIDE_CHANGED");
            return list;
        }

        public override void OnRegister()
        {
            //变量绑定
            base.OnRegister();
            // The as casts yield null when the proxy data has another type. The click and tween
            // handlers read both objects directly, so both proxies must be registered with the
            // expected data before this mediator.
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;

            // The loading indicator stays up from registration until OnInitializeViewCompleted has
            // bound the view's parts and sends the matching hide notification.
            SendNotification("MEDIATOR_NAME_SHOW_LOADING");
        }

        /// <summary>
        /// Runs once the view is set up: it binds the buttons and sprites, then starts the opening
        /// animation. Only the target is switched on here; the other items are switched on later,
        /// when tweens complete.
        /// </summary>
        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            // ViewComponent is the NewTargetView created in the constructor.
            newtargetView = ViewComponent as NewTargetView;
            // Parts are looked up by GameObject name. The same names are the case labels in
            // OnClick and OnObjectTweenOver, so renaming an object in the view breaks the lookup
            // and both switches.
            closeButton = newtargetView.getImageButton("closeButton");
            toTarget = newtargetView.getSprite("toTarget");
            toTarget.SetActive(true);
            equipButton = newtargetView.getImageButton("equipButton");
            handbookButton = newtargetView.getImageButton("handbookButton");

            //初始化
            addPositionAndScaleTween(toTarget, UITweener.Method.EaseInOut, 0.8f, Vector3.zero, Vector3.one);
            // A tween is queued with an add...Tween call and launched with startTween(true). When
            // it ends, OnObjectTweenOver switches on the finished object's name to take the next
            // step. Here the target scales and moves from zero to full size over 0.8 s, and its
            // completion fans out the category ring.
            startTween(true);
            toSoldier = newtargetView.getSprite("toSoldier");
            toEquipment = newtargetView.getSprite("toEquipment");
            toFight = newtargetView.getSprite("toFight");
            toFirend = newtargetView.getSprite("toFirend");
            toHelp = newtargetView.getSprite("toHelp");
            toTask = newtargetView.getSprite("toTask");

            toSolider_church = newtargetView.getSprite("toSolider_church");
            toSolider_train = newtargetView.getSprite("toSolider_train");
            toSolider_soldiermenu = newtargetView.getSprite("toSolider_soldiermenu");
            toSolider_breakthrough = newtargetView.getSprite("toSolider_breakthrough");
            toSolider_constell = newtargetView.getSprite("toSolider_constell");
            toSolider_skill = newtargetView.getSprite("toSolider_skill");

            toEquipment_compose = newtargetView.getSprite("toEquipment_compose");
            toEquipment_smith = newtargetView.getSprite("toEquipment_smith");

            toFirend_firend = newtargetView.getSprite("toFirend_firend");
            toFirend_fightroom = newtargetView.getSprite("toFirend_fightroom");

            toFight_worldmap = newtargetView.getSprite("toFight_worldmap");
            toFight_babel = newtargetView.getSprite("toFight_babel");
            toFight_explore = newtargetView.getSprite("toFight_explore");

            //关闭界面
            SendNotification("MEDIATOR_NAME_HIDE_LOADING");
        }

        /// <summary>
        /// The only subscribed notification reaches an empty case, so the base handler does all the
        /// work.
        /// </summary>
        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {
                case "NOTIFICATION_GUIDE_CHANGED":
                    break;
            }
        }

        /// <summary>
        /// Second half of each animation step. The finished object's name, together with the flag
        /// fields, decides whether to reveal sub-items, hide items that slid away, collapse a
        /// submenu, restore the top level or remove the mediator. Completion order matters, which
        /// is why durations differ, for example 0.9 s for the target against 0.8 s for the other
        /// items on exit.
        /// </summary>
        public override void OnObjectTweenOver(GameObject obj)
        {
            base.OnObjectTweenOver(obj);
            switch (obj.name)
            {
                case "toTarget":
                    // Entrance step: the target has just grown in, so the categories are switched
                    // on and moved to their ring slots while fading to opaque white. Slots are
                    // soldier (-80,100), equipment (80,100), friend (-150,0), fight (150,0), help
                    // (80,-100) and task (-80,-100). Example: a level-11 player sees soldier,
                    // equipment, fight and task, since help needs 12 and friend needs 15.
                    if (isCloseButton)
                    {
                        toSoldier.SetActive(true);
                        addPositionAndColorTween(toSoldier, UITweener.Method.EaseInOut, 0.6f, new Vector3(-80, 100, 0f), new Color32(255, 255, 255, 255));
                        startTween(true);
                        if (myInfo.Level >= 10)
                        {
                            toEquipment.SetActive(true);
                            addPositionAndColorTween(toEquipment, UITweener.Method.EaseInOut, 0.6f, new Vector3(80, 100, 0f), new Color32(255, 255, 255, 255));
                            startTween(true);
                        }
                        if (myInfo.Level >= 15)
                        {
                            toFirend.SetActive(true);
                            addPositionAndColorTween(toFirend, UITweener.Method.EaseInOut, 0.6f, new Vector3(-150, 0, 0f), new Color32(255, 255, 255, 255));
                            startTween(true);
                        }
                        toFight.SetActive(true);
                        addPositionAndColorTween(toFight, UITweener.Method.EaseInOut, 0.6f, new Vector3(150, 0, 0f), new Color32(255, 255, 255, 255));
                        startTween(true);
                        if (myInfo.Level >= 12)
                        {
                            toHelp.SetActive(true);
                            addPositionAndColorTween(toHelp, UITweener.Method.EaseInOut, 0.6f, new Vector3(80, -100, 0f), new Color32(255, 255, 255, 255));
                            startTween(true);
                        }
                        toTask.SetActive(true);
                        addPositionAndColorTween(toTask, UITweener.Method.EaseInOut, 0.6f, new Vector3(-80, -100, 0f), new Color32(255, 255, 255, 255));
                        startTween(true);
                    }
                    else
                    {
                        // When isnext is false, a close or mask click moved the target. If isexit
                        // is still true, the target slid off to (360,-200) and the mediator
                        // removes itself. If isexit is false, the target came back to the centre,
                        // so the top-level flags are restored. When isnext is true, a category was
                        // opened, and the target only needs hiding after sliding away.
                        if (!isnext)
                        {
                            if (isexit)
                            {
                                Facade.RemoveMediator(MEDIATOR_NAME);
                            }
                            else
                            {
                                isexit = true;
                                isCloseButton = true;
                            }
                        }
                        else
                        {
                            // Hidden so the centre is left to the opened category.
                            toTarget.SetActive(false);
                        }
                    }
                    break;
                case "toSoldier":
                    // The soldier item has reached the centre after its click, so its six
                    // sub-items are switched on and fanned out into the ring slots the categories
                    // used. The centre move takes 0.6 s, against 0.8 s for the items sliding out.
                    if (isSoldier)
                    {
                        toSolider_skill.SetActive(true);
                        toSolider_constell.SetActive(true);
                        toSolider_breakthrough.SetActive(true);
                        toSolider_soldiermenu.SetActive(true);
                        toSolider_train.SetActive(true);
                        toSolider_church.SetActive(true);

                        Debug.LogWarning("觉醒");

                        addPositionAndColorTween(toSolider_skill, UITweener.Method.EaseInOut, 0.6f, new Vector3(-80, 100, 0f), new Color32(255, 255, 255, 255));
                        startTween(true);
                        addPositionAndColorTween(toSolider_constell, UITweener.Method.EaseInOut, 0.6f, new Vector3(80, 100, 0f), new Color32(255, 255, 255, 255));
                        startTween(true);
                        addPositionAndColorTween(toSolider_breakthrough, UITweener.Method.EaseInOut, 0.6f, new Vector3(-150, 0, 0f), new Color32(255, 255, 255, 255));
                        startTween(true);
                        addPositionAndColorTween(toSolider_soldiermenu, UITweener.Method.EaseInOut, 0.6f, new Vector3(150, 0, 0f), new Color32(255, 255, 255, 255));
                        startTween(true);
                        addPositionAndColorTween(toSolider_train, UITweener.Method.EaseInOut, 0.6f, new Vector3(80, -100, 0f), new Color32(255, 255, 255, 255));
                        startTween(true);
                        addPositionAndColorTween(toSolider_church, UITweener.Method.EaseInOut, 0.6f, new Vector3(-80, -100, 0f), new Color32(255, 255, 255, 255));
                        startTween(true);
                    }
                    else
                    {
                        // A category that slid aside for another category's submenu is hidden on
                        // arrival. After a close or mask click isnext is false, so items sliding
                        // off for an exit, or returning to their slots, stay active.
                        if (isnext && !isCloseButton)
                        {
                            toSoldier.SetActive(false);
                        }
                    }
                    break;
                // Equipment follows the soldier pattern, with two sub-items in the upper slots.
                case "toEquipment":
                    if (isEquipment)
                    {
                        toEquipment_compose.SetActive(true);
                        toEquipment_smith.SetActive(true);

                        addPositionAndColorTween(toEquipment_compose, UITweener.Method.EaseInOut, 0.6f, new Vector3(-80, 100, 0f), new Color32(255, 255, 255, 255));
                        startTween(true);

                        addPositionAndColorTween(toEquipment_smith, UITweener.Method.EaseInOut, 0.6f, new Vector3(80, 100, 0f), new Color32(255, 255, 255, 255));
                        startTween(true);
                    }
                    else
                    {
                        if (isnext && !isCloseButton)
                        {
                            toEquipment.SetActive(false);
                        }
                    }
                    break;
                // Fight follows the same pattern, with three sub-items in the two upper slots and
                // the left slot.
                case "toFight":
                    if (isFight)
                    {
                        toFight_worldmap.SetActive(true);
                        toFight_babel.SetActive(true);
                        toFight_explore.SetActive(true);

                        addPositionAndColorTween(toFight_worldmap, UITweener.Method.EaseInOut, 0.6f, new Vector3(-80, 100, 0f), new Color32(255, 255, 255, 255));
                        startTween(true);

                        addPositionAndColorTween(toFight_babel, UITweener.Method.EaseInOut, 0.6f, new Vector3(80, 100, 0f), new Color32(255, 255, 255, 255));
                        startTween(true);

                        addPositionAndColorTween(toFight_explore, UITweener.Method.EaseInOut, 0.6f, new Vector3(-150, 0, 0f), new Color32(255, 255, 255, 255));
                        startTween(true);
                    }
                    else
                    {
                        if (isnext && !isCloseButton)
                        {
                            toFight.SetActive(false);
                        }
                    }
                    break;
                // Friend follows the same pattern, with two sub-items in the upper slots.
                case "toFirend":
                    if (isFirend)
                    {
                        toFirend_firend.SetActive(true);
                        toFirend_fightroom.SetActive(true);

                        addPositionAndColorTween(toFirend_firend, UITweener.Method.EaseInOut, 0.6f, new Vector3(-80, 100, 0f), new Color32(255, 255, 255, 255));
                        startTween(true);

                        addPositionAndColorTween(toFirend_fightroom, UITweener.Method.EaseInOut, 0.6f, new Vector3(80, 100, 0f), new Color32(255, 255, 255, 255));
                        startTween(true);
                    }
                    else
                    {
                        if (isnext && !isCloseButton)
                        {
                            toFirend.SetActive(false);
                        }
                    }
                    break;
                // Help has no sub-items here. Its reveal branch is empty, so only the hide path
                // acts.
                case "toHelp":
                    if (isHelp)
                    {
                    }
                    else
                    {
                        if (isnext && !isCloseButton)
                        {
                            toHelp.SetActive(false);
                        }
                    }
                    break;
                case "toTask":
                    if (isTask)
                    {
                    }
                    else
                    {
                        if (isnext && !isCloseButton)
                        {
                            toTask.SetActive(false);
                        }
                    }
                    // Task is the last ring item tweened in at entrance. When its tween finishes
                    // at the top level, the close, handbook and equip buttons are shown, once the
                    // ring is in place.
                    if (isCloseButton)
                    {
                        closeButton.gameObject.SetActive(true);
                        handbookButton.gameObject.SetActive(true);
                        equipButton.gameObject.SetActive(true);
                    }
                    break;
                case "toSolider_train":
                case "toSolider_skill":
                case "toSolider_constell":
                case "toSolider_breakthrough":
                case "toSolider_soldiermenu":
                case "toSolider_church":
                    // Collapse step. A close or mask click inside the soldier submenu tweens each
                    // sub-item into the centre, and each arrival lands here. The first arrival
                    // clears isSoldier, so the other five skip this block. It hides all six and
                    // moves toSoldier back to (-80,100) over 0.4 s, so 0.6 s plus 0.4 s matches
                    // the 1 s return of the other items.
                    if (isnext == false && isSoldier == true)
                    {
                        isSoldier = false;
                        toSolider_skill.SetActive(false);
                        toSolider_constell.SetActive(false);
                        toSolider_breakthrough.SetActive(false);
                        toSolider_soldiermenu.SetActive(false);
                        toSolider_train.SetActive(false);
                        toSolider_church.SetActive(false);
                        addPositionTween(toSoldier, UITweener.Method.EaseInOut, 0.4f, new Vector3(-80, 100, 0f));
                        startTween(true);
                    }
                    break;
                // Same collapse for the two equipment sub-items, returning the category to
                // (80,100).
                case "toEquipment_compose":
                case "toEquipment_smith":
                    if (isnext == false && isEquipment == true)
                    {
                        isEquipment = false;
                        toEquipment_compose.SetActive(false);
                        toEquipment_smith.SetActive(false);
                        addPositionTween(toEquipment, UITweener.Method.EaseInOut, 0.4f, new Vector3(80, 100, 0f));
                        startTween(true);
                    }
                    break;
                // Same collapse for the three fight sub-items, returning toFight to (150,0).
                case "toFight_worldmap":
                case "toFight_babel":
                case "toFight_explore":
                    if (isnext == false && isFight == true)
                    {
                        isFight = false;
                        toFight_worldmap.SetActive(false);
                        toFight_babel.SetActive(false);
                        toFight_explore.SetActive(false);
                        addPositionTween(toFight, UITweener.Method.EaseInOut, 0.4f, new Vector3(150, 0, 0f));
                        startTween(true);
                    }
                    break;
                // Same collapse for the two friend sub-items, returning toFirend to (-150,0).
                case "toFirend_firend":
                case "toFirend_fightroom":
                    if (isnext == false && isFirend == true)
                    {
                        isFirend = false;
                        toFirend_firend.SetActive(false);
                        toFirend_fightroom.SetActive(false);
                        addPositionTween(toFirend, UITweener.Method.EaseInOut, 0.4f, new Vector3(-150, 0, 0f));
                        startTween(true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Routes clicks by object name. Category, close and mask clicks set flags and start
        /// tweens. Sub-item clicks send CMD_PopupMenuCommand with the mediator type of the screen
        /// to open, and then remove this mediator.
        /// </summary>
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            switch (sender.name)
            {
                case "closeButton":
                    // Guarded by isclick, which starts true.
                    if (isclick)
                    {
                        // Marks the following tweens as a way back or out. Items moved by them are
                        // not hidden on arrival, and the target's arrival means exit or return
                        // rather than a submenu opening.
                        isnext = false;
                        // At the top level, close slides every unlocked item to (360,-200). The
                        // target takes 0.9 s and the rest 0.8 s, so the target's completion, which
                        // removes the mediator while isexit is true, comes after the others have
                        // moved. Locked categories are skipped by the same level checks used at
                        // entrance.
                        if (isCloseButton)
                        {
                            isCloseButton = false;
                            addPositionTween(toTarget, UITweener.Method.EaseInOut, 0.9f, new Vector3(360, -200, 0f));
                            startTween(true);
                            addPositionTween(toTask, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                            startTween(true);
                            if (myInfo.Level >= 12)
                            {
                                addPositionTween(toHelp, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                                startTween(true);
                            }
                            addPositionTween(toFight, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                            startTween(true);
                            if (myInfo.Level >= 15)
                            {
                                addPositionTween(toFirend, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                                startTween(true);
                            }
                            if (myInfo.Level >= 10)
                            {
                                addPositionTween(toEquipment, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                                startTween(true);
                            }
                            addPositionTween(toSoldier, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                            startTween(true);
                        }
                        else
                        {
                            // Inside a submenu, close returns to the top level instead. Setting
                            // isexit to false makes the target's arrival restore the top-level
                            // flags rather than remove the mediator. Every item the level allows
                            // is switched back on, because opening the submenu hid the ones that
                            // slid away.
                            isexit = false;
                            toTarget.SetActive(true);
                            toTask.SetActive(true);
                            if (myInfo.Level >= 12)
                            {
                                toHelp.SetActive(true);
                            }
                            toFight.SetActive(true);
                            if (myInfo.Level >= 15)
                            {
                                toFirend.SetActive(true);
                            }
                            if (myInfo.Level >= 10)
                            {
                                toEquipment.SetActive(true);
                            }
                            toSoldier.SetActive(true);

                            // Re-enables the colliders that a category click disabled, so each
                            // category can be opened again. Help and task colliders are not
                            // touched anywhere in this mediator.
                            toSoldier.GetComponent<BoxCollider>().enabled = true;
                            toFight.GetComponent<BoxCollider>().enabled = true;

                            if (myInfo.Level >= 15)
                            {
                                toFirend.GetComponent<BoxCollider>().enabled = true;
                            }
                            if (myInfo.Level >= 10)
                            {
                                toEquipment.GetComponent<BoxCollider>().enabled = true;
                            }

                            // The target and the items without submenus go straight back over 1 s:
                            // the target to the centre, task and help to their slots.
                            addPositionTween(toTarget, UITweener.Method.EaseInOut, 1f, Vector3.zero);
                            startTween(true);
                            addPositionTween(toTask, UITweener.Method.EaseInOut, 1f, new Vector3(-80, -100, 0f));
                            startTween(true);
                            if (myInfo.Level >= 12)
                            {
                                addPositionTween(toHelp, UITweener.Method.EaseInOut, 1f, new Vector3(80, -100, 0f));
                                startTween(true);
                            }

                            // An open category cannot move straight home. Its sub-items are first
                            // tweened into the centre over 0.6 s, and the collapse cases in
                            // OnObjectTweenOver then send the category back to its slot over 0.4
                            // s. A category that was not open simply tweens back to its slot over
                            // 1 s.
                            if (isFight)
                            {
                                addPositionTween(toFight_worldmap, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                                addPositionTween(toFight_babel, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                                addPositionTween(toFight_explore, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                            }
                            else
                            {
                                addPositionTween(toFight, UITweener.Method.EaseInOut, 1f, new Vector3(150, 0, 0f));
                                startTween(true);
                            }

                            // Friend and equipment move back only when the level unlocks them,
                            // since below that level they are not active.
                            if (isFirend)
                            {
                                addPositionTween(toFirend_firend, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                                addPositionTween(toFirend_fightroom, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);

                            }
                            else if(myInfo.Level >= 15)
                            {
                                addPositionTween(toFirend, UITweener.Method.EaseInOut, 1f, new Vector3(-150, 0, 0f));
                                startTween(true);
                            }

                            if (isEquipment)
                            {
                                addPositionTween(toEquipment_compose, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                                addPositionTween(toEquipment_smith, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                            }
                            else if(myInfo.Level >= 10)
                            {
                                addPositionTween(toEquipment, UITweener.Method.EaseInOut, 1f, new Vector3(80, 100, 0f));
                                startTween(true);
                            }

                            if (isSoldier)
                            {
                                addPositionTween(toSolider_skill, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                                addPositionTween(toSolider_constell, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                                addPositionTween(toSolider_breakthrough, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                                addPositionTween(toSolider_soldiermenu, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                                addPositionTween(toSolider_train, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                                addPositionTween(toSolider_church, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                            }
                            else
                            {
                                addPositionTween(toSoldier, UITweener.Method.EaseInOut, 1f, new Vector3(-80, 100, 0f));
                                startTween(true);
                            }
                        }
                    }
                    break;
                // Handbook and equip leave this menu for their own screens, removing this mediator
                // before sending the popup command.
                case "handbookButton":
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    SendNotification("CMD_PopupMenuCommand", typeof(HandBookMediator));
                    break;
                case "equipButton":
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    SendNotification("CMD_PopupMenuCommand", typeof(EquipmentListMediator));
                    break;
                // The mask runs the same steps as the close button, with the same flag changes and
                // tweens.
                case "mask":
                    if (isclick)
                    {
                        isnext = false;
                        if (isCloseButton)
                        {
                            isCloseButton = false;
                            addPositionTween(toTarget, UITweener.Method.EaseInOut, 0.9f, new Vector3(360, -200, 0f));
                            startTween(true);
                            addPositionTween(toTask, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                            startTween(true);
                            if (myInfo.Level >= 12)
                            {
                                addPositionTween(toHelp, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                                startTween(true);
                            }
                            addPositionTween(toFight, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                            startTween(true);
                            if (myInfo.Level >= 15)
                            {
                                addPositionTween(toFirend, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                                startTween(true);
                            }
                            if (myInfo.Level >= 10)
                            {
                                addPositionTween(toEquipment, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                                startTween(true);
                            }
                            addPositionTween(toSoldier, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                            startTween(true);
                        }
                        else
                        {
                            isexit = false;
                            toTarget.SetActive(true);
                            toTask.SetActive(true);
                            if (myInfo.Level >= 12)
                            {
                                toHelp.SetActive(true);
                            }
                            toFight.SetActive(true);
                            if (myInfo.Level >= 15)
                            {
                                toFirend.SetActive(true);
                            }
                            if (myInfo.Level >= 10)
                            {
                                toEquipment.SetActive(true);
                            }
                            toSoldier.SetActive(true);
                            toSoldier.GetComponent<BoxCollider>().enabled = true;
                            toFight.GetComponent<BoxCollider>().enabled = true;
                            if (myInfo.Level >= 15)
                            {
                                toFirend.GetComponent<BoxCollider>().enabled = true;
                            }
                            if (myInfo.Level >= 10)
                            {
                                toEquipment.GetComponent<BoxCollider>().enabled = true;
                            }

                            addPositionTween(toTarget, UITweener.Method.EaseInOut, 1f, Vector3.zero);
                            startTween(true);
                            addPositionTween(toTask, UITweener.Method.EaseInOut, 1f, new Vector3(-80, -100, 0f));
                            startTween(true);
                            if (myInfo.Level >= 12)
                            {
                                addPositionTween(toHelp, UITweener.Method.EaseInOut, 1f, new Vector3(80, -100, 0f));
                                startTween(true);
                            }

                            if (isFight)
                            {
                                addPositionTween(toFight_worldmap, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                                addPositionTween(toFight_babel, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                                addPositionTween(toFight_explore, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                            }
                            else
                            {
                                addPositionTween(toFight, UITweener.Method.EaseInOut, 1f, new Vector3(150, 0, 0f));
                                startTween(true);
                            }

                            if (isFirend)
                            {
                                addPositionTween(toFirend_firend, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                                addPositionTween(toFirend_fightroom, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);

                            }
                            else if(myInfo.Level >= 15)
                            {
                                addPositionTween(toFirend, UITweener.Method.EaseInOut, 1f, new Vector3(-150, 0, 0f));
                                startTween(true);
                            }

                            if (isEquipment)
                            {
                                addPositionTween(toEquipment_compose, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                                addPositionTween(toEquipment_smith, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                            }
                            else if(myInfo.Level >= 10)
                            {
                                addPositionTween(toEquipment, UITweener.Method.EaseInOut, 1f, new Vector3(80, 100, 0f));
                                startTween(true);
                            }

                            if (isSoldier)
                            {
                                addPositionTween(toSolider_skill, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                                addPositionTween(toSolider_constell, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                                addPositionTween(toSolider_breakthrough, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                                addPositionTween(toSolider_soldiermenu, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                                addPositionTween(toSolider_train, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                                addPositionTween(toSolider_church, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                                startTween(true);
                            }
                            else
                            {
                                addPositionTween(toSoldier, UITweener.Method.EaseInOut, 1f, new Vector3(-80, 100, 0f));
                                startTween(true);
                            }
                        }
                    }
                    break;
                // Opening a category switches the flags to submenu mode. isnext becomes true so
                // items that slide away are hidden on arrival, isexit becomes false, and the
                // category's own flag is set. Its collider is disabled so a second click cannot
                // restart the sequence while the submenu is open. Every other top-level item
                // slides to (360,-200) over 0.8 s.
                case "toSoldier":
                    isCloseButton = false;
                    isnext = true;
                    isexit = false;
                    isSoldier = true;
                    toSoldier.GetComponent<BoxCollider>().enabled = false;
                    addPositionTween(toTarget, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);
                    addPositionTween(toTask, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);
                    addPositionTween(toHelp, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);
                    addPositionTween(toFight, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);
                    addPositionTween(toFirend, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);
                    addPositionTween(toEquipment, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);

                    // The clicked category moves to the centre over 0.6 s. Its arrival fans out
                    // its sub-items in OnObjectTweenOver.
                    addTween(TweenType.Position, toSoldier, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                    startTween(true);
                    break;
                // Same sequence for equipment, each category using its own flag and collider.
                case "toEquipment":
                    isCloseButton = false;
                    isnext = true;
                    isexit = false;
                    isEquipment = true;
                    toEquipment.GetComponent<BoxCollider>().enabled = false;
                    addPositionTween(toTarget, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);
                    addPositionTween(toTask, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);
                    addPositionTween(toHelp, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);
                    addPositionTween(toFight, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);
                    addPositionTween(toFirend, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);
                    addPositionTween(toSoldier, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);

                    addTween(TweenType.Position, toEquipment, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                    startTween(true);
                    break;
                // Same sequence for fight.
                case "toFight":
                    isCloseButton = false;
                    isnext = true;
                    isexit = false;
                    isFight = true;
                    toFight.GetComponent<BoxCollider>().enabled = false;
                    addPositionTween(toTarget, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);
                    addPositionTween(toTask, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);
                    addPositionTween(toHelp, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);
                    addPositionTween(toSoldier, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);
                    addPositionTween(toFirend, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);
                    addPositionTween(toEquipment, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);

                    addTween(TweenType.Position, toFight, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                    startTween(true);
                    break;
                // Same sequence for friend.
                case "toFirend":
                    isCloseButton = false;
                    isnext = true;
                    isexit = false;
                    isFirend = true;
                    toFirend.GetComponent<BoxCollider>().enabled = false;
                    addPositionTween(toTarget, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);
                    addPositionTween(toTask, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);
                    addPositionTween(toHelp, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);
                    addPositionTween(toFight, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);
                    addPositionTween(toSoldier, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);
                    addPositionTween(toEquipment, UITweener.Method.EaseInOut, 0.8f, new Vector3(360, -200, 0f));
                    startTween(true);

                    addTween(TweenType.Position, toFirend, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                    startTween(true);
                    break;
                // Sub-item clicks send the popup command for their screen and then remove this
                // mediator.
                case "toSolider_train"://训练
                    SendNotification("CMD_PopupMenuCommand", typeof(TrainMediator));
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
                case "toSolider_skill"://技能
                    //寻找一个较低的sid
                    foreach (KeyValuePair<int,SoldierData> entry in myInfo.Soldiers)
                    {
                        // Finds the lowest sid among soldiers marked isFighting, skipping null
                        // entries. Example: fighting sids 7, 3 and 12 set selectedsid to 7, then
                        // 3, and it stays 3. With no fighting soldier, selectedsid keeps its
                        // current value, which is 0 unless an earlier scan set it.
                        SoldierData nextSoldierVO = myInfo.Soldiers[entry.Key];
                        if (nextSoldierVO == null)
                        {
                            continue;
                        }
                        else
                        {
                            if (nextSoldierVO.isFighting)
                            {
                                if (selectedsid == 0)
                                {
                                    selectedsid = nextSoldierVO.sid;
                                }

                                if (selectedsid > nextSoldierVO.sid)
                                {
                                    selectedsid = nextSoldierVO.sid;
                                }
                            }
                        }
                    }

                    // The chosen soldier and the menu type are written to the shared game status
                    // before the soldier menu popup command is sent. Skill uses type 1, constell
                    // uses 2 and the plain soldier menu uses 0.
                    gameStatus.soldierId = selectedsid;
                    gameStatus.SoldiermenuType = 1;
                    SendNotification("CMD_PopupMenuCommand", typeof(SoldierMenuMediator));
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
                case "toSolider_constell"://星魂
                    // Same lowest-fighting-sid scan as for the skill item, followed by menu type
                    // 2.
                    foreach (KeyValuePair<int, SoldierData> entry in myInfo.Soldiers)
                    {
                        SoldierData nextSoldierVO = myInfo.Soldiers[entry.Key];
                        if (nextSoldierVO == null)
                        {
                            continue;
                        }
                        else
                        {
                            if (nextSoldierVO.isFighting)
                            {
                                if (selectedsid == 0)
                                {
                                    selectedsid = nextSoldierVO.sid;
                                }

                                if (selectedsid > nextSoldierVO.sid)
                                {
                                    selectedsid = nextSoldierVO.sid;
                                }
                            }
                        }
                    }
                    gameStatus.soldierId = selectedsid;
                    gameStatus.SoldiermenuType = 2;
                    SendNotification("CMD_PopupMenuCommand", typeof(SoldierMenuMediator));
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
                // Breakthrough and church open their screens without selecting a soldier.
                case "toSolider_breakthrough"://突破
                    SendNotification("CMD_PopupMenuCommand", typeof(BreakthroughMediator));
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
                case "toSolider_soldiermenu"://士兵菜单
                    // Same scan again, for the plain soldier menu.
                    foreach (KeyValuePair<int, SoldierData> entry in myInfo.Soldiers)
                    {
                        SoldierData nextSoldierVO = myInfo.Soldiers[entry.Key];
                        if (nextSoldierVO == null)
                        {
                            continue;
                        }
                        else
                        {
                            if (nextSoldierVO.isFighting)
                            {
                                if (selectedsid == 0)
                                {
                                    selectedsid = nextSoldierVO.sid;
                                }

                                if (selectedsid > nextSoldierVO.sid)
                                {
                                    selectedsid = nextSoldierVO.sid;
                                }
                            }
                        }
                    }

                    gameStatus.soldierId = selectedsid;
                    gameStatus.SoldiermenuType = 0;
                    SendNotification("CMD_PopupMenuCommand", typeof(SoldierMenuMediator));
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
                case "toSolider_church"://礼拜
                    SendNotification("CMD_PopupMenuCommand", typeof(ChurchMediator));
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;

                // Equipment sub-items open the compose and smith screens.
                case "toEquipment_compose":
                    SendNotification("CMD_PopupMenuCommand", typeof(ComposeMediator));
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
                case "toEquipment_smith":
                    SendNotification("CMD_PopupMenuCommand", typeof(SmithMediator));
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;

                // World map opens without a level check.
                case "toFight_worldmap":
                    SendNotification("CMD_PopupMenuCommand", typeof(WorldMapMediator));
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;

                case "toFight_babel":
                    // Babel needs level 20. Below that, a localized tip with tip type 2 is written
                    // to the game status and shown in the tips dialog, and this menu stays open.
                    // If a tips dialog mediator is already registered, it is removed and SHOW_TIPS
                    // is sent instead of opening a new one. Example: a level-19 player gets the
                    // tip, while a level-20 player enters.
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
                        SendNotification("CMD_PopupMenuCommand", typeof(BabelMediator));
                        Facade.RemoveMediator(MEDIATOR_NAME);
                    }
                    break;

                // Explore follows the same pattern with a level-15 threshold and its own localized
                // tip.
                case "toFight_explore":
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
                        SendNotification("CMD_PopupMenuCommand", typeof(ExploreDialogMediator));
                        Facade.RemoveMediator(MEDIATOR_NAME);
                    }
                    break;

                // Friend sub-items open the friend list and fight room screens.
                case "toFirend_firend":
                    SendNotification("CMD_PopupMenuCommand", typeof(FriendMediator));
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
                case "toFirend_fightroom":
                    SendNotification("CMD_PopupMenuCommand", typeof(NewFightRoomMediator));
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
            }
        }
    }
}
