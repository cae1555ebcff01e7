/*
 * Shows the relief coin claim panel. The base amount comes from game config entry 1 and the
 * multiplier from entry 11, and the panel shows either the plain and double claim buttons or the
 * month card claim button. The view builds itself in Awake and rebuilds on each refreshMonthCard
 * event.
 */
using AppSettings;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
    public class SaveView : View
    {
        public Text coinText;

        public Text monthText;

        public Text doubleText;

        protected override void Awake()
        {
            base.Awake();
            onEvent(E_Cmd.refreshMonthCard, initView);
            initView();
        }

        void initView()
        {
            // monthCardValid is true only when both isInValid calls return true.
            bool monthCardValid = Model<MonthCardModel>.Self.isInValid(true) && Model<MonthCardModel>.Self.isInValid(false);

            GameConfigConfigSetting setting = GameConfigConfigSettings.Get(1);
            int num = setting.value;
            setting = GameConfigConfigSettings.Get(11);
            int month_reward = setting.value;
            if (!monthCardValid)
            {
                // With a valid card (monthCardValid false) the displayed amount is the base
                // relief times the multiplier, e.g. 2000 × 2 = 4000.
                num *= month_reward;
            }

            monthText.text = doubleText.text = month_reward + "倍领取";

            coinText.text = num + "救济金";

            GameObject btnGet = this.F("bg/btnGet");
            GameObject getMore = this.F("bg/btnGetMore");
            GameObject monthCardGet = this.F("bg/monthCardGet");
            // btnGet and btnGetMore show together only when monthCardValid is true; otherwise
            // monthCardGet shows alone.
            btnGet.SetActive(monthCardValid);
            getMore.SetActive(monthCardValid);
            monthCardGet.SetActive(!monthCardValid);
        }
    }
}
