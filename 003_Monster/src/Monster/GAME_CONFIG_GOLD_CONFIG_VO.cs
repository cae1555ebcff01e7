/*
 * Reads one gold configuration row: a 64-bit ID and ten float tuning values, each requested with 0
 * as its second argument.
 */
using System.Collections.Generic;

namespace Monster
{
    public class GAME_CONFIG_GOLD_CONFIG_VO : FrameWork.BaseVo
    {
        public long ID;
        public float pot;
        public float pot_start;
        public float rate1;
        public float rate2;
        public float stage_x;
        public float stage_a;
        public float happystage_y;
        public float happystage_d;
        public float gold_cost_kill;
        public float stage_z;

        public GAME_CONFIG_GOLD_CONFIG_VO() : base()
        {

        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            // ID is read with getInt64 into a long field, unlike the other values, which all go
            // through getFloat.
            ID = getInt64("ID", 0);
            pot = getFloat("pot", 0f);
            pot_start = getFloat("pot_start", 0f);
            rate1 = getFloat("rate1", 0f);
            rate2 = getFloat("rate2", 0f);
            stage_x = getFloat("stage_x", 0f);
            stage_a = getFloat("stage_a", 0f);
            happystage_y = getFloat("happystage_y", 0f);
            happystage_d = getFloat("happystage_d", 0f);
            gold_cost_kill = getFloat("gold_cost_kill", 0f);
            stage_z = getFloat("stage_z", 0f);
        }
    }
}
