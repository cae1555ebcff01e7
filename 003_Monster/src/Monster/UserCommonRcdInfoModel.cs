/*
 * Holds common record info and forwards getWarRedpacket events to
 * MonsterCommonModel.getCommonRedReward with the event's id and no callback. After every read it
 * broadcasts UPDATE_COMMON_RED_INFO through updateEvent, which other code can also call directly.
 */
namespace Monster
{
    using FrameWork;
    
    public class UserCommonRcdInfoModel : Model<UserCommonRcdInfoModel>
    {
        private UserCommonRcdInfoModel()
        {
            onEvent(E_Cmd.getWarRedpacket, getReward);
        }

        void getReward(int id)
        {
            MonsterCommonModel.Self.getCommonRedReward(id, null);
        }

        /// <summary>
        /// Created empty on first access when nothing has been read yet.
        /// </summary>
        public UserCommonRcdInfoVo Vo
        {
            get
            {
                if (_firstVo == null) _firstVo = new UserCommonRcdInfoVo();
                return _firstVo as UserCommonRcdInfoVo;
            }
        }

        public void updateEvent()
        {
            sendEvent(EventConst.UPDATE_COMMON_RED_INFO);
        }

        protected override void read<V>(System.Collections.Generic.Dictionary<string, string> dict)
        {
            base.read<V>(dict);
            updateEvent();
        }
    }
}
