/*
 * Serves the guide table from one shared dictionary keyed by column 0, loading it the first time
 * any static accessor runs. That first load throws on a repeated key, while ReloadAll and
 * ReloadAllWithString refill existing items in place and add new keys. Each completed load
 * increments ReloadCount, fires OnReload and logs.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using TableML;
using KEngine;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigGuideSettings : IReloadableSettings
    {
        public static readonly String[] TabFilePaths = 
        {
            "GameConfig/guide.k",
        };

        /// <summary>
        /// Counts completed loads only; a load that throws part way leaves it unchanged.
        /// </summary>
        public static System.Int32 ReloadCount { get; private set; }
        public static Action OnReload;
        /// <summary>
        /// The private constructor plus this field make _instance the only object. Internal access
        /// lets code in the same assembly reach it without triggering a load.
        /// </summary>
        internal static GameConfigGuideSettings _instance = new GameConfigGuideSettings();
        private GameConfigGuideSettings()
        {}

        /// <summary>
        /// Shared by every caller; nothing here ever removes an entry.
        /// </summary>
        private Dictionary<int, GameConfigGuideSetting> _dict = new Dictionary<int, GameConfigGuideSetting>();

        public static GameConfigGuideSettings GetInstance()
        {
            if (GameConfigGuideSettings.ReloadCount == 0)
            {
                GameConfigGuideSettings._instance._ReloadAll(true);
            }
            return GameConfigGuideSettings._instance;
        }

        public Int32 Count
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
            for (int i = 0; i < GameConfigGuideSettings.TabFilePaths.Length; i++)
            {
                var tabFilePath = GameConfigGuideSettings.TabFilePaths[i];

                TableFile tabFile;
                // A null customContent means the file is read from SettingModule by path; any
                // non-null string is parsed as table text instead.
                if (customContent == null)
                {
                    tabFile = SettingModule.Get(tabFilePath, false);
                }
                else
                {
                    tabFile = TableFile.LoadFromString(new string[] { customContent });
                }

                // Disposes the TableFile after its rows are read, including when a duplicate key
                // throws mid-loop.
                using (tabFile)
                {
                    foreach (TableFileRow row in tabFile)
                    {
                        var primaryKey = GameConfigGuideSetting.ParsePrimaryKey(row);
                        GameConfigGuideSetting item;
                        if (this._dict.TryGetValue(primaryKey, out item) == false)
                        {
                            item = new GameConfigGuideSetting(row);
                            this._dict[item.ID] = item;

                        }
                        else
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                throw new Exception(String.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", this.GetType().Name, tabFilePath, primaryKey));
                            }
                            else
                            {
                                // A known key refills the cached object in place, so the last row
                                // with that key wins.
                                item.Reload(row);
                            }
                        }
                    }
                }
            }

            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            GameConfigGuideSettings.ReloadCount += 1;
            if (OnReload != null)
            {
                OnReload();
            }
            // Count here is the dictionary total after the load, including keys from earlier
            // loads.
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", this.GetType(), this.Count, GameConfigGuideSettings.ReloadCount);
        }

        /// <summary>
        /// Yields items as object, so callers cast to GameConfigGuideSetting. Enumeration calls
        /// GetInstance only once it begins.
        /// </summary>
        public static IEnumerable GetAll()
        {
            foreach (var row in GameConfigGuideSettings.GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        public static IEnumerator GetEnumerator()
        {
            return GameConfigGuideSettings.GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Returns null for a missing key rather than throwing, so callers check the result.
        /// </summary>
        public static GameConfigGuideSetting Get(int primaryKey)
        {
            GameConfigGuideSetting ret;
            if (GameConfigGuideSettings.GetInstance()._dict.TryGetValue(primaryKey, out ret))
            {
                return ret;
            }
            return null;
        }

    }// end of class GameConfigGuideSettings
}
