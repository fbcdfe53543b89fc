/*
 * Static setters that write limits, enabled flags, distances and frequencies straight onto 2D
 * hinge, distance and spring joints, either one joint at a time or over an array. The overloads
 * chain, so a wider overload first does what the narrower one does and then sets one more
 * property.
 */
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Helpers
{
    /// <summary>
    /// Sets the jumper's joints for a pose. Limits are set without switching them on unless asked,
    /// so a joint keeps the useLimits its scene gave it.
    /// </summary>
    public static class PhysicsHelper
    {
        public static void SetJointLimits(HingeJoint2D joint, float min, float max)
        {
            // JointAngleLimits2D is a struct, so this replaces both bounds at once.
            joint.limits = new JointAngleLimits2D { min = min, max = max };
        }

        public static void SetJointLimits(HingeJoint2D joint, float min, float max, bool useLimits)
        {
            SetJointLimits(joint, min, max);
            joint.useLimits = useLimits;
        }

        public static void SetJointLimits(HingeJoint2D[] joints, float min, float max)
        {
            // An empty array changes nothing, and a null array throws in the foreach.
            foreach (var joint in joints)
            {
                SetJointLimits(joint, min, max);
            }
        }

        /// <summary>
        /// Widens the joint's range upwards by amount degrees.
        /// </summary>
        public static void IncreaseJointLimit(HingeJoint2D joint, float amount)
        {
            // limits is a struct copy, so the change reaches the joint only when it is assigned
            // back and min stays as it was: limits of -10..30 with amount 15 become -10..45.
            var limits = joint.limits;
            limits.max += amount;
            joint.limits = limits;
        }

        public static void EnableDistanceJoint2D(DistanceJoint2D joint, bool enabled)
        {
            joint.enabled = enabled;
        }

        public static void EnableDistanceJoint2D(DistanceJoint2D joint, bool enabled, float distance)
        {
            joint.enabled = enabled;
            joint.distance = distance;
        }

        public static void EnableDistanceJoint2Ds(DistanceJoint2D[] joints, bool enabled)
        {
            foreach (var joint in joints)
            {
                joint.enabled = enabled;
            }
        }

        public static void EnableSpringJoint2D(SpringJoint2D joint, bool enabled)
        {
            joint.enabled = enabled;
        }

        public static void EnableSpringJoint2D(SpringJoint2D joint, bool enabled, float distance)
        {
            joint.enabled = enabled;
            joint.distance = distance;
        }

        public static void EnableSpringJoint2D(SpringJoint2D joint, bool enabled, float distance, float frequency)
        {
            // Reuses the two-value overload for the enabled flag and distance, then adds the
            // spring frequency.
            EnableSpringJoint2D(joint, enabled, distance);
            joint.frequency = frequency;
        }
    }
}
