/*
 * Sets up a view from the Resources text asset View/AllSoldierList; a missing asset makes
 * Resources.Load return null, so reading ta.text would then throw a NullReferenceException.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class AllSoldierListView : ValdarenView
    {
        public AllSoldierListView()
            : base()
        {

        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/AllSoldierList", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
