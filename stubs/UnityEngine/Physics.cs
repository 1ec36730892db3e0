// Stand-in for the Unity engine: plain 2D physics with boxes, gravity and contact messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        internal Vector2 force;

        /// <summary>
        /// Applied over the next physics step, for a mass of 1.
        /// </summary>
        public void AddForce(Vector2 f) => force += f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;

        internal (Vector2 min, Vector2 max) Bounds()
        {
            Vector3 s = transform.lossyScale;
            Vector2 half = new Vector2(Math.Abs(s.x) * size.x, Math.Abs(s.y) * size.y) / 2f;
            Vector2 centre = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            return (centre - half, centre + half);
        }

        /// <summary>
        /// Casts from the box's centre; the colliders of its own object and children are ignored.
        /// </summary>
        public int Raycast(Vector2 direction, RaycastHit2D[] results, float distance)
        {
            (Vector2 min, Vector2 max) = Bounds();
            Vector2 origin = (min + max) / 2f;
            direction.Normalize();
            int hits = 0;
            foreach (BoxCollider2D box in Physics2D.Boxes().Where(b => b.transform.root != transform.root))
            {
                (Vector2 lo, Vector2 hi) = box.Bounds();
                float near = 0f, far = distance;
                if (Slab(origin.x, direction.x, lo.x, hi.x, ref near, ref far) && Slab(origin.y, direction.y, lo.y, hi.y, ref near, ref far) && hits < results.Length)
                {
                    // Each hit is an empty struct with no point, normal, distance or collider,
                    // unlike the filled RaycastHit2D that Unity gives.
                    results[hits++] = new RaycastHit2D();
                }
            }
            return hits;
        }

        private static bool Slab(float origin, float direction, float lo, float hi, ref float near, ref float far)
        {
            if (Math.Abs(direction) < 1e-6f)
            {
                return origin >= lo && origin <= hi;
            }
            float a = (lo - origin) / direction, b = (hi - origin) / direction;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
            return near <= far;
        }
    }

    public struct RaycastHit2D
    {
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    internal static class Physics2D
    {
        private static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        internal static BoxCollider2D[] Boxes() => Engine.components.OfType<BoxCollider2D>().Where(b => b.enabled).ToArray();

        private static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            (Vector2 amin, Vector2 amax) = a.Bounds();
            (Vector2 bmin, Vector2 bmax) = b.Bounds();
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y;
        }

        /// <summary>
        /// Moves the bodies, rests a falling body on a solid box it lands on, then sends
        /// OnTriggerEnter2D or OnCollisionEnter2D to both objects of each pair that begins to overlap.
        /// </summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody2D rb in Engine.components.OfType<Rigidbody2D>().ToArray())
            {
                rb.velocity += (new Vector2(0f, -9.81f * rb.gravityScale) + rb.force) * dt;
                rb.force = Vector2.zero;
                BoxCollider2D box = rb.GetComponent<BoxCollider2D>();
                float bottom = box ? box.Bounds().min.y : 0f;
                rb.transform.position += (Vector3)(rb.velocity * dt);
                // Only a falling body that lands on top of a solid box is stopped; Unity also
                // resolves contacts from the sides and from below, which this stub lets pass
                // through.
                if (!box || box.isTrigger || rb.velocity.y > 0f)
                {
                    continue;
                }
                foreach (BoxCollider2D ground in Boxes().Where(b => !b.isTrigger && b.transform.root != rb.transform.root))
                {
                    float top = ground.Bounds().max.y;
                    if (Overlap(box, ground) && bottom >= top - 1e-4f)
                    {
                        rb.transform.position += new Vector3(0f, top - box.Bounds().min.y, 0f);
                        rb.velocity.y = 0f;
                    }
                }
            }
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            BoxCollider2D[] boxes = Boxes();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if (a.transform.root == b.transform.root || !Overlap(a, b) || !now.Add((a, b)) || touching.Contains((a, b)))
                    {
                        continue;
                    }
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Only Enter messages are sent; Unity also sends Stay and Exit messages, which
                    // this stub never does.
                    Message(a, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? (object)b : new Collision2D { collider = b });
                    Message(b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? (object)a : new Collision2D { collider = a });
                }
            }
            touching = now;
        }

        private static void Message(Component to, string message, object argument)
        {
            foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                Engine.Send(b, message, argument);
            }
        }
    }
}
