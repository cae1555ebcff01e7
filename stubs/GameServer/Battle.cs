// Stand-in for the game server (not rebuilt): the commands of the battle (mode select, battle data, kills, weapon level, results, guide:
// its steps and the newbie reward).
// A stage's monsters are made from the client's stage tables (stage_monster row 1 normal, 2 high, 3 red: its
// queue1 ids in turn, nums of them a wave; stage_common's boss at the end of the last normal wave), each
// kill pays as the client counts it: drop_bet per weapon level, less the weapon level spent; dead_gold souls.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace GameServer
{
    public sealed partial class Account
    {
        /// <summary>The monsters of the battle in play by id, as UPDATE_COMMON_MONSTER sends them.</summary>
        public readonly Dictionary<string, Dictionary<string, string>> Monsters = new Dictionary<string, Dictionary<string, string>>();
        public int MonsterCount;
        /// <summary>The gold the battle's kills spent, which unlocks weapon levels (UPDATE_USER_COMMON_RCD_INFO) and, less
        /// what red packets took, fills the red packets (UPDATE_USER_COMMON_KILL_INFO): both come with each settlement.</summary>
        public long Spent;
    }

    public sealed partial class Server
    {
        Dictionary<string, object> Battle(string cmd, Account player, NameValueCollection f)
        {
            if (!player.User.ContainsKey("common_level")) player.User["common_level"] = "1";
            if (!player.User.ContainsKey("allow_max_weapon_level")) player.User["allow_max_weapon_level"] = "100";
            // The battle's requests (a pet bought, a hero raised, a red packet...) carry the kills not yet settled.
            if (f["kill_monster_ids"] != null) Settle(player, f["kill_monster_ids"]);
            switch (cmd)
            {
                case "Index/Common/commondata":
                case "Index/Common/commondata_hight":
                case "Index/Common/commondata_red":
                    string type = cmd.EndsWith("_red") ? "MONSTER_TYPE_RED" : cmd.EndsWith("_hight") ? "MONSTER_TYPE_HIGHT" : "MONSTER_TYPE_NORMAL";
                    player.Monsters.Clear();
                    var stage = Rows("stage_monster")[type == "MONSTER_TYPE_NORMAL" ? 0 : type == "MONSTER_TYPE_HIGHT" ? 1 : 2];
                    string[] ids = stage["queue1"].Split(',');
                    int nums = int.Parse(stage["nums"]), waves = type == "MONSTER_TYPE_NORMAL" ? 3 : 1, n = 0;
                    string boss = Rows("stage_common").FirstOrDefault(r => r["ID"] == player.User["common_level"])?["boss"];
                    // The high mode's boss picks (JoyB): each seat is one of them at the rate (in %) the client sends.
                    string[] picks = (f["super_monster"] ?? "").Split(',', System.StringSplitOptions.RemoveEmptyEntries).Where(p => Row("monster", p) != null).ToArray();
                    double.TryParse(f["rate"], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double rate);
                    for (int wave = 1; wave <= waves; wave++)
                    {
                        int count = nums + (wave == 3 && !string.IsNullOrEmpty(boss) ? 1 : 0);
                        for (int s = 1; s <= count; s++)
                            AddMonster(player, type, s > nums ? boss : picks.Length > 0 && pick.NextDouble() * 100 < rate
                                ? picks[pick.Next(picks.Length)] : ids[n++ % ids.Length], wave, s, s == count);
                    }
                    return Reply(0, "",
                        Block("update_user", new Dictionary<string, string>(player.User)),
                        Block("UPDATE_GAME_CONFIG_GOLD_WEAPON", Rows("gold_weapon").Select(r => new Dictionary<string, string>(r) { ["id"] = r["ID"] }).ToArray()),
                        SpendRecord(player), KillInfoBlock(player), TaskRecordBlock(player), Block("update_user_day_record", DayRecord(player)),
                        Block("UPDATE_COMMON_MONSTER", player.Monsters.Values.Select(m => new Dictionary<string, string>(m)).ToArray()));
                case "Index/Common/reward_result":
                    // Each kill "only_id:weapon_level" comes back with the reward it makes.
                    var results = new List<Dictionary<string, string>>();
                    foreach (var (id, level) in Kills(f["idsdata"]))
                        if (player.Monsters.TryGetValue(id, out var m))
                            results.Add(new Dictionary<string, string>(m) { ["rs_weapon_level"] = level.ToString(), ["rs_reward"] = "1",
                                ["rs_real_spend_gold"] = (level * long.Parse(m["base_consume_gold"])).ToString(),
                                ["rs_reward_view_gold"] = (level * long.Parse(m["drop_timer"])).ToString() });
                    return Reply(0, "", Block("UPDATE_COMMON_MONSTER", results.ToArray()));
                case "Index/Common/reward":
                    Settle(player, f["only_ids"]);
                    return Reply(0, "", Block("update_user", new Dictionary<string, string>(player.User)), SpendRecord(player), KillInfoBlock(player), TaskRecordBlock(player),
                        Block("update_user_day_record", DayRecord(player)));
                case "Index/Common/unlock_weapon_level":
                    // A level unlocks once the kills have spent its lock_gold (a VIP level's weapon_power: at once).
                    var weapon = Rows("gold_weapon").FirstOrDefault(r => r["ID"] == f["unlock_weapon_level"]);
                    if (weapon == null || f["kill_monster_ids"] != null && long.Parse(weapon["lock_gold"]) > player.Spent) return Reply(1004, "not yet");
                    player.User["allow_max_weapon_level"] = weapon["ID"];
                    return Reply(0, "", Block("update_user", new Dictionary<string, string>(player.User)), SpendRecord(player), KillInfoBlock(player));
                case "Index/Common/passcommon":
                    player.User["common_level"] = (int.Parse(player.User["common_level"]) + 1).ToString();
                    return Reply(0, "", Block("update_user", new Dictionary<string, string>(player.User)));
                case "Index/User/new_player_reward":
                    // Once: the gold of the config row newRewardMax (12).
                    if (player.User.TryGetValue("player_reward", out var got) && got != "0") return Reply(1004, "taken");
                    string reward = Rows("config").First(r => r["ID"] == "12")["value"];
                    player.User["player_reward"] = reward;
                    player.User["gold"] = (long.Parse(player.User["gold"]) + long.Parse(reward)).ToString();
                    return Reply(0, "", Block("update_user", new Dictionary<string, string>(player.User)));
                case "Index/User/changeGuide":
                    player.User["guide_index"] = f["guide_index"];
                    return Reply(0, "");
            }
            return null;
        }

        static (string, Dictionary<string, string>[]) SpendRecord(Account player)
        {
            return Block("UPDATE_USER_COMMON_RCD_INFO", new Dictionary<string, string> { ["id"] = player.Id, ["user_id"] = player.Id, ["all_of_spend_gold"] = player.Spent.ToString() });
        }

        /// <summary>The heroes on the seats, as update_user_heros sends them.</summary>
        static void AddMonster(Account player, string type, string monsterId, int wave, int second, bool last)
        {
            var row = Rows("monster").First(r => r["ID"] == monsterId);
            string id = (++player.MonsterCount).ToString();
            player.Monsters[id] = new Dictionary<string, string> {
                ["id"] = id, ["only_id"] = id, ["monster_id"] = monsterId, ["common_type"] = type, ["level"] = player.User["common_level"],
                ["child_level"] = wave.ToString(), ["second"] = second.ToString(), ["is_child_level_last"] = last ? "1" : "0",
                ["base_drop_gold"] = row["gold"], ["drop_timer"] = row["drop_bet"], ["base_consume_gold"] = "1",
                ["drop_soul"] = row["dead_gold"] == "" ? "0" : row["dead_gold"], ["kowing"] = row["kowning"] == "" ? "0" : row["kowning"], ["all_tax_par"] = "0",
                ["game_result"] = MiniGameResult(row["kowning"]), ["bet_drop_item_normal"] = row["bet_drop_item_normal"] == "" ? "0" : row["bet_drop_item_normal"] };
        }

        static IEnumerable<(string, long)> Kills(string list)
        {
            foreach (string kill in (list ?? "").Split(',', System.StringSplitOptions.RemoveEmptyEntries))
                yield return (kill.Split(':')[0], long.Parse(kill.Split(':')[1]));
        }

        /// <summary>Pays the kills "only_id:weapon_level," of monsters in play once each.</summary>
        static void Settle(Account player, string kills)
        {
            foreach (var (id, level) in Kills(kills))
            {
                if (!player.Monsters.TryGetValue(id, out var m)) continue;
                player.Monsters.Remove(id);
                long gold = long.Parse(player.User["gold"]) + level * (long.Parse(m["drop_timer"]) - long.Parse(m["base_consume_gold"]));
                player.User["gold"] = System.Math.Max(0, gold).ToString();
                player.User["soul"] = (long.Parse(player.User["soul"]) + long.Parse(m["drop_soul"])).ToString();
                player.Spent += level * long.Parse(m["base_consume_gold"]);
                player.TaskRecord["kill_monster_count"] = (Num(player.TaskRecord, "kill_monster_count") + 1).ToString();
                player.DayRecord["kill_amount"] = (Num(player.DayRecord, "kill_amount") + 1).ToString();
            }
        }
    }
}
