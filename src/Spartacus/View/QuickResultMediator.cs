/*
 * Runs a series of automatic fight rounds and lists each round's experience, gold and result text
 * as the server reports them. When the view is ready, it sends the auto-fight request with the id
 * and round count from the game status, and may also report a newbie task as finished. Replies
 * arrive as MSG_EXPLORE notifications in processQuickResult, which fills the per-round arrays,
 * advances quicknum and rebuilds the whole list through Init. Closing before all rounds are in
 * sends a stop request and sets isclose. The stop reply opens an information dialog whose result
 * comes back through OnDialogResult and, after an early close, removes this mediator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using PureMVC.Interfaces;
using PureMVC.Patterns;

using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.util;

using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;

namespace Assets.valdaren.Spartacus.View
{
    class QuickResultMediator : ValdarenMediator
    {
        public new const string MEDIATOR_NAME = "Mediator_QuickResultMediator";
        GameStatusVO gameStatus;
        MyInfoVo myInfo;
        QuickResultView quickResultView;
        GameObject quickresult;
        UIPanel quickResultPanel;
        UIScrollView quickResultDragPanel;
        UIGrid quickResultGrid;
        /// <summary>
        /// A single reader reused for every reply; processQuickResult resets its buffer and
        /// position each time.
        /// </summary>
        DataInputStream dis = new DataInputStream();
        private UITimerLabel time;
        /// <summary>
        /// The number of rounds with stored results, which is also the slot the next result is
        /// written to. It stops growing once it reaches QuickResultcount.
        /// </summary>
        private int quicknum;
        /// <summary>
        /// Set when the player closes before all rounds are in. It decides which result string the
        /// stop dialog reports back.
        /// </summary>
        private bool isclose;
        /// <summary>
        /// Parallel arrays with one slot per round. processQuickResult writes them and Init reads
        /// them at the same index.
        /// </summary>
        private int[] exp = new int[10];
        private int[] money = new int[10];
        private string[] resultstring = new string[10];
        public QuickResultMediator()
            : base(MEDIATOR_NAME, new GameObject("QuickResultView").AddComponent<QuickResultView>(), false)
        {

        }

        public override void OnRegister()
        {
            base.OnRegister();
            SendNotification("MEDIATOR_NAME_SHOW_LOADING");
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> msgList = new List<string>();
            // HandleNotification acts only on the name "MSG_EXPLORE", so replies are processed
            // only when this registered name is that string.
            msgList.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_EXPLORE]);
            return msgList;
        }

        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            quickResultView = this.ViewComponent as QuickResultView;
            quickresult = quickResultView.getPane("QuickResultView").gameObject;
            quickResultPanel = quickResultView.getPane("quick_list");
            quickResultDragPanel = quickResultPanel.GetComponent<UIScrollView>();
            // The grid is added at run time with 350 by 180 cells stacked vertically, the same
            // size as the collider Init gives each row.
            quickResultDragPanel.disableDragIfFits = true;
            quickResultGrid = quickResultPanel.gameObject.AddComponent<UIGrid>();
            quickResultGrid.cellWidth = 350;
            quickResultGrid.cellHeight = 180;
            quickResultGrid.arrangement = UIGrid.Arrangement.Vertical;
            quickResultDragPanel.showScrollBars = UIScrollView.ShowCondition.Always;
            quickResultDragPanel.verticalScrollBar = quickResultView.getScrollBar("scrollbar");
            // Requests are handed over by assigning a Message to the socket proxy's Data. Here the
            // id goes as a short and the round count as a byte.
            Message msg = new Message(MSG_Define.MSG_EXPLORE, MSG_Define.MSG_EXPLORE_PLACE_AUTOFIGHT);
            msg.writeShort(this.gameStatus.QuickResultid);
            msg.writeByte(this.gameStatus.QuickResultcount);
            Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
            // Only while newbie task slot 16 is still 0: the index is stored on the shared status
            // and then sent as a client-finished task message.
            if (this.gameStatus.NewbieTask[16] == 0)
            {
                this.gameStatus.NewBieTaskIndex = 16;
                Message m = new Message(MSG_Define.MSG_TASK, MSG_Define.MSG_TASK_CLIENTFINISH);
                m.writeByte(this.gameStatus.NewBieTaskIndex);
                Facade.RetrieveProxy("PROXY_SocketProxy").Data = m;
            }
            SendNotification("MEDIATOR_NAME_HIDE_LOADING");
        }

        /// <summary>
        /// Rebuilds the list from scratch: curround rows of stored results, then one last row. That
        /// row is a countdown for the next round while curround is below num, or a single closing
        /// label once all rounds are in.
        /// </summary>
        private void Init(int curround, int num)
        {
            // Stops any spring motion on the panel before its rows are replaced.
            if (quickResultPanel.gameObject.GetComponent<SpringPanel>() != null)
                quickResultPanel.gameObject.GetComponent<SpringPanel>().enabled = false;
            // Every row carries a BoxCollider, so the colliders locate the old rows. Each row is
            // detached before Destroy because Unity destroys objects at the end of the frame, and
            // the old rows would otherwise stay under the panel alongside the new ones until then.
            BoxCollider[] boxcollider = quickResultPanel.gameObject.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider b in boxcollider)
            {
                b.transform.parent = null;
                UnityEngine.Object.Destroy(b.gameObject);
            }

            for (int i = 0; i < curround; i++)
            {
                // Row names use two hex digits, so i = 10 gives ItemList_0a.
                GameObject itemobj = quickResultView.AddSprite(quickResultPanel.gameObject, "ItemList_" + i.ToString("x2"), Vector3.zero, Vector3.one);
                // Rounds are numbered from 1, so i = 0 is labelled with 1.
                UILabel labteam = quickResultView.AddLabel(itemobj, "roundlab", string.Empty, Common.getLocaleString("cs_QuickResultMediator_84_0") + (i + 1) + Common.getLocaleString("cs_QuickResultMediator_84_1"), Color.yellow, new Vector3(-120, 15, -1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                UISprite expImg = quickResultView.AddImage(itemobj, "expicon", "battleFieldAtlas", "expicon", new Vector3(-100, -20, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                UISprite goldImg = quickResultView.AddImage(itemobj, "goldicon", "battleFieldAtlas", "goldicon", new Vector3(50, -20, -1), new Vector3(35, 35, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                UILabel explab = quickResultView.AddLabel(itemobj, "explab", string.Empty, string.Empty + exp[i], Color.white, new Vector3(-70, -20, -1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Left);
                UILabel goldlab = quickResultView.AddLabel(itemobj, "goldlab", string.Empty, string.Empty + money[i], Color.white, new Vector3(80, -20, -1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Left);
                UILabel itemlab = quickResultView.AddLabel(itemobj, "itemlab", string.Empty, Common.getLocaleString("cs_QuickResultMediator_89_0"), Color.yellow, new Vector3(-120, -50, -1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                UILabel noitem = quickResultView.AddLabel(itemobj, "noitem", string.Empty,resultstring[i], Color.white, new Vector3(-160, -100, -1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Left);
                noitem.width = 320;
                NGUIFix26To35.SetUILabelOverflow(noitem, "ResizeHeight");
                quickResultView.AddBoxCollider(itemobj, new Vector3(0, -65, -1), new Vector3(350, 180, 1));
                itemobj.AddComponent<UIDragScrollView>();
            }
            // More rounds are pending. For example, with 2 of 5 done, the waiting row is labelled
            // 3.
            if (curround < num)
            {
                GameObject itemobj1 = quickResultView.AddSprite(quickResultPanel.gameObject, "ItemList_99", Vector3.zero, Vector3.one);
                UILabel labteam1 = quickResultView.AddLabel(itemobj1, "roundlab", string.Empty, Common.getLocaleString("cs_QuickResultMediator_84_0") + (curround + 1) + Common.getLocaleString("cs_QuickResultMediator_84_1"), Color.yellow, new Vector3(-120, 15, -1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                UILabel wait=quickResultView.AddLabel(itemobj1, "wait", string.Empty, Common.getLocaleString("cs_QuickResultMediator_102_0"), Color.yellow, new Vector3(0, -20, -1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                // The countdown is given 4, formatted by the hours, minutes and seconds pattern
                // below.
                time = quickResultView.AddCountDown(itemobj1, "time", string.Empty, 4, Color.red, new Vector3(80, -20, -1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                time.Pattern = "%h:%m:%s";
                time.color = Color.red;
                quickResultView.AddBoxCollider(itemobj1, new Vector3(0, -65, -1), new Vector3(350, 180, 1));
                itemobj1.AddComponent<UIDragScrollView>();
            }
            else
            {
                GameObject itemobj1 = quickResultView.AddSprite(quickResultPanel.gameObject, "ItemList_99", Vector3.zero, Vector3.one);
                UILabel labteam1 = quickResultView.AddLabel(itemobj1, "roundlab", string.Empty, Common.getLocaleString("cs_QuickResultMediator_112_0"), Color.yellow, Vector3.zero, Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                quickResultView.AddBoxCollider(itemobj1, new Vector3(0, -65, -1), new Vector3(350, 180, 1));
                itemobj1.AddComponent<UIDragScrollView>();
            }
            // Moves the scrollbar to 1, the end of its range, through a delayed helper.
            UIScrollBarDelaySetting.SetValue(quickResultView.getScrollBar("scrollbar"),1, 0);
            NGUIFix26To35.SetGridPositon(quickResultDragPanel, quickResultGrid, new Vector3(0, 130, -2));
        }
        /// <summary>
        /// Byte 0 of the payload is skipped and byte 1 picks the sub-command. For an auto-fight
        /// reply, the next byte picks the case: 2 only redraws; 1 stores the round's exp, gold and
        /// text, read in that order; 0 stores zeros with a fixed locale text. Any other value is
        /// ignored.
        /// </summary>
        public void processQuickResult(byte[] data)
        {
            dis.setBuffer(data);
            dis.setPosition(1);
            switch (dis.readByte())
            {
                case MSG_Define.MSG_EXPLORE_PLACE_AUTOFIGHT:
                    byte quickresultcmd = dis.readByte();
                    switch (quickresultcmd)
                    {
                        case 2:
                            Init(this.quicknum, this.gameStatus.QuickResultcount);
                            break;
                        case 1:
                            this.exp[this.quicknum] = dis.readInt();
                            this.money[this.quicknum] = dis.readInt();
                            this.resultstring[this.quicknum] = dis.readString();
                            // quicknum never passes QuickResultcount. With a count of 3, the third
                            // result moves it to 3, and any further result overwrites slot 3
                            // without advancing.
                            if (this.quicknum < this.gameStatus.QuickResultcount)
                            {
                                this.quicknum++;
                            }
                            Init(this.quicknum, this.gameStatus.QuickResultcount);
                            break;
                        case 0:
                            this.exp[this.quicknum] = 0;
                            this.money[this.quicknum] = 0;
                            this.resultstring[this.quicknum] = Common.getLocaleString("cs_QuickResultMediator_150_0");
                            if (this.quicknum < this.gameStatus.QuickResultcount)
                            {
                                this.quicknum++;
                            }
                            Init(this.quicknum, this.gameStatus.QuickResultcount);
                            break;
                    }
                    break;
                // The stop reply's string becomes the dialog caption. The dialog reports back
                // through eventDispatcher: closeQuickResult after an early close, which removes
                // this list in OnDialogResult, and cancel otherwise, which leaves it open.
                case MSG_Define.MSG_EXPLORE_PLACE_AUTOFIGHT_STOP:
                    if (isclose)
                    {
                        SendNotification("CMD_PopupMenuCommand",
                           new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                           new object[] { OptionDialogMediator.DialogType.Information, eventDispatcher, Common.getLocaleString("cs_ChurchMediator_710_0"), dis.readString(), new string[] { "closeQuickResult"} }));
                    }
                    else
                    {
                        SendNotification("CMD_PopupMenuCommand",
                              new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                              new object[] { OptionDialogMediator.DialogType.Information, eventDispatcher, Common.getLocaleString("cs_ChurchMediator_710_0"), dis.readString(), new string[] { "cancel"} }));
                    }
                    break;
            }
        }

        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {
                case "MSG_EXPLORE":
                    processQuickResult(notification.Body as byte[]);
                    break;
            }
        }
        public override void OnDialogResult(string result)
        {
            string[] s = result.Split('_');
            base.OnDialogResult(result);
            // Only the result set by an early close removes the mediator.
            if (result.Equals("closeQuickResult"))
            {
                 Facade.RemoveMediator(MEDIATOR_NAME);
            }
                
        }
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            switch (sender.name)
            {
                case "closeButton"://关闭面板
                    // While rounds are pending, the server is asked to stop and the window stays
                    // until the stop reply's dialog is answered; once all results are in, it
                    // closes at once.
                    if (quicknum < gameStatus.QuickResultcount)
                    {
                        isclose = true;
                        Message msg = new Message(MSG_Define.MSG_EXPLORE, MSG_Define.MSG_EXPLORE_PLACE_AUTOFIGHT_STOP);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                    }
                    else
                    {
                        Facade.RemoveMediator(MEDIATOR_NAME);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
