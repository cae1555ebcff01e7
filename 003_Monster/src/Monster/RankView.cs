/*
 * Shows the current ranking board, the player's own rank and value, and the reward rows. Awake
 * picks a starting board type from which game UIs are open, and Start sends it out with
 * selectRankPage and reqSystemPoint events. showRank clears old rows, sets texts and visible
 * content, and starts one prefab load per entry. loadVersion lets callbacks from an earlier
 * showRank be discarded, and once every current load arrives, reSortItem fills and lays out rows
 * from RankModel's current list.
 */
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using UnityEngine.UI;
using System;

namespace Monster
{
    public class RankView : View
    {
        public GameObject goldContent;
        public GameObject otherContent;
        public Text tipText;
        public GameObject btnHistory;

        public Image myIcon;
        public Image myFrame;

        public Text myRankDesc;
        public Text myRank;
        public Text myValue;

        /// <summary>
        /// Rows of the current load version, in arrival order.
        /// </summary>
        private List<RankItem> _rankItems;
        private int loadTimeIndex;

        private string type;
        /// <summary>
        /// Entry count of the latest showRank, which loadItemFinish compares against.
        /// </summary>
        private int needLoadCount;
        /// <summary>
        /// Incremented on each showRank; load callbacks compare the value they captured with it to
        /// spot stale loads.
        /// </summary>
        private int loadVersion;

        protected override void Awake()
        {
            base.Awake();
            _rankItems = new List<RankItem>();
            Model<RankModel>.Self.clear(this);
            // God1Green or Fruit1Green open selects joy_week; Fruit4Green, Fruit5Green or
            // LuckyMagicTree selects super_day; otherwise rich. If UIs from both groups are open,
            // the first test wins.
            if (Singleton<UIManager>.Self.isUIOpen("God1Green") || Singleton<UIManager>.Self.isUIOpen("Fruit1Green"))
            {
                type = "joy_week";
            }
            else if (Singleton<UIManager>.Self.isUIOpen("Fruit4Green") || Singleton<UIManager>.Self.isUIOpen("Fruit5Green") || Singleton<UIManager>.Self.isUIOpen("LuckyMagicTree"))
            {
                type = "super_day";
            }
            else
            {
                type = "rich";
            }
        }
        void Start()
        {
            sendEvent(E_Cmd.selectRankPage, type);
            initIcon();

            sendEvent(E_Cmd.reqSystemPoint, E_Cmd.selectRankPage, type);

            loadTimeIndex = Timer.create(() =>
            {

            }, 0.15f);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Timer.cancle(loadTimeIndex);
            StopCoroutine("loadItem");
        }

        private void initIcon()
        {
            Model<PlayerModel>.Self.getUserIcon(myIcon, Model<PlayerModel>.Self.Vo.avatar, Model<PlayerModel>.Self.Vo.head_url);
            Model<PlayerModel>.Self.getUserIconBorder(myFrame, Model<PlayerModel>.Self.Vo.avatarBorder);
        }

        /// <summary>
        /// Old rows are destroyed first, so _rankItems only ever holds rows of one version.
        /// needLoadCount and loadVersion are set before any load starts, so every callback of this
        /// call sees them.
        /// </summary>
        public void showRank(string type, List<BaseGameRankVo> rankList)
        {
            for (int i = 0; i < _rankItems.Count; i++)
            {
                Destroy(_rankItems[i].gameObject);
            }
            _rankItems.Clear();
            needLoadCount = rankList.Count;
            loadVersion++;

            var tipStr = string.Empty;
            // Each type sets its tip text and history-button label; types without a branch get a
            // fallback tip.
            if (type == "rich")
            {
                tipStr = "全服玩家持有金币排行";
            }
            else if (type == "joy_day")
            {
                tipStr = "糖果车金每天结算奖励";
                btnHistory.transform.F<Text>("Text").text = "昨日中奖";
            }
            else if (type == "joy_week")
            {
                tipStr = "糖果车赢金每周结算奖励";
                btnHistory.transform.F<Text>("Text").text = "上期中奖";
            }
            else if (type == "joy_month")
            {
                tipStr = "糖果车赢金每月结算奖励";
                btnHistory.transform.F<Text>("Text").text = "上期中奖";
            }
            else if (type == "lucky_week")
            {
                tipStr = "指挥所赢金每周结算奖励";
                btnHistory.transform.F<Text>("Text").text = "上期中奖";
            }
            else if (type == "honor_week") {
                tipStr = "兵工厂场赢金每周结算奖励";
                btnHistory.transform.F<Text>("Text").text = "上期中奖";
            }
            else if (type == "super_day") {
                tipStr = "狂欢园投入每日结算奖励";
                btnHistory.transform.F<Text>("Text").text = "昨日中奖";
            }
            else if (type == "super_week")
            {
                tipStr = "狂欢园投入每周结算奖励";
                btnHistory.transform.F<Text>("Text").text = "上周中奖";
            }
            else if (type == "super_month")
            {
                tipStr = "狂欢园投入每月结算奖励";
                btnHistory.transform.F<Text>("Text").text = "上期中奖";
            }
            else
            {
                tipStr = "未知排行榜分类";
                btnHistory.transform.F<Text>("Text").text = "上期中奖";
            }
            tipText.text = tipStr;

            // The rich board uses goldContent and every other type uses otherContent; the object
            // toggled is two levels above each content.
            goldContent.transform.parent.parent.gameObject.SetActive(type == "rich");
            otherContent.transform.parent.parent.gameObject.SetActive(type != "rich");

            btnHistory.SetActive(type != "rich");

            showList(type, rankList);
        }

