using Assets.valdaren.Spartacus.Controller;
using Assets.valdaren.Spartacus.Model;
using Assets.valdaren.Spartacus.View;
using PureMVC.Patterns;

namespace Assets.valdaren.Spartacus
{
    /// <summary>
    /// The game's facade: the PureMVC instance that every proxy, mediator and command reaches. Start registers the
    /// game status, player and window event proxies (the window events read the game status, so it comes first),
    /// the commands under their names, the application mediator and the notification mediator that shows the
    /// server's notices on its panel, then starts up and opens the logo screen.
    /// </summary>
    public class SpartacusFacade : Facade
    {
        private static SpartacusFacade instance;

        public static SpartacusFacade getInstance()
        {
            if (instance == null)
            {
                instance = new SpartacusFacade();
            }
            return instance;
        }

        public void Start(SpartacusMain app)
        {
            RegisterProxy(new GameStatusProxy());
            RegisterProxy(new MyInfoProxy());
            RegisterProxy(new WinEventProxy());

            RegisterCommand(StartUpCommand.COMMAND_NAME, typeof(StartUpCommand));
            RegisterCommand(InitGame.COMMAND_NAME, typeof(InitGame));
            RegisterCommand(ConnectToServer.COMMAND_NAME, typeof(ConnectToServer));
            RegisterCommand(ChangeScreenCommand.COMMAND_NAME, typeof(ChangeScreenCommand));
            RegisterCommand(ChangeScreenCommand.SHOWNETERR_COMMAND, typeof(ChangeScreenCommand));
            RegisterCommand(PopupMenuCommand.COMMAND_NAME, typeof(PopupMenuCommand));
            RegisterCommand(ShowInformationCommand.COMMAND_NAME, typeof(ShowInformationCommand));
            RegisterCommand(LoadXMLCommand.COMMAND_NAME, typeof(LoadXMLCommand));
            RegisterCommand(LoadConfigXMLCommand.COMMAND_NAME, typeof(LoadConfigXMLCommand));
            RegisterCommand(StartBattleCommand.COMNAMD_NAME, typeof(StartBattleCommand));

            RegisterMediator(new ApplicationMediator(app));
            RegisterMediator(new NotificationMediator());

            SendNotification(StartUpCommand.COMMAND_NAME);
            SendNotification(ChangeScreenCommand.COMMAND_NAME, typeof(GameLogoMediator));
        }

        /// <summary>
        /// Closes the connections: removing the socket proxies makes them disconnect.
        /// </summary>
        public void Shutdown()
        {
            RemoveProxy(SocketProxy.PROXY_NAME);
            RemoveProxy(ChatSocketProxy.PROXY_NAME);
        }
    }
}
