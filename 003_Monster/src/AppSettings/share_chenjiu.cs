/*
 * Keeps the rows of GameConfig/share_chenjiu.k, each an ID and one reward string, in a single
 * static instance keyed by the first-column integer. GetInstance loads the file on its first call
 * and throws if any key appears twice, and Get, GetAll and GetEnumerator all call it before
 * reading. ReloadAll and ReloadAllWithString later merge rows into the same dictionary, updating
 * known entries in place. Each load finishes by incrementing ReloadCount, running OnReload and
 * logging the key count.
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
    public class GameConfigShareChenjiuSettings: IReloadableSettings
    {
    
        public static readonly string[] TabFilePaths = { @"GameConfig/share_chenjiu.k" };
        public static System.Action OnReload;
        /// <summary>
        /// Reloads only add or update entries, so a removed row's key still returns its last
        /// reward, and Count gives distinct keys.
        /// </summary>
        private Dictionary<int, GameConfigShareChenjiuSetting> _dict = new Dictionary<int, GameConfigShareChenjiuSetting>();
        // Singleton instance
        internal static GameConfigShareChenjiuSettings _instance = new GameConfigShareChenjiuSettings();
        private GameConfigShareChenjiuSettings() {}

        /// <summary>
        /// 配置重载数量
        /// </summary>
        public static int ReloadCount { get; private set; }

        /// <summary>
        /// ReloadCount of 0 means no load has finished yet, so this call loads the file with the
        /// duplicate check on.
        /// </summary>
        public static GameConfigShareChenjiuSettings GetInstance()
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
        /// The string is parsed in place of the file, once per path in TabFilePaths; duplicate keys
        /// inside it update the earlier row.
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
                        var key = GameConfigShareChenjiuSetting.ParsePrimaryKey(row);
                        GameConfigShareChenjiuSetting setting;
                        // A known key keeps its object, so references handed out earlier reflect
                        // the new reward string.
                        if(!_dict.TryGetValue(key, out setting))
                        {
                            setting                     = new GameConfigShareChenjiuSetting(row);
                            _dict[setting.ID] = setting;
                        }
                        else
                        {
                            if(throwWhenDuplicatePrimaryKey)
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, filePath, key));

                            // With throwing off, the final row for a key sets its reward: key 4 in
                            // rows 1 and 2 ends with row 2's reward.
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
        /// Yields untyped items that callers cast to GameConfigShareChenjiuSetting; loading waits
        /// until enumeration starts.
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
        /// Loads on first use, then returns the entry or null when the key is absent.
        /// </summary>
        public static GameConfigShareChenjiuSetting Get(int primaryKey)
        {
            GameConfigShareChenjiuSetting setting;
            if(GetInstance()._dict.TryGetValue(primaryKey, out setting))
                return setting;
            
            return null;
        }
    }

    /// <summary>
    /// 配置数据访问
    /// </summary>
    public class GameConfigShareChenjiuSetting: TableRowFieldParser
    {
        /// <summary>
        /// Going through Reload keeps new and reloaded objects parsed alike.
        /// </summary>
        internal GameConfigShareChenjiuSetting(TableFileRow row)
        {
            Reload(row);
        }

        /// <summary>
        /// 序列
        /// </summary>
        public Int32   ID { get; private set; }
        /// <summary>
        /// 礼包ids
        /// </summary>
        public String  reward { get; private set; }
        
        /// <summary>
        /// 重载数据
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            // Reads positions 0 and 1, so each row needs at least two values with ID first.
            ID         = row.Get_int(row.Values[0], string.Empty); // 值类型: Int32, 无默认值
            reward     = row.Get_string(row.Values[1], string.Empty); // 值类型: String, 无默认值
        }

        /// <summary>
        /// 解析Key，用于_dict字典的Key
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static Int32 ParsePrimaryKey(TableFileRow row)
        {
            // Same column as ID, so the key used for lookup equals setting.ID.
            var key = row.Get_int(row.Values[0], string.Empty);
            return key;
        }
    }
}
