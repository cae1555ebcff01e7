/*
 * Scrolls one reel column of FruitItem objects and plays its stop bounce. pushItem stacks items
 * 110 units apart. Each update call moves every item 38 units and wraps any item that passes the
 * swap point back above its predecessor, or destroys it if it is flagged HideDelete. An update
 * call with isEndUpdate stops the column, places the items at indices 10 to 13 on the landing
 * seats and runs an iTween dip-and-return chain; its last step dispatches event 70008 with colNum.
 * resetData, setDeleteFlag and deleteOldCard prepare the list between spins.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using Monster;
using UnityEngine;
using System.Linq;
using FrameWork.Core;

public class FruitListCol : MonoBehaviour
{
    public int colNum;

    /// <summary>
    /// Set once the third item is pushed: the swap point is one spacing below the first item, and
    /// the three start seats are the first three items' positions, reused as landing seats when the
    /// column stops.
    /// </summary>
    private Vector3 swapSeatPoint;
    private Vector3 startSeatPoint1;
    private Vector3 startSeatPoint2;
    private Vector3 startSeatPoint3;
    public int indexCol;
    private bool _scrollUpToDown = false;

    private List<FruitItem> itemList = new List<FruitItem>();

    /// <summary>
    /// This is the distance per update call, not per second, so the on-screen speed follows how
    /// often the caller calls update.
    /// </summary>
    private float scrollSpeed = 38;
    /// <summary>
    /// Vertical distance between neighbouring items.
    /// </summary>
    private float _fruitSpcace = 110;
    public List<FruitItem> ItemList
    {
        get
        {
            return itemList;
        }
    }

    private bool isTriggerStopNormal;

    /// <summary>
    /// shakeTime is the length of each leg of the dip and return; downMoveY is the dip depth;
    /// overTime and shakeY are the duration and height of the final shake.
    /// </summary>
    private float shakeTime = 0.14f;
    private float downMoveY = -100;
    private float overTime = 0.1f;
    private float shakeY = 1.0f;

    public bool IsTriggerStopNormal
    {
        get
        {
            return isTriggerStopNormal;
        }
    }


    public void removeRewardItem()
    {
        foreach (FruitItem item in itemList)
        {
            if (item.IsResultItem)
            {
            }
        }
    }

    public void pushItem(FruitItem itemObj, bool scrollUpToDown)
    {
        // The passed direction is replaced by true, so every pushed item and the column use the
        // up-to-down layout.
        scrollUpToDown = true;
        _scrollUpToDown = scrollUpToDown;
        itemObj.UpToDown = scrollUpToDown;
        itemObj.transform.SetParent(transform);
        if (itemObj.IsResultItem)
        {
            // Result items cycle through seats 11, 12 and 13 based on the count above 11. Pushing
            // onto 11 items gives 11, onto 12 gives 12, onto 13 gives 13, and onto 14 gives 11
            // again. Other items take their list index.
            itemObj.seatIndex = (itemList.Count() - 11) % 3 == 0 ? 11 : (itemList.Count() - 11) % 3 + 11;
        }
        else
        {
            itemObj.seatIndex = itemList.Count();
        }
        Vector3 posOff;
        int index = itemList.Count();
        if (scrollUpToDown)
        {
            // Index 0 sits at y -110, index 1 at 0, index 2 at 110, and so on upward.
            posOff = new Vector3(0, (-_fruitSpcace + index * _fruitSpcace), 0);
        }
        else
        {
            posOff = new Vector3(0, (_fruitSpcace - index * _fruitSpcace), 0);
        }
        itemObj.transform.localPosition = posOff;

        itemList.Add(itemObj);

        if (itemList.Count() == 3)
        {
            // With the first items at -110, 0 and 110, the swap point is y -220 and the start
            // seats are -110, 0 and 110.
            swapSeatPoint = scrollUpToDown ? (itemList[0].transform.localPosition + new Vector3(0, -_fruitSpcace, 0)) : (itemList[0].transform.localPosition + new Vector3(0, _fruitSpcace, 0));
            startSeatPoint1 = itemList[0].transform.localPosition + Vector3.zero;
            startSeatPoint2 = itemList[1].transform.localPosition + Vector3.zero;
            startSeatPoint3 = itemList[2].transform.localPosition + Vector3.zero;
        }
    }

    // 重置座位
    public void resetData()
    {
        // Seats become list positions again, which resetPointSeatToListTop relies on because it
        // uses seatIndex as a list index.
        isTriggerStopNormal = false;
        int i = 0;
        foreach (FruitItem item in itemList)
        {
            item.seatIndex = i++;
        }
    }

    // 设置下落的旧牌
    public void setDeleteFlag()
    {
        // Marks only the items present now, so items pushed afterwards survive deleteOldCard.
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].isDelete = true;
        }
    }

    // 删除下落的牌
    public void deleteOldCard()
    {
        List<FruitItem> removeList = new List<FruitItem>();
        foreach (FruitItem item in itemList)
        {
            if (item.isDelete)
            {
                removeList.Add(item);
            }
        }
        // Marked items are gathered first and removed afterwards, because removing from itemList
        // inside its own foreach would throw.
        while (removeList.Count > 0)
        {
            itemList.Remove(removeList[0]);
            UnityEngine.Object.Destroy(removeList[0].gameObject);
            removeList.RemoveAt(0);
        }
    }

    public void update(bool isEndUpdate = false)
    {
        // After a stop, further calls do nothing until resetData clears the flag.
        if (isTriggerStopNormal)
            return;
        // The end call moves no items; the bounce places them on the landing seats directly.
        if (isEndUpdate)
        {
            isTriggerStopNormal = true;
            executeShake();
            GameAudio.playFruitEnd(indexCol);
            return;
        }
        List<FruitItem> pasStageList = new List<FruitItem>();
        foreach (FruitItem item in itemList)
        {
            // Any win light is hidden as soon as the item moves.
            item.hideLight();
            if (_scrollUpToDown)
            {
                item.transform.localPosition = item.transform.localPosition + new Vector3(0, -scrollSpeed, 0);
            }
            else
            {
                item.transform.localPosition = item.transform.localPosition + new Vector3(0, scrollSpeed, 0);
            }

            // 开始执行最后一次下落时判断gameivew是否完成返回
            if (!item.HideDelete && isEndUpdate && item.IsResultItem)
            {
                    if (_scrollUpToDown)
                    {
                        if (item.transform.localPosition.y <= startSeatPoint1.y && item.seatIndex == 11)
                        {
                            isTriggerStopNormal = true;
                            executeShake();
                            break;
                        }
                    }
                    if (!_scrollUpToDown)
                    {
                        if (item.transform.position.y >= startSeatPoint1.y && item.seatIndex == 11)
                        {
                            isTriggerStopNormal = true;
                            executeShake();
                            break;
                        }
                    }
            }

            if (_scrollUpToDown)
            {
                // Wrapped items keep their seatIndex. HideDelete items are collected here and
                // destroyed after the loop instead of being wrapped.
                if (item.transform.localPosition.y < swapSeatPoint.y)
                {
                    if (item.HideDelete)
                    {
                        pasStageList.Add(item);
                    }
                    else
                    {
                        resetPointSeatToListTop(item);
                    }
                    continue;
                }
            }
            if (!_scrollUpToDown)
            {
                if (item.transform.localPosition.y > swapSeatPoint.y)
                {
                    if (item.HideDelete)
                    {
                        pasStageList.Add(item);
                    }
                    else
                    {
                        resetPointSeatToListTop(item);
                    }
                }
            }
        }

        while (pasStageList.Count > 0)
        {
            itemList.Remove(pasStageList[0]);
            UnityEngine.Object.Destroy(pasStageList[0].gameObject);
            pasStageList.Remove(pasStageList[0]);
        }
    }

    /// <summary>
    /// Needs at least 14 items. Items 0 to 9 are hidden, item 10 is shown 140 above the third seat,
    /// and items 11 to 13 are put on the three seats. Each then dips 100 units with EaseOutCubic
    /// over 0.14 s. Its oncomplete method, found by name on this GameObject, moves it back with
    /// EaseInCubic, so renaming any shake method breaks the chain.
    /// </summary>
    void executeShake()
    {
        for (int i = 0; i < 10; i++)
        {
            itemList[i].gameObject.SetActive(false);
        }

        Vector3 down = new Vector3(0, downMoveY, 0);
        Vector3 TartP1 = startSeatPoint1 + down;
        Vector3 TartP2 = startSeatPoint2 + down;
        Vector3 TartP3 = startSeatPoint3 + down;

        itemList[10].transform.localPosition = (startSeatPoint3 + new Vector3(0, 140, 0));
        itemList[11].transform.localPosition = startSeatPoint1;
        itemList[12].transform.localPosition = startSeatPoint2;
        itemList[13].transform.localPosition = startSeatPoint3;

        Vector3 endPosition = itemList[10].transform.localPosition + down;
        iTween.MoveTo(itemList[10].gameObject, iTween.Hash("position", endPosition, "time", shakeTime, "easetype", "EaseOutCubic", "islocal", true,
            "oncompletetarget", this.gameObject, "oncomplete", "shakeItem10"));

        iTween.MoveTo(itemList[11].gameObject, iTween.Hash("position", TartP1, "time", shakeTime, "easetype", "EaseOutCubic", "islocal", true,
            "oncompletetarget", this.gameObject, "oncomplete", "shakeItem11"));
        iTween.MoveTo(itemList[12].gameObject, iTween.Hash("position", TartP2, "time", shakeTime, "easetype", "EaseOutCubic", "islocal", true,
            "oncompletetarget", this.gameObject, "oncomplete", "shakeItem12"));
        iTween.MoveTo(itemList[13].gameObject, iTween.Hash("position", TartP3, "time", shakeTime, "easetype", "EaseOutCubic", "islocal", true,
             "oncompletetarget", this.gameObject, "oncomplete", "shakeFinish"));
    }

    public void resetResultView()
    {

    }

    /// <summary>
    /// Called by item 13's first tween; starts that item's return leg.
    /// </summary>
    public void shakeFinish()
    {
        shakeItem13();
    }

    void shakeItem10()
    {
        iTween.MoveTo(itemList[10].gameObject, iTween.Hash("position", startSeatPoint3 + new Vector3(0, 140, 0), "time", shakeTime, "easetype", "EaseInCubic", "islocal", true));
    }

    void shakeItem10Over()
    {
        iTween.ShakePosition(itemList[10].gameObject, new Vector3(0, shakeY, 0), overTime);
    }

    void shakeItem11()
    {
        iTween.MoveTo(itemList[11].gameObject, iTween.Hash("position", startSeatPoint1, "time", shakeTime, "easetype", "EaseInCubic", "islocal", true,
            "oncompletetarget", this.gameObject, "oncomplete", "shakeItem11Over"));
    }

    void shakeItem11Over()
    {
        iTween.ShakePosition(itemList[11].gameObject, new Vector3(0, shakeY, 0), overTime);
    }

    void shakeItem12()
    {
        iTween.MoveTo(itemList[12].gameObject, iTween.Hash("position", startSeatPoint2, "time", shakeTime, "easetype", "EaseInCubic", "islocal", true,
            "oncompletetarget", this.gameObject, "oncomplete", "shakeItem12Over"));
    }

    void shakeItem12Over()
    {
        iTween.ShakePosition(itemList[12].gameObject, new Vector3(0, shakeY, 0), overTime);
    }

    void shakeItem13()
    {
        iTween.MoveTo(itemList[13].gameObject, iTween.Hash("position", startSeatPoint3, "time", shakeTime, "easetype", "EaseInCubic", "islocal", true,
            "oncompletetarget", this.gameObject, "oncomplete", "shakeItem13Over"));
    }

    /// <summary>
    /// Last step of the chain, about two shakeTime legs after the end call; colNum is the event
    /// payload.
    /// </summary>
    void shakeItem13Over()
    {
        iTween.ShakePosition(itemList[13].gameObject, new Vector3(0, shakeY, 0), overTime);
        resetResultView();
        FrameWork.Core.EventManager.dispatchEvent(70008, new object[] { colNum });
    }

    /// <summary>
    /// Puts a wrapped item one spacing above the item before it in seat order, and seat 0 follows
    /// the last list item. For example, if the last item is at 880 before its move, seat 0 lands at
    /// 880 + 110 - 38 = 952, and after the last item moves to 842 the gap is 110.
    /// </summary>
    void resetPointSeatToListTop(FruitItem gob)
    {
        FruitItem lastItem;
        float pendingMove = 0;
        if (gob.seatIndex == 0)
        {
            lastItem = itemList[itemList.Count() - 1];
            // The last item has not been moved yet this frame, so allow for its coming step.
            pendingMove = scrollSpeed;
        }
        else
        {
            // Seats after 0 follow itemList[seatIndex - 1], which has already moved this frame, so
            // no allowance is needed.
            lastItem = itemList[gob.seatIndex - 1];
        }

        if (_scrollUpToDown)
        {
            gob.transform.localPosition = lastItem.transform.localPosition + new Vector3(0, _fruitSpcace - pendingMove, 0);
        }
        else
        {
            gob.transform.localPosition = lastItem.transform.localPosition + new Vector3(0, -_fruitSpcace + pendingMove, 0);
        }
    }
}
