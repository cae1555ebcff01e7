/*
 * Holds common kill info, created empty on first access, and after every read broadcasts
 * UPDATE_COMMON_RED_INFO so listeners can redraw.
 */
namespace Monster
{
    using FrameWork;
    
    public class UserCommonKillInfoModel : Model<UserCommonKillInfoModel>
    {
        public UserCommonKillInfoModel()
        {
        }
        public UserCommonKillInfoVo Vo
        {
            get
            {
                if (_firstVo == null) _firstVo = new UserCommonKillInfoVo();
                return _firstVo as UserCommonKillInfoVo;
            }
        }

        protected override void read<V>(System.Collections.Generic.Dictionary<string, string> dict)
        {
            base.read<V>(dict);
            // Sent after base.read so listeners see the newly read values.
            sendEvent(EventConst.UPDATE_COMMON_RED_INFO);
        }
    }
}
