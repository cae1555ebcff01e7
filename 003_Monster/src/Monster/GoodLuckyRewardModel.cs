/*
 * Holds the lucky fruit spin result. Vo creates an empty UserFruitRewardVo on first read, and
 * isExistsReward reports whether its rewardList holds any entries. sendStartReward sends the bet
 * level and line count, shows a tip on error, and runs the optional callback only on success.
 */
using UnityEngine;
using FrameWork;

namespace Monster
{
    /// <summary>
    /// 奖励数据
    /// </summary>
    public class GoodLuckyRewardModel : Model<GoodLuckyRewardModel>
    {
        public GoodLuckyRewardModel()
        {

        }

        public UserFruitRewardVo Vo
        {
            get
            {
                if (_firstVo == null)
                {
                    _firstVo = new UserFruitRewardVo();
                }
                return _firstVo as UserFruitRewardVo;
            }
        }

        /// <summary>
        /// 是否存在奖励
        /// </summary>
        public bool isExistsReward()
        {
            // Reads through Vo, so the empty placeholder's rewardList is counted when no result
            // has arrived.
            return Vo.rewardList.Count > 0;
        }


        public void sendStartReward(int gold_level,int line_count,System.Action act=null)
        {
            // The parameters go out as name/value pairs gold_level and line_count.
            sendMsg("Index/Fruitgoodlucky/reward", (bool isErr) => {
                if (isErr)
                {
                    Singleton<UIManager>.Self.popTip("请求错误，请稍后再试");
                }
                else
                {
                        if (act != null)
                        {
                            act();
                        }
                }
            },"gold_level",gold_level,"line_count",line_count);
        }

    }
}
