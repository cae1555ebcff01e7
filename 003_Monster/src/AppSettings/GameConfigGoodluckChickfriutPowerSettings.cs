/*
 * Keeps the power table in memory as int-keyed row objects, each holding a name, four int values
 * and three strings read from one tab file. Static accessors reach the rows through GetInstance,
 * whose first call loads the file and rejects repeated keys. The public reload methods merge fresh
 * data into the same objects without clearing anything. Every completed load raises the shared
 * ReloadCount and then notifies OnReload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigGoodluckChickfriutPowerSettings : IReloadableSettings
    {
        public static Action OnReload;

        private GameConfigGoodluckChickfriutPowerSettings()
        {
        }

        /// <summary>
        /// Gets the reload count.
        /// </summary>
        /// <value>The reload count.</value>
        public static int ReloadCount { get; private set; }
        /// <summary>
        /// Made empty at type initialisation; GetInstance fills it on first use.
        /// </summary>
        internal static GameConfigGoodluckChickfriutPowerSettings _instance = new GameConfigGoodluckChickfriutPowerSettings();
        public static readonly string[] TabFilePaths = new string[] { @"GameConfig/goodluck_chickfriut_power.k" };
        /// <summary>
        /// Keyed by ID; loads add entries or reparse existing ones, and nothing ever removes them.
        /// </summary>
        private Dictionary<int, GameConfigGoodluckChickfriutPowerSetting> _dict = new Dictionary<int, GameConfigGoodluckChickfriutPowerSetting>();

        #region 方法重载
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <returns>The instance.</returns>
        public static GameConfigGoodluckChickfriutPowerSettings GetInstance()
        {
            // Example: ReloadCount goes from 0 to 1 on the load here, and two later ReloadAll
            // calls bring it to 3, while this branch runs only once if that first load succeeds.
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
            // Only the first load from GetInstance is strict; this one and ReloadAllWithString
            // both pass false.
            _ReloadAll(false);
        }

        /// <summary>
        /// Reloads all with string.
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            _ReloadAll(false, customContent: context);
        }

        /// <summary>
        /// Reloads all.
        /// </summary>
        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i = 0; i < TabFilePaths.Length; i++)
            {
                string path = TabFilePaths[i];
                // With custom content the file at path is not read, though path still names the
                // pass.
                using (var tabFile = customContent == null? SettingModule.Get(path) : TableML.TableFile.LoadFromString(customContent))
                {
                    foreach (var row in tabFile)
                    {
                        var key = GameConfigGoodluckChickfriutPowerSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckChickfriutPowerSetting tableLine;
                        if (!_dict.TryGetValue(key, out tableLine))
                        {
                            tableLine = new GameConfigGoodluckChickfriutPowerSetting(row);
                            _dict[tableLine.ID] = tableLine;
                        }
                        else
                        {
                            // Throwing here aborts the load before ReloadCount rises, so listeners
                            // are not called and rows parsed so far stay in _dict.
                            if (throwWhenDuplicatePrimaryKey)
                                throw new Exception($"DuplicateKey, Class: {GetType().Name}, File: {path}, Key: {key}");
                            tableLine.Reload(row);
                        }
                    }
                }
            }
            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            // OnReload is a single static delegate, so listeners combine with += and a plain
            // assignment replaces all of them.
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
            // The iterator is lazy and non-generic: the first load runs on the first MoveNext, and
            // each item must be cast to GameConfigGoodluckChickfriutPowerSetting.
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
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// 根据主主键获取数据
        /// </summary>
        /// <returns></returns>
        public static GameConfigGoodluckChickfriutPowerSetting Get(int primaryKey)
        {
            GameConfigGoodluckChickfriutPowerSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
                return setting;
            // An absent key gives null, so callers test the result before reading fields.
            return null;
        }
        #endregion
    }

    /// <summary>
    /// 单个配置
    /// </summary>
    public class GameConfigGoodluckChickfriutPowerSetting : TableML.TableRowFieldParser
    {
        /// <summary>
        /// The constructor only delegates to Reload, so a new row and a reparsed row are filled by
        /// the same code.
        /// </summary>
        internal GameConfigGoodluckChickfriutPowerSetting(TableML.TableFileRow row)
        {
            Reload(row);
        }

        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; private set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string name { get; private set; }

        /// <summary>
        /// 数字2个福气
        /// </summary>
        public int power2 { get; private set; }

        /// <summary>
        /// 数字3个福气
        /// </summary>
        public int power3 { get; private set; }

        /// <summary>
        /// 数字4个福气
        /// </summary>
        public int power4 { get; private set; }

        /// <summary>
        /// 数字5个福气
        /// </summary>
        public int power5 { get; private set; }

        /// <summary>
        /// 小玛丽整图权值
        /// </summary>
        public string rate1 { get; private set; }

        /// <summary>
        /// Boss权值
        /// </summary>
        public string rate2 { get; private set; }

        /// <summary>
        /// 小玛丽图标资源
        /// </summary>
        public string icon { get; private set; }

        internal void Reload(TableML.TableFileRow row)
        {
            // Column order is fixed: power2 to power5 parse as int from columns 2 to 5, while
            // rate1, rate2 and icon stay strings whose inner structure is read by callers.
            ID = Get_int(row.Values[0], "");
            name = Get_string(row.Values[1], "");
            power2 = Get_int(row.Values[2], "");
            power3 = Get_int(row.Values[3], "");
            power4 = Get_int(row.Values[4], "");
            power5 = Get_int(row.Values[5], "");
            rate1 = Get_string(row.Values[6], "");
            rate2 = Get_string(row.Values[7], "");
            icon = Get_string(row.Values[8], "");
        }

        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            // The cast uses the row as the parser, so the key is read before any setting object
            // exists.
            var _tableParser = (TableML.TableRowFieldParser)row;
            var key = _tableParser.Get_int(row.Values[0], "");
            return key;
        }
    }



}
