/*
 * Holds the magic tree bet level and egg counts. The level is restored from PlayerPrefs at
 * construction and changed by MAGICTREE_BET_CHANGE events through changeBetNum. Each new level is
 * checked against the player's VIP level, wrapped into the range 1 to 6, saved back and refreshed
 * in the view.
 */
using FrameWork;
using Msg;
using UnityEngine;
namespace Monster
{
	public class UserMagicTreeModel : Model<UserMagicTreeModel>
	{
		private int maxLv = 6;
		private int minLv = 1;
		private int _currentBetLv = 1;
		private UserMagicTreeModel()
		{
			onEvent (E_Cmd.MAGICTREE_BET_CHANGE, changeBetNum);
            _currentBetLv = PlayerPrefs.GetInt ("UserMagicTreeModel_currentBetLv", _currentBetLv);
		}
		public int CurrentBetLv { 
			get {
				return _currentBetLv;
			}
			set {
				// A level whose chip setting needs more VIP than the player has is refused with a
				// tip, and the current level stays as it was.
				var setting = AppSettings.GameConfigDtreeChipSettings.Get (value);
				if (setting != null) {
					if (setting.vip_lvl > Model<PlayerModel>.Self.Vo.VipLv) {
						Singleton<UIManager>.Self.popTip("需要VIP"+setting.vip_lvl+"才能切换到下个档位");
						return;
					}
				}
				_currentBetLv = value;
				// Stepping past 6 wraps to 1.
				if (_currentBetLv > maxLv) {
					_currentBetLv = minLv;
				}
				// Stepping below 1 wraps to the highest setting ID the player's VIP allows. For
				// example, from level 1 with -1, if settings 1 to 4 are open, the level becomes 4.
				if (_currentBetLv < minLv) {
					int vLv = minLv;
					foreach (AppSettings.GameConfigDtreeChipSetting item in AppSettings.GameConfigDtreeChipSettings.GetAll()) {
						if (item.vip_lvl <= Model<PlayerModel>.Self.Vo.VipLv) {
							if (item.ID > vLv) {
								vLv = item.ID;
							}
						}
					}
					_currentBetLv = vLv;
				}
				saveCurrentLv2Local ();
				if (Controller<MagicTreeCtrl>.Self.MyView != null) {
					Controller<MagicTreeCtrl>.Self.MyView.refreshBetNum ();
				}
			}
		}
		/// <summary>
		/// 改变当前下注级别
		/// </summary>
		/// <param name="change">1 增加， -1 降低</param>
		private void changeBetNum (int change) {
			// The level cannot change while the tree is running.
			if (Controller<MagicTreeCtrl>.Self.isRunning) {
				//游戏运行中，不允许切换
				return;
			}
			CurrentBetLv = CurrentBetLv + change;
		}
		public UserMagicTreeVo Vo { 
			get {
				if (_firstVo == null) {
					_firstVo = new UserMagicTreeVo ();
				}
				return _firstVo as UserMagicTreeVo;
			}
		}

		/// <summary>
		/// Index 1 to 6 maps to egg_count_101 to egg_count_106, and any other index gives 0.
		/// </summary>
		public int getEggCountByIndex(int index){
			int count = 0;
			switch (index){
			case 1:count = Vo.egg_count_101;break;
			case 2:count = Vo.egg_count_102;break;
			case 3:count = Vo.egg_count_103;break;
			case 4:count = Vo.egg_count_104;break;
			case 5:count = Vo.egg_count_105;break;
			case 6:count = Vo.egg_count_106;break;
			
			}
			return count;
		}
		private void saveCurrentLv2Local () {
			PlayerPrefs.SetInt ("UserMagicTreeModel_currentBetLv", CurrentBetLv);
		}
	}
}
