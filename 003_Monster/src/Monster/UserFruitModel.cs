/*
 * Exposes the fruit value object, creating an empty UserFruitVo on first access when none is
 * stored.
 */
namespace Monster
{
    using FrameWork;
    
    public class UserFruitModel : Model<UserFruitModel>
    {
        public UserFruitModel()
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
