/*
 * Reads a bet entry (id, name and bet value) and then raises UPDATE_BET_NUM.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;

    public class UserCommonBetVo : BaseVo
    {
        public int id;
        public string name;
        public long bet_val;

        public UserCommonBetVo()
        {
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            this.id = this.getInt("id", this.id);
            this.name = this.getStr("name", this.name);
            this.bet_val = this.getLong("bet_val", this.bet_val);
            // The event is sent after the fields are set, so listeners see the new bet value.
            sendEvent(E_Cmd.UPDATE_BET_NUM);
        }
    }
}
