/*
 * Plays the opening logo animation as a chain of tweens, then hands over to the resource update
 * screen. Once the view is built, the mediator looks up its images, starts the logo music and
 * calls showLogoImg. Each finished tween reports back through OnObjectTweenOver, which reads the
 * tweentype counter and the finished object's name to start the next step. The order is fixed:
 * mylogo slides in, squashes and restores its height, then toollogo slides in, squashes and
 * restores its width, and finally all three images fade out together.
 */
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.View.Component;
using UnityEngine;

namespace Assets.valdaren.Spartacus.View
{
    class GameLogoMediator : ValdarenMediator
    {
        public new const string MEDIATOR_NAME = "MEDIATOR_GameLogoMediator";

        private int width;
        private int height;

        private GameLogoView gamelogoView;
        private GameObject logoMenug;
        /// <summary>
        /// Step counter shared by showLogoImg and OnObjectTweenOver. Values 1 to 3 wait on mylogo
        /// tweens, and 4 to 7 wait on toollogo tweens.
        /// </summary>
        private byte tweentype;
        private UISprite meishiLogo, mylogo, toollogo, logobg;
        public GameLogoMediator() : base(MEDIATOR_NAME, new GameObject("gameLogoView").AddComponent<GameLogoView>(), false)
        {
        }

        public override void OnRemove()
        {
            base.OnRemove();
        }


        /// <summary>
        /// Must run after OnInitializeViewCompleted has fetched the images, because it dereferences
        /// toollogo and mylogo.
        /// </summary>
        public void showLogoImg()
        {
            toollogo.spriteName = "uclogo";
            toollogo.MakePixelPerfect();

            tweentype = 1;
            addTween(TweenType.Position, mylogo.gameObject, UITweener.Method.EaseInOut, 0.4f, new Vector3(-150, -43, -1));
            startTween(true);
        }


        public override void OnInitializeViewCompleted(ValdarenView view)
        {
			base.OnInitializeViewCompleted(view);
			gamelogoView = ViewComponent as GameLogoView;
			logoMenug = gamelogoView.getSprite("logoMenu");

			AudioController.PlayMusic("logo");

            mylogo = gamelogoView.getImage("mylogo");
            toollogo = gamelogoView.getImage("toollogo");
            logobg = gamelogoView.getImage("bg");

            showLogoImg();
        }


        public override void OnObjectTweenOver(GameObject obj)
        {
            base.OnObjectTweenOver(obj);
            switch (obj.name)
            {
                case "toollogo":
                    // Base size for toollogo's squash. Step 4 narrows it to 203 × 0.7 = 142.1 wide
                    // at height 117, and step 5 returns it to 203.
                    width = 203;
                    height = 117;

                    if (tweentype == 4)
                    {
                        tweentype = 5;
                        addTween(TweenType.Width, toollogo.gameObject, UITweener.Method.EaseInOut, 0.1f, new Vector3(width * 0.7f, height, 1));
                        startTween(true);
                    }
                    else if (tweentype == 5)
                    {
                        tweentype = 6;
                        addTween(TweenType.Width, toollogo.gameObject, UITweener.Method.EaseInOut, 0.1f, new Vector3(width, height, 1));
                        startTween(true);
                    }
                    else if (tweentype == 6)
                    {
                        // Fades all three images to alpha 0 over 6 seconds. Only the toollogo fade
                        // drives the next step: the mylogo case ignores steps above 3, and "bg"
                        // has no case.
                        tweentype = 7;
                        addTween(TweenType.Color, mylogo.gameObject, UITweener.Method.EaseInOut, 6f, new Color32(255, 255, 255, 0));
                        startTween(true);
                        addTween(TweenType.Color, toollogo.gameObject, UITweener.Method.EaseInOut, 6f, new Color32(255, 255, 255, 0));
                        startTween(true);
                        addTween(TweenType.Color, logobg.gameObject, UITweener.Method.EaseInOut, 6f, new Color32(255, 255, 255, 0));
                        startTween(true);
                    }
                    else if (tweentype == 7)
                    {
                        // Reached when toollogo's fade ends with the counter at 7; it logs the
                        // analytics event and switches the screen.
                        Umeng.Analytics.Event("NewGame0");
                        SendNotification("CMD_ChangeScreenCommand", "MEDIATOR_UpdateResourceMediator");
                    }
                    break;
                case "mylogo":
                    if (tweentype == 1)
                    {
                        tweentype = 2;
                        addTween(TweenType.Width, mylogo.gameObject, UITweener.Method.EaseInOut, 0.1f, new Vector3(242, 67.9f, 1));
                        startTween(true);
                    }
                    else if (tweentype == 2)
                    {
                        tweentype = 3;
                        addTween(TweenType.Width, mylogo.gameObject, UITweener.Method.EaseInOut, 0.1f, new Vector3(242, 97, 1));
                        startTween(true);
                    }
                    else if (tweentype == 3)
                    {
                        tweentype = 4;
                        addTween(TweenType.Position, toollogo.gameObject, UITweener.Method.EaseInOut, 0.4f, new Vector3(59, 0, -20));
                        startTween(true);
                    }
                    break;
            }

        }
    }
}
