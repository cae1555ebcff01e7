/*
 * Holds honor fruit reward results in the shared UserFruitRewardVo, created empty on first access.
 * sendStartReward posts gold level and line count and then runs the optional callback. It uses the
 * parameterless reply callback, so no error tip is shown here.
 */
namespace Monster
{
    using FrameWork;
    
    public class UserHonorFruitRewardModel : Model<UserHonorFruitRewardModel>
    {
        public UserHonorFruitRewardModel()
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
            sendMsg("Index/Honorfruit/reward", () =>
            {
                if(act != null)
                {
                    act();
                }
            }, "gold_level", gold_level, "line_count", line_count);
        }
    }
}
