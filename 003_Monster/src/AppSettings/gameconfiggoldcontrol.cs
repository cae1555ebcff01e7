/*
 * Keeps the rows of one tab file in a map from the column-0 key to a row object, behind one shared
 * instance that loads itself on first access. The static lookups all go through GetInstance, which
 * runs a strict load that throws on a repeated key while ReloadCount is still 0. Later ReloadAll
 * or ReloadAllWithString calls re-read the rows and refill existing row objects in place, so
 * references that callers hold see the new values.
 */
using System;
using System.Collections.Generic;
using TableML;
using KProtocol;
using KEngine;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigGoldControlSettings : IReloadableSettings
    {
        public readonly static string[] TabFilePaths = { "GameConfig/gold_control.k" };
        
        /// <summary>
        /// Entries are only added or refilled, never removed, so a key dropped from the file keeps
        /// its last row after a reload.
        /// </summary>
        private Dictionary<int, GameConfigGoldControlSetting> _dict = new Dictionary<int, GameConfigGoldControlSetting>();
        
        public static int ReloadCount { get; private set; }
        public static Action OnReload;

        internal static GameConfigGoldControlSettings _instance = new GameConfigGoldControlSettings();
        private GameConfigGoldControlSettings() { }
        /// <summary>
        /// If the strict load throws, ReloadCount stays 0 and the next call tries again.
        /// </summary>
        public static GameConfigGoldControlSettings GetInstance()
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

        public void ReloadAll()
        {
            _ReloadAll(false);
        }
        /// <summary>
        /// The text stands in for each path in TabFilePaths; with one path it is parsed once, and
        /// repeated keys overwrite instead of throwing.
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            _ReloadAll(false, context);
        }
        /// <summary>
        /// Example: on a reload, a row keyed 3 that is already in the map refills that object and a
        /// row keyed 7 adds a new one; on the strict load, a second row keyed 3 throws.
        /// </summary>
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

                using (table)
                {
                    foreach (var row in table)
                    {
                        var primaryKey = GameConfigGoldControlSetting.ParsePrimaryKey(row);

                        GameConfigGoldControlSetting item;
                        if (!_dict.TryGetValue(primaryKey, out item))
                        {
                            item = new GameConfigGoldControlSetting(row);
                            // item.ID comes from the same column as primaryKey, so the stored key
                            // is the one just looked up.
                            _dict[item.ID] = item;
                        }
                        else
                        {
                            // 如果是加载的时候，抛出相同key的错误
                            if (throwWhenDuplicatePrimaryKey)
                            {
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

        public static System.Collections.IEnumerable GetAll()
        {
            foreach (var row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        /// <summary>
        /// Returns the dictionary's own enumerator, so a reload that adds a key while it is in use
        /// makes its next MoveNext throw.
        /// </summary>
        public static System.Collections.IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }
        
        /// <summary>
        /// Gives null for an absent key instead of throwing.
        /// </summary>
        public static GameConfigGoldControlSetting Get(int primaryKey)
        {
            GameConfigGoldControlSetting config;
            if (GetInstance()._dict.TryGetValue(primaryKey, out config))
            {
                return config;
            }
            return null;
        }
    }
    

    /// <summary>
    /// GameConfigGoldControlSetting表: (name:)
    /// </summary>
    public class GameConfigGoldControlSetting : TableRowFieldParser
    {
        internal GameConfigGoldControlSetting(TableFileRow row) {
            Reload(row);
        }

        /// <summary>
        /// 序号
        /// </summary>
        public int ID { get; private set; }
        /// <summary>
        /// 普通Win
        /// </summary>
        public int win { get; private set; }
        /// <summary>
        /// 封顶Win
        /// </summary>
        public int money_win { get; private set; }
        /// <summary>
        /// 普通弃牌概率
        /// </summary>
        public float par_win { get; private set; }
        /// <summary>
        /// 封顶弃牌概率
        /// </summary>
        public float par_win1 { get; private set; }

        /// <summary>
        /// Reads five columns by position, 0 to 4, so the file must keep this order.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            ID = Get_int(row.Values[0], String.Empty);
            win = Get_int(row.Values[1], String.Empty);
            money_win = Get_int(row.Values[2], String.Empty);
            par_win = Get_float(row.Values[3], String.Empty);
            par_win1 = Get_float(row.Values[4], String.Empty);
        }
        
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var key = Get_int(row.Values[0], String.Empty);
            return key;
        }
    }
}
