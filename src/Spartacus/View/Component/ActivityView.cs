/*
 * Defines a view whose InitializeView runs the base setup, then loads the text asset
 * View/ActivityView from Resources and hands its XML text to MakeUIWithXML.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class ActivityView : ValdarenView
    {
        public ActivityView()
            : base()
        {

        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/ActivityView", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
