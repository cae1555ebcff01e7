/*
 * Maps integer keys to rows of a four-column tab file, all held in one shared instance that fills
 * itself on first use. GetInstance does a strict first load, failing on a repeated key. After
 * that, the reload methods merge the file again by refilling rows whose key already exists and
 * adding those that do not. Each row object turns its columns into an int ID and three int values.
 */
using System;
using System.Collections.Generic;
using TableML;
using KProtocol;
using KEngine;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigGoldRechargeSettings : IReloadableSettings
    {
        public readonly static string[] TabFilePaths = { "GameConfig/gold_recharge.k" };
        
        private Dictionary<int, GameConfigGoldRechargeSetting> _dict = new Dictionary<int, GameConfigGoldRechargeSetting>();
        
        public static int ReloadCount { get; private set; }
        /// <summary>
        /// Invoked after each completed load, including the first one triggered inside GetInstance.
        /// </summary>
        public static Action OnReload;

        internal static GameConfigGoldRechargeSettings _instance = new GameConfigGoldRechargeSettings();
        private GameConfigGoldRechargeSettings() { }
        /// <summary>
        /// A load that throws leaves ReloadCount at 0, so each later call repeats the attempt until
        /// one succeeds.
        /// </summary>
        public static GameConfigGoldRechargeSettings GetInstance()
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
        /// throwWhenDuplicatePrimaryKey is true only on the lazy first load; customContent, when
        /// given, replaces reading from SettingModule.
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

                // Disposal follows reading the rows, for file and string sources alike.
                using (table)
                {
                    foreach (var row in table)
                    {
                        var primaryKey = GameConfigGoldRechargeSetting.ParsePrimaryKey(row);

                        GameConfigGoldRechargeSetting item;
                        // Example: with keys 1 and 2 loaded, a reload containing 2 and 3 refills
                        // row 2, adds row 3 and leaves row 1 as it was.
                        if (!_dict.TryGetValue(primaryKey, out item))
                        {
                            item = new GameConfigGoldRechargeSetting(row);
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

        /// <summary>
        /// Items come out typed as object; callers cast them to GameConfigGoldRechargeSetting.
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
        /// Goes through GetInstance, so it can trigger the first load; an unknown key returns null.
        /// </summary>
        public static GameConfigGoldRechargeSetting Get(int primaryKey)
        {
            GameConfigGoldRechargeSetting config;
            if (GetInstance()._dict.TryGetValue(primaryKey, out config))
            {
                return config;
            }
            return null;
        }
    }
    

    /// <summary>
    /// GameConfigGoldRechargeSetting表: (name:)
    /// </summary>
    public class GameConfigGoldRechargeSetting : TableRowFieldParser
    {
        internal GameConfigGoldRechargeSetting(TableFileRow row) {
            Reload(row);
        }

        /// <summary>
        /// 序号
        /// </summary>
        public int ID { get; private set; }
        /// <summary>
        /// 需累计充值金额
        /// </summary>
        public int total_recharge { get; private set; }
        /// <summary>
        /// 救济金价值
        /// </summary>
        public int value_b { get; private set; }
        /// <summary>
        /// 破产补助价值
        /// </summary>
        public int value_c { get; private set; }

        /// <summary>
        /// Reads columns 0 to 3 by position into the same object on each reload, so a caller
        /// holding it sees updated numbers.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            ID = Get_int(row.Values[0], String.Empty);
            total_recharge = Get_int(row.Values[1], String.Empty);
            value_b = Get_int(row.Values[2], String.Empty);
            value_c = Get_int(row.Values[3], String.Empty);
        }
        
        /// <summary>
        /// Must read the same column as Reload's ID, since the loader stores each new row under
        /// item.ID.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var key = Get_int(row.Values[0], String.Empty);
            return key;
        }
    }
}
