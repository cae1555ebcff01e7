/*
 * Keeps the rows of one settings table as objects in a dictionary keyed by column 0, behind static
 * accessors that share one instance. Each accessor goes through GetInstance, which runs a strict
 * first load when ReloadCount is zero. ReloadAll and ReloadAllWithString rerun the same pass
 * without the duplicate check, updating stored objects and adding new keys. Afterwards the count
 * rises, OnReload runs and the totals are logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine;
using KEngine.Modules;
using TableML;

namespace AppSettings
{
    // GameConfig/rank_play_week_lucky.k
    public class GameConfigRankPlayWeekLuckySettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths =
        {
            "GameConfig/rank_play_week_lucky.k",
        };

        /// <summary>
        /// The value 0 means the table has not loaded yet. Any successful load increments it.
        /// </summary>
        public static int ReloadCount { get; private set; }
        /// <summary>
        /// Runs after rows are applied and after the count goes up.
        /// </summary>
        public static Action OnReload;
        /// <summary>
        /// The dictionary only gains keys or has its objects refreshed; reloads do not clear it.
        /// </summary>
        private Dictionary<int, GameConfigRankPlayWeekLuckySetting> _dict = new Dictionary<int, GameConfigRankPlayWeekLuckySetting>();
        /// <summary>
        /// Starts empty. Internal code reading it directly gets no automatic load.
        /// </summary>
        internal static GameConfigRankPlayWeekLuckySettings _instance = new GameConfigRankPlayWeekLuckySettings();
        private GameConfigRankPlayWeekLuckySettings() {}

        //--CSharpGenerator_Functions Begin---
        public static GameConfigRankPlayWeekLuckySettings GetInstance()
        {
            // This is not synchronised, so concurrent first calls could each run the load.
            if (ReloadCount == 0)
            {
                GameConfigRankPlayWeekLuckySettings._instance._ReloadAll(true);
            }
            return GameConfigRankPlayWeekLuckySettings._instance;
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
            // Repeated keys are merged: the later row's values replace the earlier ones on the
            // same object.
            this._ReloadAll(false);
        }

        // 通过字符串重载数据表，单元测试的时候，可以使用此接口
        public void ReloadAllWithString(string context)
        {
            this._ReloadAll(false, context);
        }

        /// <summary>
        /// The first load from GetInstance is the only call that passes true.
        /// </summary>
        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i=0; i<GameConfigRankPlayWeekLuckySettings.TabFilePaths.Length; i++)
            {
                string tabFilePath = GameConfigRankPlayWeekLuckySettings.TabFilePaths[i];
                var tb = customContent == null ? SettingModule.Get(tabFilePath, false) : TableFile.LoadFromString(customContent);
                // The table is disposed once this block ends, after every row has been consumed.
                using (tb)
                {
                    foreach (TableFileRow row in tb)
                    {
                        var key = GameConfigRankPlayWeekLuckySetting.ParsePrimaryKey(row);
                        GameConfigRankPlayWeekLuckySetting obj;
                        // Example: a reload whose rows are keyed 6 and 9, against a loaded table
                        // holding 6, updates object 6 and adds 9.
                        if (!this._dict.TryGetValue(key, out obj))
                        {
                            obj = new GameConfigRankPlayWeekLuckySetting(row);
                            this._dict[obj.ID] = obj;
                        }
                        else
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                // Thrown before ReloadCount rises, so the class still counts as
                                // unloaded.
                                throw new Exception($"DuplicateKey, Class: {this.GetType().Name}, File: {tabFilePath}, Key: {key}");
                            }
                            else
                            {
                                // References previously returned by Get now show this row's
                                // values.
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
        /// The returned sequence defers GetInstance until the first MoveNext.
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
        /// Calls GetInstance immediately. A reload that adds a key invalidates this enumerator.
        /// </summary>
        public static IEnumerator GetEnumerator()
        {
            var _instance = GetInstance();
            return _instance._dict.Values.GetEnumerator();
        }


        /// <summary>
        /// Returns null when the key is absent.
        /// </summary>
        public static GameConfigRankPlayWeekLuckySetting Get(int primaryKey)
        {
            var _instance = GetInstance();
            GameConfigRankPlayWeekLuckySetting result;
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
    /// All values come from Reload, which runs in the constructor and again on each reload.
    /// </summary>
    public class GameConfigRankPlayWeekLuckySetting : TableRowFieldParser
    {
        internal GameConfigRankPlayWeekLuckySetting(TableFileRow row)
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
            // Column 1 is stored as text exactly as read.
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
