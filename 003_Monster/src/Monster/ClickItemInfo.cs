/*
 * Shows an item's info popup while the item is held. A press lasting 0.15 s opens the "ItemInfo"
 * module and stores this object in the static clickObj, and releasing after that closes it. On
 * SET_CLICK_ITEM_INFO_UI, only the instance in clickObj fills the popup with itemId and places it
 * beside itself under the window cached on enable. Short clicks go through a cooldown to the
 * virtual onClick.
 */
using System;
using FrameWork;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Monster
{
    public class ClickItemInfo : MonoEntity,IPointerClickHandler,IPointerDownHandler,IPointerUpHandler
    {
        public float clickCD = 0.2f;
        public static GameObject clickObj;
        public int itemId;

        private float _cdTime;
        private float _pressTime;
        private GameObject currentUI;

        protected override void Awake()
        {
            base.Awake();
            // -1 means no press in progress; Update times only values of 0 or more.
            _pressTime = -1;
            onEvent((int)E_Cmd.SET_CLICK_ITEM_INFO_UI, new Action<string>(setUI));
        }


        void OnEnable()
        {
            // The current window is read 0.3 s after enabling, so the popup cannot be reparented
            // before then.
            Timer.create(() => { currentUI = Singleton<UIManager>.Self.getUIObj(Singleton<UIManager>.Self.CurWin); }, 0.3f);
            
        }


        void Update()
        {
            if (_cdTime > 0)
            {
                _cdTime -= Time.deltaTime;
            }

            if (_pressTime >= 0)
            {
                if (_pressTime >= 0.15)
                {
                    _pressTime = -1;
                    pressLong(true);
                }

                _pressTime += Time.deltaTime;
            }
        }

        protected virtual void onClick()
        {
            if (HttpClient.inModal)
            {
                return;
            }
            Singleton<AudioManager>.Self.playClickSound();
        }


        public void OnPointerClick(PointerEventData eventData)
        {
            if (isInCD())
            {
                return;
            }

            _cdTime = clickCD;
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                onClick();
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _pressTime = 0;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // The value is below zero here only after the long press fired or when no press was
            // timed, so a short release leaves the popup alone.
            if (_pressTime < 0)
            {
                pressLong(false);
            }

            _pressTime = -1;
        }

        private void pressLong(bool isLong)
        {
            if (isLong)
            {
                Singleton<UIManager>.Self.openModule("ItemInfo");
                clickObj = gameObject;
            }
            else
            {
                if (Singleton<UIManager>.Self.isUIOpen("ItemInfo"))
                {
                    Singleton<UIManager>.Self.closeModule();
                    clickObj = null;

                }
            }


        }

        private void setUI(string uiName)
        {
            if (uiName != "ItemInfo")
            {
                return;
            }

            if (clickObj != gameObject)
            {
                return;
            }
            GameObject obj = Singleton<UIManager>.Self.getUIObj(uiName);
            ItemInfo itemInfo = obj.Get<ItemInfo>();
            if (itemInfo != null)
            {
                itemInfo.setUI(itemId);
                if (currentUI)
                {
                    itemInfo.transform.SetParent(currentUI.transform);
                    Vector3 transPos = currentUI.transform.InverseTransformPoint(transform.position);
                    // An item at local (100, -50) puts the popup at (186, 60).
                    itemInfo.transform.localPosition = new Vector3(transPos.x + 86, transPos.y + 110, transPos.z);
                }
            }
        }

        /// <summary>
        /// Starts the cooldown in the same call that returns false; with clickCD 0.2, a second
        /// click within 0.2 s is ignored.
        /// </summary>
        private bool isInCD()
        {
            if (_cdTime > 0)
            {
                return true;
            }

            _cdTime = clickCD;
            return false;
        }
    }
}
