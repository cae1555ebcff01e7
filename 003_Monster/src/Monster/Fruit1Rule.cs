/*
 * Rule page for the fruit game: fills the payout table from the power settings, chooses the
 * jackpot note by which fruit UI is open, and switches between two info pages in answer to a
 * guide-page event that it sends itself on enable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using FrameWork;

namespace Monster
{
	public class Fruit1Rule : View
    {
        public GameObject infoPage1;
        public GameObject infoPage2;
        public List<GameObject> normalList;

        public Text rewardDesc;

        protected override void Awake()
        {
            base.Awake();

            initEvent();
            initTabelView();

            // The jackpot text depends on whether the Fruit5Green UI is open; it is hidden
            // entirely when Fruit3Green is open.
            if(UIManager.Self.isUIOpen("Fruit5Green"))
            {
                rewardDesc.text = "单线投入50000以上且连线3个win可获得“奖池”";
            }
            else
            {
                rewardDesc.text = "单线投入5000以上且连线3个win可获得“奖池”";
            }

            if (UIManager.Self.isUIOpen("Fruit3Green"))
            {
                rewardDesc.gameObject.SetActive(false);
            }
            else
            {
                rewardDesc.gameObject.SetActive(true);
            }
        }
        
        void OnEnable()
        {
            // Awake registers showPage before this runs, so page 1 is shown on each enable; the
            // second event tells the UI controller a sub page opened.
            sendEvent(E_Cmd.OPEN_FRUIT_GUIDE_PAGE, 1,"1");
            sendEvent(E_Cmd.UICONTROLLER_OPENSUBUI, E_Cmd.OPEN_FRUIT_GUIDE_PAGE, 1);
        }

        private void initEvent()
        {
            onEvent(E_Cmd.OPEN_FRUIT_GUIDE_PAGE, showPage);
        }

        private void showPage(object index, object type)
        {
            string _type = (string)type;
            if (_type == "1")
            {
                // Only type "1" events act; index 1 or 2 shows that page and hides the other, and
                // any other index hides both.
                infoPage1.SetActive((int)index == 1);
                infoPage2.SetActive((int)index == 2);
            }
        }

        private void initTabelView()
        {
            // Rows follow enumeration order, not ID: countIndex grows for every entry, so an entry
            // with ID 9 writes nothing but still advances it, and an entry with ID 10 or more
            // writes power3 to power5 into t1 to t3 of the row before its own position.
            int countIndex = 0;
            foreach (AppSettings.GameConfigFriutPowerSetting powerData in AppSettings.GameConfigFriutPowerSettings.GetAll())
            {
                if (powerData.ID <= 8)
                {
                    // power2 is left blank when it is not positive.
                    normalList[countIndex].transform.Find("t1").Get<Text>().text = powerData.power2 > 0 ? powerData.power2.ToString() : string.Empty;
                    normalList[countIndex].transform.Find("t2").Get<Text>().text = powerData.power3.ToString();
                    normalList[countIndex].transform.Find("t3").Get<Text>().text = powerData.power4.ToString();
                    normalList[countIndex].transform.Find("t4").Get<Text>().text = powerData.power5.ToString();
                }
                else if (powerData.ID >= 10)
                {
                    // 水果编号跳过了9，将两个重复的水果放到一个单元格里但水果编号数据保持不变
                    normalList[countIndex - 1].transform.Find("t1").Get<Text>().text = powerData.power3.ToString();
                    normalList[countIndex - 1].transform.Find("t2").Get<Text>().text = powerData.power4.ToString();
                    normalList[countIndex - 1].transform.Find("t3").Get<Text>().text = powerData.power5.ToString();
                }
                countIndex++;
            }
        } 
	}


}
