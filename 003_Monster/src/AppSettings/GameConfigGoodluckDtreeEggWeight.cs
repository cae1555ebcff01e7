/*
 * Loads the goodluck_dtree_egg_weight table into a dictionary of
 * GameConfigGoodluckDtreeEggWeightSetting rows keyed by Id. The shared instance fills itself on
 * the first GetInstance call, which every static accessor makes. Later ReloadAll or
 * ReloadAllWithString calls rerun the loop leniently, refresh existing rows in place and then
 * invoke OnReload.
 */
namespace AppSettings {
    using KEngine;
    using KEngine.Modules;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TableML;

    /// <summary>
    /// 巨幸砸蛋表_egg_weight
    /// </summary>
    /// <remarks>
    /// 该类由工具自动生成，不要手工修改.
    /// </remarks>
    public class GameConfigGoodluckDtreeEggWeightSettings : IReloadableSettings {
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/goodluck_dtree_egg_weight.k" };
        /// <summary>
        /// Static delegate, invoked after every completed load once the dictionary is already
        /// updated.
        /// </summary>
        public static System.Action OnReload;
        internal static GameConfigGoodluckDtreeEggWeightSettings _instance = new GameConfigGoodluckDtreeEggWeightSettings();
        private Dictionary<int, GameConfigGoodluckDtreeEggWeightSetting> _dict = new Dictionary<int, GameConfigGoodluckDtreeEggWeightSetting>();

        private GameConfigGoodluckDtreeEggWeightSettings() { }

        public static int ReloadCount { get; private set; }

        public static GameConfigGoodluckDtreeEggWeightSettings GetInstance() {
            // Loads with duplicate checking on; this is the only path that rejects a repeated key.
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

        /// <summary>
        /// Feeds table text directly instead of reading the file; rows merge into the current
        /// dictionary, and repeated keys update instead of throwing.
        /// </summary>
        public void ReloadAllWithString(string context) {
            _ReloadAll(false, context);
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null) {
            for (int i = 0; i < TabFilePaths.Length; i++) {
                var tabFilePath = TabFilePaths[i];
                using (var tabFile = customContent == null ?
                    SettingModule.Get(tabFilePath) :
                    TableFile.LoadFromString(new string[] { customContent })
                ) {
                    foreach (TableFileRow row in tabFile) {
                        int primaryKey = GameConfigGoodluckDtreeEggWeightSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckDtreeEggWeightSetting item;
                        // New key: build the row and store it. Known key: keep the object and
                        // refresh its fields, unless this is the strict first load.
                        if (!_dict.TryGetValue(primaryKey, out item)) {
                            item = new GameConfigGoodluckDtreeEggWeightSetting(row);
                            _dict[item.ID] = item;
                        } else {
                            if (throwWhenDuplicatePrimaryKey) {
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, tabFilePath, primaryKey));
                            }
                            // Later rows win: a key listed twice ends with the second row's
                            // values.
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
        /// Yields objects through a non-generic IEnumerable, so callers cast each one; no loading
        /// happens until the first MoveNext.
        /// </summary>
        public static IEnumerable GetAll() {
            foreach (GameConfigGoodluckDtreeEggWeightSetting row in GetInstance()._dict.Values) {
                yield return row;
            }
        }

        public static IEnumerator GetEnumerator() {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// An absent key returns null.
        /// </summary>
        public static GameConfigGoodluckDtreeEggWeightSetting Get(int primaryKey) {
            GameConfigGoodluckDtreeEggWeightSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting)) {
                return setting;
            }
            return null;
        }

    }

    /// <summary>
    /// 巨幸砸蛋表_egg_weight
    /// #  巨幸砸蛋_配置权重表
    /// #Id	power	weight1	weight2
    /// </summary>
    /// <remarks>
    /// 该类由工具自动生成，不要手工修改.
    /// </remarks>
    public class GameConfigGoodluckDtreeEggWeightSetting : TableRowFieldParser {

        internal GameConfigGoodluckDtreeEggWeightSetting(TableFileRow row) {
            Reload(row);
        }

        public int ID { get; private set; }
        public int power { get; private set; }
        public int weight1 { get; private set; }
        /// <summary>
        /// weight2 is stored as the raw string, while weight1 is parsed as int.
        /// </summary>
        public string weight2 { get; private set; }

        /// <summary>
        /// Positions 0 to 3 map to ID, power, weight1 and weight2; the file's columns must stay in
        /// that order.
        /// </summary>
        internal void Reload(TableFileRow row) {
            ID = row.Get_int(row.Values[0]);
            power = row.Get_int(row.Values[1]);
            weight1 = row.Get_int(row.Values[2]);
            weight2 = row.Get_string(row.Values[3]);
        }

        /// <summary>
        /// Uses the same column and parser as ID in Reload, so the loader's lookup key equals the
        /// stored key.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row) {
            int key = row.Get_int(row.Values[0]);
            return key;
        }

    }
}
