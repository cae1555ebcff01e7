/*
 * Configures one shop entry from a recharge setting and orders entries when a list of them is
 * sorted. setUI fills in the description, icon and price, picks the buy command from pay_type, and
 * then calls refreshUI. The view also calls refreshUI on its own, to disable the button once
 * ShopCountModel says the item can no longer be bought. CompareTo reads the _cost and _itemId that
 * setUI stored, so a sort reflects the values from the last setUI call.
 */
namespace Monster
{
    using System;
    using FrameWork;
    using UnityEngine;
    using UnityEngine.UI;

    public class ShopItem : MonoBehaviour, IComparable
    {
        public GameObject buyBtn;

        public Text descText;

        public Image icon;

        private int _itemId;

        private string _itemDesc;

        /// <summary>
        /// Price in whichever currency pay_type selected; only CompareTo reads it. A pay_type
        /// outside 1 to 3 leaves it at its previous value.
        /// </summary>
        private float _cost;

        public void setUI(AppSettings.GameConfigShopRechargeSetting conf)
        {
            _itemId = conf.ID;
            _itemDesc = conf.name;
            // The click-info id is the first value of the first entry parsed from conf.reward, so
            // conf.reward must yield at least one entry.
            transform.Find("icon").Get<ClickItemInfo>().itemId = (int)Functions.itemStr2IntList(conf.reward)[0][0];
            descText.text = _itemDesc + string.Empty;

            GameResManager.Self.getItemByName(icon, conf.img, () =>
            {
                icon.SetNativeSize();
            },false);

            // strParam carries the setting ID for every pay type; the branches below only pick the
            // command, the price labels and, for pay_type 2, intParam.
            buyBtn.GetComponent<ClickEvent>().strParam = _itemId + string.Empty;
            if (conf.pay_type == 1)
            {
                _cost = conf.cost_coin;
                buyBtn.transform.Find("Image/Num").Get<Text>().text = conf.cost_coin + string.Empty;
                buyBtn.transform.Find("Image/t2").Get<Text>().text = "金币";
                buyBtn.GetComponent<ClickEvent>().cmd = E_Cmd.buyShopItemGold;
            }

            if (conf.pay_type == 2)
            {
                _cost = conf.cost_diamond;
                buyBtn.transform.Find("Image/Num").Get<Text>().text = conf.cost_diamond + string.Empty;
                buyBtn.transform.Find("Image/t2").Get<Text>().text = "石油";
                buyBtn.GetComponent<ClickEvent>().cmd = E_Cmd.buyShopItemDiamond;
                buyBtn.GetComponent<ClickEvent>().strParam = _itemId + string.Empty;
                buyBtn.GetComponent<ClickEvent>().intParam = 1;
            }

            if (conf.pay_type == 3)
            {
                _cost = conf.money;
                buyBtn.transform.Find("Image/Num").Get<Text>().text = conf.money + string.Empty;
                buyBtn.transform.Find("Image/t2").Get<Text>().text = "元";
                buyBtn.GetComponent<ClickEvent>().cmd = E_Cmd.buyShopItemRmb;
                buyBtn.GetComponent<ClickEvent>().strParam = _itemId + string.Empty;
            }
            refreshUI();
        }

        public void refreshUI()
        {
            if (!ShopCountModel.Self.checkCanBuy(_itemId))
            {
                buyBtn.Get<ClickEvent>().Isdisable = true;
                buyBtn.transform.Find("Image/Num").Get<Text>().text = "售罄";
                buyBtn.transform.Find("Image/t2").Get<Text>().text = string.Empty;
                return;
            }
            buyBtn.Get<ClickEvent>().Isdisable = false;
        }

        /// <summary>
        /// Sorts higher cost first and, for equal cost, the higher ID first; it never returns 0.
        /// Example: for costs 6 and 30 the 6-cost item returns 1, so it goes after the 30-cost one.
        /// </summary>
        public int CompareTo(object obj)
        {
            ShopItem thisItem = obj as ShopItem;
            //判断商品的价格
            if (_cost < thisItem._cost)
            {
                return 1;
            }
            else if (_cost == thisItem._cost)
            {
                //根据商品ID
                if (_itemId < thisItem._itemId)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            return -1;
        }
    }
}
