/*
 * Builds a view from the Resources text asset View/FormationListDialog, which has no View suffix,
 * loading it in InitializeView and handing its XML to MakeUIWithXML after base setup.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;
namespace Assets.valdaren.Spartacus.View.Component
{
    class FormationListDialogView : ValdarenView
    {
        public FormationListDialogView()
            : base()
        {
        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/FormationListDialog", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
