using UnityEngine;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.View.Component;

namespace Assets.valdaren.Spartacus.View
{
    /// <summary>
    /// The help screen that the title screen's help button pops up, built from the "View/Help"
    /// layout; its close button removes it.
    /// </summary>
    class HelpMediator : ValdarenMediator
    {
        public new const string MEDIATOR_NAME = "MEDIATOR_HelpMediator";

        public HelpMediator() : base(MEDIATOR_NAME, new GameObject("HelpView").AddComponent<HelpView>(), false)
        {
        }

        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            switch (sender.name)
            {
                case "closeButton":
                    Facade.RemoveMediator(MediatorName);
                    break;
            }
        }
    }
}
