// Stand-in for the game server (not rebuilt): the commands of account and social jobs (profile, phone, real name, chat, mail, invite, ranks, fund).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;

namespace GameServer
{
    public sealed partial class Account
    {
        /// <summary>The phone a code was last sent to, and that code.</summary>
        public string SmsPhone, SmsCode;
        /// <summary>The player's value on each leaderboard (by its type: joy_day, super_week...) this period and
        /// the last; the rich board ranks the gold held.</summary>
        /// <summary>How many of the server's chat lines the player was sent.</summary>
        public int TalksSeen;
        /// <summary>The player's mails as update_user_mail sends them.</summary>
        public readonly List<Dictionary<string, string>> Mails = new List<Dictionary<string, string>>();
        public readonly Dictionary<string, long> RankValues = new Dictionary<string, long>(), RankBefore = new Dictionary<string, long>();
    }

    public sealed partial class Server
    {
        const int ErrorItemNotEnough = 20008;
        static readonly Random random = new Random();

        /// <summary>A column of a row of the client's settings table (GameConfig/&lt;file&gt;.k), by the row's first column.</summary>
        static string Setting(string file, string id, string column)
        {
            var d = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(d.FullName, "003_Monster"))) d = d.Parent;
            string[] lines = File.ReadAllLines(Path.Combine(d.FullName, "003_Monster", "Resources", "GameConfig", file + ".k"));
            int col = Array.IndexOf(lines[0].Split('\t'), column);
            return lines.Select(l => l.Split('\t')).First(r => r[0] == id)[col];
        }

        int nextMail = 1;
        /// <summary>The chat lines (update_talk_msg records), in order; each player gets the ones it has not seen.</summary>
        readonly List<Dictionary<string, string>> talks = new List<Dictionary<string, string>>();

        /// <summary>A system line (talk_type 1) on the chat.</summary>
        public void Announce(string msg)
        {
            lock (accounts) Talk(null, msg);
        }

        void Talk(Account from, string msg)
        {
            DateTime now = DateTime.Now;
            talks.Add(new Dictionary<string, string> { ["id"] = (talks.Count + 1).ToString(), ["talk_type"] = from == null ? "1" : "2",
                ["sender_id"] = from?.Id ?? "0", ["user_name"] = from?.User["user_name"] ?? "", ["msg"] = msg,
                ["avatar"] = from?.User["avatar"] ?? "", ["avatar_border"] = from?.User["avatar_border"] ?? "", ["head_url"] = from?.User["head_url"] ?? "",
                ["create_time"] = new DateTimeOffset(now).ToUnixTimeSeconds().ToString(), ["create_date"] = now.ToString("yyyy-MM-dd HH:mm:ss") });
        }

        /// <summary>The chat lines the player has not been sent yet.</summary>
        (string, Dictionary<string, string>[]) NewTalks(Account player)
        {
            var lines = talks.Skip(player.TalksSeen).Select(t => new Dictionary<string, string>(t)).ToArray();
            player.TalksSeen = talks.Count;
            return Block("update_talk_msg", lines);
        }

        /// <summary>Sends a mail (rewards as "type,item,count;..."); the player gets it with the next login.</summary>
        public void Mail(Account to, string title, string msg, string rewards = "")
        {
            lock (accounts)
                to.Mails.Add(new Dictionary<string, string> { ["id"] = (nextMail++).ToString(), ["user_id"] = to.Id, ["title"] = title, ["msg"] = msg,
                    ["mail_type"] = "1", ["is_read"] = "0", ["rewards"] = rewards, ["is_get"] = "0", ["create_time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
        }

        /// <summary>The player record's resource of an item id (gold, soul, diamonds, red packets).</summary>
        static readonly Dictionary<string, string> Resources = new Dictionary<string, string> { ["101"] = "gold", ["102"] = "soul", ["103"] = "diamonds", ["112"] = "red_gold" };

        /// <summary>Adds gold (item 101) to the player.</summary>
        static void AddGold(Account player, long n) { player.User["gold"] = (long.Parse(player.User["gold"]) + n).ToString(); }

        Dictionary<string, object> Social(string cmd, Account player, NameValueCollection f)
        {
            var user = player.User;
            switch (cmd)
            {
                case "Index/User/rename":
                    // The rename costs what the client's confirm says: 100000 gold.
                    long gold = long.Parse(user["gold"]);
                    if (gold < 100000) return Reply(1001, "gold not enough");
                    user["gold"] = (gold - 100000).ToString();
                    user["user_name"] = f["user_name"];
                    return Reply(0, "", Block("update_user", new Dictionary<string, string>(user)));
                case "Index/User/editUserInfo":
                    user["mark"] = f["mark"];
                    return Reply(0, "", Block("update_user", new Dictionary<string, string>(user)));
                case "Index/Setting/avatar":
                    user[f["type"] == "1" ? "avatar" : "avatar_border"] = f["id"];
                    return Reply(0, "", Block("update_user", new Dictionary<string, string>(user)));
                case "Index/Setting/sendSms":
                    if (user.TryGetValue("sms_verify", out var v) && v == "1") return Reply(90403, "phone verified");
                    player.SmsPhone = f["phone"];
                    player.SmsCode = random.Next(1000, 10000).ToString();
                    return Reply(0, "", Block("setting_send_sms", new Dictionary<string, string> { ["id"] = player.Id, ["code"] = player.SmsCode }));
                case "Index/Setting/verifySms":
                    if (player.SmsCode == null || f["code"] != player.SmsCode) return Reply(90404, "sms code wrong");
                    user["sms_verify"] = "1";
                    user["phone"] = player.SmsPhone;
                    AddGold(player, long.Parse(Setting("config", "10", "value")));
                    return Reply(0, "", Block("update_user", new Dictionary<string, string>(user)));
                case "Index/Setting/verifyIdcard":
                    user["real_name"] = f["name"];
                    user["id_number"] = f["id"];
                    AddGold(player, long.Parse(Setting("config", "10", "value")));
                    return Reply(0, "", Block("update_user", new Dictionary<string, string>(user)));
                case "Index/Talk/send":
                    // A line costs one horn (item 1101).
                    if (player.Items.GetValueOrDefault(1101) < 1) return Reply(ErrorItemNotEnough, "no horn");
                    player.Items[1101]--;
                    Talk(player, f["msg"]);
                    return Reply(0, "", ItemBlock(player, new[] { 1101 }), NewTalks(player));
                case "Index/Mail/Read":
                {
                    var read = player.Mails.Where(m => m["id"] == f["mail_ids"]).ToArray();
                    foreach (var m in read) m["is_read"] = "1";
                    return Reply(0, "", Block("update_user_mail", read.Select(m => new Dictionary<string, string>(m)).ToArray()));
                }
                case "Index/Mail/Getreward":
                {
                    var claimed = player.Mails.Where(m => (f["mail_id"] == "0" || m["id"] == f["mail_id"]) && m["is_get"] == "0").ToArray();
                    foreach (var m in claimed)
                    {
                        foreach (var r in m["rewards"].Split(';', StringSplitOptions.RemoveEmptyEntries).Select(r => r.Split(',')))
                            user[Resources[r[1]]] = (long.Parse(user[Resources[r[1]]]) + long.Parse(r[2])).ToString();
                        m["is_get"] = m["is_read"] = "1";
                    }
                    return Reply(0, "", Block("update_user", new Dictionary<string, string>(user)),
                        Block("update_user_mail", claimed.Select(m => new Dictionary<string, string>(m)).ToArray()));
                }
                case "Index/Mail/delete":
                    player.Mails.RemoveAll(m => (f["mail_id"] == "0" || m["id"] == f["mail_id"]) && m["is_get"] == "1");
                    return Reply(0, "");
                case "Index/Rank/index":
                {
                    string type = f["type"] ?? "";
                    string key = type.StartsWith("super_") ? "SUPER_RANK_" + type.Substring(6).ToUpper() : "USER_RANK_" + type.ToUpper();
                    Func<Account, long> now = a => type == "rich" ? long.Parse(a.User["gold"]) : a.RankValues.GetValueOrDefault(type);
                    Func<Account, long> before = a => a.RankBefore.GetValueOrDefault(type);
                    var self = new Dictionary<string, string> { ["id"] = player.Id, ["val"] = now(player).ToString(), ["before_val"] = before(player).ToString() };
                    return Reply(0, "", Block(key, RankRows(now)), Block(key + "_BEFORE", RankRows(before)), Block(key + "_SELF", self));
                }
            }
            return null;
        }

        /// <summary>The players with a value above 0, highest first, as the rank records the client reads.</summary>
        Dictionary<string, string>[] RankRows(Func<Account, long> value)
        {
            return accounts.Values.Where(a => value(a) > 0).OrderByDescending(value).Select((a, i) => new Dictionary<string, string> {
                ["id"] = a.Id, ["user_id"] = a.Id, ["val"] = value(a).ToString(), ["rank"] = (i + 1).ToString(),
                ["user_name"] = a.User["user_name"], ["avatar"] = a.User["avatar"], ["avatar_border"] = a.User["avatar_border"],
                ["vip"] = a.User["vip"], ["mark"] = a.User.GetValueOrDefault("mark", ""), ["head_url"] = a.User["head_url"] }).ToArray();
        }
    }
}
