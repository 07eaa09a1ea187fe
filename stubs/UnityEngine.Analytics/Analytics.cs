// Stand-in for the Unity Analytics service: custom events are kept in memory and printed, never
// sent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
        NotInitialized,
        AnalyticsDisabled,
        TooManyItems,
        SizeLimitReached,
        TooManyRequests,
        InvalidData,
        UnsupportedPlatform
    }

    /// <summary>One custom event as it was sent: its name and a copy of its data.</summary>
    public class CustomEventRecord
    {
        public CustomEventRecord(string name, IDictionary<string, object> data)
        {
            Name = name;
            Data = data;
        }

        public string Name { get; private set; }

        public IDictionary<string, object> Data { get; private set; }
    }

    public static class Analytics
    {
        /// <summary>Every custom event sent, oldest first. A test may read or clear it.</summary>
        public static readonly List<CustomEventRecord> Events = new List<CustomEventRecord>();

        /// <summary>Keeps the event, prints "analytics: name k=v, ..." and answers Ok.</summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Dictionary<string, object> copy = eventData == null
                ? new Dictionary<string, object>()
                : new Dictionary<string, object>(eventData);
            Events.Add(new CustomEventRecord(customEventName, copy));

            StringBuilder line = new StringBuilder("analytics: ");
            line.Append(customEventName);
            bool first = true;
            foreach (KeyValuePair<string, object> pair in copy)
            {
                line.Append(first ? " " : ", ");
                line.Append(pair.Key).Append('=').Append(Format(pair.Value));
                first = false;
            }
            Debug.Log(line.ToString());
            return AnalyticsResult.Ok;
        }

        private static string Format(object value)
        {
            if (value == null)
            {
                return "null";
            }
            IFormattable formattable = value as IFormattable;
            if (formattable != null)
            {
                return formattable.ToString(null, CultureInfo.InvariantCulture);
            }
            return value.ToString();
        }
    }
}
