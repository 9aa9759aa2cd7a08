/*
 * Drives the activity-center window: it builds the window, asks the server for activity states and
 * the invite count, and turns server replies and user clicks into UI updates. HandleNotification
 * loads each MSG_ACTIVITY, MSG_HALL or MSG_SHOP byte packet into the shared reader dis, skips its
 * first byte, and hands the packet to processActivity, processHall or processShop, which each read
 * a command byte and then that command's fields. Outgoing requests are handed over by assigning a
 * Message to the socket proxy's Data. Outcomes are shown by writing gameStatus.dialogTips and
 * popping the tips dialog. The gold-ticket purchase plays a five-step digit reveal paced by
 * tween-finished callbacks through pulltype. OnInitializeViewCompleted reads myInfo, so it relies
 * on OnRegister having fetched it first.
 */
using System.Collections.Generic;

using UnityEngine;
using System;
using PureMVC.Interfaces;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.Net;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.util;

namespace Assets.valdaren.Spartacus.View
{
    /// <summary>
    /// * 活动中心Mediator类.
    /// </summary>
    class ActivityMediator:ValdarenMediator
    {

        /// <summary>
        /// Registered under this name; the closeButton and tovip clicks remove the mediator by it.
        /// The new modifier hides a base member of the same name.
        /// </summary>
        public new const string MEDIATOR_NAME = "MEDIATOR_ActivityMediator";

        /// <summary>
        /// Typed view of ViewComponent, set in OnInitializeViewCompleted; every widget lookup below
        /// goes through it.
        /// </summary>
        private ActivityView activityView;

        /// <summary>
        /// Scroll panel holding one tile per valid activity of the selected tab; initActivityList
        /// clears and refills it.
        /// </summary>
        private UIPanel activityListPanel;

        private UIScrollView activityListDragPanel;

        /// <summary>
        /// Added to the list panel at runtime and laid out vertically in 150 by 110 cells.
        /// </summary>
        private UIGrid activityGrid;

        private UIPanel activityMsgPanel;

        private UIScrollView activityMsgDragPanel;

        private UIGrid activityMsgGrid;

        /// <summary>
        /// Shared status object from PROXY_GAMESTATUS; each popup here sets TipsType to 2 and
        /// writes dialogTips into it before the tips dialog is shown.
        /// </summary>
        private GameStatusVO gameStatus;

        /// <summary>
        /// Player data from Proxy_MyInfoProxy; supplies the user id, gold and level used by labels
        /// and analytics.
        /// </summary>
        private MyInfoVo myInfo;


        /// <summary>
        /// The view GameObject and its ActivityView component are created here, before
        /// registration, and passed to the base class as the view component.
        /// </summary>
        public ActivityMediator()
            : base(MEDIATOR_NAME, new GameObject("activityView").AddComponent<ActivityView>(), false)
        {
        }

         public override void OnRegister()
        {
            base.OnRegister();
             
           // The loading indicator stays up until MSG_ACTIVITYMISSION_STATUS is answered.
           SendNotification(LoadingMediator.SHOW_LOADING);

           // Both value objects are cached once at registration; if a proxy's Data is later
           // replaced, these fields keep referring to the old object.
           gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS")
                   .Data as GameStatusVO;
           myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
        }

         public override void OnRemove()
         {
             base.OnRemove();
             // On machines flagged as low memory, the two atlases used by this window are released
             // from the shared resource cache when the window closes.
             if(Configration.isLowMemoryMachine)
             {
                 ResourceCache.Instance.RemoveResource( "activityAtlas" );
                 ResourceCache.Instance.RemoveResource( "newseverAtlas" );
             }
         }

