/*
 * Stores a single count from the count key in itemCount, with its current value passed along.
 */
using FrameWork;
using System.Collections.Generic;

namespace Monster
{
	public class RedPacketTurntableVo : BaseVo
	{
		public int itemCount;

		public RedPacketTurntableVo ()
		{
			
		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			itemCount = getInt ("count", itemCount);
		}
	}
}
