/*
 * Caches the task_goodluck_day table as a dictionary from the integer in column 0 to a row object
 * that holds a 64-bit total_gold along with string and int values. GetInstance loads the table the
 * first time it is used and throws if a key repeats; Get, GetAll and GetEnumerator all call it
 * first. Explicit reloads parse the table again, add new keys and update existing objects in
 * place. Each load ends by raising ReloadCount, invoking OnReload and logging.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine;
using KEngine.Modules;
using TableML;

namespace AppSettings
{
    public class GameConfigTaskGoodluckDaySettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/task_goodluck_day.k" };

        /// <summary>
        /// Created eagerly but empty until GetInstance or an explicit reload fills it.
        /// </summary>
        internal static GameConfigTaskGoodluckDaySettings _instance = new GameConfigTaskGoodluckDaySettings();
        /// <summary>
        /// Rows are never removed, so after a reload this can still hold keys that the latest table
        /// no longer contains.
        /// </summary>
        private Dictionary<int, GameConfigTaskGoodluckDaySetting> _dict = new Dictionary<int, GameConfigTaskGoodluckDaySetting>();

        public static System.Action OnReload;

        private GameConfigTaskGoodluckDaySettings() { }

        public static int ReloadCount { get; private set; }

        public static GameConfigTaskGoodluckDaySettings GetInstance()
        {
            if (ReloadCount == 0)
            {
                // A duplicate key here aborts the load with an exception, and ReloadCount stays at
                // zero so the next call tries the load again.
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

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i = 0; i < TabFilePaths.Length; i++)
            {
                string path = TabFilePaths[i];
                // With customContent set, that text replaces the table fetched from SettingModule.
                using (var tab = (customContent == null) ? SettingModule.Get(path) : TableFile.LoadFromString(customContent))
                {
                    foreach (TableFileRow row in tab)
                    {
                        var key = GameConfigTaskGoodluckDaySetting.ParsePrimaryKey(row);
                        GameConfigTaskGoodluckDaySetting setting;
                        if (!_dict.TryGetValue(key, out setting))
                        {
                            setting = new GameConfigTaskGoodluckDaySetting(row);
                            // ID and key are both parsed from column 0 by Get_int, so this entry
                            // is found again under the same key.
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
        /// Returns a non-generic IEnumerable, so each element is an object and needs a cast to
        /// GameConfigTaskGoodluckDaySetting. As an iterator, it runs GetInstance only when
        /// enumeration starts.
        /// </summary>
        public static IEnumerable GetAll()
        {
            foreach (var row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        public static IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        public static GameConfigTaskGoodluckDaySetting Get(int primaryKey)
        {
            GameConfigTaskGoodluckDaySetting setting;
            // A missing key yields null.
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
            {
                return setting;
            }

            return null;
        }
    }

    public class GameConfigTaskGoodluckDaySetting : TableRowFieldParser
    {
        internal GameConfigTaskGoodluckDaySetting(TableFileRow row)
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
            // Parsed with Get_long, so total_gold holds 64-bit values; every other value in the
            // row is an int or a string.
            total_gold = row.Get_long(row.Values[1]);
            red_packet = row.Get_string(row.Values[2]);
            red_packet2 = row.Get_string(row.Values[3]);
            describe = row.Get_string(row.Values[4]);
            skip_id = row.Get_int(row.Values[5]);
            date_type = row.Get_string(row.Values[6]);
        }

        public static int ParsePrimaryKey(TableFileRow row)
        {
            var key = row.Get_int(row.Values[0]);
            return key;
        }
    }
}
