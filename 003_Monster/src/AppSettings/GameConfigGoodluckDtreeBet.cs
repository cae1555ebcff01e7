/*
 * Loads the goodluck_dtree_bet table into memory and serves its rows by integer key. All static
 * accessors go through GetInstance, which fills the shared dictionary on first use. ReloadAll and
 * ReloadAllWithString rerun the same loop, update existing GameConfigGoodluckDtreeBetSetting
 * objects in place, add new keys and then raise OnReload.
 */
namespace AppSettings {
    using KEngine;
    using KEngine.Modules;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TableML;

    /// <summary>
    /// 巨幸砸蛋表_bet
    /// </summary>
    /// <remarks>
    /// 该类由工具自动生成，不要手工修改.
    /// </remarks>
    public class GameConfigGoodluckDtreeBetSettings : IReloadableSettings {
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/goodluck_dtree_bet.k" };
        /// <summary>
        /// Static, so listeners stay attached across reloads; it fires after every completed load,
        /// including the lazy first one that any accessor can trigger.
        /// </summary>
        public static System.Action OnReload;
        internal static GameConfigGoodluckDtreeBetSettings _instance = new GameConfigGoodluckDtreeBetSettings();
        /// <summary>
        /// Never cleared, so a key dropped from the source keeps its last row. Example: keys 1 and
        /// 2 are loaded, then a reload with keys 2 and 3 leaves Count at 3 with row 1 unchanged.
        /// </summary>
        private Dictionary<int, GameConfigGoodluckDtreeBetSetting> _dict = new Dictionary<int, GameConfigGoodluckDtreeBetSetting>();

        private GameConfigGoodluckDtreeBetSettings() { }

        public static int ReloadCount { get; private set; }

        public static GameConfigGoodluckDtreeBetSettings GetInstance() {
            // Zero means no load has completed, so the first access loads strictly and throws on a
            // repeated key.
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
                // Custom content replaces the SettingModule file; either way the table is disposed
                // once its rows are read.
                using (var tabFile = customContent == null ?
                    SettingModule.Get(tabFilePath) :
                    TableFile.LoadFromString(new string[] { customContent })
                ) {
                    foreach (TableFileRow row in tabFile) {
                        int primaryKey = GameConfigGoodluckDtreeBetSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckDtreeBetSetting item;
                        // On a lenient load, a known key (from an earlier load or earlier in this
                        // pass) is updated in place, so row objects callers already hold see the
                        // new values.
                        if (!_dict.TryGetValue(primaryKey, out item)) {
                            item = new GameConfigGoodluckDtreeBetSetting(row);
                            _dict[item.ID] = item;
                        } else {
                            if (throwWhenDuplicatePrimaryKey) {
                                // The exception leaves ReloadCount at zero and skips OnReload.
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

        public static System.Collections.Generic.IEnumerable<GameConfigGoodluckDtreeBetSetting> GetAll() {
            foreach (GameConfigGoodluckDtreeBetSetting row in GetInstance()._dict.Values) {
                yield return row;
            }
        }

        /// <summary>
        /// A reload that adds a new key while this enumerator is in use makes its next MoveNext
        /// throw.
        /// </summary>
        public static IEnumerator GetEnumerator() {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// An absent key yields null, so callers must check.
        /// </summary>
        public static GameConfigGoodluckDtreeBetSetting Get(int primaryKey) {
            GameConfigGoodluckDtreeBetSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting)) {
                return setting;
            }
            return null;
        }

    }

    /// <summary>
    /// 巨幸砸蛋表_bet
    /// #   巨幸砸蛋表_bet
    /// #   Id	gold_bet	rate2	rate3	rate4	rate5	vip_lvl
    /// </summary>
    /// <remarks>
    /// 该类由工具自动生成，不要手工修改.
    /// </remarks>
    
    public class GameConfigGoodluckDtreeBetSetting : TableRowFieldParser {

        internal GameConfigGoodluckDtreeBetSetting(TableFileRow row) {
            Reload(row);
        }

        public int ID { get; private set; }
        public int gold_bet { get; private set; }
        public float rate2 { get; private set; }
        public float rate3 { get; private set; }
        public float rate4 { get; private set; }
        public float rate5 { get; private set; }
        public int vip_lvl { get; private set; }

        /// <summary>
        /// Columns are read by position, so the file must keep this order; ID comes from the same
        /// column as ParsePrimaryKey, which keeps it equal to the dictionary key.
        /// </summary>
        internal void Reload(TableFileRow row) {
            ID = row.Get_int(row.Values[0]);
            gold_bet = row.Get_int(row.Values[1]);
            rate2 = row.Get_float(row.Values[2]);
            rate3 = row.Get_float(row.Values[3]);
            rate4 = row.Get_float(row.Values[4]);
            rate5 = row.Get_float(row.Values[5]);
            vip_lvl = row.Get_int(row.Values[6]);
        }

        public static int ParsePrimaryKey(TableFileRow row) {
            int key = row.Get_int(row.Values[0]);
            return key;
        }

    }
}
