/*
 * Holds the lucky-fruit reward result in a Vo that is created empty on first access. It reports
 * whether that result has rewards and sends the reward request with the chosen gold level and line
 * count.
 */
using System;
using FrameWork;
using Msg;
namespace Monster
{
	//貔貅， 水果拉霸，再摇一次的接下来的结果
	public class UserLuckyFruitRewardModel : Model<UserLuckyFruitRewardModel>
	{
		public UserLuckyFruitRewardModel()
		{
		}
		
		public UserFruitRewardVo Vo { 
			get {
				if (_firstVo == null) {
					_firstVo = new UserFruitRewardVo ();
				}
				return _firstVo as UserFruitRewardVo;
			}
		}

		/// <summary>
		/// Works before any server data arrives, because Vo builds an empty object on first access.
		/// </summary>
		public bool isExistsReward ( ) {
			return Vo.rewardList.Count > 0;
		}

		public void sendStartReward (int gold_level, int line_count, Action act = null) {
			sendMsg ("Index/Luckyfruit/reward", (bool isErr) => {
				if (isErr) {
					// On failure the player gets a tip and act is not run.
					Singleton<UIManager>.Self.popTip ("请求错误，请稍后再试");
				} else {
					if (act != null) {
						act ();
					}
				}
			}, "gold_level", gold_level, "line_count", line_count);
		}
	}
}
