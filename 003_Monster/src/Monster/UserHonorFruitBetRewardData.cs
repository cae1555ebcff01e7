/*
 * Exposes the honor fruit bet reward entries as Vos, which is the same dictionary as BaseVos.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;
    
    public class UserHonorFruitBetRewardData : Model<UserHonorFruitBetRewardData>
    {
        public UserHonorFruitBetRewardData()
        {
        }

        public Dictionary<int, BaseVo> Vos
        {
            get
            {
                return BaseVos;
            }
        }
    }
}
