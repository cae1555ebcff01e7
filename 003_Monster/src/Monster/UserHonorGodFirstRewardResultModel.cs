/*
 * Holds the honor god first-reward result. endFirstReward and startGodReward call the Honorgod
 * endpoints and then run an optional callback; startGodReward also passes the gold level.
 * getFirstRewardCard turns the result's view list into the distinct card values to highlight.
 */
namespace Monster {
    using System.Collections.Generic;
    using FrameWork;
    
    public class UserHonorGodFirstRewardResultModel : Model<UserHonorGodFirstRewardResultModel> {
        public UserHonorGodFirstRewardResultModel()
        {
        }
        public UserGodFirstRewardResultVo Vo
        {
            get
            {
                return _firstVo as UserGodFirstRewardResultVo;
            }
        }

        public void endFirstReward(System.Action cb = null) {
            sendMsg("Index/Honorgod/endreward", () => { // 领取通知
                if(cb != null)
                {
                    cb();
                }
            });
        }

        public List<int> getFirstRewardCard() {
            List<int> cards = new List<int>();
            // A nonpositive all_reward_view_gold means nothing to show, so the list comes back
            // empty.
            if(Vo.all_reward_view_gold <= 0) {
                return cards;
            }
            List<int> arr = Vo.view;
            for (int i = 0; i < arr.Count; i++)
            {
                int ret = (int)arr[i];
                // Only values 1 to 5 count, each kept once in first-seen order; for example view
                // [5,5,0,2] gives [5,2].
                if(ret >= 1 && ret <= 5) {
                    if(!cards.Contains(ret)) {
                        cards.Add(ret);
                    }
                }
            }

            return cards;
        }

        /// <summary>
        /// 神之翻倍开始
        /// </summary>
        public void startGodReward(int level, System.Action cb = null)
        {
            sendMsg("Index/Honorgod/reward", () =>
            {
                if(cb != null)
                {
                    cb();
                }
            }, "gold_level", level);
        }
    }
}
