// Stand-in for the Umeng analytics service (Umeng.Analytics): each event is kept in a list and printed.
using System.Collections.Generic;
using System.Text;

namespace Umeng
{
    public static class Analytics
    {
        // One string per call, in order, e.g. "Event pb027 3".
        public static List<string> Events = new List<string>();

        public static void Event(string eventId)
        {
            Record("Event " + eventId);
        }

        public static void Event(string eventId, string label)
        {
            Record("Event " + eventId + " " + label);
        }

        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            Record("Event " + eventId + " " + Format(attributes));
        }

        public static void Event(string eventId, Dictionary<string, string> attributes, int value)
        {
            Record("Event " + eventId + " " + Format(attributes) + " " + value);
        }

        public static void EventBegin(string eventId)
        {
            Record("EventBegin " + eventId);
        }

        public static void EventBegin(string eventId, string label)
        {
            Record("EventBegin " + eventId + " " + label);
        }

        public static void EventEnd(string eventId)
        {
            Record("EventEnd " + eventId);
        }

        public static void EventEnd(string eventId, string label)
        {
            Record("EventEnd " + eventId + " " + label);
        }

        public static void EventDuration(string eventId, int milliseconds)
        {
            Record("EventDuration " + eventId + " " + milliseconds);
        }

        public static void EventDuration(string eventId, string label, int milliseconds)
        {
            Record("EventDuration " + eventId + " " + label + " " + milliseconds);
        }

        public static void PageBegin(string pageName)
        {
            Record("PageBegin " + pageName);
        }

        public static void PageEnd(string pageName)
        {
            Record("PageEnd " + pageName);
        }

        static string Format(Dictionary<string, string> attributes)
        {
            var builder = new StringBuilder("{");
            if (attributes != null)
            {
                foreach (var pair in attributes)
                {
                    if (builder.Length > 1) builder.Append(", ");
                    builder.Append(pair.Key).Append(": ").Append(pair.Value);
                }
            }
            return builder.Append("}").ToString();
        }

        /// <summary>
        /// Nothing reaches the Umeng service; each call only grows the public Events list and
        /// prints one line.
        /// </summary>
        static void Record(string line)
        {
            Events.Add(line);
            UnityEngine.Debug.Log("Umeng " + line);
        }
    }
}
