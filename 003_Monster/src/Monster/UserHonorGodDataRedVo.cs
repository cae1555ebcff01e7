/*
 * Reads a player's honor god spend record: the spend amount, the running total, the current level
 * and a reward_red count. Each field passes its current value as the default, so a missing key
 * keeps the earlier value.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;

    public class UserHonorGodDataRedVo : BaseVo
    {
        public int id;
        public long user_id;
        public long spend_gold;
        public int curr_level;
        public long all_spend_gold;
        public int reward_red;

        public UserHonorGodDataRedVo()
        {
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            this.id = this.getInt("id", this.id);
            this.user_id = this.getLong("user_id", this.user_id);
            this.spend_gold = this.getLong("spend_gold", this.spend_gold);
            this.curr_level = this.getInt("curr_level", this.curr_level);
            this.all_spend_gold = this.getLong("all_spend_gold", this.all_spend_gold);
            this.reward_red = this.getInt("reward_red", this.reward_red);
        }
    }
}
