/*
 * Parses one mail record, including its reward string and its read and claimed flags, then passes
 * it to MailModel.updateMail. IsGetReadWard tells whether anything is left to claim.
 */
using System.Collections.Generic;
using FrameWork;
using LitJson;

namespace Monster
{
	public class MailVo : BaseVo
	{
		public int id;
		public int userId;
		public string title;
		public string msg;
		public string mailType;
		public int isRead;
		public string reward;
		public int isGet;
		public string getRewardDate;
		public string createTime;
		public string sendDate;
		public int groupId;

		public MailVo ()
		{
			
		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			id = getInt ("id", id);
			userId = getInt ("user_id", userId);
			title = getStr ("title", title);
			msg = getStr ("msg", msg);
			mailType = getStr ("mail_type", mailType);
			isRead = getInt ("is_read", isRead);
			// The rewards key feeds the singular reward field.
			reward = getStr ("rewards", reward);
			isGet = getInt ("is_get", isGet);
			getRewardDate = getStr ("get_reward_date", getRewardDate);
			createTime = getStr ("create_time", createTime);
			sendDate = getStr ("send_date", sendDate);
			groupId = getInt ("group_mail_id", groupId);

			Model<MailModel>.Self.updateMail (this);
		}

		public bool IsGetReadWard {
			get {
				// True when isGet is positive or the reward string is null or empty. For example,
				// isGet 0 with reward "" still counts as claimed, because there is nothing to get.
				bool isGetReward = isGet > 0 || string.IsNullOrEmpty(reward);
				return isGetReward;
			}
		}
	}
}
