/*
 * Reads a red packet entry and stores it in SuperRedPacketModel.allVos under its type, so a later
 * row of the same type replaces the earlier object. The view is refreshed only after that store.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;

    public class SuperRedPacketVo : BaseVo
    {
        public long spend_gold;
        public int reward_level;
        public E_SuperRedType type;

        public SuperRedPacketVo()
        {
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            this.spend_gold = this.getLong("spend_gold", this.spend_gold);
            this.reward_level = this.getInt("reward_level", this.reward_level);
            this.type = (E_SuperRedType)this.getInt("type", (int)this.type);
            // The type has to be read before this line because it is the key. Assigning through
            // the indexer overwrites an existing entry instead of throwing.
            Model<SuperRedPacketModel>.Self.allVos[this.type] = this;
            Model<SuperRedPacketModel>.Self.refreshView();
        }
    }
}
