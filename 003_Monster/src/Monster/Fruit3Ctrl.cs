/*
 * Holds the line count and the bet level for game 3 of the fruit games, keeps both in PlayerPrefs,
 * and turns framework events into changes of them or into a call to Fruit3View.play. Events carry
 * a game tag ("3" or id 3), and only those for this game are acted on. Both setters wrap
 * out-of-range values, save the result, play a sound and refresh the view when one is attached.
 * While UserLuckyFruitModel reports free rounds, line and bet changes are refused.
 */
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using Spine.Unity;

namespace Monster
{
    public class Fruit3Ctrl : Controller<Fruit3Ctrl>
    {

        #region 变量和属性
        
        public bool isAuto = false;               //是否是自动开始
        /// <summary>
        /// Either isRuning or isAuto makes startPlay ignore a new start.
        /// </summary>
        public bool isRuning = false;             //自动开始过程中及中奖动画过程中 禁止点击自动开始以及快开开始

        public bool IsFree
        {
            get
            {
                // Free state is read from the model's free_count on every access, so it follows
                // that model directly.
                return Model<UserLuckyFruitModel>.Self.Vo.free_count > 0;
            }
        }

        private bool _isFree;

        /// <summary>
        /// The line count ranges from 1 to 9.
        /// </summary>
        private int _maxCount = 9;
        private int _miniCount = 1;
        private int _fruitLineCount;
        /// <summary>
        /// Out-of-range values wrap: 9 + 1 gives 1 and 1 - 1 gives 9; any value past either end
        /// lands on the opposite end.
        /// </summary>
        public int FruitLineCount
        {
            get { return _fruitLineCount; }
            set
            {
                _fruitLineCount = value;

                //超出范围时循环
                if (_fruitLineCount > _maxCount)
                {
                    _fruitLineCount = _miniCount;
                }

                if (_fruitLineCount < _miniCount)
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

        /// <summary>
        /// Both bounds start at 1 and are widened from the config IDs in getAllConfs.
        /// </summary>
        private int _miniLv = 1;
        private int _maxLv = 1;
        private int _fruitLineLv;
        private List<AppSettings.GameConfigLuckyFriutBetSetting> _allConfs;
        public int FruitLineLv
        {
            get { return _fruitLineLv; }
            set
            {
                int tempLv = _fruitLineLv;//上个档位
                int toLv = value;       //将要切换到的档位

                // Only raising the level checks VIP. If the target config needs a higher VIP level
                // than the player has, a tip shows and nothing changes; a target with no config
                // passes this check.
                if (toLv > tempLv)
                {
                    var toLvSetting = AppSettings.GameConfigLuckyFriutBetSettings.Get(toLv);
                    if (toLvSetting != null)
                    {
                        if (toLvSetting.vip_lvl > Model<PlayerModel>.Self.Vo.VipLv)
                        {
                            Singleton<UIManager>.Self.popTip("需要VIP" + toLvSetting.vip_lvl + "才能切换到下个档位");
                            
                            return;
                        }
                    }
                }

                _fruitLineLv = value;

                // Going above the top level wraps to the lowest level.
                if (_fruitLineLv > _maxLv)
                {
                    _fruitLineLv = _miniLv;
                }

                // Going below the lowest level wraps to the highest config ID the player's VIP
                // level allows, never below _miniLv; e.g. with configs 1 to 5 and VIP allowing up
                // to 3, the level becomes 3.
                if (_fruitLineLv < _miniLv)
                {
                    int tempBigLv = _miniLv;
                    for (int i = 0; i < _allConfs.Count; i++)
                    {
                        if (_allConfs[i].vip_lvl <= Model<PlayerModel>.Self.Vo.VipLv)
                        {
                            if (_allConfs[i].ID > tempBigLv)
                            {
                                tempBigLv = _allConfs[i].ID;
                            }
                        }
                    }

                    _fruitLineLv = tempBigLv;
                }

                saveLineLv2Local();
                GameAudio.playJoyConditionAudio(_fruitLineLv);

                if (MyView != null)
                {
                    MyView.baseView.refreshLineLv(AppSettings.GameConfigLuckyFriutBetSettings.Get(_fruitLineLv).gold_bet);
                }
            }
        }


        public Fruit3View MyView
        {
            get
            {
                return View as Fruit3View;
            }
        }


        #endregion


        #region 方法

        /// <summary>
        /// The configs must be read before getLocalData, because the FruitLineLv setter uses
        /// _allConfs, _miniLv and _maxLv.
        /// </summary>
        public Fruit3Ctrl()
        {
            initEvent();

            getAllConfs();

            getLocalData();
        }

        //初始化监听
        private void initEvent()
        {
            //增减连线数量
            onEvent(E_Cmd.GREENFRUIT_CHANGE_LINE_COUNT, changeLineCount);

            //增减连线档次
            onEvent(E_Cmd.GREENFRUIT_CHANGE_LINE_LV, changeLineLv);

            //开始按钮
            onEvent(GameEvent.TOUCH_LONG_PRESS, startPlay);

            //取消自动
            onEvent(E_Cmd.GREENFRUIT_CANCEL_AUTO, cancelAuto);
        }

        //获取配置信息
        private void getAllConfs()
        {
            _allConfs = new List<AppSettings.GameConfigLuckyFriutBetSetting>();

            foreach (var item in AppSettings.GameConfigLuckyFriutBetSettings.GetAll())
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

        //获取本地存储的参数
        private void getLocalData()
        {
            // The backing fields get defaults first so the setters compare against them. A stored
            // level above the default that needs more VIP than the player has is rejected, and the
            // default remains.
            _fruitLineCount = _maxCount;
            _fruitLineLv = _miniLv;

            FruitLineCount = PlayerPrefs.GetInt(typeof(Fruit3Ctrl).Name + "_fruitLineCount", _fruitLineCount);
            FruitLineLv = PlayerPrefs.GetInt(typeof(Fruit3Ctrl).Name + "_fruitLineLv", _fruitLineLv);
        }

        //本地存储连线数量
        private void saveLineCount2Local()
        {
            PlayerPrefs.SetInt(typeof(Fruit3Ctrl).Name + "_fruitLineCount", FruitLineCount);
        }

        //本地存储连线档位
        private void saveLineLv2Local()
        {
            PlayerPrefs.SetInt(typeof(Fruit3Ctrl).Name + "_fruitLineLv", FruitLineLv);
        }

        //提升获取降低下注线级别
        private void changeLineLv(object param1, object param2)
        {
            // param2 is the game tag and param1 the signed level step.
            string name = (string)param2;

            if (name == "3")
            {
                if (IsFree)
                {
                    Singleton<UIManager>.Self.popTip("当前免费中，无法改变投入数量");
                    return;
                }

                int changeLv = (int)param1;
                FruitLineLv += changeLv;
            }
        }

        //提升或降低下注线数量
        private void changeLineCount(object param1, object param2)
        {
            string gameObjectName = (string)param2;

            if (gameObjectName == "3")
            {
                //检查是否在免费
                if (IsFree)
                {
                    Singleton<UIManager>.Self.popTip("当前免费中，无法改变连线数量");
                    return;
                }

                int chanageCount = (int)param1;
                FruitLineCount += chanageCount;
            }
        }

        //开始玩游戏
        private void startPlay(object param1, object param2, object param3)
        {
            // param3 is the game id, param2 the command and param1 the auto flag.
            int gameId = (int)param3;
            E_Cmd cmd = (E_Cmd)param2;

            if (gameId == 3 && cmd == E_Cmd.GREENFRUIT_START)
            {
                // A start is ignored while a round runs or auto play is on.
                if (isRuning) return;

                if (isAuto) return;

                isAuto = (bool)param1;

                if (MyView)
                {
                    MyView.play();
                }
                else
                {
                    // Without a view no round can run, so both flags are reset.
                    isAuto = false;
                    isRuning = false;
                }
            }
        }

        private void cancelAuto(object param1, object param2)
        {
            // Only game 3 stops auto play and refreshes the buttons.
            int gameId = (int)param1;
            if (gameId == 3)
            {
                isAuto = false;

                if(MyView)
                {
                    MyView.baseView.refreshBtn(isAuto, IsFree, Model<UserLuckyFruitModel>.Self.Vo.free_count);
                }
            }
        }
      
        #endregion
    }
}
