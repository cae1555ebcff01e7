/*
 * Holds the line count and bet level for fruit game 5. Each has a wrap-around setter that updates
 * SuperRedPacketModel, saves to PlayerPrefs, plays a sound and refreshes Fruit5View when one
 * exists. Events tagged with "5" or id 5 step these values, start a spin through the view or
 * cancel auto mode. The constructor registers events, reads the configs that bound the level, and
 * then loads saved values through the setters, so this order matters.
 */
using System.Collections.Generic;
using FrameWork;
using UnityEngine;

namespace Monster
{
    public class Fruit5Ctrl : Controller<Fruit5Ctrl>
    {
        //连线数量增减的最大值和最小值
        private int _maxCount = 9;
        private int _miniCount = 1;

        //挡位档次的最大值和最小值
        private int _miniLv = 1;
        private int _maxLv = 1;

        //是否免费
        public bool IsFree
        {
            get
            {
                // Free play is judged from SuperLuckyModel's remaining free count.
                return Model<SuperLuckyModel>.Self.Vo.free_count > 0;
            }
        }

        private bool _isFree;

        //当前连线数量
        private int _fruitLineCount;

        public int FruitLineCount
        {
            get { return _fruitLineCount; }
            // Wraps out-of-range values: 9 + 1 = 10 becomes 1, and 1 - 1 = 0 becomes 9.
            set
            {
                _fruitLineCount = value;
                if (_fruitLineCount > _maxCount)
                {
                    _fruitLineCount = _miniCount;
                }
                if (_fruitLineCount < _miniCount)
                {
                    _fruitLineCount = _maxCount;
                }

                Model<SuperRedPacketModel>.Self.setSuper(_fruitLineLv, _fruitLineCount);
                saveLineCount2Local();
                GameAudio.playJoyConditionAudio(_fruitLineCount);
                if (MyView != null)
                    MyView.baseView.refreshLineCount(_fruitLineCount);
            }
        }

        //当前档位
        private int _fruitLineLv;

        public int FruitLineLv
        {
            get { return _fruitLineLv; }
            // Raising the level is refused with a tip when that level's vip_lvl is above the
            // player's; when no config exists for the value, the check is skipped. Above the
            // maximum it wraps to the minimum. Below the minimum it picks the highest config ID
            // the player's VIP allows, for example levels 1 to 5 with VIP allowing up to 3 turns 0
            // into 3.
            set
            {
      
                if (value > _fruitLineLv)
                {
                    var setting = AppSettings.GameConfigGoodluckSuperfriutBetSettings.Get(value);
                    if (setting != null && setting.vip_lvl > Model<PlayerModel>.Self.Vo.VipLv)
                    {
                        Singleton<UIManager>.Self.popTip("需要VIP" + setting.vip_lvl + "才能切换到下个档位");
                        return;
                    }
                }

                _fruitLineLv = value;
                if (_fruitLineLv > _maxLv)
                {
                    _fruitLineLv = _miniLv;
                }
                if (_fruitLineLv < _miniLv)
                {
                    int tempLv = _miniLv;
                    for (int i = 0; i < _allConfs.Count; i++)
                    {
                        if (_allConfs[i].vip_lvl <= Model<PlayerModel>.Self.Vo.VipLv)
                        {
                            if (_allConfs[i].ID > tempLv)
                                tempLv = _allConfs[i].ID;
                        }
                    }
                    _fruitLineLv = tempLv;
                }



                Model<SuperRedPacketModel>.Self.setSuper(_fruitLineLv, _fruitLineCount);
                saveLineLv2Local();
                GameAudio.playJoyConditionAudio(_fruitLineLv);
                if (MyView != null)
                    MyView.baseView.refreshLineLv(AppSettings.GameConfigGoodluckSuperfriutBetSettings.Get(_fruitLineLv).gold_bet);
            }
        }

