/*
 * Exposes the first value object as UserGodBetRewardDataVo; it is null until data is read.
 */
namespace Monster
{
    using FrameWork;
    
    public class UserGodBetRewardDataModel : Model<UserGodBetRewardDataModel>
    {
        public UserGodBetRewardDataModel()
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
