/*
 * One auction listing slot, used both in the market list and in the player's own-listing slots.
 * setItem shows an empty upload state for null. Otherwise it shows the listing's icon, frame, ID,
 * seller, price, description and count, with buy controls for others' listings and withdraw and
 * countdown controls for the player's own. Buying checks ownership, VIP level and coins before
 * sending the pay request; on success the order is dropped from AuctionModel and buyItemSuccess is
 * raised with the seller's user ID. Withdrawing asks for confirmation, sends the request and
 * resets the slot to the empty state.
 */
using System;
using AppSettings;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using FrameWork;

namespace Monster
{
    public class AuctionItemView : View
    {
        public GameObject showItem;
        public GameObject upItemBtn;
        public Image itemIcon;
        public Image itemFrame;
        public Text orderId;
        public Text seller;
        public Text orderPrice;
        public Text orderDesc;
        public Text remainTime;
        public Button downBtn;
        public Button buyBtn;
        public Text itemCount;
        
        /// <summary>
        /// Seconds until the listing's downTime; it is counted down once per second for own
        /// listings, and AuctionView sorts rows by it.
        /// </summary>
        [HideInInspector]public long rTime;
        private AuctionVo _itemVo;

        public override void open()
        {
            base.open();
            if (buyBtn != null)
            {
                buyBtn.onClick.AddListener(buyItem);
            }
        }

        public void setItem(AuctionVo vo,bool isMyItem)
        {
            // A null listing only swaps in the upload button and hides the listing part; the old
            // listing text is left as it was.
            if (vo == null)
            {
                if (upItemBtn != null)
                {
                    upItemBtn.SetActive(true);
                }

                if (showItem != null)
                {
                    showItem.SetActive(false);
                }
                return;
            }
            
            if (upItemBtn != null)
            {
                upItemBtn.gameObject.SetActive(false);
            }
            if (isMyItem)
            {
                if (buyBtn != null)
                {
                    buyBtn.gameObject.SetActive(false);
                }
                if (downBtn != null)
                {
                    downBtn.gameObject.SetActive(true);
                }
                if (remainTime != null)
                {
                    remainTime.transform.parent.gameObject.SetActive(true);
                }
                if (seller != null)
                {
                    seller.transform.parent.gameObject.SetActive(false);
                }
            }
            else
            {
                if (buyBtn != null)
                {
                    buyBtn.gameObject.SetActive(true);
                }
                if (downBtn != null)
                {
                    downBtn.gameObject.SetActive(false);
                }
                if (remainTime != null)
                {
                    remainTime.transform.parent.gameObject.SetActive(false);
                }
                if (seller != null)
                {
                    seller.transform.parent.gameObject.SetActive(true);
                }
            }
            // Withdraw is wired only when the seller ID matches the local user's ServerId. Calling
            // this again keeps a single listener.
            if (downBtn != null && vo.sellerId == UserModel.Self.Vo.ServerId)
            {
                downBtn.onClick.RemoveListener(downItem);
                downBtn.onClick.AddListener(downItem);
            }

            _itemVo = vo;
            if (showItem != null)
            {
                showItem.SetActive(true);
            }
            GameConfigItemBaseSetting conf = GameConfigItemBaseSettings.Get(vo.itemId);

            
            GameResManager.Self.getItemByName(itemIcon,conf.icon);
            GameResManager.Self.getItemFrameByIndex(itemFrame, conf.phase);
            orderId.text = vo.showId.ToString();
            seller.text = vo.seller;
            orderPrice.text = vo.price.ToString();
            orderDesc.text = vo.desc;
            itemCount.text = vo.count.ToString();
            // An empty description is replaced by a fixed placeholder; otherwise sensitive words
            // are masked with '*'.
            if (string.IsNullOrEmpty(vo.desc))
            {
                orderDesc.text = "卖家很懒，什么信息都没有留下";
            }
            else
            {
                orderDesc.text = SensitiveWordMgr.Self.Replace(orderDesc.text, '*');
            }
            rTime = Utils.getDiffSeconds(vo.downTime);
            if (isMyItem && remainTime != null)
            {
                remainTime.text = Utils.formatHourMin(rTime);
                onEvent(EventID.PASS_ONE_SECOND, countDown);
                
                // Slots without an upload button get a click handler carrying the listing's
                // ServerId, which onClick uses to store the listing in AuctionCtrl.Self.buyItem.
                if (upItemBtn == null)
                {
                    ClickEvent clickEvent = this.Get<ClickEvent>();
                    clickEvent.intParam = vo.ServerId;
                    clickEvent.clickAct2 = onClick;
                }
            }
        }

        void countDown()
        {
            rTime--;
            remainTime.text = Utils.formatHourMin(rTime);
        }

        void onClick(int itemId)
        {
            // The key is the ServerId from the click event, matching how AuctionView adds entries
            // to AuctionModel.Self.BaseVos.
            AuctionCtrl.Self.buyItem = AuctionModel.Self.BaseVos[itemId] as AuctionVo;
        }

        void buyItem()
        {
         
            if (GameContext.isSelf(_itemVo.userId))
            {
                UIManager.Self.popWin("无法购买","不能购买自己上架的物品，自己物品只能下架处理");
                return;
            }

            // Purchases require VIP level 2 and enough coins for the price, checked against config
            // entry 9; a failed check just returns.
            if (!PlayerModel.Self.isVipEnough(2))
            {
                return;
            }
            GameConfigConfigSetting confSetting = GameConfigConfigSettings.Get(9);
            if (!PlayerModel.Self.isCoinEnough(_itemVo.price, confSetting.value))
            {
                return;
            }
            sendMsg("Index/Auction/pay",buyItemFinish,"id",_itemVo.ServerId);
            // Stored after the request is sent; AuctionView reads it on its next rebuild to show
            // the bought item as a reward.
            AuctionCtrl.Self.addItemVo = _itemVo;
        }

        void downItem()
        {
            UIManager.Self.popConfirm("确认下架", "确认要下架该物品吗?", () =>
            {
                sendMsg("Index/Auction/down","id",_itemVo.ServerId);
                setItem(null,true);
            });
        }

        void buyItemFinish()
        {
            AuctionModel.Self.removeOrder(_itemVo.ServerId);
            // Carries the seller's ID, not the buyer's, so AuctionCtrl refreshes the own-listing
            // slots only when that seller is the local user, while AuctionView rebuilds on any
            // purchase.
            sendEvent(E_Cmd.buyItemSuccess, _itemVo.userId);
        }
    }
}
