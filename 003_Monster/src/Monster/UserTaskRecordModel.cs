/*
 * Exposes the model's first record as a UserTaskRecordVo, creating an empty one on first access
 * when none is set.
 */
namespace Monster
{
	public class UserTaskRecordModel:FrameWork.Model<UserTaskRecordModel>
	{
		public UserTaskRecordModel ()
		{

		}

		public UserTaskRecordVo Vo
		{
			get{
				if(_firstVo == null)
				{
					_firstVo=new UserTaskRecordVo();
				}	
				return (UserTaskRecordVo)_firstVo;
			}
		}
	}
}
