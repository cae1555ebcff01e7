/*
 * Parses one red-packet history entry and appends it to GetRewardHistoryModel through addData. The
 * entry holds the amounts before, during and after an operation, plus the time, description and
 * item count.
 */
using System.Collections.Generic;
using FrameWork;
using LitJson;

namespace Monster
{
	public class GetRewardHistoryVo: BaseVo
	{
		public int id;
		public int userId;
		public long perRedpacket;
		public long opRedpacket;
		public long lastRedPacket;
		public string opTime;
		public string desc;
		public long itemNum;
		public int confId;

		public int onceCount;

		public GetRewardHistoryVo ()
		{
		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			id = getInt ("id", id);
			userId = getInt ("user_id", userId);
			perRedpacket = getLong ("pre_red_pack", perRedpacket);
			opRedpacket = getLong ("op_red_pack", opRedpacket);
			lastRedPacket = getLong ("last_red_pack", lastRedPacket);
			opTime = getStr ("op_time", opTime);
			desc = getStr ("desc", desc);
			itemNum = getLong ("item_num", itemNum);
			// confId is filled from the red_id key, not from a conf_id key.
			confId = getInt ("red_id", confId);
			onceCount = getInt ("once_count", onceCount);

			// addData is called once per read, after every field has been assigned.
			Model<GetRewardHistoryModel>.Self.addData (this);
		}
	}
}
