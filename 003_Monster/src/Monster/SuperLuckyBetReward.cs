/*
 * getFruitBetInfo empties BaseVos, requests Index/Fruitsuper/betinfo and runs the optional cb from
 * a reply callback that takes no error flag.
 */
using System;
using FrameWork;
namespace Monster
{
	public class SuperLuckyBetReward : Model<SuperLuckyBetReward>
	{
		public SuperLuckyBetReward() : base()
		{
		}
		
		//获取下注的数据
		public void getFruitBetInfo(Action cb = null)
		{
			BaseVos.Clear();
			sendMsg("Index/Fruitsuper/betinfo", () =>{
				if (cb != null) cb();
			});
		}
	}
}
