/*
 * Loads the shop_monthcard table into a static singleton whose dictionary maps each ID to one
 * GameConfigShopMonthcardSetting. Reading starts in GetInstance, which loads strictly on first
 * use; the public reload methods load leniently from the setting file or from a given string. Rows
 * already present are refreshed in place, so references callers hold stay valid and show new
 * values. After each load the reload counter rises, OnReload listeners run, and a log line reports
 * the counts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine.Modules;
using TableML;
namespace AppSettings {
    public class GameConfigShopMonthcardSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new[] { "GameConfig/shop_monthcard.k" };
        public static Action OnReload;
        public static int ReloadCount { get; private set; }

        internal static GameConfigShopMonthcardSettings _instance = new GameConfigShopMonthcardSettings();
        private Dictionary<int, GameConfigShopMonthcardSetting> _dict = new Dictionary<int, GameConfigShopMonthcardSetting>();

        private GameConfigShopMonthcardSettings() { }

        public static GameConfigShopMonthcardSettings GetInstance()
        {
            if (ReloadCount == 0)
            {
                // Strict mode: a repeated ID in the file throws here, before ReloadCount rises, so
                // OnReload is not run for a failed first load.
                _instance._ReloadAll(true);
            }
            return _instance;
        }

        public int Count => _dict.Count;

        public void ReloadAll()
        {
            _ReloadAll(false, null);
        }

        /// <summary>
        /// The string takes the place of the setting file for this load only and is passed as the
        /// single element of the array handed to TableFile.LoadFromString.
        /// </summary>
        public void ReloadAllWithString(string context)
        {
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

                // Disposes the table once its rows are read, whether they came from SettingModule
                // or from the string.
                using (tableFile)
                {
                    foreach (TableFileRow row in tableFile)
                    {
                        var primaryKey = GameConfigShopMonthcardSetting.ParsePrimaryKey(row);

                        GameConfigShopMonthcardSetting setting;
                        if (!_dict.TryGetValue(primaryKey, out setting))
                        {
                            setting = new GameConfigShopMonthcardSetting(row);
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
                                // Lenient mode: the later row's values overwrite the earlier
                                // entry, so with ID 5 listed twice the second row wins.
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
        /// Calls GetInstance at once, unlike GetAll, and yields untyped objects.
        /// </summary>
        public static IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        public static GameConfigShopMonthcardSetting Get(int primaryKey)
        {
            GameConfigShopMonthcardSetting val;
            if (GetInstance()._dict.TryGetValue(primaryKey, out val))
            {
                return val;
            }
            return null;
        }
    }
}
