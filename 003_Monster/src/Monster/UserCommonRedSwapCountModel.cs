/*
 * Exposes the red swap count value object, creating an empty one on first access when none is
 * stored.
 */
namespace Monster
{
    using FrameWork;
    
    public class UserCommonRedSwapCountModel : Model<UserCommonRedSwapCountModel>
    {
        public UserCommonRedSwapCountModel()
        {
        }

        public UserCommonRedSwapCountVo Vo
        {
            get
            {
                if (_firstVo == null) _firstVo = new UserCommonRedSwapCountVo();
                return _firstVo as UserCommonRedSwapCountVo;
            }
        }
    }
}
