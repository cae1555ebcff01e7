/*
 * Holds bet drop-item data and, after each read, announces a nonzero view_bet_reward_gold through
 * SHOW_FIGHT_BET_REWARD. The amount is then reset to 0 so the same value is not announced again
 * unless a later read sets it. sendReward posts the monster id, weapon level and common type.
 */
namespace Monster
{
    using FrameWork;
    
    public class UserBetCommonDropItemModel : Model<UserBetCommonDropItemModel>
    {
        public UserBetCommonDropItemModel()
        {
        }
        public UserBetCommonDropItemVo Vo
        {
            get
            {
                // Not created lazily; null until data has been read.
                return _firstVo as UserBetCommonDropItemVo;
            }
        }

        protected override void read<V>(System.Collections.Generic.Dictionary<string, string> dict)
        {
            base.read<V>(dict);
            if (Vo.view_bet_reward_gold > 0)
            {
                NewGameEventManager.DispatchEvent("SHOW_FIGHT_BET_REWARD", Vo.view_bet_reward_gold);
                Vo.view_bet_reward_gold = 0;
            }
        }

        public void sendReward(string monster_only_id, string common_type, int weapon_level)
        {
            // The reply callback does nothing; any result arrives through read.
            sendMsg("Index/Common/betreward", () =>
            { // 领取
            }, "only_id", monster_only_id, "weapon_level", weapon_level, "common_type", common_type);
        }
    }
}
