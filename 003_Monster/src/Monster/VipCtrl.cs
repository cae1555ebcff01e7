/*
 * Provides VIP config lookups for the UI: the highest VIP level, the recharge offers of type 12,
 * the full VIP level table, and the cumulative gold a level needs. maxVipLv is computed once in
 * the constructor from every level entry's next_lv. Items and VIPConf are filled on first read and
 * then returned as-is for the life of the singleton. currentIndex carries the selected recharge
 * offer ID between VipView, its items and later refreshes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AppSettings;

namespace Monster
{
    public class VipCtrl : FrameWork.Controller<VipCtrl>
    {
        /// <summary>
        /// Largest next_lv across all VIP level entries; VipView compares the player's level with
        /// it to decide whether to draw a full bar.
        /// </summary>
        public int maxVipLv;
        private List<GameConfigShopRechargeSetting> _items;
        private List<GameConfigVipLvlSetting> _vipItems;
        /// <summary>
        /// Default selected offer ID, replaced by the first sorted item's ID once the VIP list has
        /// loaded.
        /// </summary>
        public int currentIndex = 1201;

        public VipCtrl()
        {
            getMaxVipLv();
        }
        private void getMaxVipLv()
        {
            foreach (var item in GameConfigVipLvlSettings.GetAll())
            {
                if (item.next_lv>maxVipLv)
                {
                    maxVipLv = item.next_lv;
                }
            }
        }

        public List<GameConfigShopRechargeSetting> Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new List<GameConfigShopRechargeSetting>();
                    foreach (GameConfigShopRechargeSetting item in GameConfigShopRechargeSettings.GetAll())
                    {
                        if (item.type == 12)
                        {
                            _items.Add(item);
                        }
                    }
                }
                return _items;
            }
        }

        /// <summary>
        /// Linear search of VIPConf by ID; returns null when no entry matches.
        /// </summary>
        public GameConfigVipLvlSetting getVipConf(int vipLv)
        {
            for (int i = 0; i < VIPConf.Count; i++)
            {
                if (vipLv == VIPConf[i].ID)
                {
                    return VIPConf[i];
                }
            }
            return null;
        }

        public List<GameConfigVipLvlSetting> VIPConf
        {
            get
            {
                if (_vipItems == null)
                {
                    _vipItems = new List<GameConfigVipLvlSetting>();
                    foreach (GameConfigVipLvlSetting item in GameConfigVipLvlSettings.GetAll())
                    {
                            _vipItems.Add(item);
                    }
                }
                return _vipItems;
            }
        }

        /// <summary>
        /// Sums need_gold for levels 0 through currentVipLv inclusive, e.g. need_gold 10, 20, 30
        /// for levels 0 to 2 gives 60 for currentVipLv 2. VipView passes vip-1; at VIP 0 that is
        /// -1, the loop body never runs and the result is 0.
        /// </summary>
        public int currentLvNeedExp(int currentVipLv)
        {
            int m = 0;
            for (int i= 0; i <= currentVipLv; i++)
            {
                GameConfigVipLvlSetting g = GameConfigVipLvlSettings.Get(i);
                m = m + g.need_gold;
            }
            return m;
        }
        /// <summary>
        /// Returns next_lv only when it is above the current level, so a level whose next_lv does
        /// not advance maps to itself.
        /// </summary>
        public int nextVipLv(int currentVipLv)
        {
            GameConfigVipLvlSetting g = GameConfigVipLvlSettings.Get(currentVipLv);
            if (g.next_lv > currentVipLv)
            {
                return g.next_lv;
            }
            {
                return currentVipLv;
            }
            
        }
    }
}
