/*
 * Drives the full-screen loading transition between game modes while game time is frozen. init
 * prepares the canvas, using its Animator or, without one, the BgRoot object as the overlay; it
 * also listens for the main module UI opening and resets PreLoadCtrl, and it must run before
 * startLoad. startLoad raises the canvas, shows the overlay and starts simulateLoad. That
 * coroutine logs in when needed, settles GameContext.mode, waits on PreLoadCtrl's bundle counters,
 * swaps scene and module UI, and finally restores time, notices and music. _openUISuccess is the
 * handshake between the event handler, openUI and the coroutine.
 */
using UnityEngine;
using System.Collections;
using FrameWork;
using Monster;

namespace Monster
{
    public class LoadingMgr : Singleton<LoadingMgr>
    {
        /// <summary>
        /// Set by outside code; simulateLoad waits until either is true and forces both true after
        /// about 1.3 seconds.
        /// </summary>
        public bool callOaid;
        public bool callImei;
        private Animator _anim;
        private FrameAnim _frame;
        private bool _openUISuccess;
        private bool _loadWord;
        private Canvas _canvas;
        /// <summary>
        /// Chooses between the animated overlay and the BgRoot fallback everywhere the overlay is
        /// shown or hidden.
        /// </summary>
        private bool IsAnim
        {
            get { return _anim != null; }
        }

        private GameObject _black;

        /// <summary>
        /// Item prefab names under Prefab/Items/, requested one per frame during loading.
        /// </summary>
        private string[] _preloadArr = new string[]{
                "BreakEggItem",
                "DailySaleItem",
                "FreshJoyItem",
                "GetRewardItem",
                "GirlGiftItem",
                "HolidaySaleItem",
                "mailItem",
                "RankGoldItem",
                "RankItem",
                "RedPacketTaskItem",
                "shopItem",
                "TurnTableItem",
                "GetRewardInfoItem",
                "RankHistoryItem",
                "VIPItem",
            };

        public void init(GameObject canvas)
        {
            canvas.SetActive(true);
            NetMask.Self.init(canvas);
            _canvas = canvas.Get<Canvas>();
            _anim = canvas.GetChild<Animator>();
            _frame = canvas.GetChild<FrameAnim>();
            if (_anim == null)
            {
                _black = canvas.F("BgRoot");
            }
            if (IsAnim)
            {
                _anim = canvas.GetChild<Animator>();
                _anim.gameObject.SetActive(false);
                // Unscaled time keeps the loading animation running while simulateLoad holds
                // Time.timeScale at 0.
                _anim.updateMode = AnimatorUpdateMode.UnscaledTime;
            }
            else
            {
                _black.SetActive(false);
            }
            // Only the MainCity and WarField modules end the wait in simulateLoad; these are the
            // two modules openUI can open.
            onEvent(EventID.OPEN_UI_SUCCESS, (string uiName) =>
            {
                if (uiName == "MainCity" || uiName == "WarField")
                {
                    _openUISuccess = true;
                }


            });
            // Resets PreLoadCtrl's counters, so preloadBundle stays -1 until a preload starts.
            PreLoadCtrl.Self.init();
            _loadWord = true;
        }

        public void startLoad(E_GameMode mode, string openID = null, string token = null)
        {
            // Places the loading canvas ten orders above the next order UIManager hands out, over
            // any UI already open.
            _canvas.sortingOrder = UIManager.Self.increaseOrder() + 10;
            if (IsAnim)
            {
                _anim.gameObject.SetActive(true);
                _anim.Play("LoadingAnim", 0, 0);
                if (_frame != null)
                {
                    _frame.IsPause = false;
                }
            }
            else
            {
                _black.SetActive(true);
            }

            Boot.I.StartCoroutine(simulateLoad(mode, openID, token));
            WorldNoticeCtrl.Self.pauseNotice(true);
            AudioManager.Self.stopMusic();

        }

