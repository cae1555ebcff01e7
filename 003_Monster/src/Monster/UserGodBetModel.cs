/*
 * Requests god bet info and runs the optional callback once the reply arrives.
 */
namespace Monster
{
    using FrameWork;
    
    public class UserGodBetModel : Model<UserGodBetModel>
    {
        public UserGodBetModel()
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
            sendMsg("Index/God/betinfo", () =>
            { // 获取用户神仙下注信息
                if(cb != null)
                {
                    cb();
                }
            });
        }
    }
}
