/*
 * One hero slot in the altar. Its property setters keep child objects in step with state: the mask
 * shows when the hero is not owned, the tag shows when it is in battle, and the highlight shows
 * when it is selected. setUI looks up the config through HeroAltarCtrl.getConf, loads the icons
 * and stores the id on the ClickEvent. It then calls refreshUI, which treats a null HeroVo as an
 * unowned hero. Items sort by id through CompareTo.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using AppSettings;
using TableML;

namespace Monster
{
    public class HeroAltarItem : MonoBehaviour, IComparable
    {
        public GameObject mask;
        public GameObject isOnBattleTag;
        public Text lvText;
        public Image icon;
        public GameObject newFlag;
        public GameObject selectObj;

        private int _id;
        private bool _isGet = false;
        public bool IsGet
        {
            get { return _isGet; }
            set
            {
                _isGet = value;
                mask.SetActive(!_isGet);
            }
        }
        public int Id
        {
            get { return _id; }
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                selectObj.SetActive(_isSelected);
            }
        }

        private bool _isOnBattle;
        public bool IsOnBattle
        {
            get { return _isOnBattle; }
            set
            {
                _isOnBattle = value;
                isOnBattleTag.SetActive(_isOnBattle);
            }
        }

        /// <summary>
        /// vo may be null for an unowned hero. When isOnBattle is true, vo must not be null,
        /// because its isNew is written.
        /// </summary>
        public void setUI(int id, HeroVo vo, bool isOnBattle)
        {
            _id = id;
            GameConfigHeroSetting conf = HeroAltarCtrl.Self.getConf(id);
            Singleton<GameResManager>.Self.getHeroIconByName(icon, conf.icon);
            // The click handler receives the hero id through intParam.
            this.Get<ClickEvent>().intParam = _id;
            if (isOnBattle)
                vo.isNew = false;
            // When is_showing is 0, the mask uses the plain icon. Otherwise it uses the icon name
            // with "_h" appended, so "a1" becomes "a1_h".
            if (conf.is_showing == 0)
            {
                Singleton<GameResManager>.Self.getHeroIconByName(mask.Get<Image>(), conf.icon);
            }
            else
            {
                Singleton<GameResManager>.Self.getHeroIconByName(mask.Get<Image>(), conf.icon + "_h");
            }
            // Set before refreshUI, which reads _isOnBattle.
            IsOnBattle = isOnBattle;
            refreshUI(vo);
        }



        public void refreshUI(HeroVo vo)
        {
            IsGet = vo != null;
            if (vo != null)
            {
                lvText.gameObject.SetActive(true);
                lvText.text = "Lv." + vo.level;
                // A hero in battle has its isNew flag cleared before the flag is shown, so it
                // never shows as new.
                if(_isOnBattle)
                    vo.isNew = false;
                showNewFlag(vo.isNew);
            }
            else
            {
                lvText.gameObject.SetActive(false);
                showNewFlag(false);
            }
        }

        public void showNewFlag(bool isShow)
        {
            newFlag.SetActive(isShow);
        }

        /// <summary>
        /// A larger id sorts after a smaller one. Equal ids return -1, so this method never returns
        /// 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            HeroAltarItem item = obj as HeroAltarItem;
            if (_id > item._id)
                return 1;
            return -1;
        }
    }
}
