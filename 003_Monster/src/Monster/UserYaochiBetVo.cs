/*
 * Holds one bet option: an integer id, a name, and a value read as a long.
 */
using System.Collections.Generic;
using LitJson;
using FrameWork;
using game.service.starter.basis;
using UnityEngine;

namespace Monster
{
    public class UserYaochiBetVo : BaseVo
	{
		public int id;
		public string bet_name;
		public long bet_val;


        public UserYaochiBetVo()
		{
		}

		public override void read(Dictionary<string, string> data)
		{
			base.read(data);
			this.id = this.getInt("id", this.id);
			// The key is name, not bet_name.
			this.bet_name = this.getStr("name", this.bet_name);
			this.bet_val = this.getLong("bet_val", this.bet_val);
		}
	}
}
