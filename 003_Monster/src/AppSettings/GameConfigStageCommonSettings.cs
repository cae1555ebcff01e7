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

    /// <summary>
    /// Holds the stage common table, keyed by column 0. It is loaded lazily and refreshed in place
    /// on reload.
    /// </summary>
    public class GameConfigStageCommonSettings :  IReloadableSettings
    {
        private GameConfigStageCommonSettings()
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

        internal static GameConfigStageCommonSettings _instance = new GameConfigStageCommonSettings();

        public static readonly string[] TabFilePaths = new string[]
        {
                        "GameConfig/stage_common.k",
                    };

        private Dictionary<int, GameConfigStageCommonSetting> _dict = new Dictionary<int, GameConfigStageCommonSetting>();

        /// <summary>
        /// Get setting instance
        /// </summary>
        /// <returns></returns>
        public static GameConfigStageCommonSettings GetInstance()
        {
            // The strict first load happens here. If it throws, it is retried on the next call,
            // because the count only rises after success.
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

        /// <summary>
        /// The same text is parsed for every path in TabFilePaths.
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            _ReloadAll(throwWhenDuplicatePrimaryKey: false, customContent: context);
        }

        /// <summary>
        /// Existing row objects keep their identity across reloads, and rows are never removed.
        /// </summary>
        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for(int i = 0; i < TabFilePaths.Length; i++)
            {
                var tabFile = TabFilePaths[i];
                
                TableFile tableFile;
                if (customContent == null)
                    tableFile = SettingModule.Get(tabFile);
                else
                    tableFile = TableFile.LoadFromString(customContent);
                        
                using(tableFile)
                {
                    foreach (var row in tableFile)
                    {
                        int primaryKey = GameConfigStageCommonSetting.ParsePrimaryKey(row);
                        
                        GameConfigStageCommonSetting setting;
                        if (!_dict.TryGetValue(primaryKey, out setting))
                        {
                            // New
                            setting = new GameConfigStageCommonSetting(row);

                            // The ID from the constructor equals the parsed primary key, since
                            // both read column 0.
                            _dict[setting.ID] = setting;
                        }
                        else
                        {
                            // Already exists, just reload
                            if (throwWhenDuplicatePrimaryKey)
                            {
                        				// Reached only on the first load; later reloads overwrite
                        				// the row instead.
                        				throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", this.GetType().Name, tabFile, primaryKey));
                            }

                            setting.Reload(row);
                        }
                    } // end for each row
                }
            } // end for each tab files

            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount += 1;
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
            // Returns an enumerator over the live values that is not safe across a reload that
            // adds rows.
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Get a setting row by primary key，null will be returned if specified key does not exist
        /// </summary>
        public static GameConfigStageCommonSetting Get(int primaryKey)
        {
            GameConfigStageCommonSetting setting;
            
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
                return setting;
            
            return null;
        }

    }

    /// <summary>
    /// One stage common row, read by column position. The queue, time and boss strings are stored
    /// as they are, without parsing.
    /// </summary>
    public class GameConfigStageCommonSetting : TableRowFieldParser
    {

        internal GameConfigStageCommonSetting(TableFileRow row)
        {
            Reload(row);
        }

        public int ID { get; private set; }
        public string queue1 { get; private set; }
        public string queue2 { get; private set; }
        public string time_rule { get; private set; }
        public string boss { get; private set; }

        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], "");
            this.queue1 = row.Get_string(row.Values[1], "");
            this.queue2 = row.Get_string(row.Values[2], "");
            this.time_rule = row.Get_string(row.Values[3], "");
            this.boss = row.Get_string(row.Values[4], "");
        }

        /// <summary>
        /// For TableReader internal use.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            // Must match the column and type used for ID in Reload.
            int primaryKey = row.Get_int(row.Values[0], "");
            return primaryKey;
        }
    }
}
