/*
 * Holds the auction orders received from the server in BaseVos, and builds a cached, sorted list
 * of the current user's own orders. Reading new data or getting a delete_self_auction_item message
 * clears that cache and sends a command event so listeners refresh. MyItems then rebuilds the list
 * the next time it is read.
 */
using System;
using System.Collections.Generic;
using FrameWork;

namespace Monster
{
	public class AuctionModel : Model<AuctionModel> {
		private const int GET_MY_ITEMS_CMD = -100000;
		private const int REFRESH_LIST_CMD = -100001;

		private List<AuctionVo> _myItems;

        private AuctionModel()
        {
            Controller<AuctionCtrl>.Self.Model = this;
        }

        public override void init<V>(string[] msgIds)
        {
            base.init<V>(msgIds);
            onMsg("delete_self_auction_item", deleteOrder);
        }

        protected override void read<V>(Dictionary<string, string> dict)
        {
            base.read<V>(dict);
            // The user_id from the message is sent as the event argument, after the cached list
            // has been dropped.
            int result = int.Parse(dict["user_id"]);
            _myItems = null;
            sendEvent(GET_MY_ITEMS_CMD, result);
        }
        /// <summary>删除指定订单ID的订单</summary>
        private void deleteOrder(Dictionary<string, string> dict)
        {
            int orderId = int.Parse(dict["id"]);
            if (BaseVos.ContainsKey(orderId))
            {
                BaseVos.Remove(orderId);
            }
            // Dropping the cache makes MyItems rebuild without the deleted order the next time it
            // is read.
            _myItems = null;
            sendEvent(REFRESH_LIST_CMD);
        }

        /// <summary>
        /// Unlike deleteOrder, this keeps the _myItems cache and sends no event, so MyItems may
        /// still hold the removed order until something else clears the cache.
        /// </summary>
        public void removeOrder(int orderid){
			if (BaseVos.ContainsKey(orderid))
			{
				BaseVos.Remove(orderid);
			}
        }

        public List<AuctionVo> MyItems
		{
            get
            {
                if (_myItems == null)
                {
                    _myItems = new List<AuctionVo>();
                    if (BaseVos.Count > 0)
                    {
                        foreach (var vo in BaseVos)
                        {
                            AuctionVo info = vo.Value as AuctionVo;
                            if (info.userId == Model<UserModel>.Self.Vo.UserId)
                            {
                                _myItems.Add(info);
                            }
                        }
                    }
                    // Sorts by showId, highest first. For showIds 3 and 7, comparing (3, 7) gives
                    // 7 - 3 = 4, which is above 0, so 7 comes first.
                    _myItems.Sort((a, b) => {
                        return (int)(b.showId - a.showId);
                    });
                }
               
                return _myItems;
            }
		}
	}
}
