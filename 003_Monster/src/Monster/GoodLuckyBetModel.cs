/*
 * Exposes the model's first stored value as the fruit bet vo, or null when nothing is stored.
 */
using UnityEngine;
using FrameWork;

namespace Monster
{
    /// <summary>
    /// 幸运摇数据
    /// </summary>
    public class GoodLuckyBetModel : Model<GoodLuckyBetModel>
    {
        public GoodLuckyBetModel()
        {

        }

        public UserFruitBetVo Vo
        {
            get
            {
                return _firstVo as UserFruitBetVo;
            }
        }

    }
}
