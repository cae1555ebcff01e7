/*
 * Keeps the rows of GameConfig/ref_durable_date.k in a single static instance, keyed by the
 * integer in each row's first column. The static lookups Get, GetAll and GetEnumerator all pass
 * through GetInstance, whose first call loads the file and rejects any repeated key with an
 * exception. Later calls to ReloadAll or ReloadAllWithString read rows again into the same
 * dictionary, creating objects for new keys and re-parsing the existing objects for known ones.
 * After each load ReloadCount rises, the static OnReload callback runs and the row count is
 * logged. Each GameConfigRefDurableDateSetting reads its six integer columns by position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;
using KEngine;
using KEngine.Modules;
using TableML;

namespace AppSettings
{
    /// <summary>
    /// 配置管理类
    /// </summary>
    public class GameConfigRefDurableDateSettings: IReloadableSettings
    {
    
        /// <summary>
        /// Each path is read in order into the one dictionary; a row whose key already appeared
        /// updates that entry rather than adding another.
        /// </summary>
        public static readonly string[] TabFilePaths = { @"GameConfig/ref_durable_date.k" };
        public static System.Action OnReload;
        /// <summary>
        /// Nothing removes entries, so a key dropped from the file keeps its last values after a
        /// reload, and Count reports distinct keys.
        /// </summary>
        private Dictionary<int, GameConfigRefDurableDateSetting> _dict = new Dictionary<int, GameConfigRefDurableDateSetting>();
        // Singleton instance
        internal static GameConfigRefDurableDateSettings _instance = new GameConfigRefDurableDateSettings();
        private GameConfigRefDurableDateSettings() {}

        /// <summary>
        /// 配置重载数量
        /// </summary>
        public static int ReloadCount { get; private set; }

        /// <summary>
        /// Only the first call while ReloadCount is 0 loads the table, and that load throws on a
        /// repeated key.
        /// </summary>
        public static GameConfigRefDurableDateSettings GetInstance()
        {
            if(ReloadCount == 0)
                _instance._ReloadAll(true);

            return _instance;
        }
        
        /// <summary>
        /// 数量
        /// </summary>
        public int Count
        {
            get { return _dict.Count; }
        }

        /// <summary>
        /// 重载本设置，会在本设置中的主键不重复的时候才生效
        /// </summary>
        public void ReloadAll()
        {
            _ReloadAll(false);
        }

        /// <summary>
        /// The supplied text stands in for the file and is parsed once for each entry in
        /// TabFilePaths; repeated keys in it update the earlier entry without throwing.
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            _ReloadAll(false, context);
        }

        /// <summary>
        /// 重载本设置
        /// </summary>
        /// <param name="throwWhenDuplicatePrimaryKey">如果主键重复，是否抛出异常</param>
        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for(int index = 0; index < TabFilePaths.Length; ++index)
            {
                var filePath = TabFilePaths[index];
                using(var tabFile = customContent==null? SettingModule.Get(filePath, false):
                                                         TableFile.LoadFromString(new []{customContent}))
                {
                    foreach(var row in tabFile)
                    {
                        var key = GameConfigRefDurableDateSetting.ParsePrimaryKey(row);
                        GameConfigRefDurableDateSetting setting;
                        // Known keys keep their existing object, so any reference a caller holds
                        // is updated in place by the reload.
                        if(!_dict.TryGetValue(key, out setting))
                        {
                            setting                     = new GameConfigRefDurableDateSetting(row);
                            _dict[setting.ID] = setting;
                        }
                        else
                        {
                            if(throwWhenDuplicatePrimaryKey)
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, filePath, key));

                            // Reached only when the key exists; with throwing off, the last row
                            // for a key sets its values, for example key 7 in rows 2 and 4 ends
                            // with row 4's numbers.
                            setting.Reload(row);
                        }
                    }
                }
            }
            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            if(OnReload != null)
                OnReload();
            
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// Yields items typed as object, so callers cast each to GameConfigRefDurableDateSetting;
        /// the table loads only once enumeration begins.
        /// </summary>
        public static IEnumerable GetAll()
        {
            foreach (var row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        public static IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }
        
        /// <summary>
        /// Loads the table on first use, then returns the entry for the key or null when it is
        /// absent.
        /// </summary>
        public static GameConfigRefDurableDateSetting Get(int primaryKey)
        {
            GameConfigRefDurableDateSetting setting;
            if(GetInstance()._dict.TryGetValue(primaryKey, out setting))
                return setting;
            
            return null;
        }
    }

    /// <summary>
    /// 配置数据访问
    /// </summary>
    public class GameConfigRefDurableDateSetting: TableRowFieldParser
    {
        /// <summary>
        /// Parsing through Reload keeps construction and later reloads identical.
        /// </summary>
        internal GameConfigRefDurableDateSetting(TableFileRow row)
        {
            Reload(row);
        }

        /// <summary>
        /// 序列
        /// </summary>
        public Int32   ID { get; private set; }
        /// <summary>
        /// 稀有度
        /// </summary>
        public Int32   long_value { get; private set; }
        /// <summary>
        /// 对应的提升那种形状的矿镐上限
        /// </summary>
        public Int32   mine_maxlvl { get; private set; }
        /// <summary>
        /// 数值
        /// </summary>
        public Int32   value { get; private set; }
        /// <summary>
        /// 鉴定时间
        /// </summary>
        public Int32   time { get; private set; }
        /// <summary>
        /// 钻头宝石粉消耗量
        /// </summary>
        public Int32   stone { get; private set; }
        
        /// <summary>
        /// 重载数据
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            // Fields come from fixed positions 0 to 5, so each row needs at least six values in
            // this exact column order.
            ID           = row.Get_int(row.Values[0], string.Empty); // 值类型: Int32, 无默认值
            long_value   = row.Get_int(row.Values[1], string.Empty); // 值类型: Int32, 无默认值
            mine_maxlvl  = row.Get_int(row.Values[2], string.Empty); // 值类型: Int32, 无默认值
            value        = row.Get_int(row.Values[3], string.Empty); // 值类型: Int32, 无默认值
            time         = row.Get_int(row.Values[4], string.Empty); // 值类型: Int32, 无默认值
            stone        = row.Get_int(row.Values[5], string.Empty); // 值类型: Int32, 无默认值
        }

        /// <summary>
        /// 解析Key，用于_dict字典的Key
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static Int32 ParsePrimaryKey(TableFileRow row)
        {
            // Uses the same first column as ID, which keeps the dictionary key and setting.ID
            // equal.
            var key = row.Get_int(row.Values[0], string.Empty);
            return key;
        }
    }
}
