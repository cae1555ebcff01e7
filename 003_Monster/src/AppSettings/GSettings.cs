/*
 * Holds seven in-memory lookup tables read from tab files under GameConfig, each behind a static
 * settings class that keeps one private instance and a dictionary from integer ID to a row object.
 * The first call to GetInstance, made through Get, GetAll or GetEnumerator, loads the table and
 * rejects duplicate IDs. Later ReloadAll or ReloadAllWithString calls parse again, update existing
 * row objects in place and add new ones without throwing on duplicates. The row classes here read
 * fixed column positions through the inherited field parser, and ParsePrimaryKey reads the same
 * first column so that the dictionary key and the row's ID match. After every load a class raises
 * ReloadCount, fires its static OnReload and logs the row count.
 */
namespace AppSettings {
    /// <summary>
    /// Redpacket配置表
    /// </summary>
    public class GameConfigTaskRedpacketSettings : KEngine.Modules.IReloadableSettings {
        /// <summary>
        /// Only one path is listed, so the load loop runs once. A string passed to
        /// ReloadAllWithString is parsed once for each entry here, and the path then appears only
        /// in the duplicate-key message.
        /// </summary>
        public static readonly string[] TabFilePaths = new[] { "GameConfig/task_redpacket.k" };
        /// <summary>
        /// Created when the type initializes and never replaced, so every static accessor shares
        /// this one dictionary; the private constructor keeps other code from making a second copy.
        /// </summary>
        internal static GameConfigTaskRedpacketSettings _instance = new GameConfigTaskRedpacketSettings();

        /// <summary>
        /// Static delegate invoked at the end of every load, including the first lazy one started
        /// by GetInstance, so a subscriber added after that load hears only later reloads.
        /// </summary>
        public static System.Action OnReload;

        /// <summary>
        /// Keyed by row ID. _ReloadAll adds or updates entries but never removes them, so an ID
        /// dropped from the file keeps its last loaded row after a reload.
        /// </summary>
        System.Collections.Generic.Dictionary<int, GameConfigTaskRedpacketSetting> _dict = new System.Collections.Generic.Dictionary<int, GameConfigTaskRedpacketSetting>();

        GameConfigTaskRedpacketSettings() { }

        /// <summary>
        /// Counts finished loads; zero means the table has not loaded yet, and it is the only state
        /// in which GetInstance loads on its own. The count is static while the dictionary is on
        /// the instance, which holds together because only one instance exists.
        /// </summary>
        public static int ReloadCount {
            get;
            private set;
        }

        /// <summary>
        /// Loads with duplicate checking the first time any accessor runs; after that it returns
        /// the instance without reading the files, so picking up file changes needs an explicit
        /// ReloadAll.
        /// </summary>
        public static GameConfigTaskRedpacketSettings GetInstance() {
            if (ReloadCount == 0) {
                // Need DuplicateKey check
                _instance._ReloadAll(true);
            }
            return _instance;
        }

        /// <summary>
        /// Number of distinct IDs held. It reads the dictionary directly and does not start the
        /// lazy load, so it gives 0 on an instance that has not loaded.
        /// </summary>
        public int Count {
            get {
                return _dict.Count;
            }
        }

        /// <summary>
        /// Reads the file again through SettingModule with duplicate checking off, so a repeated ID
        /// updates the existing row object instead of throwing. A caller holding a row from Get
        /// sees the new values, because the same object is reused.
        /// </summary>
        public void ReloadAll() {
            _ReloadAll(false);
        }
        
        /// <summary>
        /// Parses the given text as the table content instead of reading the file; a null argument
        /// falls back to the normal file load.
        /// </summary>
        public void ReloadAllWithString(string context) {
            _ReloadAll(false, context);
        }

