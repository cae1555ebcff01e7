/*
 * Caches the rows of one settings table as objects keyed by the integer in column 0, on one shared
 * static-accessed instance. GetInstance performs the first load, during which a repeated key
 * throws. Afterwards, ReloadAll or ReloadAllWithString merge new data into the existing objects.
 * Every completed load bumps ReloadCount, runs OnReload and logs the current row count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine;
using KEngine.Modules;
using TableML;

namespace AppSettings
{
    // GameConfig/rank_play_week_honour.k
    public class GameConfigRankPlayWeekHonourSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths =
        {
            "GameConfig/rank_play_week_honour.k",
        };

        /// <summary>
        /// Shared by every caller. It stays 0 until a load finishes without throwing.
        /// </summary>
        public static int ReloadCount { get; private set; }
        /// <summary>
        /// Fired once per completed reload, with ReloadCount already incremented.
        /// </summary>
        public static Action OnReload;
        /// <summary>
        /// Reloads never remove keys, so rows deleted from the data remain with their previous
        /// values.
        /// </summary>
        private Dictionary<int, GameConfigRankPlayWeekHonourSetting> _dict = new Dictionary<int, GameConfigRankPlayWeekHonourSetting>();
        internal static GameConfigRankPlayWeekHonourSettings _instance = new GameConfigRankPlayWeekHonourSettings();
        private GameConfigRankPlayWeekHonourSettings() {}

        //--CSharpGenerator_Functions Begin---
        public static GameConfigRankPlayWeekHonourSettings GetInstance()
        {
            // The strict duplicate check runs only here, on the very first load.
            if (ReloadCount == 0)
            {
                GameConfigRankPlayWeekHonourSettings._instance._ReloadAll(true);
            }
            return GameConfigRankPlayWeekHonourSettings._instance;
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
            // Passes false, so a repeated key updates the existing object instead of throwing.
            this._ReloadAll(false);
        }

        // 通过字符串重载数据表，单元测试的时候，可以使用此接口
        public void ReloadAllWithString(string context)
        {
            // Takes table text directly and merges it into the loaded rows the same way ReloadAll
            // does.
            this._ReloadAll(false, context);
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i=0; i<GameConfigRankPlayWeekHonourSettings.TabFilePaths.Length; i++)
            {
                string tabFilePath = GameConfigRankPlayWeekHonourSettings.TabFilePaths[i];
                // When customContent is not null, the same string is parsed for every entry in
                // TabFilePaths.
                var tb = customContent == null ? SettingModule.Get(tabFilePath, false) : TableFile.LoadFromString(customContent);
                using (tb)
                {
                    foreach (TableFileRow row in tb)
                    {
                        // The key is read before any object is built, so an existing object can be
                        // reused.
                        var key = GameConfigRankPlayWeekHonourSetting.ParsePrimaryKey(row);
                        GameConfigRankPlayWeekHonourSetting obj;
                        if (!this._dict.TryGetValue(key, out obj))
                        {
                            obj = new GameConfigRankPlayWeekHonourSetting(row);
                            // obj.ID holds the column-0 value that ParsePrimaryKey also returned,
                            // so the object is stored under key.
                            this._dict[obj.ID] = obj;
                        }
                        else
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                // Example: rows keyed 2, 2 on the first load add key 2 once, then
                                // fail on the second row.
                                throw new Exception($"DuplicateKey, Class: {this.GetType().Name}, File: {tabFilePath}, Key: {key}");
                            }
                            else
                            {
                                // Every field is rewritten from the new row.
                                obj.Reload(row);
                            }
                        }
                    }
                }
            }

            // Rises only after all rows are applied. A thrown duplicate leaves it unchanged.
            ReloadCount++;
            if (OnReload != null)
            {
                OnReload();
            }
            // Logs after the listeners, using the dictionary's size at that point.
            Log.Info($"Reload settings: {this.GetType()}, Row Count: {this.Count}, Reload Count: {ReloadCount}");
        }


        /// <summary>
        /// Deferred: GetInstance runs on the first MoveNext.
        /// </summary>
        public static IEnumerable GetAll()
        {
            var _instance = GetInstance();
            foreach (var row in _instance._dict.Values)
            {
                yield return row;
            }
        }


        public static IEnumerator GetEnumerator()
        {
            var _instance = GetInstance();
            return _instance._dict.Values.GetEnumerator();
        }


        /// <summary>
        /// Returns null for an unknown key after ensuring the table is loaded.
        /// </summary>
        public static GameConfigRankPlayWeekHonourSetting Get(int primaryKey)
        {
            var _instance = GetInstance();
            GameConfigRankPlayWeekHonourSetting result;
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
    /// Values are assigned only in Reload, so an instance can be refreshed under the same key.
    /// </summary>
    public class GameConfigRankPlayWeekHonourSetting : TableRowFieldParser
    {
        internal GameConfigRankPlayWeekHonourSetting(TableFileRow row)
        {
            this.Reload(row);
        }

        //--CSharpGenerator_Fields Begin---
        public int ID { get; private set; }
        public string item_reward { get; private set; }
        //--CSharpGenerator_Fields End---

        internal void Reload(TableFileRow row)
        {
            //--CSharpGenerator_ParseFields Begin---
            this.ID = (int)row.Get_int(row.Values[0], string.Empty);
            // Column 1 is kept as raw text.
            this.item_reward = row.Get_string(row.Values[1], string.Empty);
            //--CSharpGenerator_ParseFields End---
        }

        public static int ParsePrimaryKey(TableFileRow row)
        {
            //--CSharpGenerator_ParsePrimaryKey Begin---
            int result = (int)row.Get_int(row.Values[0], string.Empty);
            return result;
            //--CSharpGenerator_ParsePrimaryKey End---
        }
    }

}
