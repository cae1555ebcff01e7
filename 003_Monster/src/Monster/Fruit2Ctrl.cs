/*
 * Keeps the settings of the honour fruit game screen (view 2): how many lines are played, from 1
 * to 9, and which bet level from the bet config is used. Both values wrap around at their ends,
 * and setting either one saves it to PlayerPrefs, plays a sound and refreshes the view. Event
 * handlers act only for view 2, refuse changes while free spins remain, start a spin on the start
 * command, and turn auto mode off. The constructor must load the configs before the saved values,
 * because the level setter depends on the range found there.
 */
using FrameWork;
using UnityEngine;
using System.Collections.Generic;
using AppSettings;

namespace Monster
{
    public class Fruit2Ctrl : Controller<Fruit2Ctrl>
    {
        private int _maxCount = 9; //9线
        private int _miniCount = 1; //1线

        private int _miniLv = 1; //最小投入
        private int _maxLv = 1;//最大投入

        public bool isAuto = false;
        public bool isRuning = false;
        private bool _isFree;
        private int _fruitLineCount; //连线数
        private int _fruitLineLv; //投入数
        /// <summary>
        /// Every bet config row, kept so the highest level the player's VIP allows can be found
        /// when the level wraps downward.
        /// </summary>
        List<GameConfigHonourFriutBetSetting> _allConfs;
        public Fruit2Ctrl()
        {
            initEvent();
            getAllConfs();
            getLocalData();
        }

        /// <summary>
        /// Free mode is derived from the model each time rather than stored.
        /// </summary>
        public bool IsFree { get { return Model<UserHonorFruitModel>.Self.Vo.free_count > 0; } }

        public int FruitLineCount
        {
            get { return _fruitLineCount; }
            set
            {
                _fruitLineCount = value;
                // Wraps around, so 10 becomes 1 and 0 becomes 9.
                if (_fruitLineCount > _maxCount)
                {
                    _fruitLineCount = _miniCount;
                }
                else if (_fruitLineCount < _miniCount)
                {
                    _fruitLineCount = _maxCount;
                }
                saveLineCount2Local();
                GameAudio.playJoyConditionAudio(_fruitLineCount);
                if (MyView != null)
                {
                    MyView.baseView.refreshLineCount(_fruitLineCount);
                }
            }
        }

        public int FruitLineLv
        {
            get { return _fruitLineLv; }
            set
            {
                //如果是向上设置，则判断vip信息
                if (value > _fruitLineLv)
                {
                    // A target with no config row passes the VIP check and then wraps to the
                    // lowest level below.
                    var conf = GameConfigHonourFriutBetSettings.Get(value);
                    if (conf != null && conf.vip_lvl > Model<PlayerModel>.Self.Vo.VipLv)
                    {
                        Singleton<UIManager>.Self.popTip("需要VIP" + conf.vip_lvl + "才能切换到下个档位");
                        return;
                    }
                }
                _fruitLineLv = value;
                // A value above the top id wraps to the lowest id. A value below the lowest id
                // picks the highest id whose vip_lvl the player meets, so with ids 1–5 and VIP
                // enough for 3, stepping down from 1 gives 3.
                if (_fruitLineLv > _maxLv)
                {
                    _fruitLineLv = _miniLv;
                }
                else if (_fruitLineLv < _miniLv)
                {
                    int maxId = _miniLv;
                    for (int i = 0; i < _allConfs.Count; i++)
                    {
                        if (_allConfs[i].vip_lvl <= Model<PlayerModel>.Self.Vo.VipLv)
                        {
                            if (_allConfs[i].ID > maxId)
                            {
                                maxId = _allConfs[i].ID;
                            }
                        }
                    }
                    _fruitLineLv = maxId;
                }
                saveLineLv2Local();
                GameAudio.playJoyConditionAudio(_fruitLineLv);
                if (MyView != null)
                {
                    // The view shows the gold_bet of the chosen level, not the level id.
                    MyView.baseView.refreshLineLv(GameConfigHonourFriutBetSettings.Get(_fruitLineLv).gold_bet);
                }
            }
        }

