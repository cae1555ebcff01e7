/*
 * Exposes the first value object as the shared UserGodBetRewardDataVo; it is null until data is
 * read.
 */
namespace Monster
{
    using FrameWork;
    
    public class UserHonorGodBetRewardDataModel : Model<UserHonorGodBetRewardDataModel>
    {
        public UserHonorGodBetRewardDataModel()
        {
        }
        public UserGodBetRewardDataVo topVo
        {
            get
            {
                return _firstVo as UserGodBetRewardDataVo;
            }
        }
    }
}
