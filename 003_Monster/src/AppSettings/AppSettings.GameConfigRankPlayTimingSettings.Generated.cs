/*
 * Turns one settings table into row objects stored by their column-0 integer, reachable through
 * static methods on one shared instance. The first static access calls GetInstance, which loads
 * the rows and fails on a repeated key. Later reloads walk the rows again, refresh stored objects
 * in place and add new keys. After that, ReloadCount increments, OnReload fires and a log line
 * records the totals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine;
using KEngine.Modules;
using TableML;

namespace AppSettings
{
    // GameConfig/rank_play_timing.k
    public class GameConfigRankPlayTimingSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths =
        {
            "GameConfig/rank_play_timing.k",
        };

        /// <summary>
        /// 0 means not loaded. GetInstance reads it to decide whether to run the strict first load.
        /// </summary>
        public static int ReloadCount { get; private set; }
        /// <summary>
        /// Invoked after the rows are applied and after ReloadCount increments.
        /// </summary>
        public static Action OnReload;
        /// <summary>
        /// Nothing removes entries, so the dictionary only grows or changes values across reloads.
        /// </summary>
        private Dictionary<int, GameConfigRankPlayTimingSetting> _dict = new Dictionary<int, GameConfigRankPlayTimingSetting>();
        internal static GameConfigRankPlayTimingSettings _instance = new GameConfigRankPlayTimingSettings();
        private GameConfigRankPlayTimingSettings() {}

        //--CSharpGenerator_Functions Begin---
        public static GameConfigRankPlayTimingSettings GetInstance()
        {
            // If the first load throws, the count stays at 0, and the next call repeats the load.
            if (ReloadCount == 0)
            {
                GameConfigRankPlayTimingSettings._instance._ReloadAll(true);
            }
            return GameConfigRankPlayTimingSettings._instance;
        }


        public int Count
        {
            get
            {
                return this._dict.Count;
            }
        }

        public void ReloadAll()
        {
            // Merges rows with duplicate checking off. Called on an unloaded instance, it also
            // counts as the first load, so GetInstance will not load again.
            this._ReloadAll(false);
        }

        // 通过字符串重载数据表，单元测试的时候，可以使用此接口
        public void ReloadAllWithString(string context)
        {
            // Parses context as table text instead of opening the file. Existing keys are
            // refreshed and new keys added.
            this._ReloadAll(false, context);
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i=0; i<GameConfigRankPlayTimingSettings.TabFilePaths.Length; i++)
            {
                string tabFilePath = GameConfigRankPlayTimingSettings.TabFilePaths[i];
                // Only the table's source differs between the two branches; the row handling that
                // follows is identical.
                var tb = customContent == null ? SettingModule.Get(tabFilePath, false) : TableFile.LoadFromString(customContent);
                using (tb)
                {
                    foreach (TableFileRow row in tb)
                    {
                        var key = GameConfigRankPlayTimingSetting.ParsePrimaryKey(row);
                        GameConfigRankPlayTimingSetting obj;
                        // Example: after a first load holding keys 1 and 2, a reload with rows 2
                        // and 4 updates object 2, adds 4 and leaves 1 as it was.
                        if (!this._dict.TryGetValue(key, out obj))
                        {
                            obj = new GameConfigRankPlayTimingSetting(row);
                            this._dict[obj.ID] = obj;
                        }
                        else
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                // The message names the class, the file path and the repeated key.
                                throw new Exception($"DuplicateKey, Class: {this.GetType().Name}, File: {tabFilePath}, Key: {key}");
                            }
                            else
                            {
                                // The stored object is changed in place rather than replaced.
                                obj.Reload(row);
                            }
                        }
                    }
                }
            }

            // Incremented only after all rows are applied, and before OnReload runs.
            ReloadCount++;
            if (OnReload != null)
            {
                OnReload();
            }
            Log.Info($"Reload settings: {this.GetType()}, Row Count: {this.Count}, Reload Count: {ReloadCount}");
        }


        public static IEnumerable GetAll()
        {
            // Execution starts only when iteration begins, so the load is deferred until the first
            // MoveNext.
            var _instance = GetInstance();
            foreach (var row in _instance._dict.Values)
            {
                yield return row;
            }
        }


        /// <summary>
        /// Calls GetInstance immediately and hands back the dictionary's live enumerator.
        /// </summary>
        public static IEnumerator GetEnumerator()
        {
            var _instance = GetInstance();
            return _instance._dict.Values.GetEnumerator();
        }


        /// <summary>
        /// Returns null for a key that no row defines.
        /// </summary>
        public static GameConfigRankPlayTimingSetting Get(int primaryKey)
        {
            var _instance = GetInstance();
            GameConfigRankPlayTimingSetting result;
            if (_instance._dict.TryGetValue(primaryKey, out result))
            {
                return result;
            }
            else
            {
                return null;
            }
        }

        //--CSharpGenerator_Functions End---
    }

    /// <summary>
    /// Each object mirrors one row, and its values change only through Reload.
    /// </summary>
    public class GameConfigRankPlayTimingSetting : TableRowFieldParser
    {
        internal GameConfigRankPlayTimingSetting(TableFileRow row)
        {
            this.Reload(row);
        }

        //--CSharpGenerator_Fields Begin---
        public int ID { get; private set; }
        public string starttime { get; private set; }
        public string endtime { get; private set; }
        public string des { get; private set; }
        //--CSharpGenerator_Fields End---

        internal void Reload(TableFileRow row)
        {
            //--CSharpGenerator_ParseFields Begin---
            this.ID = (int)row.Get_int(row.Values[0], string.Empty);
            // starttime and endtime stay as text. Nothing here checks their format or that the
            // start comes before the end.
            this.starttime = row.Get_string(row.Values[1], string.Empty);
            this.endtime = row.Get_string(row.Values[2], string.Empty);
            this.des = row.Get_string(row.Values[3], string.Empty);
            //--CSharpGenerator_ParseFields End---
        }

        /// <summary>
        /// Reads column 0 with the same call Reload uses for ID, so the dictionary key matches the
        /// object's ID.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            //--CSharpGenerator_ParsePrimaryKey Begin---
            int result = (int)row.Get_int(row.Values[0], string.Empty);
            return result;
            //--CSharpGenerator_ParsePrimaryKey End---
        }
    }

}
