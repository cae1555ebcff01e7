/*
 * Loads GameConfig/share.k into a single static instance that maps each row's first-column integer
 * to a GameConfigShareSetting holding one integer and four string fields. The static accessors
 * Get, GetAll and GetEnumerator call GetInstance, which performs the first load and throws if a
 * key repeats. Later ReloadAll or ReloadAllWithString calls merge rows into the same dictionary,
 * creating objects only for unseen keys and re-parsing existing ones. Every completed load bumps
 * ReloadCount, fires OnReload and logs the number of stored keys.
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
    public class GameConfigShareSettings: IReloadableSettings
    {
    
        /// <summary>
        /// Files are read in array order into one dictionary, so a repeated key across files
        /// updates the entry from the earlier file.
        /// </summary>
        public static readonly string[] TabFilePaths = { @"GameConfig/share.k" };
        public static System.Action OnReload;
        /// <summary>
        /// Entries are added but never removed; a key missing from a later load keeps its previous
        /// values, and Count counts keys, not rows.
        /// </summary>
        private Dictionary<int, GameConfigShareSetting> _dict = new Dictionary<int, GameConfigShareSetting>();
        // Singleton instance
        internal static GameConfigShareSettings _instance = new GameConfigShareSettings();
        private GameConfigShareSettings() {}

        /// <summary>
        /// 配置重载数量
        /// </summary>
        public static int ReloadCount { get; private set; }

        /// <summary>
        /// The strict, throwing load happens only on the first call, while ReloadCount is still 0.
        /// </summary>
        public static GameConfigShareSettings GetInstance()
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
        /// Parses the given text instead of the file, once per entry in TabFilePaths, and lets a
        /// repeated key overwrite the earlier row.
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
                        var key = GameConfigShareSetting.ParsePrimaryKey(row);
                        GameConfigShareSetting setting;
                        // Existing objects are kept and re-parsed, so a caller holding one sees
                        // the reloaded point and reward values.
                        if(!_dict.TryGetValue(key, out setting))
                        {
                            setting                     = new GameConfigShareSetting(row);
                            _dict[setting.ID] = setting;
                        }
                        else
                        {
                            if(throwWhenDuplicatePrimaryKey)
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, filePath, key));

                            // The last row for a key decides its values: key 2 in rows 1 and 3
                            // ends with row 3's point and rewards.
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
        /// Returns elements as object, so each needs a cast to GameConfigShareSetting; nothing
        /// loads until enumeration starts.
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
        /// Performs the first load if needed and returns null for a key with no row.
        /// </summary>
        public static GameConfigShareSetting Get(int primaryKey)
        {
            GameConfigShareSetting setting;
            if(GetInstance()._dict.TryGetValue(primaryKey, out setting))
                return setting;
            
            return null;
        }
    }

    /// <summary>
    /// 配置数据访问
    /// </summary>
    public class GameConfigShareSetting: TableRowFieldParser
    {
        /// <summary>
        /// Uses Reload so a fresh object and a refreshed one are parsed by the same code.
        /// </summary>
        internal GameConfigShareSetting(TableFileRow row)
        {
            Reload(row);
        }

        /// <summary>
        /// 序列
        /// </summary>
        public Int32   ID { get; private set; }
        /// <summary>
        /// 是否存在领奖
        /// </summary>
        public Int32   point { get; private set; }
        /// <summary>
        /// 原创活动对应id
        /// </summary>
        public String  reward { get; private set; }
        /// <summary>
        /// 拉新好友对应礼包id
        /// </summary>
        public String  reward2 { get; private set; }
        /// <summary>
        /// 私聊分享对应礼包id
        /// </summary>
        public String  reward3 { get; private set; }
        /// <summary>
        /// 可领取分享领取次数上限
        /// </summary>
        public String  condition { get; private set; }
        
        /// <summary>
        /// 重载数据
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            // Columns 0 to 5 are read by position, so each row needs at least six values and this
            // column order; reward, reward2, reward3 and condition stay raw strings here.
            ID         = row.Get_int(row.Values[0], string.Empty); // 值类型: Int32, 无默认值
            point      = row.Get_int(row.Values[1], string.Empty); // 值类型: Int32, 无默认值
            reward     = row.Get_string(row.Values[2], string.Empty); // 值类型: String, 无默认值
            reward2    = row.Get_string(row.Values[3], string.Empty); // 值类型: String, 无默认值
            reward3    = row.Get_string(row.Values[4], string.Empty); // 值类型: String, 无默认值
            condition  = row.Get_string(row.Values[5], string.Empty); // 值类型: String, 无默认值
        }

        /// <summary>
        /// 解析Key，用于_dict字典的Key
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static Int32 ParsePrimaryKey(TableFileRow row)
        {
            // Reads the first column, as ID does, so the dictionary key equals setting.ID.
            var key = row.Get_int(row.Values[0], string.Empty);
            return key;
        }
    }
}
