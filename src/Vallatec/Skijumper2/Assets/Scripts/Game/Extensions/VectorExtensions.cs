/*
 * Adds a 2D rotation to Vector2, computed with the standard rotation matrix.
 */
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Extensions
{
    public static class VectorExtensions
    {
        /// <summary>
        /// The vector turned counter-clockwise by degrees.
        /// </summary>
        public static Vector2 Rotate(this Vector2 vector, float degrees)
        {
            float radians = degrees * Mathf.Deg2Rad, cos = Mathf.Cos(radians), sin = Mathf.Sin(radians);
            // For example, (1, 0) turned by 90 degrees gives (cos 90, sin 90), which is about (0,
            // 1).
            return new Vector2(vector.x * cos - vector.y * sin, vector.x * sin + vector.y * cos);
        }
    }
}
