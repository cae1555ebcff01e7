using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Modify the spacing of characters and lines of a Text.
/// </summary>
/// <remarks>
/// You must reset!
/// </remarks>
[RequireComponent(typeof(Text))]
public class Spacing : BaseMeshEffect
{
    /// <summary>
    /// Spacing between x axis.
    /// </summary>
    [SerializeField] private float spacing_x;

    /// <summary>
    /// Spacing between y axis.
    /// </summary>
    [SerializeField] private float spacing_y;

    private List<UIVertex> mVertexList;

    /// <summary>
    /// Treats the vertex stream as 6 vertices per glyph quad and shifts every glyph after the
    /// first.
    /// </summary>
    public override void ModifyMesh(VertexHelper vh)
    {
        if (spacing_x == 0 && spacing_y == 0)
        {
            return;
        }

        if (!IsActive())
        {
            return;
        }

        // result with vertex count.
        int count = vh.currentVertCount;

        if (count == 0)
        {
            return;
        }

        if (mVertexList == null)
        {
            mVertexList = new List<UIVertex>();
        }

        // 넉넉하게 Stream을 생성했다 해도... 쓰레기값이 들어갈까봐 일일히 Clear시키는 듯 하다.
        vh.GetUIVertexStream(mVertexList);

        var lineNumber = 1; // line count.
        // 2줄부터는 zero point가 1열에 위치한 것에서 추가로 한칸 헤딩이 들어감.
        var characterNumberInLine = 2;
        // The first glyph (vertices 0 to 5) sets the starting left edge for line detection, so the
        // stream needs at least 6 vertices.
        var firstCharInLine = mVertexList.GetRange(0, 6);
        var minX_start = firstCharInLine.Min(v => v.position.x);
        int streamListCount = mVertexList.Count;

        // 첫 글자를 제외하고 6정점마다 위치를 이동시킨다. 열넓이가 바뀌었을 시, 행갯수가 바뀌었을 시
        for (int i = 6; i < streamListCount;)
        {
            // new char
            if ((i % 6) == 0)
            {
                // min-x of new char.
                firstCharInLine = mVertexList.GetRange(i, 6);
                // A glyph whose left edge is at or left of the tracked start begins a new line,
                // and its position resets to 1 so it gets no x shift.
                var minX_current = firstCharInLine.Min(v => v.position.x);

                // the start is higher than current
                if (minX_current <= minX_start)
                {
                    minX_start = minX_current;
                    lineNumber++;
                    characterNumberInLine = 1;
                }
            }

            for (int j = 0; j < 6; j++)
            {
                UIVertex uiv = mVertexList[i];
                // With spacing_x 2, the fourth glyph of a line moves 6 right. On line 3 with
                // spacing_y 5, it moves 10 down.
                uiv.position += Vector3.right * (characterNumberInLine - 1) * spacing_x;
                uiv.position += Vector3.down * (lineNumber - 1) * spacing_y;
                mVertexList[i] = uiv;

                i++;
            }

            characterNumberInLine++;
        }

        // Clearing first keeps the shifted stream from being added alongside the old vertices.
        vh.Clear();
        vh.AddUIVertexTriangleStream(mVertexList);
    }
}
