/*
 * Loads the goodluck_dtree_weight table into a dictionary of GameConfigGoodluckDtreeWeightSetting
 * rows keyed by the value ParsePrimaryKey returns. GetInstance performs the first load, strictly,
 * when any static accessor is used. ReloadAll and ReloadAllWithString rerun it leniently, refresh
 * known rows through their Reload, add new ones and then invoke OnReload.
 */
namespace AppSettings {
    using KEngine;
    using KEngine.Modules;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TableML;

    /// <summary>
    /// 巨幸砸蛋表_weight
    /// </summary>
    /// <remarks>
    /// 该类由工具自动生成，不要手工修改.
    /// </remarks>
    public class GameConfigGoodluckDtreeWeightSettings : IReloadableSettings {
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/goodluck_dtree_weight.k" };
        public static System.Action OnReload;
        internal static GameConfigGoodluckDtreeWeightSettings _instance = new GameConfigGoodluckDtreeWeightSettings();
        /// <summary>
        /// Entries are added and refreshed but never removed, so Count never drops across reloads.
        /// </summary>
        private Dictionary<int, GameConfigGoodluckDtreeWeightSetting> _dict = new Dictionary<int, GameConfigGoodluckDtreeWeightSetting>();

        private GameConfigGoodluckDtreeWeightSettings() { }

        public static int ReloadCount { get; private set; }

        public static GameConfigGoodluckDtreeWeightSettings GetInstance() {
            // Only the first access loads; afterwards the data changes only through the reload
            // methods.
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
                // The source is either the SettingModule file for this path or the caller's
                // string, and it is disposed when the row loop ends.
                using (var tabFile = customContent == null ?
                    SettingModule.Get(tabFilePath) :
                    TableFile.LoadFromString(new string[] { customContent })
                ) {
                    foreach (TableFileRow row in tabFile) {
                        int primaryKey = GameConfigGoodluckDtreeWeightSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckDtreeWeightSetting item;
                        // Example of a lenient reload over keys 5 and 6 with new rows 6 and 7: row
                        // 6 is refreshed in place, row 7 is added, row 5 stays, and Count becomes
                        // 3.
                        if (!_dict.TryGetValue(primaryKey, out item)) {
                            item = new GameConfigGoodluckDtreeWeightSetting(row);
                            _dict[item.ID] = item;
                        } else {
                            if (throwWhenDuplicatePrimaryKey) {
                                // Reached only on the strict first load; ReloadCount and OnReload
                                // are then left untouched.
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, tabFilePath, primaryKey));
                            }
                            item.Reload(row);
                        }
                    }
                }
            }
            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            if (OnReload != null) {
                OnReload();
            }
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// Typed iterator that defers GetInstance until enumeration starts.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<GameConfigGoodluckDtreeWeightSetting> GetAll() {
            foreach (GameConfigGoodluckDtreeWeightSetting row in GetInstance()._dict.Values) {
                yield return row;
            }
        }

        /// <summary>
        /// Adding a key during a reload invalidates this enumerator.
        /// </summary>
        public static IEnumerator GetEnumerator() {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Returns null when no row has this key.
        /// </summary>
        public static GameConfigGoodluckDtreeWeightSetting Get(int primaryKey) {
            GameConfigGoodluckDtreeWeightSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting)) {
                return setting;
            }
            return null;
        }

    }
}
