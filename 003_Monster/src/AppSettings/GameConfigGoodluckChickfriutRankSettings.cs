/*
 * Provides the rank table as row objects with an int ID and two strings, stored in a dictionary on
 * one instance and read through static methods. Rows come from a single tab file on the first
 * GetInstance call, or from the file or a string on later reloads. A repeated key aborts the first
 * load but only refreshes the existing object afterwards. Loads never delete rows, and each ends
 * by bumping ReloadCount, firing OnReload and logging.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigGoodluckChickfriutRankSettings : IReloadableSettings
    {
        public static Action OnReload;

        private GameConfigGoodluckChickfriutRankSettings()
        {
        }

        /// <summary>
        /// Gets the reload count.
        /// </summary>
        /// <value>The reload count.</value>
        public static int ReloadCount { get; private set; }
        /// <summary>
        /// The only instance of the class; static members reach it through GetInstance rather than
        /// directly.
        /// </summary>
        internal static GameConfigGoodluckChickfriutRankSettings _instance = new GameConfigGoodluckChickfriutRankSettings();
        public static readonly string[] TabFilePaths = new string[] { @"GameConfig/goodluck_chickfriut_rank.k" };
        private Dictionary<int, GameConfigGoodluckChickfriutRankSetting> _dict = new Dictionary<int, GameConfigGoodluckChickfriutRankSetting>();

        #region 方法重载
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <returns>The instance.</returns>
        public static GameConfigGoodluckChickfriutRankSettings GetInstance()
        {
            // A first load that throws leaves ReloadCount at 0, so the next call loads again on
            // top of the rows it already added.
            if(ReloadCount == 0)
                _instance._ReloadAll(throwWhenDuplicatePrimaryKey: true);
            return _instance;
        }

        /// <summary>
        /// 冗余的数据行数
        /// </summary>
        public int Count { get { return _dict.Count; } }

        /// <summary>
        /// Reloads all.
        /// </summary>
        public void ReloadAll()
        {
            // Reloads the file in place; rows keep their identity, so references obtained before
            // this call stay current.
            _ReloadAll(false);
        }

        /// <summary>
        /// Reloads all with string.
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            // Example: text with rows keyed 3 and 7 reparses row 3 if present, adds row 7 if
            // absent, and leaves every other stored row unchanged.
            _ReloadAll(false, customContent: context);
        }

        /// <summary>
        /// Reloads all.
        /// </summary>
        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            // There is one path, so the loop body runs once per load.
            for (int i = 0; i < TabFilePaths.Length; i++)
            {
                string path = TabFilePaths[i];
                using (var tabFile = customContent == null? SettingModule.Get(path) : TableML.TableFile.LoadFromString(customContent))
                {
                    foreach (var row in tabFile)
                    {
                        // Parses column 0 the same way Reload parses ID, which keeps this key
                        // equal to the dictionary key written below.
                        var key = GameConfigGoodluckChickfriutRankSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckChickfriutRankSetting tableLine;
                        if (!_dict.TryGetValue(key, out tableLine))
                        {
                            tableLine = new GameConfigGoodluckChickfriutRankSetting(row);
                            // Reached only for a key not yet in _dict, so this assignment never
                            // overwrites an existing entry.
                            _dict[tableLine.ID] = tableLine;
                        }
                        else
                        {
                            if (throwWhenDuplicatePrimaryKey)
                                throw new Exception($"DuplicateKey, Class: {GetType().Name}, File: {path}, Key: {key}");
                            // The lenient path: the existing object takes the new item_reward and
                            // des values in place.
                            tableLine.Reload(row);
                        }
                    }
                }
            }
            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            // Runs after the count has risen, so the first invocation happens inside the initial
            // GetInstance call.
            if (OnReload != null)
                OnReload();
            KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// 获取全部数据
        /// </summary>
        /// <returns></returns>
        public static IEnumerable GetAll()
        {
            // Enumeration reads the live dictionary, so a reload that adds a key mid-loop makes it
            // throw.
            foreach (var row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        /// <summary>
        /// 迭代器
        /// </summary>
        /// <returns></returns>
        public static IEnumerator GetEnumerator()
        {
            // Unlike GetAll, this triggers any first load as soon as it is called.
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// 根据主主键获取数据
        /// </summary>
        /// <returns></returns>
        public static GameConfigGoodluckChickfriutRankSetting Get(int primaryKey)
        {
            GameConfigGoodluckChickfriutRankSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
                return setting;
            // A missing ID returns null rather than throwing.
            return null;
        }
        #endregion
    }

    /// <summary>
    /// 单个配置
    /// </summary>
    public class GameConfigGoodluckChickfriutRankSetting : TableML.TableRowFieldParser
    {
        internal GameConfigGoodluckChickfriutRankSetting(TableML.TableFileRow row)
        {
            Reload(row);
        }

        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; private set; }

        /// <summary>
        /// 道具奖励
        /// </summary>
        public string item_reward { get; private set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string des { get; private set; }

        internal void Reload(TableML.TableFileRow row)
        {
            // item_reward and des are stored as raw strings from columns 1 and 2.
            ID = Get_int(row.Values[0], "");
            item_reward = Get_string(row.Values[1], "");
            des = Get_string(row.Values[2], "");
        }

        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            var _tableParser = (TableML.TableRowFieldParser)row;
            var key = _tableParser.Get_int(row.Values[0], "");
            return key;
        }
    }



}
