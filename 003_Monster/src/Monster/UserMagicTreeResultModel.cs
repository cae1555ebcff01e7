/*
 * Requests a magic tree draw for a bet level. It first checks locally that the player has the
 * level's goldchip cost; if so, it updates the coin display, sends reward_result with level_id and
 * shows the result. When coins are short or the request fails, it clears MagicTreeCtrl.isRunning
 * and cancels auto play, so the tree does not stay marked as running.
 */
using System;
using FrameWork;
using Msg;
namespace Monster
{
	public class UserMagicTreeResultModel : Model<UserMagicTreeResultModel>
	{
		#region 基础设置
		private UserMagicTreeResultModel()
		{
		}
		/// <summary>
		/// 向服务器 请求魔法树开奖
		/// 当前使用的级别
		/// </summary>
		public void getMagicTreeResult (int lv) {
			//先行判断本地数据，金币是否足够
			var maginctree = AppSettings.GameConfigDtreeChipSettings.Get (lv);
			// maginctree is used without a null check, so lv must have a chip setting.
			if (Model<PlayerModel>.Self.isCoinEnough (maginctree.goldchip, 0, true)) {
				if (Controller<MagicTreeCtrl>.Self.View != null) {
					Controller<MagicTreeCtrl>.Self.MyView.updateCoin (true);
				}
				sendMsg ("Index/Tree/reward_result", (bool isErr) => {
					if (!isErr) {
						if (Controller<MagicTreeCtrl>.Self.View != null) {
							Controller<MagicTreeCtrl>.Self.MyView.showResult ();
						} else {
							Controller<MagicTreeCtrl>.Self.isRunning = false;
							if (Controller<MagicTreeCtrl>.Self.View != null) {
								Controller<MagicTreeCtrl>.Self.MyView.cancelAuto ();
							}
						}
					} else {
						// A failed request stops the run in the same way as a coin shortfall.
						Controller<MagicTreeCtrl>.Self.isRunning = false;
						if (Controller<MagicTreeCtrl>.Self.View != null) {
							Controller<MagicTreeCtrl>.Self.MyView.cancelAuto ();
						}
					}
				},"level_id",lv);
					
			} else {
				Controller<MagicTreeCtrl>.Self.isRunning = false;
				if (Controller<MagicTreeCtrl>.Self.View != null) {
					Controller<MagicTreeCtrl>.Self.MyView.cancelAuto ();
				}
			}
		}

		/// <summary>
		/// 正式环境， 最新的跑动结果
		/// </summary>
		public UserMagicTreeResultVo Vo { 
			// Created empty on first access, so views can read it before any draw.
			get {
				if (_firstVo == null) {
					_firstVo = new UserMagicTreeResultVo ();
				}
				return _firstVo as UserMagicTreeResultVo;
			}
		}

		#endregion
	}
}
