/*
 * On the keepSign value 2, clears BaseVos, requests Index/Fruitsuper/chickFruitRank and groups the
 * records into three lists by timeKey. It then opens SuperFruitChiji on success. The grouping runs
 * even on error, using whatever BaseVos holds. myVo is updated from UPDATE_SUPER_FRUIT_RANK_SELF
 * messages registered in init.
 */
using System;
using System.Collections.Generic;
using FrameWork;
namespace Monster
{
	/// <summary>
	/// 赤吉大奖排行
	/// </summary>
	public class SuperRankModel: Model<SuperRankModel>
	{
		/// <summary>
		/// 首位
		/// </summary>
		public List<ChijiRankVo> firtList;
		/// <summary>
		/// 第二位
		/// </summary>
		public List<ChijiRankVo> secondList;
		/// <summary>
		/// 第三位
		/// </summary>
		public List<ChijiRankVo> thirdList;
		public ChijiRankVo myVo;
		
		private SuperRankModel()
		{
			onEvent(E_Cmd.keepSign, requestRank);

			firtList = new List<ChijiRankVo>();
			secondList = new List<ChijiRankVo>();
			thirdList = new List<ChijiRankVo>();
		}

		public override void init<V>(string[] msgIds)
		{
			base.init<V>(msgIds);

			onMsg("UPDATE_SUPER_FRUIT_RANK_SELF", readSelf);
		}

		//赤吉大奖
		public void requestRank(int intParam)
		{
			if (intParam != 2)
			{
				return;
			}

			BaseVos.Clear();

			sendMsg("Index/Fruitsuper/chickFruitRank", (isErr)=>{
				readRank();
				if (!isErr)
				{
					UIManager.Self.openModule("SuperFruitChiji");
				}
			});
		}

		public ChijiRankVo getData(int id)
		{
			return BaseVos[id] as ChijiRankVo;
		}

		private void readRank()
		{
			firtList.Clear();
			secondList.Clear();
			thirdList.Clear();
			var timekeys = new List<long>();
			var list = firtList;
			// Records are grouped in iteration order, and each new timeKey moves to the next empty
			// list. Once all three lists hold data, further keys stay in thirdList. For example,
			// A, A, B, C, D gives [A, A], [B], [C, D]. A repeated key that is out of sequence
			// joins the current list, so A, B, A gives [A], [B, A].
			foreach ( var item in BaseVos)
			{
				var vo = item.Value as ChijiRankVo;
				if (!timekeys.Contains(vo.timeKey))
				{
					if (firtList.Count == 0)
					{
						list = firtList;
					}
					else if (secondList.Count == 0)
					{
						list = secondList;
					}
					else if (thirdList.Count == 0)
					{
						list = thirdList;
					}
					timekeys.Add(vo.timeKey);
				}
				
				list.Add(vo);
			}
		}
		
		private void readSelf(Dictionary<string, string> dict)
		{
			if (myVo == null)
			{
				myVo = new ChijiRankVo();
			}
			myVo.init(dict);
		}
	}
}
