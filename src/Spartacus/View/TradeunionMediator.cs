/*
 * Drives the legion window: once the view is built it looks up the panels, labels and tab buttons,
 * fills the header labels, builds a horizontally scrolling row of seven bonus boxes and starts on
 * the activity tab. Opening the ranking tab or paging left or right hands a socket message with a
 * page byte to the socket proxy. Replies arriving as MSG_HALL or MSG_FIGHTFIELD notifications are
 * read through the shared DataInputStream into the rank, nickname and rankLevel arrays and length,
 * which ShowTradeunionList draws as rows. Clicking a row highlights it and shows a child menu
 * whose buttons open Yes/No dialogs. HandleNotification and OnClick write to fields assigned in
 * OnInitializeViewCompleted.
 */
using System;
using Assets.valdaren.framework.impl;
using PureMVC.Interfaces;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Controller;
using Assets.valdaren.Spartacus.View.Component;
using UnityEngine;
using System.Collections.Generic;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.Net;

namespace Assets.valdaren.Spartacus.View
{
    class TradeunionMediator : ValdarenMediator
    {
        //军团界面
        public const string MEDIATOR_NAME = "MEDIATOR_TradeunionMediator";

        /// <summary>
        /// Shared game status read from its proxy in OnRegister; the top-up button clears its IsVip
        /// flag.
        /// </summary>
        private GameStatusVO gameStatus;
        private byte[] status;
        /// <summary>
        /// Player data read from its proxy in OnRegister; supplies the money and gold labels and
        /// the nickname that ShowTradeunionList compares to colour the player's own row.
        /// </summary>
        private MyInfoVo myInfo;

        private TradeunionView tradeunionView;
        private UIPanel tradeunionPanel;//军团主面板
        private UIPanel loginBonus;//底部登陆奖励
        private UIPanel TradeunionActivity;//军团活动界面


        private UIPanel TradeunionList;//排行界面
        private UIScrollView bonusListDragPanel;//底部登陆奖励滚动列表
        private UIGrid bonusGuid;
        private UIPanel panChildList;//排行玩家选择项

        private UIPanel TradeunionBoard;//面板主框
        private GameObject tradeuniong;

        private UILabel labmoney;//黄金
        private UILabel labgold;//砖石


        private UILabel labBianconeri_Contribution;//军团贡献
        private UILabel labPersonal_Contribution;//个人贡献


        private UILabel lablegion;//军团名
        private UILabel lablevel;//军团等级

        private UILabel lablegatus;//军团长
        private UILabel labnum;//人数

        private UILabel labonline;//在线人数

        private UILabel labnoticemsg;//公告内容


        /// <summary>
        /// Index 0 shows the TradeunionActivity panel and index 1 the TradeunionList panel;
        /// selectTab loops over exactly these two.
        /// </summary>
        private UIImageButton[] butTab = new UIImageButton[2];
        /// <summary>
        /// Starts at -1, which matches no tab, so the first selectTab call restyles both buttons.
        /// </summary>
        private int selectedTabNum = -1;


        /// <summary>
        /// Parallel arrays filled by processHall action 26: entry i of rank, nickname and rankLevel
        /// describe the same row, and all three are sized by length.
        /// </summary>
        private byte[] rank;
        private string[] nickname;//昵称
        private byte[] rankLevel;//等级
        /// <summary>
        /// Entry count from the last action 26 reply; it stays 0 until one arrives, so
        /// ShowTradeunionList draws no rows before then and never touches the still-null arrays.
        /// </summary>
        private byte length;//长度
        /// <summary>
        /// Ranking page sent with each list request; the arrow buttons keep it between 0 and 9.
        /// </summary>
        private int index;

