// Stand-in for Unity's physics, kept plain: world-axis box colliders, bodies that sleep until something acts on
// them, gravity, no collision response beyond waking a struck sleeping body, and the trigger and collision
// messages when two colliders start to overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezeRotationX = 16, FreezeRotationZ = 64 }

    public class Rigidbody : Component
    {
        Vector3 speed;
        internal bool sleeping = true;
        internal Vector3 torque;

        public float mass = 1f;
        public RigidbodyConstraints constraints;

        /// <summary>Setting the velocity wakes the body.</summary>
        public Vector3 velocity
        {
            get => speed;
            set
            {
                speed = value;
                sleeping = false;
            }
        }

        public void Sleep()
        {
            speed = Vector3.zero;
            sleeping = true;
        }

        /// <summary>A force acts for one 0.02 s step; an impulse changes the velocity at once.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += mode == ForceMode.Impulse ? force / mass : force / mass * 0.02f;

        /// <summary>Only stored: bodies do not turn.</summary>
        public void AddTorque(Vector3 torque) => this.torque += torque;

        /// <summary>Pushes away from the explosion, whose centre sits upwardsModifier below it, fading to nothing at the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 away = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float distance = away.magnitude;
            if (distance > explosionRadius)
                return;
            AddForce((distance > 0f ? away / distance : Vector3.up) * explosionForce * (1f - distance / explosionRadius), mode);
        }
    }

    /// <summary>A box along the world axes, of the given size around the object's position plus center.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal Vector3 min => transform.position + center - size / 2f;
        internal Vector3 max => transform.position + center + size / 2f;
        internal bool live => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider { }

    public class MeshCollider : Collider { }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        internal static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() =>
            Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        /// <summary>The nearest collider that the ray enters within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (Collider c in Colliders())
            {
                // Starting near at 0 makes a ray whose origin lies inside a box hit that box at
                // distance 0, while Unity's raycasts do not detect colliders that contain the
                // origin; there is no layer mask to filter colliders either.
                float near = 0f, far = maxDistance;
                Vector3 min = c.min, max = c.max;
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    float o = ray.origin[axis], d = ray.direction[axis];
                    if (Math.Abs(d) < 1e-8f)
                    {
                        if (o < min[axis] || o > max[axis])
                            near = float.MaxValue;
                        continue;
                    }
                    float t1 = (min[axis] - o) / d, t2 = (max[axis] - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = c, distance = near, point = ray.origin + ray.direction * near };
            }
            return hitInfo.collider != null;
        }

        /// <summary>Every collider whose box comes within radius of position.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Colliders().Where(c =>
            {
                Vector3 min = c.min, max = c.max;
                Vector3 closest = new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
                return Vector3.Distance(closest, position) <= radius;
            }).ToArray();

        static bool IsAwake(Collider c) => c.GetComponent<Rigidbody>() is Rigidbody body && !body.sleeping;

        /// <summary>Moves the awake bodies in steps of at most 0.1 units, sending the messages of each overlap that starts.</summary>
        internal static void Step(float dt)
        {
            if (dt <= 0f)
                return;
            List<Rigidbody> bodies = Host.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>())
                .Where(b => b != null && !b.sleeping).ToList();
            float fastest = bodies.Count == 0 ? 0f : bodies.Max(b => b.velocity.magnitude) + gravity.magnitude * dt;
            int steps = Math.Max(1, (int)Math.Ceiling(fastest * dt / 0.1f));
            float h = dt / steps;
            for (int i = 0; i < steps; i++)
            {
                foreach (Rigidbody b in bodies)
                    if (!b.sleeping && b.gameObject.activeInHierarchy)
                    {
                        // Every awake body falls; Unity's useGravity switch has no counterpart
                        // here.
                        b.velocity += gravity * h;
                        b.transform.position += b.velocity * h;
                    }
                Detect();
            }
        }

        static void Detect()
        {
            List<Collider> all = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> started = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i].id < all[j].id ? all[i] : all[j], b = a == all[i] ? all[j] : all[i];
                    Vector3 aMin = a.min, aMax = a.max, bMin = b.min, bMax = b.max;
                    if (a.gameObject == b.gameObject || aMin.x >= bMax.x || bMin.x >= aMax.x || aMin.y >= bMax.y || bMin.y >= aMax.y || aMin.z >= bMax.z || bMin.z >= aMax.z)
                        continue;
                    now.Add((a, b));
                    // Unity also sends stay and exit messages; here only the start of an overlap
                    // is reported, and only while at least one side has an awake body, so an
                    // overlap that begins between sleeping or bodiless colliders is never
                    // reported, even after one of them wakes while still overlapping.
                    if (!overlaps.Contains((a, b)) && (IsAwake(a) || IsAwake(b)))
                        started.Add((a, b));
                }
            overlaps = now;
            foreach ((Collider a, Collider b) in started)
                if (a.live && b.live)
                    Touch(a, b);
        }

        /// <summary>A trigger gets OnTriggerEnter on both objects; else OnCollisionEnter on both, and a sleeping body struck by an awake one wakes with its velocity.</summary>
        static void Touch(Collider a, Collider b)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Message(a.gameObject, "OnTriggerEnter", b);
                Message(b.gameObject, "OnTriggerEnter", a);
                return;
            }
            Message(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
            Message(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
            Rigidbody ra = a.GetComponent<Rigidbody>(), rb = b.GetComponent<Rigidbody>();
            if (ra != null && rb != null && a.live && b.live && ra.sleeping != rb.sleeping)
            {
                if (ra.sleeping)
                    ra.velocity = rb.velocity;
                else
                    rb.velocity = ra.velocity;
            }
        }

        static void Message(GameObject go, string message, object argument)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                if (go.activeInHierarchy)
                    Host.Send(b, message, argument);
        }
    }
}
