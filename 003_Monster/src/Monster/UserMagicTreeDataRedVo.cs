/*
 * Reads a magic tree spend record (id, user id and two spend amounts). Each field keeps its
 * current value as the default, so a missing key leaves the field unchanged.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;

    public class UserMagicTreeDataRedVo : BaseVo
    {
        public int id;
        public long user_id;
        public long spend_gold;
        public long all_spend_gold;

        public UserMagicTreeDataRedVo()
        {
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            this.id = this.getInt("id", this.id);
            this.user_id = this.getLong("user_id", this.user_id);
            this.spend_gold = this.getLong("spend_gold", this.spend_gold);
            this.all_spend_gold = this.getLong("all_spend_gold", this.all_spend_gold);
        }
    }
}
