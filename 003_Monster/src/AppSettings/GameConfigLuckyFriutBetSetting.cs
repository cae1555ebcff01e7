/*
 * Loads GameConfig/lucky_friut_bet.k, rows of four ints (ID, gold_bet, total_gold, vip_lvl), into
 * a dictionary held by one static instance. Get, GetAll and GetEnumerator reach the data through
 * GetInstance, which loads the table strictly on first use. ReloadAll and ReloadAllWithString load
 * it again and update rows in place. After each load the count is raised, OnReload listeners are
 * called and a log line is written.
 */
namespace AppSettings
{
    public class GameConfigLuckyFriutBetSettings : KEngine.Modules.IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new string[]
        {
            "GameConfig/lucky_friut_bet.k",
        };

        /// <summary>
        /// Exists from the static initializer onward, but its dictionary stays empty until the
        /// first load through GetInstance or a reload method.
        /// </summary>
        internal static GameConfigLuckyFriutBetSettings _instance = new GameConfigLuckyFriutBetSettings();

        private System.Collections.Generic.Dictionary<int, GameConfigLuckyFriutBetSetting> _dict = new System.Collections.Generic.Dictionary<int, GameConfigLuckyFriutBetSetting>();
        /// <summary>
        /// Called with no arguments after each completed load, including the lazy first one. A load
        /// that throws does not reach it.
        /// </summary>
        public static System.Action OnReload;

        public static int ReloadCount { get; private set; }

        // Singleton.
        private GameConfigLuckyFriutBetSettings()
        {
        }

        public static GameConfigLuckyFriutBetSettings GetInstance()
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

                // The table is disposed once all its rows are read, whichever source produced it.
                using (tableFile)
                {
                    foreach (TableML.TableFileRow row in tableFile)
                    {
                        int primaryKey = GameConfigLuckyFriutBetSetting.ParsePrimaryKey(row);
                        GameConfigLuckyFriutBetSetting setting;
                        // Keys already present are refilled in place, so references from Get stay
                        // valid. Missing keys get a new row object stored under its ID.
                        if (!this._dict.TryGetValue(primaryKey, out setting))
                        {
                            setting = new GameConfigLuckyFriutBetSetting(row);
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
        /// Typed iterator over the rows. Loading waits until enumeration starts.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<GameConfigLuckyFriutBetSetting> GetAll()
        {
            foreach (GameConfigLuckyFriutBetSetting row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        /// <summary>
        /// Returns the dictionary's own enumerator, which a reload adding a new ID would invalidate
        /// mid-enumeration.
        /// </summary>
        public static System.Collections.IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }
        /// <summary>
        /// A missing key returns null. The first call may also trigger the load.
        /// </summary>
        public static GameConfigLuckyFriutBetSetting Get(int primaryKey)
        {
            GameConfigLuckyFriutBetSetting result;
            if (GetInstance()._dict.TryGetValue(primaryKey, out result))
            {
                return result;
            }
            return null;
        }
    }

    public class GameConfigLuckyFriutBetSetting : TableML.TableRowFieldParser
    {
        internal GameConfigLuckyFriutBetSetting(TableML.TableFileRow row)
        {
            this.Reload(row);
        }

        public int ID { get; private set; }
        public int gold_bet { get; private set; }
        public int total_gold { get; private set; }
        public int vip_lvl { get; private set; }

        /// <summary>
        /// Four int columns are read by index in the order ID, gold_bet, total_gold, vip_lvl, so
        /// the file must keep that order.
        /// </summary>
        internal void Reload(TableML.TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], string.Empty);
            this.gold_bet = row.Get_int(row.Values[1], string.Empty);
            this.total_gold = row.Get_int(row.Values[2], string.Empty);
            this.vip_lvl = row.Get_int(row.Values[3], string.Empty);
        }

        /// <summary>
        /// Reads column 0 exactly as Reload does for ID, so the loader can look up the key before
        /// creating a row.
        /// </summary>
        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            int primaryKey = row.Get_int(row.Values[0], string.Empty);
            return primaryKey;
        }
    }
}
