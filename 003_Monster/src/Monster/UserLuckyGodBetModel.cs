/*
 * Exposes the lucky-god bet info as a Vo and requests it from the server, running an optional
 * callback once the reply is handled.
 */
using System;
using FrameWork;
using Msg;
namespace Monster
{
	public class UserLuckyGodBetModel : Model<UserLuckyGodBetModel>
	{
		#region 基础设置
		public UserLuckyGodBetModel()
		{
		}

		/// <summary>
		/// Returns null until a reply has filled _firstVo, because no empty object is created here.
		/// </summary>
		public UserGodBetVo Vo { 
			get {
				return _firstVo as UserGodBetVo;
			}
		}

		public void getGodBetInfo (Action cb =  null ) {
			sendMsg ("Index/Luckygod/betinfo", () => {
				if (cb != null) {
					cb ();
				}
			});
		}
		#endregion
	}
}
