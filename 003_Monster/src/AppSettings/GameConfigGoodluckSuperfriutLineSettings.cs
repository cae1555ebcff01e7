/*
 * Maintains a lazily filled dictionary of GameConfigGoodluckSuperfriutLineSetting rows keyed by
 * their column-0 integer, read from the path in TabFilePaths. GetInstance loads on first use and
 * throws if a key repeats. Later ReloadAll or ReloadAllWithString calls re-read without throwing,
 * refreshing existing rows in place and adding any new keys. After each completed pass,
 * ReloadCount increases, OnReload fires, and the counts are logged.
 */
namespace AppSettings
{
    using KEngine;
    using KEngine.Modules;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TableML;

    public class GameConfigGoodluckSuperfriutLineSettings : IReloadableSettings
    {
        /// <summary>
        /// Rows are never removed and are updated in place. A key dropped from the data keeps its
        /// last values, and callers' references stay current.
        /// </summary>
        private Dictionary<int, GameConfigGoodluckSuperfriutLineSetting> _dict = new Dictionary<int, GameConfigGoodluckSuperfriutLineSetting>();
        /// <summary>
        /// Single instance, guaranteed by the private constructor, that every static member reads
        /// from.
        /// </summary>
        internal static GameConfigGoodluckSuperfriutLineSettings _instance = new GameConfigGoodluckSuperfriutLineSettings();
        /// <summary>
        /// readonly guards the reference only. Replacing the element would point later reloads at a
        /// different file.
        /// </summary>
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/goodluck_superfriut_line.k" };
        /// <summary>
        /// Fires after each completed pass, so a subscriber added after the first lazy load does
        /// not see that one.
        /// </summary>
        public static System.Action OnReload;

        private GameConfigGoodluckSuperfriutLineSettings()
        {
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            string[] fileList = TabFilePaths;
            for (int j = 0; j < fileList.Length; j++)
            {
                string file = fileList[j];
                // Custom content replaces the file for every entry in TabFilePaths. With one
                // entry, the string is parsed once.
                using (TableFile table = (customContent == null) ? SettingModule.Get(file, false) : TableFile.LoadFromString(new string[] { customContent }))
                {
                    foreach (TableFileRow row in table)
                    {
                        int num2 = GameConfigGoodluckSuperfriutLineSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckSuperfriutLineSetting setting = null;
                        if (this._dict.TryGetValue(num2, out setting))
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                // Only the strict load from GetInstance can throw here, and it
                                // always reads the named file.
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", base.GetType().Name, file, num2));
                            }
                            // When not strict, the later of two rows with the same key overwrites
                            // the earlier one's values.
                            setting.Reload(row);
                        }
                        else
                        {
                            setting = new GameConfigGoodluckSuperfriutLineSetting(row);
                            // Same key as num2, because ID is parsed from column 0 just as
                            // ParsePrimaryKey does.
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
        /// Lazy: nothing, not even the first load, happens until the caller starts enumerating.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<GameConfigGoodluckSuperfriutLineSetting> GetAll()
        {
            foreach (GameConfigGoodluckSuperfriutLineSetting iteratorVariable0 in GetInstance()._dict.Values)
            {
                yield return iteratorVariable0;
            }
        }

        /// <summary>
        /// Loads eagerly if needed and returns the dictionary's own enumerator, which throws if a
        /// reload adds a key while it is in use.
        /// </summary>
        public static IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// A missing key yields null. The first call also performs the initial load.
        /// </summary>
        public static GameConfigGoodluckSuperfriutLineSetting Get(int primaryKey)
        {
            GameConfigGoodluckSuperfriutLineSetting setting = null;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
            {
                return setting;
            }
            return null;
        }

        /// <summary>
        /// If the strict load throws, ReloadCount remains 0 and the next call loads again. A prior
        /// ReloadAll sets it to 1, so the strict load never runs.
        /// </summary>
        public static GameConfigGoodluckSuperfriutLineSettings GetInstance()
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
        /// Static, shared count of completed passes. 0 means nothing is loaded.
        /// </summary>
        public static int ReloadCount { get; private set; }
    }
}
