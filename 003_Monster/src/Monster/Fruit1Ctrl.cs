/*
 * Keeps the fruit game's line count (1 to 9) and bet level (a bet-config ID gated by VIP level),
 * wrapping either one past its ends, and handles framework events that step them, start a play or
 * cancel auto play. Every change goes through a setter that saves to PlayerPrefs, plays a sound
 * and refreshes the view when one is attached. The constructor loads the bet configs before
 * restoring saved values because the level setter reads their range.
 */
using System.Collections.Generic;
using UnityEngine;
using FrameWork;

namespace Monster
{
	public class Fruit1Ctrl : FrameWork.Controller<Fruit1Ctrl>
	{
        public bool isAuto;
        public bool isRuning;

        /// <summary>
        /// True while the user model reports free plays left; line and bet changes are refused
        /// then.
        /// </summary>
        public bool IsFree
        {
            get
            {
                return Model<UserFruitModel>.Self.Vo.free_count > 0;
            }
        }

        /// <summary>
        /// _maxLv and _miniLv start at 1 and are widened by getAllConfs to the lowest and highest
        /// config ID.
        /// </summary>
        private int _maxCount = 9;
        private int _miniCount = 1;
        private int _maxLv = 1;
        private int _miniLv = 1;
        
        private bool _isFree;
        private int _fruitLineCount;

        /// <summary>
        /// Wraps rather than clamps: 10 becomes 1 and 0 becomes 9, and any value above 9 gives 1
        /// while any below 1 gives 9.
        /// </summary>
        public int FruitLineCount
        {
            get
            {
                return _fruitLineCount;
            }
            set
            {
                _fruitLineCount = value;

                if (_fruitLineCount > _maxCount) _fruitLineCount = _miniCount;
                if (_fruitLineCount < _miniCount) _fruitLineCount = _maxCount;

                saveLineCount2Local();
                GameAudio.playJoyConditionAudio(_fruitLineCount);

                if(MyView != null)
                {
                    MyView.baseView.refreshLineCount(_fruitLineCount);
                }
            }
        }

        private int _fruitLineLv;

        private List<AppSettings.GameConfigFriutBetSetting> _allConfs;

        public int FruitLineLv
        {
            get
            {
                return _fruitLineLv;
            }
            set
            {
                // Only raising the level is VIP-checked; when the target config needs a higher VIP
                // level than the player has, a tip is shown and the level stays as it was, with
                // nothing saved.
                if (value > _fruitLineLv)
                {
                    var config = AppSettings.GameConfigFriutBetSettings.Get(value);
                    if (config != null && config.vip_lvl > Model<PlayerModel>.Self.Vo.VipLv)
                    {
                        UIManager.Self.popTip("需要VIP"+config.vip_lvl+"才能切换到下个档位");
                        return;
                    }
                }

                _fruitLineLv = value;

                // Past the top level wraps to the lowest; below the lowest picks the highest
                // config ID the player's VIP allows. Example: IDs 1 to 5 with VIP enough for 3,
                // stepping down from 1 to 0 lands on 3.
                if (_fruitLineLv > _maxLv) _fruitLineLv = _miniLv;
                if (_fruitLineLv < _miniLv)
                {
                    int _tempLv = _miniLv;
                    for (int i = 0; i < _allConfs.Count; i++)
                    {
                        if (_allConfs[i].vip_lvl <= Model<PlayerModel>.Self.Vo.VipLv && _allConfs[i].ID > _tempLv)
                        {
                            _tempLv = _allConfs[i].ID;
                        }
                    }
                    _fruitLineLv = _tempLv;
                }

                saveLineLv2Local();
                GameAudio.playJoyConditionAudio(_fruitLineLv);

                if (MyView != null)
                {
                    MyView.baseView.refreshLineLv(AppSettings.GameConfigFriutBetSettings.Get(_fruitLineLv).gold_bet);
                }
            }
        }

        public Fruit1View MyView
        {
            get
            {
                return View as Fruit1View;
            }
        }

		public Fruit1Ctrl() :
			base()
		{
			initEvent();
            getAllConfs();
			getLocalData();
		}

        private void initEvent()
        {
            onEvent(E_Cmd.GREENFRUIT_CHANGE_LINE_COUNT, changeLineCount);
            onEvent(E_Cmd.GREENFRUIT_CHANGE_LINE_LV, changeLineLv);
            onEvent(E_Cmd.UICONTROLLER_SENDCMD, startPlay);
            onEvent(E_Cmd.GREENFRUIT_CANCEL_AUTO, cancelAuto);
        }

		private void getAllConfs()
		{
			_allConfs = new List<AppSettings.GameConfigFriutBetSetting>();
			foreach(AppSettings.GameConfigFriutBetSetting data in AppSettings.GameConfigFriutBetSettings.GetAll())
			{
				_allConfs.Add(data);
				if (data.ID > _maxLv) _maxLv = data.ID;
				if (data.ID < _miniLv) _miniLv = data.ID;
			}
		}
		
		private void getLocalData()
		{
            // Defaults go in first so they act as the PlayerPrefs fallbacks: 9 lines and the
            // lowest level. The setters then wrap, resave and VIP-check the stored values, so a
            // saved level above the player's VIP leaves the lowest level in place.
            _fruitLineCount = _maxCount;
			_fruitLineLv = _miniLv;

			FruitLineCount = PlayerPrefs.GetInt("Fruit1Ctrl_fruitLineCount", _fruitLineCount);
			FruitLineLv = PlayerPrefs.GetInt("Fruit1Ctrl_fruitLineLv", _fruitLineLv);
		}

		private void saveLineCount2Local()
		{
			PlayerPrefs.SetInt("Fruit1Ctrl_fruitLineCount", FruitLineCount);
		}

		private void saveLineLv2Local()
		{
			PlayerPrefs.SetInt("Fruit1Ctrl_fruitLineLv", FruitLineLv);
		}

		private void changeLineLv(object param1, object param2)
		{
			// param2 must be "1" for this controller to act; param1 is the signed step added to
			// the level.
			string _type = (string)param2;
			if (_type == "1")
			{
                if (IsFree)
                {
                    UIManager.Self.popTip("当前免费中，无法改变投入数量");
                    return;
                }

				int add =  (int)param1;
				FruitLineLv += add;
			}
		}
        
        private void changeLineCount(object param1, object param2)
        {
            string _type = (string)param2;
            if (_type == "1")
            {
                if (IsFree)
                {
                    UIManager.Self.popTip("当前免费中，无法改变连线数量");
                    return;
                }

                int add = (int)param1;
                FruitLineCount += add;
            }
        }

        private void startPlay(object obj1, object obj2, object obj3)
        {
            // obj3 must be 1 and obj2 the start command; obj1 becomes the auto-play flag. A start
            // is ignored while isRuning or isAuto is set. The double negation turns the view into
            // a bool; with no view both flags are cleared.
            int uiParam = (int)obj3;
            E_Cmd _cmd = (E_Cmd)obj2;
            if (uiParam == 1 && _cmd == E_Cmd.GREENFRUIT_START)
            {
                if (isRuning)
                {
                    return;
                }

                if (isAuto)
                    return;

                isAuto = (bool)obj1;
                if (!!MyView)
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

        private void cancelAuto(object obj1, object obj2)
        {
            int uiParam = (int)obj1;
            // Clears auto play and redraws the button with the current free-play state and count.
            if (uiParam == 1)
            {
                isAuto = false;
                if (!!MyView)
                {
                    MyView.baseView.refreshBtn(isAuto,IsFree,Model<UserFruitModel>.Self.Vo.free_count);
                }
            }
        }
    }
}
