/*
 * Loads the rows of GameConfig/honour_friut_config.k into one shared dictionary keyed by the int
 * in each row's first column, and answers lookups from it. The load happens on the first use of
 * GetInstance, Get, GetAll or GetEnumerator, and that load rejects a repeated key. ReloadAll and
 * ReloadAllWithString load again, updating row objects in place and letting a later repeat
 * overwrite an earlier one. After each load ReloadCount goes up, OnReload is raised and the row
 * count is logged.
 */
namespace AppSettings
{
    public class GameConfigHonourFriutConfigSettings : KEngine.Modules.IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new string[]
        {
            "GameConfig/honour_friut_config.k",
        };

        internal static GameConfigHonourFriutConfigSettings _instance = new GameConfigHonourFriutConfigSettings();

        /// <summary>
        /// Keyed by each row's ID. Entries are only ever added, so a key dropped from the file
        /// keeps its old row object after a reload.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, GameConfigHonourFriutConfigSetting> _dict = new System.Collections.Generic.Dictionary<int, GameConfigHonourFriutConfigSetting>();
        public static System.Action OnReload;

        public static int ReloadCount { get; private set; }

        // Singleton.
        private GameConfigHonourFriutConfigSettings()
        {
        }

        public static GameConfigHonourFriutConfigSettings GetInstance()
        {
            // Passes true, so a repeated key fails this first load instead of being merged. If
            // ReloadAll ran earlier, the count is already above 0 and this strict load never
            // happens.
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
        /// Example: keys 1, 2, 2 in the file make a first load throw "DuplicateKey, Class:
        /// GameConfigHonourFriutConfigSettings, File: GameConfig/honour_friut_config.k, Key: 2".
        /// ReloadAll over the same rows instead leaves Count at 2, with key 2 holding the later
        /// row's values.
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
                        int primaryKey = GameConfigHonourFriutConfigSetting.ParsePrimaryKey(row);
                        GameConfigHonourFriutConfigSetting setting;
                        // A key already present has its row object refilled rather than replaced,
                        // so references that callers hold from Get see the new values.
                        if (!this._dict.TryGetValue(primaryKey, out setting))
                        {
                            setting = new GameConfigHonourFriutConfigSetting(row);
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

            KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", this.GetType(), this.Count, ReloadCount);
        }

        /// <summary>
        /// An iterator, so GetInstance and any first load run at the first MoveNext, not at this
        /// call. Items come out typed as object.
        /// </summary>
        public static System.Collections.IEnumerable GetAll()
        {
            foreach (GameConfigHonourFriutConfigSetting row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        public static System.Collections.IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }
        public static GameConfigHonourFriutConfigSetting Get(int primaryKey)
        {
            GameConfigHonourFriutConfigSetting result;
            if (GetInstance()._dict.TryGetValue(primaryKey, out result))
            {
                return result;
            }
            return null;
        }
    }

    public class GameConfigHonourFriutConfigSetting : TableML.TableRowFieldParser
    {
        internal GameConfigHonourFriutConfigSetting(TableML.TableFileRow row)
        {
            this.Reload(row);
        }

        public int ID { get; private set; }
        public float rate1 { get; private set; }
        public float par_x { get; private set; }
        public int par_a { get; private set; }
        public int par_z { get; private set; }
        public int par_y { get; private set; }

        /// <summary>
        /// Reads columns by position, so the assignments must follow the file's column order: ID,
        /// two floats, then three ints.
        /// </summary>
        internal void Reload(TableML.TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], string.Empty);
            this.rate1 = row.Get_float(row.Values[1], string.Empty);
            this.par_x = row.Get_float(row.Values[2], string.Empty);
            this.par_a = row.Get_int(row.Values[3], string.Empty);
            this.par_z = row.Get_int(row.Values[4], string.Empty);
            this.par_y = row.Get_int(row.Values[5], string.Empty);
        }

        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            int primaryKey = row.Get_int(row.Values[0], string.Empty);
            return primaryKey;
        }
    }
}
