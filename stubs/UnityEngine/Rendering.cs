// Stand-in for the Unity engine's rendering parts: Camera, renderers, particle systems and the
// stencil enums. Nothing is drawn; they hold what is set. The camera maps points with a plain
// orthographic projection over the screen.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;

        /// <summary>The first enabled camera in the scene tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>()) if (c.enabled && c.tag == "MainCamera") return c;
                return null;
            }
        }

        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / UnitsPerPixel + Screen.width / 2f, local.y / UnitsPerPixel + Screen.height / 2f, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var local = new Vector3((position.x - Screen.width / 2f) * UnitsPerPixel, (position.y - Screen.height / 2f) * UnitsPerPixel, position.z);
            return transform.position + transform.rotation * local;
        }
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward); }
        public void Render() { }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] int m_SortingOrder;
        [SerializeField] string m_SortingLayerName = "Default";
        [SerializeField] Material[] m_Materials = { new Material() };

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
        /// <summary>
        /// Reading material gives the shared first material here, unlike Unity, where reading it
        /// makes a copy owned by this renderer.
        /// </summary>
        public Material material { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { m_Materials = new[] { value }; } }
        /// <summary>Reading gives the renderer's own copy of the array, as in the engine.</summary>
        public Material[] materials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); } }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { }
    public class SpriteMask : Renderer { }
    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    public class ParticleSystem : Component
    {
        [SerializeField] MainModule.Values values = new MainModule.Values();
        public bool isPlaying { get; private set; }
        public MainModule main { get { return new MainModule(values); } }
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }

        /// <summary>A view on the system's settings: setting through a copy changes the system.</summary>
        public struct MainModule
        {
            [Serializable]
            internal class Values
            {
                public float duration = 5f;
                public MinMaxCurve startDelay, startLifetime = 5f;
                public MinMaxGradient startColor = Color.white;
            }
            readonly Values v;
            internal MainModule(Values v) { this.v = v; }
            public float duration { get { return v.duration; } set { v.duration = value; } }
            public MinMaxCurve startDelay { get { return v.startDelay; } set { v.startDelay = value; } }
            public MinMaxCurve startLifetime { get { return v.startLifetime; } set { v.startLifetime = value; } }
            public MinMaxGradient startColor { get { return v.startColor; } set { v.startColor = value; } }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum StencilOp { Keep, Zero, Replace }
    public enum CompareFunction { Disabled, Never, Less, Equal, LessEqual, Greater, NotEqual, GreaterEqual, Always }
    public enum ColorWriteMask { Alpha = 1, Blue = 2, Green = 4, Red = 8, All = 15 }
}
