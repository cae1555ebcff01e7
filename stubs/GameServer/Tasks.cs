// Stand-in for the game server (not rebuilt): the commands of tasks and events (daily, achievement, newcomer and red-packet
// tasks, golden eggs, the lucky wheel, HappyJoy, rewarded videos). Rewards and prizes come from the client's settings rows.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public sealed partial class Account
    {
        /// <summary>Claimed tasks: task id and its type (day, honor, new_happy, RED_DAY_JOY...).</summary>
        public readonly Dictionary<int, string> TasksClaimed = new Dictionary<int, string>();
        /// <summary>Today's counters as update_user_day_record sends them (kill_amount, win_gold_amount...).</summary>
        public readonly Dictionary<string, string> DayRecord = new Dictionary<string, string>();
        /// <summary>The month's counters as UPDATE_TASK_MONTH sends them, and the month's recharge amount.</summary>
        public readonly Dictionary<string, string> MonthRecord = new Dictionary<string, string>();
        public long MonthRecharge;
        /// <summary>The newcomer task record as UPDATE_NEW_PLAYER_TASK_INFO sends it (task_day_index, win_gold...).</summary>
        public readonly Dictionary<string, string> NewPlayerTask = new Dictionary<string, string>();
        /// <summary>The counters as update_user_task_record sends them (kill_monster_count...).</summary>
        public readonly Dictionary<string, string> TaskRecord = new Dictionary<string, string>();
        /// <summary>Activity chests claimed today, by activity value.</summary>
        public readonly List<int> ActivityClaimed = new List<int>();
        /// <summary>Videos watched today: play_count (city), play_fight_count (battle), pet_video_count, special_video_count.</summary>
        public readonly Dictionary<string, int> Videos = new Dictionary<string, int>();
    }

    public sealed partial class Server
    {
        /// <summary>The server's HappyJoy levels as UPDATE_RANK_HAPPY_CONFIG sends them: the day's win to reach, the
        /// places, the red packet.</summary>
        public readonly List<(int goldValue, int nums, string reward)> HappyJoyLevels = new List<(int, int, string)> {
            (10000, 10, "1,112,100"), (100000, 5, "1,112,1000") };
        /// <summary>The broken eggs of all players, newest last: name and reward.</summary>
        readonly List<(string name, string reward)> eggLog = new List<(string, string)>();
        readonly Random taskRandom = new Random();

        static long Num(Dictionary<string, string> d, string key)
        {
            return d.TryGetValue(key, out var v) && long.TryParse(v, out var n) ? n : 0;
        }

        /// <summary>The system settings the login pushes (rows of config_par: video rewards, limits, ad weights), by id.</summary>
        public readonly Dictionary<string, string> SysConfig = Rows("config_par").ToDictionary(r => r["ID"], r => r["value"]);

        /// <summary>What the login sends of these jobs beyond the day record: the system settings, and where the player
        /// has any, claimed tasks, month counters, newcomer tasks and videos.</summary>
        IEnumerable<(string, Dictionary<string, string>[])> TasksAtLogin(Account a)
        {
            yield return Block("UPDATE_GAME_SYS_CONFIG", SysConfig.Select(c => new Dictionary<string, string> { ["id"] = c.Key, ["value"] = c.Value, ["desc"] = "" }).ToArray());
            if (a.TasksClaimed.Count > 0) yield return Block("update_user_task_data", a.TasksClaimed.Keys.Select(t => TaskRecord(a, t)).ToArray());
            if (a.MonthRecord.Count > 0) yield return Block("UPDATE_TASK_MONTH", new Dictionary<string, string>(a.MonthRecord) { ["id"] = a.Id, ["user_id"] = a.Id });
            if (a.MonthRecharge > 0) yield return Block("update_user_month_recharge_amount", new Dictionary<string, string> { ["id"] = a.Id, ["user_id"] = a.Id, ["moutnAmount"] = a.MonthRecharge.ToString() });
            if (a.TaskRecord.Count > 0) yield return TaskRecordBlock(a);
            if (a.NewPlayerTask.Count > 0) yield return Block("UPDATE_NEW_PLAYER_TASK_INFO", new Dictionary<string, string>(a.NewPlayerTask) { ["id"] = a.Id, ["user_id"] = a.Id });
            if (a.Videos.Count > 0) yield return Block("UPDATE_USER_VIDEO_INFO", VideoRecord(a));
        }

        static Dictionary<string, string> DayRecord(Account a)
        {
            return new Dictionary<string, string>(a.DayRecord) { ["id"] = a.Id, ["user_id"] = a.Id,
                ["finish_activity"] = JsonSerializer.Serialize(a.ActivityClaimed.ToDictionary(v => v.ToString(), v => 1)) };
        }

        static (string, Dictionary<string, string>[]) TaskRecordBlock(Account a)
        {
            return Block("update_user_task_record", new Dictionary<string, string>(a.TaskRecord) { ["id"] = a.Id, ["user_id"] = a.Id });
        }

        static Dictionary<string, string> TaskRecord(Account a, int taskId)
        {
            return new Dictionary<string, string> { ["id"] = taskId.ToString(), ["user_id"] = a.Id, ["task_id"] = taskId.ToString(),
                ["task_type"] = a.TasksClaimed[taskId], ["is_get"] = "1", ["is_finish"] = "1", ["reward_date"] = DateTime.Now.ToString("yyyy-MM-dd") };
        }

        static Dictionary<string, string> VideoRecord(Account a)
        {
            var r = a.Videos.ToDictionary(v => v.Key, v => v.Value.ToString());
            r["id"] = a.Id; r["user_id"] = a.Id; r["time_key"] = DateTime.Now.ToString("yyyyMMdd");
            return r;
        }

        /// <summary>Gives the items of a reward string ("kind,item,count;...") and returns the blocks that show
        /// them: the player's record and the changed bag items.</summary>
        static List<(string, Dictionary<string, string>[])> Give(Account a, string reward)
        {
            var items = new List<int>();
            foreach (var part in reward.Split(';', StringSplitOptions.RemoveEmptyEntries))
                Give(a, int.Parse(part.Split(',')[1]), long.Parse(part.Split(',')[2]), items);
            return new List<(string, Dictionary<string, string>[])> { UserBlock(a), ItemBlock(a, items) };
        }

        /// <summary>The table and reward column of each task type the claims name.</summary>
        static readonly Dictionary<string, (string table, string reward)> TaskTables = new Dictionary<string, (string, string)> {
            ["day"] = ("task_day", null), ["honor"] = ("task_chengjiu", "reward_item"), ["new_happy"] = ("task_newhappy", null),
            ["new_reward"] = ("task_newreward", "reward"), ["common"] = ("task_new", null), ["RED_CHEER"] = ("task_recharge", "red_packet"),
            ["RED_MONTH_JOY"] = ("task_redpacket", "red_packet"), ["RED_DAY_JOY"] = ("task_redpacket_day", "red_packet"),
            ["RED_MONTH_LUCKY"] = ("task_redpacket_lucky", "red_packet"), ["RED_DAY_LUCKY"] = ("task_redpacket_day_lucky", "red_packet"),
            ["honor_month"] = ("task_honour_month", "red_packet"), ["honor_day"] = ("task_honour_day", "red_packet"),
            ["RED_DAY_SHUANGFANG"] = ("task_redsuangfang_day", "red_packet"), ["RED_MONTH_SHUANGFANG"] = ("task_redsuangfang_month", "red_packet"),
            ["super_day"] = ("task_goodluck_day", "red_packet"), ["super_month"] = ("task_goodluck_month", "red_packet") };

        Dictionary<string, object> Tasks(string cmd, Account player, NameValueCollection f)
        {
            switch (cmd)
            {
                case "Index/Task/dofinish":
                {
                    if (!TaskTables.TryGetValue(f["task_type"] ?? "", out var t)) return Reply(-2, "unknown task type");
                    var row = Row(t.table, f["task_id"]);
                    if (row == null) return Reply(90100, "no such task");
                    int id = int.Parse(f["task_id"]);
                    if (player.TasksClaimed.ContainsKey(id)) return Reply(90101, "task reward claimed");
                    if (!TaskDone(player, f["task_type"], row)) return Reply(90102, "task not finished");
                    string reward = t.reward != null ? row[t.reward] : row["item1_id"] == "" ? "" : "1," + row["item1_id"] + "," + Item1(player, row)
                        + (Num(row, "item2_id") > 0 ? ";1," + row["item2_id"] + "," + row["item2_num"] : "");
                    player.TasksClaimed[id] = f["task_type"];
                    var blocks = Give(player, reward);
                    blocks.Add(Block("update_user_task_data", TaskRecord(player, id)));
                    if (f["task_type"] == "day")
                    {
                        player.DayRecord["user_activity_val"] = (Num(player.DayRecord, "user_activity_val") + Num(row, "rewards2")).ToString();
                        blocks.Add(Block("update_user_day_record", DayRecord(player)));
                    }
                    if (f["task_type"] == "new_happy")
                    {
                        player.NewPlayerTask["task_day_index"] = (Num(player.NewPlayerTask, "task_day_index") + 1).ToString();
                        player.NewPlayerTask["finish_time_key"] = DateTime.Now.ToString("yyyyMMdd");
                        blocks.Add(Block("UPDATE_NEW_PLAYER_TASK_INFO", new Dictionary<string, string>(player.NewPlayerTask) { ["id"] = player.Id, ["user_id"] = player.Id }));
                    }
                    return Reply(0, "", blocks.ToArray());
                }
                case "Index/Task/dayactivityreward":
                {
                    var row = Row("task_day_reward", f["activity_val"]);
                    if (row == null) return Reply(90103, "no such activity reward");
                    int val = int.Parse(f["activity_val"]);
                    if (player.ActivityClaimed.Contains(val)) return Reply(90104, "activity reward claimed");
                    player.ActivityClaimed.Add(val);
                    var blocks = Give(player, row["reward"]);
                    blocks.Add(Block("update_user_day_record", DayRecord(player)));
                    return Reply(0, "", blocks.ToArray());
                }
                case "Index/Event/egg_break":
                {
                    // Hammers 701-703 (copper, silver, gold) break the egg of ShopWheel type 2-4.
                    int hammer = 699 + int.Parse(f["type"]), num = int.Parse(f["num"]);
                    long have = player.Items.TryGetValue(hammer, out var h) ? h : 0;
                    if (have < num) return Reply(1004, "not enough hammers");
                    player.Items[hammer] = have - num;
                    var picks = Picks(Rows("shop_wheel").First(r => r["type"] == f["type"])["reward2"], num);
                    lock (eggLog) eggLog.Add((player.User["user_name"], string.Join(";", picks)));
                    var blocks = Give(player, string.Join(";", picks));
                    blocks.Add(ItemBlock(player, new[] { hammer }));
                    blocks.Add(Block("update_user_egg_reward", new Dictionary<string, string> { ["id"] = player.Id, ["user_id"] = player.Id,
                        ["hit"] = "[1]", ["reward"] = JsonSerializer.Serialize(picks) }));
                    return Reply(0, "", blocks.ToArray());
                }
                case "Index/Event/turntable":
                {
                    // A spin takes a wheel ticket (item 901) and stops on a prize of ShopWheel row 1.
                    int num = int.Parse(f["num"]);
                    long have = player.Items.TryGetValue(901, out var t) ? t : 0;
                    if (have < num) return Reply(1004, "not enough tickets");
                    player.Items[901] = have - num;
                    var picks = Picks(Row("shop_wheel", "1")["reward2"], num);
                    var blocks = Give(player, string.Join(";", picks));
                    blocks.Add(ItemBlock(player, new[] { 901 }));
                    blocks.Add(Block("update_user_turntable_reward", new Dictionary<string, string> { ["id"] = player.Id, ["user_id"] = player.Id,
                        ["reward"] = JsonSerializer.Serialize(picks) }));
                    return Reply(0, "", blocks.ToArray());
                }
                case "Index/Video/reward":
                {
                    // A watched video: type 1 in the city (reward and daily limit of settings 3 and 4), 2 in battle (5 and 6).
                    bool city = f["type"] == "1";
                    string count = city ? "play_count" : "play_fight_count";
                    player.Videos.TryGetValue(count, out int played);
                    if (played >= long.Parse(SysConfig[city ? "4" : "6"])) return Reply(1004, "no videos left today");
                    player.Videos[count] = played + 1;
                    var blocks = Give(player, SysConfig[city ? "3" : "5"]);
                    blocks.Add(Block("UPDATE_USER_VIDEO_INFO", VideoRecord(player)));
                    return Reply(0, "", blocks.ToArray());
                }
                case "Index/Happy/rank":
                {
                    // The players whose win of the day reached a level, most first, as many as its places.
                    string today = DateTime.Now.ToString("yyyy-MM-dd");
                    var config = HappyJoyLevels.Select((l, i) => new Dictionary<string, string> { ["id"] = (i + 1).ToString(), ["ID"] = (i + 1).ToString(),
                        ["gold_value"] = l.goldValue.ToString(), ["nums"] = l.nums.ToString(), ["item_reward"] = l.reward, ["des"] = "" });
                    var ranks = HappyJoyLevels.SelectMany((l, i) => accounts.Values.Where(a => Num(a.DayRecord, "win_gold_amount") >= l.goldValue)
                        .OrderByDescending(a => Num(a.DayRecord, "win_gold_amount")).Take(l.nums)
                        .Select((a, r) => new Dictionary<string, string> { ["id"] = ((i + 1) * 1000000 + int.Parse(a.Id)).ToString(), ["user_id"] = a.Id,
                            ["open_date"] = today, ["level_type"] = l.goldValue.ToString(), ["rank"] = (r + 1).ToString(), ["is_send_reward"] = "0",
                            ["user_name"] = a.User["user_name"], ["avatar"] = a.User["avatar"], ["head_url"] = a.User["head_url"], ["avatar_border"] = a.User["avatar_border"] }));
                    return Reply(0, "", Block("UPDATE_RANK_HAPPY_CONFIG", config.ToArray()), Block("UPDATE_SUPER_HIGHT_RANK", ranks.ToArray()));
                }
                case "Index/Video/other_reward" when f["type"] == "11":
                {
                    // The video offered for a merge into a new pet (val "0"). The stand-in's own rule: red packets as many as the
                    // level of the player's highest pet, which becomes reward_unlock_pet_id, so merges up to it offer no video.
                    var pet = Rows("pet").LastOrDefault(r => player.Pets.TryGetValue(int.Parse(r["Id"]), out var p) && p.count > 0);
                    player.Videos.TryGetValue("reward_unlock_pet_id", out int unlocked);
                    if (pet == null || int.Parse(pet["Id"]) <= unlocked) return Reply(1004, "no new pet");
                    player.Videos["reward_unlock_pet_id"] = int.Parse(pet["Id"]);
                    var blocks = Give(player, "1,112," + pet["pet_lvl"]);
                    blocks.Add(Block("UPDATE_USER_VIDEO_INFO", VideoRecord(player)));
                    return Reply(0, "", blocks.ToArray());
                }
                case "Index/Video/other_reward" when f["type"] == "14":
                {
                    // The video of a dying monster (its only id in val): soul of settings 14 times the monster's, settings 16 a day.
                    player.Videos.TryGetValue("special_video_count", out int played);
                    if (played >= long.Parse(SysConfig["16"])) return Reply(1004, "no videos left today");
                    if (!player.Monsters.TryGetValue(f["val"] ?? "", out var monster)) return Reply(-2, "no such monster");
                    player.Videos["special_video_count"] = played + 1;
                    var blocks = Give(player, "1,102," + long.Parse(SysConfig["14"]) * Num(monster, "drop_soul"));
                    blocks.Add(Block("UPDATE_USER_VIDEO_INFO", VideoRecord(player)));
                    return Reply(0, "", blocks.ToArray());
                }
                case "Index/Event/egg_index":
                    lock (eggLog)
                        return Reply(0, "", Block("update_user_egg_log", new Dictionary<string, string> { ["id"] = player.Id, ["user_id"] = player.Id,
                            ["log"] = JsonSerializer.Serialize(eggLog.AsEnumerable().Reverse().Select(e => new Dictionary<string, string> { ["user_name"] = e.name, ["egg_reward"] = e.reward })) }));
            }
            return null;
        }

        /// <summary>The record and field of the count each task type (with its achieve_condition_type, and a kill's target)
        /// is measured by, as the client reads it (UserTaskModel.getTaskInfo).</summary>
        static readonly Dictionary<string, string> TaskCounts = new Dictionary<string, string> {
            ["day 6"] = "day common_pass_c", ["day 4"] = "day strong_count", ["day 5"] = "day uplevel_count", ["day 7 12001"] = "day kill_t1",
            ["day 7 12005"] = "day kill_t2", ["day 7 12006"] = "day kill_t3", ["day 8"] = "day kill_amount", ["day 9"] = "day item_user_count",
            ["day 11"] = "day redbag_plate", ["day 12"] = "day buy_pet_count", ["day 15"] = "day win_gold_amount",
            ["honor 8"] = "task kill_monster_count", ["honor 9"] = "task item_user_count", ["common 8"] = "task kill_monster_count",
            ["common 23"] = "task kill_monster_common_c", ["new_happy 23"] = "new pass_common_level", ["new_happy 17"] = "new forge_get_count",
            ["new_happy 15"] = "new win_gold", ["new_happy 30"] = "new invite_count", ["new_happy 31"] = "new lucky_win_gold",
            ["new_happy 32"] = "new swap_red_count", ["RED_MONTH_JOY"] = "month win_gold_amount", ["RED_DAY_JOY"] = "day win_gold_amount",
            ["RED_MONTH_LUCKY"] = "month lucky_win_gold_amount", ["RED_DAY_LUCKY"] = "day win_gold_amount_from_lucky",
            ["honor_month"] = "month honor_win_gold_amount", ["honor_day"] = "day win_gold_amount_from_honor",
            ["RED_DAY_SHUANGFANG"] = "day shuangfang_spend", ["RED_MONTH_SHUANGFANG"] = "month shuangfang_spend",
            ["super_day"] = "day spend_gold_from_super", ["super_month"] = "month spend_gold_from_super" };

        /// <summary>Whether a task row is finished as the client shows it, from the records the server sends.</summary>
        static bool TaskDone(Account a, string type, Dictionary<string, string> row)
        {
            string cond = row.GetValueOrDefault("achieve_condition_type", "");
            string key = string.Join(" ", new[] { type, cond, cond == "7" ? row["achieve_condition_param1s"] : "" }.Where(k => k != ""));
            var heroes = a.Heroes.Values;
            long have;
            switch (key)
            {
                case "new_reward": case "day 1": case "day 2": return true; // one of one; the share, which the device keeps
                case "RED_CHEER": return a.MonthRecharge >= Num(row, "recharge");
                case "honor 21": have = heroes.Count; break;
                case "honor 22": have = heroes.Sum(h => h[0]); break;
                case "honor 23": have = Num(a.User, "common_level"); break;
                case "honor 24": have = heroes.Sum(h => h[1] + h[2] + h[3] + h[4]); break;
                case "common 20": have = heroes.Select(h => h[0]).DefaultIfEmpty().Max(); break;
                default:
                    if (!TaskCounts.TryGetValue(key, out var at)) return false;
                    string[] r = at.Split(' ');
                    have = Num(r[0] == "day" ? a.DayRecord : r[0] == "month" ? a.MonthRecord : r[0] == "task" ? a.TaskRecord : a.NewPlayerTask, r[1]);
                    break;
            }
            return have >= Num(row, row.ContainsKey("total_gold") ? "total_gold" : "achieve_condition_param2s");
        }

        /// <summary>Picks num entries of a reward list of the settings ("kind,item,count;..."), at random.</summary>
        List<string> Picks(string rewards, int num)
        {
            string[] all = rewards.Split(';');
            return Enumerable.Range(0, num).Select(_ => all[taskRandom.Next(all.Length)]).ToList();
        }

        /// <summary>A daily task's first reward: the stage's queue2 times reward_fate, plus item1_num.</summary>
        static long Item1(Account a, Dictionary<string, string> row)
        {
            if (!row.ContainsKey("reward_fate")) return Num(row, "item1_num");
            var stage = Row("stage_common", Math.Max(1, Num(a.User, "common_level")).ToString());
            return Num(stage, "queue2") * Num(row, "reward_fate") + Num(row, "item1_num");
        }
    }
}
