/*
 * Holds the table read from GameConfig/ref_durable.k in one static instance whose dictionary maps
 * the integer in each row's first column to a GameConfigRefDurableSetting. Every static accessor
 * goes through GetInstance, which loads the table on first use and throws on a repeated key.
 * ReloadAll and ReloadAllWithString later merge rows into the same dictionary and refresh existing
 * entries in place. Each load ends by raising ReloadCount, running OnReload and logging the row
 * count. Row objects parse their own columns by position, and ParsePrimaryKey reads the same first
 * column that becomes ID.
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
    public class GameConfigRefDurableSettings: IReloadableSettings
    {
    
        /// <summary>
        /// Paths are loaded in array order into one dictionary, so a later file's row with an
        /// existing key updates that entry.
        /// </summary>
        public static readonly string[] TabFilePaths = { @"GameConfig/ref_durable.k" };
        public static System.Action OnReload;
        /// <summary>
        /// Entries are never removed, so a key absent from a later load keeps its old object and
        /// values, and Count gives distinct keys rather than rows read.
        /// </summary>
        private Dictionary<int, GameConfigRefDurableSetting> _dict = new Dictionary<int, GameConfigRefDurableSetting>();
        // Singleton instance
        internal static GameConfigRefDurableSettings _instance = new GameConfigRefDurableSettings();
        private GameConfigRefDurableSettings() {}

        /// <summary>
        /// 配置重载数量
        /// </summary>
        public static int ReloadCount { get; private set; }

        /// <summary>
        /// ReloadCount is 0 only until a load completes, so the first caller triggers the file load
        /// with the strict duplicate check and later callers get the dictionary as it stands.
        /// </summary>
        public static GameConfigRefDurableSettings GetInstance()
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
        /// The string is parsed in place of the file, once per entry in TabFilePaths, and a
        /// repeated key inside it overwrites the earlier row instead of throwing.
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
                        var key = GameConfigRefDurableSetting.ParsePrimaryKey(row);
                        GameConfigRefDurableSetting setting;
                        // A new key gets a new object, while a known key keeps its object, so
                        // references callers already hold see the reloaded values.
                        if(!_dict.TryGetValue(key, out setting))
                        {
                            setting                     = new GameConfigRefDurableSetting(row);
                            _dict[setting.ID] = setting;
                        }
                        else
                        {
                            if(throwWhenDuplicatePrimaryKey)
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, filePath, key));

                            // With duplicates allowed the later row wins: if rows 1 and 2 both
                            // carry key 5, the entry ends with row 2's values.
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
        /// As an iterator it calls GetInstance only when enumeration starts, so calling GetAll
        /// alone does not load the table.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<GameConfigRefDurableSetting> GetAll()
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
        /// Returns null for an unknown key, so callers check the result before reading fields.
        /// </summary>
        public static GameConfigRefDurableSetting Get(int primaryKey)
        {
            GameConfigRefDurableSetting setting;
            if(GetInstance()._dict.TryGetValue(primaryKey, out setting))
                return setting;
            
            return null;
        }
    }

    /// <summary>
    /// 配置数据访问
    /// </summary>
    public class GameConfigRefDurableSetting: TableRowFieldParser
    {
        /// <summary>
        /// Filling through Reload means a new object and a reloaded one are parsed the same way.
        /// </summary>
        internal GameConfigRefDurableSetting(TableFileRow row)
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
        /// 矿镐对应的等级列表
        /// </summary>
        public String  long_value2 { get; private set; }
        /// <summary>
        /// 鉴定概率
        /// </summary>
        public Int32   rate { get; private set; }
        /// <summary>
        /// 说明
        /// </summary>
        public String  des { get; private set; }
        
        /// <summary>
        /// 重载数据
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            // Columns are read by position 0 to 4, so the table must keep this order and give each
            // row at least five values.
            ID         = row.Get_int(row.Values[0], string.Empty); // 值类型: Int32, 无默认值
            long_value = row.Get_int(row.Values[1], string.Empty); // 值类型: Int32, 无默认值
            long_value2 = row.Get_string(row.Values[2], string.Empty); // 值类型: String, 无默认值
            rate       = row.Get_int(row.Values[3], string.Empty); // 值类型: Int32, 无默认值
            des        = row.Get_string(row.Values[4], string.Empty); // 值类型: String, 无默认值
        }

        /// <summary>
        /// 解析Key，用于_dict字典的Key
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static Int32 ParsePrimaryKey(TableFileRow row)
        {
            // Reads the same column as ID, so the dictionary key equals the setting.ID used when
            // storing a new entry.
            var key = row.Get_int(row.Values[0], string.Empty);
            return key;
        }
    }
}
