// Stand-in for Vectrosity, a line renderer: a line keeps its points, texture and width; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Continuous, Discrete, Points }

    public enum Joins { Fill, Weld, None }

    public class VectorLine
    {
        public string name;
        public List<Vector2> points2;
        public Texture texture;
        public float lineWidth;
        public Color color = Color.white;
        public LineType lineType;
        public Joins joins;

        public VectorLine(string name, List<Vector2> points, Texture texture, float width, LineType lineType, Joins joins)
        {
            this.name = name; points2 = points; this.texture = texture; lineWidth = width; this.lineType = lineType; this.joins = joins;
        }

        public static VectorLine SetLine(Color color, params Vector2[] points)
        {
            return new VectorLine("Line", new List<Vector2>(points), null, 1f, LineType.Continuous, Joins.None) { color = color };
        }

        public void Draw() { }

        /// <summary>Releases the line and clears the caller's reference.</summary>
        public static void Destroy(ref VectorLine line) { line = null; }
    }
}
