/*
 * Shows a paged list of legions, ten rows per page across pages 0 to 9, built from fixed text and
 * from numbers derived from the page and row index. The left and right buttons move curpage and
 * rebuild the list; clicking a row highlights it and opens a Yes/No dialog with a localized title
 * and text. The check and create buttons ask the popup command to open the other two legion
 * popups. ListNotificationInterests returns an empty list, so no notification is routed to
 * HandleNotification.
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

namespace Assets.valdaren.Spartacus.View
{
    class Tradeunion_MenuMediator : ValdarenMediator
    {
        public const string MEDIATOR_NAME = "MEDIATOR_Tradeunion_MENUMediator";

        private UIPanel tradeunion_MenuPanel;
        private Tradeunion_MenuView tradeunion_MenuView;


        private GameObject alllistg;


        /// <summary>
        /// Current page, 0 to 9; starts at 0, matching the page drawn in OnInitializeViewCompleted.
        /// </summary>
        private int curpage;
        /// <summary>
        /// Highlight on the last clicked row; its GameObject is destroyed before a new one is
        /// added.
        /// </summary>
        UISprite tempsender;
        DataInputStream dis = new DataInputStream();//数据类
        public Tradeunion_MenuMediator() : base(MEDIATOR_NAME, new GameObject("Tradeunion_MenuView").AddComponent<Tradeunion_MenuView>(), false)
        { }
        public override IList<string> ListNotificationInterests()
        {
            IList<string> result = new List<string>();

            return result;
        }
        public override void OnRegister()
        {
            SendNotification(LoadingMediator.SHOW_LOADING);
            base.OnRegister();

        }
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);


            tradeunion_MenuView = ViewComponent as Tradeunion_MenuView;
            tradeunion_MenuPanel = tradeunion_MenuView.getPane("Tradeunion_MenuView");

            showtradeunionlist(0);



            SendNotification(LoadingMediator.HIDE_LOADING);
        }
        private void showtradeunionlist(int index)//0 为第一页，1第二页
        {

            // The page container is destroyed and recreated, so switching pages never leaves rows
            // of the old page behind.
            if (alllistg != null)
            {
                UnityEngine.Object.Destroy(alllistg);
            }
            alllistg = tradeunion_MenuView.AddSprite(tradeunion_MenuPanel.gameObject, "Tradeunion_menu", Vector3.zero, Vector3.one);

            for (int i = 0; i < 10; i++)
            {
                // Rows step down 30 units from y = 120, so row 9 sits at -150. Names carry the row
                // then the page, e.g. row 4 on page 2 is tradeunionlist_4_2, which OnClick splits
                // on '_'.
                GameObject tradeunionlist = tradeunion_MenuView.AddSprite(alllistg, "tradeunionlist_" + i + "_" + index, new Vector3(0, 120 - (i * 30), -1), Vector3.one);
                // The rank icon goes only on the top three rows of page 0, that is ranks 1 to 3.
                if (i < 3 && index == 0)
                {
                    tradeunion_MenuView.AddImage(tradeunionlist, "rankicon", "newgeneralAtlas", "rightbutton", new Vector3(-310, -1, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

                }
                // The shown rank is page * 10 + row + 1: page 2, row 4 gives 25. The same number
                // feeds the name suffix, the level and the member count text, 25/99.
                tradeunion_MenuView.AddLabel(tradeunionlist, "rank", string.Empty, "" + (index * 10 + i + 1), Color.white,
                 new Vector3(-270, 0, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                tradeunion_MenuView.AddLabel(tradeunionlist, "name", string.Empty, "克多夫得里克" + (index * 10 + i + 1), Color.white,
                    new Vector3(-135, 0, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                tradeunion_MenuView.AddLabel(tradeunionlist, "level", string.Empty, "" + (index * 10 + i + 1), Color.white,
                    new Vector3(0, 0, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                tradeunion_MenuView.AddLabel(tradeunionlist, "first", string.Empty, "克多夫得里克", Color.white,
                    new Vector3(135, 0, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                tradeunion_MenuView.AddLabel(tradeunionlist, "num", string.Empty, (index * 10 + i + 1) + "/99", Color.white,
                    new Vector3(270, 0, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);

                // The collider spans the whole 700 by 30 row, so any click on it reaches OnClick
                // with the row's name.
                tradeunion_MenuView.AddBoxCollider(tradeunionlist, new Vector3(0f, 0f, 0f), new Vector3(700, 30, tradeunion_MenuView.getBoxColliderZValue()));

                // Unlike the rank icon, this icon goes on the first three rows of every page.
                if (i < 3)
                {
                    tradeunion_MenuView.AddImage(tradeunionlist, "waiticon", "newgeneralAtlas", "everyok", new Vector3(320, 0, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

                }

            }




        }
        private void processTradeunion(byte[] data)
        {
            
        }

        public override void HandleNotification(INotification notification)
        {


            switch (notification.Name)
            {
                default:
                    break;
            }
        }

        public override void OnDialogResult(string result)
        {
            base.OnDialogResult(result);
            if (result.Equals("okey"))
            {
                
            }
        }

        public override void OnClick(GameObject sender)
        {
            Debug.Log(sender.name);
            string[] cmd = sender.name.Split('_');

            base.OnClick(sender);
            switch (sender.name)
            {
                case "closeButton":
                    Facade.RemoveMediator(MediatorName);
                    break;


                case "left_but":
                    // On page 0 a left click changes nothing and does not redraw.
                    if (curpage > 0)
                    {
                        curpage--;
                        showtradeunionlist(curpage);
                    }

                    break;
                case "right_but":
                    // Upper bound of 9 gives ten pages in all; a right click on page 9 does not
                    // redraw.
                    if (curpage < 9)
                    {
                        curpage++;
                        showtradeunionlist(curpage);
                    }

                    break;

                case "check":
                   
                    //点击时弹出此框
                    SendNotification(PopupMenuCommand.COMMAND_NAME, typeof(Tradeunion_CheckMediator));
               
                    break;

                case "creat":

                    SendNotification(PopupMenuCommand.COMMAND_NAME, typeof(Tradeunion_CreaterMediator));
                    
                    break;
                default:
                    if (cmd[0].Equals("tradeunionlist"))
                    {
                        // cmd[1] is the row position within its page, 0 to 9, not the absolute
                        // rank; for tradeunionlist_4_2 it is 4.
                        int selectindex = int.Parse(cmd[1]);

                        if (tempsender != null)
                        {
                            UnityEngine.Object.Destroy(tempsender.gameObject);
                        }

                        // A 700 by 30 highlight is added to the clicked row at depth 145.
                        tempsender = tradeunion_MenuView.AddImage(sender, "selecticon", "newgeneralAtlas", "voltagerect", new UnityEngine.Vector3(0, 0, -1), new UnityEngine.Vector3(700, 30, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal); ;

                        tempsender.depth = 145;


                        // The dialog's buttons return "okey" or "cancel" to OnDialogResult.
                        SendNotification(PopupMenuCommand.COMMAND_NAME,
                            new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
                            OptionDialogMediator.DialogType.YesNo, eventDispatcher,
                            Common.getLocaleString("cs_Tradeunion_MenuMediator_160_0"),
                            Common.getLocaleString("cs_Tradeunion_MenuMediator_160_1"),
                new string[] { "okey", "cancel" }));
                    }

                    break;
            }
        }
    }
}
