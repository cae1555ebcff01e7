/*
 * Caches GameConfigGoodluckSuperfriutRewardSetting rows keyed by the integer in column 0, loaded
 * from the one path listed in TabFilePaths. GetInstance loads the table on first use in strict
 * mode, throwing if a key appears twice. ReloadAll and ReloadAllWithString reload leniently,
 * refreshing existing rows in place and adding new ones. After each completed pass, ReloadCount
 * goes up, OnReload runs, and a log line records the counts.
 */
namespace AppSettings
{
    using KEngine;
    using KEngine.Modules;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TableML;

    public class GameConfigGoodluckSuperfriutRewardSettings : IReloadableSettings
    {
        /// <summary>
        /// Row objects survive reloads and are updated in place. Keys missing from newer data stay
        /// with their old values.
        /// </summary>
        private Dictionary<int, GameConfigGoodluckSuperfriutRewardSetting> _dict = new Dictionary<int, GameConfigGoodluckSuperfriutRewardSetting>();
        /// <summary>
        /// The constructor is private, so this is the only instance, and all static members read
        /// through it.
        /// </summary>
        internal static GameConfigGoodluckSuperfriutRewardSettings _instance = new GameConfigGoodluckSuperfriutRewardSettings();
        /// <summary>
        /// readonly covers only the array reference. Reassigning its element changes the file later
        /// reloads use.
        /// </summary>
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/goodluck_superfriut_reward.k" };
        /// <summary>
        /// Invoked after every completed pass, including the first lazy load, so late subscribers
        /// miss that one.
        /// </summary>
        public static System.Action OnReload;

        private GameConfigGoodluckSuperfriutRewardSettings()
        {
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            string[] fileList = TabFilePaths;
            for (int j = 0; j < fileList.Length; j++)
            {
                string file = fileList[j];
                // When customContent is given, it is parsed for each listed file instead of
                // reading the file. One path here means one parse.
                using (TableFile table = (customContent == null) ? SettingModule.Get(file, false) : TableFile.LoadFromString(new string[] { customContent }))
                {
                    foreach (TableFileRow row in table)
                    {
                        int num2 = GameConfigGoodluckSuperfriutRewardSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckSuperfriutRewardSetting setting = null;
                        if (this._dict.TryGetValue(num2, out setting))
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                // Reached only during the strict first load from GetInstance,
                                // which always reads the named file.
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", base.GetType().Name, file, num2));
                            }
                            // A lenient pass lets the last row win: rows keyed 6 and 6 leave the
                            // second's values.
                            setting.Reload(row);
                        }
                        else
                        {
                            setting = new GameConfigGoodluckSuperfriutRewardSetting(row);
                            // Stored under setting.ID, which equals num2 because both are read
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
        /// Returns rows as object, so each needs a cast. The first load, if pending, happens when
        /// enumeration starts.
        /// </summary>
        public static IEnumerable GetAll()
        {
            foreach (GameConfigGoodluckSuperfriutRewardSetting iteratorVariable0 in GetInstance()._dict.Values)
            {
                yield return iteratorVariable0;
            }
        }

        /// <summary>
        /// Loads now if needed and returns the live dictionary enumerator, which throws if a reload
        /// adds a key during iteration.
        /// </summary>
        public static IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Null means no row has that key. The first call also triggers loading.
        /// </summary>
        public static GameConfigGoodluckSuperfriutRewardSetting Get(int primaryKey)
        {
            GameConfigGoodluckSuperfriutRewardSetting setting = null;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
            {
                return setting;
            }
            return null;
        }

        /// <summary>
        /// ReloadCount only rises after a completed load, so a throwing strict load is retried on
        /// the next call. A prior ReloadAll sets the count to 1 and this load is skipped.
        /// </summary>
        public static GameConfigGoodluckSuperfriutRewardSettings GetInstance()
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
        /// Static count of completed passes. 0 means the table has not been loaded.
        /// </summary>
        public static int ReloadCount { get; private set; }
    }
}
