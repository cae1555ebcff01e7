/*
 * Keeps the expiry day and last-reward day for each of two month cards, read as ints.
 */
using FrameWork;
using System.Collections.Generic;


namespace Monster
{
	public class MonthCardVo: BaseVo
	{
		public int card1ExpireDay;
		public int card2ExpireDay;
		public int card1GetRewardDay;
		public int card2GetRewardDay;

		public MonthCardVo ()
		{
		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			card1ExpireDay = getInt ("expire_date1", card1ExpireDay);
			card2ExpireDay = getInt ("expire_date2", card2ExpireDay);

			// Card 1 fields read the keys ending in 1 and card 2 fields the keys ending in 2;
			// swapping them would mix the two cards.
			card1GetRewardDay = getInt ("reward_date1", card1GetRewardDay);
			card2GetRewardDay = getInt ("reward_date2", card2GetRewardDay);
		}
	}
}
