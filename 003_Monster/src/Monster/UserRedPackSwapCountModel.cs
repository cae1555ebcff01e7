/*
 * Caches the remaining red packet amounts per redpack id. getSeverLastCount requests one id and
 * sends getRewardRefreshUI on success, and getData looks up the cached entry. getAllItemCount
 * requests every item listed by GetRewardCtrl.
 */
using System;
using FrameWork;
using Msg;
namespace Monster
{
	/// <summary>
	/// 记录红包余额数据
	/// </summary>
	public class UserRedPackSwapCountModel : Model<UserRedPackSwapCountModel>
	{
		#region 基础设置
		public UserRedPackSwapCountModel ()
		{
		}

		/// <summary>
		/// 向服务器获取最后的数据
		/// </summary>
		public void getSeverLastCount (int id) {
			sendMsg ("Index/redpack/amount_info", (bool isErr) => {
				if (!isErr) {
					sendEvent (E_Cmd.getRewardRefreshUI);
				}
			}, "redpack_id", id);
		}
		/// <summary>
		/// 根据id，获取vo中的数据
		/// </summary>
		public UserRedPackSwapCountVo getData (int id) {
			// Scans BaseVos in order and returns the first entry with the id, or null when none
			// matches.
			foreach (var item in BaseVos) {
				var vo = item.Value as UserRedPackSwapCountVo;
				if (vo.id == id) {
					return vo;
				}
			}
			return null;
		}
		private void getAllItemCount () {
			for (int i = 0; i < Controller<GetRewardCtrl>.Self.AllItems.Count; i++) {
				getSeverLastCount (Controller<GetRewardCtrl>.Self.AllItems [i].ID);
			}
		}
		#endregion
	}
}
