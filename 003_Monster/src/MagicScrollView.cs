/*
 * Drives a group of scroll lists. initScrollListView finds each entry's Viewport/Content child,
 * adds a ScrollList there if it is missing, and initializes it with view data starting at 0.
 * startPlay then gives the list at each index the result value at the same index and starts it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MagicScrollView : MonoBehaviour {

    public List<GameObject> scrollList;   
    private int perListItemCount = 3; 
    private int perListDataCount = 10;


    public void startPlay(List<int> result)
    {
        for (int i = 0; i < scrollList.Count; ++i)
        {
            var Content = scrollList[i].transform.Find("Viewport/Content").gameObject;
            var scroll = Content.GetComponent<ScrollList>();
            if (scroll)
            {
                // result needs at least as many entries as scrollList; any extra values are
                // ignored.
                var index = result[i];
                scroll.setResult(index);
                scroll.startPlay();
            }
        }
    }

    public void initScrollListView()
    {
        for (int i = 0; i < scrollList.Count; ++i)
        {
            var Content = scrollList[i].transform.Find("Viewport/Content").gameObject;
            var scroll = Content.GetComponent<ScrollList>();
            if (scroll == null)
            {
                Content.AddComponent<ScrollList>();
                scroll = Content.GetComponent<ScrollList>();
            }
            scroll.initScrollList(Content, -42, -42, 74, 1, perListDataCount, 1.2f);
            scroll.initViewData(0);
        }
    }
}
