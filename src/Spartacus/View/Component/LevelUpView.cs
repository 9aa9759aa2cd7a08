/*
 * Builds a view from the XML layout View/LevelUpView, loaded from Resources inside InitializeView
 * and passed to MakeUIWithXML after base initialization.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class LevelUpView : ValdarenView
    {
        public LevelUpView()
            : base()
        {

        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/LevelUpView", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
