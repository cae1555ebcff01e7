/*
 * Animates one vertical reel. A fixed set of child transforms moves together each frame, and any
 * item that passes a limit beyond the visible area is moved to the opposite end, so the column
 * loops. initScrollList must run first to collect and place the items, and setResult or
 * initViewData sets the result icon. startPlay begins a spin that speeds up for the configured
 * time, then slows while each wrapped item takes the result icon. Once as many wraps as items have
 * been logged, the reel snaps to its slots, shakes and accepts the next startPlay.
 */
using System.Collections.Generic;
using UnityEngine;
using Monster;
using FrameWork;

public class ScrollList : MonoBehaviour
{
    private float _moveSpeed; //当前滚动速度
    private float _needScrollTime; //需要滚动的时间
    private float _currentScrollTime; //当前滚动的时间
    private bool _isLoop; //时候进行滚动的开关

    private List<Transform> _items; //当前滚动中的对象
    private List<float> _itemPosYs; //每个检索点的位置
    private List<int> _sortItemIndex; //当前滚动位置下排在第几次滚动结果索引position为键， num为值

    private int _result; //滚动的结果
    private float _upY = 0f; //滚动顶端临界值
    private float _downY = 0f; //滚动底部临界值
    private int _allItemCount = 0; //页面中显示item的数量 也就是列表的长度
    private int _viewItemCount = 0; //视图中item的数量 也就是在你从上至下滚动项目的可见个数
    private float _itemSpace = 0; //每个item的间距
    private int _allItemType; //item 总数
    private int _itemTypeIndex; //每个位置的item类型索引 ，主要用来判断是第几个移动到该位置的。

    private bool isCanPlay = true; //是否可以开始滚动

    //-----把物理运算模拟到匀加速---------------
    private float _orgSpeed = 800f; //原始速度
    private float _speedStartRate = 0.1f; //匀速阶段速度与原始速度比
    private float _acceleration = 1.06f; //加速度
    private float _moderation = 0.99f; //减速度
    //-----------------------------------------

    //-----抖动控制---------------------
    private readonly float _shakeTime = 0.5f; //震动时间
    private readonly float _shakePower = 0.4f; //震动力度
//----------------------    

    private int _direction = 1; //   -1 是下    1是上
    /// <summary>
    /// Reused scratch position. Its x and z come from the first item in initScrollList, so all
    /// items share them.
    /// </summary>
    private Vector3 _tempPos = Vector3.zero;

    public ScrollList()
    {
        _items = new List<Transform>();
        _itemPosYs = new List<float>();
        _sortItemIndex = new List<int>();
        // Overrides the field's initial 1, so the reel scrolls downward.
        _direction = -1;
        isCanPlay = true;
    }

    private void Update()
    {
        if (_isLoop)
            loopItem();
    }

    /// <summary>
    /// Ignored until the previous spin has finished. It resets the wrap counter and log and starts
    /// at 10% of _orgSpeed, which is 80.
    /// </summary>
    public void startPlay()
    {
        if (isCanPlay)
        {
            _itemTypeIndex = -1;
            _sortItemIndex.Clear();
            _isLoop = true;
            _moveSpeed = _orgSpeed * _speedStartRate;
            _currentScrollTime = 0;
            isCanPlay = false;
        }
    }


    public void setResult(int num)
    {
        _result = num;
    }

    public void initScrollList(GameObject itemParent , float upY , float downY, float itemSpace,
                               int viewItemCount = 3, int allItemType = 11 , float scrollTime = 1.2f)
    {
        _viewItemCount = viewItemCount;
        // One item beyond the visible count sits off-screen to be recycled.
        _allItemCount = _viewItemCount + 1;
        int count = itemParent.transform.childCount;
        if (count < _allItemCount)
        {
            Debug.LogError("item 数量不足");
            return;
        }
        for (int i = 0; i < _allItemCount; i++)
        {
            Transform item = itemParent.transform.GetChild(i); //获取要操作的位置外加一个虚拟物体
            if (item)
            {
                if (i == 0)
                {
                    _tempPos = item.localPosition;
                }
                _items.Add(item);
                _sortItemIndex.Add(i);
            }
        }
        for (int i = 0; i < _allItemCount; i++)
        {
            // Items are stacked downward from upY, one spacing apart: upY 100, spacing 50 and 3
            // visible items give 100, 50, 0 and -50. These become the snap slots in _itemPosYs.
            float itemPosY = upY - i * itemSpace;
            _itemPosYs.Add(itemPosY);
            _tempPos.y = itemPosY;
            _items[i].localPosition = _tempPos;
        }

        if (_viewItemCount / 2 == 0 && _viewItemCount != 1)
        {
            Debug.LogError("视界中item 数量必须是单数");
            return;
        }

        _allItemType = allItemType;
        _itemSpace = itemSpace;
        _upY = upY + itemSpace; //顶部临界点上移一倍，保证第一个物体被替换
        _downY = downY - itemSpace; //底部临界点下移一倍，保证底部物体被替换
        _needScrollTime = scrollTime;
    }

