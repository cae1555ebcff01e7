/*
 * Fills one row of the previous fund ranking from a ChijiRankVo: rank, name and VIP level, plus
 * the reward and spend amounts shortened by Functions.convertLongNum2ShortStr.
 */
namespace Monster
{
    using UnityEngine;
    using UnityEngine.UI;

    public class SuperLastItem : MonoBehaviour
    {
        public Text rankText;
        public Text nameTxet;
        public Text spendGold;
        public Text rewardNum;
        public Text vipNum;

        public void setUI(ChijiRankVo vo)
        {
            rankText.text = "第" + vo.rankNum + "名";
            nameTxet.text= vo.userName;
            vipNum.text = "v" + vo.vipNum;
            rewardNum.text = Functions.convertLongNum2ShortStr(vo.get_coin_num,5);
            spendGold.text = Functions.convertLongNum2ShortStr(vo.all_spend_gold,5);
        }
    }
}
