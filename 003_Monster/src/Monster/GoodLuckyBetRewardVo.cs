/*
 * Carries one wheel reward record: bet type, last claim time, gold won, and the claimant's name,
 * VIP and avatar data. Each field is read from the response dictionary with its current value
 * passed along.
 */
using FrameWork;
using System.Collections.Generic;

namespace Monster
{
	public class GoodLuckyBetRewardVo : BaseVo
	{
		public int id;
		public int user_id;
		public string bet_type;

		public string reward_time; //上次领取时间
		public long reward_gold; //领取大转盘的奖励

		public string user_name;
		public int vip;

		public int avatar_border;
		public string head_url;
		public int avatar;

		public GoodLuckyBetRewardVo ()
		{

		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			id = getInt ("id", id);
			user_id = getInt ("user_id", user_id);
			bet_type = getStr ("bet_type", bet_type);
			reward_time = getStr ("reward_time", reward_time);
			reward_gold = getLong ("reward_gold", reward_gold);
			user_name = getStr ("user_name", user_name);
			vip = getInt ("vip", vip);

			// avatar_border and avatar are read as ints here, while other records in this
			// namespace keep them as strings.
			avatar_border = getInt ("avatar_border", avatar_border);
			head_url = getStr ("head_url", head_url);
			avatar = getInt ("avatar", avatar);
		}
	}
}
