/*
 * Loads the player_frame table into one dictionary of row objects keyed by the integer in column
 * 0, and answers lookups from it. The first call to GetInstance, Get or GetEnumerator, or the
 * first step of a GetAll loop, loads the table in strict mode, where a repeated ID throws.
 * ReloadAll and ReloadAllWithString instead merge a repeated ID into the existing row object. The
 * manager and its row type share one parse path: ParsePrimaryKey picks the key, and Reload fills a
 * new row or refreshes an old one. The static ReloadCount and OnReload record and announce each
 * load that completes.
 */
namespace AppSettings
{
    using System.Collections.Generic;
    using System.Collections;
    using TableML;
    /// <summary>
    /// 管理 GameConfigPlayerFrameSetting。
    /// </summary>
    public class GameConfigPlayerFrameSettings : KEngine.Modules.IReloadableSettings
    {
        /// <summary>
        /// 配置重载完成时触发。
        /// </summary>
        public static System.Action OnReload;

        /// <summary>
        /// Private, so the static _instance is the only manager. Nothing is set up here, because
        /// _dict is filled later by GetInstance or by a reload method.
        /// </summary>
        private GameConfigPlayerFrameSettings()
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
        public static GameConfigPlayerFrameSettings GetInstance()
        {
            // ReloadCount stays zero until a _ReloadAll run reaches its end, so the first caller
            // pays for the load. If that strict load throws, the count is still zero and the next
            // call starts the load again.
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
            "GameConfig/player_frame.k",
        };

        /// <summary>
        /// 从配置表重新读取和加载全部数据。
        /// </summary>
        public void ReloadAll()
        {
            // Unlike the first load, a repeated ID does not throw here. The existing row object is
            // updated in place, so a caller holding a reference to it sees the new values.
            _ReloadAll(false);
        }

        /// <summary>
        /// 从字符串重新读取和加载全部数据。
        /// （这个方法仅供单元测试使用）
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            // The string is parsed in place of each file listed in TabFilePaths. With the single
            // path here, it is parsed once.
            _ReloadAll(false, context);
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            // Rows from every listed file go into the same dictionary, so an ID that appears in
            // two files counts as a duplicate.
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
                // The using block disposes the TableFile once its rows are read, whether the loop
                // finishes or throws.
                using (file)
                {
                    foreach (TableFileRow row in file)
                    {
                        int primaryKey = GameConfigPlayerFrameSetting.ParsePrimaryKey(row);
                        GameConfigPlayerFrameSetting instance;
                        // Example: rows with IDs 5, 6 and 5 give two entries. On the first load
                        // the third row throws; on ReloadAll it overwrites the fields of row 5,
                        // and Count stays 2. Nothing is ever removed, so an ID dropped from the
                        // file stays in the table.
                        if (_dict.TryGetValue(primaryKey, out instance) == false)
                        {
                            instance = new GameConfigPlayerFrameSetting(row);
                            // instance.ID is read from the same column 0 as primaryKey, so the
                            // stored key matches the key used in the lookup.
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
            // OnReload is static and runs after every load that completes: the strict first load,
            // ReloadAll and ReloadAllWithString.
            if (OnReload != null)
            {
                OnReload();
            }
            // Count is read after the merge, so the log shows the dictionary size, not the number
            // of rows in this file.
            KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// 返回包含了所有行的对象的迭代器。
        /// </summary>
        /// <returns></returns>
        public static IEnumerable GetAll()
        {
            // As an iterator, this body runs only when enumeration starts, so GetInstance and any
            // first load run then, not when GetAll is called. Rows come out in dictionary order,
            // which need not match ID order.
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
            // Here the load happens at the call itself. If a reload adds a new ID while this
            // enumerator is in use, its next MoveNext throws.
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// 根据主键查询行对象。主键就是这样的：
        /// + 单列主键：该列数据，如 `*id::int`。
        /// + 如果找不到任何行与条件匹配，则返回 null，调用方应注意判断。
        /// </summary>
        public static GameConfigPlayerFrameSetting Get(int primaryKey)
        {
            GameConfigPlayerFrameSetting result;
            // This lookup also triggers the first load, so Get can throw a DuplicateKey exception
            // on its first use.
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
        /// Built when the class is first used, but empty until a load runs. Being internal, code in
        /// the same assembly can reach it directly and so skip the lazy load in GetInstance.
        /// </summary>
        internal static GameConfigPlayerFrameSettings _instance = new GameConfigPlayerFrameSettings();

        /// <summary>
        /// Holds the row objects that Get, GetAll and GetEnumerator hand out. The same objects are
        /// kept and reused across reloads.
        /// </summary>
        private Dictionary<int, GameConfigPlayerFrameSetting> _dict = new Dictionary<int, GameConfigPlayerFrameSetting>();

    }

    /// <summary>
    /// GameConfigPlayerFrameSettings 的行对象。\n包含了与一行数据相关的所有信息。
    /// </summary>
    public class GameConfigPlayerFrameSetting : TableRowFieldParser
    {
        /// <summary>
        /// Parsing goes through Reload, so a new row and a refreshed row are filled in the same
        /// way.
        /// </summary>
        internal GameConfigPlayerFrameSetting(TableFileRow row)
        {
            Reload(row);
        }

        /// <summary>
        /// 主键。
        ///
        /// 头像框ID
        /// 
        /// </summary>
        public int ID { get; private set; }

        /// <summary>
        /// persistent。
        ///
        /// 头像框图片
        /// 
        /// </summary>
        public string image_frame { get; private set; }

        /// <summary>
        /// persistent。
        ///
        /// vip条件
        /// 
        /// </summary>
        public int need_vip { get; private set; }

        /// <summary>
        /// Fields are read by position in Values, not by header name: column 0 is ID, column 1 is
        /// image_frame, column 2 is need_vip. If the file's columns are reordered, the values land
        /// in the wrong properties.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            ID = row.Get_int(row.Values[0], "");
            image_frame = row.Get_string(row.Values[1], "");
            need_vip = row.Get_int(row.Values[2], "");
        }

        /// <summary>
        /// Reads column 0 the same way Reload sets ID, so the manager can find an existing row
        /// before it builds or updates one.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            int result = row.Get_int(row.Values[0], "");
            return result;
        }
    }
}
