/*
 * Exposes a lazily created UserFruitVo. It stores the chosen line and gold levels in
 * GamePlayerPrefs under fixed keys and reads them back with defaults.
 */
using FrameWork;
using UnityEngine;

namespace Monster
{
	public class SuperLuckyModel: Model<SuperLuckyModel>
	{
		public SuperLuckyModel() : base()
		{
		}

		public UserFruitVo Vo
		{
			get
			{
				if(_firstVo == null)
				{
					_firstVo = new UserFruitVo();
				}
				return _firstVo as UserFruitVo;
			}
		}

		public void saveCurrentLineLevel(int currLine)
		{
			GamePlayerPrefs.SetInt("SuperLuckyModel_line", currLine);
		}

		public int getCurrentLineLevel()
		{
			return GamePlayerPrefs.GetInt("SuperLuckyModel_line", 0);
		}

		public void saveCurrentGoldLevel(int goldLv)
		{
			GamePlayerPrefs.SetInt("SuperLuckyModel_gold", goldLv);
		}
		
		//获取储存的投币等级
		public int getCurrentGoldLevel()
		{
			// A stored 0, which is also the default when unset, becomes level 1. A level whose
			// vip_lvl exceeds the player's VipLv also falls back to 1; for example, stored 4
			// needing VIP 3 with a VIP 2 player gives 1.
			int value = GamePlayerPrefs.GetInt("SuperLuckyModel_gold", 0);
			if (value == 0)
			{
				value = 1;
			}

			var setting = AppSettings.GameConfigGoodluckSuperfriutBetSettings.Get(value);
			if (setting.vip_lvl > PlayerModel.Self.Vo.VipLv)
			{
				value = 1;
			}
			
			return value;
		}
	}
}
