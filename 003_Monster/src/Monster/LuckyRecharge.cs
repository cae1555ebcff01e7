/*
 * Shows the daily-recharge reward pages. refreshView writes today's recharge and win gold, then
 * lays out every recharge setting, four per page, with its reward, win-gold goal and button state
 * from the model. The view registers itself on the model in Awake and clears that reference in
 * OnDestroy.
 */
using UnityEngine;
using FrameWork;
using AppSettings;
using UnityEngine.UI;

namespace Monster
{
    public class LuckyRecharge : View
    {

        public GameObject[] rewards;
        public Text rechargeTxt;
        public Text winGoldTxt;
        // Use this for initialization
        protected override void Awake()
        {
            base.Awake();
            refreshView();
            Model<LuckyRechargeModel>.Self.view = this;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Model<LuckyRechargeModel>.Self.view = null;
        }

        public void refreshView() {
            rechargeTxt.text = Model<LuckyRechargeModel>.Self.Vo.day_recharge.ToString();
            winGoldTxt.text = Functions.convertLongNum2ShortStr(Model<LuckyRechargeModel>.Self.Vo.win_gold, 6);
            var list = GameConfigGoodluckDtreeRechargeSettings.GetAll();
            int index = 0;
            foreach (var item in list)
            {
                // Four items go on each page: index 5 lands on page 1, slot 1. rewards must hold
                // one page for every four settings rows.
                int pageIdx = index / 4;
                var reward = rewards[pageIdx];
                int idx = index % 4;

                Text num = reward.F<Text>("fr/item" + idx + "/frame/num");
                Text win_gold = reward.F<Text>("fr/item" + idx + "/desc");
                var unBtn = reward.F("fr/item" + idx + "/Btn1");
                var gotBtn = reward.F("fr/item" + idx + "/Btn2");
                var hasBtn = reward.F("fr/item" + idx + "/Btn3");
                var gotoBtn = reward.F("fr/item" + idx + "/Btn4");

                // idx is already index % 4, so this is true only for slot 0, which also sets the
                // page title from that row's recharge threshold.
                if (idx % 4 == 0)
                {
                    Text title = reward.F<Text>("ti/name");
                    title.text = "累计充值" + item.recharge + "元激活";
                    win_gold.text = "累计赢金" + Functions.convertLongNum2ShortStr(item.win_gold, 5);
                }
                else
                {
                    win_gold.text = "累计赢金" + Functions.convertLongNum2ShortStr(item.win_gold, 5);
                }
                num.text = Functions.convertRedPacketNum2RmbNumStr(item.reward);

                // Btn1 and Btn4 start hidden, and Btn2 and Btn3 follow isFinish and isGetReward.
                // For rows where isInActive is true, Btn4 shows once today's recharge reaches the
                // row's threshold, and Btn1 shows otherwise.
                gotoBtn.SetActive(false);
                unBtn.SetActive(false);
                gotBtn.SetActive(Model<LuckyRechargeModel>.Self.isFinish(item.ID));
                hasBtn.SetActive(Model<LuckyRechargeModel>.Self.isGetReward(item.ID));
                if (Model<LuckyRechargeModel>.Self.isInActive(item.ID))
                {
                    if (Model<LuckyRechargeModel>.Self.Vo.day_recharge >= item.recharge)
                    {
                        gotoBtn.SetActive(true);
                        unBtn.SetActive(false);
                    }
                    else {
                        gotoBtn.SetActive(false);
                        unBtn.SetActive(true);
                    }
                }
                //数据里保存的配置id
                ClickEvent item2Event = gotBtn.Get<ClickEvent>();
                item2Event.intParam = item.ID;
                index++;
            }
        }
    }
}