         public override IList<string> ListNotificationInterests()
         {
             // The three header names must equal the literals "MSG_ACTIVITY", "MSG_HALL" and
             // "MSG_SHOP" that HandleNotification switches on, or those packets reach no handler.
             List<String> list = new List<String>();
             list.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_ACTIVITY]);
             list.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_SHOP]);
             list.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_HALL]);
             list.Add(NotificationDefine.NOTIFICATION_MYINFO_CHANGED);
             return list;
         }

        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            // The cast yields null if ViewComponent is not an ActivityView, and every lookup below
            // would then throw.
            activityView = this.ViewComponent as ActivityView;

            ///Tab
            for ( int i = 0;i<BUT_TAB_COUNT ;i++ )
            {
                // Tab buttons are named butTab_0 and butTab_1; the same names are the click ids
                // handled in OnClick.
                butTab [ i ] = activityView.getImageButton ( "butTab_" + i );
            }

            ///领取体力预留域
            pullMoney = activityView.getLabel("pullmoney") ;
            //CDKey输入域预留域
            input = activityView.getSprite("input");
            input1 = activityView.getSprite("input1");
            //用户编号预留域
            userId = activityView.getLabel("userID");
           //活动图片预留域
            activitypicui = activityView.getImage("activitypic");
            //领取体力按钮预留域
            getpowerbut = activityView.getImageButton("getpower");
            //领取作战券预留域
            tovipbut = activityView.getImageButton("tovip");

            userId.text = Common.getLocaleString("cs_ActivityMediator_82_0");
            //好友编号预留域   
            usernumlab = activityView.getLabel("usernumlab");
            // Reads myInfo, so this throws if OnRegister did not find the MyInfo proxy's data.
            usernumlab.text = Common.getLocaleString("cs_ActivityMediator_93_0") + myInfo.Userid;
            //邀请好友编号预留域
            inviternumlab = activityView.getLabel("inviternumlab");
         
            //CDKEY标签预留域
            cdkeylab = activityView.getLabel("cdkeylab");
            cdkeylab.text = Common.getLocaleString("cs_ActivityMediator_96_0");
            
            //邀请好友数量预留域
            txtnum = activityView.getText("txtnum");
            itemnum = txtnum.GetComponentInChildren<UILabel>();

            txtnum1 = activityView.getText("txtnum1");
            itemnum1 = txtnum1.GetComponentInChildren<UILabel>();
            // Shifts the second input's click area to a local center of x = -110.
            txtnum1.GetComponent<BoxCollider>().center = new Vector3(-110f, 0f, -1f);

            pullbag = activityView.getSprite("pullba");
            pullbabutton = activityView.getImage("pullbabutton");

           
            //钱数
            labGold = activityView.getLabel("labGold") ;
            // This mediator listens to NOTIFICATION_MYINFO_CHANGED itself, so this call makes
            // HandleNotification fill labGold right away; labGold must therefore be assigned
            // before it.
            SendNotification(NotificationDefine.NOTIFICATION_MYINFO_CHANGED);
            // Five digit sprites, pullbanum_0 to pullbanum_4, one per decimal place of the
            // revealed reward, filled in by OnObjectTweenOver.
            for (int i = 0; i < pullbaUI.Length; i++)
            {
                pullbaUI[i] = activityView.getImage("pullbanum_" + i);
            }
            pulltweenLabel = activityView.getLabel("pulltweenLabel");

            activityListPanel = activityView.getPane("list_activity");
            activityListDragPanel = activityListPanel.GetComponent<UIScrollView>();
            // With this NGUI flag, dragging is turned off when all tiles fit inside the panel.
            activityListDragPanel.disableDragIfFits = true;
            activityGrid = activityListPanel.gameObject.AddComponent<UIGrid>();
            activityGrid.cellWidth = 150;
            activityGrid.cellHeight = 110;
            activityGrid.arrangement = UIGrid.Arrangement.Vertical;

            // Two requests go out at once: the mission status list, whose reply builds the list
            // and hides the loading indicator, and the invite count, whose reply fills
            // inviternumlab.
            Message message = new Message(MSG_Define.MSG_ACTIVITY, MSG_Define.MSG_ACTIVITYMISSION_STATUS);
            Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;

            Message message4 = new Message(MSG_Define.MSG_ACTIVITY, MSG_Define.MSG_ACTIVITY_INVITER_COUNTER);
            Facade.RetrieveProxy("PROXY_SocketProxy").Data = message4;
         
        }

        public override void OnInputChanged(UIInput sender)
        {
           base.OnInputChanged ( sender ) ;
           // The input's GameObject name picks which field is updated; empty or whitespace-only
           // text leaves the previous value in place.
           switch ( sender.name )
           {
               case "txtnum" :
                   if( !string.Empty.Equals(txtnum.text.Trim()) )
                   {
                       // int.Parse accepts surrounding spaces but throws on non-numeric or
                       // out-of-range text, in which case num keeps its old value.
                       num = int.Parse(txtnum.text); 
                   }        
                 break ;
               case "txtnum1" :
                   if( !string.Empty.Equals(txtnum1.text.Trim()) )
                   {
                       // The CD key is stored as typed, untrimmed, and sent by the cdkey click.
                       num1 = txtnum1.text; 
                   }        
                 break ;
           }
        }
        /// <summary>
        /// 处理充值协议.in.
        /// </summary>
        private void processHall()
        {
           
            // The reader already sits past the header byte, so this is the command byte.
            byte cmd = dis.readByte();
            // Only the MSG_HALL_GETPOWER reply is handled. Other hall commands are ignored.
            if(cmd != MSG_Define.MSG_HALL_GETPOWER )
            {
                return ;
            }
            // A result of 0 means success; any other value is a code turned into display text by
            // Configration.getString.
            short result = dis.readShort();

            Debug.Log("result =" + result);
            if (result == 0)
            {
                // On success the reply carries one more byte, which is inserted between two
                // localized strings.
                byte tcd = dis.readByte();
                gameStatus.TipsType = 2;
                gameStatus.dialogTips = Common.getLocaleString("cs_ActivityMediator_153_0") + tcd +  Common.getLocaleString("cs_ActivityMediator_153_1");
                ///存在Dialog提示,移除并重新弹出
                if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))	//窗口类的mediator都要加如下判断
                {
                    // An open tips dialog is removed and SHOW_TIPS is sent so the new text
                    // appears; with none open, the popup command creates it. The same pattern
                    // recurs throughout this file.
                    Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                    SendNotification(DialogTipsMediator.SHOW_TIPS);
                }
                else
                {
                    SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                }
            }
            else
            {

                gameStatus.TipsType = 2;
                gameStatus.dialogTips = Configration.getString(result);
                ///存在Dialog提示,移除并重新弹出
                if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))	//窗口类的mediator都要加如下判断
                {
                    Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                    SendNotification(DialogTipsMediator.SHOW_TIPS);
                }
                else
                {
                    SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                }
            }
        }

        /// <summary>
        /// 处理活动中心协议.in.
        /// </summary>
        private void processActivity()
        {
            byte cmd = dis.readByte();
            switch (cmd)
            {

                case MSG_Define.MSG_ACTIVITYMISSION_STATUS:
                    // Reply layout: a short count, then count pairs of (short activity id, byte
                    // status). Both arrays are replaced on every reply, so their length equals the
                    // latest count; a negative count makes the allocation throw OverflowException.
                    short count = dis.readShort();
                    status = new int[count];
                    activityid = new short[count];
                    for (int i = 0; i < count; i++)
                    {
                        activityid[i] = dis.readShort();
                        status[i] = dis.readByte();
                    }
                    // The list is built only now, for the remembered tab initType (0 by default),
                    // whose list type code is initType + 1; then the loading indicator shown in
                    // OnRegister is hidden.
                    selectTab(initType);
                    initActivityList(initType + 1);
                    SendNotification(LoadingMediator.HIDE_LOADING);
                    break;
                case MSG_Define.MSG_ACTIVITY_INVITER_ID:
                    // Same outcome handling as processHall: 0 shows a fixed localized message,
                    // anything else the text for that code.
                    short result = dis.readShort();
                    UnityEngine.Debug.LogWarning("result=" + result);
                    if (result == 0)
                    {
                        
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_ActivityMediator_128_0");
                        ///存在Dialog提示,移除并重新弹出
                        if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))	//窗口类的mediator都要加如下判断
                        {
                            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            SendNotification(DialogTipsMediator.SHOW_TIPS);
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }

                    }
                    else
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Configration.getString(result);
                        ///存在Dialog提示,移除并重新弹出
                        if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))	//窗口类的mediator都要加如下判断
                        {
                            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            SendNotification(DialogTipsMediator.SHOW_TIPS);
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }

                    }
                    
                    break;
                case MSG_Define.MSG_ACTIVITY_REWARD:
                    // The single result byte overwrites the status of the activity last clicked;
                    // id maps to slot id - 1, so a request for id 3 writes status[2].
                    byte tresult  = dis.readByte();
                    UnityEngine.Debug.LogWarning("result" + tresult);
                    status[id - 1] = tresult;
                   
                    break;
                case MSG_Define.MSG_ACTIVITY_INVITER_COUNTER:
                    // The invite count is appended to a localized prefix.
                    inviternum = dis.readNumber();
                    inviternumlab.text = Common.getLocaleString("cs_ActivityMediator_95_0") + inviternum;
                    break;
                
            }
        }
        private void processShop()
        {
            byte cmd = dis.readByte();
            switch (cmd)
            {
              
                case MSG_Define.MSG_SHOP_BUYGOLDTICKET_INFO:
                    // curpulltype indexes the tier arrays; readByte gives a byte, so it is never
                    // negative. Tiers 0 to 4 show that tier's value, e.g. tier 2 shows 1000, while
                    // 5 or more shows the other localized text and the button click then answers
                    // with a tip.
                    curpulltype = dis.readByte();
                    UnityEngine.Debug.Log("curpulltype = " + curpulltype);
                    if (curpulltype < 5)
                    {
                        pullMoney.text = Common.getLocaleString("cs_ActivityMediator_242_0") + pullmoney[curpulltype];
                        UnityEngine.Debug.LogWarning("curpulltype=" + curpulltype);
                    }
                    else
                    {
                        pullMoney.text = Common.getLocaleString("cs_ActivityMediator_219_0");
                    }
                    
                    break;
                case MSG_Define.MSG_SHOP_BUYGOLDTICKET:
                    short presult = dis.readShort();
                    UnityEngine.Debug.LogWarning("result=" + presult);
                    // On success all five digits are hidden and five animations are placed 64
                    // units apart from x = -101 (at -101, -37, 27, 91, 155); the first label tween
                    // starts, and pulltype = 1 makes OnObjectTweenOver reveal digit 0 when it
                    // ends.
                    if (presult == 0)
                    {
                        for (int i = 0; i < pullbaUI.Length; i++)
                        {
                            pullbaUI[i].enabled = false;
                        }
                        for (int i = 0; i < numFsa.Length; i++)
                        {
                            numFsa[i] = activityView.AddAnimation(pullbag, "activityanim_" + i, new Vector3(-101 + i * 64, 30, 0), Vector3.one, "activityAtlas", "activityanim", true);
                        }
                        addPositionTween(pulltweenLabel.gameObject, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                        startTween(true);
                        pulltype = 1;
                    }
                    else
                    {
                        // Re-enables the button collider disabled in OnClick, so the player can
                        // try again after the error tip.
                        pullbabutton.gameObject.GetComponent<BoxCollider>().enabled = true; 
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Configration.getString(presult);
                        ///存在Dialog提示,移除并重新弹出
                        if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))	//窗口类的mediator都要加如下判断
                        {
                            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            SendNotification(DialogTipsMediator.SHOW_TIPS);
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }

                    }
                    break;
                case MSG_Define.MSG_SHOP_CDKEY:
                    // The CD key reply uses the same outcome pattern: 0 shows a fixed message, any
                    // other value the text for that code.
                    short cdresult = dis.readShort();
                    if (cdresult == 0)
                    {

                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_ActivityMediator_259_0");
                        ///存在Dialog提示,移除并重新弹出
                        if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))	//窗口类的mediator都要加如下判断
                        {
                            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            SendNotification(DialogTipsMediator.SHOW_TIPS);
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }

                    }
                    else
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Configration.getString(cdresult);
                        ///存在Dialog提示,移除并重新弹出
                        if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))	//窗口类的mediator都要加如下判断
                        {
                            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            SendNotification(DialogTipsMediator.SHOW_TIPS);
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
        /// All packet handlers share one reader: setBuffer swaps in the packet bytes and
        /// setPosition(1) skips the first byte, so each process method starts at the command byte.
        /// </summary>
        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {
                case "MSG_ACTIVITY":
                    dis.setBuffer(notification.Body as byte[]);
                    dis.setPosition(1);
                    this.processActivity();
                    break;
                case "MSG_HALL":
                    dis.setBuffer(notification.Body as byte[]);
                    dis.setPosition(1);
                    this.processHall();
                    break;
                case "MSG_SHOP":
                    dis.setBuffer(notification.Body as byte[]);
                    dis.setPosition(1);
                    this.processShop(); 
                    break;
                case NotificationDefine.NOTIFICATION_MYINFO_CHANGED:
                    // Refreshes the gold label from the cached myInfo, including the call made
                    // during view initialization.
                    labGold.text = "" + myInfo.Gold;
                    break;

            }
        }

        /// <summary>
        /// Shows the detail area for one activity id: every action widget is hidden, the picture
        /// becomes icon_&lt;id&gt;, and the configuration table is scanned to highlight the
        /// matching tile and dim the others. The matching id also picks the one widget shown: 1 the
        /// get-power button, 4 the VIP button, 5 and 6 the two inputs, 2 the gold-ticket panel plus
        /// a request for the current tier.
        /// </summary>
        private void saiyiactivityList(int index)
        {
            input.SetActive(false);
            input1.SetActive(false);
            pullbag.SetActive(false);
            getpowerbut.gameObject.SetActive(false);
            tovipbut.gameObject.SetActive(false);
            activitypicui.spriteName = "icon_" + index;
            for (int i = 0; i < Configration.activityName.Length; i++)
            {

                if (index == Configration.activityId[i][ACTVAL_ID])
                {
                    // activityselectbg is indexed by activity id, so ids must stay below its size
                    // of 30.
                    activityselectbg[index].color = new Color32(255, 255, 255, 255);
                    if (Configration.activityId[i][ACTVAL_ID] == 1)
                    {
                        getpowerbut.gameObject.SetActive(true);
                    }
                    else if (Configration.activityId[i][ACTVAL_ID] == 4)
                    {
                        tovipbut.gameObject.SetActive(true);
                    }
                    else if (Configration.activityId[i][ACTVAL_ID] == 5)
                    {
                        input.SetActive(true);
                    } else if (Configration.activityId[i][ACTVAL_ID] == 6)
                    {
                        input1.SetActive(true);
                    }else if(Configration.activityId[i][ACTVAL_ID] == 2)
                    {
                        pullbag.SetActive(true);
                        //预留
                        Message message = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_BUYGOLDTICKET_INFO);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
                    }

                }
                else if (activityselectbg[Configration.activityId[i][ACTVAL_ID]]!=null)
                {
                    // An alpha of 1 out of 255 leaves the highlight present but practically
                    // invisible.
                    activityselectbg[Configration.activityId[i][ACTVAL_ID]].color = new Color32(255, 255, 255, 1);
                }
            }
        }

        /// <summary>
        /// 初始化活动列表图片.in.
        /// <param name="type">类型(1.公告 2.活动).</param>
        /// </summary>
        private void initActivityList(int type)
        {
            //停止弹动效果   
            if (activityListPanel.gameObject.GetComponent<SpringPanel>() != null)
            {
                // Stops any running spring motion so it does not move the rebuilt list.
                activityListPanel.gameObject.GetComponent<SpringPanel>().enabled = false;
            }
            // Every tile carries a BoxCollider, so collecting colliders finds all old tiles. Each
            // is detached before Destroy because Destroy only takes effect at the end of the
            // frame, and an attached tile would still be a child when the grid is repositioned
            // below.
            BoxCollider[] boxcollider = activityListPanel.gameObject.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider item in boxcollider)
            {
                item.transform.parent = null;
                UnityEngine.Object.Destroy(item.gameObject);
            }
            // The first valid activity of the requested type becomes the selection; if none
            // qualifies, temptype stays 0 and id 0 is passed to saiyiactivityList.
            bool isfrist = true;
            int temptype = 0;
            int count = 0;
            GameObject GoodsName;
            for (int i = 0; i < Configration.activityName.Length; i++)
            {
                if (Configration.activityId[i][ACTVAL_TYPE] == type)
                {
                    if (Configration.valid[i] == 1)
                    {
                        if (isfrist)
                        {
                            temptype = Configration.activityId[i][ACTVAL_ID];
                            isfrist = false;
                        }
                        count++;
                        // Tile names take the form activity_<id as two hex digits>_<id>, e.g. id
                        // 12 gives activity_0c_12; OnClick reads only the first and third parts.
                        GoodsName = activityView.AddSprite(activityListPanel.gameObject,
                      "activity_" + Configration.activityId[i][ACTVAL_ID].ToString("x2") + "_" + Configration.activityId[i][ACTVAL_ID],
                       Vector3.zero, Vector3.one);
                        // Each tile gets a 164 by 106 sliced highlight stored under its activity
                        // id and starting dimmed, then its icon, then a 150 by 80 collider whose
                        // clicks go to eventDispatcher.
                        activityselectbg[Configration.activityId[i][ACTVAL_ID]] = activityView.AddImage(GoodsName, "selectactivity", "activityAtlas", "selectactivity", Vector3.zero,
                            new Vector3(164, 106, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                        activityselectbg[Configration.activityId[i][ACTVAL_ID]].color = new Color32(255, 255, 255, 1);
                        activityView.AddImage(GoodsName, "activityIcon", "activityAtlas", "activityicon_" + Configration.activityId[i][ACTVAL_PIC_ID], Vector3.zero,
                                Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                        Unity_Ex.AddBoxCollider(GoodsName, Vector3.zero,
                                        new Vector3(150, 80, 1), eventDispatcher);
                        // Lets a drag that starts on a tile scroll the panel.
                        GoodsName.AddComponent<UIDragScrollView>();
                    }
                }
            }
            // With fewer than four tiles, e.g. three rows of 110 units, tile drags are switched
            // off so the list stays still.
            if (count < 4)
            {
                UIDragScrollView[] dragModerator = activityListPanel.gameObject.GetComponentsInChildren<UIDragScrollView>();
                foreach (UIDragScrollView item in dragModerator)
                {
                    item.enabled = false;
                }
            }
            // The first listed activity is selected and its detail area shown before the grid is
            // positioned.
            saiyimenuindex = temptype;
            saiyiactivityList(saiyimenuindex);
            NGUIFix26To35.SetGridPositon(activityListDragPanel, activityGrid, new Vector3(-285, 110, -5));
        }

        /// <summary>
        /// Marks the tab at index as current: it gets the pressed sprite for every state, white
        /// text, and is disabled so it cannot be clicked again; the other tab gets the normal
        /// sprite, grey text and is enabled. An index outside 0 to 1 leaves both tabs normal.
        /// </summary>
        private void selectTab(int index)
        {
            for (int i = 0; i < BUT_TAB_COUNT; i++)
            {
                if (i == index)
                {
                    butTab[i].normalSprite = "voltagepressbutton";
                    butTab[i].pressedSprite = "voltagepressbutton";
                    butTab[i].hoverSprite = "voltagepressbutton";
                    butTab[i].disabledSprite = "voltagepressbutton";
                    UISprite aspri = butTab[i].gameObject.GetComponentInChildren<UISprite>();
                    aspri.spriteName = "voltagepressbutton";
                    UILabel al = butTab[i].gameObject.GetComponentInChildren<UILabel>();
                    al.color = new Color32(255, 255, 255, 255);
                    butTab[i].isEnabled = false;
                }
                else
                {
                    butTab[i].normalSprite = "voltagebutton";
                    butTab[i].pressedSprite = "voltagebutton";
                    butTab[i].hoverSprite = "voltagebutton";
                    butTab[i].disabledSprite = "voltagebutton";
                    UISprite aspri = butTab[i].gameObject.GetComponentInChildren<UISprite>();
                    aspri.spriteName = "voltagebutton";
                    UILabel al = butTab[i].gameObject.GetComponentInChildren<UILabel>();
                    al.color = new Color32(170, 170, 170, 255);
                    butTab[i].isEnabled = true;


                }
            }
        }

        /// <summary>
        /// Each finished tween of pulltweenLabel advances the reveal: step n destroys animation
        /// n-1, shows digit n-1 of pullGetMoney[curpulltype] and restarts the tween. Digits run
        /// from ten-thousands to units, so tier 2, paying 1200, shows 0, 1, 2, 0, 0.
        /// </summary>
        public override void OnObjectTweenOver(GameObject obj)
        {
            base.OnObjectTweenOver(obj);
            switch (obj.name)
            {
                case "pulltweenLabel":
                    if (pulltype == 1)
                    {
                        GameObject.Destroy( numFsa[0].gameObject ) ;
                        pullbaUI[0].enabled = true;
                        pullbaUI[0].spriteName = "activitynum_" + pullGetMoney[curpulltype] / 10000;
                        pullbaUI[0].MakePixelPerfect();
                        addPositionTween(pulltweenLabel.gameObject, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                        startTween(true);
                        pulltype = 2;
                    }
                    else if (pulltype == 2)
                    {
                        GameObject.Destroy( numFsa[1].gameObject) ;
                        pullbaUI[1].enabled = true;
                        pullbaUI[1].spriteName = "activitynum_" + pullGetMoney[curpulltype] % 10000 / 1000;
                        pullbaUI[1].MakePixelPerfect();
                        addPositionTween(pulltweenLabel.gameObject, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                        startTween(true);
                        pulltype = 3;
                    }
                    else if (pulltype == 3)
                    {
                        GameObject.Destroy(  numFsa[2].gameObject) ;
                        pullbaUI[2].enabled = true;

                        pullbaUI[2].spriteName = "activitynum_" + pullGetMoney[curpulltype] % 10000 % 1000 / 100;
                        pullbaUI[2].MakePixelPerfect();
                        addPositionTween(pulltweenLabel.gameObject, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                        startTween(true);
                        pulltype = 4;
                    }
                    else if (pulltype == 4)
                    {
                        GameObject.Destroy( numFsa[3].gameObject)   ;
                        pullbaUI[3].enabled = true;
                        pullbaUI[3].spriteName = "activitynum_" + pullGetMoney[curpulltype] % 10000 % 1000 % 100 / 10;
                        pullbaUI[3].MakePixelPerfect();
                        addPositionTween(pulltweenLabel.gameObject, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                        startTween(true);
                        pulltype = 5;
                    }
                    else if (pulltype == 5)
                    {
                        GameObject.Destroy( numFsa[4].gameObject )  ;
                        pullbaUI[4].enabled = true;
                        pullbaUI[4].spriteName = "activitynum_" + pullGetMoney[curpulltype] % 10000 % 1000 % 100 % 10;
                        pullbaUI[4].MakePixelPerfect();
                        addPositionTween(pulltweenLabel.gameObject, UITweener.Method.EaseInOut, 0.6f, Vector3.zero);
                        startTween(true);
                        pulltype = 0;
                        // After the last digit pulltype returns to 0 and a tip shows the full
                        // amount.
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_ActivityMediator_581_0") +   pullGetMoney [ curpulltype ] +Common.getLocaleString("cs_ActivityMediator_581_1");
                        ///存在Dialog提示,移除并重新弹出
                        if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))	//窗口类的mediator都要加如下判断
                        {
                            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            SendNotification(DialogTipsMediator.SHOW_TIPS);
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                        UnityEngine.Debug.Log("curpulltype = " + curpulltype);


                        // Tiers 0 to 3 move to the next tier and re-enable the button; at tier 4
                        // the button stays disabled and the other label is shown, while
                        // curpulltype stays at 4.
                        if (curpulltype < 4)
                        {
                            pullbabutton.gameObject.GetComponent<BoxCollider>().enabled = true;
                            curpulltype++;
                            pullMoney.text = Common.getLocaleString("cs_ActivityMediator_242_0") + pullmoney[curpulltype];
                        }
                        else
                        {
                            pullbabutton.gameObject.GetComponent<BoxCollider>().enabled = false;
                            pullMoney.text = Common.getLocaleString("cs_ActivityMediator_219_0");
                        }
                    }
                    break;
            }
        }

        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            // temp splits the clicked name on underscores for the default case, where
            // activity_<hex>_<id> and but_<x>_<id> names are handled.
            string[] temp = sender.name.Split(new Char[] { '_' });
            switch (sender.name)
            {
                case "closeButton":
                    // Removing the mediator runs OnRemove, which may release the atlases on
                    // low-memory machines.
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
                case "getpower":
                    Message message1 = new Message(MSG_Define.MSG_HALL, MSG_Define.MSG_HALL_GETPOWER);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = message1;
                    break;
                case "tovip":
                    Dictionary<string, string> dictionary10 = new Dictionary<string, string>();
                    // Sends an Umeng analytics event carrying the account name and player level.
                    dictionary10["游戏账号"] = gameStatus.Username;
                    dictionary10["角色等级"] = "" + myInfo.Level;
                    Umeng.Analytics.Event("addstatistical08", dictionary10, 1);
                    // This window is removed and IsVip cleared before the VIP window is opened.
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    gameStatus.IsVip = false;
                    SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator));
                    
                    break;
              
                case "pullbabutton":
                    // A tier above 4 means none is left and only a tip is shown. Otherwise the
                    // button collider is disabled until the purchase reply or the end of the
                    // reveal, so a second request cannot be sent while one is pending.
                    if (curpulltype > 4)
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_ActivityMediator_625_0");
                        ///存在Dialog提示,移除并重新弹出
                        if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))	//窗口类的mediator都要加如下判断
                        {
                            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            SendNotification(DialogTipsMediator.SHOW_TIPS);
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    else
                    {
                        pullbabutton.gameObject.GetComponent<BoxCollider>().enabled = false;
                        Message message4 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_BUYGOLDTICKET);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = message4;
                    }
                    break;
                case "butTab_0":
                    Dictionary<string, string> dictionary = new Dictionary<string, string>();
                    dictionary["游戏账号"] = gameStatus.Username;
                    dictionary["玩家等级"] = myInfo.Level.ToString();
                    Umeng.Analytics.Event("ChickActivity1", dictionary, 1);
                    // The tab index is stored so a later status reply rebuilds the same tab; the
                    // list type passed is index + 1.
                    initType = 0;
                    selectTab(initType);
                    initActivityList(initType + 1);
                    break;
                case "butTab_1":
                    Dictionary<string, string> dictionary6 = new Dictionary<string, string>();
                    dictionary6["游戏账号"] = gameStatus.Username;
                    dictionary6["玩家等级"] = myInfo.Level.ToString();
                    Umeng.Analytics.Event("ChickActivity2", dictionary6, 1);
                    initType = 1;
                    selectTab(initType);
                    initActivityList(initType + 1);
                    break;
                case "cdkey" :
                    Message message44 = new Message(MSG_Define.MSG_SHOP, MSG_Define.MSG_SHOP_CDKEY);
                    // Sends the last non-empty text entered in txtnum1.
                    message44.writeShortString(num1);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = message44;
                    break;
                case "key" :
                    // A positive inviter id is sent only when gameStatus.IsCDKey is set, otherwise
                    // the click does nothing; zero or a negative value shows a tip.
                    if (num > 0)
                    {
                        
                        if (gameStatus.IsCDKey)
                        {
                            Message message18 = new Message(MSG_Define.MSG_ACTIVITY,
                                                                    MSG_Define.MSG_ACTIVITY_INVITER_ID);
                            UnityEngine.Debug.LogWarning("id" + num);
                            message18.writeInt(num);
                            Facade.RetrieveProxy("PROXY_SocketProxy").Data = message18;
                        }
                    }
                    else
                    {
                        gameStatus.TipsType = 2;
                        gameStatus.dialogTips = Common.getLocaleString("cs_ActivityMediator_386_0");
                        ///存在Dialog提示,移除并重新弹出
                        if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))	//窗口类的mediator都要加如下判断
                        {
                            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                            SendNotification(DialogTipsMediator.SHOW_TIPS);
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    break;
                    
                default:
                    if (temp[0].Equals("activity"))
                    {
                        // temp[2] is the decimal id, e.g. activity_0c_12 selects activity 12; a
                        // name with fewer than three parts throws here.
                        saiyimenuindex = int.Parse(temp[2]);
                        UnityEngine.Debug.Log("saiyimenuindex =" +saiyimenuindex);
                        saiyiactivityList(saiyimenuindex);
                    }
                    else if (temp[0].Equals("but"))
                    {
                        Message message3 = new Message(MSG_Define.MSG_ACTIVITY,
                                                            MSG_Define.MSG_ACTIVITY_REWARD);
                        // Convert.ToInt16 throws on text outside the short range; id is remembered
                        // so the reward reply can update status[id - 1].
                        id = Convert.ToInt16(temp[2]);
                        UnityEngine.Debug.LogWarning("id=" + id);
                        message3.writeShort(id);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = message3;

                    }
                    break;
            }
        }



        /** 活动中心选项. */
        private UIImageButton[] butTab = new UIImageButton[BUT_TAB_COUNT];

        /// <summary>
        /// Digit sprites for the revealed amount, from ten-thousands (index 0) down to units (index
        /// 4).
        /// </summary>
        private UISprite[] pullbaUI = new UISprite[5];

        /// <summary>
        /// A single reader reused for every packet; each handler reads its packet fully before
        /// HandleNotification returns.
        /// </summary>
        private DataInputStream dis = new DataInputStream();
        /// <summary>
        /// The two tier arrays are indexed together by curpulltype: pullmoney is the value shown on
        /// the label, pullGetMoney the amount revealed digit by digit; tier 0 pairs 100 with 150,
        /// tier 4 pairs 5000 with 6000.
        /// </summary>
        private int[] pullmoney = new int[5] { 100, 300, 1000, 2000, 5000 };
        private int[] pullGetMoney = new int[5] { 150, 400, 1200, 2500, 6000 };
        /**活动中心图片. */
        private UISprite[] activityselectbg = new UISprite[30];



        /** 选项常量. */
        private const int BUT_TAB_COUNT = 2;

        /// <summary>
        /// Column indices into each Configration.activityId row: the activity id, its list type
        /// (compared against tab index + 1) and its icon number.
        /// </summary>
        private const int ACTVAL_ID = 0;
        private const int ACTVAL_TYPE = 1;
        private const int ACTVAL_PIC_ID = 2;

        /** 活动ID. */
        private short[] activityid;
        /** 未知数据. */
        private int[] status;
        /** 活动类型索引.（0活动 1.公告）. */
        private int initType;
        private int inviternum;
        private UnityEngine.GameObject activitymsg;
       
        private UnityEngine.GameObject rouletteMenug;

        private GameObject input;
        private GameObject input1;
        private GameObject pullbag;
        private UILabel itemnum;
        private UILabel itemnum1;
        private UIInput txtnum;
        private UIInput txtnum1;
        private int num;
        private string num1;
        private UILabel activityName;
        private UILabel pulltweenLabel;
        private UILabel userId;
        private UILabel cdkeylab;//CDkey标签预留域
        private UISprite pullbabutton;
        /// <summary>
        /// Current gold-ticket tier: 0 to 4 select a tier, and any higher value means none is left.
        /// </summary>
        private int curpulltype;
        private int tempcurpulltype;
        private UILabel pullinfo;
        private UILabel pullMoney;
        private UILabel labGold;
        private UILabel usernumlab;
        private UILabel inviternumlab;
        private UISprite activitypicui;
        private UIImageButton getpowerbut;
        private UIImageButton tovipbut;
        private GameObject  activitylistg;
        /// <summary>
        /// Reveal step: 0 when idle, 1 to 5 for the digit shown when the current tween ends.
        /// </summary>
        private Byte pulltype;

        /// <summary>
        /// One spinning animation per digit slot, destroyed one at a time as digits are revealed.
        /// </summary>
        private FSpriteAnimation[] numFsa = new FSpriteAnimation[5];

        /// <summary>
        /// Id of the activity whose detail area is shown.
        /// </summary>
        private int saiyimenuindex;

        /// <summary>
        /// Activity id of the last reward request, used when its reply arrives.
        /// </summary>
        private short id;

        
    }
}
