/*
 * Runs the in-game mailbox screen. It asks the server for a page of mails, draws them as a
 * clickable list, opens one mail in a detail pane with its body and attachments, and sends delete
 * and collect-attachment requests. Each request goes out by assigning a Message to the socket
 * proxy's Data. Each reply comes in as a byte array through HandleNotification to processMail,
 * which parses it and redraws. The click handlers and the reply parser share the paging state, the
 * page's Mail array and selectedMailId, so a detail or attachment reply is matched to the mail
 * picked by the last click.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.Net;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework.util;

namespace Assets.valdaren.Spartacus.View
{
    /// <summary>
    /// Mediator for MailView. showType records whether the list (0) or a single mail (1) is on
    /// screen, and that decides what the close button does.
    /// </summary>
    class MailMediator:ValdarenMediator
    {
        /// <summary>
        /// The key this mediator is registered and removed under; the close button removes it by
        /// this name.
        /// </summary>
        public const string MEDIATOR_NAME = "MEDIATOR_MailMediator";

        //the mail view
        private MailView mailView;

        //the widgets on the view
        private UILabel labMailNum;
        /// <summary>
        /// Shows the "current/max" page text, rewritten by showMailList and hidden by showMailInfo
        /// while a mail is open.
        /// </summary>
        private UILabel labMailPageInfo;

        /// <summary>
        /// Deletes every mail on the current page after a confirmation dialog; showMailList turns
        /// it on when the page has mails and showMailInfo hides it.
        /// </summary>
        private UIImageButton butDelAll;
        private UIImageButton butLeft;
        private UIImageButton butRight;

        //all mail info;
        private Mail[] mails;

        /// <summary>
        /// Root object of whatever is drawn now, either the list pane or the detail pane; it is
        /// destroyed and rebuilt on every switch between the two.
        /// </summary>
        private GameObject mailPage;

        //the desplay type,show mail list or mail detail?
        private int showType=0;

        //the selected mail id
        private int selectedMailId=0;

        /// <summary>
        /// Reused for every reply; processMail points it at the new buffer before reading.
        /// </summary>
        private DataInputStream dis = new DataInputStream();

        //the current page number
        private byte curPageNum;

        //the total mail count
        private byte totalMailCount=0;

        //the number of pages
        private byte maxPage=0;

        //current page count
        private byte curPageCount=0;

        /// <summary>
        /// Filled in OnRegister; it supplies the username sent with each analytics event and
        /// receives the error text when collecting attachments fails.
        /// </summary>
        GameStatusVO gameStatus;

        /// <summary>
        /// Creates a new GameObject that carries the MailView component and hands it to the base
        /// mediator as the view component.
        /// </summary>
        public MailMediator()
            : base(MEDIATOR_NAME, new GameObject("MailView").AddComponent<MailView>(), false)
        {
        }

        /// <summary>
        /// Subscribes only to the mail message header. HandleNotification matches the literal
        /// "MSG_MAIL", so both must name the same notification for replies to reach processMail.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<string> result = new List<string>();
            result.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_MAIL]);
            return result;
        }

        /// <summary>
        /// Runs once the view is built. It moves the view down, caches the widgets, hides the
        /// loading overlay that OnRegister showed, and asks for page 1 of the list.
        /// </summary>
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
            mailView = ViewComponent as MailView;

            //set the position.
            mailView.gameObject.transform.localPosition += Vector3.down * 20;
            // Must run before any reply is handled, because showMailList writes to the labels and
            // buttons cached here.
            initUI();
            //隐藏loading
            SendNotification(LoadingMediator.HIDE_LOADING);

            //请求邮件列表
            Message mess = new Message(MSG_Define.MSG_MAIL, MSG_Define.MSG_MAIL_LIST);
            // Page numbers sent to the server start at 1; the list reply then sets curPageNum from
            // the server's own value.
            mess.writeByte(1);

            // A request is sent by assigning the message to the socket proxy's Data, the same
            // pattern used for every request in this class.
            IProxy proxySocket = Facade.RetrieveProxy("PROXY_SocketProxy");

            proxySocket.Data = mess;
        }

        /// <summary>
        /// Looks up the counter label, the page label and the three buttons by their names in the
        /// view.
        /// </summary>
        private void initUI()
        {
            labMailNum = mailView.getLabel("labMailNum");
            // The texts appended here and below are overwritten by showMailList once the first
            // list reply is drawn.
            labMailNum.text += "50+";

            butDelAll = mailView.getImageButton("butDelAllMail");

            labMailPageInfo = mailView.getLabel("mailPageInfo");
            labMailPageInfo.text += "1 / 189";

            butLeft = mailView.getImageButton("butLeft");
            butRight = mailView.getImageButton("butRight");

        }

        /**
         * 自定义的每个按钮的响应事件
         */
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
		switch (sender.name)
		{
            // Asks for confirmation first; the dialog answers through OnDialogResult with "delAll"
            // or "cancel".
            case "butDelAllMail":
                    //popup a sure tips.
                    SendNotification("CMD_PopupMenuCommand",
                        new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                        new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_MailMediator_68_0"), Common.getLocaleString("cs_MailMediator_68_1"), new string[] { "delAll", "cancel" }  }));
				break;

			case "closeButton": //close the mail view
                    // From the list, close removes the mediator, which triggers OnRemove and its
                    // new-mail query; from a mail's detail it only goes back to the list.
                    if (showType == 0)
                    {
                        Facade.RemoveMediator(MailMediator.MEDIATOR_NAME);
                        Dictionary<string,string> dict = new Dictionary<string,string>();
                        dict["游戏账号"] = gameStatus.Username;
                        Umeng.Analytics.Event("addstatistical53", dict, 1);
                    }
                    else
                        showMailList();
				break;
			case "butRight": //the right page button

                    // Asks for the next page. This button is visible only while maxPage is greater
                    // than curPageNum, as set in showMailList.
                    Message mess1 = new Message(MSG_Define.MSG_MAIL, MSG_Define.MSG_MAIL_LIST);
                    // For example, on page 2 this requests page 3.
                    mess1.writeByte(curPageNum + 1);

                    IProxy proxySocket = Facade.RetrieveProxy("PROXY_SocketProxy");
                    proxySocket.Data = mess1;

				break;
			case "butLeft": //the left page button

                    // Asks for the previous page. showMailList shows this button only when
                    // curPageNum is above 1, so page 2 requests page 1.
                    Message mess = new Message(MSG_Define.MSG_MAIL, MSG_Define.MSG_MAIL_LIST);
                    mess.writeByte(curPageNum - 1);

                    IProxy proxySocket1 = Facade.RetrieveProxy("PROXY_SocketProxy");
                    proxySocket1.Data = mess;

				break;
			case "butGet":

                    // Collects the attachments of the mail now open. selectedMailId was set when
                    // its detail was requested, and the answer is handled under
                    // MSG_MAIL_GETATTACHMENT in processMail.
                    Message mess2 = new Message(MSG_Define.MSG_MAIL, MSG_Define.MSG_MAIL_GETATTACHMENT);
                    mess2.writeInt(selectedMailId);

                    IProxy proxySocket2 = Facade.RetrieveProxy("PROXY_SocketProxy");
                    proxySocket2.Data = mess2;

				break;
            
			default :
                // Every other sender is a per-row control built by showMailList and is recognized
                // by its name prefix; a name with neither prefix is ignored.
                if (sender.name.StartsWith("butDelMail_"))//准备要用的参数来自id号。
                {
                    // Delete buttons are named "butDelMail_<id>", and that prefix is 11 characters
                    // long, so "butDelMail_42" gives 42. The id goes into the dialog answer as
                    // "del_<id>", which OnDialogResult parses.
                    int delid = int.Parse(sender.name.Substring(11));
                    Dictionary<string, string> dict = new Dictionary<string, string>();
                    dict["游戏账号"] = gameStatus.Username;
                    Umeng.Analytics.Event("addstatistical51", dict, 1);
                    //popup a sure tips.
                    SendNotification("CMD_PopupMenuCommand",
                        new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                        new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_MailMediator_68_0"), Common.getLocaleString("cs_MailMediator_106_0"), new string[] { "del_" + delid, "cancel" }  }));
                }
                else if (sender.name.StartsWith("mail_")) //show mail detail
                {
                    // List rows are named "mail_<id>"; Substring(5) drops the prefix, so "mail_7"
                    // gives 7.
                    int mailId = int.Parse(sender.name.Substring(5));
                    Mail mail = null;
                    // Searches only the mails of the current page; if the id is not among them,
                    // nothing is sent.
                    for (int i = 0; i < curPageCount; i++)
                    {
                        if (mails[i].id == mailId)
                        {
                            mail = mails[i];
                            break;
                        }
                    }
                    if (mail != null)
                    {
                        Message infoRequest = new Message(MSG_Define.MSG_MAIL, MSG_Define.MSG_MAIL_INFO);
                        infoRequest.writeInt(mail.id);

                        IProxy socketProxy = Facade.RetrieveProxy("PROXY_SocketProxy");
                        socketProxy.Data = infoRequest;

                        // Stored because the MSG_MAIL_INFO and attachment replies are matched back
                        // to a mail through this field, not through an id read from the reply.
                        selectedMailId = mail.id;
                    }
                }
				break;
		}
        }

        /**
         * @see PureMVC.Patterns.Mediator
         */
        public override void OnRegister()
        {
            //显示loading
            SendNotification(LoadingMediator.SHOW_LOADING);
            // The loading overlay shown just before this is hidden again in
            // OnInitializeViewCompleted.
            base.OnRegister();
            // Fetched at registration, before any click or reply, because the click, dialog and
            // reply handlers all read gameStatus.
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
        }
        /// <summary>
        /// When the mediator is removed, such as by the close button, it sends a
        /// MSG_MAIL_HASNEWMAIL request with no payload.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();

            Message mess = new Message(MSG_Define.MSG_MAIL, MSG_Define.MSG_MAIL_HASNEWMAIL);
            IProxy proxySocket = Facade.RetrieveProxy("PROXY_SocketProxy");
            proxySocket.Data = mess;
        }

        /// <summary>
        /// Parses one mail reply. List replies rebuild mails and redraw the list; detail replies
        /// fill in the selected mail and open it; delete replies reload the current page;
        /// attachment replies either show an error tip or mark the mail. Every read moves the
        /// stream forward, so the reads must follow the server's field order exactly.
        /// </summary>
        private void processMail(byte[] data)
        {
            dis.setBuffer(data);
            // Starts at index 1, leaving the first byte unread; the sub-command is the byte at
            // index 1.
            dis.setPosition(1);

            int opt = dis.readByte();
            switch (opt)
            {
                case MSG_Define.MSG_MAIL_LIST:

                    // List header: total mail count, current page, number of pages and the number
                    // of mails in this reply, each one byte, so each is between 0 and 255.
                    totalMailCount = dis.readByte();
                    curPageNum = dis.readByte();
                    maxPage = dis.readByte();
                    curPageCount = dis.readByte();

                    // mails holds only the current page, and every id lookup below and in OnClick
                    // searches just these curPageCount entries.
                    mails = new Mail[curPageCount];

                    //set the maillist
                    if (curPageCount > 0)
                    {
                        for (int i = 0; i < curPageCount; i++)
                        {
                            mails[i] = new Mail();
                            mails[i].id = dis.readInt();
                            mails[i].type = dis.readByte();

                            Debug.Log("mails[i].type =" + (mails[i].type));
                            // A type 0 mail carries its own subject string; any other type carries
                            // no subject and takes its title from Configration.MailTitle indexed
                            // by type.
                            if (mails[i].type == 0)
                            {
                                mails[i].subject = dis.readString();
                            }
                            else
                            {
                                mails[i].subject = Configration.MailTitle[mails[i].type];
                            }

                            // A time of 0 gets a fixed localized text instead of a formatted time.
                            long mailTime = dis.readLong();
                            if (mailTime == 0)
                            {
                                mails[i].timeString = Common.getLocaleString("cs_MailMediator_183_0");
                            }
                            else
                            {
                                mails[i].timeString = mailTime + "";
                                // Inserts separators at 4, 7, 10, 13 and 16, each index counting
                                // the characters already inserted. For 12345678901234 the result
                                // is "1234/56/78/90:12:34". The value needs at least 12 digits, or
                                // Insert throws ArgumentOutOfRangeException.
                                mails[i].timeString = mails[i].timeString.Insert(4, "/");
                                mails[i].timeString = mails[i].timeString.Insert(7, "/");
                                mails[i].timeString = mails[i].timeString.Insert(10, "/");
                                mails[i].timeString = mails[i].timeString.Insert(13, ":");
                                mails[i].timeString = mails[i].timeString.Insert(16, ":");
                            }

                            // Read status sent by the server. showMailList picks the status text
                            // and tint from it, and this loop may still replace it with 3.
                            mails[i].readed = dis.readByte();

                            System.DateTime currentTime = System.DateTime.Now;
                            // Packs the local clock into one long, one field per pair of decimal
                            // places below the year, so it can be compared with mailTime as plain
                            // numbers.
                            long currentTime2 = (currentTime.Year * 10000000000) + ((currentTime.Month + 1) * 100000000) + (currentTime.Day * 1000000) + (currentTime.Hour * 10000) + (currentTime.Minute * 100) + (currentTime.Second);

                            if (mailTime != 0)//表示是手动发放的
                            {
                                // Applies only to mails with a nonzero time: if the mail's value
                                // is greater than the packed local time, the status becomes 3,
                                // which showMailList draws with its own label.
                                if (currentTime2 < mailTime)
                                {
                                    mails[i].readed = 3;
                                }
                            }
                        }

                        // Removes the old pane before showMailList builds a new one from the new
                        // array.
                        if (mailPage != null)
                        {
                            GameObject.Destroy(mailPage);
                        }
                        showMailList();
                    }
                    else
                    {
                        // Empty page: a zero-length array and a count of 0 make every later loop
                        // over mails run zero times. The list is then drawn empty, and a centred
                        // localized label named "nomail" is added directly on the view.
                        mails = new Mail[0];
                        curPageCount = 0;
                        labMailPageInfo.gameObject.SetActive(false);
                        showMailList();
                        //do not has mail now
                        mailView.AddLabel(mailView.gameObject, "nomail", string.Empty, Common.getLocaleString("cs_MailMediator_218_0"), Color.white, new Vector3(0, 0, -1), new Vector3(22, 22, 1), UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                    }
                    break;
                // Detail reply for the mail chosen in OnClick, found again by selectedMailId among
                // the current page.
                case MSG_Define.MSG_MAIL_INFO:
                    Mail selectedMail = null;
                    for (int i = 0; i < curPageCount; i++)
                    {
                        if (mails[i].id == selectedMailId)
                        {
                            selectedMail = mails[i];
                            break;
                        }
                    }
                
                    // Detail layout: a type byte and a time, then a string for type 2, a body plus
                    // attachments for type 0, or an int for type 1.
                    byte type = dis.readByte();
                    long mailTime1 = dis.readLong();
                    string timeStr = mailTime1 + "";
                    timeStr = timeStr.Insert(4, "/");
                    timeStr = timeStr.Insert(7, "/");
                    timeStr = timeStr.Insert(10, "/");
                    timeStr = timeStr.Insert(13, ":");
                    timeStr = timeStr.Insert(16, ":");

                    string level = string.Empty;
                    int star;

                    // This switch consumes the type-specific fields; the second switch below
                    // builds the body text for the types that need a template.
                    switch (type)
                    {
                        case 2:
				        level = dis.readString();
                            Debug.Log(level);
                            break;
    			        case 0:
				            if(selectedMail.attachment!=null)
				            {
                               selectedMail.attachment = null;
                            }
                            // Type 0 sends the body, then a one-byte attachment count (0 to 255),
                            // then that many attachment records, which replace any earlier ones.
                            selectedMail.body = dis.readString();
				            selectedMail.attachmentLength = dis.readByte();
                            selectedMail.attachment = new Equipment[selectedMail.attachmentLength];
				            for(int i=0;i<selectedMail.attachmentLength;i++ )
				            {
					            // Each attachment record is read in this order: int id, byte type,
					            // byte property level, string name, short config id, int soldier
					            // id, count, byte equipment level.
					            Equipment equip = new Equipment();
                                Debug.Log("equip.id=" + (equip.id));
                                equip.id = dis.readInt();
					            equip.type = dis.readByte();
					            equip.property_lv = dis.readByte();
					            equip.name=dis.readString();
					            equip.configId = dis.readShort();
					            equip.soldier_id = dis.readInt();
					            equip.count = dis.readNumber();
                                Debug.LogWarning("!!!!!!!equip.count=" +( equip.count));
					            equip.equiplv = dis.readByte();
					            selectedMail.attachment[i] = equip;
				            }

                            break;
                        case 1:

                            star=dis.readInt();
                            break;

                    }

                    switch (type)
                    {
                        case 0:
                            break;
                        case 1:
                            break;
                        case 2:
                            // A type 2 body comes from the Configration.MailInfo template for that
                            // type, with every "?" replaced by the string read above.
                            selectedMail.body = Configration.MailInfo[type].Replace("?", level);
                            break;
                    }
                
                    // showMailInfo marks an unread mail (0) as read (1) before drawing it; the
                    // analytics event follows the drawing.
                    showMailInfo(selectedMail);
                    Dictionary<string, string> dict = new Dictionary<string, string>();
                    dict["游戏账号"] = gameStatus.Username;
                    Umeng.Analytics.Event("addstatistical50", dict, 1);
                    break;
                //删除邮件请求后返回
                case MSG_Define.MSG_MAIL_DEL:
                    // Delete reply: asks for the current page again, so the list and counters are
                    // rebuilt from the server's data.
                    Message mess4 = new Message(MSG_Define.MSG_MAIL, MSG_Define.MSG_MAIL_LIST);
                    mess4.writeByte(curPageNum);

                    IProxy proxySocket4 = Facade.RetrieveProxy("PROXY_SocketProxy");
                    proxySocket4.Data = mess4;
                    break;
                case MSG_Define.MSG_MAIL_GETATTACHMENT:
                    // The first field says whether collecting succeeded; on failure, a message
                    // string follows it.
                    bool result = dis.readBool();

                    if (result == false)
                    {
                        gameStatus.TipsType = 2;                      
                        gameStatus.dialogTips = dis.readString();
                        // The error is written into gameStatus first. If a tips dialog is already
                        // registered, it is removed and SHOW_TIPS is sent; otherwise a new one is
                        // opened through the popup command.
                        if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                        {
                            Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                            SendNotification(DialogTipsMediator.SHOW_TIPS);
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                        }
                    }
                    else
                    {
                        //设置已读
                        Mail selectedMail1 = null;
                        for (int i = 0; i < curPageCount; i++)
                        {
                            if (mails[i].id == selectedMailId)
                            {
                                selectedMail1 = mails[i];
                                break;
                            }
                        }

                        // Status 2 is set in the local copy after a successful collection, and the
                        // list is redrawn at once without a new list request.
                        selectedMail1.readed = 2;
                        showMailList();
                    }
                    break;
            }

        }

        /// <summary>
        /// if pop up a dialog ,and click a button,the result always will be invoked.
        /// </summary>
        /// <param name="result">the option id of the clicked button</param>	
        public override void OnDialogResult(string result)
        {
            base.OnDialogResult(result);

            // Dialog answers: "delAll" deletes the whole current page, "del_<id>" deletes one
            // mail, and "cancel" only logs an analytics event.
            if (result.Equals("delAll"))
            {
                Message mess = new Message(MSG_Define.MSG_MAIL, MSG_Define.MSG_MAIL_DEL);

                // A delete request is a one-byte count followed by that many int ids. For "delAll"
                // it covers every mail of the current page; three mails give 3 followed by their
                // three ids.
                mess.writeByte(curPageCount);
                for (int i = 0; i < curPageCount; i++)
                {
                    mess.writeInt(mails[i].id);
                }
                IProxy proxySocket = Facade.RetrieveProxy("PROXY_SocketProxy");
                proxySocket.Data = mess;
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict["游戏账号"] = gameStatus.Username;
                Umeng.Analytics.Event("addstatistical52", dict, 1);

            }
            else if (result.StartsWith("del_"))
            {
                // "del_" is four characters, so "del_42" gives 42, the id that OnClick put into
                // the dialog.
                int delId = int.Parse(result.Substring(4));
                Message mess = new Message(MSG_Define.MSG_MAIL, MSG_Define.MSG_MAIL_DEL);
                // A single deletion uses the same layout as delete-all, with a count of 1.
                mess.writeByte(1);
                mess.writeInt(delId);

                IProxy proxySocket = Facade.RetrieveProxy("PROXY_SocketProxy");
                proxySocket.Data = mess;
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict["游戏账号"] = gameStatus.Username;
                Umeng.Analytics.Event("addstatistical54", dict, 1);
            }
            else if (result.Equals("cancel"))
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict["游戏账号"] = gameStatus.Username;
                Umeng.Analytics.Event("addstatistical55", dict, 1);
            }
        }

        //显示邮件列表
        private void showMailList()
        {
            // Back in list mode, so the close button now removes the mediator.
            showType = 0;

            if (mailPage != null)
            {
                // Detaching first takes the old pane out of the view at once, since Unity only
                // carries out Destroy later in the frame.
                mailPage.transform.parent = null;
                GameObject.Destroy(mailPage);
            }

            // Counts below 50 are shown as the number and larger counts as "50+": 12 shows 12, and
            // 73 shows "50+".
            labMailNum.text = Common.getLocaleString("cs_MailMediator_354_0") + ((totalMailCount < 50) ? totalMailCount.ToString() : "50+");
            labMailPageInfo.text = curPageNum + "/" + maxPage;

            labMailPageInfo.gameObject.SetActive(true);

            // This only turns the button on; it stays hidden after showMailInfo until a list with
            // mails is drawn.
            if (curPageCount > 0)
                butDelAll.gameObject.SetActive(true);

            // The page buttons follow the server's numbers. With curPageNum 1 and maxPage 3, right
            // is shown and left hidden; on page 3 of 3, only left is shown.
            butRight.gameObject.SetActive(maxPage > curPageNum);
            butLeft.gameObject.SetActive(curPageNum > 1);

            
            // A new pane parented to the view; every row goes under it, so one Destroy clears the
            // whole list.
            mailPage = mailView.AddPane(mailView.gameObject, "maillist", Vector3.zero, Vector3.one, UIDrawCall.Clipping.None, Vector4.zero).gameObject;
            Unity_Ex.GameObjectToParent(this.mailPage, mailView.gameObject);

            for (int i = 0; i < curPageCount; i++)
            {

                // The row is named "mail_<id>" so OnClick can recover the id when the row is
                // clicked.
                GameObject mailitem = new GameObject("mail_" + mails[i].id);
                Unity_Ex.GameObjectToParent(mailitem, mailPage);
                mailView.AddImage(mailitem, "mailbg_" + mails[i], "newgeneralAtlas", "voltagerect", Vector3.zero, new Vector3(460, 68, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                
                // All four read states draw the same four labels at the same spots. State 0 keeps
                // white text with a yellow title, states 1 to 3 tint everything grey, and each
                // state shows its own localized status text.
                switch (mails[i].readed)
                {
                    case 0:
                        mailView.AddLabel(mailitem, "label", string.Empty, "一 一 一 一 一 一 一 一 一 一 一 一 一 一 ", Color.white, new Vector3(-210, 5, 1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.TopLeft);
                        mailView.AddLabel(mailitem, "labReadStatus", string.Empty, Common.getLocaleString("cs_MailMediator_375_0"), Color.white, new Vector3(0, -10, 1), new Vector3(18, 18, 1), UILabel.Effect.Outline, UIWidget.Pivot.TopLeft);
                        mailView.AddLabel(mailitem, "mailtitle_" + mails[i].id, string.Empty, mails[i].subject, Color.yellow, new Vector3(-210, 22, 1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.TopLeft);
                        mailView.AddLabel(mailitem, "time_" + mails[i].id, string.Empty, mails[i].timeString, Color.white, new Vector3(-210, -10, 1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.TopLeft);

                        break;
                    case 1:
                        mailView.AddLabel(mailitem, "label", string.Empty, "一 一 一 一 一 一 一 一 一 一 一 一 一 一 ", Color.white, new Vector3(-210, 5, 1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.TopLeft).color = new Color32(150, 150, 150, 255);
                        mailView.AddLabel(mailitem, "labReadStatus", string.Empty, Common.getLocaleString("cs_MailMediator_378_0"), Color.white, new Vector3(0, -10, 1), new Vector3(18, 18, 1), UILabel.Effect.Outline, UIWidget.Pivot.TopLeft).color = new Color32(150, 150, 150, 255); ;
                        mailView.AddLabel(mailitem, "mailtitle_" + mails[i].id, string.Empty, mails[i].subject, Color.white, new Vector3(-210, 22, 1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.TopLeft).color = new Color32(150, 150, 150, 255); ;
                        mailView.AddLabel(mailitem, "time_" + mails[i].id, string.Empty, mails[i].timeString, Color.white, new Vector3(-210, -10, 1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.TopLeft).color = new Color32(150, 150, 150, 255);

                        break;
                    case 2:
                        mailView.AddLabel(mailitem, "label", string.Empty, "一 一 一 一 一 一 一 一 一 一 一 一 一 一 ", Color.white, new Vector3(-210, 5, 1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.TopLeft).color = new Color32(150, 150, 150, 255);
                        mailView.AddLabel(mailitem, "labReadStatus", string.Empty, Common.getLocaleString("cs_MailMediator_381_0"), Color.white, new Vector3(0, -10, 1), new Vector3(18, 18, 1), UILabel.Effect.Outline, UIWidget.Pivot.TopLeft).color = new Color32(150, 150, 150, 255); ;
                        mailView.AddLabel(mailitem, "mailtitle_" + mails[i].id, string.Empty, mails[i].subject, Color.white, new Vector3(-210, 22, 1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.TopLeft).color = new Color32(150, 150, 150, 255); ;
                        mailView.AddLabel(mailitem, "time_" + mails[i].id, string.Empty, mails[i].timeString, Color.white, new Vector3(-210, -10, 1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.TopLeft).color = new Color32(150, 150, 150, 255);

                        break;
                    case 3:
                        mailView.AddLabel(mailitem, "label", string.Empty, "一 一 一 一 一 一 一 一 一 一 一 一 一 一 ", Color.white, new Vector3(-210, 5, 1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.TopLeft).color = new Color32(150, 150, 150, 255);
                        mailView.AddLabel(mailitem, "labReadStatus", string.Empty, Common.getLocaleString("cs_MailMediator_384_0"), Color.white, new Vector3(0, -10, 1), new Vector3(18, 18, 1), UILabel.Effect.Outline, UIWidget.Pivot.TopLeft).color = new Color32(150, 150, 150, 255); ;
                        mailView.AddLabel(mailitem, "mailtitle_" + mails[i].id, string.Empty, mails[i].subject, Color.white, new Vector3(-210, 22, 1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.TopLeft).color = new Color32(150, 150, 150, 255); ;
                        mailView.AddLabel(mailitem, "time_" + mails[i].id, string.Empty, mails[i].timeString, Color.white, new Vector3(-210, -10, 1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.TopLeft).color = new Color32(150, 150, 150, 255);

                        break;
                }

                // One delete button per row, named "butDelMail_<id>" so OnClick can parse the id.
                mailView.AddColorButton(mailitem, "butDelMail_" + mails[i].id, "newgeneralAtlas", Common.getLocaleString("cs_MailMediator_387_0"), Color.white,
                        "button_2", "button_2", "pressbutton_2",
                        "button_2", new Vector3(160, 0, -2), Vector3.one, new Vector3(0, -1, -5), Vector3.one * 17);

                // Rows stack downward 71 units apart starting at y = 100: row 0 at 100, row 1 at
                // 29, row 2 at -42.
                mailitem.transform.localPosition = new Vector3(0, 100 - 71 * i, 0);
                // The collider matches the 460x68 row background, so a click anywhere on the row
                // reaches the handler.
                mailitem.AddComponent<BoxCollider>().size = new Vector3(460, 68, mailView.getBoxColliderZValue());
                // Sends the row's events through this mediator's eventDispatcher, the same
                // dispatcher passed to the confirmation dialogs.
                mailitem.AddComponent<Assets.valdaren.framework.impl.EventHandler>().EventDispatcher = eventDispatcher;


                //按钮完成统一的viewbuttonscale效果
                UIButtonScale bscale = mailitem.AddComponent<UIButtonScale>();
                // Grows the row to 105 percent while the pointer hovers over it.
                bscale.hover = new Vector3(1.05f, 1.05f, 1.05f);

            }
        }

        //mail detail
        private void showMailInfo(Mail mail)
        {
            // Detail mode: close now goes back to the list instead of removing the mediator.
            showType = 1;

            // Opening an unread mail marks it read locally; states 1 to 3 are left unchanged.
            if (mail.readed == 0)
                mail.readed = 1;

            // Paging and delete-all are hidden while a single mail is shown; showMailList shows
            // the page text and paging again.
            butLeft.gameObject.SetActive(false);
            butRight.gameObject.SetActive(false);
            butDelAll.gameObject.SetActive(false);

            labMailPageInfo.gameObject.SetActive(false);

            if (mailPage != null)
            {
                mailPage.transform.parent = null;
                GameObject.Destroy(mailPage);
            }

            // The detail pane gets its own UIPanel, whose depth is set through the NGUI
            // compatibility helper below.
            mailPage = new GameObject("mailg").AddComponent<UIPanel>().gameObject;
            Unity_Ex.GameObjectToParent(this.mailPage, mailView.gameObject);

            NGUIFix26To35.SetUIPanelDepth(mailPage.GetComponent<UIPanel>());
            // Types 2 and 0 get the lower background; only type 0 can show the collect button and
            // attachments.
            if (mail.type == 2)
            {
                mailView.AddImage(mailPage, "bg", "newgeneralAtlas", "voltagerect", new Vector3(0, -115, 0), new Vector3(480, 120, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            }
            else if (mail.type == 0)
            {
                mailView.AddImage(mailPage, "bg", "newgeneralAtlas", "voltagerect", new Vector3(0, -115, 0), new Vector3(480, 120, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

                // The collect button and the attachment slots appear only when the mail has at
                // least one attachment.
                if (mail.attachmentLength > 0)
                {
                    mailView.AddColorButton(mailPage, "butGet", "newgeneralAtlas", Common.getLocaleString("cs_MailMediator_442_0"), Color.white,
                        "button_2", "button_2", "pressbutton_2",
                        "button_2", new Vector3(190, -115, -1), Vector3.one, new Vector3(0, -1, -5), Vector3.one * 16);


                    //附件
                    for (int i = 0; i < mail.attachmentLength; i++)
                    {
                        // Attachment slots are 100 units apart starting at x = -190: slot 0 at
                        // -190, slot 1 at -90, slot 2 at 10.
                        GameObject itemGameObject = new GameObject("mailequip");
                        Unity_Ex.GameObjectToParent(itemGameObject, new Vector3(-190 + i * 100, -103, 0), Vector3.one, Quaternion.identity, mailPage);

                        mailView.AddImage(itemGameObject, "box", "newgeneralAtlas", "box", Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                        UISprite equipImgSprite = mailView.AddImage(itemGameObject, "equipimg", "newgeneralAtlas", "box", new Vector3(0, 0, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

                        Equipment equipment = mail.attachment[i];
                        // Frame sprite: types 0 to 5 use "box_<property level>" when that level is
                        // above 0. Other types use the config's minpropertylv minus one, so a
                        // minpropertylv of 3 gives "box_2", and 0 keeps the plain "box".
                        if (equipment.type <= 5)
                        {
                            if (equipment.property_lv > 0)
                            {
                                equipImgSprite.spriteName = "box_" + equipment.property_lv;
                                equipImgSprite.MakePixelPerfect();
                            }

                        }
                        else
                        {
                            // Finds the equipment config by configId and uses the first match.
                            XmlNodeList nodes = Configration.EquipmentXmlConfig.SelectNodes("Equipment[@id=" + equipment.configId + "]");
                            XmlElement equipConfigNode = (XmlElement)nodes[0];
                            if (int.Parse(equipConfigNode.GetAttribute("minpropertylv")) != 0)
                            {

                                equipImgSprite.spriteName = "box_" + ((int.Parse(equipConfigNode.GetAttribute("minpropertylv")) - 1));
                                equipImgSprite.MakePixelPerfect();

                            }
                        }
                        string itemsAtlas=null;

                        // Chooses the icon atlas from the item type; a type not listed keeps
                        // newgeneralAtlas on the sprite and leaves itemsAtlas null.
                        switch (equipment.type)
                        {
                            case 0:
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                            case 5:
                                equipImgSprite.atlas = ResourceCache.Instance.GetResource("equipAtlas") as UIAtlas;
                                itemsAtlas="equipAtlas";
                                break;
                            case 6:
                            case 7:
                            case 10:
                            case 18:
                            case 20:
                            case 22:
                                equipImgSprite.atlas = ResourceCache.Instance.GetResource("materialAtlas") as UIAtlas;
                                itemsAtlas = "materialAtlas";
                                break;
                            case 8:
                            case 9:
                            case 11:
                            case 14:
                            case 15:
                            case 16:
                            case 17:
                            case 19:
                            case 21:
                                equipImgSprite.atlas = ResourceCache.Instance.GetResource("mallAtlas") as UIAtlas;
                                itemsAtlas="mallAtlas";
                                break;
                        }

                        // Config ids 321 and 159 use newgeneralAtlas whatever their type,
                        // overriding the choice above.
                        if (equipment.configId == 321 || equipment.configId == 159)//321 ,159为兵魂石头,重禁断的符
                        {
                            equipImgSprite.atlas = ResourceCache.Instance.GetResource("newgeneralAtlas") as UIAtlas;
                            itemsAtlas = "newgeneralAtlas";
                        }

                        // Types 22, 20 and 10 hide the default sprite and draw the icon on a new
                        // one, and the config can add a job image and a star image on top.
                        if (equipment.type == 22 || equipment.type == 20 || equipment.type==10)
                        {
                            equipImgSprite.gameObject.SetActive(false);
                            UISprite equipSpirit = mailView.AddImage(itemGameObject, "equipimg", itemsAtlas, "equip_" + Configration.getEquipmentIcon(equipment.configId), new Vector3(0, 2, itemGameObject.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                            XmlElement equipConfig = Configration.getEquipmentConfig(equipment.configId);
                            if (equipConfig != null)
                            {
                                // extendvalue0 above 0 adds a job image, drawn with the "equip_"
                                // sprite name for type 10 and with "blueprintjob_" otherwise.
                                if (int.Parse(equipConfig.GetAttribute("extendvalue0")) > 0)
                                {

                                    if(equipment.type==10)
                                        mailView.AddImage(itemGameObject, "jobimg", itemsAtlas, "equip_" + int.Parse(equipConfig.GetAttribute("extendvalue0")), new Vector3(0, 0, itemGameObject.transform.position.z - 1), new Vector3(33, 32, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                                    else
                                        mailView.AddImage(itemGameObject, "jobimg", itemsAtlas, "blueprintjob_" + int.Parse(equipConfig.GetAttribute("extendvalue0")), new Vector3(0, 0, itemGameObject.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                                }
                                // Star values 1 to 4 are anchored to the icon's left edge; any
                                // other value, including 0, is anchored to the right.
                                if (int.Parse(equipConfig.GetAttribute("extendvalue1")) > 0 && int.Parse(equipConfig.GetAttribute("extendvalue1"))<5)
                                {
                                    UISprite equipStarSprite = mailView.AddImage(itemGameObject, "starimg", itemsAtlas, "blueprintstar_" + int.Parse(equipConfig.GetAttribute("extendvalue1")), new Vector3(-30, 1, itemGameObject.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal);

                                    Configration.setAnchor(equipStarSprite, equipSpirit, 0, equipStarSprite.width, 3, 3 + equipStarSprite.height, 0, 0, 0, 0);
                                }
                                else
                                {
                                    UISprite equipStarSprite = mailView.AddImage(itemGameObject, "starimg", itemsAtlas, "blueprintstar_" + int.Parse(equipConfig.GetAttribute("extendvalue1")), new Vector3(30, 1, itemGameObject.transform.position.z - 1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right, UISprite.FillDirection.Horizontal);
                                    Configration.setAnchor(equipStarSprite, equipSpirit, -equipStarSprite.width, 0, 3, 3 + equipStarSprite.height, 1, 1, 0, 0);
                                }                               

                            }                            

                        }
                        else if (equipment.type == 18)
                        {
                            // Type 18 hides the default sprite and shows a hero head scaled to
                            // 0.6, found in Heros/Hero by the config's extendvalue0. A patch icon
                            // is added when extendvalue1 is 1.
                            XmlElement equipConfig = Configration.getEquipmentConfig(equipment.configId);

                            if (equipConfig != null)
                            {
                                XmlNodeList heroXmlNode = Configration.configXML.SelectNodes("Heros/Hero[@id=" + int.Parse(equipConfig.GetAttribute("extendvalue0")) + "]");

                                for (int j = 0; j < heroXmlNode.Count; j++)
                                {
                                    XmlElement config = (XmlElement)heroXmlNode[j];
                                    equipImgSprite.gameObject.SetActive(false);
                                    GameObject soldierIconGameObject = mailView.AddSprite(itemGameObject, "equipimg", Vector3.zero, Vector3.one * 0.6f);
                                    //兵魂头像
                                    mailView.AddImage(soldierIconGameObject, "heroicon", "soldierAtlas", "herohead_" + config.GetAttribute("icon"), new Vector3(0, -48, soldierIconGameObject.transform.position.z - 1), Vector3.one, UISprite.Type.Sliced, UIWidget.Pivot.Bottom, UISprite.FillDirection.Horizontal);
                                    if (int.Parse(equipConfig.GetAttribute("extendvalue1")) == 1)
                                    {
                                        //补丁符
                                        mailView.AddImage(itemGameObject, "patchicon", "soldierAtlas", "patchicon", new Vector3(-15, 20, itemGameObject.transform.position.z - 5), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Every other type keeps the default sprite and switches it to the
                            // icon named by the config id.
                            equipImgSprite.spriteName = "equip_" + Configration.getEquipmentIcon(equipment.configId);
                            equipImgSprite.MakePixelPerfect();
                        }

                        // The stack count is shown only when it is above 1.
                        if (equipment.count > 1)
                        {
                            mailView.AddLabel(itemGameObject, "equiplab", "MSYH", string.Empty + equipment.count, Color.white, new Vector3(27, -30, -5), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.BottomRight);
                        }

                        // The name is prefixed with the colour code for its property level and
                        // closed by "[-]", the NGUI tag that ends that colour.
                        mailView.AddLabel(itemGameObject, "equipLabel", string.Empty, Configration.equipnameColor[equipment.property_lv] + equipment.name + "[-]", Color.white, new Vector3(0, -50, 0), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);


                    }
                }
            }

            

            
            
           

            // Scrollable body: a clipped panel with a vertical-only scroll view. The transparent
            // background matches the clip window, so short text still fills the view, and the
            // label grows with its text, so longer bodies can be dragged.
            GameObject mailtextGameObject = mailView.AddSprite(mailPage, "tempinfog", new Vector3(4, 22, 0), Vector3.one);
            //add UIScrollView and UIPanel to the item,and set it
            UIPanel mailPanelInPage = mailtextGameObject.AddComponent<UIPanel>();
            NGUIFix26To35.SetUIPanelDepth(mailPanelInPage);
            mailPanelInPage.clipping = UIDrawCall.Clipping.AlphaClip;
            // Clip window 440 wide and 126 high, centred on the object.
            mailPanelInPage.clipRange = new Vector4(0, 0, 440, 126);
            UIScrollView panleMail = mailtextGameObject.AddComponent<UIScrollView>();
            panleMail.disableDragIfFits = true;
            // A scale of (0, 1, 0) allows vertical dragging only.
            NGUIFix26To35.SetDraggablePanelScale(panleMail, new Vector3(0, 1, 0));
            //add a bg texture to make the item higher enough,otherwith the mail text will not be finished
            mailView.AddImage(mailtextGameObject, "alphabg", "newgeneralAtlas", "rect_1", Vector3.zero, new Vector3(440, 126, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal).color = new Color(255, 255, 255, 0);

            UILabel mailtextlabel = mailView.AddLabel(mailtextGameObject, "infolab", "MSYH", mail.body, Color.white, new Vector3(-220, 58, -1), Vector3.one * 18, UILabel.Effect.Outline, UIWidget.Pivot.TopLeft);
            // Width is fixed at 430 so lines wrap; ResizeHeight then makes the height follow the
            // text.
            mailtextlabel.width = 430;
            NGUIFix26To35.SetUILabelOverflow(mailtextlabel, "ResizeHeight");
            //add BoxCollider to the ui ，then the ui can track screen touch
            mailView.AddBoxCollider(mailtextlabel.gameObject, new Vector3(220, -60, -1), new Vector3(440, 126, 1));
            //similar to the UIDraggablePanle
            mailtextlabel.gameObject.AddComponent<UIDragScrollView>();
            //title


            UILabel titlelab = mailView.AddLabel(mailPage, "titlelab", "MSYH", string.Empty, Color.white, new Vector3(0, 110, -1), Vector3.one * 18, UILabel.Effect.Outline, UIWidget.Pivot.Center);
            // Separator line drawn just below the title.
            mailView.AddLabel(mailPage, "laber", "MSYH", "一 一 一 一 一 一 一 一  一 一 一 一 一 一 一 一 一 一", Color.white, new Vector3(0, 90, -1), Vector3.one * 18, UILabel.Effect.Outline, UIWidget.Pivot.Center);

            // The title label is created empty and given the subject afterwards.
            titlelab.text = mail.subject;
        }


        /**
         * @see PureMVC.Patterns.Mediator
         */
        override public void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {
                // Only mail notifications are handled; their body is the raw reply bytes that
                // processMail parses.
                case "MSG_MAIL":

                    processMail(notification.Body as byte[]);
                    break;
            }
        }

        /// <summary>
        /// Client-side record of one mail. readed holds 0 to 3 as set by the server and by this
        /// class, and attachment is filled only by a type 0 detail reply.
        /// </summary>
        class Mail
        {
            public string subject;
            public string timeString;
            public string body;
            public byte type;
            public byte readed;
            public int id;
            public int attachmentLength;
            public Equipment[] attachment;
        }

    }
}
