/*
 * Fills three ranking groups from SuperRankModel when the view wakes, each group with up to three
 * slots. showItems hides a group that has no entries. Otherwise it shows one filled slot per
 * entry, a placeholder for each empty slot, and the date and time range of the entries.
 */
namespace Monster
{
    using FrameWork;
    using UnityEngine;
    using UnityEngine.UI;

    public class SuperChijiRankView : View
    {
        public GameObject first;
        public GameObject second;
        public GameObject third;

        public RectTransform rankContent;

        private const int RANK_NUM = 3;

        protected override void Awake()
        {
            base.Awake();
            initMyRank();
        }

        private void initMyRank()
        {
            int cnt = 0; ;
            if (showItems(first, SuperRankModel.Self.firtList))
            {
                cnt++;
            }

            if (showItems(second, SuperRankModel.Self.secondList))
            {
                cnt++;
            }

            if (showItems(third, SuperRankModel.Self.thirdList))
            {
                cnt++;
            }
        }

        private bool showItems(GameObject item,System.Collections.Generic.List<ChijiRankVo> list)
        {
            item.SetActive(list.Count > 0);
            // Slots run from 1 to RANK_NUM, so entries past the third are not shown. Example: two
            // entries show item1, item2 and the placeholder noItem3.
            for (int i = 1; i <= RANK_NUM; i++)
            {
                var tempItem = item.F<ChijiRankItem>("item" + i);
                tempItem.gameObject.SetActive(i <= list.Count);
                var noItem = item.F("noItem" + i);
                noItem.SetActive(i > list.Count);
                if (i <= list.Count)
                {
                    var rankVo = list[i - 1];
                    // The whole group shares these date and time texts, so each filled slot
                    // overwrites them and the last shown entry's values remain.
                    var date = item.F<Text>("tipBg/date");
                    var time = item.F<Text>("tipBg/time");
                    // sign must parse as an integer or int.Parse throws; it selects the time
                    // setting whose start and end times are shown.
                    int id = int.Parse(rankVo.sign);
                    var t = Utils.getDateTime(rankVo.timeKey * 1000);
                    date.text = t.ToString("yyyy-MM-dd");
                    var setting = AppSettings.GameConfigGoodluckSuperfriutTimeSettings.Get(id);
                    time.text = setting.starttime + "--" + setting.endtime;
                    tempItem.setUI(rankVo.id,2);
                }

            }

            return list.Count > 0;
        }
    }
}
