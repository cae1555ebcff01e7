/*
 * Loads a nine-column tab file into a dictionary of row objects keyed by the int in column 0 and
 * shares it through one instance. GetInstance runs a strict load on first use, failing if a key
 * repeats, and every static lookup goes through it. ReloadAll and ReloadAllWithString re-read
 * later, refilling existing rows in place and adding new keys without removing old ones. Each row
 * object parses its own columns into ints, floats and a string.
 */
using System;
using System.Collections.Generic;
using TableML;
using KProtocol;
using KEngine;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigGoldWeaponSettings : IReloadableSettings
    {
        public readonly static string[] TabFilePaths = { "GameConfig/gold_weapon.k" };
        
        /// <summary>
        /// Grows or is updated on each load but never shrinks, so Count covers every key seen since
        /// the first load.
        /// </summary>
        private Dictionary<int, GameConfigGoldWeaponSetting> _dict = new Dictionary<int, GameConfigGoldWeaponSetting>();
        
        /// <summary>
        /// Also the guard for lazy loading: GetInstance loads only while this is 0.
        /// </summary>
        public static int ReloadCount { get; private set; }
        public static Action OnReload;

        internal static GameConfigGoldWeaponSettings _instance = new GameConfigGoldWeaponSettings();
        private GameConfigGoldWeaponSettings() { }
        /// <summary>
        /// Example: the first call, with ReloadCount at 0, loads the file and raises the count to
        /// 1; later calls return the same instance without reading.
        /// </summary>
        public static GameConfigGoldWeaponSettings GetInstance()
        {
            if (ReloadCount == 0)
            {
                _instance._ReloadAll(true);
            }
            return _instance;
        }

        public int Count
        {
            get
            {
                return _dict.Count;
            }
        }

        public void ReloadAll()
        {
            _ReloadAll(false);
        }
        /// <summary>
        /// With customContent set, the string is parsed once per path, which is once here, and
        /// SettingModule is not read.
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            _ReloadAll(false, context);
        }
        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i = 0; i < TabFilePaths.Length; i++)
            {
                string tabFile = TabFilePaths[i];
                TableFile table;
                if (customContent == null)
                {
                    table = SettingModule.Get(tabFile);
                }
                else
                {
                    table = TableFile.LoadFromString(customContent);
                }

                // Disposed after every row is parsed, including when a duplicate key throws inside
                // the block.
                using (table)
                {
                    foreach (var row in table)
                    {
                        var primaryKey = GameConfigGoldWeaponSetting.ParsePrimaryKey(row);

                        GameConfigGoldWeaponSetting item;
                        if (!_dict.TryGetValue(primaryKey, out item))
                        {
                            item = new GameConfigGoldWeaponSetting(row);
                            _dict[item.ID] = item;
                        }
                        else
                        {
                            // 如果是加载的时候，抛出相同key的错误
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, tabFile, primaryKey));
                            }

                            // 如果不是加载的时候。重复Reload同样的内容，视为覆盖
                            item.Reload(row);
                        }
                    }
                }
            }
            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            // Runs for lazy and explicit loads alike; listeners are static and stay attached
            // across reloads.
            if (OnReload != null) OnReload();
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        public static System.Collections.IEnumerable GetAll()
        {
            foreach (var row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        /// <summary>
        /// The live dictionary enumerator; if a reload adds a key mid-enumeration, its next
        /// MoveNext throws.
        /// </summary>
        public static System.Collections.IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }
        
        /// <summary>
        /// Null for an unknown key; the call may itself trigger the first load.
        /// </summary>
        public static GameConfigGoldWeaponSetting Get(int primaryKey)
        {
            GameConfigGoldWeaponSetting config;
            if (GetInstance()._dict.TryGetValue(primaryKey, out config))
            {
                return config;
            }
            return null;
        }
    }
    

    /// <summary>
    /// GameConfigGoldWeaponSetting表: (name:)
    /// </summary>
    public class GameConfigGoldWeaponSetting : TableRowFieldParser
    {
        /// <summary>
        /// Only the loader builds rows; all fields come from Reload.
        /// </summary>
        internal GameConfigGoldWeaponSetting(TableFileRow row) {
            Reload(row);
        }

        /// <summary>
        /// 序号
        /// </summary>
        public int ID { get; private set; }
        /// <summary>
        /// 普通姻缘值
        /// </summary>
        public float fate { get; private set; }
        /// <summary>
        /// 蓝色姻缘值
        /// </summary>
        public float fate1 { get; private set; }
        /// <summary>
        /// 普通权重
        /// </summary>
        public float weight { get; private set; }
        /// <summary>
        /// 蓝色权重
        /// </summary>
        public float weight1 { get; private set; }
        /// <summary>
        /// 解锁钻石
        /// </summary>
        public float lock_gold { get; private set; }
        /// <summary>
        /// 名字
        /// </summary>
        public string name { get; private set; }
        /// <summary>
        /// 获得概率
        /// </summary>
        public float ratio { get; private set; }
        /// <summary>
        /// 获得钻石数
        /// </summary>
        public int gold_value { get; private set; }

        /// <summary>
        /// Positional: 0 is ID; 1 to 5 are the floats fate, fate1, weight, weight1 and lock_gold; 6
        /// is name; 7 is ratio as a float; 8 is gold_value as an int. Adding or moving a column
        /// means changing these indexes.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            ID = Get_int(row.Values[0], String.Empty);
            fate = Get_float(row.Values[1], String.Empty);
            fate1 = Get_float(row.Values[2], String.Empty);
            weight = Get_float(row.Values[3], String.Empty);
            weight1 = Get_float(row.Values[4], String.Empty);
            lock_gold = Get_float(row.Values[5], String.Empty);
            name = Get_string(row.Values[6], String.Empty);
            ratio = Get_float(row.Values[7], String.Empty);
            gold_value = Get_int(row.Values[8], String.Empty);
        }
        
        /// <summary>
        /// Must match the ID read in Reload, because the loader looks rows up by this key and
        /// stores them under item.ID.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var key = Get_int(row.Values[0], String.Empty);
            return key;
        }
    }
}
