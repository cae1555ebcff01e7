/*
 * Caches GameConfigGoodluckSuperfriutEveryoneSetting rows keyed by their column-0 integer, loaded
 * from the one path in TabFilePaths. The first static access goes through GetInstance, which loads
 * strictly and throws on a repeated key. ReloadAll or ReloadAllWithString later re-read leniently,
 * updating rows whose key already exists and adding new ones. Each completed pass bumps
 * ReloadCount, fires OnReload, and writes a log line.
 */
namespace AppSettings
{
    using KEngine;
    using KEngine.Modules;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TableML;

    public class GameConfigGoodluckSuperfriutEveryoneSettings : IReloadableSettings
    {
        /// <summary>
        /// Rows persist across reloads and are updated in place, so held references see fresh data.
        /// Keys that vanish from the data are not removed.
        /// </summary>
        private Dictionary<int, GameConfigGoodluckSuperfriutEveryoneSetting> _dict = new Dictionary<int, GameConfigGoodluckSuperfriutEveryoneSetting>();
        /// <summary>
        /// The private constructor leaves this as the only instance, used by every static accessor.
        /// </summary>
        internal static GameConfigGoodluckSuperfriutEveryoneSettings _instance = new GameConfigGoodluckSuperfriutEveryoneSettings();
        /// <summary>
        /// Only the reference is readonly. Reassigning the element changes which file later reloads
        /// read.
        /// </summary>
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/goodluck_superfriut_everyone.k" };
        /// <summary>
        /// Runs after every completed pass, including the lazy first one, so late subscribers miss
        /// that first call.
        /// </summary>
        public static System.Action OnReload;

        private GameConfigGoodluckSuperfriutEveryoneSettings()
        {
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            string[] fileList = TabFilePaths;
            for (int j = 0; j < fileList.Length; j++)
            {
                string file = fileList[j];
                // With customContent, the string stands in for each listed file. There is one path
                // here, so it is parsed once.
                using (TableFile table = (customContent == null) ? SettingModule.Get(file, false) : TableFile.LoadFromString(new string[] { customContent }))
                {
                    foreach (TableFileRow row in table)
                    {
                        int num2 = GameConfigGoodluckSuperfriutEveryoneSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckSuperfriutEveryoneSetting setting = null;
                        if (this._dict.TryGetValue(num2, out setting))
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                // Thrown only during the strict first load, which always reads the
                                // real file named in the message.
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", base.GetType().Name, file, num2));
                            }
                            // Lenient passes let the later row win: two rows keyed 4 leave one
                            // entry with the second row's values.
                            setting.Reload(row);
                        }
                        else
                        {
                            setting = new GameConfigGoodluckSuperfriutEveryoneSetting(row);
                            // Equivalent to keying by num2, since ID and the parsed key both come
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
        /// Yields rows as object, so each must be cast by the caller. The first load, if any,
        /// happens when enumeration starts.
        /// </summary>
        public static IEnumerable GetAll()
        {
            foreach (GameConfigGoodluckSuperfriutEveryoneSetting iteratorVariable0 in GetInstance()._dict.Values)
            {
                yield return iteratorVariable0;
            }
        }

        /// <summary>
        /// Loads immediately if needed and returns the dictionary's live enumerator. Adding a key
        /// during enumeration makes it throw.
        /// </summary>
        public static IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Returns null for a missing key, loading the table first if it has not been loaded.
        /// </summary>
        public static GameConfigGoodluckSuperfriutEveryoneSetting Get(int primaryKey)
        {
            GameConfigGoodluckSuperfriutEveryoneSetting setting = null;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
            {
                return setting;
            }
            return null;
        }

        /// <summary>
        /// A failed strict load leaves ReloadCount at 0, so the next call retries. If ReloadAll ran
        /// first, the count is already 1 and this load is skipped.
        /// </summary>
        public static GameConfigGoodluckSuperfriutEveryoneSettings GetInstance()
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
        /// Static count of completed passes. 0 means the table is still unloaded.
        /// </summary>
        public static int ReloadCount { get; private set; }
    }
}
