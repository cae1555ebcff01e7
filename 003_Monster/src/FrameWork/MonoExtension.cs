/*
 * Mirrors the GameObject extensions for MonoBehaviour, mostly by forwarding to the component's
 * gameObject or transform, and adds Animator helpers. The play methods schedule a callback through
 * Timer.create. The delay comes from getAnimatorLen, which reads clip lengths from the Animator's
 * runtime controller. The overloads that take a name also restart that state on layer 0 before
 * they schedule the callback.
 */
using System;
using UnityEngine;

namespace FrameWork
{
    public static class MonoExtension
    {
        public static void callDelay(this MonoBehaviour behaviour, Action complete, float delay)
        {
            Timer.create(complete, delay);
        }

        /// <summary>
        /// Returns an existing T when one is present, so calling this again does not add a
        /// duplicate component.
        /// </summary>
        public static T addCmpt<T>(this MonoBehaviour mono) where T : Component
        {
            var cmpt = mono.gameObject.GetComponent<T>();
            if (cmpt == null)
            {
                cmpt = mono.gameObject.AddComponent<T>();
            }

            return cmpt;
        }

        public static GameObject F(this MonoBehaviour mono, string path)
        {
            return mono.gameObject.F(path);
        }

        public static T F<T>(this MonoBehaviour mono, string path) where T : Component
        {
            return mono.gameObject.F<T>(path);
        }


        public static T Get<T>(this MonoBehaviour mono) where T : Component
        {
            return mono.gameObject.Get<T>();
        }

        public static T GetChild<T>(this MonoBehaviour mono) where T : Component
        {
            var cmpt = mono.gameObject.GetComponentInChildren<T>(true);
            return cmpt;
        }

        public static T[] GetChildren<T>(this MonoBehaviour mono) where T : Component
        {
            var cmpts = mono.gameObject.GetComponentsInChildren<T>(true);
            return cmpts;
        }

        public static T GetParent<T>(this MonoBehaviour mono) where T : Component
        {
            var cmpt = mono.gameObject.GetComponentInParent<T>();
            return cmpt;
        }

        public static T GetSibling<T>(this MonoBehaviour mono) where T : Component
        {
            var cmpt = mono.transform.GetSibling<T>();
            return cmpt;
        }

        public static T GetSibling<T>(this MonoBehaviour mono, string path) where T : Component
        {
            var cmpt = mono.transform.GetSibling<T>(path);
            return cmpt;
        }

        public static System.Collections.Generic.List<T> GetSiblings<T>(this MonoBehaviour mono) where T : Component
        {
            var cmpts = mono.transform.GetSiblings<T>();

            return cmpts;
        }

        public static bool H<T>(this MonoBehaviour mo) where T : Component
        {
            var go = mo.gameObject;
            return go.H<T>();
        }

        public static bool H(this MonoBehaviour mono, string childName)
        {
            var t = mono.transform.Find(childName);
            return t != null;
        }

        #region animator相关操作

        /// <summary>
        ///动画播放完成回调，通过计时器实现,默认使用scaledTime
        /// </summary>
        /// <param name="callBack"></param>
        public static void play(this Animator anim, System.Action callBack = null)
        {
            // This overload starts no state. It only waits the length of the controller's first
            // clip before invoking callBack, and it does nothing when callBack is null.
            if (callBack != null)
            {
                Timer.create(() => { callBack.Invoke(); callBack = null; }, anim.getAnimatorLen());
            }
        }

        public static void playUnscale(this Animator anim, System.Action callBack = null)
        {
            if (callBack != null)
            {
                // The wait uses unScale: true, unlike play, which the summary above says uses
                // scaledTime.
                Timer.create(() => { callBack.Invoke(); callBack = null; }, anim.getAnimatorLen(), unScale: true);
            }
        }

        /// <summary>
        ///动画播放完成回调，通过计时器实现
        /// </summary>
        /// <param name="animName">动画名称</param>
        /// <param name="callBack"></param>
        public static void play(this Animator anim, string animName, System.Action callBack)
        {
            // Plays the state named animName on layer 0 from normalized time 0, so a state that is
            // already playing restarts from its beginning.
            anim.Play(animName, 0, 0f);
            if (callBack != null)
            {
                // The delay is the length of the clip whose name equals animName. If the state
                // name and the clip name differ, the lookup finds nothing and the delay is 0.
                Timer.create(() => { callBack.Invoke(); callBack = null; }, anim.getAnimatorLen(animName), true);
            }
        }

        public static void playUnscale(this Animator anim, string animName, System.Action callBack)
        {
            anim.Play(animName, 0, 0f);
            if (callBack != null)
            {
                Timer.create(() => { callBack.Invoke(); callBack = null; }, anim.getAnimatorLen(animName), unScale: true);
            }
        }

        public static float getAnimatorLen(this Animator anim, string animName = null)
        {
            return getAnimLen(anim, animName);
        }

        /// <summary>
        /// 获取animator长度
        /// </summary>
        private static float getAnimLen(Animator anim, string animName = null)
        {
            // Stays 0 when the controller has no clips or when no clip matches animName.
            float len = 0;
            // A null runtimeAnimatorController makes the next line throw a NullReferenceException,
            // so the Animator needs a controller assigned.
            var acr = anim.runtimeAnimatorController;
            if (acr.animationClips != null && acr.animationClips.Length > 0)
            {
                if (animName == null)
                {
                    // Example: with clips [Idle 1.0 s, Attack 0.5 s] and animName null, this
                    // returns 1.0. That is the first clip in the array, whatever state is playing.
                    return acr.animationClips[0].length;
                }

                for (int i = 0; i < acr.animationClips.Length; i++)
                {
                    AnimationClip ac = acr.animationClips[i];
                    // The match is exact and case-sensitive. With duplicate names, the first clip
                    // in array order wins because of the break. With the example clips, "Attack"
                    // gives 0.5 and "Run" gives 0.
                    if (ac.name == animName)
                    {
                        len = ac.length;
                        break;
                    }
                }
            }

            return len;
        }

        #endregion
    }
}
