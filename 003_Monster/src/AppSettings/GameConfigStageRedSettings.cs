/*
 * Loads the rows of the stage_red table into one in-memory dictionary keyed by the integer in each
 * row's first column, and answers lookups from it. GetAll, GetEnumerator and Get all go through
 * GetInstance, so whichever of them runs first triggers the initial load, and that load throws on
 * a repeated key. Later calls to ReloadAll or ReloadAllWithString read the rows again and update
 * the stored row objects in place. Every load increments ReloadCount, runs OnReload and then logs
 * the row count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine;
using KEngine.Modules;
using TableML;

namespace AppSettings
{
    public class GameConfigStageRedSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/stage_red.k" };

        /// <summary>
        /// Created when the type initializes, but it holds no rows until the first GetInstance call
        /// or an explicit reload fills _dict.
        /// </summary>
        internal static GameConfigStageRedSettings _instance = new GameConfigStageRedSettings();
        /// <summary>
        /// Entries are only ever added or updated, never removed, so a key that disappears from the
        /// table keeps its last values after a reload.
        /// </summary>
        private Dictionary<int, GameConfigStageRedSetting> _dict = new Dictionary<int, GameConfigStageRedSetting>();

        public static System.Action OnReload;

        private GameConfigStageRedSettings() { }

        public static int ReloadCount { get; private set; }

        public static GameConfigStageRedSettings GetInstance()
        {
            // Zero means no load has finished yet; if the first load throws, the count stays at
            // zero and the next call starts another load.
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
        /// Rows come from SettingModule by path unless customContent is given, in which case that
        /// text is parsed in place of every path. A new key creates a row object. A repeated key
        /// either throws or reloads the object already stored, so references that callers hold see
        /// the new values. For example, if a reload finds the row with key 3 now has energy 20, the
        /// stored object for key 3 is updated and the same instance stays in the dictionary.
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
                        var key = GameConfigStageRedSetting.ParsePrimaryKey(row);
                        GameConfigStageRedSetting setting;
                        if (!_dict.TryGetValue(key, out setting))
                        {
                            setting = new GameConfigStageRedSetting(row);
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

        /// <summary>
        /// Returns null rather than throwing when no row has this key.
        /// </summary>
        public static GameConfigStageRedSetting Get(int primaryKey)
        {
            GameConfigStageRedSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
            {
                return setting;
            }

            return null;
        }
    }

    public class GameConfigStageRedSetting : TableRowFieldParser
    {
        internal GameConfigStageRedSetting(TableFileRow row)
        {
            Reload(row);
        }

        public int ID { get; private set; }
        public int gun_lvl { get; private set; }
        public int energy { get; private set; }
        public string reward { get; private set; }
        public string reward2 { get; private set; }

        internal void Reload(TableFileRow row)
        {
            // Columns are read by position, so the table's column order has to match: ID first,
            // then gun_lvl, energy, reward and reward2.
            ID = row.Get_int(row.Values[0]);
            gun_lvl = row.Get_int(row.Values[1]);
            energy = row.Get_int(row.Values[2]);
            reward = row.Get_string(row.Values[3]);
            reward2 = row.Get_string(row.Values[4]);
        }

        public static int ParsePrimaryKey(TableFileRow row)
        {
            var key = row.Get_int(row.Values[0]);
            return key;
        }
    }
}
