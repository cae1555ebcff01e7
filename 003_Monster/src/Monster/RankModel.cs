/*
 * Caches leaderboard lists per rank type and hands them to a RankView. A selectRankPage event runs
 * queryRank, which ignores a type equal to currType and shows a cached type at once. Any other
 * type is requested from Index/Rank/index, and the records in BaseVos at reply time are gathered,
 * cached and shown. clear(view) must first get a non-null view, because both paths call
 * view.showRank; clear(null) resets per-query state but keeps the cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
namespace Monster
{
	public class RankModel: Model<RankModel>
	{
		public const string RANK_RICH = "rich";
		public const string RANK_JOY_DAY = "joy_day";
		public const string RANK_JOY_MONTH = "joy_month";
		public const string RANK_JOY_WEEK = "joy_week";
		public const string RANK_LUCKY_WEEK = "lucky_week";
		public const string RANK_HONOR_WEEK = "honor_week";
		public const string RANK_RED_PACKET = "redpag";
		public const string RANK_SUPER_DAY = "super_day";
		public const string RANK_SUPER_WEEK = "super_week";
		public const string RANK_SUPER_MONTH = "super_month";
		public string currType;
		public RankView view;
		/// <summary>
		/// Cache keyed by rank type; it is emptied only when clear receives a non-null view.
		/// </summary>
		private Dictionary<string, List<BaseGameRankVo>> _rankMap;
		
		private RankModel()
		{
			_rankMap = new Dictionary<string, List<BaseGameRankVo>>();
			onEvent(E_Cmd.selectRankPage, queryRank);
		}
		
		public void clear(RankView view)
		{
			if(view != null)
			{
				this.view = view;
				_rankMap.Clear();
				
				RankLastModel.Self.clear(true);
				MyRankModel.Self.clear(true);
			}
			_firstVo = null;
			BaseVos.Clear();
			RankLastModel.Self.clear(false);
			MyRankModel.Self.clear(false);
			
			// Reset so that selecting the same type again after a clear is not skipped.
			currType = string.Empty;
		}
		
		private void queryRank(string type)
		{
			if(type == currType)
			{
				return;
			}
			clear(null);
			
			currType = type;
			
			if(_rankMap.ContainsKey(type))
			{
				var rankVos = _rankMap[type];
				view.showRank(type, rankVos);
			}
			else
			{
				sendMsg("Index/Rank/index", (isErr)=>{
					if (isErr)
					{
						UIManager.Self.popTip("请求排行榜数据失败");
						return;
					}
					
					var rankVos = new List<BaseGameRankVo>();
					
					// Only untagged records are taken, and each one is stamped with the type. Its
					// id sign is flipped, so an id of 7 is stored as -7.
					foreach (var item in BaseVos)
					{
						var rvo = item.Value as BaseGameRankVo;
						if (string.IsNullOrEmpty(rvo.type))
						{
							rvo.type = type;
							rvo.id = -rvo.id;
							rankVos.Add(rvo);
						}
					}
					
					_rankMap[type]  = rankVos;
					view.showRank(type, rankVos);
				}, "type", type);
			}
		}
		
		public List<BaseGameRankVo> getRanks(string type)
		{
			if(_rankMap.ContainsKey(type))
			{
				var rankVos = _rankMap[type];
				return rankVos;
			}
			return null;
		}
	}
}
