/*
 * Intersects infinite lines, not segments, using 2D cross products.
 */
using UnityEngine;

namespace FrameWork
{
    public static class Math3D
    {
        /// <summary>
        /// 直线 a1-a2 与直线 b1-b2 的交点；两线平行时没有交点，取 a2（折线拐点两侧的偏移线共用此点）
        /// </summary>
        public static bool LineIntersection(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2, ref Vector2 result)
        {
            float dax = a2.x - a1.x, day = a2.y - a1.y;
            float dbx = b2.x - b1.x, dby = b2.y - b1.y;
            float cross = dax * dby - day * dbx;
            if (Mathf.Abs(cross) < Utils.PRECISION)
            {
                result = a2;
                return false;
            }

            // t is the position along a1→a2 (0 at a1, 1 at a2) and may fall outside 0..1: a1
            // (0,0), a2 (2,0), b1 (1,-1), b2 (1,1) give cross 4, t 0.5 and the point (1,0).
            float t = ((b1.x - a1.x) * dby - (b1.y - a1.y) * dbx) / cross;
            result = new Vector2(a1.x + t * dax, a1.y + t * day);
            return true;
        }
    }
}
