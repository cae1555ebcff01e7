/*
 * Loads the stage monster table into a map keyed by each row's first-column integer and exposes it
 * through one lazily loaded shared instance. GetInstance triggers the first load and throws if a
 * key repeats. ReloadAll and ReloadAllWithString feed new rows through the same loop, leniently,
 * and update existing row objects in place. Get, GetAll and GetEnumerator all read the map after
 * making sure it is loaded.
 */
namespace AppSettings
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using KEngine;
    using KEngine.Modules;
    using TableML;
    using SettingModule = KEngine.Modules.SettingModule;

    public class GameConfigStageMonsterSettings :  IReloadableSettings
    {
        private GameConfigStageMonsterSettings()
        {
        }
        
        /// <summary>
        /// When settings reloaded, ReloadCount was increased 1.
        /// </summary>
        public static int ReloadCount { get; private set; }

        /// <summary>
        /// <para>Will call when settings reloaded</para>
        /// <para>You can subscribe this event for some operations when settings be reloaded.</para>
        /// </summary>
        public static Action OnReload;

        /// <summary>
        /// This single instance holds all the rows. The static members reach the data only through
        /// it.
        /// </summary>
        internal static GameConfigStageMonsterSettings _instance = new GameConfigStageMonsterSettings();

        public static readonly string[] TabFilePaths = new string[]
        {
                        "GameConfig/stage_monster.k",
                    };

        private Dictionary<int, GameConfigStageMonsterSetting> _dict = new Dictionary<int, GameConfigStageMonsterSetting>();

        /// <summary>
        /// Get setting instance
        /// </summary>
        /// <returns></returns>
        public static GameConfigStageMonsterSettings GetInstance()
        {
            // The zero test alone decides whether to load. After any finished load, including one
            // through ReloadAll, no further loading happens here.
            if (ReloadCount == 0)
            {
                // Singleton, for not reload again
                _instance._ReloadAll(throwWhenDuplicatePrimaryKey: true);
            }
            
            return _instance;
        }

        /// <summary>
        /// Setting row count
        /// </summary>
        public int Count
        {
            get
            {
                return _dict.Count;
            }
        }

        public void ReloadAll()
        {
            _ReloadAll(throwWhenDuplicatePrimaryKey: false);
        }

        public void ReloadAllWithString(string context)
        {
            _ReloadAll(throwWhenDuplicatePrimaryKey: false, customContent: context);
        }

        /// <summary>
        /// The rows for all paths merge into one map. A reload never clears it first, so stale keys
        /// survive until the same key shows up again.
        /// </summary>
        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for(int i = 0; i < TabFilePaths.Length; i++)
            {
                var tabFile = TabFilePaths[i];
                
                TableFile tableFile;
                // With custom content the string replaces the file for every path in TabFilePaths.
                // With the single path here, it is parsed once.
                if (customContent == null)
                    tableFile = SettingModule.Get(tabFile);
                else
                    tableFile = TableFile.LoadFromString(customContent);
                        
                using(tableFile)
                {
                    foreach (var row in tableFile)
                    {
                        // The key is parsed before any object is built, so a known key reuses its
                        // object instead of allocating a new one.
                        int primaryKey = GameConfigStageMonsterSetting.ParsePrimaryKey(row);
                        
                        GameConfigStageMonsterSetting setting;
                        if (!_dict.TryGetValue(primaryKey, out setting))
                        {
                            // New
                            setting = new GameConfigStageMonsterSetting(row);

                            // The object is stored under ID, which Reload reads from column 0, the
                            // same column ParsePrimaryKey reads.
                            _dict[setting.ID] = setting;
                        }
                        else
                        {
                            // Already exists, just reload
                            if (throwWhenDuplicatePrimaryKey)
                            {
                        				throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", this.GetType().Name, tabFile, primaryKey));
                            }

                            // Example: key 7 is loaded with nums 3, then reloaded from content
                            // where row 7 has nums 5. The same object now reports 5, and any code
                            // that kept it from Get sees the change.
                            setting.Reload(row);
                        }
                    } // end for each row
                }
            } // end for each tab files

            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount += 1;
            // Listeners run after each load, including the lazy first one that GetInstance starts.
            if (OnReload != null)
            {
                OnReload();
            }
                
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}",
                this.GetType(),
                this.Count,
                ReloadCount
            );
        }

        /// <summary>
        /// foreach all
        /// </summary>
        /// <returns></returns>
        /// <example>
        /// foreach(var row in YourSettings.GetAll())
        /// {
        ///    // coding here...
        /// }
        /// </example>
        public static IEnumerable GetAll()
        {
            // Rows come out in the map's own order, not sorted by ID. Adding a new key through a
            // reload while this is being enumerated invalidates the dictionary enumerator.
            foreach (var row in GetInstance()._dict.Values)
                yield return row;
        }

        /// <summary>
        /// GetEnumerator
        /// </summary>
        /// <returns></returns>
        /// <example>
        /// foreach(var row in YourSettings)
        /// {
        ///    // coding here...
        /// }
        /// </example>
        public static IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Get a setting row by primary key，null will be returned if specified key does not exist
        /// </summary>
        public static GameConfigStageMonsterSetting Get(int primaryKey)
        {
            GameConfigStageMonsterSetting setting;
            
            // A key absent from the table returns null, so callers must check before reading
            // fields.
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
                return setting;
            
            return null;
        }

    }

    public class GameConfigStageMonsterSetting : TableRowFieldParser
    {

        internal GameConfigStageMonsterSetting(TableFileRow row)
        {
            Reload(row);
        }

        public int ID { get; private set; }
        public string queue2 { get; private set; }
        public string queue1 { get; private set; }
        public int nums { get; private set; }
        public float hp_rate { get; private set; }
        public float drop_rate { get; private set; }
        public string time_rule { get; private set; }
        public string des { get; private set; }

        /// <summary>
        /// Columns are read by position, 0 to 7. queue2 comes from column 1 and queue1 from column
        /// 2, so swapping those properties or the table columns exchanges their values.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], "");
            this.queue2 = row.Get_string(row.Values[1], "");
            this.queue1 = row.Get_string(row.Values[2], "");
            this.nums = row.Get_int(row.Values[3], "");
            // hp_rate and drop_rate are parsed as floats, and nums as an int.
            this.hp_rate = row.Get_float(row.Values[4], "");
            this.drop_rate = row.Get_float(row.Values[5], "");
            this.time_rule = row.Get_string(row.Values[6], "");
            this.des = row.Get_string(row.Values[7], "");
        }

        /// <summary>
        /// For TableReader internal use.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            int primaryKey = row.Get_int(row.Values[0], "");
            return primaryKey;
        }
    }
}
