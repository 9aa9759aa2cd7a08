/*
 * Defines a view built from the Resources text asset View/ExploreDialog; InitializeView calls the
 * base initialization first, then turns the asset's XML into interface objects.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class ExploreDialogView : ValdarenView
    {
        public ExploreDialogView()
            : base()
        {

        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/ExploreDialog", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
