/*
 * Tracks the magic tree red-packet state: it keeps in PlayerPrefs whether the home red dot shows,
 * requests tree info, and swaps red packets when GREENFRUIT_GET_RED fires with type "3". After
 * data arrives or a swap succeeds it sends GREENFRUIT_REFRESH_RED_PROCESS so views can redraw
 * progress.
 */
using System;
using FrameWork;
using Msg;
using UnityEngine;
namespace Monster
{
	public class UserMagicTreeDataRedModel : Model<UserMagicTreeDataRedModel>
	{
		
		//显示魔法灯首页红点
		public int showMagicTreeRedInfo = 1;
		public UserMagicTreeDataRedModel()
		{
           
			onEvent(E_Cmd.GREENFRUIT_GET_RED,getGoldRankRedpacket);
			 // Loads the saved flag, falling back to 1 when nothing has been stored yet.
			 showMagicTreeRedInfo = PlayerPrefs.GetInt ("showMagicTreeRedInfo", showMagicTreeRedInfo);	
		}
		protected override void recvDataSuccess ()
		{
			sendEvent(E_Cmd.GREENFRUIT_REFRESH_RED_PROCESS);
		}
		private void getGoldRankRedpacket(object redId,object type)
		{
			// Only type "3" is handled and other types do nothing. The BagModel type is set to
			// redPacket before the request so popReward later runs with it.
			if((string)type =="3")
			{
				Model<BagModel>.Self.Type =E_RecordRes.redPacket;
				sendMsg ("Index/Tree/swap_red", (bool isErr) => {
					if (!isErr) {
						Model<BagModel>.Self.popReward ();
						sendEvent(E_Cmd.GREENFRUIT_REFRESH_RED_PROCESS);
					}
				}, "red_id", redId);
				return;
			}

		}
		public void saveTagLocal(int isShow)
		{
			showMagicTreeRedInfo=isShow;
			PlayerPrefs.SetInt("showMagicTreeRedInfo", showMagicTreeRedInfo);
		}
		public UserMagicTreeDataRedVo Vo { 
			get {
				if (_firstVo == null) {
					_firstVo = new UserMagicTreeDataRedVo ();
				}
				return _firstVo as UserMagicTreeDataRedVo;
			}
		}

		/// <summary>
		/// cb is called without a null check, so callers must pass one.
		/// </summary>
		public void getInfo (Action cb) {

			sendMsg ("Index/Tree/info", () => {
				cb ();
			});
		}
	}
}
