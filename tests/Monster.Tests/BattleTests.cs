/*
 * Runs the battle scenarios end to end against a test server. Each scenario seeds the player's
 * record on the server, logs in, then clicks or drags through named UI paths and waits on
 * conditions. It then checks the client's windows, models and game mode against the server's
 * player record and its log of command routes. Most facts only hand a scenario method to
 * FreshProgram.Run; the angle and rounding facts call Functions directly. Guide scenarios log in
 * through the login scene by hand, so that bootConfig.ignoreGuide can be cleared after the login
 * button shows and before it is clicked. Scenarios share numbers, such as the gold and stage a
 * mode needs and the weapon level each unlock shows next.
 */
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
        /// <summary>
        /// Each fact runs its scenario through FreshProgram.Run, so the scenario starts from the
        /// program's start and not from the windows, models and mode an earlier fact left behind.
        /// </summary>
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

        static void ToBattleAndBack()
        {
            using (var server = Game.Start())
            {
                // Gold is written into the server's record before Game.Login, so the client
                // receives it with the login; every scenario that enters a battle seeds gold
                // first.
                server.Player(Game.Account).User["gold"] = "5000";
                var city = Game.Login(server);
                var war = Game.EnterBattle(city, "normalBtn");

                // Entering the battle switches the game mode and removes the main city's window,
                // so getUIObj finds no MainCity.
                Assert.Equal(E_GameMode.Battle, GameContext.mode);
                Assert.Null(UIManager.Self.getUIObj("MainCity"));
                // The stage data request goes out after the switch, so its route is awaited in the
                // server log before the stage label is read; a player with no common_level seeded
                // starts at stage 1.
                Game.Until(() => server.Commands.Contains("Index/Common/commondata"), "the battle asked no stage data");
                Assert.Equal("第1关", war.transform.Find("top/commonLevel").GetComponent<Text>().text);

                // The back button reverses the switch: the city window loads again, the mode
                // returns to MainCity and the WarField window is gone.
                Game.Click(war, "backBtn");
                city = Game.Loaded("MainCity");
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
                // Hero 20001 is seeded with all five values at 1 and put in the first formation
                // slot; in GuidedBattleResumed a level-up raises the first of these values from 1
                // to 2.
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                player.Heroes[20001] = new[] { 1, 1, 1, 1, 1 };
                player.Formation[0] = "20001";
                player.User["ext_higtrg_rate"] = "100"; // the player's crit chance bonus, in %: every hit is a crit
                var city = Game.Login(server);
                var war = Game.EnterBattle(city, "normalBtn");

                // The first monster's hp is read once it spawns, and any drop below that reading
                // counts as the hero's hit.
                Game.Until(() => Battle.monsterAIList.Count > 0, "no monster came");
                var monster = Battle.monsterAIList[0];
                float full = monster.Hp;
                Game.Until(() => monster.Hp < full, "the monster was not hit");
                // With the crit bonus at 100 the first hit has to be a crit. The float hp loss,
                // cast to int, has to equal GetHurtPower: from 100 to 73 the loss is 27.
                Assert.True(monster.IsGetSuperAtk, "the hit was no crit");
                Assert.Equal(monster.GetHurtPower, (int)(full - monster.Hp)); // the crit's number is what it took off
                // The kill is detected by its reward_result route in the server log, with up to 60
                // seconds allowed.
                Game.Until(() => server.Commands.Contains("Index/Common/reward_result"), "no monster was killed", 60f);
                // After the kill the remaining-monsters label and the soul label change on the
                // client, and the client's gold rises by 100, from 5000 to 5100, before the battle
                // is left.
                Game.Until(() => war.transform.Find("top/lastMonsterCnt").GetComponent<Text>().text == "剩余15", "the kill was not counted");
                Game.Until(() => war.transform.Find("top/soul").GetComponent<Text>().text == "5", "the soul counter did not rise");
                Assert.Equal(5100, PlayerModel.Self.Vo.Gold);

                // Leaving sends Index/Common/reward. After that, the server's record holds the
                // 5100 gold and 5 soul the battle showed, and the city's coin label shows 5100.
                Game.Click(war, "backBtn");
                city = Game.Loaded("MainCity");
                Assert.Contains("Index/Common/reward", server.Commands);
                Assert.Equal("5100", player.User["gold"]);
                Assert.Equal("5", player.User["soul"]);
                Assert.Equal("5100", city.GetComponent<MainCityView>().coins.text);
                // The kill counts toward the kill achievement (2002), on the server and in the record the client got,
                Assert.Equal("1", player.TaskRecord["kill_monster_count"]);
                Assert.Equal(1, Model<UserTaskRecordModel>.Self.Vo.kill_monster_count);
                Assert.Equal(1, Model<UserDayRecordModel>.Self.Vo.kill_amount); // and toward the daily kill task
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
                // Only the first formation slot is filled, so the kills that light the next unlock
                // come from that one hero.
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                player.Heroes[20001] = new[] { 1, 1, 1, 1, 1 };
                player.Formation[0] = "20001";
                var war = Game.EnterBattle(Game.Login(server), "normalBtn");
                // The rateNum under weapon is the level in use. The rate panel's rateNum shows the
                // next level to unlock: 200 while 100 is the highest unlocked, 500 once 200 is,
                // and 1000 once 500 is, as VipWeaponLevel shows.
                Text rate = war.transform.Find("weapon/rateNum").GetComponent<Text>();
                Assert.Equal("100", rate.text);
                Assert.Equal("200倍", war.transform.Find("warRate/moveBg/rateNum").GetComponent<Text>().text);

                // With only 100 unlocked, plus goes from 100 to 0 and minus goes from 0 back to
                // 100, so the two buttons wrap around the unlocked levels.
                Game.Click(war, "weapon/addBtn");
                Assert.Equal("0", rate.text);
                PlayerLoop.RunFrames(10);
                Game.Click(war, "weapon/subBtn");
                Assert.Equal("100", rate.text);

                // The unlock effect lights once enough kills have been spent at the current level;
                // up to 60 seconds are allowed for them.
                GameObject effect = war.transform.Find("warRate/moveBg/effect").gameObject;
                Game.Until(() => effect.activeSelf, "three kills at 100 did not light the unlock of 200", 60f);
                // Clicking unlock raises the server's allow_max_weapon_level to 200 and moves the
                // battle to 200, and the panel's next level becomes 500.
                Game.Click(war, "warRate/moveBg/unlockBtn");
                Game.Until(() => rate.text == "200", "the unlocked level was not taken");
                Assert.Equal("200", player.User["allow_max_weapon_level"]);
                Assert.Equal("500倍", war.transform.Find("warRate/moveBg/rateNum").GetComponent<Text>().text);
                PlayerLoop.RunFrames(10);
                // From 200, minus steps down to 100, the next unlocked level below it.
                Game.Click(war, "weapon/subBtn");
                Assert.Equal("100", rate.text);
            }
        }

        [Fact]
        public void The_battle_s_task_charge_and_weapon_rate_slide_ins_move_out_and_back_on_their_buttons()
        {
            FreshProgram.Run(SlideIns);
        }

        static void SlideIns()
        {
            using (var server = Game.Start())
            {
                server.Player(Game.Account).User["gold"] = "5000";
                var war = Game.EnterBattle(Game.Login(server), "normalBtn");
                // The task panel moves along x and the rate panel along y over several frames, so
                // their end positions are awaited. The charge panel's bottom turns on and off at
                // once with its button.
                Transform task = war.transform.Find("warTask"), rate = war.transform.Find("warRate/moveBg");
                GameObject bottom = war.transform.Find("warCharge/bottom").gameObject;
                // At rest the task panel sits at x -800 and the charge bottom is hidden.
                Assert.Equal(-800f, task.localPosition.x);
                Assert.False(bottom.activeSelf);

                // One click of each move button sends task to x -500 and rate to y 120, and shows
                // the charge bottom with its first-charge button. While the rate panel is out, its
                // unlock button is hidden.
                Game.Click(war, "warTask/moveBtn");
                Game.Click(war, "warRate/moveBg/moveBtn");
                Game.Click(war, "warCharge/moveBtn");
                Assert.True(bottom.activeSelf);
                Assert.True(bottom.transform.Find("firstChargeBtn").gameObject.activeSelf);
                Game.Until(() => task.localPosition.x == -500f && rate.localPosition.y == 120f, "the slide-ins did not move out");
                Assert.False(rate.Find("unlockBtn").gameObject.activeSelf);

                // A second click of each button, a few frames later, brings all three back, and
                // the unlock button shows again.
                PlayerLoop.RunFrames(5);
                Game.Click(war, "warTask/moveBtn");
                Game.Click(war, "warRate/moveBg/moveBtn");
                Game.Click(war, "warCharge/moveBtn");
                Assert.False(bottom.activeSelf);
                Game.Until(() => task.localPosition.x == -800f && rate.localPosition.y == 0f, "the slide-ins did not move back");
                Assert.True(rate.Find("unlockBtn").gameObject.activeSelf);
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
                // vip is raised on the server only after login. Once the battle is entered, the
                // server's allow_max_weapon_level comes to 500, because VIP level 2 unlocks 500
                // with no kills spent.
                player.User["vip"] = "2";
                var war = Game.EnterBattle(city, "normalBtn");

                Game.Until(() => player.User["allow_max_weapon_level"] == "500", "the VIP level did not unlock its weapon level");
                Game.Until(() => war.transform.Find("weapon/rateNum").GetComponent<Text>().text == "500", "the battle did not take the unlocked level");
                // With 500 in use, the panel shows 1000 as the next level. No kills have been
                // spent toward it, so the unlock effect stays off and the unlock button's click is
                // disabled.
                Assert.Equal("1000倍", war.transform.Find("warRate/moveBg/rateNum").GetComponent<Text>().text);
                Assert.False(war.transform.Find("warRate/moveBg/effect").gameObject.activeSelf);
                Assert.False(war.transform.Find("warRate/moveBg/unlockBtn").GetComponent<ClickEvent>().enabled);
            }
        }

        [Fact]
        public void A_battle_lost_shows_the_result_whose_buttons_try_again_or_account_and_go_back_to_the_city()
        {
            FreshProgram.Run(LostBattle);
        }

        static void LostBattle()
        {
            using (var server = Game.Start())
            {
                // No hero is seeded or deployed here. The battle ends in ResultFailed while
                // WarField stays active under it.
                server.Player(Game.Account).User["gold"] = "5000";
                var war = Game.EnterBattle(Game.Login(server), "normalBtn");
                var failed = Game.Window("ResultFailed");
                Assert.True(war.activeSelf);

                // Restart closes the result and loads WarField again; the reload counts only once
                // monsters have spawned, and the mode stays Battle.
                Game.Click(failed, "BtnRestart");
                Game.Until(() => UIManager.Self.getUIObj("ResultFailed") == null, "the result stayed");
                war = Game.Loaded("WarField", () => Battle.monsterAIList.Count > 0);
                Assert.Equal(E_GameMode.Battle, GameContext.mode);

                // The retried battle fails too. Its back button opens ResultInfo, whose count
                // reads zero, and that window's back button returns to the city.
                failed = Game.Window("ResultFailed");
                Game.Click(failed, "backBtn");
                var info = Game.Window("ResultInfo");
                Assert.Equal("0张", info.transform.Find("bg/num").GetComponent<Text>().text);
                Game.Click(info, "backBtn");
                Game.Loaded("MainCity");
                Assert.Equal(E_GameMode.MainCity, GameContext.mode);
            }
        }

        [Fact]
        public void The_last_wave_and_its_boss_killed_pass_the_stage_and_the_next_one_starts()
        {
            FreshProgram.Run(PassStage);
        }

        static void PassStage()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "50000";
                // Two heroes fill the first two formation slots, and the stage pass is given up to
                // 120 seconds.
                player.Heroes[20001] = new[] { 1, 1, 1, 1, 1 };
                player.Heroes[20002] = new[] { 1, 1, 1, 1, 1 };
                player.Formation[0] = "20001";
                player.Formation[1] = "20002";
                var war = Game.EnterBattle(Game.Login(server), "normalBtn");

                // Passing sends passcommon; the stage label then moves to stage 2, and the server
                // records common_level 2 and the reward settlement.
                Game.Until(() => server.Commands.Contains("Index/Common/passcommon"), "the stage did not pass", 120f);
                Game.Until(() => war.transform.Find("top/commonLevel").GetComponent<Text>().text == "第2关", "the next stage did not start");
                Assert.Equal("2", player.User["common_level"]);
                Assert.Contains("Index/Common/reward", server.Commands);
                // commondata is asked for exactly twice, once as each stage starts.
                Assert.Equal(2, server.Commands.FindAll(c => c == "Index/Common/commondata").Count);
            }
        }

        [Fact]
        public void A_new_player_is_guided_to_the_treasure_whose_click_pays_the_newbie_reward_and_the_guide_goes_on()
        {
            FreshProgram.Run(CityGuide);
        }

        static void CityGuide()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // Gold starts at 100 so the newbie reward shows in it: 100 plus the treasure's
                // 2000 gives 2100.
                player.User["gold"] = "100";
                // The login scene is driven by hand instead of through Game.Login, so that the
                // guide can be turned back on after the login button shows and before it is
                // clicked.
                GameObject loginBtn = Program.LoginScene(server.Url, Game.Account).loginBtn;
                Game.Until(() => loginBtn.activeInHierarchy, "the login button did not show");
                GameContext.bootConfig.ignoreGuide = false; // the login scene's switch of the guide
                Program.Click(loginBtn);
                var city = Game.Loaded("MainCity");

                // The first city guide step is a guide101 clone attached under the treasure.
                Game.Until(() => GameObject.Find("MainCity/treasure/guide101(Clone)") != null, "the city guide did not point at the treasure");
                Assert.Equal("点击宝箱领取新手奖励", GameObject.Find("MainCity/treasure/guide101(Clone)/dialog/Text").GetComponent<Text>().text);
                // Clicking the treasure pays the reward right away, both on the server and on the
                // city's coin label, and removes the treasure from the city.
                Game.Click(city, "treasure");
                var reward = Game.Window("ResultReward");
                Assert.Equal("2100", player.User["gold"]);
                Assert.Equal("2100", city.GetComponent<MainCityView>().coins.text);
                Assert.Null(city.transform.Find("treasure"));
                // The reward window's click comes on some time after the window opens, so it is
                // awaited. Clicking the window itself, by the empty path, moves the guide on to
                // guide102 on the red packet.
                Game.Until(() => reward.GetComponent<ClickEvent>().enabled, "the reward's click did not come on");
                Game.Click(reward, "");
                Game.Until(() => GameObject.Find("MainCity/redpacket/guide102(Clone)") != null , "the guide did not go on to its next step");
                // The city guide's progress is kept in the CityGuide player pref, which now holds
                // GuideRed.
                Assert.Equal(E_CityGuide.GuideRed, (E_CityGuide)GamePlayerPrefs.GetInt("CityGuide", 0));
            }
        }

        [Fact]
        public void The_high_and_red_modes_ask_their_own_monsters_and_fill_the_field_from_the_random_seats()
        {
            FreshProgram.Run(HighAndRed);
        }

        static void HighAndRed()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // 20000 gold and common_level 5 meet both modes' conditions. ModeNotQualified
                // shows the high mode refused at 5000 gold and the red mode refused before stage 5
                // is passed.
                player.User["gold"] = "20000";
                player.User["common_level"] = "5";
                var city = Game.Login(server);
                // Each tuple holds the mode's button, its game mode, the route of its monster
                // request and its gate title; the loop enters each battle and goes back to the
                // city.
                foreach (var mode in new[] { ("hightBtn", E_GameMode.BattleHight, "Index/Common/commondata_hight", "爽翻模式"), ("redBtn", E_GameMode.BattleRed, "Index/Common/commondata_red", "无尽模式") })
                {
                    var war = Game.EnterBattle(city, mode.Item1);
                    Assert.Equal(mode.Item2, GameContext.mode);
                    Assert.Equal(mode.Item4, war.transform.Find("top/gateName").GetComponent<Text>().text);
                    Game.Until(() => server.Commands.Contains(mode.Item3), "the mode asked no monsters of its own");
                    // A monster counts as arrived only once the first in the list reports
                    // isOnBattle.
                    Game.Until(() => Battle.monsterAIList.Count > 0 && Battle.monsterAIList[0].isOnBattle(), "no monster came");
                    Game.Click(war, "backBtn");
                    // The reloaded city is kept so the next mode is entered from it.
                    city = Game.Loaded("MainCity");
                }
            }
        }

        [Fact]
        public void The_guide_can_be_skipped_from_its_skip_button_after_a_confirm_and_a_close_keeps_it()
        {
            FreshProgram.Run(SkipGuide);
        }

        [Fact]
        public void A_new_player_s_first_battle_is_guided_from_merging_pets_to_selling_one_and_on()
        {
            FreshProgram.Run(GuidedBattle);
        }

        static void GuidedBattle()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                player.Pets[1] = (3, 3, 0);
                GameObject loginBtn = Program.LoginScene(server.Url, Game.Account).loginBtn;
                Game.Until(() => loginBtn.activeInHierarchy, "the login button did not show");
                GameContext.bootConfig.ignoreGuide = false;
                Program.Click(loginBtn);
                var war = Game.EnterBattle(Game.Loaded("MainCity"), "normalBtn");

                GameObject step = null;
                // The lookup keeps the found object in step so its dialog text can be read. Each
                // guide step is a clone named guideN under the object it points at.
                Game.Until(() => (step = GameObject.Find("WarField/Stage/PetField/SeatTable/guide1(Clone)")) != null, "the battle guide did not show its first step");
                Assert.Equal("拖动宠物合成更强的宠物", step.transform.Find("dialog/Text").GetComponent<Text>().text);
                Assert.Equal(E_Guide.MergePet, GuideMgr.Self.CurGuide);
                // The city is no longer in the scene once the battle has been entered.
                Assert.Null(GameObject.Find("MainCity/treasure"));

                // getPetAiList gives the seated pets. Dragging the second onto the third merges
                // them and moves the server's guide_index to 1. Dragging the third onto
                // RetriveColl sells it and moves guide_index to 2.
                var field = war.GetComponentInChildren<PetField>().getPetAiList();
                Game.Until(() => field.Count == 3, "the pets did not take their seats");
                Game.Drag(field[1].transform.position, field[2].transform.position);
                Game.Until(() => GameObject.Find("WarField/Stage/PetField/retrive/guide2(Clone)") != null, "the merge did not lead to the sale step");
                Assert.Equal("1", player.User["guide_index"]);
                Game.Drag(field[2].transform.position, war.transform.Find("Stage/PetField/RetriveColl").position);
                Game.Until(() => GameObject.Find("WarField/top/guide3(Clone)") != null, "the sale did not lead to the next step");
                Assert.Equal("2", player.User["guide_index"]);
            }
        }

        [Fact]
        public void A_player_left_in_the_guided_battle_resumes_at_its_step_and_is_guided_through_the_hero_altar_a_pet_purchase_and_the_red_packets_to_its_end()
        {
            FreshProgram.Run(GuidedBattleResumed);
        }

        static void GuidedBattleResumed()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                // guide_index 2 means the first two battle steps are finished, so login goes
                // straight into WarField instead of the city and the guide resumes at guide3.
                player.User["guide_index"] = "2";
                player.User["soul"] = "250";
                player.Heroes[20001] = new[] { 1, 1, 1, 1, 1 };
                GameObject loginBtn = Program.LoginScene(server.Url, Game.Account).loginBtn;
                Game.Until(() => loginBtn.activeInHierarchy, "the login button did not show");
                GameContext.bootConfig.ignoreGuide = false;
                Program.Click(loginBtn);
                var war = Game.Loaded("WarField");

                Assert.Equal(E_GameMode.Battle, GameContext.mode);
                Game.Until(() => GameObject.Find("WarField/top/guide3(Clone)") != null, "the guide did not resume at its step");
                // guide3 ends by itself and gives way to guide4. Throughout, the server's
                // guide_index equals the number of the last step finished, and step n+1 is the one
                // showing.
                Game.Until(() => GameObject.Find("WarField/guide4(Clone)") != null, "the timed step did not go on to the hero altar");
                Assert.Equal(E_Guide.OpenHero, GuideMgr.Self.CurGuide);
                Assert.Equal("3", player.User["guide_index"]);
                Assert.Null(GameObject.Find("WarField/top/guide3(Clone)"));

                // While the hero altar step is showing, the bag button does not open the bag.
                Game.Click(war, "bagBtn");
                PlayerLoop.RunFrames(10);
                Assert.Null(UIManager.Self.getUIObj("Bag"));
                // Opening the altar shows guide5 and ends step 4 on the server.
                Game.Click(war, "heroAltarBtn");
                var altar = Game.Window("HeroAltar");
                Game.Until(() => GameObject.Find("HeroAltar/info/guide5(Clone)") != null, "opening the altar did not lead to the deploy step");
                Game.Until(() => player.User["guide_index"] == "4", "the server did not keep the end of opening the altar step");
                // Deploying puts hero 20001 in the first formation slot, and the level-up press
                // raises its first value from 1 to 2.
                Game.Click(altar, "info/btnActHero");
                Game.Until(() => GameObject.Find("HeroAltar/info/guide6(Clone)") != null, "deploying did not lead to the level step");
                Game.Until(() => player.User["guide_index"] == "5" && player.Formation[0] == "20001", "the server did not keep the deploy and the end of its step");
                Game.Press(altar, "info/upHeroBtn", 2);
                Game.Until(() => GameObject.Find("HeroAltar/guide7(Clone)") != null, "the level did not lead to the close step");
                Game.Until(() => player.User["guide_index"] == "6" && player.Heroes[20001][0] == 2, "the server did not keep the level and the end of its step");
                // Closing the altar ends step 7, and the guide turns to BuyPet.
                Game.Click(altar, "closeBtn");
                Game.Until(() => player.User["guide_index"] == "7", "closing the altar did not end its step");
                Assert.Equal(E_Guide.BuyPet, GuideMgr.Self.CurGuide);
                Assert.Null(UIManager.Self.getUIObj("HeroAltar"));

                GameObject buyStep = null;
                Game.Until(() => (buyStep = GameObject.Find("WarField/guide8(Clone)")) != null, "the pet purchase step did not show");
                // Quick buy adds pet 1 on the server; the step is then closed by clicking its own
                // object.
                Game.Click(war, "quickBuyBtn");
                Game.Until(() => player.Pets.ContainsKey(1), "the pet was not bought");
                Game.Click(buyStep, "");
                Game.Until(() => GameObject.Find("WarField/guide9(Clone)") != null, "the purchase did not lead to the red packet step");
                Game.Until(() => player.User["guide_index"] == "8", "the server did not keep the end of the purchase step");
                // Opening the red packets ends step 9. The guide then waits on RewardRed until the
                // kills' spend reaches the first packet, with up to 60 seconds allowed.
                Game.Click(war, "warRedPacketBtn");
                var packets = Game.Window("WarRedPacket");
                Game.Until(() => player.User["guide_index"] == "9", "the server did not keep the end of the red packet step");
                Assert.Equal(E_Guide.RewardRed, GuideMgr.Self.CurGuide);
                Game.Click(packets, "bg/closeBtn");

                GameObject rewardStep = null;
                Game.Until(() => (rewardStep = GameObject.Find("WarField/guide10(Clone)")) != null, "the kills' spend reaching the first red packet did not show its step", 60f);
                Game.Click(rewardStep, "");
                Game.Until(() => player.User["guide_index"] == "10", "the server did not keep the end of the red packet reward step");
                Assert.Equal(E_Guide.GetRed, GuideMgr.Self.CurGuide);

                // Step 11 claims the first packet. Its tip reads as claimable, the claim counts
                // one packet on the server, and the reward's click returns to WarRedPacket before
                // it is closed.
                Game.Until(() => GameObject.Find("WarField/guide11(Clone)") != null, "the red packet claim step did not show");
                Game.Click(war, "warRedPacketBtn");
                packets = Game.Window("WarRedPacket");
                Assert.Equal("点击领取", packets.transform.Find("bg/red1/tip").GetComponent<Text>().text);
                Game.Click(packets, "bg/red1");
                var reward = Game.Window("ResultReward");
                Assert.Equal(1, player.RedPacketsClaimed);
                Game.Until(() => reward.GetComponent<ClickEvent>().enabled, "the reward's click did not come on");
                Game.Click(reward, "");
                Game.Until(() => UIManager.Self.CurWin == "WarRedPacket", "the reward did not close");
                Game.Click(packets, "bg/closeBtn");
                Game.Until(() => player.User["guide_index"] == "11", "closing the red packets did not end the claim step");

                // Casting the first skill ends step 12. Clicking the last step ends the guide at
                // 13, marks it finished and removes guide13.
                Game.Until(() => GameObject.Find("WarField/skills/guide12(Clone)") != null, "the skill step did not show");
                Game.Click(war, "skills/skill1");
                GameObject lastStep = null;
                Game.Until(() => (lastStep = GameObject.Find("WarField/weapon/guide13(Clone)")) != null, "the skill did not lead to the last step");
                Assert.Equal("12", player.User["guide_index"]);
                Game.Click(lastStep, "");
                Game.Until(() => player.User["guide_index"] == "13", "the server did not keep the end of the guide");
                Assert.True(GuideMgr.Self.IsFinishGuide);
                Game.Until(() => GameObject.Find("WarField/weapon/guide13(Clone)") == null, "the last step did not go");
            }
        }

        static void SkipGuide()
        {
            using (var server = Game.Start())
            {
                GameObject loginBtn = Program.LoginScene(server.Url, Game.Account).loginBtn;
                Game.Until(() => loginBtn.activeInHierarchy, "the login button did not show");
                GameContext.bootConfig.ignoreGuide = false;
                Program.Click(loginBtn);
                Game.Loaded("MainCity");
                // Each city guide step carries a skip button cloned under it, which opens a skip
                // dialog.
                Game.Until(() => GameObject.Find("MainCity/treasure/guide101(Clone)/skipBtn(Clone)") != null, "the guide showed no skip button");

                Program.Click(GameObject.Find("MainCity/treasure/guide101(Clone)/skipBtn(Clone)"));
                Game.Until(() => GameObject.Find("skipDialog(Clone)") != null, "the skip dialog did not open");
                // Closing the skip dialog keeps the guide: no changeGuide route reaches the
                // server.
                Program.Click(GameObject.Find("skipDialog(Clone)/bg/closeBtn"));
                Game.Until(() => GameObject.Find("skipDialog(Clone)") == null, "the dialog did not close");
                Assert.DoesNotContain("Index/User/changeGuide", server.Commands);

                PlayerLoop.RunFrames(10);
                Program.Click(GameObject.Find("MainCity/treasure/guide101(Clone)/skipBtn(Clone)"));
                Game.Until(() => GameObject.Find("skipDialog(Clone)") != null, "the skip dialog did not open again");
                // Confirming sends changeGuide, sets the server's guide_index to 11 and pops up a
                // tip.
                Program.Click(GameObject.Find("skipDialog(Clone)/bg/confirmBtn"));
                Game.Until(() => server.Commands.Contains("Index/User/changeGuide"), "the skip was not told to the server");
                Assert.Equal("11", server.Player(Game.Account).User["guide_index"]);
                GameObject tip = null;
                Game.Until(() => (tip = GameObject.Find("PopTip")) != null, "no tip showed");
                Assert.Equal("成功跳过所有引导，所有按钮都开放点击", tip.transform.Find("bg/tips").GetComponent<Text>().text);
            }
        }

        [Fact]
        public void A_skill_shot_s_heading_at_a_right_angle_or_a_negative_one_points_as_just_beside_it()
        {
            foreach (float angle in new[] { 0f, -90f, -180f, -270f })
            {
                // Each right angle from 0 down to -270 is compared with a point 0.01 degrees past
                // it at length 10. A smooth heading moves only about 10 × 0.01 × π/180 ≈ 0.0017
                // there, far under the 0.1 allowed.
                Vector3 at = Functions.mathDirectForAngle(Vector3.zero, angle, 10), beside = Functions.mathDirectForAngle(Vector3.zero, angle + 0.01f, 10);
                Assert.True(Vector3.Distance(at, beside) < 0.1f, angle + " points to " + at + ", just beside it to " + beside);
            }
        }

        [Fact]
        public void Rounding_takes_a_negative_value_to_its_nearest_whole_as_it_does_a_positive_one()
        {
            // MathRound is checked on double, float and long input and returns long: 2.7 gives 3,
            // -2.7 gives -3, -2.2f gives -2, and -3L stays -3. So negatives go to their nearest
            // whole, not always toward or away from zero.
            Assert.Equal(new long[] { 3, -3, -2, -3 }, new[] { Functions.MathRound(2.7), Functions.MathRound(-2.7), Functions.MathRound(-2.2f), Functions.MathRound(-3L) });
        }

        [Fact]
        public void A_hero_s_skill_seat_lights_when_ready_and_its_click_casts_the_skill_and_starts_its_cool_down()
        {
            FreshProgram.Run(HeroSkill);
        }

        static void HeroSkill()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                player.Heroes[20001] = new[] { 1, 1, 1, 1, 1 };
                player.Formation[0] = "20001";
                player.User["common_level"] = "5"; // its monsters outlast the hero's hits and close in on it
                var war = Game.EnterBattle(Game.Login(server), "normalBtn");
                // The ready effect is a clone under the skill seat, and the empty cdText means no
                // cool-down is running.
                Transform seat = war.transform.Find("skills/skill1");
                Game.Until(() => seat.Find("Fx_mrfz_ui_anniu2(Clone)") != null, "the ready skill did not light its seat");
                Assert.Equal("", seat.Find("cdText").GetComponent<Text>().text);

                Monster.Core.HeroAI hero = null;
                // The hero looked for is the player's own, not an NPC, and it has to be attacking
                // before the first cast.
                Game.Until(() => (hero = Battle.heroAIList.Find(h => !h.IsNpc)) != null && hero.CurrentStatus == Monster.Core.BaseAI.STATUS_ATTACK, "the hero met no monster");
                Game.Click(war, "skills/skill1");
                // The first cast starts a cool-down shown as 9 and hides the ready effect.
                Game.Until(() => seat.Find("cdText").GetComponent<Text>().text == "9", "the skill's cool-down did not show");
                Assert.False(seat.Find("Fx_mrfz_ui_anniu2(Clone)").gameObject.activeSelf);

                // A cast lands where the hero stood at its last cast (the first: off the field), so the second cast,
                // with screen shake off, hits the nearest monster within 3 (skill 1001), in the frame after the click.
                Game.Until(() => seat.Find("Fx_mrfz_ui_anniu2(Clone)").gameObject.activeSelf && Battle.monsterAIList.Exists(m => m.Hp > 0
                    && Vector3.Distance(m.transform.position, hero.transform.position) <= 3), "the skill was not ready again with a monster in range");
                Game.Click(war, "skills/skill1");
                // Every monster's hp is noted right after the click, and one frame later at least
                // one of them has to have dropped.
                var before = Battle.monsterAIList.ConvertAll(m => (m, m.Hp));
                PlayerLoop.RunFrames(1);
                Assert.True(before.Exists(b => b.m.Hp < b.Hp), "the cast skill took no hp off a monster");
            }
        }

        static void ModeSelectAndHubs()
        {
            using (var server = Game.Start())
            {
                server.Player(Game.Account).User["gold"] = "5000";
                var city = Game.Login(server);

                // The mode select shows the player's 5000 gold; its back button closes it and
                // makes the city the current window again.
                Game.Click(city, "patternSelectBtn");
                var select = Game.Window("PatternSelect");
                Assert.Equal("5000", select.GetComponent<PatternSelectView>().coins.text);
                Game.Click(select, "backBtn");
                Game.Until(() => UIManager.Self.getUIObj("PatternSelect") == null && UIManager.Self.CurWin == "MainCity", "the mode select did not close");

                // Each entry pairs a city button with the hub window it opens, split at the colon.
                foreach (var hub in new[] { "joyBtn:Joy", "honorBtn:Honor", "luckyBtn:Lucky" })
                {
                    string[] p = hub.Split(':');
                    PlayerLoop.RunFrames(10);
                    Game.Click(city, p[0]);
                    var win = Game.Window(p[1]);
                    Assert.Equal("5000", win.transform.Find("top/coins").GetComponent<Text>().text);
                    // Every ClickEvent in the hub that opens a module has to name a window prefab
                    // that Resources can load from UI/.
                    foreach (var game in win.GetComponentsInChildren<ClickEvent>())
                        Assert.True(game.cmd != E_Cmd.openModule || Resources.Load<GameObject>("UI/" + game.strParam) != null, game.strParam + " has no window");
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

                // At 5000 gold the high mode is refused with a pop-up about gold.
                Game.Click(select, "hightBtn");
                var pop = Game.Window("PopWindow");
                Assert.Equal("金币不足", pop.transform.Find("bg/desc").GetComponent<Text>().text);
                Game.Click(pop, "bg/closeBtn");
                // The pop-up counts as closed whether its window is removed or only hidden.
                Game.Until(() => UIManager.Self.getUIObj("PopWindow") == null || !UIManager.Self.getUIObj("PopWindow").activeSelf, "the pop-up did not close");

                PlayerLoop.RunFrames(10);
                // The red mode is refused too, with a message that stage 5 of the normal mode must
                // be passed first, and the mode stays MainCity.
                Game.Click(select, "redBtn");
                pop = Game.Window("PopWindow");
                Assert.Equal("普通模式需要通过第5关才能开启此模式", pop.transform.Find("bg/desc").GetComponent<Text>().text);
                Assert.Equal(E_GameMode.MainCity, GameContext.mode);
            }
        }
    }
}
