/*
 * Reads one configuration row with a gold value, an item reward string, a count and a description.
 */
using System.Collections.Generic;

namespace Monster
{
    public class GameConfigHappyJoyVo : FrameWork.BaseVo
    {
        public int id;
        public int gold_value;
        public string item_reward;
        public int nums;
        public string des;

        public GameConfigHappyJoyVo() : base()
        {

        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data); 
            // The key is uppercase ID even though the field is lowercase id.
            id = getInt("ID", id);
            gold_value = getInt("gold_value", gold_value);
            item_reward = getStr("item_reward", item_reward);
            nums = getInt("nums", nums);
            des = getStr("des", des);
        }
    }
}
