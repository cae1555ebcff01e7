/*
 * Loads GameConfig/pet_drop.k into one shared dictionary of four-column rows keyed by the integer
 * in each row's first column. The first call to GetInstance, made by every static accessor, loads
 * the table and throws on a repeated key. ReloadAll and ReloadAllWithString re-read it, refreshing
 * rows with known keys in place and adding rows for new keys. Each load raises ReloadCount, fires
 * OnReload and logs the row count.
 */
namespace AppSettings
{
    using System;
    using System.Collections.Generic;
    using KEngine;
    using KEngine.Modules;
    using KSFramework;
    using TableML;

    public class GameConfigPetDropSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new[] { @"GameConfig/pet_drop.k" };

        public static Action OnReload;
        
        /// <summary>
        /// Sole instance, built eagerly; the private constructor prevents any other.
        /// </summary>
        internal static GameConfigPetDropSettings _instance = new GameConfigPetDropSettings();

        private GameConfigPetDropSettings() { }

        public static int ReloadCount { get; private set; }

        public static GameConfigPetDropSettings GetInstance()
        {
            // The load runs under whichever accessor is used first, so that first Get or GetAll
            // may throw on duplicate keys.
            if (ReloadCount == 0)
            {
                _instance._ReloadAll(true);
            }
            return _instance;
        }

        /// <summary>
        /// Grows only when new keys appear; an entry is never dropped, even if its row leaves the
        /// data.
        /// </summary>
        private Dictionary<int, GameConfigPetDropSetting> _dict
            = new Dictionary<int, GameConfigPetDropSetting>();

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
                // An empty string is not null, so it is parsed as table content rather than
                // falling back to the file.
                using (var tabFile = null == customContent ? SettingModule.Get(tabFilePath) : TableFile.LoadFromString(customContent))
                {
                    foreach (TableFileRow row in tabFile)
                    {
                        int primaryKey = GameConfigPetDropSetting.ParsePrimaryKey(row);
                        GameConfigPetDropSetting setting;
                        // A key repeated within one file is handled the same way as a key left
                        // over from an earlier load: both reach the else branch.
                        if (!_dict.TryGetValue(primaryKey, out setting))
                        {
                            setting = new GameConfigPetDropSetting(row);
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
                                // Refreshes all four fields from the newer row; the dictionary
                                // itself is not changed here.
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

        /// <summary>
        /// Iterates lazily, so the first load happens when enumeration starts, not when GetAll is
        /// called.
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
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Null when the key is absent.
        /// </summary>
        public static GameConfigPetDropSetting Get(int primaryKey)
        {
            GameConfigPetDropSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
            {
                return setting;
            }
            return null;
        }
    }

    /// <summary>
    /// One row; Reload maps columns 0 to 3 by position onto its properties.
    /// </summary>
    public class GameConfigPetDropSetting : TableRowFieldParser
    {
        internal GameConfigPetDropSetting(TableFileRow row)
        {
            Reload(row);
        }
        // 文件: GameConfig/pet_drop.txt
        // 详情数据ID<int><PrimaryKey> 
        public int ID { get; private set; }
        // 小兵蛋<int> 
        public int egg { get; private set; }
        // 掉落时间（毫秒）<int> 
        public int drop_time { get; private set; }
        // 机会<int> 
        public int drop_chance { get; private set; }

        /// <summary>
        /// 注意：赋值属性时，请不要配置此表后端自动生成的只读属性，否则生成代码时会被覆盖
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], string.Empty);
            this.egg = row.Get_int(row.Values[1], string.Empty);
            this.drop_time = row.Get_int(row.Values[2], string.Empty);
            this.drop_chance = row.Get_int(row.Values[3], string.Empty);
        }

        /// <summary>
        /// Same column as ID, so the keys looked up and the keys stored match.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var key = row.Get_int(row.Values[0], string.Empty);
            return key;
        }
    }
}
