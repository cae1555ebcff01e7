/*
 * Loads one tab file into a key-to-row dictionary held by a single shared instance and serves
 * lookups from it. GetInstance performs the first load itself while ReloadCount is 0, treating a
 * repeated key as an error. The public reload methods later re-read the rows and refill matching
 * row objects in place. Each row is parsed by its own object: column 0 becomes the key and ID, and
 * the next three columns are kept as strings.
 */
using System;
using System.Collections.Generic;
using TableML;
using KProtocol;
using KEngine;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigGoldFangpaiSettings : IReloadableSettings
    {
        public readonly static string[] TabFilePaths = { "GameConfig/gold_fangpai.k" };
        
        private Dictionary<int, GameConfigGoldFangpaiSetting> _dict = new Dictionary<int, GameConfigGoldFangpaiSetting>();
        
        /// <summary>
        /// Counts completed loads, lazy or explicit; zero is what tells GetInstance a load is still
        /// needed.
        /// </summary>
        public static int ReloadCount { get; private set; }
        public static Action OnReload;

        internal static GameConfigGoldFangpaiSettings _instance = new GameConfigGoldFangpaiSettings();
        private GameConfigGoldFangpaiSettings() { }
        public static GameConfigGoldFangpaiSettings GetInstance()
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
        /// Calling this before GetInstance also raises ReloadCount, so GetInstance then skips its
        /// strict duplicate check.
        /// </summary>
        public void ReloadAll()
        {
            _ReloadAll(false);
        }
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

                // The table is disposed once its rows are read, whether it came from SettingModule
                // or from the given string.
                using (table)
                {
                    foreach (var row in table)
                    {
                        var primaryKey = GameConfigGoldFangpaiSetting.ParsePrimaryKey(row);

                        GameConfigGoldFangpaiSetting item;
                        if (!_dict.TryGetValue(primaryKey, out item))
                        {
                            item = new GameConfigGoldFangpaiSetting(row);
                            // The key is set from item.ID, which Reload parses from column 0 just
                            // as ParsePrimaryKey does.
                            _dict[item.ID] = item;
                        }
                        else
                        {
                            // 如果是加载的时候，抛出相同key的错误
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                // Rows read before the repeated key stay in the map, and
                                // ReloadCount is not raised, so OnReload does not run.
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
            // Listeners run after every load, including the lazy first one inside GetInstance.
            if (OnReload != null) OnReload();
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// Lazy: GetInstance, and with it any first load, runs when enumeration starts, not when
        /// GetAll is called.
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
        
        public static GameConfigGoldFangpaiSetting Get(int primaryKey)
        {
            GameConfigGoldFangpaiSetting config;
            if (GetInstance()._dict.TryGetValue(primaryKey, out config))
            {
                return config;
            }
            return null;
        }
    }
    

    /// <summary>
    /// GameConfigGoldFangpaiSetting表: (name:)
    /// </summary>
    public class GameConfigGoldFangpaiSetting : TableRowFieldParser
    {
        internal GameConfigGoldFangpaiSetting(TableFileRow row) {
            Reload(row);
        }

        /// <summary>
        /// 序号
        /// </summary>
        public int ID { get; private set; }
        /// <summary>
        /// 名字
        /// </summary>
        public string name { get; private set; }
        /// <summary>
        /// 图片
        /// </summary>
        public string icon { get; private set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string des { get; private set; }

        /// <summary>
        /// Reads columns 0 to 3 by position; on a reload the same object is overwritten, so holders
        /// of it see the new text.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            ID = Get_int(row.Values[0], String.Empty);
            name = Get_string(row.Values[1], String.Empty);
            icon = Get_string(row.Values[2], String.Empty);
            des = Get_string(row.Values[3], String.Empty);
        }
        
        /// <summary>
        /// Reads only column 0, letting the loader find an existing row before building an object.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var key = Get_int(row.Values[0], String.Empty);
            return key;
        }
    }
}
