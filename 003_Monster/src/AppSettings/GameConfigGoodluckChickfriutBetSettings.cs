/*
 * Loads the bet table from one tab file into an int-keyed dictionary of row objects and serves it
 * through static lookups on a single lazily loaded instance. The first GetInstance call triggers a
 * strict load that throws on a repeated key. Later loads through ReloadAll or ReloadAllWithString
 * are lenient and overwrite an existing row object in place. Each row object parses its own
 * columns by position, and its first column doubles as the dictionary key. After every load the
 * reload counter rises, OnReload listeners run and a log line is written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigGoodluckChickfriutBetSettings : IReloadableSettings
    {
        public static Action OnReload;

        private GameConfigGoodluckChickfriutBetSettings()
        {
        }

        /// <summary>
        /// Gets the reload count.
        /// </summary>
        /// <value>The reload count.</value>
        public static int ReloadCount { get; private set; }
        /// <summary>
        /// The private constructor makes this the only instance. Its _dict holds the rows, while
        /// ReloadCount and OnReload are static.
        /// </summary>
        internal static GameConfigGoodluckChickfriutBetSettings _instance = new GameConfigGoodluckChickfriutBetSettings();
        public static readonly string[] TabFilePaths = new string[] { @"GameConfig/goodluck_chickfriut_bet.k" };
        private Dictionary<int, GameConfigGoodluckChickfriutBetSetting> _dict = new Dictionary<int, GameConfigGoodluckChickfriutBetSetting>();

        #region 方法重载
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <returns>The instance.</returns>
        public static GameConfigGoodluckChickfriutBetSettings GetInstance()
        {
            // ReloadCount starts at 0, so the first call loads and leaves it at 1, and later calls
            // skip loading. If that load throws, the count stays 0 and the next call loads again,
            // with rows added before the throw still in _dict.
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
                using (var tabFile = customContent == null? SettingModule.Get(path) : TableML.TableFile.LoadFromString(customContent))
                {
                    foreach (var row in tabFile)
                    {
                        // The key and the ID both come from column 0 parsed as int, so the lookup
                        // here and the insert under tableLine.ID use one value.
                        var key = GameConfigGoodluckChickfriutBetSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckChickfriutBetSetting tableLine;
                        if (!_dict.TryGetValue(key, out tableLine))
                        {
                            tableLine = new GameConfigGoodluckChickfriutBetSetting(row);
                            _dict[tableLine.ID] = tableLine;
                        }
                        else
                        {
                            // Example: rows keyed 1, 2, 2 make the first load throw at the third
                            // row. ReloadAll on the same data keeps two entries, with key 2
                            // holding the third row's values.
                            if (throwWhenDuplicatePrimaryKey)
                                throw new Exception($"DuplicateKey, Class: {GetType().Name}, File: {path}, Key: {key}");
                            // The stored object is updated rather than replaced, so references
                            // obtained from Get see the new values. No row is ever removed, so a
                            // key missing from new data keeps its old values.
                            tableLine.Reload(row);
                        }
                    }
                }
            }
            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            if (OnReload != null)
                OnReload();
            KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// 获取全部数据
        /// </summary>
        /// <returns></returns>
        public static System.Collections.Generic.IEnumerable<GameConfigGoodluckChickfriutBetSetting> GetAll()
        {
            // GetInstance, and with it any first load, runs when enumeration starts, not when
            // GetAll is called.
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
        public static GameConfigGoodluckChickfriutBetSetting Get(int primaryKey)
        {
            GameConfigGoodluckChickfriutBetSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
                return setting;
            // A missing key yields null, not an exception.
            return null;
        }
        #endregion
    }

    /// <summary>
    /// 单个配置
    /// </summary>
    public class GameConfigGoodluckChickfriutBetSetting : TableML.TableRowFieldParser
    {
        internal GameConfigGoodluckChickfriutBetSetting(TableML.TableFileRow row)
        {
            Reload(row);
        }

        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; private set; }

        /// <summary>
        /// 投注金币
        /// </summary>
        public int gold_bet { get; private set; }

        /// <summary>
        /// 福气率1
        /// </summary>
        public float rate1 { get; private set; }

        /// <summary>
        /// 福气率2
        /// </summary>
        public float rate2 { get; private set; }

        /// <summary>
        /// 福气率3
        /// </summary>
        public float rate3 { get; private set; }

        /// <summary>
        /// VIP等级
        /// </summary>
        public int vip_lvl { get; private set; }

        /// <summary>
        /// Columns are read by position and must appear in this order: ID, gold_bet, rate1, rate2,
        /// rate3, vip_lvl.
        /// </summary>
        internal void Reload(TableML.TableFileRow row)
        {
            ID = Get_int(row.Values[0], "");
            gold_bet = Get_int(row.Values[1], "");
            rate1 = Get_float(row.Values[2], "");
            rate2 = Get_float(row.Values[3], "");
            rate3 = Get_float(row.Values[4], "");
            vip_lvl = Get_int(row.Values[5], "");
        }

        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            var _tableParser = (TableML.TableRowFieldParser)row;
            var key = _tableParser.Get_int(row.Values[0], "");
            return key;
        }
    }



}
