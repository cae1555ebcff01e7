/*
 * Parses one fruit-slot spin result: reward and spend gold totals, free-spin count, a list of
 * reward entries and the nine-icon view. read copies the scalar keys first. getFruitRewardData
 * then builds UserFruitRewardDataVo items from the reward JSON array, and getFruitViewList
 * converts the view array to ints.
 */
using FrameWork;
using System.Collections.Generic;

namespace Monster
{
	/// <summary>
	/// Plain holder for one entry's rate, line count, multiplier, base gold and rule id; it has no
	/// read logic.
	/// </summary>
	public class GoodLuckyRewardDataVo{
		public float bet_rate;
		public int line_count;
		public float gold_timer;
		public long base_gold;
		public int line_rule_id;

		public GoodLuckyRewardDataVo(){}

	}

	public class GoodLuckyRewardVo : BaseVo
	{
		public int id;
		public int free_count;

		public long bet_reward_gold;  
		public double bet_rate;  //奖励倍数

		public long normal_reward_gold; //真实奖励金额

		public float normal_reward_timer; //3个特殊图标膨胀倍率

		public long all_view_reward_gold; //一个9个图标的显示金额
		public long all_real_reward_gold; //9个图标的真实金额

		public long all_spend_gold;  //所有情况的消耗金额

		public List<UserFruitRewardDataVo> rewardList;  //9个图标类型以及每个图标的条件类型
		public List<int> view; //9 个图标

		public GoodLuckyRewardVo ()
		{
		}

		public bool isRewardFree(){
			// A spin counts as free only when free_count is positive; 0 or a negative value means
			// it is not free.
			return free_count > 0;
		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			free_count = getInt ("free_count", 0);

			bet_reward_gold = getLong ("bet_reward_gold", 0);
			// getFloat's result is widened into the double bet_rate.
			bet_rate = getFloat ("bet_rate", 0);
			normal_reward_gold = getLong ("normal_reward_gold", 0);
			normal_reward_timer = getFloat ("normal_reward_timer", 0);

			all_view_reward_gold = getLong ("all_view_reward_gold", 0);

			all_real_reward_gold = getLong ("all_real_reward_gold", 0);
			all_spend_gold = getLong ("all_spend_gold", 0);

			rewardList = getFruitRewardData ();
			view = getFruitViewList ();

			id = getInt ("id", 0);
		}

		private List<UserFruitRewardDataVo> getFruitRewardData ()
		{
			List<UserFruitRewardDataVo> list = new List<UserFruitRewardDataVo> ();
			LitJson.JsonData reward = getJson ("reward", null);
			// Every array element must carry bet_rate, line_count, gold_timer, base_gold and
			// line_rule_id as parseable text. An empty array yields an empty list.
			if (reward.IsArray && reward.Count > 0) {
				for (int i = 0; i < reward.Count; i++) {
					UserFruitRewardDataVo fruitVo = new UserFruitRewardDataVo ();
					fruitVo.bet_rate = float.Parse (reward [i] ["bet_rate"].ToString ());
					fruitVo.line_count = int.Parse (reward [i] ["line_count"].ToString ());
					fruitVo.gold_timer = float.Parse (reward [i] ["gold_timer"].ToString ());
					fruitVo.base_gold = long.Parse (reward [i] ["base_gold"].ToString ());
					fruitVo.line_rule_id = int.Parse (reward [i] ["line_rule_id"].ToString ());
					list.Add (fruitVo);
				}
			}
			return list;
		}

		private List<int> getFruitViewList ()
		{
			List<int> list = new List<int> ();
			LitJson.JsonData view = getJson ("view", null);
			// Elements are parsed as ints in array order, so list index i keeps the position of
			// icon i.
			for (int i = 0; i < view.Count; i++) {
				list.Add (int.Parse (view [i].ToString ()));
			}
			return list;
		}
	}
}
