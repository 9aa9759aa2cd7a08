/*
 * Defines a view built from the XML text asset View/BagDialog, which InitializeView loads from
 * Resources right after the base class has been initialized.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class BagDialogView : ValdarenView
    {
        public BagDialogView() : base()
        {

        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/BagDialog", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
