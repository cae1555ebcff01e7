using System;
using FrameWork;
using System.Collections.Generic;
using LitJson;

namespace Monster
{
	public class LuckyRechargeVo: BaseVo
	{
		public long win_gold;//用户赢得的总金额, 用于显示用户离领取奖励还需要赢得金额，如果负数则可以领取，如果赖在领取则消耗100
		public int day_recharge;// 每日单笔大于等于 5000 日最大值, 用于显示用户今日还需充值钻石数，如果小于等于0则可以领取，如果在领取则消耗100
		public string reward_ids;//用户领取过的id列表
		public string finish_ids;//用户完成过的任务列表 该2个字段表示用户该日对应的配置id都是已经领取或者完成了，因为每日可完成。

		public LuckyRechargeVo ()
		{
			
		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			win_gold = getLong ("win_gold",win_gold);
			day_recharge = getInt ("day_recharge",day_recharge);
			reward_ids = getStr ("reward_ids",reward_ids);
			finish_ids = getStr ("finish_ids",finish_ids);

			// splitIds runs before refreshView so the model's flags are already set when the view
			// redraws.
			splitIds ();
			Model<LuckyRechargeModel>.Self.refreshView();


		}

		/// <summary>
		/// Parses comma lists such as "2,5" and sets entries 2 and 5 to true. Each token must parse
		/// as an int. Flags are rebuilt from the current lists on every call.
		/// </summary>
		private void splitIds(){
			Model<LuckyRechargeModel>.Self.rewardItems.Clear ();
			Model<LuckyRechargeModel>.Self.finishItems.Clear ();
			if (!string.IsNullOrEmpty (reward_ids)) {
				string[] a = reward_ids.Split (',');
				for (int i = 0; i < a.Length; i++) {
					int index = int.Parse (a [i]);
					Model<LuckyRechargeModel>.Self.rewardItems [index] = true;
				}
			}
			if (!string.IsNullOrEmpty (finish_ids)) {
				string[] a = finish_ids.Split (',');
				for (int i = 0; i < a.Length; i++) {
					int index = int.Parse (a [i]);
					Model<LuckyRechargeModel>.Self.finishItems [index] = true;
				}
			}

			// The new flag is on when more ids are finished than rewarded, for example 3 finished
			// against 2 rewarded.
			bool hasFinish = Model<LuckyRechargeModel>.Self.finishItems.Count > Model<LuckyRechargeModel>.Self.rewardItems.Count;

			sendEvent (GameEvent.CTRL_RED_POINT, E_NewFlag.luckyRecharge,hasFinish);
		}
	}
}
