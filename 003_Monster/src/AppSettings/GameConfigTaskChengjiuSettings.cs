/*
 * Holds the task_chengjiu table in memory as one dictionary from the integer in column 0 to a
 * typed row with seventeen properties, including several float values read from the row. The first
 * access through GetInstance, Get, GetAll or GetEnumerator parses the table and rejects repeated
 * keys with an exception. ReloadAll and ReloadAllWithString parse it again and overwrite the
 * stored row objects in place rather than replacing them. After each load ReloadCount goes up by
 * one, OnReload listeners run, and a log line records the row count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine;
using KEngine.Modules;
using TableML;

namespace AppSettings
{
    public class GameConfigTaskChengjiuSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/task_chengjiu.k" };

        internal static GameConfigTaskChengjiuSettings _instance = new GameConfigTaskChengjiuSettings();
        /// <summary>
        /// Keyed by the value ParsePrimaryKey reads from column 0; Count reports how many distinct
        /// keys this holds.
        /// </summary>
        private Dictionary<int, GameConfigTaskChengjiuSetting> _dict = new Dictionary<int, GameConfigTaskChengjiuSetting>();

        /// <summary>
        /// This is a plain public delegate field, not an event, so assigning it with = replaces any
        /// handlers already attached; listeners should use +=. It also fires on the first load that
        /// GetInstance triggers, not only on explicit reloads.
        /// </summary>
        public static System.Action OnReload;

        private GameConfigTaskChengjiuSettings() { }

        public static int ReloadCount { get; private set; }

        public static GameConfigTaskChengjiuSettings GetInstance()
        {
            // The first load passes true, so a table that repeats a key fails at once instead of
            // letting the later row silently win.
            if (ReloadCount == 0)
            {
                _instance._ReloadAll(true);
            }

            return _instance;
        }

        public int Count { get { return _dict.Count; } }

        public void ReloadAll()
        {
            _ReloadAll(false);
        }

        public void ReloadAllWithString(string context)
        {
            _ReloadAll(false, context);
        }

        /// <summary>
        /// With throwWhenDuplicatePrimaryKey false, a key seen twice within one parse is also
        /// handled by reloading the object in place, so the last row with that key decides its
        /// values.
        /// </summary>
        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i = 0; i < TabFilePaths.Length; i++)
            {
                string path = TabFilePaths[i];
                using (var tab = (customContent == null) ? SettingModule.Get(path) : TableFile.LoadFromString(customContent))
                {
                    foreach (TableFileRow row in tab)
                    {
                        var key = GameConfigTaskChengjiuSetting.ParsePrimaryKey(row);
                        GameConfigTaskChengjiuSetting setting;
                        if (!_dict.TryGetValue(key, out setting))
                        {
                            setting = new GameConfigTaskChengjiuSetting(row);
                            // ID comes from the same column 0 that ParsePrimaryKey read, so it
                            // equals key, and later TryGetValue calls find this entry.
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
        /// Because this is an iterator, GetInstance, and with it any first load, runs on the first
        /// MoveNext rather than when GetAll is called. If a reload adds a new key while a caller is
        /// still enumerating, the Dictionary enumerator throws on its next step.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<GameConfigTaskChengjiuSetting> GetAll()
        {
            foreach (var row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        /// <summary>
        /// Returns the dictionary's value enumerator as a non-generic IEnumerator, so each item
        /// comes out as object and needs a cast.
        /// </summary>
        public static IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Returns null when the key is absent.
        /// </summary>
        public static GameConfigTaskChengjiuSetting Get(int primaryKey)
        {
            GameConfigTaskChengjiuSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
            {
                return setting;
            }

            return null;
        }
    }

    public class GameConfigTaskChengjiuSetting : TableRowFieldParser
    {
        internal GameConfigTaskChengjiuSetting(TableFileRow row)
        {
            Reload(row);
        }

        public int ID { get; private set; }
        public string icon { get; private set; }
        public string title { get; private set; }
        public string desc { get; private set; }
        public string achieve_conditicon { get; private set; }
        public int achieve_condition_type { get; private set; }
        public string achieve_condition_param1s { get; private set; }
        public int achieve_condition_param2s { get; private set; }
        public float atk_add { get; private set; }
        public float crit_add { get; private set; }
        public float hit_add { get; private set; }
        public float skill_add { get; private set; }
        public float drop_add { get; private set; }
        public string share_reward { get; private set; }
        public string reward_item { get; private set; }
        public int skip_id { get; private set; }
        public string date_type { get; private set; }

        internal void Reload(TableFileRow row)
        {
            // All seventeen values are read by position, from index 0 to index 16, so inserting or
            // reordering a column in the table shifts every property after it.
            ID = row.Get_int(row.Values[0]);
            icon = row.Get_string(row.Values[1]);
            title = row.Get_string(row.Values[2]);
            desc = row.Get_string(row.Values[3]);
            achieve_conditicon = row.Get_string(row.Values[4]);
            achieve_condition_type = row.Get_int(row.Values[5]);
            achieve_condition_param1s = row.Get_string(row.Values[6]);
            achieve_condition_param2s = row.Get_int(row.Values[7]);
            // Indexes 8 to 12 are parsed with Get_float; every other value here is parsed as an
            // int or a string.
            atk_add = row.Get_float(row.Values[8]);
            crit_add = row.Get_float(row.Values[9]);
            hit_add = row.Get_float(row.Values[10]);
            skill_add = row.Get_float(row.Values[11]);
            drop_add = row.Get_float(row.Values[12]);
            share_reward = row.Get_string(row.Values[13]);
            reward_item = row.Get_string(row.Values[14]);
            skip_id = row.Get_int(row.Values[15]);
            date_type = row.Get_string(row.Values[16]);
        }

        public static int ParsePrimaryKey(TableFileRow row)
        {
            var key = row.Get_int(row.Values[0]);
            return key;
        }
    }
}
