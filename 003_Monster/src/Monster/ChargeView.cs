/*
 * Shows one fixed recharge offer, config 300001, with its price, the buy button's label and click
 * parameter, and its reward items laid into the preset slots. Awake fills the view once. After
 * that, each updateItemBuyCount event asks ShopCountModel whether the offer can still be bought
 * and shows or hides the buy button to match.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AppSettings;
using FrameWork;
using DG.Tweening;

namespace Monster
{
    /// <summary>
    /// 充值界面
    /// </summary>
    public class ChargeView : View
    {
        public List<GameObject> ItemList;//货币物品列表
        public GameObject buyBtn;
        public Text priceTxt;
        protected override void Awake()
        {
            base.Awake();
            // refreshBtn runs only when this event fires, so the button keeps its prefab
            // visibility until the first buy-count update.
            onEvent(E_Cmd.updateItemBuyCount, refreshBtn);
            initView();
        }

        private void initView()
        {
            // The click handler reads the config id as a string parameter, so the id the button
            // sends matches the config read below.
            buyBtn.GetComponent<ClickEvent>().strParam = 300001.ToString();
            GameConfigShopRechargeSetting conf = GameConfigShopRechargeSettings.Get(300001);
            buyBtn.transform.Find("Text").Get<Text>().text = conf.money2 + "元购买";
            priceTxt.text = conf.money2.ToString();
            //物品列表信息显示
            List<long[]> list = new List<long[]>();
            // Each entry is a pair: [0] is the item config id and [1] is the count.
            list = Functions.itemStr2IntList(conf.reward);
            for (int i = 0; i < list.Count; i++)
            {
                GameConfigItemBaseSetting itemConf = GameConfigItemBaseSettings.Get((int)list[i][0]);
                string name = itemConf.name;//物品名称
                long num = list[i][1];//物品数量
                int fashion = itemConf.phase;//物品品阶

                // ItemList needs at least as many slots as the reward has entries, or this index
                // is out of range. Extra slots keep whatever active state the prefab gave them.
                GameObject item = ItemList[i];

                Singleton<GameResManager>.Self.getItemFrameByIndex(item.GetComponent<Image>(), fashion);//品阶（背景）
                Singleton<GameResManager>.Self.getItemByName(item.transform.Find("icon").GetComponent<Image>(), itemConf.icon);//物品图标
                item.transform.Find("icon").Get<ClickItemInfo>().itemId = (int)list[i][0];
                item.transform.Find("num").GetComponent<Text>().text = Functions.convertLongNum2ShortStr(num,4);//数量
                item.transform.Find("name").GetComponent<Text>().text = name;//名称
                ItemList[i].SetActive(true);
            }
        }

        private void refreshBtn()
        {
            buyBtn.SetActive(Model<ShopCountModel>.Self.checkCanBuy(300001));
        }
    }
}
