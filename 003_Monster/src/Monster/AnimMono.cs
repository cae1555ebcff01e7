/*
 * Lays out a set of UI items in a grid repeatX columns wide, then plays a staggered rise and
 * fade-in on them. Play starts from OnEnable when autoPlay is set, or directly after setItems
 * replaces the items. Each item is first placed at its grid slot. The first animNum items then get
 * a TweenPosition starting 100 units below that slot and a TweenAlpha from 0 to 1, each delayed by
 * i * interval. Each tween component removes itself when it ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using FrameWork;
using Origami;

namespace Monster
{
    class AnimMono : MonoBehaviour
    {
        /// <summary>
        /// 目标对象子对象数组
        /// </summary>
        [Tooltip("目标对象子对象数组")]
        public GameObject[] items;
        /// <summary>
        /// 目标对象初始位置
        /// </summary>
        [Tooltip("目标对象起始X坐标")]
        public float initX;
        [Tooltip("目标对象起始Y坐标")]
        public float initY;
        /// <summary>
        /// 目标结束位置的Y值
        /// </summary>
        [Tooltip("目标结束位置")]
        public float targetY;
        /// <summary>
        /// 子对象之间Y轴的间隔
        /// </summary>
        [Tooltip("Y轴之间的间隔")]
        public float deltaY;
        /// <summary>
        /// X轴坐标重复次数，用于仿宽驱动表格的X坐标重复问题
        /// </summary>
        [Tooltip("X轴坐标重复次数，默认一个")]
        public int repeatX = 1;
        /// <summary>
        /// 子对象之间X轴的间隔
        /// </summary>
        [Tooltip("X轴之间的间隔")]
        public float deltaX;
        /// <summary>
        /// 动画时长
        /// </summary>
        [Tooltip("动画所用时间")]
        public float duration = 0.2f;
        /// <summary>
        /// 相邻物体间动画间隔
        /// </summary>
        [Tooltip("相邻物体间动画间隔")]
        public float interval = 0.1f;
        /// <summary>
        /// 需要嵌入的动画个数
        /// </summary>
        [Tooltip("需要嵌入的动画个数")]
        public int animNum = 1000;
        /// <summary>
        /// 是否直接播放动画
        /// </summary>
        [Tooltip("是否自动播放")]
        public bool autoPlay;
        /// <summary>
        /// Init Y是否为相对Y值
        /// </summary>
        [Tooltip("initY 对象不是初始坐标，而是相对目标偏移")]
        public bool initIsOffset = true;
        /// <summary>
        /// 每个物体动画效果,默认下落效果
        /// </summary>
        public AnimationCurve posCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));

        /// <summary>
        /// alpha 蒙片曲线
        /// </summary>
        public AnimationCurve alphaCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));


        /// <summary>
        /// Called through animCallback when the alpha tween of an animated item ends.
        /// </summary>
        [HideInInspector]
        public Action finishCallback;

        private AnimationEvent animEvent;

        /// <summary>
        /// Runs on every enable, so re-enabling the object replays the animation.
        /// </summary>
        private void OnEnable()
        {
            if (autoPlay)
            {
                playAnim();
            }
        }

        public void playAnim()
        {
            // A null or empty array does nothing, and finishCallback never fires.
            if (items == null || items.Length <= 0)
            {
                return;
            }
            for (int i = 0; i < items.Length; i++)
            {
                GameObject item = items[i];
                // A null entry is skipped but still uses its index, so the following items keep
                // their grid slots and delays.
                if (item == null)
                {
                    continue;
                }
                RectTransform rc = item.Get<RectTransform>();
                // The column is i % repeatX. For example, with repeatX = 3, deltaX = 100 and initX
                // = 0, item 4 is in column 1 at x = 100.
                float curX = initX + i % repeatX * deltaX;
                float delayT = i * interval;
                // i / repeatX is integer division, so item 4 with repeatX = 3 is in row 1 and sits
                // at this.targetY + deltaY.
                float rowN = Mathf.Floor(i / repeatX);
                float targetY = this.targetY + rowN * deltaY;
                float itemInitY = this.initY;
                if (initIsOffset)
                {
                    itemInitY = targetY + (i + 1 - rowN * repeatX) * this.initY;
                }
                // The slot is set first, so the localPosition read by PlayPos below is the grid
                // position the item rises into.
                rc.anchoredPosition = new Vector2(curX, targetY);
                // Items at index animNum or above are only placed and get no tweens or callback.
                if (i < animNum)
                {
                    PlayPos(item,
                        item.transform.localPosition - new Vector3(0, 100, 0),
                        item.transform.localPosition, duration, posCurve, null, i * interval);
                    // animCallback is attached to every animated item's alpha tween, not only to
                    // the last one.
                    PlayAlpha(item, 0, 1, this.duration, alphaCurve, animCallback, i * interval);
                }
                else
                {
                    rc.anchoredPosition = new Vector2(curX, targetY);
                }
            }
        }

        /// <summary>
        /// Reuses the TweenPosition on the object or adds one, then configures it, registers an end
        /// handler and restarts it. The handler destroys the component, so the next call adds a
        /// fresh one.
        /// </summary>
        public static void PlayPos(GameObject g, Vector3 from, Vector3 to, float durtion, AnimationCurve curve, Action onFn = null, float delay = 0.0f)
        {
            var tween = g.GetComponent<TweenPosition>();
            if (tween == null)
            {
                tween = g.AddComponent<TweenPosition>();
            }
            tween._from = from;
            tween._to = to;
            tween._delay = delay;
            tween._duration = durtion;
            tween._animationCurve = curve;
            tween.AddOnTweenEnd(() =>
            {
                // Removing the component at the end keeps the finished tween from acting on the
                // object again.
                GameObject.DestroyImmediate(tween);
                if (onFn != null)
                {
                    onFn();
                }
            });
            tween.Reset(true);
            tween.UpdateState();
            tween.Play(true);
        }

        /// <summary>
        /// 播放透明动画
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="durtion"></param>
        /// <param name="onFn"></param>
        /// <param name="delay"></param>
        public static void PlayAlpha(GameObject g, float from, float to, float durtion, AnimationCurve curve, Action onFn = null, float delay = 0.0f)
        {
            // Works the same way as PlayPos, but with a TweenAlpha component and float values.
            var tween = g.GetComponent<TweenAlpha>();
            if (tween == null)
            {
                tween = g.AddComponent<TweenAlpha>();
            }
            tween._from = from;
            tween._to = to;
            tween._duration = durtion;
            tween._delay = delay;
            tween._animationCurve = curve;
            tween.AddOnTweenEnd(() =>
            {
                GameObject.DestroyImmediate(tween);
                if (onFn != null)
                {
                    onFn();
                }
            });
            tween.Reset(true);
            tween.UpdateState();
            tween.Play(true);
        }

        private void animCallback()
        {
            if (finishCallback != null)
            {
                finishCallback();
            }
        }

        /// <summary>
        /// An empty list returns early and keeps the previous items. Otherwise the objects are
        /// renamed item0, item1 and so on, the array is replaced, and playback starts regardless of
        /// autoPlay.
        /// </summary>
        public void setItems<T>(List<T> myItems) where T : MonoBehaviour
        {
            if (myItems.Count == 0)
            {
                return;
            }
            items = new GameObject[myItems.Count];
            int i = 0;
            foreach (var t in myItems)
            {
                t.gameObject.name = "item" + i;
                items[i++] = t.gameObject;
            }
            playAnim();
        }
    }
}
