/*
 * Lists timed activities and shows the details of the selected one. Once the view is built, a list
 * request (message 32, subtype 1) goes out through the socket proxy. Each MSG_NEWACTIVITY reply
 * body is loaded into the shared reader dis, and processNewActivity branches on its flag byte.
 * Flag 1 parses the list, classifies each entry against the local clock, rebuilds the list and
 * requests the first entry's details. Flag 2 fills the detail area for menuIndex. Clicking an
 * entry sets menuIndex and requests its details, so a flag-2 reply is read against arrays that a
 * flag-1 reply must already have filled.
 */
using System;
using System.Collections.Generic;
using Assets.valdaren.framework.IO;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using PureMVC.Interfaces;
using UnityEngine;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.framework.Net;

namespace Assets.valdaren.Spartacus.View
{
    class NewActivityMediator : ValdarenMediator
    {
        public const string MEDIATOR_NAME = "MEDIATOR_NewActivityMediator";

        private GameStatusVO gameStatus;
        private MyInfoVo myInfo;
        private NewActivityView newactivityView;

        private UIPanel activityListPanel;
        private UIScrollView activityListDragPanel;
        private UIGrid activityGrid;
        private UIPanel activityMsgPanel;
        private UIScrollView activityMsgDragPanel;
        private UIGrid activityMsgGrid;
        private UISprite activitypicui;
        private UILabel[] activityrank = new UILabel[3];
        private UISprite[] activityrankui = new UISprite[3];
        private UIImageButton torankbut;
        private UILabel overlabel;
        private UILabel activitytime;
        /// <summary>
        /// Entry count from the last flag-1 reply. Every per-entry array below is allocated with
        /// this length. It stays 0 until such a reply arrives, so the list loops do nothing before
        /// then.
        /// </summary>
        private int activitylength;
        private int[] activityID;
        private String[] activityname;
        private String[] starttimestr;
        private String[] endtimestr;
        /// <summary>
        /// Start and end instants are packed decimal numbers of the form YYYYMMDDhhmmss, as decoded
        /// in processNewActivity, and are compared directly with curtime.
        /// </summary>
        private Int64[] starttime;
        /// <summary>
        /// Per-entry status: 0 not yet started, 1 running, 2 ended. It is set in processNewActivity
        /// and read both when building the list and when filling details.
        /// </summary>
        private byte[] activityType;
        private Int64 curtime;
        private Int64[] endtime;
        /// <summary>
        /// Description text from the last flag-2 reply that carried data; it is shown in the popup
        /// opened by clicking the activity picture.
        /// </summary>
        private String detail;
        /// <summary>
        /// 1-based position of the selected entry in the list, so array lookups use menuIndex - 1.
        /// It starts at 1, which makes the first entry the default.
        /// </summary>
        private int menuIndex = 1;
        private int initType;
        /// <summary>
        /// Single reader reused for every reply; HandleNotification swaps in each new buffer.
        /// </summary>
        private DataInputStream dis = new DataInputStream();
        /// <summary>
        /// Rank names from the last flag-2 reply that carried data; they are passed to the rank
        /// window.
        /// </summary>
        private String[] rankname;
        /// <summary>
        /// Highlight sprite for each list entry, which newactivityList toggles between opaque and
        /// almost transparent.
        /// </summary>
        private UISprite[] activityselectbg;
        private int menuType;
        short id;
        public NewActivityMediator()
            : base(MEDIATOR_NAME, (new GameObject("NewActivityView")).AddComponent<NewActivityView>(), false)
        {

        }
        /// <summary>
        /// Shows the loading indicator, which OnInitializeViewCompleted hides after the list
        /// request has been sent.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            SendNotification("MEDIATOR_NAME_SHOW_LOADING");
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
        }
        /// <summary>
        /// Subscribes to two message headers taken from MSG_Define by index, plus the my-info
        /// change notification. Only notifications named MSG_NEWACTIVITY are acted on in
        /// HandleNotification.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<string> interestlist = new List<string>();
            interestlist.Add(MSG_Define.MSG_HEADER_NAME[32]);
            interestlist.Add(Assets.valdaren.Spartacus.impl.MSG_Define.MSG_HEADER_NAME[3]);
            interestlist.Add("NOTIFICATION_MYINFO_CHANGED");
            return interestlist;
        }

        /// <summary>
        /// On machines flagged as low memory, frees the cached activityAtlas and newseverAtlas
        /// resources when the mediator is removed.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            if (Configration.isLowMemoryMachine)
            {
                ResourceCache.Instance.RemoveResource("activityAtlas");
                ResourceCache.Instance.RemoveResource("newseverAtlas");
            }
        }

        /// <summary>
        /// Looks up the named widgets, builds a vertical grid for the list, makes the activity
        /// picture clickable and sends the list request.
        /// </summary>
        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            newactivityView = ViewComponent as NewActivityView;
            activitypicui = newactivityView.getImage("activitypic");
            activitytime = newactivityView.getLabel("activitytime");
            for (int i = 0; i < activityrank.Length; i++)
            {
                activityrank[i] = newactivityView.getLabel("activityrank_" + i);
                activityrankui[i] = newactivityView.getImage("activityrankui_" + i);
            }
            torankbut = newactivityView.getImageButton("torank");
            overlabel = newactivityView.getLabel("overlabel");
            // The not-started label stays hidden until a detail reply reports an entry that has
            // not yet started.
            overlabel.enabled = false;
            activityListPanel = newactivityView.getPane("list_activity");
            activityListDragPanel = activityListPanel.GetComponent<UIScrollView>();
            // Dragging is turned off whenever the content fits inside the panel.
            activityListDragPanel.disableDragIfFits = true;

            activityGrid = activityListPanel.gameObject.AddComponent<UIGrid>();
            // Entries stack vertically in 150 x 110 cells. The grid is positioned at the end of
            // initNewActivityList.
            activityGrid.cellWidth = 150;
            activityGrid.cellHeight = 110;
            activityGrid.arrangement = UIGrid.Arrangement.Vertical;

            //活动公告点击区域
            newactivityView.AddBoxCollider(activitypicui.gameObject, new Vector3(-200f, 0, 0), new Vector3(150, 80, 0));

            //加载活动数据
            Message msg = new Message(32, 1);
            // Requests leave this mediator by setting the socket proxy's Data. Subtype 1 asks for
            // the list, and the answer arrives as a flag-1 reply.
            Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
            SendNotification("MEDIATOR_NAME_HIDE_LOADING");
        }

        /// <summary>
        /// Parses a reply whose reader position is just past the header byte. Any flag other than 1
        /// or 2 is ignored.
        /// </summary>
        private void processNewActivity()
        {
            byte flag = dis.readByte();
            switch (flag)
            {
                case 1:
                    // The count is a single byte. All per-entry arrays are reallocated to this
                    // length, which discards the previous list.
                    activitylength=dis.readByte();
                    activityselectbg = new UISprite[activitylength];
                    Debug.LogWarning("len=" + activitylength);
                    activityID = new int[activitylength];
                    activityname = new string[activitylength];
                    starttime = new Int64[activitylength];
                    starttimestr = new String[activitylength];
                    endtimestr = new String[activitylength];
                    endtime = new Int64[activitylength];
                    activityType = new byte[activitylength];
                    for (int i = 0; i < activitylength; i++)
                    {
                        // Each entry is laid out as an int ID, a string name, a long start and a
                        // long end, read in that order.
                        activityID[i] = dis.readInt();
                        activityname[i] = dis.readString();
                        starttime[i] = dis.readLong();
                        Debug.Log("开始时间=" + starttime[i]);
                        Debug.Log("当前时间=" + (DateTime.Now.Year * 10000000000 + DateTime.Now.Month * 100000000 + DateTime.Now.Day * 1000000 + DateTime.Now.Hour * 10000 + DateTime.Now.Minute * 100 + DateTime.Now.Second));
                        endtime[i] = dis.readLong();
                        Debug.Log("结束时间=" + endtime[i]);
                        // Timestamps pack decimal digits as YYYYMMDDhhmmss, and each part is
                        // sliced out by division and remainder. For 12345678901234 the slices give
                        // year 1234, month 56, day 78, hour 90, minute 12 and second 34.
                        int startyear = (int)(starttime[i] / 10000000000);
                        int startMonth = (int)((starttime[i] % 10000000000) / 100000000);
                        int startDay = (int)((starttime[i] % 100000000) / 1000000);
                        int startHour = (int)((starttime[i] % 1000000) / 10000);
                        int startMin = (int)((starttime[i] % 10000) / 100);
                        int startSec = (int)(starttime[i] % 100);
                        // Parts below 10 are padded to two digits. The start text ends with a
                        // tilde, so start and end strings can be concatenated into a range.
                        // Seconds are not shown.
                        starttimestr[i] = startyear.ToString() + "." + (startMonth > 9 ? startMonth.ToString() : startMonth.ToString("x2")) + "." + (startDay > 9 ? startDay.ToString() : startDay.ToString("x2")) + " " + (startHour > 9 ? startHour.ToString() : startHour.ToString("x2")) + ":" + (startMin > 9 ? startMin.ToString() : startMin.ToString("x2")) + "~";
                        int endyear = (int)(endtime[i] / 10000000000);
                        int endMonth = (int)((endtime[i] % 10000000000) / 100000000);
                        int endDay = (int)((endtime[i] % 100000000) / 1000000);
                        int endHour = (int)((endtime[i] % 1000000) / 10000);
                        int endMin = (int)((endtime[i] % 10000) / 100);
                        int endSec = (int)(endtime[i] % 100);
                        endtimestr[i] = endyear.ToString() + "." + (endMonth > 9 ? endMonth.ToString() : endMonth.ToString("x2")) + "." + (endDay > 9 ? endDay.ToString() : endDay.ToString("x2")) + " " + (endHour > 9 ? endHour.ToString() : endHour.ToString("x2")) + ":" + (endMin > 9 ? endMin.ToString() : endMin.ToString("x2"));
                        // The local clock is packed the same way so it can be compared numerically
                        // with the server values. The ordering holds because the digit fields run
                        // from most to least significant.
                        curtime = DateTime.Now.Year * 10000000000 + DateTime.Now.Month * 100000000 + DateTime.Now.Day * 1000000 + DateTime.Now.Hour * 10000 + DateTime.Now.Minute * 100 + DateTime.Now.Second;
                        //活动未开始
                        if ((curtime - starttime[i]) < 0)
                        {
                            activityType[i] = 0;

                        }
                        else if ((curtime - starttime[i]) > 0 && (curtime - endtime[i]) < 0)
                        {
                            activityType[i] = 1;
                        }
                        else if ((curtime - endtime[i]) > 0)
                        {
                            activityType[i] = 2;
                        }
                        Debug.Log(i + " ========" + activityname[i]);
                        Debug.Log(i + " ==========" + starttimestr[i]+endtimestr[i]);
                    }
                    // The list UI is rebuilt only after every entry has been parsed, because it
                    // reads all of the arrays.
                    initNewActivityList();
                    break;
                case 2:
                    // Flag 2 carries the details for the entry at menuIndex. A false first field
                    // means no detail or ranking data follows.
                    Boolean isTrue=dis.readBool();
                    if (isTrue == true)
                    {
                        detail = dis.readString();
                        // Rank data is a byte count followed, for each entry, by a name string and
                        // an int. The int is read only to keep the reader aligned for the next
                        // entry.
                        byte len = dis.readByte();
                        rankname = new string[len];
                        for (int i = 0; i < len; i++)
                        {
                            rankname[i] = dis.readString();
                            int upvalue=dis.readInt();
                        }
                        activitypicui.spriteName = "icon_" + menuIndex;
                        // Indexes with menuIndex - 1, so this relies on a flag-1 reply having
                        // filled the time strings. The start string ends in a tilde, so the text
                        // reads as a range.
                        activitytime.text = starttimestr[menuIndex-1] +endtimestr[menuIndex-1];
                        torankbut.gameObject.SetActive(true);
                        if (rankname != null)
                        {
                            // Fills up to three rank labels. With three or more names, the first
                            // three are shown; with fewer, the surplus labels and their icons are
                            // cleared and hidden. For example, two names fill slots 0 and 1 and
                            // hide slot 2.
                            for (int i = 0; i < activityrank.Length; i++)
                            {
                                if (rankname.Length >= activityrank.Length)
                                {
                                    activityrank[i].enabled=true;
                                    activityrankui[i].enabled=true;
                                    activityrank[i].text = Common.getLocaleString("cs_NewActivityMediator_222_0") + (i + 1) + Common.getLocaleString("cs_NewActivityMediator_222_1") + rankname[i];
                                }
                                else if(i<rankname.Length)
                                {
                                    activityrank[i].enabled=true;
                                    activityrankui[i].enabled=true;
                                    activityrank[i].text = Common.getLocaleString("cs_NewActivityMediator_222_0") + (i + 1) + Common.getLocaleString("cs_NewActivityMediator_222_1") + rankname[i];
                                }
                                else
                                {
                                    activityrank[i].text = string.Empty;
                                    activityrank[i].enabled = false;
                                    activityrankui[i].enabled=false;
                                }
                            }
                        }
                        // An entry that has not started overrides the ranking. The not-started
                        // label appears, and all rank labels and the rank button are hidden, even
                        // if names were received.
                        if (activityType[menuIndex-1] == 0)
                        {
                            overlabel.enabled = true;
                            for (int i = 0; i < activityrank.Length; i++)
                            {
                                activityrank[i].enabled = false;
                                activityrankui[i].enabled = false;
                            }
                            torankbut.gameObject.SetActive(false);
                        }
                        else
                        {
                            overlabel.enabled = false;
                        }
                    }
                    else
                    {
                        // Without detail data, the picture and time range are still updated, but
                        // the ranks and the rank button are hidden.
                        if (activityType[menuIndex-1] == 0)
                        {
                            overlabel.enabled = true;
                        }
                        else
                        {
                            overlabel.enabled = false;
                        }
                        activitypicui.spriteName = "icon_" + menuIndex;
                        activitytime.text = starttimestr[menuIndex-1]+endtimestr[menuIndex-1];
                        torankbut.gameObject.SetActive(false);
                        for (int i = 0; i < activityrank.Length; i++)
                        {
                            activityrank[i].enabled = false;
                            activityrankui[i].enabled = false;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Reply bodies are raw bytes. Setting position 1 skips the first byte, so
        /// processNewActivity starts at its flag byte.
        /// </summary>
        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {
                case "MSG_NEWACTIVITY":
                    dis.setBuffer(notification.Body as byte[]);
                    dis.setPosition(1);
                    processNewActivity();
                    break;
            }

        }

        /// <summary>
        /// Highlights the entry at the 1-based index with full alpha and dims the others to alpha 1
        /// of 255, which leaves their backgrounds nearly invisible.
        /// </summary>
        void newactivityList(int index)
        {
            for (int i = 0; i < activitylength; i++)
            {
                if ((index -1) == i)
                {
                    activityselectbg[i].color = new Color32(255, 255, 255, 255);
                }
                else if(activityselectbg[i]!=null)
                {
                    activityselectbg[i].color = new Color32(255, 255, 255, 1);
                }
            }
        }
        /// <summary>
        /// Rebuilds the list from the parsed arrays and selects the first entry.
        /// </summary>
        void initNewActivityList()
        {
            // Stops any SpringPanel motion left on the list so it does not keep moving the content
            // during the rebuild.
            if (activityListPanel.gameObject.GetComponent<SpringPanel>() != null)
            {
                activityListPanel.gameObject.GetComponent<SpringPanel>().enabled = false;
            }
            // Removes the previous entries, found through their box colliders. Each one is
            // detached first so it leaves the hierarchy at once, because Destroy only takes effect
            // at the end of the frame.
            BoxCollider[] boxs = activityListPanel.gameObject.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider item in boxs)
            {
                item.transform.parent = null;
                GameObject.Destroy(item.gameObject);
            }
            for (int i = 0; i < activitylength; i++)
            {
                // OnClick splits the object name activity_<ID>_<position> to find the clicked
                // entry; the position is 1-based.
                GameObject activityMarked = newactivityView.AddSprite(activityListPanel.gameObject, "activity_" + activityID[i] + "_" + (i + 1), Vector3.zero, Vector3.one);
                activityselectbg[i] = newactivityView.AddImage(activityMarked, "selectactivity", "newseverAtlas", "selectactivity", Vector3.zero, new Vector3(164, 106, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                // Every background starts almost transparent; newactivityList makes the selected
                // one opaque.
                activityselectbg[i].color = new Color32(255, 255, 255, 1);
                UISprite activityMark = newactivityView.AddImage(activityMarked, "activityIcon", "newseverAtlas", "newsever_" + activityID[i], Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                // Ended entries get an overlay and a darkened icon.
                if (activityType[i] == 2)
                {
                    newactivityView.AddImage(activityMarked, "activityOver", "newseverAtlas", "activityover", Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                    activityMark.color = new Color32(50, 50, 50, 255);
                }
                // The collider routes clicks through eventDispatcher to OnClick. UIDragScrollView
                // lets a drag that starts on an entry scroll the panel.
                Unity_Ex.AddBoxCollider(activityMarked, Vector3.zero, new Vector3(150, 80, 1), eventDispatcher);
                //拖拽框自动移动
                activityMarked.AddComponent<UIDragScrollView>();
            }
            // With fewer than four entries, drag-scrolling from the entries is switched off.
            if (activitylength < 4)
            {
                UIDragScrollView[] scrolls = activityListPanel.gameObject.GetComponentsInChildren<UIDragScrollView>();
                foreach (var scroll in scrolls)
                {
                    scroll.enabled = false ;
                }
            }
            // The first event is selected by default and its details are requested right away.
            // This is skipped when there are no events, because index 0 is read here.
            if (activitylength > 0)
            {
                Message msg1 = new Message(32, 2);
                msg1.writeInt(activityID[0]);
                Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg1;
                newactivityList(1);
            }
            // Positions the grid within the scroll view after the entries have been added.
            NGUIFix26To35.SetGridPositon(activityListDragPanel, activityGrid, new Vector3(-285, 110, -5));
        }

        /// <summary>
        /// Dispatches on the clicked object's name. List entries are matched by their split prefix
        /// in the default branch.
        /// </summary>
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            String[] parser = sender.name.Split('_');
            switch (sender.name)
            {
                case "activitypic":
                    // Opens a popup dialog for the selected entry's ID, with the detail text from
                    // the last flag-2 reply and a single cancel option.
                    SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), OptionDialogMediator.DialogType.Activity, activityID[menuIndex - 1], Common.getLocaleString("cs_NewActivityMediator_382_0"), detail, new string[] { "cancel" }));
                    break;
                case "closeButton":
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
                case "torank":
                    Debug.Log("查看排行");
                    // Opens the rank window and passes it the rank names held from the last detail
                    // reply that carried data.
                    OpenWindowParmVO win = new OpenWindowParmVO();
               
					win.openMode=OpenWindowParmVO.OpenMode.Popup;
					win.WindowType=typeof(ActivityRankMedator);
					win.Paramers = new object[]{rankname};
					SendNotification("CMD_PopupMenuCommand", win);
               
                    break;
                default:
                    if (parser[0].Equals("activity"))
                    {
                        // The third part of the name is the 1-based list position. Convert.ToByte
                        // accepts 0 to 255, matching the byte-sized entry count.
                        menuIndex = Convert.ToByte(parser[2]);
                        Debug.Log("menuIndex =" + menuIndex);
                        // Requests details (subtype 2) for the clicked entry's ID. The reply is
                        // read using the menuIndex set here.
                        Message msg = new Message(32, 2);
                        msg.writeInt(activityID[menuIndex - 1]);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                        newactivityList(Convert.ToByte(parser[2]));
                    }
                    break;
            }
        }

    }
}
