/*
 * Stores the state of a fruit-slot session: total spend and reward gold, free-spin count, level
 * and line count, and the previous result grid. read fills the scalar fields from the dictionary,
 * then getBeforeResultView turns the before_result_view JSON array into a list of ints.
 */
using FrameWork;
using System.Collections.Generic;
using LitJson;

namespace Monster
{
	public class GoodLuckyFruitVo : BaseVo
	{
		public int id;
		public long user_id;

		public long all_spend_gold;
		public long all_reward_gold;
		public long result_gold;

		public int free_count; //奥卡达斯的次数
		public int free_gold_level;
		public int free_line_count;
		public long before_win_gold;

		public List<int> before_result_view;

		public GoodLuckyFruitVo ()
		{

		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			id = getInt ("id", 0);
			user_id = getInt ("user_id", 0);

			all_spend_gold = getInt64 ("all_spend_gold", 0);
			all_reward_gold = getInt64 ("all_reward_gold", 0);
			result_gold = getInt64 ("result_gold", 0);


			free_count = getInt ("free_count", 0);
			free_gold_level = getInt ("free_gold_level", 0);
			free_line_count = getInt ("free_line_count", 0);

			before_win_gold = getLong ("before_win_gold", 0);

			before_result_view = getBeforeResultView ();
		}

		private List<int> getBeforeResultView ()
		{
			List<int> list = new List<int> ();
			JsonData jsonData = getJson ("before_result_view", null);
			// A missing key or a value that is not an array yields an empty list, not null, so
			// callers can iterate before_result_view without a null check.
			if (jsonData == null || !jsonData.IsArray) {
				return list;
			}
			for (int i = 0; i < jsonData.Count; i++) {
				// Elements that are not ints are skipped; for [3, "x", 5] the list becomes [3, 5].
				if (jsonData [i].IsInt) {
					list.Add (int.Parse (jsonData [i].ToString ()));
				}
			}
			return list;
		}
	}
}
