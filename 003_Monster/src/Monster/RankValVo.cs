/*
 * Reads a rank value string for a user. id and user_id get 0 instead of their prior values as the
 * getter's second argument.
 */
using FrameWork;
using System.Collections.Generic;

namespace Monster
{
	public class RankValVo : BaseVo
	{
		public int id;
		public int user_id;
		public string rankVal;

		public RankValVo ()
		{
			
		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			id = getInt ("id", 0);
			user_id = getInt ("user_id", 0);
			rankVal = getStr ("rank_val", rankVal);
		}
	}
}
