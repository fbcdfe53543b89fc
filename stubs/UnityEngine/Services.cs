// Stand-in for the Unity engine API: UnityEngine.Analytics (events are printed) and UnityEngine.Advertisements
// (a plain ad service: supported, and a shown ad finishes).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var data = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
            Debug.Log("Analytics: " + customEventName + " {" + data + "}");
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported => true;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Advertisement shown: " + placementId);
            // The callback runs at once with Finished, whereas Unity's ad service calls it after
            // the ad closes and can also report Skipped or Failed.
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
