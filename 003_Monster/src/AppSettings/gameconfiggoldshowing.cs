/*
 * Turns one five-column tab file into a dictionary of row objects keyed by column 0, served from a
 * single shared instance. GetInstance loads it the first time, throwing on a repeated key, and
 * every static accessor depends on that. ReloadAll and ReloadAllWithString load again later,
 * refilling existing row objects and adding unseen keys. The counter and OnReload let other code
 * notice each completed load.
 */
using System;
using System.Collections.Generic;
using TableML;
using KProtocol;
using KEngine;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigGoldShowingSettings : IReloadableSettings
    {
        /// <summary>
        /// All paths load into the one map; a key in two paths counts as a duplicate.
        /// </summary>
        public readonly static string[] TabFilePaths = { "GameConfig/gold_showing.k" };
        
        private Dictionary<int, GameConfigGoldShowingSetting> _dict = new Dictionary<int, GameConfigGoldShowingSetting>();
        
        public static int ReloadCount { get; private set; }
        /// <summary>
        /// Static and shared by all code; runs once at the end of each completed load, after
        /// ReloadCount rises.
        /// </summary>
        public static Action OnReload;

        /// <summary>
        /// Filled only through _ReloadAll; empty until the first load.
        /// </summary>
        internal static GameConfigGoldShowingSettings _instance = new GameConfigGoldShowingSettings();
        private GameConfigGoldShowingSettings() { }
        public static GameConfigGoldShowingSettings GetInstance()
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
        public void ReloadAllWithString(string context)
        {
            _ReloadAll(false, context);
        }
        /// <summary>
        /// throwWhenDuplicatePrimaryKey is set only by GetInstance; the public reloads pass false
        /// and overwrite instead.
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
                        // Parsing the key first lets a known row be refilled instead of replaced,
                        // keeping its object identity.
                        var primaryKey = GameConfigGoldShowingSetting.ParsePrimaryKey(row);

                        GameConfigGoldShowingSetting item;
                        if (!_dict.TryGetValue(primaryKey, out item))
                        {
                            item = new GameConfigGoldShowingSetting(row);
                            // ID and primaryKey come from the same column, so this stores the row
                            // under the key just tested.
                            _dict[item.ID] = item;
                        }
                        else
                        {
                            // 如果是加载的时候，抛出相同key的错误
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                // Throwing here skips the counter and OnReload, so GetInstance
                                // will retry on its next call.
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
        /// Deferred until enumeration starts; items come out as object.
        /// </summary>
        public static System.Collections.IEnumerable GetAll()
        {
            foreach (var row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        public static System.Collections.IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }
        
        /// <summary>
        /// May trigger the first load; returns null when the key is absent.
        /// </summary>
        public static GameConfigGoldShowingSetting Get(int primaryKey)
        {
            GameConfigGoldShowingSetting config;
            if (GetInstance()._dict.TryGetValue(primaryKey, out config))
            {
                return config;
            }
            return null;
        }
    }
    

    /// <summary>
    /// GameConfigGoldShowingSetting表: (name:)
    /// </summary>
    public class GameConfigGoldShowingSetting : TableRowFieldParser
    {
        internal GameConfigGoldShowingSetting(TableFileRow row) {
            Reload(row);
        }

        /// <summary>
        /// 序号
        /// </summary>
        public int ID { get; private set; }
        /// <summary>
        /// 权重
        /// </summary>
        public int power { get; private set; }
        /// <summary>
        /// 图标编号
        /// </summary>
        public string icon_group { get; private set; }
        /// <summary>
        /// 亮灯个数
        /// </summary>
        public int showing { get; private set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string des { get; private set; }

        /// <summary>
        /// Five positional columns: 0 ID, 1 power, 2 icon_group, 3 showing and 4 des.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            ID = Get_int(row.Values[0], String.Empty);
            power = Get_int(row.Values[1], String.Empty);
            icon_group = Get_string(row.Values[2], String.Empty);
            showing = Get_int(row.Values[3], String.Empty);
            des = Get_string(row.Values[4], String.Empty);
        }
        
        /// <summary>
        /// Reads only column 0, the same as ID.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var key = Get_int(row.Values[0], String.Empty);
            return key;
        }
    }
}
