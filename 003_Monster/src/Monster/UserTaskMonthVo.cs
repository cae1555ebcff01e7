/*
 * Holds a user's monthly gold totals. read takes each listed key from the raw data as a 64-bit
 * long and passes the field's current value as the second argument.
 */
using System.Collections.Generic;
using LitJson;
using FrameWork;
using game.service.starter.basis;
using UnityEngine;

namespace Monster
{
	public class UserTaskMonthVo : BaseVo
	{
//		id                    : int,
//		user_id               : int,
//		win_gold_amount       : int,   		获得金币
//		lucky_win_gold_amount : int,               超级财神赢取
//		honor_win_gold_amount : int,               尊神赢取
//		spend_gold_amount     : int,   		消费金币
//		shuangfang_spend      : int,   		双方共同押宝
//		super_win_gold_amount : int,               赢取总额
//		spend_gold_from_super : int,               从超级消耗的

		public long id;
		/// <summary>
		/// Every field, ids included, is a long and is read through getLong.
		/// </summary>
		public long user_id;

		public long win_gold_amount;
		public long spend_gold_amount;
		public long lucky_win_gold_amount;
		public long honor_win_gold_amount;
		public long shuangfang_spend;
		public long super_win_gold_amount;
		public long spend_gold_from_super;

		public UserTaskMonthVo()
		{
		}

		/// <summary>
		/// base.read runs before any field is read. Each key string equals its field's name, so
		/// renaming a field must leave the key string unchanged. Nine keys are read in all.
		/// </summary>
		public override void read(Dictionary<string, string> data)
		{
			base.read(data);

			this.id = this.getLong("id", this.id);
			this.user_id = this.getLong("user_id", this.user_id);

			this.win_gold_amount = this.getLong("win_gold_amount", this.win_gold_amount);
			this.lucky_win_gold_amount = this.getLong("lucky_win_gold_amount", this.lucky_win_gold_amount);
			this.honor_win_gold_amount = this.getLong("honor_win_gold_amount", this.honor_win_gold_amount);
			this.spend_gold_amount = this.getLong("spend_gold_amount", this.spend_gold_amount);
			this.shuangfang_spend = this.getLong("shuangfang_spend", this.shuangfang_spend);
			this.super_win_gold_amount = this.getLong("super_win_gold_amount", this.super_win_gold_amount);
			this.spend_gold_from_super = this.getLong("spend_gold_from_super", this.spend_gold_from_super);
		}
	}
}
