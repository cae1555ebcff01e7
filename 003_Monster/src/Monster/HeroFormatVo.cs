/*
 * Stores the four seat strings of a user's hero lineup. read hands off to updateData after
 * base.read.
 */
using FrameWork;
using UnityEngine;
using System.Collections.Generic;

namespace Monster
{
	public class HeroFormatVo : BaseVo
	{
		public int id;
		public int user_id;
		public string seat1;
		public string seat2;
		public string seat3;
		public string seat4;

		public HeroFormatVo ()
		{
		
		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			updateData ();
		}

		private void updateData ()
		{
			user_id = getInt ("user_id", user_id);
			// Seats are kept as the raw strings from the response; nothing parses them here.
			seat1 = getStr ("seat1", seat1);
			seat2 = getStr ("seat2", seat2);
			seat3 = getStr ("seat3", seat3);
			seat4 = getStr ("seat4", seat4);
		}
	}
}
