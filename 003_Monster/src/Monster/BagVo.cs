/*
 * Reads one bag entry and pushes it straight into BagModel: updateItem receives the whole entry on
 * every read, while addItem2Dict gets the item id and count for every item except id 112.
 */
using System.Collections.Generic;
using FrameWork;

namespace Monster
{
    public class BagVo : BaseVo
    {
        public int id;
        public int user_id;
        public int itemId;
        public int itemCount;
        public int confId;// 配置表id

        public BagVo() : base()
        {

        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            id = getInt("id",0);
            user_id = getInt("user_id",0);
            itemId = getInt("item_id",0);
            confId = getInt("conf_id",0);
            itemCount = getInt("item_count",0);
            Model<BagModel>.Self.updateItem(this);
            if (itemId != 112)
            {
                Model<BagModel>.Self.addItem2Dict(itemId,itemCount);
            }
        }
    }
}
