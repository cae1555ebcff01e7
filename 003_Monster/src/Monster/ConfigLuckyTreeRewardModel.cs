/*
 * Looks up reward rows of type ConfigMagicTreeRewardVo held in the model's BaseVos, either by id
 * or by the gold spent so far. Both spend lookups pick the row with the smallest gold_cost that is
 * still strictly above the spend, which is the next threshold not yet reached.
 */
using FrameWork;
using UnityEngine;

namespace Monster
{
    public class ConfigLuckyTreeRewardModel : Model<ConfigLuckyTreeRewardModel>
    {
        public ConfigLuckyTreeRewardModel() : base() { }

        public ConfigMagicTreeRewardVo getDataById(int id)
        {
            foreach (var temp in BaseVos)
            {
                var vo = temp.Value as ConfigMagicTreeRewardVo;
                if (vo.id == id)
                {
                    return vo;
                }
            }
            return null;
        }
        /// <summary>
        /// Example: with costs 100, 200 and 300, a spend of 150 gives the 200 row, and a spend of
        /// 300 or more gives null because every cost is at or below it.
        /// </summary>
        public ConfigMagicTreeRewardVo getDataBySpend(long spend)
        {
            ConfigMagicTreeRewardVo data = null;
            foreach (var temp in BaseVos)
            {
                var vo = temp.Value as ConfigMagicTreeRewardVo;
                if (vo.gold_cost <= spend)
                {
                    continue;
                }
                if (data == null)
                {
                    data = vo;
                }
                else if (vo.gold_cost < data.gold_cost)
                {
                    data = vo;
                }
            }
            return data;
        }

        /// <summary>
        /// Runs the same search as getDataBySpend but returns the row id minus 101800, so id 101803
        /// gives 3. It returns 1 when no threshold is left above the spend.
        /// </summary>
        public int getSpendConfId(long spend)
        {
            ConfigMagicTreeRewardVo data = null;
            foreach (var temp in BaseVos)
            {
                var vo = temp.Value as ConfigMagicTreeRewardVo;
                if (vo.gold_cost <= spend)
                {
                    continue;
                }
                if (data == null)
                {
                    data = vo;
                }
                else if (vo.gold_cost < data.gold_cost)
                {
                    data = vo;
                }
            }
            if (data != null)
            {
                return data.id - 101800;
            }
            else
            {
                return 1;
            }
        }
    }
}
