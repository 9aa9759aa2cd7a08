using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    /// <summary>
    /// Screen built from the "View/SmithInfoDialogView" layout text.
    /// </summary>
    class SmithInfoDialogView : ValdarenView
    {
        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/SmithInfoDialogView", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }

        /// <summary>
        /// An image button whose label is a sprite of the same atlas, drawn at its native size over
        /// the button's centre.
        /// </summary>
        public UIImageButton AddSpriteImageButton(GameObject parent, string name, string atlasName, string labelSprite, string normal, string hover, string pressed, string disabled, Vector3 position, Vector3 size)
        {
            UIImageButton button = AddImageButton(parent, name, atlasName, normal, hover, pressed, disabled, position, size);
            AddImage(button.gameObject, name + "_label", atlasName, labelSprite, Vector3.back, Vector3.one);
            return button;
        }
    }
}
