/*
 * Loads the skill effect table into a map from each row's first-column integer to a row object,
 * all owned by one shared settings instance. The first access through Get, GetAll, GetEnumerator
 * or GetInstance reads the file from SettingModule and rejects repeated keys. ReloadAll and
 * ReloadAllWithString refill the same map leniently, reusing row objects through Reload.
 * ReloadCount and the OnReload listeners report each finished load.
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

    public class GameConfigSkillEffectSettings :  IReloadableSettings
    {
        private GameConfigSkillEffectSettings()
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
        /// This is created when the type initializes, but _dict stays empty until the first
        /// GetInstance call or reload fills it.
        /// </summary>
        internal static GameConfigSkillEffectSettings _instance = new GameConfigSkillEffectSettings();

        /// <summary>
        /// Each path is handed to SettingModule.Get in turn. A key that was already seen updates
        /// the existing row, or throws during the first load.
        /// </summary>
        public static readonly string[] TabFilePaths = new string[]
        {
                        "GameConfig/skill_effect.k",
                    };

        private Dictionary<int, GameConfigSkillEffectSetting> _dict = new Dictionary<int, GameConfigSkillEffectSetting>();

        /// <summary>
        /// Get setting instance
        /// </summary>
        /// <returns></returns>
        public static GameConfigSkillEffectSettings GetInstance()
        {
            // Calling ReloadAll or ReloadAllWithString on _instance before this point raises
            // ReloadCount, and then this strict first load is skipped.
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
            // Example: content with two rows keyed 5 leaves one entry whose fields come from the
            // second row. The same repeat in the file during the first GetInstance load throws
            // instead.
            _ReloadAll(throwWhenDuplicatePrimaryKey: false, customContent: context);
        }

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
                        
                // The table is disposed once every row has been parsed into a setting object.
                using(tableFile)
                {
                    foreach (var row in tableFile)
                    {
                        int primaryKey = GameConfigSkillEffectSetting.ParsePrimaryKey(row);
                        
                        GameConfigSkillEffectSetting setting;
                        if (!_dict.TryGetValue(primaryKey, out setting))
                        {
                            // New
                            setting = new GameConfigSkillEffectSetting(row);

                            _dict[setting.ID] = setting;
                        }
                        else
                        {
                            // Already exists, just reload
                            if (throwWhenDuplicatePrimaryKey)
                            {
                        				throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", this.GetType().Name, tabFile, primaryKey));
                            }

                            // Updating in place keeps the same object under the key, so references
                            // that Get handed out earlier show the reloaded values.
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
                
            // Count here includes rows kept from earlier loads, not just the rows read this time.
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
            // The enumerator is non-generic, so callers receive each row typed as object and must
            // cast it to GameConfigSkillEffectSetting.
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Get a setting row by primary key，null will be returned if specified key does not exist
        /// </summary>
        public static GameConfigSkillEffectSetting Get(int primaryKey)
        {
            GameConfigSkillEffectSetting setting;
            
            // Every lookup goes through GetInstance, so the first Get call also pays for the first
            // load.
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
                return setting;
            
            return null;
        }

    }

    public class GameConfigSkillEffectSetting : TableRowFieldParser
    {

        internal GameConfigSkillEffectSetting(TableFileRow row)
        {
            Reload(row);
        }

        public int ID { get; private set; }
        public string name { get; private set; }
        public int status_id { get; private set; }
        public string data_1 { get; private set; }
        public string data_2 { get; private set; }
        public string data_3 { get; private set; }
        public int status_pro { get; private set; }
        public string buff_icon { get; private set; }
        public int cooling { get; private set; }

        /// <summary>
        /// The nine columns, 0 to 8, map to the properties in declaration order, so each row needs
        /// at least nine values. The data_1 to data_3 and name columns stay as raw strings and are
        /// not parsed further here.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], "");
            this.name = row.Get_string(row.Values[1], "");
            this.status_id = row.Get_int(row.Values[2], "");
            this.data_1 = row.Get_string(row.Values[3], "");
            this.data_2 = row.Get_string(row.Values[4], "");
            this.data_3 = row.Get_string(row.Values[5], "");
            this.status_pro = row.Get_int(row.Values[6], "");
            this.buff_icon = row.Get_string(row.Values[7], "");
            this.cooling = row.Get_int(row.Values[8], "");
        }

        /// <summary>
        /// For TableReader internal use.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            // This must read the same column as ID in Reload, because _ReloadAll looks rows up by
            // this value but stores them by ID.
            int primaryKey = row.Get_int(row.Values[0], "");
            return primaryKey;
        }
    }
}
