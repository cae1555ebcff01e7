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
        static string Text(GameObject win, string path) { return win.transform.Find(path).GetComponent<Text>().text; }

        static bool Active(GameObject win, string path) { return win.transform.Find(path).gameObject.activeInHierarchy; }

        /// <summary>The text of UIManager's tip window (kept apart from the open windows), once it shows.</summary>
        static string Tip()
        {
            GameObject tip = null;
            Game.Until(() => (tip = GameObject.Find("PopTip")) != null && tip.activeInHierarchy, "no tip showed");
            return Text(tip, "bg/tips");
        }

        [Fact]
        public void The_boss_handbook_lists_the_bosses_of_the_head_table()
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
                Game.Until(() => content.childCount == 1 && content.GetChild(0).Find("name").GetComponent<Text>().text == "boss1", "the boss did not show");
                Assert.Equal("100", content.GetChild(0).Find("title").GetComponent<Text>().text);
                Assert.False(Active(win, "bg/leftBtn"));
                Assert.False(Active(win, "bg/rightBtn"));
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
                player.Bag[401] = 20;
                var city = Game.Login(server);
                Game.Click(city, "stoveBtn");
                var win = Game.Window("MonsterStove", () => server.Commands.Contains("Index/Forge/index"));
                Game.Until(() => Text(win, "bg/currentLv") == "未解锁" && Text(win, "bg/playerResNum") == "20", "the closed stove did not show");

                Game.Click(win, "bg/deactiveBg/activeBtn");
                Game.Until(() => Text(win, "bg/currentLv") == "Lv.1", "the stove did not open");
                Assert.True(Active(win, "bg/activeBg"));
                Assert.Equal("2000", Text(win, "bg/outPut/product"));

                Game.Click(win, "bg/activeBg/upLvBtn");
                var up = Game.Window("StoveUpLv");
                Assert.Equal("2", Text(up, "bg/nextLv"));
                Assert.Equal("10", Text(up, "bg/itemCount"));
                Game.Click(up, "bg/upBtn");
                Game.Until(() => Active(win, "bg/upTip") && Text(win, "bg/upTip/nextLv") == "2", "the level-up tip did not show");
                Assert.Equal("2200", Text(win, "bg/upTip/nextProduct"));
                Assert.Equal("2", player.Forge["level"]);
                Assert.Equal(0, player.Bag[401]);
                Game.Until(() => Text(win, "bg/currentLv") == "Lv.2" && Text(win, "bg/playerResNum") == "0", "the stove did not show its new level");
            }
        }

        [Fact]
        public void The_stove_pays_its_output_after_a_day_and_refuses_before()
        {
            FreshProgram.Run(StoveCollect);
        }

        static void StoveCollect()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "500";
                player.Forge["level"] = "1";
                player.Forge["durable"] = "100";
                player.Forge["get_coin_time"] = (System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 86400 - 60).ToString();
                var city = Game.Login(server);
                Game.Click(city, "stoveBtn");
                var win = Game.Window("MonsterStove", () => server.Commands.Contains("Index/Forge/index"));
                Game.Until(() => Text(win, "bg/outPut/currentNum") == "2000", "the stove did not show its gold");

                Game.Click(win, "bg/activeBg/getBtn");
                Game.Until(() => Text(city, "coins") == "2500", "the gold did not reach the city");
                Assert.Equal("2500", player.User["gold"]);
                Assert.Equal("0", player.Forge["gold"]);
                var reward = Game.Window("ResultReward");
                Game.Until(() => Active(reward, "bg/icons/item0"), "the reward did not show");
                Assert.Contains("2000", Text(reward, "bg/icons/item0/num"));
                Game.Click(reward, "");

                Game.Until(() => UIManager.Self.getUIObj("ResultReward") == null, "the reward popup did not close");
                Game.Click(win, "bg/activeBg/getBtn");
                Assert.Equal("金币生产时间未结束，请在时间结束后领取金币", Tip());
                Assert.Single(server.Commands, c => c == "Index/Forge/getreward");
            }
        }
    }
}
