/*
 * Loads the goodluck_superfriut time table into a single shared dictionary of row objects keyed by
 * column 0 and serves lookups from it. Any static accessor calls GetInstance, which runs a load
 * that rejects repeated keys while ReloadCount is still zero. ReloadAll and ReloadAllWithString
 * later re-read rows without that check. After each load the count goes up, OnReload listeners
 * run, and a log line records the row total.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using TableML;
using KEngine;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigGoodluckSuperfriutTimeSettings : IReloadableSettings
    {
        public static readonly String[] TabFilePaths = 
        {
            "GameConfig/goodluck_superfriut_time.k",
        };

        public static System.Int32 ReloadCount { get; private set; }
        /// <summary>
        /// A plain static delegate field, so assigning with = replaces every earlier subscriber
        /// while += adds one. It fires after the first load as well as later ones.
        /// </summary>
        public static Action OnReload;
        internal static GameConfigGoodluckSuperfriutTimeSettings _instance = new GameConfigGoodluckSuperfriutTimeSettings();
        private GameConfigGoodluckSuperfriutTimeSettings()
        {}

        private Dictionary<int, GameConfigGoodluckSuperfriutTimeSetting> _dict = new Dictionary<int, GameConfigGoodluckSuperfriutTimeSetting>();

        public static GameConfigGoodluckSuperfriutTimeSettings GetInstance()
        {
            // If the first load throws, ReloadCount stays zero and the next call tries again.
            if (GameConfigGoodluckSuperfriutTimeSettings.ReloadCount == 0)
            {
                GameConfigGoodluckSuperfriutTimeSettings._instance._ReloadAll(true);
            }
            return GameConfigGoodluckSuperfriutTimeSettings._instance;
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

        /// <summary>
        /// The parameter holds table text, not a path; it replaces the file read for every entry in
        /// TabFilePaths.
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            this._ReloadAll(false, context);
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i = 0; i < GameConfigGoodluckSuperfriutTimeSettings.TabFilePaths.Length; i++)
            {
                var tabFilePath = GameConfigGoodluckSuperfriutTimeSettings.TabFilePaths[i];

                TableFile tabFile;
                if (customContent == null)
                {
                    tabFile = SettingModule.Get(tabFilePath, false);
                }
                else
                {
                    tabFile = TableFile.LoadFromString(new string[] { customContent });
                }

                using (tabFile)
                {
                    foreach (TableFileRow row in tabFile)
                    {
                        var primaryKey = GameConfigGoodluckSuperfriutTimeSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckSuperfriutTimeSetting item;
                        // The key is parsed before building the item, so a repeated key can reuse
                        // the existing object instead of allocating a new one.
                        if (this._dict.TryGetValue(primaryKey, out item) == false)
                        {
                            item = new GameConfigGoodluckSuperfriutTimeSetting(row);
                            // Keyed by item.ID, which comes from the same column 0 read as
                            // primaryKey, so the two match.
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
                                // Refills the object already in the dictionary, so code holding it
                                // from an earlier Get sees the new times. The last row with a
                                // given key wins.
                                item.Reload(row);
                            }
                        }
                    }
                }
            }

            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            GameConfigGoodluckSuperfriutTimeSettings.ReloadCount += 1;
            if (OnReload != null)
            {
                OnReload();
            }
            // Count includes rows kept from earlier loads even if the file no longer has them.
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", this.GetType(), this.Count, GameConfigGoodluckSuperfriutTimeSettings.ReloadCount);
        }

        public static IEnumerable GetAll()
        {
            foreach (var row in GameConfigGoodluckSuperfriutTimeSettings.GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        /// <summary>
        /// Unlike GetAll, this calls GetInstance at once, so it loads when called, not when first
        /// advanced.
        /// </summary>
        public static IEnumerator GetEnumerator()
        {
            return GameConfigGoodluckSuperfriutTimeSettings.GetInstance()._dict.Values.GetEnumerator();
        }

        public static GameConfigGoodluckSuperfriutTimeSetting Get(int primaryKey)
        {
            GameConfigGoodluckSuperfriutTimeSetting ret;
            if (GameConfigGoodluckSuperfriutTimeSettings.GetInstance()._dict.TryGetValue(primaryKey, out ret))
            {
                return ret;
            }
            return null;
        }

    }// end of class GameConfigGoodluckSuperfriutTimeSettings
}
