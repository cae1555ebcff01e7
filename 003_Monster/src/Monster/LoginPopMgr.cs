/*
 * Queues the windows shown one after another after login: Notice first, then each open activity
 * whose config sets login_showing, ordered by that value. The queue is built once, when the
 * singleton is created, and is emptied if the city guide is still on an early step. checkNext
 * receives the name of a closed window: closing the window it opened schedules the next one after
 * 0.3 seconds, while closing any other named window drops the rest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Monster
{
    public class LoginPopMgr : FrameWork.Singleton<LoginPopMgr>
    {
        private Queue<string> _popList;
        private string _curPopWin;
        private LoginPopMgr()
        {
            _popList = new Queue<string>();
            List<AppSettings.GameConfigActivityTimeSetting> delayList = new List<AppSettings.GameConfigActivityTimeSetting>();
            long serTime = GameContext.getServerTime();
            // Activity ids 1 to 9 are checked, skipping bigRed and joyReward. An activity counts
            // only when it is open and the server time lies strictly between its start and end.
            for (int i = 1; i <= 9; i++)
            {
                E_CountTime ct = (E_CountTime)i;
                if (ct == E_CountTime.bigRed || ct == E_CountTime.joyReward)
                {
                    continue;
                }
                AppSettings.GameConfigActivityTimeSetting setting = AppSettings.GameConfigActivityTimeSettings.Get(i);
                if (setting != null && setting.login_showing > 0)
                {
                    ActVo avo = FrameWork.Model<ActModel>.Self.getData(ct);
                    if (avo != null)
                    {
                        if (avo.isOpen > 0 && serTime > avo.startTime && serTime < avo.endTime)
                        {
                            delayList.Add(setting);
                        }
                    }
                }
            }
            if (delayList.Count > 0)
            {
                // Sorts by ascending login_showing; values 3, 1, 2 show in the order 1, 2, 3.
                delayList.Sort((AppSettings.GameConfigActivityTimeSetting x, AppSettings.GameConfigActivityTimeSetting y) => {
                    return x.login_showing - y.login_showing;
                });
            }

            _popList.Enqueue("Notice");

            foreach (AppSettings.GameConfigActivityTimeSetting t in delayList)
            {
                string win = string.Empty;
                // Maps each activity id to a window name; ids 1 and 6 both open BreakEgg.
                if (t.ID == 1)
                {
                    win = "BreakEgg";
                }
                else if (t.ID == 2)
                {
                    win = "TurnTable";
                }
                else if (t.ID == 3)
                {
                    win = "GirlGift";
                }
                else if (t.ID == 5)
                {
                    win = "FruitChiji";
                }
                else if (t.ID == 6)
                {
                    win = "BreakEgg";
                }
                else if (t.ID == 7)
                {
                    win = "HappyJoy";
                }
                else if (t.ID == 8)
                {
                    win = "Joy";
                }
                else if (t.ID == 9)
                {
                    win = "HolidaySale";
                }
                _popList.Enqueue(win);
            }

            //发带着引导的，都不处理
            if (FrameWork.Singleton<GuideMgr>.Self.ClearPopWin)
            {
                _popList.Clear();
            }
        }

        //关闭后联动下一个上线
        public void checkNext(string uiName)
        {
            // The green boot config and battle both suppress the chain, and closing MainCity,
            // PopTip or PopWindow never affects it.
            if (GameContext.bootConfig.isGreen)
            {
                return;
            }

            if (GameContext.inBattle())
            {
                return;
            }
            if (_popList.Count == 0)
            {
                return;
            }
            if (uiName == "MainCity" || uiName == "PopTip" || uiName == "PopWindow")
            {
                return;
            }

            if (!string.IsNullOrEmpty(uiName))
            {
                //喜女界面关闭的时候要延时一下
                if (uiName == _curPopWin)
                {
                    FrameWork.Timer.create(()=>{ checkNext(null);}, 0.3f);
                }
                else
                {
                    _popList.Clear();
                }
            }
            else
            {
                // A null or empty name opens the next queued window. FruitChiji first requests
                // rank page 1 instead of opening directly.
                _curPopWin = _popList.Dequeue();
                if(_curPopWin== "FruitChiji") 
                {
                    FrameWork.Model<ChijiRankModel>.Self.requestRank(1);
                }
                else
                {
                UIManager.Self.openModule(_curPopWin);
                }
            }
        }

        public bool ExistPop
        {
            get
            {
                if (GameContext.bootConfig.isGreen)
                {
                    return false;
                }
                // Reports pending pop-ups only on the main city screen.
                return _popList.Count > 0 && GameContext.mode == E_GameMode.MainCity;
            }
        }
    }
}
