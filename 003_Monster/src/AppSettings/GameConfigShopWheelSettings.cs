using System;
using System.Collections;
using System.Collections.Generic;
using KEngine.Modules;
using TableML;
namespace AppSettings {
    /// <summary>
    /// Keeps the shop_wheel table in a dictionary owned by one static instance, keyed by the ID
    /// column. Any lookup first passes GetInstance, whose first call loads strictly and fails on a
    /// repeated ID. ReloadAll and ReloadAllWithString reload leniently, refreshing existing objects
    /// in place and adding new IDs while keeping ones that vanished. Each completed load raises
    /// ReloadCount, calls OnReload and logs.
    /// </summary>
    public class GameConfigShopWheelSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new[] { "GameConfig/shop_wheel.k" };
        public static Action OnReload;
        /// <summary>
        /// Counts completed loads; 0 means the table has never finished loading, which is what
        /// GetInstance checks.
        /// </summary>
        public static int ReloadCount { get; private set; }

        internal static GameConfigShopWheelSettings _instance = new GameConfigShopWheelSettings();
        private Dictionary<int, GameConfigShopWheelSetting> _dict = new Dictionary<int, GameConfigShopWheelSetting>();

        private GameConfigShopWheelSettings() { }

        public static GameConfigShopWheelSettings GetInstance()
        {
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
            // The given text stands in for the shop_wheel file for this one load; later ReloadAll
            // calls go back to the file.
            _ReloadAll(false, context);
        }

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

                // The using block disposes the table after its rows are merged, even if a
                // duplicate throws partway through.
                using (tableFile)
                {
                    foreach (TableFileRow row in tableFile)
                    {
                        var primaryKey = GameConfigShopWheelSetting.ParsePrimaryKey(row);

                        GameConfigShopWheelSetting setting;
                        if (!_dict.TryGetValue(primaryKey, out setting))
                        {
                            setting = new GameConfigShopWheelSetting(row);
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
                                // Keeps the existing object rather than replacing it, so
                                // references held elsewhere see the new row.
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

        public static IEnumerable GetAll()
        {
            foreach (var row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        /// <summary>
        /// Unlike GetAll, this loads the table at call time and hands back the dictionary's own
        /// value enumerator.
        /// </summary>
        public static IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Loads on first use and returns null when the key is missing.
        /// </summary>
        public static GameConfigShopWheelSetting Get(int primaryKey)
        {
            GameConfigShopWheelSetting val;
            if (GetInstance()._dict.TryGetValue(primaryKey, out val))
            {
                return val;
            }
            return null;
        }
    }
}
