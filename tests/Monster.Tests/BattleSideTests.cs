/*
 * End-to-end checks of the side features reached from the main city and from the battle, each run
 * against a game server whose player record the test seeds before logging in. Every [Fact] hands a
 * static body to FreshProgram.Run; the body opens a server with Game.Start in a using block, fills
 * server.Player(Game.Account), logs in, clicks windows by their hierarchy paths, and waits with
 * Game.Until before asserting, because the client's replies arrive over later frames. Assertions
 * compare what the windows show with the values kept on the server's player and with
 * server.Commands, the record of requests the client sent. Text, Active and Tip read the window
 * hierarchy, and MiniGameOfFirstKill prepares a battle in a chosen mode.
 */
using System.Linq;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Monster.Tests
{
    /// <summary>The battle side jobs from the main city: boss handbook, gold stove, pets, heroes, bet panel, red packets.</summary>
    public class BattleSideTests
    {
        /// <summary>
        /// A path with no object behind it makes Find return null and the GetComponent call throw,
        /// so the test fails on that line.
        /// </summary>
        static string Text(GameObject win, string path) { return win.transform.Find(path).GetComponent<Text>().text; }

        /// <summary>
        /// Reads activeInHierarchy, so an object that is switched on under a hidden parent still
        /// counts as hidden.
        /// </summary>
        static bool Active(GameObject win, string path) { return win.transform.Find(path).gameObject.activeInHierarchy; }

        /// <summary>The text of UIManager's tip window (kept apart from the open windows), once it shows.</summary>
        static string Tip()
        {
            GameObject tip = null;
            // GameObject.Find skips inactive objects, so the search gives null until the tip
            // shows. tip is assigned inside the condition so that its text can be read once the
            // wait ends.
            Game.Until(() => (tip = GameObject.Find("PopTip")) != null && tip.activeInHierarchy, "no tip showed");
            return Text(tip, "bg/tips");
        }

        [Fact]
        public void The_boss_handbook_lists_the_bosses_of_the_head_table_ten_a_page_and_its_arrows_turn_the_pages()
        {
            FreshProgram.Run(BossHandbook);
        }

        static void BossHandbook()
        {
            using (var server = Game.Start())
            {
                var city = Game.Login(server);
                Game.Click(city, "bossHandbookBtn");
                var win = Game.Window("BossHandbook");
                Transform content = win.transform.Find("bg/content");
                // There are eleven rows with ten to a page. The wait holds until every row is
                // built and the right arrow shows that a second page exists.
                Game.Until(() => content.childCount == 11 && Active(win, "bg/rightBtn"), "the bosses did not show");
                // Row 0 holds boss11 and row 10 holds boss1, so the list runs from the last boss
                // down to the first.
                Assert.Equal("boss11", Text(content.GetChild(0).gameObject, "name"));
                Assert.Equal("1100", Text(content.GetChild(0).gameObject, "title"));
                Assert.False(Active(win, "bg/leftBtn"));
                // Page one shows rows 0 to 9, so the eleventh row is built but stays switched off.
                Assert.False(content.GetChild(10).gameObject.activeSelf);

                Game.Click(win, "bg/rightBtn");
                // Page two holds row 10 alone: it shows while row 9 is hidden, and the right arrow
                // goes away on the last page.
                Assert.Equal("boss1", Text(content.GetChild(10).gameObject, "name"));
                Assert.True(content.GetChild(10).gameObject.activeSelf && !content.GetChild(9).gameObject.activeSelf);
                Assert.False(Active(win, "bg/rightBtn"));
                Game.Click(win, "bg/leftBtn");
                Assert.True(content.GetChild(0).gameObject.activeSelf && !content.GetChild(10).gameObject.activeSelf);
            }
        }

        [Fact]
        public void The_gold_stove_opens_with_ten_items_and_levels_up_with_ten_more()
        {
            FreshProgram.Run(StoveOpenAndLevel);
        }

        static void StoveOpenAndLevel()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // Twenty of item 401 pay for both steps of the test. Ten open the stove and ten
                // buy level 2 (the "10" the level-up window shows), leaving the 0 asserted at the
                // end.
                player.Items[401] = 20;
                var city = Game.Login(server);
                // The red dot is on the city's stove button before the stove is opened. The test
                // ends by checking that it is gone once the items are spent.
                Game.Until(() => city.transform.Find("stoveBtn/redPoint").gameObject.activeSelf, "the closed stove's red dot did not show");
                Game.Click(city, "stoveBtn");
                // The second argument makes the window count only once server.Commands holds
                // Index/Forge/index, so the state read below comes from the server's answer.
                var win = Game.Window("MonsterStove", () => server.Commands.Contains("Index/Forge/index"));
                // The closed stove shows its closed-state level text and all 20 items.
                Game.Until(() => Text(win, "bg/currentLv") == "未解锁" && Text(win, "bg/playerResNum") == "20", "the closed stove did not show");

                Game.Click(win, "bg/deactiveBg/activeBtn");
                Game.Until(() => Text(win, "bg/currentLv") == "Lv.1", "the stove did not open");
                Assert.True(Active(win, "bg/activeBg"));
                // Level 1 produces 2000, and level 2 produces the 2200 that the level-up tip shows
                // below.
                Assert.Equal("2000", Text(win, "bg/outPut/product"));

                Game.Click(win, "bg/activeBg/upLvBtn");
                var up = Game.Window("StoveUpLv");
                Assert.Equal("2", Text(up, "bg/nextLv"));
                Assert.Equal("10", Text(up, "bg/itemCount"));
                Game.Click(up, "bg/upBtn");
                // The server's forge level and item count are asserted straight after the tip
                // shows, with no extra wait, so they are expected to be stored by then.
                Game.Until(() => Active(win, "bg/upTip") && Text(win, "bg/upTip/nextLv") == "2", "the level-up tip did not show");
                Assert.Equal("2200", Text(win, "bg/upTip/nextProduct"));
                Assert.Equal("2", player.Forge["level"]);
                Assert.Equal(0, player.Items[401]);
                // The window's own level and item count may refresh after the tip, so they get a
                // wait of their own.
                Game.Until(() => Text(win, "bg/currentLv") == "Lv.2" && Text(win, "bg/playerResNum") == "0", "the stove did not show its new level");
                Assert.False(city.transform.Find("stoveBtn/redPoint").gameObject.activeSelf);
            }
        }

        [Fact]
        public void The_stove_pays_its_output_after_a_day_and_refuses_before_and_its_durability_is_repaired()
        {
            FreshProgram.Run(StoveCollect);
        }

        static void StoveCollect()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // 500 gold plus the 2000 that the level 1 stove has made gives the 2500 asserted
                // after collecting.
                player.User["gold"] = "500";
                player.Forge["level"] = "1";
                // Durability starts at 40 of 100, the "40/100" that the repair window shows later.
                player.Forge["durable"] = "40";
                player.Items[402] = 1;
                // The last collection is dated a day and a minute back (86400 + 60 seconds), so a
                // full day's output is due when the game loads.
                player.Forge["get_coin_time"] = (System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 86400 - 60).ToString();
                var city = Game.Login(server);
                GameObject dot = city.transform.Find("stoveBtn/redPoint").gameObject;
                // Here the dot shows because gold is due; in the test above it showed for a stove
                // that was still closed.
                Game.Until(() => dot.activeSelf, "the stove's red dot did not show the gold due");
                Game.Click(city, "stoveBtn");
                var win = Game.Window("MonsterStove", () => server.Commands.Contains("Index/Forge/index"));
                Game.Until(() => Text(win, "bg/outPut/currentNum") == "2000", "the stove did not show its gold");

                Game.Click(win, "bg/activeBg/getBtn");
                // The city's coin count follows the collect reply: 500 + 2000 = 2500.
                Game.Until(() => Text(city, "coins") == "2500", "the gold did not reach the city");
                Assert.Equal("2500", player.User["gold"]);
                Assert.Equal("0", player.Forge["gold"]);
                var reward = Game.Window("ResultReward");
                Game.Until(() => Active(reward, "bg/icons/item0"), "the reward did not show");
                Assert.Contains("2000", Text(reward, "bg/icons/item0/num"));
                Game.Click(reward, "");

                Game.Until(() => UIManager.Self.getUIObj("ResultReward") == null, "the reward popup did not close");
                Game.Click(win, "bg/activeBg/getBtn");
                // The second collect comes right after the first, before another day has passed.
                // The client answers with a tip and sends no second Index/Forge/getreward, which
                // Assert.Single checks.
                Assert.Equal("金币生产时间未结束，请在时间结束后领取金币", Tip());
                Assert.Single(server.Commands, c => c == "Index/Forge/getreward");
                // With nothing due, the dot stays off.
                Assert.False(dot.activeSelf);

                Game.Click(win, "bg/activeBg/upDurableBtn");
                var repair = Game.Window("StoveUpDurable");
                Assert.Equal("40/100", Text(repair, "bg/currentDurable"));
                Game.Click(repair, "bg/upBtn");
                // The repair window refreshes to 100/100, and the server keeps durability 100.
                Game.Until(() => Text(repair, "bg/currentDurable") == "100/100", "the repaired durability did not show");
                Assert.Equal("100", player.Forge["durable"]);
            }
        }

        [Fact]
        public void The_pet_shop_sells_an_unlocked_pet_for_soul_and_asks_more_for_the_next()
        {
            FreshProgram.Run(PetShop);
        }

        static void PetShop()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // 150 soul buys pet 1 at 115 and leaves 35, which is too little for the next price
                // of 132.
                player.User["soul"] = "150";
                player.Pets[1] = (1, 1, 0);
                var city = Game.Login(server);
                Game.Click(city, "petShopBtn");
                var win = Game.Window("petShop");
                Transform content = win.transform.Find("bg/content");
                // There are five pet rows, item0 to item4. The wait on item4 makes sure the last
                // row is built.
                Game.Until(() => content.childCount == 5 && content.Find("item4") != null, "the pets did not show");
                var pet1 = content.Find("item0");
                Assert.Equal("pet1", Text(pet1.gameObject, "name"));
                Assert.True(Active(pet1.gameObject, "soulBtn"));
                // Pet 1 is seeded as unlocked and has a buy button; the row item2 has none.
                Assert.False(Active(content.Find("item2").gameObject, "soulBtn"));
                Assert.Equal("115", Text(pet1.gameObject, "soulBtn/num"));

                Game.Click(pet1.gameObject, "soulBtn");
                // After the purchase the row's price rises from 115 to 132.
                Game.Until(() => Text(pet1.gameObject, "soulBtn/num") == "132", "the next price did not show");
                // 150 - 115 = 35 soul is left on the server. The pet's entry moves from (1, 1, 0)
                // to (2, 2, 0), and the model counts two pets.
                Assert.Equal("35", player.User["soul"]);
                Assert.Equal((2, 2, 0), player.Pets[1]);
                Assert.Equal(2, Model<PetModel>.Self.getPetCount());

                PlayerLoop.RunFrames(10);
                Game.Click(pet1.gameObject, "soulBtn");
                // 35 soul is under the 132 asked, so the tip shows and only one Index/Pet/buy was
                // ever sent.
                Assert.Equal("零件不足", Tip());
                Assert.Single(server.Commands, c => c == "Index/Pet/buy");
            }
        }

        [Fact]
        public void The_hero_altar_levels_a_hero_and_its_gun_and_deploys_and_recalls_it()
        {
            FreshProgram.Run(HeroAltar);
        }

        static void HeroAltar()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // 150 soul covers one hero level at the shown cost of 100 and leaves 50, below the
                // next level's cost.
                player.User["soul"] = "150";
                // The first number of a hero's entry is its level and the second is its gun's
                // level, as the asserts below read them.
                player.Heroes[20001] = new[] { 1, 1, 1, 1, 1 };
                player.Heroes[20002] = new[] { 2, 1, 1, 1, 1 };
                // Fifteen of item 201 pay for one gun level and leave the 5 asserted, so that
                // level costs 10.
                player.Items[201] = 15;
                var city = Game.Login(server);
                Game.Click(city, "heroAltarBtn");
                var win = Game.Window("HeroAltar");
                Assert.Equal("hero20001", Text(win, "info/name"));
                Assert.Equal("1", Text(win, "info/lv"));
                Assert.Equal("100", Text(win, "info/upHeroBg/cost"));
                Assert.True(Active(win, "info/btnActHero"));

                // Holding the button raises levels only while soul lasts, so 150 soul gives one
                // level (150 - 100 = 50).
                Game.Press(win, "info/upHeroBtn", 2);
                Game.Until(() => server.Commands.Contains("Index/Hero/strong") && player.User["soul"] == "50", "the level was not kept");
                Assert.Equal(2, player.Heroes[20001][0]);
                Game.Until(() => Text(win, "heroes/hero1/lv") == "Lv.2", "the new level did not show");
                var upHero = win.transform.Find("info/upHeroBtn").GetComponent<ClickEvent>();
                // The button must be both marked Isdisable and switched off, so it can neither be
                // pressed nor held.
                Assert.True(upHero.Isdisable && !upHero.enabled, "the level button stays on with too little soul for the next level");

                Game.Click(win, "equipTab");
                // The gun page shows all 15 items the player holds.
                Assert.Equal("15", Text(win, "upEquipPage/all"));
                Game.Press(win, "upEquipPage/upEquipBtn", 2);
                Game.Until(() => player.Heroes[20001][1] == 2, "the gun level was not kept");
                Assert.Equal(5, player.Items[201]);
                Game.Until(() => Text(win, "upEquipPage/equip1/lv") == "2", "the gun level did not show");

                Game.Click(win, "info/btnActHero");
                // Deploying writes the hero's id into formation slot 0 and swaps in the recall
                // button; recalling writes "0" back and restores the deploy button.
                Game.Until(() => player.Formation[0] == "20001", "the hero was not deployed");
                Assert.True(Active(win, "info/btninActHero"));
                Game.Until(() => Active(win, "heroes/hero1/onBattle"), "the deployed mark did not show");
                PlayerLoop.RunFrames(10);
                Game.Click(win, "info/btninActHero");
                Game.Until(() => player.Formation[0] == "0", "the hero was not recalled");
                Assert.True(Active(win, "info/btnActHero"));
                Game.Click(win, "heroes/hero2");
                Game.Until(() => Text(win, "info/name") == "hero20002", "the second hero was not chosen");
                // The second hero, seeded at level 2, shows a power of 84.
                Assert.Equal("84", Text(win, "info/power"));
            }
        }

        [Fact]
        public void Holding_the_level_buttons_raises_a_hero_and_its_gun_no_further_than_their_max_level()
        {
            FreshProgram.Run(HeroAltarMaxLevel);
        }

        static void HeroAltarMaxLevel()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // Soul and items are far beyond what the levels cost, so only the max level can
                // stop the held buttons.
                player.User["soul"] = "1000000";
                player.Heroes[20001] = new[] { 8, 9, 1, 1, 1 };
                player.Items[201] = 1000;
                var city = Game.Login(server);
                Game.Click(city, "heroAltarBtn");
                var win = Game.Window("HeroAltar");
                Game.Click(win, "equipTab");
                // The gun goes from 9 to its max of 10 on 90 items (1000 - 910), and holding
                // longer adds nothing.
                Game.Press(win, "upEquipPage/upEquipBtn", 60);
                Game.Until(() => player.Heroes[20001][1] != 9, "the held gun levels were not kept");
                Assert.Equal(10, player.Heroes[20001][1]); // eqpt_parts.k max_lvl
                Assert.Equal(910, player.Items[201]);
                Game.Press(win, "info/upHeroBtn", 60);
                // The wait ends at the first change of level, so the exact assert after it expects
                // both levels to reach the server together.
                Game.Until(() => player.Heroes[20001][0] != 8, "the held levels were not kept");
                Assert.Equal(10, player.Heroes[20001][0]); // hero.k max_lvl
                // The hero goes from 8 to 10 on 200 soul in all (1000000 - 999800).
                Assert.Equal("999800", player.User["soul"]);
            }
        }

        [Fact]
        public void A_battle_red_packet_is_claimed_once_the_spent_gold_reaches_its_tier()
        {
            FreshProgram.Run(WarRedPacket);
        }

        static void WarRedPacket()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // 600 spent reaches the first tier only. The second tier's tip counts what is
                // still to be killed before it opens.
                player.Spent = 600;
                var city = Game.Login(server);
                Game.Click(city, "warRedPacketBtn");
                var win = Game.Window("WarRedPacket");
                Assert.Equal("1zhang-3zhang", Text(win, "bg/red1/num"));
                Assert.Equal("点击领取", Text(win, "bg/red1/tip"));
                Assert.Equal("再击杀1900可领", Text(win, "bg/red2/tip"));
                // A tier that has not been reached has its click handler switched off.
                Assert.False(win.transform.Find("bg/red2").GetComponent<ClickEvent>().enabled);

                Game.Click(win, "bg/red1");
                Game.Until(() => player.RedPacketsClaimed == 1, "the red packet was not claimed");
                // Claiming uses 500 of the spend, which the server keeps as RedPacketSpend.
                Assert.Equal(500, player.RedPacketSpend);
                var reward = Game.Window("ResultReward");
                Game.Until(() => Active(reward, "bg/icons/item0"), "the reward did not show");
                // The expected amount goes through the game's own conversion of the stored red
                // gold, so the test does not fix its format.
                Assert.Equal(Functions.convertRedPacketNum2RmbNumStr(long.Parse(player.User["red_gold"])), Text(reward, "bg/icons/item0/num"));
                // With 100 of the 600 left, the first tier now asks for 900 more and is closed
                // again.
                Assert.Equal("再击杀900可领", Text(win, "bg/red1/tip"));
                Assert.False(win.transform.Find("bg/red1").GetComponent<ClickEvent>().enabled);
            }
        }

        [Fact]
        public void The_red_packet_turntable_spins_to_the_count_the_server_drew_and_its_tabs_switch_tiers()
        {
            FreshProgram.Run(RedPacketTurntable);
        }

        static void RedPacketTurntable()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // 3600 spent pays for the four spins below. The first spin uses 500 and each later
                // one 1000, giving the bars 3100, 2100, 1100 and 100.
                player.Spent = 3600;
                var city = Game.Login(server);
                Game.Click(city, "warRedPacketBtn");
                Game.Click(Game.Window("WarRedPacket"), "bg/turntableBtn");
                var win = Game.Window("RedPacketTurntable");
                Assert.Equal("档位2", Text(win, "bg/tap2/Text"));
                Assert.Equal(new[] { "1张", "2张", "3张" }, new[] { 1, 2, 3 }.Select(i => Text(win, "bg/slot" + i + "/num")));
                Assert.Equal("3600/500", Text(win, "bg/processText"));

                foreach (string bar in new[] { "3100/1000", "2100/1000", "1100/1000", "100/1000" })
                {
                    // The red gold before the spin; the difference after it is what the server
                    // drew.
                    string red = player.User["red_gold"];
                    Game.Click(win, "bg/actionBtn");
                    Game.Until(() => player.User["red_gold"] != red, "the spin claimed nothing");
                    // The action button is off while the wheel turns and the reward is pending.
                    Assert.False(win.transform.Find("bg/actionBtn").GetComponent<ClickEvent>().enabled);
                    var reward = Game.Window("ResultReward");
                    Game.Until(() => Active(reward, "bg/icons/item0"), "the reward did not show after the spin");
                    Assert.Equal(bar, Text(win, "bg/processText"));
                    long drawn = long.Parse(player.User["red_gold"]) - long.Parse(red);
                    Assert.Equal(Functions.convertRedPacketNum2RmbNumStr(drawn), Text(reward, "bg/icons/item0/num"));
                    // A draw of 100, 200 or 300 gives slot 0, 1 or 2.
                    int slot = new[] { 100L, 200L, 300L }.ToList().IndexOf(drawn);
                    float z = win.transform.Find("bg/point").localEulerAngles.z;
                    // Slots lie 120 degrees apart, and the pointer ends at 360 - 120 × slot. Both
                    // sides are taken mod 360 so that 0 and 360 match: slot 0 gives 0, slot 1
                    // gives 240 and slot 2 gives 120.
                    Assert.Equal((360 - slot * 120) % 360, Mathf.Round(z) % 360);
                    Assert.True(win.transform.Find("bg/actionBtn").GetComponent<ClickEvent>().enabled);
                    // The popup's click handler comes on only after it opens, so the close click
                    // waits for it.
                    Game.Until(() => reward.GetComponent<ClickEvent>().enabled, "the reward popup did not take clicks");
                    Game.Click(reward, "");
                    // reward == null uses Unity's overloaded equality, which is true once the
                    // popup's object has been destroyed.
                    Game.Until(() => reward == null, "the reward popup did not close");
                }

                Game.Click(win, "bg/tap2");
                // The second tab has its own slot labels and a tier of 5000 against the 100 left.
                Assert.Equal(new[] { "3张", "5张", "8张" }, new[] { 1, 2, 3 }.Select(i => Text(win, "bg/slot" + i + "/num")));
                Assert.Equal("100/5000", Text(win, "bg/processText"));
            }
        }

        [Fact]
        public void The_bet_panel_opens_over_the_battle_with_the_pot_the_ratios_and_the_drop_items_collected()
        {
            FreshProgram.Run(BetPanel);
        }

        static void BetPanel()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                player.BetPool = 12345;
                // Item 502 counts as already dropped, so its slot, userItem2, shows without the
                // mask that still covers userItem1.
                player.BetDrops.Add(502);
                var war = Game.EnterBattle(Game.Login(server));
                Game.Click(war, "betBtn");
                var win = Game.Window("BattleBetView");
                Game.Until(() => Text(win, "bg/betValue") == "12345", "the pot did not show");
                Assert.True(Active(win, "bg/userItem1/mask"));
                Assert.False(Active(win, "bg/userItem2/mask"));
                Transform rows = win.transform.Find("bg/rewards");
                Assert.Equal(4, rows.childCount);
                // The four rows run from the lowest rate in the first row to the highest in the
                // last.
                Assert.Equal("100倍率", rows.GetChild(0).Find("frame/desc").GetComponent<Text>().text);
                Assert.Equal("1000倍率", rows.GetChild(3).Find("frame/desc").GetComponent<Text>().text);
                // The battle window stays active under the panel.
                Assert.True(UIManager.Self.getUIObj("WarField").activeSelf);
            }
        }

        [Fact]
        public void Quick_buy_in_the_battle_buys_the_best_pet_allowed_onto_the_first_free_seat()
        {
            FreshProgram.Run(QuickBuyPet);
        }

        static void QuickBuyPet()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                // 150 soul pays for one pet at 100 and leaves 50, which is too little for a second
                // one.
                player.User["soul"] = "150";
                var war = Game.EnterBattle(Game.Login(server));
                Game.Click(war, "quickBuyBtn");
                Game.Until(() => player.Pets.ContainsKey(1), "the pet was not bought");
                Assert.Equal("50", player.User["soul"]);
                var field = war.transform.Find("Stage/PetField").GetComponent<PetField>();
                // The bought pet takes seat 1, the first free one, and the seat format maps "1" to
                // pet 1.
                Game.Until(() => field.getPetAiList().ContainsKey(1), "the pet did not take its seat");
                Assert.Equal(1, field.getPetAiList()[1].PetID);
                Assert.Equal("1", PetsFormatModel.Self.getPetFormat()["1"]);

                PlayerLoop.RunFrames(10);
                Game.Click(war, "quickBuyBtn");
                // 50 soul does not reach the next price, so the tip shows and the server got only
                // one Index/Pet/buy.
                Assert.Equal("零件不足", Tip());
                Assert.Single(server.Commands, c => c == "Index/Pet/buy");
            }
        }

        [Fact]
        public void A_hero_the_bought_pet_unlocks_joins_in_the_battle_and_shows_itself()
        {
            FreshProgram.Run(NewHero);
        }

        static void NewHero()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                player.User["soul"] = "150";
                player.User["guide_index"] = ((int)E_Guide.End - 1).ToString();
                var war = Game.EnterBattle(Game.Login(server));
                Game.Click(war, "quickBuyBtn");
                var win = Game.Window("NewHero");
                // The purchase adds hero 20001 at level 1 everywhere: on the server, in the hero
                // model and as the altar controller's newHeroId.
                Assert.Equal(new[] { 1, 1, 1, 1, 1 }, player.Heroes[20001]);
                Assert.Equal(20001, Model<HeroModel>.Self.getHeroData(20001).hero_id);
                Assert.Equal(20001, Controller<HeroAltarCtrl>.Self.newHeroId);
                var img = win.transform.Find("content/heroImg").GetComponent<Image>();
                Game.Until(() => img.sprite != null && img.sprite.name.Contains("I20001_n"), "the hero's picture did not show");
                var close = win.transform.Find("content/btnUp").GetComponent<ClickEvent>();
                // The close button starts switched off and comes on later, so the click waits for
                // it.
                Assert.False(close.enabled);
                Game.Until(() => close.enabled, "the hero's window stayed shut");
                Game.Click(win, "content/btnUp");
                Game.Until(() => UIManager.Self.getUIObj("NewHero") == null, "the hero's window did not close");
            }
        }

        [Fact]
        public void The_mission_select_picks_a_reached_level_and_enters_its_battle()
        {
            FreshProgram.Run(JoyA);
        }

        static void JoyA()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                // With level 3 reached, items up to 3 can be picked and item 4 is marked disabled.
                player.User["common_level"] = "3";
                var city = Game.Login(server);
                Game.Click(city, "patternSelectBtn");
                Game.Click(Game.Window("PatternSelect"), "joyABtn");
                var win = Game.Window("JoyA");
                Assert.Equal("3", Text(win, "bg/item3/index"));
                Assert.True(win.transform.Find("bg/item3").GetComponent<ClickEvent>().enabled);
                Assert.False(win.transform.Find("bg/item4").GetComponent<ClickEvent>().enabled);
                Assert.True(win.transform.Find("bg/item4").GetComponent<ClickEvent>().Isdisable);

                Game.Click(win, "bg/item2");
                Assert.Equal(2, Controller<JoyACtrl>.Self.MissionIndex);
                // 9 is past the reached level 3, and entering the battle leaves MissionIndex at 3.
                win.transform.Find("bg/missionField").GetComponent<InputField>().text = "9";
                PlayerLoop.RunFrames(10);
                Game.Click(win, "bg/enterBtn");
                // Entering loads the WarField scene in the BattleRed mode.
                Game.Loaded("WarField");
                Assert.Equal(E_GameMode.BattleRed, GameContext.mode);
                Assert.Equal(3, Controller<JoyACtrl>.Self.MissionIndex);
            }
        }

        [Fact]
        public void The_high_modes_boss_picks_and_rate_are_kept_for_its_battles()
        {
            FreshProgram.Run(JoyB);
        }

        static void JoyB()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "20000";
                player.User["common_level"] = "5";
                var city = Game.Login(server);
                Game.Click(city, "patternSelectBtn");
                Game.Click(Game.Window("PatternSelect"), "joyBBtn");
                var win = Game.Window("JoyB");
                Transform content = win.transform.Find("bg/scroll/content");
                // One boss is offered at this level.
                Game.Until(() => content.childCount == 1, "the bosses did not show");
                var boss = content.GetChild(0).gameObject;
                Assert.Equal("boss1", Text(boss, "name"));
                Assert.Equal("30", Text(win, "bg/process"));

                Game.Click(boss, "actBtn");
                Assert.True(Active(boss, "closeBtn"));
                Assert.False(Active(boss, "actBtn"));
                // Setting the value raises the slider's change event when the value differs, and
                // the rate texts follow it: 100% for the boss, 0% for normal monsters.
                win.transform.Find("bg/rateSlider").GetComponent<Slider>().value = 1f;
                Assert.Equal("100%", Text(win, "bg/bossRate"));
                Assert.Equal("0%", Text(win, "bg/normalRate"));
                Game.Click(win, "bg/keepBtn");
                Assert.Equal("修改成功", Tip());
                // Keeping stores the picked boss 11003 and the rate 1 in the model.
                Assert.Equal(new[] { 11003 }, Model<MonsterCommonModel>.Self.SuperMonsterIdList);
                Assert.Equal(1f, Model<MonsterCommonModel>.Self.HightMonsterRate);

                PlayerLoop.RunFrames(10);
                Game.Click(boss, "closeBtn");
                // Dropping the boss takes it out of the model's list at once, without pressing
                // keep.
                Assert.Empty(Model<MonsterCommonModel>.Self.SuperMonsterIdList);
                PlayerLoop.RunFrames(10);
                // The boss is picked again so that the battle below has it in the list.
                Game.Click(boss, "actBtn");

                // The boss kept at 100% makes every monster of the high mode's wave.
                Game.Click(win, "bg/closeBtn");
                Game.EnterBattle(Game.Window("MainCity"), "hightBtn");
                Game.Until(() => Battle.monsterAIList.Count > 0, "no monster came");
                // Every monster the server spawned and every one on the field is boss 11003.
                Assert.All(player.Monsters.Values, m => Assert.Equal("11003", m["monster_id"]));
                Assert.All(Battle.monsterAIList, m => Assert.Equal(11003, m.MonsterId));
            }
        }

        [Fact]
        public void A_hero_deployed_from_the_altar_in_the_battle_takes_its_seat_and_a_recalled_one_leaves()
        {
            FreshProgram.Run(DeployInBattle);
        }

        static void DeployInBattle()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                player.Heroes[20001] = new[] { 1, 1, 1, 1, 1 };
                var war = Game.EnterBattle(Game.Login(server));
                // Hero 20001 is owned but not in the formation, so no AI of it is on the field at
                // the start.
                Assert.DoesNotContain(Battle.heroAIList, h => h.HeroId == 20001);
                Game.Click(war, "heroAltarBtn");
                var altar = Game.Window("HeroAltar");
                Game.Click(altar, "info/btnActHero");
                // Deploying from the altar over the battle puts the hero's AI on the field, and
                // recalling below takes it off.
                Game.Until(() => Battle.heroAIList.Exists(h => h.HeroId == 20001), "the deployed hero did not take its seat");
                Assert.Equal("20001", player.Formation[0]);

                PlayerLoop.RunFrames(10);
                Game.Click(altar, "info/btninActHero");
                Game.Until(() => !Battle.heroAIList.Exists(h => h.HeroId == 20001), "the recalled hero stayed");
                Assert.Equal("0", player.Formation[0]);
            }
        }

        [Fact]
        public void In_the_battle_the_red_packets_fill_from_the_battles_spend_and_one_is_claimed_over_the_field()
        {
            FreshProgram.Run(WarRedPacketInBattle);
        }

        static void WarRedPacketInBattle()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                player.Spent = 600;
                var war = Game.EnterBattle(Game.Login(server));
                Game.Click(war, "warRedPacketBtn");
                var win = Game.Window("WarRedPacket");
                Assert.Equal("点击领取", Text(win, "bg/red1/tip"));
                Game.Click(win, "bg/red1");
                Game.Until(() => player.RedPacketsClaimed == 1, "the red packet was not claimed");
                Game.Window("ResultReward");
                // Claiming over the field keeps the Battle mode and the WarField window.
                Assert.Equal(E_GameMode.Battle, GameContext.mode);
                Assert.True(UIManager.Self.getUIObj("WarField").activeSelf);
            }
        }
    
        [Fact]
        public void In_the_battle_equal_pets_dragged_together_merge_one_dragged_to_the_recycle_spot_is_sold_one_to_an_empty_seat_moves_and_one_elsewhere_snaps_back()
        {
            FreshProgram.Run(PetFieldMergeAndSell);
        }

        static void PetFieldMergeAndSell()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // Soul starts at 0, so the 200 shown later all comes from the sale.
                player.User["soul"] = "0";
                // Three pets of kind 1 take seats 1 to 3; the field's list is keyed by seat.
                player.Pets[1] = (3, 3, 0);
                var battle = Game.EnterBattle(Game.Login(server));
                var field = battle.GetComponentInChildren<PetField>().getPetAiList();
                Game.Until(() => field.Count == 3, "the pets did not take their seats");
                Transform seat1 = field[1].transform, seat2 = field[2].transform;

                // Dragging the pet on seat 1 onto the equal pet on seat 2 merges them into one pet
                // 2 on seat 2. Pet 1's first count drops from 3 to 1, and pet 2's rises to 1.
                Game.Drag(seat1.position, seat2.position);
                Game.Until(() => field.Count == 2 && field.ContainsKey(2) && field[2].PetID == 2, "the pets did not merge");
                Assert.Equal((1, 3, 0), player.Pets[1]);
                Assert.Equal((1, 0, 0), player.Pets[2]);
                Assert.Equal("2", PetsFormatModel.Self.getPetFormat()["2"]);

                // Dropping pet 2 on the RetriveColl spot sells it for 200 soul and clears its
                // entry.
                Game.Drag(field[2].transform.position, battle.transform.Find("Stage/PetField/RetriveColl").position);
                Game.Until(() => Text(battle, "top/soul") == "200", "the sold pet's soul did not show");
                Assert.False(field.ContainsKey(2));
                Assert.Equal((0, 0, 0), player.Pets[2]);
                Assert.Equal("200", player.User["soul"]);
                // The merge and the sale are one request each, in that order.
                Assert.Equal(new[] { "Index/Pet/merge", "Index/Pet/sale" }, server.Commands.Where(c => c.StartsWith("Index/Pet/")));

                var seats = battle.GetComponentsInChildren<SeatTable>();
                // The pet on seat 3 is dragged to seat 1, which has been empty since the merge,
                // and moves there. The format then lists pet 1 at seat 1 and nothing else.
                Game.Drag(field[3].transform.position, seats.Single(t => t.Seat == 1).transform.position);
                Game.Until(() => field.Count == 1 && field.ContainsKey(1) && field[1].PetID == 1, "the pet did not move to the empty seat");
                Assert.Equal(new[] { "1", "", "" }, new[] { "1", "2", "3" }.Select(s => PetsFormatModel.Self.getPetFormat()[s]));

                Transform pet = field[1].transform;
                // A drop ten units to the left lands on no seat. Checked straight away, the pet is
                // back at seat 1's local position and the format is unchanged.
                Game.Drag(pet.position, pet.position + new Vector3(-10, 0, 0));
                Assert.Equal(seats.Single(t => t.Seat == 1).transform.localPosition, pet.localPosition);
                Assert.Equal("1", PetsFormatModel.Self.getPetFormat()["1"]);
            }
        }

        /// <summary>Enters a mode's battle with a hero on the field, at the level the high and red modes ask, until its first kill opens a mini-game.</summary>
        static GameObject MiniGameOfFirstKill(GameServer.Server server, string modeBtn, string window)
        {
            var player = server.Player(Game.Account);
            player.User["gold"] = "20000";
            player.User["common_level"] = "5";
            player.Heroes[20001] = new[] { 1, 1, 1, 1, 1 };
            player.Formation[0] = "20001";
            Game.EnterBattle(Game.Login(server), modeBtn);
            // The third argument gives this wait a limit of 60, since the first kill comes only
            // after the battle has run for a while.
            Game.Until(() => UIManager.Self.getUIObj(window) != null, "the kill opened no " + window, 60f);
            return UIManager.Self.getUIObj(window);
        }

        [Fact]
        public void In_the_high_mode_a_card_monsters_death_flips_the_six_cards_of_its_result_and_pays()
        {
            FreshProgram.Run(JoyC);
        }

        static void JoyC()
        {
            using (var server = Game.Start())
            {
                var win = MiniGameOfFirstKill(server, "hightBtn", "JoyC");
                // MINIGAME_RESULT holds the six card ids, comma-separated, and each must be an id
                // of GameConfigGoldFangpaiSettings.
                string[] cards = Model<MonsterCommonModel>.Self.MINIGAME_RESULT.Split(',');
                Assert.Equal(6, cards.Length);
                Assert.All(cards, c => Assert.NotNull(AppSettings.GameConfigGoldFangpaiSettings.Get(int.Parse(c))));
                Game.Until(() => Active(win, "bg/rewardEffect"), "the cards did not finish");
                // Card 101 shows an egg, card 102 shows the text x2, and any other id shows a plus
                // and the id, so card 5 reads +5.
                for (int i = 0; i < 6; i++)
                    if (cards[i] == "101") Assert.True(Active(win, "bg/card" + (i + 1) + "/egg"));
                    else Assert.Equal(cards[i] == "102" ? "x2" : "+" + cards[i], Text(win, "bg/card" + (i + 1) + "/desc"));
                Assert.Equal(Model<MonsterCommonModel>.Self.REWARD_VIEW_GOLD.ToString(), Text(win, "bg/rewardEffect/gold"));
                // The window closes by itself after paying, and the payment is requested as
                // Index/Common/reward.
                Game.Until(() => UIManager.Self.getUIObj("JoyC") == null, "the cards did not close");
                Assert.Contains("Index/Common/reward", server.Commands);
            }
        }

        [Fact]
        public void In_the_red_mode_a_slot_monsters_death_spins_the_reels_to_its_result_and_pays()
        {
            FreshProgram.Run(JoyD);
        }

        static void JoyD()
        {
            using (var server = Game.Start())
            {
                var win = MiniGameOfFirstKill(server, "redBtn", "JoyD");
                // Three reel ids, each of which must be an id of GameConfigGoldLaohuSettings.
                string[] reels = Model<MonsterCommonModel>.Self.MINIGAME_RESULT.Split(',');
                Assert.Equal(3, reels.Length);
                Assert.All(reels, c => Assert.NotNull(AppSettings.GameConfigGoldLaohuSettings.Get(int.Parse(c))));
                Game.Until(() => Active(win, "bg/rewardEffect"), "the reels did not stop");
                for (int i = 0; i < 3; i++)
                    Assert.Equal("item" + reels[i] + "(Clone)", win.transform.Find("bg/col" + (i + 1)).GetComponent<TigerCol>().ItemList[6].name);
                Assert.Equal(Model<MonsterCommonModel>.Self.REWARD_VIEW_GOLD.ToString(), Text(win, "bg/rewardEffect/gold"));
                Game.Until(() => UIManager.Self.getUIObj("JoyD") == null, "the reels did not close");
                Assert.Contains("Index/Common/reward", server.Commands);
            }
        }

        [Fact]
        public void In_the_red_mode_a_bet_drop_monsters_death_drops_its_item_on_the_field_and_the_wheel_collects_it()
        {
            FreshProgram.Run(BetDropItem);
        }

        static void BetDropItem()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "20000";
                player.User["common_level"] = "5";
                player.Heroes[20001] = new[] { 1, 1, 1, 1, 1 };
                player.Formation[0] = "20001";
                var war = Game.EnterBattle(Game.Login(server), "redBtn");
                // The first bet drop can take a while, so this wait allows 60. The client claims
                // the drop with Index/Common/betreward.
                Game.Until(() => server.Commands.Contains("Index/Common/betreward"), "no bet drop was claimed", 60f);
                Game.Until(() => Model<UserBetCommonDropItemModel>.Self.Vo != null && Model<UserBetCommonDropItemModel>.Self.Vo.dropItems.Contains(501), "the wheel did not get the item");
                // The claim leaves exactly item 501 in the player's drops and in the wheel's
                // model, and a copy of the drop object under labels.
                Assert.Equal(new[] { 501 }, player.BetDrops);
                Assert.NotNull(war.transform.Find("labels/betDropItem(Clone)"));
            }
        }
}
}
