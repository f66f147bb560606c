// Stand-in for Unity Analytics (UnityEngine.Analytics): a custom event is logged as sent and
// accepted.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Engine.Log("Analytics.CustomEvent " + customEventName);
            return AnalyticsResult.Ok;
        }
    }
}
