/*
 * Loads GameConfig/friut_super_bet.k into a single shared dictionary from integer key to row
 * object, and exposes it through static accessors. The first GetInstance call, reached from Get,
 * GetAll or GetEnumerator, reads the table strictly and rejects repeated keys. ReloadAll and
 * ReloadAllWithString re-read it leniently, updating existing rows in place. After each completed
 * load ReloadCount goes up and OnReload listeners run, while GameConfigFriutSuperBetSetting turns
 * each row's five columns into typed properties.
 */
namespace AppSettings
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TableML;
    using KEngine;
    using KEngine.Modules;
    
    public class GameConfigFriutSuperBetSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/friut_super_bet.k" };
        /// <summary>
        /// Created together with the type. The private constructor keeps any other instance from
        /// being made outside this class, and this one holds no rows until GetInstance first loads
        /// them.
        /// </summary>
        internal static GameConfigFriutSuperBetSettings _instance = new GameConfigFriutSuperBetSettings();
    
        /// <summary>
        /// 加载此配置文件后触发
        /// </summary>
        public static Action OnReload;
    
        private Dictionary<int, GameConfigFriutSuperBetSetting> _dict = new Dictionary<int, GameConfigFriutSuperBetSetting>();
    
        /// <summary>
        /// 配置被加载的次数(Reload过1次的值为1，没有reload过则是0) 
        /// 这个信息可用于判断重实例化信息是否需要重新load
        /// </summary>
        public static int ReloadCount { get; private set; }
    
        private GameConfigFriutSuperBetSettings()
        {
        }
    
        /// <summary>
        /// 获取单例对象
        /// </summary>
        public static GameConfigFriutSuperBetSettings GetInstance()
        {
            if (ReloadCount == 0)
            {
                // The strict flag is used only for this first load. A duplicate key in the table
                // file therefore fails the first access with an exception naming the class, path
                // and key.
                _instance._ReloadAll(throwWhenDuplicatePrimaryKey: true);
            }
    
            return _instance;
        }
    
        public int Count { get { return _dict.Count;} }
    
        public void ReloadAll()
        {
            // Unlike the first load, repeated keys here are merged: a later row's values overwrite
            // the earlier entry instead of throwing.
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
                // With customContent set, the same text is parsed for every entry of TabFilePaths.
                // The using block disposes the table after its rows are consumed, including when a
                // row throws.
                using (TableFile file = customContent == null? SettingModule.Get(tabfilePath): TableFile.LoadFromString(customContent))
                {
                    foreach (TableFileRow row in file)
                    {
                        var key = GameConfigFriutSuperBetSetting.ParsePrimaryKey(row);
                        GameConfigFriutSuperBetSetting settings;
                        if (!_dict.TryGetValue(key, out settings))
                        {
                            settings = new GameConfigFriutSuperBetSetting(row);
                            // The entry is stored under settings.ID, which Reload reads from the
                            // same column as ParsePrimaryKey, so the lookup key and the stored key
                            // agree. Existing keys skip this insert, and keys absent from a later
                            // load are kept.
                            _dict[settings.ID] = settings;
                            continue;
                        }
    
                        if (throwWhenDuplicatePrimaryKey)
                        {
                            throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, tabfilePath, key));
                        }
    
                        // The in-place update keeps object identity: a
                        // GameConfigFriutSuperBetSetting held by a caller changes its gold_bet and
                        // rate values when the table is reloaded.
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
        public static GameConfigFriutSuperBetSetting Get(int primaryKey)
        {
            GameConfigFriutSuperBetSetting settings;
            // A missing key gives null; for example, Get(99) on a table without key 99 returns
            // null. The call also performs the first load if none has happened yet.
            if (GetInstance()._dict.TryGetValue(primaryKey, out settings))
            {
                return settings;
            }
    
            return null;
        }    
    }
    
    /// <summary>
    /// GameConfig/friut_super_bet.k
    /// </summary>
    public class GameConfigFriutSuperBetSetting : TableRowFieldParser
    {
        internal GameConfigFriutSuperBetSetting(TableFileRow row)
        {
            Reload(row);
        }
    
       /// <summary>
       /// 主键 
       /// </summary>
       public int ID { get; private set; }
       
       /// <summary>
       /// 数额 
       /// </summary>
       public int gold_bet { get; private set; }
       
       /// <summary>
       /// 概率1 
       /// </summary>
       public float rate1 { get; private set; }
       
       /// <summary>
       /// 概率2 
       /// </summary>
       public float rate2 { get; private set; }
       
       /// <summary>
       /// 概率3 
       /// </summary>
       public float rate3 { get; private set; }
       

        /// <summary>
        /// Columns are read by position, 0 through 4, so inserting or moving a column in the table
        /// changes which value each property receives. gold_bet is parsed as an int and the three
        /// rates as floats.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            
            // 主键 
            this.ID = row.Get_int(row.Values[0], "");
            
            // 数额 
            this.gold_bet = row.Get_int(row.Values[1], "");
            
            // 概率1 
            this.rate1 = row.Get_float(row.Values[2], "");
            
            // 概率2 
            this.rate2 = row.Get_float(row.Values[3], "");
            
            // 概率3 
            this.rate3 = row.Get_float(row.Values[4], "");
            
        }
    
        /// <summary>
        /// Reads only column 0, the same cell Reload assigns to ID, so the loader can find an
        /// existing entry before constructing or reloading one.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var ID = row.Get_int(row.Values[0], "");
            return ID;
        }
    }
    
}
