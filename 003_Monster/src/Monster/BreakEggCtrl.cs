/*
 * Lazily builds and caches the recharge configs whose type equals 10; this list sets how many shop
 * prefabs the egg view loads and which config each of them shows.
 */
using System.Collections.Generic;
using AppSettings;
using FrameWork;

namespace Monster
{
	public class BreakEggCtrl :Controller<BreakEggCtrl>
	{
		List<GameConfigShopRechargeSetting> _items;

		public BreakEggView MyView
		{
			get { return View as BreakEggView; }
		}

		public List<GameConfigShopRechargeSetting> Items
		{
			get
			{
				if (_items == null)
				{
					_items = new List<GameConfigShopRechargeSetting>();
					foreach (var rechargeConf in GameConfigShopRechargeSettings.GetAll())
					{
						if (rechargeConf.type == 10)
						{
							_items.Add(rechargeConf);
						}
					}
				}
				return _items;
			}
		}
	}
}
