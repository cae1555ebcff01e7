/*
 * Drives the VIP screen: a progress bar toward the next VIP level, a list of VIP offers, and a
 * detail panel for the selected offer with prices, rewards and a buy button. Start hides the
 * reward slots, requests one item prefab per offer in VipCtrl.Items, and fills the progress
 * section. createItem collects the loaded prefabs; once all have arrived it configures, sorts and
 * parents them, then broadcasts a MultiSync showVipInfo so the items highlight the first offer.
 * The selected offer ID is written back to VipCtrl.currentIndex.
 */
using FrameWork;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AppSettings;

namespace Monster
{
    public class VipView : View
    {
        public Text vip1;
        public Text vip2;
        public Text processNum;
        public Image processBar;
        public Text chargeNum;
        public Text nextVipNum;
        public GameObject chargeBg;
        public Text title;
        public Text rewardTitle;
        public Text desc;
        public Text orgPrice;
        public Text currentPrice;
        public List<GameObject> rewardItems;
        public GameObject buyBtn;
        public Text tips;
        public Transform content;

        List<VipItem> itemList;

       
        protected override void Awake()
        {
            base.Awake();
            // Re-running initVip on WestPlainSuccess redraws the level bar and reapplies the
            // stored offer.
            onEvent(LocalCmd.WestPlainSuccess, initVip);
            onEvent(E_Cmd.showVipInfo, showVipInfo);
            Controller<VipCtrl>.Self.addView(this);
            itemList = new List<VipItem>();
            
        }

        void Start()
        {
            initView();
        }

        private void initView()
        {
            for (int i = 0; i < rewardItems.Count; i++)
            {
                rewardItems[i].SetActive(false);
            }
            initItem();
        }

        private void initItem()
        {
            for (int i = 0; i < Controller<VipCtrl>.Self.Items.Count; i++)
            {
                // createItem is the load callback; it counts arrivals against the offer count
                // instead of relying on this loop's index.
                ResManager.Self.loadPrefab("Prefab/Items/VIPItem", createItem);
            }
            initVip();
        }

        private void initVip()
        {
            int vip = Model<PlayerModel>.Self.Vo.VipLv;
            long exp = Model<PlayerModel>.Self.Vo.vip_exp;
            vip1.text = "v" + vip;
            vip2.text = "v" + Controller<VipCtrl>.Self.nextVipLv(vip);
            nextVipNum.text = "VIP"+ Controller<VipCtrl>.Self.nextVipLv(vip);

            // At max level the bar is drawn at the full 488 width, the text shows the previous
            // level's need_gold over itself, and the remaining-charge panel is hidden.
            if (vip == Controller<VipCtrl>.Self.maxVipLv)
            {
                GameConfigVipLvlSetting conf = GameConfigVipLvlSettings.Get(vip-1);
                processNum.text = conf.need_gold + "/" + conf.need_gold;
                processBar.Get<RectTransform>().sizeDelta = new Vector2(488f, 26);
                
                    chargeBg.SetActive(false);
            }
            else
            {
                // Progress within the level is exp minus the cumulative gold up to the previous
                // level. E.g. need_gold 100 and 200 for levels 0 and 1, VIP 1, exp 150:
                // 150-100=50, shown as 50/200, bar width 488*0.25=122, remaining 150.
                GameConfigVipLvlSetting conf = GameConfigVipLvlSettings.Get(vip);
                int needGold = conf.need_gold;
                processNum.text = (exp-Controller<VipCtrl>.Self.currentLvNeedExp(vip-1))+ "/" + needGold;
                float pn = (exp- Controller<VipCtrl>.Self.currentLvNeedExp(vip - 1)) *1f/ needGold;
                processBar.Get<RectTransform>().sizeDelta = new Vector2(488f *pn, 26);
                chargeNum.text = (needGold-(exp - Controller<VipCtrl>.Self.currentLvNeedExp(vip - 1))).ToString()+"元";
                chargeBg.SetActive(true);
            }
            // Reapplies the last selected offer so the detail panel matches after a refresh.
            showVipInfo(Controller<VipCtrl>.Self.currentIndex);
            
        }
        
