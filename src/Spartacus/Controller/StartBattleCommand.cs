/*
 * Builds a Message constructed with 5 and 0 and hands it to the socket proxy by assigning it to
 * that proxy's Data. What the proxy does with it is decided by its Data setter.
 */
using Assets.valdaren.framework.Net;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace Assets.valdaren.Spartacus.Controller
{
    internal class StartBattleCommand : SimpleCommand
    {
        public const string COMNAMD_NAME = "Command_StartBattleCommand";

        public StartBattleCommand()
        {
        }

        public override void Execute(INotification notification)
        {
            base.Execute(notification);
            Message message = new Message(5, 0);
            IProxy proxy = Facade.RetrieveProxy("PROXY_SocketProxy");
            proxy.Data = message as object;
        }
    }
}
