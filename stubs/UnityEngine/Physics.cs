// Stand-in for the Unity engine's physics: colliders and rigidbodies hold what is set. There is no
// physics world: a ray hits the enabled colliders of active objects whose boxes (as below) it enters, nearest
// first; triggers fire: each fixed step, a trigger collider and another
// collider, one of them with a rigidbody, send OnTriggerEnter/OnTriggerExit when their boxes (position
// plus center, the collider's extents; no rotation or scale) start or stop overlapping.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual Vector3 Center { get { return Vector3.zero; } }
        internal virtual Vector3 Extents { get { return Vector3.zero; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Center { get { return center; } }
        internal override Vector3 Extents { get { return size * 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 Center { get { return center; } }
        internal override Vector3 Extents { get { return new Vector3(radius, radius, radius); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        internal override Vector3 Center { get { return center; } }
        internal override Vector3 Extents { get { return new Vector3(radius, height * 0.5f, radius); } }
    }

    /// <summary>
    /// A MeshCollider has no mesh in this stub, so its box is a single point at the object's
    /// position, unlike Unity, which tests against the mesh.
    /// </summary>
    public class MeshCollider : Collider { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            var hits = new System.Collections.Generic.List<RaycastHit>();
            foreach (var go in GameObject.AllLive())
                if (go.activeInHierarchy)
                    foreach (var c in go._components)
                        if (c is Collider col && col.enabled && Enters(ray, col.transform.position + col.Center, col.Extents, out float t) && t <= maxDistance)
                            hits.Add(new RaycastHit { collider = col, point = ray.origin + ray.direction * t, distance = t });
            // Hits come back sorted nearest first in this stub, unlike Unity, where the order of
            // RaycastAll results is not guaranteed.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return RaycastAll(new Ray(origin, direction), maxDistance); }

        /// <summary>Where along the ray it enters the box (0 when it starts inside), if it does.</summary>
        static bool Enters(Ray ray, Vector3 center, Vector3 extents, out float t)
        {
            float near = 0f, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float lo = center[i] - extents[i] - ray.origin[i], hi = center[i] + extents[i] - ray.origin[i], d = ray.direction[i];
                if (Math.Abs(d) < 1e-6f) { if (lo > 0 || hi < 0) { t = 0; return false; } continue; }
                float a = lo / d, b = hi / d;
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            // A ray whose origin lies inside a box hits it at distance 0 in this stub, unlike
            // Unity, which does not report colliders that contain the ray's origin.
            t = near;
            return near <= far;
        }

        static readonly System.Collections.Generic.HashSet<(Collider, Collider)> touching = new System.Collections.Generic.HashSet<(Collider, Collider)>();

        internal static void Forget() { touching.Clear(); }

        /// <summary>Sends the trigger messages of the step.</summary>
        internal static void StepTriggers(System.Collections.Generic.List<Collider> colliders)
        {
            var now = new System.Collections.Generic.HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) continue;
                    Vector3 d = a.transform.position + a.Center - b.transform.position - b.Center, e = a.Extents + b.Extents;
                    if (Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && Math.Abs(d.z) <= e.z) now.Add((a, b));
                }
            foreach (var p in now) if (!touching.Contains(p)) Send("OnTriggerEnter", p);
            foreach (var p in touching) if (!now.Contains(p)) Send("OnTriggerExit", p);
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send(string message, (Collider a, Collider b) p)
        {
            if (!p.a._destroyed && !p.b._destroyed) p.a.gameObject.SendMessage(message, p.b);
            if (!p.a._destroyed && !p.b._destroyed) p.b.gameObject.SendMessage(message, p.a);
        }
    }

    public struct LayerMask
    {
        /// <summary>The built-in layers; any other name is a layer of the game's, numbered from 8 in order of asking.</summary>
        static readonly System.Collections.Generic.List<string> layers = new System.Collections.Generic.List<string>
            { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string layerName)
        {
            lock (layers)
            {
                if (string.IsNullOrEmpty(layerName)) return -1;
                int i = layers.IndexOf(layerName);
                // An unknown layer name is added here and gets the next number, from 8 up, unlike
                // Unity, which gives -1 for a name not defined in the project.
                if (i < 0) { layers.Add(layerName); i = layers.Count - 1; }
                return i;
            }
        }
    }
}
