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
        /// <summary>Bag items by item id, as update_user_item sends them.</summary>
        public readonly Dictionary<int, long> Bag = new Dictionary<int, long>();
        /// <summary>The gold stove as update_user_forge sends it (level 0: not opened).</summary>
        public readonly Dictionary<string, string> Forge = new Dictionary<string, string> {
            ["level"] = "0", ["durable"] = "0", ["get_coin_time"] = "0", ["gold"] = "0" };
    }

    public sealed partial class Server
    {
        /// <summary>The rows of a client settings table (GameConfig/&lt;name&gt;.k), each a column → cell map.</summary>
        static List<Dictionary<string, string>> Table(string name)
        {
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "003_Monster"))) dir = Path.GetDirectoryName(dir);
            string[] lines = File.ReadAllLines(Path.Combine(dir, "003_Monster", "Resources", "GameConfig", name + ".k"));
            string[] head = lines[0].Split('\t');
            return lines.Skip(1).Where(l => l.Trim() != "").Select(l => l.Split('\t'))
                .Select(c => head.Select((h, i) => (h, i)).ToDictionary(x => x.h, x => x.i < c.Length ? c[x.i] : "")).ToList();
        }


        static (string, Dictionary<string, string>[]) Items(Account p, params int[] ids)
        {
            return Block("update_user_item", ids.Select(id => new Dictionary<string, string> {
                ["id"] = id.ToString(), ["user_id"] = p.Id, ["item_id"] = id.ToString(),
                ["item_count"] = (p.Bag.TryGetValue(id, out long n) ? n : 0).ToString() }).ToArray());
        }

        static bool Take(Account p, int item, long count)
        {
            if (!p.Bag.TryGetValue(item, out long n) || n < count) return false;
            p.Bag[item] = n - count;
            return true;
        }

        static (string, Dictionary<string, string>[]) ForgeBlock(Account p)
        {
            var forge = new Dictionary<string, string>(p.Forge) { ["id"] = p.Id, ["user_id"] = p.Id };
            return Block("update_user_forge", forge);
        }

        /// <summary>The stove's day's output at its level: 2000 at level 1, 200 more a level.</summary>
        static long ForgeOutput(Account p) { int lv = int.Parse(p.Forge["level"]); return lv > 0 ? 2000 + 200 * (lv - 1) : 0; }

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
                    player.Bag[101] = long.Parse(player.User["gold"]);
                    return Reply(0, "", ForgeBlock(player), Items(player, 101, 401, 402));
                case "Index/Forge/open":
                    if (player.Forge["level"] != "0" || !Take(player, 401, 10)) return Reply(1, "cannot open");
                    player.Forge["level"] = "1";
                    player.Forge["durable"] = Table("ref_durable_date")[0]["value"];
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
                        player.Forge["durable"] = Table("ref_durable_date")[0]["value"];
                    }
                    return Reply(0, "", ForgeBlock(player), Items(player, 401, 402));
                case "Index/Forge/getreward":
                    if (long.Parse(player.Forge["get_coin_time"]) + 86400 > Now()) return Reply(1, "not yet");
                    player.User["gold"] = (long.Parse(player.User["gold"]) + ForgeOutput(player)).ToString();
                    player.Bag[101] = long.Parse(player.User["gold"]);
                    player.Forge["get_coin_time"] = Now().ToString();
                    player.Forge["gold"] = "0";
                    return Reply(0, "", Block("update_user", new Dictionary<string, string>(player.User)), ForgeBlock(player), Items(player, 101));
            }
            return null;
        }
    }
}
