/*
 * One cell of the draw machine. Assigning ItemId destroys the cell's children and loads the prefab
 * for the id's slot asynchronously. The prefab is named "item" and its renderers are drawn above
 * the parent canvas. showClearEffect uses that "item" child to run a timed sequence: idle
 * animation, shine, hide, shine effect, explosion and cleanup. showScaleEffect grows a shrunken
 * cell back to full size. Every timer these methods create is recorded so OnDestroy can cancel it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
/// <summary>
/// 摇奖机的表现类
/// </summary>
namespace Monster
{
    public class YaochiItemView : View
    {
        private int _itemId;

        public int indexX;

        public int indexY;

        public int moveY;

        /// <summary>
        /// 动画持续时间
        /// </summary>
        private float idleTime = 0.7f;

        /// <summary>
        /// 星星动画开始时间
        /// </summary>
        private float shineTime = 0.5f;

        /// <summary>
        /// 星星爆点动画开始时间
        /// </summary>
        private float boomTime = 0.35f;


        /// <summary>
        /// 水果奖励的偏移量值，
        /// 因为效果Renderer来计算什么东东导致水果偏移，只能用显示坐标先强行顶着,实际遗憾没清理代码又不能去除
        /// </summary>
        private float itemDtX = -3.5f;
        /// <summary>
        /// Local position given to every loaded item prefab, together with itemDtX: (-3.5, -24).
        /// </summary>
        private float itemDtY = -24;

        /// <summary>
        /// Handles of all timers started by this cell; OnDestroy cancels them so no callback
        /// touches a destroyed cell.
        /// </summary>
        private List<int> timerIndexList;

        public int ItemId
        {
            get
            {
                return _itemId;
            }
            set
            {
                _itemId = value;
                int childCount = transform.childCount;
                if (childCount > 0)
                {
                    for (int i = 0; i < childCount; i++)
                    {
                        Transform target = transform.GetChild(i);
                        if (target)
                        {
                            // Destroy takes effect at the end of the frame, so the old children
                            // still exist during the rest of this frame.
                            GameObject.Destroy(target.gameObject);
                        }
                    }
                }
                // Same slot rule as the flying item: id % 6 with 0 mapped to 6, so 6 and 12 both
                // load prefab 6.
                int slot = _itemId % 6;
                if (slot == 0)
                {
                    slot = 6;
                }

                Singleton<GameResManager>.Self.loadYaochiPrefab(slot, delegate (GameObject go)
                {
                    // The name "item" is how showClearEffect finds this object later.
                    go.name = "item";
                    go.setParent(transform, true);
                    go.transform.localPosition = new Vector3(itemDtX, itemDtY, 0);
                    // The root renderer draws one above the parent canvas, and every other
                    // renderer underneath draws two above it. With a canvas order of 10 they get
                    // 11 and 12, so the child effects draw over the item.
                    int layer = go.GetParent<Canvas>().sortingOrder;
                    Renderer target = go.Get<Renderer>();
                    if (target != null)
                    {
                        target.sortingOrder = layer + 1;
                    }
                    Renderer[] children = go.GetChildren<Renderer>();
                    if (children != null && children.Length > 0)
                    {
                        for (int i = 0; i < children.Length; i++)
                        {
                            // GetChildren can return the root's own renderer as well; this
                            // comparison keeps it at layer + 1.
                            if (children[i] != target)
                            {
                                children[i].sortingOrder = layer + 2;
                            }
                        }
                    }
                });
            }
        }

        protected override void Awake()
        {
            base.Awake();
            timerIndexList = new List<int>();
            initView();

            initEvent();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            for (int i = 0; i < timerIndexList.Count; i++)
            {
                Timer.cancle(timerIndexList[i]);
            }
        }

        private void initEvent()
        {
        }
        private void initView()
        {
        }

        /// <summary>
        /// 播放消除爆炸特效
        /// </summary>
        public void showClearEffect()
        {
            // Does nothing when no "item" child has loaded yet.
            Transform item = transform.Find("item");
            if (item)
            {
                // The item prefab's first child is its shine effect, which is turned on at
                // shineTime.
                GameObject shineEffect = item.transform.GetChild(0).gameObject;

                Spine.Unity.SkeletonAnimation spine = item.Get<Spine.Unity.SkeletonAnimation>();
                Spine.AnimationState state = spine.state;
                // Plays the "idle" animation once on track 0, without looping.
                state.SetAnimation(0, "idle", false);
                int timer1 = Timer.create(delegate
                {
                    shineEffect.SetActive(true);
                }, shineTime);

                int timer2 = Timer.create(delegate
                {
                    // The item is hidden here and destroyed at the next step; the shine effect
                    // loads in its place, slightly above the centre at (0, 6).
                    item.gameObject.SetActive(false);
                    // 分数发亮转圈消失动画
                    Singleton<GameResManager>.Self.loadYaochiEffect( delegate(GameObject go)
                    {
                        go.name = "shine";
                        go.setParent(transform, true);
                        go.transform.localPosition = new Vector3(0, 6, 0);
                    });
                }, idleTime);


                // 动画结束，爆炸
                int timer3 = Timer.create(delegate
                {
                    // Destroys the item and any shine present at that moment, then plays sound
                    // 401.
                    Transform shine = transform.Find("shine");
                    if (item)
                    {
                        GameObject.Destroy(item.gameObject);
                    }
                    if (shine)
                    {
                        GameObject.Destroy(shine.gameObject);
                    }
                    Singleton<AudioManager>.Self.playSound(401);
                }, idleTime + boomTime);

                // 爆炸完，清理残留特效
                int timer4 = Timer.create(delegate
                {
                    // One second after the explosion, removes any "shine" object still present,
                    // such as one whose load finished after the previous step.
                    Transform shine = transform.Find("shine");
                    if (shine)
                    {
                        GameObject.Destroy(shine.gameObject);
                    }
                }, idleTime + boomTime + 1);


                timerIndexList.Add(timer1);
                timerIndexList.Add(timer2);
                timerIndexList.Add(timer3);
                timerIndexList.Add(timer4);
            }
        }

        /// <summary>
        ///播放从小变大动画
        /// </summary>
        public void showScaleEffect(float delay)
        {
            int timer = Timer.create(delegate
            {
                // Only a cell whose x scale is below 0.5 grows, so calling this on a full-size
                // cell does nothing.
                if (transform.localScale.x < 0.5f)
                {
                    doScale(gameObject, 1);
                }
            }, delay);

            timerIndexList.Add(timer);
        }

        /// <summary>
        /// 播发放大缩小动画
        /// </summary>
        void doScale(GameObject target, int size , float time = 0.35f)
        {
            // Adds iTween's own 0.1 s delay. With the default time, the scale finishes 0.45 s
            // after the call, plus any timer delay.
            Hashtable argsDouble = new Hashtable();
            argsDouble.Add("scale", new Vector3(size, size, size));
            argsDouble.Add("time", time);
            argsDouble.Add("delay", 0.1f);
            argsDouble.Add("easeType", iTween.EaseType.easeOutCubic);
            iTween.ScaleTo(target, argsDouble);
        }
    }
}
