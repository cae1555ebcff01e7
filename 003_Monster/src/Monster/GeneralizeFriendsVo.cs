/*
 * Fills one invited-friend record from a string dictionary of response fields, then registers it
 * with the GeneralizeFriendsModel singleton through setFriendList. read calls base.read first,
 * then copies keys such as invite_type, invite_uid and head_url into fields. Each getter gets the
 * field's own current value as its second argument.
 */
using FrameWork;
using System.Collections.Generic;

namespace Monster
{
	public class GeneralizeFriendsVo: BaseVo
	{
		public int id;
		public int userId;
		public int inviteType; //邀请方式 1-直接分享 2-见吐槽复制 3-@
		public string inviteOpenid; //微信号
		public long inviteUid; //游戏号
		public int taskFinish; 
		public int isMatching;// 为1表示邀请专送活动
		public string createDate;
		public string userName;
		public int vip;
		public string mark;
		public string avatar;
		public string avatarBorder;
		public string headUrl;

		public GeneralizeFriendsVo ()
		{
		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			id = getInt ("id", id);
			userId = getInt ("user_id", userId);
			inviteType = getInt ("invite_type", inviteType);
			inviteOpenid = getStr ("invite_openid", inviteOpenid);
			inviteUid = getLong ("invite_uid", inviteUid);
			taskFinish = getInt ("task_finish", taskFinish);
			isMatching = getInt ("is_matching", isMatching);
			createDate = getStr ("create_date", createDate);
			userName = getStr ("user_name", userName);
			vip = getInt ("vip", vip);
			mark = getStr ("mark", mark);
			avatar = getStr ("avatar", avatar);
			avatarBorder = getStr ("avatar_border", avatarBorder);
			headUrl = getStr ("head_url", headUrl);
			// This runs after every field is set, so the model receives a fully filled record.
			// Each read call hands the same instance over again.
			Model<GeneralizeFriendsModel>.Self.setFriendList(this);
		}
	}
}
