/*
 * Reads one leaderboard row: ids, score, period key, reward flags, rank and display data such as
 * name, avatar, border, vip, mark and head URL. Each getter receives a constant, 0 or an empty
 * string, as its second argument rather than the field's value.
 */
using System.Collections.Generic;

namespace Monster
{
    public class BaseGameRankVo : FrameWork.BaseVo
    {
        public long id;
        public long user_id;
        public long val;// 积分为>=0
        public long time_key;
        public int is_get_reward; // 是否领取了奖励
        public int reward_rank;   // >0有奖励，0没有奖励
        public int rank;
        public string user_name;
        public string avatar;
        public string avatar_border;
        public int vip;
        public string mark;
        public string head_url;
        /// <summary>
        /// type is not touched by read, so it keeps whatever other code assigns.
        /// </summary>
        public string type;

        public BaseGameRankVo() : base()
        {

        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);

            id = getLong("id", 0);
            user_id = getLong("user_id", 0);
            val = getLong("val", 0);
            time_key = getLong("time_key", 0);
            is_get_reward = getInt("is_get_reward", 0);
            reward_rank = getInt("reward_rank", 0);
            rank = getInt("rank", 0);
            user_name = getStr("user_name", string.Empty);
            avatar = getStr("avatar", string.Empty);
            avatar_border =  getStr("avatar_border", string.Empty);
            vip = getInt("vip", 0);
            mark =  getStr("mark", string.Empty);
            head_url = getStr("head_url", string.Empty);
        }
    }
}
