/*
 * Returns a gold weapon config row by indexing the stored values with the id and casting to
 * GAME_CONFIG_GOLD_WEAPON_VO.
 */
using UnityEngine;
using FrameWork;

namespace Monster
{
    /// <summary>
    /// 配置表数据: 金币武器配置
    /// </summary>
    public class GameConfigGoldWeaponModel : Model<GameConfigGoldWeaponModel>
    {
        /// <summary>
        /// 得到一个数据
        /// </summary>
        public GAME_CONFIG_GOLD_WEAPON_VO getData(int id)
        {
            return BaseVos[id] as GAME_CONFIG_GOLD_WEAPON_VO;
        }
    }
}
