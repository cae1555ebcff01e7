/*
 * Requests share details from the server. It passes the title, content, link, title link and image
 * link held in Vo to the ShareSDK shareToFriend call.
 */
using System;
using FrameWork;
using UnityEngine;
namespace Monster
{
	public class ShareModel: Model<ShareModel>
	{
		public ShareModel():base()
		{
		}

		public ShareInfoVo Vo
		{
			get
			{
				if(_firstVo == null)
				{
					_firstVo = new ShareInfoVo();
				}
				return _firstVo as ShareInfoVo;
			}
		}
		
		public void queryShareInfo()
		{
			sendMsg("Index/Share/share_info");
		}

		public void toShare(cn.sharesdk.unity3d.PlatformType type)
		{
			GameConfig.sharesdk.shareToFriend(Vo.title,Vo.content,Vo.share_url,type,Vo.titleurl,Vo.imageurl);
		}
		
		/// <summary>
		/// Same call as toShare, with the platform fixed to QQ.
		/// </summary>
		public void toShareQQ()
		{
			cn.sharesdk.unity3d.PlatformType pltformtype=cn.sharesdk.unity3d.PlatformType.QQ;
			GameConfig.sharesdk.shareToFriend(Vo.title,Vo.content,Vo.share_url,pltformtype,Vo.titleurl,Vo.imageurl);
		}
	}
}
