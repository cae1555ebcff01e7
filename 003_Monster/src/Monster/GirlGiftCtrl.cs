/*
 * Backs the gift pack screen. Items collects every recharge config of type 8 once and caches the
 * list, and GirlGiftView builds one GirlGiftItem for each entry in it.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Monster
{
    public class GirlGiftCtrl : Controller<GirlGiftCtrl>
    {
        private List<AppSettings.GameConfigShopRechargeSetting> _items;

        public GirlGiftView MyView
        {
            get { return View as GirlGiftView; }
        }

        public List<AppSettings.GameConfigShopRechargeSetting> Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new List<AppSettings.GameConfigShopRechargeSetting>();
                    foreach (var item in AppSettings.GameConfigShopRechargeSettings.GetAll())
                    {
                        if (item.type == 8)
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
