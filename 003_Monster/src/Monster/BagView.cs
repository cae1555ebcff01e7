/*
 * Builds the bag panel from BagCtrl and BagModel data. Awake registers the view with BagCtrl, and
 * Start subscribes refreshAllItem to the refreshBag command. Start also sets a one-shot 0.15 s
 * timer that runs the loadItem coroutine, which requests one BagItem prefab for each
 * BagCtrl.BagItems entry and then calls refreshView. refreshView fills each item from its config
 * setting and its BagModel count, sorts and reparents the items, sizes the content, and hands the
 * items to AnimMono. Later refreshes only update counts.
 */
using System.Collections;
using System.Collections.Generic;
using FrameWork;
using Monster;
using UnityEngine;
using UnityEngine.UI;
using AppSettings;

namespace Monster
{
    public class BagView : View
    {
        public ScrollRect scrollRect;

        public Transform content;

        private List<BagItem> itemList;

        private int loadTimeIndex;

        protected override void Awake()
        {
            base.Awake();
            Controller<BagCtrl>.Self.addView(this);
        }

        private void Start()
        {
            onEvent(E_Cmd.refreshBag, new System.Action(refreshAllItem));
            itemList = new List<BagItem>();
            loadTimeIndex = Timer.create(new System.Action(() =>
            {
                StartCoroutine(loadItem());
            }), 0.15f, false, false, 1, null);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Cancels the pending load timer so loadItem is not started after the view is
            // destroyed.
            Timer.cancle(loadTimeIndex);
            StopCoroutine("loadItem");
        }

        private void refreshView()
        {
            for (int i = 0; i < Controller<BagCtrl>.Self.BagItems.Count; i++)
            {
                int ID = Controller<BagCtrl>.Self.BagItems[i].ID;
                GameConfigItemBaseSetting setting = GameConfigItemBaseSettings.Get(ID);
                int count = 0;
                if (Model<BagModel>.Self.itemsDic.ContainsKey(ID))
                {
                    count = Model<BagModel>.Self.itemsDic[ID].itemCount;
                }
                else
                {
                    count = 0;
                }
                // Assumes createItem has already added one item for each BagItems entry, so the
                // indexes line up.
                itemList[i].setUI(setting, count);
            }
            // Reorders by BagItem's own comparison, then reparents in that order so the sibling
            // order matches.
            itemList.Sort();
            for (int j = 0; j < itemList.Count; j++)
            {
                itemList[j].transform.SetParent(content, false);
            }
            // Scrolling stays off while AnimMono plays, and animCallback turns it back on.
            scrollRect.enabled = false;
            AnimMono animMono = content.Get<AnimMono>();
            animMono.setItems(itemList);
            animMono.finishCallback = animCallback;

            // Height is rows × row spacing + 50. For example, 10 items with repeatX 4 and deltaY
            // -150 give ceil(2.5) = 3 rows, so the height is 450 + 50 = 500.
            content.Get<RectTransform>().sizeDelta = new Vector2(966, Mathf.Ceil(itemList.Count / (float)animMono.repeatX) * Mathf.Abs(animMono.deltaY)+50);

            content.Get<RectTransform>().anchoredPosition = Vector2.zero;
        }

        private void animCallback()
        {
            scrollRect.enabled = true;
        }

        public void refreshAllItem()
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                int ID = itemList[i].Id;
                int count = 0;
                // Items absent from BagModel show a count of zero.
                if (Model<BagModel>.Self.itemsDic.ContainsKey(ID))
                {
                    count = Model<BagModel>.Self.itemsDic[ID].itemCount;
                }
                else
                {
                    count = 0;
                }
                itemList[i].refreshUI(count);
            }
        }

        private void createItem(GameObject o)
        {
            BagItem bagItem = o.Get<BagItem>();
            itemList.Add(bagItem);
        }

        private IEnumerator loadItem()
        {
            for (int i = 0; i < Controller<BagCtrl>.Self.BagItems.Count; i++)
            {
                Singleton<ResManager>.Self.loadPrefab("Prefab/Items/BagItem", createItem);
                // Waits one frame between prefab requests, so the loads are spread across frames.
                yield return 1;
            }
            refreshView();
        }
    }
}
