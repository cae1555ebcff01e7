/*
 * Finds magic tree reward rows by id or by gold spent, scanning every stored row and casting each
 * to ConfigMagicTreeRewardVo. The spend lookups pick the next reward tier, which is the row with
 * the smallest gold_cost still above the amount spent. getSpendConfId runs the same search as
 * getDataBySpend and turns the chosen row's id into a small index.
 */
using System.Collections.Generic;
using FrameWork;

namespace Monster
{
    /// <summary>
    /// 配置表数据: 消费奖励配置
    /// </summary>
    public class ConfigMagicTreeRewardModel : Model<ConfigMagicTreeRewardModel>
    {
        /// <summary>
        /// 根据ID获得数据
        /// </summary>
        /// <param name="id"></param>
        public ConfigMagicTreeRewardVo getDataById(int id)
        {
            // Linear scan that matches on the vo's own id field rather than the dictionary key,
            // and returns the first match or null.
            foreach (KeyValuePair<int, BaseVo> pair in BaseVos)
            {
                ConfigMagicTreeRewardVo vo = pair.Value as ConfigMagicTreeRewardVo;
                if (vo.id == id)
                {
                    return vo;
                }
            }
            return null;
        }

        /// <summary>
        /// 根据消费获得数据
        /// </summary>
        /// <param name="spend"></param>
        public ConfigMagicTreeRewardVo getDataBySpend(long spend)
        {
            ConfigMagicTreeRewardVo confVo = null;
            foreach (KeyValuePair<int, BaseVo> pair in BaseVos)
            {
                ConfigMagicTreeRewardVo vo = pair.Value as ConfigMagicTreeRewardVo;
                // The comparison is strict, so a tier whose cost equals spend counts as reached.
                // With costs 100, 500 and 1000 and spend 500, the result is the 1000 row. When
                // spend is at or above every cost, the result is null.
                if (vo.gold_cost > spend)
                {
                    if (confVo == null)
                    {
                        confVo = vo;
                    }
                    else if (vo.gold_cost < confVo.gold_cost)
                    {
                        confVo = vo;
                    }
                }
            }
            return confVo;
        }

        /// <summary>
        /// 根据消费获得ID
        /// </summary>
        /// <param name="spend"></param>
        public int getSpendConfId(long spend)
        {
            ConfigMagicTreeRewardVo confVo = null;
            foreach (KeyValuePair<int, BaseVo> pair in BaseVos)
            {
                ConfigMagicTreeRewardVo vo = pair.Value as ConfigMagicTreeRewardVo;
                if (vo.gold_cost > spend)
                {
                    if (confVo == null)
                    {
                        confVo = vo;
                    }
                    else if (vo.gold_cost < confVo.gold_cost)
                    {
                        confVo = vo;
                    }
                }
            }
            // The chosen id minus 101800 is returned, so id 101803 gives 3. When no tier is left
            // above spend, the result is 1.
            return confVo != null ? confVo.id - 101800 : 1;
        }
    }
}
