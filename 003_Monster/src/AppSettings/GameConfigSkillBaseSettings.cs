/*
 * Loads the skill base table into a dictionary keyed by the integer in each row's first column,
 * and serves rows by key or by enumeration. Get, GetAll and GetEnumerator all go through
 * GetInstance. The first GetInstance call parses every path in TabFilePaths and throws on a
 * duplicate key. Later reloads run through the same _ReloadAll, which updates existing row objects
 * in place and adds new keys. After each completed load ReloadCount rises and the OnReload
 * listeners run.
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

    public class GameConfigSkillBaseSettings :  IReloadableSettings
    {
        /// <summary>
        /// The constructor is private, so _instance is the only object made here. It loads nothing
        /// itself and leaves that to GetInstance.
        /// </summary>
        private GameConfigSkillBaseSettings()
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

        internal static GameConfigSkillBaseSettings _instance = new GameConfigSkillBaseSettings();

        public static readonly string[] TabFilePaths = new string[]
        {
                        "GameConfig/skill_base.k",
                    };

        /// <summary>
        /// Rows are never removed from this map. A reload adds keys it has not seen and rewrites
        /// known ones, so a key missing from the new content keeps its old row and Count never
        /// drops.
        /// </summary>
        private Dictionary<int, GameConfigSkillBaseSetting> _dict = new Dictionary<int, GameConfigSkillBaseSetting>();

        /// <summary>
        /// Get setting instance
        /// </summary>
        /// <returns></returns>
        public static GameConfigSkillBaseSettings GetInstance()
        {
            // ReloadCount rises only when a load finishes. If the first load throws, for example
            // on a duplicate key, the count stays 0 and the next call runs the load again.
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
            // Duplicate keys are tolerated here: when the content repeats a key, each later row is
            // reloaded over the same object, so the last one wins.
            _ReloadAll(throwWhenDuplicatePrimaryKey: false);
        }

        public void ReloadAllWithString(string context)
        {
            // The string is parsed once for each entry in TabFilePaths, which holds a single path
            // here, and it is used instead of the table from SettingModule.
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
                        
                using(tableFile)
                {
                    foreach (var row in tableFile)
                    {
                        int primaryKey = GameConfigSkillBaseSetting.ParsePrimaryKey(row);
                        
                        GameConfigSkillBaseSetting setting;
                        // Example: the map holds keys 1 and 2 and the new content has rows 2 and
                        // 3. Row 2 is reloaded into its existing object, key 3 gets a new object,
                        // and key 1 stays unchanged, so Count goes from 2 to 3.
                        if (!_dict.TryGetValue(primaryKey, out setting))
                        {
                            // New
                            setting = new GameConfigSkillBaseSetting(row);

                            // setting.ID is read from the same first column as primaryKey, so the
                            // object is stored under the key that was just looked up.
                            _dict[setting.ID] = setting;
                        }
                        else
                        {
                            // Already exists, just reload
                            if (throwWhenDuplicatePrimaryKey)
                            {
                        				// The message names the path even when the rows came from
                        				// a custom string.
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
                // ReloadCount is already at least 1 here, so a listener that calls Get or
                // GetInstance gets the instance without starting another load. If a listener
                // throws, the count has still risen and the log line is skipped.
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
            // This body runs only when enumeration starts, so any first load happens on the first
            // MoveNext rather than at the GetAll call.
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
            // Unlike GetAll, this calls GetInstance at once, so any pending first load runs before
            // the enumerator is returned.
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Get a setting row by primary key，null will be returned if specified key does not exist
        /// </summary>
        public static GameConfigSkillBaseSetting Get(int primaryKey)
        {
            GameConfigSkillBaseSetting setting;
            
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
                return setting;
            
            return null;
        }

    }

    public class GameConfigSkillBaseSetting : TableRowFieldParser
    {

        internal GameConfigSkillBaseSetting(TableFileRow row)
        {
            Reload(row);
        }

        public int ID { get; private set; }
        public string name { get; private set; }
        public string desc { get; private set; }
        public string skill_icon { get; private set; }
        public int goal { get; private set; }
        public float hurt_rate { get; private set; }
        public int range { get; private set; }
        public float distance { get; private set; }
        public int start_time { get; private set; }
        public int cooling { get; private set; }
        public int effect_1 { get; private set; }
        public int effect_2 { get; private set; }
        public string effect_time { get; private set; }
        public int hurt_times { get; private set; }
        public float shake_time1 { get; private set; }
        public float shake_time2 { get; private set; }
        public int no_doing { get; private set; }

        /// <summary>
        /// Columns are read by position, 0 to 16, in the order the properties are declared. A row
        /// therefore needs at least 17 values, and inserting or moving a table column shifts every
        /// later field.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], "");
            this.name = row.Get_string(row.Values[1], "");
            this.desc = row.Get_string(row.Values[2], "");
            this.skill_icon = row.Get_string(row.Values[3], "");
            this.goal = row.Get_int(row.Values[4], "");
            this.hurt_rate = row.Get_float(row.Values[5], "");
            this.range = row.Get_int(row.Values[6], "");
            this.distance = row.Get_float(row.Values[7], "");
            this.start_time = row.Get_int(row.Values[8], "");
            this.cooling = row.Get_int(row.Values[9], "");
            this.effect_1 = row.Get_int(row.Values[10], "");
            this.effect_2 = row.Get_int(row.Values[11], "");
            this.effect_time = row.Get_string(row.Values[12], "");
            this.hurt_times = row.Get_int(row.Values[13], "");
            this.shake_time1 = row.Get_float(row.Values[14], "");
            this.shake_time2 = row.Get_float(row.Values[15], "");
            this.no_doing = row.Get_int(row.Values[16], "");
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
