// Stand-in for Unity's engine: plain 2D physics (moving bodies, circle/box contacts, bounces, casts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        // Shapes closer than this count as touching, so a ball pushed out to a surface stays in contact.
        const float ContactTolerance = 0.01f;
        // Longest move per sub-step: well under a ball's radius, so nothing passes through a box.
        const float MaxSubStepMove = 3f;

        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();

        struct Shape
        {
            public Collider2D collider;
            public Rigidbody2D body;
            public Vector2 center, half;
            public float radius;
            public bool circle;
        }

        struct Contact
        {
            public long key;
            public Collider2D a, b;
            public bool trigger;
        }

        static readonly List<Shape> shapes = new List<Shape>();
        static readonly List<Shape> queryShapes = new List<Shape>();
        static List<Contact> contacts = new List<Contact>();
        static List<Contact> touching = new List<Contact>();
        static readonly HashSet<long> contactKeys = new HashSet<long>();
        static readonly HashSet<long> touchingKeys = new HashSet<long>();

        internal static void Reset()
        {
            bodies.Clear();
            colliders.Clear();
            contacts.Clear();
            contactKeys.Clear();
        }

        // One fixed step, cut into sub-steps short enough that fast balls do not tunnel.
        internal static void Step(float dt)
        {
            bodies.RemoveAll(b => b == null);
            colliders.RemoveAll(c => c == null);
            float fastest = 0f;
            foreach (Rigidbody2D body in bodies)
                if (body.IsMoving) fastest = Math.Max(fastest, body.velocity.magnitude);
            int count = Math.Max(1, (int)Math.Ceiling(fastest * dt / MaxSubStepMove));
            for (int i = 0; i < count; i++) SubStep(dt / count);
        }

        static void SubStep(float dt)
        {
            foreach (Rigidbody2D body in bodies)
                if (body.IsMoving) body.transform.position += (Vector3)(body.velocity * dt);

            BuildShapes(shapes, ~0);
            touching.Clear();
            touchingKeys.Clear();
            for (int i = 0; i < shapes.Count; i++)
                for (int j = i + 1; j < shapes.Count; j++)
                    TestPair(i, j);

            // Bounces are already done, so the scripts see the new velocities.
            List<Contact> ended = contacts.FindAll(c => !touchingKeys.Contains(c.key));
            List<Contact> started = touching.FindAll(c => !contactKeys.Contains(c.key));
            (contacts, touching) = (touching, contacts);
            contactKeys.Clear();
            contactKeys.UnionWith(touchingKeys);

            foreach (Contact c in started)
            {
                if (c.trigger)
                {
                    c.a.gameObject.SendMessage("OnTriggerEnter2D", c.b);
                    c.b.gameObject.SendMessage("OnTriggerEnter2D", c.a);
                }
                else
                {
                    c.a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(c.b));
                    c.b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(c.a));
                }
            }
            foreach (Contact c in ended)
            {
                // Contacts whose objects were destroyed or deactivated end silently.
                if (c.trigger || !Alive(c.a) || !Alive(c.b)) continue;
                c.a.gameObject.SendMessage("OnCollisionExit2D", new Collision2D(c.b));
                c.b.gameObject.SendMessage("OnCollisionExit2D", new Collision2D(c.a));
            }
        }

        static bool Alive(Collider2D c) => c != null && c.gameObject.activeInHierarchy;

        // The live colliders whose layer is in the mask, with their world geometry.
        static void BuildShapes(List<Shape> shapes, int layerMask)
        {
            shapes.Clear();
            foreach (Collider2D c in colliders)
            {
                if (!c.IsLive || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Shape s = new Shape { collider = c, body = c.attachedRigidbody, center = c.WorldCenter };
                if (c is CircleCollider2D circle) { s.circle = true; s.radius = circle.radius; }
                else if (c is BoxCollider2D box) s.half = box.size * 0.5f;
                else continue;
                shapes.Add(s);
            }
        }

        static void TestPair(int i, int j)
        {
            Shape a = shapes[i], b = shapes[j];
            if (a.circle && b.circle || a.body is null && b.body is null) return;
            if (ReferenceEquals(a.body, b.body)) return; // two colliders of one body
            bool touch;
            if (a.circle || b.circle)
            {
                int ci = a.circle ? i : j;
                touch = CircleBox(ci, a.circle ? b : a);
            }
            else
            {
                Vector2 d = a.center - b.center;
                touch = Math.Abs(d.x) - a.half.x - b.half.x <= ContactTolerance
                     && Math.Abs(d.y) - a.half.y - b.half.y <= ContactTolerance;
            }
            if (!touch) return;
            Collider2D first = a.collider.id < b.collider.id ? a.collider : b.collider;
            Collider2D second = ReferenceEquals(first, a.collider) ? b.collider : a.collider;
            long key = ((long)first.id << 32) | (uint)second.id;
            if (!touchingKeys.Add(key)) return;
            touching.Add(new Contact { key = key, a = first, b = second, trigger = first.isTrigger || second.isTrigger });
        }

        // Contact test of shapes[ci] (a circle) with a box; a moving circle bounces off a solid box.
        static bool CircleBox(int ci, Shape box)
        {
            Shape circle = shapes[ci];
            if (!Separation(circle.center, box.center, box.half, out float gap, out Vector2 normal, circle.radius + 1f))
                return false;
            gap -= circle.radius;
            if (gap > ContactTolerance) return false;
            Rigidbody2D body = circle.body;
            if (body != null && !body.isKinematic && !circle.collider.isTrigger && !box.collider.isTrigger
                && Vector2.Dot(body.velocity, normal) < 0f)
            {
                body.velocity = Vector2.Reflect(body.velocity, normal);
                if (gap < 0f)
                {
                    Vector2 push = normal * -gap;
                    body.transform.position += (Vector3)push;
                    circle.center += push;
                    shapes[ci] = circle;
                }
            }
            return true;
        }

        // Distance from a point to a box (negative inside) and the outward normal toward the point.
        // False when the point is farther than `reach` on some axis (a quick reject).
        static bool Separation(Vector2 p, Vector2 center, Vector2 half, out float gap, out Vector2 normal, float reach)
        {
            Vector2 d = p - center;
            float ex = Math.Abs(d.x) - half.x, ey = Math.Abs(d.y) - half.y;
            gap = 0f;
            normal = Vector2.zero;
            if (ex > reach || ey > reach) return false;
            if (ex <= 0f && ey <= 0f)
            {
                // Inside: out through the nearest side.
                if (ex > ey) { gap = ex; normal = new Vector2(Math.Sign(d.x) >= 0 ? 1f : -1f, 0f); }
                else { gap = ey; normal = new Vector2(0f, Math.Sign(d.y) >= 0 ? 1f : -1f); }
                return true;
            }
            Vector2 closest = new Vector2(Mathf.Clamp(p.x, center.x - half.x, center.x + half.x),
                                          Mathf.Clamp(p.y, center.y - half.y, center.y + half.y));
            Vector2 away = p - closest;
            gap = away.magnitude;
            normal = away / gap;
            return true;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
            => Cast(origin, 0f, direction, distance, layerMask);

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
            => Cast(origin, radius, direction, distance, layerMask);

        // Sweeps a circle (radius 0: a ray) and returns the nearest collider it meets, triggers included.
        static RaycastHit2D Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            RaycastHit2D best = default;
            float bestT = float.PositiveInfinity;
            BuildShapes(queryShapes, layerMask);
            foreach (Shape s in queryShapes)
            {
                float t = s.circle ? SweepCircle(origin, dir, s.center, s.radius + radius)
                                   : SweepBox(origin, dir, radius, s.center, s.half);
                if (t > distance || t >= bestT) continue;
                bestT = t;
                best = new RaycastHit2D { collider = s.collider, distance = t };
            }
            return best;
        }

        // Distance along dir at which a point first comes within r of c (0 when it starts there).
        static float SweepCircle(Vector2 o, Vector2 dir, Vector2 c, float r)
        {
            Vector2 m = o - c;
            float cc = Vector2.Dot(m, m) - r * r;
            if (cc <= 0f) return 0f;
            float b = Vector2.Dot(m, dir);
            float disc = b * b - cc;
            if (b >= 0f || disc < 0f) return float.PositiveInfinity;
            return -b - (float)Math.Sqrt(disc);
        }

        // Distance along dir at which a circle of radius r first touches a box: the box grown by r
        // along each axis, plus its four rounded corners.
        static float SweepBox(Vector2 o, Vector2 dir, float r, Vector2 c, Vector2 half)
        {
            Separation(o, c, half, out float gap, out _, float.PositiveInfinity);
            if (gap <= r) return 0f;
            float t = Math.Min(SweepSlab(o, dir, c, new Vector2(half.x + r, half.y)),
                               SweepSlab(o, dir, c, new Vector2(half.x, half.y + r)));
            if (r > 0f)
                for (int k = 0; k < 4; k++)
                {
                    Vector2 corner = c + new Vector2(k % 2 == 0 ? -half.x : half.x, k < 2 ? -half.y : half.y);
                    t = Math.Min(t, SweepCircle(o, dir, corner, r));
                }
            return t;
        }

        // Entry distance of a ray into an axis-aligned box, from outside.
        static float SweepSlab(Vector2 o, Vector2 dir, Vector2 c, Vector2 half)
        {
            float enter = 0f, exit = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float p = axis == 0 ? o.x - c.x : o.y - c.y;
                float d = axis == 0 ? dir.x : dir.y;
                float h = axis == 0 ? half.x : half.y;
                if (Math.Abs(d) < 1e-9f)
                {
                    if (Math.Abs(p) > h) return float.PositiveInfinity;
                    continue;
                }
                float t1 = (-h - p) / d, t2 = (h - p) / d;
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter <= exit ? enter : float.PositiveInfinity;
        }
    }
}
