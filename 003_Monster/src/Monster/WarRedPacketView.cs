/*
 * Renders the red-packet reward track in battle: a progress bar and one slot per reward tier.
 * Awake registers the view, writes each slot's reward range and click ID, and refreshes progress;
 * refreshSpendCount events redo the refresh. Progress compares AllOfSpendGold with the tiers'
 * costs, and a tier becomes claimable once reached. While no red-swap record exists, the
 * first-time cost gold_cost_frist applies. Destroying the view calls GuideMgr.showEnd.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

namespace Monster
{
    public class WarRedPacketView : View
    {
        public Image processBar;
        public List<GameObject> redItem;

        protected override void Awake()
        {
            base.Awake();
            Controller<WarRedPacketCtrl>.Self.View = this;
            initView(); initEvent();
            refreshNum();
        }

        private void initEvent()
        {
            onEvent(E_Cmd.refreshSpendCount, refreshNum);
        }

        private void initView()
        {
            for (int i = 0; i < redItem.Count; i++)
            {
                // redpack_num is comma separated; fields 0 and 2 are shown as the low and high
                // ends of the range, so each row needs at least three fields. Slot i uses config
                // row i.
                var str = Controller<WarRedPacketCtrl>.Self.Items[i].redpack_num.Split(',')[0];
                var str2 = Controller<WarRedPacketCtrl>.Self.Items[i].redpack_num.Split(',')[2];
                redItem[i].transform.Find("num").Get<Text>().text =
                    Functions.convertRedPacketNum2RmbNumStr(int.Parse(str)).Replace("张","zhang") + "-" + Functions.convertRedPacketNum2RmbNumStr(int.Parse(str2)).Replace("张", "zhang");
                redItem[i].transform.Get<ClickEvent>().intParam = Controller<WarRedPacketCtrl>.Self.Items[i].ID;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Singleton<GuideMgr>.Self.showEnd();
        }

        public void refreshNum()
        {
            int maxKillMonserLv = Battle.currWeaponLevel;
            // Treated as at least 1 so the kills-remaining division below has a nonzero divisor.
            if (maxKillMonserLv ==0)
            {
                maxKillMonserLv = 1;
            }
            long currentNum = Model<UserCommonKillInfoModel>.Self.Vo.AllOfSpendGold;
            // The bar is piecewise: 0 to 100 for the first tier, 100 to 388 for the second, 388 to
            // 670 for the third, and 670 to 762 beyond. E.g. currentNum 50 against a first cost of
            // 200 gives width 25.
            if (currentNum < Controller<WarRedPacketCtrl>.Self.Items[0].gold_cost)
            {
                // Without a swap record, the first segment is scaled by the first-time cost
                // instead of gold_cost.
                if (Model<UserCommonRedSwapCountModel>.Self.Vo==null||Model<UserCommonRedSwapCountModel>.Self.Vo.isExists==false)
                {
                    processBar.GetComponent<RectTransform>().sizeDelta = new Vector2(currentNum / (float)(Controller<WarRedPacketCtrl>.Self.Items[0].gold_cost_frist) * 100, 24);
                }
                else
                {
                    processBar.GetComponent<RectTransform>().sizeDelta = new Vector2(currentNum / (float)(Controller<WarRedPacketCtrl>.Self.Items[0].gold_cost) * 100, 24);
                }
                
            }
            else if (currentNum >= Controller<WarRedPacketCtrl>.Self.Items[0].gold_cost && currentNum < Controller<WarRedPacketCtrl>.Self.Items[1].gold_cost)
            {
                processBar.GetComponent<RectTransform>().sizeDelta = new Vector2(currentNum / (float)(Controller<WarRedPacketCtrl>.Self.Items[1].gold_cost) * 288 + 100, 24);
            }
            else if (currentNum >= Controller<WarRedPacketCtrl>.Self.Items[1].gold_cost && currentNum < Controller<WarRedPacketCtrl>.Self.Items[2].gold_cost)
            {
                processBar.GetComponent<RectTransform>().sizeDelta = new Vector2(currentNum / (float)(Controller<WarRedPacketCtrl>.Self.Items[2].gold_cost) * 282 + 388, 24);
            }
            else
            {
                // Past the last tier the bar grows by 92 per 1e15 spent and is capped at 762.
                float w = currentNum / 1e15f * 92f + 670f;
                if (w>762f)
                {
                    w = 762f;
                }
                processBar.GetComponent<RectTransform>().sizeDelta = new Vector2(w, 24);
            }
            for (int i = 0; i < redItem.Count; i++)
            {
                int nextGold;
                if (Model<UserCommonRedSwapCountModel>.Self.Vo==null||Model<UserCommonRedSwapCountModel>.Self.Vo.isExists==false)
                {
                    nextGold = Controller<WarRedPacketCtrl>.Self.Items[i].gold_cost_frist;
                }
                else
                {
                    nextGold = Controller<WarRedPacketCtrl>.Self.Items[i].gold_cost;
                }
                // When a tier is not reached, the tip shows kills remaining: e.g. 1000 gold short
                // at weapon level 30 gives ceil(33.3)=34.
                redItem[i].transform.Find("tip").Get<Text>().text = currentNum >= nextGold ? "点击领取" : "再击杀" + Mathf.Ceil((nextGold - currentNum) / (float)maxKillMonserLv) + "可领";
                redItem[i].transform.Find("effect").gameObject.SetActive(currentNum >= nextGold);
                redItem[i].Get<ClickEvent>().enabled = currentNum >= nextGold;
            }
            // During the GetRed guide the first slot stays clickable even if its tier is not
            // reached.
            if (FrameWork.Singleton<GuideMgr>.Self.CurGuide == E_Guide.GetRed)
            {
                redItem[0].Get<ClickEvent>().enabled = true;
            }

        }
    }
}
