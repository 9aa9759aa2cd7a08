/*
 * Initialization runs the base setup with the dispatcher, then builds the UI from one text asset.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    /// <summary>
    /// Screen built from the "View/SellView" layout text.
    /// </summary>
    class SellView : ValdarenView
    {
        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            base.InitializeView(eventDispatcher);
            // A missing asset yields null, so ta.text then throws.
            TextAsset ta = (TextAsset)Resources.Load("View/SellView", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
