/*
 * Keeps the two-column GameConfig/pet_drop_weight.k table in one shared dictionary keyed by the
 * integer in the first column; the second column is kept as raw text. GetInstance loads the table
 * on first use and rejects repeated keys. ReloadAll and ReloadAllWithString re-read it, update
 * rows in place and add new keys. Each load raises ReloadCount, runs OnReload and logs the row
 * count.
 */
namespace AppSettings
{
    using System;
    using System.Collections.Generic;
    using KEngine;
    using KEngine.Modules;
    using KSFramework;
    using TableML;

    public class GameConfigPetDropWeightSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new[] { @"GameConfig/pet_drop_weight.k" };

        public static Action OnReload;
        
        /// <summary>
        /// The only instance, which all static members use through GetInstance.
        /// </summary>
        internal static GameConfigPetDropWeightSettings _instance = new GameConfigPetDropWeightSettings();

        private GameConfigPetDropWeightSettings() { }

        public static int ReloadCount { get; private set; }

        public static GameConfigPetDropWeightSettings GetInstance()
        {
            if (ReloadCount == 0)
            {
                // Passing true makes a repeated key fatal only on this first load; every later
                // reload passes false.
                _instance._ReloadAll(true);
            }
            return _instance;
        }

        /// <summary>
        /// Nothing clears it, so a second load merges into what the first one left.
        /// </summary>
        private Dictionary<int, GameConfigPetDropWeightSetting> _dict
            = new Dictionary<int, GameConfigPetDropWeightSetting>();

        public int Count
        {
            get { return _dict.Count; }
        }

        /// <summary>
        /// Runs no duplicate check. Calling it before GetInstance leaves ReloadCount at 1, so
        /// GetInstance then skips its own load.
        /// </summary>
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
                // Each table is disposed at the end of the block, after all its rows are read.
                using (var tabFile = null == customContent ? SettingModule.Get(tabFilePath) : TableFile.LoadFromString(customContent))
                {
                    foreach (TableFileRow row in tabFile)
                    {
                        int primaryKey = GameConfigPetDropWeightSetting.ParsePrimaryKey(row);
                        GameConfigPetDropWeightSetting setting;
                        if (!_dict.TryGetValue(primaryKey, out setting))
                        {
                            setting = new GameConfigPetDropWeightSetting(row);
                            // setting.ID and primaryKey both come from column 0, so this stores
                            // the row under the key just looked up.
                            _dict[setting.ID] = setting;
                        }
                        else
                        {
                            // The exception leaves the count unchanged and OnReload unfired, and
                            // rows read before the duplicate stay stored.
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
            if (OnReload != null) OnReload();
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// Returns a deferred sequence of elements typed as object; callers cast them to
        /// GameConfigPetDropWeightSetting.
        /// </summary>
        public static System.Collections.IEnumerable GetAll()
        {
            foreach (var row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        /// <summary>
        /// Hands out the dictionary's live value enumerator, not a copy.
        /// </summary>
        public static System.Collections.IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Null for an unknown key; otherwise the stored object, which is kept across reloads.
        /// </summary>
        public static GameConfigPetDropWeightSetting Get(int primaryKey)
        {
            GameConfigPetDropWeightSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
            {
                return setting;
            }
            return null;
        }
    }

    /// <summary>
    /// One row; only Reload writes its two properties, by position 0 and 1.
    /// </summary>
    public class GameConfigPetDropWeightSetting : TableRowFieldParser
    {
        internal GameConfigPetDropWeightSetting(TableFileRow row)
        {
            Reload(row);
        }
        // 文件: GameConfig/pet_drop_weight.txt
        // 详情数据ID<int><PrimaryKey> 
        public int ID { get; private set; }
        // 小兵蛋权重转化<string> 
        public string pet_egg { get; private set; }

        /// <summary>
        /// 注意：赋值属性时，请不要配置此表后端自动生成的只读属性，否则生成代码时会被覆盖
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], string.Empty);
            // Kept as the column's text; no further parsing happens here.
            this.pet_egg = row.Get_string(row.Values[1], string.Empty);
        }

        public static int ParsePrimaryKey(TableFileRow row)
        {
            var key = row.Get_int(row.Values[0], string.Empty);
            return key;
        }
    }
}
