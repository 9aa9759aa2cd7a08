using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    /// <summary>
    /// Screen built from the "View/SmithInfoDialogView" layout text.
    /// </summary>
    class SmithInfoDialogView : ValdarenView
    {
        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/SmithInfoDialogView", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
