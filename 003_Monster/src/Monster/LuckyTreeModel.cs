/*
 * Tracks the selected bet tier of the lucky tree and keeps it within 1 to 6 with wraparound. Tiers
 * are gated by VIP level from the chip config, and the choice is persisted in PlayerPrefs.
 * Bet-change events go through changeBetNum into the CurrentBetLv setter, which saves the tier and
 * refreshes the open view. Egg counts for indices 1 to 6 are read from the lazily created
 * UserMagicTreeVo.
 */
using FrameWork;
using UnityEngine;
using AppSettings;

namespace Monster
{
    public class LuckyTreeModel : Model<LuckyTreeModel>
    {
        private int maxLv = 6;
        private int minLv = 1;
        private int _currentBetLv = 1;

        private LuckyTreeModel()
            : base()
        {
            onEvent(E_Cmd.MAGICTREE_BET_CHANGE, changeBetNum);
            // The saved tier is restored at construction; when nothing has been saved, it stays 1.
            _currentBetLv = PlayerPrefs.GetInt("UserMagicTreeModel_currentBetLv1", _currentBetLv);
        }

        public int CurrentBetLv
        {
            get 
            {
                return _currentBetLv;
            }
            set
            {
                // The VIP check uses the requested value before wrapping, and a tier with no
                // config row passes. A blocked tier shows a tip and leaves the current tier
                // unchanged and unsaved.
                var curConf = GameConfigGoodluckDtreeChipSettings.Get(value);
                if (curConf != null && curConf.vip_lvl > Model<PlayerModel>.Self.Vo.VipLv)
                {
                    Singleton<UIManager>.Self.popTip("需要VIP" + curConf.vip_lvl + "才能切换到下个档位");
                    return;
                }
                _currentBetLv = value;
                // A tier above 6 wraps to 1. A tier below 1 jumps to the highest chip ID the
                // player's VIP level allows, never below 1; for example, at tier 1 with change -1
                // and tiers up to 4 allowed, the result is 4.
                if (_currentBetLv > maxLv)
                {
                    _currentBetLv = minLv;
                }
                if (_currentBetLv < minLv)
                {
                    int maxlv = minLv;
                    foreach (var conf in GameConfigGoodluckDtreeChipSettings.GetAll())
                    {
                        if (conf.vip_lvl <= Model<PlayerModel>.Self.Vo.VipLv && conf.ID > maxlv)
                        {
                            maxlv = conf.ID;
                        }
                    }
                    _currentBetLv = maxlv;
                }
                saveCurrentLv2Local();
                if (Controller<LuckyTreeCtrl>.Self.MyView != null)
                {
                    Controller<LuckyTreeCtrl>.Self.MyView.refreshBetNum();
                }
            }
        }
        private void changeBetNum(int change)
        {
            // Changes are ignored while a round is running or when the LuckyMagicTree UI object is
            // not open.
            if (Controller<LuckyTreeCtrl>.Self.isRunning)
            {
                return;
            }
            if (Singleton<UIManager>.Self.getUIObj("LuckyMagicTree") == null)
            {
                return;
            }
            CurrentBetLv += change;
        }

        public UserMagicTreeVo Vo
        {
            get
            {
                if (_firstVo == null)
                {
                    _firstVo = new UserMagicTreeVo();
                }
                return _firstVo as UserMagicTreeVo;
            }
        }

        public int getEggCountByIndex(int index)
        {
            int count = 0;
            // Indices outside 1 to 6 return 0.
            switch (index)
            {
                case 1:
                    count = Vo.egg_count_101;
                    break;
                case 2:
                    count = Vo.egg_count_102;
                    break;
                case 3:
                    count = Vo.egg_count_103;
                    break;
                case 4:
                    count = Vo.egg_count_104;
                    break;
                case 5:
                    count = Vo.egg_count_105;
                    break;
                case 6:
                    count = Vo.egg_count_106;
                    break;
            }
            return count;
        }

        private void saveCurrentLv2Local()
        {
             // Writes through the property getter under the same key the constructor reads.
             PlayerPrefs.SetInt("UserMagicTreeModel_currentBetLv1", CurrentBetLv);
        }

    }
}
