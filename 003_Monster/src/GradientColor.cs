/*
 * Recolors a UI Text mesh with a vertical two-color gradient on each glyph. ModifyMesh pulls out
 * the triangle stream, ModifyVertices tints each glyph's six vertices, and the stream is written
 * back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


[RequireComponent (typeof (Text))]
public class GradientColor : BaseMeshEffect
{
  protected GradientColor ()
  {
  }

  public Color colorTop = Color.white;
  public Color colorBottom = Color.black;

  static void setColor(List<UIVertex> verts, int index, Color32 c) {
    UIVertex vertex = verts[index];
    vertex.color = c;
    verts[index] = vertex;
  }

  void ModifyVertices(List<UIVertex> verts) {
    // ノードを6分割。6角形になるように頂点を格納している順に
    // ↓こんな感じで格納されている。 
    // 0 ,1
    // 5 ,2
    // 4 ,3
    for (int i = 0; i < verts.Count; i+= 6) {
      // In the triangle stream, positions 0, 1 and 5 are a glyph quad's top corners and positions
      // 2, 3 and 4 are its bottom corners.
      setColor(verts, i,     colorTop);
      setColor(verts, i + 1, colorTop);
      setColor(verts, i + 2, colorBottom);
      setColor(verts, i + 3, colorBottom);
      setColor(verts, i + 4, colorBottom);
      setColor(verts, i + 5, colorTop);
    }
  }

  public override void ModifyMesh (VertexHelper vh) {
    if (!IsActive ()) {
      return;
    }
    List<UIVertex> vertexList = new List<UIVertex> (vh.currentVertCount);
    vh.GetUIVertexStream (vertexList);
    ModifyVertices (vertexList);
    // Clearing before re-adding replaces the original indexed mesh with the recolored triangle
    // list.
    vh.Clear ();
    vh.AddUIVertexTriangleStream (vertexList);
  }
}
