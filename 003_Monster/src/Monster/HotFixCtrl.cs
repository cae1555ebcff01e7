/*
 * Checks a remote version file at startup and then does one of three things: replaces the Android
 * package, downloads changed files into the persistent data folder, or goes straight to login.
 * init stores the UI references and the callback, reads the stored file and app versions, and
 * starts the checkVersion coroutine. That coroutine parses the server JSON through readServerInfo
 * and picks one branch. The hot-fix branch runs downloadFiles over the entries from
 * getDownloadFiles, writes each one through writeFile, and saves the new version only if nothing
 * failed; the app branch runs downloadApp and hands the saved package to callInstall. showSlider
 * must run before updateSlider, because it looks up the progress text that updateSlider writes to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using KEngine;
using KSFramework;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using FrameWork;
using LitJson;
using Monster;


namespace Monster
{
    public class HotFixCtrl : Controller<HotFixCtrl>
    {
        /// <summary>
        /// Base for the version file request (platform name plus .txt) and for every hot-fix file
        /// path listed in that file.
        /// </summary>
        public static string serverUrl = "https://res.gamehost.example/hotfix/";
        /// <summary>
        /// Base URL for the replacement package; downloadApp joins it with REPLACE_APK.
        /// </summary>
        private static string apkUrl = "https://res.gamehost.example/apk/";
        /// <summary>
        /// Names the version file requested from serverUrl, giving android.txt.
        /// </summary>
        private static string platform = "android";


        public HotFixCtrl():base()
        {

        }

      
        /// <summary>
        /// Stored file version used when nothing has been saved under VERSION_KEY yet.
        /// </summary>
        private const int VERSION_DEF = 20301201;
        /// <summary>
        /// These two keys serve both as GamePlayerPrefs keys and as JSON keys in the server file;
        /// readServerInfo treats every other JSON key as a file path.
        /// </summary>
        private const string VERSION_KEY = "version";
        private const string VERSION_APP = "appVersion";
        /// <summary>
        /// Subfolder of PersistPath that holds the downloaded package.
        /// </summary>
        private const string DOWNLOAD_DIR = "Download/";

        /// <summary>
        /// Login continuation passed to init; showLogin invokes it at most once.
        /// </summary>
        private Action _callback;

        private int _hotFixNum;
        /// <summary>
        /// _curVersion and _curAppVersion are the values saved on the device, while _serverVersion
        /// and _appVersion come from the server file.
        /// </summary>
        private int _curVersion;
        private int _serverVersion;
        private int _appVersion;
        private int _curAppVersion;

        /// <summary>
        /// Set when any hot-fix request fails; checkVersion then keeps the old stored version, so
        /// the same files are selected again on the next launch.
        /// </summary>
        private bool _downloadFailed;
        /// <summary>
        /// Maps a file path, relative to both serverUrl and PersistPath, to the version number the
        /// server lists for it.
        /// </summary>
        private Dictionary<string, int> _hotFixInfos;
        private Slider _slider;
        private Text _progress;
        private GameObject _loginBtn;

        public void init(Action cb, Slider sideBar, GameObject loginBtn)
        {
            _slider = sideBar;
            _loginBtn = loginBtn;
            _callback = cb;
            // In editor asset mode, or without a slider and login button to drive, no check runs
            // and login is shown at once.
            if (AssetFileLoader.IsEditorLoadAsset)
            {
                showLogin();
                return;
            }
            if (sideBar == null || loginBtn == null)
            {
                showLogin();
                return;
            }
            showSlider(true);
            _hotFixInfos = new Dictionary<string, int>();
            _curVersion = GamePlayerPrefs.GetInt(VERSION_KEY, VERSION_DEF);
            // Seeding the server version with the stored one means a server file without a version
            // key triggers no hot fix.
            _serverVersion = _curVersion;
            // The stored app version defaults to the build's own currentApp from the boot config.
            _curAppVersion = GamePlayerPrefs.GetInt(VERSION_APP, GameContext.bootConfig.currentApp);

            KSGame.Instance.StartCoroutine(checkVersion());
        }


        /// <summary>
        /// Picks exactly one action from the server file. The two app branches end without calling
        /// showLogin, while the hot-fix and no-change branches always call it. A request error, or
        /// an exception from readServerInfo such as a non-numeric value, also falls back to login.
        /// </summary>
        private IEnumerator checkVersion()
        {
            yield return new WaitForSeconds(0.5f);
            using (UnityWebRequest uwr = UnityWebRequest.Get(serverUrl + platform + ".txt"))
            {
                yield return uwr.SendWebRequest();
                if (uwr.isHttpError || uwr.isNetworkError)
                {
                    Debug.LogError("热更服务器未开启");
                    showLogin();
                    yield break;
                }
                try
                {
                    readServerInfo(uwr.downloadHandler.text);
                }
                catch (Exception e)
                {
                    Debug.LogError("the exception is " + e);
                    showLogin();
                    yield break;
                }

                Debug.LogError(_appVersion + "---------" + _curAppVersion + "---------" + GameContext.bootConfig.currentApp);
                // Example: server appVersion 3 against a stored 2 starts a package download and
                // skips any file hot fix.
                if (_appVersion > _curAppVersion)
                {
                    Debug.LogError("检查到版本替换，开始替换版本");
                    showSlider(false);
                    yield return KSGame.Instance.StartCoroutine(downloadApp());
                }
                else if (_appVersion == _curAppVersion && GameContext.bootConfig.currentApp < _curAppVersion)
                {
                    // Stored and server app versions match, but the running build reports a lower
                    // currentApp. This means a package was fetched earlier (saveAppVersion runs
                    // before the install) and not yet installed, so the saved file is installed
                    // again, or fetched again if it is missing.
                    string savePath = Path.Combine(PersistPath, DOWNLOAD_DIR + "replace.apk");
                    if (File.Exists(savePath))
                    {
                        callInstall();
                    }
                    else
                    {
                        showSlider(false);
                        yield return KSGame.Instance.StartCoroutine(downloadApp());
                    }
                }
                else if (_serverVersion > _curVersion)
                {
                    // Reached only when the app is current and the server file version is newer
                    // than the stored one.
                    Debug.LogError("检查到热更信息，开始热更");
                    yield return KSGame.Instance.StartCoroutine(downloadFiles());
                    // The version is saved only when every request succeeded, yet the script call
                    // and showLogin below run either way.
                    if (!_downloadFailed)
                        saveVersion(_serverVersion);
                    // Runs the GameApp Lua script through LuaModule once downloads have ended.
                    KSGame.Instance.LuaModule.CallScript("GameApp");
                    showLogin();
                }
                else
                {
                    showLogin();
                }
            }
        }

        /// <summary>
        /// Expects a flat JSON object of integers. With {"version":5,"appVersion":3,"a.ab":5} it
        /// sets _serverVersion to 5, _appVersion to 3 and _hotFixInfos["a.ab"] to 5. int.Parse
        /// throws on any non-integer value, and checkVersion catches that.
        /// </summary>
        private void readServerInfo(string text)
        {
            JsonData jsonData = JsonMapper.ToObject(text);
            foreach (string key in jsonData.Keys)
            {
                if (key == VERSION_KEY)
                {
                    _serverVersion = int.Parse(jsonData[key].ToString());
                    continue;
                }
                else if (key == VERSION_APP)
                {
                    _appVersion = int.Parse(jsonData[key].ToString());
                    continue;
                }
                var value = int.Parse(jsonData[key].ToString());
                _hotFixInfos[key] = value;
            }
        }

        /// <summary>
        /// Persists and adopts a version only when it is newer, so an older or equal value never
        /// lowers the stored one; saveAppVersion follows the same rule for the app version.
        /// </summary>
        private void saveVersion(int newVersion)
        {
            if (newVersion > _curVersion)
            {
                GamePlayerPrefs.SetInt(VERSION_KEY, newVersion);
                GamePlayerPrefs.Save();
                _curVersion = newVersion;
            }
        }

        private void saveAppVersion(int newVersion)
        {
            if (newVersion > _curAppVersion)
            {
                GamePlayerPrefs.SetInt(VERSION_APP, newVersion);
                GamePlayerPrefs.Save();
                _curAppVersion = newVersion;
            }
        }


        /// <summary>
        /// Downloads one file at a time. Each rejected or failed file still counts as processed, so
        /// the bar reaches the total.
        /// </summary>
        private IEnumerator downloadFiles()
        {
            List<string> files = getDownloadFiles();
            var completedCount = 0;
            var errorCount = 0;
            _downloadFailed = false;
            var totalCount = files.Count;
            // Nothing is newer than the stored version: this logs and returns before the slider
            // switches to progress mode, leaving _downloadFailed false so checkVersion still saves
            // the server version.
            if (totalCount == 0)
            {
                Debug.LogError("检测不到需要更新的资源，要更新的资源版号没有更新");
                yield break;
            }

            showSlider(false);

            updateSlider(completedCount, totalCount);
            foreach (var file in files)
            {
                // Entries whose path resolves outside the persistent folder, such as one starting
                // with ../, are skipped and never requested.
                if (!isInsidePersist(Path.Combine(PersistPath, file)))
                {
                    Debug.LogError("热更错误，路径为 " + file);
                    errorCount++;
                    updateSlider(completedCount + errorCount, totalCount);
                    continue;
                }
                var path = Path.Combine(serverUrl, file);
                using (UnityWebRequest webReq = UnityWebRequest.Get(path))
                {
                    yield return webReq.SendWebRequest();
                    if (webReq.isNetworkError || webReq.isHttpError)
                    {
                        Debug.LogError("热更错误，路径为 " + path);
                        errorCount++;
                        // One failed request marks the whole run as failed, so checkVersion keeps
                        // the old stored version.
                        _downloadFailed = true;
                        yield return new WaitForEndOfFrame();
                    }
                    else
                    {
                        byte[] result = webReq.downloadHandler.data;
                        string savePath = Path.Combine(PersistPath, file);
                        writeFile(savePath, result);

                        completedCount++;
                        // Records this file's own version under its path as the key.
                        GamePlayerPrefs.SetInt(file, _hotFixInfos[file]);
                        GamePlayerPrefs.Save();
                        yield return new WaitForEndOfFrame();
                        Debug.LogError(string.Format("下载AB资源path: {2}, 进度{0}/{1}", completedCount, totalCount, file));
                    }
                    // Progress counts successes and errors together; for example, 2 done and 1
                    // failed out of 5 shows (3/5).
                    updateSlider(completedCount + errorCount, totalCount);
                }
            }
        }


        /// <summary>
        /// Polls the request every 0.1 seconds and maps downloadProgress 0..1 onto a 0..100 scale
        /// for the slider; 0.42 shows (42/100).
        /// </summary>
        private IEnumerator downloadApp()
        {
            using (UnityWebRequest webReq = UnityWebRequest.Get(apkUrl + REPLACE_APK))
            {
                webReq.SendWebRequest();

                while (!webReq.isDone)
                {
                    yield return new WaitForSeconds(0.1f);
                    float progress = webReq.downloadProgress;
                    updateSlider((int)(progress * 100), 100);
                }

                if (webReq.isNetworkError || webReq.isHttpError)
                {
                    // On failure only a message mask is shown; no file is written and showLogin is
                    // not called.
                    NetMask.Self.showMask("下载包出错，请稍候再试");
                }
                else
                {
                    string savePath = Path.Combine(PersistPath, DOWNLOAD_DIR + REPLACE_APK);

                    // The app version is stored before the package is written and installed, which
                    // lets checkVersion's second branch retry the install on a later launch.
                    saveAppVersion(_appVersion);
                    writeFile(savePath, webReq.downloadHandler.data);

                    callInstall();
                }
            }
            Debug.LogError("download finish");
        }

        /// <summary>
        /// Creates missing parent folders first; FileInfo.Create then replaces any existing file
        /// with the new bytes.
        /// </summary>
        private void writeFile(string path, byte[] data)
        {
            FileInfo fileInfo = new FileInfo(path);
            var dir = fileInfo.Directory;
            if (!dir.Exists)
            {
                dir.Create();
            }
            var file = fileInfo.Create();

            file.Write(data, 0, data.Length);
            file.Flush();
            file.Close();
        }


        /// <summary>
        /// Compares every entry with the single stored version, not with per-file saved values.
        /// With stored version 4 and entries a:5, b:4, c:3, only a is returned.
        /// </summary>
        private List<string> getDownloadFiles()
        {
            List<string> ret = new List<string>();
            foreach (var keyValuePair in _hotFixInfos)
            {
                if (keyValuePair.Value > _curVersion)
                {
                    ret.Add(keyValuePair.Key);
                }
            }
            return ret;
        }


        //true: 启动游戏时更新热更
        private void showSlider(bool checkHot)
        {
            // The progress text is looked up once under updateRes/progress; updateSlider needs it,
            // so showSlider has to run first.
            if (_progress == null)
            {
                _progress = _slider.gameObject.F<Text>("updateRes/progress");
            }
            _slider.gameObject.SetActive(true);
            _loginBtn.SetActive(false);
            GameObject loading = _slider.F("LoadingDesc");
            // true shows the LoadingDesc object for the version check; false hides it and shows
            // the progress label's parent for downloads. The login button is hidden in both cases.
            loading.SetActive(checkHot);
            _progress.transform.parent.gameObject.SetActive(!checkHot);
        }

        /// <summary>
        /// Scales the fraction to the slider's maxValue and caps it at 1; 3 of 8 sets the value to
        /// 0.375 times maxValue and the text to (3/8). Callers never pass a zero total:
        /// downloadFiles returns early on an empty list, and downloadApp always passes 100.
        /// </summary>
        private void updateSlider(int curNum, int totalNum)
        {
            float ratio = (float)curNum / totalNum;
            if (ratio > 1)
            {
                ratio = 1;
            }
            _slider.value = ratio * _slider.maxValue;
            _progress.text = "(" + curNum + "/" + totalNum + ")";
        }


        /// <summary>
        /// Invokes the init callback once and clears it, so later calls only touch the UI. The
        /// login button appears when GameConfig has no SDK object or its loginAuthorize returns
        /// true; otherwise it stays hidden.
        /// </summary>
        private void showLogin()
        {
            if (_callback != null)
            {
                _callback();
                _callback = null;
            }
            if (_slider != null)
            {
                _slider.gameObject.SetActive(false);
            }

            if (GameConfig.sharesdk == null)
            {
                if (_loginBtn != null)
                    _loginBtn.SetActive(true);
            }
            else if (GameConfig.sharesdk.loginAuthorize())
            {
                if (_loginBtn != null)
                    _loginBtn.SetActive(true);
            }
        }

        /// <summary>
        /// Persistent data folder with a trailing slash, so the plain string concatenation in
        /// callInstall forms a valid path.
        /// </summary>
        private string PersistPath
        {
            get { return Application.persistentDataPath + "/"; }
        }

        /// <summary>
        /// Both paths are made absolute so that .. segments are resolved. The root gets exactly one
        /// trailing separator, so a sibling folder like files2 does not pass as inside files. The
        /// comparison is ordinal and case-sensitive.
        /// </summary>
        private bool isInsidePersist(string path)
        {
            string root = Path.GetFullPath(PersistPath).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.Ordinal);
        }


        private const string REPLACE_APK = "replace.apk";
        /// <summary>
        /// Passes the current Unity activity and the absolute package path to an Android helper's
        /// installApk method; this only works in an Android player.
        /// </summary>
        private void callInstall() {
            Debug.LogError("开始安装新的apk文件");
            AndroidJavaObject jo = new AndroidJavaObject("com.bun.miitmdid.app.MiitHelper");
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject context = up.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("installApk", context, PersistPath+DOWNLOAD_DIR+ REPLACE_APK);
        }

    }
}
