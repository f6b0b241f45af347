// Stand-in for the Unity engine: axis-aligned box physics, triggers, contacts, raycasts, layers and the camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity physics with axis-aligned boxes. Each step moves non-kinematic bodies by
    /// gravity and accumulated force, then pushes them out of solid colliders along the shallowest
    /// axis. It then sends collision and trigger messages, and raycasts test rays against the same
    /// boxes.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        internal virtual Vector3 Extents => Vector3.zero;
        internal Vector3 Center => transform.position + transform.rotation * center;
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
        public Rigidbody attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var rb = t.GetComponent<Rigidbody>(); if (rb) return rb; } return null; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Extents => size / 2;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>
        /// A sphere is handled as a cube of side twice the radius, so contacts, triggers and
        /// raycasts reach its corners, unlike Unity's round sphere collider.
        /// </summary>
        internal override Vector3 Extents => new Vector3(radius, radius, radius);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool isKinematic;
        internal Vector3 force;

        public void AddRelativeForce(Vector3 f) => force += transform.rotation * f;
        public void AddRelativeForce(float x, float y, float z) => AddRelativeForce(new Vector3(x, y, z));
        internal override void OnCloned() { force = Vector3.zero; }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public static class LayerMask
    {
        /// <summary>The project's layer names, by layer number.</summary>
        public static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Interactable", "Weapon" };
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
        public static int GetMask(params string[] layers) => layers.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(), overlapping = new HashSet<(Collider, Collider)>();

        internal static void Reset() { touching.Clear(); overlapping.Clear(); }

        static IEnumerable<Collider> Live() => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.Live).ToList();

        static bool Overlap(Collider a, Collider b, out Vector3 push)
        {
            // Extents are never rotated, so a turned box keeps its world-axis size here, unlike
            // Unity, which rotates the box with its transform.
            Vector3 d = a.Center - b.Center, e = a.Extents + b.Extents;
            float ox = e.x - Math.Abs(d.x), oy = e.y - Math.Abs(d.y), oz = e.z - Math.Abs(d.z);
            push = Vector3.zero;
            if (ox <= 0 || oy <= 0 || oz <= 0) return false;
            if (oy <= ox && oy <= oz) push = new Vector3(0, d.y < 0 ? -oy : oy, 0);
            else if (ox <= oz) push = new Vector3(d.x < 0 ? -ox : ox, 0, 0);
            else push = new Vector3(0, 0, d.z < 0 ? -oz : oz);
            return true;
        }

        /// <summary>One physics step: forces, gravity and motion, push-out from solid colliders, then the contact and trigger messages.</summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            var colliders = Live();
            var nowTouching = new Dictionary<(Collider, Collider), Vector3>();
            foreach (var rb in colliders.Select(c => c.attachedRigidbody).Where(r => r != null).Distinct().ToList())
            {
                if (rb.isKinematic) { rb.force = Vector3.zero; continue; }
                rb.velocity += gravity * dt;
                rb.velocity += rb.force / rb.mass * dt;
                rb.force = Vector3.zero;
                rb.transform.position += rb.velocity * dt;
                foreach (var own in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == rb))
                    foreach (var other in colliders.Where(c => !c.isTrigger && c.attachedRigidbody != rb))
                        if (Overlap(own, other, out var push))
                        {
                            rb.transform.position += push;
                            var n = push.normalized;
                            float into = Vector3.Dot(rb.velocity, n);
                            if (into < 0) rb.velocity -= n * into;
                            nowTouching[(own, other)] = n;
                        }
            }
            // Contacts raise only OnCollisionStay and OnCollisionExit, and a first contact also
            // gets Stay, whereas Unity sends OnCollisionEnter on the step a contact begins.
            foreach (var pair in nowTouching)
            {
                var (a, b) = pair.Key;
                Engine.SendToObject(a.attachedRigidbody.gameObject, "OnCollisionStay", new Collision { collider = b, contacts = new[] { new ContactPoint { point = a.Center, normal = pair.Value } } });
                Engine.SendToObject(b.gameObject, "OnCollisionStay", new Collision { collider = a, contacts = new[] { new ContactPoint { point = a.Center, normal = -pair.Value } } });
            }
            foreach (var (a, b) in touching.Where(p => !nowTouching.ContainsKey(p) && p.Item1.Live && p.Item2.Live).ToList())
            {
                Engine.SendToObject(a.attachedRigidbody.gameObject, "OnCollisionExit", new Collision { collider = b, contacts = new ContactPoint[0] });
                Engine.SendToObject(b.gameObject, "OnCollisionExit", new Collision { collider = a, contacts = new ContactPoint[0] });
            }
            touching = new HashSet<(Collider, Collider)>(nowTouching.Keys);

            var nowOverlapping = new HashSet<(Collider, Collider)>();
            var list = colliders.ToList();
            for (int i = 0; i < list.Count; i++)
                for (int j = i + 1; j < list.Count; j++)
                {
                    Collider a = list[i], b = list[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb) continue;
                    if (Overlap(a, b, out _)) nowOverlapping.Add((a, b));
                }
            foreach (var p in nowOverlapping) TriggerMessage(p, overlapping.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in overlapping.Where(p => !nowOverlapping.Contains(p) && p.Item1.Live && p.Item2.Live).ToList()) TriggerMessage(p, "OnTriggerExit");
            overlapping = nowOverlapping;
        }

        static void TriggerMessage((Collider a, Collider b) p, string message)
        {
            Tell(p.a, p.b, message);
            Tell(p.b, p.a, message);
        }

        static void Tell(Collider self, Collider other, string message)
        {
            if (!self.Live || !other.Live) return;
            Engine.SendToObject(self.gameObject, message, other);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Engine.SendToObject(rb.gameObject, message, other);
        }

        public static bool Raycast(Ray ray) => Raycast(ray.origin, ray.direction, out _);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, float.PositiveInfinity, ~(1 << 2));

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            direction = direction.normalized;
            float best = maxDistance;
            foreach (var c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 min = c.Center - c.Extents, max = c.Center + c.Extents;
                float tmin = 0, tmax = float.PositiveInfinity;
                bool inside = true, miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                    float d = axis == 0 ? direction.x : axis == 1 ? direction.y : direction.z;
                    float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                    float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                    if (o <= lo || o >= hi) inside = false;
                    if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) miss = true; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    tmin = Math.Max(tmin, Math.Min(t1, t2));
                    tmax = Math.Min(tmax, Math.Max(t1, t2));
                    if (tmin > tmax) miss = true;
                }
                if (miss || inside || tmin > best) continue;
                best = tmin;
                hitInfo = new RaycastHit { collider = c };
            }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main => Engine.Objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Ray ScreenPointToRay(Vector3 p)
        {
            // The screen is fixed at 1920 by 1080 pixels whatever the display, while Unity's
            // camera uses its actual pixel size.
            float h = (float)Math.Tan(fieldOfView / 2 * Mathf.Deg2Rad), aspect = 1920f / 1080f;
            var local = new Vector3((p.x / 1920 * 2 - 1) * h * aspect, (p.y / 1080 * 2 - 1) * h, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}
