// Stand-in for the engine (UnityEngine): cameras with a real projection, box colliders and ray casts
// against them; no drawing.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 dir;
        public Vector3 origin;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
        public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
        public Vector3 GetPoint(float distance) { return origin + dir * distance; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The ray in this collider's local space: the hit distance stays the world one.</summary>
        internal abstract bool IntersectLocal(Vector3 origin, Vector3 direction, out float t);

        internal abstract Bounds LocalBounds { get; }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!enabled || !gameObject.activeInHierarchy) return false;
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            if (!IntersectLocal(o, d, out float t) || t > maxDistance) return false;
            hitInfo = new RaycastHit { collider = this, distance = t, point = ray.GetPoint(t) };
            return true;
        }

        /// <summary>The world-aligned box around the collider.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds lb = LocalBounds;
                Bounds b = new Bounds(transform.TransformPoint(lb.min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? lb.min.x : lb.max.x, (i & 2) == 0 ? lb.min.y : lb.max.y, (i & 4) == 0 ? lb.min.z : lb.max.z)));
                return b;
            }
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Bounds LocalBounds { get { return new Bounds(center, size); } }

        internal override bool IntersectLocal(Vector3 origin, Vector3 direction, out float t)
        {
            bool hit = LocalBounds.IntersectRay(new Ray(origin, direction), out t);
            t /= direction.magnitude;
            return hit;
        }
    }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override Bounds LocalBounds { get { return new Bounds(center, Vector3.one * radius * 2f); } }

        /// <summary>
        /// The ray is tested in local space, so a non-uniform scale makes this sphere an ellipsoid,
        /// unlike Unity, which scales the radius by the largest axis of the scale and keeps a
        /// sphere.
        /// </summary>
        internal override bool IntersectLocal(Vector3 origin, Vector3 direction, out float t)
        {
            float len = direction.magnitude;
            Vector3 d = direction / len, oc = origin - center;
            float b = Vector3.Dot(oc, d), c = oc.sqrMagnitude - radius * radius, disc = b * b - c;
            t = 0f;
            if (disc < 0f) return false;
            float s = -b - Mathf.Sqrt(disc);
            if (s < 0f) s = -b + Mathf.Sqrt(disc);
            if (s < 0f) return false;
            t = s / len;
            return true;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Raycast(ray, out RaycastHit h, maxDistance)) continue;
                if (!found || h.distance < hitInfo.distance) hitInfo = h;
                found = true;
            }
            return found;
        }
    }

    /// <summary>
    /// Looks along its forward axis. Screen points are pixels from the bottom left, with z the
    /// distance along that axis; orthographic or perspective.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = Color.black;

        /// <summary>
        /// The setter ignores its value, so aspect always follows Screen.width over Screen.height,
        /// unlike Unity, where setting it fixes the camera's aspect until it is reset.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } set { } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public static Camera[] allCameras { get { return System.Array.FindAll(Object.FindObjectsOfType<Camera>(), c => c.enabled); } }

        float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(l.z), w = h * aspect;
            return new Vector3((l.x / w + 1f) * 0.5f * Screen.width, (l.y / h + 1f) * 0.5f * Screen.height, l.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float h = HalfHeight(s.z), w = h * aspect;
            Vector3 l = new Vector3((s.x / Screen.width * 2f - 1f) * w, (s.y / Screen.height * 2f - 1f) * h, s.z);
            return transform.position + transform.rotation * l;
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z)); }

        /// <summary>From the near plane through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 a = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
            Vector3 b = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane + 1f));
            return new Ray(a, b - a);
        }
    }
}
