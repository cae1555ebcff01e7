/*
 * Keeps one lazily loaded table of GameConfigGoodluckSuperfriutBetSetting rows, keyed by the
 * integer in each row's first column and read from the path in TabFilePaths. The first static
 * lookup goes through GetInstance, which loads in strict mode and throws on a repeated key.
 * ReloadAll and ReloadAllWithString load later passes in lenient mode and update matching rows in
 * place. Each completed pass raises ReloadCount, fires OnReload, and logs the row count.
 */
namespace AppSettings
{
    using KEngine;
    using KEngine.Modules;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TableML;

    public class GameConfigGoodluckSuperfriutBetSettings : IReloadableSettings
    {
        /// <summary>
        /// Row objects are reused across reloads, so a reference taken from Get shows the new
        /// values afterwards. Nothing is ever removed, so a key absent from new data keeps its old
        /// row.
        /// </summary>
        private Dictionary<int, GameConfigGoodluckSuperfriutBetSetting> _dict = new Dictionary<int, GameConfigGoodluckSuperfriutBetSetting>();
        /// <summary>
        /// This is the only instance, because the constructor is private, and every static accessor
        /// reads through it.
        /// </summary>
        internal static GameConfigGoodluckSuperfriutBetSettings _instance = new GameConfigGoodluckSuperfriutBetSettings();
        /// <summary>
        /// readonly fixes only the array reference. Its element can still be reassigned, which
        /// would change what later reloads read.
        /// </summary>
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/goodluck_superfriut_bet.k" };
        /// <summary>
        /// Fired after every completed pass, including the first lazy one, so a handler attached
        /// after that pass misses it.
        /// </summary>
        public static System.Action OnReload;

        private GameConfigGoodluckSuperfriutBetSettings()
        {
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            string[] fileList = TabFilePaths;
            for (int j = 0; j < fileList.Length; j++)
            {
                string file = fileList[j];
                // When customContent is set, each entry of TabFilePaths parses that same string
                // instead of a file. With the single path here, the string is read once.
                using (TableFile table = (customContent == null) ? SettingModule.Get(file, false) : TableFile.LoadFromString(new string[] { customContent }))
                {
                    foreach (TableFileRow row in table)
                    {
                        int num2 = GameConfigGoodluckSuperfriutBetSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckSuperfriutBetSetting setting = null;
                        if (this._dict.TryGetValue(num2, out setting))
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                // Only the strict first load from GetInstance reaches this throw,
                                // so the file path in the message is always the real file.
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", base.GetType().Name, file, num2));
                            }
                            // In lenient mode a repeated key overwrites the earlier row. Two rows
                            // with key 7 leave one entry holding the second row's values.
                            setting.Reload(row);
                        }
                        else
                        {
                            setting = new GameConfigGoodluckSuperfriutBetSetting(row);
                            // setting.ID comes from column 0 exactly as ParsePrimaryKey reads it,
                            // so this key equals num2.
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
        /// The body is deferred, so GetInstance (and a possible first load) runs when enumeration
        /// starts, not when GetAll is called.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<GameConfigGoodluckSuperfriutBetSetting> GetAll()
        {
            foreach (GameConfigGoodluckSuperfriutBetSetting iteratorVariable0 in GetInstance()._dict.Values)
            {
                yield return iteratorVariable0;
            }
        }

        /// <summary>
        /// Unlike GetAll, this calls GetInstance immediately and hands out the dictionary's own
        /// enumerator. That enumerator throws if a reload adds a key before enumeration finishes.
        /// </summary>
        public static IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Returns null for an unknown key instead of throwing, and triggers the first load if none
        /// has happened.
        /// </summary>
        public static GameConfigGoodluckSuperfriutBetSetting Get(int primaryKey)
        {
            GameConfigGoodluckSuperfriutBetSetting setting = null;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
            {
                return setting;
            }
            return null;
        }

        /// <summary>
        /// A load that throws never reaches the increment, so ReloadCount stays 0 and the next call
        /// tries again. Calling ReloadAll first sets ReloadCount to 1, so this strict load is then
        /// skipped.
        /// </summary>
        public static GameConfigGoodluckSuperfriutBetSettings GetInstance()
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
        /// Static, counting completed passes over the shared instance. A value of 0 means no data
        /// has been loaded yet.
        /// </summary>
        public static int ReloadCount { get; private set; }
    }
}
