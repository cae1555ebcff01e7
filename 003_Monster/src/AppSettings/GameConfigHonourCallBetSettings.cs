/*
 * Gives static, lazily loaded access to the honour_call_bet rows, held in one dictionary keyed by
 * column 0. The first static call goes through GetInstance, which loads strictly and throws on a
 * repeated key. ReloadAll and ReloadAllWithString later refill matching objects and add new ones,
 * with no strict check. Every finished load bumps ReloadCount before OnReload and the log line.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using TableML;
using KEngine;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigHonourCallBetSettings : IReloadableSettings
    {
        public static readonly String[] TabFilePaths = 
        {
            "GameConfig/honour_call_bet.k",
        };

        public static System.Int32 ReloadCount { get; private set; }
        public static Action OnReload;
        /// <summary>
        /// Built with an empty dictionary when the type initializes; only _ReloadAll fills it.
        /// </summary>
        internal static GameConfigHonourCallBetSettings _instance = new GameConfigHonourCallBetSettings();
        private GameConfigHonourCallBetSettings()
        {}

        private Dictionary<int, GameConfigHonourCallBetSetting> _dict = new Dictionary<int, GameConfigHonourCallBetSetting>();

        public static GameConfigHonourCallBetSettings GetInstance()
        {
            if (GameConfigHonourCallBetSettings.ReloadCount == 0)
            {
                GameConfigHonourCallBetSettings._instance._ReloadAll(true);
            }
            return GameConfigHonourCallBetSettings._instance;
        }

        /// <summary>
        /// Does not trigger a load; reached through _instance before any load, it reports 0.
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

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i = 0; i < GameConfigHonourCallBetSettings.TabFilePaths.Length; i++)
            {
                var tabFilePath = GameConfigHonourCallBetSettings.TabFilePaths[i];

                TableFile tabFile;
                if (customContent == null)
                {
                    // Reads the table by path through SettingModule; this branch runs whenever no
                    // string content is given.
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
                        var primaryKey = GameConfigHonourCallBetSetting.ParsePrimaryKey(row);
                        GameConfigHonourCallBetSetting item;
                        // Reusing the existing object on a known key keeps references obtained
                        // from Get pointing at current values across reloads.
                        if (this._dict.TryGetValue(primaryKey, out item) == false)
                        {
                            item = new GameConfigHonourCallBetSetting(row);
                            this._dict[item.ID] = item;

                        }
                        else
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                // Thrown only on the strict first load. The message names the
                                // class, file path and key, for example Key: 7 when two rows start
                                // with 7.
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
            GameConfigHonourCallBetSettings.ReloadCount += 1;
            if (OnReload != null)
            {
                OnReload();
            }
            // The logged row count is the dictionary total, so it can exceed the file's row count
            // when earlier loads had keys since removed.
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", this.GetType(), this.Count, GameConfigHonourCallBetSettings.ReloadCount);
        }

        /// <summary>
        /// Typed iterator; GetInstance runs when enumeration starts, not when GetAll is called.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<GameConfigHonourCallBetSetting> GetAll()
        {
            foreach (var row in GameConfigHonourCallBetSettings.GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        public static IEnumerator GetEnumerator()
        {
            return GameConfigHonourCallBetSettings.GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Returns null for an unknown key; the first call loads the table if ReloadCount is still
        /// zero.
        /// </summary>
        public static GameConfigHonourCallBetSetting Get(int primaryKey)
        {
            GameConfigHonourCallBetSetting ret;
            if (GameConfigHonourCallBetSettings.GetInstance()._dict.TryGetValue(primaryKey, out ret))
            {
                return ret;
            }
            return null;
        }

    }// end of class GameConfigHonourCallBetSettings
}
