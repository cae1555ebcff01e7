/*
 * Gathers the rows of one settings table into a dictionary of objects keyed by column 0, accessed
 * statically through one shared instance. GetInstance triggers the first load, which throws on a
 * repeated key. After that, ReloadAll or ReloadAllWithString apply new rows to stored objects and
 * add unseen keys. A finished load increments ReloadCount, runs OnReload and writes a log line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine;
using KEngine.Modules;
using TableML;

namespace AppSettings
{
    // GameConfig/rank_redpack_week.k
    public class GameConfigRankRedpackWeekSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths =
        {
            "GameConfig/rank_redpack_week.k",
        };

        /// <summary>
        /// Starts at 0, which GetInstance treats as not loaded. It rises once per completed load.
        /// </summary>
        public static int ReloadCount { get; private set; }
        /// <summary>
        /// Invoked after every reload, after ReloadCount is incremented.
        /// </summary>
        public static Action OnReload;
        /// <summary>
        /// Grows or updates but never shrinks across reloads.
        /// </summary>
        private Dictionary<int, GameConfigRankRedpackWeekSetting> _dict = new Dictionary<int, GameConfigRankRedpackWeekSetting>();
        internal static GameConfigRankRedpackWeekSettings _instance = new GameConfigRankRedpackWeekSettings();
        private GameConfigRankRedpackWeekSettings() {}

        //--CSharpGenerator_Functions Begin---
        public static GameConfigRankRedpackWeekSettings GetInstance()
        {
            // Only this first load checks for duplicate keys.
            if (ReloadCount == 0)
            {
                GameConfigRankRedpackWeekSettings._instance._ReloadAll(true);
            }
            return GameConfigRankRedpackWeekSettings._instance;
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
            // On an instance that has not loaded yet, this sets ReloadCount to 1, and GetInstance
            // then never runs its strict load.
            this._ReloadAll(false);
        }

        // 通过字符串重载数据表，单元测试的时候，可以使用此接口
        public void ReloadAllWithString(string context)
        {
            this._ReloadAll(false, context);
        }

        /// <summary>
        /// When customContent is given, it stands in for the file for each path in TabFilePaths.
        /// </summary>
        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i=0; i<GameConfigRankRedpackWeekSettings.TabFilePaths.Length; i++)
            {
                string tabFilePath = GameConfigRankRedpackWeekSettings.TabFilePaths[i];
                var tb = customContent == null ? SettingModule.Get(tabFilePath, false) : TableFile.LoadFromString(customContent);
                // Disposes the table after its rows are read.
                using (tb)
                {
                    foreach (TableFileRow row in tb)
                    {
                        var key = GameConfigRankRedpackWeekSetting.ParsePrimaryKey(row);
                        GameConfigRankRedpackWeekSetting obj;
                        // Example: with key 10 already stored, a reload row keyed 10 refreshes
                        // that object, while a row keyed 11 creates a new one.
                        if (!this._dict.TryGetValue(key, out obj))
                        {
                            obj = new GameConfigRankRedpackWeekSetting(row);
                            this._dict[obj.ID] = obj;
                        }
                        else
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                // Thrown before the count rises, so OnReload does not fire for a
                                // failed load.
                                throw new Exception($"DuplicateKey, Class: {this.GetType().Name}, File: {tabFilePath}, Key: {key}");
                            }
                            else
                            {
                                // Rewrites the existing object, so earlier Get results reflect the
                                // new row.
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
            // Count here includes keys added by this pass.
            Log.Info($"Reload settings: {this.GetType()}, Row Count: {this.Count}, Reload Count: {ReloadCount}");
        }


        /// <summary>
        /// Runs GetInstance on the first MoveNext, not at call time.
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
        /// Loads at once if needed and returns the live enumerator, which throws if a reload adds
        /// keys during use.
        /// </summary>
        public static IEnumerator GetEnumerator()
        {
            var _instance = GetInstance();
            return _instance._dict.Values.GetEnumerator();
        }


        /// <summary>
        /// A missing key returns null, not an exception.
        /// </summary>
        public static GameConfigRankRedpackWeekSetting Get(int primaryKey)
        {
            var _instance = GetInstance();
            GameConfigRankRedpackWeekSetting result;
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
    /// Values are set only in Reload, so an object can be refreshed in place.
    /// </summary>
    public class GameConfigRankRedpackWeekSetting : TableRowFieldParser
    {
        internal GameConfigRankRedpackWeekSetting(TableFileRow row)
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
            // Columns 1 and 2 are read by position as text.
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
