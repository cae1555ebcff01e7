/*
 * Holds a new player's task progress counters: win gold, share count, task day index, timing key,
 * common level reached, forge count, lucky-tree winnings and red-packet swaps. Each is read from
 * the key of the same name with its current value passed along; nothing else is triggered.
 */
using FrameWork;
using System.Collections.Generic;

namespace Monster
{
	public class NewPlayerTaskVo : BaseVo
	{
		public long user_id;
		public long win_gold;  //可以领取的条件
		public int invite_count;  //微信分享次数
		public int task_day_index;  //任务索引
		public int finish_time_key; //是否要计时多久多久完成任务
		public long pass_common_level;  // 达到普通场的某个关卡
		public long forge_get_count;  // 已经合成的次数
		public long lucky_win_gold; //幸运树赢得的金额
		public int swap_red_count; //红包兑换次数

		public NewPlayerTaskVo ()
		{

		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			user_id = getLong ("user_id", user_id);
			win_gold = getLong ("win_gold", win_gold);
			invite_count = getInt ("invite_count", invite_count);
			task_day_index = getInt ("task_day_index", task_day_index);
			// finish_time_key is stored as an int; nothing here interprets it.
			finish_time_key = getInt ("finish_time_key", finish_time_key);
			pass_common_level = getLong ("pass_common_level", pass_common_level);
			forge_get_count = getLong ("forge_get_count", forge_get_count);
			lucky_win_gold = getLong ("lucky_win_gold", lucky_win_gold);
			swap_red_count = getInt ("swap_red_count", swap_red_count);
		}
	}
}
