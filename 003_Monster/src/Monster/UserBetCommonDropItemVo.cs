/*
 * Reads a user's drop result: the user id, the weapon level, an optional view_bet_reward_gold
 * value, and the distinct integer keys of the drop_items JSON object as a list. Numeric fields
 * default to 0 on every read, so nothing from an earlier read carries over.
 */
namespace Monster
{
    using System;
    using System.Collections.Generic;
    using LitJson;
    using FrameWork;

    public class UserBetCommonDropItemVo : BaseVo
    {
        public int user_id;
        public List<int> dropItems;
        public int weaponLevel;
        public int id;
        public long view_bet_reward_gold;

        public UserBetCommonDropItemVo()
        {
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            this.user_id = this.getInt("user_id", 0);
            this.dropItems = this.getDropItems();
            this.weaponLevel = this.getInt("weaponLevel", 0);
            // A row without this key gives 0 without calling getLong.
            if (!data.ContainsKey("view_bet_reward_gold"))
            {
                this.view_bet_reward_gold = 0L;
            }
            else
            {
                this.view_bet_reward_gold = this.getLong("view_bet_reward_gold", 0L);
            }
        }

        /// <summary>
        /// The method also assigns the new list to the field before returning it. Only the keys of
        /// drop_items are used; their values are ignored.
        /// </summary>
        private List<int> getDropItems()
        {
            this.dropItems = new List<int>();
            JsonData json = this.getJson("drop_items", null);
            // Any other JSON shape, or no entry at all, yields an empty list.
            if (json != null && json.IsObject)
            {
                foreach (KeyValuePair<string, JsonData> pair in json)
                {
                    // int.Parse throws on a non-numeric key. Different keys can parse to the same
                    // number, such as "01" and "1" both giving 1, so the Contains check keeps only
                    // one copy.
                    int item = int.Parse(pair.Key.ToString());
                    if (!this.dropItems.Contains(item))
                    {
                        this.dropItems.Add(int.Parse(pair.Key.ToString()));
                    }
                }
            }
            return this.dropItems;
        }

        private Dictionary<int, bool> getFinishActivityData()
        {
            Dictionary<int, bool> dictionary = new Dictionary<int, bool>();
            JsonData json = this.getJson("finish_activity", null);
            if (json.IsObject)
            {
                foreach (string str in json)
                {
                    dictionary[int.Parse(str)] = true;
                }
            }
            return dictionary;
        }
    }
}
