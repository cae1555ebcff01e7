/*
 * SubTimer measures one delay against Unity's scaled or unscaled clock. On each update it calls an
 * optional update callback with the time since the previous update, and it calls the complete
 * callback once the delay plus any paused time has passed, repeating for a set loop count. Timer
 * keeps two static groups of SubTimers keyed by shared integer IDs. It creates timers and routes
 * cancel, pause and resume by ID. Each Timer.update call advances every timer, drops finished ones
 * and sends PASS_ONE_SECOND through EventManager, so some driver has to call it regularly.
 */
using System;
using System.Collections.Generic;
using FrameWork.Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace FrameWork
{
    //定时调用
    public class SubTimer
    {
        private bool _isCompleted; //是否完成
        private bool _useRealTime; //是否取时标

        private float _dealy; //延迟时间
        private int _loopNum; //循环次数
        
        /// <summary>
        /// Non-null while paused, holding TimeElapsed at the moment of pausing. IsPaused only tests
        /// it for null.
        /// </summary>
        private float ? _elapseWhenPause; //暂停的时间

        /// <summary>
        /// Non-null once cancelled, which makes IsCancelled and IsDone true from then on.
        /// </summary>
        private float ? _elapseWhenCancle; //取消时的时间

        private readonly Action _completeAction; //完成事件
        private readonly Action<float> _updateAction; //update事件
        
        private float _startTime; //timer启动时间
        private float _lastUpdateTime; //最后一次update的时间
        /// <summary>
        /// Total time spent paused. It is added to the fire time, so pausing delays completion.
        /// </summary>
        private float _pauseTime; //暂停时间

        internal SubTimer(int id, float delay, Action complete, Action<float> update, int loopNum, bool useRealTime)
        {
            _dealy = delay;
            _completeAction = complete;
            _updateAction = update;
            _loopNum = loopNum;
            _useRealTime = useRealTime;

            _startTime = WorldTime;
            _lastUpdateTime = WorldTime;
            _pauseTime = 0;
            TimerID = id;
        }

        public void update()
        {
            if (IsDone || IsCancelled)
            {
                return;
            }

            if (IsPaused)
            {
                // Paused time grows by the gap since the last update call. Paused across three
                // updates 0.1 s apart, the fire time moves 0.3 s later.
                _pauseTime += DeltaTime;
            }
            else
            {
                if (_updateAction != null)
                {
                    _updateAction(DeltaTime);
                }

                // Example: with a delay of 2, a start at 10 and 0.5 s paused in total, the timer
                // fires at 12.5.
                if (WorldTime >= FireTime)
                {
                    if (_completeAction != null)
                    {
                        _completeAction();
                    }

                    // A loop count of 3 fires three times, restarting the clock after each. A
                    // count of 1, 0 or less fires once and completes.
                    --_loopNum;
                    if (_loopNum > 0)
                    {
                        _startTime = WorldTime;
                    }
                    else
                    {
                        _isCompleted = true;
                    }
                }
            }

            // Updated on every call, paused or not, so DeltaTime always spans exactly one update
            // call.
            _lastUpdateTime = WorldTime;
        }

        public void cancel()
        {
            if (IsCancelled || IsDone)
            {
                return;
            }

            _elapseWhenCancle = TimeElapsed;
        }

        public void pause()
        {
            if (IsPaused || IsDone)
            {
                return;
            }
            _elapseWhenPause = TimeElapsed;
        }

        public void resume()
        {
            if (!IsPaused || IsCancelled || IsDone)
            {
                return;
            }
            _elapseWhenPause = null;
        }

        #region Properties

        public bool IsPaused
        {
            get { return _elapseWhenPause != null; }
        }

        public bool IsCancelled
        {
            get { return _elapseWhenCancle != null; }
        }

        public bool IsDone
        {
            get { return _isCompleted || IsCancelled; }
        }

        private float WorldTime
        {
            get
            {
                return _useRealTime ? Time.realtimeSinceStartup : Time.time;
            }
        }

        private float FireTime
        {
            get
            {
                return _startTime + _dealy + _pauseTime;
            }
        }

        private float DeltaTime
        {
            get
            {
                return WorldTime - _lastUpdateTime;
            }
        }

        public float TimeElapsed
        {
            get
            {
                // Once complete or past the fire time, this reports the full delay. Otherwise it
                // prefers the snapshot taken at cancel, then the one taken at pause, then the live
                // time since the last start or restart.
                if (_isCompleted || WorldTime >= FireTime)
                {
                    return _dealy;
                }
                return _elapseWhenCancle ?? (_elapseWhenPause ?? WorldTime - _startTime);
            }
        }

        public float TimeRemaining
        {
            get
            {
                return _dealy - TimeElapsed;
            }
        }

        public float RatioComplete
        {
            get
            {
                // A delay of zero or less reports 1, so the ratio never divides by zero.
                return _dealy <= 0 ? 1 : TimeElapsed / _dealy;
            }
        }

        public float RatioRemaining
        {
            get
            {
                return _dealy <= 0 ? 1 : TimeRemaining / _dealy;
            }
        }

        public int TimerID { get; private set; }
        #endregion
    }

    public class Timer
    {
        /// <summary>
        /// Last ID handed out. It starts at zero and the first timer gets 1, so 0 can stand for "no
        /// timer".
        /// </summary>
        private static int _timerID ;
        private static Dictionary<int, SubTimer> _timers = new Dictionary<int, SubTimer>();
        /// <summary>
        /// Second group, chosen by inTimer2. IDs come from one counter, so each ID lives in only
        /// one table.
        /// </summary>
        private static Dictionary<int, SubTimer> _timers2 = new Dictionary<int, SubTimer>();
        /// <summary>
        /// Scratch list of IDs found finished during updateTime, emptied after each pass.
        /// </summary>
        private static List<int> _finishTimers = new List<int>(); 

        private static float _timeCounter = 0;

        public static int create(Action onComplete, float delay,bool inTimer2 = false, bool unScale = false, int loopNum = 1, Action<float> onUpdate = null)
        {
            // A zero or negative delay runs onComplete at once, creates nothing and returns 0,
            // which cancle, pause and resume ignore.
            if (delay <= 0)
            {
                if (onComplete != null)
                {
                    onComplete();
                }
                return 0;
            }

            _timerID++;

            // unScale selects Time.realtimeSinceStartup, which Time.timeScale does not affect,
            // instead of Time.time.
            SubTimer newTimer = new SubTimer(_timerID, delay, onComplete, onUpdate, loopNum, unScale);

            if (inTimer2)
            {
                _timers2.Add(_timerID, newTimer);
            }
            else
            {
                _timers.Add(_timerID, newTimer);
            }


            return _timerID;
        }

        /// <summary>
        /// Only timers created without inTimer2 are cancelled and cleared here.
        /// </summary>
        public static void cancelAll()
        {
            foreach (SubTimer t in _timers.Values)
            {
                t.cancel();
            }

            _timers.Clear();
            _finishTimers.Clear();
        }

        /// <summary>
        /// Cancelling also removes the timer from its table, so it can no longer be paused, resumed
        /// or queried.
        /// </summary>
        public static void cancle(int timerID)
        {
            if (timerID <= 0)
            {
                return;
            }

            if (_timers.ContainsKey(timerID))
            {
                SubTimer timer = _timers[timerID];
                timer.cancel();
                _timers.Remove(timerID);
            }
            else if (_timers2.ContainsKey(timerID))
            {
                SubTimer timer2 = _timers2[timerID];
                timer2.cancel();
                _timers2.Remove(timerID);
            }
        }

        public static void pause(int timerID)
        {
            if (timerID <= 0)
            {
                return;
            }

            if (_timers.ContainsKey(timerID))
            {
                SubTimer timer = _timers[timerID];
                timer.pause();
            }
            else if (_timers2.ContainsKey(timerID))
            {
                SubTimer timer2 = _timers2[timerID];
                timer2.pause();
            }
        }

        public static void resume(int timerID)
        {
            if (timerID <= 0)
            {
                return;
            }

            if (_timers.ContainsKey(timerID))
            {
                SubTimer timer = _timers[timerID];
                timer.resume();
            }
            else if (_timers2.ContainsKey(timerID))
            {
                SubTimer timer2 = _timers2[timerID];
                timer2.resume();
            }
        }

        /// <summary>
        /// Looks only in the first group. An ID from the second group, or an unknown ID, gives 0.
        /// </summary>
        public static float getRemain(int timerID)
        {
            if (_timers.ContainsKey(timerID))
            {
                SubTimer timer = _timers[timerID];
                return timer.TimeRemaining;
            }
            return 0;
        }


        public static void update()
        {
             // 克隆，防止枚举变异时出现异常
            if (_timers.Count > 0)
            {
                List<SubTimer> timeList = new List<SubTimer>(_timers.Values);
                updateTime(timeList);
            }

            if (_timers2.Count > 0)
            {
                List<SubTimer> timeList2 = new List<SubTimer>(_timers2.Values);
                updateTime(timeList2);
            }

            // Uses scaled frame time and carries any remainder over. It raises PASS_ONE_SECOND about
            // once per second of game time.
            _timeCounter += Time.deltaTime;
            if (_timeCounter >= 1f)
            {
                _timeCounter -= 1f;
                EventManager.dispatchEvent(EventID.PASS_ONE_SECOND);
            }
        }

        private static void updateTime(List<SubTimer> timeList)
        {
            // Finished IDs are removed from both tables after the loop, since each ID lives in
            // only one of them.
            for (int i = timeList.Count-1; i >=0 ; i--)
            {
                timeList[i].update();
                if (timeList[i].IsDone)
                {
                    _finishTimers.Add(timeList[i].TimerID);
                }
            }

            if (_finishTimers.Count > 0)
            {
                foreach (int t in _finishTimers)
                {
                    _timers.Remove(t);
                    _timers2.Remove(t);
                }
                _finishTimers.Clear();
            }
        }
    }
}
