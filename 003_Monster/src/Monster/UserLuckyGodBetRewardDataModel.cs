/*
 * Exposes the lucky-god bet reward data as topVo, which stays null until the server fills it.
 */
using FrameWork;
using Msg;
namespace Monster
{
	public class UserLuckyGodBetRewardDataModel : Model<UserLuckyGodBetRewardDataModel>
	{
		public UserLuckyGodBetRewardDataModel()
		{
		}

		public UserGodBetRewardDataVo topVo { 
			get {
				return _firstVo as UserGodBetRewardDataVo;
			}
		}
	}
}
