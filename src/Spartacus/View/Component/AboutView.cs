/*
 * Sets up a view whose interface is built from the XML text asset View/AboutView, which
 * InitializeView loads from Resources only after the base initialization has run.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class AboutView : ValdarenView
    {
        public AboutView()
            : base()
        {
        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/AboutView", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
