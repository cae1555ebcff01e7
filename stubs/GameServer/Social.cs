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
    }

    public sealed partial class Server
    {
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
            }
            return null;
        }
    }
}
