/*
 * Guide mask that inverts raycasting: points inside its rect count as misses, so clicks reach the
 * controls beneath, while points outside are caught.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(RectTransform))]
    public class GuideMask : Mask
    {
        //新手指引遮罩，为了射线选中
        /// <summary>
        /// See ICanvasRaycastFilter.IsRaycastLocationValid
        /// </summary>
        public override bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled)
                return true;
            // When disabled, every point counts as a hit.
            return !RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }
    }
}
