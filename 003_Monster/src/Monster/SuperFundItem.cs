/*
 * Shows one row of the fund ranking: a rank badge or number, the avatar with its border, the name,
 * total spend, coin rate and VIP level. setUI stores the rank number that CompareTo uses, so rows
 * sort by the rank they were given.
 */
using FrameWork;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
    public class SuperFundItem : MonoBehaviour, IComparable
    {
        public Image rankImg;
        public Text rankTxt;
        public Image icon;
        public Image frame;
        public Text nameText;
        public Text totalSpend;
        public Text totalRate;
        public Text vipText;

        private int _index;

        public void setUI(ChijiRankVo data, int rankNum)
        {
            _index = rankNum;
            // Any rank up to 3 shows an image from GameResManager and hides the text; a larger
            // rank shows the number as text instead.
            if (rankNum <= 3)
            {
                rankImg.gameObject.SetActive(true);
                rankTxt.gameObject.SetActive(false);
                GameResManager.Self.getRankByIndex(rankImg, rankNum);
            }
            else
            {
                rankImg.gameObject.SetActive(false);
                rankTxt.gameObject.SetActive(true);
                rankTxt.text = rankNum + string.Empty;
            }

            Model<PlayerModel>.Self.getUserIcon(icon, data.avatar, data.headUrl);
            Model<PlayerModel>.Self.getUserIconBorder(frame, data.avatarBorder);

            nameText.text = data.userName;
            totalSpend.text = Functions.convertLongNum2ShortStr(data.all_spend_gold,5);

            // The rate is rounded to four decimals before it is scaled to a percentage. Example:
            // 0.123456 rounds to 0.1235 and is shown as 12.35%.
            totalRate.text = Math.Round(data.get_coin_rate, 4) * 100 + "%";
            vipText.text = "vip"+data.vipNum;


        }
        /// <summary>
        /// Orders items by ascending rank number; equal numbers return 0. It assumes obj is a
        /// non-null SuperFundItem.
        /// </summary>
        public int CompareTo(object obj)
        {
            SuperFundItem thisItem = obj as SuperFundItem;
            if (_index > thisItem._index)
            {
                return 1;
            }
            if (_index == thisItem._index)
            {
                return 0;
            }
            return -1;
        }
    }
}