        private void showVipInfo(int id)
        {
            GameConfigShopRechargeSetting conf = GameConfigShopRechargeSettings.Get(id);
            // The buy button carries the offer ID as a string; its enabled state and label follow
            // ShopCountModel.checkCanBuy.
            buyBtn.GetComponent<ClickEvent>().strParam = id.ToString();
            if (Model<ShopCountModel>.Self.checkCanBuy(id)==true)
            {
                buyBtn.GetComponent<ClickEvent>().Isdisable = false;
                buyBtn.GetComponentInChildren<Text>().text = "立即购买";
            }
            else
            {
                buyBtn.GetComponent<ClickEvent>().Isdisable = true;
                buyBtn.GetComponentInChildren<Text>().text = "售 罄";
            }

            orgPrice.text = conf.money + "元";
            currentPrice.text = conf.money2 + "元";
            // All reward slots are hidden first so slots beyond this offer's reward count stay
            // hidden.
            for (int i = 0; i < rewardItems.Count; i++)
            {
                rewardItems[i].SetActive(false);
            }
            
            List<long[]> li = new List<long[]>();
            // Each entry is [itemId, count] and reward i fills slot i, so an offer's reward count
            // must not exceed rewardItems.Count.
            li = Functions.itemStr2IntList(conf.reward);
            for (int i = 0; i < li.Count; i++)
            {
                GameConfigItemBaseSetting mConf = GameConfigItemBaseSettings.Get((int)li[i][0]);
                long iNum = li[i][1];
                Singleton<GameResManager>.Self.getItemByName(rewardItems[i].transform.Find("icon").Get<Image>(), mConf.icon,
                    null);
                Singleton<GameResManager>.Self.getItemFrameByIndex(rewardItems[i].Get<Image>(), mConf.phase);
                rewardItems[i].transform.Find("icon").Get<ClickItemInfo>().itemId = (int)li[i][0];
                rewardItems[i].transform.Find("num").GetComponent<Text>().text = Functions.convertLongNum2ShortStr(iNum, 8);
                rewardItems[i].SetActive(true);

            }
            int needId = conf.need_vip;
            GameConfigVipLvlSetting confRight = GameConfigVipLvlSettings.Get(needId);
            title.text = confRight.vip_lvl+"特权";
            rewardTitle.text = conf.name;
            desc.text = confRight.des;
            // Stored so initVip can restore this selection later.
            Controller<VipCtrl>.Self.currentIndex = id;
            // The limit tip depends only on need_vip: 10 gets one fixed text, every other level
            // the other.
            if (needId == 10)
            {
                tips.text = "不限购";
            }
            else
            {
                tips.text = "每种礼包限购一次";
            }
        }

        /// <summary>
        /// Runs once per loaded prefab. Items are configured by list position, so item i gets
        /// Items[i]. After sorting by money and then ID, they are parented to content in that
        /// order, and the lowest-money offer becomes the current selection.
        /// </summary>
        private void createItem(GameObject o)
        {
            VipItem vi = o.Get<VipItem>();
            itemList.Add(vi);
            if (itemList.Count == Controller<VipCtrl>.Self.Items.Count)
            {
                for (int i = 0; i < Controller<VipCtrl>.Self.Items.Count; i++)
                {
                    GameConfigShopRechargeSetting tempConf = GameConfigShopRechargeSettings.Get(Controller<VipCtrl>.Self.Items[i].ID);
                    itemList[i].setUI(tempConf);
                }
                itemList.Sort();
                for (int i = 0; i < itemList.Count; i++)
                {
                    itemList[i].transform.SetParent(content,false);
                }
                Controller<VipCtrl>.Self.currentIndex = itemList[0].Id;
                sendEvent(E_Cmd.MultiSync, E_Cmd.showVipInfo, Controller<VipCtrl>.Self.currentIndex);
            }
        }
    }
}
