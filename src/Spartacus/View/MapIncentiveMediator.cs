/*
 * Shows three reward rows for the map place picked by gameStatus.searchtempid and asks the server
 * to grant one. When the view is built, each row's state in that place's RewardType array is
 * recomputed from the star count and then drawn: 0 as a button, 1 as a grey image, anything else
 * as a grey label. Search level 0 uses slots 0 to 2 and level 1 uses slots 3 to 5. OnClick stores
 * the clicked button and row in tempsender and index, and processSearch reads both when the reply
 * comes back.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;
using PureMVC.Interfaces;
using System.Collections.Generic;
using Assets.valdaren.Spartacus;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.impl;

namespace Assets.valdaren.Spartacus.View
{
    class MapIncentiveMediator : ValdarenMediator
    {
        public new const string MEDIATOR_NAME = "MEDIATOR_MapIncentiveMediator";
        private GameStatusVO gameStatus;
        private MyInfoVo myInfo;
        private GameObject mapIncentive;
        private MapIncentiveView mapIncentiveView;
        private DataInputStream dis = new DataInputStream();
        /// <summary>
        /// Prefix for each row's label, picked by the row number 0 to 2 in ShowIncentiveList.
        /// </summary>
        private string[] labstr = new string[] { "中", "高", "特" };
        /// <summary>
        /// Row 0 to 2 of the last clicked reward button; processSearch adds 3 when searchlevel is
        /// 1, so it must still hold the row that the reply answers.
        /// </summary>
        private int index;
        /// <summary>
        /// The last clicked reward button, which processSearch greys and relabels when the server
        /// reports success.
        /// </summary>
        private GameObject tempsender;
        public MapIncentiveMediator()
            : base(MEDIATOR_NAME, new GameObject("MapIncentiveView").AddComponent<MapIncentiveView>(), false)
        {

        }

        /// <summary>
        /// Shows the loading indicator, which OnInitializeViewCompleted hides once the rows are
        /// drawn, and caches the shared game status and player info from their proxies.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            this.SendNotification("MEDIATOR_NAME_SHOW_LOADING");
            this.gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            this.myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
        }


        public override System.Collections.Generic.IList<string> ListNotificationInterests()
        {
            List<string> list = new List<string>();
            list.Add(MSG_Define.MSG_HEADER_NAME[6]);
            return list;
        }

        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            this.mapIncentiveView = ViewComponent as MapIncentiveView;
            this.mapIncentive = this.mapIncentiveView.getPane("MapIncentiveView").gameObject;
            // Row i needs CurMapLength * (i + 1) stars. With CurMapLength 10 and CurMapStarNum 25,
            // rows 0 and 1 qualify (10 and 20) and row 2 does not (30), so row 2 becomes 1. A
            // qualifying row becomes 0 unless it already holds 2, so a granted reward keeps its
            // state. searchtempid is 1-based, hence the - 1, and a searchlevel other than 0 or 1
            // leaves the array untouched.
            for (int i = 0; i < 3; i++)
            {
                if (gameStatus.searchlevel == 0)
                {
                    if (gameStatus.CurMapLength * (i + 1) <= gameStatus.CurMapStarNum)
                    {
                        if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].RewardType[i] != 2)
                            gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].RewardType[i] = 0;
                    }
                    else
                    {
                        gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].RewardType[i] = 1;
                    }
                }
                else if (gameStatus.searchlevel == 1)
                {
                    if (gameStatus.CurMapLength * (i + 1) <= gameStatus.CurMapStarNum)
                    {
                        if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].RewardType[i + 3] != 2)
                            gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].RewardType[i + 3] = 0;
                    }
                    else
                    {
                        gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].RewardType[i + 3] = 1;
                    }
                }


            }
            ShowIncentiveList();
            this.SendNotification("MEDIATOR_NAME_HIDE_LOADING");
        }


        /// <summary>
        /// Draws the star count and one row per tier under a new IncentiveList sprite. Rows sit at
        /// y 50, 0 and -50 from 50 - i * 50, with the label at x -100 and the state control at x
        /// 100.
        /// </summary>
        private void ShowIncentiveList()
        {
            GameObject incentive = this.mapIncentiveView.AddSprite(this.mapIncentive, "IncentiveList", Vector3.zero, Vector3.one);
            this.mapIncentiveView.AddLabel(incentive, "starnum", string.Empty, Common.getLocaleString("cs_MapIncentiveMedaitor_91_0") + this.gameStatus.CurMapStarNum, Color.white, new Vector3(0, 100, -1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
            for (int i = 0; i < 3; i++)
            {
                this.mapIncentiveView.AddLabel(incentive, "IncentiveName_" + i, string.Empty, this.labstr[i] + "级关卡奖励", Color.white, new Vector3(-100, 50 - i * 50, -1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Left);
                if (gameStatus.searchlevel == 0)
                {
                    // State 0 gets a clickable button named toIncentive_i; OnClick relies on this
                    // name to recover the row number after the underscore.
                    if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].RewardType[i] == 0)
                    {
                        this.mapIncentiveView.AddColorButton(incentive, "toIncentive_" + i, "newgeneralAtlas", Common.getLocaleString("cs_MapIncentiveMedaitor_64_0"), Color.white, "button_2", "button_2", "pressbutton_2", "button_2", new Vector3(100, 50 - i * 50, -1), Vector3.one, new Vector3(0, -3, -1), Vector3.one * 16);

                    }
                    else if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].RewardType[i] == 1)
                    {
                        // State 1 is drawn as a grey image with a grey label, not as a button.
                        UISprite img = this.mapIncentiveView.AddImage(incentive, "imagebut_" + i, "newgeneralAtlas", "button_2", new Vector3(100, 50 - i * 50, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                        img.color = Color.gray;
                        UILabel lal = this.mapIncentiveView.AddLabel(incentive, "lab_" + i, string.Empty, Common.getLocaleString("cs_MapIncentiveMedaitor_108_0"), Color.white, new Vector3(100, 50 - i * 50, -1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                        lal.color = Color.gray;
                    }
                    else
                    {
                        // Any other state, such as the 2 set after a successful grant, shows only
                        // a grey label with the same text that processSearch puts on a granted
                        // button.
                        UILabel lal = this.mapIncentiveView.AddLabel(incentive, "lab_" + i, string.Empty, Common.getLocaleString("cs_SearchDialogMediator_124_0"), Color.white, new Vector3(100, 50 - i * 50, -1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                        lal.color = Color.gray;
                    }
                }
                else if (gameStatus.searchlevel == 1)
                {
                    // Level 1 reads slots 3 to 5 but names its controls with the row number i, so
                    // OnClick sees 0 to 2 at both levels.
                    if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].RewardType[i+3] == 0)
                    {
                        this.mapIncentiveView.AddColorButton(incentive, "toIncentive_" + i, "newgeneralAtlas", Common.getLocaleString("cs_MapIncentiveMedaitor_64_0"), Color.white, "button_2", "button_2", "pressbutton_2", "button_2", new Vector3(100, 50 - i * 50, -1), Vector3.one, new Vector3(0, -3, -1), Vector3.one * 16);

                    }
                    else if (gameStatus.MapPlaceInfoList[gameStatus.searchtempid - 1].RewardType[i + 3] == 1)
                    {
                        UISprite img = this.mapIncentiveView.AddImage(incentive, "imagebut_" + i, "newgeneralAtlas", "button_2", new Vector3(100, 50 - i * 50, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                        img.color = Color.gray;
                        UILabel lal = this.mapIncentiveView.AddLabel(incentive, "lab_" + i, string.Empty, Common.getLocaleString("cs_MapIncentiveMedaitor_108_0"), Color.white, new Vector3(100, 50 - i * 50, -1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                        lal.color = Color.gray;
                    }
                    else
                    {
                        UILabel lal = this.mapIncentiveView.AddLabel(incentive, "lab_" + i, string.Empty, Common.getLocaleString("cs_SearchDialogMediator_124_0"), Color.white, new Vector3(100, 50 - i * 50, -1), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
                        lal.color = Color.gray;
                    }
                }
                
            }
        }


        /// <summary>
        /// Reading starts at position 1, past the first byte, and then takes a command byte. Only
        /// command 10 is handled, which is the number the OnClick request is built with. The short
        /// that follows is 0 on success; any other value is looked up with Configration.getString
        /// and shown as a tip.
        /// </summary>
        public void processSearch(byte[] data)
        {
            this.dis.setBuffer(data);
            this.dis.setPosition(1);
            byte cmd = this.dis.readByte();
            if (cmd != 10)
            {
                return;
            }
            short id = this.dis.readShort();
            if (id == 0)
            {

                if (gameStatus.searchlevel == 0)
                {
                    // Marks the clicked row as 2 in the slot chosen by index and searchlevel, so a
                    // later rebuild still draws it as granted.
                    this.gameStatus.MapPlaceInfoList[this.gameStatus.searchtempid - 1].RewardType[index] = 2;
                }
                else if (gameStatus.searchlevel == 1)
                {
                    this.gameStatus.MapPlaceInfoList[this.gameStatus.searchtempid - 1].RewardType[index + 3] = 2;
                }
                // Gives the clicked button the granted look in place: its first child sprite is
                // hidden, and its first child label is greyed and given the granted text.
                tempsender.GetComponentInChildren<UISprite>().enabled = false;
                tempsender.GetComponentInChildren<UISprite>().color = Color.gray;
                tempsender.GetComponentInChildren<UILabel>().color = Color.gray;
                tempsender.GetComponentInChildren<UILabel>().text = Common.getLocaleString("cs_SearchDialogMediator_124_0");
                // TipsType and dialogTips are written before the notification goes out. An open
                // tips mediator is removed and SHOW_TIPS is sent; otherwise the popup command is
                // asked to open DialogTipsMediator.
                this.gameStatus.TipsType = 2;
                this.gameStatus.dialogTips = Common.getLocaleString("cs_MapIncentiveMedaitor_163_0");
                if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                {
                    Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                    this.SendNotification("SHOW_TIPS");
                }
                else
                {
                    this.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                }
            }
            else
            {

                this.gameStatus.TipsType = 2;
                this.gameStatus.dialogTips = Configration.getString(id);
                if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                {
                    Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                    this.SendNotification("SHOW_TIPS");
                }
                else
                {
                    this.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                }
            }

        }

        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {
                case "MSG_EXPLORE":
                    processSearch(notification.Body as byte[]);
                    break;
            }
        }


        /// <summary>
        /// Button names carry the action: closeMenu removes this mediator and sends SHOW_BOSSF, and
        /// a name such as toIncentive_2 gives row 2 after splitting on '_'.
        /// </summary>
        public override void OnClick(UnityEngine.GameObject sender)
        {
            base.OnClick(sender);
            string[] tempStrArr = sender.name.Split('_');
            switch (sender.name)
            {
                case "closeMenu":
                    this.Facade.RemoveMediator(MEDIATOR_NAME);
                    this.SendNotification("SHOW_BOSSF");
                    break;
                default:
                    if (tempStrArr[0].Equals("toIncentive"))
                    {
                        tempsender = sender;
                        index = int.Parse(tempStrArr[1]);
                        // The request carries the place id as a short, then the search level and
                        // the row as single bytes, and is handed to the socket proxy through its
                        // Data property.
                        Message msg = new Message(6, 10);
                        msg.writeShort(this.gameStatus.searchtempid);
                        msg.writeByte(this.gameStatus.searchlevel);
                        msg.writeByte(index);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
                    }
                    break;
            }

        }



    }
}
