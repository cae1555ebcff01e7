/*
 * Holds one rank entry with the player's name, vip, avatar, head url, time and reward gold. Every
 * field keeps its current value as the default.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;

    public class UserGodLimitRankVo : BaseVo
    {
        public int id;
        public long reward_gold;
        public string add_time;
        public string user_name;
        public int vip;
        public string avatar;
        public string head_url;

        public UserGodLimitRankVo()
        {
        }

        public string ShortRewardGold
        {
            get
            {
                // 0x2710 is 10000. The quotient is truncated and then narrowed to int, so 1234567
                // gives "123万".
                return ((int)(this.reward_gold / 0x2710L)) + "万";
            }
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            this.head_url = this.getStr("head_url", this.head_url);
            this.avatar = this.getStr("avatar", this.avatar);
            this.vip = this.getInt("vip", this.vip);
            this.id = this.getInt("id", this.id);
            this.reward_gold = this.getLong("reward_gold", this.reward_gold);
            this.add_time = this.getStr("add_time", this.add_time);
            this.user_name = this.getStr("user_name", this.user_name);
        }
    }
}
