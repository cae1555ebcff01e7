/*
 * Holds a user's fruit machine totals and five item levels; after base.read, read fills ten fields
 * from the raw data.
 */
using System.Collections.Generic;
using LitJson;
using FrameWork;
using game.service.starter.basis;
using UnityEngine;

namespace Monster
{
    public class YaochiVo : BaseVo
	{
		public int id;
		/// <summary>
		/// user_id and the three totals are longs; id and the item levels are ints.
		/// </summary>
		public long user_id;
		public long all_of_win;
		public long all_of_spend;
		/// <summary>
		/// One level per item slot, item_1_level to item_5_level, each read from the key of the
		/// same name.
		/// </summary>
		public int item_1_level;
		public int item_2_level;
		public int item_3_level;
		public int item_4_level;
		public int item_5_level;
		public long all_view_reward_gold;


		public YaochiVo()
		{
		}

		public override void read(Dictionary<string, string> data)
		{
			base.read(data);

			/**
        id                  : 'int',
        user_id             : 'int',
        all_of_win          : 'long',   #总获得
        all_of_spend        : 'long',    #总消费
        item_1_level        : 'int',    #水果1
        item_2_level        : 'int',    #水果2
        item_3_level        : 'int',    #水果3
        item_4_level        : 'int',    #水果4
        item_5_level        : 'int',    #水果5
        all_view_reward_gold: 'int'    #瞭望总奖励
    }
*/
			this.id = this.getInt("id", this.id);
			this.user_id = this.getLong("user_id", this.user_id);
			this.all_of_win = this.getLong("all_of_win", this.all_of_win);
			this.all_of_spend = this.getLong("all_of_spend", this.all_of_spend);
			this.item_1_level = this.getInt("item_1_level", this.item_1_level);
			this.item_2_level = this.getInt("item_2_level", this.item_2_level);
			this.item_3_level = this.getInt("item_3_level", this.item_3_level);
			this.item_4_level = this.getInt("item_4_level", this.item_4_level);
			this.item_5_level = this.getInt("item_5_level", this.item_5_level);
			// Read with getLong into a long field, although the listing above calls it int.
			this.all_view_reward_gold = this.getLong("all_view_reward_gold", this.all_view_reward_gold);
		}
	}
}
