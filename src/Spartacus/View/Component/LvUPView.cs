/*
 * Builds a view from the Resources text asset View/LvupView, spelled with a lowercase "up" unlike
 * the class name, after the base initialization in InitializeView.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class LvUPView : ValdarenView
    {
        public LvUPView()
            : base()
        {

        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/LvupView", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
