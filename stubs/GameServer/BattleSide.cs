// Stand-in for the game server (not rebuilt): the commands of battle side jobs (heroes, pets, bet panel, war red packets, stove).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;

namespace GameServer
{
    public sealed partial class Account
    {
        /// <summary>The gold stove as update_user_forge sends it (level 0: not opened).</summary>
        public readonly Dictionary<string, string> Forge = new Dictionary<string, string> {
            ["level"] = "0", ["durable"] = "0", ["get_coin_time"] = "0", ["gold"] = "0" };
        /// <summary>Pets by pet id: how many are owned, bought with soul, bought with diamonds.</summary>
        public readonly Dictionary<int, (int count, int buys, int diamondBuys)> Pets = new Dictionary<int, (int, int, int)>();
        /// <summary>Heroes by hero id: the hero's level and its four equipment levels (gun, head, cloth, finger).</summary>
        public readonly Dictionary<int, int[]> Heroes = new Dictionary<int, int[]>();
        /// <summary>The hero ids on the four seats of the formation ("0": empty).</summary>
        public readonly string[] Formation = { "0", "0", "0", "0" };
        /// <summary>The battle spend (Spent) that red packets have taken; red packets claimed so far.</summary>
        public long RedPacketSpend, RedPacketsClaimed;
        /// <summary>The battle bet's pot, and the bet drop items (501-509) collected in battles.</summary>
        public long BetPool;
        public readonly SortedSet<int> BetDrops = new SortedSet<int>();
    }

    public sealed partial class Server
    {


        /// <summary>The mini-game a monster carries to its death: six cards of gold_fangpai (kowing 605), three reels of gold_laohu (403).</summary>
        static string MiniGameResult(string kowing)
        {
            var rows = kowing == "605" ? Rows("gold_fangpai") : kowing == "403" ? Rows("gold_laohu") : null;
            if (rows == null) return "";
            lock (draws) return string.Join(",", Enumerable.Range(0, kowing == "605" ? 6 : 3).Select(_ => rows[draws.Next(rows.Count)]["ID"]));
        }

        static (string, Dictionary<string, string>[]) Items(Account p, params int[] ids) { return ItemBlock(p, ids); }

        static bool Take(Account p, int item, long count)
        {
            if (!p.Items.TryGetValue(item, out long n) || n < count) return false;
            p.Items[item] = n - count;
            return true;
        }

        static (string, Dictionary<string, string>[]) ForgeBlock(Account p)
        {
            var forge = new Dictionary<string, string>(p.Forge) { ["id"] = p.Id, ["user_id"] = p.Id };
            return Block("update_user_forge", forge);
        }

        /// <summary>The stove's day's output at its level: 2000 at level 1, 200 more a level.</summary>
        static long ForgeOutput(Account p) { int lv = int.Parse(p.Forge["level"]); return lv > 0 ? 2000 + 200 * (lv - 1) : 0; }

        /// <summary>update_user_pets: the player's pets (all of them, or the ones named).</summary>
        static (string, Dictionary<string, string>[]) PetsBlock(Account p, params int[] ids)
        {
            return Block("update_user_pets", (ids.Length > 0 ? ids : p.Pets.Keys.ToArray()).Select(id => {
                p.Pets.TryGetValue(id, out var pet);
                return new Dictionary<string, string> { ["id"] = id.ToString(), ["user_id"] = p.Id, ["pet_id"] = id.ToString(),
                    ["conf_id"] = id.ToString(), ["count"] = pet.count.ToString(), ["buy_count"] = pet.buys.ToString(),
                    ["diamond_count"] = pet.diamondBuys.ToString() };
            }).ToArray());
        }

