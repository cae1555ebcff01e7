/*
 * Keeps one tab file's rows in a dictionary keyed by the integer in column 0, reached through a
 * single shared instance. Any static accessor goes through GetInstance, whose first call loads the
 * file and rejects a repeated key. Later ReloadAll or ReloadAllWithString calls reuse and refill
 * row objects whose key is already known. Each row stores two columns as raw strings and two as
 * ints, with no further parsing here.
 */
using System;
using System.Collections.Generic;
using TableML;
using KProtocol;
using KEngine;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigGoldRedpackSettings : IReloadableSettings
    {
        public readonly static string[] TabFilePaths = { "GameConfig/gold_redpack.k" };
        
        private Dictionary<int, GameConfigGoldRedpackSetting> _dict = new Dictionary<int, GameConfigGoldRedpackSetting>();
        
        /// <summary>
        /// Starts at 0 and rises once per finished load; GetInstance loads only while it is 0.
        /// </summary>
        public static int ReloadCount { get; private set; }
        public static Action OnReload;

        internal static GameConfigGoldRedpackSettings _instance = new GameConfigGoldRedpackSettings();
        private GameConfigGoldRedpackSettings() { }
        public static GameConfigGoldRedpackSettings GetInstance()
        {
            if (ReloadCount == 0)
            {
                _instance._ReloadAll(true);
            }
            return _instance;
        }

        public int Count
        {
            get
            {
                return _dict.Count;
            }
        }

        /// <summary>
        /// Skips the duplicate check, so if it runs before GetInstance, the file is loaded
        /// leniently and GetInstance will not load again.
        /// </summary>
        public void ReloadAll()
        {
            _ReloadAll(false);
        }
        /// <summary>
        /// Parses the passed text as the table in place of the file from SettingModule.
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            _ReloadAll(false, context);
        }
        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i = 0; i < TabFilePaths.Length; i++)
            {
                string tabFile = TabFilePaths[i];
                TableFile table;
                if (customContent == null)
                {
                    table = SettingModule.Get(tabFile);
                }
                else
                {
                    table = TableFile.LoadFromString(customContent);
                }

                // Disposed after its rows are parsed.
                using (table)
                {
                    foreach (var row in table)
                    {
                        var primaryKey = GameConfigGoldRedpackSetting.ParsePrimaryKey(row);

                        GameConfigGoldRedpackSetting item;
                        if (!_dict.TryGetValue(primaryKey, out item))
                        {
                            item = new GameConfigGoldRedpackSetting(row);
                            // New rows only; a known key never reaches this line.
                            _dict[item.ID] = item;
                        }
                        else
                        {
                            // 如果是加载的时候，抛出相同key的错误
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                // The message names the type, the tab path and the key; the rows
                                // already read stay in the map.
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, tabFile, primaryKey));
                            }

                            // 如果不是加载的时候。重复Reload同样的内容，视为覆盖
                            item.Reload(row);
                        }
                    }
                }
            }
            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            if (OnReload != null) OnReload();
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// Deferred: nothing, not even the first load, happens until the result is enumerated.
        /// </summary>
        public static System.Collections.IEnumerable GetAll()
        {
            foreach (var row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        /// <summary>
        /// Returns the dictionary's enumerator directly, which throws on MoveNext if a reload has
        /// since added a key.
        /// </summary>
        public static System.Collections.IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }
        
        /// <summary>
        /// Null means no row has this key.
        /// </summary>
        public static GameConfigGoldRedpackSetting Get(int primaryKey)
        {
            GameConfigGoldRedpackSetting config;
            if (GetInstance()._dict.TryGetValue(primaryKey, out config))
            {
                return config;
            }
            return null;
        }
    }
    

    /// <summary>
    /// GameConfigGoldRedpackSetting表: (name:)
    /// </summary>
    public class GameConfigGoldRedpackSetting : TableRowFieldParser
    {
        internal GameConfigGoldRedpackSetting(TableFileRow row) {
            Reload(row);
        }

        /// <summary>
        /// 序号
        /// </summary>
        public int ID { get; private set; }
        /// <summary>
        /// 随机权重
        /// </summary>
        public string weight { get; private set; }
        /// <summary>
        /// 红包数量区间
        /// </summary>
        public string redpack_num { get; private set; }
        /// <summary>
        /// 消耗普通道具数
        /// </summary>
        public int gold_cost { get; private set; }
        /// <summary>
        /// 消耗首次道具数
        /// </summary>
        public int gold_cost_frist { get; private set; }

        /// <summary>
        /// Columns by position: 0 is ID, 1 weight and 2 redpack_num are kept as strings, and 3 and
        /// 4 are read as ints.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            ID = Get_int(row.Values[0], String.Empty);
            weight = Get_string(row.Values[1], String.Empty);
            redpack_num = Get_string(row.Values[2], String.Empty);
            gold_cost = Get_int(row.Values[3], String.Empty);
            gold_cost_frist = Get_int(row.Values[4], String.Empty);
        }
        
        /// <summary>
        /// Same column and parser as ID in Reload, so the lookup key and the stored key agree.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var key = Get_int(row.Values[0], String.Empty);
            return key;
        }
    }
}
