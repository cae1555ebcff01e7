/*
 * Loads GameConfig/honour_friut_special.k, rows of an int ID and a rate string, into one
 * dictionary shared through a static instance. GetInstance loads on first use and refuses repeated
 * keys. ReloadAll and ReloadAllWithString load again and merge repeats by refilling the existing
 * row. Every completed load increments ReloadCount before OnReload runs, and the result is logged.
 */
namespace AppSettings
{
    public class GameConfigHonourFriutSpecialSettings : KEngine.Modules.IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new string[]
        {
            "GameConfig/honour_friut_special.k",
        };

        internal static GameConfigHonourFriutSpecialSettings _instance = new GameConfigHonourFriutSpecialSettings();

        /// <summary>
        /// Grows or updates on each load but is never cleared, so an ID removed from the file stays
        /// available through Get.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, GameConfigHonourFriutSpecialSetting> _dict = new System.Collections.Generic.Dictionary<int, GameConfigHonourFriutSpecialSetting>();
        public static System.Action OnReload;

        public static int ReloadCount { get; private set; }

        // Singleton.
        private GameConfigHonourFriutSpecialSettings()
        {
        }

        public static GameConfigHonourFriutSpecialSettings GetInstance()
        {
            // Strict load with duplicate checking. It is skipped if any load, strict or not, has
            // already completed.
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
                return this._dict.Count;
            }
        }

        public void ReloadAll()
        {
            this._ReloadAll(false);
        }

        public void ReloadAllWithString(string context)
        {
            this._ReloadAll(false, context);
        }

        /// <summary>
        /// Example: keys 10, 20, 10 make the first load throw on Key: 10 after storing 10 and 20. A
        /// ReloadAll over the same rows keeps Count at 2, with 10 holding the third row's rate.
        /// </summary>
        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i = 0; i < TabFilePaths.Length; i++)
            {
                string tableFilePath = TabFilePaths[i];

                TableML.TableFile tableFile;
                if (customContent == null)
                {
                    tableFile = KEngine.Modules.SettingModule.Get(tableFilePath, false);
                }
                else
                {
                    tableFile = TableML.TableFile.LoadFromString(customContent);
                }

                using (tableFile)
                {
                    foreach (TableML.TableFileRow row in tableFile)
                    {
                        int primaryKey = GameConfigHonourFriutSpecialSetting.ParsePrimaryKey(row);
                        GameConfigHonourFriutSpecialSetting setting;
                        if (!this._dict.TryGetValue(primaryKey, out setting))
                        {
                            setting = new GameConfigHonourFriutSpecialSetting(row);
                            this._dict[setting.ID] = setting;
                        }
                        else
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                throw new System.Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", this.GetType().Name, tableFilePath, primaryKey));
                            }
                            setting.Reload(row);
                        }
                    }
                }
            }

            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            if (OnReload != null)
            {
                OnReload();
            }

            // The logged Count includes keys kept from earlier loads, not just this file's rows.
            KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", this.GetType(), this.Count, ReloadCount);
        }

        public static System.Collections.IEnumerable GetAll()
        {
            foreach (GameConfigHonourFriutSpecialSetting row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        /// <summary>
        /// Static, and returns the dictionary's enumerator directly. Adding a key through a reload
        /// during enumeration invalidates it.
        /// </summary>
        public static System.Collections.IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }
        public static GameConfigHonourFriutSpecialSetting Get(int primaryKey)
        {
            GameConfigHonourFriutSpecialSetting result;
            if (GetInstance()._dict.TryGetValue(primaryKey, out result))
            {
                return result;
            }
            return null;
        }
    }

    /// <summary>
    /// One row. The constructor and later reloads both fill it through Reload, so the same object
    /// is reused across loads.
    /// </summary>
    public class GameConfigHonourFriutSpecialSetting : TableML.TableRowFieldParser
    {
        internal GameConfigHonourFriutSpecialSetting(TableML.TableFileRow row)
        {
            this.Reload(row);
        }

        public int ID { get; private set; }
        public string rate { get; private set; }

        /// <summary>
        /// Column 0 is ID and column 1 is rate. rate is stored as the raw string and is not parsed
        /// here.
        /// </summary>
        internal void Reload(TableML.TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], string.Empty);
            this.rate = row.Get_string(row.Values[1], string.Empty);
        }

        /// <summary>
        /// Reads only column 0, matching ID, so the loader can check for the key before building a
        /// row.
        /// </summary>
        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            int primaryKey = row.Get_int(row.Values[0], string.Empty);
            return primaryKey;
        }
    }
}
