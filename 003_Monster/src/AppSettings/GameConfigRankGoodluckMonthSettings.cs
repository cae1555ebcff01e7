/*
 * Keeps the rank_goodluck_month table in memory as row objects in a dictionary keyed by the
 * integer in column 0. The first use through GetInstance, Get or GetEnumerator, or the first step
 * of a GetAll loop, loads it strictly and throws on a repeated ID. ReloadAll and
 * ReloadAllWithString update matching rows in place instead. The row type's ParsePrimaryKey and
 * Reload read the columns for both paths. The static ReloadCount and OnReload track and announce
 * every load that completes.
 */
namespace AppSettings
{
    using System.Collections.Generic;
    using System.Collections;
    using TableML;
    /// <summary>
    /// 管理 GameConfigRankGoodluckMonthSetting。
    /// </summary>
    public class GameConfigRankGoodluckMonthSettings : KEngine.Modules.IReloadableSettings
    {
        /// <summary>
        /// 配置重载完成时触发。
        /// </summary>
        public static System.Action OnReload;

        /// <summary>
        /// Private, so the static _instance is the only manager. It starts with an empty
        /// dictionary.
        /// </summary>
        private GameConfigRankGoodluckMonthSettings()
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
        public static GameConfigRankGoodluckMonthSettings GetInstance()
        {
            // The first caller runs the strict load. If it throws, the count stays zero and a
            // later call tries again.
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
            "GameConfig/rank_goodluck_month.k",
        };

        /// <summary>
        /// 从配置表重新读取和加载全部数据。
        /// </summary>
        public void ReloadAll()
        {
            // A repeated ID updates the stored row's item_reward instead of throwing, so existing
            // references see the new value.
            _ReloadAll(false);
        }

        /// <summary>
        /// 从字符串重新读取和加载全部数据。
        /// （这个方法仅供单元测试使用）
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            // The text is parsed in place of each file listed in TabFilePaths, which holds one
            // path here.
            _ReloadAll(false, context);
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            // Every listed file merges into the same dictionary, so an ID may appear only once
            // across all of them.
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
                // The using block disposes the TableFile when the loop ends or throws.
                using (file)
                {
                    foreach (TableFileRow row in file)
                    {
                        int primaryKey = GameConfigRankGoodluckMonthSetting.ParsePrimaryKey(row);
                        GameConfigRankGoodluckMonthSetting instance;
                        // Example: IDs 1, 1, 2. The first load throws at the second row. A reload
                        // keeps one object for ID 1 holding the second row's item_reward, and
                        // Count is 2. Rows absent from new data stay, since nothing is removed.
                        if (_dict.TryGetValue(primaryKey, out instance) == false)
                        {
                            instance = new GameConfigRankGoodluckMonthSetting(row);
                            // Key and ID both come from column 0, so they agree.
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
            // Runs after every completed load, whether strict, lenient or from a string.
            if (OnReload != null)
            {
                OnReload();
            }
            // Count covers the whole merged dictionary, not just this pass.
            KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// 返回包含了所有行的对象的迭代器。
        /// </summary>
        /// <returns></returns>
        public static IEnumerable GetAll()
        {
            // Deferred body: GetInstance runs on the first MoveNext, not at the call. Order is
            // dictionary order.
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
            // This loads at the call itself. A reload that adds an ID while this enumerator is in
            // use makes it throw.
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// 根据主键查询行对象。主键就是这样的：
        /// + 单列主键：该列数据，如 `*id::int`。
        /// + 如果找不到任何行与条件匹配，则返回 null，调用方应注意判断。
        /// </summary>
        public static GameConfigRankGoodluckMonthSetting Get(int primaryKey)
        {
            GameConfigRankGoodluckMonthSetting result;
            // The lookup can trigger the strict first load and so throw on a repeated ID.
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
        /// Created with the class, empty until loaded. Because it is internal, code in the same
        /// assembly can bypass the lazy load in GetInstance.
        /// </summary>
        internal static GameConfigRankGoodluckMonthSettings _instance = new GameConfigRankGoodluckMonthSettings();

        /// <summary>
        /// Maps ID to row object. Entries are never removed by a reload.
        /// </summary>
        private Dictionary<int, GameConfigRankGoodluckMonthSetting> _dict = new Dictionary<int, GameConfigRankGoodluckMonthSetting>();

    }

    /// <summary>
    /// GameConfigRankGoodluckMonthSettings 的行对象。\n包含了与一行数据相关的所有信息。
    /// </summary>
    public class GameConfigRankGoodluckMonthSetting : TableRowFieldParser
    {
        /// <summary>
        /// Uses Reload, so the constructor and a refresh parse the same columns.
        /// </summary>
        internal GameConfigRankGoodluckMonthSetting(TableFileRow row)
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
        /// Positional reads: column 0 is ID and column 1 is item_reward. Reordering the file's
        /// columns changes what these hold.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            ID = row.Get_int(row.Values[0], "");
            item_reward = row.Get_string(row.Values[1], "");
        }

        /// <summary>
        /// Parses column 0 the way Reload does, so the lookup key matches the stored ID.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            int result = row.Get_int(row.Values[0], "");
            return result;
        }
    }
}
