/*
 * Defines a view whose interface comes from the XML text asset View/Arena, loaded from Resources
 * and passed to MakeUIWithXML once base initialization has completed.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class ArenaView : ValdarenView
    {
        public ArenaView()
            : base()
        {

        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/Arena", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
