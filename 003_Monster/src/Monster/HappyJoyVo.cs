/*
 * Holds one ranking entry for a dated level type: rank, reward-sent flag, and the player's name
 * and avatar fields. Several fields map from keys with other names: date from open_date, type from
 * level_type, iconUrl from head_url.
 */
using FrameWork;
using System.Collections.Generic;

namespace Monster
{
	public class HappyJoyVo : BaseVo
	{
		public int id;
		public long user_id;
		public string date;
		public string type;
		public int rank;
		public int isSendReward;
		public string avatar;
		public string iconUrl;
		public string avatarBorder;
		public string userName;

		public HappyJoyVo ()
		{

		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			id = getInt ("id", id);
			user_id = getLong ("user_id", user_id);
			date = getStr ("open_date", date);
			type = getStr ("level_type", type);
			rank = getInt ("rank", rank);
			isSendReward = getInt ("is_send_reward", isSendReward);
			avatar = getStr ("avatar", avatar);
			iconUrl = getStr ("head_url", iconUrl);
			userName = getStr ("user_name", userName);
			avatarBorder = getStr ("avatar_border", avatarBorder);
		}
	}
}
