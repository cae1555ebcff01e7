/*
 * Exposes the red packet swap record as Vo, created empty on first access so readers never get
 * null.
 */
using FrameWork;
using Msg;
namespace Monster
{
	public class UserRedPackSwapRecordModel : Model<UserRedPackSwapRecordModel>
	{
		#region 基础设置
		public UserRedPackSwapRecordModel()
		{
		}

		public UserRedPackSwapRecordVo Vo { 
			get {
				if (_firstVo == null) {
					_firstVo = new UserRedPackSwapRecordVo ();
				}
				return _firstVo as UserRedPackSwapRecordVo;
			}
		}
		#endregion
	}
}
