/*
 * Holds an id and two string counters read from server data; clear resets both counters to "0" but
 * leaves id unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Monster
{
    public class FightChangeDataVo : FrameWork.BaseVo
    {
        public int id;
        public string fight_soul = "0";
        public string fight_gold = "0";

        public FightChangeDataVo() : base()
        {

        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            // The second arguments here are constants (1 and "0"), not the current field values.
            id = getInt("id", 1);
            fight_soul = getStr("fight_soul", "0");
            fight_gold = getStr("fight_gold", "0");
        }

        public void clear()
        {
            fight_gold = "0";
            fight_soul = "0";
        }
    }
}
