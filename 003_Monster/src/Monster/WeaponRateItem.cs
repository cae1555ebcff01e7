/*
 * Drives one row in the weapon-multiplier list. setUI stores a GoldWeapon config row and uses its
 * ID both as the displayed multiplier and as the sort key. refreshUI then either hides the row or
 * shows it with its unlock terms, by spend or by VIP level. CompareTo puts shown rows before
 * hidden ones and orders each group by ID.
 */
using FrameWork;
using AppSettings;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
    public class WeaponRateItem : MonoBehaviour, IComparable
    {
        public GameObject upBtn;
        public Text rateNum;
        public Text descText;
        public GameObject txt;
        private GameConfigGoldWeaponSetting _conf;
        private int _isShow;
        private int _id = 0;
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

        public void setUI(GameConfigGoldWeaponSetting conf)
        {
            _conf = conf;
            _id = conf.ID;
            Index = conf.ID;
            // An ID of 0 is displayed as 1.
            if (conf.ID==0)
            {
                rateNum.text = "1倍";
            }
            else
            {
                rateNum.text = conf.ID + "倍";
            }

        }

        public void refreshUI()
        {
            // Finds the lowest VIP level whose weapon_power covers this multiplier, starting from
            // the last VIP entry's ID; e.g. weapon_power 100, 300 and 500 for VIP 0 to 2 with ID
            // 300 gives VIP 1.
            int vip = Controller<VipCtrl>.Self.VIPConf[Controller<VipCtrl>.Self.VIPConf.Count - 1].ID;
            for (int i = 0; i < Controller<VipCtrl>.Self.VIPConf.Count; i++)
            {
                if (Controller<VipCtrl>.Self.VIPConf[i].weapon_power >= _conf.ID && Controller<VipCtrl>.Self.VIPConf[i].ID < vip)
                {
                    vip = Controller<VipCtrl>.Self.VIPConf[i].ID;
                }
            }
            // VIPConf is indexed by position using the player's VIP level, so row positions must
            // match VIP level IDs.
            GameConfigVipLvlSetting conf = Controller<VipCtrl>.Self.VIPConf[Model<PlayerModel>.Self.Vo.VipLv];

                // The row is hidden when it has no cost, when total spend already exceeds its
                // cost, or when the player's VIP weapon_power already reaches it.
                if (_conf.lock_gold == 0 
                    || Model<UserCommonKillInfoModel>.Self.Vo.AllOfSpendGold > _conf.lock_gold
                    || conf.weapon_power >= _conf.ID)
                {
                    upBtn.SetActive(false);
                    descText.text = string.Empty;
                    txt.SetActive(false);
                    gameObject.SetActive(false);
                    _isShow = 0;
                    // Each hide lowers the controller's count, so calling refreshUI again on a
                    // hidden row lowers it again.
                    Controller<WeaponRateCtrl>.Self.activeItemCount--;
                }
                else
                {
                    upBtn.SetActive(true);
                    descText.text = "累计消耗消耗" + (double)_conf.lock_gold + "解锁或成为VIP" + vip;
                    txt.SetActive(true);
                    _isShow = 1;
                gameObject.SetActive(true);
                }
            
        }

        /// <summary>
        /// _isShow is 0 until refreshUI runs. Equal entries return 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            WeaponRateItem item = obj as WeaponRateItem;
            // Higher _isShow sorts first, so shown rows come ahead of hidden ones.
            if (_isShow > item._isShow)
            {
                return -1;
            }
            else if (_isShow == item._isShow)
            {
                if (_index > item._index)
                {
                    return 1;
                }
                else if (_index == item._index)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return 1;

            }
        }
    }
}
