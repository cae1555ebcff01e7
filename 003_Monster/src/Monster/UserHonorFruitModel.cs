/*
 * Exposes honor fruit data as the shared UserFruitVo, creating an empty one on first access when
 * none is stored.
 */
namespace Monster
{
    using FrameWork;
    
    public class UserHonorFruitModel : Model<UserHonorFruitModel>
    {
        public UserHonorFruitModel()
        {
        }
        public UserFruitVo Vo
        {
            get
            {
                if (_firstVo == null) _firstVo = new UserFruitVo();
                return _firstVo as UserFruitVo;
            }
        }
    }
}
