/*
 * Runs the live game's main city against a test server and checks what the player sees. Each
 * public Fact hands a private scenario to FreshProgram.Run. Each scenario opens a server with
 * Game.Start in a using block and shapes that server's data before logging in. It then clicks or
 * calls handlers directly, polls with Game.Until until the UI reaches the wanted state, and
 * asserts on Unity objects found by path or on the server's records. Returning and City give every
 * scenario a player past the guide, standing in the bare city. Wait spaces clicks in game time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using FrameWork;
using FrameWork.Core;
using UnityEngine;
using UnityEngine.EventSystems;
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
        public void At_the_server_s_midnight_the_game_logs_in_again_by_itself_and_stays_in_the_main_city()
        {
            FreshProgram.Run(MidnightRelogin);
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
        public void World_messages_scroll_across_the_main_city_one_after_another_and_wait_while_a_scene_loads()
        {
            FreshProgram.Run(Marquee);
        }

        /// <summary>
        /// Builds one notice row in the shape server.Notices takes: string keys id, name and
        /// content, all values as strings.
        /// </summary>
        static Dictionary<string, string> Notice(string id, string name, string content)
        {
            return new Dictionary<string, string> { ["id"] = id, ["name"] = name, ["content"] = content };
        }

        static void Notices()
        {
            using (var server = Game.Start())
            {
                // Notices must be on the server before Game.Login so the login answer carries
                // them. Their adding order is the title order asserted below.
                server.Notices.Add(Notice("1", "停服维护", "今晚维护两小时"));
                // The C# literal holds a backslash and an n as two characters. The later assert
                // expects a real newline, so the board turns that pair into a line break when it
                // shows the text.
                server.Notices.Add(Notice("2", "新活动", "砸蛋活动开启\\n快来参加"));
                // Without Returning the guide would hold the notice board back and
                // Game.Window("Notice") would time out.
                Returning(server);
                Game.Login(server);
                var board = Game.Window("Notice");
                Text info = board.transform.Find("bg/content/info").GetComponent<Text>();
                // The first notice's content shows without any click, so the board selects the
                // first row on opening.
                Game.Until(() => info.text == "今晚维护两小时", "the first notice did not show");
                // Only active ClickEvent objects with showNoticeContent count, so inactive copies
                // under the board do not enter the title comparison.
                var titles = board.GetComponentsInChildren<ClickEvent>().Where(e => e.cmd == E_Cmd.showNoticeContent && e.gameObject.activeSelf).ToList();
                Assert.Equal(new[] { "停服维护", "新活动" }, titles.Select(t => t.GetComponentInChildren<Text>().text));
                // An empty path clicks the given object itself, as with the other empty-path
                // clicks in this class.
                Game.Click(titles[1].gameObject, "");
                Assert.Equal("砸蛋活动开启\n快来参加", info.text);
            }
        }

        static void SystemTip()
        {
            using (var server = Game.Start())
            {
                City(server);
                // The flag is true when the text is sent to show and false when the same text is
                // withdrawn below.
                server.SystemMessage("服务器将在十分钟后维护", true);
                GameObject tip = null;
                Game.Until(() => (tip = GameObject.Find("SystemTip")) != null, "the system message did not show");
                Assert.Equal("服务器将在十分钟后维护", tip.transform.Find("bg/mask/tips").GetComponent<Text>().text);
                // Five game seconds pass so the first message is about halfway through its ten
                // seconds before the next one arrives.
                float shown = Time.time;
                Game.Until(() => Time.time - shown >= 5f, "the time did not pass");
                server.SystemMessage("服务器将在十分钟后维护", false);
                server.SystemMessage("维护推迟", true);
                // Find runs again on every poll because the tip object may be replaced. Assigning
                // tip each time keeps the reference on the current object.
                Game.Until(() => (tip = GameObject.Find("SystemTip")) != null && tip.transform.Find("bg/mask/tips").GetComponent<Text>().text == "维护推迟", "the new message did not show");
                // The clock restarts at the second message, so the final check proves it got a
                // full ten seconds of its own and not the first message's remainder.
                shown = Time.time;
                // Unity's overloaded equality makes tip == null true once the GameObject is
                // destroyed, even though the C# reference still holds it.
                Game.Until(() => tip == null, "the system message did not go");
                Assert.True(Time.time - shown >= 10f);
            }
        }

        static void Marquee()
        {
            using (var server = Game.Start())
            {
                City(server);
                // Two messages queued back to back; the marquee must play them in this order, one
                // after the other.
                server.WorldMessage("恭喜玩家A砸出金蛋");
                server.WorldMessage("恭喜玩家B获得红包");
                WorldNoticeView view = null;
                Game.Until(() => (view = Object.FindObjectOfType<WorldNoticeView>()) != null && view.msg.text == "恭喜玩家A砸出金蛋", "the first message did not scroll");
                // A drop of more than 100 units in local x proves the text scrolls left and is not
                // just drawn in place.
                float start = view.msg.transform.localPosition.x;
                Game.Until(() => view.msg.transform.localPosition.x < start - 100, "the message did not move");

                // A loading (here the main city loaded again) pauses the marquee and it goes on after.
                EventManager.dispatchEvent((int)E_Cmd.loadScene, (int)E_GameMode.MainCity);
                // BgRoot under Boot's canvas is the loading cover. It is active only while a scene
                // loads, so its state marks the loading window.
                GameObject cover = Boot.I.transform.Find("Canvas/BgRoot").gameObject;
                Game.Until(() => cover.activeSelf, "no loading");
                Assert.False(view.gameObject.activeSelf);
                // The x at the pause is kept so the later check can show the text moves on
                // leftward once the load ends.
                float paused = view.msg.transform.localPosition.x;
                Game.Until(() => !cover.activeSelf, "the loading did not end");
                Game.Until(() => view.gameObject.activeSelf, "the marquee did not come back");
                // The same first message is still up after the load, so a load neither skips nor
                // drops the message in play.
                Assert.Equal("恭喜玩家A砸出金蛋", view.msg.text);
                Game.Until(() => view.msg.transform.localPosition.x < paused, "the message did not go on");
                Game.Until(() => view.msg.text == "恭喜玩家B获得红包", "the second message did not follow");
                // Once both messages have run, the marquee view deactivates itself.
                Game.Until(() => !view.gameObject.activeSelf, "the marquee did not hide when all had run");
            }
        }

        [Fact]
        public void Holding_an_item_in_the_shop_shows_its_name_from_the_item_table_until_it_is_let_go()
        {
            FreshProgram.Run(ItemTip);
        }

        static void ItemTip()
        {
            using (var server = Game.Start())
            {
                var city = City(server);
                Game.Click(city, "shopBtn");
                var shop = Game.Window("Shop");
                ClickItemInfo item = null;
                // itemId > 0 skips slots with no item. Polling waits for the shop list to fill,
                // since it is not there the moment the window opens.
                Game.Until(() => (item = shop.GetComponentsInChildren<ClickItemInfo>().FirstOrDefault(i => i.itemId > 0)) != null, "the shop shows no item");
                // A null EventSystem is enough here because the press and release handlers are
                // called directly, without Unity's input module.
                var down = new PointerEventData(null);
                item.OnPointerDown(down);
                var tip = Game.Window("ItemInfo");
                Text name = tip.transform.Find("bg/name").GetComponent<Text>();
                // The tip fills its name after it opens, so the test waits for non-empty text
                // before comparing.
                Game.Until(() => name.text != "", "the tip shows no name");
                // The expected name comes from the item table by the same itemId, so the test
                // follows table edits without change.
                Assert.Equal(AppSettings.GameConfigItemBaseSettings.Get(item.itemId).name, name.text);
                var info = tip.GetComponent<ItemInfo>();
                // Icon and frame sprites load after the name, so they get their own wait.
                Game.Until(() => info.icon.sprite != null && info.frame.sprite != null, "the tip's icon and frame did not load");
                // The same event data for the release mirrors one press-and-hold. Letting go
                // closes only the tip and leaves the shop beneath open.
                item.OnPointerUp(down);
                Game.Until(() => UIManager.Self.getUIObj("ItemInfo") == null, "the tip did not close");
                Assert.NotNull(UIManager.Self.getUIObj("Shop"));
            }
        }

        [Fact]
        public void Copying_the_official_account_name_tells_so_in_a_tip_and_confirms_close_over_the_window_beneath()
        {
            FreshProgram.Run(PopUps);
        }

        [Fact]
        public void Each_error_code_the_server_answers_shows_its_own_tip_window_or_relogin()
        {
            FreshProgram.Run(ErrorCodes);
        }

        /// <summary>
        /// Reads the message text of a PopWindow or PopCancle, which keep it at bg/desc.
        /// </summary>
        static string Desc(GameObject win) { return win.transform.Find("bg/desc").GetComponent<Text>().text; }

        /// <summary>
        /// Polls until UIManager no longer tracks the named window; Game.Until fails with the given
        /// message if it never goes.
        /// </summary>
        static void Closed(string name)
        {
            Game.Until(() => UIManager.Self.getUIObj(name) == null, name + " did not close");
        }

        static void PopUps()
        {
            using (var server = Game.Start())
            {
                var city = City(server);
                Game.Click(city, "copyIdBtn");
                GameObject tip = null;
                // The copy tip is looked up by its scene object name, not through UIManager.
                Game.Until(() => (tip = GameObject.Find("PopTip")) != null, "no tip");
                Assert.Equal("成功复制微信公众号名称", tip.transform.Find("bg/tips").GetComponent<Text>().text);
                // The clipboard must hold the value of row 1 of the config-par table, the text the
                // button copies.
                Assert.Equal(AppSettings.GameConfigConfigParSettings.Get(1).value, UniClipboard.GetText());

                Game.Click(city, "settingBtn");
                Game.Window("GameSetting");
                string answered = null;
                // popConfirm is called directly, with callbacks that record which answer the
                // player gave.
                UIManager.Self.popConfirm("金币不足", "金币不足请前往充值", () => answered = "ok", () => answered = "cancel");
                var confirm = Game.Window("PopCancle");
                // While the confirm is up it is the current window, over GameSetting.
                Assert.Equal("PopCancle", UIManager.Self.CurWin);
                // The close button counts as cancel: it runs the cancel callback and hands CurWin
                // back to GameSetting.
                Game.Click(confirm, "bg/closeBtn");
                Closed("PopCancle");
                Assert.Equal("cancel", answered);
                Assert.Equal("GameSetting", UIManager.Self.CurWin);

                // Keeps the next confirm's click from landing inside the click guard that started
                // with the previous one.
                Wait(0.3f);
                UIManager.Self.popConfirm("金币不足", "金币不足请前往充值", () => answered = "ok", () => answered = "cancel");
                Game.Click(Game.Window("PopCancle"), "bg/confirmBtn");
                Closed("PopCancle");
                Assert.Equal("ok", answered);
                // Confirming closes only the confirm; the settings window beneath stays open.
                Assert.NotNull(UIManager.Self.getUIObj("GameSetting"));
            }
        }

        static void ErrorCodes()
        {
            using (var server = Game.Start())
            {
                City(server);
                // A gold shortage gives only a passing PopTip, with no window to confirm.
                ErrorMsg.dealErrMsg(ErrorMsg.ERROR_COMMON_GOLD_NOT_ENOUGH, "Index/Shop/buy");
                GameObject tip = null;
                Game.Until(() => (tip = GameObject.Find("PopTip")) != null, "no tip");
                Assert.Equal("操作失败，请保证有足够金币", tip.transform.Find("bg/tips").GetComponent<Text>().text);

                // Maintenance opens a PopWindow that waits for its confirm button.
                ErrorMsg.dealErrMsg(ErrorMsg.ERROR_SYS_MAINTAIN, "Index/Shop/buy");
                var win = Game.Window("PopWindow");
                Assert.Equal("服务器维护中，稍后重试", Desc(win));
                Game.Click(win, "bg/confirmBtn");
                Closed("PopWindow");

                // A code with no handling of its own: half a second later there is still no
                // PopWindow and MainCity is still the current window.
                ErrorMsg.dealErrMsg(424242, "Index/Shop/buy");
                Wait(0.5f);
                Assert.Null(UIManager.Self.getUIObj("PopWindow"));
                Assert.Equal("MainCity", UIManager.Self.CurWin);

                // A login elsewhere opens a PopCancle and drops Boot out of its ready state.
                ErrorMsg.dealErrMsg(ErrorMsg.ERROR_LOGIN_OTHER_ACCOUNT, "Index/Gsystem/info");
                Assert.Equal("您的账号正在被登录，若非您本人操作请联系客服", Desc(Game.Window("PopCancle")));
                Assert.False(Boot.I.isReady);
            }
        }

        [Fact]
        public void The_main_city_shows_the_player_s_name_vip_progress_and_resources_and_the_offers_still_on_sale()
        {
            FreshProgram.Run(Hub);
        }

        static void Hub()
        {
            using (var server = Game.Start())
            {
                // The user fields are set on the server account before City logs in, so the login
                // answer carries them to the client.
                var me = Returning(server);
                me.User["user_name"] = "阿强";
                me.User["vip"] = "1";
                me.User["vip_exp"] = "200";
                me.User["gold"] = "123456";
                me.User["diamonds"] = "78";
                var city = City(server);
                var top = city.GetComponentInChildren<TopLeftView>();
                Assert.Equal("阿强", top.userName.text);
                Assert.Equal("vip1", top.vipLevel.text);
                // The 0.5 fill from vip_exp 200 rests on the vip table's bounds for level 1.
                // Changing that table changes the expected fill.
                Assert.Equal(0.5f, top.lvProgress.fillAmount);
                var view = city.GetComponent<MainCityView>();
                // The expected text goes through the game's own convertResNum2Str, so the check
                // follows its number format and not a fixed string.
                Assert.Equal(Functions.convertResNum2Str(123456), view.coins.text);
                Assert.Equal("78", view.diamonds.text);
                // The first-charge and red-packet buttons stay visible while those offers are on
                // sale.
                Assert.True(view.firstChargeBtn.activeSelf);
                Assert.True(view.redpacketComingBtn.activeSelf);
            }
        }

        [Fact]
        public void A_red_dot_shows_over_the_daily_tasks_while_one_can_be_claimed_and_goes_after_the_claim()
        {
            FreshProgram.Run(Badge);
        }

        static void Badge()
        {
            using (var server = Game.Start())
            {
                var city = City(server);
                GameObject dot = city.transform.Find("dailyTaskDot/redPoint").gameObject;
                // The daily login task is claimable right after login, so the dot must light up
                // without any action.
                Game.Until(() => dot.activeSelf, "no red dot for the login task");
                Game.Click(city, "dailyTaskBtn");
                var win = Game.Window("DailyTask");
                DailyTaskItem login = null;
                // Polling waits until the list holds the row for task 1001.
                Game.Until(() => (login = win.GetComponentsInChildren<DailyTaskItem>().FirstOrDefault(r => r.Id == 1001)) != null, "no login task");
                Game.Click(login.getBtn, "");
                // The claim is first seen on the server's record; only then is the dot expected to
                // go out.
                Game.Until(() => server.Player(Game.Account).TasksClaimed.ContainsKey(1001), "the claim did not reach the server");
                Game.Until(() => !dot.activeSelf, "the red dot stayed after the claim");
            }
        }

        [Fact]
        public void A_server_that_stops_answering_is_tried_three_times_then_the_player_is_asked_to_log_in_again()
        {
            FreshProgram.Run(ServerGone);
        }

        static void ServerGone()
        {
            using (var server = Game.Start())
            {
                City(server);
                // Standard error is swapped for a StringWriter to count the client's retry log
                // lines. The finally restores it even if the confirm never shows and Game.Window
                // throws.
                var log = new System.IO.StringWriter();
                System.IO.TextWriter stderr = System.Console.Error;
                System.Console.SetError(log);
                // Disposing the server mid-game makes every later request go unanswered.
                server.Dispose();
                GameObject confirm;
                try { confirm = Game.Window("PopCancle"); }
                finally { System.Console.SetError(stderr); }
                // Three no-answer lines and two reconnect lines: a first try plus two retries,
                // after which the client gives up.
                Assert.Equal(3, Regex.Matches(log.ToString(), "服务器无响应").Count);
                Assert.Equal(2, Regex.Matches(log.ToString(), "次重连").Count);
                Assert.Equal("您的网络可能不顺畅，建议稍后再继续", Desc(confirm));
                Assert.False(Boot.I.isReady);
                // The net mask is off again once the retries end, leaving only the confirm up.
                Assert.False(Boot.I.transform.Find("Canvas/netMask").gameObject.activeSelf);
            }
        }

        [Fact]
        public void A_sound_or_material_asked_for_again_comes_once_from_the_cache()
        {
            FreshProgram.Run(Caches);
        }

        static void Caches()
        {
            using (var server = Game.Start())
            {
                City(server);
                int clips = 0, materials = 0;
                // The sound path is Audios/ followed by the btn_click row's content from the sound
                // table.
                ResManager.Self.loadAudio("Audios/" + AppSettings.GameConfigSoundSettings.Get((int)E_SoundId.btn_click).content, c => clips++);
                ResManager.Self.loadMaterial("Art/Materials/gray", m => materials++);
                // Both first loads must finish before the repeat requests, so the second pair
                // finds them already loaded.
                Game.Until(() => clips == 1 && materials == 1, "the sound or the material did not load");
                ResManager.Self.loadAudio("Audios/" + AppSettings.GameConfigSoundSettings.Get((int)E_SoundId.btn_click).content, c => clips++);
                ResManager.Self.loadMaterial("Art/Materials/gray", m => materials++);
                // Half a second gives any doubled callback time to show. Counts of exactly 2 mean
                // each repeat request called back once.
                Wait(0.5f);
                Assert.Equal(2, clips);
                Assert.Equal(2, materials);
            }
        }

        [Fact]
        public void After_login_the_notice_board_opens_then_each_running_event_as_the_one_before_closes_and_the_city_waits()
        {
            FreshProgram.Run(LoginPopUps);
        }

        /// <summary>
        /// Builds an event row marked as showing and either open or closed, running from an hour
        /// before now to an hour after in Unix seconds, so it counts as live at login.
        /// </summary>
        static Dictionary<string, string> Event(int id, bool open)
        {
            long now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            return new Dictionary<string, string> { ["id"] = id.ToString(), ["is_open"] = open ? "1" : "0", ["is_showing"] = "1",
                ["start_time"] = (now - 3600).ToString(), ["end_time"] = (now + 3600).ToString() };
        }

        static void LoginPopUps()
        {
            using (var server = Game.Start())
            {
                server.Events.Add(Event((int)E_CountTime.holidaySale, true));
                // The turn-table event is sent closed (is_open 0), so it must never pop up after
                // login.
                server.Events.Add(Event((int)E_CountTime.turnTime, false));
                server.Events.Add(Event((int)E_CountTime.eggTime, true));
                Returning(server);
                var city = Game.Login(server);
                var board = Game.Window("Notice");
                // While the login pop-ups are queued, the city ignores its settings button; half a
                // second later GameSetting still has not opened.
                Game.Click(city, "settingBtn");
                Wait(0.5f);
                Assert.Null(UIManager.Self.getUIObj("GameSetting"));

                // The events come in the order of their login_showing: the eggs (1) before the holiday sale (4).
                Game.Click(board, "bg/closeBtn");
                var egg = Game.Window("BreakEgg");
                // Only one login pop-up is up at a time: the board is gone and the holiday sale
                // waits behind the eggs.
                Assert.Null(UIManager.Self.getUIObj("Notice"));
                Assert.Null(UIManager.Self.getUIObj("HolidaySale"));
                Game.Click(egg, "bg/closeBtn");
                Game.Click(Game.Window("HolidaySale"), "bg/closeBtn");
                Closed("HolidaySale");
                Wait(0.5f);
                // After the last open event closes, the closed turn table still does not appear.
                Assert.Null(UIManager.Self.getUIObj("TurnTable"));
                // With the queue emptied, the city takes clicks again and settings opens.
                Game.Click(city, "settingBtn");
                Game.Window("GameSetting");
            }
        }

        /// <summary>A player past the guide (the guide keeps a new player's login pop-ups back).</summary>
        static GameServer.Account Returning(GameServer.Server server)
        {
            var player = server.Player(Game.Account);
            // User values are kept as strings, like every field the server sends, so the enum
            // value is written with ToString.
            player.User["guide_index"] = ((int)E_Guide.End - 1).ToString();
            return player;
        }

        /// <summary>Logs a returning player in and closes the notice board the login opens first, as a user does.</summary>
        static GameObject City(GameServer.Server server)
        {
            Returning(server);
            var city = Game.Login(server);
            Game.Click(Game.Window("Notice"), "bg/closeBtn");
            // Waiting here lets callers start from the bare city, with no window left open over
            // it.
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
                // Setting the slider's value fires its listener, so the background source's volume
                // changes at once, before any save.
                win.transform.Find("bg/music").GetComponent<Slider>().value = 0.3f;
                Assert.Equal(0.3f, AudioManager.Self.BgSource.volume);
                // The shadow switch flips its label and SettingCtrl's offShadow on each click.
                Game.Click(win, "bg/shadow");
                Assert.Equal("关闭", win.transform.Find("bg/shadow/desc").GetComponent<Text>().text);
                Assert.True(SettingCtrl.Self.offShadow);
                // Saving writes the settings to PlayerPrefs: music 0.3 and shadow 0, with shadow
                // off stored as 0.
                Game.Click(win, "bg/confirmBtn");
                Game.Until(() => UIManager.Self.getUIObj("GameSetting") == null, "save did not close the settings");
                Assert.Equal(0.3f, PlayerPrefs.GetFloat("music"));
                Assert.Equal(0f, PlayerPrefs.GetFloat("shadow"));

                Wait(0.3f);
                Game.Click(city, "settingBtn");
                win = Game.Window("GameSetting");
                var music = win.transform.Find("bg/music").GetComponent<Slider>();
                // On reopening, the slider starts from the saved 0.3, read back from what the save
                // stored.
                Assert.Equal(0.3f, music.value);
                // Moving the slider changes musicVolume live, before any save or cancel.
                music.value = 0.9f;
                Assert.Equal(0.9f, AudioManager.Self.musicVolume);
                // Cancel puts musicVolume back to the saved 0.3 and leaves PlayerPrefs as they
                // were.
                Game.Click(win, "bg/cancleBtn");
                Game.Until(() => UIManager.Self.getUIObj("GameSetting") == null, "cancel did not close the settings");
                Assert.Equal(0.3f, AudioManager.Self.musicVolume);
                Assert.Equal(0.3f, PlayerPrefs.GetFloat("music"));
            }
        }

        /// <summary>Lets game time pass, as between two clicks of a user (a button takes no second click within 0.2 s).</summary>
        static void Wait(float seconds)
        {
            // Counts game time (Time.time), so the wait runs on the game's frames and not on the
            // wall clock.
            float until = Time.time + seconds;
            Game.Until(() => Time.time >= until, "time did not pass");
        }

        static GameLoginView LoginView()
        {
            // Returns null while no login view exists, which lets Relogin poll for its return.
            return Object.FindObjectOfType<GameLoginView>();
        }

        static void MidnightRelogin()
        {
            using (var server = Game.Start())
            {
                // Shifts the server clock to three seconds before today's midnight. For example,
                // at a local 15:00 the offset is about -15h00m03s, so the server reads about
                // 23:59:57 of the previous day.
                server.ClockOffset = System.DateTime.Today.AddSeconds(-3) - System.DateTime.Now;
                var city = Game.Login(server);
                float loggedIn = Time.time;
                // The second login command, sent after the server's day turns, is what shows the
                // client relogged by itself.
                Game.Until(() => server.Commands.FindAll(c => c == "Index/User/login").Count == 2, "no login after midnight");
                Assert.InRange(Time.time - loggedIn, 2f, 7f); // the seconds to midnight (less the real time the login took), and 2 more
                Game.Until(() => Boot.I.isReady, "the second login did not finish");
                // The city object stays active through the relogin, so the player never leaves the
                // main city.
                Assert.True(city.activeInHierarchy);
            }
        }

        static void Relogin()
        {
            using (var server = Game.Start())
            {
                var first = Game.Login(server);
                // Changing token_uuid on the server makes the client's token stop matching. The
                // next request then gets the invalid-token answer.
                server.Player(Game.Account).User["token_uuid"] = "signed-in-elsewhere";

                GameObject confirm = Game.Window("PopCancle");
                Assert.Equal("登录凭证失效，请联系客服", confirm.transform.Find("bg/desc").GetComponent<Text>().text);
                // Boot leaves its ready state while the relogin confirm is up.
                Assert.False(Boot.I.isReady);
                Game.Click(confirm, "bg/confirmBtn");

                GameLoginView login = null;
                Game.Until(() => (login = LoginView()) != null && login.loginBtn.activeInHierarchy, "the login view did not show again");
                // Unity's null check is true because the first city was destroyed on the way back
                // to the login scene.
                Assert.True(first == null, "the main city was left");
                Game.Click(login.loginBtn, "");
                var city = Game.Window("MainCity");
                Assert.Equal(2, server.Commands.FindAll(c => c == "Index/User/login").Count);
                // The client now holds the token handed out by the second login.
                Assert.Equal("signed-in-elsewhere", HttpClient.token);
            }
        }
    }
}
