/*
 * Reads GameConfig/glod_fate.k into one dictionary of GameConfigGlodFateSetting objects keyed by
 * each row's first-column integer, served through static accessors. Get, GetAll and GetEnumerator
 * call GetInstance, which performs the first load and throws if a key repeats. ReloadAll and
 * ReloadAllWithString reuse the same loop without that check, updating existing objects in place
 * and adding new ones. Each finished load raises ReloadCount and then invokes OnReload.
 */
namespace AppSettings
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TableML;
    using KEngine;
    using KEngine.Modules;
    
    public class GameConfigGlodFateSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/glod_fate.k" };
        /// <summary>
        /// Created when the type initializes and filled lazily. The private constructor keeps any
        /// other instance from being made outside this class.
        /// </summary>
        internal static GameConfigGlodFateSettings _instance = new GameConfigGlodFateSettings();
    
        /// <summary>
        /// 加载此配置文件后触发
        /// </summary>
        public static Action OnReload;
    
        private Dictionary<int, GameConfigGlodFateSetting> _dict = new Dictionary<int, GameConfigGlodFateSetting>();
    
        /// <summary>
        /// 配置被加载的次数(Reload过1次的值为1，没有reload过则是0) 
        /// 这个信息可用于判断重实例化信息是否需要重新load
        /// </summary>
        public static int ReloadCount { get; private set; }
    
        private GameConfigGlodFateSettings()
        {
        }
    
        /// <summary>
        /// 获取单例对象
        /// </summary>
        public static GameConfigGlodFateSettings GetInstance()
        {
            if (ReloadCount == 0)
            {
                // Runs only while no load has completed. After that, GetInstance returns the same
                // populated instance without touching the table again.
                _instance._ReloadAll(throwWhenDuplicatePrimaryKey: true);
            }
    
            return _instance;
        }
    
        public int Count { get { return _dict.Count;} }
    
        public void ReloadAll()
        {
            _ReloadAll(false);
        }
    
        /// <summary>
        /// 使用自定义的文件字符内容_ReloadAll配置
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            // Parses context for each path instead of reading the registered file, merging its
            // rows into the existing dictionary.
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
                        // The key comes from column 0 before any object is created, and it matches
                        // the ID assigned by Reload.
                        var key = GameConfigGlodFateSetting.ParsePrimaryKey(row);
                        GameConfigGlodFateSetting settings;
                        if (!_dict.TryGetValue(key, out settings))
                        {
                            settings = new GameConfigGlodFateSetting(row);
                            // Only new keys are inserted. A reload never removes entries, and
                            // inserting a key mid-enumeration makes an open GetEnumerator
                            // enumerator throw on its next MoveNext.
                            _dict[settings.ID] = settings;
                            continue;
                        }
    
                        if (throwWhenDuplicatePrimaryKey)
                        {
                            throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, tabfilePath, key));
                        }
    
                        // Refreshes return1 and weight on the stored object, so references handed
                        // out earlier see the new values.
                        settings.Reload(row);
                    }
                }
            }
    
            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            // The delegate is null while no listener is attached. Listeners run synchronously
            // before the summary is logged.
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
        public static GameConfigGlodFateSetting Get(int primaryKey)
        {
            GameConfigGlodFateSetting settings;
            // The first call loads the table through GetInstance. A missing key yields null rather
            // than an exception.
            if (GetInstance()._dict.TryGetValue(primaryKey, out settings))
            {
                return settings;
            }
    
            return null;
        }    
    }
    
    /// <summary>
    /// GameConfig/glod_fate.k
    /// </summary>
    public class GameConfigGlodFateSetting : TableRowFieldParser
    {
        internal GameConfigGlodFateSetting(TableFileRow row)
        {
            Reload(row);
        }
    
       /// <summary>
       /// 主键 
       /// </summary>
       public int ID { get; private set; }
       
       /// <summary>
       /// 收入百分比 
       /// </summary>
       public float return1 { get; private set; }
       
       /// <summary>
       /// 抽签机会 
       /// </summary>
       public string weight { get; private set; }
       

        /// <summary>
        /// Column 1 is parsed as a float into return1, and column 2 is kept as a raw string in
        /// weight. Any splitting or parsing of weight is left to callers.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            
            // 主键 
            this.ID = row.Get_int(row.Values[0], "");
            
            // 收入百分比 
            this.return1 = row.Get_float(row.Values[1], "");
            
            // 抽签机会 
            this.weight = row.Get_string(row.Values[2], "");
            
        }
    
        /// <summary>
        /// Reads the same first column as ID, so the loader can find an existing entry before
        /// deciding to create or refresh.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var ID = row.Get_int(row.Values[0], "");
            return ID;
        }
    }
    
}
