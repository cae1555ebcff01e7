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
        /// <summary>The gold won in each mini-game (its win less its bets).</summary>
        public readonly Dictionary<string, long> GameWin = new Dictionary<string, long>();
        /// <summary>The lucky tree's recharge bonus: today's recharge (paid only by a test's own call), the rewards claimed.</summary>
        public int DayRecharge;
        public readonly List<string> RechargeClaimed = new List<string>();
        /// <summary>The super red packet of each game (E_SuperRedType: 1 chick fruit, 2 super fruit, 3 lucky tree):
        /// the gold spent toward its next box.</summary>
        public readonly long[] SuperRedSpend = new long[4];
        /// <summary>The win of each God game's last draw ("God", "Honorgod") that a special call may multiply.</summary>
        public readonly Dictionary<string, long> GodWin = new Dictionary<string, long>();
        /// <summary>The bet level of each God game's last draw.</summary>
        public readonly Dictionary<string, string> GodLevel = new Dictionary<string, string>();
        /// <summary>Yaochi's record (USER_JOYDESTORY_INFO): the last bets and win.</summary>
        public readonly Dictionary<string, string> Yaochi = new Dictionary<string, string>();
    }

    public sealed partial class Server
    {
        static readonly Random pick = new Random();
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
                    return TreeSpin(player, game, f["level_id"], "dtree_chip", "dtree_weight", "UPDATE_USER_TREE_INFO", "USER_EGG_REWARD_RECORD", "USER_TREE_REWARD_RESULT",
                        bet => Block("UPDATE_User_TREE_DATARED", Mine(player, ("spend_gold", Spend(player, game)))));
                case "Tree/swap_red":
                    return SwapRed(player, game, f["red_id"], "dtree_redpack_reward", "UPDATE_User_TREE_DATARED");
                case "Treelucky/reward_result":
                    return TreeSpin(player, game, f["level_id"], "goodluck_dtree_chip", "goodluck_dtree_weight", "UPDATE_LUCKY_TREE_INFO", "LUCKY_EGG_REWARD_RECORD", "LUCKY_TREE_REWARD_RESULT",
                        bet => { player.SuperRedSpend[3] += bet; return Block("UPDATE_SUPER_TREE_RED", SuperRed(player, 3)); });
                case "Treelucky/betinfo":
                    long pool;
                    lock (accounts) pool = accounts.Values.Sum(x => Spend(x, game));
                    return Reply(0, "", Block("UPDATE_LUCKY_TREE_BET", new Dictionary<string, string> { ["id"] = "1", ["name"] = game, ["bet_val"] = pool.ToString() }),
                        Block("UPDATE_LUCKY_TREE_BET_RANK"));
                case "Treelucky/getRechargeInfo":
                    return Reply(0, "", Block("UPDATE_LUCKY_TREE_RECHARGE", Recharge(player)));
                case "Treelucky/getReward":
                    string id = f["reward_id"];
                    var reward = Row("goodluck_dtree_recharge", id);
                    if (reward == null || player.RechargeClaimed.Contains(id) || !Finished(player, reward)) return Reply(-2, "bonus not reached");
                    player.RechargeClaimed.Add(id);
                    return Reply(0, "", Block("update_user", RedGold(player, Long(reward, "reward"))), Block("UPDATE_LUCKY_TREE_RECHARGE", Recharge(player)));
                case "Joydestory/info":
                    return Reply(0, "", YaochiInfo(player));
                case "Joydestory/reward_result":
                    return Yaochi(player, Enumerable.Range(1, 5).Select(k => f["item_" + k + "_level"]).ToArray());
                case "God/betinfo":
                case "Honorgod/info":
                    return Reply(0, "", GodInfo(player, game));
                case "God/reward":
                case "Honorgod/reward":
                    return GodDraw(player, game, f["gold_level"]);
                case "God/nextreward":
                case "Honorgod/nextreward":
                    return GodNext(player, game);
                case "God/endreward":
                case "Honorgod/endreward":
                    // The win is taken as it is: no special call on it any more.
                    player.GodWin[game] = 0;
                    return Reply(0, "", Block(GodKeys[game][0], GodData(player, game)));
                case "Honorgod/swap_red":
                    return SwapRed(player, game, f["red_id"], "honour_call_reward", "UPDATE_User_Honor_God_DataRed");
                case "Fruitsuper/getRedReward":
                    int type = int.Parse(f["type"]), level = int.Parse(f["reward_level"]);
                    string[] tables = { null, "goodluck_chickfriut_reward", "goodluck_superfriut_reward", "goodluck_dtree_redpack_reward" };
                    if (type < 1 || type > 3 || level < 1 || level > SuperRedLevel(player, type, tables[type])) return Reply(-2, "box not full");
                    var box = Rows(tables[type])[level - 1];
                    player.SuperRedSpend[type] = 0;
                    return Reply(0, "", Block("update_user", RedGold(player, Weighted(box["reward"], box["weight"]))), Block("UPDATE_SUPER_TREE_RED", SuperRed(player, type)));
            }
            return null;
        }

        (string, Dictionary<string, string>[])[] YaochiInfo(Account a)
        {
            long pool;
            lock (accounts) pool = accounts.Values.Sum(x => Spend(x, "Joydestory"));
            if (!a.Yaochi.ContainsKey("id")) foreach (var kv in Mine(a)) a.Yaochi[kv.Key] = kv.Value;
            return new[] { Block("USER_JOYDESTORY_INFO", new Dictionary<string, string>(a.Yaochi)),
                Block("UPDATE_JOY_DESTORY_BET", new Dictionary<string, string> { ["id"] = "1", ["name"] = "Joydestory", ["bet_val"] = pool.ToString() }),
                Block("UPDATE_USER_JOY_DESTORY_BET_REWARD_DATA") };
        }

        /// <summary>Yaochi: a bet of xiao_chip for each of the five pieces; an 8x8 board of xiao_weight's pieces;
        /// each group of three or more alike (side by side) pays its piece's bet times the power of its size.</summary>
        Dictionary<string, object> Yaochi(Account a, string[] levels)
        {
            var chips = levels.Select(l => Row("xiao_chip", l)).ToArray();
            if (chips.Any(c => c == null)) return Reply(-2, "no such bet");
            long[] bets = chips.Select(c => Long(c, "gold_bet")).ToArray();
            if (bets.Sum() == 0 || Long(a.User, "gold") < bets.Sum()) return Reply(1001, "gold not enough");
            var pieces = Rows("xiao_weight");
            int[] board = Enumerable.Range(0, 64).Select(i => int.Parse(pieces[pick.Next(pieces.Count)]["ID"])).ToArray();
            var seen = new bool[64];
            var groups = new List<string>();
            var rewards = new List<string>();
            long win = 0;
            for (int i = 0; i < 64; i++)
            {
                if (seen[i]) continue;
                var group = new List<int>();
                var open = new Stack<int>(new[] { i });
                seen[i] = true;
                while (open.Count > 0)
                {
                    int c = open.Pop();
                    group.Add(c);
                    foreach (int n in new[] { c - 8, c + 8, c % 8 > 0 ? c - 1 : -1, c % 8 < 7 ? c + 1 : -1 })
                        if (n >= 0 && n < 64 && !seen[n] && board[n] == board[i]) { seen[n] = true; open.Push(n); }
                }
                if (group.Count < 3) continue;
                var piece = pieces.First(r => r["ID"] == board[i].ToString());
                long gold = (long)(bets[(board[i] - 1) % 5] * float.Parse(piece["power" + Math.Min(group.Count, 8)]));
                win += gold;
                rewards.Add("\"" + rewards.Count + "\":{\"item_id\":" + board[i] + ",\"line_count\":" + group.Count + ",\"reward_gold\":" + gold + ",\"bet_rate\":0}");
                groups.Add("[" + string.Join(",", group.Select((c, o) => "{\"row_index\":" + c / 8 + ",\"col_index\":" + c % 8 + ",\"order_id\":" + o
                    + ",\"item_id\":" + board[c] + ",\"row_col\":\"" + c / 8 + "_" + c % 8 + "\"}")) + "]");
            }
            a.GameSpend["Joydestory"] = Spend(a, "Joydestory") + bets.Sum();
            a.GameWin["Joydestory"] = (a.GameWin.TryGetValue("Joydestory", out long won) ? won : 0) + win - bets.Sum();
            YaochiInfo(a);
            for (int k = 0; k < 5; k++) a.Yaochi["item_" + (k + 1) + "_level"] = levels[k];
            a.Yaochi["all_view_reward_gold"] = win.ToString();
            a.Yaochi["all_of_spend"] = Spend(a, "Joydestory").ToString();
            return Reply(0, "", Block("update_user", Gold(a, win - bets.Sum())), YaochiInfo(a)[0],
                Block("USER_JOYDESTORY_RESULT", Mine(a, ("id", 1),
                    ("init_items", "[" + string.Join(",", Enumerable.Range(0, 8).Select(r => "[" + string.Join(",", board.Skip(r * 8).Take(8)) + "]")) + "]"),
                    ("destory_items", "[" + string.Join(",", groups) + "]"), ("before_destory_move_items", "[]"),
                    ("rewards", "{" + string.Join(",", rewards) + "}"))));
        }

        /// <summary>Each God game's tables (bet, cards, powers, special call cards) and message keys (data, first draw,
        /// special call, pool, winners, their bets).</summary>
        static readonly Dictionary<string, string[]> GodTables = new Dictionary<string, string[]> {
            ["God"] = new[] { "call_bet", "call_icon", "call_power", "call_boss_icon" },
            ["Honorgod"] = new[] { "honour_call_bet", "honour_call_icon", "honour_call_power", "call_boss_icon" } };
        static readonly Dictionary<string, string[]> GodKeys = new Dictionary<string, string[]> {
            ["God"] = new[] { "update_user_god_data", "UPDATE_USER_GOD_FIRST_REWARD_RESULT", "update_user_god_next_reward_result", "update_user_god_bet",
                "UPDATE_USER_GOD_LIMIT_RANK", "update_user_god_bet_reward_data" },
            ["Honorgod"] = new[] { "UPDATE_USER_HONOR_GOD_DATA", "UPDATE_USER_HONOR_GOD_FIRST_REWARD_RESULT", "UPDATE_USER_HONOR_GOD_NextREWARD_RESULT",
                "UPDATE_USER_HONOR_GOD_BET", "UPDATE_USER_HONOR_GOD_LIMIT_RANK", "update_user_honor_god_bet_reward_data" } };
        /// <summary>The cards of a God game's draw (as many as its window turns).</summary>
        static readonly Dictionary<string, int> GodCards = new Dictionary<string, int> { ["God"] = 9, ["Honorgod"] = 20 };

        Dictionary<string, string> GodData(Account a, string game)
        {
            long win = a.GodWin.TryGetValue(game, out long w) ? w : 0;
            return Mine(a, ("all_spend_gold", Spend(a, game)), ("all_reward_gold", a.GameWin.TryGetValue(game, out long g) ? g : 0),
                ("unreward_gold", 0), ("before_win_gold", win), ("current_level", 1));
        }

        (string, Dictionary<string, string>[])[] GodInfo(Account a, string game)
        {
            long pool;
            lock (accounts) pool = accounts.Values.Sum(x => Spend(x, game));
            var info = new[] { Block(GodKeys[game][0], GodData(a, game)),
                Block(GodKeys[game][3], new Dictionary<string, string> { ["id"] = "1", ["name"] = game, ["bet_val"] = pool.ToString() }), Block(GodKeys[game][4]), Block(GodKeys[game][5]) };
            return game == "God" ? info : new[] { Block("CONFIG_HONOR_GOD_REWARD", Rows("honour_call_reward").Select(ConfigRecord).ToArray()),
                Block("UPDATE_User_Honor_God_DataRed", Mine(a, ("spend_gold", Spend(a, game)))) }.Concat(info).ToArray();
        }

        /// <summary>A God game's draw: nine or twenty cards of its card table; each god card (the first five) pays the bet times
        /// its power; the win waits for a special call to multiply it.</summary>
        Dictionary<string, object> GodDraw(Account a, string game, string level)
        {
            string[] t = GodTables[game];
            var bet = Row(t[0], level);
            if (bet == null) return Reply(-2, "no bet level " + level);
            long cost = Long(bet, "gold_bet");
            if (Long(a.User, "gold") < cost) return Reply(1001, "gold not enough");
            var cards = Rows(t[1]);
            int[] view = Enumerable.Range(0, GodCards[game]).Select(i => int.Parse(cards[pick.Next(cards.Count)]["ID"])).ToArray();
            int[] gods = Enumerable.Range(0, view.Length).Where(i => view[i] <= 5).ToArray();
            long win = gods.Sum(i => cost * Long(Row(t[2], view[i].ToString()), "power"));
            a.GameSpend[game] = Spend(a, game) + cost;
            a.GameWin[game] = (a.GameWin.TryGetValue(game, out long won) ? won : 0) + win - cost;
            a.GodWin[game] = win;
            a.GodLevel[game] = level;
            return Reply(0, "", Block("update_user", Gold(a, win - cost)), Block(GodKeys[game][0], GodData(a, game)),
                Block(GodKeys[game][1], Mine(a, ("view", "[" + string.Join(",", view) + "]"), ("gods_index", "[" + string.Join(",", gods) + "]"),
                    ("all_reward_view_gold", win), ("view_gold", win), ("spend_gold", cost), ("timer", 0))),
                Block(game == "God" ? GodKeys[game][0] : "UPDATE_User_Honor_God_DataRed", game == "God" ? GodData(a, game) : Mine(a, ("spend_gold", Spend(a, game)))));
        }

        /// <summary>Picks the special call's card; a test may seed it.</summary>
        public Random CallRandom = new Random();

        /// <summary>A special call: one card of the special call table multiplies the last draw's win by its power
        /// (0 takes it back); the power 99999, the jackpot (GameResManager.showGodCardResult), keeps the win and adds
        /// the pool's share of the draw's bet row (gold_jackpot %, as GodInfo shows it).</summary>
        Dictionary<string, object> GodNext(Account a, string game)
        {
            long win = a.GodWin.TryGetValue(game, out long w) ? w : 0;
            if (win <= 0) return Reply(-2, "no win to call on");
            var cards = Rows(GodTables[game][3]);
            var card = cards[CallRandom.Next(cards.Count)];
            long power = Long(card, "power"), pool = accounts.Values.Sum(x => Spend(x, game));
            float rate = power == 99999 ? float.Parse(Row(GodTables[game][0], a.GodLevel[game])["gold_jackpot"]) : 0;
            long jackpot = (long)(pool * rate / 100), total = (power == 99999 ? win : win * power) + jackpot;
            a.GodWin[game] = 0;
            a.GameWin[game] += total - win;
            return Reply(0, "", Block("update_user", Gold(a, total - win)), Block(GodKeys[game][0], GodData(a, game)),
                Block(GodKeys[game][2], Mine(a, ("reward_item", card["ID"]), ("all_normal_gold", win), ("all_reward_view_gold", total),
                    ("all_real_reward_gold", total), ("all_bet_gold", jackpot), ("bet_rate", rate))));
        }

        static Dictionary<string, string> RedGold(Account a, long add)
        {
            a.User["red_gold"] = (Long(a.User, "red_gold") + add).ToString();
            return new Dictionary<string, string> { ["id"] = a.Id, ["red_gold"] = a.User["red_gold"] };
        }

        bool Finished(Account a, Dictionary<string, string> row)
        {
            return a.DayRecharge >= Long(row, "recharge") && (a.GameWin.TryGetValue("Treelucky", out long w) ? w : 0) >= Long(row, "win_gold");
        }

        Dictionary<string, string> Recharge(Account a)
        {
            return Mine(a, ("win_gold", a.GameWin.TryGetValue("Treelucky", out long w) ? w : 0), ("day_recharge", a.DayRecharge),
                ("reward_ids", string.Join(",", a.RechargeClaimed)),
                ("finish_ids", string.Join(",", Rows("goodluck_dtree_recharge").Where(r => Finished(a, r)).Select(r => r["ID"]))));
        }

        /// <summary>The boxes a super red packet has filled: the reward rows whose gold_cost the gold spent reaches.</summary>
        int SuperRedLevel(Account a, int type, string table)
        {
            return Math.Min(3, Rows(table).Count(r => Long(r, "gold_cost") <= a.SuperRedSpend[type]));
        }

        /// <summary>The login answer's blocks of the mini-games: the super red packets and the God records the game windows
        /// read at open.</summary>
        IEnumerable<(string, Dictionary<string, string>[])> MiniGamesLogin(Account a)
        {
            yield return Block("UPDATE_SUPER_TREE_RED", SuperRed(a, 1), SuperRed(a, 2), SuperRed(a, 3));
            yield return Block(GodKeys["God"][0], GodData(a, "God"));
            yield return Block(GodKeys["Honorgod"][0], GodData(a, "Honorgod"));
        }

        Dictionary<string, string> SuperRed(Account a, int type)
        {
            string[] tables = { null, "goodluck_chickfriut_reward", "goodluck_superfriut_reward", "goodluck_dtree_redpack_reward" };
            return new Dictionary<string, string> { ["id"] = type.ToString(), ["type"] = type.ToString(),
                ["spend_gold"] = a.SuperRedSpend[type].ToString(), ["reward_level"] = SuperRedLevel(a, type, tables[type]).ToString() };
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
            string infoKey, string eggKey, string resultKey, Func<long, (string, Dictionary<string, string>[])> spent)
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
            a.GameWin[game] = (a.GameWin.TryGetValue(game, out long won) ? won : 0) + viewGold + eggGold - bet;
            blocks.Insert(0, Block("update_user", Gold(a, viewGold + eggGold - bet)));
            blocks.Add(Block(infoKey, Eggs(a, game)));
            blocks.Add(spent(bet));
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
