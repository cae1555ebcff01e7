namespace Monster
{
    using FrameWork;
    
    /// <summary>
    /// The generic argument is UserLuckyFruitBetModel. Only the Vo cast is given here.
    /// </summary>
    public class UserHonorFruitBetModel : Model<UserLuckyFruitBetModel>
    {
        public UserHonorFruitBetModel()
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
