// Stand-in for PureMVC's Mediator (PureMVC.Patterns): a named controller of a view component that
// receives the notifications it lists as interests.
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public class Mediator : Notifier, IMediator
    {
        private readonly string mediatorName;
        private readonly object viewComponent;

        public Mediator(string mediatorName, object viewComponent = null)
        {
            this.mediatorName = mediatorName;
            this.viewComponent = viewComponent;
        }

        public string MediatorName
        {
            get { return mediatorName; }
        }

        public object ViewComponent
        {
            get { return viewComponent; }
        }

        /// <summary>The names of the notifications this mediator handles; none by default.</summary>
        public virtual IList<string> ListNotificationInterests()
        {
            return new List<string>();
        }

        public virtual void HandleNotification(INotification notification)
        {
        }

        /// <summary>Called by the facade right after the mediator is registered.</summary>
        public virtual void OnRegister()
        {
        }

        /// <summary>Called by the facade right after the mediator is removed.</summary>
        public virtual void OnRemove()
        {
        }
    }
}
