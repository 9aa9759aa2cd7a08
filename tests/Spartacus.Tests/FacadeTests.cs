/*
 * Runs against the one game that the shared fixture starts per process. The first test checks what
 * the start left registered and which screen it opened first. The second registers a throwaway
 * mediator whose view is laid out from XML, drives a click through UICamera to that mediator, and
 * removes it again.
 */
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using SpartacusHost;
using UnityEngine;
using Xunit;

namespace Spartacus.Tests
{
    /// <summary>
    /// Joins the "game" collection so xUnit hands the constructor the shared Game instead of
    /// starting a second one.
    /// </summary>
    [Collection("game")]
    public class FacadeTests
    {
        readonly Game game;

        public FacadeTests(Game game)
        {
            this.game = game;
        }

        [Fact]
        public void StartRegistersTheProxiesCommandsAndApplicationAndOpensTheLogo()
        {
            IFacade facade = Facade.Instance;
            Assert.Same(SpartacusFacade.getInstance(), facade);
            Assert.True(facade.HasProxy("PROXY_GAMESTATUS"));
            Assert.True(facade.HasProxy("Proxy_MyInfoProxy"));
            Assert.True(facade.HasProxy("PROXY_WinEventProxy"));
            Assert.True(facade.HasMediator(ApplicationMediator.MEDIATOR_NAME));
            Assert.Equal(30, Application.targetFrameRate);
            Assert.True(facade.HasMediator("MEDIATOR_LoadingMediator"));
            // LogoOpened and FirstScreens were captured by the fixture after its first two frames,
            // so these checks hold whatever other tests have run since.
            Assert.True(game.LogoOpened);
            Assert.Contains("GameLogoView", game.FirstScreens);
        }

        class TestView : ValdarenView
        {
            public override void InitializeView(EventDispatcher eventDispatcher)
            {
                base.InitializeView(eventDispatcher);
                // The label's scale of 20 is expected back as its fontSize and the button's
                // position attribute as its localPosition. The button, nested in the pane, is
                // expected as a child of the pane's transform.
                MakeUIWithXML("<View><Pane name=\"panTest\"><Label name=\"labTitle\" text=\"Hello\" color=\"255,0,0\" scale=\"20,20,1\"/>" +
                    "<ImageButton name=\"butOK\" atlas=\"a\" normal=\"b\" size=\"100,40,1\" position=\"0,-50,-1\"/></Pane></View>");
            }
        }

        class TestMediator : ValdarenMediator
        {
            public string clicked;
            public ValdarenView built;
            public TestMediator() : base("MEDIATOR_Test", new GameObject("testView").AddComponent<TestView>()) { }
            public override void OnInitializeViewCompleted(ValdarenView view) { built = view; }
            public override void OnClick(GameObject sender) { clicked = sender.name; }
        }

        [Fact]
        public void AViewIsBuiltFromItsLayoutAndAClickReachesItsMediator()
        {
            TestMediator mediator = new TestMediator();
            Facade.Instance.RegisterMediator(mediator);
            // The view is not built during registration; a frame has to run before the mediator's
            // OnInitializeViewCompleted receives it.
            Assert.Null(mediator.built);
            Game.Frames(1);
            ValdarenView view = mediator.built;
            Assert.NotNull(view);
            Assert.Equal("Hello", view.getLabel("labTitle").text);
            Assert.Equal(20, view.getLabel("labTitle").fontSize);
            Assert.Equal(new Vector3(0, -50, -1), view.getImageButton("butOK").transform.localPosition);
            Assert.Same(view.getPane("panTest").gameObject, view.getImageButton("butOK").transform.parent.gameObject);
            Assert.Contains("labTitle: Hello", Display.Show());
            Assert.True(UICamera.Click(view.getImageButton("butOK").gameObject));
            Assert.Equal("butOK", mediator.clicked);
            Facade.Instance.RemoveMediator("MEDIATOR_Test");
            Game.Frames(1);
            Assert.DoesNotContain("labTitle", Display.Show());
        }
    }
}
