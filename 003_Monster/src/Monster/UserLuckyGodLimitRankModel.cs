/*
 * Keeps the lucky-god limited-time rank list and announces every received update with
 * UPDATE_GOLD_LIMIT_RANK_DATA.
 */
using System.Collections.Generic;
using FrameWork;
using FrameWork.Core;
using Msg;

namespace Monster
{
	public class UserLuckyGodLimitRankModel : Model<UserLuckyGodLimitRankModel>
	{
		public UserLuckyGodLimitRankModel()
		{
		}

		protected override void read<V> (Dictionary<string, string> dict)
		{
			base.read<V> (dict);
		}

		protected override void beforeRead (string serverCmd, string requestCmd)
		{
			// Empties the UserGodLimitRankModel data before the base read stores the new reply.
			Model<UserGodLimitRankModel>.Self.clearAllData ();
			base.beforeRead (serverCmd, requestCmd);
		}

		/// <summary>
		/// Drops every stored rank entry held in BaseVos.
		/// </summary>
		public void clearAllData () {
			this.BaseVos.Clear ();
		}


		protected override void recvDataSuccess ()
		{
			base.recvDataSuccess ();
			EventManager.dispatchEvent ("UPDATE_GOLD_LIMIT_RANK_DATA");
		}
	}
}