        private IEnumerator simulateLoad(E_GameMode mode, string openID, string token)
        {
            // Game time is frozen for the whole load, so every wait here uses real time; timeScale
            // returns to 1 near the end.
            Time.timeScale = 0;

            _openUISuccess = false;
            float waitTime = 0.3f;
            yield return new WaitForSecondsRealtime(waitTime);
            PreLoadCtrl.Self.preloadUI();
            var waitOaid = 0f;
            // Polls every 0.1 s; after about 13 polls with neither flag set, both are forced on
            // and loading goes on.
            while (!callImei && !callOaid)
            {
                yield return new WaitForSecondsRealtime(0.1f);
                waitOaid += 0.1f;
                if (waitOaid >= 1.3f)
                {
                    callImei = true;
                    callOaid = true;
                }
            }

            #region 登录
            if (mode == E_GameMode.Loading)
            {
                // Only a Loading entry logs in. With noUseWx only the openID is sent, otherwise
                // the token as well; the coroutine then waits until Boot reports ready.
                if (GameContext.bootConfig.noUseWx)
                {
                    Model<UserModel>.Self.Login(openID);
                }
                else
                {
                    Model<UserModel>.Self.Login(token, openID);
                }
                while (!Boot.I.isReady)
                {
                    yield return new WaitForSecondsRealtime(0.05f);
                }
            }
            if (Monster.ErrorMsg.isBalck)
            {
                yield return new WaitForSecondsRealtime(0.05f);
            }
            if (mode == E_GameMode.Loading)
            {
                // Loading goes to Battle when GuideMgr.initGuide returns true, otherwise to
                // MainCity; Boot goes to Loading; any other requested mode is used as is.
                if (GuideMgr.Self.initGuide())
                {
                    GameContext.mode = E_GameMode.Battle;
                }
                else
                {
                    GameContext.mode = E_GameMode.MainCity;
                }
            }
            else if (mode == E_GameMode.Boot)
            {
                GameContext.mode = E_GameMode.Loading;
            }
            else
            {
                GameContext.mode = mode;
            }
            #endregion

            int loadNum = 0;
            // preloadBundle is read once here. A value of -1 (nothing started) or 0 skips the
            // wait, while 20 waits until finishBundle reaches 20. If the live value later turns
            // negative, each poll adds one instead of reading finishBundle.
            int preloadNum = PreLoadCtrl.Self.preloadBundle;
            while (loadNum < preloadNum)
            {
                yield return new WaitForSecondsRealtime(0.05f);
                if (PreLoadCtrl.Self.preloadBundle >= 0)
                {
                    loadNum = PreLoadCtrl.Self.finishBundle;
                }
                else
                {
                    loadNum++;
                }
            }

            int index = 0;
            while (index < _preloadArr.Length)
            {
                // One prefab request per frame; the callback does nothing with the result.
                ResManager.Self.loadPrefab("Prefab/Items/" + _preloadArr[index], preLoadItemCallback);
                ++index;
                yield return null;
            }
            // Old module UI is closed before the new scene is requested.
            closeUI();

            SceneManager.Self.loadScene(GameContext.mode);
            while (!SceneManager.Self.loadSceneSuccess)
            {
                yield return new WaitForSecondsRealtime(0.05f);
            }
            yield return new WaitForSecondsRealtime(0.2f);
            // Opens the module only after the scene reports loaded, plus a 0.2 s pause.
            openUI();

            // Ends when the OPEN_UI_SUCCESS handler or openUI's fallback sets the flag; no timeout
            // applies.
            while (!_openUISuccess)
            {
                yield return new WaitForSecondsRealtime(0.05f);
            }
            yield return new WaitForSecondsRealtime(0.1f);


            // The scene is activated only after its module UI is up.
            SceneManager.Self.activeScene();

            // MainCity waits 0.1 s before the closing animation; every other mode waits 0.5 s.
            waitTime = GameContext.mode == E_GameMode.MainCity ? 0.1f : 0.5f;
            yield return new WaitForSecondsRealtime(waitTime);
            if (IsAnim)
            {
                _anim.Play("openLoading", 0, 0);
            }
            yield return new WaitForSecondsRealtime(0.5f);
            if (GameContext.mode == E_GameMode.MainCity)
            {
                // Login popups are checked only when arriving in MainCity.
                LoginPopMgr.Self.checkNext(null);
            }
            Time.timeScale = 1;
            yield return new WaitForSecondsRealtime(0.2f);
            WorldNoticeCtrl.Self.pauseNotice(false);
            if (GuideMgr.Self.BeforeModalGuide)
            {
                GuideMgr.Self.playGuide(true);
            }
            // Both counters go to 0, so a later load without a new preload skips the bundle wait.
            PreLoadCtrl.Self.preloadBundle = 0;
            PreLoadCtrl.Self.finishBundle = 0;

            if (IsAnim)
            {
                _anim.gameObject.SetActive(false);
            }
            else
            {
                _black.SetActive(false);
            }
            if (_frame != null)
            {
                _frame.IsPause = true;
            }
            playBgMusic();
        }


        // 预加载Items
        private void preLoadItemCallback(GameObject o)
        {
        }

        private void closeUI()
        {
            UIManager.Self.closeAll();
            UIManager.Self.closeBase("WarField");
            UIManager.Self.closeBase("MainCity");
        }

        /// <summary>
        /// All three battle modes share WarField. Modes with no module set the flag directly, so
        /// simulateLoad does not wait for an event that never comes.
        /// </summary>
        private void openUI()
        {
            if (GameContext.mode == E_GameMode.MainCity)
            {
                UIManager.Self.openModule("MainCity");
            }
            else if (GameContext.mode == E_GameMode.Battle || GameContext.mode == E_GameMode.BattleHight || GameContext.mode == E_GameMode.BattleRed)
            {
                UIManager.Self.openModule("WarField");
            }
            else
            {
                _openUISuccess = true;
            }
        }

        /// <summary>
        /// The three battle modes share one track; any other mode plays nothing, since startLoad
        /// already stopped the music.
        /// </summary>
        private void playBgMusic()
        {
            if (GameContext.mode == E_GameMode.MainCity)
            {
                AudioManager.Self.playMusic(E_SoundId.sc_main, true);
            }
            else if (GameContext.mode == E_GameMode.Battle)
            {
                AudioManager.Self.playMusic(E_SoundId.sc_gate, true);
            }
            else if (GameContext.mode == E_GameMode.BattleHight)
            {
                AudioManager.Self.playMusic(E_SoundId.sc_gate, true);
            }
            else if (GameContext.mode == E_GameMode.BattleRed)
            {
                AudioManager.Self.playMusic(E_SoundId.sc_gate, true);
            }
        }


    }
}
