/*
 * Loads the friut_config table into GameConfigFriutConfigSetting objects indexed by the integer in
 * column 0. GameConfigFriutConfigSettings exposes one instance that fills itself on first access.
 * Reload calls merge new content into the same dictionary instead of rebuilding it, then fire
 * OnReload. Each row object keeps nine typed values, and two of them, rate1 and rate2, stay as raw
 * strings for callers to interpret.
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
    public class GameConfigFriutConfigSettings : IReloadableSettings
    {
        internal static GameConfigFriutConfigSettings _instance = new GameConfigFriutConfigSettings();

        public static readonly string[] TabFilePaths = new string[]
        {

                ("GameConfig/friut_config.k")
        };

        public static System.Action OnReload;


        Dictionary<int, GameConfigFriutConfigSetting> _dict = new Dictionary<int, GameConfigFriutConfigSetting>();

        /// <summary>
        /// Private, so code outside this class cannot make a second table; all the static helpers
        /// share _instance.
        /// </summary>
        private GameConfigFriutConfigSettings()
        {
        }


        /// <summary>
        /// Static, and it counts only completed loads; an exception thrown mid-load skips the
        /// increment.
        /// </summary>
        public static int ReloadCount { get; private set; }

        public static GameConfigFriutConfigSettings GetInstance()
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
                // When customContent is null, each path goes to SettingModule.Get; otherwise the
                // text is wrapped in a one-element array for LoadFromString.
                using (TableML.TableFile tableFile = (customContent == null) ? SettingModule.Get(tabPath) : TableML.TableFile.LoadFromString(new string[] { customContent }))
                {
                    foreach (TableML.TableFileRow row in tableFile)
                    {
                        int key = GameConfigFriutConfigSetting.ParsePrimaryKey(row);
                        GameConfigFriutConfigSetting item;
                        if (!_dict.TryGetValue(key, out item))
                        {
                            item = new GameConfigFriutConfigSetting(row);
                            // Keyed by item.ID, which equals key because both are read from column
                            // 0 of this row.
                            _dict[item.ID] = item;
                        }
                        else
                        {
                            // The exception stops the loop midway: rows read before the duplicate
                            // stay in _dict, and OnReload is not called.
                            if (throwWhenDuplicatePrimaryKey)
                                throw new System.Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, tabPath, key));
                            item.Reload(row);
                        }
                    }
                }
            }
            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ++ReloadCount;
            // Listeners run synchronously before the log line, and an exception from one of them
            // skips the log.
            if (OnReload != null) OnReload();
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        public static IEnumerable GetAll()
        {
            // Yields rows in dictionary order, which is not guaranteed to follow ID order.
            foreach (var row in GetInstance()._dict.Values)
                yield return row;
        }

        public static IEnumerator GetEnumerator()
        {
            return (IEnumerator)GetInstance()._dict.Values.GetEnumerator();
        }

        public static GameConfigFriutConfigSetting Get(int primaryKey)
        {
            GameConfigFriutConfigSetting row;
            // A single TryGetValue lookup; the load happens inside GetInstance if no load has
            // completed yet.
            if (GetInstance()._dict.TryGetValue(primaryKey, out row))
                return row;
            return null;
        }

    }
}

namespace AppSettings
{
    public class GameConfigFriutConfigSetting : TableML.TableRowFieldParser
    {

        /// <summary>
        /// Delegates to Reload, so the first parse and later updates share one code path.
        /// </summary>
        internal GameConfigFriutConfigSetting(TableML.TableFileRow row)
        {
            Reload(row);
        }

            /// <summary>
            /// ID(int)
            /// </summary>
    	public int ID { get; private set; }

            /// <summary>
            /// 奖池分配权重(int)
            /// </summary>
    	public int pot { get; private set; }

            /// <summary>
            /// 初始化池分配权重(int)
            /// </summary>
    	public int pot_start { get; private set; }

            /// <summary>
            /// 控制奖池掉落模式权重(string)
            /// </summary>
    	public string rate1 { get; private set; }

            /// <summary>
            /// 默认掉落权重(string)
            /// </summary>
    	public string rate2 { get; private set; }

            /// <summary>
            /// 控制参数X(float)
            /// </summary>
    	public float par_x { get; private set; }

            /// <summary>
            /// 控制参数A(int)
            /// </summary>
    	public int par_a { get; private set; }

            /// <summary>
            /// 控制参数Z(int)
            /// </summary>
    	public int par_z { get; private set; }

            /// <summary>
            /// 控制参数Y(int)
            /// </summary>
    	public int par_y { get; private set; }


        /// <summary>
        /// Columns 3 and 4 are stored as their raw text; this class neither splits nor parses them.
        /// </summary>
        internal void Reload(TableML.TableFileRow row)
        {
               ID = row.Get_int(row.Values[0], "");
               pot = row.Get_int(row.Values[1], "");
               pot_start = row.Get_int(row.Values[2], "");
               rate1 = row.Get_string(row.Values[3], "");
               rate2 = row.Get_string(row.Values[4], "");
               par_x = row.Get_float(row.Values[5], "");
               par_a = row.Get_int(row.Values[6], "");
               par_z = row.Get_int(row.Values[7], "");
               par_y = row.Get_int(row.Values[8], "");

        }


        /// <summary>
        /// Mirrors the ID read in Reload, giving _ReloadAll a key without building an object.
        /// </summary>
        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            int primaryKey = row.Get_int(row.Values[0], "");
            return primaryKey;
        }

    }
}
