// Stand-in for the Unity engine's UI mesh effects (UnityEngine.UI): UIVertex, VertexHelper (a real list of
// vertices and triangle indices) and BaseMeshEffect, the base of the project's text effects; Shadow and
// Outline only hold their settings.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();

        public int currentVertCount { get { return verts.Count; } }

        public void Clear() { verts.Clear(); indices.Clear(); }

        /// <summary>Fills the list with one vertex per triangle corner.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices) stream.Add(verts[i]);
        }

        /// <summary>Adds the vertices, each three in a row making a triangle.</summary>
        public void AddUIVertexTriangleStream(List<UIVertex> stream)
        {
            int start = verts.Count;
            verts.AddRange(stream);
            for (int i = 0; i < stream.Count; i++) indices.Add(start + i);
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }

        public override void ModifyMesh(VertexHelper vh) { }
    }

    public class Outline : Shadow { }
}
