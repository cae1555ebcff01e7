/*
 * Holds a user's task progress counters; after base.read, read copies eleven keys from the raw
 * data into the fields of the same names.
 */
using System.Collections.Generic;
using LitJson;
using FrameWork;
using game.service.starter.basis;
using UnityEngine;

namespace Monster
{
	public class UserTaskRecordVo : BaseVo
	{
//		win_gold_amount       : 'int',   获得金币
//		kill_monster_count    : 'int',   击杀妖怪数量
//		forge_gold			:''','锻造金额
//		invite_count		:''',邀请人数

		public int id;
		public int user_id;
		public int kill_monster_count;
		/// <summary>
		/// The only long field here; it is read with getLong, while all the others use getInt.
		/// </summary>
		public long win_gold_amount;
		public int forge_gold;
		public int invite_count;
		public int rank_mail_count;
		public int new_gift;
		public int red_palte_count;
		public int kill_monster_common_c;
		public int item_user_count;

		public UserTaskRecordVo()
		{
		}

		/// <summary>
		/// Each key string equals its field name, red_palte_count included, so renaming a field
		/// must leave its key string as it is. Each getter receives the field's current value as
		/// its second argument.
		/// </summary>
		public override void read(Dictionary<string, string> data)
		{
			base.read(data);

			this.id = this.getInt("id", this.id);
			this.user_id = this.getInt("user_id", this.user_id);
			this.kill_monster_count = this.getInt("kill_monster_count", this.kill_monster_count);
			this.win_gold_amount = this.getLong("win_gold_amount", this.win_gold_amount);
			this.forge_gold = this.getInt("forge_gold", this.forge_gold);
			this.invite_count = this.getInt("invite_count", this.invite_count);
			this.rank_mail_count = this.getInt("rank_mail_count", this.rank_mail_count);
			this.new_gift = this.getInt("new_gift", this.new_gift);
			this.red_palte_count = this.getInt("red_palte_count", this.red_palte_count);
			this.kill_monster_common_c = this.getInt("kill_monster_common_c", this.kill_monster_common_c);
			this.item_user_count = this.getInt("item_user_count", this.item_user_count);

		}

	}
}
