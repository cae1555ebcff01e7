/*
 * Keeps GameConfig/share_robot.k, rows of an ID and one string named point, in a single static
 * instance keyed by the integer in the first column. Every static accessor calls GetInstance,
 * whose first call loads the file and throws if a key repeats. ReloadAll and ReloadAllWithString
 * later merge rows into the same dictionary and refresh known entries in place. Each completed
 * load raises ReloadCount, runs OnReload and logs the count of stored keys.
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
    public class GameConfigShareRobotSettings: IReloadableSettings
    {
    
        public static readonly string[] TabFilePaths = { @"GameConfig/share_robot.k" };
        public static System.Action OnReload;
        /// <summary>
        /// Entries are only added or updated, so a key removed from the file keeps its old point,
        /// and Count gives distinct keys.
        /// </summary>
        private Dictionary<int, GameConfigShareRobotSetting> _dict = new Dictionary<int, GameConfigShareRobotSetting>();
        // Singleton instance
        internal static GameConfigShareRobotSettings _instance = new GameConfigShareRobotSettings();
        private GameConfigShareRobotSettings() {}

        /// <summary>
        /// 配置重载数量
        /// </summary>
        public static int ReloadCount { get; private set; }

        /// <summary>
        /// While ReloadCount is 0 this call loads the file with duplicate keys treated as an error.
        /// </summary>
        public static GameConfigShareRobotSettings GetInstance()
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
        /// The text serves as the table source, parsed once per entry in TabFilePaths, and a
        /// repeated key in it overwrites instead of throwing.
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
                        var key = GameConfigShareRobotSetting.ParsePrimaryKey(row);
                        GameConfigShareRobotSetting setting;
                        // Known keys keep their object, so earlier references see the reloaded
                        // point string.
                        if(!_dict.TryGetValue(key, out setting))
                        {
                            setting                     = new GameConfigShareRobotSetting(row);
                            _dict[setting.ID] = setting;
                        }
                        else
                        {
                            if(throwWhenDuplicatePrimaryKey)
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, filePath, key));

                            // The last row for a key sets its value: key 8 in rows 1 and 4 ends
                            // with row 4's point.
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
        /// Returns items as object, so each must be cast; loading starts only with enumeration.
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
        /// Runs the first load if needed, then returns the entry or null.
        /// </summary>
        public static GameConfigShareRobotSetting Get(int primaryKey)
        {
            GameConfigShareRobotSetting setting;
            if(GetInstance()._dict.TryGetValue(primaryKey, out setting))
                return setting;
            
            return null;
        }
    }

    /// <summary>
    /// 配置数据访问
    /// </summary>
    public class GameConfigShareRobotSetting: TableRowFieldParser
    {
        /// <summary>
        /// Reload fills the object, so creation and reloading share one parse path.
        /// </summary>
        internal GameConfigShareRobotSetting(TableFileRow row)
        {
            Reload(row);
        }

        /// <summary>
        /// 序列
        /// </summary>
        public Int32   ID { get; private set; }
        /// <summary>
        /// 词条替换内容
        /// </summary>
        public String  point { get; private set; }
        
        /// <summary>
        /// 重载数据
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            // Reads positions 0 and 1, so each row needs at least two values with ID first; point
            // here is a string, unlike the integer point in share.k.
            ID         = row.Get_int(row.Values[0], string.Empty); // 值类型: Int32, 无默认值
            point      = row.Get_string(row.Values[1], string.Empty); // 值类型: String, 无默认值
        }

        /// <summary>
        /// 解析Key，用于_dict字典的Key
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static Int32 ParsePrimaryKey(TableFileRow row)
        {
            // Reads the same column as ID, so the key matches setting.ID.
            var key = row.Get_int(row.Values[0], string.Empty);
            return key;
        }
    }
}
