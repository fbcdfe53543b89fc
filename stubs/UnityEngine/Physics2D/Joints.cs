// Stand-in for Unity's 2D physics (plain; the solver is in Physics2D.cs): the joints that hold the jumper's
// body parts together, solved as position constraints between their anchors.
using System;

namespace UnityEngine
{
    public struct JointAngleLimits2D
    {
        public float min { get; set; }
        public float max { get; set; }
    }

    public struct JointMotor2D
    {
        // Degrees per second.
        public float motorSpeed { get; set; }
        public float maxMotorTorque { get; set; }
    }

    // Joins the Rigidbody2D on its own object to connectedBody, or to a fixed point in the world without one.
    public abstract class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }

        [NonSerialized] internal Rigidbody2D body, other;

        // Finds the live bodies and takes the anchors into body space; false when a body is missing.
        internal virtual bool Prepare()
        {
            body = GetComponent<Rigidbody2D>();
            other = connectedBody != null && connectedBody.synced && connectedBody.gameObject.activeInHierarchy ? connectedBody : null;
            return body != null && body.synced && (other != null || connectedBody == null);
        }

        internal abstract void Solve(float step, bool first);

        internal virtual void Drive(float step)
        {
        }
    }

    public abstract class AnchoredJoint2D : Joint2D
    {
        private Vector2 m_ConnectedAnchor;
        private bool connectedAnchorSet;
        [NonSerialized] internal Vector2 localAnchor, localConnectedAnchor;

        // The length a distance or spring joint holds; unset, the distance between the anchors at the first step.
        internal float length = -1;

        // In the local space of this object.
        public Vector2 anchor { get; set; }

        // In the local space of connectedBody, or the world without one. A hinge's, unset, is taken at the first
        // step so that both anchors meet where the bodies stand.
        public Vector2 connectedAnchor
        {
            get { return m_ConnectedAnchor; }
            set
            {
                m_ConnectedAnchor = value;
                connectedAnchorSet = true;
            }
        }

        internal Vector2 AnchorPoint => Physics2D.WorldPoint(body, localAnchor);
        internal Vector2 ConnectedPoint => other == null ? m_ConnectedAnchor : Physics2D.WorldPoint(other, localConnectedAnchor);

        internal override bool Prepare()
        {
            if (!base.Prepare()) return false;
            localAnchor = Physics2D.BodyPoint(body, transform.TransformPoint(anchor));
            if (!connectedAnchorSet && this is HingeJoint2D)
            {
                var world = AnchorPoint;
                connectedAnchor = other == null ? world : (Vector2)other.transform.InverseTransformPoint(world);
            }
            if (other != null) localConnectedAnchor = Physics2D.BodyPoint(other, other.transform.TransformPoint(m_ConnectedAnchor));
            if (length < 0) length = Distance();
            return true;
        }

        // Moves the two anchors towards each other until they are length apart; fraction < 1 makes it soft.
        internal void Hold(float length, float fraction)
        {
            var a = AnchorPoint;
            var gap = ConnectedPoint - a;
            var distance = gap.magnitude;
            if (distance < 1e-6f) return;
            Physics2D.Push(body, a, other, ConnectedPoint, gap / distance, (distance - length) * fraction);
        }

        internal float Distance()
        {
            var a = transform.TransformPoint(anchor);
            var b = connectedBody != null ? connectedBody.transform.TransformPoint(m_ConnectedAnchor) : (Vector3)m_ConnectedAnchor;
            return ((Vector2)(b - a)).magnitude;
        }
    }

    public sealed class HingeJoint2D : AnchoredJoint2D
    {
        // Degrees a limit takes back in one solver pass: a new pose's limits turn the parts over a few steps.
        private const float MaxCorrection = 4;

        [NonSerialized] private float referenceAngle;
        [NonSerialized] private bool referenceSet;

        public JointAngleLimits2D limits { get; set; }
        public bool useLimits { get; set; }
        public JointMotor2D motor { get; set; }
        public bool useMotor { get; set; }

        // The connected body's angle less this body's (as Unity counts it: positive when this body turns clockwise
        // against the other), in degrees, counted from where they stood at the first step.
        public float jointAngle => referenceSet ? RelativeAngle() - referenceAngle : 0;

        private float RelativeAngle()
        {
            return (other == null ? 0 : other.angle) - body.angle;
        }

        internal override bool Prepare()
        {
            if (!base.Prepare()) return false;
            if (!referenceSet)
            {
                referenceAngle = RelativeAngle();
                referenceSet = true;
            }
            return true;
        }

        internal override void Drive(float step)
        {
            if (!useMotor) return;
            float inverse = body.inverseInertia + (other == null ? 0 : other.inverseInertia);
            if (inverse <= 0) return;
            float relative = (other == null ? 0 : other.angularVelocity) - body.angularVelocity;
            float limit = motor.maxMotorTorque * step;
            float impulse = Mathf.Clamp((motor.motorSpeed - relative) * Mathf.Deg2Rad / inverse, -limit, limit) * Mathf.Rad2Deg;
            body.angularVelocity -= impulse * body.inverseInertia;
            if (other != null) other.angularVelocity += impulse * other.inverseInertia;
        }

        internal override void Solve(float step, bool first)
        {
            if (useLimits)
            {
                float angle = jointAngle, low = Math.Min(limits.min, limits.max), high = Math.Max(limits.min, limits.max);
                float error = Mathf.Clamp(angle < low ? angle - low : angle > high ? angle - high : 0, -MaxCorrection, MaxCorrection);
                float inverse = body.inverseInertia + (other == null ? 0 : other.inverseInertia);
                if (error != 0 && inverse > 0)
                {
                    body.angle += error * body.inverseInertia / inverse;
                    if (other != null) other.angle -= error * other.inverseInertia / inverse;
                }
            }
            Hold(0, 1);
        }
    }

    public sealed class DistanceJoint2D : AnchoredJoint2D
    {
        public float distance
        {
            set { length = Math.Max(value, 0.005f); }
        }

        internal override void Solve(float step, bool first)
        {
            Hold(length, 1);
        }
    }

    // A distance joint that gives like a spring of the given frequency (Hz); 0 makes it rigid.
    public sealed class SpringJoint2D : AnchoredJoint2D
    {
        public float frequency { get; set; } = 1;

        public float distance
        {
            set { length = Math.Max(value, 0.005f); }
        }

        internal override void Solve(float step, bool first)
        {
            if (!first) return;
            float omega = 2 * Mathf.PI * frequency * step;
            Hold(length, frequency <= 0 ? 1 : omega * omega / (1 + omega * omega));
        }
    }
}
