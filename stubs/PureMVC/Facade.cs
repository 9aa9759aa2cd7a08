// Stand-in for PureMVC's Facade (PureMVC.Patterns, older flat C# port): the single instance that keeps
// the proxies, the mediators and their notification interests, and the commands registered per
// notification name. A game subclass (SpartacusFacade) becomes Facade.Instance when it is constructed.
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public class Facade : IFacade
    {
        private static Facade instance;
        private static readonly object instanceLock = new object();

        private readonly object mapLock = new object();
        private readonly Dictionary<string, IProxy> proxies = new Dictionary<string, IProxy>();
        private readonly Dictionary<string, IMediator> mediators = new Dictionary<string, IMediator>();
        // For each notification name, who hears it, in registration order: an IMediator, or a
        // command Type (at most one per name) of which a new object runs each time.
        private readonly Dictionary<string, List<object>> observers = new Dictionary<string, List<object>>();

        /// <summary>
        /// The facade in use: the last Facade (or subclass) constructed. If none has been constructed
        /// yet, reading it constructs a plain Facade.
        /// </summary>
        public static IFacade Instance
        {
            get
            {
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        new Facade();
                    }
                    return instance;
                }
            }
        }

        /// <summary>Constructing a facade (or a subclass) installs it as Facade.Instance.</summary>
        protected Facade()
        {
            lock (instanceLock)
            {
                instance = this;
            }
        }

        // ---- proxies ----

        public void RegisterProxy(IProxy proxy)
        {
            lock (mapLock)
            {
                proxies[proxy.ProxyName] = proxy;
            }
            proxy.OnRegister();
        }

        public IProxy RetrieveProxy(string proxyName)
        {
            lock (mapLock)
            {
                IProxy proxy;
                return proxyName != null && proxies.TryGetValue(proxyName, out proxy) ? proxy : null;
            }
        }

        public bool HasProxy(string proxyName)
        {
            lock (mapLock)
            {
                return proxyName != null && proxies.ContainsKey(proxyName);
            }
        }

        public IProxy RemoveProxy(string proxyName)
        {
            IProxy proxy;
            lock (mapLock)
            {
                if (proxyName == null || !proxies.TryGetValue(proxyName, out proxy))
                {
                    return null;
                }
                proxies.Remove(proxyName);
            }
            proxy.OnRemove();
            return proxy;
        }

        // ---- mediators ----

        /// <summary>
        /// Keeps the mediator under its name (a second one with a name already registered is ignored),
        /// records its notification interests, then calls its OnRegister.
        /// </summary>
        public void RegisterMediator(IMediator mediator)
        {
            lock (mapLock)
            {
                if (mediators.ContainsKey(mediator.MediatorName))
                {
                    return;
                }
                mediators[mediator.MediatorName] = mediator;
            }
            IList<string> interests = mediator.ListNotificationInterests();
            if (interests != null)
            {
                lock (mapLock)
                {
                    foreach (string name in interests)
                    {
                        if (name == null) continue;
                        List<object> list;
                        if (!observers.TryGetValue(name, out list))
                        {
                            list = new List<object>();
                            observers[name] = list;
                        }
                        if (!list.Contains(mediator)) list.Add(mediator);
                    }
                }
            }
            mediator.OnRegister();
        }

        public IMediator RetrieveMediator(string mediatorName)
        {
            lock (mapLock)
            {
                return mediatorName != null && mediators.TryGetValue(mediatorName, out IMediator mediator) ? mediator : null;
            }
        }

        public bool HasMediator(string mediatorName)
        {
            lock (mapLock)
            {
                return mediatorName != null && mediators.ContainsKey(mediatorName);
            }
        }

        /// <summary>Removes the mediator and its interests, calls its OnRemove and returns it (null when absent).</summary>
        public IMediator RemoveMediator(string mediatorName)
        {
            IMediator mediator;
            lock (mapLock)
            {
                if (mediatorName == null || !mediators.TryGetValue(mediatorName, out mediator))
                {
                    return null;
                }
                mediators.Remove(mediatorName);
                foreach (List<object> list in observers.Values)
                {
                    list.Remove(mediator);
                }
            }
            mediator.OnRemove();
            return mediator;
        }

        // ---- commands ----

        /// <summary>
        /// From now on, each notification of this name creates a new object of commandType (a
        /// SimpleCommand with a parameterless constructor) and calls its Execute. Registering again
        /// under the same name replaces the command type.
        /// </summary>
        public void RegisterCommand(string notificationName, Type commandType)
        {
            lock (mapLock)
            {
                List<object> list;
                if (!observers.TryGetValue(notificationName, out list))
                {
                    list = new List<object>();
                    observers[notificationName] = list;
                }
                int index = list.FindIndex(o => o is Type);
                if (index >= 0) list[index] = commandType;
                else list.Add(commandType);
            }
        }

        // ---- notifications ----

        public void SendNotification(string notificationName)
        {
            Notify(new Notification(notificationName));
        }

        public void SendNotification(string notificationName, object body)
        {
            Notify(new Notification(notificationName, body));
        }

        public void SendNotification(string notificationName, object body, string type)
        {
            Notify(new Notification(notificationName, body, type));
        }

        /// <summary>
        /// Hands the notification to everyone listening to its name when it is sent (a snapshot, since
        /// handlers register and remove mediators while handling).
        /// </summary>
        private void Notify(INotification notification)
        {
            object[] targets;
            lock (mapLock)
            {
                List<object> list;
                if (notification.Name == null || !observers.TryGetValue(notification.Name, out list) || list.Count == 0)
                {
                    return;
                }
                targets = list.ToArray();
            }
            foreach (object target in targets)
            {
                Type commandType = target as Type;
                if (commandType != null)
                {
                    SimpleCommand command = (SimpleCommand)Activator.CreateInstance(commandType, true);
                    command.Execute(notification);
                }
                else
                {
                    ((IMediator)target).HandleNotification(notification);
                }
            }
        }
    }
}
