// Stand-in for the game server (not rebuilt): the commands of the slot games (Fruit1Green, HonorFruit, Fruit3Green, Fruit4Green, Fruit5Green).
// A spin ("<game>/reward" {gold_level, line_count}) takes line_count x gold_bet of the bet row (nothing while
// free spins remain), picks each of the 15 cells at random from the game's power rows, pays each of the first
// line_count lines of the line rows whose first symbols repeat (gold_bet x power<n> of that symbol's row),
// and adds rate1 % of the stake to the game's pool. HonorFruit's and Fruit3Green's stakes also count toward
// their rank red packets (info, swap_red {red_id}: the reward rows, as the mini-games' trees); Fruit4Green's and
// Fruit5Green's fill their super red packets (as the lucky tree's).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    /// <summary>One player's state in one slot game.</summary>
    public sealed class SlotState
    {
        public int FreeCount;
        public long Pool, Spent, Won, LastWin;
        public List<int> LastView = new List<int>();
    }

    public sealed partial class Account
    {
        /// <summary>The slot games' state by game ("Fruit", "Honorfruit", ...).</summary>
        public readonly Dictionary<string, SlotState> SlotGames = new Dictionary<string, SlotState>();
        /// <summary>The gold the slots paid out today (the day record's win_gold_amount).</summary>
        public long SlotWinToday;

        public SlotState Slot(string game)
        {
            if (!SlotGames.TryGetValue(game, out var s)) SlotGames[game] = s = new SlotState();
            return s;
        }
    }

    public sealed partial class Server
    {
        /// <summary>A slot game: its tables (file name stems under GameConfig) and the message keys its models read.</summary>
        sealed class SlotGame
        {
            public string Bet, Line, Power, Data, Reward, Pool, PoolWinners;
            /// <summary>The rank red packets: the player's spend toward them and their rows (HonorFruit, Fruit3Green).</summary>
            public string Red, RedRows, RedConfig;
            /// <summary>The super red packet the stakes fill (E_SuperRedType: 1 Fruitgoodlucky, 2 Fruitsuper), else 0.</summary>
            public int SuperRed;
        }

        static readonly Dictionary<string, SlotGame> SlotGamesByPath = new Dictionary<string, SlotGame>
        {
            ["Fruit"] = new SlotGame { Bet = "friut_bet", Line = "friut_line", Power = "friut_power",
                Data = "update_user_fruit_data", Reward = "update_user_fruit_reward_data",
                Pool = "update_user_fruit_bet", PoolWinners = "update_user_fruit_bet_reward_data" },
            ["Honorfruit"] = new SlotGame { Bet = "honour_friut_bet", Line = "honour_friut_line", Power = "honour_friut_power",
                Data = "UPDATE_USER_HONOR_FRUIT_DATA", Reward = "UPDATE_USER_HONOR_FRUIT_REWARD_DATA",
                Pool = "UPDATE_USER_HONOR_FRUIT_BET", PoolWinners = "UPDATE_USER_HONOR_FRUIT_BET_REWARD_DATA",
                Red = "UPDATE_User_Honor_Fruit_DataRed", RedRows = "honour_friut_reward", RedConfig = "CONFIG_HONOR_FRUIT_REWARD" },
            ["Luckyfruit"] = new SlotGame { Bet = "lucky_friut_bet", Line = "lucky_friut_line", Power = "lucky_friut_power",
                Data = "UPDATE_USER_LUCKY_FRUIT_DATA", Reward = "UPDATE_USER_LUCKY_FRUIT_REWARD_DATA",
                Pool = "UPDATE_USER_LUCKY_FRUIT_BET", PoolWinners = "UPDATE_USER_LUCKY_FRUIT_BET_REWARD_DATA",
                Red = "UPDATE_User_Lucky_Fruit_DataRed", RedRows = "lucy_friut_reward", RedConfig = "CONFIG_LUCKY_FRUIT_REWARD" },
            ["Fruitgoodlucky"] = new SlotGame { Bet = "goodluck_chickfriut_bet", Line = "goodluck_chickfriut_line", Power = "goodluck_chickfriut_power",
                Data = "UPDATE_GOOD_LUCKY_DATA", Reward = "UPDATE_GOOD_LUCKY_REWARD_DATA",
                Pool = "UPDATE_GOOD_LUCKY_FRUIT_BET", PoolWinners = "UPDATE_GOOD_LUCKY_BET_REWARD_DATA", SuperRed = 1 },
            ["Fruitsuper"] = new SlotGame { Bet = "goodluck_superfriut_bet", Line = "goodluck_superfriut_line", Power = "goodluck_superfriut_power",
                Data = "UPDATE_SUPER_LUCKY_DATA", Reward = "UPDATE_SUPER_LUCKY_REWARD_DATA",
                Pool = "UPDATE_SUPER_LUCKY_FRUIT_BET", PoolWinners = "UPDATE_SUPER_LUCKY_BET_REWARD_DATA", SuperRed = 2 },
        };

        /// <summary>Picks the reels; a test may seed it.</summary>
        public Random SlotRandom = new Random();

        Dictionary<string, object> Slots(string cmd, Account player, NameValueCollection f)
        {
            string[] parts = cmd.Split('/');
            if (parts.Length != 3 || !SlotGamesByPath.TryGetValue(parts[1], out var game)) return null;
            SlotState state = player.Slot(parts[1]);
            switch (parts[2])
            {
                case "reward": return SlotSpin(game, parts[1], player, state, f);
                case "betinfo":
                    return Reply(0, "", SlotPoolBlock(game, state), Block(game.PoolWinners));
                case "info":
                    if (game.Red == null) return null;
                    return Reply(0, "", SlotRedBlock(game, parts[1], player, state), Block(game.RedConfig, Rows(game.RedRows).Select(ConfigRecord).ToArray()));
                case "swap_red":
                    return game.Red == null ? null : SwapRed(player, parts[1], f["red_id"], game.RedRows, game.Red);
            }
            return null;
        }

        Dictionary<string, object> SlotSpin(SlotGame game, string path, Account player, SlotState state, NameValueCollection f)
        {
            int level = int.Parse(f["gold_level"] ?? "0"), lines = int.Parse(f["line_count"] ?? "0");
            var bet = Rows(game.Bet).FirstOrDefault(r => r["ID"] == level.ToString());
            var lineRows = Rows(game.Line);
            if (bet == null || lines < 1 || lines > lineRows.Count) return Reply(-2, "bad bet");
            long goldBet = long.Parse(bet["gold_bet"]);
            bool free = state.FreeCount > 0;
            long cost = free ? 0 : goldBet * lines;
            long gold = long.Parse(player.User["gold"]);
            if (gold < cost) return Reply(-2, "not enough gold");
            if (free) state.FreeCount--;

            var power = Rows(game.Power);
            var view = Enumerable.Range(0, 15).Select(_ => int.Parse(power[SlotRandom.Next(power.Count)]["ID"])).ToList();
            var rewards = new List<Dictionary<string, object>>();
            long won = 0;
            for (int i = 0; i < lines; i++)
            {
                int[] cells = lineRows[i]["line_rule"].Split(',').Select(int.Parse).ToArray();
                int first = view[cells[0] - 1], n = 1;
                while (n < cells.Length && view[cells[n] - 1] == first) n++;
                var row = power.First(r => r["ID"] == first.ToString());
                if (n < 2 || !row.TryGetValue("power" + n, out var p) || !(float.TryParse(p, out float rate) && rate > 0)) continue;
                long lineGold = (long)(goldBet * rate);
                won += lineGold;
                rewards.Add(new Dictionary<string, object> { ["bet_rate"] = rate, ["line_count"] = n, ["gold_timer"] = rate,
                    ["base_gold"] = goldBet, ["line_rule_id"] = int.Parse(lineRows[i]["ID"]) });
            }
            gold = gold - cost + won;
            player.User["gold"] = gold.ToString();
            state.Pool += cost * long.Parse(bet.TryGetValue("rate1", out var r1) && r1 != "" ? r1 : "0") / 100;
            state.Spent += cost;
            if (game.Red != null) player.GameSpend[path] = Spend(player, path) + cost;
            state.Won += won;
            state.LastWin = won;
            state.LastView = view;
            player.SlotWinToday += won;
            string id = player.Id;
            var blocks = new List<(string, Dictionary<string, string>[])> {
                Block("update_user", new Dictionary<string, string> { ["id"] = id, ["gold"] = gold.ToString() }),
                SlotDataBlock(game, id, state),
                Block(game.Reward, new Dictionary<string, string> { ["id"] = id, ["free_count"] = state.FreeCount.ToString(),
                    ["normal_reward_gold"] = won.ToString(), ["all_view_reward_gold"] = won.ToString(),
                    ["all_real_reward_gold"] = won.ToString(), ["all_spend_gold"] = cost.ToString(),
                    ["reward"] = JsonSerializer.Serialize(rewards), ["view"] = JsonSerializer.Serialize(view) }),
                SlotPoolBlock(game, state),
                Block("update_user_day_record", new Dictionary<string, string> { ["id"] = id, ["user_id"] = id,
                    ["win_gold_amount"] = player.SlotWinToday.ToString() }) };
            if (game.Red != null) blocks.Add(SlotRedBlock(game, path, player, state));
            if (game.SuperRed > 0)
            {
                player.SuperRedSpend[game.SuperRed] += cost;
                blocks.Add(Block("UPDATE_SUPER_TREE_RED", SuperRed(player, game.SuperRed)));
            }
            return Reply(0, "", blocks.ToArray());
        }

        /// <summary>The game's record as the player keeps it: spend, wins, free spins left, the last spin's win and reels.</summary>
        static (string, Dictionary<string, string>[]) SlotDataBlock(SlotGame game, string id, SlotState state)
        {
            return Block(game.Data, new Dictionary<string, string> { ["id"] = id, ["user_id"] = id,
                ["all_spend_gold"] = state.Spent.ToString(), ["all_reward_gold"] = state.Won.ToString(),
                ["free_count"] = state.FreeCount.ToString(), ["before_win_gold"] = state.LastWin.ToString(),
                ["before_result_view"] = JsonSerializer.Serialize(state.LastView) });
        }

        /// <summary>What the login sends of the slot games: the record of each game the player has played.</summary>
        static IEnumerable<(string, Dictionary<string, string>[])> SlotsLogin(Account a)
        {
            return a.SlotGames.Select(g => SlotDataBlock(SlotGamesByPath[g.Key], a.Id, g.Value));
        }

        /// <summary>The spend toward the rank red packets (swap_red takes a packet's cost from it) and all the spend.</summary>
        (string, Dictionary<string, string>[]) SlotRedBlock(SlotGame game, string path, Account player, SlotState state)
        {
            return Block(game.Red, new Dictionary<string, string> { ["id"] = player.Id, ["user_id"] = player.Id,
                ["spend_gold"] = Spend(player, path).ToString(), ["all_spend_gold"] = state.Spent.ToString(), ["curr_level"] = "0", ["reward_red"] = "0" });
        }

        static (string, Dictionary<string, string>[]) SlotPoolBlock(SlotGame game, SlotState state)
        {
            return Block(game.Pool, new Dictionary<string, string> { ["id"] = "1", ["name"] = game.Pool, ["bet_val"] = state.Pool.ToString() });
        }
    }
}
