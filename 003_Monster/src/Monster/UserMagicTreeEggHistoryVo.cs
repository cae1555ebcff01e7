/*
 * Reads one egg-opening history entry and adds it to UserMagicTreeEggHistoryModel once all its
 * fields are set.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;

    public class UserMagicTreeEggHistoryVo : BaseVo
    {
        public int id;
        public long user_id;
        public string open_date;
        public float reward_timer;
        public long reward_gold;
        public string egg_type;

        public UserMagicTreeEggHistoryVo()
        {
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            this.id = this.getInt("id", this.id);
            this.user_id = this.getLong("user_id", this.user_id);
            this.open_date = this.getStr("open_date", this.open_date);
            this.reward_timer = this.getFloat("reward_timer", this.reward_timer);
            this.reward_gold = this.getLong("reward_gold", this.reward_gold);
            this.egg_type = this.getStr("egg_type", this.egg_type);
            // The call runs on every read, including a second read of the same object.
            Model<UserMagicTreeEggHistoryModel>.Self.addData(this);
        }
    }
}
