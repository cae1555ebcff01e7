/*
 * Reads a kill-spend record and exposes a total that adds the shared static Battle.currSpendGold
 * to the server value.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;

    public class UserCommonKillInfoVo : BaseVo
    {
        public long id;
        public long user_id;
        public long kill_spend;

        public UserCommonKillInfoVo()
        {
        }

        public long AllOfSpendGold
        {
            get
            {
                // The total changes whenever Battle.currSpendGold changes, with no new read
                // needed. The setter writes only kill_spend.
                return (this.kill_spend + Battle.currSpendGold);
            }
            set
            {
                this.kill_spend = value;
            }
        }

        public override void read(Dictionary<string, string> data)
        {
            // Zeroing the shared counter before reading makes the total right after a read equal
            // kill_spend. For example, 500 stays 500 until local spend adds to it.
            Battle.currSpendGold = 0L;
            base.read(data);
            this.id = this.getInt("id", 0);
            this.user_id = this.getInt64("user_id", 0L);
            this.kill_spend = this.getInt64("kill_spend", this.kill_spend);
            this.AllOfSpendGold = this.kill_spend;
        }
    }
}
