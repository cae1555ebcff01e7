/*
 * Exposes the lucky fruit bet data as the shared UserFruitBetVo; it is null until read.
 */
namespace Monster
{
    using FrameWork;
    
    public class UserLuckyFruitBetModel : Model<UserLuckyFruitBetModel>
    {
        public UserLuckyFruitBetModel()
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
