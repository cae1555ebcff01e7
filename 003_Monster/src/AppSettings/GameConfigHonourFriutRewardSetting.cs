/*
 * Holds the rows of GameConfig/honour_friut_reward.k in a single shared dictionary keyed by ID.
 * Each row has an ID, reward and weight strings, an int gold_cost and two description strings. The
 * first call that needs the data loads it through GetInstance and throws on a repeated key. Later
 * loads from ReloadAll or ReloadAllWithString update existing row objects, add new keys, and then
 * raise OnReload.
 */
namespace AppSettings
{
    public class GameConfigHonourFriutRewardSettings : KEngine.Modules.IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new string[]
        {
            "GameConfig/honour_friut_reward.k",
        };

        internal static GameConfigHonourFriutRewardSettings _instance = new GameConfigHonourFriutRewardSettings();

        private System.Collections.Generic.Dictionary<int, GameConfigHonourFriutRewardSetting> _dict = new System.Collections.Generic.Dictionary<int, GameConfigHonourFriutRewardSetting>();
        public static System.Action OnReload;

        public static int ReloadCount { get; private set; }

        // Singleton.
        private GameConfigHonourFriutRewardSettings()
        {
        }

        public static GameConfigHonourFriutRewardSettings GetInstance()
        {
            if (ReloadCount == 0)
            {
                _instance._ReloadAll(true);
            }
            return _instance;
        }

        /// <summary>
        /// Counts distinct keys. It can be lower than the file's row count when a reload merged
        /// repeated keys, or higher when old keys were dropped from the file.
        /// </summary>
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
            // The given text replaces the file read for each path. Null means the file is read, as
            // ReloadAll does.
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

                using (tableFile)
                {
                    foreach (TableML.TableFileRow row in tableFile)
                    {
                        int primaryKey = GameConfigHonourFriutRewardSetting.ParsePrimaryKey(row);
                        GameConfigHonourFriutRewardSetting setting;
                        // Found keys are refilled in place rather than replaced, which keeps Get
                        // results held by callers current.
                        if (!this._dict.TryGetValue(primaryKey, out setting))
                        {
                            setting = new GameConfigHonourFriutRewardSetting(row);
                            this._dict[setting.ID] = setting;
                        }
                        else
                        {
                            // True only for loads started by GetInstance while ReloadCount is 0.
                            // ReloadAll and ReloadAllWithString pass false and let the later row
                            // win.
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
        /// Iterator over object. Nothing is loaded until enumeration begins, and each item needs a
        /// cast to GameConfigHonourFriutRewardSetting.
        /// </summary>
        public static System.Collections.IEnumerable GetAll()
        {
            foreach (GameConfigHonourFriutRewardSetting row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        public static System.Collections.IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }
        /// <summary>
        /// Goes through GetInstance, so the first lookup may load the table. A missing key returns
        /// null.
        /// </summary>
        public static GameConfigHonourFriutRewardSetting Get(int primaryKey)
        {
            GameConfigHonourFriutRewardSetting result;
            if (GetInstance()._dict.TryGetValue(primaryKey, out result))
            {
                return result;
            }
            return null;
        }
    }

    public class GameConfigHonourFriutRewardSetting : TableML.TableRowFieldParser
    {
        internal GameConfigHonourFriutRewardSetting(TableML.TableFileRow row)
        {
            this.Reload(row);
        }

        public int ID { get; private set; }
        public string reward { get; private set; }
        public string weight { get; private set; }
        public int gold_cost { get; private set; }
        public string des1 { get; private set; }
        public string des2 { get; private set; }

        /// <summary>
        /// Six columns are read by position: ID, reward, weight, gold_cost, des1, des2. weight is
        /// kept as a string and is not parsed here.
        /// </summary>
        internal void Reload(TableML.TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], string.Empty);
            this.reward = row.Get_string(row.Values[1], string.Empty);
            this.weight = row.Get_string(row.Values[2], string.Empty);
            this.gold_cost = row.Get_int(row.Values[3], string.Empty);
            this.des1 = row.Get_string(row.Values[4], string.Empty);
            this.des2 = row.Get_string(row.Values[5], string.Empty);
        }

        /// <summary>
        /// Uses the same column and parser as Reload's ID, so the key looked up matches the key
        /// stored.
        /// </summary>
        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            int primaryKey = row.Get_int(row.Values[0], string.Empty);
            return primaryKey;
        }
    }
}
