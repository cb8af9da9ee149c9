// Stand-in for UnityEngine's physics (engine stand-in; written from the game's callers): colliders are axis-aligned
// boxes and spheres in world space that rays really test; a Rigidbody integrates gravity, velocity and forces unless
// kinematic or frozen. Contacts are the physics engine's part: the host delivers them with Physics.Contact.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16,
        FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider thisCollider, otherCollider;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public Vector3 relativeVelocity;
        public Transform transform { get { return collider.transform; } }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;
        public PhysicMaterial sharedMaterial { get { return material; } set { material = value; } }
        /// <summary>
        /// Looks only on the collider's own object, whereas Unity also returns a Rigidbody on a
        /// parent object.
        /// </summary>
        public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public Vector3 ClosestPointOnBounds(Vector3 p) { return bounds.ClosestPoint(p); }

        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            if (!Intersect(ray, out float d, out Vector3 normal) || d > maxDistance) return false;
            hit = new RaycastHit { point = ray.GetPoint(d), normal = normal, distance = d, collider = this };
            return true;
        }

        internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            // slab test against the world-space box
            Bounds b = bounds;
            distance = 0f; normal = Vector3.zero;
            float tMin = 0f, tMax = float.MaxValue;
            Vector3 o = ray.origin, d = ray.direction, min = b.min, max = b.max;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z, da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                float mn = axis == 0 ? min.x : axis == 1 ? min.y : min.z, mx = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                if (Math.Abs(da) < 1e-8f) { if (oa < mn || oa > mx) return false; continue; }
                float t1 = (mn - oa) / da, t2 = (mx - oa) / da;
                float sign = -1f;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; sign = 1f; }
                if (t1 > tMin)
                {
                    tMin = t1;
                    normal = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
                }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            // A ray that starts inside the box keeps tMin at 0 and hits at distance 0, whereas
            // Unity's raycasts do not detect a collider that the ray starts inside.
            distance = tMin;
            if (normal == Vector3.zero) normal = -d;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// Axis-aligned box built from lossy scale that ignores the transform's rotation, whereas
        /// Unity's BoxCollider turns with it.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size);
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        public override Bounds bounds { get { float r = WorldRadius * 2f; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r)); } }

        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 c = transform.TransformPoint(center), oc = ray.origin - c;
            float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r, disc = b * b - q;
            distance = 0f; normal = Vector3.zero;
            if (disc < 0f) return false;
            float t = -b - (float)Math.Sqrt(disc);
            // An origin inside the sphere (q <= 0) hits at distance 0 here, whereas Unity reports
            // no hit.
            if (t < 0f) t = q <= 0f ? 0f : -b + (float)Math.Sqrt(disc);
            if (t < 0f) return false;
            distance = t;
            normal = (ray.GetPoint(t) - c).normalized;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic;
        public Vector3 velocity, angularVelocity;
        public RigidbodyConstraints constraints;
        public RigidbodyInterpolation interpolation;
        public CollisionDetectionMode collisionDetectionMode;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Physics.fixedStep / mass); break;
                case ForceMode.Acceleration: velocity += force * Physics.fixedStep; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        internal void Integrate(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            velocity *= 1f / (1f + drag * dt);
            // Only position is integrated, so angularVelocity, angularDrag and the rotation
            // constraints have no effect, unlike Unity's Rigidbody.
            Vector3 move = velocity * dt;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) { move.x = 0f; velocity.x = 0f; }
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) { move.y = 0f; velocity.y = 0f; }
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) { move.z = 0f; velocity.z = 0f; }
            transform.position += move;
        }
    }

    public static class Physics
    {
        /// <summary>The game's world is in centimetres (the rim stands about 300 up), so gravity is 981 units/s².</summary>
        public static Vector3 gravity = new Vector3(0f, -981f, 0f);
        internal const float fixedStep = 0.02f;

        static IEnumerable<Collider> Colliders()
        {
            return Engine.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) { return RaycastAll(new Ray(origin, direction), float.PositiveInfinity); }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return RaycastAll(new Ray(origin, direction), maxDistance); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            // There is no layer mask, so objects on Unity's Ignore Raycast layer are hit, which
            // Unity's default mask skips. Hits are sorted by distance, where Unity leaves
            // RaycastAll's order unspecified.
            foreach (Collider c in Colliders())
                if (c.Raycast(ray, out RaycastHit hit, maxDistance)) hits.Add(hit);
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(new Ray(origin, direction), out hit, float.PositiveInfinity); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { return Raycast(new Ray(origin, direction), out hit, maxDistance); }
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance);
            hit = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        internal static void Step(float dt)
        {
            if (dt <= 0f) return;
            foreach (GameObject g in Engine.Objects())
                if (g.activeInHierarchy) foreach (Rigidbody rb in g.GetComponents<Rigidbody>()) rb.Integrate(dt);
        }

        /// <summary>Host: the physics engine reports a contact between an object and a collider: a trigger
        /// gives OnTriggerEnter to both sides, otherwise both get OnCollisionEnter.</summary>
        public static void Contact(GameObject body, Collider other)
        {
            Collider own = body.GetComponent<Collider>();
            if (own == null) return;
            if (own.isTrigger || other.isTrigger)
            {
                Send(body, "OnTriggerEnter", other);
                Send(other.gameObject, "OnTriggerEnter", own);
                return;
            }
            Vector3 point = other.ClosestPointOnBounds(body.transform.position);
            Vector3 normal = (body.transform.position - point).normalized;
            Rigidbody rb = body.GetComponent<Rigidbody>();
            Send(body, "OnCollisionEnter", new Collision { collider = other, relativeVelocity = rb != null ? rb.velocity : Vector3.zero,
                contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = own, otherCollider = other } } });
            // The other side's Collision gets zero relativeVelocity, whereas Unity reports the
            // relative velocity to both sides.
            Send(other.gameObject, "OnCollisionEnter", new Collision { collider = own,
                contacts = new[] { new ContactPoint { point = point, normal = -normal, thisCollider = other, otherCollider = own } } });
        }

        static void Send(GameObject go, string method, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.enabled && go.activeInHierarchy) Engine.Call(mb, method, new[] { arg });
        }
    }
}
