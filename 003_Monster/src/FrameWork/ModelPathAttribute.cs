/*
 * Lets a Model class map names to paths through ModelPathAttribute, and GetAttributePath<T> looks
 * up a name on T through reflection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace FrameWork
{
    /// <summary>
    /// Model配置属性扩展
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ModelPathAttribute : Attribute
    {
        public ModelPathAttribute(params string[] path)
        {
            if (ModelPath == null)
                ModelPath = new Dictionary<string, string>();

            // Arguments are read as name, path pairs: ("a", "x", "b", "y") maps a to x and b to y.
            // If a name is repeated, its last path is kept.
            for (int i = 0; i < path.Length; i += 2)
            {
                ModelPath[path[i]] = path[i + 1];
            }
        }

        public Dictionary<string, string> ModelPath
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// 类自定义扩展扩展
    /// </summary>
    public static class ModelExtentions
    {

        public static string GetAttributePath<T>(string modelName) where T : Model<T>
        {
            Type inf = typeof(T);
            object[] objFieldAttr = inf.GetCustomAttributes(typeof(ModelPathAttribute), true);
            foreach (object item in objFieldAttr)
            {
                ModelPathAttribute tFA = item as ModelPathAttribute;
                if (tFA != null)
                {
                    // String.Empty is returned only when T has no ModelPathAttribute. Once an
                    // attribute is found, the answer always comes from this dictionary lookup.
                    return tFA.ModelPath[modelName];
                }
            }
            return String.Empty;
        }
    }
}
