/*
 * Holds the friut_bet table as GameConfigFriutBetSetting objects in a dictionary keyed by each
 * row's first column. The settings class is a lazily loaded single instance: GetInstance loads on
 * first use with a strict duplicate-key check. ReloadAll and ReloadAllWithString reload leniently
 * from SettingModule or from supplied text. Each row object parses six columns in its Reload, and
 * listeners on the static OnReload run after every load.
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
    public class GameConfigFriutBetSettings : IReloadableSettings
    {
        internal static GameConfigFriutBetSettings _instance = new GameConfigFriutBetSettings();

        public static readonly string[] TabFilePaths = new string[]
        {

                ("GameConfig/friut_bet.k")
        };

        /// <summary>
        /// A static delegate invoked after each completed load, the first lazy one included;
        /// assigning with = rather than += drops earlier subscribers.
        /// </summary>
        public static System.Action OnReload;


        Dictionary<int, GameConfigFriutBetSetting> _dict = new Dictionary<int, GameConfigFriutBetSetting>();

        private GameConfigFriutBetSettings()
        {
        }


        public static int ReloadCount { get; private set; }

        public static GameConfigFriutBetSettings GetInstance()
        {
            if (ReloadCount == 0)
                _instance._ReloadAll(true);
            return _instance;
        }

        /// <summary>
        /// Unlike the static accessors, this does not start a load; reached through _instance
        /// before any load, it reports 0.
        /// </summary>
        public int Count { get { return _dict.Count; } }

        public void ReloadAll()
        {
            _ReloadAll(false);
        }

        public void ReloadAllWithString(string context)
        {
            // Passes false, so a reload from text that repeats a key is accepted, and the later
            // row's values win.
            _ReloadAll(false, context);
        }

        void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i = 0; i < TabFilePaths.Length; i++)
            {
                string tabPath = TabFilePaths[i];
                using (TableML.TableFile tableFile = (customContent == null) ? SettingModule.Get(tabPath) : TableML.TableFile.LoadFromString(new string[] { customContent }))
                {
                    foreach (TableML.TableFileRow row in tableFile)
                    {
                        int key = GameConfigFriutBetSetting.ParsePrimaryKey(row);
                        GameConfigFriutBetSetting item;
                        // The first sight of a key builds a new object; a key already present is
                        // re-parsed into the object callers may already hold.
                        if (!_dict.TryGetValue(key, out item))
                        {
                            item = new GameConfigFriutBetSetting(row);
                            _dict[item.ID] = item;
                        }
                        else
                        {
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
            foreach (var row in GetInstance()._dict.Values)
                yield return row;
        }

        public static IEnumerator GetEnumerator()
        {
            // Unlike GetAll, this calls GetInstance immediately and hands out the dictionary's own
            // value enumerator, boxed as the non-generic interface.
            return (IEnumerator)GetInstance()._dict.Values.GetEnumerator();
        }

        public static GameConfigFriutBetSetting Get(int primaryKey)
        {
            GameConfigFriutBetSetting row;
            if (GetInstance()._dict.TryGetValue(primaryKey, out row))
                return row;
            return null;
        }

    }
}

namespace AppSettings
{
    public class GameConfigFriutBetSetting : TableML.TableRowFieldParser
    {

        internal GameConfigFriutBetSetting(TableML.TableFileRow row)
        {
            Reload(row);
        }

            /// <summary>
            /// ID(int)
            /// </summary>
    	public int ID { get; private set; }

            /// <summary>
            /// 金币(int)
            /// </summary>
    	public int gold_bet { get; private set; }

            /// <summary>
            /// 权重百分比1(float)
            /// </summary>
    	public float rate1 { get; private set; }

            /// <summary>
            /// 权重百分比2(float)
            /// </summary>
    	public float rate2 { get; private set; }

            /// <summary>
            /// 权重百分比3(float)
            /// </summary>
    	public float rate3 { get; private set; }

            /// <summary>
            /// VIP等级(int)
            /// </summary>
    	public int vip_lvl { get; private set; }


        /// <summary>
        /// Columns 0 to 5 are read in order; a row whose cells are 4, 100, 0.5, 0.3, 0.2 and 1
        /// gives ID 4, gold_bet 100, rate1 0.5, rate2 0.3, rate3 0.2 and vip_lvl 1.
        /// </summary>
        internal void Reload(TableML.TableFileRow row)
        {
               ID = row.Get_int(row.Values[0], "");
               gold_bet = row.Get_int(row.Values[1], "");
               rate1 = row.Get_float(row.Values[2], "");
               rate2 = row.Get_float(row.Values[3], "");
               rate3 = row.Get_float(row.Values[4], "");
               vip_lvl = row.Get_int(row.Values[5], "");

        }


        /// <summary>
        /// Reads the same column as ID, separately, so _ReloadAll can look up the dictionary before
        /// constructing or reloading a row.
        /// </summary>
        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            int primaryKey = row.Get_int(row.Values[0], "");
            return primaryKey;
        }

    }
}
