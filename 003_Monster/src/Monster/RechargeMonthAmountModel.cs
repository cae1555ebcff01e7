/*
 * Exposes one RechargeMonthAmountVo through Vo, creating it on first read while _firstVo is still
 * null.
 */
using FrameWork;
namespace Monster
{
	public class RechargeMonthAmountModel: Model<RechargeMonthAmountModel>
	{
		public RechargeMonthAmountModel():base()
		{
		}
		
		public RechargeMonthAmountVo Vo
		{
			get
			{
				if(_firstVo == null)
				{
					_firstVo = new RechargeMonthAmountVo();
				}
				return _firstVo as RechargeMonthAmountVo;
			}
		}
	}
}
