/*
 * Holds one RankValVo, created on the first read of Vo, and its private constructor subscribes
 * checkGold to the checkGold event.
 */
using UnityEngine;
using KEngine;
using FrameWork;

namespace Monster
{
	public class RankValModel: Model<RankValModel>
	{
		private RankValModel():base()
		{
			onEvent(E_Cmd.checkGold, checkGold);
		}
		
		public void checkGold(object index, object type)
		{
			if(PlayerModel.Self.isCoinEnough(10000, 0, true))
			{
			}
		}
		
		public RankValVo Vo
		{
			get
			{
				if(_firstVo == null)
				{
					_firstVo = new RankValVo();
				}
				return _firstVo as RankValVo;
			}
		}
	}
}
