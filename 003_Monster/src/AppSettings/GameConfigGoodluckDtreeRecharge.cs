/*
 * Keeps the goodluck_dtree_recharge table in memory as GameConfigGoodluckDtreeRechargeSetting rows
 * keyed by integer Id. GetInstance loads the file strictly the first time any static accessor
 * runs. Afterwards, ReloadAll or ReloadAllWithString merge new rows into the same objects, leave
 * unlisted keys in place, bump ReloadCount and call OnReload.
 */
namespace AppSettings {
    using KEngine;
    using KEngine.Modules;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TableML;

    /// <summary>
    /// 巨幸砸蛋表_recharge
    /// </summary>
    /// <remarks>
    /// 该类由工具自动生成，不要手工修改.
    /// </remarks>
    public class GameConfigGoodluckDtreeRechargeSettings : IReloadableSettings {
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/goodluck_dtree_recharge.k" };
        public static System.Action OnReload;
        internal static GameConfigGoodluckDtreeRechargeSettings _instance = new GameConfigGoodluckDtreeRechargeSettings();
        /// <summary>
        /// Holds one row object per distinct key; reloads change these objects rather than
        /// replacing them.
        /// </summary>
        private Dictionary<int, GameConfigGoodluckDtreeRechargeSetting> _dict = new Dictionary<int, GameConfigGoodluckDtreeRechargeSetting>();

        private GameConfigGoodluckDtreeRechargeSettings() { }

        public static int ReloadCount { get; private set; }

        public static GameConfigGoodluckDtreeRechargeSettings GetInstance() {
            // Zero until a load finishes, so the first access anywhere performs it.
            if (ReloadCount == 0) {
                _instance._ReloadAll(true);
            }
            return _instance;
        }

        public int Count {
            get { return _dict.Count; }
        }

        public void ReloadAll() {
            // Lenient: repeated keys refresh rows rather than throw.
            _ReloadAll(false);
        }

        public void ReloadAllWithString(string context) {
            _ReloadAll(false, context);
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null) {
            for (int i = 0; i < TabFilePaths.Length; i++) {
                var tabFilePath = TabFilePaths[i];
                // Exactly one table source per pass, either the SettingModule file for the path or
                // the given string; the using block disposes it afterwards.
                using (var tabFile = customContent == null ?
                    SettingModule.Get(tabFilePath) :
                    TableFile.LoadFromString(new string[] { customContent })
                ) {
                    foreach (TableFileRow row in tabFile) {
                        int primaryKey = GameConfigGoodluckDtreeRechargeSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckDtreeRechargeSetting item;
                        // Example: a strict first load of rows 1, 2, 2 stores rows 1 and 2, then
                        // throws at the second 2 with Key: 2 in the message.
                        if (!_dict.TryGetValue(primaryKey, out item)) {
                            item = new GameConfigGoodluckDtreeRechargeSetting(row);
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
            // Listeners run before the log line, so anything they log appears first.
            if (OnReload != null) {
                OnReload();
            }
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// Typed iterator; GetInstance runs when enumeration starts, not when GetAll is called.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<GameConfigGoodluckDtreeRechargeSetting> GetAll() {
            foreach (GameConfigGoodluckDtreeRechargeSetting row in GetInstance()._dict.Values) {
                yield return row;
            }
        }

        /// <summary>
        /// Invalidated if a reload adds a key while it is being used.
        /// </summary>
        public static IEnumerator GetEnumerator() {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Null for an unknown key.
        /// </summary>
        public static GameConfigGoodluckDtreeRechargeSetting Get(int primaryKey) {
            GameConfigGoodluckDtreeRechargeSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting)) {
                return setting;
            }
            return null;
        }

    }

    /// <summary>
    /// 巨幸砸蛋表_recharge
    /// #   巨幸砸蛋表_recharge
    /// #   Id	win_gold	recharge	reward
    /// </summary>
    /// <remarks>
    /// 该类由工具自动生成，不要手工修改.
    /// </remarks>
    public class GameConfigGoodluckDtreeRechargeSetting : TableRowFieldParser {

        internal GameConfigGoodluckDtreeRechargeSetting(TableFileRow row) {
            Reload(row);
        }

        public int ID { get; private set; }
        public int win_gold { get; private set; }
        public int recharge { get; private set; }
        public int reward { get; private set; }

        /// <summary>
        /// All four columns are parsed as int by position, so the column order in the file must
        /// match.
        /// </summary>
        internal void Reload(TableFileRow row) {
            ID = row.Get_int(row.Values[0]);
            win_gold = row.Get_int(row.Values[1]);
            recharge = row.Get_int(row.Values[2]);
            reward = row.Get_int(row.Values[3]);
        }

        /// <summary>
        /// Parses column 0 the same way Reload does, so the primary key and ID agree.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row) {
            int key = row.Get_int(row.Values[0]);
            return key;
        }

    }
}
