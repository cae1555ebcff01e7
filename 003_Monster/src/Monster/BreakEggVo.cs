/*
 * Reads a hit result string and flattens the reward JSON array into one semicolon-separated
 * string.
 */
using System.Collections.Generic;

namespace Monster
{
    public class BreakEggVo : FrameWork.BaseVo
    {
        public string result;
        public string reward;

        public BreakEggVo() : base()
        {

        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            result = getStr("hit", result);
            // Reset before parsing, so a missing, non-array or empty reward leaves an empty
            // string; an array [3, 8] becomes "3;8", with a separator only between elements.
            reward = string.Empty;
            LitJson.JsonData rewards = getJson("reward", null);
            if (rewards != null && rewards.IsArray && rewards.Count > 0)
            {
                for (int i = 0; i < rewards.Count; i++)
                {
                    if (i != rewards.Count - 1)
                    {
                        reward += rewards[i] + ";";
                    }else
                    {
                        reward += rewards[i];
                    }

                }
            }
        }
    }
}
