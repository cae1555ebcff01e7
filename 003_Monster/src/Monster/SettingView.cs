/*
 * A settings panel with five sliders: music volume, sound volume, and on/off toggles for graphics
 * effects, shadows and shake. Awake loads the saved values from PlayerPrefs into the sliders and
 * SettingCtrl, then adds listeners that apply each later change at once. Confirm writes all five
 * values to PlayerPrefs and cancel reverts only the two volumes; both close the module. The three
 * toggles take no direct input after Start and are flipped through the CLICK_SLIDER event instead.
 */
using UnityEngine;
using FrameWork;
using UnityEngine.UI;
using FrameWork.Core;

namespace Monster
{
    public class SettingView : View
    {
        public Slider musicSlider;
        //音效 滑动按钮
        public Slider SoundSlider;
        public Slider offGraphics;
        public Slider offShadow;
        //关闭震动 滑动按钮
        public Slider offShake;

        public Button confirmBtn;

        public Button cancleBtn;

        public Text graphicDesc;
        public Text shadowDesc;
        public Text shakeDesc;
        /// <summary>
        /// Label offsets: openPos when a toggle is on, closePos when it is off.
        /// </summary>
        private Vector3 openPos = new Vector3(90f, 0, 0);
        private Vector3 closePos = new Vector3(135f, 0, 0);


        /// <summary>
        /// These hold the values last loaded or saved, and restore replays the music and sound
        /// ones.
        /// </summary>
        private float _originalMusic;
        private float _originalSound;
        private float _originalBattery;
        private float _originalShake;
        private float _originalShadow;


        protected override void Awake()
        {
            base.Awake();
            // getSet runs before the listeners are added, so setting slider values there calls no
            // handler. It calls the three toggle handlers itself to set SettingCtrl and the
            // labels, while the two volumes reach AudioManager only on a later change.
            getSet();
            musicSlider.onValueChanged.AddListener(ctrlMusic);
            SoundSlider.onValueChanged.AddListener(ctrlSound);
            offGraphics.onValueChanged.AddListener(ctrlBattery);
            offShadow.onValueChanged.AddListener(ctrlShadow);
            offShake.onValueChanged.AddListener(ctrlShake);
            confirmBtn.onClick.AddListener(saveSet);
            cancleBtn.onClick.AddListener(restore);

            EventManager.addAction("CLICK_SLIDER", clickSlider);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            musicSlider.onValueChanged.RemoveListener(ctrlMusic);
            SoundSlider.onValueChanged.RemoveListener(ctrlSound);
            offGraphics.onValueChanged.RemoveListener(ctrlBattery);
            offShadow.onValueChanged.RemoveListener(ctrlShadow);
            offShake.onValueChanged.RemoveListener(ctrlShake);
            confirmBtn.onClick.RemoveListener(saveSet);
            cancleBtn.onClick.RemoveListener(restore);
            EventManager.removeAction("CLICK_SLIDER", clickSlider);
        }

        void Start()
        {
            // With their Slider components disabled, the toggles change only through clickSlider.
            // Setting value there still fires onValueChanged.
            offShadow.enabled = false;
            offGraphics.enabled = false;
            offShake.enabled = false;
        }

        private void ctrlMusic(float val)
        {
            AudioManager.Self.musicVolume = val;
            AudioManager.Self.BgSource.volume = val;
        }

        private void ctrlSound(float val)
        {
            AudioManager.Self.audioVolume = val;
        }

        private void ctrlBattery(float val)
        {
            // Any value below 0.1 counts as off; clickSlider drives the toggles to exactly 0 or 1.
            SettingCtrl.Self.offBattery = val < 0.1f;
            graphicDesc.text = val < 0.1f ? "关闭" : "开启";
            graphicDesc.transform.localPosition = val < 0.1f ? closePos : openPos;

        }

        private void ctrlShadow(float val)
        {
            SettingCtrl.Self.offShadow = val < 0.1f;
            shadowDesc.text = val < 0.1f ? "关闭" : "开启";
            shadowDesc.transform.localPosition = val < 0.1f ? closePos : openPos;
        }

        private void ctrlShake(float val)
        {
            SettingCtrl.Self.offShake = val < 0.1f;
            shakeDesc.text = val < 0.1f ? "关闭" : "开启";
            shakeDesc.transform.localPosition = val < 0.1f ? closePos : openPos;
        }

        /// <summary>
        /// The _original fields are refreshed from what was just written, so a later cancel
        /// restores these saved volumes.
        /// </summary>
        void saveSet()
        {

            PlayerPrefs.SetFloat("music", musicSlider.value);
            PlayerPrefs.SetFloat("sound", SoundSlider.value);
            PlayerPrefs.SetFloat("battery", offGraphics.value);
            PlayerPrefs.SetFloat("shadow", offShadow.value);
            PlayerPrefs.SetFloat("shake", offShake.value);
            _originalMusic = PlayerPrefs.GetFloat("music");
            _originalSound = PlayerPrefs.GetFloat("sound");
            _originalBattery = PlayerPrefs.GetFloat("battery");
            _originalShadow = PlayerPrefs.GetFloat("shadow");
            _originalShake = PlayerPrefs.GetFloat("shake");
            PlayerPrefs.Save();
            UIManager.Self.closeModule();
        }

        void restore()
        {
            // Only the two volumes are reverted. SettingCtrl keeps any toggles flipped since the
            // last save, while PlayerPrefs keeps the old values.
            ctrlMusic(_originalMusic);
            ctrlSound(_originalSound);
            UIManager.Self.closeModule();
        }

        void getSet()
        {
            // When nothing is saved, music, sound, graphics and shadow default to 1 (on) and shake
            // to 0, so SettingCtrl.offShake starts true.
            _originalMusic = PlayerPrefs.GetFloat("music", 1);
            _originalSound = PlayerPrefs.GetFloat("sound", 1);
            //图形
            _originalBattery = PlayerPrefs.GetFloat("battery", 1);
            //阴影
            _originalShadow = PlayerPrefs.GetFloat("shadow", 1);
            //震动
            _originalShake = PlayerPrefs.GetFloat("shake", 0);

            musicSlider.value = _originalMusic;
            SoundSlider.value = _originalSound;
            offGraphics.value = _originalBattery;
            offShadow.value = _originalShadow;
            offShake.value = _originalShake;
            ctrlShake(_originalShake);
            ctrlBattery(_originalBattery);
            ctrlShadow(_originalShadow);
        }

        void clickSlider(object param)
        {
            // param must be a boxed int: 1 selects shadow, 2 graphics and 3 shake, and other
            // values do nothing. A value of exactly 1 becomes 0 and anything else becomes 1, and
            // the assignment fires that toggle's handler.
            int idx = (int)param;
            if (idx == 1)
            {
                float value = offShadow.value;
                if (value.Equals(1f))
                {
                    value = 0;
                }
                else {
                    value = 1;
                }
                offShadow.value = value;
            }
            else if (idx == 2)
            {
                float value = offGraphics.value;
                if (value.Equals(1f))
                {
                    value = 0;
                }
                else
                {
                    value = 1;
                }
                offGraphics.value = value;
            }
            else if (idx == 3)
            {
                float value = offShake.value;
                if (value.Equals(1f))
                {
                    value = 0;
                }
                else
                {
                    value = 1;
                }
                offShake.value = value;
            }
        }

    }
}
