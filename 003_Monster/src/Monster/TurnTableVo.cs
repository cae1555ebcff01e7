/*
 * Turns the "reward" JSON array of a server row into one semicolon-separated string.
 */
namespace Monster
{
    using System.Collections.Generic;
    using LitJson;
    using FrameWork;

    public class TurnTableVo : BaseVo
    {
        public string reward;

        public TurnTableVo()
        {
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            // The string is reset first so a second read on the same object does not append to the
            // old text. A missing, non-array or empty reward leaves it empty.
            this.reward = string.Empty;
            JsonData json = this.getJson("reward", null);
            if ((json != null) && json.IsArray && (json.Count > 0))
            {
                // The separator follows every element except the last, so [101, 102, 103] gives
                // "101;102;103".
                for (int i = 0; i < json.Count; i++)
                {
                    if (i != (json.Count - 1))
                    {
                        this.reward = this.reward + json[i] + ";";
                    }
                    else
                    {
                        this.reward = this.reward + json[i];
                    }
                }
            }
        }
    }
}
