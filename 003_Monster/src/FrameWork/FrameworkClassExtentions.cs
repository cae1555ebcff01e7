/*
 * Lets a View subclass declare its UI path with ClassViewPathAttribute, and GetAttributePath<T>
 * reads that path back through reflection.
 */
using UnityEngine;
using System;
using System.Reflection;
using FrameWork;

namespace FrameWork
{
    /// <summary>
    /// 类自定义属性扩展
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ClassViewPathAttribute : Attribute
    {
        public ClassViewPathAttribute(string path)
        {
            this.UIPath = path;
        }

        public string UIPath
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// 类自定义扩展扩展
    /// </summary>
    public static class ClassExtentions
    {

        public static string GetAttributePath<T>() where T : View
        {
            Type inf = typeof(T);
            // Passing true also searches base classes, so a subclass without its own attribute
            // gets its base class's path. With no attribute anywhere, the method returns
            // String.Empty.
            object[] objFieldAttr = inf.GetCustomAttributes(typeof(ClassViewPathAttribute), true);
            foreach (object item in objFieldAttr)
            {
                ClassViewPathAttribute tFA = item as ClassViewPathAttribute;
                if (tFA != null)
                    return tFA.UIPath;
            }
            return String.Empty;
        }
    }
}
