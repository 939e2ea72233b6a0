// Stand-in for the Umeng analytics SDK (Umeng.Analytics, Umeng.GA): records every call instead of sending it.
using System.Collections.Generic;

namespace Umeng
{
    public class Analytics
    {
        /// <summary>One recorded call: Kind is the SDK method ("Event", "StartLevel", "Bonus", "onPause", ...).</summary>
        public class Record
        {
            public string Kind;
            public string Id;
            public Dictionary<string, string> Fields = new Dictionary<string, string>();
            public override string ToString() => Kind + " " + Id + (Fields.Count == 0 ? "" : " " + string.Join(",", Fields));
        }

        /// <summary>Every call in order. Lock on it (or read Snapshot()) when another thread may be recording.</summary>
        public static readonly List<Record> Recorded = new List<Record>();

        public static List<Record> Snapshot() { lock (Recorded) return new List<Record>(Recorded); }

        internal static void Add(string kind, string id, Dictionary<string, string> fields = null)
        {
            var r = new Record { Kind = kind, Id = id };
            if (fields != null) foreach (var kv in fields) r.Fields[kv.Key] = kv.Value;
            lock (Recorded) Recorded.Add(r);
        }

        public static void Event(string eventId) => Add("Event", eventId);
        public static void Event(string eventId, string label) => Add("Event", eventId, new Dictionary<string, string> { ["label"] = label });
        public static void Event(string eventId, Dictionary<string, string> attributes) => Add("Event", eventId, attributes);

        public static void onResume() => Add("onResume", null);
        public static void onPause() => Add("onPause", null);
        public static void onKillProcess() => Add("onKillProcess", null);
    }

    public class GA : Analytics
    {
        public enum BonusSource { Source2 = 2, Source3 = 3, Source4 = 4 }

        public static void StartLevel(string level) => Add("StartLevel", level);
        public static void FinishLevel(string level) => Add("FinishLevel", level);
        public static void FailLevel(string level) => Add("FailLevel", level);

        public static void Buy(string item, int amount, double price) => Add("Buy", item, Item(amount, price));
        public static void Use(string item, int amount, double price) => Add("Use", item, Item(amount, price));

        public static void Bonus(double coin, BonusSource source) =>
            Add("Bonus", "coin", new Dictionary<string, string> { ["coin"] = coin.ToString(System.Globalization.CultureInfo.InvariantCulture), ["source"] = source.ToString() });

        public static void Bonus(string item, int amount, double price, BonusSource source)
        {
            var fields = Item(amount, price);
            fields["source"] = source.ToString();
            Add("Bonus", item, fields);
        }

        static Dictionary<string, string> Item(int amount, double price) => new Dictionary<string, string>
        {
            ["amount"] = amount.ToString(), ["price"] = price.ToString(System.Globalization.CultureInfo.InvariantCulture)
        };
    }
}
