/*
 * Shows two month cards: a normal one under config id 310001 and a super one under 310002. The
 * same id looks up both the recharge and the month-card settings. Awake builds the view once:
 * initBuyItem shows each card's purchase reward and tags the buy buttons with the id,
 * initDailyItems fills the daily reward slots, and initTime sets the buy or claim state. Only
 * initTime is subscribed to refreshMonthCard, so a refresh updates the buttons and remaining days
 * but not the item slots.
 */
using System.Collections.Generic;
using UnityEngine;
using AppSettings;
using FrameWork;

namespace Monster
{
    public class MonthCardView : FrameWork.View
    {

        public GameObject normalBuyItem;
        public GameObject superBuyItem;

        public List<GameObject> NormalDailyList;
        public List<GameObject> SuperDailyList;

        public UnityEngine.UI.Text normalTips;
        public UnityEngine.UI.Text superTips;

        public GameObject normalBuyBtn;
        public GameObject superBuyBtn;

        public GameObject normalGetBtn;
        public GameObject superGetBtn;

        public GameObject nomalBuyFlag;
        public GameObject superBuyFlag;

        protected override void Awake()
        {
            base.Awake();
            onEvent(E_Cmd.refreshMonthCard, initTime);
            initView();
        }
        void initView()
        {
            initBuyItem();
            initDailyItems();
            initTime();
        }

        void initTime()
        {
            // Today's day number from server time, compared with the claim and expiry day numbers
            // held in MonthCardModel.
            int day = Functions.time2Day(GameContext.getServerTime());

            // When isInValid(true) returns true, the normal card is shown as buyable: the buy
            // button is on, the claim button and bought flag are off, and the fixed duration tip
            // is shown.
            if (FrameWork.Model<MonthCardModel>.Self.isInValid(true))
            {
                normalTips.text = "可持续30天";
                normalBuyBtn.SetActive(true);
                normalGetBtn.SetActive(false);
                nomalBuyFlag.SetActive(false);
            }
            else
            {
                normalBuyBtn.SetActive(false);
                normalGetBtn.SetActive(true);
                nomalBuyFlag.SetActive(true);

                // Claimable only when the stored claim day is earlier than today; otherwise
                // ClickEvent.Isdisable turns the button off.
                if (FrameWork.Model<MonthCardModel>.Self.Vo.card1GetRewardDay < day)
                {
                    normalGetBtn.GetComponent<ClickEvent>().Isdisable = false;
                    // Both states write the Image/Num label and clear Image/t2; only the label
                    // text and Isdisable differ.
                    normalGetBtn.transform.Find("Image/Num").transform.GetComponentInChildren<UnityEngine.UI.Text>().text = "领 取";
                    normalGetBtn.transform.Find("Image/t2").transform.GetComponentInChildren<UnityEngine.UI.Text>().text = string.Empty;
                }
                else
                {
                    normalGetBtn.GetComponent<ClickEvent>().Isdisable = true;
                    normalGetBtn.transform.Find("Image/Num").transform.GetComponentInChildren<UnityEngine.UI.Text>().text = "已领取";
                    normalGetBtn.transform.Find("Image/t2").transform.GetComponentInChildren<UnityEngine.UI.Text>().text = string.Empty;
                }
                // Counts the days after today before expiry: an expiry day of 130 with today at
                // 100 shows 29.
                int leftDay = FrameWork.Model<MonthCardModel>.Self.Vo.card1ExpireDay - day - 1;
                normalTips.text = "剩余" + leftDay + "天";
            }


            // The super card repeats the same logic with isInValid(false) and the card2 fields.
            if (FrameWork.Model<MonthCardModel>.Self.isInValid(false))
            {
                superTips.text = "可持续30天";
                superBuyBtn.SetActive(true);
                superGetBtn.SetActive(false);
                superBuyFlag.SetActive(false);
            }
            else
            {
                superBuyBtn.SetActive(false);
                superGetBtn.SetActive(true);

                superBuyFlag.SetActive(true);

                if (FrameWork.Model<MonthCardModel>.Self.Vo.card2GetRewardDay < day)
                {
                    superGetBtn.GetComponent<ClickEvent>().Isdisable = false;
                    superGetBtn.transform.Find("Image/Num").transform.GetComponentInChildren<UnityEngine.UI.Text>().text = "领 取";
                    superGetBtn.transform.Find("Image/t2").transform.GetComponentInChildren<UnityEngine.UI.Text>().text = string.Empty;
                }
                else
                {
                    superGetBtn.GetComponent<ClickEvent>().Isdisable = true;
                    superGetBtn.transform.Find("Image/Num").transform.GetComponentInChildren<UnityEngine.UI.Text>().text = "已领取";
                    superGetBtn.transform.Find("Image/t2").transform.GetComponentInChildren<UnityEngine.UI.Text>().text = string.Empty;
                }

                int leftDay = FrameWork.Model<MonthCardModel>.Self.Vo.card2ExpireDay - day - 1;
                superTips.text = "剩余" + leftDay + "天";
            }

        }


