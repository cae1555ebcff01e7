/*
 * Fills one row per shop recharge config entry of type 5, in config order. t1 shows the required
 * VIP level, t2 the daily purchase limit, and t3 the second value of the first parsed reward,
 * which is the amount.
 */
using AppSettings;
using FrameWork;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
    public class SavingPotInfoView : View
    {
        public List<GameObject> itemList;

        protected override void Awake()
        {
            base.Awake();
            initView();
        }

        private void initView()
        {
            int count = 0;
            List<long[]> rewardItems = new List<long[]>();
            foreach (GameConfigShopRechargeSetting setting in GameConfigShopRechargeSettings.GetAll())
            {
                if (setting.type == 5)
                {
                    itemList[count].transform.Find("t1").Get<Text>().text = "VIP" + setting.need_vip;
                    itemList[count].transform.Find("t2").Get<Text>().text = setting.day_buying_time + "次";
                    rewardItems = Functions.itemStr2IntList(setting.reward);
                    itemList[count].transform.Find("t3").Get<Text>().text = rewardItems[0][1].ToString();
                    count++;
                    // Filling stops when the rows in itemList run out, so extra type 5 entries are
                    // ignored, and rows beyond the number of entries are left untouched.
                    if (count >= itemList.Count)
                    {
                        break;
                    }
                }
            }
        }
    }
}
