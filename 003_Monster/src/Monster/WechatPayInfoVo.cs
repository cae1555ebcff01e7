/*
 * Holds the fields of a WeChat Pay order response as strings. read copies twelve keys with the
 * same names, each with string.Empty as its default, and no value is parsed or checked here.
 */
using System.Collections.Generic;
using LitJson;
using FrameWork;
using game.service.starter.basis;
using UnityEngine;

namespace Monster
{
	public class WechatPayInfoVo : BaseVo
	{ 
		public string appid;

		public string mch_id;

		public string nonce_str;

		public string prepay_id;

		public string result_code;

		public string return_code;

		public string return_msg;

		public string sign;

		public string trade_type;

		/// <summary>
		/// timestamp stays as text, not a number.
		/// </summary>
		public string timestamp;

		public string package;

		/// <summary>
		/// sign and sign2 are read from separate keys and kept apart.
		/// </summary>
		public string sign2;

		public WechatPayInfoVo()
		{
		}

		public override void read(Dictionary<string, string> data)
		{
			base.read(data);

			this.appid = this.getStr("appid", string.Empty);
			this.mch_id = this.getStr("mch_id", string.Empty);
			this.nonce_str = this.getStr("nonce_str", string.Empty);
			this.prepay_id = this.getStr("prepay_id", string.Empty);
			this.result_code = this.getStr("result_code", string.Empty);
			this.return_code = this.getStr("return_code", string.Empty);
			this.return_msg = this.getStr("return_msg", string.Empty);
			this.sign = this.getStr("sign", string.Empty);
			this.trade_type = this.getStr("trade_type", string.Empty);
			this.timestamp = this.getStr("timestamp", string.Empty);
			this.package = this.getStr("package", string.Empty);
			this.sign2 = this.getStr("sign2", string.Empty);
		}
	}
}
