// Stand-in for the Unity Analytics service: custom events are printed, never sent.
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

    public static class Analytics
    {
        /// <summary>Prints "analytics: name k=v, ..." and answers Ok.</summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            StringBuilder line = new StringBuilder("analytics: ");
            line.Append(customEventName);
            bool first = true;
            foreach (KeyValuePair<string, object> pair in eventData ?? new Dictionary<string, object>())
            {
                line.Append(first ? " " : ", ");
                line.Append(pair.Key).Append('=').Append(Format(pair.Value));
                first = false;
            }
            // Unlike Unity Analytics, which can answer TooManyItems or SizeLimitReached for large
            // events, this stub never checks the event's size or item count and always returns Ok.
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
