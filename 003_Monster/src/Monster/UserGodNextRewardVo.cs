/*
 * Holds the figures for a god game next reward: a reward item id, normal, view, bet and real gold
 * totals, and a bet rate. Each field passes its current value as the default, so a partial row
 * changes only the keys it carries.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;

    public class UserGodNextRewardVo : BaseVo
    {
        public int id;
        public int reward_item;
        public long all_normal_gold;
        public long all_reward_view_gold;
        public long all_bet_gold;
        public float bet_rate;
        public long all_real_reward_gold;

        public UserGodNextRewardVo()
        {
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            this.id = this.getInt("id", this.id);
            this.reward_item = this.getInt("reward_item", this.reward_item);
            this.all_normal_gold = this.getLong("all_normal_gold", this.all_normal_gold);
            this.all_reward_view_gold = this.getLong("all_reward_view_gold", this.all_reward_view_gold);
            this.all_bet_gold = this.getLong("all_bet_gold", this.all_bet_gold);
            this.bet_rate = this.getFloat("bet_rate", this.bet_rate);
            this.all_real_reward_gold = this.getLong("all_real_reward_gold", this.all_real_reward_gold);
        }
    }
}
