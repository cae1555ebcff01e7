/*
 * Looks up the honor god reward configs held in BaseVos, either by id or by the amount of gold
 * spent.
 */
using System.Collections.Generic;
using FrameWork;

namespace Monster
{
	public class ConfigHonorGodRewardModel : Model<ConfigHonorGodRewardModel>
	{
		public ConfigHonorGodRewardModel()
		{
		}

        public  ConfigHonorGodRewardVo getDataById(int id){
           
			foreach (KeyValuePair<int, BaseVo> vo in BaseVos)
			{
                ConfigHonorGodRewardVo data = vo.Value as ConfigHonorGodRewardVo;
                if(data.id == id){
                   return data;
                }
			}
            return null;
        }

        /// <summary>
        /// Returns the config with the lowest gold_cost that is still above spend. For example,
        /// with costs 200, 800 and 2000, a spend of 199 gives the 200 entry, and a spend of 2000 or
        /// more gives null.
        /// </summary>
        public ConfigHonorGodRewardVo getDataBySpend(long spend)
        {
            ConfigHonorGodRewardVo resConf = null;

            foreach (KeyValuePair<int, BaseVo> vo in BaseVos)
            {
                ConfigHonorGodRewardVo conf = vo.Value as ConfigHonorGodRewardVo;
                if (conf.gold_cost > spend)
                {
                    if (resConf == null)
                    {
                        resConf = conf;
                    }
                    else if (conf.gold_cost < resConf.gold_cost)
                    {
                        resConf = conf;
                    }
                }
            }
            return resConf;
        }

		/// <summary>根据花费数， 获取礼包ID 	从100900开始</summary>
		public int getSpendConfId(long spend)
		{
			// Chooses the same config as getDataBySpend but returns its id minus 100900, so id
			// 100905 gives 5. When no config costs more than spend it returns 1.
			ConfigHonorGodRewardVo resConf = null;

			foreach (KeyValuePair<int, BaseVo> vo in BaseVos)
			{
				ConfigHonorGodRewardVo conf = vo.Value as ConfigHonorGodRewardVo;
				if (conf.gold_cost > spend)
				{
					if (resConf == null)
					{
						resConf = conf;
					}
					else if (conf.gold_cost < resConf.gold_cost)
					{
						resConf = conf;
					}
				}
			}

			if (resConf != null)
			{
				return resConf.id - 100900;
			}
			return 1;
		}

	}
}