        void initBuyItem()
        {
            // The buy buttons carry the config id as the string parameter of their ClickEvent.
            normalBuyBtn.GetComponent<ClickEvent>().strParam = 310001.ToString();
            superBuyBtn.GetComponent<ClickEvent>().strParam = 310002.ToString();

            GameConfigShopRechargeSetting normalSetting = GameConfigShopRechargeSettings.Get(310001);
            // The reward string is parsed into pairs of item id and count. Only the pair at index
            // 1 is displayed, so the reward must hold at least two pairs.
            List<long[]> NormalBuyrewardVo = Functions.itemStr2IntList(normalSetting.reward);

            GameConfigItemBaseSetting NormalBuyItemVo = GameConfigItemBaseSettings.Get((int)NormalBuyrewardVo[1][0]);
            long NormalBuyNum = NormalBuyrewardVo[1][1];

            // The frame comes from the item's phase and the icon from its icon name. The icon's
            // ClickItemInfo gets the item id, and the count is shortened by
            // convertLongNum2ShortStr.
            Singleton<GameResManager>.Self.getItemFrameByIndex(normalBuyItem.GetComponent<UnityEngine.UI.Image>(), NormalBuyItemVo.phase);

            Singleton<GameResManager>.Self.getItemByName(normalBuyItem.transform.Find("icon").GetComponent<UnityEngine.UI.Image>(), NormalBuyItemVo.icon);
            normalBuyItem.transform.Find("icon").GetComponent<ClickItemInfo>().itemId = (int)NormalBuyrewardVo[1][0];
            normalBuyItem.transform.Find("num").GetComponent<UnityEngine.UI.Text>().text = Functions.convertLongNum2ShortStr(NormalBuyNum);


            // Same steps for the super card with id 310002.
            GameConfigShopRechargeSetting superSetting = GameConfigShopRechargeSettings.Get(310002);
            List<long[]> superBuyrewardVo = Functions.itemStr2IntList(superSetting.reward);


            GameConfigItemBaseSetting superBuyItemVo = GameConfigItemBaseSettings.Get((int)superBuyrewardVo[1][0]);
            long superBuyNum = superBuyrewardVo[1][1];

            Singleton<GameResManager>.Self.getItemFrameByIndex(superBuyItem.GetComponent<UnityEngine.UI.Image>(), superBuyItemVo.phase);

            Singleton<GameResManager>.Self.getItemByName(superBuyItem.transform.Find("icon").GetComponent<UnityEngine.UI.Image>(), superBuyItemVo.icon);
            superBuyItem.transform.Find("icon").GetComponent<ClickItemInfo>().itemId = (int)superBuyrewardVo[1][0];
            superBuyItem.transform.Find("num").GetComponent<UnityEngine.UI.Text>().text = Functions.convertLongNum2ShortStr(superBuyNum);

        }

        void initDailyItems()
        {
            int id1 = 310001; //31 00 01
            GameConfigShopMonthcardSetting set = GameConfigShopMonthcardSettings.Get(id1);
            List<long[]> rewardVoList = Functions.itemStr2IntList(set.reward);
            // Slot i shows reward pair i, so NormalDailyList needs at least as many slots as there
            // are pairs. Slots beyond the pair count are never touched and keep their prefab
            // state.
            for (int i = 0; i < rewardVoList.Count; i++)
            {
                GameConfigItemBaseSetting itemVo = GameConfigItemBaseSettings.Get((int)rewardVoList[i][0]);
                long num = rewardVoList[i][1];

                Singleton<GameResManager>.Self.getItemFrameByIndex(NormalDailyList[i].GetComponent<UnityEngine.UI.Image>(), itemVo.phase);
                Singleton<GameResManager>.Self.getItemByName(NormalDailyList[i].transform.Find("icon").GetComponent<UnityEngine.UI.Image>(), itemVo.icon);
                NormalDailyList[i].transform.Find("icon").Get<ClickItemInfo>().itemId = (int)(rewardVoList[i][0]);
                NormalDailyList[i].transform.Find("num").GetComponent<UnityEngine.UI.Text>().text = Functions.convertLongNum2ShortStr(num);
                NormalDailyList[i].SetActive(true);

            }


            int id2 = 310002; //31 00 02
            GameConfigShopMonthcardSetting set2 = GameConfigShopMonthcardSettings.Get(id2);
            List<long[]> rewardVoList2 = Functions.itemStr2IntList(set2.reward);
            // The super card's daily slots follow the same rule with SuperDailyList.
            for (int i = 0; i < rewardVoList2.Count; i++)
            {
                GameConfigItemBaseSetting itemVo = GameConfigItemBaseSettings.Get((int)rewardVoList2[i][0]);
                long num = rewardVoList2[i][1];

                Singleton<GameResManager>.Self.getItemFrameByIndex(SuperDailyList[i].GetComponent<UnityEngine.UI.Image>(), itemVo.phase);
                Singleton<GameResManager>.Self.getItemByName(SuperDailyList[i].transform.Find("icon").GetComponent<UnityEngine.UI.Image>(), itemVo.icon);
                SuperDailyList[i].transform.Find("icon").Get<ClickItemInfo>().itemId = (int)(rewardVoList2[i][0]);
                SuperDailyList[i].transform.Find("num").GetComponent<UnityEngine.UI.Text>().text = Functions.convertLongNum2ShortStr(num);
                SuperDailyList[i].SetActive(true);
            }


        }
    }
}
