// Stands in for the Google Play Games plugin's debug log switch.
using UnityEngine;

namespace GooglePlayGames.OurUtils
{
    public static class Logger
    {
        public static bool DebugLogEnabled { get; set; }

        public static void d(string message)
        {
            if (DebugLogEnabled)
            {
                Debug.Log(" *** [Play Games Plugin] " + message);
            }
        }
    }
}
