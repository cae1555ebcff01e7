/*
 * Fills one auction listing from server data: item, price, description, seller name, user id,
 * listing times and remaining count.
 */
using System.Collections.Generic;

namespace Monster
{
    public class AuctionVo : FrameWork.BaseVo
    {
        public int itemId;
        public long showId; // item_id与服务器匹配，shwo_id为本地匹配，用于匹配竞拍列表
        public long price;
        public string desc;
        public string seller;
        public int sellerId;    // 代表了user_id
        public string addTime;
        public string downTime;
        public int userId;    // 这个user只用在竞拍时使用
        public int count;   // 剩余数量

        public AuctionVo() : base()
        {

        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            
            itemId = getInt("item_id",itemId);
            // showId is read from key long_id with a constant 0 as second argument, so every read
            // replaces whatever value was assigned locally.
            showId = getLong("long_id",0);//实时数据协议没有显示ID的字段
            price = getLong("price",price);
            desc = getStr("desc",desc);
            seller = getStr("user_name",seller);
            userId = getInt("user_id",userId);
            // sellerId is copied from userId, so after a read both hold the same user_id value;
            // RealUser returns sellerId.
            sellerId = userId;
            addTime = getStr("add_time", addTime);
            downTime = getStr("down_time", downTime);
            count = getInt("count",count);
        }

        public int RealUser
        {
            get
            {
                return sellerId;
            }
        }
    }
}
