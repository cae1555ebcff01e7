// Stand-in for DOTween (DG.Tweening): a small working replacement. The tweens and sequences the
// game starts animate their targets on the player loop, stepped by one hidden MonoBehaviour, with
// DOTween's default ease (OutQuad for tweens, linear time for sequences), delays and callbacks.
// A tween whose target is destroyed is dropped, as DOTween's safe mode does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// There is no Kill, Pause, looping or SetEase here: a tween runs once to its end unless its
    /// target is destroyed, while DOTween can stop, repeat or re-ease it.
    /// </summary>
    public abstract class Tween
    {
        internal float delay, duration, elapsed;
        internal TweenCallback onComplete;

        /// <summary>Sets the tween at a time of its own timeline; false once its target is gone.</summary>
        internal abstract bool Goto(float position);

        /// <summary>One frame of a tween that plays by itself; false once it is over.</summary>
        internal bool Step(float deltaTime)
        {
            elapsed += deltaTime;
            if (elapsed < delay) return true;
            float position = Math.Min(elapsed - delay, duration);
            if (!Goto(position)) return false;
            if (position < duration) return true;
            Call(onComplete);
            return false;
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    public sealed class Tweener : Tween
    {
        readonly Object target;
        readonly Func<Action<float>> startup;
        Action<float> apply;

        /// <summary>startup reads the start value when the tween first plays and gives the setter for an eased 0..1.</summary>
        internal Tweener(Object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            DOTweenComponent.Add(this);
        }

        internal override bool Goto(float position)
        {
            if (!target) return false;
            if (apply == null) apply = startup();
            float t = duration > 0f ? position / duration : 1f;
            // The ease is always OutQuad here: at half the duration, t 0.5 gives 0.75 of the way.
            apply(t * (2f - t));
            return true;
        }
    }

    public sealed class Sequence : Tween
    {
        class Item { public float at; public Tween tween; public TweenCallback callback; public bool done; }

        List<Item> items = new List<Item>();
        internal float lastInsert;
        bool sorted;

        internal Sequence() { DOTweenComponent.Add(this); }

        internal Sequence Insert(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                DOTweenComponent.Remove(tween);
                at += tween.delay;
                tween.delay = 0f;
                lastInsert = at;
                duration = Math.Max(duration, at + tween.duration);
            }
            items.Add(new Item { at = at, tween = tween, callback = callback });
            return this;
        }

        internal override bool Goto(float position)
        {
            if (!sorted) { sorted = true; items = items.OrderBy(i => i.at).ToList(); }
            foreach (var item in items)
            {
                if (item.done || item.at > position) continue;
                if (item.tween == null) { item.done = true; Call(item.callback); continue; }
                float local = Math.Min(position - item.at, item.tween.duration);
                item.tween.Goto(local);
                if (local >= item.tween.duration) { item.done = true; Call(item.tween.onComplete); }
            }
            return true;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }
    }

    /// <summary>The hidden player of every live tween, on a GameObject made on first use.</summary>
    sealed class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (!instance)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
        }

        internal static void Remove(Tween tween) { tweens.Remove(tween); }

        void Update()
        {
            foreach (var t in tweens.ToArray())
                if (!t.Step(Time.deltaTime)) tweens.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.position;
                return k => target.position = Vector3.Lerp(from, endValue, k);
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return k =>
                {
                    Vector3 v = Vector3.Lerp(from, endValue, k);
                    target.localPosition = snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
                };
            });
        }

        /// <summary>Turns each angle the short way round, as RotateMode.Fast does.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.eulerAngles;
                Vector3 change = new Vector3(Shortest(endValue.x - from.x), Shortest(endValue.y - from.y), Shortest(endValue.z - from.z));
                return k => target.rotation = Quaternion.Euler(from + change * k);
            });
        }

        static float Shortest(float angle)
        {
            angle %= 360f;
            return angle > 180f ? angle - 360f : angle < -180f ? angle + 360f : angle;
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return k => target.localScale = Vector3.Lerp(from, Vector3.one * endValue, k);
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.color.a;
                return k => { Color c = target.color; c.a = Mathf.Lerp(from, endValue, k); target.color = c; };
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t) { return s.Insert(s.duration, t, null); }
        public static Sequence Join(this Sequence s, Tween t) { return s.Insert(s.lastInsert, t, null); }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { return s.Insert(s.duration, null, callback); }
        public static Sequence PrependCallback(this Sequence s, TweenCallback callback) { return s.Insert(0f, null, callback); }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.duration += interval; return s; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
