/*
 * Reads the special table, pairs of an int ID and a rate string, from one tab file into a
 * dictionary on a single instance. GetInstance loads it the first time with duplicate keys
 * rejected, and static Get, GetAll and GetEnumerator read through it. ReloadAll and
 * ReloadAllWithString reparse matching rows in place and append new ones. A completed load raises
 * ReloadCount, calls OnReload and logs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigGoodluckChickfriutSpecialSettings : IReloadableSettings
    {
        public static Action OnReload;

        private GameConfigGoodluckChickfriutSpecialSettings()
        {
        }

        /// <summary>
        /// Gets the reload count.
        /// </summary>
        /// <value>The reload count.</value>
        public static int ReloadCount { get; private set; }
        /// <summary>
        /// The private constructor leaves this as the sole instance, created before any data is
        /// loaded.
        /// </summary>
        internal static GameConfigGoodluckChickfriutSpecialSettings _instance = new GameConfigGoodluckChickfriutSpecialSettings();
        public static readonly string[] TabFilePaths = new string[] { @"GameConfig/goodluck_chickfriut_special.k" };
        private Dictionary<int, GameConfigGoodluckChickfriutSpecialSetting> _dict = new Dictionary<int, GameConfigGoodluckChickfriutSpecialSetting>();

        #region 方法重载
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <returns>The instance.</returns>
        public static GameConfigGoodluckChickfriutSpecialSettings GetInstance()
        {
            // Loading is keyed only on ReloadCount, so whichever load completes first, strict or
            // lenient, is the only one this check waits for.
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
            // Updates the existing objects, so listeners and holders of earlier references see the
            // new rate values.
            _ReloadAll(false);
        }

        /// <summary>
        /// Reloads all with string.
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            // The same merge as ReloadAll, but the rows come from the given text rather than the
            // file.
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
                // SettingModule.Get reads the file at path; otherwise
                // TableML.TableFile.LoadFromString parses the supplied text.
                using (var tabFile = customContent == null? SettingModule.Get(path) : TableML.TableFile.LoadFromString(customContent))
                {
                    foreach (var row in tabFile)
                    {
                        var key = GameConfigGoodluckChickfriutSpecialSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckChickfriutSpecialSetting tableLine;
                        // TryGetValue decides between the two branches: a new ID builds an object,
                        // a known one updates it.
                        if (!_dict.TryGetValue(key, out tableLine))
                        {
                            tableLine = new GameConfigGoodluckChickfriutSpecialSetting(row);
                            _dict[tableLine.ID] = tableLine;
                        }
                        else
                        {
                            // A throw here ends the load early. ReloadCount stays unchanged and
                            // OnReload is not called.
                            if (throwWhenDuplicatePrimaryKey)
                                throw new Exception($"DuplicateKey, Class: {GetType().Name}, File: {path}, Key: {key}");
                            tableLine.Reload(row);
                        }
                    }
                }
            }
            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            // Listeners fire on every successful load, including the first one triggered by a
            // read.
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
            // Lazy: nothing loads until the first MoveNext, and items arrive as object needing a
            // cast.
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
            // Loads on call if needed, then hands back the live values enumerator.
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// 根据主主键获取数据
        /// </summary>
        /// <returns></returns>
        public static GameConfigGoodluckChickfriutSpecialSetting Get(int primaryKey)
        {
            GameConfigGoodluckChickfriutSpecialSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
                return setting;
            // Absent IDs return null.
            return null;
        }
        #endregion
    }

    /// <summary>
    /// 单个配置
    /// </summary>
    public class GameConfigGoodluckChickfriutSpecialSetting : TableML.TableRowFieldParser
    {
        internal GameConfigGoodluckChickfriutSpecialSetting(TableML.TableFileRow row)
        {
            Reload(row);
        }

        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; private set; }

        /// <summary>
        /// 概率
        /// </summary>
        public string rate { get; private set; }

        internal void Reload(TableML.TableFileRow row)
        {
            ID = Get_int(row.Values[0], "");
            // rate is kept as the raw string from column 1; its format is handled by callers.
            rate = Get_string(row.Values[1], "");
        }

        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            var _tableParser = (TableML.TableRowFieldParser)row;
            // Parses column 0 as Reload does for ID, so this key always matches the stored ID.
            var key = _tableParser.Get_int(row.Values[0], "");
            return key;
        }
    }



}
