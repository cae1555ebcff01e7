/*
 * Exposes the lucky-god state from the server as Vo, which is null until a reply arrives.
 */
using FrameWork;
using Msg;
namespace Monster
{
	public class UserLuckyGodModel : Model<UserLuckyGodModel>
	{
		#region 基础设置
		public UserLuckyGodModel()
		{
		}

		public UserGodVo Vo { 
			get {
				return _firstVo as UserGodVo;
			}
		}
		#endregion
	}
}
