/*
 * Controller that builds the list of shop recharge settings with type 15 on first access. It also
 * exposes its registered view as a HolidaySaleView.
 */
using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using AppSettings;
using Monster;

namespace Monster
{
    public class HolidaySaleCtrl : Controller<HolidaySaleCtrl>
    {
        private List<GameConfigShopRechargeSetting> _items;

        public HolidaySaleView MyView
        {
            // The as cast gives null if View is not a HolidaySaleView.
            get { return View as HolidaySaleView; }
        }

        public List<GameConfigShopRechargeSetting> Items
        {
            get
            {
                // The list is filtered once and cached, so later reads return the same list. If
                // nothing matches, the result is an empty list, not null.
                if (_items == null)
                {
                    _items = new List<GameConfigShopRechargeSetting>();
                    var all = GameConfigShopRechargeSettings.GetAll();
                    foreach (var item in all)
                    {
                        if(item.type == 15)
                        {
                            _items.Add(item);
                        }
                    }
                }
                return _items;
            }
        }
    }
}
