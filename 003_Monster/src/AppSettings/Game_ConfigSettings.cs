/*
 * Loads seven configuration tables from the GameConfig folder into per-table singletons keyed by
 * an integer ID, and provides lookup, enumeration and hot reload over them. Each XxxSettings class
 * keeps a dictionary from primary key to a row object. The first GetInstance call loads that table
 * and rejects duplicate keys; ReloadAll and ReloadAllWithString re-read it later and refresh
 * existing rows in place. Each row class extends TableRowFieldParser and copies columns by
 * position from a TableFileRow into read-only properties, and column 0 is the integer key in every
 * table. After each load the static ReloadCount rises, OnReload listeners run, and a log line
 * records the row count.
 */
using System.Collections.Generic;
using UnityEngine;
using TableML;

namespace AppSettings
{
        /// <summary>
        /// Singleton store for the rows of lucky_friut_config.k, keyed by the integer in column 0;
        /// callers reach it through the static Get, GetAll, GetEnumerator or GetInstance.
        /// </summary>
        [System.Serializable]
        public class GameConfigLuckyFriutConfigSettings : KEngine.Modules.IReloadableSettings
        {
            /// <summary>
            /// Static hook that runs once at the end of every load, including the first one
            /// triggered by GetInstance; it runs after all rows are in place.
            /// </summary>
            [HideInInspector]
            public static System.Action OnReload;
            #region KTableML

            //------------------------------------
            public static readonly string[] TabFilePaths = new string[]
            {
                "GameConfig/lucky_friut_config.k",
            };

            /// <summary>
            /// Rows keyed by ID. Loads only ever add or update entries and never clear the
            /// dictionary, so a key that disappears from the table keeps its last loaded row.
            /// </summary>
            private Dictionary<int, GameConfigLuckyFriutConfigSetting> _dict = new Dictionary<int, GameConfigLuckyFriutConfigSetting>();
            /// <summary>
            /// Private so that _instance is the only instance and every static accessor shares one
            /// dictionary.
            /// </summary>
            private GameConfigLuckyFriutConfigSettings() { }

            /// <summary>
            /// Counts completed loads. GetInstance treats 0 as not loaded yet, so the number also
            /// decides whether a lazy load is needed.
            /// </summary>
            public static int ReloadCount { get; private set; }

            //------------------------------------
            internal static GameConfigLuckyFriutConfigSettings _instance = new GameConfigLuckyFriutConfigSettings();
            /// <summary>
            /// Lazily loads the table on first access. Example: a first call sees ReloadCount 0,
            /// loads with duplicate checking and returns with the count at 1; later calls return at
            /// once. If ReloadAll already ran, the count is nonzero and no load happens here.
            /// </summary>
            public static GameConfigLuckyFriutConfigSettings GetInstance()
            {
                // A load that throws never reaches the increment, so the count stays 0 and the
                // next call tries again.
                if (ReloadCount == 0)
                {
                    // Passing true makes a repeated key in the first load throw rather than
                    // silently overwrite.
                    _instance._ReloadAll(true);
                }
                return _instance;
            }

            /// <summary>
            /// Reads the dictionary directly without calling GetInstance, so it shows 0 rows until
            /// something has triggered a load.
            /// </summary>
            public int Count
            {
                get { return _dict.Count; }
            }
            //------------------------------------

            public void ReloadAll()
            {
                // Re-reads the table through SettingModule. Duplicate keys do not throw here; a
                // later row with the same key overwrites the earlier one.
                _ReloadAll(false);
            }
            
            /// <summary>
            /// Parses the given text as the table instead of reading the file; the text replaces
            /// the content of every path in TabFilePaths.
            /// </summary>
            public void ReloadAllWithString(string context)
            {
                _ReloadAll(false, context);
            }

            /// <summary>
            /// Merges every row of each listed table into _dict. A new key gets a new row object.
            /// An existing key has its row object refilled, so references callers already hold see
            /// the new values. Example with keys 1, 2, 1 in one load: the strict first load throws
            /// on the third row; a ReloadAll keeps two rows, and row 1 ends with the third row's
            /// values.
            /// </summary>
            private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
            {
                // TabFilePaths holds one path here, so the loop runs once.
                for (int iFile = 0; iFile < TabFilePaths.Length; iFile++)
                {
                    var tabFile = TabFilePaths[iFile];
                    // customContent null selects the packaged file; otherwise the string is parsed
                    // and tabFile only labels the error message.
                    var table = customContent == null ? KEngine.Modules.SettingModule.Get(tabFile, false) : TableFile.LoadFromString(customContent);

                    // Disposes the table once its rows are copied into row objects.
                    using (table)
                    {
                        foreach (TableFileRow row in table)
                        {
                            // Reads the key the same way the row constructor reads ID, so the
                            // lookup key and the stored key agree.
                            var primaryKey = GameConfigLuckyFriutConfigSetting.ParsePrimaryKey(row);
                            GameConfigLuckyFriutConfigSetting cell;
                            // A missing key means this row has not been seen in this load or any
                            // earlier one.
                            if (!_dict.TryGetValue(primaryKey, out cell))
                            {
                                cell = new GameConfigLuckyFriutConfigSetting(row);
                                // Stored under cell.ID, which equals primaryKey because both come
                                // from column 0.
                                _dict[cell.ID] = cell;
                            }
                            else
                            {
                                // Only the first load via GetInstance throws. Example message:
                                // "DuplicateKey, Class: GameConfigLuckyFriutConfigSettings, File:
                                // GameConfig/lucky_friut_config.k, Key: 1".
                                if (throwWhenDuplicatePrimaryKey) { throw new System.Exception("DuplicateKey, Class: " + GetType().Name + ", File: " + tabFile + ", Key: " + primaryKey); }
                                // Overwrites the existing object's properties instead of replacing
                                // the dictionary entry.
                                cell.Reload(row);
                            }
                        }
                    }
                }

                // The count rises before the listeners run, so a listener that reads the table finds it loaded.
                ReloadCount++;
                // notify
                if (OnReload != null) { OnReload(); }
                // Logs after the listeners run. Example: after the first GetInstance and one
                // ReloadAll, it logs Reload Count: 2.
                KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);

            }

