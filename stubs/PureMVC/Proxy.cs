// Stand-in for PureMVC's Proxy (PureMVC.Patterns): a named data holder. Data is virtual because the
// game's socket proxies turn writes into network sends.
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public class Proxy : Notifier, IProxy
    {
        private readonly string proxyName;
        private object data;

        public Proxy(string proxyName, object data = null)
        {
            this.proxyName = proxyName;
            this.data = data;
        }

        public string ProxyName
        {
            get { return proxyName; }
        }

        public virtual object Data
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>Called by the facade right after the proxy is registered.</summary>
        public virtual void OnRegister()
        {
        }

        /// <summary>Called by the facade right after the proxy is removed.</summary>
        public virtual void OnRemove()
        {
        }
    }
}
