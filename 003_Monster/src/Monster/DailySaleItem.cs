/*
 * One daily-sale card. setUI copies a recharge config's name, reward slots and price onto the card
 * and puts the config id on the buy button. refreshUI then switches the button between its price
 * and a sold-out label, based on ShopCountModel. Index is set to the config's money, so CompareTo
 * orders cards by price, with the cheaper card first.
 */
using AppSettings;
using FrameWork;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{ 
    public class DailySaleItem : MonoBehaviour, IComparable
    {
        public GameObject buyBtn;
        public List<GameObject> ItemList;
        public Text nameText;
        private float price;
        private int _id;
        private int _index;

        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
            }
        }

        public void setUI(GameConfigShopRechargeSetting conf)
        {
            _id = conf.ID;
            // The sort key is the price. For example, a card at 6 compares as -1 against a card at
            // 30.
            _index = conf.money;
            nameText.text = conf.name;
            List<long[]> list = new List<long[]>();
            list = Functions.itemStr2IntList(conf.reward);
            // ItemList needs at least as many slots as the reward has pairs. Extra slots are left
            // unchanged.
            for (int i = 0; i < list.Count; i++)
            {
                GameConfigItemBaseSetting itemConf = GameConfigItemBaseSettings.Get((int)list[i][0]);
                long num = list[i][1];//物品数量

                Singleton<GameResManager>.Self.getItemByName(ItemList[i].transform.Find("icon").GetComponent<Image>(), itemConf.icon);//物品图标
                Singleton<GameResManager>.Self.getItemFrameByIndex(ItemList[i].GetComponent<Image>(),itemConf.phase);//物品背景
                ItemList[i].transform.Find("num").GetComponent<Text>().text = Functions.convertLongNum2ShortStr(num, 4);//数量
                ItemList[i].transform.Find("icon").Get<ClickItemInfo>().itemId = (int)list[i][0];
            }
            price = conf.money;
            // The click handler receives the config id as a string.
            buyBtn.GetComponent<ClickEvent>().strParam = _id.ToString();
            buyBtn.transform.Find("Image/Num").transform.GetComponentInChildren<Text>().text = price + string.Empty;
            buyBtn.transform.Find("Image/t2").transform.GetComponentInChildren<Text>().text = "元";
            // Runs at once so the card opens in its current buy state.
            refreshUI();
        }

        public void refreshUI()
        {
            // Sold out: the number is cleared, 售 罄 is shown, the button is flagged Isdisable and
            // its ClickEvent component is disabled.
            if (!Model<ShopCountModel>.Self.checkCanBuy(_id))
            {
                buyBtn.transform.Find("Image/Num").transform.GetComponentInChildren<Text>().text = string.Empty;
                buyBtn.transform.Find("Image/t2").transform.GetComponentInChildren<Text>().text = "售 罄";
                buyBtn.Get<ClickEvent>().Isdisable = true;
                buyBtn.Get<ClickEvent>().enabled = false;
            }
            else
            {
                // Buyable: the price and 元 are restored, Isdisable is cleared and the button is
                // made active.
                buyBtn.transform.Find("Image/Num").transform.GetComponentInChildren<Text>().text = price + string.Empty;
                buyBtn.transform.Find("Image/t2").transform.GetComponentInChildren<Text>().text = "元";
                buyBtn.GetComponent<ClickEvent>().Isdisable = false;
                buyBtn.SetActive(true);
            }
        }

        /// <summary>
        /// Equal indexes return 0. obj must be a non-null DailySaleItem, or item.Index throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            DailySaleItem item = obj as DailySaleItem;
            if (this.Index > item.Index)
            {
                return 1;
            }
            else if (this.Index == item.Index)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
    }
}
