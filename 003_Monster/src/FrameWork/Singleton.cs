/*
 * On the first read of Self, builds the single instance of T through reflection, so T may hide its
 * parameterless constructor, and then calls reset.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace FrameWork
{
    //单例 只允许存在一个的对象
    public abstract class Singleton<T> : Entity where T : Singleton<T>
    {
        protected static T _instance;

        protected Singleton()
        {
        }

        public static T Self
        {
            get
            {
                if (_instance == null)
                {
                    ConstructorInfo[] infos = typeof (T).GetConstructors(BindingFlags.NonPublic |
                                                                         BindingFlags.Public |
                                                                         BindingFlags.Instance);

                    // Any parameterless instance constructor qualifies, whatever its visibility.
                    // Without one, the type name is logged and an exception is thrown.
                    ConstructorInfo info = Array.Find(infos, (c) => c.GetParameters().Length == 0);
                    if (info == null)
                    {
                        Debug.LogError(typeof (T).FullName);
                        throw new Exception("继承单例的类必须具有protected 或private 的构造函数");
                    }
                    _instance = info.Invoke(null) as T;
                    // reset runs a second time here, having already run once from the Entity
                    // constructor.
                    _instance.reset();
                }

                return _instance;
            }
        }
    }
}
