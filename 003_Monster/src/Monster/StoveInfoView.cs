/*
 * Builds on Awake a text table of durability thresholds and output rates from
 * GameConfigRefDurableSettings, one line per entry in reverse of GetAll order.
 */
using FrameWork;
using AppSettings;
using System.Collections.Generic;
using UnityEngine.UI;
namespace Monster
{
    public class StoveInfoView : View
    {
        public Text context;
        protected override void Awake()
        {
            base.Awake();
            initView();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        private void initView()
        {
            List<GameConfigRefDurableSetting> _settingsTemp = new List<GameConfigRefDurableSetting>();
            string s = string.Empty;
            foreach (var d in GameConfigRefDurableSettings.GetAll())
            {
                _settingsTemp.Add(d);
            }
            for (int i = _settingsTemp.Count - 1; i >= 0; i--)
            {
                // A zero threshold is printed with = and others with ≥. For example, long_value 50
                // and rate 80 give "  耐久≥50,产量80%".
                if (_settingsTemp[i].long_value == 0)
                {
                    s += "  耐久=" + _settingsTemp[i].long_value + ",产量" + _settingsTemp[i].rate + "%\n";
                }
                else
                {
                    s += "  耐久≥" + _settingsTemp[i].long_value + ",产量" + _settingsTemp[i].rate + "%\n";
                }
            }
            context.text = s;
        }
    }
}
