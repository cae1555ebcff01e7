/*
 * Keeps the task_day_reward table as a dictionary from the integer ID in column 0 to a small row
 * object with an ID and a reward string. A lazy first load happens inside GetInstance, which every
 * static accessor calls, and it throws if any key appears twice. Explicit reloads update existing
 * row objects in place and add new keys. Each load then bumps ReloadCount, fires OnReload and
 * logs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine;
using KEngine.Modules;
using TableML;

namespace AppSettings
{
    public class GameConfigTaskDayRewardSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/task_day_reward.k" };

        internal static GameConfigTaskDayRewardSettings _instance = new GameConfigTaskDayRewardSettings();
        /// <summary>
        /// Entries persist across reloads: a reload can add or update a row but never drops one.
        /// </summary>
        private Dictionary<int, GameConfigTaskDayRewardSetting> _dict = new Dictionary<int, GameConfigTaskDayRewardSetting>();

        public static System.Action OnReload;

        private GameConfigTaskDayRewardSettings() { }

        public static int ReloadCount { get; private set; }

        public static GameConfigTaskDayRewardSettings GetInstance()
        {
            if (ReloadCount == 0)
            {
                // Only this first load treats a repeated key as an error; ReloadAll and
                // ReloadAllWithString pass false.
                _instance._ReloadAll(true);
            }

            return _instance;
        }

        public int Count { get { return _dict.Count; } }

        public void ReloadAll()
        {
            _ReloadAll(false);
        }

        /// <summary>
        /// The argument is parsed as table text with TableFile.LoadFromString instead of fetching
        /// the table by path; with one path listed, it is parsed once.
        /// </summary>
        public void ReloadAllWithString(string context)
        {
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
                        var key = GameConfigTaskDayRewardSetting.ParsePrimaryKey(row);
                        GameConfigTaskDayRewardSetting setting;
                        if (!_dict.TryGetValue(key, out setting))
                        {
                            setting = new GameConfigTaskDayRewardSetting(row);
                            // Stored under setting.ID, which is parsed from column 0 just as key
                            // was, so both name the same entry.
                            _dict[setting.ID] = setting;
                        }
                        else
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                // The message names the class, the table path and the repeated key
                                // so the bad row can be found.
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
        /// Runs lazily, so the first load happens on the first MoveNext. Reloading while the
        /// sequence is being walked can invalidate the enumerator if a new key is added.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<GameConfigTaskDayRewardSetting> GetAll()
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

        public static GameConfigTaskDayRewardSetting Get(int primaryKey)
        {
            GameConfigTaskDayRewardSetting setting;
            // Returns null when no row has this key, so callers need to check the result.
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
            {
                return setting;
            }

            return null;
        }
    }

    public class GameConfigTaskDayRewardSetting : TableRowFieldParser
    {
        internal GameConfigTaskDayRewardSetting(TableFileRow row)
        {
            Reload(row);
        }

        public int ID { get; private set; }
        public string reward { get; private set; }

        internal void Reload(TableFileRow row)
        {
            // Reads only the first two values, by position: ID from index 0 and reward from index
            // 1.
            ID = row.Get_int(row.Values[0]);
            reward = row.Get_string(row.Values[1]);
        }

        public static int ParsePrimaryKey(TableFileRow row)
        {
            var key = row.Get_int(row.Values[0]);
            return key;
        }
    }
}
