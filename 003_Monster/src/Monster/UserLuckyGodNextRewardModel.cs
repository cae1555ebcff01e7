/*
 * Fetches and exposes the next lucky-god reward pool. The callback passed to sendToGetNextReward
 * runs once the nextreward reply is handled.
 */
using System;
using FrameWork;
using Msg;
namespace Monster
{
	/// <summary>
	/// 记录 埃及古神 下一个奖池的数据
	/// </summary>
	public class UserLuckyGodNextRewardModel : Model<UserLuckyGodNextRewardModel>
	{
		#region 基础设置
		public UserLuckyGodNextRewardModel()
		{
		}

		/// <summary>
		/// Null until the nextreward reply has been read.
		/// </summary>
		public UserGodNextRewardVo Vo { 
			get {
				return _firstVo as UserGodNextRewardVo;
			}
		}

		public void sendToGetNextReward ( Action cb = null) {
			sendMsg ("Index/Luckygod/nextreward", () => {
				if (cb != null) {
					cb ();
				}
			});
		}
		#endregion
	}
}
