/*
 * Looks up the lucky fruit reward configs held in BaseVos, either by id or by the amount of gold
 * spent.
 */
using System.Collections.Generic;
using FrameWork;

namespace Monster
{
	public class ConfigLuckyFruitRewardModel : Model<ConfigLuckyFruitRewardModel>
	{
		public ConfigLuckyFruitRewardModel()
		{
		}

        public  ConfigLuckyFruitRewardVo getDataById(int id){
           
			foreach (KeyValuePair<int, BaseVo> vo in BaseVos)
			{
                ConfigLuckyFruitRewardVo data = vo.Value as ConfigLuckyFruitRewardVo;
                if(data.id == id){
                   return data;
                }
			}
            return null;
        }

        /// <summary>
        /// Picks the next tier above spend: the config with the smallest gold_cost strictly greater
        /// than spend. For example, with costs 50, 300 and 900, a spend of 300 gives the 900 entry,
        /// and a spend of 900 or more gives null.
        /// </summary>
        public ConfigLuckyFruitRewardVo getDataBySpend(long spend)
        {
            ConfigLuckyFruitRewardVo resConf = null;

            foreach (KeyValuePair<int, BaseVo> vo in BaseVos)
            {
                ConfigLuckyFruitRewardVo conf = vo.Value as ConfigLuckyFruitRewardVo;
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

		/// <summary>根据花费数， 获取礼包ID 	从100800开始</summary>
		public int getSpendConfId(long spend)
		{
			// Chooses the same config as getDataBySpend but returns it as an offset from 100800,
			// so id 100802 gives 2. When nothing costs more than spend it returns 1.
			ConfigLuckyFruitRewardVo resConf = null;

			foreach (KeyValuePair<int, BaseVo> vo in BaseVos)
			{
				ConfigLuckyFruitRewardVo conf = vo.Value as ConfigLuckyFruitRewardVo;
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
				return resConf.id - 100800;
			}
			return 1;
		}

	}
}
