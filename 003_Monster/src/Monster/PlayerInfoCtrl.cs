/*
 * A singleton controller that holds the player info window's shared state: which page, icon and
 * frame are selected, draft text for name, sign and verification fields, and a phone-binding
 * resend countdown. Icon and frame configs are copied from the static config tables once, on first
 * access, and are then cached. The lookup helpers map a config ID to an image name and fall back
 * to the first entry. A once-per-second event drives the countdown, which redraws the bound
 * BindingPhoneView while it is set.
 */
using System.Collections.Generic;
using AppSettings;
using FrameWork;

namespace Monster
{
    public class PlayerInfoCtrl : Controller<PlayerInfoCtrl>
    {
        /// <summary>
        /// Page numbers as used by PlayerIconView: 1 info, 2 icons, 3 frames.
        /// </summary>
        public int currentPageIndex;
        public int currentIconIndex ;
        public int currentFrameIndex;

        /// <summary>
        /// Created lazily by IconList and FrameList. Until then they are null.
        /// </summary>
        private List<GameConfigPlayerHeadSetting> _iconList;
        private List<GameConfigPlayerFrameSetting> _frameList;

        public string name;
        public string realName;
        public string sign;
        public string idCode;
        public string phoneNum;
        public string smsCode;

        public PlayerInfoCtrl()
        {
            // A non-numeric avatar leaves currentIconIndex at 0.
            int.TryParse(Model<PlayerModel>.Self.Vo.avatar, out currentIconIndex);
            if (string.IsNullOrEmpty(Model<PlayerModel>.Self.Vo.avatarBorder))
            {
                currentFrameIndex = 1;
            }
            else
            {
                // Only empty or null avatarBorder values fall back to 1. A non-numeric value makes
                // int.Parse throw a FormatException here.
                currentFrameIndex = int.Parse(Model<PlayerModel>.Self.Vo.avatarBorder);
            }
            // Each time PASS_ONE_SECOND fires, the resend countdown goes down by one.
            onEvent(EventID.PASS_ONE_SECOND, countDownTxt);
        }

        public PlayerInfoView MyView
        {
            get { return View as PlayerInfoView; }
        }
        /// <summary>
        /// Builds the list from every config entry on the first call. Later calls return the same
        /// cached list, so changes made by callers persist.
        /// </summary>
        public List<GameConfigPlayerHeadSetting> IconList()
        {
            if (_iconList == null)
            {
                _iconList = new List<GameConfigPlayerHeadSetting>();
                foreach (GameConfigPlayerHeadSetting vo in GameConfigPlayerHeadSettings.GetAll())
                {
                    _iconList.Add(vo);
                }
            }
            return _iconList;
        }

        public List<GameConfigPlayerFrameSetting> FrameList()
        {
            if (_frameList == null)
            {
                _frameList = new List<GameConfigPlayerFrameSetting>();
                foreach (GameConfigPlayerFrameSetting vo in GameConfigPlayerFrameSettings.GetAll())
                {
                    _frameList.Add(vo);
                }
            }
            return _frameList;
        }

        /// <summary>
        /// Linear search by config ID. An unknown ID returns the first entry's image, and an empty
        /// config table makes the fallback throw ArgumentOutOfRangeException.
        /// </summary>
        public string getIconStr(int iconIndex)
        {
            for (int i = 0; i < IconList().Count; i++)
            {
                if (IconList()[i].ID == iconIndex)
                {
                    return IconList()[i].image_id;
                }
            }
            return IconList()[0].image_id;
        }

        public string getFrameStr(int framIndex)
        {
            for (int i = 0; i < FrameList().Count; i++)
            {
                if (FrameList()[i].ID == framIndex)
                {
                    return FrameList()[i].image_frame;
                }
            }
            return FrameList()[0].image_frame;
        }


        #region 倒数倒计时

        /// <summary>
        /// Counts down only while resendTime is positive. Example: setting resendTime to 60 gives
        /// 60 ticks of showCd calls, then the countdown stays at 0.
        /// </summary>
        private void countDownTxt()
        {
            if(resendTime > 0)
            {
                resendTime -= 1;
                if (bindView !=null)
                {
                    bindView.showCd();
                }
            }
        }
        #endregion

        /// <summary>
        /// Set by the binding view while it is open. When it is null, the countdown still
        /// decrements silently.
        /// </summary>
        public BindingPhoneView bindView;
        /// <summary>
        /// -1 means no countdown is running. Ticks do nothing until a positive value is assigned.
        /// </summary>
        public int resendTime = -1;
    }
}
