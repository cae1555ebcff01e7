/*
 * Loads the GameConfig/monster_head.k table into one shared dictionary of row objects keyed by the
 * integer in each row's first column. Every static accessor goes through GetInstance, which runs
 * the first load on demand and treats a repeated key as an error. Later calls to ReloadAll and
 * ReloadAllWithString refresh existing rows in place and add new ones. Each load raises
 * ReloadCount, runs the OnReload listeners and logs the row count.
 */
namespace AppSettings
{
    using System;
    using System.Collections.Generic;
    using KEngine;
    using KEngine.Modules;
    using KSFramework;
    using TableML;

    public class GameConfigMonsterHeadSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new[] { @"GameConfig/monster_head.k" };

        public static Action OnReload;
        
        /// <summary>
        /// The one shared instance; the private constructor keeps any other from being made, so
        /// every static member works on this dictionary.
        /// </summary>
        internal static GameConfigMonsterHeadSettings _instance = new GameConfigMonsterHeadSettings();

        private GameConfigMonsterHeadSettings() { }

        public static int ReloadCount { get; private set; }

        public static GameConfigMonsterHeadSettings GetInstance()
        {
            // Only true before any load has finished. If ReloadAll ran first, this is skipped, and
            // that earlier load, which tolerated duplicate keys, stands.
            if (ReloadCount == 0)
            {
                _instance._ReloadAll(true);
            }
            return _instance;
        }

        /// <summary>
        /// Nothing removes entries, so a key dropped from the data keeps its last values after a
        /// reload.
        /// </summary>
        private Dictionary<int, GameConfigMonsterHeadSetting> _dict
            = new Dictionary<int, GameConfigMonsterHeadSetting>();

        public int Count
        {
            get { return _dict.Count; }
        }

        public void ReloadAll()
        {
            _ReloadAll(false);
        }

        public void ReloadAllWithString(string context)
        {
            _ReloadAll(false, context);
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i = 0; i < TabFilePaths.Length; ++i)
            {
                var tabFilePath = TabFilePaths[i];
                // A custom string is parsed once per path in TabFilePaths, and tabFilePath still
                // names the file in any error even though the rows came from the string.
                using (var tabFile = null == customContent ? SettingModule.Get(tabFilePath) : TableFile.LoadFromString(customContent))
                {
                    foreach (TableFileRow row in tabFile)
                    {
                        int primaryKey = GameConfigMonsterHeadSetting.ParsePrimaryKey(row);
                        GameConfigMonsterHeadSetting setting;
                        // Example: two rows keyed 101 on the first load make the second one throw
                        // with Key: 101. On a later ReloadAll the second row overwrites the fields
                        // of the first and Count is unchanged.
                        if (!_dict.TryGetValue(primaryKey, out setting))
                        {
                            setting = new GameConfigMonsterHeadSetting(row);
                            _dict[setting.ID] = setting;
                        }
                        else
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, tabFilePath, primaryKey));
                            }
                            else
                            {
                                // Updated in place, so references that callers already hold see
                                // the new values.
                                setting.Reload(row);
                            }
                        }
                    }
                }
            }
            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            if (OnReload != null) OnReload();
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        public static System.Collections.Generic.IEnumerable<GameConfigMonsterHeadSetting> GetAll()
        {
            foreach (var row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        public static System.Collections.IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Returns null rather than throwing when the key is absent.
        /// </summary>
        public static GameConfigMonsterHeadSetting Get(int primaryKey)
        {
            GameConfigMonsterHeadSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
            {
                return setting;
            }
            return null;
        }
    }

    /// <summary>
    /// One table row. Only Reload sets its properties, reading columns by fixed index 0 to 3, so
    /// the column order in the data must match.
    /// </summary>
    public class GameConfigMonsterHeadSetting : TableRowFieldParser
    {
        internal GameConfigMonsterHeadSetting(TableFileRow row)
        {
            Reload(row);
        }
        // 文件: GameConfig/monster_head.txt
        // 配置ID<int><PrimaryKey> 
        public int ID { get; private set; }
        // 名字<string> 
        public string name { get; private set; }
        // 模型ID<string> 
        public string mode_id { get; private set; }
        // 击杀金币<int> 
        public int gold { get; private set; }

        /// <summary>
        /// 注意：赋值属性时，请不要配置此表后端自动生成的只读属性，否则生成代码时会被覆盖
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], string.Empty);
            this.name = row.Get_string(row.Values[1], string.Empty);
            this.mode_id = row.Get_string(row.Values[2], string.Empty);
            this.gold = row.Get_int(row.Values[3], string.Empty);
        }

        /// <summary>
        /// Reads the same column as ID, so the key looked up equals the key stored.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var key = row.Get_int(row.Values[0], string.Empty);
            return key;
        }
    }
}
