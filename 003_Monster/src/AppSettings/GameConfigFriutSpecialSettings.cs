/*
 * Keeps the rows of GameConfig/friut_special.k in one shared dictionary keyed by the integer in
 * each row's first column, and hands them out through static lookups. Get, GetAll and
 * GetEnumerator all reach the data through GetInstance, whose first call loads the table and
 * throws on a repeated key. Later ReloadAll or ReloadAllWithString calls re-read the rows,
 * overwrite known entries in place and add new ones, then raise ReloadCount and fire OnReload.
 * Each GameConfigFriutSpecialSetting parses its own columns, and ParsePrimaryKey shares the key
 * column with the table loader.
 */
namespace AppSettings
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TableML;
    using KEngine;
    using KEngine.Modules;
    
    public class GameConfigFriutSpecialSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/friut_special.k" };
        internal static GameConfigFriutSpecialSettings _instance = new GameConfigFriutSpecialSettings();
    
        /// <summary>
        /// 加载此配置文件后触发
        /// </summary>
        public static Action OnReload;
    
        private Dictionary<int, GameConfigFriutSpecialSetting> _dict = new Dictionary<int, GameConfigFriutSpecialSetting>();
    
        /// <summary>
        /// 配置被加载的次数(Reload过1次的值为1，没有reload过则是0) 
        /// 这个信息可用于判断重实例化信息是否需要重新load
        /// </summary>
        public static int ReloadCount { get; private set; }
    
        private GameConfigFriutSpecialSettings()
        {
        }
    
        /// <summary>
        /// 获取单例对象
        /// </summary>
        public static GameConfigFriutSpecialSettings GetInstance()
        {
            // ReloadCount stays 0 until a load completes, so only the first access loads. If that
            // load throws, the count is still 0 and the next access runs the load again.
            if (ReloadCount == 0)
            {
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
            // The given text is parsed in place of each path's file, so SettingModule is not
            // consulted. With the single path here, the text is parsed once.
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
                        // The key is read before any row object exists, so the lookup can decide
                        // between creating and updating. It comes from the same first column as
                        // ID, so each entry is stored under its own ID: a row starting with 7
                        // lands under key 7.
                        var key = GameConfigFriutSpecialSetting.ParsePrimaryKey(row);
                        GameConfigFriutSpecialSetting settings;
                        if (!_dict.TryGetValue(key, out settings))
                        {
                            settings = new GameConfigFriutSpecialSetting(row);
                            // Only a key not seen before reaches this insert, and rows dropped
                            // from a later load stay in the dictionary. Known keys never modify
                            // the dictionary, so only a reload that adds a key invalidates an
                            // enumerator from GetEnumerator; its next MoveNext then throws
                            // InvalidOperationException.
                            _dict[settings.ID] = settings;
                            continue;
                        }
    
                        if (throwWhenDuplicatePrimaryKey)
                        {
                            throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, tabfilePath, key));
                        }
    
                        // Reached only for a repeated key during a non-throwing reload. The
                        // existing object is mutated, not replaced, so a row a caller got earlier
                        // from Get shows the new values.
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
        public static GameConfigFriutSpecialSetting Get(int primaryKey)
        {
            GameConfigFriutSpecialSetting settings;
            // Going through GetInstance makes the first lookup trigger the initial load. An
            // unknown key returns null rather than throwing, so callers must check the result.
            if (GetInstance()._dict.TryGetValue(primaryKey, out settings))
            {
                return settings;
            }
    
            return null;
        }    
    }
    
    /// <summary>
    /// GameConfig/friut_special.k
    /// </summary>
    public class GameConfigFriutSpecialSetting : TableRowFieldParser
    {
        internal GameConfigFriutSpecialSetting(TableFileRow row)
        {
            Reload(row);
        }
    
       /// <summary>
       /// 主键 
       /// </summary>
       public int ID { get; private set; }
       
       /// <summary>
       /// 倍率 
       /// </summary>
       public string rate { get; private set; }
       

        internal void Reload(TableFileRow row)
        {
            
            // 主键 
            this.ID = row.Get_int(row.Values[0], "");
            
            // 倍率 
            this.rate = row.Get_string(row.Values[1], "");
            
        }
    
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var ID = row.Get_int(row.Values[0], "");
            return ID;
        }
    }
    
}
