/*
 * Loads the eqpt_parts table into a dictionary keyed by the integer in each row's first column,
 * and serves lookups from it. GameConfigEqptPartsSettings holds one shared instance, and its first
 * GetInstance call runs _ReloadAll. _ReloadAll reads rows from SettingModule or from a passed
 * string, builds a GameConfigEqptPartsSetting for each new key and re-parses existing ones in
 * place. The row class turns one TableFileRow into typed properties by column position, and
 * ParsePrimaryKey reads the same first column so the key can be checked before a row object is
 * made. After each load any static OnReload callback runs.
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
    public class GameConfigEqptPartsSettings : IReloadableSettings
    {
        /// <summary>
        /// Created during type initialization but empty until the first GetInstance or ReloadAll
        /// call fills _dict; the private constructor keeps this the one instance.
        /// </summary>
        internal static GameConfigEqptPartsSettings _instance = new GameConfigEqptPartsSettings();

        public static readonly string[] TabFilePaths = new string[]
        {

                ("GameConfig/eqpt_parts.k")
        };

        public static System.Action OnReload;


        /// <summary>
        /// Never cleared: a reload adds new keys and updates existing entries in place, so a key
        /// missing from new content keeps its old row.
        /// </summary>
        Dictionary<int, GameConfigEqptPartsSetting> _dict = new Dictionary<int, GameConfigEqptPartsSetting>();

        private GameConfigEqptPartsSettings()
        {
        }


        public static int ReloadCount { get; private set; }

        public static GameConfigEqptPartsSettings GetInstance()
        {
            // ReloadCount is 0 only until a load has finished, so this is the lazy first load, and
            // it checks for repeated keys. If it throws, the count stays 0 and the next call loads
            // again into the same dictionary.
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
            // The string replaces the file for every path in TabFilePaths; with the one path here
            // the content is parsed once.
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
                        int key = GameConfigEqptPartsSetting.ParsePrimaryKey(row);
                        GameConfigEqptPartsSetting item;
                        if (!_dict.TryGetValue(key, out item))
                        {
                            item = new GameConfigEqptPartsSetting(row);
                            // The key above and item.ID both come from column 0, so this stores
                            // the row under the same key TryGetValue missed.
                            _dict[item.ID] = item;
                        }
                        else
                        {
                            if (throwWhenDuplicatePrimaryKey)
                                throw new System.Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, tabPath, key));
                            // Updating the existing object rather than replacing it means callers
                            // that kept a reference from Get see the new values. Example: with
                            // keys 1 and 2 loaded, content holding 2 and 3 leaves 1 unchanged,
                            // updates 2, adds 3, and Count becomes 3.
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
            return (IEnumerator)GetInstance()._dict.Values.GetEnumerator();
        }

        public static GameConfigEqptPartsSetting Get(int primaryKey)
        {
            GameConfigEqptPartsSetting row;
            if (GetInstance()._dict.TryGetValue(primaryKey, out row))
                return row;
            return null;
        }

    }
}

namespace AppSettings
{
    public class GameConfigEqptPartsSetting : TableML.TableRowFieldParser
    {

        internal GameConfigEqptPartsSetting(TableML.TableFileRow row)
        {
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
            /// 图标(string)
            /// </summary>
    	public string icon { get; private set; }

            /// <summary>
            /// 攻击力百分比(float)
            /// </summary>
    	public float atk_pec { get; private set; }

            /// <summary>
            /// 攻击力固定值(float)
            /// </summary>
    	public float atk_lvl { get; private set; }

            /// <summary>
            /// 暴击率百分比(float)
            /// </summary>
    	public float crit_pec { get; private set; }

            /// <summary>
            /// 暴击率固定值(float)
            /// </summary>
    	public float crit_lvl { get; private set; }

            /// <summary>
            /// 暴击伤害百分比(float)
            /// </summary>
    	public float crit_hit_pec { get; private set; }

            /// <summary>
            /// 暴击伤害固定值(float)
            /// </summary>
    	public float crit_hit_lvl { get; private set; }

            /// <summary>
            /// 技能伤害百分比(float)
            /// </summary>
    	public float skill_pec { get; private set; }

            /// <summary>
            /// 技能伤害固定值(float)
            /// </summary>
    	public float skill_lvl { get; private set; }

            /// <summary>
            /// 最大等级(float)
            /// </summary>
    	public float max_lvl { get; private set; }


        /// <summary>
        /// Reads fixed column positions 0 to 11, so the table's column order must match this list;
        /// the constructor and later reloads both use it.
        /// </summary>
        internal void Reload(TableML.TableFileRow row)
        {
               ID = row.Get_int(row.Values[0], "");
               name = row.Get_string(row.Values[1], "");
               icon = row.Get_string(row.Values[2], "");
               atk_pec = row.Get_float(row.Values[3], "");
               atk_lvl = row.Get_float(row.Values[4], "");
               crit_pec = row.Get_float(row.Values[5], "");
               crit_lvl = row.Get_float(row.Values[6], "");
               crit_hit_pec = row.Get_float(row.Values[7], "");
               crit_hit_lvl = row.Get_float(row.Values[8], "");
               skill_pec = row.Get_float(row.Values[9], "");
               skill_lvl = row.Get_float(row.Values[10], "");
               max_lvl = row.Get_float(row.Values[11], "");

        }


        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            int primaryKey = row.Get_int(row.Values[0], "");
            return primaryKey;
        }

    }
}
