/*
 * Exposes the honor god data as the shared UserGodVo; it is null until read.
 */
namespace Monster 
{
    using FrameWork;
    
    public class UserHonorGodModel : Model<UserHonorGodModel>
    {
        public UserHonorGodModel()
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
