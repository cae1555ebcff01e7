/*
 * Holds one long amount read from the moutnAmount key, which is spelled the same way as the field.
 */
using System.Collections.Generic;
using FrameWork;
using LitJson;

namespace Monster
{
	public class RechargeMonthAmountVo : BaseVo
	{
		public long moutnAmount;

		public RechargeMonthAmountVo ()
		{
			
		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			moutnAmount = getInt64 ("moutnAmount", moutnAmount);
		}
	}
}
