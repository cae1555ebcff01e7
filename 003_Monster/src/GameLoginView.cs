/*
 * Drives the login screen. Awake picks the HTTP base URL from isDevelop and hides the login button
 * and the progress slider. If GameContext.setConf accepts this view, Awake then loads the Boot
 * prefab and hands both to HotFixCtrl; otherwise it shows the button at once. Four EventManager
 * actions, registered by initEvent and removed in OnDestroy, route UI events to the link panels,
 * the mark toggle and the login click. A login click needs network reachability and an active
 * mark, then starts loading with either loginAccount or the openid from the share SDK. The device
 * id starts as Unity's deviceUniqueIdentifier and may be replaced by the IMEI or OAID callbacks.
 */
using DG.Tweening;
using DG.Tweening;
using FrameWork;
using FrameWork.Core;
using Monster;
using Monster.SdkInfo;
using UnityEngine;
using UnityEngine.UI;

public class GameLoginView : View
{
    [HideInInspector]
    public bool noUseWx = true;

    public GameObject desc;

    public GameObject secret;

    /// <summary>
    /// 使用开发的环境
    /// </summary>
    public bool isDevelop = true;

    /// <summary>
    /// 忽略新手教学
    /// </summary>
    public bool ignoreGuide = true;

    /// <summary>
    /// 用户登录账号
    /// </summary>
    public string loginAccount = string.Empty;

    /// <summary>
    /// 是否使用本地数据
    /// </summary>
    [HideInInspector]
    public bool isLocal = true;

    public int currentApp = 1;

    private string _serverUrl = "http://game-server.example/";

    [SerializeField]
    private string _developUrl = "http://203.0.113.10/";

    public Slider slider;

    public string DevelopUrl
    {
        get { return _developUrl; }
    }

    public string ServerUrl
    {
        get { return _serverUrl; }
    }

    public GameObject loginBtn;

    [HideInInspector]
    public bool isGreen = false;

    protected override void Awake()
    {
        // Read only once here, so isDevelop must be set in the Inspector before Awake runs;
        // changing it later does not switch HttpClient.httpUrl.
        HttpClient.httpUrl = isDevelop ? DevelopUrl : ServerUrl;
        _mark = this.F("bg/bottom/protocol/markBg/mark");
        _anim = this.F<Animator>("PopTip");

        if (_anim != null)
        {
            _anim.gameObject.SetActive(false);
        }

        // Forcing the mark on means a fresh screen already passes the mark check in loginBtnClick.
        showMark(true);
        loginBtn.SetActive(false);
        slider.gameObject.SetActive(false);

        if (GameContext.setConf(this))
        {
            string path = "Prefab/Boot";
            // In this branch the four actions are registered only inside the prefab callback, so
            // until Boot has loaded, a login event has no handler on this view.
            ResManager.Self.loadPrefab(path, o =>
            {
                initEvent();
                HotFixCtrl.Self.init(Boot.I.initConf, slider, loginBtn);
                Boot.I.IsLocal = isLocal;
            });
           
        }
        else
        {
           
            // In this branch the button is shown directly rather than being handed to HotFixCtrl.
            Boot.I.isReady = false;
            loginBtn.SetActive(true);
            initEvent();
        }

        // This is only the default id; getIMEISuccess or getOaidSuccess may overwrite it later.
        GameContext.udid = SystemInfo.deviceUniqueIdentifier;
        callOaid();
    }

    private void Update()
    {
        // This is polled each frame only after a failed login click; it hides the mask as soon as
        // the network is reachable again, without retrying the login.
        if (_netError)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                NetMask.Self.hideMask();
                _netError = false;
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        EventManager.removeAction("BTN_START_LOGIN", loginBtnClick);
        EventManager.removeAction("OPEN_USER_LOGIN_LINK_DESC", openUserLinkDesc);
        EventManager.removeAction("CLOSE_USER_LOGIN_LINK_DESC", closeUserLinkDesc);
        EventManager.removeAction("SELECT_USER_LOGIN_LINK_DESC", selectMark);
    }

    private void initEvent()
    {
        EventManager.addAction("BTN_START_LOGIN", loginBtnClick);
        EventManager.addAction("OPEN_USER_LOGIN_LINK_DESC", openUserLinkDesc);
        EventManager.addAction("CLOSE_USER_LOGIN_LINK_DESC", closeUserLinkDesc);
        EventManager.addAction("SELECT_USER_LOGIN_LINK_DESC", selectMark);
    }

