// Stand-in for Unity's 2D physics (Unity engine): axis-aligned box colliders, bodies that move at
// once, a point raycast, and the trigger and collision messages of overlapping colliders. There is
// no simulation of forces: overlaps are only reported.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public bool isKinematic;

        public Vector2 position
        {
            get { return transform.position; }
        }

        /// <summary>
        /// Moves the transform at once, whereas Unity's MovePosition only moves the body during the
        /// next physics step.
        /// </summary>
        public void MovePosition(Vector2 target)
        {
            transform.position = new Vector3(target.x, target.y, transform.position.z);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal virtual Vector2 HalfSize
        {
            get { return Vector2.zero; }
        }

        internal Vector2 Center
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return (Vector2)transform.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            Vector2 d = point - Center, h = HalfSize;
            return System.Math.Abs(d.x) <= h.x && System.Math.Abs(d.y) <= h.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// Rotation is ignored here, so the box always stays axis-aligned; in Unity, a
        /// BoxCollider2D on a rotated transform turns with it.
        /// </summary>
        internal override Vector2 HalfSize
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Vector2(System.Math.Abs(size.x * scale.x) / 2f, System.Math.Abs(size.y * scale.y) / 2f);
            }
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
        public Vector2 point;
    }

    /// <summary>What OnCollisionEnter2D receives: the other collider, and contacts whose normal points toward the receiver.</summary>
    public class Collision2D
    {
        public Collider2D collider;
        public Collider2D otherCollider;
        public ContactPoint2D[] contacts;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders()
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();
        }

        /// <summary>With a zero direction: the enabled collider of an active object that contains the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is ignored: only colliders that contain the origin count, and the last
            // one found wins. Unity instead casts along the direction and returns the nearest hit.
            Collider2D hit = Colliders().LastOrDefault(c => c.OverlapPoint(origin));
            return new RaycastHit2D { collider = hit, point = origin };
        }

        /// <summary>One fixed step: Enter and Exit messages for pairs that began or stopped overlapping.</summary>
        internal static void Simulate()
        {
            // Only Enter and Exit messages come from this step; Unity also sends Stay messages on
            // each step for pairs that keep overlapping.
            List<Collider2D> all = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null || ra == rb) continue;
                    Vector2 d = b.Center - a.Center, h = a.HalfSize + b.HalfSize;
                    if (System.Math.Abs(d.x) >= h.x || System.Math.Abs(d.y) >= h.y) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)) && !touching.Contains((b, a))) Enter(a, b, h.x - System.Math.Abs(d.x) < h.y - System.Math.Abs(d.y), d);
                }
            }
            foreach (var pair in touching.Where(p => !now.Contains(p) && !now.Contains((p.Item2, p.Item1))).ToList())
            {
                Exit(pair.Item1, pair.Item2);
            }
            touching = now;
        }

        static void Enter(Collider2D a, Collider2D b, bool alongX, Vector2 d)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Send(a, "OnTriggerEnter2D", b);
                Send(b, "OnTriggerEnter2D", a);
                return;
            }
            // The normal points from the other collider toward the receiver, along the axis of least overlap.
            Vector2 towardA = alongX ? new Vector2(d.x > 0 ? -1 : 1, 0) : new Vector2(0, d.y > 0 ? -1 : 1);
            // The contact point is left at (0, 0) for both receivers here, while Unity reports
            // where the colliders touch.
            Send(a, "OnCollisionEnter2D", new Collision2D { collider = b, otherCollider = a, contacts = new[] { new ContactPoint2D { normal = towardA } } });
            Send(b, "OnCollisionEnter2D", new Collision2D { collider = a, otherCollider = b, contacts = new[] { new ContactPoint2D { normal = new Vector2(-towardA.x, -towardA.y) } } });
        }

        static void Exit(Collider2D a, Collider2D b)
        {
            string message = a.isTrigger || b.isTrigger ? "OnTriggerExit2D" : "OnCollisionExit2D";
            object toA = a.isTrigger || b.isTrigger ? (object)b : new Collision2D { collider = b, otherCollider = a, contacts = new ContactPoint2D[0] };
            object toB = a.isTrigger || b.isTrigger ? (object)a : new Collision2D { collider = a, otherCollider = b, contacts = new ContactPoint2D[0] };
            Send(a, message, toA);
            Send(b, message, toB);
        }

        static void Send(Collider2D receiver, string message, object arg)
        {
            if (!receiver || !receiver.gameObject.activeInHierarchy) return;
            receiver.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        internal static void Clear()
        {
            touching.Clear();
        }
    }
}
