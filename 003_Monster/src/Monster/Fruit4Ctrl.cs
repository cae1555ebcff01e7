/*
 * Holds the bet settings for room 4, which are the bet line count and the bet level. It checks and
 * wraps these values when they change, stores them in PlayerPrefs, and starts or stops spins on
 * its view in response to events. The constructor must run initEvent, then getAllConfs, then
 * getLocalData, because the level bounds come from the configs and the stored values pass through
 * the wrapping setters. Each setter pushes the pair to SuperRedPacketModel, saves it, plays audio
 * and refreshes the view if one is attached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FrameWork;


namespace Monster
{

    // 绿幸运果园
    public class Fruit4Ctrl : FrameWork.Controller<Fruit4Ctrl>
    {

        private bool _isFree;
        private int _fruitLineCount;
        private int _fruitLineLv;
        private List<AppSettings.GameConfigGoodluckChickfriutBetSetting> _allConfs;
        /// <summary>
        /// Line counts wrap within 1..9.
        /// </summary>
        private int _maxCount = 9;
        private int _miniCount = 1;
        /// <summary>
        /// Both bounds start at 1 and getAllConfs only widens them, so the range always includes 1;
        /// for example, config IDs 2..5 give a range of 1..5.
        /// </summary>
        private int _miniLv = 1;
        private int _maxLv = 1;

        public bool isAuto = false;

        /// <summary>
        /// startPlay ignores new starts while this is true.
        /// </summary>
        public bool isRuning = false;

        public Fruit4Ctrl()
        {
            initEvent();
            getAllConfs();
            getLocalData();
        }

        /// <summary>
        /// The game counts as free while the model reports free spins left; changes to bets are
        /// refused during that time.
        /// </summary>
        public bool IsFree
        {
            get
            {
                return Model<GoodLuckyModel>.Self.Vo.free_count > 0;
            }
        }

        // 设置投注线个数
        public int FruitLineCount
        {
            set
            {
                _fruitLineCount = value;
                // Wraps around: 9 + 1 = 10 becomes 1, and 1 − 1 = 0 becomes 9.
                if (_fruitLineCount > _maxCount)
                {
                    _fruitLineCount = _miniCount;
                }
                if (_fruitLineCount < _miniCount)
                {
                    _fruitLineCount = _maxCount;
                }
                Model<SuperRedPacketModel>.Self.setNorml(_fruitLineLv, _fruitLineCount);
                saveLineCount2Local();
                GameAudio.playJoyConditionAudio(_fruitLineCount);
                if (MyView != null)
                {
                    MyView.baseView.refreshLineCount(_fruitLineCount);
                }
            }

            get { return _fruitLineCount; }

        }

        // 设置投注档次

        public int FruitLineLv
        {
            set
            {
                // 增加需要判断vip等级
                if (value > _fruitLineLv)
                {

                    AppSettings.GameConfigGoodluckChickfriutBetSetting subConf = AppSettings.GameConfigGoodluckChickfriutBetSettings.Get(value);
                    if (subConf != null)
                    {
                        if (subConf.vip_lvl > Model<PlayerModel>.Self.Vo.VipLv)
                        {
                            Singleton<UIManager>.Self.popTip("需要VIP" + subConf.vip_lvl + "才能切换到下个档位");
                            return;
                        }
                    }
                }

                _fruitLineLv = value;
                // Stepping above the top level wraps to the lowest one.
                if (_fruitLineLv > _maxLv)
                {
                    _fruitLineLv = _miniLv;
                }
                // Going below the minimum wraps to the highest level the player's VIP allows, not
                // to _maxLv. With levels 1..5 and VIP enough for level 3, stepping down from 1
                // lands on 3.
                if (_fruitLineLv < _miniLv)
                {

                    // 取出他能投注的最大值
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
                Model<SuperRedPacketModel>.Self.setNorml(_fruitLineLv, _fruitLineCount);
                saveLineLv2Local();
                GameAudio.playJoyConditionAudio(_fruitLineLv);
                if (MyView != null)
                {
                    MyView.baseView.refreshLineLv(AppSettings.GameConfigGoodluckChickfriutBetSettings.Get(_fruitLineLv).gold_bet);
                }
            }

            get { return _fruitLineLv; }

        }


        public Fruit4View MyView
        {

            // Null when no view is attached or when the view is not a Fruit4View.
            get { return this.View as Fruit4View; }
        }

        void initEvent()
        {
            onEvent(E_Cmd.GREENFRUIT_CHANGE_LINE_COUNT, new Action<object, object>(changeLineCount));
            onEvent(E_Cmd.GREENFRUIT_CHANGE_LINE_LV, new Action<object, object>(changeLineLv));
            onEvent(E_Cmd.game_start, new Action<object, object, object>(startPlay));
            onEvent(E_Cmd.GREENFRUIT_CANCEL_AUTO, new Action<object, object>(cancelAuto));
        }


        void getAllConfs()
        {
            _allConfs = new List<AppSettings.GameConfigGoodluckChickfriutBetSetting>();

            foreach (AppSettings.GameConfigGoodluckChickfriutBetSetting conf in AppSettings.GameConfigGoodluckChickfriutBetSettings.GetAll())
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

        /// <summary>
        /// Sets the backing fields first so the setters start from the defaults (9 lines, lowest
        /// level). It then applies the stored values through the setters, which wrap and save them.
        /// A stored level above the default goes through the VIP check and stays at the default if
        /// the player lacks the VIP level.
        /// </summary>
        void getLocalData()
        {

            _fruitLineCount = _maxCount;
            _fruitLineLv = _miniLv;


            FruitLineCount = PlayerPrefs.GetInt("Fruit4Ctrl_fruitLineCount", _fruitLineCount);
            FruitLineLv = PlayerPrefs.GetInt("Fruit4Ctrl_fruitLineLv", _fruitLineLv);
        }

        void saveLineCount2Local()
        {
            PlayerPrefs.SetInt("Fruit4Ctrl_fruitLineCount", FruitLineCount);
        }

        void saveLineLv2Local()
        {
            PlayerPrefs.SetInt("Fruit4Ctrl_fruitLineLv", FruitLineLv);
        }




        // 改变投注线档次
        void changeLineLv(object param1, object param2)
        {
            string gameName = (string)param2;
            // Acts only for game "4"; param1 is the signed step added to the level.
            if (gameName == "4")
            {
                if (IsFree)
                {
                    UIManager.Self.popTip("当前免费中，无法改变投入数量");
                    return;
                }

                int value = (int)param1;
                FruitLineLv += value;

            }
        }

        // 改变投注线个数
        void changeLineCount(object param1, object param2)
        {

            string gameName = (string)param2;
            if (gameName == "4")
            {
                if (IsFree)
                {
                    UIManager.Self.popTip("当前免费中，无法改变连线数量");
                    return;
                }

                int value = (int)param1;
                FruitLineCount += value;
            }
        }

        // 开始游戏
        void startPlay(object obj1, object obj2, object obj3)
        {
            // obj1 is the auto flag, obj2 the command and obj3 the room id; only room 4's start
            // command is handled.
            int roomId = (int)obj3;
            E_Cmd cmd = (E_Cmd)obj2;
            if (roomId == 4 && cmd == E_Cmd.GREENFRUIT_START)
            {
                // A spin that is running, or an auto run already in progress, blocks a new start.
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

                    // Without a live view nothing can run, so both flags are cleared.
                    isAuto = false;
                    isRuning = false;
                }


            }


        }

        /// <summary>
        /// Clears auto mode for room 4 and refreshes the buttons on the view if one exists.
        /// </summary>
        void cancelAuto(object obj1, object obj2)
        {
            int roomId = (int)obj1;
            if (roomId == 4)
            {
                isAuto = false;

                if (MyView)
                {
                    MyView.baseView.refreshBtn(isAuto, IsFree, Model<GoodLuckyModel>.Self.Vo.free_count);
                }

            }

        }
    }

}