    private void closeUserLinkDesc(object intNum)
    {
        // The argument is unboxed, so anything other than a boxed int throws InvalidCastException;
        // 1 selects secret and every other number selects desc.
        int num = (int) intNum;
        if (num == 1)
        {
            if (secret != null)
            {
                secret.SetActive(false);
            }
        }
        else
        {
            if (desc != null)
            {
                desc.SetActive(false);
            }
        }
    }

    private void openUserLinkDesc(object intNum)
    {
        // Uses the same numbering as closeUserLinkDesc: 1 shows secret, and any other value shows
        // desc.
        int num = (int) intNum;
        if (num == 1)
        {
            if (secret != null)
            {
                secret.SetActive(true);
            }
        }
        else
        {
            if (desc != null)
            {
                desc.SetActive(true);
            }
        }
    }

    private void selectMark()
    {
        showMark(false);
    }

    private GameObject _mark;

    private Animator _anim;

    private void showMark(bool isFirst)
    {
        if (_mark != null)
        {
            if (isFirst)
            {
                _mark.SetActive(true);
            }
            else
            {
                // Any call other than the first flips the current state, so on becomes off and off
                // becomes on.
                _mark.SetActive(!_mark.activeSelf);
            }
        }
    }

    private bool _netError;

    private void loginBtnClick()
    {
        // The network check comes first, so an offline click shows the mask even when the mark is
        // off.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            _netError = true;
            NetMask.Self.showMask("网络连接异常，请检查您的网络是否正常");
            return;
        }

        // When no mark object was found, this check is skipped and login goes ahead.
        if (_mark != null)
        {
            if (!_mark.activeSelf)
            {
                if (_anim != null)
                {
                    _anim.gameObject.SetActive(true);
                    _anim.Play("PopTip", 0, 0);
                }
                return;
            }
        }
        
        // Branches on GameContext.bootConfig.noUseWx, not on this component's noUseWx field; this
        // path uses loginAccount both as the token and as the load id.
        if (GameContext.bootConfig.noUseWx)
        {
            Model<WeChatUserModel>.Self.Vo.isUnityEditor = true;
            Model<WeChatUserModel>.Self.Vo.openID = "editor_openid";
            Model<WeChatUserModel>.Self.Vo.token = loginAccount;
            LoadingMgr.Self.startLoad(E_GameMode.Loading, loginAccount, null);
        }
        else
        {
            GameConfig.sharesdk.getInfoFromWechat((openid, token) =>
            {
                // An empty openid ends the click with nothing shown, and nothing here disables the
                // button, so it can be clicked again.
                if (!string.IsNullOrEmpty(openid))
                {
                    LoadingMgr.Self.startLoad(E_GameMode.Loading, openid, token);
                }
            });
        }
    }

    /// <summary>
    /// 调用接口
    /// </summary>
    private void callOaid()
    {
        // Creates the Java helper and calls its getDeviceIds with the current activity; no id is
        // returned to this method.
        AndroidJavaObject miitmdidObj = new AndroidJavaObject("com.bun.miitmdid.app.MiitHelper");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activityObj = jc.GetStatic<AndroidJavaObject>("currentActivity");
        miitmdidObj.Call("getDeviceIds", activityObj, "Unity 调用 Java");
    }

    /// <summary>
    /// 获取 oaid
    /// </summary>
    /// <param name="oaid"></param>
    public void getOaidSuccess(string oaid)
    {
        LoadingMgr.Self.callOaid = true;
        // If callImei is already set, an IMEI has arrived, so the OAID does not replace udid;
        // GameContext.oaid is stored either way.
        if (!LoadingMgr.Self.callImei && !string.IsNullOrEmpty(oaid))
        {
            GameContext.udid = oaid;
        }

        Debug.LogError("the oaid is " + oaid + "------" + SystemInfo.deviceUniqueIdentifier);
        GameContext.oaid = oaid;
    }

    /// <summary>
    /// 获取 IMEI
    /// </summary>
    /// <param name="imei"></param>
    public void getIMEISuccess(string imei)
    {
        LoadingMgr.Self.callImei = true;
        Debug.LogError("the imei is " + imei + "------" + SystemInfo.deviceUniqueIdentifier);
        // A non-empty IMEI always overwrites udid, so it wins whether it arrives before or after
        // the OAID.
        if (!string.IsNullOrEmpty(imei))
        {
            GameContext.udid = imei;
        }
    }
}
