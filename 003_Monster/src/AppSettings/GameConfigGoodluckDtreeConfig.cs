/*
 * Holds the goodluck_dtree_config table in memory, keyed by the integer in its first column.
 * GameConfigGoodluckDtreeConfigSettings loads lazily: any static accessor calls GetInstance, whose
 * first call reads the file strictly. ReloadAll and ReloadAllWithString later merge fresh rows
 * into the existing GameConfigGoodluckDtreeConfigSetting objects and notify OnReload listeners.
 */
namespace AppSettings {
    using KEngine;
    using KEngine.Modules;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TableML;

    /// <summary>
    /// 巨幸砸蛋表_config
    /// </summary>
    /// <remarks>
    /// 该类由工具自动生成，不要手工修改.
    /// </remarks>
    public class GameConfigGoodluckDtreeConfigSettings : IReloadableSettings {
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/goodluck_dtree_config.k" };
        public static System.Action OnReload;
        internal static GameConfigGoodluckDtreeConfigSettings _instance = new GameConfigGoodluckDtreeConfigSettings();
        /// <summary>
        /// Keys only accumulate: a reload adds and updates entries but removes none.
        /// </summary>
        private Dictionary<int, GameConfigGoodluckDtreeConfigSetting> _dict = new Dictionary<int, GameConfigGoodluckDtreeConfigSetting>();

        private GameConfigGoodluckDtreeConfigSettings() { }

        public static int ReloadCount { get; private set; }

        public static GameConfigGoodluckDtreeConfigSettings GetInstance() {
            // Only the first call loads; later changes come through the public reload methods.
            if (ReloadCount == 0) {
                _instance._ReloadAll(true);
            }
            return _instance;
        }

        public int Count {
            get { return _dict.Count; }
        }

        public void ReloadAll() {
            _ReloadAll(false);
        }

        public void ReloadAllWithString(string context) {
            _ReloadAll(false, context);
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null) {
            for (int i = 0; i < TabFilePaths.Length; i++) {
                var tabFilePath = TabFilePaths[i];
                // The string overload parses customContent once per entry in TabFilePaths; with
                // one entry that is a single parse.
                using (var tabFile = customContent == null ?
                    SettingModule.Get(tabFilePath) :
                    TableFile.LoadFromString(new string[] { customContent })
                ) {
                    foreach (TableFileRow row in tabFile) {
                        int primaryKey = GameConfigGoodluckDtreeConfigSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckDtreeConfigSetting item;
                        // Example of a lenient reload: with keys 1 and 2 loaded, new rows 2 and 3
                        // update row 2 in place and add row 3, leaving Count at 3.
                        if (!_dict.TryGetValue(primaryKey, out item)) {
                            item = new GameConfigGoodluckDtreeConfigSetting(row);
                            _dict[item.ID] = item;
                        } else {
                            if (throwWhenDuplicatePrimaryKey) {
                                // Thrown before ReloadCount++, so a failed strict load raises no
                                // OnReload and records no completed load.
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, tabFilePath, primaryKey));
                            }
                            item.Reload(row);
                        }
                    }
                }
            }
            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            // Listeners also run on the lazy first load, which may happen inside whichever
            // accessor is called first.
            if (OnReload != null) {
                OnReload();
            }
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// Returns a non-generic IEnumerable, so each element arrives as object and needs a cast to
        /// GameConfigGoodluckDtreeConfigSetting.
        /// </summary>
        public static IEnumerable GetAll() {
            foreach (GameConfigGoodluckDtreeConfigSetting row in GetInstance()._dict.Values) {
                yield return row;
            }
        }

        /// <summary>
        /// Hands out the dictionary's own enumerator; adding a key during a reload invalidates it.
        /// </summary>
        public static IEnumerator GetEnumerator() {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Returns null when the key is absent.
        /// </summary>
        public static GameConfigGoodluckDtreeConfigSetting Get(int primaryKey) {
            GameConfigGoodluckDtreeConfigSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting)) {
                return setting;
            }
            return null;
        }

    }

    /// <summary>
    /// 巨幸砸蛋表_config
    /// #   Id	rate1	rate2	rate3	par_x	par_a	start_value	end_value
    /// </summary>
    /// <remarks>
    /// 该类由工具自动生成，不要手工修改.
    /// </remarks>
    public class GameConfigGoodluckDtreeConfigSetting : TableRowFieldParser {

        internal GameConfigGoodluckDtreeConfigSetting(TableFileRow row) {
            Reload(row);
        }

        public int ID { get; private set; }
        public float rate1 { get; private set; }
        public float rate2 { get; private set; }
        public float rate3 { get; private set; }
        public float par_x { get; private set; }
        public int par_a { get; private set; }
        public int start_value { get; private set; }
        public int end_value { get; private set; }

        /// <summary>
        /// Eight columns are read by index with mixed types: rate1, rate2, rate3 and par_x as
        /// float, the rest as int; reordering the file's columns shifts every field.
        /// </summary>
        internal void Reload(TableFileRow row) {
            ID = row.Get_int(row.Values[0]);
            rate1 = row.Get_float(row.Values[1]);
            rate2 = row.Get_float(row.Values[2]);
            rate3 = row.Get_float(row.Values[3]);
            par_x = row.Get_float(row.Values[4]);
            par_a = row.Get_int(row.Values[5]);
            start_value = row.Get_int(row.Values[6]);
            end_value = row.Get_int(row.Values[7]);
        }

        public static int ParsePrimaryKey(TableFileRow row) {
            int key = row.Get_int(row.Values[0]);
            return key;
        }

    }
}
