/*
 * Controls the battle red-packet panel, exposing its view and a list of every GoldRedpack config
 * row in table order, filled on first read and then cached. WarRedPacketView reads rows by index,
 * so row order decides which reward slot and progress segment each row drives.
 */
using System.Collections.Generic;
using FrameWork;
using AppSettings;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
   public class WarRedPacketCtrl : Controller<WarRedPacketCtrl>
    {
        private List<GameConfigGoldRedpackSetting> _items;

        public WarRedPacketView MyView
        {
            get
            {
                return View as WarRedPacketView;
            }
        }

        public List<GameConfigGoldRedpackSetting> Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new List<GameConfigGoldRedpackSetting>();
                    foreach (GameConfigGoldRedpackSetting item in GameConfigGoldRedpackSettings.GetAll())
                    {
                        _items.Add(item);
                    }
                }
                return _items;
            }
        }
    }
}
