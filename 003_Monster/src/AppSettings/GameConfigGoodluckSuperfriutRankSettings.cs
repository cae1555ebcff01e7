/*
 * Loads GameConfigGoodluckSuperfriutRankSetting rows on demand into a dictionary keyed by their
 * column-0 integer, from the path in TabFilePaths. GetInstance performs the first load strictly
 * and throws on a repeated key. ReloadAll and ReloadAllWithString re-read without that check,
 * refreshing rows in place and adding new keys. A completed pass raises ReloadCount, notifies
 * OnReload, and logs the totals.
 */
namespace AppSettings
{
    using KEngine;
    using KEngine.Modules;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TableML;

    public class GameConfigGoodluckSuperfriutRankSettings : IReloadableSettings
    {
        /// <summary>
        /// No reload removes an entry. Existing row objects are refreshed in place, so references
        /// held elsewhere remain current.
        /// </summary>
        private Dictionary<int, GameConfigGoodluckSuperfriutRankSetting> _dict = new Dictionary<int, GameConfigGoodluckSuperfriutRankSetting>();
        /// <summary>
        /// The private constructor makes this the sole instance behind every static call.
        /// </summary>
        internal static GameConfigGoodluckSuperfriutRankSettings _instance = new GameConfigGoodluckSuperfriutRankSettings();
        /// <summary>
        /// Only the reference is readonly. Changing the element would redirect later reloads.
        /// </summary>
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/goodluck_superfriut_rank.k" };
        /// <summary>
        /// Raised after each completed pass, the lazy first one included. A handler that throws
        /// skips the log call.
        /// </summary>
        public static System.Action OnReload;

        private GameConfigGoodluckSuperfriutRankSettings()
        {
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            string[] fileList = TabFilePaths;
            for (int j = 0; j < fileList.Length; j++)
            {
                string file = fileList[j];
                // Custom content is parsed instead of each listed file. With a single path, that
                // is one parse.
                using (TableFile table = (customContent == null) ? SettingModule.Get(file, false) : TableFile.LoadFromString(new string[] { customContent }))
                {
                    foreach (TableFileRow row in table)
                    {
                        int num2 = GameConfigGoodluckSuperfriutRankSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckSuperfriutRankSetting setting = null;
                        if (this._dict.TryGetValue(num2, out setting))
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                // Possible only on the strict first load, which reads the real
                                // file named in the message.
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", base.GetType().Name, file, num2));
                            }
                            // Without the strict flag, a repeated key takes the later row's
                            // values: two rows keyed 9 leave the second.
                            setting.Reload(row);
                        }
                        else
                        {
                            setting = new GameConfigGoodluckSuperfriutRankSetting(row);
                            // setting.ID equals num2, because both are parsed from column 0.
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
        /// Yields object, so callers must cast each item. Loading waits until enumeration begins.
        /// </summary>
        public static IEnumerable GetAll()
        {
            foreach (GameConfigGoodluckSuperfriutRankSetting iteratorVariable0 in GetInstance()._dict.Values)
            {
                yield return iteratorVariable0;
            }
        }

        /// <summary>
        /// Triggers loading immediately, unlike GetAll. The returned enumerator throws if a reload
        /// adds a key mid-iteration.
        /// </summary>
        public static IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Returns null when the key is absent, loading the table first if necessary.
        /// </summary>
        public static GameConfigGoodluckSuperfriutRankSetting Get(int primaryKey)
        {
            GameConfigGoodluckSuperfriutRankSetting setting = null;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
            {
                return setting;
            }
            return null;
        }

        /// <summary>
        /// A strict load that throws leaves ReloadCount at 0, and the next call tries again.
        /// Calling ReloadAll first sets the count to 1 and bypasses this load.
        /// </summary>
        public static GameConfigGoodluckSuperfriutRankSettings GetInstance()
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
        /// Static count of finished loads. 0 means nothing is loaded yet.
        /// </summary>
        public static int ReloadCount { get; private set; }
    }
}
