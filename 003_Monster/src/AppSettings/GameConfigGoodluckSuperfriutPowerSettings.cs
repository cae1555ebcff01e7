/*
 * Keeps GameConfigGoodluckSuperfriutPowerSetting rows in a dictionary keyed by their column-0
 * integer, loaded from the single TabFilePaths entry. The first static access calls GetInstance,
 * which loads strictly and throws on a duplicate key. ReloadAll and ReloadAllWithString reload
 * leniently, so repeats overwrite, existing rows refresh in place, and new keys are added. Every
 * completed pass increments ReloadCount, runs OnReload, and logs the counts.
 */
namespace AppSettings
{
    using KEngine;
    using KEngine.Modules;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TableML;

    public class GameConfigGoodluckSuperfriutPowerSettings : IReloadableSettings
    {
        /// <summary>
        /// Entries are reused and never removed by a reload, so stale keys remain and held rows see
        /// updated values.
        /// </summary>
        private Dictionary<int, GameConfigGoodluckSuperfriutPowerSetting> _dict = new Dictionary<int, GameConfigGoodluckSuperfriutPowerSetting>();
        /// <summary>
        /// The private constructor makes this the one instance all static members use.
        /// </summary>
        internal static GameConfigGoodluckSuperfriutPowerSettings _instance = new GameConfigGoodluckSuperfriutPowerSettings();
        /// <summary>
        /// The element is not protected by readonly. Overwriting it changes the file later reloads
        /// read.
        /// </summary>
        public static readonly string[] TabFilePaths = new string[] { "GameConfig/goodluck_superfriut_power.k" };
        /// <summary>
        /// Called once per completed pass, including the implicit first load from GetInstance.
        /// </summary>
        public static System.Action OnReload;

        private GameConfigGoodluckSuperfriutPowerSettings()
        {
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            string[] fileList = TabFilePaths;
            for (int j = 0; j < fileList.Length; j++)
            {
                string file = fileList[j];
                // A non-null customContent is parsed in place of each listed file. There is one
                // file here, so it is parsed once.
                using (TableFile table = (customContent == null) ? SettingModule.Get(file, false) : TableFile.LoadFromString(new string[] { customContent }))
                {
                    foreach (TableFileRow row in table)
                    {
                        int num2 = GameConfigGoodluckSuperfriutPowerSetting.ParsePrimaryKey(row);
                        GameConfigGoodluckSuperfriutPowerSetting setting = null;
                        if (this._dict.TryGetValue(num2, out setting))
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                // Only the strict first load from GetInstance gets here, and it
                                // always reads the file named in the message.
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", base.GetType().Name, file, num2));
                            }
                            // Lenient passes keep the last value per key: rows keyed 2 then 2
                            // leave the second row's data.
                            setting.Reload(row);
                        }
                        else
                        {
                            setting = new GameConfigGoodluckSuperfriutPowerSetting(row);
                            // num2 and setting.ID both come from column 0, so the entry lands
                            // under the key just looked up.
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
        /// Deferred until enumeration starts, which is also when any first load happens.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<GameConfigGoodluckSuperfriutPowerSetting> GetAll()
        {
            foreach (GameConfigGoodluckSuperfriutPowerSetting iteratorVariable0 in GetInstance()._dict.Values)
            {
                yield return iteratorVariable0;
            }
        }

        /// <summary>
        /// Runs GetInstance now and returns the live dictionary enumerator. That enumerator throws
        /// if a reload adds keys while it is being used.
        /// </summary>
        public static IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// Null signals an unknown key. The first call loads the table if needed.
        /// </summary>
        public static GameConfigGoodluckSuperfriutPowerSetting Get(int primaryKey)
        {
            GameConfigGoodluckSuperfriutPowerSetting setting = null;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
            {
                return setting;
            }
            return null;
        }

        /// <summary>
        /// A throwing load never increments ReloadCount, so a later call retries. An earlier
        /// ReloadAll makes the count 1 and skips this strict load.
        /// </summary>
        public static GameConfigGoodluckSuperfriutPowerSettings GetInstance()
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
        /// Static count of completed loads. 0 means still unloaded.
        /// </summary>
        public static int ReloadCount { get; private set; }
    }
}
