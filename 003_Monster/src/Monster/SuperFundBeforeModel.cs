/*
 * On the keepSign event with value 5, clears BaseVos and requests Index/Fruitsuper/beforeFundRank.
 * It opens the LuckyJiJinRank module only if the reply has no error.
 */
using System;
using System.Collections.Generic;
using FrameWork;
namespace Monster
{
	/// <summary>
	/// 奖池
	/// </summary>
	public class SuperFundBeforeModel: Model<SuperFundBeforeModel>
	{
		public List<ChijiRankVo> currentList;
		
		private SuperFundBeforeModel()
		{
			onEvent(E_Cmd.keepSign, requestRank);

			currentList = new List<ChijiRankVo>();
		}

		private void requestRank(int intParam)
		{
			// SuperFundModel and SuperRankModel also handle keepSign, each for its own value.
			if (intParam != 5)
			{
				return;
			}

			BaseVos.Clear();

			sendMsg("Index/Fruitsuper/beforeFundRank", (isErr)=>{
				if (!isErr)
				{
					UIManager.Self.openModule("LuckyJiJinRank");
				}
			});
		}
	}
}
