/*
 * A Model subclass that exposes its inherited BaseVos dictionary, keyed by int, under the name
 * Vos.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;

    public class UserLuckyFruitBetRewardData : Model<UserLuckyFruitBetRewardData>
    {
        public UserLuckyFruitBetRewardData()
        {
        }

        public Dictionary<int, BaseVo> Vos
        {
            get
            {
                return this.BaseVos;
            }
        }
    }
}
