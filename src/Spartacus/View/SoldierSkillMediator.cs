/*
 * Registers a mediator that creates its own GameObject carrying a SoldierSkillView and subscribes
 * to the show and hide notification names it declares. On registration it caches the game-status
 * and player-info objects held by two proxies. Once the view has finished initializing, it keeps a
 * typed reference to that component.
 */
#region

using System.Collections.Generic;

using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;

using PureMVC.Interfaces;
using PureMVC.Patterns;

using UnityEngine;

#endregion

namespace Assets.valdaren.Spartacus.View {

    internal class SoldierSkillMediator : ValdarenMediator {
        public new const string MEDIATOR_NAME = "MEDIATOR_SoldierSkillMediator";
        public const string SHOW_SOLDIERSKILLMEDIATOR = "SHOW_SOLDIERSKILLMEDIATOR";
        public const string HIDE_SOLDIERSKILLMEDIATOR = "HIDE_SOLDIERSKILLMEDIATOR";

        private GameStatusVO gameStatus;
        private MyInfoVo myInfo;

        private SoldierSkillView skillView;

        /// <summary>
        /// Creates the GameObject and its SoldierSkillView when the mediator is constructed, so
        /// each new instance brings a fresh view object with it.
        /// </summary>
        public SoldierSkillMediator()
            : base(MEDIATOR_NAME, new GameObject("SoldierSkillView").AddComponent<SoldierSkillView>(), false) {
        }

        public override IList<string> ListNotificationInterests()
        {
            var list = new List<string>();
            list.Add(SHOW_SOLDIERSKILLMEDIATOR);
            list.Add(HIDE_SOLDIERSKILLMEDIATOR);
            return list;
        }

        public override void OnRegister()
        {
            base.OnRegister();
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
        }

        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
            skillView = ViewComponent as SoldierSkillView;
        }
    }
}
