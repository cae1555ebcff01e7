/*
 * Reads one weapon configuration row: an int ID, float rates and weights, a lock_gold amount, a
 * name, a ratio and a gold value.
 */
using System.Collections.Generic;
namespace Monster
{
    public class GAME_CONFIG_GOLD_WEAPON_VO : FrameWork.BaseVo
    {
        public int ID;
        public float fate;
        public float fate1;
        public float weight;
        public float weight1;
        public int lock_gold;
        public string name;
        public float ratio;
        public long gold_value;

        public GAME_CONFIG_GOLD_WEAPON_VO() : base()
        {

        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);

            ID = getInt("ID", 0);
            fate = getFloat("fate", 0f);
            fate1 = getFloat("fate1", 0f);
            weight = getFloat("weight", 0f);
            weight1 = getFloat("weight1", 0f);
            lock_gold = getInt("lock_gold", 0);
            name = getStr("name", string.Empty);
            ratio = getFloat("ratio", 0f);
            // gold_value is the only 64-bit field in this row and is read through getInt64.
            gold_value = getInt64("gold_value", 0);
        }
    }
}
