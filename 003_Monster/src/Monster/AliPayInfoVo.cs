/*
 * Reads a single pay_info string after the base read, passing string.Empty as the getter's second
 * argument.
 */
using System.Collections.Generic;
namespace Monster
{
    public class AliPayInfoVo : FrameWork.BaseVo
    {
        public string pay_info;

        public AliPayInfoVo() : base()
        {

        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            pay_info = getStr("pay_info", string.Empty);
        }

    }
}
