/*
 * Loads GameConfig/honour_friut_power.k into a shared dictionary of row objects, each with an ID,
 * a name, four int power columns, two rate strings and an icon. Access goes through GetInstance,
 * which performs a strict first load that throws on a repeated key. Later ReloadAll calls refresh
 * rows in place and tolerate repeats. Each finished load raises ReloadCount, then calls OnReload,
 * then writes a log line.
 */
namespace AppSettings
{
    public class GameConfigHonourFriutPowerSettings : KEngine.Modules.IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new string[]
        {
            "GameConfig/honour_friut_power.k",
        };

        /// <summary>
        /// Built by the static initializer with an empty dictionary. Rows appear only once
        /// GetInstance sees ReloadCount at 0 or a reload method is called.
        /// </summary>
        internal static GameConfigHonourFriutPowerSettings _instance = new GameConfigHonourFriutPowerSettings();

        private System.Collections.Generic.Dictionary<int, GameConfigHonourFriutPowerSetting> _dict = new System.Collections.Generic.Dictionary<int, GameConfigHonourFriutPowerSetting>();
        /// <summary>
        /// Static, and called with no arguments after every completed load, including the first
        /// lazy one inside GetInstance. A load that throws never reaches it.
        /// </summary>
        public static System.Action OnReload;

        public static int ReloadCount { get; private set; }

        // Singleton.
        private GameConfigHonourFriutPowerSettings()
        {
        }

        public static GameConfigHonourFriutPowerSettings GetInstance()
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

                // Disposes the table after its rows are read, whether it came from SettingModule
                // or from a string.
                using (tableFile)
                {
                    foreach (TableML.TableFileRow row in tableFile)
                    {
                        int primaryKey = GameConfigHonourFriutPowerSetting.ParsePrimaryKey(row);
                        GameConfigHonourFriutPowerSetting setting;
                        if (!this._dict.TryGetValue(primaryKey, out setting))
                        {
                            setting = new GameConfigHonourFriutPowerSetting(row);
                            // ID and primaryKey come from the same column, so this stores the row
                            // under the key that was just found missing.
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

            // The logged Count is the number of distinct keys held, which includes any rows kept
            // from earlier loads.
            KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", this.GetType(), this.Count, ReloadCount);
        }

        public static System.Collections.IEnumerable GetAll()
        {
            foreach (GameConfigHonourFriutPowerSetting row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        public static System.Collections.IEnumerator GetEnumerator()
        {
            // Hands out the dictionary's own enumerator. A reload that adds a new key while it is
            // in use makes its next MoveNext throw.
            return GetInstance()._dict.Values.GetEnumerator();
        }
        public static GameConfigHonourFriutPowerSetting Get(int primaryKey)
        {
            GameConfigHonourFriutPowerSetting result;
            if (GetInstance()._dict.TryGetValue(primaryKey, out result))
            {
                return result;
            }
            return null;
        }
    }

    /// <summary>
    /// One table row as read-only properties. Only Reload, called from the constructor or a later
    /// table load, changes them.
    /// </summary>
    public class GameConfigHonourFriutPowerSetting : TableML.TableRowFieldParser
    {
        internal GameConfigHonourFriutPowerSetting(TableML.TableFileRow row)
        {
            this.Reload(row);
        }

        public int ID { get; private set; }
        public string name { get; private set; }
        public int power2 { get; private set; }
        public int power3 { get; private set; }
        public int power4 { get; private set; }
        public int power5 { get; private set; }
        public string rate1 { get; private set; }
        public string rate2 { get; private set; }
        public string icon { get; private set; }

        /// <summary>
        /// Nine columns are read by index, so the order here must match the file: ID, name, power2
        /// to power5, rate1, rate2, icon. rate1 and rate2 are kept as raw strings.
        /// </summary>
        internal void Reload(TableML.TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], string.Empty);
            this.name = row.Get_string(row.Values[1], string.Empty);
            this.power2 = row.Get_int(row.Values[2], string.Empty);
            this.power3 = row.Get_int(row.Values[3], string.Empty);
            this.power4 = row.Get_int(row.Values[4], string.Empty);
            this.power5 = row.Get_int(row.Values[5], string.Empty);
            this.rate1 = row.Get_string(row.Values[6], string.Empty);
            this.rate2 = row.Get_string(row.Values[7], string.Empty);
            this.icon = row.Get_string(row.Values[8], string.Empty);
        }

        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            int primaryKey = row.Get_int(row.Values[0], string.Empty);
            return primaryKey;
        }
    }
}