        /// <summary>
        /// Container for the ranking rows; each ShowTradeunionList call destroys it and builds a
        /// new one, so old rows do not pile up under new ones.
        /// </summary>
        private GameObject ranklistg;
        /// <summary>
        /// Highlight sprite on the last clicked ranking row, replaced on each new row click.
        /// </summary>
        private UISprite tempsender;
        /// <summary>
        /// One reader shared by HandleNotification, processHall and processFightField; each resets
        /// the buffer and position before reading, so no read state carries from one message to the
        /// next.
        /// </summary>
        DataInputStream dis = new DataInputStream();//数据类
        /// <summary>
        /// The constructor creates a new GameObject carrying a TradeunionView and passes it to
        /// ValdarenMediator as the view component under MEDIATOR_NAME.
        /// </summary>
        public TradeunionMediator() : base(MEDIATOR_NAME, new GameObject("TradeunionView").AddComponent<TradeunionView>(), false)
        { }
        public override IList<string> ListNotificationInterests()
        {
            // Besides the info-changed notification, one entry of MSG_Define.MSG_HEADER_NAME is
            // subscribed; HandleNotification routes byte messages by the names MSG_FIGHTFIELD and
            // MSG_HALL.
            IList<string> result = new List<string>();
            result.Add("NOTIFICATION_MYINFO_CHANGED");
            result.Add(MSG_Define.MSG_HEADER_NAME[2]);
            return result;
        }

        public override void OnRegister()
        {
            // The loading indicator shown here is hidden at the end of OnInitializeViewCompleted,
            // bracketing view construction.
            SendNotification(LoadingMediator.SHOW_LOADING);
            base.OnRegister();
            // Both proxies are looked up by name and their data cast with as, so data of another
            // type gives null here.
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
        }
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
            tradeunionView = ViewComponent as TradeunionView;
            //部 登陆奖励
            loginBonus = tradeunionView.getPane("panLoginBonus");
            //军团活动
            TradeunionActivity = tradeunionView.getPane("TradeunionActivity");
            //排行
            TradeunionList = tradeunionView.getPane("TradeunionList");
            //排行子菜单
            panChildList = tradeunionView.getPane("panChildList");
            //选项卡
            butTab[0] = tradeunionView.getImageButton("butTab_0");
            butTab[1] = tradeunionView.getImageButton("butTab_1");

            //面板中数值
            labmoney = tradeunionView.getLabel("labMoney");
            labgold = tradeunionView.getLabel("labGold");

            // The notice label is fixed at width 180 with at most six lines and set through the
            // NGUI compatibility helper to grow its height to fit the text.
            labnoticemsg = tradeunionView.getLabel("labnoticemsg");
            labnoticemsg.text = "虽然喁喁右井夼百是顺中蝇营狗苟林虽然喁喁右井夼百是顺中蝇营狗苟林虽然喁喁右井夼百是顺中蝇营狗苟林";
            labnoticemsg.width = 180;
            labnoticemsg.maxLineCount = 6;
            NGUIFix26To35.SetUILabelOverflow(labnoticemsg, "ResizeHeight");



            lablegion = tradeunionView.getLabel("lablegion");
            lablevel = tradeunionView.getLabel("lablevel");

            lablegatus = tradeunionView.getLabel("lablegatus");
            labnum = tradeunionView.getLabel("labnum");

            labonline = tradeunionView.getLabel("labonline");

            labBianconeri_Contribution = tradeunionView.getLabel("Bianconeri_Contribution");
            labPersonal_Contribution = tradeunionView.getLabel("Personal_Contribution");

            // The handler for this notification writes labmoney, labgold and the other header
            // labels, so every one of them is looked up above before it is sent.
            SendNotification("NOTIFICATION_MYINFO_CHANGED");//更新界面信息

            // Initial state: activity panel shown, ranking panel and child menu hidden, tab 0
            // styled as selected.
            TradeunionActivity.gameObject.SetActive(true);


            TradeunionList.gameObject.SetActive(false);


            panChildList.gameObject.SetActive(false);
            selectTab(0);



            // The grid is added to the login bonus panel at runtime with 120 by 120 cells laid out
            // horizontally; ShowTradeunion fills it and then positions it inside the scroll view.
            bonusListDragPanel = loginBonus.gameObject.GetComponent<UIScrollView>();
            bonusGuid = loginBonus.gameObject.AddComponent<UIGrid>();
            bonusGuid.cellWidth = 120;
            bonusGuid.cellHeight = 120;
            bonusGuid.arrangement = UIGrid.Arrangement.Horizontal;
            bonusListDragPanel.showScrollBars = UIScrollView.ShowCondition.OnlyIfNeeded;
            {
                //添加滚动物品
                ShowTradeunion();
            }
            SendNotification(LoadingMediator.HIDE_LOADING);
        }


