/*
 * Parses a fruit spin result: gold totals, a free-spin count, a list of per-line reward records
 * and a list of integers from the view array. Each read overwrites every field with zero or empty
 * defaults, and both lists are new instances, so nothing from an earlier read survives.
 */
namespace Monster
{
    using System.Collections.Generic;
    using LitJson;
    using FrameWork;

    /// <summary>
    /// One element of the reward array. Its fields are filled by getFruitRewardData, since this
    /// class has no read method.
    /// </summary>
    public class UserFruitRewardDataVo
    {
        public float bet_rate;
        public int line_count;
        public float gold_timer;
        public long base_gold;
        public int line_rule_id;

        public UserFruitRewardDataVo()
        {
        }
    }

    public class UserFruitRewardVo : BaseVo
    {
        public int id;
        public int free_count;
        public long bet_reward_gold;
        public double bet_rate;
        public long normal_reward_gold;
        public float normal_reward_timer;
        public long all_view_reward_gold;
        public long all_real_reward_gold;
        public long all_spend_gold;
        public List<UserFruitRewardDataVo> rewardList;
        public List<int> view;

        public UserFruitRewardVo()
        {
        }

        /// <summary>
        /// True for any positive count. Zero or a negative count both mean no free reward.
        /// </summary>
        public bool isRewardFree()
        {
            return (this.free_count > 0);
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            this.free_count = this.getInt("free_count", 0);
            this.bet_reward_gold = this.getLong("bet_reward_gold", 0L);
            this.bet_rate = this.getFloat("bet_rate", 0f);
            this.normal_reward_gold = this.getLong("normal_reward_gold", 0L);
            this.normal_reward_timer = this.getFloat("normal_reward_timer", 0f);
            this.all_view_reward_gold = this.getLong("all_view_reward_gold", 0L);
            this.all_real_reward_gold = this.getLong("all_real_reward_gold", 0L);
            this.all_spend_gold = this.getLong("all_spend_gold", 0L);
            this.rewardList = this.getFruitRewardData();
            this.view = this.getFruitViewList();
            this.id = this.getInt("id", 0);
        }

        /// <summary>
        /// Builds one record for each array element, and every element must carry all five keys.
        /// int.Parse, float.Parse or long.Parse throws on a non-numeric value, which ends read
        /// before view and id are set. A missing, non-array or empty reward gives an empty list.
        /// </summary>
        private List<UserFruitRewardDataVo> getFruitRewardData()
        {
            List<UserFruitRewardDataVo> list = new List<UserFruitRewardDataVo>();
            JsonData json = this.getJson("reward", null);
            if ((json != null) && json.IsArray && (json.Count > 0))
            {
                for (int i = 0; i < json.Count; i++)
                {
                    UserFruitRewardDataVo item = new UserFruitRewardDataVo();
                    item.bet_rate = float.Parse(json[i]["bet_rate"].ToString());
                    item.line_count = int.Parse(json[i]["line_count"].ToString());
                    item.gold_timer = float.Parse(json[i]["gold_timer"].ToString());
                    item.base_gold = long.Parse(json[i]["base_gold"].ToString());
                    item.line_rule_id = int.Parse(json[i]["line_rule_id"].ToString());
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Like the other lists here, this loop checks for null and IsArray before using Count.
        /// </summary>
        private List<int> getFruitViewList()
        {
            List<int> list = new List<int>();
            JsonData json = this.getJson("view", null);
            // An empty array skips the loop and returns the same empty list as a missing entry. A
            // non-numeric element makes int.Parse throw.
            if ((json == null) || !json.IsArray) return list;
            for (int i = 0; i < json.Count; i++)
            {
                list.Add(int.Parse(json[i].ToString()));
            }
            return list;
        }
    }
}
