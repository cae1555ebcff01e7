/*
 * Holds one bet reward entry together with the winner's display data. After base.read, read fills
 * ten fields, passing each field's current value as the second argument.
 */
using System.Collections.Generic;
using LitJson;
using FrameWork;
using game.service.starter.basis;
using UnityEngine;

namespace Monster
{
    public class UserYaochiBetRewardVo : BaseVo
	{

		public int id;
		public int user_id;
		public string bet_type;
		public string reward_time;
		/// <summary>
		/// reward_gold is the only long here and is read with getLong.
		/// </summary>
		public long reward_gold;
		public string user_name;
		public int vip;
		public int avatar_border;
		/// <summary>
		/// Text fields such as bet_type, reward_time and head_url are stored as received.
		/// </summary>
		public string head_url;
		public int avatar;

        public UserYaochiBetRewardVo()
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
			this.avatar_border = this.getInt("avatar_border", this.avatar_border);
			this.head_url = this.getStr("head_url", this.head_url);
			this.avatar = this.getInt("avatar", this.avatar);
		}
	}
}
