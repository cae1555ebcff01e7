/*
 * Shows the savings pot for the player's VIP level. The type 5 shop config entry for that level
 * supplies the price, the pot capacity (the first reward's amount) and the daily purchase limit.
 * updateSavingPot compares today's purchase count and the pot balance from PlayerModel against
 * these, then sets the button state, the labels and a fill bar up to 320 units wide. On a
 * playPigEffect event, the break animation plays; two seconds later the reward popup opens, the
 * display is refreshed, and the effect is hidden when the popup closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AppSettings;
using FrameWork;
using FrameWork.Core;
using TableML;

namespace Monster
{
    public class SavingPotView : View
    {

        public Text currentCoin;

        public Text vip;

        public Text currentContent;

        public Image processBar;

        public Text chargeNum;

        public Text tips;

        public GameObject chargeBtn;

        public Text lastTime;

        public Animator eff;

        private GameConfigShopRechargeSetting _conf;

        private long contentNum;

        private int cost;

        private int _confID;


        protected override void Awake()
        {
            base.Awake();
            onEvent(E_Cmd.playPigEffect, new Action<int>(playBreakAnim));



            // Update(0) applies the clip's first frame at once, before the Animator is disabled
            // and its object hidden.
            eff.Play("Fx_ui_bt_zhaohuan", 0, 0f);
            eff.Update(0);
            eff.enabled = false;

            eff.gameObject.SetActive(false);

            initView();

        }

        void playBreakAnim(int confID)
        {
            eff.gameObject.SetActive(true);
            eff.enabled = true;

            eff.Play("Fx_ui_bt_chuqianguan", 0, 0f);
            eff.Update(0);
            _confID = confID;

            Timer.create(() =>
            {
                playAnimCallback();
            }, 2f);

        }

        void playAnimCallback()
        {
            Model<BagModel>.Self.popReward();
            // This replaces GetItemView's static close callback, so the effect is reset to the
            // start of its clip and hidden when the reward window closes.
            GetItemView.onWindowClose = () =>
            {
                eff.Play("Fx_ui_bt_chuqianguan", 0, 0f);
                eff.Update(0);
                eff.enabled = false;

                eff.gameObject.SetActive(false);
            };

            updateSavingPot();
        }

        void initView()
        {
            int vipLv = Model<PlayerModel>.Self.Vo.VipLv;
            vip.text = "vip" + vipLv;

            cost = 0;
            List<long[]> rewardItems = new List<long[]>();
            foreach (GameConfigShopRechargeSetting setting in GameConfigShopRechargeSettings.GetAll())
            {
                // If several type 5 entries share the VIP level, the last one wins.
                // updateSavingPot reads _conf, so a matching entry is required.
                if (setting.type == 5 && setting.need_vip == vipLv)
                {
                    _conf = setting;
                    rewardItems = Functions.itemStr2IntList(setting.reward);
                    cost = setting.money;

                    contentNum = rewardItems[0][1];
                }
            }
            currentContent.text = contentNum.ToString();
            chargeNum.text = cost.ToString();
            tips.text = "砸一次";

            updateSavingPot();
        }

        void updateSavingPot()
        {
            // The first ten characters of piggyDate and the server time string are compared. If
            // they are equal, piggyBuy counts purchases for the current day; any other value is
            // treated as a fresh day with the full limit.
            if (Model<PlayerModel>.Self.Vo.piggyDate.Substring(0, 10) ==
                 GameContext.severTimeStr.Substring(0, 10))
            {
                if (Model<PlayerModel>.Self.Vo.piggyBuy >= _conf.day_buying_time)
                {
                    chargeNum.text = "0";
                    tips.text = "次数已用完";
                    chargeBtn.Get<ClickEvent>().Isdisable = true;
                }
                else
                {
                    chargeNum.text = cost.ToString();
                    tips.text = "砸一次";
                    chargeBtn.Get<ClickEvent>().Isdisable = false;
                }

                // Remaining purchases are the limit minus piggyBuy, e.g. a limit of 3 with 1
                // bought shows 2次.
                lastTime.text = (_conf.day_buying_time - Model<PlayerModel>.Self.Vo.piggyBuy) + "次";

                // The bar is 320 × balance / capacity wide, capped at full width, and the shown
                // balance is capped at capacity too: a balance of 500 in a 2000 pot gives 80
                // units.
                if (Model<PlayerModel>.Self.Vo.piggyBank > contentNum)
                {
                    currentCoin.text = contentNum.ToString();
                    processBar.GetComponent<RectTransform>().sizeDelta = new Vector2(320,24);
                }
                else
                {
                    currentCoin.text = Model<PlayerModel>.Self.Vo.piggyBank.ToString();
                    processBar.GetComponent<RectTransform>().sizeDelta = new Vector2(320f * Model<PlayerModel>.Self.Vo.piggyBank / contentNum, 24);
                }
            }
            else
            {
                // On a fresh day, the button is enabled and the full daily limit is shown,
                // whatever piggyBuy holds.
                chargeBtn.Get<ClickEvent>().Isdisable = false;
                chargeNum.text = cost.ToString();
                tips.text = "砸一次";
                lastTime.text = _conf.day_buying_time + "次";
                if (Model<PlayerModel>.Self.Vo.piggyBank > contentNum)
                {
                    currentCoin.text = contentNum.ToString();
                    processBar.GetComponent<RectTransform>().sizeDelta = new Vector2(320, 24);
                }
                else
                {
                    currentCoin.text = Model<PlayerModel>.Self.Vo.piggyBank.ToString();
                    processBar.GetComponent<RectTransform>().sizeDelta = new Vector2(320f * Model<PlayerModel>.Self.Vo.piggyBank / contentNum, 24);
                }
            }
        }

    }
}
