// A plain stand-in for the Unity engine: bodies and colliders, with no gravity and no collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    /// <summary>
    /// Physics.Step moves non-kinematic bodies by their velocity and sends enter messages for newly
    /// overlapping axis-aligned bounds; unlike Unity, it sends no stay or exit messages.
    /// </summary>
    public class Rigidbody : Component {
        public Vector3 velocity;
        public float drag;
        public bool isKinematic, freezeRotation;

        public void AddForce (Vector3 force) {
            // Adds the force straight to velocity, as Unity's ForceMode.VelocityChange does, not
            // as the default ForceMode.Force, which divides by mass and scales by the time step.
            if (!isKinematic) velocity = velocity + force;
        }
    }

    public abstract class Collider : Component {
        public bool enabled = true, isTrigger;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider {
        public Vector3 size = new Vector3(1, 1, 1);
        /// <summary>
        /// Axis-aligned: the transform's rotation is ignored, unlike Unity's box collider.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale));
    }

    public class SphereCollider : Collider {
        public float radius = 0.5f;

        public override Bounds bounds {
            get {
                var s = transform.lossyScale;
                var d = 2 * radius * Mathf.Abs(System.MathF.Max(s.x, System.MathF.Max(s.y, s.z)));
                return new Bounds(transform.position, new Vector3(d, d, d));
            }
        }
    }

    public abstract class Collider2D : Component {
        public abstract bool OverlapPoint (Vector2 point);
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);

        public override bool OverlapPoint (Vector2 point) {
            Vector3 c = transform.position, s = transform.lossyScale;
            return Mathf.Abs(point.x - c.x) <= size.x * s.x / 2 && Mathf.Abs(point.y - c.y) <= size.y * s.y / 2;
        }
    }

    public struct ContactPoint {
        public Vector3 point;
    }

    public class Collision {
        public Collider collider;
        public ContactPoint[] contacts;
    }

    static class Physics {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>Moves the bodies, then sends the enter messages for pairs whose bounds start to overlap.</summary>
        internal static void Step () {
            var live = Object.FindObjectsOfType(typeof(Component));
            foreach (Rigidbody body in live.OfType<Rigidbody>().Where(b => !b.isKinematic)) {
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
                body.velocity = body.velocity * Mathf.Clamp(1 - body.drag * Time.deltaTime, 0, 1);
            }
            var colliders = live.OfType<Collider>().Where(c => c.enabled).Select(c => (c, b: c.bounds, body: (bool)c.rigidbody)).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider, Bounds, Bounds)>();
            for (var i = 0; i < colliders.Length; i++)
                for (var j = i + 1; j < colliders.Length; j++) {
                    var (a, ab, abody) = colliders[i];
                    var (b, bb, bbody) = colliders[j];
                    if ((abody || bbody) && ab.Intersects(bb) && now.Add((a, b)) && !touching.Contains((a, b))) entered.Add((a, b, ab, bb));
                }
            touching = now;
            foreach (var (a, b, ab, bb) in entered) {
                if (a.isTrigger || b.isTrigger) {
                    a.gameObject.SendMessage("OnTriggerEnter", b);
                    b.gameObject.SendMessage("OnTriggerEnter", a);
                    continue;
                }
                var point = new ContactPoint[] { new ContactPoint { point = Between(ab, bb) } };
                a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b, contacts = point });
                b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a, contacts = point });
            }
        }

        /// <summary>The centre of the region where the two bounds overlap.</summary>
        static Vector3 Between (Bounds a, Bounds b) {
            Vector3 lo = a.min, hi = a.max, blo = b.min, bhi = b.max;
            return new Vector3(System.MathF.Max(lo.x, blo.x) + System.MathF.Min(hi.x, bhi.x),
                System.MathF.Max(lo.y, blo.y) + System.MathF.Min(hi.y, bhi.y),
                System.MathF.Max(lo.z, blo.z) + System.MathF.Min(hi.z, bhi.z)) * 0.5f;
        }
    }
}
