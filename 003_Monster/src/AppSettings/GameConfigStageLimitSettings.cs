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
    /// Holds the stage limit table, keyed by column 0, with lazy loading and in-place reloads.
    /// </summary>
    public class GameConfigStageLimitSettings :  IReloadableSettings
    {
        private GameConfigStageLimitSettings()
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

        internal static GameConfigStageLimitSettings _instance = new GameConfigStageLimitSettings();

        public static readonly string[] TabFilePaths = new string[]
        {
                        "GameConfig/stage_limit.k",
                    };

        private Dictionary<int, GameConfigStageLimitSetting> _dict = new Dictionary<int, GameConfigStageLimitSetting>();

        /// <summary>
        /// Get setting instance
        /// </summary>
        /// <returns></returns>
        public static GameConfigStageLimitSettings GetInstance()
        {
            // Loads strictly on first use; a failed load is retried because the count does not
            // rise.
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
        /// Every path in TabFilePaths is replaced by this one string.
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            _ReloadAll(throwWhenDuplicatePrimaryKey: false, customContent: context);
        }

        /// <summary>
        /// Row objects survive a reload with refreshed values. Rows absent from the new data
        /// remain.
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
                        int primaryKey = GameConfigStageLimitSetting.ParsePrimaryKey(row);
                        
                        GameConfigStageLimitSetting setting;
                        if (!_dict.TryGetValue(primaryKey, out setting))
                        {
                            // New
                            setting = new GameConfigStageLimitSetting(row);

                            // The ID read by the constructor equals the lookup key, since both
                            // come from column 0.
                            _dict[setting.ID] = setting;
                        }
                        else
                        {
                            // Already exists, just reload
                            if (throwWhenDuplicatePrimaryKey)
                            {
                        				// Fatal only during the first load.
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
            // A live enumerator, invalidated if a reload adds rows.
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Get a setting row by primary key，null will be returned if specified key does not exist
        /// </summary>
        public static GameConfigStageLimitSetting Get(int primaryKey)
        {
            GameConfigStageLimitSetting setting;
            
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
                return setting;
            
            return null;
        }

    }

    /// <summary>
    /// One stage limit row, read by fixed column positions 0 to 6.
    /// </summary>
    public class GameConfigStageLimitSetting : TableRowFieldParser
    {

        internal GameConfigStageLimitSetting(TableFileRow row)
        {
            Reload(row);
        }

        public int ID { get; private set; }
        public int lv_min { get; private set; }
        public int gold_need { get; private set; }
        public int gold_need2 { get; private set; }
        public string condition { get; private set; }
        public int stage_finish { get; private set; }
        public string name { get; private set; }

        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], "");
            this.lv_min = row.Get_int(row.Values[1], "");
            this.gold_need = row.Get_int(row.Values[2], "");
            this.gold_need2 = row.Get_int(row.Values[3], "");
            this.condition = row.Get_string(row.Values[4], "");
            this.stage_finish = row.Get_int(row.Values[5], "");
            this.name = row.Get_string(row.Values[6], "");
        }

        /// <summary>
        /// For TableReader internal use.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            // Must read the same column as ID in Reload.
            int primaryKey = row.Get_int(row.Values[0], "");
            return primaryKey;
        }
    }
}
