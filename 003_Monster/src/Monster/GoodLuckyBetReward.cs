/*
 * Clears any previously stored bet results and requests the bet info, then runs the optional
 * callback from the reply handler.
 */
using UnityEngine;
using FrameWork;
using LitJson;

namespace Monster
{
    /// <summary>
    /// 投注结果
    /// </summary>
    public class GoodLuckyBetReward : Model<GoodLuckyBetReward>
    {
        public GoodLuckyBetReward()
        {

        }

        public void getFruitBetInfo(System.Action cb = null)
        {
            BaseVos.Clear();
            sendMsg("Index/Fruitgoodlucky/betinfo", () => {
                if (cb != null)
                {
                    cb();
                }
            });
        }
    }
}
