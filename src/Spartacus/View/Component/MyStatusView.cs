using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    /// <summary>
    /// Screen built from the "View/MyStatusView" layout text.
    /// </summary>
    class MyStatusView : ValdarenView
    {
        /// <summary>
        /// True once the layout is built.
        /// </summary>
        public bool IsReady;

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/MyStatusView", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
            IsReady = true;
        }
    }
}
