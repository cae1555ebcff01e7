/*
 * Requests fruit bet info and runs the optional callback after the reply. Before sending, it
 * empties UserFruitBetRewardData so that only entries from this reply remain.
 */
namespace Monster
{
    using FrameWork;
    
    public class UserFruitBetModel : Model<UserFruitBetModel>
    {
        public UserFruitBetModel()
        {
        }
        public UserFruitBetVo Vo
        {
            get
            {
                // Not created lazily; null until bet info has been read.
                return _firstVo as UserFruitBetVo;
            }
        }

        public void getFruitBetInfo(System.Action cb = null)
        {
            UserFruitBetRewardData.Self.Vos.Clear();
            UserFruitBetRewardData.Self.BaseVos.Clear();
            sendMsg("Index/Fruit/betinfo", () =>
            {
                if(cb != null)
                {
                    cb();
                }
            });
        }
    }
}
