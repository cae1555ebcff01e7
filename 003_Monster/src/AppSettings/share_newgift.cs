/*
 * Loads GameConfig/share_newgift.k, rows of an ID, an integer point and a reward string, into a
 * single static instance keyed by the first-column integer. GetInstance, called by Get, GetAll and
 * GetEnumerator, loads the file on first use and throws on any repeated key. Later ReloadAll or
 * ReloadAllWithString calls merge rows into the same dictionary, creating objects for new keys and
 * re-parsing existing ones. Each load increments ReloadCount, then invokes OnReload and logs the
 * number of stored keys.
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
    public class GameConfigShareNewgiftSettings: IReloadableSettings
    {
    
        /// <summary>
        /// Files are merged in array order into one dictionary, so a key repeated in a later file
        /// updates the existing entry.
        /// </summary>
        public static readonly string[] TabFilePaths = { @"GameConfig/share_newgift.k" };
        public static System.Action OnReload;
        /// <summary>
        /// Entries are kept across reloads, so a key no longer in the file keeps its last values,
        /// and Count counts keys, not rows read.
        /// </summary>
        private Dictionary<int, GameConfigShareNewgiftSetting> _dict = new Dictionary<int, GameConfigShareNewgiftSetting>();
        // Singleton instance
        internal static GameConfigShareNewgiftSettings _instance = new GameConfigShareNewgiftSettings();
        private GameConfigShareNewgiftSettings() {}

        /// <summary>
        /// 配置重载数量
        /// </summary>
        public static int ReloadCount { get; private set; }

        /// <summary>
        /// Only the first call, while ReloadCount is 0, loads the table, and that load throws on
        /// duplicate keys.
        /// </summary>
        public static GameConfigShareNewgiftSettings GetInstance()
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
        /// Parses the text in place of the file, once for each path in TabFilePaths; repeated keys
        /// in it update the earlier row.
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
                        var key = GameConfigShareNewgiftSetting.ParsePrimaryKey(row);
                        GameConfigShareNewgiftSetting setting;
                        // Re-parsing the existing object keeps references held by callers current
                        // with the new point and reward.
                        if(!_dict.TryGetValue(key, out setting))
                        {
                            setting                     = new GameConfigShareNewgiftSetting(row);
                            _dict[setting.ID] = setting;
                        }
                        else
                        {
                            if(throwWhenDuplicatePrimaryKey)
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, filePath, key));

                            // Last row wins: key 6 in rows 2 and 3 ends with row 3's point and
                            // reward.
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
        /// Items are typed as object, so callers cast them; loading waits until enumeration starts.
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
        /// Loads on first use and returns null when no row has the key.
        /// </summary>
        public static GameConfigShareNewgiftSetting Get(int primaryKey)
        {
            GameConfigShareNewgiftSetting setting;
            if(GetInstance()._dict.TryGetValue(primaryKey, out setting))
                return setting;
            
            return null;
        }
    }

    /// <summary>
    /// 配置数据访问
    /// </summary>
    public class GameConfigShareNewgiftSetting: TableRowFieldParser
    {
        /// <summary>
        /// Delegates to Reload so new and reloaded objects are parsed the same way.
        /// </summary>
        internal GameConfigShareNewgiftSetting(TableFileRow row)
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
        /// 活动对应礼包id
        /// </summary>
        public String  reward { get; private set; }
        
        /// <summary>
        /// 重载数据
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            // Columns are read by position 0 to 2, so each row needs at least three values in this
            // order.
            ID         = row.Get_int(row.Values[0], string.Empty); // 值类型: Int32, 无默认值
            point      = row.Get_int(row.Values[1], string.Empty); // 值类型: Int32, 无默认值
            reward     = row.Get_string(row.Values[2], string.Empty); // 值类型: String, 无默认值
        }

        /// <summary>
        /// 解析Key，用于_dict字典的Key
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static Int32 ParsePrimaryKey(TableFileRow row)
        {
            // Uses column 0 as ID does, so the dictionary key matches setting.ID.
            var key = row.Get_int(row.Values[0], string.Empty);
            return key;
        }
    }
}
