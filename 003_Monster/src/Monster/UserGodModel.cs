/*
 * Exposes the first value object as UserGodVo; it is null until data is read.
 */
namespace Monster 
{
    using FrameWork;
    
    public class UserGodModel : Model<UserGodModel>
    {
        public UserGodModel()
        {
        }
        public UserGodVo Vo
        {
            get
            {
                return _firstVo as UserGodVo;
            }
        }
    }
}
