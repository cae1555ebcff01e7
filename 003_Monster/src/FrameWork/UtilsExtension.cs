/*
 * Forwards to Utils and Convert as extension calls; ToInt32 gives 0 for null, rounds a double half
 * to even (2.5 becomes 2) and throws on non-numeric text.
 */
using System;
using UnityEngine.UI;

namespace FrameWork
{
    //以扩展方法形式调用 Utils 及常用转换
    public static class UtilsExtension
    {
        public static long getDayLastSecond(this long secTime)
        {
            return Utils.getDayLastSecond(secTime);
        }

        public static void graySprite(this Image img)
        {
            Utils.graySprite(img);
        }

        public static int ToInt32(this object obj)
        {
            return Convert.ToInt32(obj);
        }
    }
}
