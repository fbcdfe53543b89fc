// Stand-in for Unity's 2D physics: a plain position-based solver, not Unity's. Each fixed step is cut into
// substeps; in each, dynamic bodies take gravity, forces, torque and drag, joints pull their anchors together,
// and edge colliders push body colliders back out and rub them with friction. Transforms are read before the
// step and written after it; then OnCollisionEnter2D and OnTriggerEnter2D go out for new touches.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        private const int Substeps = 4, Iterations = 3;
        private const float Skin = 0.005f, SideTolerance = 0.05f, DefaultFriction = 0.05f;

        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static HashSet<(Collider2D, Collider2D)> overlapping = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Fixed here with a getter only; Unity's Physics2D.gravity can also be set at run time.
        /// </summary>
        public static Vector2 gravity { get; } = new Vector2(0, -9.81f);

        // Points are in body space for a body's collider and in world space for a static one.
        private sealed class Shape
        {
            internal Collider2D collider;
            internal Rigidbody2D body;
            internal Vector2[] points;
        }

        private struct Contact
        {
            internal Rigidbody2D body;
            internal Vector2 local, normal;
            internal float friction;
        }

        private struct Touch
        {
            internal Shape shape;
            internal Vector2 point, normal, velocity;
        }

        public static bool Simulate(float step)
        {
            if (step <= 0) return false;
            var bodies = Object.FindObjectsOfType<Rigidbody2D>();
            foreach (var b in bodies) Read(b);
            var shapes = new List<Shape>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled))
            {
                var body = c.GetComponentInParent<Rigidbody2D>();
                var points = c.WorldPoints();
                if (body != null) points = points.Select(p => BodyPoint(body, p)).ToArray();
                shapes.Add(new Shape { collider = c, body = body, points = points });
            }
            // Collisions are solved here only between non-trigger colliders on dynamic bodies and
            // static edge colliders, so bodies never collide with one another or with static boxes
            // and circles, unlike Unity, which collides every pair of shapes.
            var solids = shapes.Where(s => !s.collider.isTrigger && s.body != null && s.body.Dynamic && !(s.collider is EdgeCollider2D)).ToList();
            var edges = shapes.Where(s => !s.collider.isTrigger && s.body == null && s.collider is EdgeCollider2D).ToList();
            var joints = Object.FindObjectsOfType<Joint2D>().Where(j => j.enabled && j.Prepare() && (j.body.Dynamic || j.other != null && j.other.Dynamic)).ToList();
            ApplyEffectors(bodies);

            var touched = new Dictionary<(Collider2D, Collider2D), Touch>();
            var contacts = new List<Contact>();
            float h = step / Substeps;
            for (int sub = 0; sub < Substeps; sub++)
            {
                foreach (var b in bodies) Integrate(b, h);
                foreach (var j in joints) j.Drive(h);
                foreach (var b in bodies)
                {
                    b.previousPosition = b.position;
                    b.previousAngle = b.angle;
                    b.contactCount = 0;
                    if (!b.Dynamic) continue;
                    b.position += b.velocity * h;
                    b.angle += b.angularVelocity * h;
                }
                contacts.Clear();
                for (int i = 0; i < Iterations; i++)
                {
                    foreach (var j in joints) j.Solve(h, i == 0);
                    foreach (var s in solids)
                    {
                        foreach (var e in edges) Collide(s, e, i == Iterations - 1 ? contacts : null, touched);
                    }
                }
                foreach (var b in bodies.Where(b => b.Dynamic))
                {
                    b.velocity = (b.position - b.previousPosition) / h;
                    b.angularVelocity = (b.angle - b.previousAngle) / h;
                }
                foreach (var c in contacts) Rub(c);
            }

            foreach (var b in bodies.OrderBy(Depth)) Write(b);
            SendCollisions(touched);
            SendTriggers(shapes);
            return true;
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity)
        {
            var d = direction.normalized;
            var hits = new List<(float, RaycastHit2D)>();
            // Only edge colliders are tested here, and each adds at most its nearest crossing,
            // unlike Unity's RaycastAll, which can hit every collider type.
            foreach (var e in Object.FindObjectsOfType<EdgeCollider2D>().Where(e => e.enabled))
            {
                var points = e.WorldPoints();
                float best = distance;
                bool found = false;
                for (int k = 0; k + 1 < points.Length; k++)
                {
                    var along = points[k + 1] - points[k];
                    float across = Cross(d, along);
                    if (Math.Abs(across) < 1e-9f) continue;
                    var toStart = points[k] - origin;
                    float t = Cross(toStart, along) / across, u = Cross(toStart, d) / across;
                    if (t < 0 || t > best || u < 0 || u > 1) continue;
                    best = t;
                    found = true;
                }
                if (found) hits.Add((best, new RaycastHit2D(e, origin + d * best)));
            }
            return hits.OrderBy(x => x.Item1).Select(x => x.Item2).ToArray();
        }

        internal static Vector2 Rotate(Vector2 v, float degrees)
        {
            float r = degrees * Mathf.Deg2Rad, c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
        }

        internal static float Inertia(Rigidbody2D body)
        {
            var collider = body.GetComponents<Collider2D>().FirstOrDefault(c => !c.isTrigger && !(c is EdgeCollider2D));
            return body.mass * Math.Max(collider == null ? 0.1f : collider.UnitInertia(), 0.001f);
        }

        internal static Vector2 WorldPoint(Rigidbody2D body, Vector2 local)
        {
            return body.position + Rotate(local, body.angle);
        }

        internal static Vector2 BodyPoint(Rigidbody2D body, Vector2 world)
        {
            return Rotate(world - body.position, -body.angle);
        }

        // Moves point pa of a along dir and point pb of b (null: the world) against it, closing them by amount.
        internal static void Push(Rigidbody2D a, Vector2 pa, Rigidbody2D b, Vector2 pb, Vector2 dir, float amount)
        {
            float ca = Cross(pa - a.position, dir), cb = b == null ? 0 : Cross(pb - b.position, dir);
            float weight = a.inverseMass + ca * ca * a.inverseInertia;
            if (b != null) weight += b.inverseMass + cb * cb * b.inverseInertia;
            if (weight <= 0) return;
            float lambda = amount / weight;
            a.position += dir * (lambda * a.inverseMass);
            a.angle += ca * lambda * a.inverseInertia * Mathf.Rad2Deg;
            if (b == null) return;
            b.position -= dir * (lambda * b.inverseMass);
            b.angle -= cb * lambda * b.inverseInertia * Mathf.Rad2Deg;
        }

        private static float Cross(Vector2 a, Vector2 b)
        {
            return a.x * b.y - a.y * b.x;
        }

        private static int Depth(Component c)
        {
            int depth = 0;
            for (var t = c.transform.parent; t != null; t = t.parent) depth++;
            return depth;
        }

        private static void Read(Rigidbody2D b)
        {
            b.position = b.transform.position;
            float z = b.transform.eulerAngles.z;
            b.angle = b.synced ? b.angle + Mathf.DeltaAngle(b.angle, z) : Mathf.DeltaAngle(0, z);
            b.synced = true;
            b.inverseMass = b.Dynamic ? 1 / b.mass : 0;
            b.inverseInertia = b.Dynamic ? 1 / Inertia(b) : 0;
            b.effectorDrag = 0;
        }

        private static void Write(Rigidbody2D b)
        {
            b.force = Vector2.zero;
            b.torque = 0;
            if (!b.Dynamic) return;
            b.transform.position = new Vector3(b.position.x, b.position.y, b.transform.position.z);
            b.transform.rotation = Quaternion.Euler(0, 0, b.angle);
        }

        private static void ApplyEffectors(Rigidbody2D[] bodies)
        {
            foreach (var effector in Object.FindObjectsOfType<AreaEffector2D>().Where(e => e.enabled))
            {
                var areas = effector.GetComponents<Collider2D>().Where(c => c.enabled).ToArray();
                var force = Rotate(Vector2.right * effector.forceMagnitude, effector.forceAngle + effector.transform.eulerAngles.z);
                foreach (var b in bodies.Where(b => b.Dynamic && areas.Any(a => a.Contains(b.position))))
                {
                    b.force += force;
                    b.effectorDrag += effector.angularDrag;
                }
            }
        }

        private static void Integrate(Rigidbody2D b, float h)
        {
            if (!b.Dynamic) return;
            var v = b.velocity + (gravity * b.gravityScale + b.force * b.inverseMass) * h;
            float w = b.angularVelocity + b.torque * b.inverseInertia * Mathf.Rad2Deg * h;
            b.velocity = b.startVelocity = v / (1 + h * b.drag);
            b.angularVelocity = b.startAngularVelocity = w / (1 + h * (b.angularDrag + b.effectorDrag));
        }

        // Pushes each point of a body's collider that went into an edge back out to the side it came from
        // (within SideTolerance of the line: the left of the chain's direction, the top for points running left
        // to right). In the last iteration, records the contact for friction and the first touch for the message.
        private static void Collide(Shape s, Shape e, List<Contact> contacts, Dictionary<(Collider2D, Collider2D), Touch> touched)
        {
            var body = s.body;
            float radius = s.collider.Radius;
            PhysicsMaterial2D a = s.collider.sharedMaterial, b = e.collider.sharedMaterial;
            float friction = a != null && b != null ? (float)Math.Sqrt(a.friction * b.friction) : (a ?? b)?.friction ?? DefaultFriction;
            float reach = radius + 0.1f + (body.position - body.previousPosition).magnitude;
            foreach (var local in s.points)
            {
                Vector2 previous = body.previousPosition + Rotate(local, body.previousAngle), p = WorldPoint(body, local);
                for (int k = 0; k + 1 < e.points.Length; k++)
                {
                    Vector2 start = e.points[k], end = e.points[k + 1];
                    if (p.x < Math.Min(start.x, end.x) - reach || p.x > Math.Max(start.x, end.x) + reach) continue;
                    if (p.y < Math.Min(start.y, end.y) - reach || p.y > Math.Max(start.y, end.y) + reach) continue;
                    var along = end - start;
                    float length = along.magnitude;
                    if (length < 1e-6f) continue;
                    along /= length;
                    var normal = new Vector2(-along.y, along.x);
                    if (Vector2.Dot(previous - start, normal) < -SideTolerance) normal = -normal;
                    float depth = Vector2.Dot(p - start, normal) - radius, at = Vector2.Dot(p - start, along);
                    if (depth >= 2 * Skin || at < -radius || at > length + radius) continue;
                    if (depth < Skin)
                    {
                        Push(body, p, null, p, normal, Skin - depth);
                        p = WorldPoint(body, local);
                    }
                    if (contacts == null) continue;
                    contacts.Add(new Contact { body = body, local = local, normal = normal, friction = friction });
                    body.contactCount++;
                    var key = (s.collider, e.collider);
                    if (!touched.ContainsKey(key))
                    {
                        touched[key] = new Touch { shape = s, point = start + along * Mathf.Clamp(at, 0, length), normal = normal, velocity = -body.startVelocity };
                    }
                }
            }
        }

        // Velocity pass of a contact: no speed into the edge, and Coulomb friction from the speed it took away.
        private static void Rub(Contact c)
        {
            var b = c.body;
            var r = Rotate(c.local, b.angle);
            float pressed = Math.Max(0, -Vector2.Dot(PointVelocity(b.startVelocity, b.startAngularVelocity, r), c.normal));
            var v = PointVelocity(b.velocity, b.angularVelocity, r);
            float normalSpeed = Vector2.Dot(v, c.normal);
            if (normalSpeed < 0)
            {
                Impulse(b, r, c.normal, -normalSpeed / Weight(b, r, c.normal));
                v = PointVelocity(b.velocity, b.angularVelocity, r);
            }
            var slide = v - c.normal * Vector2.Dot(v, c.normal);
            float speed = slide.magnitude;
            if (speed < 1e-6f) return;
            var tangent = slide / speed;
            float limit = c.friction * pressed / Weight(b, r, c.normal) / Math.Max(1, b.contactCount);
            Impulse(b, r, tangent, -Math.Min(speed / Weight(b, r, tangent), limit));
        }

        private static Vector2 PointVelocity(Vector2 velocity, float angularVelocity, Vector2 r)
        {
            return velocity + new Vector2(-r.y, r.x) * (angularVelocity * Mathf.Deg2Rad);
        }

        private static float Weight(Rigidbody2D b, Vector2 r, Vector2 dir)
        {
            float c = Cross(r, dir);
            return b.inverseMass + c * c * b.inverseInertia;
        }

        private static void Impulse(Rigidbody2D b, Vector2 r, Vector2 dir, float amount)
        {
            b.velocity += dir * (amount * b.inverseMass);
            b.angularVelocity += Cross(r, dir) * amount * b.inverseInertia * Mathf.Rad2Deg;
        }

        // Unity sends a collider's messages to its object and to its body's object.
        private static void Tell(Collider2D c, Rigidbody2D body, string message, object value)
        {
            // SendMessage skips disabled behaviours here, unlike Unity, which sends collision and
            // trigger events to disabled MonoBehaviours as well.
            c.gameObject.SendMessage(message, value);
            if (body != null && body.gameObject != c.gameObject) body.gameObject.SendMessage(message, value);
        }

        private static void SendCollisions(Dictionary<(Collider2D, Collider2D), Touch> touched)
        {
            // Only the enter message goes out here, with a single contact point; Unity also sends
            // OnCollisionStay2D and OnCollisionExit2D.
            var before = touching;
            touching = new HashSet<(Collider2D, Collider2D)>(touched.Keys);
            foreach (var pair in touched.Where(t => !before.Contains(t.Key)))
            {
                var t = pair.Value;
                var edge = pair.Key.Item2;
                Tell(t.shape.collider, t.shape.body, "OnCollisionEnter2D", new Collision2D(edge.gameObject, new ContactPoint2D(t.point, t.normal), t.velocity));
                Tell(edge, null, "OnCollisionEnter2D", new Collision2D(t.shape.body.gameObject, new ContactPoint2D(t.point, -t.normal), -t.velocity));
            }
        }

        private static void SendTriggers(List<Shape> shapes)
        {
            // Only OnTriggerEnter2D is sent here; Unity also sends OnTriggerStay2D and
            // OnTriggerExit2D.
            var before = overlapping;
            overlapping = new HashSet<(Collider2D, Collider2D)>();
            foreach (var trigger in shapes.Where(s => s.collider.isTrigger))
            {
                foreach (var s in shapes.Where(s => s.body != null && s != trigger && s.body != trigger.body))
                {
                    var points = s.collider.WorldPoints().Append(s.collider.World(Vector2.zero));
                    if (!points.Any(trigger.collider.Contains)) continue;
                    var key = (trigger.collider, s.collider);
                    overlapping.Add(key);
                    if (before.Contains(key)) continue;
                    Tell(trigger.collider, trigger.body, "OnTriggerEnter2D", s.collider);
                    Tell(s.collider, s.body, "OnTriggerEnter2D", trigger.collider);
                }
            }
        }
    }
}
