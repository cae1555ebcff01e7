/*
 * Holds honor god limit rank entries. Before each response is read, beforeRead empties BaseVos on
 * the Self instance so the stored list is replaced rather than extended. After a successful
 * receive it dispatches UPDATE_HONOR_GOLD_LIMIT_RANK_DATA. The read override only forwards to the
 * base.
 */
namespace Monster
{
    using FrameWork.Core;
    using FrameWork;
    
    public class UserHonorGodLimitRankModel : Model<UserHonorGodLimitRankModel>
    {
        public UserHonorGodLimitRankModel()
        {
        }
        protected override void read<V>(System.Collections.Generic.Dictionary<string, string> dict)
        {
            base.read<V>(dict);
        }

        protected override void beforeRead(string serverCmd, string requestCmd)
        {
            // Clearing before base.beforeRead leaves only the incoming entries in BaseVos.
            Self.clearAllData();
            base.beforeRead(serverCmd, requestCmd);
        }

        //清除所有数据
        public void clearAllData()
        {
            BaseVos.Clear();
        }

        protected override void recvDataSuccess()
        {
            base.recvDataSuccess();
            EventManager.dispatchEvent("UPDATE_HONOR_GOLD_LIMIT_RANK_DATA");
        }
    }
}
