/*
 * Requests common bet info and runs the optional callback once the reply arrives.
 */
namespace Monster
{
    using FrameWork;
    
    public class UserCommonBetModel : Model<UserCommonBetModel>
    {
        public UserCommonBetModel()
        {
        }
        public UserCommonBetVo Vo
        {
            get
            {
                // Not created lazily; null until the bet info reply has been read.
                return _firstVo as UserCommonBetVo;
            }
        }

        /// <summary>
        /// 获取信息
        /// </summary>
        public void sendToGetCommonBetInfo(System.Action act = null)
        {
            sendMsg("Index/Common/betinfo", () =>
            {
                if(act != null)
                {
                    act();
                }
            });
        }
    }
}
