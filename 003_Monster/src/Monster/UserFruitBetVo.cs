/*
 * Reads a fruit bet entry and then notifies listeners twice: first a "UserFruitBetVo" message
 * through EventManager with no arguments, then a FRUIT_UserFruitBetVo_UPDATE event that carries
 * this object.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;
    using FrameWork.Core;

    public class UserFruitBetVo : BaseVo
    {
        public int id;
        public string bet_name;
        public long bet_val;

        public UserFruitBetVo()
        {
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            this.id = this.getInt("id", this.id);
            // The server key is "name", not "bet_name".
            this.bet_name = this.getStr("name", this.bet_name);
            this.bet_val = this.getLong("bet_val", this.bet_val);
            EventManager.dispatchMsg("UserFruitBetVo", new object[0]);
            sendEvent(E_Cmd.FRUIT_UserFruitBetVo_UPDATE, this);
        }
    }
}
