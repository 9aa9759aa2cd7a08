/*
 * Defines a view whose interface comes from the XML asset View/EquipImproveView, read through
 * Resources.Load once the base initialization inside InitializeView has run.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class EquipImproveView : ValdarenView
    {
        public EquipImproveView()
            : base()
        {

        }
        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/EquipImproveView", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
