/*
 * Defines a view that, after base initialization, reads the XML text asset View/AllHelpView
 * through Resources.Load and turns it into interface objects with MakeUIWithXML.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class AllHelpView : ValdarenView
    {
        public AllHelpView()
            : base()
        {

        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/AllHelpView", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
