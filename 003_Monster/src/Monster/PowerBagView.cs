/*
 * Shows the power-bag shop list. Start waits 0.15 s, then a coroutine requests one item prefab per
 * PowerBagCtrl.Items entry, one per frame, and refresh fills, sorts and parents the created items.
 * The content is then sized for scrolling. Buy-count updates re-run refreshUI on every item.
 */
using System.Collections;
using System.Collections.Generic;
using FrameWork;
using UnityEngine;

namespace Monster
{
    public class PowerBagView : View
    {
        public Transform content;
        
        /// <summary>
        /// Filled by createItem in load-callback order. refresh sorts it.
        /// </summary>
        private List<PowerBagItem> itemList;
        private int loadTimeIndex;

        protected override void Awake()
        {
            base.Awake();
            Controller<PowerBagCtrl>.Self.addView(this);
        }

        /// <summary>
        /// The list is created and the event registered in Start, so a buy-count update before
        /// Start has nothing to refresh.
        /// </summary>
        private void Start()
        {
            itemList = new List<PowerBagItem>();
            onEvent(E_Cmd.updateItemBuyCount, refreshAllItems);
            // The timer id is kept so OnDestroy can cancel a load that has not started yet.
            loadTimeIndex = Timer.create(() => { StartCoroutine(loadItem()); }, 0.15f);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Timer.cancle(loadTimeIndex);
            StopCoroutine(loadItem());
        }

        /// <summary>
        /// refresh indexes itemList once for each entry in Items, so it needs createItem to have
        /// run for every requested load by the time the loop ends.
        /// </summary>
        private IEnumerator loadItem()
        {
            int index = 0;
            while (index < Controller<PowerBagCtrl>.Self.Items.Count)
            {
                Singleton<ResManager>.Self.loadPrefab("Prefab/Items/PowerBagItem", createItem);
                index += 1;
                // Yielding any non-null value waits one frame, so one prefab request is issued per
                // frame.
                yield return 1;
            }
            refresh();
        }

        private void refresh()
        {
            for (int i = 0; i < Controller<PowerBagCtrl>.Self.Items.Count; i++)
            {
                itemList[i].setUI(Controller<PowerBagCtrl>.Self.Items[i]);
            }
            // Sorting before parenting makes the sibling order follow each config's mark.
            itemList.Sort();

            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].transform.SetParent(content, false);
            }
            AnimMono items = content.Get<AnimMono>();
            items.setItems(itemList);
            // Height is one row per item plus 10. Example: 4 items with deltaY -200 give 4 * 200 +
            // 10 = 810, with a fixed width of 940. Resetting the anchored position shows the top
            // of the list.
            content.Get<RectTransform>().sizeDelta = new Vector2(940f, itemList.Count * Mathf.Abs(items.deltaY) + 10f);
            content.Get<RectTransform>().anchoredPosition = Vector2.zero;
        }

        private void refreshAllItems()
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].refreshUI();
            }
        }

        private void createItem(GameObject o)
        {
            PowerBagItem item = o.Get<PowerBagItem>();
            itemList.Add(item);
        }
    }
}
