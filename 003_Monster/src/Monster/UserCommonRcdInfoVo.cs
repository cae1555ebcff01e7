/*
 * Reads a user's cumulative gold record, type string and stage values, each defaulting to zero or
 * empty. It exposes a spend total that adds the shared Battle.currSpendGold.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;

    public class UserCommonRcdInfoVo : BaseVo
    {
        public long id;
        public long user_id;
        public long all_of_get_gold;
        public long all_of_spend_gold;
        public string common_type;
        public float stage_b;
        public float stage_c;
        public string superMonsterIds;
        public float rate;

        public UserCommonRcdInfoVo()
        {
        }

        public long UnLockOfSpendGold
        {
            get
            {
                // For example, all_of_spend_gold 1000 plus 250 of later local spend gives 1250.
                return (this.all_of_spend_gold + Battle.currSpendGold);
            }
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            // Resetting the shared counter here also lowers the total in UserCommonKillInfoVo,
            // which reads the same static value.
            Battle.currSpendGold = 0L;
            this.id = this.getInt64("id", 0L);
            this.user_id = this.getInt64("user_id", 0L);
            this.all_of_get_gold = this.getInt64("all_of_get_gold", 0L);
            this.all_of_spend_gold = this.getInt64("all_of_spend_gold", 0L);
            this.common_type = this.getStr("common_type", string.Empty);
            this.stage_b = this.getFloat("stage_b", 0f);
            this.stage_c = this.getFloat("stage_c", 0f);
        }
    }
}
