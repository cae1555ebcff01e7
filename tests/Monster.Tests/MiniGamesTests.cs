/*
 * Each fact runs one scenario in a fresh program. The scenarios follow the same path: Game.Start
 * gives a test server, the account's gold or spend is seeded, Game.Login reaches the main city,
 * and Open goes through the hub to the game window. The game is then driven with clicks and
 * presses. Game.Until waits on a condition named by its description. At the end, the server's
 * records (Commands, GameSpend, GameWin, User fields) are compared with the client's models, saved
 * prefs and the texts on screen.
 */
using System.Linq;
using FrameWork;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Monster.Tests
{
    /// <summary>The mini-games (trees, Yaochi, God summons, rank red packets, super red packet), each run from
    /// the program's start to the main city and the game's button.</summary>
    public class MiniGamesTests
    {
        [Fact]
        public void The_magic_tree_spins_the_bet_shows_the_five_fruit_and_keeps_the_gold_and_eggs()
        {
            FreshProgram.Run(MagicTree);
        }

        [Fact]
        public void The_lucky_tree_plays_on_auto_until_cancelled_and_its_recharge_bonus_pays_a_finished_row()
        {
            FreshProgram.Run(LuckyTree);
        }

        [Fact]
        public void A_full_super_red_packet_box_of_the_lucky_tree_opens_and_its_claim_pays_red_packets()
        {
            FreshProgram.Run(SuperRed);
        }

        [Fact]
        public void Yaochi_plays_the_five_bets_raised_clears_the_boards_groups_and_shows_the_win()
        {
            FreshProgram.Run(Yaochi);
        }

        [Fact]
        public void The_God_summon_turns_the_cards_on_auto_calls_on_a_win_and_keeps_the_gold()
        {
            FreshProgram.Run(God);
        }

        [Fact]
        public void A_God_summon_win_played_by_hand_calls_on_the_card_picked_and_keeps_the_gold()
        {
            FreshProgram.Run(GodByHand);
        }

        [Fact]
        public void The_honour_God_draw_flies_its_gods_to_their_seats_and_offers_the_special_call_on_a_win()
        {
            FreshProgram.Run(HonorGodDraw);
        }

        [Fact]
        public void The_honour_God_on_auto_draws_again_after_a_called_win_and_unmasks_when_cancelled()
        {
            FreshProgram.Run(HonorGodAuto);
        }

        [Fact]
        public void A_spin_with_too_little_gold_is_refused_before_it_is_asked_and_a_reached_rank_box_pays_once()
        {
            FreshProgram.Run(TreeRules);
        }

        [Fact]
        public void The_honour_God_win_taken_as_it_is_ends_the_offer_without_a_special_call()
        {
            FreshProgram.Run(HonorGodTake);
        }

        [Fact]
        public void The_honour_Gods_title_bar_shows_the_gold_spent_and_claims_a_reached_red_packet()
        {
            FreshProgram.Run(HonorGodTitle);
        }

        /// <summary>The game's window, opened from its hub's button, the hub from the main city's.</summary>
        static GameObject Open(GameObject city, string hub, string game)
        {
            // Button names follow the hub: "Joy" becomes the city's "joyBtn", then the hub
            // window's "MagicTreeBtn" opens the game.
            Game.Click(city, hub.ToLower() + "Btn");
            Game.Click(Game.Window(hub), game + "Btn");
            return Game.Window(game);
        }

        /// <summary>
        /// Transform.Find returns null for a wrong path, so a misnamed path fails here with a
        /// NullReferenceException.
        /// </summary>
        static Text Text(GameObject root, string path) { return root.transform.Find(path).GetComponent<Text>(); }

        static void MagicTree()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                var city = Game.Login(server);
                var tree = Open(city, "Joy", "MagicTree");
                // Opening the tree asks for Index/Tree/info, and the MagicTreeInfo window shows
                // box1 in its first row.
                Game.Until(() => server.Commands.Contains("Index/Tree/info"), "the tree asked for its info");
                Game.Window("MagicTreeInfo");
                Assert.Equal("box1", Text(UIManager.Self.getUIObj("MagicTreeInfo"), "bg/row1/name").text);
                Assert.Equal("100", Text(tree, "bottom/betNum").text);

                // One bet-up click doubles the starting bet from 100 to 200. Every later check of
                // spend and prefs rests on 200.
                Game.Click(tree, "bottom/betUpBtn");
                Assert.Equal("200", Text(tree, "bottom/betNum").text);
                // A press of 1 is a plain click, unlike the 20 used where auto play is wanted.
                Game.Press(tree, "bottom/startBtn", 1);
                Game.Until(() => server.Commands.Contains("Index/Tree/reward_result"), "the spin was asked for");
                var mask = tree.transform.Find("mask").gameObject;
                // The mask shows for the whole spin and hides at its end. Waiting for both sides
                // makes sure the result is settled.
                Game.Until(() => mask.activeSelf, "the spin showed");
                Game.Until(() => !mask.activeSelf, "the spin ended");
                Assert.True(tree.transform.Find("result/item5").gameObject.activeSelf);
                // Any reward effect still showing is closed so it cannot hold up the view.
                var effect = tree.transform.Find("effects").Cast<Transform>().FirstOrDefault(e => e.gameObject.activeSelf);
                if (effect != null) Game.Click(effect.gameObject, "closeBtn");

                long gold = long.Parse(player.User["gold"]);
                Assert.NotEqual(5000, gold);
                // One spin at the raised bet books exactly 200 of spend on the server.
                Assert.Equal(200, player.GameSpend["Tree"]);
                Assert.Equal(gold, Model<PlayerModel>.Self.Vo.Gold);
                Game.Until(() => Text(tree, "bottom/coin").text == gold.ToString(), "the coins show the gold kept");
                // The egg progress is the server's Eggs["Tree"][2] over 3.
                Assert.Equal(player.Eggs["Tree"][2] + "/3", Text(tree, "egg/processText").text);
                // The last result is saved as five comma-separated entries, one for each fruit
                // shown.
                Assert.Equal(5, PlayerPrefs.GetString("__MagicResult").Split(',').Length);
                // The raised bet level 2 is kept in prefs under the tree model's key.
                Assert.Equal(2, PlayerPrefs.GetInt("UserMagicTreeModel_currentBetLv"));
                // goldNum shows the 200 just spent.
                Assert.Equal("200", Text(tree, "top/goldNum").text);
            }
        }
    
        static void LuckyTree()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                var city = Game.Login(server);
                var tree = Open(city, "Lucky", "LuckyMagicTree");
                PlayerLoop.RunFrames(1);
                Assert.Equal("100", Text(tree, "bottom/betNum").text);
                Game.Click(tree, "bottom/betUpBtn");
                Assert.Equal("200", Text(tree, "bottom/betNum").text);
                // The lucky tree keeps its bet level under the same key with "1" appended,
                // separate from the magic tree's.
                Assert.Equal(2, PlayerPrefs.GetInt("UserMagicTreeModel_currentBetLv1"));
                Assert.Equal("50局", Text(tree, "superRed/remainNum").text);

                // A hold of 20 starts auto play instead of a single spin.
                Game.Press(tree, "bottom/startBtn", 20);
                Game.Until(() => server.Commands.Count(c => c == "Index/Treelucky/reward_result") == 2, "auto play spun again");
                Game.Until(() => tree.GetComponentsInChildren<GameEffectComponent>().Any(), "the second spin's reward showed");
                Assert.True(tree.transform.Find("bottom/cancelAutoBtn").gameObject.activeSelf);
                Game.Click(tree, "bottom/cancelAutoBtn");
                var mask = tree.transform.Find("mask").gameObject;
                // After cancelling, the wait lasts until the spin in progress has ended, meaning
                // the mask is hidden and no effect is left.
                Game.Until(() => !mask.activeSelf && !tree.GetComponentsInChildren<GameEffectComponent>().Any(), "the last spin ended");
                PlayerLoop.RunFrames(30);
                Assert.True(tree.transform.Find("bottom/startBtn").gameObject.activeSelf);
                // Thirty more idle frames still leave two spins, which shows that cancelling
                // stopped auto play.
                int spins = server.Commands.Count(c => c == "Index/Treelucky/reward_result");
                Assert.Equal(2, spins);
                // Two spins at 200 each give a spend of 400.
                Assert.Equal(200 * spins, player.GameSpend["Treelucky"]);
                // The server's gold equals 5000 plus what it booked as GameWin for this game.
                Assert.Equal(5000 + player.GameWin["Treelucky"], long.Parse(player.User["gold"]));
                Assert.Equal(Model<LuckyTreeResultModel>.Self.Vo.all_view_gold.ToString(), Text(tree, "bottom/win").text);
                Assert.Equal((50 - spins) + "局", Text(tree, "superRed/remainNum").text);

                // With 100 gold against a 200 bet, the press is refused with the not-enough-gold
                // tip.
                player.User["gold"] = "100";
                Game.Press(tree, "bottom/startBtn", 1);
                Assert.Equal("操作失败，请保证有足够金币", Game.Tip());
                player.User["gold"] = "5000";
                Game.Press(tree, "bottom/startBtn", 1);
                // spins + 2 counts both the refused request and the new one, so this refusal came
                // back from the server after asking. Compare TreeRules, where the client refuses
                // first.
                Game.Until(() => server.Commands.Count(c => c == "Index/Treelucky/reward_result") == spins + 2, "a spin after a refused one went out");
                Game.Until(() => mask.activeSelf, "the spin after a refused one showed its result");

                // A day recharge of 6 and a booked win of 10000 make the first bonus row claimable
                // and leave the second locked.
                player.DayRecharge = 6;
                player.GameWin["Treelucky"] = 10000;
                Game.Click(tree, "top/chargeBtn");
                var charge = Game.Window("LuckyTreeCharge");
                Assert.Equal("6", Text(charge, "bg/recharge").text);
                Assert.Equal("累计充值6元激活", Text(charge, "bg/page1/ti/name").text);
                var first = charge.transform.Find("bg/page1/fr/item0");
                Assert.True(first.Find("Btn2").gameObject.activeSelf);
                Assert.False(charge.transform.Find("bg/page1/fr/item1/Btn2").gameObject.activeSelf);
                Game.Click(first.gameObject, "Btn2");
                Game.Until(() => first.Find("Btn3").gameObject.activeSelf, "the claimed row shows claimed");
                // Claiming the first row pays 10 red gold and records row "1" as claimed.
                Assert.Equal("10", player.User["red_gold"]);
                Assert.Equal(new[] { "1" }, player.RechargeClaimed);
            }
        }
    
        static void SuperRed()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // 10000 spent on entry 3 fills the first super red packet box.
                player.SuperRedSpend[3] = 10000;
                var city = Game.Login(server);
                var tree = Open(city, "Lucky", "LuckyMagicTree");
                var box = tree.transform.Find("superRed/redPacket");
                Assert.False(box.gameObject.activeSelf);
                // The box panel opens only when superRed is clicked.
                Game.Click(tree, "superRed");
                Assert.True(box.gameObject.activeSelf);
                Assert.Equal("0.5—2", Text(box.gameObject, "box1/range").text);
                // Only the full box1 shows its effect; box2 stays dark.
                Assert.True(box.Find("box1/effect").gameObject.activeSelf);
                Assert.False(box.Find("box2/effect").gameObject.activeSelf);

                Game.Click(box.gameObject, "box1");
                var open = Game.Window("SuperRedOpen");
                Assert.Equal("随机获得0.5-2奖券", Text(open, "bg/tip2").text);
                Game.Click(open, "bg/BtnConfirm");
                Game.Until(() => server.Commands.Contains("Index/Fruitsuper/getRedReward"), "the box was claimed");
                Game.Until(() => !box.Find("box1/effect").gameObject.activeSelf, "the box starts again");
                // The three possible amounts, 50, 100 and 200, are the shown 0.5–2 range scaled by
                // 100.
                Assert.Contains(player.User["red_gold"], new[] { "50", "100", "200" });
                // The claim resets that spend to 0, so the box starts filling again.
                Assert.Equal(0, player.SuperRedSpend[3]);
                Assert.Equal(long.Parse(player.User["red_gold"]), Model<PlayerModel>.Self.Vo.redGold);
            }
        }
    
        static void Yaochi()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                var city = Game.Login(server);
                var pool = Open(city, "Joy", "YaochiShengyan");
                PlayerLoop.RunFrames(10);
                // The five bets start at 10 each, totalling 50.
                Assert.Equal("50", Text(pool, "bottom/allBet").text);
                Game.Click(pool, "bottom/allUpBtn");
                Game.Click(pool, "bottom/bet5/downBtn");
                Assert.Equal("20", Text(pool, "bottom/bet1/num").text);
                Assert.Equal("10", Text(pool, "bottom/bet5/num").text);
                // Raising all bets puts each at 20, and lowering bet5 puts it back to 10: 4 × 20 +
                // 10 = 90.
                Assert.Equal("90", Text(pool, "bottom/allBet").text);
                Assert.Equal(2, PlayerPrefs.GetInt("YaochiModel_bet5Lv"));

                Game.Press(pool, "bottom/startBtn", 1);
                // This wait gets a limit of 120, since Yaochi's clearing animation takes longer
                // than the other games'.
                Game.Until(() => pool.GetComponentsInChildren<GameEffectComponent>().Any(), "the reward showed", 120);
                long win = long.Parse(player.Yaochi["all_view_reward_gold"]);
                // Exactly one play at 90 was paid, and the booked win was added.
                Assert.Equal(5000 - 90 + win, long.Parse(player.User["gold"]));
                // The server kept the bet levels it was sent with the play.
                Assert.Equal("3", player.Yaochi["item_1_level"]);
                Assert.Equal("2", player.Yaochi["item_5_level"]);
                Game.Until(() => Text(pool, "bottom/win").text == win.ToString(), "the last group flew to the list");
                // The model keeps the first result's starting board as its last result.
                Assert.Equal(Model<YaochiResultModel>.Self.resultList[0].init_items, Model<YaochiModel>.Self.lastResult);
                // Skipping is a saved toggle: the mark shows and 1 is written to prefs.
                Game.Click(pool, "skipBtn");
                Assert.True(pool.transform.Find("skipAnim").gameObject.activeSelf);
                Assert.Equal(1, PlayerPrefs.GetInt("YaochiModel_skipAnim"));
            }
        }
    
        static void God()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                var city = Game.Login(server);
                var god = Open(city, "Joy", "God1Green");
                PlayerLoop.RunFrames(1);
                Assert.Equal("100", Text(god, "bottom/lineLv").text);
                Game.Click(god, "bottom/lineUpBtn");
                // One line-up click raises the line level from 100 to 200.
                Assert.Equal("200", Text(god, "bottom/lineLv").text);

                Game.Press(god, "bottom/startBtn", 20);
                Game.Until(() => server.Commands.Count(c => c == "Index/God/reward") == 2, "auto play drew again");
                Game.Until(() => god.GetComponentsInChildren<GameEffectComponent>().Any(), "the second draw's reward showed");
                // During auto play, autoBtn is the button that cancels it.
                Game.Click(god, "bottom/autoBtn");
                var mask = god.transform.Find("mask").gameObject;
                Game.Until(() => !mask.activeSelf && !god.GetComponentsInChildren<GameEffectComponent>().Any(), "the last draw ended");
                PlayerLoop.RunFrames(30);
                // Two draws in total, with none started after the cancel.
                Assert.Equal(2, server.Commands.Count(c => c == "Index/God/reward"));
                Assert.True(god.transform.Find("bottom/startBtn").gameObject.activeSelf);
                var draw = Model<UserGodFirstRewardResultModel>.Self.Vo;
                Assert.Equal(9, draw.view.Count);
                // The draw shows 9 cards, and the gods are exactly those whose view value is 5 or
                // less.
                Assert.Equal(draw.view.Count(v => v <= 5), draw.gods_index.Count);
                // A follow-up call is asked for only when the draw won gold.
                Assert.Equal(draw.all_reward_view_gold > 0, server.Commands.Contains("Index/God/nextreward"));
                // 400 is two draws at 200.
                Assert.Equal(400, player.GameSpend["God"]);
                Assert.Equal(5000 + player.GameWin["God"], long.Parse(player.User["gold"]));
                Game.Until(() => Text(god, "bottom/gold").text == player.User["gold"], "the gold shows what the server kept");

                Game.Click(god, "top/poolBtn");
                var pool = Game.Window("GodBetInfo");
                // The pool window shows the same 400 of bets.
                Game.Until(() => Text(pool, "bg/pool").text == "400", "the pool showed the bets");
                Assert.False(pool.transform.Find("bg/top").gameObject.activeSelf);
                Game.Click(pool, "bg/closeBtn");
                Game.Click(god, "top/infoBtn");
                var info = Game.Window("GodInfo");
                PlayerLoop.RunFrames(1);
                Assert.Equal("2", Text(info, "bg/rate2").text);
            }
        }
    
        static void GodByHand()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                var city = Game.Login(server);
                var god = Open(city, "Joy", "God1Green");
                // The special call's card is call_boss_icon's row 6, the jackpot.
                server.CallRandom = new System.Random(Enumerable.Range(0, 100).First(s => new System.Random(s).Next(6) == 5));
                // Skip is turned on before playing, which shows the skip mark and saves 1.
                Game.Click(god, "bottom/skipBtn");
                Assert.True(god.transform.Find("bottom/skipMark").gameObject.activeSelf);
                Assert.Equal(1, PlayerPrefs.GetInt("God1Ctrl_isSkipAnim"));

                Game.Press(god, "bottom/startBtn", 1);
                GodSpecialCallView call = null;
                // The assignment inside the condition keeps the view found, for the clicks that
                // follow.
                Game.Until(() => (call = god.GetComponentInChildren<GodSpecialCallView>()) != null, "the special call opened on a win");
                long win = Model<UserGodFirstRewardResultModel>.Self.Vo.all_reward_view_gold;
                Assert.Equal(win.ToString(), Text(call.gameObject, "gold").text);
                // While the special call is open, no follow-up has been asked for; it waits for
                // the player's pick.
                Assert.DoesNotContain("Index/God/nextreward", server.Commands);

                Game.Click(call.gameObject, "card2");
                Game.Until(() => server.Commands.Contains("Index/God/nextreward"), "the card picked was called on");
                Game.Until(() => god.GetComponentsInChildren<GameEffectComponent>().Any(), "the called win showed");
                // Picking a card closes the special call view.
                Assert.False(call.gameObject.activeSelf);
                var next = Model<UserGodNextRewardModel>.Self.Vo;
                // The called win carries the first win as its normal gold.
                Assert.Equal(win, next.all_normal_gold);
                Assert.Equal((6, 1L, win + 1), (next.reward_item, next.all_bet_gold, next.all_reward_view_gold)); // the pool's 100 x call_bet's 1%
                // One draw at the starting bet of 100 was paid, and the called total was added.
                Assert.Equal(5000 - 100 + next.all_reward_view_gold, long.Parse(player.User["gold"]));
                Assert.Equal(long.Parse(player.User["gold"]), Model<PlayerModel>.Self.Vo.Gold);
            }
        }

        static void HonorGodDraw()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                var city = Game.Login(server);
                var god = Open(city, "Honor", "HonorGod");
                Game.Press(god, "bottom/startBtn", 1);
                Game.Until(() => server.Commands.Contains("Index/Honorgod/reward"), "the draw was asked for");
                var reward = god.transform.Find("rewardView").gameObject;
                // The reward view opens only after the gods have flown to their seats.
                Game.Until(() => reward.activeSelf, "the gods flew to their seats and the win was offered");
                long win = Model<UserHonorGodFirstRewardResultModel>.Self.Vo.all_reward_view_gold;
                Assert.True(win > 0);
                Assert.Equal(win.ToString(), Text(reward, "gold").text);
                // One draw at 100 was paid, and the offered win was credited at once.
                Assert.Equal(5000 - 100 + win, long.Parse(player.User["gold"]));
                Assert.Equal(long.Parse(player.User["gold"]), Model<PlayerModel>.Self.Vo.Gold);

                PlayerLoop.RunFrames(1); // the cards take clicks from the frame after the offer shows
                Game.Click(reward, "card2");
                Game.Until(() => !reward.activeSelf, "the turned card did not lead to the special call");
                // The turned card shows its icon after the offer closes.
                Assert.True(reward.transform.Find("card2/icon").gameObject.activeSelf);
                // The gold follows the total of the follow-up result.
                Assert.Equal(5000 - 100 + Model<UserHonorGodNextRewardModel>.Self.Vo.all_reward_view_gold, long.Parse(player.User["gold"]));
            }
        }

        static void HonorGodAuto()
        {
            using (var server = Game.Start())
            {
                server.Player(Game.Account).User["gold"] = "5000";
                var god = Open(Game.Login(server), "Honor", "HonorGod");
                Game.Press(god, "bottom/startBtn", 20);
                // A called win during auto play shows its effect, and auto play then draws again
                // by itself.
                Game.Until(() => god.GetComponentsInChildren<GameEffectComponent>().Any(), "a called win showed");
                int draws = server.Commands.Count(c => c == "Index/Honorgod/reward");
                Game.Until(() => server.Commands.Count(c => c == "Index/Honorgod/reward") > draws, "auto play drew again after the win");
                Game.Until(() => god.GetComponentsInChildren<GameEffectComponent>().Any(), "another called win showed");
                Game.Click(god, "bottom/autoBtn");
                // The count is taken after the cancel, so a draw already underway is allowed, but
                // none may start afterwards.
                draws = server.Commands.Count(c => c == "Index/Honorgod/reward");
                var mask = god.transform.Find("mask").gameObject;
                Game.Until(() => !mask.activeSelf && !god.GetComponentsInChildren<GameEffectComponent>().Any(), "the last draw ended");
                PlayerLoop.RunFrames(30);
                Assert.Equal(draws, server.Commands.Count(c => c == "Index/Honorgod/reward"));
                Assert.True(god.transform.Find("bottom/startBtn").gameObject.activeSelf);
            }
        }

        static void HonorGodTake()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                var god = Open(Game.Login(server), "Honor", "HonorGod");
                Game.Press(god, "bottom/startBtn", 1);
                var reward = god.transform.Find("rewardView").gameObject;
                Game.Until(() => reward.activeSelf, "the win was offered");
                PlayerLoop.RunFrames(1); // the offer takes clicks from the frame after it shows
                // Taking the win as offered closes the view without a special call.
                Game.Click(reward, "getBtn");
                Game.Until(() => !reward.activeSelf, "the win taken did not end the offer");
                // GodWin stays 0, and no follow-up request is sent.
                Assert.Equal(0, player.GodWin["Honorgod"]);
                Assert.DoesNotContain("Index/Honorgod/nextreward", server.Commands);
            }
        }

        static void TreeRules()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // 50 gold cannot cover a spin. 15000 of spend reaches the first rank box but not
                // the second.
                player.User["gold"] = "50";
                player.GameSpend["Tree"] = 15000;
                var city = Game.Login(server);
                var tree = Open(city, "Joy", "MagicTree");
                // The expected text is built with the same short-number format the view uses.
                Game.Until(() => Text(tree, "top/goldNum").text == Functions.convertLongNum2ShortStr(15000, 6), "the gold spent showed");
                Assert.True(tree.transform.Find("top/rank1/effect").gameObject.activeSelf);
                Assert.False(tree.transform.Find("top/rank2/effect").gameObject.activeSelf);
                // The unreached rank2 box has its ClickEvent disabled, so it takes no clicks.
                Assert.False(tree.transform.Find("top/rank2").GetComponent<ClickEvent>().enabled);

                Game.Click(tree, "top/rank1");
                // Claiming rank1 takes the shown spend from 15000 to 5000, so that box uses 10000
                // of it.
                Game.Until(() => Text(tree, "top/goldNum").text == Functions.convertLongNum2ShortStr(5000, 6), "the box's gold was spent");
                Assert.Contains(player.User["red_gold"], new[] { "50", "100", "200" });
                Assert.False(tree.transform.Find("top/rank1/effect").gameObject.activeSelf);
                Assert.Equal(long.Parse(player.User["red_gold"]), Model<PlayerModel>.Self.Vo.redGold);

                Game.Press(tree, "bottom/startBtn", 1);
                // With too little gold, the press opens the Save window instead of sending a spin.
                Game.Window("Save");
                Assert.DoesNotContain("Index/Tree/reward_result", server.Commands);
                Assert.Equal("50", player.User["gold"]);
                Assert.True(tree.transform.Find("bottom/startBtn").gameObject.activeSelf);
                // No request, no change to gold, the start button still shown and no mask: the
                // refused spin left the tree idle.
                Assert.False(tree.transform.Find("mask").gameObject.activeSelf);
            }
        }
    
        static void HonorGodTitle()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.GameSpend["Honorgod"] = 15000;
                var city = Game.Login(server);
                var god = Open(city, "Honor", "HonorGod");
                // Opening the honour god shows its info window first, with box1 in the first row.
                Game.Window("HonorGodInfo");
                Assert.Equal("box1", Text(UIManager.Self.getUIObj("HonorGodInfo"), "bg/row1/name").text);
                Assert.Equal("100", Text(god, "bottom/level").text);
                Game.Until(() => Text(god, "redTit/goldNum").text == Functions.convertLongNum2ShortStr(15000, 6), "the gold spent showed");
                Assert.True(god.transform.Find("redTit/rank1/effect").gameObject.activeSelf);
                Assert.False(god.transform.Find("redTit/rank2/effect").gameObject.activeSelf);

                // As on the magic tree, claiming the reached rank1 box uses 10000 of the 15000
                // spent and pays 50, 100 or 200 red gold.
                Game.Click(god, "redTit/rank1");
                Game.Until(() => Text(god, "redTit/goldNum").text == Functions.convertLongNum2ShortStr(5000, 6), "the box's gold was spent");
                Assert.Contains(player.User["red_gold"], new[] { "50", "100", "200" });
                Assert.False(god.transform.Find("redTit/rank1/effect").gameObject.activeSelf);
                Assert.Equal(long.Parse(player.User["red_gold"]), Model<PlayerModel>.Self.Vo.redGold);
            }
        }
    }
}
