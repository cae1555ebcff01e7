// Stand-in for the Unity engine's physics: colliders and rigidbodies hold what is set. There is no
// physics world, so a ray hits nothing and no trigger fires.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float height = 2f;
    }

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
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return new RaycastHit[0]; }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return new RaycastHit[0]; }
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
                if (i < 0) { layers.Add(layerName); i = layers.Count - 1; }
                return i;
            }
        }
    }
}
