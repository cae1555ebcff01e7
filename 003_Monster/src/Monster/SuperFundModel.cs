/*
 * Handles the keepSign value 4 by clearing BaseVos, requesting Index/Fruitsuper/superFundRank and
 * opening LuckyJiJin on success. After init, it also keeps two pushed records current:
 * SUPER_FUND_RANK_SELF updates myVo and SUPER_FUND_NUM updates totalFund.
 */
using System;
using System.Collections.Generic;
using FrameWork;

namespace Monster
{
	/// <summary>
	/// 奖池
	/// </summary>
	public class SuperFundModel: Model<SuperFundModel>
	{
		public UserFruitBetVo totalFund;
		
		public ChijiRankVo myVo;
		public List<ChijiRankVo> currentList;
		
		private SuperFundModel()
		{
			onEvent(E_Cmd.keepSign, requestRank);

			currentList = new List<ChijiRankVo>();
		}

		public override void init<V>(string[] msgIds)
		{
			base.init<V>(msgIds);
			onMsg("SUPER_FUND_RANK_SELF", readSelf);
			onMsg("SUPER_FUND_NUM", readFund);
		}

		private void requestRank(int intParam)
		{
			if (intParam != 4)
			{
				return;
			}

			BaseVos.Clear();

			sendMsg("Index/Fruitsuper/superFundRank", (isErr)=>{

				if (!isErr)
				{
					UIManager.Self.openModule("LuckyJiJin");
				}
			});
		}

		private void readSelf(Dictionary<string, string> dict)
		{
			// Created on the first push and reused, so later pushes re-init the same object that
			// views may hold.
			if (myVo == null)
			{
				myVo = new ChijiRankVo();
			}
			myVo.init(dict);
		}

		private void readFund(Dictionary<string, string> dict)
		{
			if (totalFund == null)
			{
				totalFund = new UserFruitBetVo();
			}
			totalFund.init(dict);
		}
	}
}
