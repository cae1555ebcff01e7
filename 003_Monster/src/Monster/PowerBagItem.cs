/*
 * One power-bag shop entry. setUI copies price, ID and sort mark from a recharge config, fills one
 * reward slot per parsed reward pair with the item frame, icon and shortened count, and then sets
 * the buy button's state. refreshUI switches the button between "售 罄" (sold out) and the price
 * depending on ShopCountModel. CompareTo orders entries by the config's mark, which is how
 * PowerBagView arranges them.
 */
using System;
using System.Collections.Generic;
using AppSettings;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
    public class PowerBagItem : MonoBehaviour, IComparable
    {
        public GameObject buyBtn ;
        public Text nameText;
        /// <summary>
        /// The recharge config ID is used for the purchase check in refreshUI.
        /// </summary>
        private int _id;
        private float price;
        /// <summary>
        /// Sort key copied from conf.mark.
        /// </summary>
        private int _index;
        public List<GameObject> items;

        public void setUI(GameConfigShopRechargeSetting conf)
        {
            _id = conf.ID;
            price = conf.money;
            buyBtn.transform.Find("Image/Num").transform.GetComponentInChildren<Text>().text = price + string.Empty;
            buyBtn.transform.Find("Image/t2").transform.GetComponentInChildren<Text>().text = "元";
            // The click parameter carries the config ID as a string, so the buy handler knows
            // which bag was pressed.
            buyBtn.Get<ClickEvent>().strParam = conf.ID.ToString();
            _index = conf.mark;
            nameText.text = conf.name;

            List<long[]> intList = new List<long[]>();
            // Each entry is used as [item ID, count].
            intList = Functions.itemStr2IntList(conf.reward);
            // Slots are filled in reward order. More rewards than entries in items throws
            // ArgumentOutOfRangeException, and extra slots beyond the rewards keep their prefab
            // content.
            for (int i = 0; i < intList.Count; i++)
            {
                GameConfigItemBaseSetting item = GameConfigItemBaseSettings.Get((int)intList[i][0]);
                items[i].transform.Find("icon").Get<ClickItemInfo>().itemId = (int)intList[i][0];
                Singleton<GameResManager>.Self.getItemFrameByIndex(items[i].Get<Image>(), item.phase);
                Singleton<GameResManager>.Self.getItemByName(items[i].transform.Find("icon").Get<Image>(), item.icon);
                items[i].transform.Find("num").Get<Text>().text = Functions.convertLongNum2ShortStr(intList[i][1], 4);
            }
            refreshUI();
        }

        /// <summary>
        /// Called from setUI and again whenever the view hears updateItemBuyCount.
        /// </summary>
        public void refreshUI()
        {
            // When the item cannot be bought, the price is blanked, the label reads sold out and
            // the click is disabled. The button stays visible.
            if (!Model<ShopCountModel>.Self.checkCanBuy(_id))
            {
                buyBtn.transform.Find("Image/Num").transform.GetComponentInChildren<Text>().text = string.Empty;
                buyBtn.transform.Find("Image/t2").transform.GetComponentInChildren<Text>().text = "售 罄";
                buyBtn.GetComponent<ClickEvent>().Isdisable = true;
            }
            else
            {
                buyBtn.transform.Find("Image/Num").transform.GetComponentInChildren<Text>().text = price + string.Empty;
                buyBtn.transform.Find("Image/t2").transform.GetComponentInChildren<Text>().text = "元";
                buyBtn.GetComponent<ClickEvent>().Isdisable = false;
                buyBtn.SetActive(true);

            }
        }

        /// <summary>
        /// Orders by mark, ascending. Example: marks 2 and 5 give -1, so the mark-2 bag sorts
        /// first. Equal marks give 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            // A non-PowerBagItem argument makes item null and throws NullReferenceException on the
            // next line.
            PowerBagItem item = obj as PowerBagItem;
            if (this._index > item._index) return 1;
            else if (this._index == item._index) return 0;
            else return -1;
        }
    }
}
