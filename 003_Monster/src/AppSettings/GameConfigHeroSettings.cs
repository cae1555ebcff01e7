/*
 * Caches the hero table as a shared dictionary of GameConfigHeroSetting objects keyed by column 0,
 * filled on the first static access and refreshable later. The first load runs from GetInstance
 * while ReloadCount is zero and throws on a repeated key. ReloadAll and ReloadAllWithString refill
 * existing objects in place and add new keys. OnReload runs after each load, and GetAll here
 * returns typed items.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using TableML;
using KEngine;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigHeroSettings : IReloadableSettings
    {
        public static readonly String[] TabFilePaths = 
        {
            "GameConfig/hero.k",
        };

        public static System.Int32 ReloadCount { get; private set; }
        /// <summary>
        /// Listeners run on every load, including the first one that GetInstance triggers, so a
        /// handler added before any access still sees the first load.
        /// </summary>
        public static Action OnReload;
        internal static GameConfigHeroSettings _instance = new GameConfigHeroSettings();
        private GameConfigHeroSettings()
        {}

        private Dictionary<int, GameConfigHeroSetting> _dict = new Dictionary<int, GameConfigHeroSetting>();

        public static GameConfigHeroSettings GetInstance()
        {
            if (GameConfigHeroSettings.ReloadCount == 0)
            {
                // Passing true is what makes the first load strict about repeated keys; later
                // reloads pass false.
                GameConfigHeroSettings._instance._ReloadAll(true);
            }
            return GameConfigHeroSettings._instance;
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
            for (int i = 0; i < GameConfigHeroSettings.TabFilePaths.Length; i++)
            {
                var tabFilePath = GameConfigHeroSettings.TabFilePaths[i];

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
                        var primaryKey = GameConfigHeroSetting.ParsePrimaryKey(row);
                        GameConfigHeroSetting item;
                        // Example: rows with keys 1, 2, 1 on the first load add 1 and 2 and then
                        // throw "DuplicateKey, Class: GameConfigHeroSettings, File:
                        // GameConfig/hero.k, Key: 1". On a later ReloadAll the third row refills
                        // object 1, so its values win.
                        if (this._dict.TryGetValue(primaryKey, out item) == false)
                        {
                            item = new GameConfigHeroSetting(row);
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
            GameConfigHeroSettings.ReloadCount += 1;
            if (OnReload != null)
            {
                OnReload();
            }
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", this.GetType(), this.Count, GameConfigHeroSettings.ReloadCount);
        }

        /// <summary>
        /// Typed as IEnumerable&lt;GameConfigHeroSetting&gt;, so callers need no cast. As an
        /// iterator, it calls GetInstance only when enumeration begins.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<GameConfigHeroSetting> GetAll()
        {
            foreach (var row in GameConfigHeroSettings.GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        /// <summary>
        /// Enumerates the dictionary values directly; a reload that adds a new key during
        /// enumeration makes the next MoveNext throw.
        /// </summary>
        public static IEnumerator GetEnumerator()
        {
            return GameConfigHeroSettings.GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Triggers the first load if needed, then returns the cached object, or null for an
        /// unknown key.
        /// </summary>
        public static GameConfigHeroSetting Get(int primaryKey)
        {
            GameConfigHeroSetting ret;
            if (GameConfigHeroSettings.GetInstance()._dict.TryGetValue(primaryKey, out ret))
            {
                return ret;
            }
            return null;
        }

    }// end of class GameConfigHeroSettings
}
