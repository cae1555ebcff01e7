/*
 * Reads a player's magic tree state: gold won and spent, a reward flag held as an int, the level
 * id, six per-id egg counts and two more gold totals. Each field passes its current value as the
 * getter default, so a row missing a key keeps the earlier value.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;

    public class UserMagicTreeVo : BaseVo
    {
        public int id;
        public long user_id;
        public long win_gold;
        public long spend_gold;
        public int is_got_egreward;
        public int level_id;
        public int egg_count_101;
        public int egg_count_102;
        public int egg_count_103;
        public int egg_count_104;
        public int egg_count_105;
        public int egg_count_106;
        public long red_spend_power;
        public long collect_win_gold;

        public UserMagicTreeVo()
        {
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            this.id = this.getInt("id", this.id);
            this.user_id = this.getLong("user_id", this.user_id);
            this.win_gold = this.getLong("win_gold", this.win_gold);
            this.spend_gold = this.getLong("spend_gold", this.spend_gold);
            this.is_got_egreward = this.getInt("is_got_egreward", this.is_got_egreward);
            this.level_id = this.getInt("level_id", this.level_id);
            // The six egg counters come from keys egg_count_101 to egg_count_106, one field per
            // key. Adding an id needs both a new field and a new line here.
            this.egg_count_101 = this.getInt("egg_count_101", this.egg_count_101);
            this.egg_count_102 = this.getInt("egg_count_102", this.egg_count_102);
            this.egg_count_103 = this.getInt("egg_count_103", this.egg_count_103);
            this.egg_count_104 = this.getInt("egg_count_104", this.egg_count_104);
            this.egg_count_105 = this.getInt("egg_count_105", this.egg_count_105);
            this.egg_count_106 = this.getInt("egg_count_106", this.egg_count_106);
            this.red_spend_power = this.getLong("red_spend_power", this.red_spend_power);
            this.collect_win_gold = this.getLong("collect_win_gold", this.collect_win_gold);
        }
    }
}
