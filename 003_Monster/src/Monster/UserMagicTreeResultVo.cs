/*
 * Parses a magic tree result: gold and egg figures, the first entry of the info array, and the
 * view list of integers. The view is regrouped by resortList and then saved to PlayerPrefs, in
 * that order, so the stored text matches the reordered field. info and view are rebuilt on every
 * read, while scalars keep their current values as defaults.
 */
namespace Monster
{
    using System;
    using System.Collections.Generic;
    using LitJson;
    using FrameWork;

    /// <summary>
    /// Holds the fields copied from the first element of the info array. They stay zero when that
    /// array is missing or empty.
    /// </summary>
    public class UserMagicTreeResultVoInfo
    {
        public int item_id;
        public int count;
        public float reward_timer;
        public int view_gold;

        public UserMagicTreeResultVoInfo()
        {
        }
    }

    public class UserMagicTreeResultVo : BaseVo
    {
        public int id;
        public UserMagicTreeResultVoInfo info;
        public List<int> view;
        public int normal_view_gold;
        public int all_view_gold;
        public int six_count;
        public int egg_reward_gold;
        public int egg_reward_timer;
        public long bet_gold;
        public float bet_rate;

        public UserMagicTreeResultVo()
        {
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            this.id = this.getInt("id", this.id);
            this.normal_view_gold = this.getInt("normal_view_gold", this.normal_view_gold);
            this.all_view_gold = this.getInt("all_view_gold", this.all_view_gold);
            this.six_count = this.getInt("six_count", this.six_count);
            this.egg_reward_gold = this.getInt("egg_reward_gold", this.egg_reward_gold);
            this.egg_reward_timer = this.getInt("egg_reward_timer", this.egg_reward_timer);
            this.bet_gold = this.getLong("bet_gold", this.bet_gold);
            this.bet_rate = this.getFloat("bet_rate", this.bet_rate);
            // A fresh object is made on every read, so an empty info array leaves zeros instead of
            // the previous result.
            this.info = new UserMagicTreeResultVoInfo();
            JsonData json = this.getJson("info", null);
            if ((json != null) && json.IsArray && (json.Count > 0))
            {
                // Only element 0 is used. int.Parse or float.Parse throws when a value is not
                // numeric.
                this.info.item_id = int.Parse(json[0]["item_id"].ToString());
                this.info.count = int.Parse(json[0]["count"].ToString());
                this.info.reward_timer = float.Parse(json[0]["reward_timer"].ToString());
                this.info.view_gold = int.Parse(json[0]["view_gold"].ToString());
            }
            this.view = new List<int>();
            JsonData viewJson = this.getJson("view", null);
            if ((viewJson != null) && viewJson.IsArray && (viewJson.Count > 0))
            {
                for (int i = 0; i < viewJson.Count; i++)
                {
                    this.view.Add(int.Parse(viewJson[i].ToString()));
                }
            }
            this.view = this.resortList(this.view);
            this.saveView(this.view);
        }

        /// <summary>
        /// Returns the values grouped so the most frequent comes first, with ties putting the
        /// larger value first. For example, [3,5,3,1,5,5] gives [5,5,5,3,3,1] and [2,7,2,7] gives
        /// [7,7,2,2]. Length and contents are unchanged, and an empty list gives an empty list.
        /// </summary>
        private List<int> resortList(List<int> orgList)
        {
            List<int> values = new List<int>();
            List<int> counts = new List<int>();
            // values holds each distinct number once in first-seen order, and counts[i] is how
            // often values[i] occurs, so the two lists stay index-aligned.
            for (int i = 0; i < orgList.Count; i++)
            {
                if (values.IndexOf(orgList[i]) == -1)
                {
                    values.Add(orgList[i]);
                    counts.Add(1);
                }
                else
                {
                    counts[values.IndexOf(orgList[i])]++;
                }
            }
            // A bubble sort over the pairs. Every swap moves both lists together, so the alignment
            // survives.
            for (int k = 0; k < (counts.Count - 1); k++)
            {
                for (int m = 0; m < ((counts.Count - 1) - k); m++)
                {
                    if (counts[m] < counts[m + 1])
                    {
                        int tempCount = counts[m];
                        counts[m] = counts[m + 1];
                        counts[m + 1] = tempCount;
                        int tempValue = values[m];
                        values[m] = values[m + 1];
                        values[m + 1] = tempValue;
                        // After a swap counts[m] is strictly larger than counts[m+1], so the tie
                        // rule cannot apply to this step.
                        continue;
                    }
                    if ((counts[m] == counts[m + 1]) && (values[m] < values[m + 1]))
                    {
                        int tempCount = counts[m];
                        counts[m] = counts[m + 1];
                        counts[m + 1] = tempCount;
                        int tempValue = values[m];
                        values[m] = values[m + 1];
                        values[m + 1] = tempValue;
                    }
                }
            }
            // Expands each pair back into count copies of its value.
            List<int> sorted = new List<int>();
            for (int j = 0; j < counts.Count; j++)
            {
                for (int n = 0; n < counts[j]; n++)
                {
                    sorted.Add(values[j]);
                }
            }
            return sorted;
        }

        /// <summary>
        /// Joins the list with commas and no trailing comma, so [5,5,3] gives "5,5,3", and stores
        /// it under the "__MagicResult" key. An empty list stores an empty string.
        /// </summary>
        private void saveView(List<int> results)
        {
            string str = string.Empty;
            for (int i = 0; i < results.Count; i++)
            {
                str = str + results[i];
                if (i != (results.Count - 1))
                {
                    str = str + ",";
                }
            }
            UnityEngine.PlayerPrefs.SetString("__MagicResult", str);
        }
    }
}
