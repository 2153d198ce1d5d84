// Stand-in for Unity's physics: every collider is a box (center, size), rays hit the nearest box,
// rigidbodies move by their velocity (no gravity is simulated), boxes that start to overlap get
// OnCollisionEnter or OnTriggerEnter, the character controller lands on what is below it, and the
// nav agent walks straight to its destination.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        /// <summary>
        /// The box is neither rotated nor scaled with the transform, unlike Unity's bounds, which
        /// enclose the rotated, scaled collider.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position + transform.rotation * center, size);
    }
    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }
    public class CapsuleCollider : Collider { }

    // Its box stands on the pivot: the feet are at transform.position.
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }
        /// <summary>
        /// Unity's default center is zero; this one is raised so the box's bottom sits on the
        /// pivot.
        /// </summary>
        public CharacterController() { center = new Vector3(0, 1, 0); size = new Vector3(1, 2, 1); }
        public void Move(Vector3 motion)
        {
            // Only a landing from above stops the motion; walls and ceilings do not block it,
            // unlike Unity, which slides along colliders.
            transform.position = Physics.Land(this, transform.position + motion, out bool grounded);
            isGrounded = grounded;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1;
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            // The position is ignored, so no torque is added, unlike Unity.
            if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime;
        }
        public void MovePosition(Vector3 position) => transform.position = Physics.Land(this, position, out _);
        public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>(), touching = new HashSet<(Collider, Collider)>();

        internal static Collider[] Colliders() => Host.Live<Collider>().Where(c => c.enabled).ToArray();
        // A body moving down stops on the top of a collider below it instead of passing through.
        internal static Vector3 Land(Component body, Vector3 to, out bool grounded)
        {
            Collider own = body.GetComponent<Collider>();
            Vector3 from = body.transform.position;
            float feet = own == null ? 0 : from.y - own.bounds.min.y;
            grounded = false;
            foreach (Collider c in Colliders())
            {
                Bounds b = c.bounds;
                if (c.isTrigger || c.transform.root == body.transform.root || to.x < b.min.x || to.x > b.max.x || to.z < b.min.z || to.z > b.max.z) continue;
                if (from.y - feet >= b.max.y - 1e-3f && to.y - feet <= b.max.y)
                {
                    to.y = b.max.y + feet;
                    grounded = true;
                }
            }
            return to;
        }
        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
        }
        public static void IgnoreCollision(Collider a, Collider b)
        {
            ignored.Add((a, b));
            ignored.Add((b, a));
        }
        /// <summary>
        /// The default mask here includes every layer, unlike Unity, which leaves out the Ignore
        /// Raycast layer.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) => Raycast(origin, direction, out hit, Mathf.Infinity, -1);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit { distance = maxDistance };
            bool found = false;
            Vector3 d = direction.normalized;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                Vector3 normal = Vector3.zero;
                for (int k = 0; k < 3 && near <= far; k++)
                {
                    if (Mathf.Abs(d[k]) < 1e-8f)
                    {
                        if (origin[k] < b.min[k] || origin[k] > b.max[k]) far = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (b.min[k] - origin[k]) / d[k], t2 = (b.max[k] - origin[k]) / d[k];
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > near)
                    {
                        near = t1;
                        normal = Vector3.zero;
                        normal[k] = -Mathf.Sign(d[k]);
                    }
                    far = Mathf.Min(far, t2);
                }
                // A ray that starts inside a box does not hit it.
                if (near > far || near < 0 || near >= hit.distance) continue;
                hit = new RaycastHit { point = origin + d * near, normal = normal, distance = near, collider = c };
                found = true;
            }
            return found;
        }
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody r in Host.Live<Rigidbody>())
            {
                if (!r.isKinematic) r.MovePosition(r.transform.position + r.velocity * dt);
            }
            foreach (AI.NavMeshAgent a in Host.Live<AI.NavMeshAgent>())
            {
                if (a.enabled && a.hasPath) a.transform.position = Vector3.MoveTowards(a.transform.position, a.destination, a.speed * dt);
            }
            Collider[] all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.transform.root == b.transform.root || ignored.Contains((a, b)) || !Overlap(a.bounds, b.bounds)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    // Messages go out with no Rigidbody on either side, unlike Unity, which needs
                    // one for trigger and collision messages.
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.Send("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver, false);
                        b.gameObject.Send("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver, false);
                    }
                    else
                    {
                        a.gameObject.Send("OnCollisionEnter", new Collision { collider = b }, SendMessageOptions.DontRequireReceiver, false);
                        b.gameObject.Send("OnCollisionEnter", new Collision { collider = a }, SendMessageOptions.DontRequireReceiver, false);
                    }
                }
            }
            touching = now;
        }
        static bool Overlap(Bounds a, Bounds b)
        {
            for (int k = 0; k < 3; k++)
            {
                if (a.min[k] >= b.max[k] || b.min[k] >= a.max[k]) return false;
            }
            return true;
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        internal bool hasPath;
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }
    }
}
