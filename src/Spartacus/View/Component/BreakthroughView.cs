/*
 * Defines a view that loads the Resources text asset View/BreakthroughView inside InitializeView
 * and builds its interface from that XML after the base initialization call.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class BreakthroughView : ValdarenView
    {
        public BreakthroughView()
            : base()
        {
        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/BreakthroughView", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
