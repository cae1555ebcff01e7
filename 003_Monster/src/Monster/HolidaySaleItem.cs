/*
 * One row of the holiday sale. setUI fills in the name, the reward icons, the price and the daily
 * limit from a recharge config, then calls refreshUI. refreshUI recomputes the remaining purchases
 * from ShopCountModel and disables the buy button once buying is not allowed. CompareTo orders
 * rows by price, and the view sorts with it.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using AppSettings;
using System;

namespace Monster
{
    public class HolidaySaleItem : MonoBehaviour, IComparable
    {
        public GameObject buyBtn;

        public List<GameObject> ItemList;

        public Text nameText;

        public Text lastCountText;

        public Text AllCountText;

        private float price;

        private int _id;

        private int _index;

        private GameConfigShopRechargeSetting _conf;

        public void setUI(GameConfigShopRechargeSetting conf)
        {
            this._conf = conf;
            _id = conf.ID;
            // _index holds the price and is used only as the sort key in CompareTo.
            _index = conf.money;
            nameText.text = conf.name;

            List<long[]> itemlist = new List<long[]>();

            // Each entry is [itemId, count]. ItemList needs at least as many slots as there are
            // rewards, and any extra slots are left untouched.
            itemlist = Functions.itemStr2IntList(conf.reward);

            for (int i=0; i<itemlist.Count; i++)
            {
                GameConfigItemBaseSetting itemconf = GameConfigItemBaseSettings.Get((int)itemlist[i][0]);
                long itemcount = itemlist[i][1];

                Singleton<GameResManager>.Self.getItemByName(ItemList[i].transform.Find("icon").GetComponent<Image>(), itemconf.icon);
                Singleton<GameResManager>.Self.getItemFrameByIndex(ItemList[i].GetComponent<Image>(), itemconf.phase);
                ItemList[i].transform.Find("num").GetComponent<Text>().text = Functions.convertLongNum2ShortStr(itemcount);

                ClickItemInfo ClickItem = ItemList[i].transform.Find("icon").Get<ClickItemInfo>();
                ClickItem.itemId = (int)itemlist[i][0];
            }

            price = conf.money;
            // The config ID is passed as the buy button's string parameter.
            buyBtn.GetComponent<ClickEvent>().strParam = _id.ToString();
            buyBtn.transform.Find("Image/Num").transform.GetComponentInChildren<Text>().text = price + string.Empty;
            buyBtn.transform.Find("Image/t2").transform.GetComponentInChildren<Text>().text = "元";

            AllCountText.text = "/" + conf.day_buying_time;

            refreshUI();
        }

        public void refreshUI()
        {
            // Remaining = daily limit minus purchases so far. For example, a limit of 3 with 1
            // bought shows 2 in green, while 0 or less shows in red.
            int num = _conf.day_buying_time - Model<ShopCountModel>.Self.alreadyBuyCount(_id);
            lastCountText.text = num.ToString();
            if (num>0)
            {
                lastCountText.color = new Color(0.051f, 0.7059f, 0.0f, 1f);
            } else
            {
                lastCountText.color = new Color(1, 0, 0, 1);
            }


            // Sold-out is decided by checkCanBuy, not by num. Nothing here turns the button back
            // on once it has been disabled.
            if (!Model<ShopCountModel>.Self.checkCanBuy(_id))
            {
                buyBtn.transform.Find("Image/Num").transform.GetComponentInChildren<Text>().text = string.Empty;
                buyBtn.transform.Find("Image/t2").transform.GetComponentInChildren<Text>().text = "售 罄";
                buyBtn.Get<ClickEvent>().Isdisable = true;
                buyBtn.Get<ClickEvent>().enabled = false;
            }
        }


        /// <summary>
        /// Rows with equal prices return 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            // The argument must be a HolidaySaleItem. Ordering is ascending by _index, that is, by
            // price.
            HolidaySaleItem other = obj as HolidaySaleItem;
            if (_index > other._index)
                return 1;
            else if (_index == other._index)
                return 0;
            else
                return -1;
        }
    }
}
