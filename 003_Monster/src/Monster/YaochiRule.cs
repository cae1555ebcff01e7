/*
 * Rule panel of the draw machine. When it wakes it fills one tab row with multipliers per eligible
 * settings entry and subscribes to an event that switches between two info pages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

/// <summary>
/// 摇奖机的规则
/// </summary>
namespace Monster
{
    public class YaochiRule : View
    {
        public GameObject infoPage1;
        public GameObject infoPage2;

        public List<Transform> tabItems;

        protected override void Awake()
        {
            base.Awake();

            initTab();

            initEvent();
        }

        private void initEvent()
        {
            // 弹出竖屏的接口消息
            onEvent(E_Cmd.OPEN_FRUIT_GUIDE_PAGE, new Action<object, object>(showPage));
        }

        private void showPage(object index, object type)
        {
            string kindType = (string)type;
            // Only type "1" is handled. Index 1 shows page 1, index 2 shows page 2, and any other
            // index hides both pages.
            if (kindType == "1")
            {
                infoPage1.SetActive((int)index == 1);
                infoPage2.SetActive((int)index == 2);
            }
        }

        private void initTab()
        {
            int i = 0;
            foreach (var item in AppSettings.GameConfigXiaoWeightSettings.GetAll())
            {
                // Entries with power3 ≤ 0 are skipped without using a row. Once every row is
                // filled, the remaining entries are still iterated but ignored.
                if(item.power3 <= 0 || i >=  tabItems.Count)
                {
                    continue;
                }
                // Cells t1–t6 show power3 through power8 followed by "倍", so a power3 of 5 shows
                // "5倍".
                tabItems[i].Find("t1").Get<Text>().text = item.power3 + "倍";
                tabItems[i].Find("t2").Get<Text>().text = item.power4 + "倍";
                tabItems[i].Find("t3").Get<Text>().text = item.power5 + "倍";
                tabItems[i].Find("t4").Get<Text>().text = item.power6 + "倍";
                tabItems[i].Find("t5").Get<Text>().text = item.power7 + "倍";
                tabItems[i].Find("t6").Get<Text>().text = item.power8 + "倍";
                i++; 
            }
        }

    }
}
