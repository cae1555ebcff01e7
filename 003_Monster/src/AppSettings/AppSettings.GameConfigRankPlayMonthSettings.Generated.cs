/*
 * Holds the rows of one settings table in a dictionary keyed by column 0 and exposes them through
 * static accessors. Every accessor calls GetInstance, which fills the shared instance on first use
 * and rejects duplicate keys on that pass only. A reload walks the rows again: it updates the
 * object already stored under each key and adds objects for new keys. It then raises ReloadCount
 * and notifies OnReload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine;
using KEngine.Modules;
using TableML;

namespace AppSettings
{
    // GameConfig/rank_play_month.k
    public class GameConfigRankPlayMonthSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths =
        {
            "GameConfig/rank_play_month.k",
        };

        public static int ReloadCount { get; private set; }
        /// <summary>
        /// Fired after all rows are applied and after ReloadCount goes up.
        /// </summary>
        public static Action OnReload;
        /// <summary>
        /// Entries persist across reloads, and nothing here clears them. A row deleted from the
        /// source therefore still answers Get afterwards.
        /// </summary>
        private Dictionary<int, GameConfigRankPlayMonthSetting> _dict = new Dictionary<int, GameConfigRankPlayMonthSetting>();
        internal static GameConfigRankPlayMonthSettings _instance = new GameConfigRankPlayMonthSettings();
        private GameConfigRankPlayMonthSettings() {}

        //--CSharpGenerator_Functions Begin---
        public static GameConfigRankPlayMonthSettings GetInstance()
        {
            // ReloadCount doubles as the loaded flag, so a failed first load that leaves it at
            // zero is attempted again on the next call.
            if (ReloadCount == 0)
            {
                GameConfigRankPlayMonthSettings._instance._ReloadAll(true);
            }
            return GameConfigRankPlayMonthSettings._instance;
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
        /// Only the call from GetInstance passes true. Every public reload merges duplicates by
        /// letting the later row overwrite the earlier one.
        /// </summary>
        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i=0; i<GameConfigRankPlayMonthSettings.TabFilePaths.Length; i++)
            {
                string tabFilePath = GameConfigRankPlayMonthSettings.TabFilePaths[i];
                // With customContent set, the string is parsed in place of the file at
                // tabFilePath.
                var tb = customContent == null ? SettingModule.Get(tabFilePath, false) : TableFile.LoadFromString(customContent);
                using (tb)
                {
                    foreach (TableFileRow row in tb)
                    {
                        var key = GameConfigRankPlayMonthSetting.ParsePrimaryKey(row);
                        GameConfigRankPlayMonthSetting obj;
                        if (!this._dict.TryGetValue(key, out obj))
                        {
                            obj = new GameConfigRankPlayMonthSetting(row);
                            // The object is stored under obj.ID. The constructor read ID from
                            // column 0, just as ParsePrimaryKey did, so ID equals key.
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
                                // The same object stays in the dictionary, so earlier results of
                                // Get reflect this row after the call.
                                obj.Reload(row);
                            }
                        }
                    }
                }
            }

            // The count rises only after every row has been applied. If a duplicate throws, the
            // count and listeners are left untouched.
            ReloadCount++;
            if (OnReload != null)
            {
                OnReload();
            }
            Log.Info($"Reload settings: {this.GetType()}, Row Count: {this.Count}, Reload Count: {ReloadCount}");
        }


        /// <summary>
        /// GetInstance runs lazily on the first MoveNext of the returned sequence.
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
        /// Triggers the first load if needed. A missing key yields null.
        /// </summary>
        public static GameConfigRankPlayMonthSetting Get(int primaryKey)
        {
            var _instance = GetInstance();
            GameConfigRankPlayMonthSetting result;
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

    public class GameConfigRankPlayMonthSetting : TableRowFieldParser
    {
        internal GameConfigRankPlayMonthSetting(TableFileRow row)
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
            // Column 1 is kept as raw text, and no parsing of its contents happens here.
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
