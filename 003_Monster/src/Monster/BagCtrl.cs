/*
 * Controller holding two cached filters over the item config table: bag items are the configs with
 * a positive sort_num, and auction items are those with a positive price. Each list is built on
 * first access and then kept, in config order. FirstConf is the first auctionable config, or null
 * when there is none; AuctionDetail.open checks for that null before using it.
 */
using AppSettings;
using FrameWork;
using System.Collections.Generic;

namespace Monster
{


    public class BagCtrl : Controller<BagCtrl>
    {
        List<GameConfigItemBaseSetting> _items;
        List<GameConfigItemBaseSetting> _auctionItems;
        public BagView MyView => View as BagView;


        public List<GameConfigItemBaseSetting> BagItems
        {
            get
            {
                if (_items == null)
                {
                    _items = new List<GameConfigItemBaseSetting>();
                    foreach (var conf in GameConfigItemBaseSettings.GetAll())
                    {
                        if (conf.sort_num > 0)
                        {
                            _items.Add(conf);
                        }
                    }
                }

                return _items;
            }
        }

        public List<GameConfigItemBaseSetting> AuctionItems
        {
            get
            {
                if (_auctionItems == null)
                {
                    _auctionItems = new List<GameConfigItemBaseSetting>();
                    foreach (var conf in GameConfigItemBaseSettings.GetAll())
                    {
                        if (conf.price > 0)
                        {
                            _auctionItems.Add(conf);
                        }
                    }
                }

                return _auctionItems;
            }
        }

        public GameConfigItemBaseSetting FirstConf
        {
            get
            {
                return AuctionItems.Count > 0 ? AuctionItems[0] : null;
            }
        }
    }

}
