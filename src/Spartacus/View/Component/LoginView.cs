/*
 * Builds a view whose interface comes from the Resources text asset View/LoginView, loaded during
 * InitializeView once the base initialization has run.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class LoginView : ValdarenView
    {
        public LoginView()
            : base()
        {

        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/LoginView", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }

    }
}
