namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;
    
    /// <summary>
    /// The generic argument is UserLuckyFruitBetRewardData.
    /// </summary>
    public class UserHonorFruitBetRewardData : Model<UserLuckyFruitBetRewardData>
    {
        public UserHonorFruitBetRewardData()
        {
        }

        /// <summary>
        /// Exposes the BaseVos from the base model.
        /// </summary>
        public Dictionary<int, BaseVo> Vos
        {
            get
            {
                return BaseVos;
            }
        }
    }
}
