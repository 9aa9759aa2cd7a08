/*
 * Builds a view from the Resources asset View/GameHall. Once the UI exists, it attaches a
 * HandSmoothMove to the child gamehallSprite, so that the sprite's horizontal position is driven
 * between set limits.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class GameHallView : ValdarenView
    {
        public GameHallView()
            : base()
        {
        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/GameHall", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }

        protected override void onUICreateCompleted()
        {
            base.onUICreateCompleted();
            GameObject gamehallSprite = FinderUtil.FindChild(gameObject, "gamehallSprite");
            if (null != gamehallSprite)
            {

                // This check stops a repeated completion callback from stacking a second
                // HandSmoothMove on the same sprite.
                if (gamehallSprite.GetComponent<HandSmoothMove>() == null)
                {
                    HandSmoothMove move = gamehallSprite.AddComponent<HandSmoothMove>();
                    move.root_transform = transform;
                    // The X range runs from -520 to 10, and both the target X and the current X
                    // start at the upper limit of 10.
                    move.minX = -520;
                    move.maxX = 10;
                    move.targetX = 10;
                    move.realX = 10;
                    move.speedX = 5;
                    move.smoothX = 2;
                  
                    move.Update();
                }
            }
        }
    }
}
