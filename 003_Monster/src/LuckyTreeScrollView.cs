/*
 * Drives the reels under each scrollList entry through a ScrollList component on its
 * Viewport/Content child. initScrollListView adds the component where it is missing and sets it
 * up. startPlay then gives each reel its result and starts it.
 */
using System.Collections.Generic;
using FrameWork;
using UnityEngine;


public class LuckyTreeScrollView : MonoBehaviour
{
    public List<GameObject> scrollList;
    int perListItemCount = 3;
    int perListDataCount =10;
	public void startPlay(List<int> result)
    {
        for (int si = 0; si < this.scrollList.Count; si++)
        {
            var effectObj = this.scrollList[si].transform.Find("Viewport/Content").gameObject;
            ScrollList scrollList = effectObj.GetComponent<ScrollList>();
            if (scrollList)
            {
                // result is indexed by reel position, so it needs a value for every scrollList
                // entry. Entries without a ScrollList component are skipped.
                int results = result[si];
                scrollList.setResult(results);
                scrollList.startPlay();
            }
        }
    }

    public void initScrollListView()
    {
        for (int si = 0; si < this.scrollList.Count; si++)
        {
            var effectObj = this.scrollList[si].transform.Find("Viewport/Content").gameObject;
            ScrollList scrollList = effectObj.GetComponent<ScrollList>();
            if (scrollList == null)
            {
                effectObj.AddComponent<ScrollList>();
                scrollList = effectObj.GetComponent<ScrollList>();
            }
            scrollList.initScrollList(effectObj, -42, -42, 74, 1, 10, 1.2f);
            scrollList.initViewData(0);
        }
    }



}
