/*
 * Maps each row of GameConfig/game_note.k, by the integer in its first column, to a
 * GameConfigGameNoteSetting carrying a name and content string. The shared instance loads itself
 * on the first GetInstance call, which Get, GetAll and GetEnumerator all make, and treats a
 * repeated key as an error. Later ReloadAll or ReloadAllWithString calls update matching objects
 * in place and add unseen keys, then bump ReloadCount and notify OnReload listeners.
 */
namespace AppSettings
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TableML;
    using KEngine;
    using KEngine.Modules;
    
    public class GameConfigGameNoteSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/game_note.k" };
        /// <summary>
        /// The single shared instance, reachable through GetInstance. It starts empty, so Count
        /// reads 0 until the first load runs.
        /// </summary>
        internal static GameConfigGameNoteSettings _instance = new GameConfigGameNoteSettings();
    
        /// <summary>
        /// 加载此配置文件后触发
        /// </summary>
        public static Action OnReload;
    
        private Dictionary<int, GameConfigGameNoteSetting> _dict = new Dictionary<int, GameConfigGameNoteSetting>();
    
        /// <summary>
        /// 配置被加载的次数(Reload过1次的值为1，没有reload过则是0) 
        /// 这个信息可用于判断重实例化信息是否需要重新load
        /// </summary>
        public static int ReloadCount { get; private set; }
    
        private GameConfigGameNoteSettings()
        {
        }
    
        /// <summary>
        /// 获取单例对象
        /// </summary>
        public static GameConfigGameNoteSettings GetInstance()
        {
            if (ReloadCount == 0)
            {
                // The strict first load throws on any repeated key. Since ReloadCount only rises
                // after a full pass, a failed load is attempted again on the next access.
                _instance._ReloadAll(throwWhenDuplicatePrimaryKey: true);
            }
    
            return _instance;
        }
    
        public int Count { get { return _dict.Count;} }
    
        public void ReloadAll()
        {
            // A lenient re-read: repeated keys overwrite the earlier row's fields instead of
            // aborting the load.
            _ReloadAll(false);
        }
    
        /// <summary>
        /// 使用自定义的文件字符内容_ReloadAll配置
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            _ReloadAll(false, context);
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for(int i=0;i<TabFilePaths.Length;i++){
                var tabfilePath = TabFilePaths[i];
                // Disposal through the using block happens after the foreach finishes or after an
                // exception leaves it.
                using (TableFile file = customContent == null? SettingModule.Get(tabfilePath): TableFile.LoadFromString(customContent))
                {
                    foreach (TableFileRow row in file)
                    {
                        var key = GameConfigGameNoteSetting.ParsePrimaryKey(row);
                        GameConfigGameNoteSetting settings;
                        if (!_dict.TryGetValue(key, out settings))
                        {
                            settings = new GameConfigGameNoteSetting(row);
                            // Reached only for keys not yet present. Notes removed from the table
                            // stay in the dictionary after a reload.
                            _dict[settings.ID] = settings;
                            continue;
                        }
    
                        if (throwWhenDuplicatePrimaryKey)
                        {
                            throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, tabfilePath, key));
                        }
    
                        // The stored object is refreshed in place, so a note obtained from Get
                        // earlier now shows the reloaded name and content.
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
            // Count is the number of distinct keys. For example, a lenient reload of rows keyed 1,
            // 2, 2 leaves two entries and logs 2.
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
        public static GameConfigGameNoteSetting Get(int primaryKey)
        {
            GameConfigGameNoteSetting settings;
            // Triggers the first load if none has happened. A key that is not in the table returns
            // null.
            if (GetInstance()._dict.TryGetValue(primaryKey, out settings))
            {
                return settings;
            }
    
            return null;
        }    
    }
    
    /// <summary>
    /// GameConfig/game_note.k
    /// </summary>
    public class GameConfigGameNoteSetting : TableRowFieldParser
    {
        internal GameConfigGameNoteSetting(TableFileRow row)
        {
            // Fills the properties through Reload, so creation and refresh use one column mapping.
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
       /// 公告内容 
       /// </summary>
       public string content { get; private set; }
       

        /// <summary>
        /// Columns 0, 1 and 2 are read by position into ID, name and content. A column inserted
        /// before content shifts which text is read.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            
            // 主键 
            this.ID = row.Get_int(row.Values[0], "");
            
            // 名称 
            this.name = row.Get_string(row.Values[1], "");
            
            // 公告内容 
            this.content = row.Get_string(row.Values[2], "");
            
        }
    
        /// <summary>
        /// Uses the same column as ID, so the loader's lookup key equals the key the entry is
        /// stored under.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var ID = row.Get_int(row.Values[0], "");
            return ID;
        }
    }
    
}