        /// <summary>
        /// Shared load routine. throwWhenDuplicatePrimaryKey is true only on the lazy first load,
        /// and a non-null customContent replaces the file read for every path.
        /// </summary>
        void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null) {
            for (int i = 0; i < TabFilePaths.Length; i++) {
                string tabFilePath = TabFilePaths[i];
                // The table file is disposed when the block ends, after each row's values have
                // been parsed into row objects.
                using (var file = customContent == null ? KEngine.Modules.SettingModule.Get(tabFilePath, false) : TableML.TableFile.LoadFromString(customContent)) {
                    foreach (var row in file) {
                        // The key is parsed before any row object exists so that the dictionary
                        // can be searched first.
                        int primaryKey = GameConfigTaskRedpacketSetting.ParsePrimaryKey(row);

                        GameConfigTaskRedpacketSetting retRow;
                        // New ID: build a row and store it. Because ParsePrimaryKey and Reload
                        // both read column 0, retRow.ID equals primaryKey, so the row lands in the
                        // slot that was just searched.
                        if (_dict.TryGetValue(primaryKey, out retRow) == false) {
                            retRow = new GameConfigTaskRedpacketSetting(row);
                            _dict[retRow.ID] = retRow;
                        } else {
                            // Example: on the first load, a file with rows 1, 2, 1 adds rows 1 and
                            // 2, then throws on the third row naming key 1; the two added rows
                            // stay in the dictionary and ReloadCount stays 0.
                            if (throwWhenDuplicatePrimaryKey) {
                                throw new System.Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", this.GetType().Name, tabFilePath, primaryKey));
                            }
                            // On a reload, or a later row with the same ID in one file, the
                            // existing object is overwritten field by field, so the last row with
                            // a given ID wins: rows 5 then 5 leave one entry holding the second
                            // row's values.
                            retRow.Reload(row);
                        }
                    }
                }
            }

            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            // Listeners run synchronously inside the load and before the log line; if one throws,
            // the rest do not run and nothing is logged, but the count has already risen.
            if (OnReload != null) {
                OnReload();
            }
            // Count is the total in the dictionary, which after a reload can include IDs no longer
            // in the file.
            KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", this.GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// Iterator method: GetInstance, and so any first load, runs when enumeration starts, not
        /// when GetAll is called. Rows come out as object and need a cast to the row type.
        /// </summary>
        public static System.Collections.IEnumerable GetAll() {
            foreach (var row in GetInstance()._dict.Values) {
                yield return row;
            }
        }

        /// <summary>
        /// Unlike GetAll, this loads as soon as it is called. Both walk the live dictionary, so a
        /// reload that adds a new ID while enumeration is under way makes the next MoveNext throw
        /// InvalidOperationException; a reload that only updates existing rows leaves the
        /// dictionary itself unchanged.
        /// </summary>
        public static System.Collections.IEnumerator GetEnumerator() {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Returns null for an unknown ID instead of throwing, so callers must check the result.
        /// </summary>
        public static GameConfigTaskRedpacketSetting Get(int primaryKey) {
            GameConfigTaskRedpacketSetting ret;
            if (GetInstance()._dict.TryGetValue(primaryKey, out ret)) {
                return ret;
            }
            return null;
        }
    }

    /// <summary>
    /// Redpacket配置表
    /// </summary>
    public class GameConfigTaskRedpacketSetting : TableML.TableRowFieldParser {
        /// <summary>
        /// Internal so that only the loader builds rows; all values come from Reload, so a new row
        /// and a reloaded one are filled the same way.
        /// </summary>
        internal GameConfigTaskRedpacketSetting(TableML.TableFileRow row) {
            Reload(row);
        }

        /// <summary>
        /// Primary key from column 0. Its setter is private, and an update only reaches a row whose
        /// key equals this value, so a row never changes ID.
        /// </summary>
        public int ID { get; private set; }

        /// <summary>
        /// 红包总金额
        /// </summary>
        public long total_gold { get; private set; }

        /// <summary>
        /// 第1个红包
        /// </summary>
        public string red_packet { get; private set; }

        /// <summary>
        /// 第2个红包
        /// </summary>
        public string red_packet2 { get; private set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string describe { get; private set; }

        /// <summary>
        /// 跳转任务ID
        /// </summary>
        public int skip_id { get; private set; }

        /// <summary>
        /// 日期类型
        /// </summary>
        public string date_type { get; private set; }

        /// <summary>
        /// Maps columns by position, so the column order in task_redpacket.k must match these seven
        /// reads and every row needs at least seven values. Get_int, Get_long and Get_string come
        /// from TableRowFieldParser.
        /// </summary>
        internal void Reload(TableML.TableFileRow row) {
            ID = Get_int(row.Values[0], "");
            // total_gold is parsed as long while the other numbers are int, so this column can
            // hold amounts beyond the int range.
            total_gold = Get_long(row.Values[1], "");
            red_packet = Get_string(row.Values[2], "");
            red_packet2 = Get_string(row.Values[3], "");
            describe = Get_string(row.Values[4], "");
            // skip_id is kept as a plain int; nothing here checks it against any other table.
            skip_id = Get_int(row.Values[5], "");
            date_type = Get_string(row.Values[6], "");
        }

        /// <summary>
        /// Static so the loader can get the key before building a row; it must read the same column
        /// as ID in Reload, or stored keys and row IDs would disagree.
        /// </summary>
        public static int ParsePrimaryKey(TableML.TableFileRow row) {
            int ID = Get_int(row.Values[0], "");
            return ID;
        }
    }

    /// <summary>
    /// Redpacket配置表
    /// </summary>
    public class GameConfigTaskRedpacketDaySettings : KEngine.Modules.IReloadableSettings {
        /// <summary>
        /// Points the day table at its own file; with one entry the loop body runs once per load.
        /// </summary>
        public static readonly string[] TabFilePaths = new[] { "GameConfig/task_redpacket_day.k" };
        /// <summary>
        /// Single shared instance for the day table, separate from the other tables, so reloading
        /// one table never touches another.
        /// </summary>
        internal static GameConfigTaskRedpacketDaySettings _instance = new GameConfigTaskRedpacketDaySettings();

        /// <summary>
        /// Fired after each load of this table only; assigning with = instead of += replaces every
        /// earlier subscriber, since the field is a plain public delegate.
        /// </summary>
        public static System.Action OnReload;

        /// <summary>
        /// Holds every day row loaded so far, one per ID; it only grows or changes values, never
        /// shrinks.
        /// </summary>
        System.Collections.Generic.Dictionary<int, GameConfigTaskRedpacketDaySetting> _dict = new System.Collections.Generic.Dictionary<int, GameConfigTaskRedpacketDaySetting>();

        GameConfigTaskRedpacketDaySettings() { }

        /// <summary>
        /// Stays 0 until the first load finishes, and GetInstance uses that value to decide whether
        /// to load.
        /// </summary>
        public static int ReloadCount {
            get;
            private set;
        }

        /// <summary>
        /// First access loads task_redpacket_day.k with duplicates treated as an error; later calls
        /// only return the instance.
        /// </summary>
        public static GameConfigTaskRedpacketDaySettings GetInstance() {
            if (ReloadCount == 0) {
                // Need DuplicateKey check
                _instance._ReloadAll(true);
            }
            return _instance;
        }

        public int Count {
            get {
                return _dict.Count;
            }
        }

        /// <summary>
        /// Later reload path: duplicate IDs are merged into existing row objects, with no error.
        /// </summary>
        public void ReloadAll() {
            _ReloadAll(false);
        }
        
        /// <summary>
        /// Same merge as ReloadAll, but the rows come from the given text, which must be in the
        /// table file format TableFile.LoadFromString accepts.
        /// </summary>
        public void ReloadAllWithString(string context) {
            _ReloadAll(false, context);
        }

        /// <summary>
        /// Same flow as the other tables: parse the key, add the row if the ID is new, otherwise
        /// throw or update depending on the flag, then count, notify and log.
        /// </summary>
        void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null) {
            for (int i = 0; i < TabFilePaths.Length; i++) {
                string tabFilePath = TabFilePaths[i];
                // SettingModule.Get is used for the file path and TableFile.LoadFromString for
                // supplied text; either result is disposed after its rows are read.
                using (var file = customContent == null ? KEngine.Modules.SettingModule.Get(tabFilePath, false) : TableML.TableFile.LoadFromString(customContent)) {
                    foreach (var row in file) {
                        int primaryKey = GameConfigTaskRedpacketDaySetting.ParsePrimaryKey(row);

                        GameConfigTaskRedpacketDaySetting retRow;
                        // A missing key means a first sighting of this ID in the table's lifetime,
                        // not just in this file read.
                        if (_dict.TryGetValue(primaryKey, out retRow) == false) {
                            retRow = new GameConfigTaskRedpacketDaySetting(row);
                            _dict[retRow.ID] = retRow;
                        } else {
                            // Only the first lazy load reaches this throw; the message carries the
                            // class name, the path and the clashing key.
                            if (throwWhenDuplicatePrimaryKey) {
                                throw new System.Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", this.GetType().Name, tabFilePath, primaryKey));
                            }
                            // Updates in place, so every earlier reference to this row observes
                            // the new column values.
                            retRow.Reload(row);
                        }
                    }
                }
            }

            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            // Runs after the count rises, so a listener calling Get on this table does not start a
            // nested load.
            if (OnReload != null) {
                OnReload();
            }
            KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", this.GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// Deferred like the other GetAll methods; each pass enumerates the dictionary values in
        /// the dictionary's own order, not sorted by ID.
        /// </summary>
        public static System.Collections.IEnumerable GetAll() {
            foreach (var row in GetInstance()._dict.Values) {
                yield return row;
            }
        }

        /// <summary>
        /// Returns the dictionary's value enumerator directly, boxed as the non-generic interface.
        /// </summary>
        public static System.Collections.IEnumerator GetEnumerator() {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Looks up one day row by ID, loading the table first if needed; a missing ID gives null.
        /// </summary>
        public static GameConfigTaskRedpacketDaySetting Get(int primaryKey) {
            GameConfigTaskRedpacketDaySetting ret;
            if (GetInstance()._dict.TryGetValue(primaryKey, out ret)) {
                return ret;
            }
            return null;
        }
    }

    /// <summary>
    /// Redpacket配置表
    /// </summary>
    public class GameConfigTaskRedpacketDaySetting : TableML.TableRowFieldParser {
        /// <summary>
        /// Built only from the loader, filling every property from the given row.
        /// </summary>
        internal GameConfigTaskRedpacketDaySetting(TableML.TableFileRow row) {
            Reload(row);
        }

        public int ID { get; private set; }

        /// <summary>
        /// 红包总金额
        /// </summary>
        public long total_gold { get; private set; }

        /// <summary>
        /// 第1个红包
        /// </summary>
        public string red_packet { get; private set; }

        /// <summary>
        /// 第2个红包
        /// </summary>
        public string red_packet2 { get; private set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string describe { get; private set; }

        /// <summary>
        /// 跳转任务ID
        /// </summary>
        public int skip_id { get; private set; }

        /// <summary>
        /// 日期类型
        /// </summary>
        public string date_type { get; private set; }

        /// <summary>
        /// Same seven-column layout as the first row class; a column moved in task_redpacket_day.k
        /// changes which property receives it.
        /// </summary>
        internal void Reload(TableML.TableFileRow row) {
            ID = Get_int(row.Values[0], "");
            // Parsed as long, unlike ID and skip_id.
            total_gold = Get_long(row.Values[1], "");
            red_packet = Get_string(row.Values[2], "");
            red_packet2 = Get_string(row.Values[3], "");
            describe = Get_string(row.Values[4], "");
            skip_id = Get_int(row.Values[5], "");
            date_type = Get_string(row.Values[6], "");
        }

        /// <summary>
        /// Reads column 0 exactly as Reload does, which keeps the dictionary key equal to ID.
        /// </summary>
        public static int ParsePrimaryKey(TableML.TableFileRow row) {
            int ID = Get_int(row.Values[0], "");
            return ID;
        }
    }

    /// <summary>
    /// Redpacket配置表
    /// </summary>
    public class GameConfigTaskRedpacketDayLuckySettings : KEngine.Modules.IReloadableSettings {
        /// <summary>
        /// File for the day lucky table; it is loaded only on first access or on an explicit
        /// reload.
        /// </summary>
        public static readonly string[] TabFilePaths = new[] { "GameConfig/task_redpacket_day_lucky.k" };
        /// <summary>
        /// Lives as long as the type; nothing resets its dictionary.
        /// </summary>
        internal static GameConfigTaskRedpacketDayLuckySettings _instance = new GameConfigTaskRedpacketDayLuckySettings();

        /// <summary>
        /// Listeners for this table's loads; left null it is skipped by the check before the call.
        /// </summary>
        public static System.Action OnReload;

        /// <summary>
        /// ID-to-row map shared by every static accessor of this table.
        /// </summary>
        System.Collections.Generic.Dictionary<int, GameConfigTaskRedpacketDayLuckySetting> _dict = new System.Collections.Generic.Dictionary<int, GameConfigTaskRedpacketDayLuckySetting>();

        GameConfigTaskRedpacketDayLuckySettings() { }

        /// <summary>
        /// Nonzero after any finished load, even one that merged rows from a string.
        /// </summary>
        public static int ReloadCount {
            get;
            private set;
        }

        /// <summary>
        /// Loading here uses the strict mode, so a repeated ID in the day lucky file fails the
        /// first access with an exception.
        /// </summary>
        public static GameConfigTaskRedpacketDayLuckySettings GetInstance() {
            if (ReloadCount == 0) {
                // Need DuplicateKey check
                _instance._ReloadAll(true);
            }
            return _instance;
        }

        public int Count {
            get {
                return _dict.Count;
            }
        }

        /// <summary>
        /// Merging reload from the file; rows already handed out are refreshed, not replaced.
        /// </summary>
        public void ReloadAll() {
            _ReloadAll(false);
        }
        
        /// <summary>
        /// Loads from the given text instead of the file, merging as ReloadAll does.
        /// </summary>
        public void ReloadAllWithString(string context) {
            _ReloadAll(false, context);
        }

        /// <summary>
        /// Rows are processed in file order, which decides which values win when an ID repeats in a
        /// merging load.
        /// </summary>
        void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null) {
            for (int i = 0; i < TabFilePaths.Length; i++) {
                string tabFilePath = TabFilePaths[i];
                using (var file = customContent == null ? KEngine.Modules.SettingModule.Get(tabFilePath, false) : TableML.TableFile.LoadFromString(customContent)) {
                    foreach (var row in file) {
                        // Key taken from column 0 before lookup, as in the other tables.
                        int primaryKey = GameConfigTaskRedpacketDayLuckySetting.ParsePrimaryKey(row);

                        GameConfigTaskRedpacketDayLuckySetting retRow;
                        if (_dict.TryGetValue(primaryKey, out retRow) == false) {
                            retRow = new GameConfigTaskRedpacketDayLuckySetting(row);
                            // Stores the new row under its own ID, which matches primaryKey.
                            _dict[retRow.ID] = retRow;
                        } else {
                            if (throwWhenDuplicatePrimaryKey) {
                                // Stops the whole load at the first duplicate; rows before it have
                                // already been added.
                                throw new System.Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", this.GetType().Name, tabFilePath, primaryKey));
                            }
                            // Merge path: overwrite all seven fields of the existing row.
                            retRow.Reload(row);
                        }
                    }
                }
            }

            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            // Listeners run once per load, not once per row.
            if (OnReload != null) {
                OnReload();
            }
            // Logs the type, the rows held and how many loads have finished, for example Row Count
            // 12 and Reload Count 1 after the first load of a 12-row file.
            KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", this.GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// Yields each row as object; a first load happens on the first MoveNext.
        /// </summary>
        public static System.Collections.IEnumerable GetAll() {
            foreach (var row in GetInstance()._dict.Values) {
                yield return row;
            }
        }

        /// <summary>
        /// Loads at call time if needed, then hands out the live value enumerator.
        /// </summary>
        public static System.Collections.IEnumerator GetEnumerator() {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Null for an ID that was never loaded; IDs removed from the file still resolve after a
        /// reload.
        /// </summary>
        public static GameConfigTaskRedpacketDayLuckySetting Get(int primaryKey) {
            GameConfigTaskRedpacketDayLuckySetting ret;
            if (GetInstance()._dict.TryGetValue(primaryKey, out ret)) {
                return ret;
            }
            return null;
        }
    }

    /// <summary>
    /// Redpacket配置表
    /// </summary>
    public class GameConfigTaskRedpacketDayLuckySetting : TableML.TableRowFieldParser {
        /// <summary>
        /// Fills the row through Reload so construction and update share one parser.
        /// </summary>
        internal GameConfigTaskRedpacketDayLuckySetting(TableML.TableFileRow row) {
            Reload(row);
        }

        public int ID { get; private set; }

        /// <summary>
        /// 红包总金额
        /// </summary>
        public long total_gold { get; private set; }

        /// <summary>
        /// 第1个红包
        /// </summary>
        public string red_packet { get; private set; }

        /// <summary>
        /// 第2个红包
        /// </summary>
        public string red_packet2 { get; private set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string describe { get; private set; }

        /// <summary>
        /// 跳转任务ID
        /// </summary>
        public int skip_id { get; private set; }

        /// <summary>
        /// 日期类型
        /// </summary>
        public string date_type { get; private set; }

        /// <summary>
        /// Positions 0 to 6 in task_redpacket_day_lucky.k map to ID, total_gold, red_packet,
        /// red_packet2, describe, skip_id and date_type in that order.
        /// </summary>
        internal void Reload(TableML.TableFileRow row) {
            ID = Get_int(row.Values[0], "");
            total_gold = Get_long(row.Values[1], "");
            red_packet = Get_string(row.Values[2], "");
            red_packet2 = Get_string(row.Values[3], "");
            describe = Get_string(row.Values[4], "");
            skip_id = Get_int(row.Values[5], "");
            date_type = Get_string(row.Values[6], "");
        }

        /// <summary>
        /// Column 0 is both the key and ID; the two reads must stay in step.
        /// </summary>
        public static int ParsePrimaryKey(TableML.TableFileRow row) {
            int ID = Get_int(row.Values[0], "");
            return ID;
        }
    }

    /// <summary>
    /// Redpacket配置表
    /// </summary>
    public class GameConfigTaskRedpacketLuckySettings : KEngine.Modules.IReloadableSettings {
        /// <summary>
        /// Single file for the lucky table.
        /// </summary>
        public static readonly string[] TabFilePaths = new[] { "GameConfig/task_redpacket_lucky.k" };
        /// <summary>
        /// Eagerly created instance; its table stays empty until the first access or reload.
        /// </summary>
        internal static GameConfigTaskRedpacketLuckySettings _instance = new GameConfigTaskRedpacketLuckySettings();

        /// <summary>
        /// Notified after each load of the lucky table, with no arguments, so listeners query the
        /// table themselves.
        /// </summary>
        public static System.Action OnReload;

        /// <summary>
        /// Rows by ID for the lucky table; entries persist across reloads.
        /// </summary>
        System.Collections.Generic.Dictionary<int, GameConfigTaskRedpacketLuckySetting> _dict = new System.Collections.Generic.Dictionary<int, GameConfigTaskRedpacketLuckySetting>();

        GameConfigTaskRedpacketLuckySettings() { }

        /// <summary>
        /// The lazy-load guard for this table; a reload from text also counts.
        /// </summary>
        public static int ReloadCount {
            get;
            private set;
        }

        /// <summary>
        /// First access triggers the strict load; afterwards this is a plain getter.
        /// </summary>
        public static GameConfigTaskRedpacketLuckySettings GetInstance() {
            if (ReloadCount == 0) {
                // Need DuplicateKey check
                _instance._ReloadAll(true);
            }
            return _instance;
        }

        public int Count {
            get {
                return _dict.Count;
            }
        }

        /// <summary>
        /// Non-strict reload from the lucky file.
        /// </summary>
        public void ReloadAll() {
            _ReloadAll(false);
        }
        
        /// <summary>
        /// Non-strict reload from supplied text.
        /// </summary>
        public void ReloadAllWithString(string context) {
            _ReloadAll(false, context);
        }

        /// <summary>
        /// Same add-or-update routine as the other tables, with the strict flag set only by
        /// GetInstance.
        /// </summary>
        void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null) {
            for (int i = 0; i < TabFilePaths.Length; i++) {
                string tabFilePath = TabFilePaths[i];
                // Chooses between the file loader and the string parser based on whether
                // customContent is null.
                using (var file = customContent == null ? KEngine.Modules.SettingModule.Get(tabFilePath, false) : TableML.TableFile.LoadFromString(customContent)) {
                    foreach (var row in file) {
                        int primaryKey = GameConfigTaskRedpacketLuckySetting.ParsePrimaryKey(row);

                        GameConfigTaskRedpacketLuckySetting retRow;
                        // New ID: a fresh row object is created and kept.
                        if (_dict.TryGetValue(primaryKey, out retRow) == false) {
                            retRow = new GameConfigTaskRedpacketLuckySetting(row);
                            _dict[retRow.ID] = retRow;
                        } else {
                            // A duplicate on the first load is fatal; on later loads it is a
                            // merge.
                            if (throwWhenDuplicatePrimaryKey) {
                                throw new System.Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", this.GetType().Name, tabFilePath, primaryKey));
                            }
                            // Same ID seen again: reuse the object and copy in this row's values.
                            retRow.Reload(row);
                        }
                    }
                }
            }

            // Raised before OnReload so a listener that calls Get or GetInstance sees a nonzero
            // count and does not start a nested load.
            ReloadCount++;
            if (OnReload != null) {
                OnReload();
            }
            // Logs after listeners finish, with the row count taken from the dictionary.
            KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", this.GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// Deferred enumeration of the lucky rows as object.
        /// </summary>
        public static System.Collections.IEnumerable GetAll() {
            foreach (var row in GetInstance()._dict.Values) {
                yield return row;
            }
        }

        /// <summary>
        /// Immediate load, then the dictionary's own enumerator.
        /// </summary>
        public static System.Collections.IEnumerator GetEnumerator() {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Returns the row for an ID, or null when none is stored.
        /// </summary>
        public static GameConfigTaskRedpacketLuckySetting Get(int primaryKey) {
            GameConfigTaskRedpacketLuckySetting ret;
            if (GetInstance()._dict.TryGetValue(primaryKey, out ret)) {
                return ret;
            }
            return null;
        }
    }

    /// <summary>
    /// Redpacket配置表
    /// </summary>
    public class GameConfigTaskRedpacketLuckySetting : TableML.TableRowFieldParser {
        /// <summary>
        /// Created only by the loader of the lucky table.
        /// </summary>
        internal GameConfigTaskRedpacketLuckySetting(TableML.TableFileRow row) {
            Reload(row);
        }

        public int ID { get; private set; }

        /// <summary>
        /// 红包总金额
        /// </summary>
        public long total_gold { get; private set; }

        /// <summary>
        /// 第1个红包
        /// </summary>
        public string red_packet { get; private set; }

        /// <summary>
        /// 第2个红包
        /// </summary>
        public string red_packet2 { get; private set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string describe { get; private set; }

        /// <summary>
        /// 跳转任务ID
        /// </summary>
        public int skip_id { get; private set; }

        /// <summary>
        /// 日期类型
        /// </summary>
        public string date_type { get; private set; }

        /// <summary>
        /// Reads the seven columns in fixed order; the file layout must match.
        /// </summary>
        internal void Reload(TableML.TableFileRow row) {
            ID = Get_int(row.Values[0], "");
            // Long column, unlike the int ID and skip_id.
            total_gold = Get_long(row.Values[1], "");
            red_packet = Get_string(row.Values[2], "");
            red_packet2 = Get_string(row.Values[3], "");
            describe = Get_string(row.Values[4], "");
            skip_id = Get_int(row.Values[5], "");
            date_type = Get_string(row.Values[6], "");
        }

        /// <summary>
        /// Key parse used before the row exists; it matches ID.
        /// </summary>
        public static int ParsePrimaryKey(TableML.TableFileRow row) {
            int ID = Get_int(row.Values[0], "");
            return ID;
        }
    }

    /// <summary>
    /// RedsuangfangDay配置表
    /// </summary>
    public class GameConfigTaskRedsuangfangDaySettings : KEngine.Modules.IReloadableSettings {
        /// <summary>
        /// File path for the Redsuangfang day table, the only entry in its load loop.
        /// </summary>
        public static readonly string[] TabFilePaths = new[] { "GameConfig/task_redsuangfang_day.k" };
        /// <summary>
        /// The one instance holding this table's rows.
        /// </summary>
        internal static GameConfigTaskRedsuangfangDaySettings _instance = new GameConfigTaskRedsuangfangDaySettings();

        /// <summary>
        /// Called after every finished load of this table.
        /// </summary>
        public static System.Action OnReload;

        /// <summary>
        /// Rows by ID; a reload can add and update but not delete.
        /// </summary>
        System.Collections.Generic.Dictionary<int, GameConfigTaskRedsuangfangDaySetting> _dict = new System.Collections.Generic.Dictionary<int, GameConfigTaskRedsuangfangDaySetting>();

        GameConfigTaskRedsuangfangDaySettings() { }

        /// <summary>
        /// Finished-load counter; 0 triggers the lazy load in GetInstance.
        /// </summary>
        public static int ReloadCount {
            get;
            private set;
        }

        /// <summary>
        /// Strict first load of task_redsuangfang_day.k, then cached.
        /// </summary>
        public static GameConfigTaskRedsuangfangDaySettings GetInstance() {
            if (ReloadCount == 0) {
                // Need DuplicateKey check
                _instance._ReloadAll(true);
            }
            return _instance;
        }

        public int Count {
            get {
                return _dict.Count;
            }
        }

        /// <summary>
        /// Re-reads the file and merges duplicates into existing rows.
        /// </summary>
        public void ReloadAll() {
            _ReloadAll(false);
        }
        
        /// <summary>
        /// Merges rows parsed from the given text.
        /// </summary>
        public void ReloadAllWithString(string context) {
            _ReloadAll(false, context);
        }

        /// <summary>
        /// Shared loader: per row, parse the key, then add or update; afterwards count, notify and
        /// log.
        /// </summary>
        void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null) {
            for (int i = 0; i < TabFilePaths.Length; i++) {
                string tabFilePath = TabFilePaths[i];
                // The table file object is released at the end of the block.
                using (var file = customContent == null ? KEngine.Modules.SettingModule.Get(tabFilePath, false) : TableML.TableFile.LoadFromString(customContent)) {
                    foreach (var row in file) {
                        int primaryKey = GameConfigTaskRedsuangfangDaySetting.ParsePrimaryKey(row);

                        GameConfigTaskRedsuangfangDaySetting retRow;
                        // First time this ID appears: create and store.
                        if (_dict.TryGetValue(primaryKey, out retRow) == false) {
                            retRow = new GameConfigTaskRedsuangfangDaySetting(row);
                            _dict[retRow.ID] = retRow;
                        } else {
                            // Strict mode only: a repeated ID aborts the load with the key in the
                            // message.
                            if (throwWhenDuplicatePrimaryKey) {
                                throw new System.Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", this.GetType().Name, tabFilePath, primaryKey));
                            }
                            // Merging mode: existing row takes this row's values.
                            retRow.Reload(row);
                        }
                    }
                }
            }

            // Counted before notifying, so listeners reading this table do not trigger a load.
            ReloadCount++;
            if (OnReload != null) {
                OnReload();
            }
            // Log line shows the current row total and reload count.
            KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", this.GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// Lazy iterator over rows as object; loading waits until enumeration begins.
        /// </summary>
        public static System.Collections.IEnumerable GetAll() {
            foreach (var row in GetInstance()._dict.Values) {
                yield return row;
            }
        }

        /// <summary>
        /// Loads immediately if needed and returns the value enumerator.
        /// </summary>
        public static System.Collections.IEnumerator GetEnumerator() {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// ID lookup that gives null when the ID is absent.
        /// </summary>
        public static GameConfigTaskRedsuangfangDaySetting Get(int primaryKey) {
            GameConfigTaskRedsuangfangDaySetting ret;
            if (GetInstance()._dict.TryGetValue(primaryKey, out ret)) {
                return ret;
            }
            return null;
        }
    }

    /// <summary>
    /// RedsuangfangDay配置表
    /// </summary>
    public class GameConfigTaskRedsuangfangDaySetting : TableML.TableRowFieldParser {
        /// <summary>
        /// Row built from one table row through Reload.
        /// </summary>
        internal GameConfigTaskRedsuangfangDaySetting(TableML.TableFileRow row) {
            Reload(row);
        }

        public int ID { get; private set; }

        /// <summary>
        /// 红包总金额
        /// </summary>
        public long total_gold { get; private set; }

        /// <summary>
        /// 第1个红包
        /// </summary>
        public string red_packet { get; private set; }

        /// <summary>
        /// 第2个红包
        /// </summary>
        public string red_packet2 { get; private set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string describe { get; private set; }

        /// <summary>
        /// 跳转任务ID
        /// </summary>
        public int skip_id { get; private set; }

        /// <summary>
        /// 日期类型
        /// </summary>
        public string date_type { get; private set; }

        /// <summary>
        /// Positional parse of seven columns from task_redsuangfang_day.k.
        /// </summary>
        internal void Reload(TableML.TableFileRow row) {
            ID = Get_int(row.Values[0], "");
            // total_gold is long, so large amounts fit here.
            total_gold = Get_long(row.Values[1], "");
            red_packet = Get_string(row.Values[2], "");
            red_packet2 = Get_string(row.Values[3], "");
            describe = Get_string(row.Values[4], "");
            skip_id = Get_int(row.Values[5], "");
            date_type = Get_string(row.Values[6], "");
        }

        /// <summary>
        /// Must use column 0 like Reload, so the dictionary key equals ID.
        /// </summary>
        public static int ParsePrimaryKey(TableML.TableFileRow row) {
            int ID = Get_int(row.Values[0], "");
            return ID;
        }
    }

    /// <summary>
    /// RedsuangfangMonth配置表
    /// </summary>
    public class GameConfigTaskRedsuangfangMonthSettings : KEngine.Modules.IReloadableSettings {
        /// <summary>
        /// File path for the Redsuangfang month table.
        /// </summary>
        public static readonly string[] TabFilePaths = new[] { "GameConfig/task_redsuangfang_month.k" };
        /// <summary>
        /// Shared instance for the month table.
        /// </summary>
        internal static GameConfigTaskRedsuangfangMonthSettings _instance = new GameConfigTaskRedsuangfangMonthSettings();

        /// <summary>
        /// Listeners for month-table loads.
        /// </summary>
        public static System.Action OnReload;

        /// <summary>
        /// Month rows by ID, kept across reloads.
        /// </summary>
        System.Collections.Generic.Dictionary<int, GameConfigTaskRedsuangfangMonthSetting> _dict = new System.Collections.Generic.Dictionary<int, GameConfigTaskRedsuangfangMonthSetting>();

        GameConfigTaskRedsuangfangMonthSettings() { }

        /// <summary>
        /// Guard for the lazy first load of the month table.
        /// </summary>
        public static int ReloadCount {
            get;
            private set;
        }

        /// <summary>
        /// Loads task_redsuangfang_month.k strictly on first access.
        /// </summary>
        public static GameConfigTaskRedsuangfangMonthSettings GetInstance() {
            if (ReloadCount == 0) {
                // Need DuplicateKey check
                _instance._ReloadAll(true);
            }
            return _instance;
        }

        public int Count {
            get {
                return _dict.Count;
            }
        }

        /// <summary>
        /// Merging reload from the month file.
        /// </summary>
        public void ReloadAll() {
            _ReloadAll(false);
        }
        
        /// <summary>
        /// Merging reload from supplied text.
        /// </summary>
        public void ReloadAllWithString(string context) {
            _ReloadAll(false, context);
        }

        /// <summary>
        /// Same add-or-update routine, applied to month rows.
        /// </summary>
        void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null) {
            for (int i = 0; i < TabFilePaths.Length; i++) {
                string tabFilePath = TabFilePaths[i];
                // File or string source, disposed after the rows are read.
                using (var file = customContent == null ? KEngine.Modules.SettingModule.Get(tabFilePath, false) : TableML.TableFile.LoadFromString(customContent)) {
                    foreach (var row in file) {
                        int primaryKey = GameConfigTaskRedsuangfangMonthSetting.ParsePrimaryKey(row);

                        GameConfigTaskRedsuangfangMonthSetting retRow;
                        // Unseen ID: new month row stored under its ID.
                        if (_dict.TryGetValue(primaryKey, out retRow) == false) {
                            retRow = new GameConfigTaskRedsuangfangMonthSetting(row);
                            _dict[retRow.ID] = retRow;
                        } else {
                            // Repeated ID throws only during the first load.
                            if (throwWhenDuplicatePrimaryKey) {
                                throw new System.Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", this.GetType().Name, tabFilePath, primaryKey));
                            }
                            // Repeated ID on a later load refreshes the existing row.
                            retRow.Reload(row);
                        }
                    }
                }
            }

            // Incremented before listeners so they do not reload the table again.
            ReloadCount++;
            if (OnReload != null) {
                OnReload();
            }
            // Logs the month table's row and load counts.
            KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", this.GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// Deferred iteration of month rows as object.
        /// </summary>
        public static System.Collections.IEnumerable GetAll() {
            foreach (var row in GetInstance()._dict.Values) {
                yield return row;
            }
        }

        /// <summary>
        /// Eager load, then the live enumerator.
        /// </summary>
        public static System.Collections.IEnumerator GetEnumerator() {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Month row for an ID, or null.
        /// </summary>
        public static GameConfigTaskRedsuangfangMonthSetting Get(int primaryKey) {
            GameConfigTaskRedsuangfangMonthSetting ret;
            if (GetInstance()._dict.TryGetValue(primaryKey, out ret)) {
                return ret;
            }
            return null;
        }
    }

    /// <summary>
    /// RedsuangfangMonth配置表
    /// </summary>
    public class GameConfigTaskRedsuangfangMonthSetting : TableML.TableRowFieldParser {
        /// <summary>
        /// Month row filled entirely by Reload.
        /// </summary>
        internal GameConfigTaskRedsuangfangMonthSetting(TableML.TableFileRow row) {
            Reload(row);
        }

        public int ID { get; private set; }

        /// <summary>
        /// 红包总金额
        /// </summary>
        public long total_gold { get; private set; }

        /// <summary>
        /// 第1个红包
        /// </summary>
        public string red_packet { get; private set; }

        /// <summary>
        /// 第2个红包
        /// </summary>
        public string red_packet2 { get; private set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string describe { get; private set; }

        /// <summary>
        /// 跳转任务ID
        /// </summary>
        public int skip_id { get; private set; }

        /// <summary>
        /// 日期类型
        /// </summary>
        public string date_type { get; private set; }

        /// <summary>
        /// Seven positional columns from task_redsuangfang_month.k.
        /// </summary>
        internal void Reload(TableML.TableFileRow row) {
            ID = Get_int(row.Values[0], "");
            // Long-typed amount column.
            total_gold = Get_long(row.Values[1], "");
            red_packet = Get_string(row.Values[2], "");
            red_packet2 = Get_string(row.Values[3], "");
            describe = Get_string(row.Values[4], "");
            skip_id = Get_int(row.Values[5], "");
            date_type = Get_string(row.Values[6], "");
        }

        /// <summary>
        /// Key from column 0, matching ID.
        /// </summary>
        public static int ParsePrimaryKey(TableML.TableFileRow row) {
            int ID = Get_int(row.Values[0], "");
            return ID;
        }
    }

    /// <summary>
    /// VIP配置表
    /// </summary>
    public class GameConfigVipLvlSettings : KEngine.Modules.IReloadableSettings {
        /// <summary>
        /// File path for the VIP table.
        /// </summary>
        public static readonly string[] TabFilePaths = new[] { "GameConfig/vip_lvl.k" };
        /// <summary>
        /// Single VIP table instance.
        /// </summary>
        internal static GameConfigVipLvlSettings _instance = new GameConfigVipLvlSettings();

        /// <summary>
        /// Listeners for VIP table loads.
        /// </summary>
        public static System.Action OnReload;

        /// <summary>
        /// VIP rows by integer key, never removed on reload.
        /// </summary>
        System.Collections.Generic.Dictionary<int, GameConfigVipLvlSetting> _dict = new System.Collections.Generic.Dictionary<int, GameConfigVipLvlSetting>();

        GameConfigVipLvlSettings() { }

        /// <summary>
        /// Zero until the VIP table first loads.
        /// </summary>
        public static int ReloadCount {
            get;
            private set;
        }

        /// <summary>
        /// Strict first load of vip_lvl.k, then cached.
        /// </summary>
        public static GameConfigVipLvlSettings GetInstance() {
            if (ReloadCount == 0) {
                // Need DuplicateKey check
                _instance._ReloadAll(true);
            }
            return _instance;
        }

        public int Count {
            get {
                return _dict.Count;
            }
        }

        /// <summary>
        /// Merging reload of the VIP file.
        /// </summary>
        public void ReloadAll() {
            _ReloadAll(false);
        }
        
        /// <summary>
        /// Merging reload of the VIP table from text.
        /// </summary>
        public void ReloadAllWithString(string context) {
            _ReloadAll(false, context);
        }

        /// <summary>
        /// Same routine as the other tables: key, add or update, then count, notify and log.
        /// </summary>
        void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null) {
            for (int i = 0; i < TabFilePaths.Length; i++) {
                string tabFilePath = TabFilePaths[i];
                // Loads the file or parses the text, and disposes it after the loop.
                using (var file = customContent == null ? KEngine.Modules.SettingModule.Get(tabFilePath, false) : TableML.TableFile.LoadFromString(customContent)) {
                    foreach (var row in file) {
                        // The key is read before a row object is built.
                        int primaryKey = GameConfigVipLvlSetting.ParsePrimaryKey(row);

                        GameConfigVipLvlSetting retRow;
                        // New key: create a VIP row and store it under its ID.
                        if (_dict.TryGetValue(primaryKey, out retRow) == false) {
                            retRow = new GameConfigVipLvlSetting(row);
                            _dict[retRow.ID] = retRow;
                        } else {
                            // First load only: a repeated key aborts with an exception.
                            if (throwWhenDuplicatePrimaryKey) {
                                throw new System.Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", this.GetType().Name, tabFilePath, primaryKey));
                            }
                            // Later loads update the existing VIP row in place.
                            retRow.Reload(row);
                        }
                    }
                }
            }

            // Counted before listeners, so they see a loaded table.
            ReloadCount++;
            if (OnReload != null) {
                OnReload();
            }
            // Logs the VIP table's row and load counts.
            KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", this.GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// Unlike the other GetAll methods, this yields typed VIP rows, so callers need no cast;
        /// loading still waits until enumeration starts.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<GameConfigVipLvlSetting> GetAll() {
            foreach (var row in GetInstance()._dict.Values) {
                yield return row;
            }
        }

        /// <summary>
        /// Eager load, then the untyped value enumerator.
        /// </summary>
        public static System.Collections.IEnumerator GetEnumerator() {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// VIP row for a key, or null when absent.
        /// </summary>
        public static GameConfigVipLvlSetting Get(int primaryKey) {
            GameConfigVipLvlSetting ret;
            if (GetInstance()._dict.TryGetValue(primaryKey, out ret)) {
                return ret;
            }
            return null;
        }
    }
}
