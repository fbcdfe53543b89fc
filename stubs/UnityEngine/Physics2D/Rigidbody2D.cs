// Stand-in for Unity's 2D physics (plain; the solver is in Physics2D.cs): Rigidbody2D and ForceMode2D.
using System;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    // A body's position and z rotation live in its transform; Physics2D.Simulate reads them, moves the
    // body and writes them back, so code may also move a body through its transform.
    public sealed class Rigidbody2D : Component
    {
        private float m_Mass = 1;

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = Math.Max(value, 0.0001f); }
        }

        public Vector2 velocity { get; set; }

        // Degrees per second, counter-clockwise.
        public float angularVelocity { get; set; }

        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float gravityScale { get; set; } = 1;

        // A kinematic body is moved only by code: no gravity, forces, joints or contacts move it.
        public bool isKinematic { get; set; }

        [NonSerialized] internal Vector2 force, position, previousPosition, startVelocity;
        [NonSerialized] internal float torque, angle, previousAngle, startAngularVelocity, inverseMass, inverseInertia, effectorDrag;
        [NonSerialized] internal bool synced;
        [NonSerialized] internal int contactCount;

        internal bool Dynamic => !isKinematic;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else this.force += force;
        }

        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode = ForceMode2D.Force)
        {
            AddForce(Physics2D.Rotate(relativeForce, transform.eulerAngles.z), mode);
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            if (mode == ForceMode2D.Impulse) angularVelocity += torque / Physics2D.Inertia(this) * Mathf.Rad2Deg;
            else this.torque += torque;
        }
    }
}
