/*
 * Shows the player's own best coin value and its date. The isNormal inspector flag chooses between
 * NormalChijiModel and ChijiRankModel. Values are read only once, in Awake, so the chosen model's
 * myVo must already be filled when the view is created.
 */
using FrameWork;
using Monster;
using UnityEngine;
using UnityEngine.UI;
namespace Monster
{
    public class FruitChijiView : View
    {
        public Text maxCoins;
        public Text rewardTime;
        public bool isNormal;
        public FruitChijiView() { }

        override protected void Awake()
        {
            base.Awake();
            if (isNormal)
            {
                maxCoins.text = Functions.convertLongStr2ShortStr(Model<NormalChijiModel>.Self.myVo.val + "");
                rewardTime.text = Model<NormalChijiModel>.Self.myVo.date_time;
            }
            else
            {
                maxCoins.text = Functions.convertLongStr2ShortStr(Model<ChijiRankModel>.Self.myVo.val + "");
                rewardTime.text = Model<ChijiRankModel>.Self.myVo.date_time;
            }
        }
    }

}
