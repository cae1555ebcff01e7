/*
 * Loads the line table, whose rows pair an int ID with a line_rule string, into a dictionary on a
 * single instance. It exposes that dictionary through static Get, GetAll and GetEnumerator. Each
 * of those goes through GetInstance, which performs a strict first load when nothing has been
 * loaded yet. Later reloads merge new data into the existing objects, then run the OnReload
 * listeners and log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigGoodluckChickfriutLineSettings : IReloadableSettings
    {
        public static Action OnReload;

        private GameConfigGoodluckChickfriutLineSettings()
        {
        }

        /// <summary>
        /// Gets the reload count.
        /// </summary>
        /// <value>The reload count.</value>
        public static int ReloadCount { get; private set; }
        /// <summary>
        /// Because the constructor is private, this is the only instance, and every static accessor
        /// reads its _dict.
        /// </summary>
        internal static GameConfigGoodluckChickfriutLineSettings _instance = new GameConfigGoodluckChickfriutLineSettings();
        public static readonly string[] TabFilePaths = new string[] { @"GameConfig/goodluck_chickfriut_line.k" };
        private Dictionary<int, GameConfigGoodluckChickfriutLineSetting> _dict = new Dictionary<int, GameConfigGoodluckChickfriutLineSetting>();

        #region 方法重载
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <returns>The instance.</returns>
        public static GameConfigGoodluckChickfriutLineSettings GetInstance()
        {
            // ReloadCount is the only load flag, so after an earlier ReloadAll call it is already
            // 1 and this strict load never runs.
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
                // The file is fetched by its relative path through SettingModule.Get unless text
                // was passed in, which TableML.TableFile.LoadFromString parses instead.
                using (var tabFile = customContent == null? SettingModule.Get(path) : TableML.TableFile.LoadFromString(customContent))
                {
                    foreach (var row in tabFile)
                    {
                        // Reading the key before building an object lets an existing row be found
                        // and reused.
                        var key = GameConfigGoodluckChickfriutLineSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckChickfriutLineSetting tableLine;
                        if (!_dict.TryGetValue(key, out tableLine))
                        {
                            tableLine = new GameConfigGoodluckChickfriutLineSetting(row);
                            _dict[tableLine.ID] = tableLine;
                        }
                        else
                        {
                            if (throwWhenDuplicatePrimaryKey)
                                throw new Exception($"DuplicateKey, Class: {GetType().Name}, File: {path}, Key: {key}");
                            // Reparses into the existing object, so its line_rule changes in place
                            // and every holder of that reference sees the new rule.
                            tableLine.Reload(row);
                        }
                    }
                }
            }
            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            // Listeners run after every load, including the first one from GetInstance. An
            // exception from a listener leaves the count raised and skips the log line.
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
            // Returns the dictionary's own enumerator, so adding a key through a reload before
            // enumeration ends makes MoveNext throw.
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// 根据主主键获取数据
        /// </summary>
        /// <returns></returns>
        public static GameConfigGoodluckChickfriutLineSetting Get(int primaryKey)
        {
            GameConfigGoodluckChickfriutLineSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
                return setting;
            // Null marks an unknown ID.
            return null;
        }
        #endregion
    }

    /// <summary>
    /// 单个配置
    /// </summary>
    public class GameConfigGoodluckChickfriutLineSetting : TableML.TableRowFieldParser
    {
        internal GameConfigGoodluckChickfriutLineSetting(TableML.TableFileRow row)
        {
            Reload(row);
        }

        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; private set; }

        /// <summary>
        /// 线条规则
        /// </summary>
        public string line_rule { get; private set; }

        internal void Reload(TableML.TableFileRow row)
        {
            // line_rule is kept as the raw text of column 1; interpreting it is left to callers.
            ID = Get_int(row.Values[0], "");
            line_rule = Get_string(row.Values[1], "");
        }

        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            // The row is used as its own parser, so no setting object is needed to read the key.
            var _tableParser = (TableML.TableRowFieldParser)row;
            var key = _tableParser.Get_int(row.Values[0], "");
            return key;
        }
    }



}
