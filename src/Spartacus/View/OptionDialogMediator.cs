/*
 * Shows a modal choice dialog and reports which button was pressed back to whoever asked for it.
 * Every constructor funnels into the one taking an EventDispatcher. That constructor picks the
 * view layout from the dialog type through createView before the mediator exists; the other
 * constructors add a requester name or a callback on top. OnInitializeViewCompleted reads the
 * player info and game status proxies, fills the title, the caption and an extra label according
 * to several status flags, and plays a bounce-in scale animation. OnClick maps each button name to
 * an index into the result array, hands that string to reportResult, and then removes the dialog.
 */
using System;
using UnityEngine;

using PureMVC.Interfaces;
using PureMVC.Patterns;

using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.impl;

using Assets.valdaren.Spartacus.Model;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.ui;
using Assets.valdaren.Spartacus.View.Component;
namespace Assets.valdaren.Spartacus.View
{
    class OptionDialogMediator : ValdarenMediator
    {
        public new const string MEDIATOR_NAME = "MEDIATOR_OptionDialogMediator";
        /// <summary>
        /// Chooses the view layout in createView and a few branches in OnInitializeViewCompleted:
        /// Quick adds an item count, and Activity keeps its own caption width.
        /// </summary>
        public enum DialogType
        {
            YesNo,
            Bag,
            Quick,
            Information,
            Activity
        }

        private DialogType dialogType;
        /// <summary>
        /// The strings handed back per button: index 0 for confirm-style buttons, 1 for
        /// cancel-style, 2 for the third option. The array needs at least as many entries as the
        /// highest index that the layout's buttons use.
        /// </summary>
        private string[] dialogResult;
        string title;
        string caption;
        EventDispatcher dialogEventDispatcher;
        Action<object> dialogCallback;
        string requesterName;
        GameStatusVO gameStatus;
        MyInfoVo myInfo;
        GameObject panelg;
        GameObject ringg;
        byte ringtype;
        FSpriteAnimation arrowFsa;

        /// <summary>
        /// A dialog without a requester, such as a notice: its result goes nowhere.
        /// </summary>
        public OptionDialogMediator(DialogType dialogType, string title, string caption, string[] dialogResult)
            : this(dialogType, EventDispatcher.NulDispatcher, title, caption, dialogResult)
        {
        }

        /// <summary>
        /// The result goes to the requester's OnDialogResult through its dispatcher. Bag and Quick
        /// dialogs, the ones with three results, use the Bag layout; YesNo, Information and
        /// Activity dialogs have their own.
        /// </summary>
        public OptionDialogMediator(DialogType dialogType, EventDispatcher requester, string title, string caption, string[] dialogResult)
            : base(MEDIATOR_NAME, createView(dialogType), true)
        {
            this.dialogType = dialogType;
            this.dialogEventDispatcher = requester;
            this.title = title;
            this.caption = caption;
            this.dialogResult = dialogResult;
        }

        /// <summary>
        /// The requester given as the mediator itself.
        /// </summary>
        public OptionDialogMediator(DialogType dialogType, ValdarenMediator requester, string title, string caption, string[] dialogResult)
            : this(dialogType, new EventDispatcher(requester), title, caption, dialogResult)
        {
        }

        /// <summary>
        /// The requester given by its mediator name; the result goes to that mediator when it is chosen.
        /// </summary>
        public OptionDialogMediator(DialogType dialogType, string requesterName, string title, string caption, string[] dialogResult)
            : this(dialogType, EventDispatcher.NulDispatcher, title, caption, dialogResult)
        {
            // The name is resolved in reportResult at click time, not here, so the named mediator
            // only has to be registered when the player answers.
            this.requesterName = requesterName;
        }

        /// <summary>
        /// The requester given as a callback, which receives "yes" for the first button and "cancel" for the others.
        /// </summary>
        public OptionDialogMediator(DialogType dialogType, Action<object> requester, string title, string caption, string[] dialogResult)
            : this(dialogType, EventDispatcher.NulDispatcher, title, caption, dialogResult)
        {
            this.dialogCallback = requester;
        }

