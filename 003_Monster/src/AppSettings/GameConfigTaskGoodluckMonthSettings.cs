/*
 * Holds the task_goodluck_month table in a singleton dictionary keyed by the integer in column 0,
 * with the same seven values per row as the goodluck day table. The first call through
 * GetInstance, which Get, GetAll and GetEnumerator all make, loads the table strictly and throws
 * on a repeated key. ReloadAll and ReloadAllWithString load it again leniently, refreshing stored
 * objects in place. After each load, ReloadCount is incremented, OnReload runs and the row count
 * is logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine;
using KEngine.Modules;
using TableML;

namespace AppSettings
{
    public class GameConfigTaskGoodluckMonthSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/task_goodluck_month.k" };

        /// <summary>
        /// Starts empty; filled on the first GetInstance call or by an explicit reload.
        /// </summary>
        internal static GameConfigTaskGoodluckMonthSettings _instance = new GameConfigTaskGoodluckMonthSettings();
        private Dictionary<int, GameConfigTaskGoodluckMonthSetting> _dict = new Dictionary<int, GameConfigTaskGoodluckMonthSetting>();

        public static System.Action OnReload;

        private GameConfigTaskGoodluckMonthSettings() { }

        public static int ReloadCount { get; private set; }

        public static GameConfigTaskGoodluckMonthSettings GetInstance()
        {
            if (ReloadCount == 0)
            {
                // Strict first load: a repeated key throws, and the count is left at zero so that
                // a later call retries.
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
            // The string is parsed as table content through TableFile.LoadFromString, in place of
            // the table loaded by path.
            _ReloadAll(false, context);
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i = 0; i < TabFilePaths.Length; i++)
            {
                string path = TabFilePaths[i];
                using (var tab = (customContent == null) ? SettingModule.Get(path) : TableFile.LoadFromString(customContent))
                {
                    foreach (TableFileRow row in tab)
                    {
                        var key = GameConfigTaskGoodluckMonthSetting.ParsePrimaryKey(row);
                        GameConfigTaskGoodluckMonthSetting setting;
                        if (!_dict.TryGetValue(key, out setting))
                        {
                            setting = new GameConfigTaskGoodluckMonthSetting(row);
                            _dict[setting.ID] = setting;
                        }
                        else
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                // Raised only during the strict first load; reloads instead apply
                                // the later row to the stored object.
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
        /// Non-generic and deferred: elements come out as object, and GetInstance runs on the first
        /// MoveNext.
        /// </summary>
        public static IEnumerable GetAll()
        {
            foreach (var row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        /// <summary>
        /// Adding a key to _dict through a reload while this enumerator is still in use makes its
        /// next step throw.
        /// </summary>
        public static IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Returns null when the key is not present.
        /// </summary>
        public static GameConfigTaskGoodluckMonthSetting Get(int primaryKey)
        {
            GameConfigTaskGoodluckMonthSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
            {
                return setting;
            }

            return null;
        }
    }

    public class GameConfigTaskGoodluckMonthSetting : TableRowFieldParser
    {
        internal GameConfigTaskGoodluckMonthSetting(TableFileRow row)
        {
            Reload(row);
        }

        public int ID { get; private set; }
        public long total_gold { get; private set; }
        public string red_packet { get; private set; }
        public string red_packet2 { get; private set; }
        public string describe { get; private set; }
        public int skip_id { get; private set; }
        public string date_type { get; private set; }

        internal void Reload(TableFileRow row)
        {
            ID = row.Get_int(row.Values[0]);
            // total_gold is read with Get_long; the other values are read by position as ints or
            // strings from indexes 0 to 6.
            total_gold = row.Get_long(row.Values[1]);
            red_packet = row.Get_string(row.Values[2]);
            red_packet2 = row.Get_string(row.Values[3]);
            describe = row.Get_string(row.Values[4]);
            skip_id = row.Get_int(row.Values[5]);
            date_type = row.Get_string(row.Values[6]);
        }

        /// <summary>
        /// Must read the same column as ID in Reload, or the lookup key and the stored key would
        /// differ.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var key = row.Get_int(row.Values[0]);
            return key;
        }
    }
}
