/*
 * Loads the task_day table into a singleton dictionary keyed by the integer in each row's first
 * column, with twenty-one typed values per row. GetInstance performs the first load on demand,
 * failing on a repeated key, and every static accessor goes through it. ReloadAll and
 * ReloadAllWithString re-read the rows without throwing on duplicates and refresh the matching
 * objects in place. Every load finishes by incrementing ReloadCount, calling OnReload and logging
 * the count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine;
using KEngine.Modules;
using TableML;

namespace AppSettings
{
    public class GameConfigTaskDaySettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/task_day.k" };

        /// <summary>
        /// The private constructor makes this the only instance; _ReloadAll is an instance method,
        /// so all loading goes through it.
        /// </summary>
        internal static GameConfigTaskDaySettings _instance = new GameConfigTaskDaySettings();
        private Dictionary<int, GameConfigTaskDaySetting> _dict = new Dictionary<int, GameConfigTaskDaySetting>();

        public static System.Action OnReload;

        private GameConfigTaskDaySettings() { }

        /// <summary>
        /// Shared static counter: GetInstance uses zero as the signal that nothing has loaded yet,
        /// and the logged value shows how many loads have completed.
        /// </summary>
        public static int ReloadCount { get; private set; }

        public static GameConfigTaskDaySettings GetInstance()
        {
            if (ReloadCount == 0)
            {
                // Throws on the first repeated key; rows handled before it stay in _dict while
                // ReloadCount remains zero.
                _instance._ReloadAll(true);
            }

            return _instance;
        }

        public int Count { get { return _dict.Count; } }

        /// <summary>
        /// Unlike the first load, this never throws on a repeated key: the later row reloads the
        /// stored object, so the last row with a key decides its values.
        /// </summary>
        public void ReloadAll()
        {
            _ReloadAll(false);
        }

        public void ReloadAllWithString(string context)
        {
            _ReloadAll(false, context);
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i = 0; i < TabFilePaths.Length; i++)
            {
                string path = TabFilePaths[i];
                // The table is disposed when the using block ends, after all of its rows have been
                // copied into row objects.
                using (var tab = (customContent == null) ? SettingModule.Get(path) : TableFile.LoadFromString(customContent))
                {
                    foreach (TableFileRow row in tab)
                    {
                        var key = GameConfigTaskDaySetting.ParsePrimaryKey(row);
                        GameConfigTaskDaySetting setting;
                        if (!_dict.TryGetValue(key, out setting))
                        {
                            setting = new GameConfigTaskDaySetting(row);
                            _dict[setting.ID] = setting;
                        }
                        else
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, path, key));
                            }
                            else
                            {
                                // Updating the existing object instead of storing a new one keeps
                                // any reference a caller obtained from Get valid and current after
                                // the reload.
                                setting.Reload(row);
                            }
                        }
                    }
                }
            }

            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            if (OnReload != null)
            {
                OnReload();
            }
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// Deferred iterator: GetInstance and any first load run on the first MoveNext, not when
        /// GetAll returns.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<GameConfigTaskDaySetting> GetAll()
        {
            foreach (var row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        /// <summary>
        /// Hands out the Dictionary value enumerator as a non-generic IEnumerator; items need a
        /// cast to GameConfigTaskDaySetting.
        /// </summary>
        public static IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        public static GameConfigTaskDaySetting Get(int primaryKey)
        {
            GameConfigTaskDaySetting setting;
            // Returns null for an unknown key rather than throwing.
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
            {
                return setting;
            }

            return null;
        }
    }

    public class GameConfigTaskDaySetting : TableRowFieldParser
    {
        internal GameConfigTaskDaySetting(TableFileRow row)
        {
            Reload(row);
        }

        public int ID { get; private set; }
        public string icon { get; private set; }
        public int vip_lvl { get; private set; }
        public string title { get; private set; }
        public string achieve_conditicon { get; private set; }
        public int achieve_condition_type { get; private set; }
        public string achieve_condition_param1s { get; private set; }
        public int achieve_condition_param2s { get; private set; }
        public int rewards1 { get; private set; }
        public int rewards2 { get; private set; }
        public int item1_id { get; private set; }
        public int item1_num { get; private set; }
        public int reward_fate { get; private set; }
        public int item2_id { get; private set; }
        public int item2_num { get; private set; }
        public string des { get; private set; }
        public int skip_id { get; private set; }
        public int mark { get; private set; }
        public int share_reward { get; private set; }
        public int sort { get; private set; }
        public string date_type { get; private set; }

        internal void Reload(TableFileRow row)
        {
            // Values are read by position from index 0 to index 20, so the column order must match
            // the order of assignments below; a moved column puts its value into the wrong
            // property.
            ID = row.Get_int(row.Values[0]);
            icon = row.Get_string(row.Values[1]);
            vip_lvl = row.Get_int(row.Values[2]);
            title = row.Get_string(row.Values[3]);
            achieve_conditicon = row.Get_string(row.Values[4]);
            achieve_condition_type = row.Get_int(row.Values[5]);
            achieve_condition_param1s = row.Get_string(row.Values[6]);
            achieve_condition_param2s = row.Get_int(row.Values[7]);
            rewards1 = row.Get_int(row.Values[8]);
            rewards2 = row.Get_int(row.Values[9]);
            item1_id = row.Get_int(row.Values[10]);
            item1_num = row.Get_int(row.Values[11]);
            reward_fate = row.Get_int(row.Values[12]);
            item2_id = row.Get_int(row.Values[13]);
            item2_num = row.Get_int(row.Values[14]);
            des = row.Get_string(row.Values[15]);
            skip_id = row.Get_int(row.Values[16]);
            mark = row.Get_int(row.Values[17]);
            share_reward = row.Get_int(row.Values[18]);
            sort = row.Get_int(row.Values[19]);
            date_type = row.Get_string(row.Values[20]);
        }

        public static int ParsePrimaryKey(TableFileRow row)
        {
            var key = row.Get_int(row.Values[0]);
            return key;
        }
    }
}
