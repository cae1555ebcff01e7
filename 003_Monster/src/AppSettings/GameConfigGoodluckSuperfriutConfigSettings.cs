/*
 * Loads and caches GameConfigGoodluckSuperfriutConfigSetting rows in a dictionary keyed by the
 * column-0 integer, using the single path in TabFilePaths. GetInstance performs the first load
 * lazily and throws on any repeated key. ReloadAll and ReloadAllWithString run later passes that
 * tolerate repeats and refresh existing rows in place. A completed pass increments ReloadCount,
 * calls OnReload, and logs the row and reload counts.
 */
namespace AppSettings
{
    using KEngine;
    using KEngine.Modules;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TableML;

    public class GameConfigGoodluckSuperfriutConfigSettings : IReloadableSettings
    {
        /// <summary>
        /// Entries are only added or refreshed, never removed. A row object handed out earlier
        /// stays valid and picks up new values on reload.
        /// </summary>
        private Dictionary<int, GameConfigGoodluckSuperfriutConfigSetting> _dict = new Dictionary<int, GameConfigGoodluckSuperfriutConfigSetting>();
        /// <summary>
        /// Private construction makes this the single instance behind every static member.
        /// </summary>
        internal static GameConfigGoodluckSuperfriutConfigSettings _instance = new GameConfigGoodluckSuperfriutConfigSettings();
        /// <summary>
        /// The array is readonly but its element is not, so reassigning it redirects later file
        /// reloads.
        /// </summary>
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/goodluck_superfriut_config.k" };
        /// <summary>
        /// Invoked after each completed pass, the lazy first one included. A handler that throws
        /// stops the log line that follows.
        /// </summary>
        public static System.Action OnReload;

        private GameConfigGoodluckSuperfriutConfigSettings()
        {
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            string[] fileList = TabFilePaths;
            for (int j = 0; j < fileList.Length; j++)
            {
                string file = fileList[j];
                // A supplied customContent is parsed once per entry in TabFilePaths instead of the
                // file. With one path here, that means a single parse.
                using (TableFile table = (customContent == null) ? SettingModule.Get(file, false) : TableFile.LoadFromString(new string[] { customContent }))
                {
                    foreach (TableFileRow row in table)
                    {
                        int num2 = GameConfigGoodluckSuperfriutConfigSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckSuperfriutConfigSetting setting = null;
                        if (this._dict.TryGetValue(num2, out setting))
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                // Reached only from the strict load in GetInstance, which never
                                // passes custom content.
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", base.GetType().Name, file, num2));
                            }
                            // A lenient pass keeps the last row seen for a key: rows 3, 3 leave
                            // the values of the second.
                            setting.Reload(row);
                        }
                        else
                        {
                            setting = new GameConfigGoodluckSuperfriutConfigSetting(row);
                            // Keying by setting.ID is the same as keying by num2, since both come
                            // from column 0.
                            this._dict[setting.ID] = setting;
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
            KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", new object[] { base.GetType(), this.Count, ReloadCount });
        }

        /// <summary>
        /// Non-generic, so callers receive each row as object and must cast it. Loading is deferred
        /// until enumeration begins.
        /// </summary>
        public static IEnumerable GetAll()
        {
            foreach (GameConfigGoodluckSuperfriutConfigSetting iteratorVariable0 in GetInstance()._dict.Values)
            {
                yield return iteratorVariable0;
            }
        }

        /// <summary>
        /// Triggers any pending load at once, unlike GetAll. The returned enumerator throws if a
        /// reload inserts a key while it is in use.
        /// </summary>
        public static IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Gives null when the key is absent, after loading the table if that has not happened yet.
        /// </summary>
        public static GameConfigGoodluckSuperfriutConfigSetting Get(int primaryKey)
        {
            GameConfigGoodluckSuperfriutConfigSetting setting = null;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
            {
                return setting;
            }
            return null;
        }

        /// <summary>
        /// ReloadCount rises only after a load completes, so if the strict load throws, later calls
        /// keep retrying it. An earlier ReloadAll raises the count and skips this strict load.
        /// </summary>
        public static GameConfigGoodluckSuperfriutConfigSettings GetInstance()
        {
            if (ReloadCount == 0)
            {
                _instance._ReloadAll(true, null);
            }
            return _instance;
        }

        public void ReloadAll()
        {
            this._ReloadAll(false, null);
        }

        public void ReloadAllWithString(string context)
        {
            this._ReloadAll(false, context);
        }

        public int Count
        {
            get
            {
                return this._dict.Count;
            }
        }

        /// <summary>
        /// Shared across the class. It stays 0 until a pass completes.
        /// </summary>
        public static int ReloadCount { get; private set; }
    }
}
