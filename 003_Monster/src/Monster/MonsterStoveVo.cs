/*
 * Holds a stove's level, durability, creation time, coin and revert times, and gold. Each is read
 * from the response dictionary with the field's current value passed along.
 */
using FrameWork;
using System.Collections.Generic;

namespace Monster
{
	public class MonsterStoveVo : BaseVo
	{
		public int id;
		public int userId;
		public int lv;
		public string createTime;
		public int durable;
		public long getCoinTime;
		public string getRevertTime;
		public long gold;
		public int alreadyGetGold;

		public MonsterStoveVo ()
		{

		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			id = getInt ("id", id);
			userId = getInt ("user_id", userId);
			// lv comes from the level key.
			lv = getInt ("level", lv);
			createTime = getStr ("create_time", createTime);
			durable = getInt ("durable", durable);
			getCoinTime = getLong ("get_coin_time", getCoinTime);
			// getRevertTime is kept as a string, while getCoinTime is read as a long.
			getRevertTime = getStr("get_revert_time",getRevertTime);
			gold = getLong ("gold", gold);
		}
	}
}
