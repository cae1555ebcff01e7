/*
 * Switches between two guide pages when OPEN_FRUIT_GUIDE_PAGE arrives.
 */
using UnityEngine;
using FrameWork;
using Monster;

namespace Monster
{
    public class GoodLuckyFruitRule : View
    {
        public GameObject infoPage1;
        public GameObject infoPage2;


        protected override void Awake()
        {
            base.Awake();
            initEvent();
        }

        private void initEvent()
        {
            onEvent(E_Cmd.OPEN_FRUIT_GUIDE_PAGE, showPage);
        }

        private void showPage(object index, object type)
        {
            // Only type "1" acts: index 1 or 2 shows that page and hides the other, and any other
            // index hides both. type must be a string and index a boxed int.
            if (((string)type) == "1")
            {
                infoPage1.SetActive(((int)index) == 1);
                infoPage2.SetActive(((int)index) == 2);
            }
        }
    }
}
