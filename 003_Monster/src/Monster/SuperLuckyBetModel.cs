/*
 * Vo only casts _firstVo to UserFruitBetVo and never creates one, so it is null until such a
 * record is held.
 */
using UnityEngine;
using FrameWork;

namespace Monster
{
	/// <summary>
	/// 用户下注
	/// </summary>
	public class SuperLuckyBetModel : Model<SuperLuckyBetModel>
	{
		public SuperLuckyBetModel() : base()
		{
		}

		public UserFruitBetVo Vo
		{
			get
			{
				return _firstVo as UserFruitBetVo;
			}
		}
	}
}
