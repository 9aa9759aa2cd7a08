/*
 * Defines a view whose interface is created from the XML in the Resources asset View/ComposeView,
 * loaded synchronously in InitializeView after base initialization.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class ComposeView : ValdarenView
    {
        public ComposeView()
            : base()
        {

        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/ComposeView", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
