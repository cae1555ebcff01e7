/*
 * Collects magic tree egg history entries in hisList and exposes a Vo created empty on first
 * access.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using Msg;
namespace Monster
{
	public class UserMagicTreeEggHistoryModel : Model<UserMagicTreeEggHistoryModel>
	{
		public List<UserMagicTreeEggHistoryVo>  hisList;
		private UserMagicTreeEggHistoryModel()
		{
			hisList = new List<UserMagicTreeEggHistoryVo> ();
		}
		/// <summary>
		/// An entry already found by List.Contains, which uses the entry type's Equals, is not
		/// added again.
		/// </summary>
		public void addData (UserMagicTreeEggHistoryVo data) {
			if (!hisList.Contains (data)) {
				hisList.Add (data);
			}
		}
		
		public UserMagicTreeEggHistoryVo Vo { 
			get {
				if (_firstVo == null) {
					_firstVo = new UserMagicTreeEggHistoryVo ();
				}
				return _firstVo as UserMagicTreeEggHistoryVo;
			}
		}
	}
}
