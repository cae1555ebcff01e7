/*
 * Shows the player's maximum gold win, shortened through a string conversion, and the reward time
 * from SuperRankModel's own record when the view wakes.
 */
namespace Monster
{
    using FrameWork;
    using UnityEngine.UI;

    public class SuperChijiView : View
    {

        public Text maxCoins;
        public Text rewardTime;
        protected override void Awake()
        {
            base.Awake();
            maxCoins.text = Functions.convertLongStr2ShortStr(SuperRankModel.Self.myVo.maxWInGold+"");
            rewardTime.text = SuperRankModel.Self.myVo.dateTime;
        }
    }
}
