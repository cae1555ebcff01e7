/*
 * A singleton controller for the power-bag shop. Items filters the recharge configs down to the
 * PowerBag type the first time it is read and caches the result. The view builds one PowerBagItem
 * per entry from this list.
 */
using System.Collections.Generic;
using AppSettings;
using FrameWork;

namespace Monster
{
    public class PowerBagCtrl : Controller<PowerBagCtrl>
    {
        private List<GameConfigShopRechargeSetting> _items;

        public PowerBagView MyView
        {
            get { return View as PowerBagView; }
        }

        /// <summary>
        /// Lazily filtered and then cached, so recharge configs added later are not picked up. An
        /// empty result is cached as an empty list.
        /// </summary>
        public List<GameConfigShopRechargeSetting> Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new List<GameConfigShopRechargeSetting>();
                    foreach (var vo in GameConfigShopRechargeSettings.GetAll())
                    {
                        if (vo.type == (int)E_ShopRechargeType.PowerBag)
                        {
                            _items.Add(vo);
                        }
                    }
                }
                return _items;
            }
        }
    }
}
