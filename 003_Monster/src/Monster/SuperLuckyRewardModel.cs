/*
 * Holds the spin result in a lazily created UserFruitRewardVo and sends the start request for a
 * spin.
 */
using System;
using FrameWork;
using UnityEngine;
namespace Monster
{
	public class SuperLuckyRewardModel: Model<SuperLuckyRewardModel>
	{
		public SuperLuckyRewardModel() : base()
		{
		}
		
		public UserFruitRewardVo Vo
		{
			get
			{
				if(_firstVo == null)
				{
					_firstVo = new UserFruitRewardVo();
				}
				return _firstVo as UserFruitRewardVo;
			}
		}
		
		/// <summary>
		/// 是否存在奖励
		/// </summary>
		/// <returns></returns>
		public bool isExistsReward()
		{
			return Vo.rewardList.Count > 0;
		}
		/// <summary>
		/// 启动中奖
		/// </summary>
		/// <param name="gold_level">投币等级</param>
		/// <param name="line_count">投币条数</param>
		/// <param name="act">请求成功回调</param>
		public void sendStartReward(int gold_level, int line_count, Action act = null)
		{
			// Sends gold_level and line_count. An error shows a retry tip and skips act, so act
			// runs only after a reply without error.
			sendMsg("Index/Fruitsuper/reward", (isErr)=>{
				if(isErr)
				{
					UIManager.Self.popTip("请求错误，请稍后再试");
				}
				else
				{
					if (act != null) act();
				}
			}, "gold_level", gold_level, "line_count", line_count);
		}
	}
}
