/*
 * Keeps the rows of GameConfig/honour_friut_line.k, each an int ID and a line_rule string, in one
 * shared dictionary keyed by ID. GetInstance fills it on first use with duplicate keys rejected,
 * and Get, GetAll and GetEnumerator all go through GetInstance. ReloadAll reloads from the
 * settings module, and ReloadAllWithString reloads from text passed in. Both update existing rows
 * in place, then count the load, raise OnReload and log.
 */
namespace AppSettings
{
    public class GameConfigHonourFriutLineSettings : KEngine.Modules.IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new string[]
        {
            "GameConfig/honour_friut_line.k",
        };

        internal static GameConfigHonourFriutLineSettings _instance = new GameConfigHonourFriutLineSettings();

        private System.Collections.Generic.Dictionary<int, GameConfigHonourFriutLineSetting> _dict = new System.Collections.Generic.Dictionary<int, GameConfigHonourFriutLineSetting>();
        public static System.Action OnReload;

        /// <summary>
        /// Stays at 0 if the first load throws, so the next GetInstance call tries the load again.
        /// Each completed load adds 1.
        /// </summary>
        public static int ReloadCount { get; private set; }

        // Singleton.
        private GameConfigHonourFriutLineSettings()
        {
        }

        public static GameConfigHonourFriutLineSettings GetInstance()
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

        /// <summary>
        /// The text is parsed as the table instead of reading the file. Passing null falls back to
        /// the file from SettingModule.
        /// </summary>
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
                    // The same text is used for every entry in TabFilePaths. With the single path
                    // here, it stands in for that one file.
                    tableFile = TableML.TableFile.LoadFromString(customContent);
                }

                using (tableFile)
                {
                    foreach (TableML.TableFileRow row in tableFile)
                    {
                        int primaryKey = GameConfigHonourFriutLineSetting.ParsePrimaryKey(row);
                        GameConfigHonourFriutLineSetting setting;
                        if (!this._dict.TryGetValue(primaryKey, out setting))
                        {
                            setting = new GameConfigHonourFriutLineSetting(row);
                            // setting.ID is read from the same column as primaryKey, so the new
                            // entry lands under the key just checked.
                            this._dict[setting.ID] = setting;
                        }
                        else
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                // Rows read before the repeat stay in the dictionary, and
                                // ReloadCount, OnReload and the log line are skipped.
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
        /// Typed version of the iterator. GetInstance runs when enumeration starts, not when GetAll
        /// is called.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<GameConfigHonourFriutLineSetting> GetAll()
        {
            foreach (GameConfigHonourFriutLineSetting row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        public static System.Collections.IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }
        /// <summary>
        /// Unknown keys give null rather than an exception, so callers must check the result.
        /// </summary>
        public static GameConfigHonourFriutLineSetting Get(int primaryKey)
        {
            GameConfigHonourFriutLineSetting result;
            if (GetInstance()._dict.TryGetValue(primaryKey, out result))
            {
                return result;
            }
            return null;
        }
    }

    public class GameConfigHonourFriutLineSetting : TableML.TableRowFieldParser
    {
        internal GameConfigHonourFriutLineSetting(TableML.TableFileRow row)
        {
            this.Reload(row);
        }

        public int ID { get; private set; }
        public string line_rule { get; private set; }

        /// <summary>
        /// Column 0 gives ID and column 1 gives line_rule. Both are read by position, so the file's
        /// column order must match.
        /// </summary>
        internal void Reload(TableML.TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], string.Empty);
            this.line_rule = row.Get_string(row.Values[1], string.Empty);
        }

        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            int primaryKey = row.Get_int(row.Values[0], string.Empty);
            return primaryKey;
        }
    }
}
