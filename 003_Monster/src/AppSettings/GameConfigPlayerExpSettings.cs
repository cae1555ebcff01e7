/*
 * Loads GameConfig/player_exp.k into one shared dictionary keyed by the integer in the first
 * column; each entry holds that key and the second column's text. GetInstance loads the table on
 * first use and throws on a repeated key, and the static accessors all pass through it. ReloadAll
 * and ReloadAllWithString re-read it, updating rows in place and adding new keys. Each load raises
 * ReloadCount, fires OnReload and logs the row count.
 */
namespace AppSettings
{
    using System;
    using System.Collections.Generic;
    using KEngine;
    using KEngine.Modules;
    using KSFramework;
    using TableML;

    public class GameConfigPlayerExpSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new[] { @"GameConfig/player_exp.k" };

        public static Action OnReload;
        
        /// <summary>
        /// The only instance; the private constructor keeps it so.
        /// </summary>
        internal static GameConfigPlayerExpSettings _instance = new GameConfigPlayerExpSettings();

        private GameConfigPlayerExpSettings() { }

        public static int ReloadCount { get; private set; }

        public static GameConfigPlayerExpSettings GetInstance()
        {
            if (ReloadCount == 0)
            {
                // Checked on every access but true only until a load completes; after that, the
                // cost is one comparison.
                _instance._ReloadAll(true);
            }
            return _instance;
        }

        /// <summary>
        /// Never cleared, so reloads merge into the existing rows.
        /// </summary>
        private Dictionary<int, GameConfigPlayerExpSetting> _dict
            = new Dictionary<int, GameConfigPlayerExpSetting>();

        public int Count
        {
            get { return _dict.Count; }
        }

        public void ReloadAll()
        {
            // A repeated key here refreshes the stored row rather than throwing.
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
                // Whichever source is used, the table is disposed once its rows are done.
                using (var tabFile = null == customContent ? SettingModule.Get(tabFilePath) : TableFile.LoadFromString(customContent))
                {
                    foreach (TableFileRow row in tabFile)
                    {
                        int primaryKey = GameConfigPlayerExpSetting.ParsePrimaryKey(row);
                        GameConfigPlayerExpSetting setting;
                        // Example: a first load of keys 1, 2, 2 throws on the second 2 with rows 1
                        // and 2 already stored; rows read before the duplicate are not rolled
                        // back.
                        if (!_dict.TryGetValue(primaryKey, out setting))
                        {
                            setting = new GameConfigPlayerExpSetting(row);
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
                                setting.Reload(row);
                            }
                        }
                    }
                }
            }
            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            // OnReload is a plain public static delegate field, so any code can assign to it and
            // replace listeners that another part added with +=.
            if (OnReload != null) OnReload();
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// Lazily yields each value typed as object; callers cast to GameConfigPlayerExpSetting.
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
        /// Null for an absent key; otherwise the stored object, which reloads refresh in place.
        /// </summary>
        public static GameConfigPlayerExpSetting Get(int primaryKey)
        {
            GameConfigPlayerExpSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
            {
                return setting;
            }
            return null;
        }
    }

    /// <summary>
    /// One row; only Reload sets its properties, from columns 0 and 1 by position.
    /// </summary>
    public class GameConfigPlayerExpSetting : TableRowFieldParser
    {
        internal GameConfigPlayerExpSetting(TableFileRow row)
        {
            Reload(row);
        }
        // 文件: GameConfig/player_exp.txt
        // 人物等级<int><PrimaryKey> 
        public int ID { get; private set; }
        // 升级所需经验值<string> 
        public string exp { get; private set; }

        /// <summary>
        /// 注意：赋值属性时，请不要配置此表后端自动生成的只读属性，否则生成代码时会被覆盖
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], string.Empty);
            // Kept as text; no numeric conversion happens here.
            this.exp = row.Get_string(row.Values[1], string.Empty);
        }

        public static int ParsePrimaryKey(TableFileRow row)
        {
            var key = row.Get_int(row.Values[0], string.Empty);
            return key;
        }
    }
}
