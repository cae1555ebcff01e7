/*
 * Exposes the honor fruit bet data as the shared UserFruitBetVo; it is null until read.
 */
namespace Monster
{
    using FrameWork;
    
    public class UserHonorFruitBetModel : Model<UserHonorFruitBetModel>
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
