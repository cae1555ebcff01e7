/*
 * Shows the shop's three tabs, each a list of ShopItem rows built from one of ShopCtrl's setting
 * lists. Start subscribes to the page and buy-count events, and a 0.15 second timer then opens
 * ShopCtrl's current page. The first time a page opens, a coroutine requests one shopItem prefab
 * per frame and each callback appends a row to that page's list. When the list size matches the
 * setting count, refreshContent sorts, fills, parents and sizes the rows. Later visits only reset
 * the scroll position and replay the animation.
 */
namespace Monster
{
    using System.Collections;
    using System.Collections.Generic;
    using FrameWork;
    using UnityEngine;

    public class ShopView : View
    {
        public GameObject coinPage;
        public GameObject diamondPage;
        public GameObject otherPage;
        public Transform coinContent;
        public Transform diamondContent;
        public Transform otherContent;

        /// <summary>
        /// Rows per tab, kept in load order until refreshContent sorts them; their counts are
        /// compared with ShopCtrl's lists to decide whether a page still needs loading.
        /// </summary>
        private List<ShopItem> coinItems;
        private List<ShopItem> diamondItems;
        private List<ShopItem> otherItems;
        private int loadTimeIndex;
        private int currentPageIndex;
        /// <summary>
        /// Set when a tab's loader starts, so a repeated showPage before loading completes cannot
        /// start a second coroutine.
        /// </summary>
        private bool coinLoadStarted;
        private bool diamondLoadStarted;
        private bool otherLoadStarted;

        protected override void Awake()
        {
            base.Awake();
            Controller<ShopCtrl>.Self.addView(this);
        }

        private void Start()
        {
            onEvent(E_Cmd.showShopPage, showPage);
            onEvent(E_Cmd.updateItemBuyCount, refreshAllItems);

            coinItems = new List<ShopItem>();
            diamondItems = new List<ShopItem>();
            otherItems = new List<ShopItem>();

            sendEvent(GameEvent.ACTIVE_TAB, E_Cmd.showShopPage, Controller<ShopCtrl>.Self.curPage);

            // The timer id is kept so OnDestroy can cancel the delayed first showPage.
            loadTimeIndex = Timer.create(() =>
            {
                showPage(Controller<ShopCtrl>.Self.curPage);
            }, 0.15f,false,false);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Timer.cancle(loadTimeIndex);
            StopCoroutine("loadCoinItem");
            StopCoroutine("loadDiamondItem");
            StopCoroutine("loadOtherItem");
        }

        private void showPage(int param)
        {
            coinPage.SetActive(param == 1);
            diamondPage.SetActive(param == 2);
            otherPage.SetActive(param == 3);

            // currentPageIndex starts at 0, so the first call with 1, 2 or 3 always continues;
            // repeat calls for the open page only toggle visibility.
            if(currentPageIndex == param)
            {
                return;
            }
            currentPageIndex = param;
            if (param == 1)
            {
                // Fewer rows than settings means the page was never fully built, so the loader is
                // started once; otherwise the built list is scrolled back to the top and its
                // animation replayed.
                if (coinItems.Count < Controller<ShopCtrl>.Self.ShopCoins.Count)
                {
                    if (!coinLoadStarted)
                    {
                        coinLoadStarted = true;
                        StartCoroutine(loadCoinItem());
                    }
                }
                else
                {
                    coinContent.Get<RectTransform>().anchoredPosition = Vector2.zero;
                    coinContent.Get<AnimMono>().playAnim();
                }
            }

            if (param == 2)
            {
                if (diamondItems.Count < Controller<ShopCtrl>.Self.ShopDiamonds.Count)
                {
                    if (!diamondLoadStarted)
                    {
                        diamondLoadStarted = true;
                        StartCoroutine(loadDiamondItem());
                    }
                }
                else
                {
                    diamondContent.Get<RectTransform>().anchoredPosition = Vector2.zero;
                    diamondContent.Get<AnimMono>().playAnim();
                }
            }
            if (param == 3)
            {
                if (otherItems.Count < Controller<ShopCtrl>.Self.ShopOthers.Count)
                {
                    if (!otherLoadStarted)
                    {
                        otherLoadStarted = true;
                        StartCoroutine(loadOtherItem());
                    }
                }
                else
                {
                    otherContent.Get<RectTransform>().anchoredPosition = Vector2.zero;
                    otherContent.Get<AnimMono>().playAnim();
                }
            }
        }

