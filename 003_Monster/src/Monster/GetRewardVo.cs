/*
 * Reads only id and user_id, passing 0 instead of the field's prior value as the getter's second
 * argument.
 */
using System.Collections.Generic;
using FrameWork;
using Main;

namespace Monster
{
	public class GetRewardVo: BaseVo
	{
		public int id;
		public int user_id;

		public GetRewardVo ()
		{
		}

		public override void read (Dictionary<string,string> data)
		{
			base.read (data);
			id = getInt ("id", 0);
			user_id = getInt ("user_id", 0);
		}
	}
}
