/*
 * Controller for the daily sale window. It exposes its view as a DailySaleView and lazily builds
 * the list of recharge configs whose type is 4.
 */
using AppSettings;
using FrameWork;
using System.Collections.Generic;
using UnityEngine;

namespace Monster
{
    public class DailySaleCtrl : Controller<DailySaleCtrl>
    {
        private List<GameConfigShopRechargeSetting> _items;

        public DailySaleView MyView
        {
            get
            {
                // Returns null if the bound view is not a DailySaleView.
                return base.View as DailySaleView;
            }
        }
        
        public List<GameConfigShopRechargeSetting> Items
        {
            get
            {
            // The list is built on first access and cached, so later calls return the same list
            // instance.
            if(_items == null)
            {
                    _items = new List<GameConfigShopRechargeSetting>();
                    foreach (GameConfigShopRechargeSetting conf in GameConfigShopRechargeSettings.GetAll())
                    {
                    if (conf.type == 4)
                    {
                        _items.Add(conf);
                    }
                }
            }
                return _items;
            }
        }
    }
}
