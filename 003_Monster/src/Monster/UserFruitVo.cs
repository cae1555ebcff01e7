/*
 * Reads a player's fruit game state: spend and reward totals, free-spin settings, the previous
 * win, and the previous result view as a list of integers. Numeric fields default to zero on every
 * read and the list is rebuilt, so an earlier read leaves no trace.
 */
namespace Monster
{
    using System.Collections.Generic;
    using LitJson;
    using FrameWork;

    public class UserFruitVo : BaseVo
    {
        public int id;
        public long user_id;
        public long all_spend_gold;
        public long all_reward_gold;
        public long result_gold;
        public int free_count;
        public int free_gold_level;
        public int free_line_count;
        public long before_win_gold;
        public List<int> before_result_view;

        public UserFruitVo()
        {
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            this.id = this.getInt("id", 0);
            // user_id is read with getInt and widened into the long field.
            this.user_id = this.getInt("user_id", 0);
            this.all_spend_gold = this.getInt64("all_spend_gold", 0L);
            this.all_reward_gold = this.getInt64("all_reward_gold", 0L);
            this.result_gold = this.getInt64("result_gold", 0L);
            this.free_count = this.getInt("free_count", 0);
            this.free_gold_level = this.getInt("free_gold_level", 0);
            this.free_line_count = this.getInt("free_line_count", 0);
            this.before_win_gold = this.getLong("before_win_gold", 0L);
            this.before_result_view = this.getBeforeResultView();
        }

        private List<int> getBeforeResultView()
        {
            List<int> list = new List<int>();
            JsonData json = this.getJson("before_result_view", null);
            if ((json != null) && json.IsArray)
            {
                for (int i = 0; i < json.Count; i++)
                {
                    // Elements that are not JSON integers are skipped rather than parsed. For
                    // example, [1, "x", 2.5, 3] yields [1, 3], and the positions of later items
                    // shift down.
                    if (json[i].IsInt)
                    {
                        list.Add(int.Parse(json[i].ToString()));
                    }
                }
            }
            return list;
        }
    }
}
