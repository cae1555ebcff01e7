/*
 * Loads the goodluck_dtree_redpack_reward table and exposes its rows by integer key. Every static
 * accessor calls GetInstance, which performs a strict first load that throws on a repeated key.
 * ReloadAll and ReloadAllWithString later run the same loop leniently, update existing
 * GameConfigGoodluckDtreeRedpackRewardSetting objects in place, add any new keys and then notify
 * OnReload.
 */
namespace AppSettings {
    using KEngine;
    using KEngine.Modules;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TableML;

    /// <summary>
    /// 巨幸砸蛋表_redpack_reward
    /// </summary>
    /// <remarks>
    /// 该类由工具自动生成，不要手工修改.
    /// </remarks>
    public class GameConfigGoodluckDtreeRedpackRewardSettings : IReloadableSettings {
        /// <summary>
        /// A single path, so each load reads one table.
        /// </summary>
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/goodluck_dtree_redpack_reward.k" };
        public static System.Action OnReload;
        /// <summary>
        /// Created at type initialization with an empty dictionary; nothing outside this class can
        /// construct another.
        /// </summary>
        internal static GameConfigGoodluckDtreeRedpackRewardSettings _instance = new GameConfigGoodluckDtreeRedpackRewardSettings();
        private Dictionary<int, GameConfigGoodluckDtreeRedpackRewardSetting> _dict = new Dictionary<int, GameConfigGoodluckDtreeRedpackRewardSetting>();

        private GameConfigGoodluckDtreeRedpackRewardSettings() { }

        public static int ReloadCount { get; private set; }

        public static GameConfigGoodluckDtreeRedpackRewardSettings GetInstance() {
            // The lazy load's exception, if any, propagates out of whichever accessor triggered
            // it.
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
            // context stands in for the file's text; the merge rules are the same as for
            // ReloadAll.
            _ReloadAll(false, context);
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null) {
            for (int i = 0; i < TabFilePaths.Length; i++) {
                var tabFilePath = TabFilePaths[i];
                using (var tabFile = customContent == null ?
                    SettingModule.Get(tabFilePath) :
                    TableFile.LoadFromString(new string[] { customContent })
                ) {
                    // Rows are processed in file order, which decides which values a repeated key
                    // ends with on a lenient pass.
                    foreach (TableFileRow row in tabFile) {
                        int primaryKey = GameConfigGoodluckDtreeRedpackRewardSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckDtreeRedpackRewardSetting item;
                        if (!_dict.TryGetValue(primaryKey, out item)) {
                            item = new GameConfigGoodluckDtreeRedpackRewardSetting(row);
                            // Stored under item.ID, which comes from the same column as
                            // primaryKey.
                            _dict[item.ID] = item;
                        } else {
                            if (throwWhenDuplicatePrimaryKey) {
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
            // Row Count is the dictionary size, so it can exceed the rows in the file when older
            // keys remain.
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// Returns a non-generic IEnumerable; elements must be cast back to
        /// GameConfigGoodluckDtreeRedpackRewardSetting.
        /// </summary>
        public static IEnumerable GetAll() {
            foreach (GameConfigGoodluckDtreeRedpackRewardSetting row in GetInstance()._dict.Values) {
                yield return row;
            }
        }

        public static IEnumerator GetEnumerator() {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Unknown keys produce null.
        /// </summary>
        public static GameConfigGoodluckDtreeRedpackRewardSetting Get(int primaryKey) {
            GameConfigGoodluckDtreeRedpackRewardSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting)) {
                return setting;
            }
            return null;
        }

    }

    /// <summary>
    /// 巨幸砸蛋表_redpack_reward
    /// #   巨幸砸蛋表_redpack_reward
    /// #   Id	reward	weight	gold_cost	des1	des2
    /// </summary>
    /// <remarks>
    /// 该类由工具自动生成，不要手工修改.
    /// </remarks>
    public class GameConfigGoodluckDtreeRedpackRewardSetting : TableRowFieldParser {

        internal GameConfigGoodluckDtreeRedpackRewardSetting(TableFileRow row) {
            Reload(row);
        }

        public int ID { get; private set; }
        public string reward { get; private set; }
        /// <summary>
        /// reward and weight are kept as raw strings; any structure inside them is not parsed here.
        /// </summary>
        public string weight { get; private set; }
        public int gold_cost { get; private set; }
        public string des1 { get; private set; }
        public string des2 { get; private set; }

        /// <summary>
        /// Six columns are read by position: ID and gold_cost as int, the others as strings.
        /// </summary>
        internal void Reload(TableFileRow row) {
            ID = row.Get_int(row.Values[0]);
            reward = row.Get_string(row.Values[1]);
            weight = row.Get_string(row.Values[2]);
            gold_cost = row.Get_int(row.Values[3]);
            des1 = row.Get_string(row.Values[4]);
            des2 = row.Get_string(row.Values[5]);
        }

        /// <summary>
        /// Lets the loader find an existing row before deciding whether to construct one.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row) {
            int key = row.Get_int(row.Values[0]);
            return key;
        }

    }
}
