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

        [Fact]
        public void The_normal_mode_switches_to_the_battle_and_its_back_button_to_the_main_city()
        {
            FreshProgram.Run(ToBattleAndBack);
        }

        /// <summary>Clicks the mode select's button of a mode and runs until the battle's window is open.</summary>
        static GameObject EnterBattle(GameObject city, string modeBtn)
        {
            Game.Click(city, "patternSelectBtn");
            Game.Click(Game.Window("PatternSelect"), modeBtn);
            return Game.Window("WarField", () => Time.timeScale == 1f);
        }

        static void ToBattleAndBack()
        {
            using (var server = Game.Start())
            {
                server.Player(Game.Account).User["gold"] = "5000";
                var city = Game.Login(server);
                var war = EnterBattle(city, "normalBtn");

                Assert.Equal(E_GameMode.Battle, GameContext.mode);
                Assert.Null(UIManager.Self.getUIObj("MainCity"));
                Game.Until(() => server.Commands.Contains("Index/Common/commondata"), "the battle asked no stage data");
                Assert.Equal("第1关", war.transform.Find("top/commonLevel").GetComponent<Text>().text);

                Game.Click(war, "backBtn");
                city = Game.Window("MainCity", () => Time.timeScale == 1f);
                Assert.Equal(E_GameMode.MainCity, GameContext.mode);
                Assert.Null(UIManager.Self.getUIObj("WarField"));
            }
        }

        [Fact]
        public void In_the_battle_a_hero_kills_a_monster_the_kill_is_settled_and_the_counters_rise()
        {
            FreshProgram.Run(KillAMonster);
        }

        static void KillAMonster()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                player.Heroes[20001] = new[] { 1, 1, 1, 1, 1 };
                player.Formation[0] = "20001";
                var city = Game.Login(server);
                var war = EnterBattle(city, "normalBtn");

                Game.Until(() => Battle.monsterAIList.Count > 0, "no monster came");
                Game.Until(() => server.Commands.Contains("Index/Common/reward_result"), "no monster was killed", 60f);
                Game.Until(() => war.transform.Find("top/lastMonsterCnt").GetComponent<Text>().text == "剩余15", "the kill was not counted");
                Game.Until(() => war.transform.Find("top/soul").GetComponent<Text>().text == "5", "the soul counter did not rise");
                Assert.Equal(5100, PlayerModel.Self.Vo.Gold);

                Game.Click(war, "backBtn");
                city = Game.Window("MainCity", () => Time.timeScale == 1f);
                Assert.Contains("Index/Common/reward", server.Commands);
                Assert.Equal("5100", player.User["gold"]);
                Assert.Equal("5", player.User["soul"]);
                Assert.Equal("5100", city.GetComponent<MainCityView>().coins.text);
            }
        }

        [Fact]
        public void The_kills_spend_unlocks_the_next_weapon_level_and_the_plus_and_minus_step_through_the_unlocked_ones()
        {
            FreshProgram.Run(WeaponLevel);
        }

        static void WeaponLevel()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                player.Heroes[20001] = new[] { 1, 1, 1, 1, 1 };
                player.Formation[0] = "20001";
                var war = EnterBattle(Game.Login(server), "normalBtn");
                Text rate = war.transform.Find("weapon/rateNum").GetComponent<Text>();
                Assert.Equal("100", rate.text);
                Assert.Equal("200倍", war.transform.Find("warRate/moveBg/rateNum").GetComponent<Text>().text);

                Game.Click(war, "weapon/addBtn");
                Assert.Equal("0", rate.text);
                PlayerLoop.RunFrames(10);
                Game.Click(war, "weapon/subBtn");
                Assert.Equal("100", rate.text);

                GameObject effect = war.transform.Find("warRate/moveBg/effect").gameObject;
                Game.Until(() => effect.activeSelf, "three kills at 100 did not light the unlock of 200", 60f);
                Game.Click(war, "warRate/moveBg/unlockBtn");
                Game.Until(() => rate.text == "200", "the unlocked level was not taken");
                Assert.Equal("200", player.User["allow_max_weapon_level"]);
                Assert.Equal("500倍", war.transform.Find("warRate/moveBg/rateNum").GetComponent<Text>().text);
                PlayerLoop.RunFrames(10);
                Game.Click(war, "weapon/subBtn");
                Assert.Equal("100", rate.text);
            }
        }

        [Fact]
        public void A_VIP_level_reached_unlocks_its_weapon_level_and_a_level_not_yet_spent_for_stays_locked()
        {
            FreshProgram.Run(VipWeaponLevel);
        }

        static void VipWeaponLevel()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                var city = Game.Login(server);
                player.User["vip"] = "2";
                var war = EnterBattle(city, "normalBtn");

                Game.Until(() => player.User["allow_max_weapon_level"] == "500", "the VIP level did not unlock its weapon level");
                Game.Until(() => war.transform.Find("weapon/rateNum").GetComponent<Text>().text == "500", "the battle did not take the unlocked level");
                Assert.Equal("1000倍", war.transform.Find("warRate/moveBg/rateNum").GetComponent<Text>().text);
                Assert.False(war.transform.Find("warRate/moveBg/effect").gameObject.activeSelf);
                Assert.False(war.transform.Find("warRate/moveBg/unlockBtn").GetComponent<ClickEvent>().enabled);
            }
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