    /// <summary>
    /// Puts the result icon on every item.
    /// </summary>
    public void initViewData(int re)
    {
        _result = re;
        for (int i = 0; i < _items.Count; i++)
        {
            onItemRender(_items[i], re);
        }
    }

    /// <summary>
    /// Speed changes per frame, not per second. From 80 it is multiplied by 1.06 until it passes
    /// 800 (about 40 frames) and is then clamped to 800. After the scroll time it is multiplied by
    /// 0.99 down to 80 (about 230 frames).
    /// </summary>
    private void loopItem()
    {
        float deltaTime = Time.deltaTime; //获取连个两帧间的时间
        _currentScrollTime += deltaTime;

        //加速度循环运动 （越过匀速）
        if (_currentScrollTime < _needScrollTime)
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
        else
        {
            //降速度循环运动（结果显示低速度状态，匀速）
            if (_moveSpeed > _orgSpeed * _speedStartRate)
            {
                _moveSpeed *= _moderation;
            }
            else
            {
                _moveSpeed = _orgSpeed * _speedStartRate;
            }
        }
        //如果时间抖动过大，则拉平时间
        if (deltaTime > 0.03)
        {
            deltaTime = 0.03f;
        }

        // The cap only limits travel; _currentScrollTime has already added the full frame time.
        float moveDistance = deltaTime * _moveSpeed * _direction; //计算相对庹度

        for (int i = 0; i < _items.Count; i++)
        {
            _tempPos.y = _items[i].transform.localPosition.y + moveDistance;
            _items[i].transform.localPosition = _tempPos; //按照相同速度移动
        }
        for (int i = 0; i < _items.Count; i++)
        {
            if (_direction == 1)
            {
                if (_items[i].localPosition.y > _upY)
                {
                    //将已经被更新的物体放到物体临界值 外面，即将所有位置上移
                    if (i == 0)     //第一个物体最上位置不够直接放下
                    {
                        _tempPos.y = _items[_items.Count - 1].transform.localPosition.y - _itemSpace;
                        _items[i].transform.localPosition = _tempPos;
                    }
                    else
                    {
                        _tempPos.y = _items[i - 1].transform.localPosition.y - _itemSpace;
                        _items[i].transform.localPosition = _tempPos;
                    }
                    //按顺序刷新剩余物体的图标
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
            else
            {
                // An item below _downY is placed one spacing above item i + 1, or above item 0 for
                // the last item, which keeps the spacing as the column loops.
                if (_items[i].localPosition.y < _downY)
                {
                    //将已经被更新的物体放到物体临界值 外面，即将所有位置下移
                    if (i == _items.Count - 1)       //最后一个物体放下面
                    {
                        _tempPos.y = _items[0].transform.localPosition.y + _itemSpace;
                        _items[i].transform.localPosition = _tempPos;
                    }
                    else
                    {
                        _tempPos.y = _items[i + 1].transform.localPosition.y + _itemSpace;
                        _items[i].transform.localPosition = _tempPos;
                    }
                    //按顺序刷新剩余物体的图标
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
        //控制循环次数
        if (_sortItemIndex.Count == _allItemCount)
        {
            _isLoop = false;
            shakeItem();
        }
    }

    /// <summary>
    /// Moves the logged items onto the stored slots in wrap order. Going down with 4 items, wraps
    /// 0, 1 and 2 take slots 2, 1 and 0, and wrap 3 takes slot 3, the hidden extra. Each item then
    /// shakes vertically through iTween for 0.5 s with amount 0.4, and play is enabled again.
    /// </summary>
    private void shakeItem()
    {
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
        for (int i = 0; i < _items.Count; i++)
        {
            iTween.ShakePosition(_items[i].gameObject,
                                 iTween.Hash("y", _shakePower, "time", _shakeTime)
                );
        }
        onFinish();
    }

    private void onFinish()
    {
        isCanPlay = true;
    }

    /// <summary>
    /// Any index other than -1 shows the _result icon; the index only separates the blank icon from
    /// the result.
    /// </summary>
    private void onItemRender(Transform item, int index)
    {
        if (item)
        {
            int indexd = index;
            UnityEngine.UI.Image icon = item.Get<UnityEngine.UI.Image>();
            if (indexd == -1)  
            {
                GameResManager.Self.getMagicTreeItemByName(icon, "0");
            }
            else
            {
                GameResManager.Self.getMagicTreeItemByName(icon, _result.ToString());
            }
        }
    }
}
