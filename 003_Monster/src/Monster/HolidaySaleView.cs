/*
 * Builds the holiday sale list. After a 0.15 s timer, a coroutine requests one item prefab per
 * controller item, one per frame. createItem collects the rows, and refresh fills them, sorts them
 * by price, reparents them under content and sizes content for the AnimMono layout. A
 * purchase-count event re-runs refreshUI on every row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AppSettings;
using FrameWork;

namespace Monster
{
    public class HolidaySaleView : View
    {
        public Transform content;

        private List<HolidaySaleItem> itemList;

        private int loadTimeIndex;

        protected override void Awake()
        {
            base.Awake();
            // Registers with the controller so that HolidaySaleCtrl.MyView returns this view.
            Controller<HolidaySaleCtrl>.Self.addView(this);
        }

        // Use this for initialization
        void Start()
        {
            onEvent(E_Cmd.updateItemBuyCount, refreshAllItems);

            itemList = new List<HolidaySaleItem>();
            // The timer handle is kept so that OnDestroy can cancel loading that has not started
            // yet.
            loadTimeIndex = Timer.create(() => {
                StartCoroutine(loadItem());
            }, 0.15f, false);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Timer.cancle(loadTimeIndex);
            StopCoroutine(loadItem());
        }

        void refresh()
        {
            for (int i = 0; i < Controller<HolidaySaleCtrl>.Self.Items.Count; i++)
            {
                // refresh indexes itemList by controller item position, so every loadPrefab
                // callback must have added its row before this point.
                GameConfigShopRechargeSetting conf = GameConfigShopRechargeSettings.Get(Controller<HolidaySaleCtrl>.Self.Items[i].ID);
                itemList[i].setUI(conf);
            }

            // Sort uses HolidaySaleItem.CompareTo. List.Sort is unstable, so rows with equal
            // prices may end up in either order.
            itemList.Sort();

            for (int i = 0; i < itemList.Count; i++)//move to last
            {
                // Reparenting in sorted order puts each row last among content's children, so the
                // sibling order matches the sorted list.
                itemList[i].transform.SetParent(content, false);
            }

            AnimMono anim = content.Get<AnimMono>();
            if (anim != null)
            {
                anim.setItems(itemList);

                // The width is the row count times the absolute step. For example, 5 rows with
                // deltaX -300 give a width of 1500.
                content.Get<RectTransform>().sizeDelta = new Vector2(itemList.Count * Mathf.Abs(anim.deltaX), 0);
                content.Get<RectTransform>().anchoredPosition = Vector2.zero;
            }
        }

        private void refreshAllItems()
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].refreshUI();
            }
        }

        void createItem(GameObject o)
        {
            HolidaySaleItem item = o.Get<HolidaySaleItem>();

            itemList.Add(item);
        }

        IEnumerator loadItem()
        {
            int i = 0;
            while (i < Controller<HolidaySaleCtrl>.Self.Items.Count)
            {
                Singleton<ResManager>.Self.loadPrefab("Prefab/Items/HolidaySaleItem", createItem);
                i++;
                // Yielding once per request spreads the prefab loads over separate frames.
                yield return 1;
            }

            refresh();
        }
    }
}
