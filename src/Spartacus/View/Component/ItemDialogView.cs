/*
 * Builds a view from the Resources text asset View/ItemDialog, logging a warning and then the
 * asset's full XML text before the interface is created from that XML.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class ItemDialogView : ValdarenView
    {
        public ItemDialogView()
            : base()
        {

        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
            Debug.LogWarning("initItemDialogView");
            TextAsset ta = (TextAsset)Resources.Load("View/ItemDialog", typeof(TextAsset));
            Debug.Log(ta.text);
            this.MakeUIWithXML(ta.text);
        }
    }
}
