using System;
using System.IO;
using GameServerStandIn;
using SpartacusHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Spartacus.Tests
{
    /// <summary>
    /// The game started once in this process as host/ starts it (the engine's and the game's singletons can't be
    /// started twice), against the servers' stand-in on free ports.
    /// </summary>
    public class Game : IDisposable
    {
        public readonly GameServer Server;
        public readonly SpartacusMain Main;
        public readonly string FirstScreens;
        public readonly bool LogoOpened;

        public Game()
        {
            Debug.Quiet = true;
            Server = new GameServer(Path.Combine(AppContext.BaseDirectory, "data.json"));
            Server.Log = line => { };
            Server.Start();
            Main = Scene.Build(Path.Combine(Path.GetTempPath(), "spartacus-test-" + Guid.NewGuid().ToString("N")), Server);
            Frames(2);
            FirstScreens = Display.Screens();
            LogoOpened = Assets.valdaren.Spartacus.SpartacusFacade.getInstance().HasMediator("MEDIATOR_GameLogoMediator");
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) PlayerLoop.RunFrame(1f / 30f);
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<Game> { }
}
