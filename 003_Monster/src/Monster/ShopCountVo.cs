/*
 * Tracks one type of purchase counter: bought count, total count and an entry time. entryTime is
 * private and set only by read, and callers see it through the read-only EntryTime property.
 */
using FrameWork;
using System.Collections.Generic;

namespace Monster
{
	public class ShopCountVo : BaseVo
	{
		public int id;
		public int userId;
		public string countType;
		public int buyCount;
		public int totalCount;
		private long entryTime;

		public long EntryTime {
			get {
				return entryTime;
			}
		}

		public ShopCountVo ()
		{

		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			id = getInt ("id", id);
			userId = getInt ("user_id", userId);
			countType = getStr ("cnt_type", countType);
			buyCount = getInt ("cnt", buyCount);
			totalCount = getInt ("cnt_total", totalCount);
			entryTime = getLong ("entry_time", entryTime);
		}
	}
}
