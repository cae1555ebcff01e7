/*
 * Reads a god game first-round result: a timer value, three gold figures, and two integer lists,
 * view and gods_index. Scalars keep their current values as defaults, while both lists are rebuilt
 * on every read, view before gods_index.
 */
namespace Monster
{
    using System.Collections.Generic;
    using LitJson;
    using FrameWork;

    public class UserGodFirstRewardResultVo : BaseVo
    {
        public int id;
        public List<int> view;
        public float timer;
        public long all_reward_view_gold;
        public long spend_gold;
        public long view_gold;
        public List<int> gods_index;

        public UserGodFirstRewardResultVo()
        {
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            this.id = this.getInt("id", this.id);
            this.timer = this.getFloat("timer", this.timer);
            this.all_reward_view_gold = this.getLong("all_reward_view_gold", this.all_reward_view_gold);
            this.spend_gold = this.getLong("spend_gold", this.spend_gold);
            this.view_gold = this.getLong("view_gold", this.view_gold);
            this.view = this.getViewData();
            this.gods_index = this.getGodIndex();
        }

        /// <summary>
        /// Parses each element's text as an int, so [2, 0, 4] gives [2, 0, 4]. int.Parse throws on
        /// a non-numeric element, and an empty array gives an empty list.
        /// </summary>
        private List<int> getGodIndex()
        {
            List<int> list = new List<int>();
            JsonData json = this.getJson("gods_index", null);
            if (json.IsArray && (json.Count > 0))
            {
                for (int i = 0; i < json.Count; i++)
                {
                    list.Add(int.Parse(json[i].ToString()));
                }
            }
            return list;
        }

        /// <summary>
        /// Builds the view list by the same parsing. A missing, non-array or empty entry gives an
        /// empty list.
        /// </summary>
        private List<int> getViewData()
        {
            List<int> list = new List<int>();
            JsonData json = this.getJson("view", null);
            if ((json != null) && json.IsArray && (json.Count > 0))
            {
                for (int i = 0; i < json.Count; i++)
                {
                    list.Add(int.Parse(json[i].ToString()));
                }
            }
            return list;
        }
    }
}