            /// <summary>
            /// Iterator block, so GetInstance (and any lazy load) runs on the first MoveNext, not
            /// at the call. Rows come back typed as object.
            /// </summary>
            public static System.Collections.IEnumerable GetAll()
            {
                foreach (var row in GetInstance()._dict.Values)
                {
                    yield return row;
                }
            }

            /// <summary>
            /// Enumerates the live dictionary values; a load that adds a new key during the
            /// enumeration invalidates this enumerator.
            /// </summary>
            public static System.Collections.IEnumerator GetEnumerator()
            {
                return GetInstance()._dict.Values.GetEnumerator();
            }
            
            /// <summary>
            /// Returns null for an unknown key instead of throwing, so callers must check the
            /// result.
            /// </summary>
            public static GameConfigLuckyFriutConfigSetting Get(int primaryKey)
            {
                GameConfigLuckyFriutConfigSetting value;
                if (GetInstance()._dict.TryGetValue(primaryKey, out value))
                {
                    return value;
                }
                return null;
            }

            #endregion KTableML
        }

        /// <summary>
        /// One row of lucky_friut_config.k; its properties are set only by Reload, from column
        /// positions 0 to 5.
        /// </summary>
        [System.Reflection.Obfuscation(Feature="renaming", Exclude=false)]
        public class GameConfigLuckyFriutConfigSetting : TableRowFieldParser
        {
            /// <summary>
            /// Fills every property immediately, so a new row is never half-initialised.
            /// </summary>
            internal GameConfigLuckyFriutConfigSetting(TableFileRow row)
            {
                Reload(row);
            }

            //------------------------------------
                public int ID { get; private set; }
            
                /// <summary>
                /// rate1 and par_x are parsed as float; par_a, par_z and par_y are parsed as int.
                /// </summary>
                public float rate1 { get; private set; }
            
                public float par_x { get; private set; }
            
                public int par_a { get; private set; }
            
                public int par_z { get; private set; }
            
                public int par_y { get; private set; }
            
            //------------------------------------

            internal void Reload(TableFileRow row)
            {
                // Columns are read by index, so the property order here must match the column
                // order in the table file; a row with fewer than six values fails on the missing
                // index.
                ID = row.Get_int(row.Values[0], string.Empty);
                rate1 = row.Get_float(row.Values[1], string.Empty);
                par_x = row.Get_float(row.Values[2], string.Empty);
                par_a = row.Get_int(row.Values[3], string.Empty);
                par_z = row.Get_int(row.Values[4], string.Empty);
                par_y = row.Get_int(row.Values[5], string.Empty);
            }

            /// <summary>
            /// Static so the settings class can read the key before deciding whether to create a
            /// new row or refill an existing one.
            /// </summary>
            public static int ParsePrimaryKey(TableFileRow row)
            {
                var ret = row.Get_int(row.Values[0], string.Empty);
                return ret;
            }
        }
        /// <summary>
        /// Singleton store for lucky_friut_line.k with the same load, reload and lookup flow as the
        /// config table. It has a separate ReloadCount and OnReload, so loading one table never
        /// triggers another.
        /// </summary>
        [System.Serializable]
        public class GameConfigLuckyFriutLineSettings : KEngine.Modules.IReloadableSettings
        {
            /// <summary>
            /// Listeners here fire only for line-table loads.
            /// </summary>
            [HideInInspector]
            public static System.Action OnReload;
            #region KTableML

            //------------------------------------
            public static readonly string[] TabFilePaths = new string[]
            {
                "GameConfig/lucky_friut_line.k",
            };

            /// <summary>
            /// Holds line rows; entries persist across reloads even if their keys are gone from the
            /// newer data.
            /// </summary>
            private Dictionary<int, GameConfigLuckyFriutLineSetting> _dict = new Dictionary<int, GameConfigLuckyFriutLineSetting>();
            private GameConfigLuckyFriutLineSettings() { }

            /// <summary>
            /// Static, so it is shared by the single instance and separate from the other tables'
            /// counters.
            /// </summary>
            public static int ReloadCount { get; private set; }

            //------------------------------------
            internal static GameConfigLuckyFriutLineSettings _instance = new GameConfigLuckyFriutLineSettings();
            /// <summary>
            /// Same lazy-load rule: loads strictly only while ReloadCount is 0.
            /// </summary>
            public static GameConfigLuckyFriutLineSettings GetInstance()
            {
                if (ReloadCount == 0)
                {
                    _instance._ReloadAll(true);
                }
                return _instance;
            }

            /// <summary>
            /// Reports the current dictionary size without forcing a load.
            /// </summary>
            public int Count
            {
                get { return _dict.Count; }
            }
            //------------------------------------

            public void ReloadAll()
            {
                // Lenient reload; repeated keys update the existing row.
                _ReloadAll(false);
            }
            
            public void ReloadAllWithString(string context)
            {
                // The string is parsed with TableFile.LoadFromString and stands for the line
                // table's content.
                _ReloadAll(false, context);
            }

            /// <summary>
            /// Same merge as the config table: new keys are added, known keys are refreshed in
            /// place, and the counter and listeners run after every path.
            /// </summary>
            private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
            {
                for (int iFile = 0; iFile < TabFilePaths.Length; iFile++)
                {
                    var tabFile = TabFilePaths[iFile];
                    // Selects between the SettingModule copy of the file and the supplied text.
                    var table = customContent == null ? KEngine.Modules.SettingModule.Get(tabFile, false) : TableFile.LoadFromString(customContent);

                    using (table)
                    {
                        foreach (TableFileRow row in table)
                        {
                            // Column 0 gives the key used to find an existing line row.
                            var primaryKey = GameConfigLuckyFriutLineSetting.ParsePrimaryKey(row);
                            GameConfigLuckyFriutLineSetting cell;
                            if (!_dict.TryGetValue(primaryKey, out cell))
                            {
                                cell = new GameConfigLuckyFriutLineSetting(row);
                                // Added only on the first sighting of a key.
                                _dict[cell.ID] = cell;
                            }
                            else
                            {
                                // The exception leaves already merged rows in the dictionary and
                                // skips the counter increment.
                                if (throwWhenDuplicatePrimaryKey) { throw new System.Exception("DuplicateKey, Class: " + GetType().Name + ", File: " + tabFile + ", Key: " + primaryKey); }
                                // The remaining rows of the load keep merging after an in-place
                                // refresh.
                                cell.Reload(row);
                            }
                        }
                    }
                }

                // The count rises before the listeners run, so a listener that reads the table finds it loaded.
                ReloadCount++;
                // notify
                if (OnReload != null) { OnReload(); }
                // Logs the type, the total row count and the cumulative reload count.
                KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);

            }

            /// <summary>
            /// Unlike most tables here, this one yields strongly typed rows, so callers need no
            /// cast; the load is still deferred to the first MoveNext.
            /// </summary>
            public static System.Collections.Generic.IEnumerable<GameConfigLuckyFriutLineSetting> GetAll()
            {
                foreach (var row in GetInstance()._dict.Values)
                {
                    yield return row;
                }
            }

            /// <summary>
            /// Non-generic enumerator over the live values; its items need a cast.
            /// </summary>
            public static System.Collections.IEnumerator GetEnumerator()
            {
                return GetInstance()._dict.Values.GetEnumerator();
            }
            
            /// <summary>
            /// Null means the key is not in any load so far.
            /// </summary>
            public static GameConfigLuckyFriutLineSetting Get(int primaryKey)
            {
                GameConfigLuckyFriutLineSetting value;
                if (GetInstance()._dict.TryGetValue(primaryKey, out value))
                {
                    return value;
                }
                return null;
            }

            #endregion KTableML
        }

        /// <summary>
        /// One row of lucky_friut_line.k: the integer ID and one string column.
        /// </summary>
        [System.Reflection.Obfuscation(Feature="renaming", Exclude=false)]
        public class GameConfigLuckyFriutLineSetting : TableRowFieldParser
        {
            /// <summary>
            /// Delegates to Reload so that construction and refresh share one parsing path.
            /// </summary>
            internal GameConfigLuckyFriutLineSetting(TableFileRow row)
            {
                Reload(row);
            }

            //------------------------------------
                public int ID { get; private set; }
            
                /// <summary>
                /// Kept as raw text; any further parsing is up to the caller.
                /// </summary>
                public string line_rule { get; private set; }
            
            //------------------------------------

            internal void Reload(TableFileRow row)
            {
                ID = row.Get_int(row.Values[0], string.Empty);
                // Column 1 is read with Get_string, so the text is stored unchanged.
                line_rule = row.Get_string(row.Values[1], string.Empty);
            }

            /// <summary>
            /// Same column-0 read as the ID assignment in Reload.
            /// </summary>
            public static int ParsePrimaryKey(TableFileRow row)
            {
                var ret = row.Get_int(row.Values[0], string.Empty);
                return ret;
            }
        }
        /// <summary>
        /// Singleton store for lucky_friut_power.k, with the lazy strict first load and lenient
        /// later reloads used by every table in this namespace.
        /// </summary>
        [System.Serializable]
        public class GameConfigLuckyFriutPowerSettings : KEngine.Modules.IReloadableSettings
        {
            /// <summary>
            /// Raised after each power-table load completes.
            /// </summary>
            [HideInInspector]
            public static System.Action OnReload;
            #region KTableML

            //------------------------------------
            public static readonly string[] TabFilePaths = new string[]
            {
                "GameConfig/lucky_friut_power.k",
            };

            /// <summary>
            /// Power rows by ID; existing objects are mutated in place on reload.
            /// </summary>
            private Dictionary<int, GameConfigLuckyFriutPowerSetting> _dict = new Dictionary<int, GameConfigLuckyFriutPowerSetting>();
            private GameConfigLuckyFriutPowerSettings() { }

            public static int ReloadCount { get; private set; }

            //------------------------------------
            internal static GameConfigLuckyFriutPowerSettings _instance = new GameConfigLuckyFriutPowerSettings();
            /// <summary>
            /// The first access performs the load; later access returns the shared instance.
            /// </summary>
            public static GameConfigLuckyFriutPowerSettings GetInstance()
            {
                if (ReloadCount == 0)
                {
                    _instance._ReloadAll(true);
                }
                return _instance;
            }

            /// <summary>
            /// 0 before the first load and again whenever the table has no rows.
            /// </summary>
            public int Count
            {
                get { return _dict.Count; }
            }
            //------------------------------------

            public void ReloadAll()
            {
                // Delegates with duplicate checking off.
                _ReloadAll(false);
            }
            
            public void ReloadAllWithString(string context)
            {
                // The supplied text stands in for the single path in TabFilePaths.
                _ReloadAll(false, context);
            }

            /// <summary>
            /// Iterates the rows once and merges them by key, then updates the counter, listeners
            /// and log.
            /// </summary>
            private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
            {
                for (int iFile = 0; iFile < TabFilePaths.Length; iFile++)
                {
                    var tabFile = TabFilePaths[iFile];
                    // Loading from text bypasses SettingModule entirely.
                    var table = customContent == null ? KEngine.Modules.SettingModule.Get(tabFile, false) : TableFile.LoadFromString(customContent);

                    using (table)
                    {
                        foreach (TableFileRow row in table)
                        {
                            // Parses the key before deciding between creation and refresh.
                            var primaryKey = GameConfigLuckyFriutPowerSetting.ParsePrimaryKey(row);
                            GameConfigLuckyFriutPowerSetting cell;
                            if (!_dict.TryGetValue(primaryKey, out cell))
                            {
                                cell = new GameConfigLuckyFriutPowerSetting(row);
                                // New power row inserted under its ID.
                                _dict[cell.ID] = cell;
                            }
                            else
                            {
                                // Reached only when an earlier row in this load or an earlier load
                                // already used the key.
                                if (throwWhenDuplicatePrimaryKey) { throw new System.Exception("DuplicateKey, Class: " + GetType().Name + ", File: " + tabFile + ", Key: " + primaryKey); }
                                // Refreshes all nine properties of the existing row.
                                cell.Reload(row);
                            }
                        }
                    }
                }

                // The count rises before the listeners run, so a listener that reads the table finds it loaded.
                ReloadCount++;
                // notify
                if (OnReload != null) { OnReload(); }
                // Row Count is the whole dictionary size, including rows kept from earlier loads.
                KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);

            }

            /// <summary>
            /// Typed lazy iterator over the power rows.
            /// </summary>
            public static System.Collections.Generic.IEnumerable<GameConfigLuckyFriutPowerSetting> GetAll()
            {
                foreach (var row in GetInstance()._dict.Values)
                {
                    yield return row;
                }
            }

            public static System.Collections.IEnumerator GetEnumerator()
            {
                // Returns the dictionary's value enumerator boxed as IEnumerator.
                return GetInstance()._dict.Values.GetEnumerator();
            }
            
            /// <summary>
            /// Returns the shared row object, so its values change if a later reload refreshes that
            /// key.
            /// </summary>
            public static GameConfigLuckyFriutPowerSetting Get(int primaryKey)
            {
                GameConfigLuckyFriutPowerSetting value;
                if (GetInstance()._dict.TryGetValue(primaryKey, out value))
                {
                    return value;
                }
                return null;
            }

            #endregion KTableML
        }

        /// <summary>
        /// One row of lucky_friut_power.k with columns 0 to 8.
        /// </summary>
        [System.Reflection.Obfuscation(Feature="renaming", Exclude=false)]
        public class GameConfigLuckyFriutPowerSetting : TableRowFieldParser
        {
            /// <summary>
            /// Parses the row at once through Reload.
            /// </summary>
            internal GameConfigLuckyFriutPowerSetting(TableFileRow row)
            {
                Reload(row);
            }

            //------------------------------------
                public int ID { get; private set; }
            
                public string name { get; private set; }
            
                /// <summary>
                /// power2 to power5 are integer columns 2 to 5.
                /// </summary>
                public int power2 { get; private set; }
            
                public int power3 { get; private set; }
            
                public int power4 { get; private set; }
            
                public int power5 { get; private set; }
            
                /// <summary>
                /// rate1, rate2 and icon are read as strings from columns 6 to 8.
                /// </summary>
                public string rate1 { get; private set; }
            
                public string rate2 { get; private set; }
            
                public string icon { get; private set; }
            
            //------------------------------------

            internal void Reload(TableFileRow row)
            {
                // ID comes first because the settings class keys the dictionary by it.
                ID = row.Get_int(row.Values[0], string.Empty);
                name = row.Get_string(row.Values[1], string.Empty);
                power2 = row.Get_int(row.Values[2], string.Empty);
                power3 = row.Get_int(row.Values[3], string.Empty);
                power4 = row.Get_int(row.Values[4], string.Empty);
                power5 = row.Get_int(row.Values[5], string.Empty);
                rate1 = row.Get_string(row.Values[6], string.Empty);
                rate2 = row.Get_string(row.Values[7], string.Empty);
                icon = row.Get_string(row.Values[8], string.Empty);
            }

            /// <summary>
            /// Reads the key without building a row object.
            /// </summary>
            public static int ParsePrimaryKey(TableFileRow row)
            {
                var ret = row.Get_int(row.Values[0], string.Empty);
                return ret;
            }
        }
        /// <summary>
        /// Singleton store for lucky_friut_special.k; callers use Get(id) or enumerate all rows.
        /// </summary>
        [System.Serializable]
        public class GameConfigLuckyFriutSpecialSettings : KEngine.Modules.IReloadableSettings
        {
            /// <summary>
            /// Static event for special-table loads only.
            /// </summary>
            [HideInInspector]
            public static System.Action OnReload;
            #region KTableML

            //------------------------------------
            public static readonly string[] TabFilePaths = new string[]
            {
                "GameConfig/lucky_friut_special.k",
            };

            /// <summary>
            /// Special rows by integer key.
            /// </summary>
            private Dictionary<int, GameConfigLuckyFriutSpecialSetting> _dict = new Dictionary<int, GameConfigLuckyFriutSpecialSetting>();
            private GameConfigLuckyFriutSpecialSettings() { }

            public static int ReloadCount { get; private set; }

            //------------------------------------
            internal static GameConfigLuckyFriutSpecialSettings _instance = new GameConfigLuckyFriutSpecialSettings();
            /// <summary>
            /// Triggers the strict initial load the first time it is called.
            /// </summary>
            public static GameConfigLuckyFriutSpecialSettings GetInstance()
            {
                if (ReloadCount == 0)
                {
                    _instance._ReloadAll(true);
                }
                return _instance;
            }

            /// <summary>
            /// Counts rows currently held.
            /// </summary>
            public int Count
            {
                get { return _dict.Count; }
            }
            //------------------------------------

            public void ReloadAll()
            {
                // Lenient reload from the packaged file.
                _ReloadAll(false);
            }
            
            public void ReloadAllWithString(string context)
            {
                // Lenient reload from text.
                _ReloadAll(false, context);
            }

            /// <summary>
            /// Adds unseen keys and refills known ones, then notifies listeners.
            /// </summary>
            private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
            {
                for (int iFile = 0; iFile < TabFilePaths.Length; iFile++)
                {
                    var tabFile = TabFilePaths[iFile];
                    // TableFile.LoadFromString parses the given text instead of a file.
                    var table = customContent == null ? KEngine.Modules.SettingModule.Get(tabFile, false) : TableFile.LoadFromString(customContent);

                    using (table)
                    {
                        foreach (TableFileRow row in table)
                        {
                            // The same key read as the row's ID.
                            var primaryKey = GameConfigLuckyFriutSpecialSetting.ParsePrimaryKey(row);
                            GameConfigLuckyFriutSpecialSetting cell;
                            if (!_dict.TryGetValue(primaryKey, out cell))
                            {
                                cell = new GameConfigLuckyFriutSpecialSetting(row);
                                // Stores the new special row.
                                _dict[cell.ID] = cell;
                            }
                            else
                            {
                                // Throws on a repeat only during the first, strict load.
                                if (throwWhenDuplicatePrimaryKey) { throw new System.Exception("DuplicateKey, Class: " + GetType().Name + ", File: " + tabFile + ", Key: " + primaryKey); }
                                // Otherwise the later duplicate row wins.
                                cell.Reload(row);
                            }
                        }
                    }
                }

                // The count rises before the listeners run, so a listener that reads the table finds it loaded.
                ReloadCount++;
                // notify
                if (OnReload != null) { OnReload(); }
                // Records the load in the engine log.
                KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);

            }

            /// <summary>
            /// Yields rows as object; the first MoveNext may trigger the lazy load.
            /// </summary>
            public static System.Collections.IEnumerable GetAll()
            {
                foreach (var row in GetInstance()._dict.Values)
                {
                    yield return row;
                }
            }

            public static System.Collections.IEnumerator GetEnumerator()
            {
                // Live view of the values; not valid across a load that adds keys.
                return GetInstance()._dict.Values.GetEnumerator();
            }
            
            /// <summary>
            /// Null for keys not in the table.
            /// </summary>
            public static GameConfigLuckyFriutSpecialSetting Get(int primaryKey)
            {
                GameConfigLuckyFriutSpecialSetting value;
                if (GetInstance()._dict.TryGetValue(primaryKey, out value))
                {
                    return value;
                }
                return null;
            }

            #endregion KTableML
        }

        /// <summary>
        /// One row of lucky_friut_special.k: ID and a string column.
        /// </summary>
        [System.Reflection.Obfuscation(Feature="renaming", Exclude=false)]
        public class GameConfigLuckyFriutSpecialSetting : TableRowFieldParser
        {
            /// <summary>
            /// Builds and fills the row in one step.
            /// </summary>
            internal GameConfigLuckyFriutSpecialSetting(TableFileRow row)
            {
                Reload(row);
            }

            //------------------------------------
                public int ID { get; private set; }
            
                /// <summary>
                /// Stored as text from column 1.
                /// </summary>
                public string rate { get; private set; }
            
            //------------------------------------

            internal void Reload(TableFileRow row)
            {
                ID = row.Get_int(row.Values[0], string.Empty);
                // Column 1 is read as a string.
                rate = row.Get_string(row.Values[1], string.Empty);
            }

            /// <summary>
            /// Column 0 is parsed as int.
            /// </summary>
            public static int ParsePrimaryKey(TableFileRow row)
            {
                var ret = row.Get_int(row.Values[0], string.Empty);
                return ret;
            }
        }
        /// <summary>
        /// Singleton store for lucky_friut_super_config.k, the widest config row in this namespace,
        /// with the same reload and lookup flow.
        /// </summary>
        [System.Serializable]
        public class GameConfigLuckyFriutSuperConfigSettings : KEngine.Modules.IReloadableSettings
        {
            /// <summary>
            /// Fires after every super-config load.
            /// </summary>
            [HideInInspector]
            public static System.Action OnReload;
            #region KTableML

            //------------------------------------
            public static readonly string[] TabFilePaths = new string[]
            {
                "GameConfig/lucky_friut_super_config.k",
            };

            /// <summary>
            /// Super-config rows by key.
            /// </summary>
            private Dictionary<int, GameConfigLuckyFriutSuperConfigSetting> _dict = new Dictionary<int, GameConfigLuckyFriutSuperConfigSetting>();
            private GameConfigLuckyFriutSuperConfigSettings() { }

            public static int ReloadCount { get; private set; }

            //------------------------------------
            internal static GameConfigLuckyFriutSuperConfigSettings _instance = new GameConfigLuckyFriutSuperConfigSettings();
            /// <summary>
            /// The lazy first load happens here.
            /// </summary>
            public static GameConfigLuckyFriutSuperConfigSettings GetInstance()
            {
                if (ReloadCount == 0)
                {
                    _instance._ReloadAll(true);
                }
                return _instance;
            }

            /// <summary>
            /// Row count with no lazy load.
            /// </summary>
            public int Count
            {
                get { return _dict.Count; }
            }
            //------------------------------------

            public void ReloadAll()
            {
                // Reload that tolerates duplicate keys.
                _ReloadAll(false);
            }
            
            public void ReloadAllWithString(string context)
            {
                // Reload from a supplied string.
                _ReloadAll(false, context);
            }

            /// <summary>
            /// Merge loop shared in shape with the other tables.
            /// </summary>
            private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
            {
                for (int iFile = 0; iFile < TabFilePaths.Length; iFile++)
                {
                    var tabFile = TabFilePaths[iFile];
                    // File or string source, chosen by whether customContent is null.
                    var table = customContent == null ? KEngine.Modules.SettingModule.Get(tabFile, false) : TableFile.LoadFromString(customContent);

                    using (table)
                    {
                        foreach (TableFileRow row in table)
                        {
                            // Key for the lookup below.
                            var primaryKey = GameConfigLuckyFriutSuperConfigSetting.ParsePrimaryKey(row);
                            GameConfigLuckyFriutSuperConfigSetting cell;
                            if (!_dict.TryGetValue(primaryKey, out cell))
                            {
                                cell = new GameConfigLuckyFriutSuperConfigSetting(row);
                                // New entry keyed by ID.
                                _dict[cell.ID] = cell;
                            }
                            else
                            {
                                // The strict first load rejects a repeated key.
                                if (throwWhenDuplicatePrimaryKey) { throw new System.Exception("DuplicateKey, Class: " + GetType().Name + ", File: " + tabFile + ", Key: " + primaryKey); }
                                // A lenient reload refreshes the stored row.
                                cell.Reload(row);
                            }
                        }
                    }
                }

                // The count rises before the listeners run, so a listener that reads the table finds it loaded.
                ReloadCount++;
                // notify
                if (OnReload != null) { OnReload(); }
                // Logs totals after the listeners have run.
                KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);

            }

            /// <summary>
            /// Deferred iterator of rows as object.
            /// </summary>
            public static System.Collections.IEnumerable GetAll()
            {
                foreach (var row in GetInstance()._dict.Values)
                {
                    yield return row;
                }
            }

            public static System.Collections.IEnumerator GetEnumerator()
            {
                // Direct enumerator over the current values.
                return GetInstance()._dict.Values.GetEnumerator();
            }
            
            /// <summary>
            /// Null when absent.
            /// </summary>
            public static GameConfigLuckyFriutSuperConfigSetting Get(int primaryKey)
            {
                GameConfigLuckyFriutSuperConfigSetting value;
                if (GetInstance()._dict.TryGetValue(primaryKey, out value))
                {
                    return value;
                }
                return null;
            }

            #endregion KTableML
        }

        /// <summary>
        /// One row of lucky_friut_super_config.k, read from column positions 0 to 10 by Reload.
        /// </summary>
        [System.Reflection.Obfuscation(Feature="renaming", Exclude=false)]
        public class GameConfigLuckyFriutSuperConfigSetting : TableRowFieldParser
        {
            /// <summary>
            /// Constructs and parses immediately.
            /// </summary>
            internal GameConfigLuckyFriutSuperConfigSetting(TableFileRow row)
            {
                Reload(row);
            }

            //------------------------------------
                public int ID { get; private set; }
            
                /// <summary>
                /// pot and pot_start are integer columns 1 and 2.
                /// </summary>
                public int pot { get; private set; }
            
                public int pot_start { get; private set; }
            
                public string rate1 { get; private set; }
            
                public string rate2 { get; private set; }
            
                /// <summary>
                /// friut_x is text; friut_a to friut_d are integers from columns 7 to 10.
                /// </summary>
                public string friut_x { get; private set; }
            
                public int friut_a { get; private set; }
            
                public int friut_b { get; private set; }
            
                public int friut_c { get; private set; }
            
                public int friut_d { get; private set; }
            
            //------------------------------------

            internal void Reload(TableFileRow row)
            {
                // Each assignment names its column index explicitly, so the property order does
                // not need to match the column positions.
                ID = row.Get_int(row.Values[0], string.Empty);
                pot = row.Get_int(row.Values[1], string.Empty);
                pot_start = row.Get_int(row.Values[2], string.Empty);
                rate1 = row.Get_string(row.Values[3], string.Empty);
                rate2 = row.Get_string(row.Values[5], string.Empty);
                friut_x = row.Get_string(row.Values[6], string.Empty);
                friut_a = row.Get_int(row.Values[7], string.Empty);
                friut_b = row.Get_int(row.Values[8], string.Empty);
                friut_c = row.Get_int(row.Values[9], string.Empty);
                friut_d = row.Get_int(row.Values[10], string.Empty);
            }

            /// <summary>
            /// Key taken from column 0.
            /// </summary>
            public static int ParsePrimaryKey(TableFileRow row)
            {
                var ret = row.Get_int(row.Values[0], string.Empty);
                return ret;
            }
        }
        /// <summary>
        /// Singleton store for lucky_friut_super_power.k, a wider variant of the power table with
        /// four rate columns.
        /// </summary>
        [System.Serializable]
        public class GameConfigLuckyFriutSuperPowerSettings : KEngine.Modules.IReloadableSettings
        {
            /// <summary>
            /// Raised after each super-power load.
            /// </summary>
            [HideInInspector]
            public static System.Action OnReload;
            #region KTableML

            //------------------------------------
            public static readonly string[] TabFilePaths = new string[]
            {
                "GameConfig/lucky_friut_super_power.k",
            };

            /// <summary>
            /// Super-power rows by ID.
            /// </summary>
            private Dictionary<int, GameConfigLuckyFriutSuperPowerSetting> _dict = new Dictionary<int, GameConfigLuckyFriutSuperPowerSetting>();
            private GameConfigLuckyFriutSuperPowerSettings() { }

            public static int ReloadCount { get; private set; }

            //------------------------------------
            internal static GameConfigLuckyFriutSuperPowerSettings _instance = new GameConfigLuckyFriutSuperPowerSettings();
            /// <summary>
            /// Loads strictly once, on the first call.
            /// </summary>
            public static GameConfigLuckyFriutSuperPowerSettings GetInstance()
            {
                if (ReloadCount == 0)
                {
                    _instance._ReloadAll(true);
                }
                return _instance;
            }

            /// <summary>
            /// Current row total.
            /// </summary>
            public int Count
            {
                get { return _dict.Count; }
            }
            //------------------------------------

            public void ReloadAll()
            {
                // Lenient file reload.
                _ReloadAll(false);
            }
            
            public void ReloadAllWithString(string context)
            {
                // Lenient reload from text.
                _ReloadAll(false, context);
            }

            /// <summary>
            /// Merges rows, then bumps the counter and notifies listeners.
            /// </summary>
            private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
            {
                for (int iFile = 0; iFile < TabFilePaths.Length; iFile++)
                {
                    var tabFile = TabFilePaths[iFile];
                    // Source selection as in the other tables.
                    var table = customContent == null ? KEngine.Modules.SettingModule.Get(tabFile, false) : TableFile.LoadFromString(customContent);

                    using (table)
                    {
                        foreach (TableFileRow row in table)
                        {
                            // Key read before the lookup.
                            var primaryKey = GameConfigLuckyFriutSuperPowerSetting.ParsePrimaryKey(row);
                            GameConfigLuckyFriutSuperPowerSetting cell;
                            if (!_dict.TryGetValue(primaryKey, out cell))
                            {
                                cell = new GameConfigLuckyFriutSuperPowerSetting(row);
                                // Inserts the first occurrence of each key.
                                _dict[cell.ID] = cell;
                            }
                            else
                            {
                                // Duplicates are fatal only during the first load.
                                if (throwWhenDuplicatePrimaryKey) { throw new System.Exception("DuplicateKey, Class: " + GetType().Name + ", File: " + tabFile + ", Key: " + primaryKey); }
                                // Later loads refresh all eleven properties in place.
                                cell.Reload(row);
                            }
                        }
                    }
                }

                // The count rises before the listeners run, so a listener that reads the table finds it loaded.
                ReloadCount++;
                // notify
                if (OnReload != null) { OnReload(); }
                // Logs the load.
                KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);

            }

            /// <summary>
            /// Rows as object, loaded lazily on first iteration.
            /// </summary>
            public static System.Collections.IEnumerable GetAll()
            {
                foreach (var row in GetInstance()._dict.Values)
                {
                    yield return row;
                }
            }

            public static System.Collections.IEnumerator GetEnumerator()
            {
                // Enumerator over the live values.
                return GetInstance()._dict.Values.GetEnumerator();
            }
            
            /// <summary>
            /// Null for an unknown ID.
            /// </summary>
            public static GameConfigLuckyFriutSuperPowerSetting Get(int primaryKey)
            {
                GameConfigLuckyFriutSuperPowerSetting value;
                if (GetInstance()._dict.TryGetValue(primaryKey, out value))
                {
                    return value;
                }
                return null;
            }

            #endregion KTableML
        }

        /// <summary>
        /// One row of lucky_friut_super_power.k covering columns 0 to 10.
        /// </summary>
        [System.Reflection.Obfuscation(Feature="renaming", Exclude=false)]
        public class GameConfigLuckyFriutSuperPowerSetting : TableRowFieldParser
        {
            /// <summary>
            /// Fills the properties on construction.
            /// </summary>
            internal GameConfigLuckyFriutSuperPowerSetting(TableFileRow row)
            {
                Reload(row);
            }

            //------------------------------------
                public int ID { get; private set; }
            
                public string name { get; private set; }
            
                public int power2 { get; private set; }
            
                public int power3 { get; private set; }
            
                public int power4 { get; private set; }
            
                public int power5 { get; private set; }
            
                /// <summary>
                /// rate1 to rate4 and icon are string columns 6 to 10.
                /// </summary>
                public string rate1 { get; private set; }
            
                public string rate2 { get; private set; }
            
                public string rate3 { get; private set; }
            
                public string rate4 { get; private set; }
            
                public string icon { get; private set; }
            
            //------------------------------------

            internal void Reload(TableFileRow row)
            {
                // ID, name and power2 to power5 occupy columns 0 to 5, in the same layout as the
                // power table.
                ID = row.Get_int(row.Values[0], string.Empty);
                name = row.Get_string(row.Values[1], string.Empty);
                power2 = row.Get_int(row.Values[2], string.Empty);
                power3 = row.Get_int(row.Values[3], string.Empty);
                power4 = row.Get_int(row.Values[4], string.Empty);
                power5 = row.Get_int(row.Values[5], string.Empty);
                rate1 = row.Get_string(row.Values[6], string.Empty);
                rate2 = row.Get_string(row.Values[7], string.Empty);
                rate3 = row.Get_string(row.Values[8], string.Empty);
                rate4 = row.Get_string(row.Values[9], string.Empty);
                icon = row.Get_string(row.Values[10], string.Empty);
            }

            /// <summary>
            /// Integer key from column 0.
            /// </summary>
            public static int ParsePrimaryKey(TableFileRow row)
            {
                var ret = row.Get_int(row.Values[0], string.Empty);
                return ret;
            }
        }
        /// <summary>
        /// Singleton store for lucy_friut_reward.k; the class and file names are spelled this way,
        /// and the path must match the file exactly for SettingModule to find it.
        /// </summary>
        [System.Serializable]
        public class GameConfigLucyFriutRewardSettings : KEngine.Modules.IReloadableSettings
        {
            /// <summary>
            /// Fires after each reward-table load.
            /// </summary>
            [HideInInspector]
            public static System.Action OnReload;
            #region KTableML

            //------------------------------------
            public static readonly string[] TabFilePaths = new string[]
            {
                "GameConfig/lucy_friut_reward.k",
            };

            /// <summary>
            /// Reward rows by ID.
            /// </summary>
            private Dictionary<int, GameConfigLucyFriutRewardSetting> _dict = new Dictionary<int, GameConfigLucyFriutRewardSetting>();
            private GameConfigLucyFriutRewardSettings() { }

            public static int ReloadCount { get; private set; }

            //------------------------------------
            internal static GameConfigLucyFriutRewardSettings _instance = new GameConfigLucyFriutRewardSettings();
            /// <summary>
            /// Strict lazy first load.
            /// </summary>
            public static GameConfigLucyFriutRewardSettings GetInstance()
            {
                if (ReloadCount == 0)
                {
                    _instance._ReloadAll(true);
                }
                return _instance;
            }

            /// <summary>
            /// Number of reward rows held.
            /// </summary>
            public int Count
            {
                get { return _dict.Count; }
            }
            //------------------------------------

            public void ReloadAll()
            {
                // Lenient reload.
                _ReloadAll(false);
            }
            
            public void ReloadAllWithString(string context)
            {
                // Reload from supplied text.
                _ReloadAll(false, context);
            }

            /// <summary>
            /// Merge loop for the reward table.
            /// </summary>
            private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
            {
                for (int iFile = 0; iFile < TabFilePaths.Length; iFile++)
                {
                    var tabFile = TabFilePaths[iFile];
                    // Picks the file or the string source.
                    var table = customContent == null ? KEngine.Modules.SettingModule.Get(tabFile, false) : TableFile.LoadFromString(customContent);

                    using (table)
                    {
                        foreach (TableFileRow row in table)
                        {
                            // Key lookup value.
                            var primaryKey = GameConfigLucyFriutRewardSetting.ParsePrimaryKey(row);
                            GameConfigLucyFriutRewardSetting cell;
                            if (!_dict.TryGetValue(primaryKey, out cell))
                            {
                                cell = new GameConfigLucyFriutRewardSetting(row);
                                // Adds a new reward row.
                                _dict[cell.ID] = cell;
                            }
                            else
                            {
                                // Repeated keys throw only on the first load.
                                if (throwWhenDuplicatePrimaryKey) { throw new System.Exception("DuplicateKey, Class: " + GetType().Name + ", File: " + tabFile + ", Key: " + primaryKey); }
                                // Refreshes the existing reward row.
                                cell.Reload(row);
                            }
                        }
                    }
                }

                // The count rises before the listeners run, so a listener that reads the table finds it loaded.
                ReloadCount++;
                // notify
                if (OnReload != null) { OnReload(); }
                // Logs the reward-table load.
                KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);

            }

            /// <summary>
            /// Deferred, untyped iteration over reward rows.
            /// </summary>
            public static System.Collections.IEnumerable GetAll()
            {
                foreach (var row in GetInstance()._dict.Values)
                {
                    yield return row;
                }
            }

            public static System.Collections.IEnumerator GetEnumerator()
            {
                // Live enumerator over the values.
                return GetInstance()._dict.Values.GetEnumerator();
            }
            
            /// <summary>
            /// Returns null when the ID is missing.
            /// </summary>
            public static GameConfigLucyFriutRewardSetting Get(int primaryKey)
            {
                GameConfigLucyFriutRewardSetting value;
                if (GetInstance()._dict.TryGetValue(primaryKey, out value))
                {
                    return value;
                }
                return null;
            }

            #endregion KTableML
        }

        /// <summary>
        /// One row of lucy_friut_reward.k with columns 0 to 5.
        /// </summary>
        [System.Reflection.Obfuscation(Feature="renaming", Exclude=false)]
        public class GameConfigLucyFriutRewardSetting : TableRowFieldParser
        {
            /// <summary>
            /// Parses on construction.
            /// </summary>
            internal GameConfigLucyFriutRewardSetting(TableFileRow row)
            {
                Reload(row);
            }

            //------------------------------------
                public int ID { get; private set; }
            
                /// <summary>
                /// reward and weight are kept as raw strings; any parsing of them happens
                /// elsewhere.
                /// </summary>
                public string reward { get; private set; }
            
                public string weight { get; private set; }
            
                /// <summary>
                /// gold_cost is the only integer column besides ID.
                /// </summary>
                public int gold_cost { get; private set; }
            
                public string des1 { get; private set; }
            
                public string des2 { get; private set; }
            
            //------------------------------------

            internal void Reload(TableFileRow row)
            {
                // Columns 0 to 5 map in order to the six properties.
                ID = row.Get_int(row.Values[0], string.Empty);
                reward = row.Get_string(row.Values[1], string.Empty);
                weight = row.Get_string(row.Values[2], string.Empty);
                gold_cost = row.Get_int(row.Values[3], string.Empty);
                des1 = row.Get_string(row.Values[4], string.Empty);
                des2 = row.Get_string(row.Values[5], string.Empty);
            }

            /// <summary>
            /// Key from column 0, matching ID.
            /// </summary>
            public static int ParsePrimaryKey(TableFileRow row)
            {
                var ret = row.Get_int(row.Values[0], string.Empty);
                return ret;
            }
        }
}
