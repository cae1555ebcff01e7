/*
 * Holds the day record and sends refreshDayTaskUI after each successful receive.
 * isGetActivityReward reports whether an activity value is already a key in finish_activity.
 */
namespace Monster
{
    using FrameWork;
    
    public class UserDayRecordModel : Model<UserDayRecordModel>
    {
        public UserDayRecordModel()
        {
        }
        public UserDayRecordVo Vo
        {
            get
            {
                if (_firstVo == null) _firstVo = new UserDayRecordVo();
                return _firstVo as UserDayRecordVo;
            }
        }

        protected override void recvDataSuccess()
        {
            base.recvDataSuccess();
            sendEvent(E_Cmd.refreshDayTaskUI);
        }

        public bool isGetActivityReward(int activityVal)
        {
            // False when finish_activity is null; for example with keys 20 and 40, 40 is true and
            // 60 false.
            return Vo.finish_activity != null && Vo.finish_activity.ContainsKey(activityVal);
        }
    }
}
