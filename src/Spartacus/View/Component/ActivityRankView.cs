/*
 * Builds its interface from the XML in the Resources asset View/ActivityRank, whose name differs
 * from the class name; if no such asset exists, Resources.Load returns null and ta.text throws.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class ActivityRankView : ValdarenView
    {
        public ActivityRankView()
            : base()
        {

        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/ActivityRank", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
