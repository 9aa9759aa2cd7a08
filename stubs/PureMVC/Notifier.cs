// Stand-in for PureMVC's Notifier (PureMVC.Patterns): base of Proxy, Mediator and SimpleCommand,
// giving them the facade and SendNotification.
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public class Notifier : INotifier
    {
        /// <summary>The facade in use (Facade.Instance).</summary>
        protected IFacade Facade
        {
            get { return PureMVC.Patterns.Facade.Instance; }
        }

        public void SendNotification(string notificationName)
        {
            Facade.SendNotification(notificationName);
        }

        public void SendNotification(string notificationName, object body)
        {
            Facade.SendNotification(notificationName, body);
        }

        public void SendNotification(string notificationName, object body, string type)
        {
            Facade.SendNotification(notificationName, body, type);
        }
    }
}
