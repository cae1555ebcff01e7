/*
 * Fills one row of the current ranking list: rank badge, name, vip level, avatar, and either a
 * gold value or a reward plus a score. setUI takes the board type, the row's position and its
 * data. For board types that have a settings table, it looks up the reward by rank and shows the
 * first reward entry.
 */
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using UnityEngine.UI;

namespace Monster
{
    public class RankItem : MonoBehaviour
    {
        public GameObject rankImg;
        public GameObject rankTxt;
        public Image icon;
        public Image frame;
        public Text nameText;
        public Text vipText;
        public Text coinText;
        public GameObject rewardItem;
        /// <summary>
        /// Optional; when assigned, it is hidden on every setUI call.
        /// </summary>
        public GameObject lockBtn;

        /// <summary>
        /// rank is the position shown on the row, passed separately from vo.
        /// </summary>
        public void setUI(string type, int rank, BaseGameRankVo vo)
        {
            if (lockBtn != null)
            {
                lockBtn.SetActive(false);
            }
            string itemStr = string.Empty;
            // Maps each type to its settings table; types without a case, including rich, leave
            // itemStr empty. The three super_ cases key the lookup on vo.rank, the others on the
            // rank argument.
            switch (type)
            {
                case "joy_day":
                    var playDayVo = AppSettings.GameConfigRankPlayDaySettings.Get(rank);
                    if (playDayVo != null)
                    {
                        itemStr = playDayVo.item_reward;
                    }
                    break;
                case "joy_week":
                    var playWeekVo = AppSettings.GameConfigRankPlayWeekSettings.Get(rank);
                    if (playWeekVo != null)
                    {
                        itemStr = playWeekVo.item_reward;
                    }
                    break;
                case "redpag":
                    var redPackVo = AppSettings.GameConfigRankRedpackWeekSettings.Get(rank);
                    if (redPackVo != null)
                    {
                        itemStr = redPackVo.item_reward;
                    }
                    break;
                case "lucky_week":
                    var luckVo = AppSettings.GameConfigRankPlayWeekLuckySettings.Get(rank);
                    if (luckVo != null)
                    {
                        itemStr = luckVo.item_reward;
                    }
                    break;
                case "joy_month":
                    var mothVo = AppSettings.GameConfigRankPlayMonthSettings.Get(rank);
                    if (mothVo != null)
                    {
                        itemStr = mothVo.item_reward;
                    }
                    break;
                case "honor_week":
                    var honVo = AppSettings.GameConfigRankPlayWeekHonourSettings.Get(rank);
                    if (honVo != null)
                    {
                        itemStr = honVo.item_reward;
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
            // The rich board shows only the value; the reward widget is neither filled nor hidden
            // on this path.
            if (type == "rich")
            {
                coinText.text = Functions.convertLongStr2ShortStr(vo.val.ToString());
            }
            else
            {
                if (string.IsNullOrEmpty(itemStr))
                {
                    // No reward is configured for this rank or type, so the reward widget is
                    // hidden.
                    rewardItem.SetActive(false);
                }
                else
                {
                    // Only the first parsed entry is used: [0][0] is the item id for the frame
                    // phase and icon, and [0][1] is the count.
                    List<long[]> config = Functions.itemStr2IntList(itemStr);
                    var itemBaseSetting = AppSettings.GameConfigItemBaseSettings.Get((int)config[0][0]);
                    Singleton<GameResManager>.Self.getItemFrameByIndex(GoExtension.Get<Image>(rewardItem), itemBaseSetting.phase);
                    Singleton<GameResManager>.Self.getItemByName(GoExtension.F<Image>(rewardItem, "icon"), itemBaseSetting.icon, null, true);
                    // Item id 112 formats its count with the red-packet converter; other ids use
                    // the short-number one.
                    if (config[0][0] == 112)
                    {
                        GoExtension.Get<UnityEngine.UI.Text>(rewardItem.F("num")).text = Functions.convertRedPacketNum2RmbNumStr(config[0][1]);
                    }
                    else
                    {
                        GoExtension.Get<UnityEngine.UI.Text>(rewardItem.F("num")).text = Functions.convertLongNum2ShortStr(config[0][1]);
                    }
                }
                // A value of zero or less shows placeholder text instead of a number.
                coinText.text = vo.val > 0 ? Functions.convertLongStr2ShortStr(vo.val.ToString()) : "无数据";
            }
            nameText.text = vo.user_name;
            var vipLevSetting = AppSettings.GameConfigConfigSettings.Get(27);
            vipText.text = "vip" + vo.vip;
            Model<PlayerModel>.Self.getUserIcon(icon, vo.avatar, vo.head_url);
            Model<PlayerModel>.Self.getUserIconBorder(frame, vo.avatar_border);
            setImage(rank);
        }


        private void setImage(int rank)
        {
            // A rank of 3 or less swaps the number for a rank image from getRankByIndex.
            if(rank <= 3)
            {
                rankImg.SetActive(true);
                rankTxt.SetActive(false);
                Singleton<GameResManager>.Self.getRankByIndex(rankImg.Get<Image>(), rank);
            }
            else
            {
                rankImg.SetActive(false);
                rankTxt.SetActive(true);
                rankTxt.Get<Text>().text = rank.ToString();
            }
        }
    }
}
