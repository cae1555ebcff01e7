/*
 * Holds the turntable screen's shared state: the recharge config entries of type 6, shown as
 * purchase rows, and a CanRun flag that gates spinning. Setting CanRun also enables or disables
 * every ClickEvent under the view, so taps follow the flag. The setter reads MyView, so the view
 * must be registered first, as TurnTableView.Awake does with addView.
 */
using FrameWork;
using System.Collections.Generic;
using UnityEngine;
using AppSettings;

namespace Monster {
    public class TurnTableCtrl : Controller<TurnTableCtrl> {
        private List<GameConfigShopRechargeSetting> _items;
        private bool _canRun;

        public bool CanRun {
            get { return _canRun; }
            set {
                _canRun = value;
                ClickEvent[] clicks = this.MyView.GetChildren<ClickEvent>();
                foreach (ClickEvent c in clicks) {
                    c.enabled = _canRun;
                }
            }
        }
        public TurnTableView MyView {
            get { return this.View as TurnTableView; }
        }
        public List<GameConfigShopRechargeSetting> Items {
            get {
                // The list is built on first access and cached, so later calls return the same
                // filtered list.
                if (_items == null) {
                    _items = new List<GameConfigShopRechargeSetting>();
                    IEnumerable<GameConfigShopRechargeSetting> list = GameConfigShopRechargeSettings.GetAll();
                    foreach (GameConfigShopRechargeSetting vo in list) {
                        if (vo.type == 6) {
                            _items.Add(vo);
                        }
                    }
                }
                return _items;
            }
        }
    }
}
