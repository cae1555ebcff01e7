/*
 * Form for listing a bag item at auction. open picks the first auctionable config from BagCtrl,
 * looks up how many the player owns, wires the count and sell buttons, resets the form and builds
 * a clickable grid of every auctionable item. Clicking a grid entry goes through selectItem, which
 * swaps the selection and resets the form. The chosen count is capped at the owned count, sellItem
 * checks the typed price before sending the listing request, and a sell-success event closes the
 * module.
 */
using AppSettings;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using FrameWork;

namespace Monster
{
    public class AuctionDetail : View
    {
        public Button sellBtn;
        public Button addBtn;
        public Button substractBtn;
        public Text priceTxt;
        public Text countTxt;
        public Text descTxt;
        public Text itemName;
        public Image itemIcon;
        public Image itemFrame;
        public Text ownCount;
        public GameObject itemPrefab;
        
        /// <summary>
        /// Written only through the ItemCount setter, so the count label stays in sync.
        /// </summary>
        private int _itemCount;
        private BagVo _selectVo;
        private GameConfigItemBaseSetting _selectConf;

        public override void open()
        {
            base.open();
            _selectConf = BagCtrl.Self.FirstConf;
            // With no auctionable items nothing is wired and the form stays empty.
            if (_selectConf == null)
            {
                Debug.LogError("配置表找不到可拍卖物品出错");
                return;
            }

            _selectVo = BagModel.Self.itemsDic.ContainsKey(_selectConf.ID) ? BagModel.Self.itemsDic[_selectConf.ID] : null;
            sellBtn.onClick.AddListener(sellItem);
            addBtn.onClick.AddListener(addCount);
            substractBtn.onClick.AddListener(substractCount);
            initView();
            initItemList();
            onEvent(E_Cmd.sellSucessEmail, sellSuccess);
        }

        void addCount()
        {
            // The count may not exceed the owned count; owning none, or already being at the owned
            // count, shows a shortage tip.
            if (_selectVo == null || _itemCount >= _selectVo.itemCount)
            {
                UIManager.Self.popTip(_selectConf.name + "数量不足");
                return;
            }

            ItemCount = _itemCount + 1;
        }

        void substractCount()
        {
            // substractCount does not take the count below 1.
            if (_itemCount > 1)
            {
                ItemCount = _itemCount - 1;
            }
            else
            {
                UIManager.Self.popTip("要拍卖的物品数量不能为零");
            }
        }

        void sellItem()
        {
            try
            {
                if (_selectVo == null)
                {
                    UIManager.Self.popTip(_selectConf.name + "数量不足");
                    return;
                }

                // A price that is not an integer, or that is out of long range, throws here and is
                // reported by the catch below as a non-integer price.
                long singlePrice = long.Parse(priceTxt.text);
                GameConfigConfigSetting confSetting = GameConfigConfigSettings.Get(8);
                // Accepted prices run from the value of config entry 8 up to 50,000,000 inclusive;
                // if entry 8 holds 100, a price of 99 is refused and 100 passes.
                if (singlePrice < confSetting.value)
                {
                    UIManager.Self.popTip("售卖物品售价不能低于" + confSetting.value);
                    return;
                }

                if (singlePrice > 50000000)
                {
                    UIManager.Self.popTip("售卖物品售价不能高于5000万");
                    return;
                }

                sendMsg("Index/Auction/add", "item_id", _selectConf.ID, "item_count", _itemCount.ToString(),
                    "price", long.Parse(priceTxt.text), "desc", descTxt.text);
            }
            catch (System.Exception)
            {
                UIManager.Self.popWin("价格不对","填写的商品价格必须为整数");
            }
        }


        void initView()
        {
            // Every selection resets the count to 1 and clears the price and description.
            ItemCount = 1;
            var conf = _selectConf;
            itemName.text = conf.name;
            GameResManager.Self.getItemByName(itemIcon,conf.icon);
            GameResManager.Self.getItemFrameByIndex(itemFrame, conf.phase);
            ownCount.text = _selectVo == null ? "0" : _selectVo.itemCount.ToString();
            descTxt.text = string.Empty;
            priceTxt.text = string.Empty;
        }

        void initItemList()
        {
            // The template stays hidden and is only the clone source; each clone is parented
            // beside it.
            itemPrefab.SetActive(false);
            foreach (GameConfigItemBaseSetting conf in BagCtrl.Self.AuctionItems)
            {
                GameObject itemGo = GameObject.Instantiate(itemPrefab);
                itemGo.setParent(itemPrefab.transform.parent);
                itemGo.SetActive(true);
                Image frame = itemGo.Get<Image>();
                Image icon = itemGo.F<Image>("icon");
                Text count = itemGo.F<Text>("count");
                GameResManager.Self.getItemByName(icon,conf.icon);
                GameResManager.Self.getItemFrameByIndex(frame,conf.phase);
                if (BagModel.Self.itemsDic.ContainsKey(conf.ID))
                {
                    BagVo itemVo = BagModel.Self.itemsDic[conf.ID];
                    count.text = itemVo.itemCount.ToString();
                }
                else
                {
                    // Items the player does not own stay selectable, but they show a count of 0
                    // and a grey icon.
                    count.text = "0";
                    icon.graySprite();
                }
                Button btn = itemGo.Get<Button>();
                btn.onClick.AddListener(()=> 
                {
                    selectItem(conf);
                });
                
            }
        }
        void sellSuccess(int userId)
        {
            UIManager.Self.closeModule();
        }
        
        void selectItem(GameConfigItemBaseSetting conf)
        {
            _selectConf = conf;
            _selectVo = BagModel.Self.itemsDic.ContainsKey(conf.ID) ? BagModel.Self.itemsDic[conf.ID] : null;
            initView();
        }
        int ItemCount
        {
            set
            {
                _itemCount = value;
                countTxt.text = _itemCount.ToString();
            }
        }
    }
}
