/*
 * Reads a red pack swap count entry, with each field keeping its current value as the default.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;

    public class UserRedPackSwapCountVo : BaseVo
    {
        public int id;
        public int itemId;
        public string type;
        public long count;
        public string date;

        public UserRedPackSwapCountVo()
        {
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            this.id = this.getInt("id", this.id);
            // Server keys differ from the field names: item_id fills itemId, amount fills count,
            // and open_date fills date.
            this.itemId = this.getInt("item_id", this.itemId);
            this.type = this.getStr("type", this.type);
            this.count = this.getLong("amount", this.count);
            this.date = this.getStr("open_date", this.date);
        }
    }
}
