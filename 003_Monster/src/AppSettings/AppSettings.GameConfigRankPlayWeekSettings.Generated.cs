/*
 * Reads one settings table into row objects keyed by the integer in column 0 and serves them
 * through static methods on one shared instance. GetInstance loads the table the first time and
 * throws if a key repeats. ReloadAll and ReloadAllWithString refresh objects in place and add any
 * new keys. Each completed load then increments ReloadCount, calls OnReload and logs the row
 * total.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine;
using KEngine.Modules;
using TableML;

namespace AppSettings
{
    // GameConfig/rank_play_week.k
    public class GameConfigRankPlayWeekSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths =
        {
            "GameConfig/rank_play_week.k",
        };

        /// <summary>
        /// Acts as the loaded flag: GetInstance loads only while this is 0.
        /// </summary>
        public static int ReloadCount { get; private set; }
        /// <summary>
        /// Runs after each reload, after ReloadCount increments.
        /// </summary>
        public static Action OnReload;
        /// <summary>
        /// No entry is ever removed here, so keys missing from later data keep their old values.
        /// </summary>
        private Dictionary<int, GameConfigRankPlayWeekSetting> _dict = new Dictionary<int, GameConfigRankPlayWeekSetting>();
        internal static GameConfigRankPlayWeekSettings _instance = new GameConfigRankPlayWeekSettings();
        private GameConfigRankPlayWeekSettings() {}

        //--CSharpGenerator_Functions Begin---
        public static GameConfigRankPlayWeekSettings GetInstance()
        {
            // A first load that throws leaves this at 0, so the next call tries again.
            if (ReloadCount == 0)
            {
                GameConfigRankPlayWeekSettings._instance._ReloadAll(true);
            }
            return GameConfigRankPlayWeekSettings._instance;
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
            // Without the duplicate check, the last row with a given key determines its values.
            this._ReloadAll(false);
        }

        // 通过字符串重载数据表，单元测试的时候，可以使用此接口
        public void ReloadAllWithString(string context)
        {
            // context is parsed as the table in place of the file on disk.
            this._ReloadAll(false, context);
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i=0; i<GameConfigRankPlayWeekSettings.TabFilePaths.Length; i++)
            {
                string tabFilePath = GameConfigRankPlayWeekSettings.TabFilePaths[i];
                // Both sources yield a table that the loop below reads row by row.
                var tb = customContent == null ? SettingModule.Get(tabFilePath, false) : TableFile.LoadFromString(customContent);
                using (tb)
                {
                    foreach (TableFileRow row in tb)
                    {
                        // This is the same column-0 value that Reload later stores in ID.
                        var key = GameConfigRankPlayWeekSetting.ParsePrimaryKey(row);
                        GameConfigRankPlayWeekSetting obj;
                        // Example: a first load with keys 4, 8 and 4 stores 4 and 8, then throws
                        // on the second 4.
                        if (!this._dict.TryGetValue(key, out obj))
                        {
                            obj = new GameConfigRankPlayWeekSetting(row);
                            this._dict[obj.ID] = obj;
                        }
                        else
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                throw new Exception($"DuplicateKey, Class: {this.GetType().Name}, File: {tabFilePath}, Key: {key}");
                            }
                            else
                            {
                                // The stored object is updated rather than replaced, so existing
                                // references stay valid.
                                obj.Reload(row);
                            }
                        }
                    }
                }
            }

            // Happens only after every row has been applied.
            ReloadCount++;
            if (OnReload != null)
            {
                OnReload();
            }
            Log.Info($"Reload settings: {this.GetType()}, Row Count: {this.Count}, Reload Count: {ReloadCount}");
        }


        /// <summary>
        /// Deferred until the first MoveNext, which is when GetInstance runs.
        /// </summary>
        public static IEnumerable GetAll()
        {
            var _instance = GetInstance();
            foreach (var row in _instance._dict.Values)
            {
                yield return row;
            }
        }


        /// <summary>
        /// Gives out the live dictionary enumerator. Adding keys during use makes it throw.
        /// </summary>
        public static IEnumerator GetEnumerator()
        {
            var _instance = GetInstance();
            return _instance._dict.Values.GetEnumerator();
        }


        /// <summary>
        /// Null means no row has this key.
        /// </summary>
        public static GameConfigRankPlayWeekSetting Get(int primaryKey)
        {
            var _instance = GetInstance();
            GameConfigRankPlayWeekSetting result;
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
    /// Values change only through Reload, so each object can be refreshed under its key.
    /// </summary>
    public class GameConfigRankPlayWeekSetting : TableRowFieldParser
    {
        internal GameConfigRankPlayWeekSetting(TableFileRow row)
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
            // Column 1 is stored as unparsed text.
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
