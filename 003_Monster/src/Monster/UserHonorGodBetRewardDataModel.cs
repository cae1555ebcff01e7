namespace Monster
{
    using FrameWork;
    
    /// <summary>
    /// The generic argument is UserGodBetRewardDataModel.
    /// </summary>
    public class UserHonorGodBetRewardDataModel : Model<UserGodBetRewardDataModel>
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
