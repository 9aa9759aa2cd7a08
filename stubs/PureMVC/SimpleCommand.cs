// Stand-in for PureMVC's SimpleCommand (PureMVC.Patterns): a command object that the facade creates
// for each notification it is registered for, then runs with Execute.
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public class SimpleCommand : Notifier
    {
        public virtual void Execute(INotification notification)
        {
        }
    }
}
