/*
 * Sets up a view that loads the XML layout View/GameHallButton from Resources after base
 * initialization and builds its interface objects from that text.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class GameHallButtonView : ValdarenView
    {
        public GameHallButtonView()
            : base()
        {
        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/GameHallButton", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
