/*
 * Returns a happy-trial config row by id, and gives null when the id is not among the stored
 * values.
 */
using UnityEngine;
using FrameWork;

namespace Monster
{
    /// <summary>
    /// 配置表数据: 纯粹为快乐试炼配置的model
    /// </summary>
    public class GameConfigHappyJoyModel : Model<GameConfigHappyJoyModel>
    {
        /// <summary>
        /// 获取数据
        /// </summary>
        public GameConfigHappyJoyVo getData(int id)
        {
            if (!BaseVos.ContainsKey(id))
            {
                return null;
            }
            return BaseVos[id] as GameConfigHappyJoyVo;
        }
    }
}
