/*
 * Reads a god bet entry: id, the "name" key into bet_name, and bet_val, each with its current
 * value as the default. Unlike the fruit bet entry, it raises no event.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;

    public class UserGodBetVo : BaseVo
    {
        public int id;
        public string bet_name;
        public long bet_val;

        public UserGodBetVo()
        {
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            this.id = this.getInt("id", this.id);
            this.bet_name = this.getStr("name", this.bet_name);
            this.bet_val = this.getLong("bet_val", this.bet_val);
        }
    }
}
