/*
 * Fills a shop entry from a server row: after the shared base fields, it reads recharge_id as a
 * string, passing the field's current value as the default.
 */
namespace Monster
{
    using System.Collections.Generic;
    using LitJson;
    using FrameWork;

    public class ShopVo:BaseVo
    {
        public string rechargeId;

        public ShopVo()
        {
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            this.rechargeId = this.getStr("recharge_id", this.rechargeId);
        }
    }
}
