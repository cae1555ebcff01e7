/*
 * Reads one reward configuration row with two separate identifier fields, a reward string, weight,
 * gold cost and two descriptions.
 */
using System.Collections.Generic;

namespace Monster
{
    public class ConfigMagicTreeRewardVo : FrameWork.BaseVo
    {
        public int id;
        public int ID;
        public string reward;
        public string weight;
        public long gold_cost;
        public string des1;
        public string des2;

        public ConfigMagicTreeRewardVo() : base()
        {

        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            // id and ID come from two different keys, "id" and "ID", and are kept apart.
            id = getInt("id", id); 
            ID = getInt("ID", ID); 
            reward = getStr("reward", reward);
            weight = getStr("weight", weight);
            gold_cost =  getLong("gold_cost", gold_cost);
            des1 =  getStr("des1", des1);
            des2 =  getStr("des2", des2);
        }
    }
}
