/*
 * Holds the parsed rows of GameConfig/friut_super_power.k as GameConfigFriutSuperPowerSetting
 * objects in one dictionary keyed by the first column's integer. Static Get, GetAll and
 * GetEnumerator go through GetInstance, so the first read of any of them loads the table,
 * rejecting repeated keys with an exception. ReloadAll and ReloadAllWithString re-run the same
 * loop leniently: they refresh existing objects in place and add new keys. After a load,
 * ReloadCount rises, OnReload fires and the row count is logged.
 */
namespace AppSettings
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TableML;
    using KEngine;
    using KEngine.Modules;
    
    public class GameConfigFriutSuperPowerSettings : IReloadableSettings
    {
        /// <summary>
        /// The loader walks this array and fills one dictionary from all listed files. At first
        /// load, keys must therefore be unique across every listed file, not only within one.
        /// </summary>
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/friut_super_power.k" };
        internal static GameConfigFriutSuperPowerSettings _instance = new GameConfigFriutSuperPowerSettings();
    
        /// <summary>
        /// 加载此配置文件后触发
        /// </summary>
        public static Action OnReload;
    
        private Dictionary<int, GameConfigFriutSuperPowerSetting> _dict = new Dictionary<int, GameConfigFriutSuperPowerSetting>();
    
        /// <summary>
        /// 配置被加载的次数(Reload过1次的值为1，没有reload过则是0) 
        /// 这个信息可用于判断重实例化信息是否需要重新load
        /// </summary>
        public static int ReloadCount { get; private set; }
    
        private GameConfigFriutSuperPowerSettings()
        {
        }
    
        /// <summary>
        /// 获取单例对象
        /// </summary>
        public static GameConfigFriutSuperPowerSettings GetInstance()
        {
            if (ReloadCount == 0)
            {
                // Runs only while ReloadCount is 0. Once any load has finished, including an
                // explicit ReloadAll, later calls return the instance without reading anything.
                _instance._ReloadAll(throwWhenDuplicatePrimaryKey: true);
            }
    
            return _instance;
        }
    
        public int Count { get { return _dict.Count;} }
    
        public void ReloadAll()
        {
            // Duplicates are tolerated here: the second row with a key overwrites the fields of
            // the object already stored under it.
            _ReloadAll(false);
        }
    
        /// <summary>
        /// 使用自定义的文件字符内容_ReloadAll配置
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            // context is parsed instead of the registered file for each path; with one path it is
            // parsed once. Keys already present are updated, and the others are added.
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
                        // The key is computed from the row before any object is built. It matches
                        // ID, so a row whose first column is 12 is looked up and stored under 12.
                        var key = GameConfigFriutSuperPowerSetting.ParsePrimaryKey(row);
                        GameConfigFriutSuperPowerSetting settings;
                        if (!_dict.TryGetValue(key, out settings))
                        {
                            settings = new GameConfigFriutSuperPowerSetting(row);
                            // New keys only. Entries never leave the dictionary, so a key removed
                            // from the table survives a reload with its old values.
                            _dict[settings.ID] = settings;
                            continue;
                        }
    
                        if (throwWhenDuplicatePrimaryKey)
                        {
                            throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, tabfilePath, key));
                        }
    
                        // Because the stored object is refreshed instead of replaced, cached
                        // references from Get stay valid and show the reloaded name, power, rate
                        // and icon values.
                        settings.Reload(row);
                    }
                }
            }
    
            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            if (OnReload != null)
            {
                // Listeners run after the dictionary is complete, so they can call Get or GetAll.
                // GetInstance will not reload at that point because the count is already above 0.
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
        public static GameConfigFriutSuperPowerSetting Get(int primaryKey)
        {
            GameConfigFriutSuperPowerSetting settings;
            // The first call triggers the initial load through GetInstance. A missing key returns
            // null, so callers must handle that case.
            if (GetInstance()._dict.TryGetValue(primaryKey, out settings))
            {
                return settings;
            }
    
            return null;
        }    
    }
    
    /// <summary>
    /// GameConfig/friut_super_power.k
    /// </summary>
    public class GameConfigFriutSuperPowerSetting : TableRowFieldParser
    {
        internal GameConfigFriutSuperPowerSetting(TableFileRow row)
        {
            // Shares Reload with later updates, so a freshly built row and a refreshed row are
            // filled identically.
            Reload(row);
        }
    
       /// <summary>
       /// 主键 
       /// </summary>
       public int ID { get; private set; }
       
       /// <summary>
       /// 名称 
       /// </summary>
       public string name { get; private set; }
       
       /// <summary>
       /// 加成2 
       /// </summary>
       public int power2 { get; private set; }
       
       /// <summary>
       /// 加成3 
       /// </summary>
       public int power3 { get; private set; }
       
       /// <summary>
       /// 加成4 
       /// </summary>
       public int power4 { get; private set; }
       
       /// <summary>
       /// 加成5 
       /// </summary>
       public int power5 { get; private set; }
       
       /// <summary>
       /// 倍率1 
       /// </summary>
       public string rate1 { get; private set; }
       
       /// <summary>
       /// 倍率2 
       /// </summary>
       public string rate2 { get; private set; }
       
       /// <summary>
       /// 倍率3 
       /// </summary>
       public string rate3 { get; private set; }
       
       /// <summary>
       /// 倍率4 
       /// </summary>
       public string rate4 { get; private set; }
       
       /// <summary>
       /// 图标 
       /// </summary>
       public string icon { get; private set; }
       

        /// <summary>
        /// Eleven columns, 0 through 10, are read by position. power2 to power5 are parsed as ints,
        /// while rate1 to rate4, name and icon are kept as strings, so any further parsing of rates
        /// happens in callers.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            
            // 主键 
            this.ID = row.Get_int(row.Values[0], "");
            
            // 名称 
            this.name = row.Get_string(row.Values[1], "");
            
            // 加成2 
            this.power2 = row.Get_int(row.Values[2], "");
            
            // 加成3 
            this.power3 = row.Get_int(row.Values[3], "");
            
            // 加成4 
            this.power4 = row.Get_int(row.Values[4], "");
            
            // 加成5 
            this.power5 = row.Get_int(row.Values[5], "");
            
            // 倍率1 
            this.rate1 = row.Get_string(row.Values[6], "");
            
            // 倍率2 
            this.rate2 = row.Get_string(row.Values[7], "");
            
            // 倍率3 
            this.rate3 = row.Get_string(row.Values[8], "");
            
            // 倍率4 
            this.rate4 = row.Get_string(row.Values[9], "");
            
            // 图标 
            this.icon = row.Get_string(row.Values[10], "");
            
        }
    
        /// <summary>
        /// Static, so the loader can get a row's key without creating an object. It must stay in
        /// step with the ID assignment in Reload.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var ID = row.Get_int(row.Values[0], "");
            return ID;
        }
    }
    
}