        /// <summary>What the login reply adds for the battle side jobs: the player's stove, pets, heroes, formation, battle spend and red packet claims.</summary>
        static IEnumerable<(string, Dictionary<string, string>[])> BattleSideLogin(Account p)
        {
            if (p.Forge["level"] != "0") yield return ForgeBlock(p);
            if (p.Pets.Count > 0) yield return PetsBlock(p);
            if (p.Heroes.Count > 0) yield return HeroesBlock(p);
            yield return FormationBlock(p);
            if (p.Spent > p.RedPacketSpend) yield return KillInfoBlock(p);
            if (p.RedPacketsClaimed > 0) yield return Block("USER_COMMON_REDPACK_SWAP_COUNT", new Dictionary<string, string> { ["id"] = p.Id });
        }

        static (string, Dictionary<string, string>[]) BetDropBlock(Account p)
        {
            return Block("UPDATE_USER_BET_COMMON_DROP_ITEM", new Dictionary<string, string> { ["id"] = p.Id, ["user_id"] = p.Id,
                ["drop_items"] = "{" + string.Join(",", p.BetDrops.Select(i => "\"" + i + "\":1")) + "}" });
        }

        static (string, Dictionary<string, string>[]) KillInfoBlock(Account p)
        {
            return Block("UPDATE_USER_COMMON_KILL_INFO", new Dictionary<string, string> { ["id"] = p.Id, ["user_id"] = p.Id, ["kill_spend"] = (p.Spent - p.RedPacketSpend).ToString() });
        }

        static readonly Random draws = new Random();

        /// <summary>One of a row's comma-separated values, drawn by the row's comma-separated weights.</summary>
        static string Draw(string values, string weights)
        {
            string[] v = values.Split(','); int[] w = weights.Split(',').Select(int.Parse).ToArray();
            int r = draws.Next(w.Sum());
            for (int i = 0; i < v.Length; i++) if ((r -= w[i]) < 0) return v[i];
            return v[v.Length - 1];
        }

        static (string, Dictionary<string, string>[]) HeroesBlock(Account p, params int[] ids)
        {
            return Block("update_user_heros", (ids.Length > 0 ? ids : p.Heroes.Keys.ToArray()).Select(id => {
                int[] h = p.Heroes[id];
                return new Dictionary<string, string> { ["id"] = id.ToString(), ["user_id"] = p.Id, ["hero_id"] = id.ToString(),
                    ["conf_id"] = id.ToString(), ["level"] = h[0].ToString(), ["gun_level"] = h[1].ToString(),
                    ["head_level"] = h[2].ToString(), ["cloth_level"] = h[3].ToString(), ["finger_level"] = h[4].ToString() };
            }).ToArray());
        }

        static (string, Dictionary<string, string>[]) FormationBlock(Account p)
        {
            var seats = new Dictionary<string, string> { ["id"] = p.Id, ["user_id"] = p.Id };
            for (int i = 0; i < 4; i++) seats["seat" + (i + 1)] = p.Formation[i];
            return Block("update_user_hero_fromat", seats);
        }

        /// <summary>The price a pet's shop row asks after some buys: the first price, times the rate for each buy.</summary>
        static long RisingPrice(Dictionary<string, string> row, string price, string rate, int buys)
        {
            decimal cost = long.Parse(row[price]);
            for (int i = 0; i < buys; i++) cost *= decimal.Parse(row[rate]);
            return (long)cost;
        }

