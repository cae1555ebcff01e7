/*
 * An unknown name throws NullReferenceException, since GetProperty then returns null.
 */
namespace Monster
{
    public static class TypeUtils
    {
        /// <summary>
        /// 按名字反射读取公共实例属性（各类任务表行共用同名列时使用）
        /// </summary>
        public static object GetPropertyValue(object obj, string propertyName)
        {
            return obj.GetType().GetProperty(propertyName).GetValue(obj, null);
        }
    }
}
