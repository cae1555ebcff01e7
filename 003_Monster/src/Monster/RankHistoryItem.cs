/*
 * Fills one row of the previous-period ranking with the row's rank, name and reward. The reward
 * comes from a per-type settings table, chosen by RankModel.currType and keyed by the row's rank.
 * The table's item_reward string is parsed, and only its first entry, an item id and a count, is
 * shown.
 */
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using UnityEngine.UI;

namespace Monster
{
    public class RankHistoryItem : MonoBehaviour
    {
        public Image rankImg;
        public GameObject rankTextObj;
        public Text rankText;
        public Text nameTxet;
        public Text rewardText;
        public Image icon;

        public void setUI(BaseGameRankVo vo)
        {
            setImage(vo.rank);
            nameTxet.text = vo.user_name;

            string itemStr = string.Empty;

            // Each listed type maps to its own settings table, looked up by rank. An unlisted
            // type, or a rank missing from the table, leaves itemStr empty.
            switch (Model<RankModel>.Self.currType)
            {
                case "joy_day":
                    var playDayVo = AppSettings.GameConfigRankPlayDaySettings.Get(vo.rank);
                    if (playDayVo != null)
                    {
                        itemStr = playDayVo.item_reward;
                    }
                    break;
                case "joy_week":
                    var playWeekVo = AppSettings.GameConfigRankPlayWeekSettings.Get(vo.rank);
                    if (playWeekVo != null)
                    {
                        itemStr = playWeekVo.item_reward;
                    }
                    break;
                case "redpag":
                    var redPackVo = AppSettings.GameConfigRankRedpackWeekSettings.Get(vo.rank);
                    if (redPackVo != null)
                    {
                        itemStr = redPackVo.item_reward;
                    }
                    break;
                case "lucky_week":
                    var luckWeekVo = AppSettings.GameConfigRankPlayWeekLuckySettings.Get(vo.rank);
                    if (luckWeekVo != null)
                    {
                        itemStr = luckWeekVo.item_reward;
                    }
                    break;
                case "honor_week":
                    var honWeekVo = AppSettings.GameConfigRankPlayWeekHonourSettings.Get(vo.rank);
                    if (honWeekVo != null)
                    {
                        itemStr = honWeekVo.item_reward;
                    }
                    break;
                case "joy_month":
                    var mothVo = AppSettings.GameConfigRankPlayMonthSettings.Get(vo.rank);
                    if (mothVo != null)
                    {
                        itemStr = mothVo.item_reward;
                    }
                    break;
                case "super_day":
                    var superDayVo = AppSettings.GameConfigRankGoodluckDaySettings.Get(vo.rank);
                    if (superDayVo != null)
                    {
                        itemStr = superDayVo.item_reward;
                    }
                    break;
                case "super_week":
                    var superWeekVo = AppSettings.GameConfigRankGoodluckWeekSettings.Get(vo.rank);
                    if (superWeekVo != null)
                    {
                        itemStr = superWeekVo.item_reward;
                    }
                    break;
                case "super_month":
                    var superMothVo = AppSettings.GameConfigRankGoodluckMonthSettings.Get(vo.rank);
                    if (superMothVo != null)
                    {
                        itemStr = superMothVo.item_reward;
                    }
                    break;
                default:
                    break;
            }

            // With no reward the text is cleared, and the icon is left as it was.
            if (string.IsNullOrEmpty(itemStr))
            {
                rewardText.text = string.Empty;
                return;
            }
            // Each parsed entry is [item id, count], and only config[0] is used: an entry [5,
            // 3000] looks up item 5's icon and formats 3000 with convertLongNum2ShortStr.
            List<long[]> config = Functions.itemStr2IntList(itemStr);
            var itemBase = AppSettings.GameConfigItemBaseSettings.Get((int)config[0][0]);
            Singleton<GameResManager>.Self.getItemByName(icon, itemBase.icon);

            // Item id 112 formats its count with the red-packet converter; other ids use the
            // short-number formatter.
            if (config[0][0] == 112)
            {
                rewardText.text = Functions.convertRedPacketNum2RmbNumStr(config[0][1]);
            }
            else
            {
                rewardText.text = Functions.convertLongNum2ShortStr(config[0][1]);
            }
        }

        private void setImage(int rank)
        {
            // Ranks of 3 or less show a rank image from getRankByIndex and hide the number object;
            // higher ranks show the number in rankText.
            if (rank <= 3)
            {
                rankImg.gameObject.SetActive(true);
                rankTextObj.SetActive(false);
                Singleton<GameResManager>.Self.getRankByIndex(rankImg, rank);
            }
            else
            {
                rankImg.gameObject.SetActive(false);
                rankTextObj.SetActive(true);
                rankText.text = rank.ToString();
            }
        }
    }
}
