/// <summary>
/// 火炮倍率说明
/// </summary>

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

namespace Monster
{
    /// <summary>
    /// Lists the multiplier items from the controller. Items are loaded one per frame after a short
    /// delay, then sorted and handed to the entry animation.
    /// </summary>
    public class WeaponRateView : View
    {
        public ScrollRect scrollRect;

        public Transform content;

        private List<WeaponRateItem> itemList;

        private int loadTimeIndex = 0;

        private AnimMono anim;

        protected override void Awake()
        {
            base.Awake();
            Controller<WeaponRateCtrl>.Self.addView(this);
        }

        /// <summary>
        /// Loading waits 0.15 s after Start. The timer index is kept so OnDestroy can cancel it.
        /// </summary>
        void Start()
        {
            onEvent(EventID.USER_INFO_UPDATE, refreshAllItem);
            itemList = new List<WeaponRateItem>();
            loadTimeIndex = Timer.create(delegate
            {
                StartCoroutine(loadItem());
            }, 0.15f);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Timer.cancle(loadTimeIndex);
            StopCoroutine(loadItem());
        }

        private void refreshView()
        {
            // Scrolling stays off while the entry animation runs. animCallback turns it back on
            // when the animation finishes.
            scrollRect.enabled = false;
            anim = content.Get<AnimMono>();
            for (int i = 0; i < Controller<WeaponRateCtrl>.Self.Items.Count; i++)
            {
                // itemList is indexed by the controller's item positions, so it must already hold
                // at least Items.Count loaded items here.
                itemList[i].setUI(Controller<WeaponRateCtrl>.Self.Items[i]);
            }
            refreshAllItem();
            // 排序
            itemList.Sort();
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].transform.SetParent(content, false);
            }
            anim.setItems(itemList);
            anim.finishCallback = animCallback;
        }

        private void animCallback()
        {
            scrollRect.enabled = true;
        }

        public void refreshAllItem()
        {
            Controller<WeaponRateCtrl>.Self.activeItemCount = itemList.Count;
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].refreshUI();
            }
            // Content height is one row per active item plus 10 px. For example, 5 items with
            // deltaY -120 give 5 * 120 + 10 = 610. This reads anim, so anim must be set first.
            content.Get<RectTransform>().sizeDelta = new Vector2(930, Controller<WeaponRateCtrl>.Self.activeItemCount * Mathf.Abs(anim.deltaY) + 10);
            content.Get<RectTransform>().anchoredPosition = Vector2.zero;
        }

        IEnumerator loadItem()
        {
            int index = 0;
            while (index < Controller<WeaponRateCtrl>.Self.Items.Count)
            {
                // One prefab is requested per controller item. createItem appends each one to
                // itemList as its load completes.
                Singleton<ResManager>.Self.loadPrefab("Prefab/Items/WeaponRateItem", createItem);
                index++;
                yield return 1;
            }
            refreshView();
        }

        private void createItem(GameObject o)
        {
            WeaponRateItem item = o.Get<WeaponRateItem>();
            itemList.Add(item);
        }

    }
}
