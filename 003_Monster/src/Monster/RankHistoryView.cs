/*
 * Lists the previous period's ranking for RankModel.currType, read from RankLastModel. Start sets
 * the title and hands Timer.create a callback that starts loadItem. That coroutine requests one
 * row prefab per entry, a frame apart, then calls refresh, which fills each loaded row and sizes
 * the content. OnDestroy cancels the timer through the saved index.
 */
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using UnityEngine.UI;
using System.Collections;

namespace Monster
{
    public class RankHistoryView : View
    {
        public Transform content;
        public Text title;
        private List<RankHistoryItem> _itemList;
        private List<BaseGameRankVo> _list;
        /// <summary>
        /// Index returned by Timer.create, kept so OnDestroy can cancel it.
        /// </summary>
        private int loadTimeIndex = 0;
        protected override void Awake()
        {
            base.Awake();
            _itemList = new List<RankHistoryItem>();
        }

        void Start()
        {
            initView();
            loadTimeIndex = Timer.create(() =>
            {
                StartCoroutine(loadItem());
            }, 0.3f);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Timer.cancle(loadTimeIndex);
            StopCoroutine(loadItem());
        }

        private void initView()
        {
            string currType = Model<RankModel>.Self.currType;
            _list = Model<RankLastModel>.Self.getRanks(currType);
            // Day types share one title, weekly types another and monthly types a third. Any other
            // type, such as redpag, keeps the title already on the Text.
            if (currType == "joy_day")
            {
                title.text = "昨日中奖";
            }
            else if (currType == "joy_week")
            {
                title.text = "上周中奖";
            }
            else if (currType == "joy_month")
            {
                title.text = "上月中奖";
            }
            else if (currType == "lucky_week") {
                title.text = "上周中奖";
            }
            else if (currType == "honor_week") {
                title.text = "上周中奖";
            }
            else if (currType == "super_day")
            {
                title.text = "昨日中奖";
            }
            else if (currType == "super_week")
            {
                title.text = "上周中奖";
            }
            else if (currType == "super_month")
            {
                title.text = "上月中奖";
            }
        }

        private void refresh()
        {
            // Walks the rows that have arrived so far and pairs row i with entry i, while the
            // entry list alone sets the height.
            for (int i = 0; i < _itemList.Count; i++)
            {
                _itemList[i].setUI(_list[i]);
                _itemList[i].transform.SetParent(content, false);
            }
            // 50 units per entry in a 605-wide box, so 12 entries give a height of 600; the
            // position is then reset to zero.
            content.Get<RectTransform>().sizeDelta = new Vector2(605, _list.Count * 50);
            content.Get<RectTransform>().anchoredPosition = Vector2.zero;
        }

        private void createItem(GameObject o)
        {
            RankHistoryItem item = o.Get<RankHistoryItem>();
            _itemList.Add(item);
        }

        private IEnumerator loadItem()
        {
            // With no ranks for the type, nothing is loaded and refresh is not called.
            if (_list != null)
            {
                for (int index = 0; index < _list.Count; index++)
                {
                    Singleton<ResManager>.Self.loadPrefab("Prefab/Items/RankHistoryItem", createItem);
                    // Waits a frame between prefab requests.
                    yield return 1;
                }
                refresh();
            }
        }
    }
}
