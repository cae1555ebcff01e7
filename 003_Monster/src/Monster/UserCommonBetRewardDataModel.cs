/*
 * Exposes the model's int-keyed value objects as Vos, which is the same dictionary as BaseVos.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;
    
    public class UserCommonBetRewardDataModel : Model<UserCommonBetRewardDataModel>
    {
        public UserCommonBetRewardDataModel()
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
