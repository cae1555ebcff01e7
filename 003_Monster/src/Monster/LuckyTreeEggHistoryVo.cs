/*
 * Reads one lucky-tree egg opening (date, reward multiplier, gold and egg type) and appends it to
 * LuckyTreeEggHistoryModel through addData once every field is set.
 */
using FrameWork;
using System.Collections.Generic;

namespace Monster
{
	public class LuckyTreeEggHistoryVo : BaseVo
	{
		public int id;
		public long user_id;
		public string open_date;
		public float reward_timer;
		public long reward_gold;
		public string egg_type;

		public LuckyTreeEggHistoryVo ()
		{

		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			id = getInt ("id", id);
			user_id = getLong ("user_id", user_id);
			open_date = getStr ("open_date", open_date);
			reward_timer = getFloat ("reward_timer", reward_timer);
			reward_gold = getLong ("reward_gold", reward_gold);
			egg_type = getStr ("egg_type", egg_type);

			Model<LuckyTreeEggHistoryModel>.Self.addData (this);
		}
	}
}
