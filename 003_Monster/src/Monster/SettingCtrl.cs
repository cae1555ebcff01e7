using FrameWork;

namespace Monster
{
    /// <summary>
    /// Runtime toggles read by other systems; set by SettingView, loaded from PlayerPrefs there.
    /// </summary>
    public class SettingCtrl : Controller<SettingCtrl>
    {
        /// <summary>
        /// 是否关闭震动
        /// </summary>
        public bool offShake;

        /// <summary>
        /// 是否关闭阴影
        /// </summary>
        public bool offShadow;

        /// <summary>
        /// 是否关闭特效
        /// </summary>
        public bool offBattery;


    }
}
