/*
 * Loads GameConfig/share_content.k, rows of an ID with a title and content string, into one static
 * instance keyed by the first-column integer. The first call to GetInstance, made by every static
 * accessor, reads the file and throws on a repeated key. ReloadAll and ReloadAllWithString
 * afterwards merge rows into the same dictionary, re-parsing objects for keys already present.
 * After each load ReloadCount goes up, OnReload runs and the count of stored keys is logged.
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
    public class GameConfigShareContentSettings: IReloadableSettings
    {
    
        /// <summary>
        /// Paths are read in order into a single dictionary; a key seen in an earlier path is
        /// updated, not duplicated.
        /// </summary>
        public static readonly string[] TabFilePaths = { @"GameConfig/share_content.k" };
        public static System.Action OnReload;
        /// <summary>
        /// No entry is ever removed, so a key dropped from the file keeps its old title and
        /// content, and Count reports distinct keys.
        /// </summary>
        private Dictionary<int, GameConfigShareContentSetting> _dict = new Dictionary<int, GameConfigShareContentSetting>();
        // Singleton instance
        internal static GameConfigShareContentSettings _instance = new GameConfigShareContentSettings();
        private GameConfigShareContentSettings() {}

        /// <summary>
        /// 配置重载数量
        /// </summary>
        public static int ReloadCount { get; private set; }

        /// <summary>
        /// Loads with the throwing duplicate check only while ReloadCount is 0, that is, before any
        /// load has completed.
        /// </summary>
        public static GameConfigShareContentSettings GetInstance()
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
        /// Uses the given text as the table source, parsed once per entry in TabFilePaths, with
        /// repeated keys overwriting rather than throwing.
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
                        var key = GameConfigShareContentSetting.ParsePrimaryKey(row);
                        GameConfigShareContentSetting setting;
                        // Known keys reuse their object, so callers holding it see the updated
                        // title and content.
                        if(!_dict.TryGetValue(key, out setting))
                        {
                            setting                     = new GameConfigShareContentSetting(row);
                            _dict[setting.ID] = setting;
                        }
                        else
                        {
                            if(throwWhenDuplicatePrimaryKey)
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, filePath, key));

                            // Later rows override earlier ones: key 1 in rows 1 and 5 ends with
                            // row 5's strings.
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
        /// Elements are returned as object and need a cast; the table is loaded only once
        /// enumeration begins.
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
        /// Returns null for a missing key after ensuring the first load has run.
        /// </summary>
        public static GameConfigShareContentSetting Get(int primaryKey)
        {
            GameConfigShareContentSetting setting;
            if(GetInstance()._dict.TryGetValue(primaryKey, out setting))
                return setting;
            
            return null;
        }
    }

    /// <summary>
    /// 配置数据访问
    /// </summary>
    public class GameConfigShareContentSetting: TableRowFieldParser
    {
        /// <summary>
        /// Filling through Reload makes new and reloaded objects parse identically.
        /// </summary>
        internal GameConfigShareContentSetting(TableFileRow row)
        {
            Reload(row);
        }

        /// <summary>
        /// 序列
        /// </summary>
        public Int32   ID { get; private set; }
        /// <summary>
        /// 标题
        /// </summary>
        public String  title { get; private set; }
        /// <summary>
        /// 正文（分享司机福利站地址）
        /// </summary>
        public String  content { get; private set; }
        
        /// <summary>
        /// 重载数据
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            // Reads positions 0 to 2, so each row must carry at least three values in this order.
            ID         = row.Get_int(row.Values[0], string.Empty); // 值类型: Int32, 无默认值
            title      = row.Get_string(row.Values[1], string.Empty); // 值类型: String, 无默认值
            content    = row.Get_string(row.Values[2], string.Empty); // 值类型: String, 无默认值
        }

        /// <summary>
        /// 解析Key，用于_dict字典的Key
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static Int32 ParsePrimaryKey(TableFileRow row)
        {
            // Reads column 0 like ID, keeping the dictionary key equal to setting.ID.
            var key = row.Get_int(row.Values[0], string.Empty);
            return key;
        }
    }
}
