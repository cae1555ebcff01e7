/*
 * Holds one day's counters for a user, read from a server row: activity counts, gold won and spent
 * by source, and a set of finished activity ids. Scalar fields pass their current value as the
 * getter default, so a key missing from a later row keeps the earlier value. finish_activity is
 * rebuilt on every read, so it reflects only the latest row.
 */
namespace Monster
{
    using System.Collections.Generic;
    using LitJson;
    using FrameWork;

    public class UserDayRecordVo:BaseVo
    {
        public int id;
        public string create_date;
        public int user_id;
        public int strong_count;
        public int uplevel_count;
        public int kill_amount;
        public int kill_t1;
        public int kill_t2;
        public int kill_t3;
        public int buy_pet_count;
        public long win_gold_amount;
        public int login_count;
        public int redbag_plate;
        public int item_user_count;
        public int common_pass_c;
        public int user_activity_val;
        public long win_gold_amount_from_lucky;
        public long win_gold_amount_from_honor;
        public long spend_gold_amount;
        public long shuangfang_spend;
        public long win_gold_from_super;
        public long spend_gold_from_super;
        /// <summary>
        /// Presence of a key marks an activity as finished. Every stored value is true, so use
        /// ContainsKey or TryGetValue to test for it.
        /// </summary>
        public Dictionary<int, bool> finish_activity;

        public UserDayRecordVo()
        {
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            this.id = this.getInt("id", this.id);
            this.create_date = this.getStr("create_date", this.create_date);
            this.user_id = this.getInt("user_id", this.user_id);
            this.strong_count = this.getInt("strong_count", this.strong_count);
            this.uplevel_count = this.getInt("uplevel_count", this.uplevel_count);
            this.kill_amount = this.getInt("kill_amount", this.kill_amount);
            this.kill_t1 = this.getInt("kill_t1", this.kill_t1);
            this.kill_t2 = this.getInt("kill_t2", this.kill_t2);
            this.kill_t3 = this.getInt("kill_t3", this.kill_t3);
            this.buy_pet_count = this.getInt("buy_pet_count", this.buy_pet_count);
            this.win_gold_amount = this.getLong("win_gold_amount", this.win_gold_amount);
            this.login_count = this.getInt("login_count", this.login_count);
            this.redbag_plate = this.getInt("redbag_plate", this.redbag_plate);
            this.item_user_count = this.getInt("item_user_count", this.item_user_count);
            this.common_pass_c = this.getInt("common_pass_c", this.common_pass_c);
            this.user_activity_val = this.getInt("user_activity_val", this.user_activity_val);
            this.win_gold_amount_from_lucky = this.getLong("win_gold_amount_from_lucky", this.win_gold_amount_from_lucky);
            this.win_gold_amount_from_honor = this.getLong("win_gold_amount_from_honor", this.win_gold_amount_from_honor);
            // The set is replaced, not merged: an activity missing from the new row is dropped.
            this.finish_activity = this.getFinishActivityData();
            this.spend_gold_amount = this.getLong("spend_gold_amount", this.spend_gold_amount);
            this.shuangfang_spend = this.getLong("shuangfang_spend", this.shuangfang_spend);
            this.win_gold_from_super = this.getLong("win_gold_from_super", this.win_gold_from_super);
            this.spend_gold_from_super = this.getLong("spend_gold_from_super", this.spend_gold_from_super);
        }

        /// <summary>
        /// Converts the keys of the finish_activity JSON object to integers and ignores their
        /// values, so {"3":1,"7":0} gives {3:true, 7:true}. A missing entry or a non-object gives
        /// an empty dictionary.
        /// </summary>
        private Dictionary<int, bool> getFinishActivityData()
        {
            Dictionary<int, bool> dictionary = new Dictionary<int, bool>();
            JsonData json = this.getJson("finish_activity", null);
            if ((json != null) && json.IsObject)
            {
                foreach (KeyValuePair<string, JsonData> pair in json)
                {
                    // int.Parse throws a FormatException on a non-numeric key, which stops read
                    // after the fields set before this call. Keys that parse alike, such as "7"
                    // and "07", collapse into one entry through the indexer.
                    dictionary[int.Parse(pair.Key)] = true;
                }
            }
            return dictionary;
        }
    }
}
