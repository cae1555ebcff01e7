/*
 * Loads the honour_call_boss table into a shared dictionary whose entries hold just their key,
 * serving lookups through static methods. While ReloadCount is zero, GetInstance runs a strict
 * first load that throws on a repeated key. ReloadAll and ReloadAllWithString later add new keys
 * and refill known ones. Each load ends by raising ReloadCount, calling OnReload and logging.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using TableML;
using KEngine;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigHonourCallBossSettings : IReloadableSettings
    {
        public static readonly String[] TabFilePaths = 
        {
            "GameConfig/honour_call_boss.k",
        };

        /// <summary>
        /// Also serves as the loaded flag: GetInstance loads whenever it reads 0, so a first load
        /// that throws leaves it at 0 and the next access retries.
        /// </summary>
        public static System.Int32 ReloadCount { get; private set; }
        public static Action OnReload;
        internal static GameConfigHonourCallBossSettings _instance = new GameConfigHonourCallBossSettings();
        private GameConfigHonourCallBossSettings()
        {}

        private Dictionary<int, GameConfigHonourCallBossSetting> _dict = new Dictionary<int, GameConfigHonourCallBossSetting>();

        /// <summary>
        /// Every static accessor below goes through here, so whichever runs first pays for the
        /// load.
        /// </summary>
        public static GameConfigHonourCallBossSettings GetInstance()
        {
            if (GameConfigHonourCallBossSettings.ReloadCount == 0)
            {
                GameConfigHonourCallBossSettings._instance._ReloadAll(true);
            }
            return GameConfigHonourCallBossSettings._instance;
        }

        /// <summary>
        /// Reads the dictionary without loading, so it is 0 before any load has run.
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

        /// <summary>
        /// context is table text, parsed in place of the file for each listed path.
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            this._ReloadAll(false, context);
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i = 0; i < GameConfigHonourCallBossSettings.TabFilePaths.Length; i++)
            {
                var tabFilePath = GameConfigHonourCallBossSettings.TabFilePaths[i];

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
                    // Since rows hold only a key, a new key adds an entry, and a known key either
                    // throws on the first load or reloads the same value.
                    foreach (TableFileRow row in tabFile)
                    {
                        var primaryKey = GameConfigHonourCallBossSetting.ParsePrimaryKey(row);
                        GameConfigHonourCallBossSetting item;
                        if (this._dict.TryGetValue(primaryKey, out item) == false)
                        {
                            item = new GameConfigHonourCallBossSetting(row);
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
            GameConfigHonourCallBossSettings.ReloadCount += 1;
            if (OnReload != null)
            {
                OnReload();
            }
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", this.GetType(), this.Count, GameConfigHonourCallBossSettings.ReloadCount);
        }

        /// <summary>
        /// Yields untyped objects; enumeration itself triggers the first load, not the GetAll call.
        /// </summary>
        public static IEnumerable GetAll()
        {
            foreach (var row in GameConfigHonourCallBossSettings.GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        /// <summary>
        /// Returns the dictionary's own value enumerator after loading, so it loads at call time.
        /// </summary>
        public static IEnumerator GetEnumerator()
        {
            return GameConfigHonourCallBossSettings.GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Gives null when the key is absent; because entries carry only ID, a non-null result
        /// carries no data beyond the key.
        /// </summary>
        public static GameConfigHonourCallBossSetting Get(int primaryKey)
        {
            GameConfigHonourCallBossSetting ret;
            if (GameConfigHonourCallBossSettings.GetInstance()._dict.TryGetValue(primaryKey, out ret))
            {
                return ret;
            }
            return null;
        }

    }// end of class GameConfigHonourCallBossSettings
}
