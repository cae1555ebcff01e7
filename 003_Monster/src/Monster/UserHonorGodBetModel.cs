/*
 * Requests honor god bet info from the Honorgod info endpoint and runs the optional callback once
 * the reply arrives.
 */
namespace Monster
{
    using FrameWork;
    
    public class UserHonorGodBetModel : Model<UserHonorGodBetModel>
    {
        public UserHonorGodBetModel()
        {
        }
        public UserGodBetVo Vo
        {
            get
            {
                // Not created lazily; null until the reply has been read.
                return _firstVo as UserGodBetVo;
            }
        }

        public void getGodBetInfo(System.Action cb = null)
        {
            sendMsg("Index/Honorgod/info", () =>
            { // 获取用户神仙下注信息
                if(cb != null)
                {
                    cb();
                }
            });
        }
    }
}
