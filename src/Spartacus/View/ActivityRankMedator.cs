/*
 * Shows an activity ranking list built from the array of names passed to the constructor.
 * Registration shows the loading indicator and fetches the player's info from a proxy. Once the
 * view is initialized, one row per name is built on the "ActivityRank" pane, and then the loading
 * indicator is hidden. Clicking the close button removes the mediator.
 */
using System;
using System.Collections.Generic;

 
using Assets.valdaren.framework.impl;
 
using Assets.valdaren.Spartacus.Model;
 
using Assets.valdaren.Spartacus.Model.vo;
 
using Assets.valdaren.Spartacus.View.Component;
 
using PureMVC.Interfaces;
using UnityEngine;

namespace Assets.valdaren.Spartacus.View
{
    class ActivityRankMedator:ValdarenMediator 
    {

        public const string MEDIATOR_NAME = "MEDIATOR_ActivityRankMedator";

        GameStatusVO gamestatus;

        MyInfoVo myInfo;
        String[] rankname;
        ActivityRankView activityrankView;

        GameObject activityRankg;
        static Dictionary<string, int> fl;

        /// <summary>
        /// The view component is a fresh GameObject. The names are kept in array order, and index i
        /// is shown as place i + 1.
        /// </summary>
        public ActivityRankMedator(String[] rankname)
            : base(MEDIATOR_NAME, new GameObject("ActivityRankView").AddComponent<ActivityRankView>())
        {


            this.rankname = rankname;

        
        }

   

        public override void OnRegister()
        {
            SendNotification("MEDIATOR_NAME_SHOW_LOADING");
            base.OnRegister();
           
            // Row building compares each name with this nickname, so myInfo has to be fetched
            // before the view is built.
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            gamestatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;

        }

        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            activityrankView = ViewComponent as ActivityRankView;
            activityRankg = activityrankView.getPane("ActivityRank").gameObject;


            // Rows sit 25 units apart starting at y = 95, so the fifth name (i = 4) lands at y =
            // -5 with the rank label "5".
            for (int i = 0; i < rankname.Length; i++)
            {
                bool isMyName = myInfo.Nickname == rankname[i] ? true : false;
                // The first three places get an icon instead of a number, so only their name label
                // can turn yellow for the player.
                if (i < 3)//3个冠军
                {
                    activityrankView.AddImage(activityRankg, "noicon_" + i, "newgeneralAtlas",
                         ("noicon_" + i), new Vector3(-90, 95 - i * 25, -1), new Vector3(36, 26, 1), UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

                }
                else
                {
                    activityrankView.AddLabel(activityRankg, "LabRank", string.Empty, string.Empty + (i+1),
                                   isMyName ? Color.yellow : Color.white,
                                   new Vector3(-90, 95 - i * 25, -1), Vector3.one * 17, UILabel.Effect.Shadow);
                }
                activityrankView.AddLabel(activityRankg, "name", string.Empty, string.Empty + rankname[i],
                                      isMyName ? Color.yellow : Color.white,
                                         new Vector3(70, 95-i * 25, -1), Vector3.one * 17, UILabel.Effect.Shadow);

            }
            SendNotification("MEDIATOR_NAME_HIDE_LOADING");
        }
        

      

        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            switch (sender.name)
            {
                case "closeButton":
                    // Removing by the name passed to the base constructor unregisters this
                    // mediator.
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
             
                default:
                    break;
            }

        }

    }// end class
}
