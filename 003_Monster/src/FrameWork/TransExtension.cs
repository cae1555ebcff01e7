/*
 * Extension methods on Transform for component lookup, sibling and child searches, single-axis
 * edits of position and rotation, recursive layer assignment, reparenting and a search by name.
 * The GameObject and MonoBehaviour extensions forward their path and sibling lookups here. F and
 * GetSibling therefore decide how those lookups behave for all three types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FrameWork
{
    public static class TransExtension
    {
        public static T addCmpt<T>(this Transform trans) where T : Component
        {
            var cmpt = trans.GetComponent<T>();
            if (cmpt == null)
            {
                cmpt = trans.gameObject.AddComponent<T>();
            }

            return cmpt;
        }

        public static GameObject F(this Transform trans, string path)
        {
            // Find resolves a path relative to trans. A missing path yields null instead of
            // throwing.
            var t = trans.Find(path);
            if (t != null)
            {
                return t.gameObject;
            }

            return null;
        }

        public static T F<T>(this Transform trans, string path) where T : Component
        {
            var t = trans.Find(path);
            if (t != null)
            {
                return t.GetComponent<T>();
            }

            return null;
        }


        public static T Get<T>(this Transform trans) where T : Component
        {
            return trans.gameObject.Get<T>();
        }

        public static T GetChild<T>(this Transform trans) where T : Component
        {
            var cmpt = trans.GetComponentInChildren<T>(true);
            return cmpt;
        }

        public static T[] GetChildren<T>(this Transform trans) where T : Component
        {
            // Called without includeInactive, so unlike GameObject.GetChildren this skips inactive
            // objects. Trans itself is searched as well.
            var cmpts = trans.GetComponentsInChildren<T>();
            return cmpts;
        }

        public static T GetParent<T>(this Transform trans) where T : Component
        {
            var cmpt = trans.GetComponentInParent<T>();
            return cmpt;
        }

        public static T GetSibling<T>(this Transform trans, string path) where T : Component
        {
            // A root transform has no siblings, so the result is null.
            if (trans.parent == null) return null;

            // The path is resolved under the parent and trans is not excluded. A path naming trans
            // returns trans's own T, and a path such as "Row/Icon" reaches a grandchild of the
            // parent.
            return trans.parent.F<T>(path);
        }

        public static T GetSibling<T>(this Transform trans) where T : Component
        {
            if (trans.parent == null) return null;

            // Goes through the parent's direct children in hierarchy order and returns the first
            // one, other than trans, that carries T.
            foreach (Transform t in trans.parent)
            {
                if (t != trans && t.GetComponent<T>() != null)
                {
                    return t.GetComponent<T>();
                }
            }

            return null;
        }

        public static List<T> GetSiblings<T>(this Transform trans) where T : Component
        {
            List<T> result = new List<T>();
            // A root transform yields an empty list, never null.
            if (trans.parent == null) return result;
            foreach (Transform t in trans.parent)
            {
                if (t != trans && t.GetComponent<T>() != null)
                {
                    result.Add(t.GetComponent<T>());
                }
            }

            return result;
        }

        public static bool H<T>(this Transform t) where T : Component
        {
            var cmpt = t.Get<T>();
            return cmpt != null;
        }

        public static bool H(this Transform t, string childName)
        {
            var c = t.Find(childName);
            return c != null;
        }

        /// <summary>
        /// 改变localPosition某一个值;
        /// </summary>
        /// <param name="t"></param>
        /// <param name="index">可选值为0，1，2（x，y，z）</param>
        /// <param name="value"></param>
        public static void SetLocalPositionAxis(this Transform t, int index, float value)
        {
            // Vector3 is a struct returned by copy, so the value is read, changed and written
            // back. Index must be 0, 1 or 2, or the Vector3 indexer throws. Example: localPosition
            // (1, 2, 3) with index 1 and value 5 gives (1, 5, 3).
            Vector3 v = t.localPosition;
            v[index] = value;
            t.localPosition = v;
        }


        /// <summary>
        /// 改变localEulerAngles某一个值
        /// </summary>
        /// <param name="t"></param>
        /// <param name="index">可选值为0，1，2（x，y，z）</param>
        /// <param name="value"></param>
        public static void SetLocalEulerAxis(this Transform t, int index, float value)
        {
            // Euler angles read back from a rotation are normalized to 0–360. Untouched axes may
            // come back as equivalent but different numbers, so -90 reads as 270.
            Vector3 v = t.localEulerAngles;
            v[index] = value;
            t.localEulerAngles = v;
        }

        /// <summary>
        ///改变position某一个值
        /// </summary>
        /// <param name="t"></param>
        /// <param name="index">可选值为0，1，2（x，y，z）</param>
        /// <param name="value"></param>
        public static void SetPositionAxis(this Transform t, int index, float value)
        {
            Vector3 v = t.position;
            v[index] = value;
            t.position = v;
        }

        /// <summary>
        /// 改变eulerAngles某一个值
        /// </summary>
        /// <param name="t"></param>
        /// <param name="index">可选值为0，1，2（x，y，z）</param>
        /// <param name="value"></param>
        public static void SetEulerAxis(this Transform t, int index, float value)
        {
            Vector3 v = t.eulerAngles;
            v[index] = value;
            t.eulerAngles = v;
        }

        public static void setLayer(this Transform ts, int layer)
        {
            // Sets trans and then every descendant, depth-first, including inactive ones, since
            // enumerating a Transform lists all its children.
            ts.gameObject.layer = layer;
            foreach (Transform s in ts)
            {
                setLayer(s, layer);
            }
        }

        //useOrig用来解决UI问题
        public static void setParent(this GameObject o, Transform parent, bool useOrig = true)
        {
            Transform t = o.transform;
            Vector3 s = t.localScale;
            Vector3 r = t.localEulerAngles;
            Vector3 p = t.localPosition;
            // SetParent keeps the world pose by rewriting the local values. When useOrig is true
            // the saved locals are restored afterwards, so the object keeps the same offsets
            // relative to its new parent.
            t.SetParent(parent);
            if (useOrig)
            {
                t.localPosition = p;
                t.localEulerAngles = r;
                t.localScale = s;
            }
            else
            {
                t.localPosition = Vector3.zero;
                t.localEulerAngles = Vector3.zero;
                t.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// 根据名字在当前transform下寻找子物体（包含当前物体）
        /// </summary>
        /// <param name="t"></param>
        /// <param name="chindName"></param>
        /// <returns></returns>
        public static Transform FindChildByName(this Transform t, string chindName)
        {
            Transform f = null;
            // Only descendants are compared, not t itself. The search is depth-first, so a match
            // inside an earlier child's subtree wins over a later direct child with the same name.
            // Example: with children A (which has a child B) and B, A's child B is returned.
            foreach (Transform s in t)
            {
                if (s.name.Equals(chindName))
                {
                    return s;
                }

                f = FindChildByName(s, chindName);
                if (f != null)
                {
                    return f;
                }
            }

            return null;
        }
    }
}
