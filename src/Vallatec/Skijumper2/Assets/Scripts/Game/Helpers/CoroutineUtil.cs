using System.Collections;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Helpers
{
    public static class CoroutineUtil
    {
        /// <summary>
        /// Waits in real time, so it also ends while the time scale is 0.
        /// </summary>
        public static IEnumerator WaitForRealSeconds(float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds;
            while (Time.realtimeSinceStartup < end)
            {
                yield return null;
            }
        }
    }
}
