/*
 * Loads the goodluck_dtree_chip table and serves its rows by integer key through a single shared
 * instance. The first call to GetInstance, which every static accessor makes, fills the dictionary
 * and throws on a repeated key. Later ReloadAll or ReloadAllWithString calls merge new data into
 * the same GameConfigGoodluckDtreeChipSetting objects and then raise OnReload.
 */
namespace AppSettings {
    using KEngine;
    using KEngine.Modules;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TableML;

    /// <summary>
    /// 巨幸砸蛋表_chip
    /// </summary>
    /// <remarks>
    /// 该类由工具自动生成，不要手工修改.
    /// </remarks>
    public class GameConfigGoodluckDtreeChipSettings : IReloadableSettings {
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/goodluck_dtree_chip.k" };
        public static System.Action OnReload;
        /// <summary>
        /// The only instance, since the constructor is private; its dictionary starts empty.
        /// </summary>
        internal static GameConfigGoodluckDtreeChipSettings _instance = new GameConfigGoodluckDtreeChipSettings();
        private Dictionary<int, GameConfigGoodluckDtreeChipSetting> _dict = new Dictionary<int, GameConfigGoodluckDtreeChipSetting>();

        private GameConfigGoodluckDtreeChipSettings() { }

        /// <summary>
        /// Counts completed loads; it rises only after every row has been read.
        /// </summary>
        public static int ReloadCount { get; private set; }

        public static GameConfigGoodluckDtreeChipSettings GetInstance() {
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
        /// Parses context as table text in place of the file; its rows merge with the current ones
        /// instead of replacing them.
        /// </summary>
        public void ReloadAllWithString(string context) {
            _ReloadAll(false, context);
        }

        /// <summary>
        /// The flag is true only for the lazy first load; both public reloads pass false, so
        /// repeated keys update rows.
        /// </summary>
        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null) {
            for (int i = 0; i < TabFilePaths.Length; i++) {
                var tabFilePath = TabFilePaths[i];
                using (var tabFile = customContent == null ?
                    SettingModule.Get(tabFilePath) :
                    TableFile.LoadFromString(new string[] { customContent })
                ) {
                    foreach (TableFileRow row in tabFile) {
                        int primaryKey = GameConfigGoodluckDtreeChipSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckDtreeChipSetting item;
                        // The lookup uses the key parsed before construction, so an existing row
                        // is reused rather than rebuilt.
                        if (!_dict.TryGetValue(primaryKey, out item)) {
                            item = new GameConfigGoodluckDtreeChipSetting(row);
                            _dict[item.ID] = item;
                        } else {
                            if (throwWhenDuplicatePrimaryKey) {
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, tabFilePath, primaryKey));
                            }
                            // On a lenient pass, a key that appears twice in one file keeps the
                            // values of its later row.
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
            // Count here includes keys kept from earlier loads that the new data no longer lists.
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// Typed iterator; the dictionary load, if still pending, happens on the first MoveNext.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<GameConfigGoodluckDtreeChipSetting> GetAll() {
            foreach (GameConfigGoodluckDtreeChipSetting row in GetInstance()._dict.Values) {
                yield return row;
            }
        }

        public static IEnumerator GetEnumerator() {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Missing keys give null rather than an exception.
        /// </summary>
        public static GameConfigGoodluckDtreeChipSetting Get(int primaryKey) {
            GameConfigGoodluckDtreeChipSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting)) {
                return setting;
            }
            return null;
        }

    }

    /// <summary>
    /// 巨幸砸蛋表_chip
    /// #   巨幸砸蛋表_chip
    /// #   Id	goldchip	egg_id	name	eggicon	egg_num	vip_lvl
    /// </summary>
    /// <remarks>
    /// 该类由工具自动生成，不要手工修改.
    /// </remarks>
    public class GameConfigGoodluckDtreeChipSetting : TableRowFieldParser {

        internal GameConfigGoodluckDtreeChipSetting(TableFileRow row) {
            Reload(row);
        }

        public int ID { get; private set; }
        public int goldchip { get; private set; }
        public int egg_id { get; private set; }
        public string name { get; private set; }
        public string eggicon { get; private set; }
        public int egg_num { get; private set; }
        public int vip_lvl { get; private set; }

        /// <summary>
        /// Seven columns are read by index; name and eggicon are kept as the raw strings from the
        /// table.
        /// </summary>
        internal void Reload(TableFileRow row) {
            ID = row.Get_int(row.Values[0]);
            goldchip = row.Get_int(row.Values[1]);
            egg_id = row.Get_int(row.Values[2]);
            name = row.Get_string(row.Values[3]);
            eggicon = row.Get_string(row.Values[4]);
            egg_num = row.Get_int(row.Values[5]);
            vip_lvl = row.Get_int(row.Values[6]);
        }

        /// <summary>
        /// Reads the same first column that Reload stores in ID, so the lookup key and the stored
        /// key agree.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row) {
            int key = row.Get_int(row.Values[0]);
            return key;
        }

    }
}
