/*
 * Caches shop recharge config entries for the shop view. getALlShopItem builds the list of type 1,
 * 11 and 2 entries, in config order, on its first call. Each category property filters that list
 * once by a single type and keeps the result. Later reads return the same list objects without
 * reading config again, so config changes after the first read are not seen.
 */
using AppSettings;
using FrameWork;
using System.Collections.Generic;

namespace Monster
{
    public class ShopCtrl : Controller<ShopCtrl>
    {
        private List<GameConfigShopRechargeSetting> _allShopItems;

        private List<GameConfigShopRechargeSetting> _shopCoins;

        private List<GameConfigShopRechargeSetting> _shopDiamonds;

        private List<GameConfigShopRechargeSetting> _shopOthers;

        public int curPage = 1;

        public ShopView MyView { get { return View as ShopView; } }

        public List<GameConfigShopRechargeSetting> AllShopItems { get { return getALlShopItem(); } }

        public List<GameConfigShopRechargeSetting> ShopCoins
        {
            get
            {
                // The list is filled first because the filter below reads _allShopItems directly
                // rather than through the property.
                if (_allShopItems == null)
                {
                    getALlShopItem();
                }
                if (_shopCoins == null)
                {
                    _shopCoins = new List<GameConfigShopRechargeSetting>();
                    for (int i = 0; i < _allShopItems.Count; i++)
                    {
                        // Type 1 entries only, in config order.
                        if (_allShopItems[i].type == 1)
                        {
                            _shopCoins.Add(_allShopItems[i]);
                        }
                    }
                }
                return _shopCoins;
            }
        }

        public List<GameConfigShopRechargeSetting> ShopDiamonds
        {
            get
            {
                if (_allShopItems == null)
                {
                    getALlShopItem();
                }
                if (_shopDiamonds == null)
                {
                    _shopDiamonds = new List<GameConfigShopRechargeSetting>();
                    for (int i = 0; i < _allShopItems.Count; i++)
                    {
                        // Type 11 entries only.
                        if (_allShopItems[i].type == 11)
                        {
                            _shopDiamonds.Add(_allShopItems[i]);
                        }
                    }
                }
                return _shopDiamonds;
            }
        }

        public List<GameConfigShopRechargeSetting> ShopOthers
        {
            get
            {
                if (_allShopItems == null)
                {
                    getALlShopItem();
                }
                if (_shopOthers == null)
                {
                    _shopOthers = new List<GameConfigShopRechargeSetting>();
                    for (int i = 0; i < _allShopItems.Count; i++)
                    {
                        // Type 2 entries only.
                        if (_allShopItems[i].type == 2)
                        {
                            _shopOthers.Add(_allShopItems[i]);
                        }
                    }
                }
                return _shopOthers;
            }
        }

        private List<GameConfigShopRechargeSetting> getALlShopItem()
        {
            if (_allShopItems == null)
            {
                _allShopItems = new List<GameConfigShopRechargeSetting>();
                foreach (GameConfigShopRechargeSetting setting in GameConfigShopRechargeSettings.GetAll())
                {
                    // Only these three types are kept, the same ones the category filters use, so
                    // every cached entry belongs to exactly one category.
                    if (setting.type == 1 || setting.type == 11 || setting.type == 2)
                    {
                        _allShopItems.Add(setting);
                    }
                }
            }
            return _allShopItems;
        }
    }
}
