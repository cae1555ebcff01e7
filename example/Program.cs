// The host's part of a run, what the Unity player and the first scene would do: it points the resources at
// 003_Monster/Resources, starts the game server stand-in, builds the login scene's one object (the
// GameLoginView with the children and Inspector fields its Awake and login use), runs the player loop,
// clicks the login button as a user would and runs until the main city is open. The statistics address
// points at the game server stand-in too.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Monster;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    const string Account = "player1";

    static int Main()
    {
        Resources.Root = Path.Combine(RepoRoot(), "003_Monster", "Resources");
        using var server = new GameServer.Server();
        // The resource server answers "no update": the version the client already has.
        server.Files["hotfix/android.txt"] = Encoding.UTF8.GetBytes("{\"version\":20301201,\"appVersion\":1}");
        HotFixCtrl.serverUrl = server.Url + "hotfix/";
        AnalysisMgr.ANALYSIS_URL = server.Url + "xiyou/RecordGameData/";
        server.Player(Account).User["gold"] = "5000";
        Console.WriteLine("host: game server stand-in at " + server.Url);

        GameLoginView login = LoginScene(server.Url, Account);
        GameObject loginBtn = login.loginBtn;
        if (!PlayerLoop.RunUntil(() => loginBtn.activeInHierarchy, 30f)) return Fail("the login button did not show");

        Console.WriteLine("host: the login button shows; click");
        Click(loginBtn);
        GameObject cover = Boot.I.transform.Find("Canvas/BgRoot").gameObject;
        GameObject city = null;
        bool open = PlayerLoop.RunUntil(() =>
        {
            city = UIManager.Self.getUIObj("MainCity");
            return city != null && city.activeInHierarchy && !cover.activeSelf;
        }, 30f);
        if (!open) return Fail("the main city did not open");

        Console.WriteLine("host: the main city is open; gold on the counter: " + city.GetComponent<MainCityView>().coins.text);
        if (!PlayerLoop.RunUntil(() => server.Commands.Contains("Index/Gsystem/info"), 30f)) return Fail("no ping");
        Console.WriteLine("host: the server got: " + string.Join(", ", server.Commands));
        return 0;
    }

    static UnityEngine.Events.UnityAction<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.LoadSceneMode> loginSceneLoaded;

    /// <summary>The login scene's object, as the scene file would make it: built inactive, its Inspector
    /// fields set, then loaded (activated), which runs GameLoginView.Awake. The game's way back to login
    /// (scene "LoginScene") makes it again.</summary>
    public static GameLoginView LoginScene(string serverUrl, string account)
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= loginSceneLoaded;
        loginSceneLoaded = (scene, mode) => { if (scene.name == "LoginScene") LoginScene(serverUrl, account); };
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += loginSceneLoaded;
        var root = new GameObject("GameLoginView");
        root.SetActive(false);
        Child(root, "bg/bottom/protocol/markBg/mark");
        Child(root, "PopTip").AddComponent<Animator>();
        var slider = Child(root, "slider").AddComponent<Slider>();
        Child(slider.gameObject, "updateRes/progress").AddComponent<Text>();
        Child(slider.gameObject, "LoadingDesc");
        GameObject loginBtn = Child(root, "loginBtn");
        loginBtn.AddComponent<Button>();
        loginBtn.AddComponent<ClickEvent>().strCmd = "BTN_START_LOGIN";

        var view = root.AddComponent<GameLoginView>();
        view.desc = Child(root, "desc");
        view.secret = Child(root, "secret");
        view.desc.SetActive(false);
        view.secret.SetActive(false);
        view.slider = slider;
        view.loginBtn = loginBtn;
        view.loginAccount = account;
        SetSerialized(view, "_developUrl", serverUrl);
        root.SetActive(true);
        return view;
    }

    /// <summary>The node at a path under parent, made where missing.</summary>
    static GameObject Child(GameObject parent, string path)
    {
        foreach (string name in path.Split('/'))
        {
            Transform t = parent.transform.Find(name);
            if (t == null)
            {
                t = new GameObject(name).transform;
                t.SetParent(parent.transform, false);
            }
            parent = t.gameObject;
        }
        return parent;
    }

    /// <summary>A private [SerializeField] field, set as the engine sets scene data.</summary>
    static void SetSerialized(object target, string field, object value)
    {
        FieldInfo f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
        if (f == null || f.GetCustomAttribute<SerializeField>() == null) throw new MissingFieldException(target.GetType().Name, field);
        f.SetValue(target, value);
    }

    /// <summary>A click as the event system delivers it: to every active, enabled click handler on the
    /// object hit, when the object is active in the hierarchy.</summary>
    public static void Click(GameObject go)
    {
        if (!go.activeInHierarchy) return;
        foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>())
            if (!(h is Behaviour b) || b.isActiveAndEnabled) h.OnPointerClick(new PointerEventData(null));
    }

    static int Fail(string what)
    {
        Console.Error.WriteLine("host: " + what);
        return 1;
    }

    static string RepoRoot([CallerFilePath] string source = null) { return Path.GetDirectoryName(Path.GetDirectoryName(source)); }
}
