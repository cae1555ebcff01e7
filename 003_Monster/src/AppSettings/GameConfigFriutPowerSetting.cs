/*
 * Loads friut_power into GameConfigFriutPowerSetting objects keyed by column 0, and serves them
 * through static lookup and enumeration on one GameConfigFriutPowerSettings instance. The first
 * access through GetInstance loads strictly. Later reload calls re-parse matching rows into their
 * existing objects and add unseen keys, then fire OnReload and log the row and load counts. Each
 * row keeps nine values read by position, with rate1, rate2 and icon left as strings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using KEngine;
using AppSettings;
using KEngine.Modules;
using KEngine.Events;

namespace AppSettings
{
    /// <summary>
    /// Settings类，具备加载和重加载的功能
    /// </summary>
    public class GameConfigFriutPowerSettings : IReloadableSettings
    {
        internal static GameConfigFriutPowerSettings _instance = new GameConfigFriutPowerSettings();

        public static readonly string[] TabFilePaths = new string[]
        {

                ("GameConfig/friut_power.k")
        };

        /// <summary>
        /// Invoked with no arguments after each load, including the lazy first one, so listeners
        /// re-read the table themselves.
        /// </summary>
        public static System.Action OnReload;


        Dictionary<int, GameConfigFriutPowerSetting> _dict = new Dictionary<int, GameConfigFriutPowerSetting>();

        private GameConfigFriutPowerSettings()
        {
        }


        public static int ReloadCount { get; private set; }

        public static GameConfigFriutPowerSettings GetInstance()
        {
            if (ReloadCount == 0)
                _instance._ReloadAll(true);
            return _instance;
        }

        public int Count { get { return _dict.Count; } }

        public void ReloadAll()
        {
            _ReloadAll(false);
        }

        public void ReloadAllWithString(string context)
        {
            _ReloadAll(false, context);
        }

        void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i = 0; i < TabFilePaths.Length; i++)
            {
                string tabPath = TabFilePaths[i];
                // The table file is disposed at the end of the using block, after all rows have
                // been copied into row objects.
                using (TableML.TableFile tableFile = (customContent == null) ? SettingModule.Get(tabPath) : TableML.TableFile.LoadFromString(new string[] { customContent }))
                {
                    foreach (TableML.TableFileRow row in tableFile)
                    {
                        int key = GameConfigFriutPowerSetting.ParsePrimaryKey(row);
                        GameConfigFriutPowerSetting item;
                        if (!_dict.TryGetValue(key, out item))
                        {
                            item = new GameConfigFriutPowerSetting(row);
                            _dict[item.ID] = item;
                        }
                        else
                        {
                            // With true, the load fails on a repeated key. Example: rows with keys
                            // 1, 2, 2 throw at the third row; keys 1 and 2 remain in _dict,
                            // ReloadCount stays 0 and OnReload is not called.
                            if (throwWhenDuplicatePrimaryKey)
                                throw new System.Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, tabPath, key));
                            item.Reload(row);
                        }
                    }
                }
            }
            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ++ReloadCount;
            if (OnReload != null) OnReload();
            // Logs the type, the dictionary size after merging and the new ReloadCount.
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        public static IEnumerable GetAll()
        {
            foreach (var row in GetInstance()._dict.Values)
                yield return row;
        }

        /// <summary>
        /// Starts the load at call time, whereas GetAll defers it to the first MoveNext.
        /// </summary>
        public static IEnumerator GetEnumerator()
        {
            return (IEnumerator)GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Get loads the table on demand, so the first lookup can throw the duplicate-key exception
        /// from the first load.
        /// </summary>
        public static GameConfigFriutPowerSetting Get(int primaryKey)
        {
            GameConfigFriutPowerSetting row;
            if (GetInstance()._dict.TryGetValue(primaryKey, out row))
                return row;
            return null;
        }

    }
}

namespace AppSettings
{
    public class GameConfigFriutPowerSetting : TableML.TableRowFieldParser
    {

        internal GameConfigFriutPowerSetting(TableML.TableFileRow row)
        {
            // Fills every property through Reload, so a new row and a reloaded one are parsed the
            // same way.
            Reload(row);
        }

            /// <summary>
            /// ID(int)
            /// </summary>
    	public int ID { get; private set; }

            /// <summary>
            /// 名称(string)
            /// </summary>
    	public string name { get; private set; }

            /// <summary>
            /// 产生2倍概率(int)
            /// </summary>
    	public int power2 { get; private set; }

            /// <summary>
            /// 产生3倍概率(int)
            /// </summary>
    	public int power3 { get; private set; }

            /// <summary>
            /// 产生4倍概率(int)
            /// </summary>
    	public int power4 { get; private set; }

            /// <summary>
            /// 产生5倍概率(int)
            /// </summary>
    	public int power5 { get; private set; }

            /// <summary>
            /// 权重百分比1(string)
            /// </summary>
    	public string rate1 { get; private set; }

            /// <summary>
            /// 权重百分比2(string)
            /// </summary>
    	public string rate2 { get; private set; }

            /// <summary>
            /// 图标(string)
            /// </summary>
    	public string icon { get; private set; }


        /// <summary>
        /// Column positions 0 to 8 are fixed: columns 2 to 5 are read as integers into power2
        /// through power5, and columns 6 to 8 as strings. Example: a row whose cells 2 to 5 read
        /// 10, 5, 2 and 1 gives power2 10, power3 5, power4 2 and power5 1.
        /// </summary>
        internal void Reload(TableML.TableFileRow row)
        {
               ID = row.Get_int(row.Values[0], "");
               name = row.Get_string(row.Values[1], "");
               power2 = row.Get_int(row.Values[2], "");
               power3 = row.Get_int(row.Values[3], "");
               power4 = row.Get_int(row.Values[4], "");
               power5 = row.Get_int(row.Values[5], "");
               rate1 = row.Get_string(row.Values[6], "");
               rate2 = row.Get_string(row.Values[7], "");
               icon = row.Get_string(row.Values[8], "");

        }


        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            int primaryKey = row.Get_int(row.Values[0], "");
            return primaryKey;
        }

    }
}
