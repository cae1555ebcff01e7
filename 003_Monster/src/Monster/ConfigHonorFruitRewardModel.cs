/*
 * Looks up the honor fruit reward configs held in BaseVos, either by id or by the amount of gold
 * spent.
 */
using System.Collections.Generic;
using FrameWork;

namespace Monster
{
	public class ConfigHonorFruitRewardModel : Model<ConfigHonorFruitRewardModel>
	{
		public ConfigHonorFruitRewardModel()
		{
		}

        public  ConfigHonorFruitRewardVo getDataById(int id){
           
			foreach (KeyValuePair<int, BaseVo> vo in BaseVos)
			{
                ConfigHonorFruitRewardVo data = vo.Value as ConfigHonorFruitRewardVo;
                if(data.id == id){
                   return data;
                }
			}
            return null;
        }

        /// <summary>
        /// Picks the config with the smallest gold_cost that is strictly above spend, that is, the
        /// next tier not yet reached. For example, with costs 100, 500 and 1000, a spend of 500
        /// gives the 1000 entry, and a spend of 1000 or more gives null.
        /// </summary>
        public ConfigHonorFruitRewardVo getDataBySpend(long spend)
        {
            ConfigHonorFruitRewardVo resConf = null;

            foreach (KeyValuePair<int, BaseVo> vo in BaseVos)
            {
                ConfigHonorFruitRewardVo conf = vo.Value as ConfigHonorFruitRewardVo;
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
			// so id 100803 gives 3. When no tier lies above spend it returns 1.
			ConfigHonorFruitRewardVo resConf = null;

			foreach (KeyValuePair<int, BaseVo> vo in BaseVos)
			{
				ConfigHonorFruitRewardVo conf = vo.Value as ConfigHonorFruitRewardVo;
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
