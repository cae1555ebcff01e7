/*
 * Holds the GameConfig/pet.k table as one shared dictionary of pet rows keyed by the integer in
 * the first column, exposed through the static GetAll, GetEnumerator and Get. All three go through
 * GetInstance, which loads the table on first use and throws on a repeated key. ReloadAll and
 * ReloadAllWithString re-read it later, updating existing row objects in place and adding new
 * ones. Each load raises ReloadCount, calls OnReload and logs the row count. Rows map 22 columns
 * by position onto properties, with the key property named Id.
 */
namespace AppSettings
{
    using System;
    using System.Collections.Generic;
    using KEngine;
    using KEngine.Modules;
    using KSFramework;
    using TableML;

    public class GameConfigPetSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new[] { @"GameConfig/pet.k" };

        public static Action OnReload;
        
        /// <summary>
        /// Built when the class initializes; all static members share it.
        /// </summary>
        internal static GameConfigPetSettings _instance = new GameConfigPetSettings();

        private GameConfigPetSettings() { }

        public static int ReloadCount { get; private set; }

        public static GameConfigPetSettings GetInstance()
        {
            if (ReloadCount == 0)
            {
                // Runs inside the first accessor call, so that call bears the cost of the load and
                // any duplicate-key exception.
                _instance._ReloadAll(true);
            }
            return _instance;
        }

        /// <summary>
        /// Filled only by the loader; nothing removes entries.
        /// </summary>
        private Dictionary<int, GameConfigPetSetting> _dict
            = new Dictionary<int, GameConfigPetSetting>();

        public int Count
        {
            get { return _dict.Count; }
        }

        public void ReloadAll()
        {
            _ReloadAll(false);
        }

        /// <summary>
        /// Parses context as table text instead of reading the file, and keeps existing rows that
        /// the text omits.
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            _ReloadAll(false, context);
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i = 0; i < TabFilePaths.Length; ++i)
            {
                var tabFilePath = TabFilePaths[i];
                // When customContent is non-null, the same text is parsed for every path; with the
                // single path here, it is parsed once.
                using (var tabFile = null == customContent ? SettingModule.Get(tabFilePath) : TableFile.LoadFromString(customContent))
                {
                    foreach (TableFileRow row in tabFile)
                    {
                        int primaryKey = GameConfigPetSetting.ParsePrimaryKey(row);
                        GameConfigPetSetting setting;
                        // Example: keys 1, 2, 1 on the first load build rows 1 and 2, then throw
                        // on the second 1. On a reload, the same data leaves two rows, with row 1
                        // holding the last line's values.
                        if (!_dict.TryGetValue(primaryKey, out setting))
                        {
                            setting = new GameConfigPetSetting(row);
                            // Stored under Id, the property name this row type uses; it is read
                            // from column 0, just like primaryKey.
                            _dict[setting.Id] = setting;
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
            // A listener exception propagates out of the load after the data and count are already
            // updated, and the log line is skipped.
            if (OnReload != null) OnReload();
            // Count is the total number of distinct keys held, not the number of rows read in this
            // pass.
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// Generic sequence, so no casting is needed. It is lazy, so the first load runs when
        /// enumeration starts.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<GameConfigPetSetting> GetAll()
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
        /// Null for an unknown key.
        /// </summary>
        public static GameConfigPetSetting Get(int primaryKey)
        {
            GameConfigPetSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
            {
                return setting;
            }
            return null;
        }
    }

    /// <summary>
    /// One pet row with 22 properties that only Reload writes, so values change in place on reload
    /// while the object stays the same.
    /// </summary>
    public class GameConfigPetSetting : TableRowFieldParser
    {
        internal GameConfigPetSetting(TableFileRow row)
        {
            Reload(row);
        }
        // 文件: GameConfig/pet.txt
        // 详情数据ID<int><PrimaryKey> 
        public int Id { get; private set; }
        // 下一级宠物ID<int> 
        public int next_id { get; private set; }
        // 名称<string> 
        public string name { get; private set; }
        // 图标<string> 
        public string icon { get; private set; }
        // 模型资源<string> 
        public string mode { get; private set; }
        // 指示灯高度<float> 
        public float high { get; private set; }
        // 静止时炸药ID<string> 
        public string bullet_items { get; private set; }
        // 切换间隔<float> 
        public float bullet_items_delay { get; private set; }
        // 射击CD<int> 
        public int speed { get; private set; }
        // 发射物资源<string> 
        public string pet_atk { get; private set; }
        // 价格<string> 
        public string price { get; private set; }
        // 金币合成比例<float> 
        public float rate { get; private set; }
        // 钻石合成比例<int> 
        public int diamond { get; private set; }
        // 英雄金币比例<float> 
        public float rate2 { get; private set; }
        // 英雄对应战力<int> 
        public int hero_power { get; private set; }
        // 对应的人物等级<int> 
        public int level { get; private set; }
        // 升级所需等级<int> 
        public int pet_lvl { get; private set; }
        // 默认子弹<string> 
        public string pet_bullet { get; private set; }
        // 附加子弹<string> 
        public string pet_bullet2 { get; private set; }
        // 宠物子弹发射口<string> 
        public string pet_bullet_mouth { get; private set; }
        // 是否为超长炮ID<int> 
        public int is_paowu { get; private set; }
        // 最大间隔时间（毫秒）<int> 
        public int fire_random { get; private set; }

        /// <summary>
        /// 注意：赋值属性时，请不要配置此表后端自动生成的只读属性，否则生成代码时会被覆盖
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            // Fixed positions 0 to 21: a row needs at least 22 values, and moving a column in the
            // data shifts what every later property receives.
            this.Id = row.Get_int(row.Values[0], string.Empty);
            // next_id is kept as a raw int; looking up the row it names goes through Get, which
            // returns null when that row is absent.
            this.next_id = row.Get_int(row.Values[1], string.Empty);
            this.name = row.Get_string(row.Values[2], string.Empty);
            this.icon = row.Get_string(row.Values[3], string.Empty);
            this.mode = row.Get_string(row.Values[4], string.Empty);
            this.high = row.Get_float(row.Values[5], string.Empty);
            this.bullet_items = row.Get_string(row.Values[6], string.Empty);
            this.bullet_items_delay = row.Get_float(row.Values[7], string.Empty);
            this.speed = row.Get_int(row.Values[8], string.Empty);
            this.pet_atk = row.Get_string(row.Values[9], string.Empty);
            this.price = row.Get_string(row.Values[10], string.Empty);
            this.rate = row.Get_float(row.Values[11], string.Empty);
            this.diamond = row.Get_int(row.Values[12], string.Empty);
            this.rate2 = row.Get_float(row.Values[13], string.Empty);
            this.hero_power = row.Get_int(row.Values[14], string.Empty);
            this.level = row.Get_int(row.Values[15], string.Empty);
            this.pet_lvl = row.Get_int(row.Values[16], string.Empty);
            this.pet_bullet = row.Get_string(row.Values[17], string.Empty);
            this.pet_bullet2 = row.Get_string(row.Values[18], string.Empty);
            this.pet_bullet_mouth = row.Get_string(row.Values[19], string.Empty);
            this.is_paowu = row.Get_int(row.Values[20], string.Empty);
            this.fire_random = row.Get_int(row.Values[21], string.Empty);
        }

        /// <summary>
        /// Reads column 0, the same one Reload gives to Id, so the lookup key and the stored key
        /// agree.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var key = row.Get_int(row.Values[0], string.Empty);
            return key;
        }
    }
}