        /// <summary>
        /// Runs on updateItemBuyCount, so the rows of all three tabs, hidden ones included,
        /// re-check whether they can still be bought.
        /// </summary>
        private void refreshAllItems()
        {
            for (int i = 0; i < coinItems.Count; i++)
            {
                coinItems[i].refreshUI();
            }

            for (int i = 0; i < diamondItems.Count; i++)
            {
                diamondItems[i].refreshUI();
            }

            for (int i = 0; i < otherItems.Count; i++)
            {
                otherItems[i].refreshUI();
            }

        }

        private void refreshContent(Transform content, List<ShopItem> items, List<AppSettings.GameConfigShopRechargeSetting> settings)
        {
            // The sort uses ShopItem.CompareTo before setUI runs, and settings[i] is then assigned
            // by position in the sorted list.
            items.Sort();
            for (int i = 0; i < items.Count; i++)
            {
                items[i].setUI(settings[i]);
                items[i].gameObject.setParent(content, false);
            }
            AnimMono animMono = content.Get<AnimMono>();
            animMono.setItems(items);

            // Height is one row per repeatX items plus 100. Example: 7 items with repeatX 3 and
            // deltaY -250 give ceil(7/3) = 3 rows, so 3*250+100 = 850.
            content.Get<RectTransform>().sizeDelta = new Vector2(1000, Mathf.Ceil(items.Count / (float)animMono.repeatX) * Mathf.Abs(animMono.deltaY) + 100);

            content.Get<RectTransform>().anchoredPosition = Vector2.zero;
        }

        private void createCoinItem(GameObject o)
        {
            var item = o.Get<ShopItem>();
            coinItems.Add(item);
        }
        private void createDiamondItem(GameObject o)
        {
            var item = o.Get<ShopItem>();
            diamondItems.Add(item);
        }
        private void createOtherItem(GameObject o)
        {
            var item = o.Get<ShopItem>();
            otherItems.Add(item);
        }

        private void resortCoinItem()
        {
            if (coinItems.Count == Controller<ShopCtrl>.Self.ShopCoins.Count)
            {
                refreshContent(coinContent, coinItems, Controller<ShopCtrl>.Self.ShopCoins);
            }
        }
        private void resortDiamondItem()
        {
            if (diamondItems.Count == Controller<ShopCtrl>.Self.ShopDiamonds.Count)
            {
                refreshContent(diamondContent, diamondItems, Controller<ShopCtrl>.Self.ShopDiamonds);
            }
        }
        private void resortOtherItem()
        {
            if (otherItems.Count == Controller<ShopCtrl>.Self.ShopOthers.Count)
            {
                refreshContent(otherContent, otherItems, Controller<ShopCtrl>.Self.ShopOthers);
            }
        }

        /// <summary>
        /// Requests one prefab per frame, because yielding a non-null value waits one frame;
        /// createCoinItem handles each result. The count check in resortCoinItem builds the page
        /// only if every callback has already added its row.
        /// </summary>
        IEnumerator loadCoinItem()
        {
            int index = 0;
            while (index < Controller<ShopCtrl>.Self.ShopCoins.Count)
            {
                ResManager.Self.loadPrefab("Prefab/Items/shopItem", createCoinItem);
                index++;
                yield return 1;
            }
            resortCoinItem();
        }

        IEnumerator loadDiamondItem()
        {
            int index = 0;
            while (index < Controller<ShopCtrl>.Self.ShopDiamonds.Count)
            {
                ResManager.Self.loadPrefab("Prefab/Items/shopItem", createDiamondItem);
                index++;
                yield return 1;
            }
            resortDiamondItem();
        }

        IEnumerator loadOtherItem()
        {
            int index = 0;
            while (index < Controller<ShopCtrl>.Self.ShopOthers.Count)
            {
                ResManager.Self.loadPrefab("Prefab/Items/shopItem", createOtherItem);
                index++;
                yield return 1;
            }
            resortOtherItem();
        }
    }

}
