/*
 * Exposes the model's first record as a UserTaskMonthVo, creating an empty one on first access
 * when none is set.
 */
namespace Monster
{
	public class UserTaskMonthModel:FrameWork.Model<UserTaskMonthModel>
	{
		public UserTaskMonthModel ()
		{

		}

		public UserTaskMonthVo Vo
		{
			get{
				if(_firstVo == null)
				{
					_firstVo=new UserTaskMonthVo();
				}	
				return (UserTaskMonthVo)_firstVo;
			}
		}
	}
}
