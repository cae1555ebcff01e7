/*
 * Reads a player's god game gold totals and current level. It then drops that level to 1 when the
 * configured setting for the level needs a higher VIP level than the player has. Fields keep their
 * current values as defaults.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;

    public class UserGodVo : BaseVo
    {
        public long all_spend_gold;
        public long all_reward_gold;
        public long result_gold;
        public long after_tax_reward;
        public long unreward_gold;
        public long unreward_result;
        public int unreward_level;
        public long before_win_gold;
        public float before_win_rate;
        public float unreward_timer;
        public int current_level;

        public UserGodVo()
        {
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            this.all_spend_gold = this.getLong("all_spend_gold", this.all_spend_gold);
            this.all_reward_gold = this.getLong("all_reward_gold", this.all_reward_gold);
            this.result_gold = this.getLong("result_gold", this.result_gold);
            this.after_tax_reward = this.getLong("after_tax_reward", this.after_tax_reward);
            this.unreward_gold = this.getLong("unreward_gold", this.unreward_gold);
            this.unreward_level = this.getInt("unreward_level", this.unreward_level);
            this.before_win_gold = this.getLong("before_win_gold", this.before_win_gold);
            this.before_win_rate = this.getFloat("before_win_rate", this.before_win_rate);
            this.current_level = this.getInt("current_level", this.current_level);
            // Looks up the call-bet setting for the level just read. If no setting is found, the
            // level is kept.
            AppSettings.GameConfigCallBetSetting gameConfigCallBetSetting = AppSettings.GameConfigCallBetSettings.Get(this.current_level);
            // For example, current_level 4 whose setting has vip_lvl 3 becomes 1 when the player's
            // VipLv is 2, and stays 4 when VipLv is 3. PlayerModel's Vo must already be set when
            // this read runs.
            if ((gameConfigCallBetSetting != null) && (gameConfigCallBetSetting.vip_lvl > Model<PlayerModel>.Self.Vo.VipLv))
            {
                this.current_level = 1;
            }
        }
    }
}
