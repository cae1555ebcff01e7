/*
 * Exposes lucky fruit data as the shared UserFruitVo, creating an empty one on first access when
 * none is stored.
 */
namespace Monster
{
    using FrameWork;
    
    public class UserLuckyFruitModel : Model<UserLuckyFruitModel>
    {
        public UserLuckyFruitModel()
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