        public Fruit2View MyView
        {
            get { return View as Fruit2View; }
        }

        private void initEvent()
        {
            onEvent(E_Cmd.GREENFRUIT_CHANGE_LINE_COUNT, changeLineCount);
            onEvent(E_Cmd.GREENFRUIT_CHANGE_LINE_LV, changeLineLv);
            onEvent(GameEvent.TOUCH_LONG_PRESS, startPlay);
            onEvent(E_Cmd.GREENFRUIT_CANCEL_AUTO, cancelAuto);
        }

        /// <summary>
        /// _miniLv and _maxLv both start at 1, so _miniLv only drops for ids below 1 and _maxLv
        /// only rises.
        /// </summary>
        private void getAllConfs()
        {
            _allConfs = new List<GameConfigHonourFriutBetSetting>();
            foreach (var conf in GameConfigHonourFriutBetSettings.GetAll())
            {
                _allConfs.Add(conf);
                if (conf.ID > _maxLv)
                {
                    _maxLv = conf.ID;
                }
                if (conf.ID < _miniLv)
                {
                    _miniLv = conf.ID;
                }
            }
        }

        private void getLocalData()
        {
            // The backing fields are seeded first so the setters compare against defaults. Going
            // through the setters then applies wrapping and the VIP check. If the player's VIP no
            // longer reaches a saved level, the level stays at the lowest and the tip pops.
            _fruitLineCount = _maxCount;
            _fruitLineLv = _miniLv;
            FruitLineCount = PlayerPrefs.GetInt("Fruit2Ctrl_fruitLineCount", _fruitLineCount);
            FruitLineLv = PlayerPrefs.GetInt("Fruit2Ctrl_fruitLineLv", _fruitLineLv);
        }

        private void saveLineCount2Local()
        {
            PlayerPrefs.SetInt("Fruit2Ctrl_fruitLineCount", FruitLineCount);
        }

        private void saveLineLv2Local()
        {
            PlayerPrefs.SetInt("Fruit2Ctrl_fruitLineLv", FruitLineLv);
        }

        private void changeLineLv(object param1, object param2)
        {
            // param2 carries the view code as a string, and param1 is added as the step.
            string view = (string)param2;
            if (view == "2")
            {
                if (IsFree)
                {
                    Singleton<UIManager>.Self.popTip("当前免费中，无法改变投入数量");
                    return;
                }
                int add = (int)param1;
                FruitLineLv += add;
            }
        }

        private void changeLineCount(object param1, object param2)
        {
            string view = (string)param2;
            if (view == "2")
            {
                if (IsFree)
                {
                    Singleton<UIManager>.Self.popTip("当前免费中，无法改变连线数量");
                    return;
                }
                int add = (int)param1;
                FruitLineCount += add;
            }
        }

        private void startPlay(object obj1, object obj2, object obj3)
        {
            // obj3 is the view, obj2 the command and obj1 whether to run in auto mode.
            int view = (int)obj3;
            E_Cmd eCmd = (E_Cmd)obj2;
            if (view == 2 && eCmd == E_Cmd.GREENFRUIT_START)
            {
                // A spin that is already running, or active auto mode, blocks a new start.
                if (isRuning)
                {
                    return;
                }
                if (isAuto)
                {
                    return;
                }
                isAuto = (bool)obj1;
                if (MyView)
                {
                    MyView.play();
                }
                else
                {
                    // With no Fruit2View attached, the flags are reset so the game is not left
                    // marked as auto or running.
                    isAuto = false;
                    isRuning = false;
                }
            }
        }

        private void cancelAuto(object obj1, object obj2)
        {
            // Here the view arrives in the first parameter as an int, unlike the string code used
            // by the line handlers.
            int view = (int)obj1;
            if (view == 2)
            {
                isAuto = false;
                Debug.LogError("取消自动");
                if (MyView)
                {
                    // Redraws the spin buttons so the auto variant is replaced.
                    MyView.baseView.refreshBtn(isAuto, IsFree, Model<UserHonorFruitModel>.Self.Vo.free_count);
                }
            }
        }
        
    }
}
