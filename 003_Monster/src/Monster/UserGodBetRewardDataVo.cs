/*
 * Holds one god-bet reward record with the winner's display data, a message, a rate and a rank.
 * The first ten fields fall back to their current values, while msg, reward_rate and rank fall
 * back to empty, 0 and 0. Only those three are therefore cleared when a later row leaves them out.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;

    public class UserGodBetRewardDataVo : BaseVo
    {
        public int id;
        public int user_id;
        public string bet_type;
        public string reward_time;
        public long reward_gold;
        public string user_name;
        public int vip;
        public int avatar;
        public string head_url;
        /// <summary>
        /// Stored as a string here and read with getStr.
        /// </summary>
        public string avatar_border;
        public string msg;
        public float reward_rate;
        public int rank;

        public UserGodBetRewardDataVo()
        {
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
            this.avatar = this.getInt("avatar", this.avatar);
            this.head_url = this.getStr("head_url", this.head_url);
            this.avatar_border = this.getStr("avatar_border", this.avatar_border);
            this.msg = this.getStr("msg", string.Empty);
            this.reward_rate = this.getFloat("reward_rate", 0f);
            this.rank = this.getInt("rank", 0);
        }
    }
}
