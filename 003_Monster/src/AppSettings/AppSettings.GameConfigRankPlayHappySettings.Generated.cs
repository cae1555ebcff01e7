/*
 * Loads one settings table into a dictionary of row objects keyed by the integer in column 0, and
 * serves them through static lookups on one shared instance. The first static read goes through
 * GetInstance, which loads the table and throws on a duplicate key. Later calls to ReloadAll or
 * ReloadAllWithString read the rows again, refresh matching objects in place and add new ones.
 * ReloadCount and OnReload are static, so every caller shares one counter and one set of
 * listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine;
using KEngine.Modules;
using TableML;

namespace AppSettings
{
    // GameConfig/rank_play_happy.k
    public class GameConfigRankPlayHappySettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths =
        {
            "GameConfig/rank_play_happy.k",
        };

        public static int ReloadCount { get; private set; }
        /// <summary>
        /// Runs after every successful reload, after ReloadCount goes up, so a handler sees the
        /// new count.
        /// </summary>
        public static Action OnReload;
        /// <summary>
        /// Rows are added or refreshed here but never removed, so a key dropped from the data keeps
        /// its old values after a reload.
        /// </summary>
        private Dictionary<int, GameConfigRankPlayHappySetting> _dict = new Dictionary<int, GameConfigRankPlayHappySetting>();
        /// <summary>
        /// Created empty when the class is first used. Code in this assembly that reads it directly
        /// skips the automatic first load.
        /// </summary>
        internal static GameConfigRankPlayHappySettings _instance = new GameConfigRankPlayHappySettings();
        private GameConfigRankPlayHappySettings() {}

        //--CSharpGenerator_Functions Begin---
        public static GameConfigRankPlayHappySettings GetInstance()
        {
            // A count of zero means nothing has loaded yet. This first load is the only one that
            // rejects duplicate keys.
            if (ReloadCount == 0)
            {
                // If ReloadAll runs before any GetInstance call, ReloadCount is already 1 and this
                // strict load never happens.
                GameConfigRankPlayHappySettings._instance._ReloadAll(true);
            }
            return GameConfigRankPlayHappySettings._instance;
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
            this._ReloadAll(false);
        }

        // 通过字符串重载数据表，单元测试的时候，可以使用此接口
        public void ReloadAllWithString(string context)
        {
            this._ReloadAll(false, context);
        }

        /// <summary>
        /// customContent, when not null, replaces the file for every entry in TabFilePaths.
        /// </summary>
        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i=0; i<GameConfigRankPlayHappySettings.TabFilePaths.Length; i++)
            {
                string tabFilePath = GameConfigRankPlayHappySettings.TabFilePaths[i];
                // The using block below disposes the table once all of its rows are read.
                var tb = customContent == null ? SettingModule.Get(tabFilePath, false) : TableFile.LoadFromString(customContent);
                using (tb)
                {
                    foreach (TableFileRow row in tb)
                    {
                        var key = GameConfigRankPlayHappySetting.ParsePrimaryKey(row);
                        GameConfigRankPlayHappySetting obj;
                        // Example: on a first load, two rows keyed 7 add key 7 once and then throw
                        // on the second row. On a later ReloadAll, a row keyed 7 rewrites the
                        // stored object instead.
                        if (!this._dict.TryGetValue(key, out obj))
                        {
                            obj = new GameConfigRankPlayHappySetting(row);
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
                                // Updating in place means that references callers already hold see
                                // the new values.
                                obj.Reload(row);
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
            Log.Info($"Reload settings: {this.GetType()}, Row Count: {this.Count}, Reload Count: {ReloadCount}");
        }


        /// <summary>
        /// The body is deferred, so GetInstance, and any first load, runs on the first MoveNext
        /// rather than when GetAll is called.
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
        /// Unlike GetAll, this calls GetInstance at once. If a reload adds a key while the
        /// enumerator is in use, its next MoveNext throws InvalidOperationException.
        /// </summary>
        public static IEnumerator GetEnumerator()
        {
            var _instance = GetInstance();
            return _instance._dict.Values.GetEnumerator();
        }


        /// <summary>
        /// Returns null instead of throwing when no row has this key.
        /// </summary>
        public static GameConfigRankPlayHappySetting Get(int primaryKey)
        {
            var _instance = GetInstance();
            GameConfigRankPlayHappySetting result;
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

    public class GameConfigRankPlayHappySetting : TableRowFieldParser
    {
        internal GameConfigRankPlayHappySetting(TableFileRow row)
        {
            this.Reload(row);
        }

        //--CSharpGenerator_Fields Begin---
        public int ID { get; private set; }
        public int gold_value { get; private set; }
        public string item_reward { get; private set; }
        public int nums { get; private set; }
        public string des { get; private set; }
        //--CSharpGenerator_Fields End---

        internal void Reload(TableFileRow row)
        {
            //--CSharpGenerator_ParseFields Begin---
            this.ID = (int)row.Get_int(row.Values[0], string.Empty);
            // Columns 0 to 4 are read by position, so reordering the table's columns changes which
            // property gets which value.
            this.gold_value = (int)row.Get_int(row.Values[1], string.Empty);
            this.item_reward = row.Get_string(row.Values[2], string.Empty);
            this.nums = (int)row.Get_int(row.Values[3], string.Empty);
            this.des = row.Get_string(row.Values[4], string.Empty);
            //--CSharpGenerator_ParseFields End---
        }

        /// <summary>
        /// This is static so that the key can be read before deciding whether to build a new object
        /// or refresh an existing one.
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
