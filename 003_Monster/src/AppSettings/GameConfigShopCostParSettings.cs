/*
 * Keeps every shop_cost_par row in one shared dictionary keyed by ID and answers lookups from it.
 * GetInstance, which Get, GetAll and GetEnumerator all go through, runs a strict first load that
 * throws on a repeated ID. ReloadAll and ReloadAllWithString later merge fresh data into the same
 * dictionary, updating existing row objects in place. Each finished load raises ReloadCount, runs
 * OnReload and logs the row count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine.Modules;
using TableML;
namespace AppSettings {
    public class GameConfigShopCostParSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new[] { "GameConfig/shop_cost_par.k" };
        public static Action OnReload;
        public static int ReloadCount { get; private set; }

        internal static GameConfigShopCostParSettings _instance = new GameConfigShopCostParSettings();
        private Dictionary<int, GameConfigShopCostParSetting> _dict = new Dictionary<int, GameConfigShopCostParSetting>();

        private GameConfigShopCostParSettings() { }

        public static GameConfigShopCostParSettings GetInstance()
        {
            // ReloadCount is 0 only until a load completes, so the strict load runs once; if it
            // throws, the count stays 0 and the next call retries.
            if (ReloadCount == 0)
            {
                _instance._ReloadAll(true);
            }
            return _instance;
        }

        public int Count => _dict.Count;

        public void ReloadAll()
        {
            _ReloadAll(false, null);
        }

        public void ReloadAllWithString(string context)
        {
            _ReloadAll(false, context);
        }

        /// <summary>
        /// The dictionary is never cleared: with rows keyed 1, 2, 1, the strict load throws at the
        /// third row with Key 1, while a reload overwrites entry 1 and leaves Count at 2.
        /// </summary>
        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i = 0; i < TabFilePaths.Length; i++)
            {
                var tabFilePath = TabFilePaths[i];
                TableFile tableFile;
                if (customContent == null)
                {
                    tableFile = SettingModule.Get(tabFilePath, false);
                }
                else
                {
                    tableFile = TableFile.LoadFromString(new string[] { customContent });
                }

                using (tableFile)
                {
                    foreach (TableFileRow row in tableFile)
                    {
                        var primaryKey = GameConfigShopCostParSetting.ParsePrimaryKey(row);

                        GameConfigShopCostParSetting setting;
                        if (!_dict.TryGetValue(primaryKey, out setting))
                        {
                            setting = new GameConfigShopCostParSetting(row);
                            // Stored under setting.ID, which equals primaryKey because both read
                            // column 0 the same way.
                            _dict[setting.ID] = setting;
                        }
                        else
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                throw new Exception($@"DuplicateKey, Class: {GetType().Name}, File: {tabFilePath}, Key: {primaryKey}");
                            }
                            else
                            {
                                setting.Reload(row);
                            }
                        }
                    }
                }


            }

            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            OnReload?.Invoke();
            KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// Lazy: the table loads only when enumeration starts, and rows come in dictionary order,
        /// not sorted by ID.
        /// </summary>
        public static IEnumerable GetAll()
        {
            foreach (var row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        public static IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        public static GameConfigShopCostParSetting Get(int primaryKey)
        {
            GameConfigShopCostParSetting val;
            if (GetInstance()._dict.TryGetValue(primaryKey, out val))
            {
                return val;
            }
            // An unknown key gives null, so callers must check the result.
            return null;
        }
    }
}
