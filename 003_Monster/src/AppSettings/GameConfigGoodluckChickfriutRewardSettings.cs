/*
 * Turns the reward table's tab file into int-keyed row objects held by one instance, and answers
 * static lookups by ID or over all rows. GetInstance performs the first load strictly, so a
 * repeated key throws. ReloadAll rereads the file and ReloadAllWithString parses supplied text
 * instead, both updating matching rows in place and adding new ones. Each finished load increments
 * ReloadCount, invokes OnReload and logs the resulting row count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigGoodluckChickfriutRewardSettings : IReloadableSettings
    {
        public static Action OnReload;

        private GameConfigGoodluckChickfriutRewardSettings()
        {
        }

        /// <summary>
        /// Gets the reload count.
        /// </summary>
        /// <value>The reload count.</value>
        public static int ReloadCount { get; private set; }
        /// <summary>
        /// Single shared instance; its dictionary is the only copy of the rows.
        /// </summary>
        internal static GameConfigGoodluckChickfriutRewardSettings _instance = new GameConfigGoodluckChickfriutRewardSettings();
        public static readonly string[] TabFilePaths = new string[] { @"GameConfig/goodluck_chickfriut_reward.k" };
        /// <summary>
        /// Grows by one entry for each distinct ID ever loaded; no code path clears it.
        /// </summary>
        private Dictionary<int, GameConfigGoodluckChickfriutRewardSetting> _dict = new Dictionary<int, GameConfigGoodluckChickfriutRewardSetting>();

        #region 方法重载
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <returns>The instance.</returns>
        public static GameConfigGoodluckChickfriutRewardSettings GetInstance()
        {
            // Any public accessor reaching here before a load pays for the full file parse on that
            // call.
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
            // Keeps all stored objects and reparses those whose ID reappears, rather than building
            // a fresh dictionary.
            _ReloadAll(false);
        }

        /// <summary>
        /// Reloads all with string.
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            // Accepts text in the same table layout as the file. Because rows are merged, text
            // holding only a few IDs updates just those.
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
                // Disposal at the end of the block happens for either source, even when a
                // duplicate key throws mid-loop.
                using (var tabFile = customContent == null? SettingModule.Get(path) : TableML.TableFile.LoadFromString(customContent))
                {
                    foreach (var row in tabFile)
                    {
                        var key = GameConfigGoodluckChickfriutRewardSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckChickfriutRewardSetting tableLine;
                        // The first occurrence of a key creates the object; any later occurrence,
                        // in this load or a later one, reaches the else branch.
                        if (!_dict.TryGetValue(key, out tableLine))
                        {
                            tableLine = new GameConfigGoodluckChickfriutRewardSetting(row);
                            _dict[tableLine.ID] = tableLine;
                        }
                        else
                        {
                            // The message names the class, path and key. This branch throws only
                            // during the first load from GetInstance.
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
            // Count here includes rows from earlier loads that the current data may no longer
            // contain.
            KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// 获取全部数据
        /// </summary>
        /// <returns></returns>
        public static IEnumerable GetAll()
        {
            // Items come back as object through the non-generic IEnumerable and must be cast to
            // GameConfigGoodluckChickfriutRewardSetting.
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
            // The returned enumerator walks the live values, so it fails if a reload adds a key
            // before it finishes.
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// 根据主主键获取数据
        /// </summary>
        /// <returns></returns>
        public static GameConfigGoodluckChickfriutRewardSetting Get(int primaryKey)
        {
            GameConfigGoodluckChickfriutRewardSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
                return setting;
            // Null for an unknown ID.
            return null;
        }
        #endregion
    }

    /// <summary>
    /// 单个配置
    /// </summary>
    public class GameConfigGoodluckChickfriutRewardSetting : TableML.TableRowFieldParser
    {
        internal GameConfigGoodluckChickfriutRewardSetting(TableML.TableFileRow row)
        {
            Reload(row);
        }

        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; private set; }

        /// <summary>
        /// 兑换线
        /// </summary>
        public string reward { get; private set; }

        /// <summary>
        /// 权重线
        /// </summary>
        public string weight { get; private set; }

        /// <summary>
        /// 消耗金币兑换
        /// </summary>
        public int gold_cost { get; private set; }

        /// <summary>
        /// 兑换名称
        /// </summary>
        public string des1 { get; private set; }

        /// <summary>
        /// 兑换描述
        /// </summary>
        public string des2 { get; private set; }

        internal void Reload(TableML.TableFileRow row)
        {
            // Fixed positions: ID, reward and weight as strings, gold_cost as int, then des1 and
            // des2 as strings, in columns 0 to 5.
            ID = Get_int(row.Values[0], "");
            reward = Get_string(row.Values[1], "");
            weight = Get_string(row.Values[2], "");
            gold_cost = Get_int(row.Values[3], "");
            des1 = Get_string(row.Values[4], "");
            des2 = Get_string(row.Values[5], "");
        }

        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            // Uses the row itself as the parser, so the key is available before the setting object
            // is built.
            var _tableParser = (TableML.TableRowFieldParser)row;
            var key = _tableParser.Get_int(row.Values[0], "");
            return key;
        }
    }



}
