/*
 * Loads GameConfig/item_base.k into a shared dictionary of item rows keyed by ID. Each row has
 * name, description, icon and tips strings, plus int columns such as phase, cls, price, max_count,
 * sort_num, skill, par and cost_diamond. GetInstance runs the first load and throws on a repeated
 * ID. ReloadAll or ReloadAllWithString later refresh the same row objects and add new IDs. Each
 * finished load bumps ReloadCount, raises OnReload and logs the counts.
 */
namespace AppSettings
{
    public class GameConfigItemBaseSettings : KEngine.Modules.IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new string[]
        {
            "GameConfig/item_base.k",
        };

        internal static GameConfigItemBaseSettings _instance = new GameConfigItemBaseSettings();

        private System.Collections.Generic.Dictionary<int, GameConfigItemBaseSetting> _dict = new System.Collections.Generic.Dictionary<int, GameConfigItemBaseSetting>();
        public static System.Action OnReload;

        /// <summary>
        /// Stays at 0 until a load finishes. It only rises at the end of _ReloadAll, so a throwing
        /// first load leaves it at 0 and GetInstance loads again next time.
        /// </summary>
        public static int ReloadCount { get; private set; }

        // Singleton.
        private GameConfigItemBaseSettings()
        {
        }

        public static GameConfigItemBaseSettings GetInstance()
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
        /// Feeds the given text through TableFile.LoadFromString instead of SettingModule. Null
        /// text reads the file as usual.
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
                    // With one path in TabFilePaths the text is parsed once. More paths would each
                    // parse the same text.
                    tableFile = TableML.TableFile.LoadFromString(customContent);
                }

                using (tableFile)
                {
                    foreach (TableML.TableFileRow row in tableFile)
                    {
                        int primaryKey = GameConfigItemBaseSetting.ParsePrimaryKey(row);
                        GameConfigItemBaseSetting setting;
                        if (!this._dict.TryGetValue(primaryKey, out setting))
                        {
                            setting = new GameConfigItemBaseSetting(row);
                            // The new row object is stored once, and later loads reuse it through
                            // Reload.
                            this._dict[setting.ID] = setting;
                        }
                        else
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                // Thrown mid-table: rows read so far stay stored, and the count,
                                // OnReload and logging are skipped.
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
        /// Typed iterator. GetInstance, and any first load, runs when enumeration starts.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<GameConfigItemBaseSetting> GetAll()
        {
            foreach (GameConfigItemBaseSetting row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        public static System.Collections.IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }
        /// <summary>
        /// Returns null for an ID not in the table, and may trigger the first load.
        /// </summary>
        public static GameConfigItemBaseSetting Get(int primaryKey)
        {
            GameConfigItemBaseSetting result;
            if (GetInstance()._dict.TryGetValue(primaryKey, out result))
            {
                return result;
            }
            return null;
        }
    }

    public class GameConfigItemBaseSetting : TableML.TableRowFieldParser
    {
        internal GameConfigItemBaseSetting(TableML.TableFileRow row)
        {
            this.Reload(row);
        }

        public int ID { get; private set; }
        public string name { get; private set; }
        public string desc { get; private set; }
        public string icon { get; private set; }
        public int phase { get; private set; }
        public int cls { get; private set; }
        public int price { get; private set; }
        public int max_count { get; private set; }
        public string tips { get; private set; }
        public int sort_num { get; private set; }
        public int skill { get; private set; }
        public int par { get; private set; }
        public int cost_diamond { get; private set; }

        /// <summary>
        /// Thirteen columns are read in fixed order, so the assignments must follow the file's
        /// column order from ID to cost_diamond.
        /// </summary>
        internal void Reload(TableML.TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], string.Empty);
            this.name = row.Get_string(row.Values[1], string.Empty);
            this.desc = row.Get_string(row.Values[2], string.Empty);
            this.icon = row.Get_string(row.Values[3], string.Empty);
            this.phase = row.Get_int(row.Values[4], string.Empty);
            this.cls = row.Get_int(row.Values[5], string.Empty);
            this.price = row.Get_int(row.Values[6], string.Empty);
            this.max_count = row.Get_int(row.Values[7], string.Empty);
            this.tips = row.Get_string(row.Values[8], string.Empty);
            this.sort_num = row.Get_int(row.Values[9], string.Empty);
            this.skill = row.Get_int(row.Values[10], string.Empty);
            this.par = row.Get_int(row.Values[11], string.Empty);
            this.cost_diamond = row.Get_int(row.Values[12], string.Empty);
        }

        /// <summary>
        /// Parses column 0 the same way as ID in Reload, so the lookup key and the stored key
        /// agree.
        /// </summary>
        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            int primaryKey = row.Get_int(row.Values[0], string.Empty);
            return primaryKey;
        }
    }
}
