/*
 * Wraps a Vectrosity VectorLine together with settings for a direction texture, a start and end
 * index, a visible segment count and a speed. The overloads follow the constructor forms of
 * VectorLine. Only one of them builds the wrapped line, and DestroyLine tears it down again.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Vectrosity
{
    public class VectorLineEx
    {
        /// <summary>
        /// Set only by the constructor that takes Vector2 points, a texture, a line type and joins.
        /// After any other overload it stays null.
        /// </summary>
        public VectorLine line;
        public Texture lineDirTexture;
        public float startIndex;
        public float endIndex;
        public int visibleLineSegments=20;
        public float speed = 60;
        public VectorLineEx(string name, List<Vector3> points, float width)
        {

        }

        public VectorLineEx(string name, List<Vector2> points, float width)
        {

        }

        public VectorLineEx(string name, List<Vector3> points, Texture texture, float width)
        {

        }

        public VectorLineEx(string name, List<Vector3> points, float width, LineType lineType)
        {

        }

        public VectorLineEx(string name, List<Vector2> points, Texture texture, float width)
        {

        }
        public VectorLineEx(string name, List<Vector2> points, float width, LineType lineType)
        {

        }
        public VectorLineEx(string name, List<Vector3> points, Texture texture, float width, LineType lineType)
        {

        }
        public VectorLineEx(string name, List<Vector3> points, float width, LineType lineType, Joins joins)
        {

        }

        public VectorLineEx(string name, List<Vector2> points, Texture texture, float width, LineType lineType)
        {

        }

        public VectorLineEx(string name, List<Vector2> points, float width, LineType lineType, Joins joins)
        {

        }

        public VectorLineEx(string name, List<Vector3> points, Texture texture, float width, LineType lineType, Joins joins)
        {

        }

        public VectorLineEx(string name, List<Vector2> points, Texture texture, float width, LineType lineType, Joins joins)
        {
            line = new VectorLine("Curve", points, texture, width, lineType, joins);
        }


        /// <summary>
        /// Passes the field itself by reference to Vectrosity's Destroy, so that call can change
        /// what line holds.
        /// </summary>
        public void DestroyLine()
        {
            VectorLine.Destroy(ref line);
        }
    }
}
