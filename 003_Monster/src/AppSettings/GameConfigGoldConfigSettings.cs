/*
 * Loads GameConfig/gold_config.k into one shared dictionary from the integer in each row's first
 * column to a GameConfigGoldConfigSetting with pot values, rates and formula terms. The first
 * access through GetInstance, made by Get, GetAll and GetEnumerator, loads the table strictly and
 * throws on a repeated key. Calls to ReloadAll or ReloadAllWithString re-read the rows, overwrite
 * stored objects in place and add new keys, never removing any. After each pass ReloadCount
 * increments, OnReload runs and the row count is logged.
 */
namespace AppSettings
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TableML;
    using KEngine;
    using KEngine.Modules;
    
    public class GameConfigGoldConfigSettings : IReloadableSettings
    {
        /// <summary>
        /// Every listed path is read into the same dictionary during one load, so a key appearing
        /// in two listed files counts as a duplicate at first load.
        /// </summary>
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/gold_config.k" };
        /// <summary>
        /// The only instance that the shown code builds, since the constructor is private. All
        /// static lookups read its dictionary.
        /// </summary>
        internal static GameConfigGoldConfigSettings _instance = new GameConfigGoldConfigSettings();
    
        /// <summary>
        /// 加载此配置文件后触发
        /// </summary>
        public static Action OnReload;
    
        private Dictionary<int, GameConfigGoldConfigSetting> _dict = new Dictionary<int, GameConfigGoldConfigSetting>();
    
        /// <summary>
        /// 配置被加载的次数(Reload过1次的值为1，没有reload过则是0) 
        /// 这个信息可用于判断重实例化信息是否需要重新load
        /// </summary>
        public static int ReloadCount { get; private set; }
    
        private GameConfigGoldConfigSettings()
        {
        }
    
        /// <summary>
        /// 获取单例对象
        /// </summary>
        public static GameConfigGoldConfigSettings GetInstance()
        {
            if (ReloadCount == 0)
            {
                // Guarded by ReloadCount rather than by Count. An empty table still counts as
                // loaded once the pass completes, while a pass that throws leaves the count at 0
                // so the next access retries.
                _instance._ReloadAll(throwWhenDuplicatePrimaryKey: true);
            }
    
            return _instance;
        }
    
        /// <summary>
        /// Counts distinct keys, not file rows. A lenient load of rows keyed 1, 1, 3 yields 2.
        /// </summary>
        public int Count { get { return _dict.Count;} }
    
        public void ReloadAll()
        {
            // Lenient pass: a repeated key overwrites the stored object's fields instead of
            // throwing.
            _ReloadAll(false);
        }
    
        /// <summary>
        /// 使用自定义的文件字符内容_ReloadAll配置
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            // context is parsed once per entry in TabFilePaths in place of reading the file, and
            // its rows merge into the existing entries.
            _ReloadAll(false, context);
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for(int i=0;i<TabFilePaths.Length;i++){
                var tabfilePath = TabFilePaths[i];
                using (TableFile file = customContent == null? SettingModule.Get(tabfilePath): TableFile.LoadFromString(customContent))
                {
                    foreach (TableFileRow row in file)
                    {
                        // The key is read before building an object. Because Reload assigns ID
                        // from the same column, a row whose first cell is 3 is looked up and
                        // stored under 3.
                        var key = GameConfigGoldConfigSetting.ParsePrimaryKey(row);
                        GameConfigGoldConfigSetting settings;
                        if (!_dict.TryGetValue(key, out settings))
                        {
                            settings = new GameConfigGoldConfigSetting(row);
                            // Reached only for unseen keys. Entries never leave the dictionary, so
                            // a config row deleted from the table keeps its last values after a
                            // reload.
                            _dict[settings.ID] = settings;
                            continue;
                        }
    
                        if (throwWhenDuplicatePrimaryKey)
                        {
                            throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, tabfilePath, key));
                        }
    
                        // Updating in place preserves identity, so a GameConfigGoldConfigSetting
                        // cached by a caller reflects reloaded pot and rate values.
                        settings.Reload(row);
                    }
                }
            }
    
            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            if (OnReload != null)
            {
                // Listeners run after the full pass and after the count is raised, so a listener
                // calling Get triggers no second load.
                OnReload();
            }
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", this.GetType(), Count, ReloadCount);
        }
    
        /// <summary>
        /// 遍历所有的配置, 注意不要在遍历的过程中增删设置数量，会产生未定义行为
        /// </summary>
        public static IEnumerable GetAll() { foreach (var row in GetInstance()._dict.Values) { yield return row; } }
        
        /// <summary>
        /// 遍历所有的配置, 注意不要在遍历的过程中增删设置数量，会产生未定义行为
        /// </summary>
        public static IEnumerator GetEnumerator() { return GetInstance()._dict.Values.GetEnumerator(); }
    
        /// <summary>
        /// 按主键获取一行配置
        /// </summary>
        public static GameConfigGoldConfigSetting Get(int primaryKey)
        {
            GameConfigGoldConfigSetting settings;
            // Performs the first load through GetInstance if needed, and returns null for a key
            // that is not present.
            if (GetInstance()._dict.TryGetValue(primaryKey, out settings))
            {
                return settings;
            }
    
            return null;
        }    
    }
    
    /// <summary>
    /// GameConfig/gold_config.k
    /// </summary>
    public class GameConfigGoldConfigSetting : TableRowFieldParser
    {
        internal GameConfigGoldConfigSetting(TableFileRow row)
        {
            Reload(row);
        }
    
       /// <summary>
       /// 主键 
       /// </summary>
       public int ID { get; private set; }
       
       /// <summary>
       /// 奖池值 
       /// </summary>
       public int pot { get; private set; }
       
       /// <summary>
       /// 奖池初始值 
       /// </summary>
       public int pot_start { get; private set; }
       
       /// <summary>
       /// 普通关卡默认抽水比率 
       /// </summary>
       public float rate1 { get; private set; }
       
       /// <summary>
       /// 快乐关卡默认抽水比率 
       /// </summary>
       public float rate2 { get; private set; }
       
       /// <summary>
       /// 公式分子 
       /// </summary>
       public float stage_x { get; private set; }
       
       /// <summary>
       /// 公式分母 
       /// </summary>
       public int stage_a { get; private set; }
       
       /// <summary>
       /// 公式分子 
       /// </summary>
       public float happystage_y { get; private set; }
       
       /// <summary>
       /// 公式分母 
       /// </summary>
       public int happystage_d { get; private set; }
       
       /// <summary>
       /// 消耗果籽 
       /// </summary>
       public int stage_z { get; private set; }
       

        /// <summary>
        /// Ten columns, 0 through 9, are read by position: pot, pot_start, stage_a, happystage_d
        /// and stage_z as ints, and rate1, rate2, stage_x and happystage_y as floats. Reordering
        /// columns in the table changes which value each property receives.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            
            // 主键 
            this.ID = row.Get_int(row.Values[0], "");
            
            // 奖池值 
            this.pot = row.Get_int(row.Values[1], "");
            
            // 奖池初始值 
            this.pot_start = row.Get_int(row.Values[2], "");
            
            // 普通关卡默认抽水比率 
            this.rate1 = row.Get_float(row.Values[3], "");
            
            // 快乐关卡默认抽水比率 
            this.rate2 = row.Get_float(row.Values[4], "");
            
            // 公式分子 
            this.stage_x = row.Get_float(row.Values[5], "");
            
            // 公式分母 
            this.stage_a = row.Get_int(row.Values[6], "");
            
            // 公式分子 
            this.happystage_y = row.Get_float(row.Values[7], "");
            
            // 公式分母 
            this.happystage_d = row.Get_int(row.Values[8], "");
            
            // 消耗果籽 
            this.stage_z = row.Get_int(row.Values[9], "");
            
        }
    
        /// <summary>
        /// Must stay on the same column that Reload assigns to ID, or the loader would fail to find
        /// stored rows and create duplicates.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var ID = row.Get_int(row.Values[0], "");
            return ID;
        }
    }
    
}
