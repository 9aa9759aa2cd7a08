/*
 * Initialization runs the base setup with the dispatcher first, then builds the UI from one text
 * asset.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    /// <summary>
    /// Screen built from the "View/ShowExploreItemView" layout text.
    /// </summary>
    class ShowExploreItemView : ValdarenView
    {
        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            base.InitializeView(eventDispatcher);
            // A missing asset yields null here, so reading ta.text then throws.
            TextAsset ta = (TextAsset)Resources.Load("View/ShowExploreItemView", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }
    }
}
