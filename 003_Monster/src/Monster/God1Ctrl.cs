/*
 * Manages a betting screen's line level, which is the ID of a call-bet config. The constructor
 * first subscribes to events, then records the lowest and highest config IDs, and only then
 * restores saved settings from PlayerPrefs, because the GodLineLv setter needs those bounds. The
 * setter enforces VIP limits and wraparound, saves each accepted level and shows the new gold bet
 * on the view. startPlay ignores start requests while isRuning is true.
 */
using System.Collections.Generic;
using FrameWork;
using UnityEngine;

namespace Monster
{
    public class God1Ctrl : Controller<God1Ctrl>
    {
        public bool isAuto;
        public bool isRuning;
        private int _godLineLv;

        /// <summary>
        /// Both bounds start at 1, so _miniLv drops only if some config ID is below 1.
        /// </summary>
        private int _miniLv = 1;
        private List<AppSettings.GameConfigCallBetSetting> _allConfs;

        private int _maxLv = 1;

        public God1Ctrl()
        {
            initEvent();
            getAllConfs();
            getLocalData();
        }

        /// <summary>
        /// Raising the level checks the target config's VIP level; if it is too high, a tip shows
        /// and nothing changes. A level above _maxLv wraps to _miniLv, and one below _miniLv wraps
        /// to the highest ID the player's VIP unlocks. With IDs 1–5 and VIP unlocking up to 3,
        /// stepping down from 1 gives 0, which becomes 3.
        /// </summary>
        public int GodLineLv
        {
            set
            {
                if (value > _godLineLv)
                {
                    var conf = AppSettings.GameConfigCallBetSettings.Get(value);
                    if (conf != null)
                    {
                        if (conf.vip_lvl > Model<PlayerModel>.Self.Vo.VipLv)
                        {
                            Singleton<UIManager>.Self.popTip("需要VIP" + conf.vip_lvl + "才能切换到下个档位");
                            return;
                        }
                    }
                }

                _godLineLv = value;

                if (_godLineLv > _maxLv)
                {
                    _godLineLv = _miniLv;
                }

                if (_godLineLv < _miniLv)
                {
                    int temp = _miniLv;
                    for (int i = 0; i < _allConfs.Count; i++)
                    {
                        if (_allConfs[i].vip_lvl <= Model<PlayerModel>.Self.Vo.VipLv)
                        {
                            if(_allConfs[i].ID>temp)
                                temp = _allConfs[i].ID;
                        }
                    }
                    _godLineLv = temp;
                }

                saveLineLv2Local();

                GameAudio.playJoyConditionAudio(_godLineLv);

                if (MyView != null)
                {
                    MyView.refreshLineLv(AppSettings.GameConfigCallBetSettings.Get(_godLineLv).gold_bet);
                }

            }

            get { return _godLineLv; }
        }

        private int _isSkipAnim;

        public int IsSkipAnim
        {
            get { return _isSkipAnim; }
        }

        public God1View MyView
        {
            get { return View as God1View; }
        }

        private void initEvent()
        {
            onEvent(E_Cmd.GOD_CHANGE_LINE_LV, changeLineLv);
            onEvent((int) E_Cmd.sendKeep, startPlay);
            onEvent(E_Cmd.GOD_CANCEL_AUTO, cancelAuto);
        }

        private void getAllConfs()
        {
            _allConfs = new List<AppSettings.GameConfigCallBetSetting>();
            foreach (var item in AppSettings.GameConfigCallBetSettings.GetAll())
            {
                _allConfs.Add(item);
                if (item.ID > _maxLv)
                {
                    _maxLv = item.ID;
                }
                if (item.ID < _miniLv)
                {
                    _miniLv = item.ID;
                }
            }
        }

        private void getLocalData()
        {
            // Setting _miniLv first gives the setter a real current level. Without it, a saved
            // level refused by the VIP check would leave the field at 0.
            int savedLv = PlayerPrefs.GetInt("God1Ctrl_godLineLv", _miniLv);
            GodLineLv = _miniLv;
            GodLineLv = savedLv;
            _isSkipAnim = 0;
            _isSkipAnim = PlayerPrefs.GetInt("God1Ctrl_isSkipAnim", _isSkipAnim);
        }

        private void saveLineLv2Local()
        {
            PlayerPrefs.SetInt("God1Ctrl_godLineLv", GodLineLv);
        }

        /// <summary>
        /// Keeps the mark in memory and in PlayerPrefs, so getLocalData restores it on the next
        /// construction.
        /// </summary>
        public void saveSkipMark2Local(int skip)
        {
            _isSkipAnim = skip;
            PlayerPrefs.SetInt("God1Ctrl_isSkipAnim", _isSkipAnim);
        }

        /// <summary>
        /// The change applies only when param2 is the string "1"; param1 is a signed step, and the
        /// setter's checks and wraparound handle the result.
        /// </summary>
        private void changeLineLv(object param1, object param2)
        {
            var param = (string) param2;
            if (param == "1")
            {
                int mark = (int) param1;
                GodLineLv += mark;
            }
        }

        /// <summary>
        /// Acts only on source 1 with GOD_START, and obj1 carries the auto flag. When no view is
        /// open, both flags are reset instead of playing.
        /// </summary>
        private void startPlay(object obj1, object obj2, object obj3)
        {
            int source = (int) obj3;
            E_Cmd cmd = (E_Cmd) obj2;

            if (source == 1 && cmd == E_Cmd.GOD_START)
            {
                if (isRuning)
                {
                    return;
                }

                isAuto = (bool) obj1;
                if (MyView)
                {
                    MyView.refreshBtn(isAuto);
                    MyView.play();
                }
                else
                {
                    isAuto = false;
                    isRuning = false;
                }
            }
        }

        /// <summary>
        /// Only source 1 cancels auto play; the view's button is redrawn if a view exists.
        /// </summary>
        private void cancelAuto(object obj1, object obj2)
        {
            int source = (int) obj1;
            if (source == 1)
            {
                isAuto = false;
                if (MyView)
                {
                    MyView.refreshBtn(isAuto);
                }
            }
        }
    }
}
