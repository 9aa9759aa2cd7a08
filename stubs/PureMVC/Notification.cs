// Stand-in for PureMVC's Notification (PureMVC.Patterns): the concrete message the facade hands to
// mediators and commands.
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public class Notification : INotification
    {
        public Notification(string name, object body = null, string type = null)
        {
            Name = name;
            Body = body;
            Type = type;
        }

        public string Name { get; private set; }
        public object Body { get; private set; }
        public string Type { get; private set; }

        public override string ToString()
        {
            return "Notification " + Name + " body=" + (Body ?? "null") + " type=" + (Type ?? "null");
        }
    }
}
