/*
 * Keeps every row of the special table in one lazily filled, process-wide dictionary keyed by the
 * integer in column 0. The first static lookup (GetInstance, Get, GetAll or GetEnumerator)
 * triggers a strict load that throws on a repeated key. Later ReloadAll or ReloadAllWithString
 * calls re-read the rows and update matching items in place. Each load raises ReloadCount, fires
 * OnReload and logs the row count.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using TableML;
using KEngine;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigGoodluckSuperfriutSpecialSettings : IReloadableSettings
    {
        public static readonly String[] TabFilePaths = 
        {
            "GameConfig/goodluck_superfriut_special.k",
        };

        /// <summary>
        /// Zero means nothing has loaded yet, and GetInstance uses that to decide whether to load.
        /// </summary>
        public static System.Int32 ReloadCount { get; private set; }
        public static Action OnReload;
        /// <summary>
        /// Created with an empty dictionary at type initialization; rows arrive only through
        /// _ReloadAll.
        /// </summary>
        internal static GameConfigGoodluckSuperfriutSpecialSettings _instance = new GameConfigGoodluckSuperfriutSpecialSettings();
        private GameConfigGoodluckSuperfriutSpecialSettings()
        {}

        private Dictionary<int, GameConfigGoodluckSuperfriutSpecialSetting> _dict = new Dictionary<int, GameConfigGoodluckSuperfriutSpecialSetting>();

        public static GameConfigGoodluckSuperfriutSpecialSettings GetInstance()
        {
            if (GameConfigGoodluckSuperfriutSpecialSettings.ReloadCount == 0)
            {
                GameConfigGoodluckSuperfriutSpecialSettings._instance._ReloadAll(true);
            }
            return GameConfigGoodluckSuperfriutSpecialSettings._instance;
        }

        /// <summary>
        /// Reads the dictionary directly without triggering a load, so it gives 0 before the first
        /// GetInstance call.
        /// </summary>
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

        /// <summary>
        /// For each row the key is parsed first. A new key builds an item; a known key either
        /// throws (first load) or refills the existing object, so references callers already hold
        /// see the new values. Rows dropped from the file are never removed. Example: two rows with
        /// key 4 on the first load throw "DuplicateKey, Class:
        /// GameConfigGoodluckSuperfriutSpecialSettings, File:
        /// GameConfig/goodluck_superfriut_special.k, Key: 4"; on a later reload the second row's
        /// values win.
        /// </summary>
        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i = 0; i < GameConfigGoodluckSuperfriutSpecialSettings.TabFilePaths.Length; i++)
            {
                var tabFilePath = GameConfigGoodluckSuperfriutSpecialSettings.TabFilePaths[i];

                TableFile tabFile;
                if (customContent == null)
                {
                    tabFile = SettingModule.Get(tabFilePath, false);
                }
                else
                {
                    // The given string replaces the file for every listed path; with the single
                    // path here it is parsed once.
                    tabFile = TableFile.LoadFromString(new string[] { customContent });
                }

                using (tabFile)
                {
                    foreach (TableFileRow row in tabFile)
                    {
                        var primaryKey = GameConfigGoodluckSuperfriutSpecialSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckSuperfriutSpecialSetting item;
                        if (this._dict.TryGetValue(primaryKey, out item) == false)
                        {
                            item = new GameConfigGoodluckSuperfriutSpecialSetting(row);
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
                                item.Reload(row);
                            }
                        }
                    }
                }
            }

            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            GameConfigGoodluckSuperfriutSpecialSettings.ReloadCount += 1;
            if (OnReload != null)
            {
                OnReload();
            }
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", this.GetType(), this.Count, GameConfigGoodluckSuperfriutSpecialSettings.ReloadCount);
        }

        /// <summary>
        /// Runs lazily as an iterator, so the first load happens only when enumeration starts.
        /// Items come out untyped.
        /// </summary>
        public static IEnumerable GetAll()
        {
            foreach (var row in GameConfigGoodluckSuperfriutSpecialSettings.GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        public static IEnumerator GetEnumerator()
        {
            return GameConfigGoodluckSuperfriutSpecialSettings.GetInstance()._dict.Values.GetEnumerator();
        }

        public static GameConfigGoodluckSuperfriutSpecialSetting Get(int primaryKey)
        {
            GameConfigGoodluckSuperfriutSpecialSetting ret;
            if (GameConfigGoodluckSuperfriutSpecialSettings.GetInstance()._dict.TryGetValue(primaryKey, out ret))
            {
                return ret;
            }
            return null;
        }

    }// end of class GameConfigGoodluckSuperfriutSpecialSettings
}
