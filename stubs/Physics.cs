// Stand-in for Unity: UnityEngine's physics queries and colliders (spheres and axis-aligned boxes).
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        /// <summary>
        /// Adds center unrotated and unscaled to the position, whereas Unity transforms center by
        /// the object's rotation and scale.
        /// </summary>
        internal Vector3 worldCenter => transform.position + center;
        internal virtual Vector3 ClosestPoint(Vector3 p) => worldCenter;
        /// <summary>Distance along the ray to the surface, or -1: a ray starting inside hits nothing.</summary>
        internal virtual float Cast(Ray ray) => -1;
    }

    public class SphereCollider : Collider
    {
        /// <summary>
        /// Used as is; Unity scales a sphere's radius by the object's largest scale axis, which
        /// this stub ignores.
        /// </summary>
        public float radius = 0.5f;

        internal override Vector3 ClosestPoint(Vector3 p) =>
            worldCenter + (p - worldCenter).normalized * Mathf.Min(radius, Vector3.Distance(p, worldCenter));

        internal override float Cast(Ray ray)
        {
            Vector3 oc = ray.origin - worldCenter;
            float b = Vector3.Dot(oc, ray.direction), c = Vector3.Dot(oc, oc) - radius * radius, disc = b * b - c;
            if (c <= 0 || disc < 0 || -b - Mathf.Sqrt(disc) < 0) return -1;
            return -b - Mathf.Sqrt(disc);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        /// <summary>
        /// The box stays axis-aligned and unscaled here, whereas a Unity BoxCollider turns and
        /// scales with its transform.
        /// </summary>
        internal Vector3 min => worldCenter - size / 2;
        internal Vector3 max => worldCenter + size / 2;

        internal override Vector3 ClosestPoint(Vector3 p) => new Vector3(
            Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));

        internal override float Cast(Ray ray)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return -1;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0 ? near : -1;
        }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class LayerMask
    {
        // Unity's built-in layers, then this project's own.
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Terrain", "Entity", "Shootable" };
        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
        public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Sum(l => 1 << l);
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>The nearest hit within maxDistance on the masked layers.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (Collider c in Object.FindObjectsOfType<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                float t = c.Cast(ray);
                if (t >= 0 && t <= maxDistance && t < hitInfo.distance)
                    hitInfo = new RaycastHit { distance = t, point = ray.origin + ray.direction * t, collider = c };
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Object.FindObjectsOfType<Collider>().Where(c => Vector3.Distance(c.ClosestPoint(position), position) <= radius).ToArray();

        internal static bool Overlaps(Collider a, Collider b)
        {
            if (a is SphereCollider s) return Vector3.Distance(b.ClosestPoint(s.worldCenter), s.worldCenter) <= s.radius;
            if (b is SphereCollider) return Overlaps(b, a);
            BoxCollider x = (BoxCollider)a, y = (BoxCollider)b;
            return x.min.x <= y.max.x && y.min.x <= x.max.x && x.min.y <= y.max.y && y.min.y <= x.max.y && x.min.z <= y.max.z && y.min.z <= x.max.z;
        }
    }
}
