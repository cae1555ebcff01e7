/*
 * Runs a countdown label for one E_CountTime kind. init works out the starting seconds from the
 * kind: the end of the day or month, a value given through setRemainTime, a video cooldown from
 * VideoCtrl, or an activity's end from ActModel or config. It also reads from activity config
 * whether the counter should hide while inactive. Each one-second event then lowers the count and
 * refreshes the text, and at zero hideIcon runs and the completion callback fires once. Video
 * kinds also run init again on the refresh event and turn an effect object on or off by the plays
 * left and the cooldown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using FrameWork.Core;

namespace Monster
{
    public class TimeCounter : View
    {
        private const int CHANGE_SECOND = EventID.PASS_ONE_SECOND;
        private const int CHANGE_MIN = GameEvent.VIDOE_TIME_REFRESH;

        public E_CountTime type;
        public Text countDownTxt;
        public GameObject icon;
        public GameObject videoEffect;

        public long CountTime
        {
            set
            {
                _countTime = value;
            }
        }

        [HideInInspector]
        public Action completeCb;

        private bool _needHide;
        private long _countTime;
        private long _remainTime;

        /// <summary>
        /// init runs before the one-second handler is registered, so the first tick counts down
        /// from a value already worked out.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            init();
            onEvent(CHANGE_SECOND, countDown);
            if (type == E_CountTime.videoGift || type == E_CountTime.videoMoney)
            {
                onEvent(CHANGE_MIN, init);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            completeCb = null;
        }

        /// <summary>
        /// Stores the seconds for otherTime and runs init again so the label shows them at once.
        /// The new callback replaces any earlier one.
        /// </summary>
        public void setRemainTime(long rTime, Action cb)
        {
            _remainTime = rTime;
            completeCb = cb;
            init();
        }

        private void init()
        {
            long nowtime = GameContext.getServerTime();
            //活动是否需要隐藏
            AppSettings.GameConfigActivityTimeSetting conf = AppSettings.GameConfigActivityTimeSettings.Get((int)type);
            if (conf != null)
            {
                // is_showing 0 marks the counter to hide while the activity is off. Without a
                // config row, _needHide keeps its earlier value.
                _needHide = (conf.is_showing == 0);
            }
            //活动倒数时间
            if (type == E_CountTime.dayTime)
            {
                _countTime = Utils.getDayLastSecond(nowtime);
            }
            else if (type == E_CountTime.monthTime)
            {
                _countTime = Utils.getMonthLastSecond(nowtime);
            }
            else if (type == E_CountTime.otherTime)
            {
                _countTime = _remainTime;
            }
            else if (type == E_CountTime.videoGift)
            {
                _countTime = Controller<VideoCtrl>.Self.getRemainTime(type);
                // The video counter hides itself when the ad limit is 0 or the player's VIP level
                // has reached the AdsVip threshold.
                if (Model<GameSysConfigModel>.Self.BAdsLimit.NumVal == 0 || Model<PlayerModel>.Self.Vo.VipLv >= Model<GameSysConfigModel>.Self.AdsVip.NumVal)
                {
                    this.gameObject.SetActive(false);
                }
                if (gameObject.activeSelf && videoEffect != null)
                {
                    showEffect();
                }
            }
            else if (type == E_CountTime.videoMoney)
            {
                _countTime = Controller<VideoCtrl>.Self.getRemainTime(type);
                if (Model<GameSysConfigModel>.Self.MAdsLimit.NumVal == 0 || Model<PlayerModel>.Self.Vo.VipLv >= Model<GameSysConfigModel>.Self.AdsVip.NumVal)
                {
                    this.gameObject.SetActive(false);
                }

                if (gameObject.activeSelf && videoEffect != null)
                {
                    showEffect();
                }
            }
            else if (type == E_CountTime.bigRed)
            {
                ActVo actVo = Model<ActModel>.Self.getData(type);
                if (actVo != null && nowtime > actVo.startTime && nowtime < actVo.endTime)
                {
                    // Uses the first bonus period whose end is still ahead. If there is none,
                    // _countTime keeps its earlier value.
                    var store = AppSettings.GameConfigGoodluckSuperfriutTimeSettings.GetAll();
                    foreach (AppSettings.GameConfigGoodluckSuperfriutTimeSetting bonus in store)
                    {
                        long remainTime = Utils.getDiffSeconds(bonus.endtime);
                        if (remainTime > 0)
                        {
                            _countTime = remainTime;
                                break;
                        }
                    }
                }
                else
                {
                    _countTime = 0;
                    hideIcon();
                }
            }
            else
            {
                // bigRedOver is rewritten to bigRed for good, so later init and hideIcon calls
                // treat this counter as bigRed.
                if (type == E_CountTime.bigRedOver)
                {
                    type = E_CountTime.bigRed;
                }
                ActVo actVo = Model<ActModel>.Self.getData(type);
                // A missing or closed activity hides the icon and returns before the label text is
                // written.
                if (actVo == null || actVo.isOpen == 0)
                {
                    hideIcon();
                    return;
                }
                if (nowtime > actVo.startTime && nowtime < actVo.endTime)
                {
                    // For example, endTime 10000 and now 9400 give 600 seconds left.
                    _countTime = actVo.endTime - nowtime;
                }
                else
                {
                    _countTime = 0;
                    hideIcon();
                }
            }

            countDownTxt.text = Utils.second2DayTimeFormat(_countTime);
        }

        /// <summary>
        /// Runs once per second. After zero, each tick calls hideIcon again, but completeCb is
        /// cleared after its first call, so it fires only once.
        /// </summary>
        private void countDown()
        {
            if (_countTime <= 0)
            {
                hideIcon();

                if (completeCb != null)
                {
                    completeCb();
                    completeCb = null;
                }
            }
            else
            {
                _countTime--;
                // Shows the icon again when a count above zero arrives after it was hidden.
                if (!icon.gameObject.activeSelf)
                {
                    icon.gameObject.SetActive(true);
                }
                countDownTxt.text = Utils.second2DayTimeFormat(_countTime);
            }
        }

        private void hideIcon()
        {
    
            // With _needHide, the icon is hidden and the eggTime, girlGift, turnTime and
            // holidaySale kinds hide the whole counter. Otherwise the counter stays visible: video
            // kinds refresh their effect, and other kinds disable the child ClickEvent and show a
            // not-open text, except otherTime, which keeps showing its time.
            if (_needHide)
            {
                icon.SetActive(false);
 
                if (type == E_CountTime.eggTime || type == E_CountTime.girlGift || type == E_CountTime.turnTime || type==E_CountTime.holidaySale)
                {
                    this.gameObject.SetActive(false);
                }
            }
            else
            {
                if (type == E_CountTime.videoMoney ||type == E_CountTime.videoGift)
                {
                    showEffect();
                }
                else
                {
                    var btn = this.gameObject.GetChild<ClickEvent>();
                    if (btn != null)
                    {
                        btn.enabled = false;
                    }

                    countDownTxt.text = "活动未开启";
                    if (type == E_CountTime.otherTime)
                    {
                        countDownTxt.text = Utils.second2DayTimeFormat(_countTime);
                    }
                }

            }
        }

        private void showEffect()
        {
            // Plays left equal the limit minus the plays used, so BAdsLimit 5 with playFightCount
            // 3 leaves 2.
            int playReaminCount = type == E_CountTime.videoGift ? Model<VideoModel>.Self.Vo.playFightCount : Model<VideoModel>.Self.Vo.playCount;
            if (type == E_CountTime.videoGift)
            {
                playReaminCount = Model<GameSysConfigModel>.Self.BAdsLimit.NumVal - playReaminCount;
            }
            else
            {
                playReaminCount =  Model<GameSysConfigModel>.Self.MAdsLimit.NumVal - playReaminCount;
            }

            if (videoEffect != null)
            {
                if (playReaminCount <= 0)
                {
                    videoEffect.SetActive(false);
                }
                // The last SetActive decides the effect's final state from the VideoCtrl cooldown:
                // active when the cooldown is zero or below.
                long remainTime = Controller<VideoCtrl>.Self.getRemainTime(type);

                if (videoEffect != null)
                {
                    videoEffect.SetActive(remainTime <= 0);
                }
            }
        }
    }
}
