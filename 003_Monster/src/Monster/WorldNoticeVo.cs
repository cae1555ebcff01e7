/*
 * Holds one chat notice and hands itself to WorldNoticeModel at the end of read.
 */
using System.Collections.Generic;
using LitJson;
using FrameWork;
using game.service.starter.basis;
using UnityEngine;

namespace Monster
{
	/** 私聊信息 */
	public class WorldNoticeVo : BaseVo
	{
		// 	msg,主要内容
// 	talk_type,     聊天频道       世界/私聊/公会频道
// 	create_time,创建时间
// 	sender_id,发送者id
// 	avatar,玩家头像
// 	avatar_border,头像框


		public string sender_id;
		public string msg;
		public string avatar;
		public string avatar_border;
		public string talk_type;
		/// <summary>
		/// create_time is a long read with getLong; create_date is kept separately as text.
		/// </summary>
		public long create_time;
		public string create_date;

		public WorldNoticeVo()
		{
		}

		public override void read(Dictionary<string, string> data)
		{
			base.read(data);

			// sender_id defaults to "0", and the other text fields default to string.Empty.
			this.sender_id = this.getStr("sender_id", "0");
			this.msg = this.getStr("msg", string.Empty);
			this.avatar = this.getStr("avatar", string.Empty);
			this.avatar_border = this.getStr("avatar_border", string.Empty);
			this.talk_type = this.getStr("talk_type", string.Empty);
			this.create_time = this.getLong("create_time", this.create_time);
			this.create_date = this.getStr("create_date", string.Empty);


			// Called only after every field is set, so the model receives a fully read object.
			Model<WorldNoticeModel>.Self.addData(this);

		}

	}
}
