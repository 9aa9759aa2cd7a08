// Stand-in for the interfaces of the PureMVC framework (older flat C# port, namespace PureMVC.Interfaces):
// only the members that the game's code calls or overrides.
using System.Collections.Generic;

namespace PureMVC.Interfaces
{
    /// <summary>A message: its name, an optional body and an optional type string.</summary>
    public interface INotification
    {
        string Name { get; }
        object Body { get; }
        string Type { get; }
    }

    /// <summary>Something that can send notifications through the facade.</summary>
    public interface INotifier
    {
        void SendNotification(string notificationName);
        void SendNotification(string notificationName, object body);
        void SendNotification(string notificationName, object body, string type);
    }

    /// <summary>A named holder of data, kept by the facade.</summary>
    public interface IProxy
    {
        string ProxyName { get; }
        object Data { get; set; }
        void OnRegister();
        void OnRemove();
    }

    /// <summary>A named controller of a view component that listens to notifications.</summary>
    public interface IMediator
    {
        string MediatorName { get; }
        IList<string> ListNotificationInterests();
        void HandleNotification(INotification notification);
        void OnRegister();
        void OnRemove();
    }

    /// <summary>The single entry point: proxies, mediators, commands and notifications.</summary>
    public interface IFacade : INotifier
    {
        void RegisterProxy(IProxy proxy);
        IProxy RetrieveProxy(string proxyName);
        IProxy RemoveProxy(string proxyName);
        bool HasProxy(string proxyName);

        void RegisterMediator(IMediator mediator);
        IMediator RetrieveMediator(string mediatorName);
        IMediator RemoveMediator(string mediatorName);
        bool HasMediator(string mediatorName);

        void RegisterCommand(string notificationName, System.Type commandType);
    }
}
