/*
 * Reads a user's red packet swap record and decides whether a swap is still allowed. read fills
 * id, user_id and open_date, then decodeSwapCount turns the swap_count JSON object into a map from
 * item id to count. getSwapCount and the daily branch of isAllowSwap both use that map.
 */
using System.Collections.Generic;
using LitJson;
using FrameWork;
using game.service.starter.basis;
using UnityEngine;

namespace Monster
{
    public class UserRedPackSwapRecordVo : BaseVo
	{
		public int id;
		public long user_id;
		public string open_date;
		
		public Dictionary<int,int> swap_count;

        public UserRedPackSwapRecordVo()
		{
		}

		public override void read(Dictionary<string, string> data)
		{
			base.read(data);

			this.id = this.getInt("id", this.id);
			this.user_id = this.getInt64("user_id", this.user_id);
			this.open_date = this.getStr("open_date", this.open_date);

 
			this.swap_count =this.decodeSwapCount();
		}
 

		
		private Dictionary<int,int> decodeSwapCount()
		{
			// Starts a fresh map on every read and assigns the field itself, so the value returned
			// is that same object. Keys and values go through int.Parse, which throws on
			// non-numeric text.
			this.swap_count = new Dictionary<int, int>();

			JsonData item = this.getJson("swap_count", null);
			
			if(item != null)
			{
				foreach(KeyValuePair<string,JsonData> pair in item)
				{
					this.swap_count[int.Parse(pair.Key)] = int.Parse(pair.Value.ToString());
				}
			}
			
			return this.swap_count;
		}

		/// <summary>
		/// 當天兌換次數
		/// </summary>
		/// <returns>The swap count.</returns>
		public int getSwapCount(int swapRedId)
		{
				int _count = 0;
				// An id with no entry, or no map at all, counts as zero swaps.
				if(swap_count != null && swap_count.ContainsKey(swapRedId))
				{
					_count = swap_count[swapRedId];
				}
				return _count;
		}

		/// <summary>
		/// 是否允許兌換
		/// </summary>
		/// <returns><c>true</c>, 可兌換, <c>false</c> 不可.</returns>
		public bool isAllowSwap(int swapRedId)
		{
			// A positive life_buying_time takes precedence, and the daily limit is then not
			// checked. With no ShopCountModel record the swap is allowed; otherwise buyCount must
			// be below the lifetime limit. Daily example: a limit of 3 with a stored count of 2
			// gives true, and a count of 3 gives false. If both limits are zero, the result is
			// false.
			if(AppSettings.GameConfigShopStoreSettings.Get(swapRedId).life_buying_time>0)//终身购
			{
				if(Model<ShopCountModel>.Self.getDataByType(swapRedId + string.Empty)!=null)
				{
					return Model<ShopCountModel>.Self.getDataByType(swapRedId + string.Empty).buyCount < 
						AppSettings.GameConfigShopStoreSettings.Get(swapRedId).life_buying_time;
				}else
				{
					return true;
				}

			}else if(AppSettings.GameConfigShopStoreSettings.Get(swapRedId).day_buying_time>0)//每日购
			{
				return this.getSwapCount(swapRedId) < AppSettings.GameConfigShopStoreSettings.Get(swapRedId).day_buying_time;
			}else
			{
				return false;
			}

		}
    }
}
