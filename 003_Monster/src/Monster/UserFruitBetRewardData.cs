/*
 * Exposes the fruit bet reward entries as Vos, which is the same dictionary as BaseVos.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;
    
    public class UserFruitBetRewardData : Model<UserFruitBetRewardData>
    {
        public UserFruitBetRewardData()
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
