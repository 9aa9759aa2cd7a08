/*
 * Defines a view that, once the base initialization is done, loads the Resources text asset
 * View/ActivityDialogView and builds its interface from that XML through MakeUIWithXML.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class ActivityDialogView : ValdarenView
    {
        public ActivityDialogView()
            : base()
        {

        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/ActivityDialogView", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
