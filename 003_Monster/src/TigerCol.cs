/*
 * Runs one slot-machine column. pushItem stacks TigerItems itemGap apart and, once the column has
 * three, records their positions as start seats and sets a wrap point. Each update call moves
 * every item by scrollSpeed, moves items that pass the wrap point back to the top, and destroys
 * HideDelete items instead. A call with isEndUpdate stops scrolling and runs executeShake, which
 * seats items 4 to 6 and shakes them; its completion hides items 0 to 3 and dispatches
 * tiger_trun_finish. seatIndex is also used as an index into itemList, and resetData renumbers it
 * to match list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FrameWork;
using Monster;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TigerCol : MonoBehaviour
{
	public int colNum;

	private Vector3 swapSeatPoint;
	
	private Vector3 startSeatPoint1;
	private Vector3 startSeatPoint2;
	private Vector3 startSeatPoint3;

	private List<TigerItem> itemList = new List<TigerItem>();

	private bool _scrollUpToDown;

	private float itemGap = 150f;
	private float scrollSpeed = 38f;

	void Awake()
	{
	}
	
	public void showResultBorderLight()
	{
		GameResManager.Self.loadLightItemBOrder(delegate(GameObject ob)
		{
			// itemList[6] is the item that executeShake puts in the middle seat.
			ob.transform.parent = itemList[6].transform;
			ob.transform.localScale = Vector3.one;
			ob.transform.localPosition = Vector3.zero;
		});
	}

	public List<TigerItem> ItemList
	{
		get { return itemList; }
	}

	private bool isTriggerStopNormal;
	public bool IsTriggerStopNormal
	{
		get { return isTriggerStopNormal; }
	}

	public void removeRewardItem()
	{
		foreach (var t in itemList)
		{
		}
	}

	public void pushItem(TigerItem itemObj, bool scrollUpToDown)
	{
		_scrollUpToDown = scrollUpToDown;
		itemObj.UpToDown = scrollUpToDown;
		itemObj.transform.SetParent(transform);

		if (itemObj.IsResultItem)
		{
			// Result items get seats 6 to 8 in arrival order: with 6 items already pushed the seat
			// is 6, with 7 it is 7, with 8 it is 8, and with 9 it is 6 again.
			itemObj.seatIndex = (itemList.Count() - 6) % 3 == 0 ? 6 : (itemList.Count() - 6) % 3 + 6;
		}
		else
		{
			itemObj.seatIndex = itemList.Count();
		}

		Vector3 pos;
			
		int curC = itemList.Count();
		if (scrollUpToDown)
		{
			// Scrolling down, the items stack upward: items 0, 1 and 2 land at y -150, 0 and 150;
			// the other direction mirrors this.
			pos = new Vector3(0, -itemGap + curC * itemGap, 0);
		}
		else
		{
			pos = new Vector3(0, itemGap - curC * itemGap, 0);
		}
		itemObj.transform.localPosition = pos;

		itemList.Add(itemObj);

		// Seats are captured once, when the third item arrives; swapSeatPoint sits one gap beyond
		// item 0, e.g. y -300 when scrolling down.
		if (itemList.Count() == 3)
		{
			swapSeatPoint = _scrollUpToDown ? itemList[0].transform.localPosition + new Vector3(0f, -itemGap, 0f) 
				: itemList[0].transform.localPosition + new Vector3(0f, itemGap, 0f);
			
			startSeatPoint1 = itemList[0].transform.localPosition + Vector3.zero;
			startSeatPoint2 = itemList[1].transform.localPosition + Vector3.zero;
			startSeatPoint3 = itemList[2].transform.localPosition + Vector3.zero;
		}
	}

	public void resetData()
	{
		isTriggerStopNormal = false;
		int i = 0;
		foreach (var tigerItem in itemList)
		{
			tigerItem.seatIndex = i++;
		}
	}
	
	public void setDeleteFlag()
	{
		for (var i = 0; i < itemList.Count; i++)
		{
			itemList[i].isDelete = true;
		}
	}

	/// <summary>
	/// 删除上次状态的卡
	/// </summary>
	public void deleteOldCard()
	{
		// Marked items are gathered first and removed afterwards, because itemList cannot change
		// inside its own foreach.
		var tigerItems = new List<TigerItem>();
		foreach (var itemObj in itemList)
		{
			if (itemObj.isDelete)
			{
				tigerItems.Add(itemObj);
			}
		}
		while (tigerItems.Count > 0)
		{
			itemList.Remove(tigerItems[0]);
			Destroy(tigerItems[0].gameObject);
			tigerItems.RemoveAt(0);
		}
	}

	public void update(bool isEndUpdate = false)
	{
		// Once the column has stopped, further calls do nothing until resetData clears the flag.
		if (isTriggerStopNormal)
		{
			return;
		}
		
		if (isEndUpdate)
		{
			isTriggerStopNormal = true;
			executeShake();
			return;
		}
		var list = new List<TigerItem>();
		foreach (var gob in itemList)
		{
			gob.hideLight();
			if (_scrollUpToDown)
			{
				gob.transform.localPosition += new Vector3(0, -scrollSpeed, 0);
			}
			else
			{
				gob.transform.localPosition += new Vector3(0, scrollSpeed, 0);
			}
			

			/*
			 * 有结果数据来了，本质上找到6号位做动作就是了，不需要找中间的中间线
			 */
			if (!gob.HideDelete && isEndUpdate && gob.IsResultItem)
			{
				// 找到中间的结果奖励，这里其实就是6号位了，因为他是最后一个结果的元素
				if (_scrollUpToDown)
				{
					if (gob.transform.localPosition.y <= startSeatPoint1.y && gob.seatIndex == 6)
					{
						isTriggerStopNormal = true;
						executeShake();
						break;
					}
				}

				if (!_scrollUpToDown)
				{
					if (gob.transform.position.y >= startSeatPoint1.y && gob.seatIndex == 6)
					{
						isTriggerStopNormal = true;
						executeShake();
						break;
					}
				}
			}
			
			
			// 向下滚动
			if (_scrollUpToDown)
			{
				// Past the wrap point, an item either rejoins the top of the column or, if it is
				// HideDelete, is queued for destruction after the loop.
				if (gob.transform.localPosition.y < swapSeatPoint.y)
				{
					if (!gob.HideDelete)
					{
						resetPointSeatToListTop(gob);
					}
					else
					{
						list.Add(gob);
					}
				}
			}
			// 向上滚动
			if (!_scrollUpToDown)
			{
				if (gob.transform.localPosition.y > swapSeatPoint.y)
				{
					if (!gob.HideDelete)
					{
						resetPointSeatToListTop(gob);
					}
					else
					{
						list.Add(gob);
					}
				}
			}
		}

		while (list.Count > 0)
		{
			itemList.Remove(list[0]);
			Destroy(list[0].gameObject);
			list.Remove(list[0]);
		}
	}

	void executeShake()
	{
		var pos1 = startSeatPoint1;
		var pos2 = startSeatPoint2;
		var pos3 = startSeatPoint3;
			
		// Item 6 goes to the middle seat (startSeatPoint2), and items 4 and 5 go to the outer
		// seats.
		itemList[4].transform.localPosition = pos1 + new Vector3(0, 0, 0);
		itemList[5].transform.localPosition = pos3 + new Vector3(0, 0, 0);
		itemList[6].transform.localPosition = pos2 + new Vector3(0, 0, 0);

		float time = 0.3f;
		float rate = 10f;
		iTween.ShakePosition(itemList[4].gameObject, iTween.Hash("y", rate, "time", time));
		iTween.ShakePosition(itemList[5].gameObject, iTween.Hash("y", rate, "time", time));
		// Only item 6's shake names a completion callback, so shakeFinish runs once per column.
		iTween.ShakePosition(itemList[6].gameObject, iTween.Hash("y", rate, "time", time,
				"oncompletetarget", gameObject, "oncomplete", "shakeFinish"));// 因为是同时认为主位结果滚动结束后开始抖动证明这里已经确定是5，6正中央
	}

	public void resetResultView()
	{
		var pos1 = startSeatPoint1;
		var pos2 = startSeatPoint2;
		var pos3 = startSeatPoint3;
			
		itemList[4].transform.localPosition = pos1 + new Vector3(0, 0, 0);
		itemList[5].transform.localPosition = pos3 + new Vector3(0, 0, 0);
		itemList[6].transform.localPosition = pos2 + new Vector3(0, 0, 0);

		NewGameEventManager.DispatchEvent("tiger_trun_finish", null);
	}
	
	public void shakeFinish()
	{
		resetResultView();
		
		// Hides items 0 to 3 once the seated items are back in their places.
		itemList[0].gameObject.SetActive(false);
		itemList[1].gameObject.SetActive(false);
		itemList[2].gameObject.SetActive(false);
		itemList[3].gameObject.SetActive(false);
	}

	private void resetPointSeatToListTop(TigerItem gob)
	{
		TigerItem anchor;
		float pendingMove = 0;

		// Seat 0 follows the last item. E.g. scrolling down with that item still at y 150, the
		// wrapped item lands at 262; after the last item's 38 step, the gap is 150 again.
		if (gob.seatIndex == 0)
		{
			anchor = itemList[itemList.Count() - 1];
			// The last item has not been moved yet this frame, so allow for its coming step.
			pendingMove = scrollSpeed;
		}
		else
		{
			// Other seats follow the previous list item, which has already moved this frame, so no
			// allowance is needed.
			anchor = itemList[gob.seatIndex - 1];
		}

		if (_scrollUpToDown)
		{
			gob.transform.localPosition = anchor.transform.localPosition + new Vector3(0, itemGap - pendingMove, 0);
		}
		else
		{
			gob.transform.localPosition = anchor.transform.localPosition + new Vector3(0, -itemGap + pendingMove, 0);
		}
	}
}
