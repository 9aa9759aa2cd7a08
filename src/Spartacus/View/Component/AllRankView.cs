/*
 * Builds this view's interface from the XML stored in Resources under View/AllRankView; the asset
 * is loaded synchronously inside InitializeView, after the base call.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class AllRankView : ValdarenView
    {
        public AllRankView()
            : base()
        {

        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/AllRankView", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
