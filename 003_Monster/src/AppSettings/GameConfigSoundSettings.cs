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
    /// Holds the sound table, keyed by the integer in column 0, which is stored as key rather than
    /// ID.
    /// </summary>
    public class GameConfigSoundSettings :  IReloadableSettings
    {
        private GameConfigSoundSettings()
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

        internal static GameConfigSoundSettings _instance = new GameConfigSoundSettings();

        public static readonly string[] TabFilePaths = new string[]
        {
                        "GameConfig/sound.k",
                    };

        private Dictionary<int, GameConfigSoundSetting> _dict = new Dictionary<int, GameConfigSoundSetting>();

        /// <summary>
        /// Get setting instance
        /// </summary>
        /// <returns></returns>
        public static GameConfigSoundSettings GetInstance()
        {
            // Loads strictly the first time. A failed load leaves ReloadCount at zero, so it is
            // retried.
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
        /// Each entry in TabFilePaths is replaced by this same text.
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            _ReloadAll(throwWhenDuplicatePrimaryKey: false, customContent: context);
        }

        /// <summary>
        /// Rows are updated in place and are never removed by a reload.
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
                        int primaryKey = GameConfigSoundSetting.ParsePrimaryKey(row);
                        
                        GameConfigSoundSetting setting;
                        if (!_dict.TryGetValue(primaryKey, out setting))
                        {
                            // New
                            setting = new GameConfigSoundSetting(row);

                            // Keyed by the key property, which Reload reads from the same column
                            // as ParsePrimaryKey.
                            _dict[setting.key] = setting;
                        }
                        else
                        {
                            // Already exists, just reload
                            if (throwWhenDuplicatePrimaryKey)
                            {
                        				// Duplicate keys are fatal only on the first load.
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
        public static System.Collections.Generic.IEnumerable<GameConfigSoundSetting> GetAll()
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
            // Enumerates the live values; rows added during iteration break the enumerator.
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Get a setting row by primary key，null will be returned if specified key does not exist
        /// </summary>
        public static GameConfigSoundSetting Get(int primaryKey)
        {
            GameConfigSoundSetting setting;
            
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
                return setting;
            
            return null;
        }

    }

    /// <summary>
    /// One sound row. Columns are read by position in Reload, so the data's column order must not
    /// change.
    /// </summary>
    public class GameConfigSoundSetting : TableRowFieldParser
    {

        internal GameConfigSoundSetting(TableFileRow row)
        {
            Reload(row);
        }

        public int key { get; private set; }
        public string sender { get; private set; }
        public string des { get; private set; }
        public string content { get; private set; }
        public int hero_id { get; private set; }
        public int sound_type { get; private set; }

        internal void Reload(TableFileRow row)
        {
            this.key = row.Get_int(row.Values[0], "");
            this.sender = row.Get_string(row.Values[1], "");
            this.des = row.Get_string(row.Values[2], "");
            this.content = row.Get_string(row.Values[3], "");
            this.hero_id = row.Get_int(row.Values[4], "");
            this.sound_type = row.Get_int(row.Values[5], "");
        }

        /// <summary>
        /// For TableReader internal use.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            // Must read the same column as key in Reload.
            int primaryKey = row.Get_int(row.Values[0], "");
            return primaryKey;
        }
    }
}
