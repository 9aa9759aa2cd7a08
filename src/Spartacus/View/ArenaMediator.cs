/*
 * Runs an arena screen that shows three challenge slots for the current challenge type and turns
 * server replies into slot displays and tip dialogs. After registration and view setup, it
 * requests the slot list. Each arena packet then goes through processArena, which parses it into
 * the shared arenainfo array and flags, and then through addList, which redraws every slot from
 * that state. Button clicks send sign, fight and reward requests whose slot byte combines the slot
 * number with the challenge type. A reward reply relies on the index field stored by the earlier
 * reward click, and a fight click relies on slot data from an earlier list reply.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model;
using Assets.valdaren.Spartacus.Controller;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework.Net;
using UnityEngine;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.IO;

namespace Assets.valdaren.Spartacus.View
{
    class ArenaMediator : ValdarenMediator
    {
        /// <summary>
        /// Hides the base MEDIATOR_NAME with new, so this mediator is registered under, and removed
        /// on close by, its own key.
        /// </summary>
        public new const string MEDIATOR_NAME = "MEDIATOR_ArenaMediator";
        public const string SHOW_ARENAMEDIATOR = "SHOW_ARENAMEDIATOR";
        public const string HIDE_ARENAMEDIATOR = "HIDE_ARENAMEDIATOR";

        private GameStatusVO gameStatus;
        private ArenaView arenaView;
        /// <summary>
        /// Per-slot state for the three slots, replaced with fresh objects by each arena info
        /// packet. It stays null until the first such packet arrives, so addList and a fight click
        /// need that packet first.
        /// </summary>
        private ArenaInfo[] arenainfo = new ArenaInfo[3];
        private GameObject refreshpanel;
        private UIPanel arenapanel;
        private GameObject allFightg;
        private GameObject[] arenainfog = new GameObject[3];
        private GameObject[] allArenainfog = new GameObject[3];
        private GameObject[] arenaanimg = new GameObject[3];
        private string[] arenastr = new string[]{                            
                                  Common.getLocaleString("cs_ArenaMediator_47_0"), 
                                  Common.getLocaleString("cs_ArenaMediator_47_1"),
                                  Common.getLocaleString("cs_ArenaMediator_47_2"),
                                  Common.getLocaleString("cs_ArenaMediator_47_3"),
								};
        private UIPanel[] _panel = new UIPanel[3];
        private UISprite[] heroicon = new UISprite[3];
        private UILabel[] buffLabel = new UILabel[3];
        private UILabel[] signnumLabel = new UILabel[3];
        private UILabel[] nameLabel = new UILabel[3];
        private UIImageButton[] arenaButton = new UIImageButton[3];
        /// <summary>
        /// Player data fetched once in OnRegister; compared with each slot's fightid for status 3
        /// and read for the money and gold labels.
        /// </summary>
        private MyInfoVo myInfo;

        private UILabel labDiamondNum;
        private UILabel labCoinNum;

        private UILabel labMoney;
        private UILabel labGold;
        private UILabel labSoul;
        private UILabel title;
        /// <summary>
        /// Screen titles indexed directly by gameStatus.ChallengeType, so that value must be 0 to 3
        /// or the title lookup throws IndexOutOfRangeException.
        /// </summary>
        private string[] titlelab = new string[]{                
                                        Common.getLocaleString("cs_ArenaMediator_63_0"),
                                        Common.getLocaleString("cs_ArenaMediator_63_1"), 
                                        Common.getLocaleString("cs_ArenaMediator_63_2"), 
                                        Common.getLocaleString("cs_ArenaMediator_63_3")
			                                        };
        /// <summary>
        /// Set from the last byte of an arena info packet; when true, slots with status 0 or 1 hide
        /// their sign or fight button.
        /// </summary>
        private bool isArena;
        /// <summary>
        /// Slot number of the last reward click, kept so the later reward reply knows which button
        /// to hide; it is 0 until a get button is clicked.
        /// </summary>
        private byte index;
        /// <summary>
        /// Count shown on the sign-up line of empty and occupied slots, chosen by challenge type,
        /// one entry for each of the four types.
        /// </summary>
        private short[] signnum = new short[] { 2000, 2000, 2000, 2000 };
        /// <summary>
        /// One reader reused for every packet; each use resets its buffer and position before
        /// reading.
        /// </summary>
        DataInputStream dis = new DataInputStream();
        /// <summary>
        /// Creates a new GameObject named arenaView with an ArenaView component and passes it to
        /// the base as this mediator's view.
        /// </summary>
        public ArenaMediator()
            : base(MEDIATOR_NAME, new GameObject("arenaView").AddComponent<ArenaView>())
        {
        }

        /// <summary>
        /// Shows the loading screen before the base registration; OnInitializeViewCompleted hides
        /// it once the widgets are bound. myInfo is cached here, so later money and gold updates
        /// read this same object.
        /// </summary>
        public override void OnRegister()
        {

            SendNotification(LoadingMediator.SHOW_LOADING);
            myInfo = Facade.RetrieveProxy(MyInfoProxy.PROXY_NAME).Data as MyInfoVo;
            base.OnRegister();
        }

        /// <summary>
        /// Only these three names reach HandleNotification; the guide notification is accepted but
        /// its case does nothing.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            IList<string> arr = new List<string>();
            arr.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_ARENA]);
            arr.Add(NotificationDefine.NOTIFICATION_MYINFO_CHANGED);
            arr.Add(NotificationDefine.NOTIFICATION_GUIDE_CHANGED);
            return arr;
        }

        /// <summary>
        /// Order matters here: labMoney and labGold must be bound before MYINFO_CHANGED is sent,
        /// because this mediator's own handler writes to them. The list request carries the
        /// challenge type as its only payload byte, and the three slot buttons are looked up by
        /// name so addList and the reward reply can toggle them.
        /// </summary>
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
            gameStatus = Facade.RetrieveProxy(GameStatusProxy.PROXY_NAME).Data as GameStatusVO;
            arenaView = ViewComponent as ArenaView;
            title = arenaView.getLabel("title");
            title.text = titlelab[gameStatus.ChallengeType];
            Debug.LogWarning("type=" + gameStatus.ChallengeType);
            labMoney = arenaView.getLabel("labMoney");
            labGold = arenaView.getLabel("labGold");
            SendNotification(NotificationDefine.NOTIFICATION_MYINFO_CHANGED);
            // The same request is sent by the refresh button and after a failed sign-up or
            // challenge, so the slot list is reloaded in each of those cases.
            Message arenaMsg = new Message(11, 1);
            arenaMsg.writeByte(gameStatus.ChallengeType);
            Facade.RetrieveProxy(SocketProxy.PROXY_NAME).Data = arenaMsg;
            for (int i = 0; i < 3; i++)
            {
                arenaButton[i] = arenaView.getImageButton("arenaButton_" + i);
            }
            SendNotification(LoadingMediator.HIDE_LOADING);
        }
        /// <summary>
        /// Redraws all three slots from arenainfo, branching on each slot's status. Slots are drawn
        /// in order 0 to 2, and some branches change other slots' labels, so a later slot can
        /// overwrite or hide what an earlier one set. The local index and title shadow the fields
        /// of the same names, so this loop leaves the reward slot field and the title label
        /// untouched.
        /// </summary>
        public void addList()
        {

            for (int i = 0; i < 3; i++)
            {
                // Looks up the slot's buff in the config XML by id; each buff id needs a matching
                // node, since x is used without a check.
                XmlElement x = (XmlElement)Configration.configXML.SelectSingleNode("ArenaBuffConfigs/ArenaBuffConfig[@id=" + arenainfo[i].buffid + "]");
                // property_value is a percentage based on 100: a value of 115 is shown as 15% and
                // a value of 90 as -10%.
                int index = int.Parse(x.GetAttribute("property_value"));
                string title = Configration.propertyNames[int.Parse(x.GetAttribute("property_id"))];
                arenaView.getLabel("buffLabel_" + i).text = title + Common.getLocaleString("cs_ArenaMediator_87_0") + (index - 100) + "%";
                // Status 0 is an empty slot with the no-head icon; its button becomes a sign
                // button named sign_i unless isArena is set.
                if (arenainfo[i].status == 0)
                {
                    arenaView.getImage("heroicon_" + i).gameObject.SetActive(true);
                    arenaView.getImage("heroicon_" + i).spriteName = "nohead";
                    if (isArena)
                    {
                        arenaButton[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        arenaButton[i].gameObject.SetActive(true);
                    }
                    // Reads the state just set, so the name and caption change only when the
                    // button is visible; OnClick later splits this name on '_' to get the action
                    // and the slot.
                    if (arenaButton[i].active)
                    {
                        arenaButton[i].name = "sign_" + i;
                        arenaButton[i].GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_ArenaMediator_95_0");
                    }

                    arenaView.getLabel("nameLabel_" + i).text = Common.getLocaleString("cs_ArenaMediator_97_0");
                    // This label may already have been hidden by a status 2 slot drawn earlier in
                    // the loop, and in that case its text is left alone.
                    if (arenaView.getLabel("signnumLabel_" + i).active)
                    {
                        arenaView.getLabel("signnumLabel_" + i).text = Common.getLocaleString("cs_ArenaMediator_99_0") + signnum[gameStatus.ChallengeType];
                    }

                    Debug.LogWarning("signnum");
                }
                else if (arenainfo[i].status == 1)
                {
                    // Status 1 is an occupied slot showing the occupant's head icon and name; its
                    // button becomes fight_i unless isArena is set.
                    arenaView.getImage("heroicon_" + i).gameObject.SetActive(true);
                    arenaView.getImage("heroicon_" + i).spriteName = "headicon_" + arenainfo[i].headicon;
                    if (isArena)
                    {
                        arenaButton[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        arenaButton[i].gameObject.SetActive(true);
                    }
                    if (arenaButton[i].active)
                    {
                        arenaButton[i].name = "fight_" + i;
                        arenaButton[i].GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_ArenaMediator_107_0");
                    }

                    arenaView.getLabel("nameLabel_" + i).text = arenainfo[i].username;
                    if (arenaView.getLabel("signnumLabel_" + i).active)
                    {
                        arenaView.getLabel("signnumLabel_" + i).text = Common.getLocaleString("cs_ArenaMediator_99_0") + signnum[gameStatus.ChallengeType];
                    }

                }
                else if (arenainfo[i].status == 2)
                {
                    // Status 2 hides the button, gives this slot its own text and deactivates the
                    // count labels of the other two slots. This also stops later status 0 or 1
                    // slots from writing their counts.
                    arenaView.getImage("heroicon_" + i).gameObject.SetActive(true);
                    arenaView.getImage("heroicon_" + i).spriteName = "headicon_" + arenainfo[i].headicon;
                    arenaButton[i].gameObject.SetActive(false);
                    arenaView.getLabel("nameLabel_" + i).text = arenainfo[i].username;
                    for (int j = 0; j < 3; j++)
                    {
                        if (i == j)
                        {
                            arenaView.getLabel("signnumLabel_" + i).text = Common.getLocaleString("cs_ArenaMediator_124_0");
                        }
                        else
                        {
                            arenaView.getLabel("signnumLabel_" + j).gameObject.SetActive(false);
                        }
                    }


                }
                else if (arenainfo[i].status == 3)
                {
                    // Status 3 hides the button, and the label text depends on whether the slot's
                    // fightid equals the player's Userid.
                    arenaView.getImage("heroicon_" + i).gameObject.SetActive(true);
                    arenaView.getImage("heroicon_" + i).spriteName = "headicon_" + arenainfo[i].headicon;
                    arenaButton[i].gameObject.SetActive(false);
                    arenaView.getLabel("nameLabel_" + i).text = arenainfo[i].username;
                    if (arenainfo[i].fightid == myInfo.Userid)
                    {
                        arenaView.getLabel("signnumLabel_" + i).text = Common.getLocaleString("cs_ArenaMediator_137_0");
                    }
                    else
                    {
                        arenaView.getLabel("signnumLabel_" + i).text = Common.getLocaleString("cs_ArenaMediator_140_0");
                    }
                }
                else if (arenainfo[i].status == 4)
                {
                    // Status 4 turns this slot's button into a visible get_i and gives the other
                    // two slots' count labels one shared text. Slots drawn after this one still
                    // overwrite their own labels: with status 4 on slot 0 and status 1 on slot 2,
                    // slot 2 ends with the status 1 count text.
                    arenaView.getImage("heroicon_" + i).gameObject.SetActive(true);
                    arenaView.getImage("heroicon_" + i).spriteName = "headicon_" + arenainfo[i].headicon;
                    arenaView.getLabel("nameLabel_" + i).text = arenainfo[i].username;
                    for (int j = 0; j < 3; j++)
                    {
                        if (i == j)
                        {

                            arenaButton[i].name = "get_" + i;
                            arenaButton[i].GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_ArenaMediator_150_0");
                            arenaButton[i].gameObject.SetActive(true);
                            arenaView.getLabel("signnumLabel_" + i).text = Common.getLocaleString("cs_ArenaMediator_151_0");
                        }
                        else
                        {
                            arenaView.getLabel("signnumLabel_" + j).text = Common.getLocaleString("cs_ArenaMediator_140_0");

                        }
                    }

                }
                else if (arenainfo[i].status == 5)
                {
                    // Status 5 looks like an empty slot but hides the button and sets a fixed
                    // label text. Any other status value changes only the buff label.
                    arenaView.getImage("heroicon_" + i).gameObject.SetActive(true);
                    arenaView.getImage("heroicon_" + i).spriteName = "nohead";
                    arenaButton[i].gameObject.SetActive(false);
                    arenaView.getLabel("nameLabel_" + i).text = Common.getLocaleString("cs_ArenaMediator_97_0");
                    arenaView.getLabel("signnumLabel_" + i).text = Common.getLocaleString("cs_ArenaMediator_167_0");

                }
            }
        }
        /// <summary>
        /// Parses one arena packet into mediator state. Byte 0 is skipped, byte 1 selects the
        /// sub-message, and the rest is read in the order each case expects, so the field order
        /// here must match the packet layout.
        /// </summary>
        public void processArena(byte[] data)
        {
            dis.setBuffer(data);
            dis.setPosition(1);

            switch (dis.readByte())
            {
                case MSG_Define.MSG_ARENA_INFO:
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            // Each info packet builds new ArenaInfo objects, so no slot field from
                            // an earlier packet carries over.
                            arenainfo[i] = new ArenaInfo();
                            arenainfo[i].buffid = dis.readByte();
                            arenainfo[i].status = dis.readByte();
                            // Only statuses 1 to 4 carry an occupant block (int fightid, string
                            // username, byte headicon); statuses 0, 5 and higher carry just buffid
                            // and status. For example, if slot 0 has status 0, its data ends after
                            // two bytes, while a status 1 slot continues with its occupant fields.
                            if (arenainfo[i].status > 0 && arenainfo[i].status < 5)
                            {
                                arenainfo[i].fightid = dis.readInt();
                                Debug.LogWarning("  !!!" + arenainfo[i].fightid);
                                arenainfo[i].username = dis.readString();
                                Debug.LogWarning("!!!!name"+arenainfo[i].username);
                                arenainfo[i].headicon = dis.readByte();
                            }
                            Debug.Log("arenainfo[" + i + "].status =" + arenainfo[i].status);
                            Debug.Log("arenainfo[" + i + "].fightid =" + arenainfo[i].fightid);
                            Debug.Log("arenainfo[" + i + "].username =" + arenainfo[i].username);
                            Debug.Log("arenainfo[" + i + "].headicon =" + arenainfo[i].headicon);
                            Debug.Log("arenainfo[" + i + "].buffid =" + arenainfo[i].buffid);
                        }
                        // A single bool after all three slots sets isArena for addList.
                        isArena = dis.readBool();
                        Debug.LogWarning("sfsdfsfs");
                        break;
                    }
                case MSG_Define.MSG_ARENA_REGISTER:
                    {
                        // A successful sign-up shows a local tip. A failed one shows the server's
                        // text and then requests the list again, so the slots match the server's
                        // state.
                        bool check = dis.readBool();
                        if (check)
                        {
                            gameStatus.TipsType = (int)DialogTipsMediator.TIPS_TYPE.ReadString;
                            gameStatus.dialogTips = Common.getLocaleString("cs_ArenaMediator_204_0");
                            // If the tips dialog is already registered, it is removed and
                            // SHOW_TIPS is sent; otherwise the popup command is asked to open it.
                            // The same pattern repeats in every branch below.
                            if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                            {
                                Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                                SendNotification(DialogTipsMediator.SHOW_TIPS);
                            }
                            else
                            {
                                SendNotification(PopupMenuCommand.COMMAND_NAME, typeof(DialogTipsMediator));
                            }
                        }
                        else
                        {
                            gameStatus.TipsType = (int)DialogTipsMediator.TIPS_TYPE.ReadString;
                            gameStatus.dialogTips = dis.readString();
                            if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                            {
                                Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                                SendNotification(DialogTipsMediator.SHOW_TIPS);
                            }
                            else
                            {
                                SendNotification(PopupMenuCommand.COMMAND_NAME, typeof(DialogTipsMediator));
                            }
                            Message arenaMsg = new Message(11, 1);
                            arenaMsg.writeByte(gameStatus.ChallengeType);
                            Facade.RetrieveProxy(SocketProxy.PROXY_NAME).Data = arenaMsg;
                        }

                        break;
                    }

                case MSG_Define.MSG_ARENA_CHALLENGE:
                    {
                        // Success hands over to the battle command. Failure reads the server's
                        // message, shows it and requests the list again.
                        bool check = dis.readBool();
                        if (check)
                        {
                            SendNotification(StartBattleCommand.COMNAMD_NAME);
                        }
                        else
                        {
                            gameStatus.TipsType = (int)DialogTipsMediator.TIPS_TYPE.ReadString;
                            gameStatus.dialogTips = dis.readString();
                            if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                            {
                                Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                                SendNotification(DialogTipsMediator.SHOW_TIPS);
                            }
                            else
                            {
                                SendNotification(PopupMenuCommand.COMMAND_NAME, typeof(DialogTipsMediator));
                            }
                            Message arenaMsg = new Message(11, 1);
                            arenaMsg.writeByte(gameStatus.ChallengeType);
                            Facade.RetrieveProxy(SocketProxy.PROXY_NAME).Data = arenaMsg;
                        }
                        break;
                    }
                case MSG_Define.MSG_ARENA_REWARD:
                    {
                        bool check = dis.readBool();
                        if (check)
                        {
                            // Uses the slot stored by the last get click, so this reply must
                            // follow that click; on failure the button is left as it was.
                            arenaButton[index].gameObject.SetActive(false);
                            gameStatus.TipsType = (int)DialogTipsMediator.TIPS_TYPE.ReadString;
                            gameStatus.dialogTips = Common.getLocaleString("cs_ArenaMediator_277_0");
                            if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                            {
                                Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                                SendNotification(DialogTipsMediator.SHOW_TIPS);
                            }
                            else
                            {
                                SendNotification(PopupMenuCommand.COMMAND_NAME, typeof(DialogTipsMediator));
                            }
                        }
                        else
                        {
                            gameStatus.TipsType = (int)DialogTipsMediator.TIPS_TYPE.ReadString;
                            gameStatus.dialogTips = dis.readString();
                            if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
                            {
                                Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
                                SendNotification(DialogTipsMediator.SHOW_TIPS);
                            }
                            else
                            {
                                SendNotification(PopupMenuCommand.COMMAND_NAME, typeof(DialogTipsMediator));
                            }
                        }
                        break;
                    }

            }
        }
        /// <summary>
        /// Fills the shared reader before the switch; processArena sets the same buffer and
        /// position again itself. After any arena packet the whole slot list is redrawn from
        /// arenainfo, including after sign, challenge and reward replies, which do not change it.
        /// </summary>
        public override void HandleNotification(PureMVC.Interfaces.INotification notification)
        {
            dis.setBuffer(notification.Body as byte[]);
            dis.setPosition(1);
            switch (notification.Name)
            {
                case "MSG_ARENA":
                    {
                        processArena(notification.Body as byte[]);
                        addList();
                        break;
                    }
                // Copies the cached myInfo's money and gold into the labels bound in
                // OnInitializeViewCompleted.
                case NotificationDefine.NOTIFICATION_MYINFO_CHANGED:
                    {
                        Debug.Log("inin");
                        labMoney.text = myInfo.Money + "";
                        labGold.text = myInfo.Gold + "";
                        break;
                    }
                case NotificationDefine.NOTIFICATION_GUIDE_CHANGED:
                    {
                        break;
                    }

            }
        }
        /// <summary>
        /// Button names decide the action. The fixed names are matched first; any other name is
        /// split on '_' into an action and a slot, as set by addList, so get_1 gives the action get
        /// and slot 1.
        /// </summary>
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            String[] argss = sender.name.Split('_');
            switch (sender.name)
            {
                case "refresh":
                    {
                        Message arenaMsg = new Message(11, 1);
                        arenaMsg.writeByte(gameStatus.ChallengeType);
                        Facade.RetrieveProxy(SocketProxy.PROXY_NAME).Data = arenaMsg;
                        break;
                    }
                case "closeMenu":
                    {
                        // Removes this mediator and changes screen to the game hall only if that
                        // mediator is not already registered.
                        Facade.RemoveMediator(ArenaMediator.MEDIATOR_NAME);
                        if (!Facade.HasMediator(GameHallMediator.MEDIATOR_NAME))
                        {
                            SendNotification(ChangeScreenCommand.COMMAND_NAME, typeof(GameHallMediator));
                        }
                        break;
                    }

                default:
                    {
                        if (argss[0].Equals("sign"))
                        {
                            // The slot byte sent is the slot plus three times the challenge type:
                            // slot 2 in challenge type 1 gives 5. The trailing zero byte is sent
                            // as it stands.
                            byte indexs = Convert.ToByte(argss[1]);
                            Message arenaMsg = new Message(11, 2);
                            arenaMsg.writeByte(indexs+gameStatus.ChallengeType*3);
                            arenaMsg.writeByte(0);
                            Facade.RetrieveProxy(SocketProxy.PROXY_NAME).Data = arenaMsg;

                        }
                        else if (argss[0].Equals("fight"))
                        {
                            // Resets SkipValue to 0 before the challenge. The opponent id is read
                            // from arenainfo, so an info packet must already have filled that
                            // slot.
                            gameStatus.SkipValue = 0;
                            byte indexs = Convert.ToByte(argss[1]);
                            Message arenaMsg = new Message(11, 3);
                            arenaMsg.writeByte(indexs + gameStatus.ChallengeType * 3);
                            arenaMsg.writeByte(0);
                            arenaMsg.writeInt(arenainfo[indexs].fightid);
                            Facade.RetrieveProxy(SocketProxy.PROXY_NAME).Data = arenaMsg;

                        }
                        else if (argss[0].Equals("get"))
                        {
                            // Stores the slot in the index field rather than in a local, because
                            // the reward reply needs it to hide this button; this request has no
                            // trailing byte.
                            index = Convert.ToByte(argss[1]);
                            Message arenaMsg = new Message(11, 4);
                            arenaMsg.writeByte(index  + gameStatus.ChallengeType*3 );
                            Facade.RetrieveProxy(SocketProxy.PROXY_NAME).Data = arenaMsg;

                        }
                        break;
                    }
            }
        }
    }

}
