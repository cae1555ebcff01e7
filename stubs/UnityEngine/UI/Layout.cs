// Stand-in for the Unity engine's UI (UnityEngine.UI): scroll view, layout, scaler, masks and raycaster.
// Nothing is laid out or drawn; they hold their settings. The raycaster finds the graphics under a point.
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] RectTransform m_Content;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
    }

    public abstract class LayoutGroup : UIBehaviour { }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] float m_Spacing;

        public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] Vector2 m_CellSize = new Vector2(100f, 100f);

        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
    }

    public class ContentSizeFitter : UIBehaviour { }
    public class LayoutElement : UIBehaviour { }

    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        [SerializeField] float m_MatchWidthOrHeight;

        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }
    }

    /// <summary>Finds the active raycast-target graphics under the pointer, topmost (last drawn) first.</summary>
    public class GraphicRaycaster : BaseRaycaster
    {
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var hits = new List<RaycastResult>();
            // Unlike Unity's GraphicRaycaster, this loop checks no CanvasGroup blocksRaycasts, no
            // mask and no event camera: every enabled raycast-target graphic whose rect holds the
            // point is a hit.
            foreach (Graphic g in GetComponentsInChildren<Graphic>())
                if (g.enabled && g.raycastTarget && g.rectTransform != null
                    && RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position, null))
                    hits.Add(new RaycastResult { gameObject = g.gameObject });
            // Draw order is taken to be hierarchy order, so reversing the children's depth-first
            // order puts the last-drawn graphic first; Unity instead sorts its hits by each
            // graphic's canvas depth.
            hits.Reverse();
            resultAppendList.AddRange(hits);
        }
    }

    public class Mask : UIBehaviour
    {
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return true;
            return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }
    }

    public class RectMask2D : UIBehaviour { }

    public static class MaskUtilities
    {
        /// <summary>The nearest canvas above that overrides sorting, else the outermost canvas.</summary>
        public static Transform FindRootSortOverrideCanvas(Transform start)
        {
            Canvas found = null;
            for (Transform t = start; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c == null || !c.isActiveAndEnabled) continue;
                found = c;
                if (c.overrideSorting) break;
            }
            return found == null ? null : found.transform;
        }

        /// <summary>The number of active masks above the transform, up to and including stopAfter.</summary>
        public static int GetStencilDepth(Transform transform, Transform stopAfter)
        {
            int depth = 0;
            if (transform == stopAfter) return depth;
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                Mask m = t.GetComponent<Mask>();
                if (m != null && m.IsActive()) depth++;
                if (t == stopAfter) break;
            }
            return depth;
        }
    }

    /// <summary>No stencil materials are made: the base material is used as it is.</summary>
    public static class StencilMaterial
    {
        public static Material Add(Material baseMat, int stencilID, StencilOp operation, CompareFunction compareFunction,
            ColorWriteMask colorWriteMask, int readMask, int writeMask) { return baseMat; }
        public static void Remove(Material customMat) { }
    }
}