        Dictionary<string, object> BattleSide(string cmd, Account player, NameValueCollection f)
        {
            switch (cmd)
            {
                case "Index/Forge/index":
                    if (player.Forge["level"] != "0")
                    {
                        long elapsed = Now() - long.Parse(player.Forge["get_coin_time"]);
                        player.Forge["gold"] = Math.Min(ForgeOutput(player), ForgeOutput(player) * elapsed / 86400).ToString();
                    }
                    return Reply(0, "", ForgeBlock(player), Items(player, 401, 402));
                case "Index/Forge/open":
                    if (player.Forge["level"] != "0" || !Take(player, 401, 10)) return Reply(1, "cannot open");
                    player.Forge["level"] = "1";
                    player.Forge["durable"] = Rows("ref_durable_date")[0]["value"];
                    player.Forge["get_coin_time"] = Now().ToString();
                    return Reply(0, "", ForgeBlock(player), Items(player, 401));
                case "Index/Forge/up":
                    if (f["type"] == "level")
                    {
                        if (!Take(player, 401, 10)) return Reply(1, "not enough items");
                        player.Forge["level"] = (int.Parse(player.Forge["level"]) + 1).ToString();
                    }
                    else
                    {
                        if (!Take(player, 402, 1)) return Reply(1, "not enough items");
                        player.Forge["durable"] = Rows("ref_durable_date")[0]["value"];
                    }
                    return Reply(0, "", ForgeBlock(player), Items(player, 401, 402));
                case "Index/Forge/getreward":
                    if (long.Parse(player.Forge["get_coin_time"]) + 86400 > Now()) return Reply(1, "not yet");
                    player.User["gold"] = (long.Parse(player.User["gold"]) + ForgeOutput(player)).ToString();
                    player.Forge["get_coin_time"] = Now().ToString();
                    player.Forge["gold"] = "0";
                    return Reply(0, "", Block("update_user", new Dictionary<string, string>(player.User)), ForgeBlock(player));
                case "Index/Pet/buy":
                {
                    int id = int.Parse(f["pet_id"]);
                    var row = Rows("pet").First(r => r["Id"] == f["pet_id"]);
                    player.Pets.TryGetValue(id, out var pet);
                    bool soul = f["spend_type"] == "0";
                    string purse = soul ? "soul" : "diamonds";
                    long cost = soul ? RisingPrice(row, "price", "rate", pet.buys) : RisingPrice(row, "diamond", "rate2", pet.diamondBuys);
                    if (long.Parse(player.User[purse]) < cost) return Reply(1, "not enough " + purse);
                    player.User[purse] = (long.Parse(player.User[purse]) - cost).ToString();
                    player.Pets[id] = soul ? (pet.count + 1, pet.buys + 1, pet.diamondBuys) : (pet.count + 1, pet.buys, pet.diamondBuys + 1);
                    var blocks = new List<(string, Dictionary<string, string>[])> { Block("update_user", new Dictionary<string, string>(player.User)), PetsBlock(player, id) };
                    // A hero whose row is locked by this pet joins the player with it.
                    int[] unlocked = Rows("hero").Where(r => r["locking"] == f["pet_id"] && r["name"] != "NPC").Select(r => int.Parse(r["ID"]))
                        .Where(h => !player.Heroes.ContainsKey(h)).ToArray();
                    foreach (int h in unlocked) player.Heroes[h] = new[] { 1, 1, 1, 1, 1 };
                    if (unlocked.Length > 0) blocks.Add(HeroesBlock(player, unlocked));
                    return Reply(0, "", blocks.ToArray());
                }
                case "Index/Pet/merge":
                {
                    // Two equal pets become one of the row's next_id.
                    int id = int.Parse(f["pet_id"]), next = int.Parse(Rows("pet").First(r => r["Id"] == f["pet_id"])["next_id"]);
                    player.Pets.TryGetValue(id, out var pet);
                    if (pet.count < 2 || next == 0) return Reply(1, "nothing to merge");
                    player.Pets[id] = (pet.count - 2, pet.buys, pet.diamondBuys);
                    player.Pets.TryGetValue(next, out var to);
                    player.Pets[next] = (to.count + 1, to.buys, to.diamondBuys);
                    return Reply(0, "", PetsBlock(player, id, next));
                }
                case "Index/Pet/sale":
                {
                    // A sold pet pays back its row's first price in soul.
                    int id = int.Parse(f["pet_id"]);
                    player.Pets.TryGetValue(id, out var pet);
                    if (pet.count < 1) return Reply(1, "no such pet");
                    player.Pets[id] = (pet.count - 1, pet.buys, pet.diamondBuys);
                    player.User["soul"] = (long.Parse(player.User["soul"]) + long.Parse(Rows("pet").First(r => r["Id"] == f["pet_id"])["price"])).ToString();
                    return Reply(0, "", Block("update_user", new Dictionary<string, string>(player.User)), PetsBlock(player, id));
                }
                case "Index/Hero/strong":
                {
                    int id = int.Parse(f["hero_id"]), to = int.Parse(f["last_level"]);
                    if (!player.Heroes.TryGetValue(id, out int[] hero) || to <= hero[0]) return Reply(1, "no such level");
                    var row = Rows("hero").First(r => r["ID"] == f["hero_id"]);
                    long cost = 0;
                    for (int lv = hero[0]; lv < to; lv++) cost += RisingPrice(row, "lvl_price", "rate", lv - 1);
                    if (long.Parse(player.User["soul"]) < cost) return Reply(1, "not enough soul");
                    player.User["soul"] = (long.Parse(player.User["soul"]) - cost).ToString();
                    hero[0] = to;
                    return Reply(0, "", Block("update_user", new Dictionary<string, string>(player.User)), HeroesBlock(player, id));
                }
                case "Index/Hero/upequip":
                {
                    int id = int.Parse(f["hero_id"]), part = int.Parse(f["equip_type"]), to = int.Parse(f["last_level"]);
                    if (!player.Heroes.TryGetValue(id, out int[] hero) || part < 1 || part > 4 || to <= hero[part]) return Reply(1, "no such level");
                    string column = new[] { "gunlvl_stone", "headlvl_stone", "clothlvl_stone", "fingerlvl_stone" }[part - 1];
                    var rows = Rows("eqpt_lvl");
                    long cost = 0;
                    for (int lv = hero[part]; lv < to; lv++) cost += long.Parse(rows.First(r => r["ID"] == lv.ToString())[column]);
                    if (!Take(player, 201, cost)) return Reply(1, "not enough stones");
                    hero[part] = to;
                    return Reply(0, "", HeroesBlock(player, id), Items(player, 201));
                }
                case "Index/Hero/format":
                {
                    var seats = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(f["format_data"]);
                    for (int i = 0; i < 4; i++) player.Formation[i] = seats[(i + 1).ToString()];
                    return Reply(0, "", FormationBlock(player));
                }
                case "Index/Common/betinfo":
                    return Reply(0, "",
                        Block("UPDATE_USER_COMMON_BET", new Dictionary<string, string> { ["id"] = player.Id, ["name"] = player.User["user_name"], ["bet_val"] = player.BetPool.ToString() }),
                        BetDropBlock(player));
                case "Index/Common/betreward":
                {
                    // The killed monster's bet drop item joins the wheel's collection.
                    if (!player.Monsters.TryGetValue(f["only_id"], out var m) || m["bet_drop_item_normal"] == "0") return Reply(1, "no bet drop");
                    player.BetDrops.Add(int.Parse(m["bet_drop_item_normal"]));
                    return Reply(0, "", BetDropBlock(player));
                }
                case "Index/Common/redpack":
                {
                    var row = Rows("gold_redpack").FirstOrDefault(r => r["ID"] == f["red_id"]);
                    if (row == null) return Reply(1, "no such red packet");
                    long cost = long.Parse(row[player.RedPacketsClaimed > 0 ? "gold_cost" : "gold_cost_frist"]);
                    if (player.Spent - player.RedPacketSpend < cost) return Reply(1, "not reached");
                    string count = Draw(row["redpack_num"], row["weight"]);
                    player.RedPacketSpend += cost;
                    player.RedPacketsClaimed++;
                    player.User["red_gold"] = (long.Parse(player.User["red_gold"]) + long.Parse(count)).ToString();
                    return Reply(0, "", Block("update_user", new Dictionary<string, string>(player.User)), KillInfoBlock(player),
                        Block("USER_COMMON_REDPACK_SWAP_COUNT", new Dictionary<string, string> { ["id"] = player.Id }),
                        Block("UPDATE_COMMON_RED_TURN_PALTE_RESULT", new Dictionary<string, string> { ["id"] = player.Id, ["count"] = count }));
                }
            }
            return null;
        }
    }
}
