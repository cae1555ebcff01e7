/*
 * Reads one tab file of three-column rows into a dictionary keyed by column 0 and exposes it
 * through one shared instance. The first call to GetInstance, or to any static lookup, loads the
 * rows and throws if a key repeats. ReloadAll and ReloadAllWithString load again without that
 * check, refilling rows already present and adding new ones. Row objects keep their identity
 * across reloads, since only their properties are rewritten.
 */
using System;
using System.Collections.Generic;
using TableML;
using KProtocol;
using KEngine;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigGoldLaohuSettings : IReloadableSettings
    {
        /// <summary>
        /// Each path is read in turn into the same map, so a key appearing in more than one file
        /// would count as a repeat.
        /// </summary>
        public readonly static string[] TabFilePaths = { "GameConfig/gold_laohu.k" };
        
        /// <summary>
        /// Nothing removes entries, so after a reload Count still includes keys that have left the
        /// file.
        /// </summary>
        private Dictionary<int, GameConfigGoldLaohuSetting> _dict = new Dictionary<int, GameConfigGoldLaohuSetting>();
        
        public static int ReloadCount { get; private set; }
        public static Action OnReload;

        /// <summary>
        /// Created by the static initializer but empty until the first load.
        /// </summary>
        internal static GameConfigGoldLaohuSettings _instance = new GameConfigGoldLaohuSettings();
        private GameConfigGoldLaohuSettings() { }
        public static GameConfigGoldLaohuSettings GetInstance()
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
        /// The string is parsed once per entry in TabFilePaths; with the single path here, that is
        /// once.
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

                using (table)
                {
                    foreach (var row in table)
                    {
                        // The key is read before any row object exists, so a known key is refilled
                        // rather than rebuilt.
                        var primaryKey = GameConfigGoldLaohuSetting.ParsePrimaryKey(row);

                        GameConfigGoldLaohuSetting item;
                        if (!_dict.TryGetValue(primaryKey, out item))
                        {
                            item = new GameConfigGoldLaohuSetting(row);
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
        /// Hands out the live dictionary enumerator; adding a key through a reload during
        /// enumeration makes it throw on the next MoveNext.
        /// </summary>
        public static System.Collections.IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }
        
        /// <summary>
        /// Calls GetInstance, so the first lookup may load the file; absent keys give null.
        /// </summary>
        public static GameConfigGoldLaohuSetting Get(int primaryKey)
        {
            GameConfigGoldLaohuSetting config;
            if (GetInstance()._dict.TryGetValue(primaryKey, out config))
            {
                return config;
            }
            return null;
        }
    }
    

    /// <summary>
    /// GameConfigGoldLaohuSetting表: (name:)
    /// </summary>
    public class GameConfigGoldLaohuSetting : TableRowFieldParser
    {
        /// <summary>
        /// Built only by the loader, which passes each new row here.
        /// </summary>
        internal GameConfigGoldLaohuSetting(TableFileRow row) {
            Reload(row);
        }

        /// <summary>
        /// 序号
        /// </summary>
        public int ID { get; private set; }
        /// <summary>
        /// 图标
        /// </summary>
        public string icon { get; private set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string des { get; private set; }

        /// <summary>
        /// Columns 0 to 2 are read by position: the int ID, then icon and des as strings.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            ID = Get_int(row.Values[0], String.Empty);
            icon = Get_string(row.Values[1], String.Empty);
            des = Get_string(row.Values[2], String.Empty);
        }
        
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var key = Get_int(row.Values[0], String.Empty);
            return key;
        }
    }
}
