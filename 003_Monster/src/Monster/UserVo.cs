/*
 * Reads the logged-in user's profile and then shares it. The same raw data is passed on to the
 * player model, and the token and user id are copied into HttpClient statics.
 */
using System.Collections.Generic;
using LitJson;
using FrameWork;
using game.service.starter.basis;
using UnityEngine;

namespace Monster
{
	public class UserVo : BaseVo
	{
		public string platformUid;
		public string platformName;
		public string platformType;
		public string phone;
		public string realName;
		public string idNumber;
		public int renameCount;
		public string mark;
		public string token;
		public long power;
		public int common_level;

		public UserVo()
		{
		}

		public override void read(Dictionary<string, string> data)
		{
			base.read(data);

			// Several keys differ from the field names, for example platform_name, token_uuid and
			// rename_count.
			this.platformName = this.getStr("platform_name", this.platformName);
			this.platformUid = this.getStr("platform_uid", this.platformUid);
			this.platformType = this.getStr("platform_type", this.platformType);
			this.phone = this.getStr("phone", this.phone);
			this.realName = this.getStr("realName", this.realName);
			this.idNumber = this.getStr("idNumber", this.idNumber);
			this.mark = this.getStr("mark", this.mark);
			this.token = this.getStr("token_uuid", this.token);
			this.renameCount = this.getInt("rename_count", this.renameCount);
			this.common_level = this.getInt("common_level", this.common_level);
			this.power = this.getLong("power", this.power);

			Model<PlayerModel>.Self.Vo.init(data);

			// This must follow the token read above; otherwise HttpClient would receive the
			// previous value.
			HttpClient.token = this.token;
			HttpClient.userId = UserId.ToString();

		}
	}

}
