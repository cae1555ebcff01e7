/*
 * Animates a vertical looping list of fruit icons. initScrollList is called once to lay out the
 * items and set the wrap bounds, setResult or initViewData supplies the result ids, and startPlay
 * begins a run. Update first runs loopItem, which scrolls with a speed curve, recycles items from
 * one edge to the other and, after the minimum scroll time, gives each recycled item the next
 * result. Once every item has a result, shakeItem2 moves the list back and forth in a bounce. An
 * iTween punch and a coroutine then reach onScrollFinish, which snaps the items to their stored
 * rest positions and allows the next startPlay.
 */
using FrameWork;
using Monster;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FruitScrollList : MonoBehaviour
{
    /// <summary>
    /// 每一次移动的距离
    /// </summary>
    private float _moveSpeed;
    /// <summary>
    /// 需要滚动的时间
    /// </summary>
    private float _needScrollTime;
    /// <summary>
    /// 当前滚动时间
    /// </summary>
    private float _currentScrollTime;
    /// <summary>
    /// 是否开始滚动
    /// </summary>
    private bool _isLoop;
    /// <summary>
    /// 是否开始颤抖
    /// </summary>
    private bool _isShake;
    /// <summary>
    /// 当前颤抖次数
    /// </summary>
    private int _shakeCount;
    /// <summary>
    /// 颤抖距离
    /// </summary>
    private float _shakeLong;
    /// <summary>
    /// 所有的item
    /// </summary>
    private List<Transform> _items;
    /// <summary>
    /// 每个Item的Y轴重置位置列表
    /// </summary>
    private List<float> _itemPosYs;
    /// <summary>
    /// 排序后位置指针
    /// </summary>
    private List<int> _sortItemIndex;
    /// <summary>
    /// 结果数据
    /// </summary>
    private List<int> _result;
    /// <summary>
    /// 最上边的y轴的位置
    /// </summary>
    private float _upY;
    /// <summary>
    /// 最下边的y轴的位置
    /// </summary>
    private float _downY;
    /// <summary>
    /// 总个数
    /// </summary>
    private int _allItemCount;
    /// <summary>
    /// 视界中的个数
    /// </summary>
    private int _viewItemCount;
    /// <summary>
    /// 间隔距离
    /// </summary>
    private float _itemSpace;
    /// <summary>
    /// 图片种类
    /// </summary>
    private int _allItemType;
    /// <summary>
    /// 当前图片类型位置指针
    /// </summary>
    private int _itemTypeIndex;
    /// <summary>
    /// 初始速度
    /// </summary>
    private float _orgSpeed = 2600;
    /// <summary>
    /// 初始速度比例
    /// </summary>
    private float _speedStartRate = 0.1f;
    /// <summary>
    /// 加速速度
    /// </summary>
    private float _acceleration = 1.06f;
    /// <summary>
    /// 最终减速系数
    /// </summary>
    private float _moderation = 0.986f;
    /// <summary>
    /// 减速点时间
    /// </summary>
    private float _moderationTime = 0.07f;
    /// <summary>
    /// 抖动时间
    /// </summary>
    private float _shakeTime = 0.14f;
    /// <summary>
    /// 震动力度
    /// </summary>
    private float _shakePower = 40f;
    /// <summary>
    /// 抖动距离列表
    /// </summary>
    private float[] _punchY = new[] { 170f, 280f, 90f };
    /// <summary>
    /// 转动方向
    /// </summary>
    private int _direction = 1;
    /// <summary>
    /// 设置Y位置使用
    /// </summary>
    private Vector3 _tempPos = Vector3.zero;

    /// <summary>
    /// The lists are created here so setResult, initViewData and initScrollList can fill them at
    /// once, and isCanPlay starts true so the first startPlay is accepted.
    /// </summary>
    public FruitScrollList()
    {
        _items = new List<Transform>();
        _itemPosYs = new List<float>();
        _sortItemIndex = new List<int>();
        _result = new List<int>();

        isCanPlay = true;
    }

    private bool isCanPlay = true;

    // Update is called once per frame
    void Update()
    {
        // The two phases run one after the other, not together, because loopItem clears _isLoop in
        // the same step that sets _isShake.
        if (_isLoop)
        {
            loopItem();
        }
        if (_isShake)
        {
            shakeItem2();
        }
    }

    /// <summary>
    /// Calls during a run are ignored, since isCanPlay stays false until onScrollFinish. Each run
    /// scrolls downward (direction -1) from a start speed of 2600 × 0.1 = 260 units per second,
    /// with the result pointer at -1 so the first result used is index 0.
    /// </summary>
    public void startPlay()
    {
        if (isCanPlay)
        {
            _direction = -1;
            _shakeLong = 0f;
            _shakeCount = 0;
            _itemTypeIndex = -1;
            _currentScrollTime = 0f;
            _moveSpeed = _orgSpeed * _speedStartRate;
            // This must be emptied: initScrollList fills it with every item index, and without
            // clearing, loopItem would see a full list and end the scroll on its first frame.
            _sortItemIndex.Clear();
            _isShake = false;
            _isLoop = true;

            isCanPlay = false;
        }
    }

    /// <summary>
    /// The new list is kept by reference, so later changes by the caller show up in rendering; the
    /// list held before is emptied first.
    /// </summary>
    public void setResult(List<int> re)
    {
        _result.Clear();
        _result = re;
    }

    /// <summary>
    /// itemParent needs at least viewItemCount + 1 children, and only the first viewItemCount + 1
    /// are used, one more than the visible count. If there are too few, the method logs an error
    /// and returns before any state is set.
    /// </summary>
    public void initScrollList(
        GameObject itemParent,//item的父物体
        float upY,//循环块 上边界
        float downY,//循环块 下边界
        float itemSpace,// 间隔
        int viewItemCount = 3,// 视野中item的数量
        int allItemType = 11,// 图片种类
        float scrollTime = 1.2f)//滚动的最低时间
    {
        //view的item的数量必须是奇数
        _viewItemCount = viewItemCount;
        _allItemCount = _viewItemCount + 1;
        int childCount = itemParent.transform.childCount;
        if (childCount < _allItemCount)
        {
            UnityEngine.Debug.LogError("item 数量不足");
            return;
        }
        for (int i = 0; i < _allItemCount; i++)
        {
            Transform child = itemParent.transform.GetChild(i);
            if (child)
            {
                if (i == 0)
                {
                    // The first child's local position is the template, so every item shares its x
                    // and z and only y is changed from here on.
                    _tempPos = child.localPosition;
                }
                _items.Add(child);
                _sortItemIndex.Add(i);
            }
        }
        //重置item的位置
        for (int i = 0; i < _allItemCount; i++)
        {
            // Rest positions go down from upY by one spacing each: with upY 200, itemSpace 100 and
            // three visible items, the four items rest at 200, 100, 0 and -100. _itemPosYs keeps
            // these values for onScrollFinish.
            var thisY = upY - i * itemSpace;
            _itemPosYs.Add(thisY);
            _tempPos.y = thisY;
            _items[i].localPosition = _tempPos;
        }
        if (_viewItemCount / 2 == 0)
        {
            UnityEngine.Debug.LogError("视界中item 数量必须是单数");
            return;
        }
        _allItemType = allItemType;
        _itemSpace = itemSpace;
        // The wrap bounds sit one spacing beyond the given edges, so an item is recycled only
        // after it is a full spacing past the edge.
        _upY = upY + itemSpace;
        _downY = downY - itemSpace;
        _needScrollTime = scrollTime;
    }


    /// <summary>
    /// 初始界面数据
    /// </summary>
    /// <param name="re"></param>
    public void initViewData(List<int> re)
    {
        // Item i shows result i. re must have no more entries than there are items, or _items[i]
        // goes out of range.
        _result.Clear();
        _result = re;
        for (int i = 0; i < _result.Count; i++)
        {
            onItemRender(_items[i], i);
        }
    }

    private void loopItem()
    {
        var deltatime = Time.deltaTime;
        _currentScrollTime += deltatime;
        // Until 0.07 s before the minimum scroll time (1.13 s with the default 1.2 s), the speed
        // grows by ×1.06 per frame and is clamped back to 2600 the frame after it passes it; from
        // 260 this takes about 40 frames. After that point, the speed shrinks by ×0.986 per frame
        // until it reaches 260, and it is held there.
        if (_currentScrollTime < _needScrollTime - _moderationTime)
        {
            if (_moveSpeed > _orgSpeed)
            {
                _moveSpeed = _orgSpeed;
            }
            else
            {
                _moveSpeed *= _acceleration;
            }
        }
        else if (_moveSpeed > _orgSpeed * _speedStartRate)
        {
            _moveSpeed *= _moderation;
        }
        else
        {
            _moveSpeed = _orgSpeed * _speedStartRate;
        }

        // The cap applies only to movement, limiting a step to 0.03 × 2600 = 78 units.
        // _currentScrollTime above still adds the real frame time.
        if (deltatime > 0.03)
        {
            deltatime = 0.03f;
        }
        //计算移动路程
        float moveY = deltatime * _moveSpeed * _direction;

        //移动item
        for (int i = 0; i < _items.Count; i++)
        {
            _tempPos.y = _items[i].transform.localPosition.y + moveY;
            _items[i].transform.localPosition = _tempPos;
        }

        // Going down, an item below _downY is placed one spacing above item i + 1, or above item 0
        // for the last item. That item is the current top of the ring, so the items keep a fixed
        // cyclic order. Going up mirrors this with item i - 1 and item Count - 1.
        for (int i = 0; i < _items.Count; i++)
        {
            if (_direction == 1)
            {
                if (_items[i].localPosition.y > _upY)
                {
                    if (i == 0)
                    {
                        _tempPos.y = _items[_items.Count - 1].transform.localPosition.y - _itemSpace;
                        _items[i].transform.localPosition = _tempPos;
                    }
                    else
                    {
                        _tempPos.y = _items[i - 1].transform.localPosition.y - _itemSpace;
                        _items[i].transform.localPosition = _tempPos;
                    }

                    // Only items recycled after the minimum scroll time get results, in the order
                    // 0, 1, 2 and so on, and their indices are recorded in _sortItemIndex in that
                    // order. Earlier items are rendered with -1.
                    if (_currentScrollTime >= _needScrollTime)
                    {
                        _itemTypeIndex++;
                        _sortItemIndex.Add(i);
                        onItemRender(_items[i], _itemTypeIndex);
                    }
                    else
                    {
                        onItemRender(_items[i], -1);
                    }
                }
            }
            else {
                if (_items[i].localPosition.y < _downY)
                {
                    if (i == _items.Count - 1)
                    {
                        _tempPos.y = _items[0].transform.localPosition.y + _itemSpace;
                        _items[i].transform.localPosition = _tempPos;
                    }
                    else
                    {
                        _tempPos.y = _items[i + 1].transform.localPosition.y + _itemSpace;
                        _items[i].transform.localPosition = _tempPos;
                    }

                    if (_currentScrollTime >= _needScrollTime)
                    {
                        _itemTypeIndex++;
                        _sortItemIndex.Add(i);
                        onItemRender(_items[i], _itemTypeIndex);
                    }
                    else
                    {
                        onItemRender(_items[i], -1);
                    }
                }
            }
        }

        // Once every item has been recycled with a result, the scroll stops and the bounce starts
        // from whatever speed the curve has reached.
        if (_sortItemIndex.Count == _allItemCount)
        {
            _isLoop = false;
            _isShake = true;
        }

    }


    /// <summary>
    /// The bounce moves at 94% of the last scroll speed and measures the distance travelled. It
    /// goes 170 units in the scroll direction, flips for 280 units, then flips again for 90, a net
    /// shift of about 20 units against the scroll. At 260 units per second and a 0.016 s frame,
    /// each step is about 3.9 units, so the first leg takes about 44 frames.
    /// </summary>
    private void shakeItem2()
    {
        var deltatime = Time.deltaTime;
        if (deltatime > 0.03)
        {
            deltatime = 0.03f;
        }
        //计算移动路程
        float moveY = deltatime * _moveSpeed * _direction * 0.94f;
         _shakeLong += Mathf.Abs(moveY);

        // The step that crosses a leg's length is still applied below. After the third leg,
        // _shakeCount is 3, the direction is not flipped again and _isShake is cleared, so this
        // method runs for the last time.
        if (_shakeLong >= _punchY[_shakeCount])
        {
            _shakeCount += 1;
            if (_shakeCount > 2)
            {
                _isShake = false;
            }
            else
            {
                _shakeLong = 0;
                _direction = -_direction;
            }
        }



        //移动item
        for (int i = 0; i < _items.Count; i++)
        {
            _tempPos.y = _items[i].transform.localPosition.y + moveY;
            _items[i].transform.localPosition = _tempPos;
        }

        // Wrapping continues during the legs so the ring stays continuous while it moves up. On
        // the final call, control passes to shakeItem instead.
        if (_shakeCount <= 2)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                if (_direction == 1)
                {
                    if (_items[i].localPosition.y > _upY)
                    {
                        if (i == 0)
                        {
                            _tempPos.y = _items[_items.Count - 1].transform.localPosition.y - _itemSpace;
                            _items[i].transform.localPosition = _tempPos;
                        }
                        else
                        {
                            _tempPos.y = _items[i - 1].transform.localPosition.y - _itemSpace;
                            _items[i].transform.localPosition = _tempPos;
                        }
                    }
                }
                else
                {
                    if (_items[i].localPosition.y < _downY)
                    {
                        if (i == _items.Count - 1)
                        {
                            _tempPos.y = _items[0].transform.localPosition.y + _itemSpace;
                            _items[i].transform.localPosition = _tempPos;
                        }
                        else
                        {
                            _tempPos.y = _items[i + 1].transform.localPosition.y + _itemSpace;
                            _items[i].transform.localPosition = _tempPos;
                        }
                    }
                }
            }
        }
        else {
            shakeItem();
        }
    }

    /// <summary>
    /// Every item gets a y punch of 40 units over 0.14 s. At the same time, a coroutine ends the
    /// run after the same 0.14 s.
    /// </summary>
    private void shakeItem()
    {
        for (int i = 0; i < _items.Count; i++)
        {
            iTween.PunchPosition(_items[i].gameObject,
                iTween.Hash("y", _shakePower, "time", _shakeTime, "easeType", iTween.EaseType.easeOutCubic));
        }
        this.StartCoroutine(shakeFinish());
    }
    IEnumerator shakeFinish()
    {
        // Waits _shakeTime seconds so the punch tween finishes before items are reset.
        yield return new WaitForSeconds(_shakeTime);
        onScrollFinish();
    }

    private void onScrollFinish()
    {
        // Items are snapped in the order they got results. Going up, result i takes rest slot i
        // from the top. Going down, slot Count - i - 2 is used, except for the last item, which
        // takes the bottom slot: with four items, results 2, 1 and 0 fill the top three slots and
        // result 3 the bottom one. A normal run ends going down, since startPlay sets -1 and the
        // bounce flips it exactly twice.
        for (int i = 0; i < _sortItemIndex.Count; i++)
        {
            if (_direction == 1)
            {
                _tempPos.y = _itemPosYs[i];
                _items[_sortItemIndex[i]].localPosition = _tempPos;
            }
            else
            {
                if (i == _sortItemIndex.Count - 1)
                {
                    _tempPos.y = _itemPosYs[_itemPosYs.Count - 1];
                }
                else
                {
                    _tempPos.y = _itemPosYs[_itemPosYs.Count - i - 2];
                }
                _items[_sortItemIndex[i]].localPosition = _tempPos;
            }
        }
        // Only from this point is a new startPlay accepted.
        isCanPlay = true;
        UnityEngine.Debug.LogError("结束");
    }

    /// <summary>
    /// An index past the end of _result is treated as -1. For -1, the icon Image is looked up but
    /// nothing is assigned to it here. Otherwise, the icon and the result id are passed to
    /// GameResManager.getFruitItemById.
    /// </summary>
    private void onItemRender(Transform item, int index)
    {
        //防止空指针
        if (item)
        {
            int typeIndex = index;
            if (typeIndex > _result.Count - 1)
            {
                typeIndex = -1;
            }
            if (typeIndex == -1)
            {
                Image iconImage = item.Find("icon").Get<Image>();
            }
            else {
                Image iconImage = item.Find("icon").Get<Image>();
                Singleton<GameResManager>.Self.getFruitItemById(iconImage, _result[index]);
            }
            //根据index判断，设置item当前类型
        }
    }

}
