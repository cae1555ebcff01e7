/*
 * Loads asset bundles ahead of a mode change and reports progress through two public counters that
 * LoadingMgr polls. init resets them, with preloadBundle at -1 meaning no preload has started. It
 * also builds the per-mode lists, unless a preload has already finished or assets load in editor
 * mode. preloadUI or preloadBattle then sets preloadBundle to the number to wait for and starts
 * loadBundles, which loads the list in order and raises finishBundle once per bundle.
 */
using System.Collections;
using System.Collections.Generic;
using FrameWork;
using KEngine;
using UnityEngine;
using Monster;
using SimpleJson;

namespace Monster
{
    public class PreLoadCtrl : Controller<PreLoadCtrl>
    {
        // 预加载列表
        private Dictionary<E_GameMode, List<string>> _preloadList;

        /// <summary>
        /// finishBundle counts the bundles loadBundles has handled; preloadBundle is the target
        /// count, -1 before any preload. LoadingMgr resets both to 0 after a load.
        /// </summary>
        public int finishBundle;
        public int preloadBundle;
        /// <summary>
        /// Set once a loadBundles run has gone through its whole list; init then keeps the existing
        /// lists.
        /// </summary>
        private bool _isPreload;
        private float _startTime;

        public PreLoadCtrl()
        {
        }

        public void init()
        {
            finishBundle = 0;
            preloadBundle = -1;
            // After a completed preload, or in editor asset mode, the counters are still reset but
            // _preloadList is left as it is. It stays null if it was never built, and the preload
            // methods then do nothing.
            if (_isPreload || AssetFileLoader.IsEditorLoadAsset)
            {
                return;
            }

            initLoadList();
        }

        private void initLoadList()
        {
            // One list per mode that can be preloaded; the preload methods ignore any mode without
            // an entry.
            _preloadList = new Dictionary<E_GameMode, List<string>>();
            E_GameMode[] modes = new[] { E_GameMode.MainCity, E_GameMode.Battle, E_GameMode.BattleHight, E_GameMode.BattleRed };
            string exp = AppEngine.GetConfig(KEngine.KEngineDefaultConfigs.AssetBundleExt);
            foreach (var m in modes)
            {
                var ret = new List<string>();

                _preloadList.Add(m, ret);
            }
        }
        public void preloadBattle(E_GameMode mode)
        {
            if (_preloadList== null)
            {
                return;
            }
            if (!_preloadList.ContainsKey(mode))
            {
                return;
            }
            // Battle preloads wait for the full list.
            preloadBundle = _preloadList[mode].Count;
            Boot.I.StartCoroutine(loadBundles(_preloadList[mode]));
        }
        public void preloadUI()
        {
            if (_preloadList == null)
            {
                return;
            }

            if (!_preloadList.ContainsKey(E_GameMode.MainCity))
            {
                return;
            }

            _startTime = Time.realtimeSinceStartup;

            preloadBundle = _preloadList[E_GameMode.MainCity].Count;
            // The UI wait is capped at 20: with 35 bundles LoadingMgr waits for 20, while
            // loadBundles still goes on through all 35.
            if (preloadBundle > 20)
            {
                preloadBundle = 20;
            }
            Boot.I.StartCoroutine(loadBundles(_preloadList[E_GameMode.MainCity]));
        }

        private IEnumerator loadBundles(List<string> bundles)
        {
            for (int i = 0; i < bundles.Count; ++i)
            {
                string path = bundles[i];
                // Bundles load one at a time, and each is polled every frame until its loader
                // completes.
                AssetBundleLoader loader = AssetBundleLoader.Load(path, null);
                float beginTime = Time.realtimeSinceStartup;
                while (!loader.IsCompleted)
                {
                    yield return null;
                }

                // A failed bundle is logged and released but still counted, so the polling loop in
                // LoadingMgr can still reach its target.
                if (!loader.IsSuccess)
                {
                    Utils.logError("[AssetFileLoader]Load BundleLoader Failed(Error) when Finished: " + path);
                    loader.Release();
                    yield return null;
                }
                float useTime = Time.realtimeSinceStartup - beginTime;
                finishBundle++;
            }

            _isPreload = true;
        }

        private void preloadSettings()
        {
            AppSettings.GameConfigActivityTimeSettings.GetInstance();
            AppSettings.GameConfigConfigSettings.GetInstance();
            AppSettings.GameConfigFriutConfigSettings.GetInstance();
            AppSettings.GameConfigItemBaseSettings.GetInstance();
            AppSettings.GameConfigPetDropSettings.GetInstance();
            AppSettings.GameConfigPlayerFrameSettings.GetInstance();
            AppSettings.GameConfigShopCostParSettings.GetInstance();
            AppSettings.GameConfigShopMonthcardSettings.GetInstance();
            AppSettings.GameConfigShopRechargeSettings.GetInstance();
            AppSettings.GameConfigShopStoreSettings.GetInstance();
            AppSettings.GameConfigSoundSettings.GetInstance();
            AppSettings.GameConfigTaskChengjiuSettings.GetInstance();
            AppSettings.GameConfigTaskDayRewardSettings.GetInstance();
            AppSettings.GameConfigTaskDaySettings.GetInstance();
            AppSettings.GameConfigTaskNewSettings.GetInstance();
            AppSettings.GameConfigTaskNewhappySettings.GetInstance();
            AppSettings.GameConfigTaskNewrewardSettings.GetInstance();
            AppSettings.GameConfigTaskRechargeSettings.GetInstance();
            AppSettings.GameConfigTaskRedpacketDayLuckySettings.GetInstance();
            AppSettings.GameConfigTaskRedpacketDaySettings.GetInstance();
            AppSettings.GameConfigTaskRedsuangfangDaySettings.GetInstance();
            AppSettings.GameConfigTaskRedsuangfangMonthSettings.GetInstance();
            AppSettings.GameConfigVipLvlSettings.GetInstance();
            AppSettings.GameConfigStageCommonSettings.GetInstance();
            
        }
    }
}
