/*
 * The player's own rank entry, filled from a string dictionary by read after the base class has
 * read it.
 */
using System.Collections.Generic;
using FrameWork;

namespace Monster
{
	public class BaseGameRankSelfVo : BaseVo
    {
		public int id;
        public long val;
        public long before_val;
        public string type;
		public string date_time;

        public override void read(Dictionary<string, string> data)
		{
            base.read(data);
			id = getInt("id");
			val = getLong("val");
            before_val = getLong("before_val");
			date_time = getStr ("date_time");
		}
	}
}
