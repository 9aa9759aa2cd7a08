// Stand-in for the Umeng Analytics Unity SDK (namespace Umeng): event and payment reporting.
// There is no analytics service here, so every call does nothing.
using System.Collections.Generic;

namespace Umeng
{
    public class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
        }

        public static void Event(string eventId)
        {
        }

        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
        }

        public static void Event(string eventId, Dictionary<string, string> attributes, int value)
        {
        }

        public static void EventBeginWithPrimarykeyAndAttributes(string eventId, string primaryKey, Dictionary<string, string> attributes)
        {
        }

        public static void EventEndWithPrimarykey(string eventId, string primaryKey)
        {
        }
    }

    /// <summary>Umeng game analytics: purchases, payments and level results. Reports nothing.</summary>
    public class GA : Analytics
    {
        public enum PaySource
        {
            AppStore
        }

        public static void Buy(string item, int amount, double price)
        {
        }

        public static void Pay(double cash, PaySource source, double coin)
        {
        }

        public static void StartLevel(string level)
        {
        }

        public static void FinishLevel(string level)
        {
        }

        public static void FailLevel(string level)
        {
        }
    }
}
