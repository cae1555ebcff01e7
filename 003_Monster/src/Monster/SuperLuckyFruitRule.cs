/*
 * Switches between two rule pages on OPEN_FRUIT_GUIDE_PAGE events whose type is the string "1";
 * index 1 or 2 shows that page, and any other index hides both.
 */
using Monster;
using FrameWork;
using UnityEngine;

namespace Monster
{
    public class SuperLuckyFruitRule : View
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
            onEvent(E_Cmd.OPEN_FRUIT_GUIDE_PAGE, (index,type)=> {
                if((string)type == "1")
                {
                    infoPage1.SetActive((int)index == 1);
                    infoPage2.SetActive((int)index == 2);
                }
            });
        }
    }
    
}