        // 点击选项卡的方法
        private void selectTab(int index)
        {
            // Restyles both tabs: the chosen one gets the pressed sprite for every state, a white
            // label and is disabled so it cannot be clicked again; the other gets the normal
            // sprite, a grey (170, 170, 170) label and is enabled.
            if (selectedTabNum != index)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (i == index)
                    {

                        butTab[i].normalSprite = "voltagepressbutton";
                        butTab[i].pressedSprite = "voltagepressbutton";
                        butTab[i].hoverSprite = "voltagepressbutton";
                        butTab[i].disabledSprite = "voltagepressbutton";

                        UISprite sprite = butTab[i].gameObject.GetComponentInChildren<UISprite>();
                        sprite.spriteName = "voltagepressbutton";


                        UILabel label = butTab[i].gameObject.GetComponentInChildren<UILabel>();
                        label.color = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
                        butTab[i].isEnabled = false;
                    }
                    else
                    {
                        butTab[i].normalSprite = "voltagebutton";
                        butTab[i].pressedSprite = "voltagebutton";
                        butTab[i].hoverSprite = "voltagebutton";
                        butTab[i].disabledSprite = "voltagebutton";


                        UISprite sprite = butTab[i].gameObject.GetComponentInChildren<UISprite>();

                        sprite.spriteName = "voltagebutton";
                        UILabel label = butTab[i].gameObject.GetComponentInChildren<UILabel>();
                        label.color = new Color32((byte)170, (byte)170, (byte)170, (byte)255);
                        butTab[i].isEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Byte 0 of the message is skipped and byte 1 is the action. Action 25 redraws the ranking
        /// from the arrays already held; action 26 carries a count byte followed, for each entry,
        /// by a rank byte, a string nickname and a level byte.
        /// </summary>
        private void processHall(byte[] data)
        {
            dis.setBuffer(data);
            dis.setPosition(1);
            int action = dis.readByte();
            switch (action)
            {
                case 25:

                    ShowTradeunionList();


                    break;
                case 26:
                    // Example: a count of 2 allocates three arrays of length 2 and does six reads,
                    // rank, name and level for entry 0, then the same for entry 1. The count is
                    // one byte, so at most 255 entries.
                    length = dis.readByte();
                    rank = new byte[length];
                    nickname = new string[length];
                    rankLevel = new byte[length];
                    for (int i = 0; i < length; i++)
                    {

                        rank[i] = dis.readByte();
                        nickname[i] = dis.readString();
                        rankLevel[i] = dis.readByte();

                    }



                    // A reply with zero entries still replaces the arrays and sets length to 0 but
                    // does not redraw, so the rows already on screen stay until the next redraw.
                    if (length >= 1)
                    {

                        ShowTradeunionList();
                    }


                    break;








                default:
                    break;
            }
        }


        public override void HandleNotification(INotification notification)
        {
            // The buffer is set before the base call and the dispatch; processHall and
            // processFightField set it again from the same body, so their reads also start at
            // position 1.
            dis.setBuffer(notification.Body as byte[]);
            dis.setPosition(1);
            base.HandleNotification(notification);
            switch (notification.Name)
            {

                // Money and gold come from myInfo; the contribution, legion, level, leader, member
                // count and online labels are given fixed text.
                case "NOTIFICATION_MYINFO_CHANGED":
                    labmoney.text = "" + myInfo.Money;
                    labgold.text = "" + myInfo.Gold;

                    labBianconeri_Contribution.text = "军团贡献：880800";
                    labPersonal_Contribution.text = "个人贡献：898989";


                    lablegion.text = "军团：山山山";
                    lablevel.text = "等级：99";

                    lablegatus.text = "军团长：布来克";
                    labnum.text = "总人数:88";

                    labonline.text = "在线人数:22/88";



                    break;
                case "MSG_FIGHTFIELD":
                    processFightField(notification.Body as byte[]);
                    break;

                case "MSG_HALL":
                    processHall(notification.Body as byte[]);
                    break;
            }
        }

        /// <summary>
        /// Only action 5 is handled, and it just redraws the ranking rows from the arrays
        /// processHall last filled.
        /// </summary>
        private void processFightField(byte[] data)
        {
            dis.setBuffer(data);
            dis.setPosition(1);
            int action = dis.readByte();
            switch (action)
            {
                case 5:

                    ShowTradeunionList();


                    break;
                default:
                    break;
            }
        }













        //添加头部滚动列表
        public void ShowTradeunion()
        {
            // Seven boxes named build_00 to build_06, the index formatted as two hex digits. Each
            // gets an 80 by 120 background, a 120 by 120 collider so it receives touches, and a
            // UIDragScrollView so dragging on a box scrolls the bonus scroll view.
            for (int i = 0; i < 7; i++)
            {

                GameObject box = tradeunionView.AddSprite(loginBonus.gameObject, "build_" + i.ToString("x2"), Vector3.zero, Vector3.one);






                tradeunionView.AddImage(box, "bonusbg_" + i, "newgeneralAtlas", "voltagerect", Vector3.zero, new Vector3(80, 120, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

                tradeunionView.AddBoxCollider(box, new Vector3(0f, 0f, 0f), new Vector3(120, 120, 1f));
                box.AddComponent<UIDragScrollView>();
            }










            // Called after all boxes are added, placing the grid at (0, -72, -1) inside the scroll
            // view.
            NGUIFix26To35.SetGridPositon(bonusListDragPanel, bonusGuid, new Vector3(0, -72, -1));
        }

        public void ShowTradeunionList()
        {

            if (ranklistg != null)
            {
                UnityEngine.Object.Destroy(ranklistg);
            }
            ranklistg = tradeunionView.AddSprite(TradeunionList.gameObject, "RankList", Vector3.zero, Vector3.one);
            for (int i = 0; i < length; i++)
            {
                // The player's own row, found by nickname equality with myInfo, is drawn in
                // yellow; all others are white.
                bool ismy = myInfo.Nickname == nickname[i];
                // Rows step down 35 units from y = 125, so row 0 sits at 125 and row 3 at 20.
                // Names use two hex digits, so row 10 is tradeunionlist_0a; OnClick splits on '_'
                // and matches the tradeunionlist prefix to select a row.
                GameObject tradeunion = tradeunionView.AddSprite(ranklistg, "tradeunionlist_" + i.ToString("x2"), new Vector3(0, 125 - (i * 35), -1), Vector3.one);

                tradeunionView.AddLabel(tradeunion, "nickname_" + i.ToString("x2"), string.Empty, nickname[i], ismy ? Color.yellow : Color.white,
                     new Vector3(-275, 0, -1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                tradeunionView.AddLabel(tradeunion, "rank_" + i.ToString("x2"), string.Empty, "" + rank[i], ismy ? Color.yellow : Color.white,
                    new Vector3(-167, 0, -1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                tradeunionView.AddLabel(tradeunion, "rankLevel_" + i.ToString("x2"), string.Empty, "" + rankLevel[i], ismy ? Color.yellow : Color.white,
                    new Vector3(-67, 0, -1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                // The job, contribution and online columns get the same fixed text on every row;
                // only nickname, rank and level come from the parsed reply.
                tradeunionView.AddLabel(tradeunion, "job_" + i.ToString("x2"), string.Empty, "职业", ismy ? Color.yellow : Color.white,
                    new Vector3(47, 0, -1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                tradeunionView.AddLabel(tradeunion, "contribute_" + i.ToString("x2"), string.Empty, "88888", ismy ? Color.yellow : Color.white,
                    new Vector3(157, 0, -1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                tradeunionView.AddLabel(tradeunion, "online_" + i.ToString("x2"), string.Empty, "30日前", ismy ? Color.yellow : Color.white,
                    new Vector3(275, 0, -1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);



                // The 700 by 30 collider makes the whole row clickable, so a click reaches OnClick
                // with the row's name.
                tradeunionView.AddBoxCollider(tradeunion, new Vector3(0f, 0f, 0f), new Vector3(700, 30, tradeunionView.getBoxColliderZValue()));

            }

        }
        /// <summary>
        /// The result strings are the button ids passed to the Yes/No dialogs opened from the child
        /// menu in OnClick; "cancel" matches none of these branches.
        /// </summary>
        public override void OnDialogResult(string result)
        {
            base.OnDialogResult(result);
            if (result.Equals("toChildTargetRemove"))
            {

                // 删除
            }
            else if (result.Equals("toChildTargeTmake"))
            {

                // 转让
            }
            else if (result.Equals("toChildTargetLift"))
            {

                // 提升
            }
            else if (result.Equals("toChildTargeJoin"))
            {


                // 添加好友
            }
        }



        public override void OnClick(GameObject sender)
        {
            // Split before the switch so the default case can test the name prefix; a name without
            // '_' gives a one-element array.
            string[] cmd = sender.name.Split('_');

            base.OnClick(sender);
            switch (sender.name)
            {
                case "closeButton":
                    // Removing the mediator by its name closes the whole legion window.
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
                case "closechildButton":
                    panChildList.gameObject.SetActive(false);
                    break;
                case "butTab_0":
                    selectTab(0);
                    TradeunionActivity.gameObject.SetActive(true);
                    TradeunionList.gameObject.SetActive(false);
                    break;
                // Opening the ranking tab requests page byte 0 with action number 26, the same
                // number processHall reads as the list reply.
                case "butTab_1":
                    selectTab(1);
                    TradeunionActivity.gameObject.SetActive(false);
                    TradeunionList.gameObject.SetActive(true);

                    // The message is handed over by assigning it to the socket proxy's Data.
                    Message m = new Message(2, 26);
                    m.writeByte(0);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = m;
                    break;








                case "setbut":

                    break;
                case "toexit":

                    break;


                case "top_upButton":
                    // Clears IsVip on the shared game status before asking the popup command to
                    // open the VIP view.
                    gameStatus.IsVip = false;
                    SendNotification(PopupMenuCommand.COMMAND_NAME, typeof(VipViewMediator));
                    break;
                case "storeButton":
                    SendNotification(PopupMenuCommand.COMMAND_NAME, typeof(ShopMediator));
                    break;



                // The index is capped at 9, but the request is sent on every click, so pressing
                // right on page 9 asks for page 9 again.
                case "butRightlist"://向右
                    if (index < 9)
                    {
                        index++;
                    }


                    Message m4 = new Message(2, 26);
                    m4.writeByte(index);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = m4;
                    break;


                // Floor of 0; pressing left on page 0 requests page 0 again.
                case "butLeftlist"://向左
                    if (index > 0)
                    {
                        index--;
                    }


                    Message m5 = new Message(2, 26);
                    m5.writeByte(index);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = m5;
                    break;


                case "toChildTargetRemove":

                    // Each child-menu action opens a Yes/No dialog through eventDispatcher whose
                    // first button id equals this case's name, so a confirm comes back to
                    // OnDialogResult under the same string.
                    SendNotification(PopupMenuCommand.COMMAND_NAME,
                        new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                        OptionDialogMediator.DialogType.YesNo, eventDispatcher,
                        "删除",
                        "是否移除XXX",
            new string[] { "toChildTargetRemove", "cancel" }));

                    break;
                case "toChildTargeTmake":
                    SendNotification(PopupMenuCommand.COMMAND_NAME,
                         new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                         OptionDialogMediator.DialogType.YesNo, eventDispatcher,
                         "转让",
                         "是否转让XXX军团",
             new string[] { "toChildTargeTmake", "cancel" }));

                    break;
                case "toChildTargetLift":
                    SendNotification(PopupMenuCommand.COMMAND_NAME,
                           new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                           OptionDialogMediator.DialogType.YesNo, eventDispatcher,
                           "提升",
                           "是否提升军团的职位",
               new string[] { "toChildTargetLift", "cancel" }));

                    break;
                case "toChildTargeJoin":
                    SendNotification(PopupMenuCommand.COMMAND_NAME,
                         new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                         OptionDialogMediator.DialogType.YesNo, eventDispatcher,
                         "添加",
                         "是否添加XXX为好友",
             new string[] { "toChildTargeJoin", "cancel" }));
                    break;

                default:





                    // Row click: the previous highlight sprite is destroyed, a 680 by 30 highlight
                    // is added to the clicked row at depth 210, and the child menu panel is shown
                    // until closechildButton hides it.
                    if (cmd[0].Equals("tradeunionlist"))
                    {
                        if (tempsender != null)
                        {
                            UnityEngine.Object.Destroy(tempsender);
                        }

                        tempsender = tradeunionView.AddImage(sender, "selecticon", "newgeneralAtlas", "voltagerect", new UnityEngine.Vector3(0, 0, -1), new UnityEngine.Vector3(680, 30, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal); ;

                        tempsender.depth = 210;

                        panChildList.gameObject.SetActive(true);



                    }
                    else if (cmd[0].Equals("build"))
                    {
                    }




                    break;
            }
        }
    }
}
