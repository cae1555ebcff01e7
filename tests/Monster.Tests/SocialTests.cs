/*
 * Runs the main city's account and social features end to end against the in-test server returned
 * by Game.Start. Each Fact hands one private static scenario to FreshProgram.Run. A scenario sets
 * player data on the server where it needs to, calls Game.Login, and drives the windows by
 * clicking paths under their roots. It then checks both what the windows show and what the server
 * kept: player fields, mail, items and recorded commands. The helpers before the scenarios share
 * the reading of labels, the tip, the reward popup and the confirm window. Scenarios that expect a
 * refusal end by asserting that the matching command never reached server.Commands.
 */
using System.Linq;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Monster.Tests
{
    /// <summary>The account and social jobs from the main city, each from the program's start.</summary>
    public class SocialTests
    {
        [Fact]
        public void The_profile_renames_for_gold_after_the_confirm_keeps_a_new_signature_and_copies_the_id_and_contacts()
        {
            FreshProgram.Run(Profile);
        }

        [Fact]
        public void The_avatar_chooser_saves_the_picked_avatar_and_frame()
        {
            FreshProgram.Run(Avatar);
        }

        [Fact]
        public void A_name_the_word_list_refuses_or_too_little_gold_keeps_the_old_name_and_sends_nothing()
        {
            FreshProgram.Run(RefusedName);
        }

        [Fact]
        public void Binding_a_phone_sends_the_code_the_server_texted_and_pays_the_configured_reward()
        {
            FreshProgram.Run(BindPhone);
        }

        [Fact]
        public void A_too_short_phone_number_or_code_is_refused_with_a_tip_and_sends_nothing()
        {
            FreshProgram.Run(ShortPhone);
        }

        [Fact]
        public void The_real_name_check_sends_name_and_id_card_and_pays_the_configured_reward()
        {
            FreshProgram.Run(RealName);
        }

        [Fact]
        public void An_empty_real_name_or_a_short_id_card_is_refused_with_a_tip_and_sends_nothing()
        {
            FreshProgram.Run(BadIdCard);
        }

        [Fact]
        public void The_leaderboards_rank_the_players_per_tab_with_the_viewers_place_and_the_last_winners()
        {
            FreshProgram.Run(Ranks);
        }

        [Fact]
        public void Mail_is_read_claimed_for_its_rewards_and_deleted_and_the_red_dot_goes_once_all_is_read_or_deleted()
        {
            FreshProgram.Run(Mails);
        }

        [Fact]
        public void Logout_after_the_confirm_closes_the_city_and_shows_the_login_again()
        {
            FreshProgram.Run(Logout);
        }

        [Fact]
        public void Chat_buys_horns_when_there_are_none_then_a_line_costs_one_and_shows_masked_beside_the_system_lines()
        {
            FreshProgram.Run(Chat);
        }

        [Fact]
        public void An_empty_chat_line_sends_nothing()
        {
            FreshProgram.Run(EmptyChat);
        }

        [Fact]
        public void Invites_show_on_the_wheel_three_spin_it_for_a_prize_and_the_share_gets_the_link_the_server_made()
        {
            FreshProgram.Run(Invites);
        }

        [Fact]
        public void The_invite_wheel_with_fewer_than_three_invites_says_so_and_sends_nothing()
        {
            FreshProgram.Run(TooFewInvites);
        }

        [Fact]
        public void The_collection_ranks_show_the_days_biggest_wins_and_the_players_own()
        {
            FreshProgram.Run(CollectionRanks);
        }

        [Fact]
        public void The_super_fund_shows_the_pool_its_spenders_shares_and_the_last_payout()
        {
            FreshProgram.Run(SuperFund);
        }

        [Fact]
        public void All_mail_is_claimed_at_once_and_the_claimed_deleted_at_once()
        {
            FreshProgram.Run(AllMail);
        }

        /// <summary>
        /// Resolves the path from the window root with Transform.Find and reads its UI Text. A
        /// wrong path gives a null from Find, so the test fails with an exception rather than a
        /// false match.
        /// </summary>
        static string Text(GameObject win, string path) { return win.transform.Find(path).GetComponent<Text>().text; }

        /// <summary>The text of the short tip showing, or null.</summary>
        static string Tip()
        {
            // GameObject.Find only returns active objects, so a hidden tip also reads as null.
            // Conditions compare the result to a string and never dereference it.
            GameObject tips = GameObject.Find("PopTip/bg/tips");
            return tips == null ? null : tips.GetComponent<Text>().text;
        }

        /// <summary>Checks the reward popup's first slot and clicks the popup away.</summary>
        static void CloseReward(string first)
        {
            // Game.Window must find ResultReward already open. Callers use this right after the
            // action that pays out.
            GameObject popup = Game.Window("ResultReward");
            Game.Until(() => popup.transform.Find("bg/icons/item0").gameObject.activeSelf, "the reward popup shows nothing");
            // Contains is a substring check, so the expected count only has to appear within the
            // slot's number label.
            Assert.Contains(first, Text(popup, "bg/icons/item0/num"));
            // An empty path clicks the popup's own root object, which dismisses it. The wait below
            // makes sure it is gone before the next scenario step.
            Game.Click(popup, "");
            Game.Until(() => UIManager.Self.getUIObj("ResultReward") == null, "the reward popup did not close");
        }

        /// <summary>Clicks the confirm button of the open confirm window.</summary>
        static void Confirm()
        {
            // Only valid while a PopCancle window is open. Callers invoke this directly after the
            // click that asks for confirmation.
            GameObject pop = Game.Window("PopCancle");
            pop.transform.Find("bg/confirmBtn").GetComponent<Button>().onClick.Invoke();
        }

        static void Profile()
        {
            using (var server = Game.Start())
            {
                // 150000 gold is enough for one rename. The check below sees 50000 afterwards, so
                // the rename takes 100000 in this setup.
                server.Player(Game.Account).User["gold"] = "150000";
                server.Player(Game.Account).Heroes[20001] = new[] { 1, 1, 1, 1, 1 };
                server.Player(Game.Account).TasksClaimed[2002] = "honor"; // its crit bonus counts in the power
                GameObject city = Game.Login(server);
                Game.Click(city, "playerInfoBtn");
                GameObject info = Game.Window("PlayerInfo");
                // Before any rename, the profile shows the login account as the player's name.
                Assert.Equal(Game.Account, Text(info, "bg/name"));
                Assert.Equal("42", Text(info, "bg/power"));

                Game.Click(info, "bg/changeNameBtn");
                // The field's text is set directly; nothing is typed key by key, so only the saved
                // value matters.
                info.transform.Find("bg/nameField").GetComponent<InputField>().text = "Hunter";
                Game.Click(info, "bg/keepNameBtn");
                // The rename only goes out after the confirm. Without Confirm() the user_name wait
                // below would fail.
                Confirm();
                Game.Until(() => server.Player(Game.Account).User["user_name"] == "Hunter", "the rename did not reach the server");
                Game.Until(() => city.transform.Find("coins").GetComponent<Text>().text == "50000", "the gold the rename cost did not show");
                // By this point the server and the coin label have both updated, so the name label
                // can be asserted at once.
                Assert.Equal("Hunter", Text(info, "bg/name"));

                Game.Click(info, "bg/changeSignBtn");
                info.transform.Find("bg/signField").GetComponent<InputField>().text = "hello";
                Game.Click(info, "bg/keepSignBtn");
                // The signature is stored under the user field "mark". TryGetValue is used because
                // the field is absent until the first save.
                Game.Until(() => server.Player(Game.Account).User.TryGetValue("mark", out var m) && m == "hello", "the signature did not reach the server");

                // The id label shows long_user_id. The copy button must put exactly that label's
                // text on the clipboard.
                Assert.Equal(server.Player(Game.Account).User["long_user_id"], Text(info, "bg/id"));
                Game.Click(info, "bg/copyIdBtn");
                Assert.Equal(Text(info, "bg/id"), UniClipboard.GetText());

                Game.Click(info, "bg/contactBtn");
                GameObject contact = Game.Window("WeChatAccount");
                Assert.Equal("mp_account", Text(contact, "bg/mid/Account1/name"));
                // The second contact account's name label holds a number; the copy check below
                // reads that same value back from the clipboard.
                Assert.Equal("10000", Text(contact, "bg/mid/Account2/name"));
                Game.Click(contact, "bg/mid/Account2/copyBtn");
                Assert.Equal("10000", UniClipboard.GetText());
            }
        }

        static void Avatar()
        {
            using (var server = Game.Start())
            {
                // At VIP 0 wearing frame 2 (VIP 1): frame 1 is the one to pick, and frame 2 locks once left.
                server.Player(Game.Account).User["avatar_border"] = "2";
                GameObject city = Game.Login(server);
                Game.Click(city, "playerInfoBtn");
                Game.Click(Game.Window("PlayerInfo"), "bg/iconBtn");
                GameObject win = Game.Window("PlayerIcon");
                Transform icons = win.transform.Find("bg/iconPage/content");
                // Three avatar entries are expected. In this setup child index 2 is saved as
                // avatar "2", so child order matches avatar id.
                Game.Until(() => icons.childCount == 3, "the avatars did not load");

                Game.Click(win, "bg/iconTab");
                // The avatar tab is clicked first so that the icon page is the active one before
                // its item and button are used.
                Game.Click(icons.GetChild(2).gameObject, "select");
                Game.Click(win, "bg/iconPage/btnIcon");
                Game.Until(() => server.Player(Game.Account).User["avatar"] == "2", "the avatar did not reach the server");
                Game.Until(() => Text(win, "bg/iconPage/btnIcon/Text") == "使用中", "the avatar is not shown in use");
                Assert.Equal("使用中", Text(icons.GetChild(2).gameObject, "desc"));

                Game.Click(win, "bg/frameTab");
                Transform frames = win.transform.Find("bg/framePage/content");
                // Frame child index 0 saves as border "1", so frame child i stands for border i +
                // 1 here.
                Game.Click(frames.GetChild(0).gameObject, "select");
                Game.Click(win, "bg/framePage/btnFrame");
                Game.Until(() => server.Player(Game.Account).User["avatar_border"] == "1", "the frame did not reach the server");
                Game.Until(() => Text(win, "bg/framePage/btnFrame/Text") == "使用中", "the frame is not shown in use");
                // Child 1 is frame 2, the one the player wore at login. Once frame 1 is in use it
                // shows its VIP lock description.
                Assert.Equal("VIP1开启", Text(frames.GetChild(1).gameObject, "desc"));
                Game.Click(frames.GetChild(1).gameObject, "select");
                // Selecting the locked frame must not change the button. The five frames give any
                // change time to show before the button label is asserted still in use.
                PlayerLoop.RunFrames(5);
                Assert.Equal("使用中", Text(win, "bg/framePage/btnFrame/Text"));
            }
        }

        /// <summary>
        /// Opens PlayerInfo from the city, clicks a button under its bg node, and returns the
        /// window it opens. The later windows' paths are all relative to that returned root.
        /// </summary>
        static GameObject OpenFromProfile(GameObject city, string button, string window)
        {
            Game.Click(city, "playerInfoBtn");
            Game.Click(Game.Window("PlayerInfo"), "bg/" + button);
            return Game.Window(window);
        }

        /// <summary>Lets the buttons' click cool-down pass.</summary>
        static void Pause()
        {
            // Time.time only advances as frames run, so this waits at least 0.3 s of game time.
            // That is enough for the same button to accept a second click.
            float t = Time.time;
            Game.Until(() => Time.time > t + 0.3f, "time did not pass");
        }

        /// <summary>
        /// Sets an InputField's text by path, like the direct assignments in Profile.
        /// </summary>
        static void Type(GameObject win, string path, string text) { win.transform.Find(path).GetComponent<InputField>().text = text; }

        static void BindPhone()
        {
            using (var server = Game.Start())
            {
                GameObject city = Game.Login(server);
                GameObject win = OpenFromProfile(city, "bindingBtn", "BindingPhone");
                // Before binding, the window shows the configured reward of 5000, and the later
                // coin check expects the same amount.
                Assert.Equal("5000", Text(win, "bg/num"));
                Type(win, "bg/phoneField", "13800138000");
                // Asking for a code makes the server record the phone and the code it sent. The
                // countdown text shows the request went through before SmsPhone is read.
                Game.Click(win, "bg/getCodeBtn");
                var player = server.Player(Game.Account);
                Game.Until(() => Text(win, "bg/time") == "60s后可重新获取", "the resend countdown did not start");
                Assert.Equal("13800138000", player.SmsPhone);

                // The code is read back from the server's record, so the bind succeeds only if the
                // client forwards exactly what the server issued.
                Type(win, "bg/codeField", player.SmsCode);
                Game.Click(win, "bg/bindingBtn");
                Game.Until(() => UIManager.Self.getUIObj("BindingPhone") == null, "the binding window did not close");
                // sms_verify is "1" once bound, and the coins then go from 0 to the 5000 reward.
                // After that the reward popup must show 5000 too.
                Assert.Equal("1", player.User["sms_verify"]);
                Game.Until(() => city.transform.Find("coins").GetComponent<Text>().text == "5000", "the reward did not reach the gold");
                CloseReward("5000");
            }
        }

        static void ShortPhone()
        {
            using (var server = Game.Start())
            {
                GameObject win = OpenFromProfile(Game.Login(server), "bindingBtn", "BindingPhone");
                // A 7-digit number against the 11 digits accepted in BindPhone. It is refused
                // before any code request.
                Type(win, "bg/phoneField", "1380013");
                Game.Click(win, "bg/getCodeBtn");
                Game.Until(() => Tip() == "号码错误，请输入正确的手机号", "no tip of the short number");
                // A 2-digit code is refused on the bind button. No Pause is made here because a
                // different button from the first click is used.
                Type(win, "bg/codeField", "12");
                Game.Click(win, "bg/bindingBtn");
                Game.Until(() => Tip() == "验证码错误，请输入正确的验证码", "no tip of the short code");
                // A prefix check covers both the code request and the bind: no Index/Setting/
                // command of any kind may reach the server.
                Assert.DoesNotContain(server.Commands, c => c.StartsWith("Index/Setting/"));
            }
        }

        static void RealName()
        {
            using (var server = Game.Start())
            {
                GameObject city = Game.Login(server);
                GameObject win = OpenFromProfile(city, "IdentifyBtn", "Identity");
                Type(win, "bg/nameField", "Li Lei");
                // An 18-character id card, which the real-name check accepts. BadIdCard uses a
                // 10-character one that is refused.
                Type(win, "bg/idCodeField", "110101199001011234");
                Game.Click(win, "bg/confirmBtn");
                Game.Until(() => UIManager.Self.getUIObj("Identity") == null, "the real-name window did not close");
                var user = server.Player(Game.Account).User;
                Assert.Equal("Li Lei", user["real_name"]);
                Assert.Equal("110101199001011234", user["id_number"]);
                // The reward shows on the city's coin label as 5000, the same configured amount
                // the phone binding pays.
                Game.Until(() => city.transform.Find("coins").GetComponent<Text>().text == "5000", "the reward did not reach the gold");
            }
        }

        static void BadIdCard()
        {
            using (var server = Game.Start())
            {
                GameObject win = OpenFromProfile(Game.Login(server), "IdentifyBtn", "Identity");
                // Only the id is filled in, so the first confirm fails on the empty name.
                Type(win, "bg/idCodeField", "110101199001011234");
                Game.Click(win, "bg/confirmBtn");
                Game.Until(() => Tip() == "姓名不能为空", "no tip of the empty name");
                Type(win, "bg/nameField", "Li Lei");
                Type(win, "bg/idCodeField", "1101011990");
                // Without this pause the second click on the same confirm button would fall within
                // its cool-down and could be ignored, leaving the tip unchanged.
                Pause();
                Game.Click(win, "bg/confirmBtn");
                Game.Until(() => Tip() == "请输入正确的身份证号", "no tip of the short id card");
                // Only the exact verifyIdcard command is checked, not the Setting prefix.
                Assert.DoesNotContain("Index/Setting/verifyIdcard", server.Commands);
            }
        }

        static string[] Names(Transform content)
        {
            // Reads each row's "name" label in child order, so array asserts check both who is
            // listed and the top-to-bottom order.
            return Enumerable.Range(0, content.childCount).Select(i => Text(content.GetChild(i).gameObject, "name")).ToArray();
        }

        static void Ranks()
        {
            using (var server = Game.Start())
            {
                var me = server.Player(Game.Account);
                var rival = server.Player("rival");
                // On the gold board the rival's 9000 beats 5000, so the viewer is second. On the
                // joy_week board the viewer's 300 beats 100, so the viewer is first.
                me.User["gold"] = "5000";
                rival.User["gold"] = "9000";
                me.RankValues["joy_week"] = 300;
                rival.RankValues["joy_week"] = 100;
                // RankBefore is last period's value, apart from this period's RankValues. The
                // rival tops the history with 700.
                rival.RankBefore["joy_week"] = 700;
                string[] winners = { "rival", "second", "third", "fourth" }; // the reward tables have 3 rows
                // The other winners get 600, 500 and 400, so history order follows the winners
                // array exactly.
                for (int i = 1; i < 4; i++) server.Player(winners[i]).RankBefore["joy_week"] = 700 - 100 * i;
                GameObject city = Game.Login(server);
                Game.Click(city, "rankBtn");
                GameObject win = Game.Window("Rank");
                Transform gold = win.transform.Find("bg/goldScroll/viewport/content");
                Game.Until(() => gold.childCount == 2, "the rich board did not fill");
                Assert.Equal(new[] { "rival", Game.Account }, Names(gold));
                Assert.Equal("2", Text(win, "bg/my/rank"));
                // The gold tab is the one shown when the window opens, with its own tip text.
                Assert.Equal("全服玩家持有金币排行", Text(win, "bg/tip"));

                Game.Click(win, "bg/tabs/joy_week");
                // Other tabs share one otherScroll list, separate from goldScroll. The "my" row
                // switches to the chosen tab's rank and value.
                Transform other = win.transform.Find("bg/otherScroll/viewport/content");
                Game.Until(() => other.childCount == 2, "the week board did not fill");
                Assert.Equal(new[] { Game.Account, "rival" }, Names(other));
                Assert.Equal("1", Text(win, "bg/my/rank"));
                Assert.Equal("300", Text(win, "bg/my/value"));

                Game.Click(win, "bg/btnHistory");
                Transform last = Game.Window("RankHistory").transform.Find("bg/content");
                Game.Until(() => last.childCount == 4, "the last winners did not all show");
                Assert.Equal(winners, Names(last));
                // The fourth winner still gets a row, with rank label 4.
                Assert.Equal("4", Text(last.GetChild(3).gameObject, "rankText"));

            }
        }

        /// <summary>
        /// Returns the first row whose "title" label matches, or null. Titles are unique in the
        /// mail scenarios, so the first match is the mail.
        /// </summary>
        static GameObject Row(Transform list, string title)
        {
            for (int i = 0; i < list.childCount; i++)
                if (Text(list.GetChild(i).gameObject, "title") == title) return list.GetChild(i).gameObject;
            return null;
        }

        static void Mails()
        {
            using (var server = Game.Start())
            {
                var me = server.Player(Game.Account);
                // The reward string lists two entries separated by ";" with fields separated by
                // ",". The claim below credits 500 gold and 30 red_gold, and item1 shows the first
                // entry's 500.
                server.Mail(me, "Welcome", "a gift", "1,101,500;1,112,30");
                server.Mail(me, "Notice", "no gift");
                GameObject city = Game.Login(server);
                GameObject dot = city.transform.Find("mailBtn/redPoint").gameObject;
                // Two unread mails light the city's mail red dot before the window is opened.
                Assert.True(dot.activeSelf);

                Game.Click(city, "mailBtn");
                GameObject win = Game.Window("Mail");
                Transform list = win.transform.Find("bg/list/content");
                Game.Until(() => list.childCount == 2, "the mails did not show");
                Game.Click(Row(list, "Welcome"), "");
                Game.Until(() => Text(win, "bg/mailContent/msg") == "a gift", "the mail did not open");
                Assert.Equal("500", Text(win, "bg/mailContent/rewardBg/item1/num"));
                // Mails[0] is Welcome, the first one added. Opening it must mark it read on the
                // server as well as tag the row.
                Game.Until(() => me.Mails[0]["is_read"] == "1", "the server did not keep the mail read");
                Game.Until(() => Row(list, "Welcome").transform.Find("tagRead").gameObject.activeSelf, "the mail does not show read");

                Game.Click(win, "bg/mailContent/getCurrentBtn");
                Game.Until(() => me.Mails[0]["is_get"] == "1", "the reward was not claimed");
                Game.Until(() => win.transform.Find("bg/mailContent/rewarded").gameObject.activeSelf, "the mail does not show claimed");
                // Claiming pays both reward entries into the server's user fields. The popup's
                // first slot then shows the gold.
                Assert.Equal("500", me.User["gold"]);
                Assert.Equal("30", me.User["red_gold"]);
                CloseReward("500");

                // Pause separates the claim click from the delete click on the same window's
                // buttons.
                Pause();
                Game.Click(win, "bg/mailContent/deleteCurrentBtn");
                // Deleting the open mail leaves only Notice on the server.
                Game.Until(() => me.Mails.Count == 1, "the mail was not deleted");
                // Also waits for HttpClient.inModal to go false, so the delete-all click is made
                // with no request still open.
                Game.Until(() => list.childCount == 1 && !HttpClient.inModal, "the deleted mail still shows");

                Game.Click(win, "bg/deleteAllBtn"); // a mail with no reward counts as collected, read or not
                Game.Until(() => me.Mails.Count == 0 && list.childCount == 0, "the mail with no reward was not deleted");
                Game.Click(win, "bg/closeBtn");
                // The red dot is checked only after the window closes, with both mails gone.
                Game.Until(() => !dot.activeSelf, "the red dot stayed");
            }
        }

        static void Logout()
        {
            using (var server = Game.Start())
            {
                Game.Click(Game.Login(server), "playerInfoBtn");
                // The quit button's onClick is invoked directly, then the confirm window that
                // follows is accepted.
                Game.Window("PlayerInfo").transform.Find("bg/quitBtn").GetComponent<Button>().onClick.Invoke();
                Confirm();
                GameLoginView login = null;
                // The login view is searched for each poll because it is created after the city
                // closes. Its login button must be active, not just present.
                Game.Until(() => (login = Object.FindObjectOfType<GameLoginView>()) != null && login.loginBtn.activeInHierarchy, "the login did not show again");
                Assert.Null(UIManager.Self.getUIObj("MainCity"));
                // Boot.I.isReady goes false on logout, along with the MainCity window being gone.
                Assert.False(Boot.I.isReady);
                Game.Until(() => server.Player(Game.Account).Statistics.Count == 2, "the statistics were not told of the logout");
                // The server's statistics hold exactly the login and then the logout, in that
                // order.
                Assert.Equal(new[] { "login", "logout" }, server.Player(Game.Account).Statistics);
            }
        }

        static string[] Lines(GameObject win, string tab)
        {
            // Each chat tab has its own content under bg/viewPort.
            Transform content = win.transform.Find("bg/viewPort/" + tab + "/content");
            // Children without a ChatItem are skipped. Each line reads as "name: message", which
            // is how the tab asserts below compare.
            return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<ChatItem>())
                .Where(c => c != null).Select(c => c.nameText.text + ": " + c.MsgText.text).ToArray();
        }

        static void Chat()
        {
            using (var server = Game.Start())
            {
                var me = server.Player(Game.Account);
                // With 1000 gold the horn purchase below costs 500 and leaves "500". The send
                // count goes from 0 to 5, so one purchase gives five horns.
                me.User["gold"] = "1000";
                server.Announce("server opens");
                server.Announce("gold doubled");
                GameObject city = Game.Login(server);
                // Both announced system lines must reach the ChatModel queue before the chat
                // opens, so the system and all tabs can be compared in full.
                Game.Until(() => Model<ChatModel>.Self.sysMsgQueue.Count == 2, "the system lines did not arrive");
                Game.Click(city, "chatBtn");
                GameObject win = Game.Window("Chat");
                Assert.Equal("发送(0)", Text(win, "bg/sendBtn/count"));

                Type(win, "bg/msgField", "you shit");
                Game.Click(win, "bg/sendBtn");
                // With no horns the send click asks to buy instead. After confirming and closing
                // the reward, no Index/Talk/send may have gone out yet.
                Confirm();
                CloseReward("5");
                Assert.Equal("500", me.User["gold"]);
                Assert.Equal("发送(5)", Text(win, "bg/sendBtn/count"));
                Assert.DoesNotContain("Index/Talk/send", server.Commands);

                Type(win, "bg/msgField", "you shit");
                Game.Click(win, "bg/sendBtn");
                // Now one horn is spent: the server's item 1101 drops from 5 to 4 and the label
                // shows 4. The line appears with the offending word masked.
                Game.Until(() => Lines(win, "playerScroll").Length == 1, "the line did not show");
                Assert.Equal(new[] { Game.Account + ": you ****" }, Lines(win, "playerScroll"));
                Assert.Equal(4, me.Items[1101]);
                Assert.Equal("发送(4)", Text(win, "bg/sendBtn/count"));
                Assert.Equal(new[] { "系统: server opens", "系统: gold doubled" }, Lines(win, "sysScroll"));
                // The all tab lists the two system lines first and then the player's line, in
                // arrival order.
                Assert.Equal(new[] { "系统: server opens", "系统: gold doubled", Game.Account + ": you ****" }, Lines(win, "allScroll"));
            }
        }

        static void EmptyChat()
        {
            using (var server = Game.Start())
            {
                // One horn is given so the send is not turned into the horn purchase. No confirm
                // window may open and nothing is sent.
                server.Player(Game.Account).Items[1101] = 1;
                Game.Click(Game.Login(server), "chatBtn");
                GameObject win = Game.Window("Chat");
                Game.Click(win, "bg/sendBtn");
                Pause();
                Assert.Null(UIManager.Self.getUIObj("PopCancle"));
                Assert.DoesNotContain("Index/Talk/send", server.Commands);
            }
        }

        static void Invites()
        {
            using (var server = Game.Start())
            {
                var me = server.Player(Game.Account);
                // Three invites are enough to spin the wheel once. TooFewInvites has only one.
                foreach (string friend in new[] { "f1", "f2", "f3" }) server.Invite(me, server.Player(friend));
                // A seeded Random makes the server's prize choice the same on every run.
                server.SpreadRandom = new System.Random(1);
                GameObject city = Game.Login(server);
                Game.Click(city, "generalizeBtn");
                GameObject win = Game.Window("Generalize");
                Game.Until(() => Text(win, "bg/inviteNum") == "3", "the invites did not show");
                Assert.True(win.transform.Find("bg/friends/friend3/success").gameObject.activeSelf);
                // The share link is built by the server from its Url and the player's Id. It must
                // come through ShareModel before the share buttons are used.
                string link = server.Url + "invite/" + me.Id;
                Game.Until(() => Model<ShareModel>.Self.Vo.share_url == link, "the share data did not come");

                Game.Click(win, "bg/shareWxBtn");
                // Exactly one share is recorded, carrying the server's link and the player's
                // account as title.
                var shared = Assert.Single(cn.sharesdk.unity3d.ShareSDK.Shared);
                Assert.Equal(link, shared["url"]);
                Assert.Equal(Game.Account, shared["title"]);

                Game.Click(win, "bg/table/actionBtn");
                // The spin uses up the three invites, so the count falls to 0 and the prize lands
                // in gold.
                Game.Until(() => Text(win, "bg/inviteNum") == "0", "the wheel did not spin");
                Assert.NotEqual("0", me.User["gold"]);
                Game.Until(() => win.transform.Find("bg/table/light").gameObject.activeSelf, "the wheel did not stop");
                // Rounding before the modulo maps an angle near 360 to slot 0. For example, z =
                // 359.6 gives 7.99, which rounds to 8, and 8 % 8 = 0, so reward1 is checked.
                int slot = Mathf.RoundToInt(win.transform.Find("bg/table/point").localEulerAngles.z / 45) % 8; // slot i stops at 45 * i
                // The prize amount is the second field of the first reward entry. The slot the
                // pointer stopped on must show that amount after conversion with
                // convertRedPacketNum2RmbNumStr.
                long won = Functions.itemStr2IntList(Model<GeneralizeStatuModel>.Self.Vo.rewardItem)[0][1];
                Assert.Equal(Functions.convertRedPacketNum2RmbNumStr(won), Text(win, "bg/table/reward" + (slot + 1) + "/bg/num"));
                // The winner must appear in one of the three scrolling name slots.
                Game.Until(() => Enumerable.Range(1, 3).Any(i => Text(win, "bg/names/name" + i + "/t1") == Game.Account), "the winner did not roll by");

                Game.Click(win, "bg/shareFriendsBtn");
                GameObject share = Game.Window("ShareFriends");
                // The friends share window shows the same link and has a sprite on its icon image.
                // Its copy button puts the link on the clipboard.
                Assert.Equal(link, Text(share, "bg/mid/Image4/link"));
                Assert.NotNull(share.transform.Find("bg/mid/Image3/icon").GetComponent<Image>().sprite);
                Game.Click(share, "bg/copyLinkBtn");
                Assert.Equal(link, UniClipboard.GetText());
                Game.Click(share, "bg/closeBtn");
                Game.Until(() => UIManager.Self.getUIObj("ShareFriends") == null, "the share window did not close");

                Game.Click(win, "bg/shareGiftBtn");
                GameObject gift = Game.Window("ShareGift");
                // The gift window's first item shows 100.
                Assert.Equal("100", Text(gift, "bg/item1/num"));
            }
        }

        static void TooFewInvites()
        {
            using (var server = Game.Start())
            {
                server.Invite(server.Player(Game.Account), server.Player("f1"));
                Game.Click(Game.Login(server), "generalizeBtn");
                GameObject win = Game.Window("Generalize");
                Game.Until(() => Text(win, "bg/inviteNum") == "1", "the invite did not show");
                Game.Click(win, "bg/table/actionBtn");
                // A spin with one invite is refused with a tip, and no spread_reward command
                // reaches the server.
                Game.Until(() => Tip() == "需要邀请三个好友才能转动转盘获取奖券", "no tip of too few invites");
                Assert.DoesNotContain("Index/Invite/spread_reward", server.Commands);
            }
        }

        static void CollectionRanks()
        {
            using (var server = Game.Start())
            {
                var me = server.Player(Game.Account);
                var rival = server.Player("rival");
                // ChickBest feeds the front window's best-coins label. The ranks use ChickBefore:
                // the rival's 1200 beats 800, so the viewer is second with value 800.
                me.ChickBest["Fruit"] = 300;
                me.ChickBefore["Fruit"] = 800;
                rival.ChickBefore["Fruit"] = 1200;
                // The rival alone has Fruitsuper and Fruitgoodlucky values. Those two boards
                // therefore hold only the rival.
                rival.ChickBefore["Fruitsuper"] = 5000;
                rival.ChickBefore["Fruitgoodlucky"] = 700;
                GameObject city = Game.Login(server);

                Game.Click(city, "fruitChijiBtn");
                GameObject front = Game.Window("FruitChiji");
                Assert.Equal("300", Text(front, "bg/maxCoins"));
                Game.Click(front, "bg/rankBtn");
                GameObject rank = Game.Window("RankChiji");
                Transform rows = rank.transform.Find("bg/scroll/content");
                Game.Until(() => rows.childCount == 2, "the rank did not fill");
                Assert.Equal(new[] { "rival", Game.Account }, Names(rows));
                Assert.Equal("2", Text(rank, "bg/my/rank"));
                Assert.Equal("800", Text(rank, "bg/my/value"));
                Game.Click(rank, "bg/closeBtn");
                Game.Until(() => UIManager.Self.getUIObj("RankChiji") == null, "the rank did not close");
                // Pause between closing the rank and closing the front, which uses a close button
                // again.
                Pause();
                Game.Click(front, "bg/closeBtn");
                Game.Until(() => UIManager.Self.getUIObj("FruitChiji") == null, "the front did not close");

                Game.Click(city, "superChijiBtn");
                Game.Click(Game.Window("SuperFruitChiji"), "bg/rankBtn");
                GameObject super = Game.Window("SuperRankChiji");
                Assert.Equal("rival", Text(super, "bg/first/item1/name"));
                // With one entry, only the first slot of the first group shows. The second slot
                // and the second group stay hidden.
                Assert.False(super.transform.Find("bg/first/item2").gameObject.activeSelf);
                Assert.False(super.transform.Find("bg/second").gameObject.activeSelf);
                Game.Click(super, "bg/closeBtn");
                Game.Until(() => UIManager.Self.getUIObj("SuperRankChiji") == null, "the super rank did not close");
                Pause();
                Game.Click(Game.Window("SuperFruitChiji"), "bg/closeBtn");
                Game.Until(() => UIManager.Self.getUIObj("SuperFruitChiji") == null, "the super front did not close");

                Game.Click(city, "normalChijiBtn");
                Game.Click(Game.Window("NormalChiji"), "bg/rankBtn");
                Transform normal = Game.Window("RankNormalChiji").transform.Find("bg/scroll/content");
                Game.Until(() => normal.childCount == 1, "the normal rank did not fill");
                Assert.Equal(new[] { "rival" }, Names(normal));
                // Each front asks for its own board's chickFruitRank command. They are recorded in
                // the order the three fronts were opened.
                Assert.Equal(new[] { "Index/Fruit/chickFruitRank", "Index/Fruitsuper/chickFruitRank", "Index/Fruitgoodlucky/chickFruitRank" },
                    server.Commands.Where(c => c.EndsWith("chickFruitRank")));
            }
        }

        static void SuperFund()
        {
            using (var server = Game.Start())
            {
                var me = server.Player(Game.Account);
                var rival = server.Player("rival");
                me.FundSpend = 1000;
                rival.FundSpend = 3000;
                // FundBefore sets the rival's last-period entry, which the history window below
                // lists as its only row.
                rival.FundBefore = (2000, 9000);
                Game.Click(Game.Login(server), "superFundBtn");
                GameObject win = Game.Window("LuckyJiJin");
                // The pool is the sum of spends, 1000 + 3000 = 4000. The rival's share is 3000 /
                // 4000 = 75%, ranked first, with the viewer second.
                Assert.Equal("4000", Text(win, "bg/totalFund"));
                Transform rows = win.transform.Find("bg/scroll/content");
                Game.Until(() => rows.childCount == 2, "the spenders did not show");
                Assert.Equal(new[] { "rival", Game.Account }, Names(rows));
                Assert.Equal("75%", Text(rows.GetChild(0).gameObject, "rate"));
                Assert.Equal("2", Text(win, "bg/my/rank"));

                Game.Click(win, "bg/lastBtn");
                Transform last = Game.Window("LuckyJiJinRank").transform.Find("bg/content");
                Game.Until(() => last.childCount == 1, "the last period did not show");
                Assert.Equal(new[] { "rival" }, Names(last));
                // The history row's rank label is checked as a whole string.
                Assert.Equal("第1名", Text(last.GetChild(0).gameObject, "rank"));
            }
        }

        static void AllMail()
        {
            using (var server = Game.Start())
            {
                var me = server.Player(Game.Account);
                // Two mails pay 100 and 200 gold. Claiming all at once shows one combined 300 in
                // the popup's first slot and adds 300 to the server's gold.
                server.Mail(me, "One", "a", "1,101,100");
                server.Mail(me, "Two", "b", "1,101,200");
                Game.Click(Game.Login(server), "mailBtn");
                GameObject win = Game.Window("Mail");
                Transform list = win.transform.Find("bg/list/content");
                Game.Until(() => list.childCount == 2, "the mails did not show");

                Game.Click(win, "bg/getAllBtn");
                CloseReward("300");
                Assert.Equal("300", me.User["gold"]);
                // Every mail on the server is marked claimed, not just the first.
                Assert.All(me.Mails, m => Assert.Equal("1", m["is_get"]));

                // The claimed mails then all go with one delete-all, both on the server and in the
                // list.
                Game.Click(win, "bg/deleteAllBtn");
                Game.Until(() => me.Mails.Count == 0, "the mails were not deleted");
                Game.Until(() => list.childCount == 0, "the deleted mails still show");
            }
        }

        static void RefusedName()
        {
            using (var server = Game.Start())
            {
                // 90000 gold is below the 100000 the rename takes in Profile, so the second try is
                // refused for gold.
                server.Player(Game.Account).User["gold"] = "90000";
                GameObject city = Game.Login(server);
                Game.Click(city, "playerInfoBtn");
                GameObject info = Game.Window("PlayerInfo");
                Game.Click(info, "bg/changeNameBtn");
                Type(info, "bg/nameField", "the fuck");
                Game.Click(info, "bg/keepNameBtn");

                // The word list refuses the name before any confirm window opens. The old name
                // stays and PopCancle is absent.
                Game.Until(() => Tip() == "修改名字包含非法字符，修改失败", "no tip of the refused name");
                Assert.Equal(Game.Account, Text(info, "bg/name"));
                Assert.Null(UIManager.Self.getUIObj("PopCancle"));

                Pause();
                Game.Click(info, "bg/changeNameBtn");
                Type(info, "bg/nameField", "Hunter");
                // Pauses come before each button reused from the first try, so the cool-down does
                // not swallow these clicks.
                Pause();
                Game.Click(info, "bg/keepNameBtn");
                Confirm();
                Game.Until(() => Tip() == "金币不足，改名失败!", "no tip of too little gold");
                // After the gold refusal the name label goes back to the account, and
                // Index/User/rename was never sent.
                Game.Until(() => Text(info, "bg/name") == Game.Account, "the old name did not come back");
                Assert.DoesNotContain("Index/User/rename", server.Commands);
            }
        }
    }
}
