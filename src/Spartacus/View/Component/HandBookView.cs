/*
 * Defines a view that loads the Resources text asset View/HandBookView after the base
 * initialization and builds its interface from that XML.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class HandBookView : ValdarenView
    {
        public HandBookView()
            : base()
        {

        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/HandBookView", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
