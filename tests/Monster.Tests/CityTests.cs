using System.Collections.Generic;
using System.Linq;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Monster.Tests
{
    /// <summary>The main city's own jobs: windows and pop-ups, buttons, badges, login pop-ups, notices, the
    /// marquee, the settings screen, relogin and the way back to the login scene.</summary>
    public class CityTests
    {
        [Fact]
        public void A_token_the_server_no_longer_takes_asks_to_log_in_again_and_the_confirm_goes_back_to_login()
        {
            FreshProgram.Run(Relogin);
        }

        [Fact]
        public void The_settings_screen_sets_the_volume_and_the_switches_keeps_them_on_save_and_puts_the_sound_back_on_cancel()
        {
            FreshProgram.Run(Settings);
        }

        [Fact]
        public void The_notice_board_lists_the_notices_the_login_brought_and_shows_the_one_clicked()
        {
            FreshProgram.Run(Notices);
        }

        [Fact]
        public void A_system_message_the_server_sends_scrolls_over_every_window_and_goes_after_ten_seconds()
        {
            FreshProgram.Run(SystemTip);
        }

        [Fact]
        public void World_messages_scroll_across_the_main_city_one_after_another()
        {
            FreshProgram.Run(Marquee);
        }

        static Dictionary<string, string> Notice(string id, string name, string content)
        {
            return new Dictionary<string, string> { ["id"] = id, ["name"] = name, ["content"] = content };
        }

        static void Notices()
        {
            using (var server = Game.Start())
            {
                server.Notices.Add(Notice("1", "停服维护", "今晚维护两小时"));
                server.Notices.Add(Notice("2", "新活动", "砸蛋活动开启\\n快来参加"));
                Returning(server);
                Game.Login(server);
                var board = Game.Window("Notice");
                Text info = board.transform.Find("bg/content/info").GetComponent<Text>();
                Game.Until(() => info.text == "今晚维护两小时", "the first notice did not show");
                var titles = board.GetComponentsInChildren<ClickEvent>().Where(e => e.cmd == E_Cmd.showNoticeContent && e.gameObject.activeSelf).ToList();
                Assert.Equal(new[] { "停服维护", "新活动" }, titles.Select(t => t.GetComponentInChildren<Text>().text));
                Program.Click(titles[1].gameObject);
                Assert.Equal("砸蛋活动开启\n快来参加", info.text);
            }
        }

        static void SystemTip()
        {
            using (var server = Game.Start())
            {
                City(server);
                server.SystemMessage("服务器将在十分钟后维护", true);
                GameObject tip = null;
                Game.Until(() => (tip = GameObject.Find("SystemTip")) != null, "the system message did not show");
                Assert.Equal("服务器将在十分钟后维护", tip.transform.Find("bg/mask/tips").GetComponent<Text>().text);
                float shown = Time.time;
                Game.Until(() => tip == null, "the system message did not go");
                Assert.True(Time.time - shown >= 10f);
            }
        }

        static void Marquee()
        {
            using (var server = Game.Start())
            {
                City(server);
                server.WorldMessage("恭喜玩家A砸出金蛋");
                server.WorldMessage("恭喜玩家B获得红包");
                WorldNoticeView view = null;
                Game.Until(() => (view = Object.FindObjectOfType<WorldNoticeView>()) != null && view.msg.text == "恭喜玩家A砸出金蛋", "the first message did not scroll");
                float start = view.msg.transform.localPosition.x;
                Game.Until(() => view.msg.transform.localPosition.x < start - 100, "the message did not move");
                Game.Until(() => view.msg.text == "恭喜玩家B获得红包", "the second message did not follow");
                Game.Until(() => !view.gameObject.activeSelf, "the marquee did not hide when all had run");
            }
        }

        /// <summary>A player past the guide (the guide keeps a new player's login pop-ups back).</summary>
        static GameServer.Account Returning(GameServer.Server server)
        {
            var player = server.Player(Game.Account);
            player.User["guide_index"] = ((int)E_Guide.End - 1).ToString();
            return player;
        }

        /// <summary>Logs a returning player in and closes the notice board the login opens first, as a user does.</summary>
        static GameObject City(GameServer.Server server)
        {
            Returning(server);
            var city = Game.Login(server);
            Game.Click(Game.Window("Notice"), "bg/closeBtn");
            Game.Until(() => UIManager.Self.getUIObj("Notice") == null, "the notice board did not close");
            return city;
        }

        static void Settings()
        {
            using (var server = Game.Start())
            {
                var city = City(server);
                Game.Click(city, "settingBtn");
                var win = Game.Window("GameSetting");
                win.transform.Find("bg/music").GetComponent<Slider>().value = 0.3f;
                Assert.Equal(0.3f, AudioManager.Self.BgSource.volume);
                Game.Click(win, "bg/shadow");
                Assert.Equal("关闭", win.transform.Find("bg/shadow/desc").GetComponent<Text>().text);
                Assert.True(SettingCtrl.Self.offShadow);
                Game.Click(win, "bg/confirmBtn");
                Game.Until(() => UIManager.Self.getUIObj("GameSetting") == null, "save did not close the settings");
                Assert.Equal(0.3f, PlayerPrefs.GetFloat("music"));
                Assert.Equal(0f, PlayerPrefs.GetFloat("shadow"));

                Wait(0.3f);
                Game.Click(city, "settingBtn");
                win = Game.Window("GameSetting");
                var music = win.transform.Find("bg/music").GetComponent<Slider>();
                Assert.Equal(0.3f, music.value);
                music.value = 0.9f;
                Assert.Equal(0.9f, AudioManager.Self.musicVolume);
                Game.Click(win, "bg/cancleBtn");
                Game.Until(() => UIManager.Self.getUIObj("GameSetting") == null, "cancel did not close the settings");
                Assert.Equal(0.3f, AudioManager.Self.musicVolume);
                Assert.Equal(0.3f, PlayerPrefs.GetFloat("music"));
            }
        }

        /// <summary>Lets game time pass, as between two clicks of a user (a button takes no second click within 0.2 s).</summary>
        static void Wait(float seconds)
        {
            float until = Time.time + seconds;
            Game.Until(() => Time.time >= until, "time did not pass");
        }

        static GameLoginView LoginView()
        {
            return Object.FindObjectOfType<GameLoginView>();
        }

        static void Relogin()
        {
            using (var server = Game.Start())
            {
                var first = Game.Login(server);
                server.Player(Game.Account).User["token_uuid"] = "signed-in-elsewhere";

                GameObject confirm = Game.Window("PopCancle");
                Assert.Equal("登录凭证失效，请联系客服", confirm.transform.Find("bg/desc").GetComponent<Text>().text);
                Assert.False(Boot.I.isReady);
                Game.Click(confirm, "bg/confirmBtn");

                GameLoginView login = null;
                Game.Until(() => (login = LoginView()) != null && login.loginBtn.activeInHierarchy, "the login view did not show again");
                Assert.True(first == null, "the main city was left");
                Program.Click(login.loginBtn);
                var city = Game.Window("MainCity");
                Assert.Equal(2, server.Commands.FindAll(c => c == "Index/User/login").Count);
                Assert.Equal("signed-in-elsewhere", HttpClient.token);
            }
        }
    }
}
