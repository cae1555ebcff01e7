/*
 * Controls the weapon-multiplier list, exposing its view, a counter of active items, and a list of
 * every GoldWeapon config row, filled on first read and then cached. WarRateView and
 * WeaponRateItem read each row's ID as the multiplier and lock_gold as the spend needed to unlock
 * it.
 */
using System.Collections.Generic;
using FrameWork;
using AppSettings;

namespace Monster
{
    public class WeaponRateCtrl : Controller<WeaponRateCtrl>
    {
        private List<GameConfigGoldWeaponSetting> _items;

        /// <summary>
        /// WeaponRateItem.refreshUI lowers this by one each time it hides an item.
        /// </summary>
        public int activeItemCount = 0;
        public WeaponRateCtrl()
        {
        }
        
        public WeaponRateView MyView
        {
            get
            {
                return View as WeaponRateView;
            }
        }

        public List<GameConfigGoldWeaponSetting> Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new List<GameConfigGoldWeaponSetting>();
                    foreach (GameConfigGoldWeaponSetting item in GameConfigGoldWeaponSettings.GetAll())
                    {
                        _items.Add(item);
                    }
                }
                return _items;
            }
        }
    }
}
