/*
 * Reads one reward configuration row: id, weight, gold cost and two description strings, each
 * getter given the field's current value.
 */
using System.Collections.Generic;

namespace Monster
{
    public class ConfigHonorFruitRewardVo : FrameWork.BaseVo
    {
        public int id;
        public string weight;
        public long gold_cost;
        public string des1;
        public string des2;

        public ConfigHonorFruitRewardVo() : base()
        {

        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            id = getInt("id", id); 
            // weight stays a string; no parsing or splitting happens here.
            weight = getStr("weight", weight);
            gold_cost =  getLong("gold_cost", gold_cost);
            des1 =  getStr("des1", des1);
            des2 =  getStr("des2", des2);
        }
    }
}
