/*
 * Reads friut_line, a two-column table, into GameConfigFriutLineSetting objects keyed by the first
 * column, with the second kept as the line_rule string. The static lookup members of
 * GameConfigFriutLineSettings load the single instance on first use and then answer from its
 * dictionary. Reloads merge into that dictionary and raise OnReload.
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
    public class GameConfigFriutLineSettings : IReloadableSettings
    {
        internal static GameConfigFriutLineSettings _instance = new GameConfigFriutLineSettings();

        public static readonly string[] TabFilePaths = new string[]
        {

                ("GameConfig/friut_line.k")
        };

        public static System.Action OnReload;


        /// <summary>
        /// Keys are column-0 integers, and values are the row objects handed out by Get and GetAll;
        /// reloading updates these objects in place, so references callers already hold stay
        /// current.
        /// </summary>
        Dictionary<int, GameConfigFriutLineSetting> _dict = new Dictionary<int, GameConfigFriutLineSetting>();

        private GameConfigFriutLineSettings()
        {
        }


        /// <summary>
        /// Counts finished loads across ReloadAll, ReloadAllWithString and the lazy first load, so
        /// listeners can read it to tell the first load from later ones.
        /// </summary>
        public static int ReloadCount { get; private set; }

        public static GameConfigFriutLineSettings GetInstance()
        {
            if (ReloadCount == 0)
                _instance._ReloadAll(true);
            return _instance;
        }

        /// <summary>
        /// The number of distinct keys held, including any kept from earlier loads that the latest
        /// content no longer lists.
        /// </summary>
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
                using (TableML.TableFile tableFile = (customContent == null) ? SettingModule.Get(tabPath) : TableML.TableFile.LoadFromString(new string[] { customContent }))
                {
                    foreach (TableML.TableFileRow row in tableFile)
                    {
                        int key = GameConfigFriutLineSetting.ParsePrimaryKey(row);
                        GameConfigFriutLineSetting item;
                        if (!_dict.TryGetValue(key, out item))
                        {
                            item = new GameConfigFriutLineSetting(row);
                            _dict[item.ID] = item;
                        }
                        else
                        {
                            if (throwWhenDuplicatePrimaryKey)
                                throw new System.Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, tabPath, key));
                            // Reached on a reload for a key that is already loaded, or on a
                            // repeated key when throwWhenDuplicatePrimaryKey is false.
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
            // Because it is static, it does not make the settings class usable in a foreach; it
            // returns the values enumerator directly, after loading if needed.
            return (IEnumerator)GetInstance()._dict.Values.GetEnumerator();
        }

        public static GameConfigFriutLineSetting Get(int primaryKey)
        {
            GameConfigFriutLineSetting row;
            if (GetInstance()._dict.TryGetValue(primaryKey, out row))
                return row;
            return null;
        }

    }
}

namespace AppSettings
{
    public class GameConfigFriutLineSetting : TableML.TableRowFieldParser
    {

        internal GameConfigFriutLineSetting(TableML.TableFileRow row)
        {
            Reload(row);
        }

            /// <summary>
            /// ID(int)
            /// </summary>
    	public int ID { get; private set; }

            /// <summary>
            /// 连线规则(string)
            /// </summary>
    	public string line_rule { get; private set; }


        /// <summary>
        /// line_rule is stored as the whole cell text; nothing here splits or checks it.
        /// </summary>
        internal void Reload(TableML.TableFileRow row)
        {
               ID = row.Get_int(row.Values[0], "");
               line_rule = row.Get_string(row.Values[1], "");

        }


        /// <summary>
        /// Reads column 0 as an integer, the same value Reload assigns to ID, so the key and ID
        /// match.
        /// </summary>
        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            int primaryKey = row.Get_int(row.Values[0], "");
            return primaryKey;
        }

    }
}
