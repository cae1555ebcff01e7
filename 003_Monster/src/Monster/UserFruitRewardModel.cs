/*
 * Holds fruit reward results, created empty on first access. isExistsReward reports whether
 * rewardList has entries. sendStartReward posts gold level and line count, shows an error tip when
 * the request fails, and otherwise runs the optional callback.
 */
namespace Monster
{
    using FrameWork;
    
    public class UserFruitRewardModel : Model<UserFruitRewardModel>
    {
        public UserFruitRewardModel()
        {
        }
        public UserFruitRewardVo Vo
        {
            get
            {
                if (_firstVo == null) _firstVo = new UserFruitRewardVo();
                return _firstVo as UserFruitRewardVo;
            }
        }

        public bool isExistsReward()
        {
            // True only when rewardList holds at least one entry.
            return Vo.rewardList.Count > 0;
        }

        public void sendStartReward(int gold_level, int line_count, System.Action act = null)
        {
            sendMsg("Index/Fruit/reward", isErr => {
                if(isErr)
                {
                    UIManager.Self.popTip("请求错误，请稍后再试");
                }
                else
                {
                    if(act != null)
                    {
                        act();
                    }
                }
            }, "gold_level", gold_level, "line_count", line_count);
        }
    }
}
