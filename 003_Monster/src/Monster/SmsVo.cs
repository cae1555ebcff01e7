/*
 * Passes the integer "code" from a server row, or 0 as the default, to SmsModel.setSmsCode. The
 * object itself stores no fields.
 */
namespace Monster
{
    using FrameWork;
    using System.Collections.Generic;

    public class SmsVo : BaseVo
    {
        public SmsVo()
        {
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            int code = this.getInt("code", 0);
            Model<SmsModel>.Self.setSmsCode(code);
        }
    }
}
