using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Monster.Tests
{
    /// <summary>The battle jobs from the program's start: mode select and hubs, the scene switch to a battle
    /// and back, the battle itself, weapon level, results and the newbie guide.</summary>
    public class BattleTests
    {
        [Fact]
        public void The_mode_select_and_the_hubs_open_from_the_main_city_with_the_players_counters()
        {
            FreshProgram.Run(ModeSelectAndHubs);
        }

        [Fact]
        public void A_mode_the_player_does_not_qualify_for_says_why_and_stays_in_the_city()
        {
            FreshProgram.Run(ModeNotQualified);
        }

        static void ModeSelectAndHubs()
        {
            using (var server = Game.Start())
            {
                server.Player(Game.Account).User["gold"] = "5000";
                var city = Game.Login(server);

                Game.Click(city, "patternSelectBtn");
                var select = Game.Window("PatternSelect");
                Assert.Equal("5000", select.GetComponent<PatternSelectView>().coins.text);
                Game.Click(select, "backBtn");
                Game.Until(() => UIManager.Self.getUIObj("PatternSelect") == null && UIManager.Self.CurWin == "MainCity", "the mode select did not close");

                foreach (var hub in new[] { "joyBtn:Joy", "honorBtn:Honor", "luckyBtn:Lucky" })
                {
                    string[] p = hub.Split(':');
                    PlayerLoop.RunFrames(10);
                    Game.Click(city, p[0]);
                    var win = Game.Window(p[1]);
                    Assert.Equal("5000", win.transform.Find("top/coins").GetComponent<Text>().text);
                    Game.Click(win, "backBtn");
                    Game.Until(() => UIManager.Self.CurWin == "MainCity", "the hub " + p[1] + " did not close");
                }
            }
        }

        static void ModeNotQualified()
        {
            using (var server = Game.Start())
            {
                server.Player(Game.Account).User["gold"] = "5000";
                var city = Game.Login(server);
                Game.Click(city, "patternSelectBtn");
                var select = Game.Window("PatternSelect");

                Game.Click(select, "hightBtn");
                var pop = Game.Window("PopWindow");
                Assert.Equal("金币不足", pop.transform.Find("bg/desc").GetComponent<Text>().text);
                Game.Click(pop, "bg/closeBtn");
                Game.Until(() => UIManager.Self.getUIObj("PopWindow") == null || !UIManager.Self.getUIObj("PopWindow").activeSelf, "the pop-up did not close");

                PlayerLoop.RunFrames(10);
                Game.Click(select, "redBtn");
                pop = Game.Window("PopWindow");
                Assert.Equal("普通模式需要通过第5关才能开启此模式", pop.transform.Find("bg/desc").GetComponent<Text>().text);
                Assert.Equal(E_GameMode.MainCity, GameContext.mode);
            }
        }
    }
}
