/*
 * Drives the lucky-god first reward: startGodReward requests a card flip at a gold level, and
 * getFirstRewardCard pulls the winning card values out of the result. endFirstReward then tells
 * the server the reward is over. Each request runs its optional callback after the reply is
 * handled.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using Msg;
namespace Monster
{
	public class UserLuckyGodFirstRewardResultModel : Model<UserLuckyGodFirstRewardResultModel>
	{
		#region 基础设置
		public UserLuckyGodFirstRewardResultModel()
		{
		}

		/// <summary>
		/// 【第一个奖励】上一个奖池的结果数据
		/// </summary>
		public UserGodFirstRewardResultVo Vo { 
			get {
				return _firstVo as UserGodFirstRewardResultVo;
			}
		}

		public void endFirstReward (Action cb = null ) {
			sendMsg ("Index/Luckygod/endreward", () => {
				if (cb != null) {
					cb ();
				}
			});
		}

		/// <summary>
		/// Returns no cards when the result paid no gold. Otherwise it keeps the distinct view
		/// values from 1 to 5 in first-seen order, so view 3,7,3,1 gives 3,1.
		/// </summary>
		public List<int> getFirstRewardCard () {
			List<int> cardList = new List<int> ();
			if (Vo.all_reward_view_gold <= 0) {
				return cardList;
			}

			foreach (var item in Vo.view) {
				if (item >= 1 && item <= 5
				    && !cardList.Contains (item)) {
					cardList.Add (item);
				}
			}
			return cardList;
		}
		#endregion
		/// <summary>
		/// 点击一次开始翻牌， 然后显示动画
		/// </summary>
		public void startGodReward (int level, Action cb = null) {
			sendMsg ("Index/Luckygod/reward", () => {
				if (cb != null) {
					cb ();
				}
			}, "gold_level",level);
		}
	}
}
