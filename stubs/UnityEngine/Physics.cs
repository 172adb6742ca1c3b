// Stand-in for the engine's physics and camera: axis-aligned box colliders, raycasts, rigidbody
// motion, trigger overlaps, and a perspective camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual bool Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override bool Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.position + transform.rotation * center;
            min = c - size / 2f; max = c + size / 2f;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 velocity = Vector3.zero;
        /// <summary>One fixed step of the force along the body's own axes.</summary>
        public void AddRelativeForce(Vector3 force) { velocity += transform.rotation * force * (Time.fixedDeltaTime / mass); }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider == null ? null : collider.transform;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static void Reset() { touching.Clear(); }

        static Collider[] Active() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();

        /// <summary>
        /// With no mask, -1 lets the ray hit every layer, including Ignore Raycast. Unity's default
        /// mask leaves that layer out.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, -1);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) => Raycast(ray, out hitInfo, distance, -1);

        /// <summary>The nearest collider on the mask's layers that the ray enters within distance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = distance;
            bool found = false;
            foreach (Collider c in Active())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Bounds(out Vector3 min, out Vector3 max)) continue;
                if (Enter(ray, min, max, out float t) && t <= best)
                {
                    best = t; found = true;
                    hitInfo = new RaycastHit { point = ray.GetPoint(t), distance = t, collider = c };
                }
            }
            return found;
        }

        static bool Enter(Ray r, Vector3 min, Vector3 max, out float t)
        {
            float near = 0f, far = float.PositiveInfinity;
            float[] o = { r.origin.x, r.origin.y, r.origin.z }, d = { r.direction.x, r.direction.y, r.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                if (o[i] < lo[i] || o[i] > hi[i]) inside = false;
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) { t = 0; return false; } continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2));
            }
            t = near;
            return !inside && near <= far;
        }

        /// <summary>Moves the rigidbodies, then sends OnTriggerEnter to both colliders of each pair
        /// that starts to overlap where one is a trigger.</summary>
        internal static void Step()
        {
            // Rigidbodies here move only by their velocity, with no gravity and no drag. Unity
            // applies gravity by default.
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
                rb.transform.position += rb.velocity * Time.deltaTime;
            Collider[] all = Active();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Trigger pairs here need no rigidbody, and only OnTriggerEnter is sent. Unity
                    // needs a rigidbody on one side and also sends stay and exit events.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    if (!a.Bounds(out Vector3 amin, out Vector3 amax) || !b.Bounds(out Vector3 bmin, out Vector3 bmax)) continue;
                    if (amin.x > bmax.x || bmin.x > amax.x || amin.y > bmax.y || bmin.y > amax.y || amin.z > bmax.z || bmin.z > amax.z) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    foreach (Component c in a.gameObject.components.ToArray()) if (c is MonoBehaviour && !c.destroyed) Engine.Send(c, "OnTriggerEnter", b);
                    foreach (Component c in b.gameObject.components.ToArray()) if (c is MonoBehaviour && !c.destroyed) Engine.Send(c, "OnTriggerEnter", a);
                }
            touching = now;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public static Camera main => Engine.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        float Tan => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
        float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 local = new Vector3((p.x / Screen.width * 2f - 1f) * Tan * Aspect, (p.y / Screen.height * 2f - 1f) * Tan, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 v)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (v - transform.position);
            // A point behind the camera gives fixed -1, -1 screen coordinates here. Unity projects
            // it to mirrored coordinates instead.
            if (l.z <= 0) return new Vector3(-1, -1, l.z);
            return new Vector3((l.x / (l.z * Tan * Aspect) + 1f) / 2f * Screen.width, (l.y / (l.z * Tan) + 1f) / 2f * Screen.height, l.z);
        }
    }
}