        private void showList(string type,  List<BaseGameRankVo> rankList)
        {
            // The value comes from MyRankModel when it has one for the type. Without one, myValue
            // keeps its previous text unless the list is empty.
            var allVo = Model<MyRankModel>.Self.getVo(type);
            myRank.text = "未上榜";
            if (type == "rich")
            {
                myRankDesc.text = "我的金币";
            }
            else if (type == "redpag")
            {
                myRankDesc.text = "我的奖券";
            }
            else if (type == "super_month" || type == "super_day" || type == "super_week")
            {
                myRankDesc.text = "我的投入";
            }
            else
            {
                myRankDesc.text = "我的赢金";
            }
            if (allVo != null)
            {
                myValue.text = Functions.convertLongStr2ShortStr(allVo.val.ToString());
            }

            // An empty list shows a fallback value (player gold for rich, zero otherwise) and
            // returns before any row loads, so no rows appear and _rankItems stays empty.
            if (rankList.Count == 0)
            {
                if (type == "rich")
                {
                    myValue.text = Functions.convertLongStr2ShortStr(Model<PlayerModel>.Self.Vo.Gold.ToString());
                }
                else if (type == "redpag")
                {
                    myValue.text = "0券";
                }
                else
                {
                    myValue.text = "0";
                }
                return;
            } 

            // Position is 1-based and the last match wins: a player at index 4 shows rank 5. When
            // the player is absent, index stays 0 and the not-listed text remains.
            int index = 0;
            for (int i = 0; i < rankList.Count; i++)
            {
                BaseGameRankVo subVo = rankList[i];
                if (subVo.user_id == Model<PlayerModel>.Self.Vo.UserId)
                {
                    index = i + 1;
                }
            }
            if(index > 0)
            {
                myRank.text = index.ToString();
            }
            loadAllItem(type, rankList);
        }

        private void loadItemFinish(GameObject o)
        {
            _rankItems.Add(o.Get<RankItem>());
            // Only the callback that brings the count to needLoadCount lays out the rows.
            if (_rankItems.Count == needLoadCount)
            {
                reSortItem();
            }
        }

        private void reSortItem()
        {
            // Type and entries are read from RankModel rather than from the showRank arguments.
            // Rows are laid out only when the entry count there matches the number of loaded rows.
            string type = Model<RankModel>.Self.currType;
            List<BaseGameRankVo> rankList = Model<RankModel>.Self.getRanks(type);
            if (_rankItems.Count == rankList.Count)
            {

                Transform content = otherContent.transform;
                if (type == "rich")
                {
                    content = goldContent.transform;
                }
                for (int i = 0; i < _rankItems.Count; i++)
                {
                    BaseGameRankVo vo = rankList[i];
                    // Row i is given position i + 1 as its rank.
                    _rankItems[i].setUI(Model<RankModel>.Self.currType, i + 1, vo);
                    _rankItems[i].transform.SetParent(content, false);
                }

                if (type == "rich")
                {
                    goldContent.Get<RectTransform>().anchoredPosition = new Vector2(0, 0);

                    AnimMono ani = goldContent.Get<AnimMono>();

                    // Height is (entries / repeatX + 1) rows times |deltaY|, minus 100, using
                    // integer division: 10 entries with repeatX 3 and deltaY -120 give (3 + 1) *
                    // 120 - 100 = 380.
                    goldContent.Get<RectTransform>().sizeDelta = new Vector2(694, (rankList.Count / ani.repeatX + 1)
                        * Mathf.Abs(ani.deltaY) - 100);
                    goldContent.Get<RectTransform>().anchoredPosition = Vector2.zero;
                    ani.setItems(_rankItems);
                }
                else
                {
                    otherContent.Get<RectTransform>().anchoredPosition = new Vector2(0, 0);
                    AnimMono ani = otherContent.Get<AnimMono>();
                    otherContent.Get<RectTransform>().sizeDelta = new Vector2(694, (rankList.Count / ani.repeatX + 1)
                        * Mathf.Abs(ani.deltaY) - 100);
                    otherContent.Get<RectTransform>().anchoredPosition = Vector2.zero;
                    ani.setItems(_rankItems);
                }
            }
        }

        private void loadAllItem(string type, List<BaseGameRankVo> rankList)
        {
            // Captures this call's version. A callback that finds loadVersion changed destroys its
            // object instead of adding it, so after two showRank calls the first call's late rows
            // are dropped.
            int version = loadVersion;
            Action<GameObject> onLoad = (o) =>
            {
                if (version == loadVersion)
                {
                    loadItemFinish(o);
                }
                else
                {
                    Destroy(o);
                }
            };

            for (int index = 0; index < rankList.Count; index++)
            {
                // Rich rows use the RankGoldItem prefab; all other types use RankItem.
                if(type == "rich")
                {
                    Singleton<ResManager>.Self.loadPrefab("Prefab/Items/RankGoldItem", (onLoad));
                }
                else
                {
                    Singleton<ResManager>.Self.loadPrefab("Prefab/Items/RankItem", (onLoad));
                }
            }

        }
    }
}
