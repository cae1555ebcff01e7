/*
 * Holds a user's spread and share counters, red packet count, share reward flag and date, read
 * from the response dictionary. Nothing is sent to a model or event here.
 */
using FrameWork;
using System.Collections.Generic;

namespace Monster
{
	public class GeneralizeStatusVo: BaseVo
	{
		public int userId;
		public int spreadTotal;
		public int spreadCount;
		public int redPacketNum;
		public int shareTotal;
		public int shareGetReward; //1 可以领取 0一已领取
		public string rewardDate;
		public int id;
		public string rewardItem;

		public GeneralizeStatusVo ()
		{
		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			userId = getInt ("user_id", userId);
			spreadTotal = getInt ("spread_total", spreadTotal);
			spreadCount = getInt ("spread_cnt", spreadCount);
			redPacketNum = getInt ("redpag_num", redPacketNum);
			shareTotal = getInt ("share_total", shareTotal);
			shareGetReward = getInt ("share_getreward", shareGetReward);//1为可以领取 0已领取
			rewardDate = getStr ("share_rewarddate", rewardDate);
			id = getInt ("id", id);
			// reward_str is read only when the key is present, so a response without it leaves
			// rewardItem as it was.
			if (data.ContainsKey ("reward_str")) {
				rewardItem = getStr ("reward_str", rewardItem);
			}
		}
	}
}
