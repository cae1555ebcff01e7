/*
 * Extension methods on GameObject that get or add components and look up children, parents and
 * siblings by type or by path. The path and sibling lookups forward to the Transform versions in
 * TransExtension. The component queries call Unity's GetComponent family directly.
 */
using System;
using UnityEngine;

namespace FrameWork
{
    public static class GoExtension
    {
        public static void callDelay(this GameObject go, Action complete, float delay)
        {
            Timer.create(complete, delay);
        }

        /// <summary>
        /// Get-or-add: an existing T is returned as it is, so repeated calls never attach a second
        /// T.
        /// </summary>
        public static T addCmpt<T>(this GameObject go) where T : Component
        {
            var cmpt = go.GetComponent<T>();
            if (cmpt == null)
            {
                cmpt = go.AddComponent<T>();
            }

            return cmpt;
        }

        public static GameObject F(this GameObject go, string path)
        {
            return go.transform.F(path);
        }

        public static T F<T>(this GameObject go, string path) where T : Component
        {
            return go.transform.F<T>(path);
        }


        public static T Get<T>(this GameObject go) where T : Component
        {
            var cmpt = go.GetComponent<T>();
            return cmpt;
        }

        public static T GetChild<T>(this GameObject go) where T : Component
        {
            // Passing true includes inactive children, and Unity checks the object itself first,
            // so a T on go is returned before any child's.
            var cmpt = go.GetComponentInChildren<T>(true);
            return cmpt;
        }

        public static T[] GetChildren<T>(this GameObject go) where T : Component
        {
            var cmpts = go.GetComponentsInChildren<T>(true);
            return cmpts;
        }

        public static T GetParent<T>(this GameObject go) where T : Component
        {
            // The search starts on go itself and then walks up through its ancestors.
            var cmpt = go.gameObject.GetComponentInParent<T>();
            return cmpt;
        }

        public static T GetSibling<T>(this GameObject go) where T : Component
        {
            var cmpt = go.transform.GetSibling<T>();
            return cmpt;
        }

        public static T GetSibling<T>(this GameObject go, string path) where T : Component
        {
            var cmpt = go.transform.GetSibling<T>(path);
            return cmpt;
        }

        public static System.Collections.Generic.List<T> GetSiblings<T>(this GameObject go) where T : Component
        {
            var cmpts = go.transform.GetSiblings<T>();

            return cmpts;
        }

        public static bool H<T>(this GameObject go) where T : Component
        {
            var cmpt = go.GetComponent<T>();
            return cmpt != null;
        }

        public static bool H(this GameObject go, string childName)
        {
            // Find takes a slash-separated path relative to go, such as "Panel/Button". It does
            // not search for a bare name at any depth.
            var t = go.transform.Find(childName);
            return t != null;
        }
    }
}
