/*
 * Exercises the main city's task and event windows against GameServer.Server. Each scenario seeds
 * the player's records on the server, logs in through Game.Login, opens a window and clicks as the
 * user would. It then checks both the window's texts and the server's player state, such as
 * TasksClaimed, the User currencies, Items and the Videos counters. Open, Reward and CloseReward
 * wrap the shared steps of waiting for a window, reading the reward popup and dismissing it. Sent
 * counts how often a command reached the server, which shows that a refused click sent nothing.
 */
using System.Linq;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Monster.Tests
{
    /// <summary>Tasks and events from the main city: daily tasks, achievements, red-packet and newcomer tasks,
    /// golden eggs, the lucky wheel, HappyJoy and rewarded videos, each run a fresh program.</summary>
    public class TasksTests
    {
        [Fact]
        public void A_finished_daily_task_is_claimed_and_its_reward_and_points_show_and_an_unfinished_one_goes_to_its_module()
        {
            FreshProgram.Run(DailyTaskClaim);
        }

        [Fact]
        public void The_points_of_claimed_tasks_open_an_activity_chest_and_a_claimed_task_is_not_claimed_again()
        {
            FreshProgram.Run(ActivityChest);
        }

        [Fact]
        public void The_daily_share_task_goes_to_the_share_and_is_finished_when_the_share_answers_done()
        {
            FreshProgram.Run(DailyShare);
        }

        [Fact]
        public void A_finished_achievement_is_claimed_from_the_profile_and_its_bonus_and_reward_show()
        {
            FreshProgram.Run(AchievementClaim);
        }

        [Fact]
        public void A_newcomer_task_is_claimed_once_a_day_and_the_next_day_waits()
        {
            FreshProgram.Run(FreshJoyClaim);
        }

        [Fact]
        public void A_golden_egg_is_broken_with_a_hammer_and_the_break_shows_in_the_ticker()
        {
            FreshProgram.Run(BreakEgg);
        }

        [Fact]
        public void The_lucky_wheel_takes_a_ticket_and_stops_on_the_prize_the_server_picked()
        {
            FreshProgram.Run(TurnTable);
        }

        [Fact]
        public void A_rewarded_video_watched_to_its_end_claims_the_reward_and_counts_against_the_day()
        {
            FreshProgram.Run(VideoMoney);
        }

        [Fact]
        public void The_battles_video_gift_claims_the_battle_video_and_counts_against_the_battles_day()
        {
            FreshProgram.Run(VideoGift);
        }

        [Fact]
        public void A_video_that_fails_to_load_or_past_the_days_limit_claims_nothing()
        {
            FreshProgram.Run(VideoRefused);
        }

        [Fact]
        public void A_video_of_the_network_the_ad_weights_pick_claims_its_reward_when_its_helper_answers_watched_and_nothing_on_an_error()
        {
            FreshProgram.Run(TxVideo);
        }

        [Fact]
        public void A_red_packet_task_of_the_months_recharge_is_claimed_and_the_tabs_show_the_other_tables()
        {
            FreshProgram.Run(RedPacketTask);
        }

        [Fact]
        public void HappyJoy_shows_the_players_whose_win_of_the_day_reached_the_chosen_level()
        {
            FreshProgram.Run(HappyJoy);
        }

        [Fact]
        public void The_video_monster_dying_in_battle_offers_a_video_that_claims_its_soul_times_the_setting()
        {
            FreshProgram.Run(MonsterVideo);
        }

        [Fact]
        public void A_merge_into_a_new_pet_of_the_settings_level_offers_a_video_that_claims_red_packets()
        {
            FreshProgram.Run(MergeVideo);
        }

        [Fact]
        public void The_spend_tasks_open_from_the_red_packet_tasks_and_a_finished_one_is_claimed()
        {
            FreshProgram.Run(RedPacketTaskHappy);
        }

        /// <summary>Opens a window from the main city's button and waits until its rows of type T are loaded.</summary>
        static T[] Open<T>(GameObject from, string button, string window, int rows) where T : UnityEngine.Component
        {
            Game.Click(from, button);
            GameObject win = Game.Window(window);
            T[] items = null;
            // Inactive children are included, so hidden rows count too. The assignment keeps the
            // latest lookup, and the wait ends only when exactly rows components exist, failing
            // with the window's name otherwise.
            Game.Until(() => (items = win.GetComponentsInChildren<T>(true)).Length == rows, "the rows of " + window + " did not load");
            return items;
        }

        /// <summary>The count of the n-th item the reward popup shows.</summary>
        static string Reward(int n)
        {
            // itemList is indexed at once, so n must already be inside the popup's list. The wait
            // covers the item being shown after the server answers.
            GameObject item = Game.Window("ResultReward").GetComponent<GetItemView>().itemList[n];
            Game.Until(() => item.activeSelf, "the reward popup showed no item " + n);
            return Text(item.transform, "num");
        }

        /// <summary>Closes the reward popup as the user does, by a click on it.</summary>
        static void CloseReward()
        {
            GameObject popup = Game.Window("ResultReward");
            // The popup is clicked only once its ClickEvent is enabled. The final wait relies on a
            // destroyed Unity object comparing equal to null.
            Game.Until(() => popup.GetComponent<ClickEvent>().enabled, "the reward popup did not take clicks");
            Game.Click(popup, "");
            Game.Until(() => popup == null, "the reward popup did not close");
        }

        /// <summary>The text of the short tip UIManager.popTip shows, once it shows.</summary>

        static int Sent(GameServer.Server server, string cmd) { lock (server) return server.Commands.Count(c => c == cmd); }

        /// <summary>
        /// If the path matches no child, Find returns null and the call throws, which fails the
        /// test at this line.
        /// </summary>
        static string Text(UnityEngine.Component c, string path) { return c.transform.Find(path).GetComponent<Text>().text; }

        static void DailyTaskClaim()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // A kill_amount of 3 leaves task 1002 at 3/10, so its row offers the go button and
                // no claim button.
                player.DayRecord["kill_amount"] = "3";
                GameObject city = Game.Login(server);
                var rows = Open<DailyTaskItem>(city, "dailyTaskBtn", "DailyTask", 3);
                DailyTaskItem login = rows.Single(r => r.Id == 1001), kill = rows.Single(r => r.Id == 1002);
                Assert.Equal("3/10", kill.taskProcess.text);
                Assert.True(kill.goBtn.activeSelf);
                Assert.False(kill.getBtn.activeSelf);

                // Task 1001 can be claimed at once. The asserts follow its reward through the
                // popup, the row's button text, the window's point total of 10, and the server's
                // record of the claim under the "day" type with the gold paid.
                Program.Click(login.getBtn);
                Assert.Equal("200", Reward(0));
                Assert.Equal("已领取", Text(login.getBtn.transform, "Text"));
                Assert.Equal("10", Game.Window("DailyTask").GetComponent<DailyTaskView>().currentRewardNum.text);
                Assert.Equal("day", player.TasksClaimed[1001]);
                Assert.Equal("200", player.User["gold"]);
                CloseReward();

                // The event is dispatched directly because the unfinished row shows no claim
                // button. The tip and the absence of 1002 from TasksClaimed show the claim was
                // refused.
                FrameWork.Core.EventManager.dispatchEvent((int)E_Cmd.getTaskReward, 1002, "day"); // a claim of the kill task shown 3/10
                Assert.Equal("任务还未完成！", Game.Tip());
                Assert.False(player.TasksClaimed.ContainsKey(1002));
                Program.Click(kill.goBtn);
                // Game.Window is called only for its wait: the kill task's go button must open
                // HeroAltar.
                Game.Window("HeroAltar");
            }
        }
    
        static void ActivityChest()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // A kill_amount of 10 finishes task 1002, so both 1001 and 1002 can be claimed;
                // 1003 is skipped by the loop.
                player.DayRecord["kill_amount"] = "10";
                GameObject city = Game.Login(server);
                var rows = Open<DailyTaskItem>(city, "dailyTaskBtn", "DailyTask", 3);
                var view = Game.Window("DailyTask").GetComponent<DailyTaskView>();
                GameObject chest = view.treasureBox[0];
                Assert.True(chest.transform.Find("disable").gameObject.activeSelf);
                foreach (var row in rows.Where(r => r.Id != 1003))
                {
                    Program.Click(row.getBtn);
                    Reward(0);
                    CloseReward();
                }
                Assert.Equal("30", view.currentRewardNum.text);
                // The first chest shows its disable child before the points reach it, its close
                // child once the total is 30, and its open child after the claim; the server
                // records 30 in ActivityClaimed.
                Assert.True(chest.transform.Find("close").gameObject.activeSelf);

                Program.Click(chest);
                Assert.Equal("500", Reward(0));
                Assert.True(chest.transform.Find("open").gameObject.activeSelf);
                Assert.Equal(new[] { 30 }, player.ActivityClaimed);
                CloseReward();

                // Claiming 1001 again only shows a tip. The dofinish count stays at the 2 sent by
                // the two earlier task claims, so no request left.
                Program.Click(rows.Single(r => r.Id == 1001).getBtn);
                Assert.Equal("奖励已领取", Game.Tip());
                Assert.Equal(2, Sent(server, "Index/Task/dofinish"));
            }
        }
    
        static void DailyShare()
        {
            using (var server = Game.Start())
            {
                GameObject city = Game.Login(server);
                DailyTaskItem share = Open<DailyTaskItem>(city, "dailyTaskBtn", "DailyTask", 3).Single(r => r.Id == 1003);
                Assert.Equal("0/1", share.taskProcess.text);

                // The go button of task 1003 starts a share. The wait lasts until the share's
                // completion turns the row claimable, and a non-empty ShareSDK.Shared shows a
                // share was made.
                Program.Click(share.goBtn);
                Game.Until(() => share.getBtn.activeSelf, "the share did not finish the task");
                Assert.Equal("1/1", share.taskProcess.text);
                Assert.NotEmpty(cn.sharesdk.unity3d.ShareSDK.Shared);
            }
        }
    
        static void AchievementClaim()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // A common_level of 5 finishes achievement 2001, while a kill_monster_count of 7
                // leaves 2002 at 7/100 without its claim button.
                player.User["common_level"] = "5";
                player.TaskRecord["kill_monster_count"] = "7";
                GameObject city = Game.Login(server);
                Game.Click(city, "playerInfoBtn");
                var rows = Open<AchievementItem>(Game.Window("PlayerInfo"), "achievementBtn", "Achievement", 2);
                AchievementItem level = rows.Single(r => r._id == 2001), kills = rows.Single(r => r._id == 2002);
                Assert.Equal("7/100", kills.processText.text);
                Assert.False(kills.btnGet.activeSelf);
                var view = Game.Window("Achievement").GetComponent<AchievementView>();
                // view.atk starts at 0% and must read 5% after 2001 is claimed, alongside the
                // server's "honor" record and the gold paid.
                Assert.Equal("0%", view.atk.text);

                Program.Click(level.btnGet);
                Assert.Equal("500", Reward(0));
                Assert.Equal("5%", view.atk.text);
                Assert.Equal("已领取", Text(level.btnGet.transform, "Text"));
                Assert.Equal("honor", player.TasksClaimed[2001]);
                Assert.Equal("500", player.User["gold"]);
            }
        }
    
        static void FreshJoyClaim()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // A win_gold of 2000 passes the 1000 goal shown for day 1, so the first of the
                // seven day rows can be claimed.
                player.NewPlayerTask["win_gold"] = "2000";
                GameObject city = Game.Login(server);
                var days = Open<FreshJoyItem>(city, "freshJoyBtn", "FreshJoy", 7);
                var view = Game.Window("FreshJoy").GetComponent<FreshJoyView>();
                Assert.Equal("第1天", view.dayText.text);
                Assert.Equal("（2000/1000）", view.descNum.text);

                Program.Click(view.getBtn);
                Assert.Equal("1000", Reward(0));
                // After the claim the window moves on to day 2, and the day 1 row, id 3001, shows
                // its tag.
                Game.Until(() => view.dayText.text == "第2天", "the next day did not show");
                Assert.True(days.Single(d => d.Id == 3001).tag.activeSelf);
                Assert.Equal("new_happy", player.TasksClaimed[3001]);
                CloseReward();

                // A second claim on the same day only shows the tip; a dofinish count of 1 shows
                // that only the first claim reached the server.
                Program.Click(view.getBtn);
                Assert.Equal("一天只能领取一次", Game.Tip());
                Assert.Equal(1, Sent(server, "Index/Task/dofinish"));
            }
        }
    
        static void BreakEgg()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // Giving 11 of item 703 lets one ten-break succeed and leaves 1. The second
                // ten-break is refused with a tip, and egg_break was sent only once.
                player.Items[703] = 11;
                GameObject city = Game.Login(server);
                Open<BreakEggItem>(city, "breakEggBtn", "BreakEgg", 1);
                GameObject win = Game.Window("BreakEgg");
                var view = win.GetComponent<BreakEggView>();
                Assert.Equal("11", view.hummerNum3.text);
                Assert.Equal("4000", Text(view.rewardItems[3].transform, "num"));

                Game.Click(win, "bg/breakTenBtn");
                Reward(9);
                CloseReward();
                // The gold after the ten-break is kept, so the single break's win can be checked
                // as the exact increase.
                long ten = long.Parse(player.User["gold"]);
                Game.Click(win, "bg/breakTenBtn");
                Assert.Equal("所需的锤子数量不足", Game.Tip());
                Assert.Equal(1, Sent(server, "Index/Event/egg_break"));

                // Console.Error is redirected around the single break and restored in finally even
                // if Reward throws. The test can then assert that no exception text was written
                // while the popup filled in.
                var log = new System.IO.StringWriter();
                System.IO.TextWriter stderr = System.Console.Error;
                System.Console.SetError(log);
                Game.Click(win, "bg/breakOneBtn");
                string won;
                try { won = Reward(0); }
                finally { System.Console.SetError(stderr); }
                Assert.DoesNotContain("Exception", log.ToString());
                // The same prefix appears on both sides, so only the won amount decides; it must
                // be 1000, 2000, 3000 or 4000.
                Assert.Contains("1,101," + won, new[] { "1,101,1000", "1,101,2000", "1,101,3000", "1,101,4000" });
                Assert.Equal("0", view.hummerNum3.text);
                Assert.Equal(0, player.Items[703]);
                Assert.Equal(ten + long.Parse(won), long.Parse(player.User["gold"]));
                CloseReward();

                // The window is closed and reopened so its ticker loads again. The wait lasts
                // until a row shows the account name in brackets.
                Game.Click(win, "bg/closeBtn");
                Game.Until(() => win == null, "the eggs did not close");
                Game.Click(city, "breakEggBtn");
                var ticker = Game.Window("BreakEgg").GetComponent<BreakEggView>().nameList;
                Game.Until(() => ticker.Any(r => Text(r, "name") == "【player1】"), "the ticker did not show the break");
            }
        }
    
        static void TurnTable()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // Giving 11 of item 901 follows the egg pattern: one ten-spin, a refused second
                // ten-spin, then one spin that uses the last ticket.
                player.Items[901] = 11;
                GameObject city = Game.Login(server);
                Open<TurnTableItem>(city, "turnTableBtn", "TurnTable", 1);
                GameObject win = Game.Window("TurnTable");
                var view = win.GetComponent<TurnTableView>();
                Assert.Equal("11", view.itemNum.text);
                Assert.Equal("300", Text(view.rewardList[2].transform, "bg/num"));

                Game.Click(win, "bg/tenTimeBtn");
                Reward(9);
                CloseReward();
                long ten = long.Parse(player.User["gold"]);
                Game.Click(win, "bg/tenTimeBtn");
                Assert.Equal("背包中物品数量不足", Game.Tip());
                Assert.Equal(1, Sent(server, "Index/Event/turntable"));

                Game.Click(win, "bg/oneTimeBtn");
                long won = long.Parse(Reward(0));
                // The pointer must rest on the prize. For won 300, integer division gives (300 /
                // 100 - 1) * 60 = 120, so (z + 1) % 360 must lie in 120..122, meaning z is between
                // 119 and 121 degrees.
                Assert.InRange((view.point.localEulerAngles.z + 1f) % 360f - (won / 100 - 1) * 60f, 0f, 2f);
                Assert.Equal("0", view.itemNum.text);
                Assert.Equal(0, player.Items[901]);
                Assert.Equal((ten + won).ToString(), player.User["gold"]);
            }
        }
    
        static void VideoMoney()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                GameObject city = Game.Login(server);
                Game.Click(city, "videoMoneyBtn");
                GameObject win = Game.Window("VideoMoney");
                // The window shows five plays left. One watched video drops it to four and raises
                // play_count on the server to 1.
                Assert.Equal("（剩余5次）", Text(win.transform, "bg/remainTime"));

                Game.Click(win, "bg/viewBtn");
                Assert.Equal("1000", Reward(0));
                Assert.Equal("（剩余4次）", Text(win.transform, "bg/remainTime"));
                Assert.Equal(1, player.Videos["play_count"]);
                Assert.Equal("1000", player.User["gold"]);
            }
        }

        static void VideoRefused()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // A play_count of 4 leaves one play for the day.
                player.Videos["play_count"] = 4;
                GameObject city = Game.Login(server);
                Game.Click(city, "videoMoneyBtn");
                GameObject win = Game.Window("VideoMoney");
                // With FailRewardVideos set, the video fails to load and only a tip shows; no
                // Index/Video/reward request is sent.
                ByteDance.Union.AdNative.FailRewardVideos = true;
                Game.Click(win, "bg/viewBtn");
                Assert.Equal("视频加载出错，暂无可用视频", Game.Tip());
                Assert.Equal(0, Sent(server, "Index/Video/reward"));

                ByteDance.Union.AdNative.FailRewardVideos = false;
                Game.Click(win, "bg/viewBtn");
                Reward(0);
                CloseReward();
                // After the fifth play the day is used up, so the click shows a tip and the reward
                // count stays at 1.
                Game.Click(win, "bg/viewBtn");
                Assert.Equal("今日视频赚金已经售罄", Game.Tip());
                Assert.Equal(1, Sent(server, "Index/Video/reward"));
            }
        }
    
        static void TxVideo()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // With this setting the video goes through Tencent.TxAds, since the failure tip
                // and the later claim both follow its FailVideos flag.
                server.SysConfig["17"] = "0,10000";
                GameObject city = Game.Login(server);
                Game.Click(city, "videoMoneyBtn");
                GameObject win = Game.Window("VideoMoney");
                Tencent.TxAds.FailVideos = true;
                Game.Click(win, "bg/viewBtn");
                Assert.Equal("视频加载出错，请稍候再试", Game.Tip());
                Assert.Equal(0, Sent(server, "Index/Video/reward"));

                Tencent.TxAds.FailVideos = false;
                Game.Click(win, "bg/viewBtn");
                Assert.Equal("1000", Reward(0));
                Assert.Equal(1, player.Videos["play_count"]);
            }
        }

        static void RedPacketTask()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // A MonthRecharge of 6 shows the recharge table's title. Of its two rows, only the
                // one whose ClickEvent carries 7100 can be claimed.
                player.MonthRecharge = 6;
                player.DayRecord["win_gold_amount"] = "15000";
                GameObject city = Game.Login(server);
                var rows = Open<RedPacketTaskItem>(city, "redPacketTaskBtn", "RedPacketTask", 2);
                GameObject win = Game.Window("RedPacketTask");
                Assert.True(win.transform.Find("bg/chargeTitle").gameObject.activeSelf);
                RedPacketTaskItem six = rows.Single(r => r.getBtn.GetComponent<ClickEvent>().intParam == 7100);
                Assert.False(rows.Single(r => r != six).getBtn.activeSelf);

                Program.Click(six.getBtn);
                Reward(0);
                Assert.Equal("RED_CHEER", player.TasksClaimed[7100]);
                Assert.Equal("10", player.User["red_gold"]);
                // The wait searches the window's rows afresh rather than reusing six. It ends when
                // the 7100 row's button shows the claimed text.
                Game.Until(() => win.GetComponentsInChildren<RedPacketTaskItem>().Any(r => r.getBtn.GetComponent<ClickEvent>().intParam == 7100
                    && Text(r.getBtn.transform, "Text") == "已领取"), "the claim did not show");
                CloseReward();

                // The day tab switches the table: a row shows the seeded 15000 day's win against a
                // 20000 goal, and the day title appears.
                Game.Click(win, "bg/tabs/dayJoyTab");
                Game.Until(() => win.GetComponentsInChildren<RedPacketTaskItem>().Any(r => r.processText.text == "15000/20000"), "the day's win did not show");
                Assert.True(win.transform.Find("bg/dayTit").gameObject.activeSelf);
            }
        }
    
        static void HappyJoy()
        {
            using (var server = Game.Start())
            {
                // player2 wins 200000 and player1 wins 50000 for the day. Both are listed at the
                // first level, but only player2 at the second, where player1 shows as unranked.
                server.Player("player2").DayRecord["win_gold_amount"] = "200000";
                server.Player(Game.Account).DayRecord["win_gold_amount"] = "50000";
                GameObject city = Game.Login(server);
                Game.Click(city, "happyJoyBtn");
                GameObject win = Game.Window("HappyJoy");
                var view = win.GetComponent<HappyJoyView>();
                Game.Until(() => view.achievementNum.text == "2/10", "the first level's players did not show");
                Assert.Equal("2", view.myRank.text);
                Assert.Equal("1万", view.goldNumTexts[0].text);
                Assert.Equal("1/5", view.getCountTexts[1].text);
                Transform content = view.content;
                // The list must show player2 before player1, the order of their day's wins.
                Game.Until(() => content.GetComponentsInChildren<HappyJoyIconView>().Select(p => p.nameText.text)
                    .SequenceEqual(new[] { "player2", "player1" }), "the players did not show in rank order");

                Game.Click(win, "bg/level2Btn");
                Game.Until(() => view.achievementNum.text == "1/5", "the second level did not show");
                Assert.Equal("未上榜", view.myRank.text);
                Game.Click(win, "bg/beforeBtn");
                // No records exist for the previous day, so beforeBtn's list counts 0/5.
                Game.Until(() => view.achievementNum.text == "0/5", "yesterday's list was not empty");

                Game.Click(win, "bg/infoBtn");
                Transform rules = Game.Window("HappyJoyInfo").transform;
                // The rule window's second row must show these three texts in its t1, t2 and t3
                // cells.
                Assert.Equal(new[] { "10.0万", "5", "10张" }, new[] { "t1", "t2", "t3" }.Select(t => Text(rules, "bg/row2/" + t)));
            }
        }
    
        static void VideoGift()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                GameObject city = Game.Login(server);
                // The gift button is not on the main city; it is clicked inside the battle. Its
                // play counts under play_fight_count, and play_count stays absent.
                Assert.Null(city.transform.Find("videoGiftBtn"));
                Game.Click(Game.EnterBattle(city), "videoGiftBtn");
                GameObject win = Game.Window("VideoGift");
                Assert.Equal("（剩余5次）", Text(win.transform, "bg/remainTime"));

                Game.Click(win, "bg/viewBtn");
                Assert.Equal("1000", Reward(0));
                Assert.Equal("（剩余4次）", Text(win.transform, "bg/remainTime"));
                Assert.Equal(1, player.Videos["play_fight_count"]);
                Assert.False(player.Videos.ContainsKey("play_count"));
            }
        }
    
        static void MonsterVideo()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // Level 2, plus hero 20001 in the first formation slot, sets up the battle. The
                // wait allows 120 seconds for the video monster to die.
                player.User["common_level"] = "2";
                player.Heroes[20001] = new[] { 1, 1, 1, 1, 1 };
                player.Formation[0] = "20001";
                Game.EnterBattle(Game.Login(server));
                Game.Until(() => UIManager.Self.getUIObj("VideoMonsterDie") != null, "the video monster (13004), the stage's boss, did not die", 120f);

                GameObject win = Game.Window("VideoMonsterDie", null);
                Assert.Equal("x10", Text(win.transform, "bottom/moneyNum"));
                // The soul is read before the claim. The video pays 10 and raises
                // special_video_count to 1.
                long soul = long.Parse(player.User["soul"]);
                Game.Click(win, "bg/viewBtn");
                Assert.Equal("10", Reward(0));
                Assert.Equal(1, player.Videos["special_video_count"]);
                Assert.True(long.Parse(player.User["soul"]) >= soul + 10, "the soul was not paid"); // the kills settled meanwhile pay theirs too
            }
        }
    
        static void MergeVideo()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // Pet slot 3 is seeded so that two pets take their seats. Dragging the one at
                // field[1] onto field[2] merges them, which offers the VideoPet window.
                player.Pets[3] = (2, 2, 0);
                var field = Game.EnterBattle(Game.Login(server)).GetComponentInChildren<PetField>().getPetAiList();
                Game.Until(() => field.Count == 2, "the pets did not take their seats");
                Game.Drag(field[1].transform.position, field[2].transform.position);

                Game.Click(Game.Window("VideoPet"), "bg/viewBtn");
                // The server pays 4 red_gold, which the popup shows as 0.04; the unlocked pet id 4
                // is stored on both the server and VideoModel.Self.Vo.
                Assert.Equal("0.04张", Reward(0));
                Assert.Equal("4", player.User["red_gold"]);
                Assert.Equal(4, player.Videos["reward_unlock_pet_id"]);
                Assert.Equal(4, VideoModel.Self.Vo.unlockPetId);
            }
        }

        static void RedPacketTaskHappy()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // A shuangfang_spend of 12000 passes the 10000 goal, so one row shows 10000/10000
                // and can be claimed.
                player.DayRecord["shuangfang_spend"] = "12000";
                GameObject city = Game.Login(server);
                Open<RedPacketTaskItem>(city, "redPacketTaskBtn", "RedPacketTask", 2);
                // The spend tasks open from the red-packet window's happyBtn, so that window is
                // opened first.
                var rows = Open<RedPacketTaskItem>(Game.Window("RedPacketTask"), "bg/happyBtn", "RedPacketTaskHappy", 2);
                GameObject win = Game.Window("RedPacketTaskHappy");
                Assert.Equal("0y", Text(win.transform, "bg/dayNum"));
                RedPacketTaskItem done = rows.Single(r => r.processText.text == "10000/10000");

                Program.Click(done.getBtn);
                Reward(0);
                // The claim is recorded under 6500 with the "RED_DAY_SHUANGFANG" type and pays 10
                // red_gold.
                Assert.Equal("RED_DAY_SHUANGFANG", player.TasksClaimed[6500]);
                Assert.Equal("10", player.User["red_gold"]);
            }
        }
    }
}
