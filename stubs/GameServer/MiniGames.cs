// Stand-in for the game server (not rebuilt): the commands of the mini-games (God, trees, Yaochi, super red packet).
// Where the server picks (fruit, eggs, red packets), it picks from the rows of the client's settings tables
// (003_Monster/Resources/GameConfig/*.k) at random.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;

namespace GameServer
{
    public sealed partial class Account
    {
        /// <summary>Gold spent in each mini-game toward its rank red packets (by the command's folder, e.g. "Tree").</summary>
        public readonly Dictionary<string, long> GameSpend = new Dictionary<string, long>();
        /// <summary>The eggs of each tree ("Tree", "Treelucky") by bet level, and the eggs opened.</summary>
        public readonly Dictionary<string, int[]> Eggs = new Dictionary<string, int[]>();
        public readonly List<Dictionary<string, string>> EggRecords = new List<Dictionary<string, string>>();
    }

    public sealed partial class Server
    {
        static readonly Random pick = new Random();
        static string configRoot;

        /// <summary>The rows of a client settings table (GameConfig/name.k), each by its column names.</summary>
        static List<Dictionary<string, string>> Rows(string table)
        {
            if (configRoot == null)
                for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null && configRoot == null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "003_Monster", "Resources", "GameConfig")))
                        configRoot = Path.Combine(d.FullName, "003_Monster", "Resources", "GameConfig");
            string[] lines = File.ReadAllLines(Path.Combine(configRoot, table + ".k")).Where(l => l.Trim() != "").ToArray();
            string[] names = lines[0].Split('\t');
            return lines.Skip(1).Select(l => l.Split('\t')).Select(v => names.Select((n, i) => (n, i))
                .ToDictionary(c => c.n, c => c.i < v.Length ? v[c.i] : "")).ToList();
        }

        static Dictionary<string, string> Row(string table, string id)
        {
            return Rows(table).FirstOrDefault(r => r.First().Value == id);
        }

        /// <summary>A config row as the client's config models read it: the row's values, its first column as "id".</summary>
        static Dictionary<string, string> ConfigRecord(Dictionary<string, string> row)
        {
            return new Dictionary<string, string>(row) { ["id"] = row.First().Value };
        }

        /// <summary>One of the comma-separated values, by the comma-separated weights beside it.</summary>
        static long Weighted(string values, string weights)
        {
            long[] v = values.Split(',').Select(long.Parse).ToArray();
            int[] w = weights.Split(',').Select(int.Parse).ToArray();
            int r = pick.Next(w.Sum());
            for (int i = 0; i < v.Length; i++) if ((r -= w[i]) < 0) return v[i];
            return v[0];
        }

        static long Long(Dictionary<string, string> d, string key) { return long.TryParse(d[key], out long v) ? v : 0; }

        static Dictionary<string, string> Gold(Account a, long change)
        {
            a.User["gold"] = (Long(a.User, "gold") + change).ToString();
            return new Dictionary<string, string> { ["id"] = a.Id, ["gold"] = a.User["gold"] };
        }

        Dictionary<string, string> Mine(Account a, params (string key, object value)[] values)
        {
            var d = new Dictionary<string, string> { ["id"] = a.Id, ["user_id"] = a.Id };
            foreach (var (key, value) in values) d[key] = value.ToString();
            return d;
        }

        long Spend(Account a, string game) { return a.GameSpend.TryGetValue(game, out long s) ? s : 0; }

        Dictionary<string, object> MiniGames(string cmd, Account player, NameValueCollection f)
        {
            string[] parts = cmd.Split('/');
            if (parts.Length != 3) return null;
            string game = parts[1], act = parts[2];
            switch (game + "/" + act)
            {
                case "Tree/info":
                    return Reply(0, "", TreeInfo(player, game, "dtree_redpack_reward", "CONFIG_TREE_REWARD", "UPDATE_USER_TREE_INFO", "UPDATE_User_TREE_DATARED", "USER_EGG_REWARD_RECORD"));
                case "Tree/reward_result":
                    return TreeSpin(player, game, f["level_id"], "dtree_chip", "dtree_weight", "UPDATE_USER_TREE_INFO", "USER_EGG_REWARD_RECORD", "USER_TREE_REWARD_RESULT", "UPDATE_User_TREE_DATARED");
                case "Tree/swap_red":
                    return SwapRed(player, game, f["red_id"], "dtree_redpack_reward", "UPDATE_User_TREE_DATARED");
            }
            return null;
        }

        (string, Dictionary<string, string>[])[] TreeInfo(Account a, string game, string rewardTable, params string[] keys)
        {
            return new[] {
                Block(keys[0], Rows(rewardTable).Select(ConfigRecord).ToArray()),
                Block(keys[1], Eggs(a, game)),
                Block(keys[2], Mine(a, ("spend_gold", Spend(a, game)))),
                Block(keys[3], a.EggRecords.Where(r => r["game"] == game).ToArray()) };
        }

        Dictionary<string, string> Eggs(Account a, string game)
        {
            if (!a.Eggs.TryGetValue(game, out int[] eggs)) a.Eggs[game] = eggs = new int[7];
            var d = Mine(a);
            for (int lv = 1; lv <= 6; lv++) d["egg_count_" + (100 + lv)] = eggs[lv].ToString();
            return d;
        }

        /// <summary>A tree's spin at a bet level: five fruit from the weight table's rows; the most frequent pays
        /// the bet times its power for that count; each hammer (106) adds an egg of the bet level, and the third
        /// opens it for the bet times a power of dtree_egg_weight.</summary>
        Dictionary<string, object> TreeSpin(Account a, string game, string level, string chipTable, string weightTable,
            string infoKey, string eggKey, string resultKey, string redKey)
        {
            var chip = Row(chipTable, level);
            if (chip == null) return Reply(-2, "no bet level " + level);
            long bet = Long(chip, "goldchip");
            if (Long(a.User, "gold") < bet) return Reply(1001, "gold not enough");
            a.GameSpend[game] = Spend(a, game) + bet;
            var fruit = Rows(weightTable);
            int[] view = Enumerable.Range(0, 5).Select(i => int.Parse(fruit[pick.Next(fruit.Count)].First().Value)).ToArray();
            var most = view.GroupBy(v => v).OrderByDescending(g => g.Count()).First();
            var row = fruit.First(r => r.First().Value == most.Key.ToString());
            float rate = most.Count() >= 2 && row.TryGetValue("power" + most.Count(), out string p) && float.TryParse(p, out float pw) ? pw : 0;
            long viewGold = (long)(bet * rate);
            Eggs(a, game);
            int lv = int.Parse(level), eggTimer = 0;
            long eggGold = 0;
            var blocks = new List<(string, Dictionary<string, string>[])>();
            a.Eggs[game][lv] += view.Count(v => v == 106);
            if (a.Eggs[game][lv] >= 3)
            {
                a.Eggs[game][lv] = 0;
                var eggRows = Rows("dtree_egg_weight");
                eggTimer = int.Parse(eggRows[pick.Next(eggRows.Count)]["power"]);
                eggGold = bet * eggTimer;
                var record = Mine(a, ("id", 1 + a.EggRecords.Count), ("open_date", DateTime.Now.ToString("yyyy-MM-dd HH:mm")),
                    ("reward_timer", eggTimer), ("reward_gold", eggGold), ("egg_type", "egg_count_" + (100 + lv)), ("game", game));
                a.EggRecords.Add(record);
                blocks.Add(Block(eggKey, record));
            }
            blocks.Insert(0, Block("update_user", Gold(a, viewGold + eggGold - bet)));
            blocks.Add(Block(infoKey, Eggs(a, game)));
            if (redKey != null) blocks.Add(Block(redKey, Mine(a, ("spend_gold", Spend(a, game)))));
            blocks.Add(Block(resultKey, Mine(a, ("view", "[" + string.Join(",", view) + "]"),
                ("info", "[{\"item_id\":" + most.Key + ",\"count\":" + most.Count() + ",\"reward_timer\":" + rate + ",\"view_gold\":" + viewGold + "}]"),
                ("normal_view_gold", viewGold), ("all_view_gold", viewGold + eggGold), ("six_count", view.Count(v => v == 106)),
                ("egg_reward_gold", eggGold), ("egg_reward_timer", eggTimer), ("bet_gold", bet), ("bet_rate", 0))));
            return Reply(0, "", blocks.ToArray());
        }

        /// <summary>A rank red packet: the gold spent in the game pays the row's gold_cost for one of its rewards,
        /// added to the player's red packets.</summary>
        Dictionary<string, object> SwapRed(Account a, string game, string redId, string rewardTable, string redKey)
        {
            var row = Row(rewardTable, redId);
            if (row == null) return Reply(-2, "no red packet " + redId);
            long cost = Long(row, "gold_cost");
            if (Spend(a, game) < cost) return Reply(-2, "spend more gold first");
            a.GameSpend[game] = Spend(a, game) - cost;
            a.User["red_gold"] = (Long(a.User, "red_gold") + Weighted(row["reward"], row["weight"])).ToString();
            return Reply(0, "",
                Block("update_user", new Dictionary<string, string> { ["id"] = a.Id, ["red_gold"] = a.User["red_gold"] }),
                Block(redKey, Mine(a, ("spend_gold", Spend(a, game)))));
        }
    }
}
