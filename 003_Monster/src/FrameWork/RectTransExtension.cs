/*
 * Extension setters that replace one component of a RectTransform's sizeDelta or a Transform's
 * localPosition and copy the rest from the current value; sizeDelta matches the shown size only
 * when the anchors meet.
 */
using UnityEngine;

namespace FrameWork
{
    public static class RectTransExtension
    {
        public static void SetWidth(this RectTransform trans, float width)
        {
            trans.sizeDelta = new Vector2(width, trans.sizeDelta.y);
        }

        public static void SetHeight(this RectTransform trans, float height)
        {
            trans.sizeDelta = new Vector2(trans.sizeDelta.x, height);
        }

        public static void SetLocalPositionY(this Transform trans, float y)
        {
            Vector3 pos = trans.localPosition;
            trans.localPosition = new Vector3(pos.x, y, pos.z);
        }
    }
}
