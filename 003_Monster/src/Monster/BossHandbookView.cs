/*
 * Builds the boss handbook grid. Awake registers the view with BossHandbookCtrl, and Start defers,
 * through a Timer, a coroutine that requests one item prefab per config entry, one request per
 * frame. createItem collects each instance as its load completes. Once all have arrived, refresh
 * fills the rows from the configs, sorts them by gold and parents them under content. ShowPage
 * then shows one ten-item page and sets the arrow buttons, and ShowNextPage moves between pages.
 */
using System.Collections;
using System.Collections.Generic;
using AppSettings;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
    public class BossHandbookView : View
    {
        public GameObject leftBtn;
        public GameObject rightBtn;
        
        public Transform content;
        private List<BossHandbookItem> itemList;
        private int loadTimeIndex;

        private int page;
        private int pageCount = 10;
        
        protected override void Awake()
        {
            base.Awake();
            BossHandbookCtrl.Self.addView(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Timer.cancle(loadTimeIndex);
            StopCoroutine(loadItem());
        }

        void Start()
        {
            itemList = new List<BossHandbookItem>();
        
            loadTimeIndex = Timer.create(() =>
            {
                StartCoroutine(loadItem());
            }, 0.15f, false, false, 1);
        }

        /// <summary>
        /// One prefab load is requested each frame, one per config entry; refresh waits until every
        /// load has called createItem.
        /// </summary>
        private IEnumerator loadItem()
        {
            var ii = 0;
            while (ii < BossHandbookCtrl.Self.ItemList().Count)
            {
                ResManager.Self.loadPrefab("Prefab/Items/BossHandbookItem",
                    createItem);
                ii++;
                yield return 1;
            }
            while (itemList.Count < ii) yield return null;

            refresh();
        }

        private void refresh()
        {
            for (var i = 0; i < BossHandbookCtrl.Self.ItemList().Count; i++)
            {
                // Rows are filled in arrival order, so row i gets config i; the Sort below then
                // reorders them by gold.
                var conf = GameConfigMonsterHeadSettings.Get(BossHandbookCtrl.Self.ItemList()[i].ID);
                
                itemList[i].setUI(conf);
            }
            
            itemList.Sort();
            for (var i = 0; i < itemList.Count; i++)
            {
                // Passing false keeps each prefab's local layout relative to the grid instead of
                // its world position.
                itemList[i].transform.SetParent( content, false );
            }
            
            ShowPage();
        }
        
        public  void ShowPage()
        {
            // Arrows hide at the ends: with 23 items the page count is CeilToInt(2.3) = 3, so the
            // right arrow hides on page 2 and the left arrow on page 0.
            leftBtn.SetActive(!(page == 0));
            rightBtn.SetActive(!(page == Mathf.CeilToInt((float)itemList.Count / pageCount) - 1));

            for (int i = 0; i < itemList.Count; i++)
            {
                // Only indices from page*10 to page*10+9 stay active; e.g. page 1 shows items 10
                // to 19.
                if (i >= page*pageCount && i < (page*pageCount+pageCount))
                {
                    itemList[i].gameObject.SetActive(true);
                }
                else
                {
                    itemList[i].gameObject.SetActive(false);
                }
                
            }
            
            itemList.Sort();
        }

        public void ShowNextPage(int add)
        {
            // add is applied as a signed offset to page before the page is redrawn.
            page += add;
            ShowPage();
        }
        
        void createItem( GameObject o )
        {
            var item = o.Get<BossHandbookItem>();
            itemList.Add(item);
        }
    }
}
