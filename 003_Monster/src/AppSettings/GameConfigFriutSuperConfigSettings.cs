/*
 * Turns the rows of GameConfig/friut_super_config.k into GameConfigFriutSuperConfigSetting objects
 * kept in one dictionary by integer key, readable through static Get, GetAll and GetEnumerator.
 * Those accessors call GetInstance, which performs a strict first load that throws on a repeated
 * key. Explicit ReloadAll or ReloadAllWithString calls merge new rows into the same dictionary,
 * updating existing objects rather than replacing them. Each completed load increments ReloadCount
 * before OnReload listeners run and a summary line is logged.
 */
namespace AppSettings
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TableML;
    using KEngine;
    using KEngine.Modules;
    
    public class GameConfigFriutSuperConfigSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/friut_super_config.k" };
        /// <summary>
        /// This is the only instance that the shown code creates, since the constructor is private.
        /// All lookups read its _dict.
        /// </summary>
        internal static GameConfigFriutSuperConfigSettings _instance = new GameConfigFriutSuperConfigSettings();
    
        /// <summary>
        /// 加载此配置文件后触发
        /// </summary>
        public static Action OnReload;
    
        private Dictionary<int, GameConfigFriutSuperConfigSetting> _dict = new Dictionary<int, GameConfigFriutSuperConfigSetting>();
    
        /// <summary>
        /// 配置被加载的次数(Reload过1次的值为1，没有reload过则是0) 
        /// 这个信息可用于判断重实例化信息是否需要重新load
        /// </summary>
        public static int ReloadCount { get; private set; }
    
        private GameConfigFriutSuperConfigSettings()
        {
        }
    
        /// <summary>
        /// 获取单例对象
        /// </summary>
        public static GameConfigFriutSuperConfigSettings GetInstance()
        {
            // The lazy load is keyed on ReloadCount, not on Count. A table that loads with zero
            // rows still counts as loaded and is not re-read on the next call.
            if (ReloadCount == 0)
            {
                _instance._ReloadAll(throwWhenDuplicatePrimaryKey: true);
            }
    
            return _instance;
        }
    
        public int Count { get { return _dict.Count;} }
    
        public void ReloadAll()
        {
            // This is the lenient path: duplicate keys update the existing row. It reads each path
            // through SettingModule.Get.
            _ReloadAll(false);
        }
    
        /// <summary>
        /// 使用自定义的文件字符内容_ReloadAll配置
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            // Useful for applying table text from another source. context is parsed once per path
            // in TabFilePaths, and any duplicate keys in it are merged rather than rejected.
            _ReloadAll(false, context);
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for(int i=0;i<TabFilePaths.Length;i++){
                var tabfilePath = TabFilePaths[i];
                // The source is picked per iteration. A null customContent means the file
                // registered under tabfilePath is read, while any other value is parsed directly.
                using (TableFile file = customContent == null? SettingModule.Get(tabfilePath): TableFile.LoadFromString(customContent))
                {
                    foreach (TableFileRow row in file)
                    {
                        // Reading the key first lets the loop choose between creating a row and
                        // refreshing one without allocating an object for rows that already exist.
                        var key = GameConfigFriutSuperConfigSetting.ParsePrimaryKey(row);
                        GameConfigFriutSuperConfigSetting settings;
                        if (!_dict.TryGetValue(key, out settings))
                        {
                            settings = new GameConfigFriutSuperConfigSetting(row);
                            // Only never-seen keys are inserted, so the dictionary only grows
                            // across reloads. A reload that adds a key changes the collection and
                            // breaks any enumeration running at that moment.
                            _dict[settings.ID] = settings;
                            continue;
                        }
    
                        if (throwWhenDuplicatePrimaryKey)
                        {
                            throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, tabfilePath, key));
                        }
    
                        // Reached only when the key already exists and duplicates are allowed. The
                        // object keeps its identity, and its properties take the row's values.
                        settings.Reload(row);
                    }
                }
            }
    
            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            if (OnReload != null)
            {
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
        public static GameConfigFriutSuperConfigSetting Get(int primaryKey)
        {
            GameConfigFriutSuperConfigSetting settings;
            // Each call goes through GetInstance, so it is fine to call before any explicit load.
            // A key not present yields null.
            if (GetInstance()._dict.TryGetValue(primaryKey, out settings))
            {
                return settings;
            }
    
            return null;
        }    
    }
    
    /// <summary>
    /// GameConfig/friut_super_config.k
    /// </summary>
    public class GameConfigFriutSuperConfigSetting : TableRowFieldParser
    {
        /// <summary>
        /// Delegates to Reload, so construction and later reloads fill the properties through one
        /// column mapping.
        /// </summary>
        internal GameConfigFriutSuperConfigSetting(TableFileRow row)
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
       /// 数额比例 
       /// </summary>
       public string rate1 { get; private set; }
       
       /// <summary>
       /// 数额占比 
       /// </summary>
       public string rate2 { get; private set; }
       
       /// <summary>
       /// 成长值公式 
       /// </summary>
       public string friut_x { get; private set; }
       
       /// <summary>
       /// 果籽消耗 
       /// </summary>
       public int friut_a { get; private set; }
       
       /// <summary>
       /// 果籽问题 
       /// </summary>
       public int friut_b { get; private set; }
       
       /// <summary>
       /// 成长值 
       /// </summary>
       public int friut_c { get; private set; }
       
       /// <summary>
       /// 成长值小猫 
       /// </summary>
       public int friut_d { get; private set; }
       

        /// <summary>
        /// The int columns pot, pot_start and friut_a to friut_d are parsed as numbers, while
        /// rate1, rate2 and friut_x are kept as raw strings for callers to interpret. Moving a
        /// column in the table file changes which value each property receives.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            
            // 主键 
            this.ID = row.Get_int(row.Values[0], "");
            
            // 奖池值 
            this.pot = row.Get_int(row.Values[1], "");
            
            // 奖池初始值 
            this.pot_start = row.Get_int(row.Values[2], "");
            
            // 数额比例 
            this.rate1 = row.Get_string(row.Values[3], "");
            
            // 数额占比 
            this.rate2 = row.Get_string(row.Values[5], "");
            
            // 成长值公式 
            this.friut_x = row.Get_string(row.Values[6], "");
            
            // 果籽消耗 
            this.friut_a = row.Get_int(row.Values[7], "");
            
            // 果籽问题 
            this.friut_b = row.Get_int(row.Values[8], "");
            
            // 成长值 
            this.friut_c = row.Get_int(row.Values[9], "");
            
            // 成长值小猫 
            this.friut_d = row.Get_int(row.Values[10], "");
            
        }
    
        /// <summary>
        /// Must read the same column that Reload assigns to ID. Otherwise lookups in the loader
        /// would miss stored entries and create a second object per row.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var ID = row.Get_int(row.Values[0], "");
            return ID;
        }
    }
    
}
