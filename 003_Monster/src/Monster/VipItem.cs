/*
 * Drives one VIP offer button in the VIP list. setUI copies the offer's ID, price and required VIP
 * level from a recharge config row and loads its icon. selectVip swaps between the highlighted
 * icon variant (suffix "s") and the plain one whenever a showVipInfo event names an offer ID.
 * Index holds the offer's money, so VipView can sort items by price and then by ID.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using AppSettings;

namespace Monster
{
    public class VipItem : View, IComparable
    {
        private int _vipId = 0;
        private int _id = 0;
        /// <summary>
        /// Holds the offer's money after setUI; it is the primary sort key in CompareTo.
        /// </summary>
        private int _index;

        public int Id
        {
            get
            {
                return this._id;
            }
        }

        public int Index
        {
            get
            {
                return this._index;
            }
            set
            {
                this._index = value;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            this.onEvent(E_Cmd.showVipInfo, this.selectVip);
            // MultiSync carries the real command in o1 and its argument in o2; only showVipInfo
            // with an int payload is handled, the same way as a direct showVipInfo event.
            this.onEvent(E_Cmd.MultiSync, delegate (object o1, object o2) {
                E_Cmd ecmd1 = (E_Cmd)o1;
                if (ecmd1 != E_Cmd.showVipInfo)
                {
                    return;
                }
                if (o2 is int)
                {
                    int num1 = (int)o2;
                    this.selectVip(num1);
                }
            });
        }

        public void setUI(GameConfigShopRechargeSetting conf)
        {
            this._id = conf.ID;
            this._index = conf.money;
            this._vipId = conf.need_vip;
            Image component1 = base.transform.Find("icon").GetComponent<Image>();
            Singleton<GameResManager>.Self.getVipIconById(component1, conf.need_vip + string.Empty, null);
            component1.SetNativeSize();
            // The click component receives this offer's ID as its int parameter.
            base.transform.GetComponent<ClickEvent>().intParam = this._id;
        }

        private void selectVip(int id)
        {
            Image component = base.transform.Find("icon").GetComponent<Image>();
            // Every item handles the event: the one whose ID matches shows the "s" icon, and the
            // rest reset to the plain icon.
            string idstr = (id == _id) ? (_vipId + "s") : (_vipId + string.Empty);
            Singleton<GameResManager>.Self.getVipIconById(component, idstr, null);
            component.SetNativeSize();
        }

        /// <summary>
        /// Orders by Index ascending, then by ID; e.g. Index 6 against 30 gives -1, and equal Index
        /// 6 with IDs 5 and 3 gives 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            VipItem item = obj as VipItem;
            if (this.Index > item.Index)
            {
                return 1;
            }
            if (this.Index == item.Index)
            {
                if (this._id > item._id)
                {
                    return 1;
                }
                return -1;
            }
            return -1;
        }
    }
}
