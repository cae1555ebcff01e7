/*
 * Builds and caches a lookup of row objects for one settings table, keyed by the integer in each
 * row's first column. GetInstance loads the data the first time ReloadCount is zero, and static
 * Get, GetAll and GetEnumerator all go through it. ReloadAll and ReloadAllWithString merge fresh
 * rows into the same objects, then raise the count, call OnReload and log the row total.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine;
using KEngine.Modules;
using TableML;

namespace AppSettings
{
    // GameConfig/rank_play_times.k
    public class GameConfigRankPlayTimesSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths =
        {
            "GameConfig/rank_play_times.k",
        };

        /// <summary>
        /// Counts completed loads for the class as a whole. The value 0 is also what GetInstance
        /// checks to decide whether a load is still needed.
        /// </summary>
        public static int ReloadCount { get; private set; }
        /// <summary>
        /// Called once per completed reload, after ReloadCount goes up.
        /// </summary>
        public static Action OnReload;
        /// <summary>
        /// Objects stay under their key for the life of the instance. Reloads mutate them rather
        /// than replacing them.
        /// </summary>
        private Dictionary<int, GameConfigRankPlayTimesSetting> _dict = new Dictionary<int, GameConfigRankPlayTimesSetting>();
        internal static GameConfigRankPlayTimesSettings _instance = new GameConfigRankPlayTimesSettings();
        private GameConfigRankPlayTimesSettings() {}

        //--CSharpGenerator_Functions Begin---
        public static GameConfigRankPlayTimesSettings GetInstance()
        {
            // This check does not lock, so two threads making a first call at the same moment
            // could both start a load.
            if (ReloadCount == 0)
            {
                GameConfigRankPlayTimesSettings._instance._ReloadAll(true);
            }
            return GameConfigRankPlayTimesSettings._instance;
        }


        public int Count
        {
            get
            {
                return this._dict.Count;
            }
        }

        /// <summary>
        /// Skips the duplicate-key check, so the last row with a given key wins.
        /// </summary>
        public void ReloadAll()
        {
            this._ReloadAll(false);
        }

        // 通过字符串重载数据表，单元测试的时候，可以使用此接口
        public void ReloadAllWithString(string context)
        {
            this._ReloadAll(false, context);
        }

        /// <summary>
        /// The loop over TabFilePaths feeds all rows into one dictionary. Across several files, a
        /// key seen in more than one file would count as a duplicate.
        /// </summary>
        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i=0; i<GameConfigRankPlayTimesSettings.TabFilePaths.Length; i++)
            {
                string tabFilePath = GameConfigRankPlayTimesSettings.TabFilePaths[i];
                var tb = customContent == null ? SettingModule.Get(tabFilePath, false) : TableFile.LoadFromString(customContent);
                // The table is disposed at the end of this block, after its rows are read.
                using (tb)
                {
                    foreach (TableFileRow row in tb)
                    {
                        // Parsing the key first lets an existing object be found before any new
                        // one is built.
                        var key = GameConfigRankPlayTimesSetting.ParsePrimaryKey(row);
                        GameConfigRankPlayTimesSetting obj;
                        if (!this._dict.TryGetValue(key, out obj))
                        {
                            obj = new GameConfigRankPlayTimesSetting(row);
                            this._dict[obj.ID] = obj;
                        }
                        else
                        {
                            // Example: rows keyed 3, 5, 3 on the first load store 3 and 5, then
                            // throw on the second 3 with the class name, file path and key in the
                            // message.
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                throw new Exception($"DuplicateKey, Class: {this.GetType().Name}, File: {tabFilePath}, Key: {key}");
                            }
                            else
                            {
                                // Overwrites every field of the stored object from this row.
                                obj.Reload(row);
                            }
                        }
                    }
                }
            }

            ReloadCount++;
            if (OnReload != null)
            {
                OnReload();
            }
            Log.Info($"Reload settings: {this.GetType()}, Row Count: {this.Count}, Reload Count: {ReloadCount}");
        }


        /// <summary>
        /// Deferred until the first MoveNext, which is when GetInstance and a possible first load
        /// run.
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
        /// Returns the dictionary's own enumerator, so a reload that adds a key during enumeration
        /// makes the next MoveNext throw.
        /// </summary>
        public static IEnumerator GetEnumerator()
        {
            var _instance = GetInstance();
            return _instance._dict.Values.GetEnumerator();
        }


        /// <summary>
        /// Null signals an unknown key. Callers must check for null before reading fields.
        /// </summary>
        public static GameConfigRankPlayTimesSetting Get(int primaryKey)
        {
            var _instance = GetInstance();
            GameConfigRankPlayTimesSetting result;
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
    /// All properties are set only through Reload, first from the constructor and later on each
    /// reload.
    /// </summary>
    public class GameConfigRankPlayTimesSetting : TableRowFieldParser
    {
        internal GameConfigRankPlayTimesSetting(TableFileRow row)
        {
            this.Reload(row);
        }

        //--CSharpGenerator_Fields Begin---
        public int ID { get; private set; }
        public string item_reward { get; private set; }
        public string des { get; private set; }
        //--CSharpGenerator_Fields End---

        internal void Reload(TableFileRow row)
        {
            //--CSharpGenerator_ParseFields Begin---
            this.ID = (int)row.Get_int(row.Values[0], string.Empty);
            // Columns 1 and 2 are read as text, in column order.
            this.item_reward = row.Get_string(row.Values[1], string.Empty);
            this.des = row.Get_string(row.Values[2], string.Empty);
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
