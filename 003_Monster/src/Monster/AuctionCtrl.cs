/*
 * Controller for the auction screens. Its constructor subscribes to the open, purchase-success and
 * listing-success events, and each path ends in initView. initView fills either the five
 * "MyAuction" slots from AuctionModel.Self.MyItems or the "shangpinxiangqing" window from buyItem.
 * requestAuction empties the cached orders before fetching new ones and opens the Auction module
 * once the request succeeds.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using UnityEngine;

namespace Monster
{
    public class AuctionCtrl : Controller<AuctionCtrl>
    {
        /// <summary>
        /// Set by AuctionItemView when a listing is clicked; read by the "shangpinxiangqing" branch
        /// of initView.
        /// </summary>
        public AuctionVo buyItem;
        /// <summary>
        /// Set just before a purchase request; AuctionView shows its item as a reward on its next
        /// rebuild and then clears it.
        /// </summary>
        public AuctionVo addItemVo;

        public AuctionCtrl()
        {
            onEvent(E_Cmd.openAuctionWin, initView);
            onEvent(E_Cmd.buyItemSuccess,upItemFinish);
            onEvent(E_Cmd.upAuctionItemSuccess, ()=>
            {
                initView("MyAuction");
            });
        }

        public AuctionVo createOrder()
        {


            return null;
        }

        public void requestAuction()
        {
            AuctionModel.Self.BaseVos.Clear();
            HttpClient.request("Index/Auction/get",getAuctionSuccess);
        }

        void initView(string uiName)
        {
            // Skipped when the window is missing or inactive. Slots item1 to item5 take listings
            // in order, and a slot with no listing gets null, which shows its empty upload state.
            if (uiName == "MyAuction")
            {
                GameObject ownItemTrans = UIManager.Self.getUIObj(uiName);
                if (ownItemTrans == null || !ownItemTrans.activeSelf)
                {
                    return;
                }

                List<AuctionVo> myItems = AuctionModel.Self.MyItems;
                for (int i = 0; i < 5; i++)
                {
                    AuctionItemView item =
                        ownItemTrans.F<AuctionItemView>("bg/mid/item" + (i + 1));
                    item.setItem(myItems.Count > i ? myItems[i] : null, true);
                }
            }
            else if (uiName == "shangpinxiangqing")
            {
                GameObject targetTrans = UIManager.Self.getUIObj(uiName);
                AuctionItemView target = targetTrans.Get<AuctionItemView>();
                target.setItem(buyItem, false);
            }
        }

        void upItemFinish(int userId)
        {
            if (GameContext.isSelf(userId))
            {
                initView("MyAuction");
            }
        }

        void getAuctionSuccess()
        {
            UIManager.Self.openModule("Auction");
        }
    }
}
