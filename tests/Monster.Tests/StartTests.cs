/*
 * Drives the game's start path end to end against an in-process GameServer.Server. Start resets
 * the player loop and stored prefs, publishes a hot-fix manifest, and aims the hot-fix and
 * analytics URLs at that server. ShowLogin builds the login scene and waits for its button. Each
 * scenario then clicks on from there and checks both the UI and what the server recorded.
 * FreshProgram.Run gives every fact its own program, so static state never carries over between
 * them.
 */
using System.IO;
using System.Text;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Monster.Tests
{
    /// <summary>The start path, from the login scene's object to the main city, each run a fresh program.</summary>
    public class StartTests
    {
        const string Account = "player1";

        [Fact]
        public void Login_reaches_the_main_city_showing_the_gold_the_server_sent_and_tells_the_statistics()
        {
            FreshProgram.Run(LoginToMainCity);
        }

        [Fact]
        public void A_hot_update_downloads_its_files_and_saves_the_version_before_the_login_shows()
        {
            FreshProgram.Run(HotUpdate);
        }

        [Fact]
        public void A_hot_update_whose_file_fails_to_download_keeps_the_old_version_and_still_shows_the_login()
        {
            FreshProgram.Run(FailedHotUpdate);
        }

        [Fact]
        public void A_login_the_server_refuses_reaches_ErrorMsg_and_the_net_mask_says_so()
        {
            FreshProgram.Run(RefusedLogin);
        }

        /// <summary>
        /// Must run before any scene is built, because HotFixCtrl.serverUrl and
        /// AnalysisMgr.ANALYSIS_URL are static and would still point at another test's server.
        /// PlayerPrefs.DeleteAll leaves the stored version unset.
        /// </summary>
        static GameServer.Server Start(string manifest)
        {
            PlayerLoop.Reset();
            PlayerPrefs.DeleteAll();
            var server = new GameServer.Server();
            server.Files["hotfix/android.txt"] = Encoding.UTF8.GetBytes(manifest);
            HotFixCtrl.serverUrl = server.Url + "hotfix/";
            AnalysisMgr.ANALYSIS_URL = server.Url + "xiyou/RecordGameData/";
            return server;
        }

        static GameObject ShowLogin(GameServer.Server server)
        {
            GameObject loginBtn = Program.LoginScene(server.Url, Account).loginBtn;
            // The login button turning active marks the end of the hot-update step, so the
            // hot-update scenarios use this wait as their sync point before they check files and
            // prefs.
            Assert.True(PlayerLoop.RunUntil(() => loginBtn.activeInHierarchy, 30f));
            return loginBtn;
        }

        static void LoginToMainCity()
        {
            using (var server = Start("{\"version\":20301201,\"appVersion\":1}"))
            {
                server.Player(Account).User["gold"] = "5000";
                Program.Click(ShowLogin(server));

                GameObject city = null;
                // The assignment inside the predicate keeps the MainCity object that was found, so
                // the coin assertion reads that same object.
                Assert.True(PlayerLoop.RunUntil(() => (city = UIManager.Self.getUIObj("MainCity")) != null && city.activeInHierarchy, 30f));
                Assert.Equal("5000", city.GetComponent<MainCityView>().coins.text);
                // The statistics arrive after the city shows, so these checks poll the server
                // instead of asserting at once; exactly one "login" entry is expected.
                Assert.True(PlayerLoop.RunUntil(() => server.Commands.Contains("Index/Gsystem/info"), 30f));
                Assert.True(PlayerLoop.RunUntil(() => server.Player(Account).Statistics.Count > 0, 30f));
                Assert.Equal(new[] { "login" }, server.Player(Account).Statistics);
            }
        }

        static void HotUpdate()
        {
            // Deleting any leftover copy first means the content check can pass only through a
            // fresh download.
            string file = Path.Combine(Application.persistentDataPath, "lua/a.txt");
            if (File.Exists(file)) File.Delete(file);
            using (var server = Start("{\"version\":20301202,\"appVersion\":1,\"lua/a.txt\":20301202}"))
            {
                server.Files["hotfix/lua/a.txt"] = Encoding.UTF8.GetBytes("print('patched')");
                ShowLogin(server);

                Assert.Equal("print('patched')", File.ReadAllText(file));
                Assert.Equal(20301202, GamePlayerPrefs.GetInt("version"));
            }
        }

        static void FailedHotUpdate()
        {
            using (var server = Start("{\"version\":20301202,\"appVersion\":1,\"lua/missing.txt\":20301202}"))
            {
                ShowLogin(server); // the server answers 404 for lua/missing.txt
                // Passing 20301201 as the default makes this hold whether or not a version was
                // ever saved; either way, the manifest's 20301202 must not be stored after a file
                // failed.
                Assert.Equal(20301201, GamePlayerPrefs.GetInt("version", 20301201));
            }
        }

        static void RefusedLogin()
        {
            using (var server = Start("{\"version\":20301201,\"appVersion\":1}"))
            {
                server.Player(Account).Banned = true;
                Program.Click(ShowLogin(server));

                // The banned player's refused login must set ErrorMsg.isBalck. The visible netMask
                // with its tip text and a Boot.I.isReady that stays false show that the start
                // stopped there.
                Assert.True(PlayerLoop.RunUntil(() => ErrorMsg.isBalck, 30f));
                Transform mask = Boot.I.transform.Find("Canvas/netMask");
                Assert.True(mask.gameObject.activeInHierarchy);
                Assert.StartsWith("您的账号有存在风险行为", mask.Find("tips").GetComponent<Text>().text);
                Assert.False(Boot.I.isReady);
            }
        }
    }
}
