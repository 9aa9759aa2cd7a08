/*
 * Shows a placeholder screen for a mediator name that has no screen of its own. The constructor
 * builds a new "panel" GameObject with an UnknownView and keeps the requested name. Once the view
 * reports that it is initialized, that name goes into the caption label. Notification interests
 * come from the base mediator unchanged.
 */
using System.Collections.Generic;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.View.Component;
using PureMVC.Interfaces;

namespace Assets.valdaren.Spartacus.View
{
    class UnknownMediator : ValdarenMediator
    {
        public new const string MEDIATOR_NAME = "MEDIATOR_UnknownMediator";
        private string unknownMediatorName;
        private UnknownView unknownView;

        public UnknownMediator(string mediatorName)
            : base(MEDIATOR_NAME, new UnityEngine.GameObject("panel").AddComponent<UnknownView>())
        {
            unknownMediatorName = mediatorName;
        }

        #region command method
        public override IList<string> ListNotificationInterests()
        {
            return base.ListNotificationInterests();
        }
        #endregion

        #region local method
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            unknownView = (ViewComponent as UnknownView);
            UILabel labCaption = unknownView.getLabel("labCaption");
            // For example, a requested name of "Shop" gives the caption "unknown interface
            // [Shop]".
            labCaption.text = "unknown interface [" + unknownMediatorName + "]";
        }
        #endregion
    }
}
