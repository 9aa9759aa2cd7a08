/*
 * Defines a view whose InitializeView only runs the base initialization; it loads no XML asset and
 * makes no MakeUIWithXML call.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class ConfirmDialogView : ValdarenView
    {
        public ConfirmDialogView()
            : base()
        {

        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
        }
        

    }
}
