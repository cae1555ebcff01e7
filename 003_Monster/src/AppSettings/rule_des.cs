/*
 * Serves the rows of GameConfig/rule_des.k from one static instance, mapping each row's
 * first-column integer to a GameConfigRuleDesSetting. GetInstance loads the file on its first call
 * with a strict check that throws on a repeated key, and every static lookup calls it first.
 * ReloadAll and ReloadAllWithString merge new rows into the same dictionary and re-parse existing
 * entries in place. Each completed load increments ReloadCount, invokes OnReload and logs the
 * count of stored keys.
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
    public class GameConfigRuleDesSettings: IReloadableSettings
    {
    
        public static readonly string[] TabFilePaths = { @"GameConfig/rule_des.k" };
        public static System.Action OnReload;
        /// <summary>
        /// Entries persist across reloads, so keys missing from a newer file stay with their old
        /// text, and Count is the number of distinct keys.
        /// </summary>
        private Dictionary<int, GameConfigRuleDesSetting> _dict = new Dictionary<int, GameConfigRuleDesSetting>();
        // Singleton instance
        internal static GameConfigRuleDesSettings _instance = new GameConfigRuleDesSettings();
        private GameConfigRuleDesSettings() {}

        /// <summary>
        /// 配置重载数量
        /// </summary>
        public static int ReloadCount { get; private set; }

        /// <summary>
        /// The first call loads the table and throws on a duplicate key; once ReloadCount is above
        /// 0 it just returns the instance.
        /// </summary>
        public static GameConfigRuleDesSettings GetInstance()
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
        /// The string replaces the file as the data source and is parsed once for each path in
        /// TabFilePaths; a repeated key in it overwrites rather than throws.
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
                        var key = GameConfigRuleDesSetting.ParsePrimaryKey(row);
                        GameConfigRuleDesSetting setting;
                        // Reusing the object for a known key means references callers keep stay
                        // valid and show the new section and des values.
                        if(!_dict.TryGetValue(key, out setting))
                        {
                            setting                     = new GameConfigRuleDesSetting(row);
                            _dict[setting.ID] = setting;
                        }
                        else
                        {
                            if(throwWhenDuplicatePrimaryKey)
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, filePath, key));

                            // Later rows win: two rows with key 3 leave the entry holding the
                            // second row's strings.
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
        /// Items come out as object and need a cast; the table loads only when the caller starts
        /// enumerating.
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
        /// Triggers the first load if needed and returns null when the key has no row.
        /// </summary>
        public static GameConfigRuleDesSetting Get(int primaryKey)
        {
            GameConfigRuleDesSetting setting;
            if(GetInstance()._dict.TryGetValue(primaryKey, out setting))
                return setting;
            
            return null;
        }
    }

    /// <summary>
    /// 配置数据访问
    /// </summary>
    public class GameConfigRuleDesSetting: TableRowFieldParser
    {
        /// <summary>
        /// Construction delegates to Reload so new and reloaded objects are filled the same way.
        /// </summary>
        internal GameConfigRuleDesSetting(TableFileRow row)
        {
            Reload(row);
        }

        /// <summary>
        /// 序列
        /// </summary>
        public Int32   ID { get; private set; }
        /// <summary>
        /// 每日限购上限
        /// </summary>
        public String  section { get; private set; }
        /// <summary>
        /// 说明
        /// </summary>
        public String  des { get; private set; }
        
        /// <summary>
        /// 重载数据
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            // Values are read by position 0 to 2, so each row needs at least three values in this
            // column order.
            ID         = row.Get_int(row.Values[0], string.Empty); // 值类型: Int32, 无默认值
            section    = row.Get_string(row.Values[1], string.Empty); // 值类型: String, 无默认值
            des        = row.Get_string(row.Values[2], string.Empty); // 值类型: String, 无默认值
        }

        /// <summary>
        /// 解析Key，用于_dict字典的Key
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static Int32 ParsePrimaryKey(TableFileRow row)
        {
            // Reads column 0 like ID, so the stored key matches setting.ID.
            var key = row.Get_int(row.Values[0], string.Empty);
            return key;
        }
    }
}
