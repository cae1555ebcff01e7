/*
 * Holds the rank_chick_redpack table as row objects in a dictionary keyed by the integer in column
 * 0. The first use through GetInstance, Get or GetEnumerator, or the first step of a GetAll loop,
 * loads it strictly, and a repeated ID throws. ReloadAll and ReloadAllWithString overwrite
 * matching rows in place instead. Column reading for both paths lives on the row type, in
 * ParsePrimaryKey and Reload. The static ReloadCount counts completed loads, and OnReload notifies
 * listeners after each one.
 */
namespace AppSettings
{
    using System.Collections.Generic;
    using System.Collections;
    using TableML;
    /// <summary>
    /// 管理 GameConfigRankChickRedpackSetting。
    /// </summary>
    public class GameConfigRankChickRedpackSettings : KEngine.Modules.IReloadableSettings
    {
        /// <summary>
        /// 配置重载完成时触发。
        /// </summary>
        public static System.Action OnReload;

        /// <summary>
        /// Private, so the static _instance is the only manager. It starts empty.
        /// </summary>
        private GameConfigRankChickRedpackSettings()
        {

        }

        /// <summary>
        /// 重载次数。
        /// </summary>
        public static int ReloadCount { get; private set; }

        /// <summary>
        /// 获取配置管理器的单例实例。
        /// </summary>
        /// <returns></returns>
        public static GameConfigRankChickRedpackSettings GetInstance()
        {
            // A finished load makes the count nonzero. If the strict load throws part way, the
            // count stays zero and the next call loads again.
            if (ReloadCount == 0)
            {
                _instance._ReloadAll(true);
            }
            return _instance;
        }

        /// <summary>
        /// 行数量。
        /// </summary>
        public int Count
        {
            get { return _dict.Count; }
        }

        /// <summary>
        /// 配置表文件名。
        /// </summary>
        public static readonly string[] TabFilePaths =
        {
            "GameConfig/rank_chick_redpack.k",
        };

        /// <summary>
        /// 从配置表重新读取和加载全部数据。
        /// </summary>
        public void ReloadAll()
        {
            // The lenient path: a repeated ID rewrites item_reward and des on the existing object
            // instead of throwing, so earlier references see the change.
            _ReloadAll(false);
        }

        /// <summary>
        /// 从字符串重新读取和加载全部数据。
        /// （这个方法仅供单元测试使用）
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            // The string is parsed in place of each file listed in TabFilePaths, and there is only
            // one here.
            _ReloadAll(false, context);
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            // Rows from all listed files share one dictionary, so IDs must be unique across files.
            for (int filePathIndex = 0; filePathIndex < TabFilePaths.Length; ++filePathIndex)
            {
                var filePath = TabFilePaths[filePathIndex];
                TableFile file;
                if (customContent == null)
                {
                    file = KEngine.Modules.SettingModule.Get(filePath);
                }
                else
                {
                    file = TableFile.LoadFromString(customContent);
                }
                // The TableFile is disposed when the using block exits, including on a duplicate
                // exception.
                using (file)
                {
                    foreach (TableFileRow row in file)
                    {
                        int primaryKey = GameConfigRankChickRedpackSetting.ParsePrimaryKey(row);
                        GameConfigRankChickRedpackSetting instance;
                        // Example: IDs 3, 4, 3. The strict load fails at the third row. A reload
                        // gives ID 3 the third row's item_reward and des, and Count stays 2. An ID
                        // taken out of the file is never removed here.
                        if (_dict.TryGetValue(primaryKey, out instance) == false)
                        {
                            instance = new GameConfigRankChickRedpackSetting(row);
                            // ID and primaryKey come from the same column 0, so the entry lands
                            // under the key just checked.
                            _dict[instance.ID] = instance;
                        }
                        else
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                throw new System.Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, filePath, primaryKey));
                            }
                            else
                            {
                                instance.Reload(row);
                            }
                        }
                    }
                }
            }
            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            // Handlers run after every load that completes, whether strict or lenient, and whether
            // read from a file or from a string.
            if (OnReload != null)
            {
                OnReload();
            }
            // Count is the merged total in the dictionary after all listed files.
            KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// 返回包含了所有行的对象的迭代器。
        /// </summary>
        /// <returns></returns>
        public static IEnumerable GetAll()
        {
            // Lazy iterator: GetInstance runs only once the caller starts to iterate. Order
            // follows the dictionary, not ID.
            foreach (var row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        /// <summary>
        /// 返回遍历了所有行的枚举器。
        /// </summary>
        /// <returns></returns>
        public static IEnumerator GetEnumerator()
        {
            // The load happens at this call. A reload that adds an ID while this enumerator is in
            // use makes its next MoveNext throw.
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// 根据主键查询行对象。主键就是这样的：
        /// + 单列主键：该列数据，如 `*id::int`。
        /// + 如果找不到任何行与条件匹配，则返回 null，调用方应注意判断。
        /// </summary>
        public static GameConfigRankChickRedpackSetting Get(int primaryKey)
        {
            GameConfigRankChickRedpackSetting result;
            // Even a plain lookup can run the first strict load and throw on a repeated ID.
            if (GetInstance()._dict.TryGetValue(primaryKey, out result))
            {
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Built with the class but empty. Because it is internal, code in the same assembly can
        /// reach it directly, without the lazy load in GetInstance.
        /// </summary>
        internal static GameConfigRankChickRedpackSettings _instance = new GameConfigRankChickRedpackSettings();

        /// <summary>
        /// Maps ID to row object. Rows are added or refreshed but never removed.
        /// </summary>
        private Dictionary<int, GameConfigRankChickRedpackSetting> _dict = new Dictionary<int, GameConfigRankChickRedpackSetting>();

    }

    /// <summary>
    /// GameConfigRankChickRedpackSettings 的行对象。\n包含了与一行数据相关的所有信息。
    /// </summary>
    public class GameConfigRankChickRedpackSetting : TableRowFieldParser
    {
        /// <summary>
        /// Routed through Reload, so new and refreshed rows parse the same way.
        /// </summary>
        internal GameConfigRankChickRedpackSetting(TableFileRow row)
        {
            Reload(row);
        }

        /// <summary>
        /// 主键。
        ///
        /// 轮次
        /// 
        /// </summary>
        public int ID { get; private set; }

        /// <summary>
        /// persistent。
        ///
        /// 道具
        /// 
        /// </summary>
        public string item_reward { get; private set; }

        /// <summary>
        /// persistent。
        ///
        /// 描述
        /// 
        /// </summary>
        public string des { get; private set; }

        /// <summary>
        /// Positional reads: 0 is ID, 1 is item_reward, 2 is des. Reordering the file's columns
        /// moves data into the wrong fields.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            ID = row.Get_int(row.Values[0], "");
            item_reward = row.Get_string(row.Values[1], "");
            des = row.Get_string(row.Values[2], "");
        }

        /// <summary>
        /// Parses column 0 exactly as Reload does, so the manager can look up a row before it
        /// creates or refreshes it.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            int result = row.Get_int(row.Values[0], "");
            return result;
        }
    }
}
