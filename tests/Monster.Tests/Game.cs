using System;
using System.Text;
using FrameWork;
using UnityEngine;
using Xunit;

namespace Monster.Tests
{
    /// <summary>The program from its start, as a user runs it: the server stand-in, the login scene, login to
    /// the main city; then clicks and waits on the player loop. For bodies run through FreshProgram.</summary>
    public static class Game
    {
        public const string Account = "player1";

        /// <summary>A fresh engine, no saved prefs, the server stand-in with its hot-update answer "no update".</summary>
        public static GameServer.Server Start()
        {
            PlayerLoop.Reset();
            PlayerPrefs.DeleteAll();
            var server = new GameServer.Server();
            server.Files["hotfix/android.txt"] = Encoding.UTF8.GetBytes("{\"version\":20301201,\"appVersion\":1}");
            HotFixCtrl.serverUrl = server.Url + "hotfix/";
            AnalysisMgr.ANALYSIS_URL = server.Url + "xiyou/RecordGameData/";
            return server;
        }

        /// <summary>Shows the login view, clicks login and runs until the main city is open.</summary>
        public static GameObject Login(GameServer.Server server)
        {
            GameObject loginBtn = Program.LoginScene(server.Url, Account).loginBtn;
            Assert.True(PlayerLoop.RunUntil(() => loginBtn.activeInHierarchy, 30f), "the login button did not show");
            Program.Click(loginBtn);
            GameObject cover = Boot.I.transform.Find("Canvas/BgRoot").gameObject;
            return Window("MainCity", () => !cover.activeSelf);
        }

        /// <summary>Runs until the window is open (and the extra condition holds), and returns it.</summary>
        public static GameObject Window(string name, Func<bool> and = null)
        {
            GameObject win = null;
            Assert.True(PlayerLoop.RunUntil(() => (win = UIManager.Self.getUIObj(name)) != null && win.activeInHierarchy
                && (and == null || and()), 30f), "the window " + name + " did not open");
            return win;
        }

        /// <summary>Runs until the window is open and the loading that brought it is over: its cover gone and time
        /// running again (a battle's end restores the time scale while the loading still runs).</summary>
        public static GameObject Loaded(string name, Func<bool> and = null)
        {
            GameObject cover = Boot.I.transform.Find("Canvas/BgRoot").gameObject;
            return Window(name, () => !cover.activeSelf && Time.timeScale == 1f && (and == null || and()));
        }

        /// <summary>Enters a battle from the main city: the mode select, then the mode's button; runs until the
        /// battle is open and the loading has let time run again.</summary>
        public static GameObject EnterBattle(GameObject city, string modeBtn = "normalBtn")
        {
            Click(city, "patternSelectBtn");
            Click(Window("PatternSelect"), modeBtn);
            return Loaded("WarField");
        }

        /// <summary>Presses a button as the event system sends it (down, frames later up, each only to an active,
        /// enabled handler), once no request is in flight: a few frames make a tap, enough frames a long press.</summary>
        public static void Press(GameObject root, string path, int frames)
        {
            var button = root.transform.Find(path).GetComponent<ClickEvent>();
            Until(() => !HttpClient.inModal, "a request never came back");
            if (button.isActiveAndEnabled) button.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null));
            PlayerLoop.RunFrames(frames);
            if (button.isActiveAndEnabled) button.OnPointerUp(new UnityEngine.EventSystems.PointerEventData(null));
        }

        /// <summary>A finger's drag on the battle field, as the pointer: down over one world point, over to the other, up there.</summary>
        public static void Drag(Vector3 from, Vector3 to)
        {
            Input.mousePosition = Camera.main.WorldToScreenPoint(from);
            Input.SetMouseButton(0, true);
            PlayerLoop.RunFrames(1);
            Input.mousePosition = Camera.main.WorldToScreenPoint(to);
            PlayerLoop.RunFrames(1);
            Input.SetMouseButton(0, false);
            PlayerLoop.RunFrames(1);
        }

        /// <summary>Clicks the node at a path under a window, as the event system would, once no request is
        /// in flight (ClickEvent ignores clicks meanwhile, and the ping goes every few seconds).</summary>
        public static void Click(GameObject root, string path)
        {
            Transform node = path == "" ? root.transform : root.transform.Find(path);
            Assert.True(node != null, "no node " + path + " under " + root.name);
            Until(() => !HttpClient.inModal, "a request never came back");
            Program.Click(node.gameObject);
        }

        /// <summary>The text of the tip the game pops (UIManager.popTip), once one shows.</summary>
        public static string Tip()
        {
            GameObject tip = null;
            Until(() => (tip = GameObject.Find("PopTip")) != null && tip.activeInHierarchy, "no tip showed");
            return tip.transform.Find("bg/tips").GetComponent<UnityEngine.UI.Text>().text;
        }

        /// <summary>Runs frames until the condition holds, failing the test if it never does.</summary>
        public static void Until(Func<bool> condition, string what, float seconds = 30f)
        {
            Assert.True(PlayerLoop.RunUntil(condition, seconds), what);
        }
    }
}
