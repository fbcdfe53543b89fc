using System.Linq;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Helpers
{
    /// <summary>
    /// Jump distances along the landing slope, in the scene's units.
    /// </summary>
    public static class DistanceHelper
    {
        /// <summary>
        /// The landing slope's points in world space, left to right as the collider lists them.
        /// </summary>
        public static Vector2[] CalculateToWorldCoordinates(EdgeCollider2D landing)
        {
            return landing.points.Select(p => (Vector2)landing.transform.TransformPoint(p + landing.offset)).ToArray();
        }

        /// <summary>
        /// The length of the slope between the jump point's x and the landing point's x, measured
        /// along the slope: the distance the jump is scored by.
        /// </summary>
        public static float CalculateEntityDistance(Vector2[] slope, Vector3 jumpPoint, Vector2 landingPoint, bool log)
        {
            float distance = 0;
            for (int i = 0; i + 1 < slope.Length; i++)
            {
                Vector2 start = slope[i], end = slope[i + 1];
                float from = Mathf.Max(start.x, jumpPoint.x), to = Mathf.Min(end.x, landingPoint.x);
                if (to > from)
                {
                    distance += (end - start).magnitude * (to - from) / (end.x - start.x);
                }
            }
            if (log)
            {
                Debug.Log("Distance along the slope: " + distance);
            }
            return distance;
        }
    }
}
