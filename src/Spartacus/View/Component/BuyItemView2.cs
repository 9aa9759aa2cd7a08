/*
 * Sets up a view whose interface comes from the Resources text asset View/BuyItemView2, which is
 * loaded and turned into UI by MakeUIWithXML after base initialization.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class BuyItemView2 : ValdarenView
    {
        public BuyItemView2()
            : base()
        {
        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/BuyItemView2", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
