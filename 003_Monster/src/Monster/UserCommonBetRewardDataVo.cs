/*
 * Holds one bet-reward record read from a server row, with each field defaulting to its current
 * value. It also offers a text form of the reward gold in units of ten thousand.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;

    public class UserCommonBetRewardDataVo : BaseVo
    {
        public int id;
        public int user_id;
        public string bet_type;
        public string reward_time;
        public long reward_gold;
        public string user_name;
        public int vip;
        public int reward_level;
        public float reward_rate;

        public UserCommonBetRewardDataVo()
        {
        }

        public string shortRewardGold
        {
            get
            {
                // 0x2710 is 10000. Long division truncates toward zero, so 123456 becomes "12万"
                // and 9999 becomes "0万".
                return (this.reward_gold / 0x2710L) + "万";
            }
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            this.id = this.getInt("id", this.id);
            this.user_id = this.getInt("user_id", this.user_id);
            this.bet_type = this.getStr("bet_type", this.bet_type);
            this.reward_time = this.getStr("reward_time", this.reward_time);
            this.reward_gold = this.getLong("reward_gold", this.reward_gold);
            this.user_name = this.getStr("user_name", this.user_name);
            this.vip = this.getInt("vip", this.vip);
            this.reward_level = this.getInt("reward_level", this.reward_level);
            this.reward_rate = this.getFloat("reward_rate", this.reward_rate);
        }
    }
}
