/*
 * Handles every click routed to the soldier list and dispatches on the clicked object's name.
 * Fixed buttons such as closeList or enterDelect are matched by their whole name. List rows and
 * filter options are recognised by the segment before the first underscore, and they carry their
 * ids and flags in later underscore-separated segments. What a row click does depends on
 * gameStatus.ShowSoldierType: each view writes the chosen soldier into shared gameStatus fields,
 * then sends a notification and usually removes this mediator. A recycle mode keeps the
 * per-soldier isdelect marks and the delectCount tally in step, and the filter bytes starType,
 * jobType and propertyType decide which list builder is run again.
 */
using System;
using System.Collections.Generic;

using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.util;
using UnityEngine;

namespace Assets.valdaren.Spartacus.View
{
    public partial class AllSoldierListMediator : ValdarenMediator
    {
        /// <summary>
        /// The base handler runs first. Fixed buttons are then matched by their full name, and
        /// anything else falls to the default branch, which reads the underscore-split segments of
        /// the same name.
        /// </summary>
        public override void OnClick(UnityEngine.GameObject sender)
        {
            base.OnClick(sender);
            // The name is split on every click, although only the default branch reads the result.
            // Example: a row named "soldierList_3_0_0_42" splits into five parts, so objName[2] is
            // "0", objName[3] is "0" and objName[4] is "42".
            string[] objName = sender.name.Split('_');
            // Matching here is on the whole name, so a row name with underscores never hits these
            // cases and always reaches default.
            switch (sender.name)
            {
                case "closeList":
                    // Closing sets IsTrainbutpress back to true, which the Train branch below
                    // requires before it accepts a row click. It also clears every recycle mark,
                    // so no soldier stays marked after the list is gone.
                    gameStatus.IsTrainbutpress = true;
                    foreach (System.Collections.Generic.KeyValuePair<int, SoldierData> temp in myInfo.Soldiers)
                    {
                        // Each entry is fetched again through its key, and its isdelect flag is
                        // cleared; the same loop appears wherever recycle marks are reset.
                        SoldierData s = myInfo.Soldiers[temp.Key];
                        s.isdelect = false;
                    }
                    // The mediator removes itself by its own registered name, which ends this list
                    // view.
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
                case "comboButton":
                    // Builds the analytics fields: the account name, the role level converted to
                    // text, and a label naming the click. The event is then sent to Umeng with a
                    // count of one.
                    System.Collections.Generic.Dictionary<string, string> map = new System.Collections.Generic.Dictionary<string, string>();
                    map["游戏账号"] = gameStatus.Username;
                    map["角色等级"] = "" + myInfo.Level;
                    map["点击事件"] = "英灵背包组合点击次数";
                    Umeng.Analytics.Event("addstatistical3", map, 1);
                    // The combo view is opened through the generic popup command, which receives
                    // the mediator type to open.
                    SendNotification("CMD_PopupMenuCommand", typeof(ShowComboMediator));
                    break;
                case "StarButton":
                    // Each sort button logs its own analytics event id before toggling its option
                    // panel.
                    System.Collections.Generic.Dictionary<string, string> map1 = new System.Collections.Generic.Dictionary<string, string>();
                    map1["游戏账号"] = gameStatus.Username;
                    map1["角色等级"] = "" + myInfo.Level;
                    map1["点击事件"] = "点击品质排序次数";
                    Umeng.Analytics.Event("addstatistical16", map1, 1);
                    // The sort buttons act as a toggle. A press while the option panel exists
                    // destroys it; a press without it builds it with index 0 here, while Job and
                    // Property pass 1 and 2.
                    if (showSelectRectg != null)
                    {
                        // GameObject.Destroy takes effect at the end of the frame. After that,
                        // Unity's overloaded null check reports showSelectRectg as null, so the
                        // next press builds the panel again.
                        GameObject.Destroy(showSelectRectg);
                    }
                    else
                    {
                        showSelectRect(0);
                    }
                    break;
                case "JobButton":
                    System.Collections.Generic.Dictionary<string, string> map2 = new System.Collections.Generic.Dictionary<string, string>();
                    map2["游戏账号"] = gameStatus.Username;
                    map2["角色等级"] = "" + myInfo.Level;
                    map2["点击事件"] = "点击职业排序次数";
                    // Same toggle as StarButton, with its own event id and panel index 1.
                    Umeng.Analytics.Event("addstatistical17", map2, 1);
                    if (showSelectRectg != null)
                    {
                        GameObject.Destroy(showSelectRectg);
                    }
                    else
                    {
                        showSelectRect(1);
                    }
                    break;
                case "PropertyButton":
                    System.Collections.Generic.Dictionary<string, string> map3 = new System.Collections.Generic.Dictionary<string, string>();
                    map3["游戏账号"] = gameStatus.Username;
                    map3["角色等级"] = "" + myInfo.Level;
                    map3["点击事件"] = "点击属性排序次数";
                    // Same toggle as StarButton, with its own event id and panel index 2.
                    Umeng.Analytics.Event("addstatistical18", map3, 1);
                    if (showSelectRectg != null)
                    {
                        GameObject.Destroy(showSelectRectg);
                    }
                    else
                    {
                        showSelectRect(2);
                    }
                    break;
                case "jumpChurch":
                    // 在前往教堂的时候置为true
                    isremove = true;
                    // Going to the church closes this list and three related mediators by name,
                    // clears all recycle marks, then opens ChurchMediator. isremove is set before
                    // any of these removals.
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    Facade.RemoveMediator("MEDIATOR_SoldierMenuMediator");
                    Facade.RemoveMediator("MEDIATOR_BreakthroughMediator");
                    Facade.RemoveMediator("MEDIATOR_HolyStoneMediator");
                    foreach (System.Collections.Generic.KeyValuePair<int, SoldierData> temp in myInfo.Soldiers)
                    {
                        SoldierData s = myInfo.Soldiers[temp.Key];
                        s.isdelect = false;
                    }
                    // ChurchMediator is opened only after the marks are cleared, so it starts with
                    // no soldier flagged.
                    SendNotification("CMD_PopupMenuCommand", typeof(ChurchMediator));
                    break;
                case "selectDelect":
                    // Entering recycle mode swaps the buttons: confirm and cancel appear and the
                    // entry button hides. Then the list is rebuilt, and showChangeList is used
                    // whenever any filter byte is nonzero.
                    isdelect = true;
                    enterDelect.gameObject.SetActive(true);
                    returnDelect.gameObject.SetActive(true);
                    selectDelect.gameObject.SetActive(false);
                    // Entering recycle mode shows the plain recycle list only when all three
                    // filters are zero.
                    if (propertyType == 0 && starType == 0 && jobType == 0)
                    {
                        showDelectSoldierList();
                    }
                    else
                    {
                        // All three current filter bytes are passed together, so a filtered list
                        // stays filtered when the mode changes.
                        showChangeList(propertyType, starType, jobType);
                    }
                    break;
                case "returnDelect":
                    // Leaving recycle mode reverses the button swap and clears every mark. It then
                    // resets delectCount to zero so the tally matches the marks, and rebuilds the
                    // normal or the filtered list.
                    isdelect = false;
                    enterDelect.gameObject.SetActive(false);
                    returnDelect.gameObject.SetActive(false);
                    selectDelect.gameObject.SetActive(true);
                    foreach (System.Collections.Generic.KeyValuePair<int, SoldierData> temp in myInfo.Soldiers)
                    {
                        SoldierData s = myInfo.Soldiers[temp.Key];
                        s.isdelect = false;
                    }
                    delectCount = 0;
                    if (propertyType == 0 && starType == 0 && jobType == 0)
                    {
                        showSoldierList();
                    }
                    else
                    {
                        showChangeList(propertyType, starType, jobType);
                    }
                    break;
                case "enterDelect":
                    // isdelectSoldier guards the confirm button. It is cleared before the request
                    // is built, so further presses do nothing until it is set true again; only the
                    // empty-selection path below restores it here.
                    if (isdelectSoldier)
                    {
                        isdelectSoldier = false;
                        // The id array is sized from delectCount and filled from the soldiers
                        // whose mark is set, so the count and the marks must agree. Example: with
                        // three marked soldiers, delectCount is 3, the array gets three slots and
                        // tempCount ends at 3.
                        delectSoldierID = new int[delectCount];
                        int tempCount = 0;
                        foreach (System.Collections.Generic.KeyValuePair<int, SoldierData> temp in myInfo.Soldiers)
                        {
                            SoldierData s = myInfo.Soldiers[temp.Key];
                            if (s.isdelect)
                            {
                                delectSoldierID[tempCount] = s.sid;
                                tempCount++;
                            }
                        }
                        // A non-empty selection becomes a message built with the two ids shown. It
                        // holds one byte with the count, then each soldier id as an int. The count
                        // fits in a byte because the selection branches stop marking at 10.
                        if (delectCount > 0)
                        {
                            Assets.valdaren.framework.Net.Message msg = new Assets.valdaren.framework.Net.Message(2, 24);
                            msg.writeByte(delectCount);
                            for (int i = 0; i < delectCount; i++)
                            {
                                msg.writeInt(delectSoldierID[i]);
                            }
                            // The message is handed over by assigning it to the Data of the proxy
                            // registered as PROXY_SocketProxy.
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                        }
                        else
                        {
                            // An empty selection shows a tip instead. This tip pattern recurs
                            // throughout the file: TipsType 2 and the localized text are stored in
                            // gameStatus; then an open DialogTipsMediator is removed and SHOW_TIPS
                            // is sent, or else a new one is opened through the popup command.
                            gameStatus.TipsType = 2;
                            gameStatus.dialogTips = Common.getLocaleString("cs_AllSoldierListMediator_177_0");
                            if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                            {
                                Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                                SendNotification("SHOW_TIPS");
                            }
                            else
                            {
                                SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                            }
                            // Restores the guard so the player can mark soldiers and confirm
                            // again.
                            isdelectSoldier = true;
                        }
                    }
                    break;
                case "backSoldier":
                    // backSoldier acts only for Formation and Accompany; the other listed views
                    // break without doing anything.
                    switch (gameStatus.ShowSoldierType)
                    {
                        case SHOW_TYPE.Formation:
                            // param must be positive, otherwise the press does nothing in this
                            // view.
                            if (param > 0)
                            {
                                //回到布阵
                                isSoldierBackInFormation = true;
                                // Counts the positive entries in soldierId and stops at the second
                                // one, so b means at least two slots are filled. Example: {0, 12,
                                // 0, 7} sets b when it reaches 7; {5, 0, 0} leaves tempi at 1 and
                                // shows a tip.
                                bool b = false;
                                int tempi = 0;
                                foreach (int id in soldierId)
                                {
                                    if (id > 0)
                                    {
                                        tempi++;
                                        if (tempi >= 2)
                                        {
                                            b = true;
                                            break;
                                        }
                                    }
                                }
                                if (!b)
                                {
                                    gameStatus.TipsType = 2;
                                    gameStatus.dialogTips = Common.getLocaleString("cs_AllSoldierListMediator_615");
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
                                    // With enough soldiers, both formation flags are set to true.
                                    // SHOW_FORMATION is sent while this mediator is still
                                    // registered, the mediator is removed, and then a save of the
                                    // formation is requested.
                                    gameStatus.SetFormation = true;
                                    gameStatus.IsBackFormation = true;
                                    SendNotification("SHOW_FORMATION");
                                    Facade.RemoveMediator(MEDIATOR_NAME);
                                    SendNotification("NEED_TO_SAVE_FORMATION");
                                }
                            }
                            break;
                        case SHOW_TYPE.Train:
                            break;
                        case SHOW_TYPE.AllSoldier:
                            break;
                        case SHOW_TYPE.BreakthroughSoldier:
                            //消耗代币相关
                            break;
                        case SHOW_TYPE.BreakthroughSoldierList:
                            //消耗代币相关
                            break;
                        case SHOW_TYPE.Accompany:
                            if (param > 0)
                            {
                                //回到配件
                                Assets.valdaren.framework.Net.Message msg = new Assets.valdaren.framework.Net.Message(4, 24);
                                // The message carries the combo soldier id as an int, then a byte
                                // derived from param. Example: param 7 gives Abs(7) - 5 = 2. Like
                                // the recycle request, it is handed to the socket proxy through
                                // Data.
                                msg.writeInt(gameStatus.Combosodlierid);
                                msg.writeByte((byte)(System.Math.Abs(param) - 5));
                                Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                            }
                            break;
                    }
                    break;
                default:
                    // Row clicks land here. The segments are parsed with Convert.ToInt32, so a
                    // non-numeric segment throws FormatException, and reading past the end of
                    // objName throws IndexOutOfRangeException.
                    if (objName[0].Equals("soldierList"))
                    {
                        // Most views accept a row only when id, and often type, are zero;
                        // otherwise they log and return.
                        int id = System.Convert.ToInt32(objName[2]);
                        int type = System.Convert.ToInt32(objName[3]);
                        // Which segment is read as the soldier key depends on the view and on
                        // whether a filter is set: segment 4 in most filtered cases, 5 or 6 in
                        // some unfiltered ones, 8 for InheritSoldier, and the second-to-last
                        // segment for UseExp.
                        switch (gameStatus.ShowSoldierType)
                        {
                            case SHOW_TYPE.Formation:
                                //回到布阵
                                if (id == 0)
                                {
                                    // A picked row stores the soldier from segment 4 in both
                                    // newReadySoldierID and gameStatus.soldierId. Here
                                    // IsBackFormation and isSoldierBackInFormation are false,
                                    // while the backSoldier path sets both to true.
                                    if (type == 0)
                                    {
                                        isSoldierBackInFormation = false;
                                        gameStatus.SetFormation = true;
                                        gameStatus.IsBackFormation = false;
                                        newReadySoldierID = System.Convert.ToInt32(objName[4]);
                                        gameStatus.soldierId = System.Convert.ToInt32(objName[4]);
                                        SendNotification("SHOW_FORMATION");
                                        Facade.RemoveMediator(MEDIATOR_NAME);
                                        // The save request follows the formation notification and
                                        // the removal, the same order as the backSoldier path.
                                        SendNotification("NEED_TO_SAVE_FORMATION");
                                    }
                                }
                                else
                                {
                                    // A nonzero id only logs, so the click has no effect.
                                    Debug.Log("无效操作");
                                }
                                break;
                            case SHOW_TYPE.Train:
                                // Train rows are accepted only while IsTrainbutpress is true;
                                // closeList sets it to true.
                                if (gameStatus.IsTrainbutpress)
                                {
                                    if (id == 0)
                                    {
                                        // 等级判定 等级问题LV
                                        switch (Versions)
                                        {
                                            case Amend_Show.TheFirstEdition:
                                                Debug.Log("有效操作");
                                                // The first edition stores the soldier from segment
                                                // 4, shows the head view and closes the list.
                                                gameStatus.soldierId = System.Convert.ToInt32(objName[4]);
                                                SendNotification("SHOW_SOLDIERHEAD");
                                                Facade.RemoveMediator(MEDIATOR_NAME);
                                                break;
                                            case Amend_Show.TheSecondEdition:
                                                // A soldier whose level is above the player's level
                                                // is refused with a tip. Example: soldier level 31
                                                // against player level 30 shows the tip, while 30
                                                // against 30 goes on to JudgeGhostUpgrade.
                                                if (myInfo.Soldiers[System.Convert.ToInt32(objName[4])].level > myInfo.Level)
                                                {
                                                    gameStatus.TipsType = 2;
                                                    gameStatus.dialogTips = Common.getLocaleString("cs_AllSoldierListMediator_3654_0");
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
                                                    // When JudgeGhostUpgrade returns true, the head view
                                                    // is shown and the list is closed. Otherwise a
                                                    // yes/no dialog opens, and its answers,
                                                    // soldierToTrain or cancel, come back through
                                                    // eventDispatcher.
                                                    if (JudgeGhostUpgrade(System.Convert.ToInt32(objName[4])))
                                                    {
                                                        SendNotification("SHOW_SOLDIERHEAD");
                                                        Facade.RemoveMediator(MEDIATOR_NAME);
                                                    }
                                                    else
                                                    {
                                                        string tempText = Common.getLocaleString("cs_AllSoldierListMediator_3518_0");
                                                        // The assignment inside the array initializer also
                                                        // stores the message text in gameStatus.dialogTips
                                                        // while passing it to the dialog.
                                                        SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_ChurchMediator_710_0"), gameStatus.dialogTips = tempText, new string[] { "soldierToTrain", "cancel" } }));
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        Debug.Log("无效操作");
                                    }
                                }
                                break;		
                            case SHOW_TYPE.AllSoldier:
                                Debug.Log("in");
                                // In recycle mode a row toggles its soldier's mark, using segment
                                // 4 as the key; the delectSoldier branch below does the same.
                                if (isdelect)
                                {
                                    SoldierData tempsoldierData = myInfo.Soldiers[System.Convert.ToInt32(objName[4])];
                                    Debug.Log("in1");
                                    if (tempsoldierData.isdelect == false)
                                    {
                                        Debug.Log("in2");
                                        // At most 10 soldiers can be marked; at delectCount 10 a
                                        // tip is shown instead. Marking enables the delectok
                                        // sprite and dims every other child sprite to grey 80.
                                        if (delectCount < 10)
                                        {
                                            Debug.Log("in3");
                                            delectCount++;
                                            tempsoldierData.isdelect = true;
                                            UISprite[] sprites;
                                            // GetComponentsInChildren also returns components on
                                            // the clicked object itself, so its own sprite is
                                            // dimmed as well.
                                            sprites = sender.GetComponentsInChildren<UISprite>();
                                            foreach (UISprite child in sprites)
                                            {
                                                if (child.name.Equals("delectok"))
                                                {
                                                    child.enabled = true;
                                                }
                                                else
                                                {
                                                    child.color = new UnityEngine.Color32(80, 80, 80, 255);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Debug.Log("inininin");
                                            // The limit tip uses the shared tip pattern, and the
                                            // mark stays unset.
                                            gameStatus.TipsType = 2;
                                            gameStatus.dialogTips = Common.getLocaleString("cs_AllSoldierListMediator_1935");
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
                                    else
                                    {
                                        // Unmarking decrements the count, hides delectok and
                                        // restores the other sprites to white, which undoes the
                                        // marking step exactly.
                                        delectCount--;
                                        tempsoldierData.isdelect = false;
                                        UISprite[] sprites;
                                        sprites = sender.GetComponentsInChildren<UISprite>();
                                        foreach (UISprite child in sprites)
                                        {
                                            if (child.name.Equals("delectok"))
                                            {
                                                child.enabled = false;
                                            }
                                            else
                                            {
                                                child.color = new UnityEngine.Color32(255, 255, 255, 255);
                                            }
                                        }
                                    }
                                }
                                else if (starType == 0 && jobType == 0 && propertyType == 0)
                                {
                                    //查询英灵
                                    if (System.Convert.ToInt32(objName[6]) == 0)
                                    {
                                        // Unfiltered rows are accepted only when segment 6 is
                                        // zero, and they take their soldier from segment 5.
                                        Debug.Log("有效操作");
                                        gameStatus.soldierId = System.Convert.ToInt32(objName[5]);
                                        // An already registered menu mediator is shown through
                                        // SHOW_SOLDIERMENUMEDIATOR; otherwise a new one is opened.
                                        if (Facade.HasMediator("MEDIATOR_SoldierMenuMediator"))
                                        {
                                            SendNotification("SHOW_SOLDIERMENUMEDIATOR");
                                        }
                                        else
                                        {
                                            SendNotification("CMD_PopupMenuCommand", typeof(SoldierMenuMediator));
                                        }
                                        SendNotification("SHOW_SOLDIERHEAD");
                                        // The list is moved to x 3000 instead of being removed, so
                                        // it stays registered behind the soldier menu.
                                        allsoldierListg.transform.localPosition = new UnityEngine.Vector3(3000f, 0, -650f);
                                    }
                                    else
                                    {
                                        Debug.Log("无效操作");
                                    }
                                }
                                else
                                {
                                    // Filtered rows shift both the check and the key one segment
                                    // to the left, to 5 and 4.
                                    if (System.Convert.ToInt32(objName[5]) == 0)
                                    {
                                        Debug.Log("有效操作");
                                        gameStatus.soldierId = System.Convert.ToInt32(objName[4]);
                                        if (Facade.HasMediator("MEDIATOR_SoldierMenuMediator"))
                                        {
                                            SendNotification("SHOW_SOLDIERMENUMEDIATOR");
                                        }
                                        else
                                        {
                                            SendNotification("CMD_PopupMenuCommand", typeof(SoldierMenuMediator));
                                        }
                                        SendNotification("SHOW_SOLDIERHEAD");
                                        allsoldierListg.transform.localPosition = new UnityEngine.Vector3(3000f, 0, -650f);
                                    }
                                    else
                                    {
                                        Debug.Log("无效操作");
                                    }
                                }
                                break;
                            case SHOW_TYPE.BreakthroughSoldier:
                                // The soldier key comes from segment 6 when unfiltered and from
                                // segment 4 when filtered.
                                if (id == 0)
                                {
                                    Debug.Log("有效操作");
                                    if (starType == 0 && jobType == 0 && propertyType == 0)
                                    {
                                        gameStatus.soldierId = System.Convert.ToInt32(objName[6]);
                                    }
                                    else
                                    {
                                        gameStatus.soldierId = System.Convert.ToInt32(objName[4]);
                                    }
                                    // The same id is copied to both BreakthroughSoldierid and
                                    // BreakthroughSoldierTempID before SHOW_SOLDIER is sent.
                                    gameStatus.BreakthroughSoldierid = gameStatus.soldierId;
                                    //记录
                                    gameStatus.BreakthroughSoldierTempID = gameStatus.soldierId;
                                    SendNotification("SHOW_SOLDIER");
                                    Facade.RemoveMediator(MEDIATOR_NAME);
                                }
                                else
                                {
                                    Debug.Log("无效操作");
                                }
                                break;
                            case SHOW_TYPE.BreakthroughSoldierList:
                                //消耗代币相关
                                if (id == 0)
                                {
                                    // Both id and type must be zero; a nonzero type with a zero id
                                    // does nothing, not even a log.
                                    if (type == 0)
                                    {
                                        Debug.Log("有效操作");
                                        // The soldier is read from segment 6 whatever the filter
                                        // state, and SHOW_SOLDIER_ICON is sent before the list
                                        // closes.
                                        gameStatus.soldierId = System.Convert.ToInt32(objName[6]);
                                        SendNotification("SHOW_SOLDIER_ICON");
                                        Facade.RemoveMediator(MEDIATOR_NAME);
                                    }
                                }
                                else
                                {
                                    Debug.Log("无效操作");
                                }
                                break;
                            case SHOW_TYPE.InheritSoldier:
                                int readyType = System.Convert.ToInt32(objName[4]);
                                int readySort = System.Convert.ToInt32(objName[5]);
                                // Inheritance needs id, type and segments 4 and 5 all to be zero,
                                // and the soldier key sits in segment 8.
                                if (id == 0 && type == 0 && readyType == 0 && readySort == 0)
                                {
                                    // checkFlag stays true only if all six equipment slots,
                                    // indexes 0 to 5, hold zero; any equipped slot leads to the
                                    // tip further down.
                                    bool checkFlag = true;
                                    for (int i = 0; i < 6; i++)
                                    {
                                        if (myInfo.Soldiers[System.Convert.ToInt32(objName[8])].equipments[i] != 0)
                                        {
                                            checkFlag = false;
                                        }
                                    }
                                    if (checkFlag)
                                    {
                                        //如果是升其等级为1以遗产的英灵不能继承其他英灵
                                        if (myInfo.Soldiers[System.Convert.ToInt32(objName[8])].level == 1)
                                        {
                                            // A level 1 soldier is refused with a tip, even though
                                            // it has no equipment.
                                            gameStatus.TipsType = 2;
                                            gameStatus.dialogTips = Common.getLocaleString("cs_AllSoldierListMediator_3441_0");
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
                                            // The first pick clears IsInheritNext, sets
                                            // IsInheritSoldier, and stores the soldier as
                                            // InheritSoldierid before SHOW_INHERITSOLDIER is sent.
                                            gameStatus.IsInheritNext = false;
                                            gameStatus.IsInheritSoldier = true;
                                            Debug.Log("有效操作");
                                            gameStatus.soldierId = System.Convert.ToInt32(objName[8]);
                                            gameStatus.InheritSoldierid = gameStatus.soldierId;
                                            SendNotification("SHOW_INHERITSOLDIER");
                                            Facade.RemoveMediator(MEDIATOR_NAME);
                                        }
                                    }
                                    else
                                    {
                                        gameStatus.TipsType = 2;
                                        // An equipped soldier gets its own tip text, different
                                        // from the level 1 refusal.
                                        gameStatus.dialogTips = Common.getLocaleString("cs_AllSoldierListMediator_2867_0");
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
                                else
                                {
                                    Debug.Log("无效操作");
                                }
                                break;
                            case SHOW_TYPE.InheritSoldierNext:
                                if (id == 0)
                                {
                                    // The second pick sets IsInheritNext and IsInheritSoldierNext
                                    // to true and stores the soldier from segment 6 as
                                    // InheritAfterSoldierid.
                                    gameStatus.IsInheritNext = true;
                                    gameStatus.IsInheritSoldierNext = true;
                                    Debug.Log("有效操作");
                                    gameStatus.soldierId = System.Convert.ToInt32(objName[6]);
                                    gameStatus.InheritAfterSoldierid = gameStatus.soldierId;
                                    SendNotification("SHOW_INHERITSOLDIER_AFTER");
                                    Facade.RemoveMediator(MEDIATOR_NAME);
                                }
                                else
                                {
                                    Debug.Log("无效操作");
                                }
                                break;
                            case SHOW_TYPE.Accompany:			
                                if (id == 0)
                                {
                                    if (type == 0)
                                    {
                                        //戒指数据管理 为空
                                        bool checkFlag = true;
                                        // Uses the same all-six-slots-empty test as inheritance,
                                        // on the soldier from segment 4.
                                        for (int i = 0; i < 6; i++)
                                        {
                                            if (myInfo.Soldiers[System.Convert.ToInt32(objName[4])].equipments[i] != 0)
                                            {
                                                checkFlag = false;
                                            }
                                        }
                                        if (checkFlag)
                                        {
                                            Debug.Log("有效操作");
                                            // Only an unequipped soldier is added: its id goes to
                                            // soldiercomboId, then ADD_ACCOMPANY is sent and the
                                            // list closes.
                                            gameStatus.soldiercomboId = System.Convert.ToInt32(objName[4]);
                                            SendNotification("ADD_ACCOMPANY");
                                            Facade.RemoveMediator(MEDIATOR_NAME);
                                        }
                                        else
                                        {
                                            gameStatus.TipsType = 2;
                                            gameStatus.dialogTips = Common.getLocaleString("cs_AllSoldierListMediator_2923_0");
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
                                }
                                else
                                {
                                    Debug.Log("无效操作");
                                }
                                break;
                            case SHOW_TYPE.HolyStoneSoldier:
                                //祝福之石界面相关				
                                if (id == 0)
                                {
                                    // Any row with a zero id is accepted with no further check; a
                                    // nonzero id does nothing and logs nothing.
                                    Debug.Log("有效操作");
                                    gameStatus.soldierId = System.Convert.ToInt32(objName[4]);
                                    SendNotification("SHOW_SOLDIERHEAD");
                                    Facade.RemoveMediator(MEDIATOR_NAME);
                                }
                                break;
                            case SHOW_TYPE.UseExp:
                                //使用经验相关				
                                if (starType == 0 && jobType == 0 && propertyType == 0)
                                {
                                    // UseExp reads the second-to-last segment, so the lookup does
                                    // not depend on how many segments a row has. Zero there only
                                    // logs, and the filtered and unfiltered branches below run the
                                    // same steps.
                                    if (System.Convert.ToInt32(objName[objName.Length - 2]) != 0)
                                    {
                                        switch (Versions)
                                        {
                                            case Amend_Show.TheFirstEdition:
                                                Debug.Log("有效操作");
                                                // The first edition stores the soldier and sends
                                                // USE_EXP at once.
                                                gameStatus.soldierId = System.Convert.ToInt32(objName[objName.Length - 2]);
                                                SendNotification("USE_EXP");
                                                Facade.RemoveMediator(MEDIATOR_NAME);
                                                break;
                                            case Amend_Show.TheSecondEdition:
                                                // JudgeGhostUpgrade decides between using experience
                                                // at once and first asking through a yes/no dialog.
                                                if (JudgeGhostUpgrade(System.Convert.ToInt32(objName[objName.Length - 2])))
                                                {
                                                    SendNotification("USE_EXP");
                                                    Facade.RemoveMediator(MEDIATOR_NAME);
                                                }
                                                else
                                                {
                                                    // The hero id is kept in temp so the "toUseExp"
                                                    // answer of the confirm dialog can act on it later.
                                                    temp = System.Convert.ToInt32(objName[objName.Length - 2]);
                                                    SendNotification("CMD_PopupMenuCommand",
                                                        new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                                                        new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_SoldierMenuMediator_1344_0"), 
                    Common.getLocaleString("cs_AllSoldierListMediator_3820_0"), new string[] { "toUseExp", "cancel" } }));
                                                }
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        Debug.Log("无效操作");
                                    }
                                }
                                else
                                {
                                    // Same steps as the unfiltered branch above, with the same
                                    // segment read.
                                    if (System.Convert.ToInt32(objName[objName.Length - 2]) != 0)
                                    {
                                        switch (Versions)
                                        {
                                            case Amend_Show.TheFirstEdition:
                                                Debug.Log("有效操作");
                                                gameStatus.soldierId = System.Convert.ToInt32(objName[objName.Length - 2]);
                                                SendNotification("USE_EXP");
                                                Facade.RemoveMediator(MEDIATOR_NAME);
                                                break;
                                            case Amend_Show.TheSecondEdition:
                                                if (JudgeGhostUpgrade(System.Convert.ToInt32(objName[objName.Length - 2])))
                                                {
                                                    SendNotification("USE_EXP");
                                                    Facade.RemoveMediator(MEDIATOR_NAME);
                                                }
                                                else
                                                {
                                                    // As in the unfiltered branch, temp holds the id for
                                                    // the toUseExp answer.
                                                    temp = System.Convert.ToInt32(objName[objName.Length - 2]);
                                                    SendNotification("CMD_PopupMenuCommand",
                                                        new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                                                        new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_SoldierMenuMediator_1344_0"), 
                    Common.getLocaleString("cs_AllSoldierListMediator_3820_0"), new string[] { "toUseExp", "cancel" } }));
                                                }
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        Debug.Log("无效操作");
                                    }
                                }
                                break;
                            case SHOW_TYPE.Upequipment:
                                //装备打造相关
                                gameStatus.soldierId = System.Convert.ToInt32(objName[5]);
                                SendNotification("CMD_PopupMenuCommand", typeof(SoldierMenuMediator));
                                Facade.RemoveMediator(MEDIATOR_NAME);
                                Facade.RemoveMediator("MEDIATOR_SmithMediator");
                                break;
                        }
                    }
                    else if (objName[0].Equals("selectStar"))
                    {
                        //品质排序					
                        jumpChurchLabel.gameObject.SetActive(false);
                        // Choosing a quality filter hides the church shortcut and stores the byte
                        // from segment 1. Convert.ToByte throws for values outside 0 to 255.
                        jumpChurchButton.gameObject.SetActive(false);
                        starType = System.Convert.ToByte(objName[1]);
                        if (starType == 0)
                        {
                            // Zero gets a localized default label; any other option copies the
                            // text of the clicked label.
                            buttonlabel[0].text = Common.getLocaleString("cs_AllSoldierListMediator_1608_7");
                        }
                        else
                        {
                            buttonlabel[0].text = sender.GetComponent<UILabel>().text;
                        }
                        // The list is rebuilt with the same three-way choice as the other filters:
                        // recycle list or plain list when no filter is set, showChangeList
                        // otherwise.
                        if (propertyType == 0 && starType == 0 && jobType == 0)
                        {
                            if (isdelect)
                            {
                                showDelectSoldierList();
                            }
                            else
                            {
                                showSoldierList();
                            }
                        }
                        else
                        {
                            showChangeList(propertyType, starType, jobType);
                        }
                        // The highlight moves 30 units lower for each option. Example: starType 2
                        // gives y = 63 - 60 = 3.
                        selectbgUI.transform.localPosition = new UnityEngine.Vector3(0.0f, 63.0f - starType * 30.0f, 0.0f);

                        // The option panel is closed, then all recycle marks and delectCount are
                        // reset together.
                        if (showSelectRectg != null)
                        {
                            GameObject.Destroy(showSelectRectg);
                        }

                        foreach (System.Collections.Generic.KeyValuePair<int, SoldierData> temp in myInfo.Soldiers)
                        {
                            SoldierData s = myInfo.Soldiers[temp.Key];
                            s.isdelect = false;
                        }
                        delectCount = 0;
                    }
                    else if (objName[0].Equals("selectJob"))
                    {
                        //职业排序
                        jumpChurchLabel.gameObject.SetActive(false);
                        jumpChurchButton.gameObject.SetActive(false);
                        // The job filter follows the same steps as the quality filter, with its
                        // own byte and button label.
                        jobType = System.Convert.ToByte(objName[1]);
                        if (jobType == 0)
                        {
                            buttonlabel[1].text = Common.getLocaleString("cs_AllSoldierListMediator_1608_8");
                        }
                        else
                        {
                            buttonlabel[1].text = sender.GetComponent<UILabel>().text;
                        }
                        if (propertyType == 0 && starType == 0 && jobType == 0)
                        {
                            if (isdelect)
                            {
                                showDelectSoldierList();
                            }
                            else
                            {
                                showSoldierList();
                            }
                        }
                        else
                        {
                            showChangeList(propertyType, starType, jobType);
                        }
                        // Example: jobType 1 gives y = 63 - 30 = 33.
                        selectbgUI.transform.localPosition = new UnityEngine.Vector3(0.0f, 63.0f - jobType * 30.0f, 0.0f);
                        if (showSelectRectg != null)
                        {
                            GameObject.Destroy(showSelectRectg);
                        }
                        foreach (System.Collections.Generic.KeyValuePair<int, SoldierData> temp in myInfo.Soldiers)
                        {
                            SoldierData s = myInfo.Soldiers[temp.Key];
                            s.isdelect = false;
                        }
                        delectCount = 0;
                    }
                    else if (objName[0].Equals("selectProperty"))
                    {
                        //属性排序
                        jumpChurchLabel.gameObject.SetActive(false);
                        jumpChurchButton.gameObject.SetActive(false);
                        // Property options are stored one higher than their segment, so segment 0
                        // becomes propertyType 1. Example: "selectProperty_2" gives propertyType
                        // 3.
                        propertyType = (byte)(System.Convert.ToByte(objName[1]) + 1);
                        if (propertyType == 0)
                        {
                            buttonlabel[2].text = Common.getLocaleString("cs_AllSoldierListMediator_3622_0");
                        }
                        else
                        {
                            buttonlabel[2].text = sender.GetComponent<UILabel>().text;
                        }
                        Debug.Log("propertyType =" + propertyType);
                        if (propertyType == 0 && starType == 0 && jobType == 0)
                        {
                            if (isdelect)
                            {
                                showDelectSoldierList();
                            }
                            else
                            {
                                showSoldierList();
                            }
                        }
                        else
                        {
                            showChangeList(propertyType, starType, jobType);
                        }

                        // The offset uses propertyType - 1, so option 0 sits at y 78 and option 2
                        // at 78 - 60 = 18. Here the marks and delectCount are left as they are,
                        // unlike in the star and job filters.
                        selectbgUI.transform.localPosition = new UnityEngine.Vector3(0.0f, 78.0f - (propertyType - 1) * 30.0f, 0.0f);
                        if (showSelectRectg != null)
                        {
                            GameObject.Destroy(showSelectRectg);
                        }
                    }
                    else if (objName[0].Equals("delectSoldier"))
                    {			
                        // Rows of the dedicated recycle list carry the soldier key in segment 2.
                        // They toggle the mark with the same limit of 10 and the same sprite
                        // changes as the AllSoldier recycle branch.
                        SoldierData tempsoldierData = myInfo.Soldiers[System.Convert.ToInt32(objName[2])];
                        if (tempsoldierData.isdelect == false)
                        {
                            if (delectCount < 10)
                            {
                                delectCount++;
                                tempsoldierData.isdelect = true;
                                UISprite[] sprites;
                                sprites = sender.GetComponentsInChildren<UISprite>();
                                foreach (UISprite child in sprites)
                                {
                                    if (child.name.Equals("delectok"))
                                    {
                                        child.enabled = true;
                                    }
                                    else
                                    {
                                        child.color = new UnityEngine.Color32(80, 80, 80, 255);
                                    }
                                }
                            }
                            else
                            {
                                Debug.Log("inininin");
                                gameStatus.TipsType = 2;
                                gameStatus.dialogTips = Common.getLocaleString("cs_AllSoldierListMediator_1935");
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
                        else
                        {
                            // Unmarking lowers delectCount and restores the sprites, which keeps
                            // the tally equal to the number of marked soldiers.
                            delectCount--;
                            tempsoldierData.isdelect = false;
                            UISprite[] sprites;
                            sprites = sender.GetComponentsInChildren<UISprite>();
                            foreach (UISprite child in sprites)
                            {
                                if (child.name.Equals("delectok"))
                                {
                                    child.enabled = false;
                                }
                                else
                                {
                                    child.color = new UnityEngine.Color32(255, 255, 255, 255);
                                }
                            }
                        }
                    }
                    break;
            }
        }

    }
}
