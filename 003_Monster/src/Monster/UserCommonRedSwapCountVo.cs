/*
 * Records only that a row arrived: every read sets isExists to true, and no code here sets it back
 * to false.
 */
namespace Monster
{
    using System.Collections.Generic;
    using LitJson;
    using FrameWork;

    public class UserCommonRedSwapCountVo : BaseVo
    {
        public bool isExists;

        public UserCommonRedSwapCountVo()
        {
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            this.isExists = true;
        }
    }
}
