/*
 * Holds god limit rank entries. beforeRead empties BaseVos before each response is read, so the
 * stored list is replaced rather than extended. After a successful receive it dispatches
 * UPDATE_GOLD_LIMIT_RANK_DATA.
 */
namespace Monster
{
    using FrameWork.Core;
    using FrameWork;
    
    public class UserGodLimitRankModel : Model<UserGodLimitRankModel>
    {
        public UserGodLimitRankModel()
        {
            
        }

        protected override void beforeRead(string serverCmd, string requestCmd)
        {
            // Clearing before base.beforeRead leaves only the incoming entries in BaseVos.
            clearAllData();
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
            EventManager.dispatchEvent("UPDATE_GOLD_LIMIT_RANK_DATA");
        }
    }
}
