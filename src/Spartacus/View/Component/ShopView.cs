/*
 * Initialization runs the base setup with the dispatcher, then builds the UI from one text asset.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    /// <summary>
    /// Screen built from the "View/ShopView" layout text.
    /// </summary>
    class ShopView : ValdarenView
    {
        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            base.InitializeView(eventDispatcher);
            // A missing asset yields null, so ta.text then throws.
            TextAsset ta = (TextAsset)Resources.Load("View/ShopView", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
