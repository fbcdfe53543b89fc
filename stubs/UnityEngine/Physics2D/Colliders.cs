// Stand-in for Unity's 2D physics (plain; the solver is in Physics2D.cs): the 2D colliders, their material,
// the collision and raycast results, and the bare 3D Collider.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public class PhysicsMaterial2D : Object
    {
        public float friction { get; set; } = 0.4f;
    }

    // A collider belongs to the Rigidbody2D on its own object or its nearest parent; without one it is static.
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }

        // The points that touch other shapes, in world space; each stands for a disc of Radius.
        internal abstract Vector2[] WorldPoints();

        internal virtual float Radius => 0;

        internal abstract bool Contains(Vector2 point);

        // Moment of inertia per unit of mass about the collider's centre.
        internal abstract float UnitInertia();

        internal Vector2 World(Vector2 local)
        {
            return transform.TransformPoint(local + offset);
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2[] WorldPoints()
        {
            float x = size.x / 2, y = size.y / 2;
            return new[] { World(new Vector2(-x, -y)), World(new Vector2(x, -y)), World(new Vector2(x, y)), World(new Vector2(-x, y)) };
        }

        internal override bool Contains(Vector2 point)
        {
            var local = (Vector2)transform.InverseTransformPoint(point) - offset;
            return Math.Abs(local.x) <= size.x / 2 && Math.Abs(local.y) <= size.y / 2;
        }

        internal override float UnitInertia()
        {
            var s = Vector2.Scale(size, transform.localScale);
            return (s.x * s.x + s.y * s.y) / 12;
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override float Radius => radius;

        internal override Vector2[] WorldPoints()
        {
            return new[] { World(Vector2.zero) };
        }

        internal override bool Contains(Vector2 point)
        {
            return (point - World(Vector2.zero)).magnitude <= radius;
        }

        internal override float UnitInertia()
        {
            return radius * radius / 2;
        }
    }

    // A two-sided chain of segments through points given in the local space of its transform.
    public sealed class EdgeCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

        internal override Vector2[] WorldPoints()
        {
            return points.Select(World).ToArray();
        }

        internal override bool Contains(Vector2 point)
        {
            return false;
        }

        internal override float UnitInertia()
        {
            return 0;
        }
    }

    public struct ContactPoint2D
    {
        internal ContactPoint2D(Vector2 point, Vector2 normal)
        {
            this.point = point;
            this.normal = normal;
        }

        public Vector2 point { get; }

        // Points from the other collider towards the one receiving the message.
        public Vector2 normal { get; }
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other, ContactPoint2D contact, Vector2 relativeVelocity)
        {
            gameObject = other;
            contacts = new[] { contact };
            this.relativeVelocity = relativeVelocity;
        }

        // The other object: its body's, or else its collider's.
        public GameObject gameObject { get; }
        public ContactPoint2D[] contacts { get; }

        // The other's velocity less the receiver's, as they first touched.
        public Vector2 relativeVelocity { get; }
    }

    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider, Vector2 point)
        {
            this.collider = collider;
            this.point = point;
        }

        public Collider2D collider { get; }
        public Vector2 point { get; }
    }
}
