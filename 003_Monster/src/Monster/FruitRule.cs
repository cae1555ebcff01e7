/*
 * Whenever the object is enabled, it raises the event to open guide page 1 with type "1", which
 * its own handler registered in Awake listens for. That handler then switches between two info
 * pages.
 */
using UnityEngine;
using FrameWork;
using Monster;
using FreeJson;

namespace Monster
{
    public class FruitRule : View
    {
        public GameObject infoPage1;
        public GameObject infoPage2;

        public FruitRule() { }

        protected override void Awake()
        {
            base.Awake();
            initEvent();
        }

        private void OnEnable()
        {
            // Unity runs Awake before OnEnable, so the handler is already registered when this
            // event fires.
            sendEvent(E_Cmd.OPEN_FRUIT_GUIDE_PAGE, 1, "1");
            sendEvent(E_Cmd.UI_NEW_COMER_GUIDE, E_Cmd.OPEN_FRUIT_GUIDE_PAGE, 1);
        }

        /// <summary>
        /// 初始化事件
        /// </summary>
        private void initEvent()
        {
            onEvent(E_Cmd.OPEN_FRUIT_GUIDE_PAGE, showPage);
        }

        private void showPage(object index, object type)
        {
            // Only type "1" switches pages. Index 1 shows infoPage1, index 2 shows infoPage2, and
            // any other index hides both.
            if((string)type == "1")
            {
                infoPage1.SetActive((int)index == 1);
                infoPage2.SetActive((int)index == 2);
            }
        }
    }
}
