/*
 * Answers purchase-limit questions from the count records in BaseVos, matched by their countType
 * string. Each arriving data set fires updateItemBuyCount after the base handling, so listeners
 * re-read the limits. Limits come from the shop recharge settings: a positive total_time caps
 * lifetime buys, and a positive day_buying_time caps buys on the server's current day.
 */
using FrameWork;
namespace Monster
{
	public class ShopCountModel: Model<ShopCountModel>
	{
		public ShopCountModel():base()
		{
		}

		protected override void recvDataSuccess()
		{
			base.recvDataSuccess();
			sendEvent(E_Cmd.updateItemBuyCount);
		}
		
		private ShopCountVo getData(int shopId)
		{
			foreach ( var item in BaseVos)
			{
				var vo = item.Value as ShopCountVo;
				// Shop records are keyed as "shop_" plus the item id, so id 12 matches "shop_12".
				// When no record matches, no purchase has been recorded.
				if (vo.countType == "shop_" + shopId)
				{
					return vo;
				}
			}
			return null;
		}

		private ShopCountVo getSaveData()
		{
			foreach ( var item in BaseVos)
			{
				var vo = item.Value as ShopCountVo;
				if (vo.countType == "relief")
				{
					return vo;
				}
			}
			return null;
		}

		/// <summary>
		/// With no record, buying is allowed. For example, total_time 3 with totalCount 3 refuses.
		/// day_buying_time 2 with buyCount 2 refuses only if EntryTime falls on today's server
		/// date; otherwise the daily count counts as reset.
		/// </summary>
		public bool checkCanBuy(int itemID)
		{
			var itemCnt = getData(itemID);
			if (itemCnt == null)
			{
				return true;
			}
			
			var setting = AppSettings.GameConfigShopRechargeSettings.Get(itemID);
			if (setting.total_time > 0)
			{
				if (itemCnt.totalCount >= setting.total_time)
				{
					return false;
				}
			}
			
			if (setting.day_buying_time > 0)
			{
				if (Utils.isSameDay(GameContext.getServerTime(), itemCnt.EntryTime))
				{
					if (itemCnt.buyCount >= setting.day_buying_time)
					{
						return false;
					}
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// A total limit takes precedence, so totalCount is returned even when a daily limit also
		/// exists. A daily count from an earlier day reads as 0.
		/// </summary>
		public int alreadyBuyCount(int itemID)
		{
			var itemCnt = getData(itemID);
			if (itemCnt == null)
			{
				return 0;
			}

			var setting = AppSettings.GameConfigShopRechargeSettings.Get(itemID);
			if (setting.total_time > 0)
			{
				return itemCnt.totalCount;
			}

			if (setting.day_buying_time > 0)
			{
				if (Utils.isSameDay(GameContext.getServerTime(), itemCnt.EntryTime))
				{
					return itemCnt.buyCount;
				}
			}
			return 0;
		}

		public bool canPopSave()
		{
			var itemCnt = getSaveData();
			if (itemCnt == null)
			{
				return true;
			}

			var inf = AppSettings.GameConfigConfigSettings.Get(3);
			int limit = inf.value;
			if (Utils.isSameDay(GameContext.getServerTime(), itemCnt.EntryTime))
			{
				if (itemCnt.buyCount >= inf.value)
				{
					return false;
				}
			}
			return true;
		}

		public ShopCountVo getDataByType(string type)
		{
			foreach (var item in BaseVos)
			{
				var vo = item.Value as ShopCountVo;
				if (vo.countType == type)
				{
					return vo;
				}
			}
			
			return null;
		}
	}
}
