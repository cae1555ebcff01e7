/*
 * Keeps the eqpt_qc table in memory as GameConfigEqptQcSetting rows keyed by their first-column
 * integer. A single GameConfigEqptQcSettings instance loads itself on the first GetInstance call,
 * which also backs the static Get, GetAll and GetEnumerator helpers. ReloadAll and
 * ReloadAllWithString load again without the duplicate-key check. The row class's Reload parses
 * each loaded row, and the constructor calls it too.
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
    public class GameConfigEqptQcSettings : IReloadableSettings
    {
        internal static GameConfigEqptQcSettings _instance = new GameConfigEqptQcSettings();

        public static readonly string[] TabFilePaths = new string[]
        {

                ("GameConfig/eqpt_qc.k")
        };

        public static System.Action OnReload;


        Dictionary<int, GameConfigEqptQcSetting> _dict = new Dictionary<int, GameConfigEqptQcSetting>();

        private GameConfigEqptQcSettings()
        {
        }


        public static int ReloadCount { get; private set; }

        /// <summary>
        /// Every static accessor below goes through here, so the first lookup of any kind starts
        /// the load.
        /// </summary>
        public static GameConfigEqptQcSettings GetInstance()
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
                // The using block disposes the table file once its rows are read; a non-null
                // customContent is parsed from the string instead of asking SettingModule for the
                // path.
                using (TableML.TableFile tableFile = (customContent == null) ? SettingModule.Get(tabPath) : TableML.TableFile.LoadFromString(new string[] { customContent }))
                {
                    foreach (TableML.TableFileRow row in tableFile)
                    {
                        int key = GameConfigEqptQcSetting.ParsePrimaryKey(row);
                        GameConfigEqptQcSetting item;
                        if (!_dict.TryGetValue(key, out item))
                        {
                            item = new GameConfigEqptQcSetting(row);
                            _dict[item.ID] = item;
                        }
                        else
                        {
                            // Only GetInstance passes true, and only while ReloadCount is 0. On
                            // lenient loads, a key repeated within the same content is re-parsed
                            // into the same object, so the last such row wins.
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
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        public static IEnumerable GetAll()
        {
            // Being an iterator, this body and its GetInstance call run on the first MoveNext, not
            // when GetAll is called. Adding a new key to _dict while this enumeration is open
            // makes the dictionary enumerator throw on its next step.
            foreach (var row in GetInstance()._dict.Values)
                yield return row;
        }

        public static IEnumerator GetEnumerator()
        {
            return (IEnumerator)GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// A missing key shows up as null rather than an exception.
        /// </summary>
        public static GameConfigEqptQcSetting Get(int primaryKey)
        {
            GameConfigEqptQcSetting row;
            if (GetInstance()._dict.TryGetValue(primaryKey, out row))
                return row;
            return null;
        }

    }
}

namespace AppSettings
{
    public class GameConfigEqptQcSetting : TableML.TableRowFieldParser
    {

        internal GameConfigEqptQcSetting(TableML.TableFileRow row)
        {
            Reload(row);
        }

            /// <summary>
            /// ID(int)
            /// </summary>
    	public int ID { get; private set; }

            /// <summary>
            /// 装备等级(int)
            /// </summary>
    	public int equip_lvl { get; private set; }

            /// <summary>
            /// 品质(int)
            /// </summary>
    	public int quality { get; private set; }


        /// <summary>
        /// Fields are read by position, columns 0 to 2. ID is re-read too, and since the key came
        /// from the same column it stays equal to the dictionary key.
        /// </summary>
        internal void Reload(TableML.TableFileRow row)
        {
               ID = row.Get_int(row.Values[0], "");
               equip_lvl = row.Get_int(row.Values[1], "");
               quality = row.Get_int(row.Values[2], "");

        }


        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            int primaryKey = row.Get_int(row.Values[0], "");
            return primaryKey;
        }

    }
}