        /// <summary>
        /// An activity's details (DialogType.Activity): activityId names the activity that the
        /// caption describes, and the result goes nowhere.
        /// </summary>
        public OptionDialogMediator(DialogType dialogType, int activityId, string title, string caption, string[] dialogResult)
            : this(dialogType, EventDispatcher.NulDispatcher, title, caption, dialogResult)
        {
        }

        /// <summary>
        /// Static because it runs inside the base-constructor call, before any instance field is
        /// set. YesNo, and any value outside the named cases, falls to the YesNo layout.
        /// </summary>
        private static ValdarenView createView(DialogType dialogType)
        {
            switch (dialogType)
            {
                case DialogType.Bag:
                case DialogType.Quick:
                    return new GameObject("BagDialogView").AddComponent<BagDialogView>();
                case DialogType.Information:
                    return new GameObject("InformationDialogView").AddComponent<InformationDialogView>();
                case DialogType.Activity:
                    return new GameObject("ActivityDialogView").AddComponent<ActivityDialogView>();
                default:
                    return new GameObject("YesNoDialogView").AddComponent<YesNoDialogView>();
            }
        }

        /// <summary>
        /// Hands the chosen result to the requester: to its callback when it gave one, to the mediator that it
        /// named, otherwise through its dispatcher.
        /// </summary>
        private void reportResult(string result)
        {
            // Checked in this order: a callback wins, then a name, and the dispatcher is the
            // fallback. The constructors set at most one of callback and name.
            if (dialogCallback != null)
            {
                // The callback only ever sees "yes" or "cancel". With results {"a","b","c"}, the
                // first button gives "yes" and the third gives "cancel"; any later entry equal to
                // dialogResult[0] also gives "yes".
                dialogCallback(result == dialogResult[0] ? "yes" : "cancel");
            }
            else if (requesterName != null)
            {
                new EventDispatcher(Facade.RetrieveMediator(requesterName) as ValdarenMediator).OnDialogResult(result);
            }
            else
            {
                dialogEventDispatcher.OnDialogResult(result);
            }
        }

        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            // Read here rather than in OnRegister, so both proxies must hold their data by the
            // time the view finishes loading.
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            base.OnInitializeViewCompleted(view);
            (this.ViewComponent as ValdarenView).getLabel("labTitle").text = title;
            (this.ViewComponent as ValdarenView).getLabel("labCaption").text = caption;
            (this.ViewComponent as ValdarenView).getLabel("labCaption").spacingY = 4;
            // Activity dialogs keep the caption width from their view. The others are fixed at
            // 280, so the height resize below wraps the text to that width.
            if (dialogType != DialogType.Activity)
            {
                (this.ViewComponent as ValdarenView).getLabel("labCaption").width = 280;
            }
            // Lets the caption grow in height to fit its text at the fixed width.
            NGUIFix26To35.SetUILabelOverflow((this.ViewComponent as ValdarenView).getLabel("labCaption"), "ResizeHeight");
            UIPanel panel = (this.ViewComponent as ValdarenView).getPane("panDialog");
            panelg = panel.gameObject;
            // Shows "x " followed by the player's count of equipment id 819.
            if (dialogType == DialogType.Quick)
            {
                (this.ViewComponent as ValdarenView).getLabel("count").text = "x " + myInfo.countEquipmentById(819);
            }
            // These status flags are not exclusive. Each one that is set overwrites labCaption1,
            // so when several are set the last one wins, in this order: add power, add fight
            // number, unlock smith, then IsAddFightNumP.
            if (this.gameStatus.IsAddPower)
            {
                // The power icon and count are shown only when the count of equipment id 324 is
                // nonzero; the caption is then moved one frame later.
                if (myInfo.countEquipmentById(324) != 0)
                {
                    (this.ViewComponent as ValdarenView).getImage("powericon").gameObject.SetActive(true);
                    (this.ViewComponent as ValdarenView).getLabel("labPowerNum").gameObject.SetActive(true);
                    (this.ViewComponent as ValdarenView).getLabel("labPowerNum").text = "x " + myInfo.countEquipmentById(324);
                    DelayExectue.DelayExectueFrame(1, () =>
                    {
                        (this.ViewComponent as ValdarenView).getLabel("labCaption").transform.localPosition = new Vector3(0, 85, -2);
                    });
                }
                // A VIP level above 0 puts "VIP" and the level in front of the text; otherwise a
                // different locale prefix is used. The same pattern repeats in the fight-number
                // branches.
                if (myInfo.Vip > 0)
                {
                    (this.ViewComponent as ValdarenView).getLabel("labCaption1").text = ("VIP" + myInfo.Vip.ToString() + Common.getLocaleString("cs_OptionDialogMediator_61_0") + myInfo.AddPower.ToString());
                }
                else
                {
                    (this.ViewComponent as ValdarenView).getLabel("labCaption1").text = (Common.getLocaleString("cs_OptionDialogMediator_63_0") + myInfo.AddPower.ToString());
                }
            }
            if (this.gameStatus.IsAddFightNum)
            {
                if (myInfo.Vip > 0)
                {
                    (this.ViewComponent as ValdarenView).getLabel("labCaption1").text = ("VIP" + myInfo.Vip.ToString() + Common.getLocaleString("cs_OptionDialogMediator_68_0") + myInfo.AddFightNum.ToString());
                }
                else
                {
                    (this.ViewComponent as ValdarenView).getLabel("labCaption1").text = (Common.getLocaleString("cs_OptionDialogMediator_70_0") + myInfo.AddFightNum.ToString());
                }

            }
            // For example, SmithLevel 2 shows (2+1)*10 = 30 between the two locale strings.
            if (this.gameStatus.IsUnLockSmith)
            {
                (this.ViewComponent as ValdarenView).getLabel("labCaption1").text = Common.getLocaleString("cs_OptionDialogMediator_101_0")+(myInfo.SmithLevel+1)* 10+Common.getLocaleString("cs_OptionDialogMediator_101_1");
            }
            // Uses the same locale keys as the IsAddFightNum branch, but takes the number from the
            // game status instead of the player info.
            if (this.gameStatus.IsAddFightNumP)
            {
                if (myInfo.Vip > 0)
                {
                    (this.ViewComponent as ValdarenView).getLabel("labCaption1").text = ("VIP" + myInfo.Vip.ToString() + Common.getLocaleString("cs_OptionDialogMediator_68_0") + gameStatus.Babelfightaddnum);
                }
                else
                {
                    (this.ViewComponent as ValdarenView).getLabel("labCaption1").text = (Common.getLocaleString("cs_OptionDialogMediator_70_0") + gameStatus.Babelfightaddnum);
                }

            }
            // Hides but_Del and relabels but_fight, so the player can still pick the index-2
            // result but not the index-1 result that but_Del would give.
            if (this.gameStatus.IsExploreOpenBag)
            {
                (this.ViewComponent as ValdarenView).getImageButton("but_Del").gameObject.SetActive(false);
                (this.ViewComponent as ValdarenView).getImageButton("but_fight").GetComponentInChildren<UILabel>().text = Common.getLocaleString("xml_BagDialog_21_0");
            }
            // The panel starts at 1% scale, and the BounceIn tween grows it to full size over 0.5
            // seconds.
            panel.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            addTween(ValdarenMediator.TweenType.Scale,
                                            panel.gameObject,
                                            UITweener.Method.BounceIn,
                                            0.5f,
                                            Vector3.one);
            startTween(false);
        }

        public override void OnClick(GameObject sender)
        {
            // Button names are grouped by the result index they report; the same index serves
            // names from the different layouts.
            switch (sender.name)
            {
                case "start_but":
                case "butYes":
                case "butConfirm":
                case "butOK":
                case "butOption0":
                case "but_Buy":
                case "QuickOne":
                    reportResult(dialogResult[0]);
                    break;
                case "butNo":
                case "butCancel":
                case "butOption1":
                case "closeButton":
                case "but_Del":
                case "QuickTen":
                    reportResult(dialogResult[1]);
                    break;
                case "butOption2":
                case "but_fight":
                    reportResult(dialogResult[2]);
                    break;
                // Closes without reporting any result, so the requester is not told.
                case "closeDialog":
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
                default:
                    // Unknown names return before the removal below, so clicking anything else
                    // leaves the dialog open.
                    return;
            }
            // Every reporting case falls through to here, so the dialog closes right after its
            // result is handed on.
            Facade.RemoveMediator(MEDIATOR_NAME);
        }
    }
}
