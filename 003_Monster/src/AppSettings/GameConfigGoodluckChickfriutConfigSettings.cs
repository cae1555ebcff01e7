/*
 * Holds the config table as a dictionary of row objects keyed by the int in column 0, loaded on
 * demand from one tab file or from a string. GetInstance performs the first load and treats a
 * duplicate key as an error. ReloadAll and ReloadAllWithString load again, reparsing rows whose
 * key already exists into the same objects and adding new ones. Each load ends by raising
 * ReloadCount, calling OnReload and logging the row count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigGoodluckChickfriutConfigSettings : IReloadableSettings
    {
        public static Action OnReload;

        private GameConfigGoodluckChickfriutConfigSettings()
        {
        }

        /// <summary>
        /// Gets the reload count.
        /// </summary>
        /// <value>The reload count.</value>
        public static int ReloadCount { get; private set; }
        /// <summary>
        /// Created empty when the class initialises; rows arrive on the first GetInstance call or
        /// on a reload.
        /// </summary>
        internal static GameConfigGoodluckChickfriutConfigSettings _instance = new GameConfigGoodluckChickfriutConfigSettings();
        /// <summary>
        /// Each entry is one pass of the load loop. When custom content is given, that string is
        /// parsed on each pass instead of the file.
        /// </summary>
        public static readonly string[] TabFilePaths = new string[] { @"GameConfig/goodluck_chickfriut_config.k" };
        private Dictionary<int, GameConfigGoodluckChickfriutConfigSetting> _dict = new Dictionary<int, GameConfigGoodluckChickfriutConfigSetting>();

        #region 方法重载
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <returns>The instance.</returns>
        public static GameConfigGoodluckChickfriutConfigSettings GetInstance()
        {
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
            // Passes false, so a key already present is reparsed into its stored row instead of
            // raising an error.
            _ReloadAll(false);
        }

        /// <summary>
        /// Reloads all with string.
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            // The text is parsed in the same table format as the file and merged into the current
            // rows; nothing already loaded is cleared first.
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
                // The using block disposes the table after its rows are read, whether it came from
                // SettingModule or from the string.
                using (var tabFile = customContent == null? SettingModule.Get(path) : TableML.TableFile.LoadFromString(customContent))
                {
                    foreach (var row in tabFile)
                    {
                        var key = GameConfigGoodluckChickfriutConfigSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckChickfriutConfigSetting tableLine;
                        // A key loaded earlier, or seen earlier in this same pass, goes to the
                        // else branch.
                        if (!_dict.TryGetValue(key, out tableLine))
                        {
                            tableLine = new GameConfigGoodluckChickfriutConfigSetting(row);
                            _dict[tableLine.ID] = tableLine;
                        }
                        else
                        {
                            if (throwWhenDuplicatePrimaryKey)
                                throw new Exception($"DuplicateKey, Class: {GetType().Name}, File: {path}, Key: {key}");
                            tableLine.Reload(row);
                        }
                    }
                }
            }
            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            if (OnReload != null)
                OnReload();
            // Count covers every key held, including keys from earlier loads that the latest data
            // no longer contains.
            KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// 获取全部数据
        /// </summary>
        /// <returns></returns>
        public static IEnumerable GetAll()
        {
            // Yields through the non-generic IEnumerable, so callers cast each item to
            // GameConfigGoodluckChickfriutConfigSetting. A reload that adds a key while
            // enumeration is running makes the dictionary's enumerator throw.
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
            // Calls GetInstance immediately, so any first load happens here, not on the first
            // MoveNext.
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// 根据主主键获取数据
        /// </summary>
        /// <returns></returns>
        public static GameConfigGoodluckChickfriutConfigSetting Get(int primaryKey)
        {
            GameConfigGoodluckChickfriutConfigSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
                return setting;
            // Unknown IDs give null.
            return null;
        }
        #endregion
    }

    /// <summary>
    /// 单个配置
    /// </summary>
    public class GameConfigGoodluckChickfriutConfigSetting : TableML.TableRowFieldParser
    {
        internal GameConfigGoodluckChickfriutConfigSetting(TableML.TableFileRow row)
        {
            Reload(row);
        }

        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; private set; }

        /// <summary>
        /// 权值1
        /// </summary>
        public float rate1 { get; private set; }

        /// <summary>
        /// 权值2
        /// </summary>
        public float rate2 { get; private set; }

        /// <summary>
        /// 权值3
        /// </summary>
        public float rate3 { get; private set; }

        /// <summary>
        /// 参数x
        /// </summary>
        public float par_x { get; private set; }

        /// <summary>
        /// 参数a
        /// </summary>
        public int par_a { get; private set; }

        /// <summary>
        /// 参数z
        /// </summary>
        public int par_z { get; private set; }

        /// <summary>
        /// 参数y
        /// </summary>
        public int par_y { get; private set; }

        /// <summary>
        /// 累计起始值
        /// </summary>
        public int start_value { get; private set; }

        /// <summary>
        /// 累计结束值
        /// </summary>
        public int end_value { get; private set; }

        /// <summary>
        /// Positions 0 to 9 map in order to ID, rate1, rate2, rate3, par_x, par_a, par_z, par_y,
        /// start_value and end_value. rate1 to rate3 and par_x parse as float, the rest as int.
        /// </summary>
        internal void Reload(TableML.TableFileRow row)
        {
            ID = Get_int(row.Values[0], "");
            rate1 = Get_float(row.Values[1], "");
            rate2 = Get_float(row.Values[2], "");
            rate3 = Get_float(row.Values[3], "");
            par_x = Get_float(row.Values[4], "");
            par_a = Get_int(row.Values[5], "");
            par_z = Get_int(row.Values[6], "");
            par_y = Get_int(row.Values[7], "");
            start_value = Get_int(row.Values[8], "");
            end_value = Get_int(row.Values[9], "");
        }

        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            var _tableParser = (TableML.TableRowFieldParser)row;
            // Parsed exactly as Reload parses ID, so the returned key always equals the ID the row
            // is stored under.
            var key = _tableParser.Get_int(row.Values[0], "");
            return key;
        }
    }



}
