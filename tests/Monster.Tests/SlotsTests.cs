/*
 * Plays the slot games from a fresh program start. Each Fact hands a static scenario to
 * FreshProgram.Run. A scenario starts a server with Game.Start, seeds the account, logs in, and
 * reaches a game by clicking through windows with Open. It then holds start, waits for the spin
 * with Game.Until, and clears the result popup with CloseResult. Finally it compares the shown
 * reels, lines, gold and pool with the server's account state. Seeding SlotRandom with 5 makes the
 * server's first reels the same in every run, so exact wins can be asserted.
 */
using System.Linq;
using FrameWork;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Monster.Tests
{
    /// <summary>The slot games from the program's start: open the game, set lines and bet, press start, the reels
    /// stop on the server's result, the win popup closes, the gold shown is the server's.</summary>
    public class SlotsTests
    {
        /// <summary>
        /// The Facts only pick a scenario; the steps and asserts live in the static methods below.
        /// </summary>
        [Fact]
        public void Fruit1Green_spins_at_the_chosen_lines_and_bet_and_shows_the_servers_reels_lines_and_gold()
        {
            FreshProgram.Run(Fruit1GreenSpin);
        }

        [Fact]
        public void Fruit1Greens_rule_and_pay_table_windows_show_the_settings_rows_and_the_servers_pool()
        {
            FreshProgram.Run(Fruit1GreenRuleAndInfo);
        }

        [Fact]
        public void HonorFruit_fills_its_reels_row_by_row_with_the_servers_result_and_its_rule_window_shows_the_spend()
        {
            FreshProgram.Run(HonorFruitSpin);
        }

        [Fact]
        public void Fruit3Green_knocks_out_its_moles_onto_the_servers_result_and_its_rule_and_pay_table_windows_show_the_spend_and_rows()
        {
            FreshProgram.Run(Fruit3GreenSpin);
        }

        [Fact]
        public void Fruit4Green_opens_its_boxes_onto_the_servers_result_and_its_pay_table_shows_the_pool()
        {
            FreshProgram.Run(Fruit4GreenSpin);
        }

        [Fact]
        public void Fruit5Green_knocks_out_its_moles_onto_the_servers_result_and_its_pay_table_shows_the_pool()
        {
            FreshProgram.Run(Fruit5GreenSpin);
        }

        [Fact]
        public void Fruit4Greens_stakes_fill_its_super_red_packet_whose_full_box_opens_and_pays()
        {
            FreshProgram.Run(Fruit4GreenSuperRed);
        }

        [Fact]
        public void HonorFruits_title_bar_shows_the_spend_toward_the_rank_red_packets_and_claims_one_reached()
        {
            FreshProgram.Run(HonorFruitRankRed);
        }

        [Fact]
        public void A_long_press_starts_auto_play_which_spins_the_free_spins_free_and_repeats_until_cancelled()
        {
            FreshProgram.Run(AutoPlayAndFreeSpins);
        }

        [Fact]
        public void A_bet_tier_past_the_vip_level_and_a_spin_with_too_little_gold_are_refused_before_the_server_is_asked()
        {
            FreshProgram.Run(Refusals);
        }


        /// <summary>Clicks the button that opens a window and runs until it is open, started and its requests answered.</summary>
        static GameObject Open(GameObject from, string button, string window)
        {
            Game.Click(from, button);
            var win = Game.Window(window);
            // Two frames let the window start and send its requests first; reading inModal earlier
            // could find nothing pending and return too soon.
            PlayerLoop.RunFrames(2);
            Game.Until(() => !HttpClient.inModal, "a request of " + window + " got no answer");
            return win;
        }

        /// <summary>Runs until the spin's result popup shows, closes it as the user does (or lets it close itself),
        /// and runs until the game takes input again.</summary>
        static void CloseResult(GameObject win, GameObject mask)
        {
            GameEffectComponent effect = null;
            // The assignment inside the lambda keeps the popup that was found. The wait also ends
            // if the mask drops first, for a spin that shows no popup.
            Game.Until(() => (effect = win.GetComponentInChildren<GameEffectComponent>()) != null || !mask.activeSelf, "no result popup");
            PlayerLoop.RunFrames(1); // the popup starts: its close button waits
            // A popup that closes itself is left alone; any other needs its close button clicked
            // once that button is enabled.
            if (effect != null && !effect.IsAutoClose)
            {
                Game.Until(() => effect.closeBtn.enabled, "the popup's close button never enabled");
                Program.Click(effect.closeBtn.gameObject);
            }
            // The mask being inactive is taken as the game accepting input again.
            Game.Until(() => !mask.activeSelf, "the game stayed locked after the spin");
        }

        static void Fruit4GreenSuperRed()
        {
            using (var server = Game.Start())
            {
                var account = server.Player(Game.Account);
                account.User["gold"] = "100000";
                // Spend toward the first box starts at 9500. One spin of 9 lines at 100 adds 900,
                // giving the 10400 asserted after the spin.
                account.SuperRedSpend[1] = 9500;
                var city = Game.Login(server);
                var win = Open(Open(city, "luckyBtn", "Lucky"), "Fruit4GreenBtn", "Fruit4Green");
                var box = win.transform.Find("superRed/redPacket/box1");
                Game.Click(win, "superRed");
                // Before any spin the first box shows no effect at 9500.
                Assert.False(box.Find("effect").gameObject.activeSelf);

                var mask = win.GetComponent<Fruit4View>().mask;
                Game.Press(win, "base/normalBtn", 3);
                Game.Until(() => mask.activeSelf, "the spin did not start");
                CloseResult(win, mask);
                Assert.Equal(10400, account.SuperRedSpend[1]);
                Game.Until(() => box.Find("effect").gameObject.activeSelf, "the first box filled");
                // An empty path clicks the box itself, which opens the SuperRedOpen window.
                Game.Click(box.gameObject, "");
                var open = Game.Window("SuperRedOpen");
                Game.Click(open, "bg/BtnConfirm");
                Game.Until(() => server.Commands.Contains("Index/Fruitsuper/getRedReward"), "the box was claimed");
                Game.Until(() => !box.Find("effect").gameObject.activeSelf, "the box starts again");
                // The claim pays red gold, resets the box's spend to 0, and the client's redGold
                // matches the server's.
                Assert.Contains(account.User["red_gold"], new[] { "50", "100", "200" });
                Assert.Equal(0, account.SuperRedSpend[1]);
                Assert.Equal(long.Parse(account.User["red_gold"]), Model<PlayerModel>.Self.Vo.redGold);
            }
        }

        static void Fruit1GreenSpin()
        {
            using (var server = Game.Start())
            {
                var account = server.Player(Game.Account);
                account.User["gold"] = "100000";
                // Same seed as the other spins, giving a win of 1000 here.
                server.SlotRandom = new System.Random(5); // its first reels win a line: 3,3,3 on line 2
                var city = Game.Login(server);
                var win = Open(Open(city, "joyBtn", "Joy"), "Fruit1GreenBtn", "Fruit1Green");
                var view = win.GetComponent<Fruit1View>();
                // Defaults at opening: 9 lines at 100 per line.
                Assert.Equal("9", view.baseView.lineCount.text);
                Assert.Equal("100", view.baseView.lineLv.text);

                Game.Click(win, "base/lineSubBtn");
                Game.Click(win, "base/lvAddBtn");
                // One click each gives 8 lines and 200 per line, and the line count is stored in
                // PlayerPrefs under the controller's key.
                Assert.Equal("8", view.baseView.lineCount.text);
                Assert.Equal("200", view.baseView.lineLv.text);
                Assert.Equal(8, PlayerPrefs.GetInt("Fruit1Ctrl_fruitLineCount"));

                Game.Press(win, "base/normalBtn", 3);
                Game.Until(() => view.mask.activeSelf, "the spin did not start");
                Assert.Single(server.Commands, c => c == "Index/Fruit/reward"); // one view answers the press
                CloseResult(win, view.mask);

                var state = account.Slot("Fruit");
                // Stake is 8 lines × 200 = 1600, so 100000 − 1600 + 1000 = 99400.
                long gold = 100000 - 8 * 200 + state.LastWin;
                Assert.Equal(gold.ToString(), account.User["gold"]);
                // Polled, not asserted at once, because the shown gold may settle some frames
                // after the server's value arrives.
                Game.Until(() => view.baseView.userGold.targetText.text == gold.ToString(), "the gold shown is not the server's");
                Assert.Equal(state.LastWin.ToString(), view.lastWinGoldNum.text);
                // Today's win equals the only win so far, 1000.
                Assert.Equal("1000", view.todayWinNum.text);
                // Each reel cell's material must be the art path plus the server's symbol id, in
                // the server's order.
                Assert.Equal(state.LastView.Select(id => "Art/Prefab/Fruit1Green/" + id),
                    view.baseView.itemList.Select(c => c.Find("item").GetComponent<MeshRenderer>().material.name));
                Assert.Equal(1000, state.LastWin);
                Assert.True(view.baseView.lineList[1].activeSelf);
                Assert.True(view.baseView.IsLoopLineEffect);
                // 16 is 1% of the 1600 staked, and the bet number shows the server's pool.
                Assert.Equal(16, state.Pool);
                Assert.Equal(state.Pool, view.betNum.Number);
            }
        }

        static void HonorFruitSpin()
        {
            using (var server = Game.Start())
            {
                var account = server.Player(Game.Account);
                // With 800 gold only the free spin can run; the paid spin comes after its win.
                account.User["gold"] = "800"; // less than a spin of 9 lines at 100
                // One free spin is seeded, so the free button can start a spin without gold.
                account.Slot("Honorfruit").FreeCount = 1;
                server.SlotRandom = new System.Random(5); // its first reels win a line: 3,3,3 on line 2
                var city = Game.Login(server);
                var win = Open(Open(city, "honorBtn", "Honor"), "HonorFruitBtn", "HonorFruit");
                var view = win.GetComponent<Fruit2View>();

                // The pay table opens by itself the first time; the player closes it.
                var info = Game.Window("HonorFruitInfo");
                Assert.Equal("box1", info.transform.Find("r1/name").GetComponent<Text>().text);
                Game.Click(info, "closeBtn");
                // Unity's equality makes a destroyed window compare equal to null, which ends the
                // wait.
                Game.Until(() => info == null, "the pay table did not close");

                Game.Press(win, "base/freeBtn", 3); // a free spin asks no gold: no recharge prompt
                Game.Until(() => view.mask.activeSelf, "the spin did not start");
                Game.Until(() => server.Commands.Contains("Index/Honorfruit/reward"), "no spin asked");
                // The refusal popup seen in Refusals must not appear for a free spin.
                Assert.Null(UIManager.Self.getUIObj("PopCancle"));
                CloseResult(win, view.mask);

                var state = account.Slot("Honorfruit");
                // A free spin costs nothing: 800 + 500 = 1300.
                long gold = 800 + state.LastWin;
                Assert.Equal(500, state.LastWin);
                Assert.Equal(gold.ToString(), account.User["gold"]);
                Game.Until(() => view.baseView.userGold.targetText.text == gold.ToString(), "the gold shown is not the server's");
                Assert.Equal(state.LastView.Select(id => "Art/Prefab/Fruit1Green/" + id),
                    view.baseView.itemList.Select(c => c.Find("item").GetComponent<MeshRenderer>().material.name));
                // Filling row by row must leave every cell shown once the spin ends.
                Assert.All(view.baseView.itemList, c => Assert.True(c.gameObject.activeSelf));
                Assert.True(view.baseView.lineList[1].activeSelf);

                Game.Press(win, "base/normalBtn", 3);
                Game.Until(() => view.mask.activeSelf, "the paid spin did not start");
                CloseResult(win, view.mask);
                // The paid spin costs 9 × 100 = 900 from 1300, plus that spin's own win.
                Assert.Equal((gold - 9 * 100 + state.LastWin).ToString(), account.User["gold"]);
                Game.Click(win, "base/lvAddBtn");
                Assert.Equal("200", view.baseView.lineLv.text);

                var rule = Open(win, "ruleBtn", "HonorFruitRule");
                // 900 is the paid spin alone; the free spin added nothing to the spend.
                Assert.Equal("900", rule.GetComponent<HonorFruitRuleView>().CurrentSpendText.text);
                Assert.True(rule.GetComponent<HonorFruitRuleView>().tagList[1].activeSelf);
            }
        }

        static void Fruit3GreenSpin()
        {
            using (var server = Game.Start())
            {
                var account = server.Player(Game.Account);
                account.User["gold"] = "100000";
                server.SlotRandom = new System.Random(5); // its first reels win a line: 3,3,3 on line 2
                var city = Game.Login(server);
                // This game opens straight from the city, not through a lobby window.
                var win = Open(city, "fruit3GreenBtn", "Fruit3Green");
                var view = win.GetComponent<Fruit3View>();

                Game.Click(win, "base/lineSubBtn");
                Assert.Equal("8", view.baseView.lineCount.text);
                Game.Press(win, "base/normalBtn", 3);
                Game.Until(() => view.mask.activeSelf, "the spin did not start");
                Assert.Contains("Index/Luckyfruit/reward", server.Commands);
                CloseResult(win, view.mask);

                var state = account.Slot("Luckyfruit");
                // 8 lines at 100 stake 800: 100000 − 800 + 500 = 99700.
                long gold = 100000 - 8 * 100 + state.LastWin;
                Assert.Equal(500, state.LastWin);
                Assert.Equal(gold.ToString(), account.User["gold"]);
                Game.Until(() => view.baseView.userGold.targetText.text == gold.ToString(), "the gold shown is not the server's");
                Assert.Equal("500", view.lastWinGoldNum.text);
                Assert.Equal(state.LastView.Select(id => "Art/Prefab/Fruit1Green/" + id),
                    view.baseView.itemList.Select(c => c.Find("item").GetComponent<MeshRenderer>().material.name));
                Assert.True(view.baseView.lineList[1].activeSelf);

                var rule = Open(win, "ruleBtn", "LuckyFruitRule");
                // The rule window's spend shows that 800.
                Assert.Equal("800", rule.GetComponent<LuckyFruitRuleView>().CurrentSpendText.text);
                Game.Click(rule, "closeBtn");
                var info = Open(win, "infoBtn", "LuckyFruitInfo");
                Assert.Equal("box2", info.transform.Find("r2/name").GetComponent<Text>().text);
            }
        }

        static void Fruit4GreenSpin()
        {
            using (var server = Game.Start())
            {
                var account = server.Player(Game.Account);
                account.User["gold"] = "100000";
                server.SlotRandom = new System.Random(5); // its first reels win a line: 3,3,3 on line 2
                var city = Game.Login(server);
                var win = Open(Open(city, "luckyBtn", "Lucky"), "Fruit4GreenBtn", "Fruit4Green");
                var view = win.GetComponent<Fruit4View>();

                Game.Press(win, "base/normalBtn", 3);
                Game.Until(() => view.mask.activeSelf, "the spin did not start");
                Assert.Contains("Index/Fruitgoodlucky/reward", server.Commands);
                CloseResult(win, view.mask);

                var state = account.Slot("Fruitgoodlucky");
                // 9 lines at 100 stake 900: 100000 − 900 + 500 = 99600.
                long gold = 100000 - 9 * 100 + state.LastWin;
                Assert.Equal(500, state.LastWin);
                Assert.Equal(gold.ToString(), account.User["gold"]);
                Game.Until(() => view.baseView.userGold.targetText.text == gold.ToString(), "the gold shown is not the server's");
                Assert.Equal("500", view.lastWinGoldNum.text);
                // 9 is 1% of the 900 staked, shown both in the game and, below, in the pay table's
                // betgold.
                Assert.Equal(9, state.Pool);
                Assert.Equal(9, view.betNum.Number);
                Assert.Equal(state.LastView.Select(id => "Art/Prefab/Fruit1Green/" + id),
                    view.baseView.itemList.Select(c => c.Find("item").GetComponent<MeshRenderer>().material.name));
                Assert.True(view.baseView.lineList[1].activeSelf);

                var info = Open(win, "infoBtn", "GoodLuckyRewardInfo");
                Assert.Equal("9", info.transform.Find("betgold").GetComponent<Text>().text);
                Assert.Equal("300", info.transform.Find("tabs/tab3/Text1").GetComponent<Text>().text);
                Game.Click(info, "closeBtn");
                // The rule window must open on its first page.
                Assert.True(Open(win, "ruleBtn", "NormalFruitRule").transform.Find("infoPage1").gameObject.activeSelf);
            }
        }

        static void Fruit5GreenSpin()
        {
            using (var server = Game.Start())
            {
                var account = server.Player(Game.Account);
                account.User["gold"] = "100000";
                server.SlotRandom = new System.Random(5); // its first reels win a line: 3,3,3 on line 2
                var city = Game.Login(server);
                var win = Open(Open(city, "luckyBtn", "Lucky"), "Fruit5GreenBtn", "Fruit5Green");
                var view = win.GetComponent<Fruit5View>();

                Game.Click(win, "base/lvAddBtn");
                // 200 per line over 9 lines stakes 1800.
                Assert.Equal("200", view.baseView.lineLv.text);
                Game.Press(win, "base/normalBtn", 3);
                Game.Until(() => view.mask.activeSelf, "the spin did not start");
                Assert.Contains("Index/Fruitsuper/reward", server.Commands);
                CloseResult(win, view.mask);

                var state = account.Slot("Fruitsuper");
                // 100000 − 1800 + 1000 = 99200.
                long gold = 100000 - 9 * 200 + state.LastWin;
                Assert.Equal(1000, state.LastWin);
                Assert.Equal(gold.ToString(), account.User["gold"]);
                Game.Until(() => view.baseView.userGold.targetText.text == gold.ToString(), "the gold shown is not the server's");
                Assert.Equal("1000", view.lastWinGoldNum.text);
                // 18 is 1% of the 1800 staked; the pay table's betgold shows the same value.
                Assert.Equal(18, view.betNum.Number);
                Assert.Equal(state.LastView.Select(id => "Art/Prefab/Fruit1Green/" + id),
                    view.baseView.itemList.Select(c => c.Find("item").GetComponent<MeshRenderer>().material.name));
                Assert.True(view.baseView.lineList[1].activeSelf);

                var info = Open(win, "infoBtn", "SuperLuckyRewardInfo");
                Assert.Equal("18", info.transform.Find("betgold").GetComponent<Text>().text);
                Assert.True(info.transform.Find("noItem").gameObject.activeSelf);
            }
        }

        static void Fruit1GreenRuleAndInfo()
        {
            using (var server = Game.Start())
            {
                // An odd pool value, so betgold showing 4321 proves it came from the server's
                // betinfo reply and not from settings.
                server.Player(Game.Account).Slot("Fruit").Pool = 4321;
                var city = Game.Login(server);
                var game = Open(Open(city, "joyBtn", "Joy"), "Fruit1GreenBtn", "Fruit1Green");

                var rule = Open(game, "ruleBtn", "FruitRule");
                Assert.True(rule.transform.Find("infoPage1").gameObject.activeSelf);
                // These cells come from the settings rows the rule window reads.
                Assert.Equal("5", rule.transform.Find("infoPage1/row1/t2").GetComponent<Text>().text);
                Assert.Equal("20", rule.transform.Find("infoPage1/row8/t4").GetComponent<Text>().text);
                Game.Click(rule, "closeBtn");
                Game.Until(() => rule == null, "the rule window did not close");

                var info = Open(game, "infoBtn", "FruitRewardInfo");
                Assert.Equal("4321", info.transform.Find("betgold").GetComponent<Text>().text);
                Assert.Contains("Index/Fruit/betinfo", server.Commands);
                Assert.Equal("200", info.transform.Find("tabs/tab2/Text1").GetComponent<Text>().text);
                Assert.Equal("1%", info.transform.Find("tabs/tab2/Text2").GetComponent<Text>().text);
                Assert.True(info.transform.Find("noItem").gameObject.activeSelf);
            }
        }

        static void HonorFruitRankRed()
        {
            using (var server = Game.Start())
            {
                var account = server.Player(Game.Account);
                account.GameSpend["Honorfruit"] = 12000; // past the first packet's cost (10000 in honour_friut_reward)
                var city = Game.Login(server);
                var win = Open(Open(city, "honorBtn", "Honor"), "HonorFruitBtn", "HonorFruit");
                var tit = win.transform.Find("redTit");
                // Polled because the info request is answered some frames after the window opens.
                Game.Until(() => tit.Find("rank1/effect").gameObject.activeSelf, "the first packet is not shown reached");
                Assert.Contains("Index/Honorfruit/info", server.Commands);
                // 12000 shows in units of 万 (ten thousand) as "1.2万".
                Assert.Equal("1.2万", tit.Find("goldNum").GetComponent<Text>().text);
                Assert.False(tit.Find("rank2/effect").gameObject.activeSelf);
                // The pay table opens by itself on the first visit and covers the game, so it is
                // closed before the title is clicked.
                Game.Click(Game.Window("HonorFruitInfo"), "closeBtn");

                // Claiming the reached packet sends swap_red and takes its 10000 cost off the
                // spend: 12000 − 10000 = 2000, shown plain and with the effect off.
                Game.Click(win, "redTit/rank1");
                Game.Window("ResultReward");
                Assert.Contains("Index/Honorfruit/swap_red", server.Commands);
                Assert.Contains(account.User["red_gold"], new[] { "50", "100", "200" });
                Assert.Equal(2000, account.GameSpend["Honorfruit"]);
                Assert.Equal("2000", tit.Find("goldNum").GetComponent<Text>().text);
                Assert.False(tit.Find("rank1/effect").gameObject.activeSelf);
            }
        }

        static void AutoPlayAndFreeSpins()
        {
            using (var server = Game.Start())
            {
                var account = server.Player(Game.Account);
                account.User["gold"] = "100000";
                var state = account.Slot("Fruit");
                // Two free spins and a last win of 700 are seeded so the opening display can be
                // checked.
                state.FreeCount = 2;
                state.LastWin = 700;
                var city = Game.Login(server);
                var win = Open(Open(city, "joyBtn", "Joy"), "Fruit1GreenBtn", "Fruit1Green");
                var view = win.GetComponent<Fruit1View>();
                var common = view.baseView;
                // The free spins and the last win the server keeps show at opening.
                Assert.Equal("2", common.freeBtn.transform.Find("num").GetComponent<Text>().text);
                Assert.Equal("700", view.lastWinGoldNum.text);

                // Waits for the opening requests, so the hold below is not swallowed while a
                // request is pending.
                Game.Until(() => !HttpClient.inModal, "a request got no answer");
                // A pointer-down with no pointer-up stands for holding start, which turns on auto
                // play.
                win.transform.Find("base/freeBtn").GetComponent<ClickEvent>().OnPointerDown(new PointerEventData(null));
                Game.Until(() => view.mask.activeSelf, "holding start did not start a spin");
                Assert.True(Controller<Fruit1Ctrl>.Self.isAuto);
                // The first free spin used leaves 1 on the auto free button.
                Game.Until(() => common.autoFreeBtn.activeSelf && common.autoFreeBtn.transform.Find("num").GetComponent<Text>().text == "1",
                    "the free spin left is not shown");
                // Three or more spin requests mean auto play went on past the two free spins into
                // paid ones.
                Game.Until(() => server.Commands.Count(c => c == "Index/Fruit/reward") >= 3, "auto play did not go on");

                // The auto button is shown while auto play runs; clicking it cancels.
                Game.Until(() => !HttpClient.inModal && common.autoBtn.activeSelf, "no cancel button");
                Game.Click(win, "base/autoBtn");
                // Cancelling clears isAuto at once, but the spin already under way still ends, so
                // its result is closed.
                Assert.False(Controller<Fruit1Ctrl>.Self.isAuto);
                CloseResult(win, view.mask);

                int spins = server.Commands.Count(c => c == "Index/Fruit/reward");
                Assert.Equal(0, state.FreeCount);
                // Only the first two spins were free: with 5 spins, Spent is (5 − 2) × 9 × 100 =
                // 2700.
                Assert.Equal((spins - 2) * 9 * 100, state.Spent);
                long gold = 100000 - state.Spent + state.Won;
                Assert.Equal(gold.ToString(), account.User["gold"]);
                Game.Until(() => common.userGold.targetText.text == gold.ToString(), "the gold shown is not the server's");
                Assert.True(common.normalBtn.activeSelf);
                // Two hundred frames with no new spin request show that auto play really stopped.
                PlayerLoop.RunFrames(200);
                Assert.Equal(spins, server.Commands.Count(c => c == "Index/Fruit/reward"));
            }
        }

        static void Refusals()
        {
            using (var server = Game.Start())
            {
                // 300 gold is below a 9-line spin at 100 (900).
                server.Player(Game.Account).User["gold"] = "300";
                // The relief is used up today (config 3): it is not offered.
                server.Player(Game.Account).Counts["relief"] = new long[] { 3, 3, System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400 * 86400 };
                var city = Game.Login(server);
                var win = Open(Open(city, "joyBtn", "Joy"), "Fruit1GreenBtn", "Fruit1Green");
                var common = win.GetComponent<Fruit1View>().baseView;

                // First click moves to tier 2, 200 per line.
                Game.Click(win, "base/lvAddBtn");
                PlayerLoop.RunFrames(10); // past the button's click cooldown
                Game.Click(win, "base/lvAddBtn"); // tier 3 asks VIP 3 (friut_bet), the player has VIP 0
                GameObject tip = null;
                Game.Until(() => (tip = GameObject.Find("PopTip")) != null, "no tip showed");
                Assert.Equal("需要VIP3才能切换到下个档位", tip.transform.Find("bg/tips").GetComponent<Text>().text);
                // The refused click leaves tier 2, both on screen and in PlayerPrefs.
                Assert.Equal("200", common.lineLv.text);
                Assert.Equal(2, PlayerPrefs.GetInt("Fruit1Ctrl_fruitLineLv"));

                // With 300 gold the press shows the recharge popup instead of asking the server.
                Game.Press(win, "base/normalBtn", 3);
                var pop = Game.Window("PopCancle");
                Assert.Equal("金币不足请前往充值", pop.GetComponent<PopWindowView>().popDesc.text);
                // Ten frames give a spin that slipped through the chance to be requested; none is,
                // the controller is not running, and the server's gold is unchanged.
                PlayerLoop.RunFrames(10);
                Assert.DoesNotContain("Index/Fruit/reward", server.Commands);
                Assert.False(Controller<Fruit1Ctrl>.Self.isRuning);
                Assert.Equal("300", server.Player(Game.Account).User["gold"]);
            }
        }
    }
}
