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
    /// Holds the stage fight table, keyed by column 0. It is loaded on first access and refreshed
    /// in place.
    /// </summary>
    public class GameConfigStageFightSettings :  IReloadableSettings
    {
        private GameConfigStageFightSettings()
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

        internal static GameConfigStageFightSettings _instance = new GameConfigStageFightSettings();

        public static readonly string[] TabFilePaths = new string[]
        {
                        "GameConfig/stage_fight.k",
                    };

        private Dictionary<int, GameConfigStageFightSetting> _dict = new Dictionary<int, GameConfigStageFightSetting>();

        /// <summary>
        /// Get setting instance
        /// </summary>
        /// <returns></returns>
        public static GameConfigStageFightSettings GetInstance()
        {
            // A first load that fails leaves the count at zero, so the load is attempted again on
            // the next access.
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
        /// The supplied text replaces each listed file.
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            _ReloadAll(throwWhenDuplicatePrimaryKey: false, customContent: context);
        }

        /// <summary>
        /// Reloads update existing rows and add new ones; they never delete rows.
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
                        int primaryKey = GameConfigStageFightSetting.ParsePrimaryKey(row);
                        
                        GameConfigStageFightSetting setting;
                        if (!_dict.TryGetValue(primaryKey, out setting))
                        {
                            // New
                            setting = new GameConfigStageFightSetting(row);

                            // Stored by ID, which is read from the same column ParsePrimaryKey
                            // uses.
                            _dict[setting.ID] = setting;
                        }
                        else
                        {
                            // Already exists, just reload
                            if (throwWhenDuplicatePrimaryKey)
                            {
                        				// Duplicates throw only on the first load; afterwards the
                        				// last row read wins.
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
            // Enumerates live values; adding rows during iteration invalidates it.
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Get a setting row by primary key，null will be returned if specified key does not exist
        /// </summary>
        public static GameConfigStageFightSetting Get(int primaryKey)
        {
            GameConfigStageFightSetting setting;
            
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
                return setting;
            
            return null;
        }

    }

    /// <summary>
    /// One stage fight row; power is kept as the raw string from column 1.
    /// </summary>
    public class GameConfigStageFightSetting : TableRowFieldParser
    {

        internal GameConfigStageFightSetting(TableFileRow row)
        {
            Reload(row);
        }

        public int ID { get; private set; }
        public string power { get; private set; }

        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], "");
            this.power = row.Get_string(row.Values[1], "");
        }

        /// <summary>
        /// For TableReader internal use.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            // Must stay consistent with the ID in Reload.
            int primaryKey = row.Get_int(row.Values[0], "");
            return primaryKey;
        }
    }
}
