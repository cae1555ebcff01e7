/*
 * Requests the next god reward and runs the optional callback once the reply arrives.
 */
namespace Monster
{
    using FrameWork;
    
    public class UserGodNextRewardModel : Model<UserGodNextRewardModel>
    {
        public UserGodNextRewardModel()
        {
        }
        public UserGodNextRewardVo Vo
        {
            get
            {
                // Not created lazily; null until the reply has been read.
                return _firstVo as UserGodNextRewardVo;
            }
        }

        /// <summary>
        /// 获取下一次奖励
        /// </summary>
        public void sendToGetNextReward(System.Action cb = null) {
            sendMsg("Index/God/nextreward", () =>
            {
                if(cb != null)
                {
                    cb();
                }
            });
        }
    }
}
