/*
 * Reads a system configuration entry as id, string value and description; NumVal offers the value
 * as an integer.
 */
using System;
using System.Collections.Generic;

namespace Monster
{
    public class GameSysConfigVo : FrameWork.BaseVo
    {
        public int id;
        public string value;
        public string desc;

        public GameSysConfigVo() : base()
        {

        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            id = getInt("id", id); 
            value = getStr("value", value); 
            desc = getStr("desc", desc); 
        }

        public int NumVal
        {
            get
            {
                try
                {
                    // Any parse failure returns 0: "12" gives 12, while "abc", null or
                    // "3000000000" (beyond int range) all give 0.
                    int v = int.Parse(value)  ;
                    return v;
                }
                catch (Exception e)
                {
                    return 0;
                }
            }
        }
    }
}
