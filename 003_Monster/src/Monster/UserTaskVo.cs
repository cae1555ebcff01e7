/*
 * Holds one task entry for a user; read fills ten fields from the raw data, four as text and six
 * as integers.
 */
using System.Collections.Generic;
using LitJson;
using FrameWork;
using game.service.starter.basis;
using UnityEngine;

namespace Monster
{
	public class UserTaskVo : BaseVo
	{
//		task_id        : int,        #任务Id user_task id
//		rewards        : string,     #奖励信息
//		reward_date    : string,     #奖励领取的日期
//		is_get         : int,        #是否领取奖励
//		task_type      : string,     #任务分类类型 DailyTask.CategoryType
//		is_finish      : int,        #完成情况
//		create_time    : string      #时间

		public int id;
		public int user_id;
		public int task_id;
		/// <summary>
		/// The reward text is stored as received; no parsing happens here.
		/// </summary>
		public string rewards;
		public string reward_date;
		public int is_get;
		public string task_type;
		public int is_finish;
		public string create_time;
		/// <summary>
		/// This field is missing from the header comment, but it is read with getInt just like
		/// is_get and is_finish.
		/// </summary>
		public int is_share_finish;

		public UserTaskVo()
		{
		}

		/// <summary>
		/// Dates and times stay strings; nothing here converts them.
		/// </summary>
		public override void read(Dictionary<string, string> data)
		{
			base.read(data);

			this.id = this.getInt("id", this.id);
			this.user_id = this.getInt("user_id", this.user_id);
			this.task_id = this.getInt("task_id", this.task_id);
			this.rewards = this.getStr("rewards", this.rewards);
			this.reward_date = this.getStr("reward_date", this.reward_date);
			this.is_get = this.getInt("is_get", this.is_get);
			this.task_type = this.getStr("task_type", this.task_type);
			this.is_finish = this.getInt("is_finish", this.is_finish);
			this.create_time = this.getStr("create_time", this.create_time);
			this.is_share_finish = this.getInt("is_share_finish", this.is_share_finish);
		}
	}
}