        //所有投入设置集
        private List<AppSettings.GameConfigGoodluckSuperfriutBetSetting> _allConfs;

        //是否开始自动探索
        public bool isAuto = false;

        public bool isRuning = false;

        /// <summary>
        ///   初始化需要执行的操作
        /// </summary>
        public Fruit5Ctrl()
        {
            initEvent();
            getAllConfs();
            getLocalData();
        }

        public Fruit5View MyView
        {
            get { return View as Fruit5View; }
        }

        private void initEvent()
        {
            onEvent(E_Cmd.GREENFRUIT_CHANGE_LINE_COUNT, changeLineCount);
            onEvent(E_Cmd.GREENFRUIT_CHANGE_LINE_LV, changeLineLv);
            onEvent(E_Cmd.FRUTT_PLAY, startPlay);
            onEvent(E_Cmd.GREENFRUIT_CANCEL_AUTO, cancelAuto);
        }

        //获取所有配置
        private void getAllConfs()
        {
            _allConfs = new List<AppSettings.GameConfigGoodluckSuperfriutBetSetting>();
            foreach (var value in AppSettings.GameConfigGoodluckSuperfriutBetSettings.GetAll())
            {
                _allConfs.Add(value);
                if (value.ID > _maxLv)
                {
                    _maxLv = value.ID;
                }
                if (value.ID < _miniLv)
                {
                    _miniLv = value.ID;
                }
            }
        }

        //获取本地数据
        private void getLocalData()
        {
            _fruitLineCount = _maxCount;
            _fruitLineLv = _miniLv;
            FruitLineCount = PlayerPrefs.GetInt("Fruit5Ctrl_fruitLineCount", _fruitLineCount);
            FruitLineLv = PlayerPrefs.GetInt("Fruit5Ctrl_fruitLineLv", _fruitLineLv);
        }

        //保存数据到本地
        private void saveLineCount2Local()
        {
            PlayerPrefs.SetInt("Fruit5Ctrl_fruitLineCount", FruitLineCount);
        }

        private void saveLineLv2Local()
        {
            PlayerPrefs.SetInt("Fruit5Ctrl_fruitLineLv", FruitLineLv);
        }

        //改变档位
        private void changeLineLv(object param1, object param2)
        {
            // param2 names the game and only "5" is handled; param1 is the signed step added to
            // the level.
            var type = (string)param2;
            if (type == "5")
            {
                if (IsFree)
                {
                    Singleton<UIManager>.Self.popTip("当前免费中，无法改变投入数量");
                    return;
                }
                var operation = (int)param1;
                FruitLineLv += operation;
            }
        }

        //改变连线
        private void changeLineCount(object param1, object param2)
        {
            var type = (string)param2;
            if (type == "5")
            {
                if (IsFree)
                {
                    Singleton<UIManager>.Self.popTip("当前免费中，无法改变连线数量");
                    return;
                }
                var operation = (int)param1;
                FruitLineCount += operation;
            }
        }

        /// <summary>
        /// Ignored while a spin runs or auto is on. obj1 sets auto mode, and when no view exists
        /// both flags are reset.
        /// </summary>
        private void startPlay(object obj1, object obj2, object obj3)
        {
            var id = (int)obj3;
            var cmd = (E_Cmd)obj2;
            if (id == 5 && cmd == E_Cmd.GREENFRUIT_START)
            {
                if (isRuning)
                    return;

                //自动中不能手动开启
                if (isAuto)
                    return;

                isAuto = (bool)obj1;
                if (MyView)
                {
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
        /// Only clears the auto flag and redraws the buttons; a spin already running continues.
        /// </summary>
        private void cancelAuto(object obj1, object obj2)
        {
            var id = (int)obj1;
            if (id == 5)
            {
                isAuto = false;
                if (MyView)
                {
                    MyView.baseView.refreshBtn(isAuto, IsFree, Model<SuperLuckyModel>.Self.Vo.free_count);
                }
            }
        }
    }
}
