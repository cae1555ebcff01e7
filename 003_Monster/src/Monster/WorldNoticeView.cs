/*
 * Scrolls one notice message at a time from right to left across the bar. showNotice takes the
 * next entry from WorldNoticeModel, places the text at x = 100 and sets an end x past the text's
 * width. Update then moves the text left by speed × deltaTime each frame until it is within two
 * steps of that end. tweenOver then fetches the next entry, and the bar hides itself once the
 * model returns null. calePos moves the bar's first child to a position that depends on which UI
 * screens are open, and an OPEN_UI_SUCCESS handler runs it again when certain screens open.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

namespace Monster
{
    /// <summary>
    /// 跑马灯公告板
    /// </summary>
    public class WorldNoticeView : View
    {
        public Text msg;
        /// <summary>
        /// 走马灯动画类型
        /// </summary>
        public iTween.EaseType runType;
        /// <summary>
        /// 走马灯速度
        /// </summary>
        public float speed;

        /// <summary>
        /// True from the moment a message starts until tweenOver; while it is set, showNotice
        /// returns and pauseNotice is accepted.
        /// </summary>
        private bool _isTweening;
        /// <summary>
        /// Local x at which the current message counts as finished.
        /// </summary>
        private float _targetX;
        private bool _isPause = false;

        void Start()
        {
            // The notice object survives scene loads, so the controller's reference to it stays
            // usable across scenes.
            DontDestroyOnLoad(gameObject);
            // When one of the listed screens opens, the bar is moved again to match the screens
            // that are now open.
            onEvent(EventID.OPEN_UI_SUCCESS, delegate (string uiName)
            {
                // 首页 摇奖界面 玩法选择
                if (uiName == "Fruit1Green" || uiName == "Joy" || uiName == "PatternSelect" || uiName == "Fruit3Green" || uiName == "Honor" || uiName == "HonorFruit" || uiName == "HonorGod")
                {
                    calePos();
                }
            });
        }

        void Update()
        {
            if (_isPause)
            {
                return;
            }
            if (_isTweening)
            {
                Vector3 startPos = msg.transform.localPosition;
                // Each frame's step grows with frame time, so the scroll speed does not depend on
                // frame rate.
                float value = (Time.deltaTime * speed);
                float targetX = startPos.x - value;
                msg.transform.localPosition = new Vector3(targetX, startPos.y, startPos.z);

                // The end test uses a tolerance of two steps, not exact equality, because x moves
                // in steps of different sizes. With a step of 4, the message ends once x is within
                // 8 units of _targetX.
                if (Mathf.Abs(_targetX - targetX) < 2 * value)
                {
                    tweenOver();
                }
            }
        }

        public void showNotice()
        {
            if (_isTweening)
            {
                return;
            }
            // The bar is positioned before the text starts, so each new message uses the current
            // screen layout.
            calePos();
            WorldNoticeVo talk = Model<WorldNoticeModel>.Self.getData();
            if (talk != null)
            {
                msg.transform.localPosition = new Vector3(100, 0, 0);
                msg.text = talk.msg;
                // The end point is the text's preferred width plus 300 to the left of zero. For a
                // width of 500 the end is -800, so the text travels 900 units from its start at
                // 100.
                _targetX = -msg.preferredWidth - 300;
                _isTweening = true;
            }
            else
            {
                // When the queue is empty the bar hides itself; the controller's showNotice
                // activates it again on the next request.
                gameObject.SetActive(false);
            }
        }

        public void pauseNotice(bool isPause)
        {
            // A pause request is accepted only while a message is scrolling.
            if (!_isTweening)
            {
                return;
            }
            _isPause = isPause;
        }

        public void calePos()
        {
            // Returns while the bar is inactive, so showing the bar does not position it by
            // itself; callers run this after activating it.
            if (!gameObject.activeSelf)
            {
                return;
            }
            Transform child = transform.GetChild(0);
            RectTransform rect = child.Get<RectTransform>();
            GameObject pei1 = Singleton<UIManager>.Self.getUIObj("Fruit1Green");
            GameObject patternSel = Singleton<UIManager>.Self.getUIObj("PatternSelect");
            GameObject joySca = Singleton<UIManager>.Self.getUIObj("Joy");
            GameObject honorSca = Singleton<UIManager>.Self.getUIObj("Honor");
            GameObject god = Singleton<UIManager>.Self.getUIObj("God1Green");

            // The order of the checks sets precedence. Any of these five screens gives (0, -75);
            // otherwise MainCity gives (240, -70); otherwise WarField gives (270, -70). If none of
            // them is open, the position stays as it was.
            if (pei1 != null || patternSel != null || god != null || joySca != null || honorSca != null)
            {
                rect.anchoredPosition = new Vector2(0, -75);
                return;
            }
            GameObject mainCityObject = null;
            mainCityObject = Singleton<UIManager>.Self.getUIObj("MainCity");
            if (mainCityObject != null)
            {
                rect.anchoredPosition = new Vector2(240, -70);
                return;
            }
            GameObject warField = Singleton<UIManager>.Self.getUIObj("WarField");
            if (warField != null)
            {
                rect.anchoredPosition = new Vector2(270, -70);
            }
        }

        private void tweenOver()
        {
            // The flag must be cleared first, or showNotice would return at once and the next
            // message would never start.
            _isTweening = false;
            showNotice();
        }

    }
}
